/*
 * Carries a title texture and menu skin set on this Unity component.
 */
using UnityEngine;

public class TrophiesAssetHolder : MonoBehaviour {
	public Texture TitleAmphore;
	public GUISkin MenuTrophiesSkin;
}

/*
 * Holds the inspector-assigned textures and GUI skin for the high-scores screen, with several
 * textures as indexed arrays.
 */
using UnityEngine;

public class HighScoresAssetHolder : MonoBehaviour
{
    public Texture Column;
    public Texture HiBox;
    public Texture HiFightBox;
    public Texture MissionDisable;
    public Texture FightDisable;
    public Texture[] CivBannerTex;
    public Texture[] Difficulty;
    public Texture[] Money;
    public Texture[] Background;
    public GUISkin HighScoresSkin;
}

using UnityEngine;

/// <summary>
/// Holds asset references that are not automatically instanciated by the game,
/// for use by the Campaign Editor without keeping them in memory when not attached to
/// the editor instance.
/// </summary>
public class CampaignAssetHolder : MonoBehaviour {
	/// <summary>
	/// Public fields serialized by Unity; this class never loads or releases them itself.
	/// </summary>
	public Texture CasqueLeft, CasqueRight;
	public Texture CadreLeft, CadreRight;
	public Texture PlayButton, Banner;
	public Texture Validate;
	public Texture[] MissionVisual;
	public Texture[] Civilization;
	public GUISkin CampaignSkin;
}

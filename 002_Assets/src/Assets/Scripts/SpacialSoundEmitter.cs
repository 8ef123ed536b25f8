using UnityEngine;

/// <summary>
/// Perhaps a deprecated class.
/// </summary>
public class SpacialSoundEmitter : MonoBehaviour {

	/// <summary>
	/// Local object ambiance
	/// </summary>
	public AudioSource LocalAmbiance;
	
	/// <summary>
	/// This does nothing per frame. The class only holds the LocalAmbiance reference.
	/// </summary>
	void Update () {
	}
}

using System;
using UnityEngine;
using PRIREREN;

/// <summary>
/// Controls the playing of the musics in menus.
/// </summary>
public class MusicPlayer : MonoBehaviour {
	/// <summary>
	/// FindObjectsOfType also counts this instance, so a count of 1 means no player exists yet, and
	/// 2 means a persistent player already exists.
	/// </summary>
	void Awake() {
		UnityEngine.Object[] musicPlayers = UnityEngine.Object.FindObjectsOfType(typeof(MusicPlayer));

		if (musicPlayers.Length == 1) {
			// Since it's the first instance, we must keep it even if we switch scenes between main menu and quiz phase.
			UnityEngine.Object.DontDestroyOnLoad(this.gameObject);
			this.Restart();
		}
		else {
			// A player kept from an earlier scene keeps playing, and this later copy is removed.
			UnityEngine.Object.Destroy(this.gameObject);
			if (musicPlayers.Length != 2) {
				throw new System.SystemException("Too many music players...");
			}
		}
	}
	
	/// <summary>
	/// Restart playing the music.
	/// </summary>
	public void Restart() {
		AudioSource audio = GetComponent<AudioSource>();
		// This only starts the music when it is stopped, so music that is already playing keeps
		// its position.
		if (!audio.isPlaying) {
			audio.volume = SaveManager.Instance.MusicVolume;
			audio.loop = true;
			audio.Play();
		}
	}
	
	/// <summary>
	/// Stops playing the music.
	/// </summary>
	public void StopPlaying() {
		AudioSource audio = GetComponent<AudioSource>();
		audio.Stop();
		// This destroys only this component. The GameObject and its AudioSource remain.
		UnityEngine.Object.Destroy(this);
	}
	
	void OnDisable() {
	}
	
	/// <summary>
	/// Updates the volume every frame.
	/// </summary>
	void Update() {
		AudioSource audio = GetComponent<AudioSource>();
		// Reading the volume every frame applies settings changes while the music plays.
		audio.volume = SaveManager.Instance.MusicVolume;
	}
}

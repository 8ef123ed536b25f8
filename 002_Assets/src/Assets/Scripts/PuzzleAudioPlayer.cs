using System.Collections.Generic;
using UnityEngine;
using PRIREREN;

/// <summary>
/// This class handles the behaviour of each puzzle musics during the puzzle phase.
/// Composed of an AudioSource linked to a spotlight audio limitier. 
/// 3 or 4 tracks are played each one after another and looped.
/// </summary>
public class PuzzleAudioPlayer : MonoBehaviour {

	/// <summary>
	/// Local Audiosource
	/// </summary>
	public AudioSource LocalAmbiance;

	/// <summary>
	/// List of the tracks to play.
	/// </summary>
	private AudioClip[] _playList;

	/// <summary>
	/// index of the last played track.
	/// The goal is to never play two times a same track even randomly.
	/// </summary>
	private int _lastPlayedIndex;
	
	/// <summary>
	/// Used to start the first track.
	/// </summary>
	/// <param name="playList">
	/// A <see cref="AudioClip[]"/>
	/// </param>
	public void StartPlaying(AudioClip[] playList, int startingIndex) {
		_playList = playList;
		// With -1 nothing starts here. Update picks the first track on the next frame because the
		// source is not playing.
		if (startingIndex == -1) {
			_lastPlayedIndex = -1;
		}
		else {
			_lastPlayedIndex = startingIndex;
			LocalAmbiance.clip = _playList[startingIndex];
			LocalAmbiance.volume = SaveManager.Instance.MusicVolume;
			LocalAmbiance.Play();
		}
	}
	
	/// <summary>
	/// Controler used to play a track each time the current music is stopped.
	/// </summary>
	void Update () {
		// The playlist stays null until StartPlaying, so nothing plays before that call.
		if (!LocalAmbiance.isPlaying && _playList != null) {
			int i_rnd = 0;
			// A single track is replayed at index 0 and _lastPlayedIndex is left unchanged.
			if (_playList.Length > 1) {
				// If Next(3) returns 0..2, the offset is 1..3, so with 4 tracks and last index 2
				// this gives 3, 0 or 1 and never repeats 2.
				i_rnd = (1 + _lastPlayedIndex + RandomGenerator.Instance.Next(_playList.Length - 1))%_playList.Length;	// this complicated operation is to maintain the length of the playlist but obtain sufficiently random indexes successively
				_lastPlayedIndex = i_rnd;
			}

			LocalAmbiance.clip = _playList[i_rnd];
			LocalAmbiance.volume = SaveManager.Instance.MusicVolume;
			LocalAmbiance.Play();
		}
	}
}

using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using PRIREREN;
using PRIREREN.Enums;

/// <summary>
/// This class handles the behaviour of two simultaneous but differents music during the board game phase.
/// It's an AudioSource composed of 2 children : the occidental music source and the oriental music source
/// Only one of these child sources can be playing at a time. The music takes spatialized regards to its occidental or oriental type.
/// These oriental and occidental parts are geographically separated by a vertical line of a constant abscissa.
/// When the virtual camera gets difined to be on the oriental side, it asks to switch the currently playing child music to its oriental counterpart. And vice versa.
/// </summary>
public class BoardDualAudioPlayer : MonoBehaviour {
	public AudioSource OccidentalAmbiance;
	public AudioSource OrientalAmbiance;
	public float SwapDuration = 2.0f;	// time in seconds before the swapping of the two music is complete (lets the source gently get silent and the other gently switch to audible)
	public float TimeBeforeSwap = 3.0f;	// min time the player waits between two ultimate swaps
	
	private AssetHolder _assetHolder;

	private bool _on = false;
	private bool _freezed = false;
	private bool _isPlayingOrientalAmbiance = false;
	private float _swapTimer = 0.0f;	// timer to avoid swapping when a segment of the border from oriental to non oriental (or inversly) is crossed only few times by the virtual motion camera during motion transition
	public float OrientOccidentSeparation = 0.0f;
	private float _previousCameraXPosition = 0.0f;

	public bool IsPlayingOrientalAmbiance { get { return _isPlayingOrientalAmbiance; } }
	public float SwapTimer { get { return _swapTimer; } }
	
	void Awake() {
		_on = false;
		_freezed = false;
		_isPlayingOrientalAmbiance = false;
		// No swap can happen during the first TimeBeforeSwap seconds.
		_swapTimer = TimeBeforeSwap;
	}

	void Start() {
		// The persisted instance has already run Start, so only the newcomer from a reloaded scene
		// sees two and removes itself. Destroy(this) removes the component, not its GameObject.
		if (FindObjectsOfType(typeof(BoardDualAudioPlayer)).Length > 1) {
			UnityEngine.Object.Destroy(this);
		}
		else {
			UnityEngine.Object.DontDestroyOnLoad(gameObject);
		}
	}
	
	void OnDrawGizmos () {
		for(int i = 0; i < 5; i++) {
			Gizmos.color = new Color(0, 1, 0);
			Gizmos.DrawLine(new Vector3(OrientOccidentSeparation, Convert.ToSingle(i)/10, -10.0f), new Vector3(OrientOccidentSeparation, Convert.ToSingle(i)/10, 10.0f));
		}
	}
	
	void Update () {
		if (_on && !_freezed) {
			// verify the currently playing music is not over and start randomly another if it is the case
			if (!OccidentalAmbiance.isPlaying && !OrientalAmbiance.isPlaying) {
				this.assignRandomSoundtrack();
			}
			
			#region playing soundtracks management

			// manage the volume of each music to fade in or out with time depending on which one is playing
			if (_isPlayingOrientalAmbiance) {
				// SwapDuration is considered a duration of complete transition.
				// Implicitly, the volume minimal value is clamped to 0, and the maximum one to our player's preferences volume
				OccidentalAmbiance.volume = Mathf.Max(0.0f, OccidentalAmbiance.volume - Time.deltaTime * SaveManager.Instance.MusicVolume / SwapDuration); 
				OrientalAmbiance.volume = Mathf.Min(SaveManager.Instance.MusicVolume, OrientalAmbiance.volume + Time.deltaTime * SaveManager.Instance.MusicVolume / SwapDuration);
			}
			else {
				// SwapDuration is considered a duration of complete transition.
				// Implicitly, the volume minimal value is clamped to 0, and the maximum one to our player's preferences volume
				OccidentalAmbiance.volume = Mathf.Min(SaveManager.Instance.MusicVolume, OccidentalAmbiance.volume + Time.deltaTime * SaveManager.Instance.MusicVolume / SwapDuration); 
				OrientalAmbiance.volume = Mathf.Max(0.0f, OrientalAmbiance.volume - Time.deltaTime * SaveManager.Instance.MusicVolume / SwapDuration);
			}
			#endregion
			
			//_swapTimer forcefully decrease. If the ofling virtual motion camera crosses this border, it needs to wait TimeBeforeSwap to be able to trigger swapping of the two soundtracks
			_swapTimer = Mathf.Max(0.0f, _swapTimer - Time.deltaTime);
			// Swaps follow the last position given to TreatCameraXPosition; a position equal to
			// the separation counts as oriental.
			if (_swapTimer <= 0.0f) {
				if (_previousCameraXPosition < OrientOccidentSeparation && _isPlayingOrientalAmbiance) {
					_isPlayingOrientalAmbiance = false;
				}
				else if (_previousCameraXPosition >= OrientOccidentSeparation && !_isPlayingOrientalAmbiance) {
					_isPlayingOrientalAmbiance = true;
				}
			}
		}
	}
	
	/// <summary>
	/// Method to call to start playing. The music will start directly at full volume of the oriental or occidental one has to be to be consistant with the initial virtual motion camera position.
	/// If the music was previously stopped, it will randomly begin a pair of music (oriental and occidental)
	/// </summary>
	public void StartPlaying(CivilizationType currentPlayingCivilization, KeyValuePair<int, int> startupSoundtrack) {
		if (_assetHolder == null) {
			_assetHolder = FindObjectOfType(typeof(AssetHolder)) as AssetHolder;
		}
		// A call while already playing and not frozen changes nothing.
		if (!_on) {	// if our audioSource wasn't playing and not freezed, start initialisation
			_on = true;
			_isPlayingOrientalAmbiance = true;	// thus we won't effectively play the true music, we force the processus to simulate the swapping from occidental to oriental music
			// Key 0 lets the civilization decide with a random pair: Rome, Carthage and Egypte
			// start occidental, every other civilization oriental. Keys 1 and 2 force occidental
			// or oriental, and Value indexes both music arrays, so it must be valid for both.
			if (startupSoundtrack.Key == 0) {
				if (currentPlayingCivilization == CivilizationType.Rome || currentPlayingCivilization == CivilizationType.Carthage || currentPlayingCivilization == CivilizationType.Egypte) {
					_isPlayingOrientalAmbiance = false;	// simulate the swapping from oriental to occidental music
				}
				
				assignRandomSoundtrack();
			}
			else if (startupSoundtrack.Key == 1 || startupSoundtrack.Key == 0 || startupSoundtrack.Key == 2) {
				_isPlayingOrientalAmbiance = startupSoundtrack.Key == 2;
				
				this.OccidentalAmbiance.clip = _assetHolder.BoardOccidentalMusics[startupSoundtrack.Value];
				this.OccidentalAmbiance.Play();
				
				this.OrientalAmbiance.clip = _assetHolder.BoardOrientalMusics[startupSoundtrack.Value];
				this.OrientalAmbiance.Play();
			}
			else throw new System.Exception("[BoardDualAudioPlayer] bad value for soundtrack geographic orientation");
			
			// preset the volume accordingly we have to initialize the audioSource at the full volume of the one that has to be audible
			OccidentalAmbiance.volume = this._isPlayingOrientalAmbiance ? 0.0f : SaveManager.Instance.MusicVolume;
			OrientalAmbiance.volume = this._isPlayingOrientalAmbiance ? SaveManager.Instance.MusicVolume : 0.0f;
		}
		else if (_freezed) {
			this.unfreezePlaying();
		}
	}
	
	/// <summary>
	/// Stop directly the playing of music
	/// </summary>
	public void StopPlaying() {
		this.OccidentalAmbiance.Stop();
		this.OrientalAmbiance.Stop();
		this._on = false;
		this._freezed = false;
		this._swapTimer = TimeBeforeSwap;
	}
	
	/// <summary>
	/// Freezes the playing of music. It uses Pause instead of Stop in opposition to StopPlaying
	/// </summary>
	public void FreezePlaying() {
		this.OccidentalAmbiance.Pause();
		this.OrientalAmbiance.Pause();
		// _on stays true, so a later StartPlaying resumes through unfreezePlaying instead of
		// choosing new music.
		this._on = true;
		this._freezed = true;
		this._swapTimer = TimeBeforeSwap;
	}
	
	/// <summary>
	/// frees the playing of music. It uses Play instead of StartPlaying in opposition to FreezePlaying
	/// </summary>
	private void unfreezePlaying() {
		this.OccidentalAmbiance.Play();
		this.OrientalAmbiance.Play();
		this._on = true;
		this._freezed = false;
		this._swapTimer = TimeBeforeSwap;
	}
	
	/// <summary>
	/// Assigns the pair of next music to play.
	/// </summary>
	private void assignRandomSoundtrack() {
		if (_assetHolder == null) {
			_assetHolder = FindObjectOfType(typeof(AssetHolder)) as AssetHolder;
		}

		// One index serves both arrays so the occidental and oriental tracks stay paired. The
		// oriental array must be at least as long as the occidental one.
		int i_rnd = RandomGenerator.Instance.Next(_assetHolder.BoardOccidentalMusics.Length);
		OccidentalAmbiance.clip = this._assetHolder.BoardOccidentalMusics[i_rnd];
		OccidentalAmbiance.Play();
		
		OrientalAmbiance.clip = this._assetHolder.BoardOrientalMusics[i_rnd];
		OrientalAmbiance.Play();
	}
	
	/// <summary>
	/// Reverts the current playing music of the pair.
	/// </summary>
	public void SwapAmbiances() {
		// This takes effect at once. But once the swap timer is at zero, Update resets the flag to
		// match the side of the last camera position, so a manual swap holds only while the timer
		// is still running.
		_isPlayingOrientalAmbiance = !_isPlayingOrientalAmbiance;
	}
	
	/// <summary>
	/// Method a higher class must call regularly giving the abscissa of the virtual motion camera to determine which music has to play and when to swap them.
	/// </summary>
	/// <param name="cameraXPosition">
	/// A <see cref="System.Single"/>
	/// </param>
	public void TreatCameraXPosition(float cameraXPosition) {
		// plugged to the virtual motion camera orientation, so to always react as soon as the orientation has effectively changed and the transition is completed
		if (cameraXPosition < OrientOccidentSeparation) {
			if (_previousCameraXPosition >= OrientOccidentSeparation) {
				_swapTimer = TimeBeforeSwap;
			}
		}
		else if (_previousCameraXPosition < OrientOccidentSeparation) {
			_swapTimer = TimeBeforeSwap;
		}
		_previousCameraXPosition = cameraXPosition;
	}
}

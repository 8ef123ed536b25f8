/*
 * Runs a timed search puzzle. Start connects the SearchRuleManager and the grid visual: moves
 * requested on the grid go to the rule manager, and its move and result events go back to the grid
 * for display. Start also sets the background, starts region-based music and plays the first turn.
 * A countdown starts at 60 seconds and drops by frame time while no PRIRERENWindow is on this
 * object; bonus events add to it, and once it goes below zero the puzzle is ended a single time.
 * Keys found in results fly to a row of slots, and a counter of earned keys drives how many unlock
 * markers Update creates. When the puzzle finishes, the code waits for grid animations to stop
 * before notifying the singleton.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PRIREREN;
using PRIREREN.RuleManagers;
using Enums = PRIREREN.Enums;
using UnityEngine;

public class SearchInteractionManager : PuzzleInteractionManager
{
	/// <summary>
	/// Obtained with an "as" cast; Start then uses it without a null check, so the current puzzle
	/// must be a search puzzle.
	/// </summary>
	private PRIREREN.RuleManagers.SearchRuleManager _ruleManager;
	private PuzzleGameManager _puzzleGameManager;
	private AssetHolder _assetHolder;
	
	/// <summary>
	/// Only controls whether OnGUI shows the timer. Update decrements the countdown whether or not
	/// this is set.
	/// </summary>
	private bool _countStarted;
	private float _countdownValue;
	/// <summary>
	/// Counts keys whose fly-in delay has passed. Update keeps _unlocked topped up to this count
	/// with one marker per key.
	/// </summary>
	private int _earnedKeys = 0;
	
	private IList<GameObject> _unlocked = new List<GameObject> ();

	/// <summary>
	/// Caches one portrait object per subunit, because OnGUI runs several times per frame and would
	/// otherwise create duplicates.
	/// </summary>
	private IDictionary<PRIREREN.SubUnit, GameObject> _unitTGO = new Dictionary<PRIREREN.SubUnit, GameObject> ();
	
	/// <summary>
	/// Guards EndPuzzle so it is called only once after time runs out.
	/// </summary>
	private bool _gameOver;
	private void Start ()
	{	
		_gameOver = false;
		_ruleManager = GameSingleton.Instance.PuzzleRuleManager as PRIREREN.RuleManagers.SearchRuleManager;
				
		_ruleManager.PuzzleFinished += onPuzzleFinished;
		
		_gridVisual.MoveRequested += _ruleManager.DoMove;
		_gridVisual.ResultStepDisplayed += coResultStepDisplayed;
		_gridVisual.InteractionEnabled = true;
		_ruleManager.MoveDone += _gridVisual.DisplayMove;
		_ruleManager.ResultDone += _gridVisual.DisplayResult;
		_ruleManager.TurnEnded += onTurnEnded;
    	
    	_ruleManager.CountdownStarted += onCountdownReset;
    	_ruleManager.CountdownBonus += onCountdownBonus;
		
    	_puzzleGameManager = GetComponent<PuzzleGameManager> ();
    	_assetHolder = FindObjectOfType (typeof(AssetHolder)) as AssetHolder;

    	if (_puzzleGameManager.GUIBackground != null && BackgroundTexture != null) {
			GUITexture guiPuzzleBackground = _puzzleGameManager.GUIBackground.AddComponent<GUITexture> ();
			guiPuzzleBackground.texture = BackgroundTexture;
			// Scales the background to the screen height and centres it horizontally. For example,
			// a 1024x768 texture on a 1366x768 screen gives a ratio of 1, a width of 1024 and a
			// left inset of (1366-1024)/2 = 171.
			float guitextureHeightRatio = (float)Screen.height / (float)guiPuzzleBackground.texture.height;
			guiPuzzleBackground.pixelInset = new Rect ((Screen.width - guitextureHeightRatio*guiPuzzleBackground.texture.width) / 2.0f, 0, guitextureHeightRatio * guiPuzzleBackground.texture.width, guitextureHeightRatio * guiPuzzleBackground.texture.height);
    	}

    	PuzzleAudioPlayer _puzzleAudioPlayer = FindObjectOfType (typeof(PuzzleAudioPlayer)) as PuzzleAudioPlayer;
    	// The playlist is chosen by whether the result's region is oriental.
    	_puzzleAudioPlayer.StartPlaying (
    		(MapInfo.Instance.isOrientalRegion ((_ruleManager.Result as SearchRuleManager.SearchPuzzleResult).RegionID) ? _assetHolder.OrientalSearchPlaylist : _assetHolder.OccidentalSearchPlaylist), -1);

    	// Measured in seconds, because Update subtracts Time.deltaTime.
    	_countdownValue = 60;
		_gridVisual.DoFirstTurn(LocalizationID.UI_WNDMSG_FIRSTTURNSTRIKERANDOM);
	}
	private void OnGUI ()
	{
				// Uses a centred 4:3 area. For example, 1920x1080 gives areaWidth 1440 with its
				// left edge at 240.
				int areaWidth = (Screen.height * 4) / 3;
				int areaHeight = Screen.height;
				GUI.BeginGroup (new Rect ((Screen.width - areaWidth) / 2, 0, areaWidth, Screen.height));
						drawPlayer (areaWidth, areaHeight);
				GUI.EndGroup ();
		
				if (_countStarted) {
						// Negative time is shown as zero. The value is formatted as
						// minutes:seconds, so 75.4 becomes 75 and shows "01:15".
						int seconds = _countdownValue > 0 ? (int)_countdownValue : 0;
						GUI.Label (
							new Rect ((Screen.width + areaWidth / 1.45f) / 2f, areaHeight / 1.405f, areaWidth * 6 / 64, areaHeight * 5 / 128),
							string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60),
							_assetHolder.EventInterfaceSkin.GetStyle("EventTimeLeft"));
				}		
		
				GUI.BeginGroup (new Rect ((Screen.width - areaWidth) / 2, 0, areaWidth, areaHeight));
				
				// The right-hand column is areaWidth/4.5 wide, for example 320 for an area 1440
				// wide.
				int columnPlacementWidth = Convert.ToInt32 (areaWidth / 4.5f);
				int columnPlacementHeigh = areaHeight;
				GUI.BeginGroup (new Rect (areaWidth - columnPlacementWidth, 0, columnPlacementWidth, columnPlacementHeigh));
				
				// The preview takes the top 17/32 of the column. Its texture is 30/32 of that
				// height, width follows the texture's aspect ratio, and the image is centred
				// horizontally and bottom-aligned.
				int previewRegionHeight = columnPlacementHeigh * 17 / 32;
				int previewRegionWidth = columnPlacementWidth;
		
				GUI.BeginGroup (new Rect (0, 0, previewRegionWidth, previewRegionHeight));
		
				// The texture is looked up by region ID on every OnGUI call.
				Texture previewRegion = Resources.Load ("SpecialLocations/"+(_ruleManager.Result as SearchRuleManager.SearchPuzzleResult).RegionID.ToString()) as Texture;
				int previewRegionTextureHeight = previewRegionHeight * 30 / 32;
				int previewRegionTextureWidth = previewRegion.width * previewRegionTextureHeight / previewRegion.height;
				
				GUI.DrawTexture (new Rect ((previewRegionWidth -previewRegionTextureWidth) / 2, previewRegionHeight -previewRegionTextureHeight, previewRegionTextureWidth, previewRegionTextureHeight), previewRegion);
		
				GUI.EndGroup ();
				
				GUI.EndGroup ();
		
				GUI.EndGroup ();
	}
	private void drawPlayer (int puzzleAreaWidth, int puzzleAreaHeight)
	{
		Unit player = _ruleManager.SearchingUnit;
		// Nothing is drawn until a searching unit exists.
		if (player == null) {
			return;	
		}
		// draw player layout
		int playerRegionWidth =  puzzleAreaHeight / 6;
		int playerRegionHeight = puzzleAreaHeight / 6;
		int playerUnitPortraitPadding = puzzleAreaHeight / 24 / 4;
		

		Rect playerRegion;
		Rect playerUnitPortaitPosition; 
		
		int contentHeight = 0;

		
		// The height is n portraits plus n-1 gaps. At height 1080 a portrait is 180 and a gap is
		// 1080/24/4 = 11, so 3 subunits give 562, and contentY = (1080-562)/2 = 259.
		contentHeight += playerRegionHeight * player.SubUnits.Count;
		contentHeight += playerUnitPortraitPadding * (player.SubUnits.Count - 1);
		
		int contentY = (puzzleAreaHeight - contentHeight) / 2;
		
		playerRegion = new Rect (0, contentY, playerRegionWidth, contentHeight);	
		playerUnitPortaitPosition = new Rect (puzzleAreaHeight / 25, 0, playerRegionHeight, playerRegionHeight);
		
		// draw player
		GUI.BeginGroup (playerRegion);
		for (int i=0; i<player.SubUnits.Count; i++) {


			// Slots stack from the bottom: i = 0 sits at the bottom of the player region.
			GUI.BeginGroup (new Rect (0, contentHeight - (playerRegionHeight * (i + 1) + playerUnitPortraitPadding * i), playerRegionWidth, playerRegionHeight));
			
			GUI.BeginGroup (playerUnitPortaitPosition);

			
			
			// Portraits are scene GUITexture objects rather than GUI draws. With zero scale the
			// pixelInset sets their size, and they are placed once from the current GUI group's
			// screen point, flipped to bottom-up pixel coordinates.
			if(!_unitTGO.ContainsKey(player.SubUnits[i])){
				GameObject subUnitPortrait = new GameObject();


				subUnitPortrait.transform.localScale = Vector3.zero;
				subUnitPortrait.transform.position = new Vector3(0, 0, 1);
				subUnitPortrait.layer = 8;
				GUITexture guiPortrait = subUnitPortrait.AddComponent<GUITexture>();
				guiPortrait.texture = Resources.Load("SubUnits/Portraits/"+player.Civilization+"/"+player.SubUnits[i].GetType().Name) as Texture;
				Vector2 guiPos = GUIUtility.GUIToScreenPoint(Vector2.zero);
				guiPortrait.pixelInset = new Rect(guiPos.x, Screen.height-guiPos.y - playerRegionHeight, playerRegionHeight, playerRegionHeight);
				_unitTGO.Add(new KeyValuePair<SubUnit, GameObject>(player.SubUnits[i], subUnitPortrait));
			}

			GUI.EndGroup ();

			GUI.EndGroup ();
		}
		
		GUI.EndGroup ();

	}
	
	private void Update () {
		// Once the countdown goes below zero, the flag ensures EndPuzzle runs a single time.
		if (_countdownValue < 0 && !_gameOver) {
			_gameOver = true;
			_ruleManager.EndPuzzle();
		}

		// Creates markers only for keys that do not have one yet. Key i is placed at column 8 - i,
		// so each new key moves one column.
		for (int i = 0; i < _earnedKeys; i ++) {
			if (_unlocked.Count <= i) {
				GameObject unlock = Instantiate (_gridVisual.TokenUnlock) as GameObject;
				unlock.transform.parent = _gridVisual.transform;
				unlock.transform.position = _gridVisual.ijToWorld (8 - i, -1);
				_unlocked.Add (unlock);
			}
		}
		
		// The countdown pauses while any PRIRERENWindow component is on this object, for example
		// the menu window PuzzleGameManager adds on Escape.
		if (gameObject.GetComponents<PRIRERENWindow>().Length == 0) {
			_countdownValue -= Time.deltaTime;
		}
	}
	
	private void onTurnEnded() {
		_gridVisual.DoNextTurn ();
	}
	
	private void onCountdownReset() {
		if (!_countStarted) {
			_countStarted = true;
		}
	}
	
	/// <summary>
	/// A positive delta extends the remaining time.
	/// </summary>
	private void onCountdownBonus(float delta) {
		_countdownValue += delta;
	}
	
	/// <summary>
	/// The 0.45 s delay makes the counter, and so the marker and sound, appear close to the end of
	/// the 0.5 s fly animation started alongside it.
	/// </summary>
	private IEnumerator coUpdateDisplayedKeys (float delay) {
		yield return new WaitForSeconds(delay);
		_earnedKeys ++;
		_assetHolder.audio.PlayOneShot (_assetHolder.SoundGetKey, SaveManager.Instance.SoundVolume); 
	}
	
	/// <summary>
	/// Animates at most KeysFound of the wiped key tokens, staggered by 0.1 s. The target slot
	/// counts keys already unlocked plus those sent in this step: with 2 unlocked, the first new
	/// key goes to column 6 and the second to column 5.
	/// </summary>
	private IEnumerator coResultStepDisplayed(PlayResult playResult, int hitCount, bool lastHit)
	{		
		int keysAdded = 0;
		int keysToAdd = (playResult as SearchPlayResult).KeysFound;
		
		foreach(int index in playResult.WipesForToken[Enums.TokenType.Key])
		{
			if (keysAdded < keysToAdd ) {
				Vector3 dest = _gridVisual.ijToWorld (8 - _unlocked.Count - keysAdded, -1);
				keysAdded ++;
				StartCoroutine(_gridVisual.coDisplayPowerUp (Enums.TokenType.Key, _gridVisual.indexToWorld(index), dest, .5f));
				StartCoroutine(coUpdateDisplayedKeys (.45f));

				yield return new WaitForSeconds(.1f);
			}
		}
	}
	
	private void onPuzzleFinished()
	{
		StartCoroutine(coGameOver());
	}
	
	/// <summary>
	/// Interaction is disabled first. The do-while then waits at least one frame and keeps waiting
	/// until no playing or wipe animations remain, and only then reports the finish to the
	/// singleton.
	/// </summary>
	private IEnumerator coGameOver()
	{
		_gridVisual.InteractionEnabled = false;
		do
		{
			yield return new WaitForEndOfFrame();
		}
		while((_gridVisual.PlayingAnimations != 0) || (_gridVisual.WipeAnimation != 0));
		
		GameSingleton.Instance.PuzzleFinished();
	}
		
	private void OnDisable()
	{
		_ruleManager.MoveDone -= _gridVisual.DisplayMove;
		_ruleManager.ResultDone -= _gridVisual.DisplayResult;
		_ruleManager.TurnEnded -= onTurnEnded;
		
    	_ruleManager.CountdownStarted -= onCountdownReset;
	}
}

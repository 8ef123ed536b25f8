/*
 * Drives the on-screen side of a fight puzzle. It listens to the fighting rule manager's events
 * and keeps cloned copies of the attacker and defender, so the side panels show the state as of
 * the last finished animation. It draws both sides' portraits, gauges, items and the strike,
 * retreat and auto buttons with Unity's immediate-mode GUI. Rule events start coroutines that fly
 * power tokens from the grid to gauges and play full-screen strike scenes; when a strike scene
 * ends, the clones are resynchronised from the live units and their portrait objects are rebuilt.
 * The _playingAnimations counter, together with the grid visual's own counter, gates turn hand-off
 * in Update, the network move timer and the game-over coroutine.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using PRIREREN.Enums;
using PRIREREN.SubUnits;
using PRIREREN.Items;
using PRIREREN;
using static PRIREREN.PuzzleState;
using PRIREREN.RuleManagers;
using PRIREREN.Scenarii;

public class FightingInteractionManager : PuzzleInteractionManager
{
    #region Public parameters
    public float _unitHeight = 0.165f;
    /// <summary>
    /// Used by DrawItemInventory as fractions of Screen.height: on a 1080-pixel-high screen, 0.1
    /// reserves a 108-pixel-wide row and 0.05 gives a 54-pixel item slot.
    /// </summary>
    public float _unitWidth = 0.1f;
    public float _itemHeight = 0.05f;
    #endregion

    #region Private parameters
    /// <summary>
    /// End points of the retreat slide driven by coShiftPlayerForRetreat. The initial value is also
    /// reused elsewhere as a 0.4-second slide duration, as the drop factor of gauge counters and as
    /// the rise factor of power-up text.
    /// </summary>
    private const float SHIFT_VECTOR_INITIAL_VALUE = 0.4f;
    private const float SHIFT_VECTOR_FINAL_VALUE = -1.0f;
    private PuzzleGameManager _puzzleGameManager;
    private FightingRuleManager _ruleManager;
    /// <summary>
    /// Current lerped velocity of the retreat slide. It starts at 0.4, and coShiftPlayerForRetreat
    /// stops once it has come down to -1.
    /// </summary>
    private float _shiftVector = FightingInteractionManager.SHIFT_VECTOR_INITIAL_VALUE;
    private AssetHolder _assetHolder; 
    private SoundAssetHolder _soundAssetHolder;
    private GUISkin _skin;
    /// <summary>
    /// Horizontal offset of the attacker's panel, as a fraction of the puzzle area width, summed
    /// frame by frame during a retreat. OnGUI passes it to drawPlayer in single-player only; it
    /// stays 0 until a retreat starts.
    /// </summary>
    private float _shiftPositionFactor;
    /// <summary>
    /// Display copies of the rule manager's units. Health and power shown on screen come from
    /// these, so they only change when an animation step copies new values in; coDisplayAttack
    /// rebuilds their SubUnits lists from the live units after each strike.
    /// </summary>
    private PRIREREN.Unit _attacker;
    private PRIREREN.Unit _defender;
    /// <summary>
    /// Live sub unit or item to its clone. Rule results and moves refer to live objects, and these
    /// maps turn them into the clones that own the drawn gauges, portrait objects and world
    /// positions.
    /// </summary>
    private IDictionary<SubUnit, SubUnit> _suToClone = new Dictionary<SubUnit, SubUnit>();
    private IDictionary<Item, Item> _itemToClone = new Dictionary<Item, Item>();
    /// <summary>
    /// Projected world points of each clone's portrait centre and item icon, refreshed while
    /// drawing. They serve as end points for the token flights in onResultStepDisplayed, so a sub
    /// unit or item must have been drawn once before a power-up for it can be shown.
    /// </summary>
    private IDictionary<SubUnit, Vector3> _suWorldPos = new Dictionary<SubUnit, Vector3>();
    private IDictionary<Item, Vector3> _itemWorldPos = new Dictionary<Item, Vector3>();
    private bool _showInterface = true;
    /// <summary>
    /// Portrait and required-token GUITexture objects for each clone sub unit, created by createTGO
    /// and repositioned on every repaint by drawPlayer or DrawUnit.
    /// </summary>
    private IDictionary<SubUnit, GameObject> _unitTGO = new Dictionary<SubUnit, GameObject>();
    private IDictionary<SubUnit, GameObject> _tokenTGO = new Dictionary<SubUnit, GameObject>();
    private string _cheatString = string.Empty;
    /// <summary>
    /// Item slots released by the last strike and whether the enemy side used them, set by
    /// onUsedItemsTransmitted. They are shown in an ItemReleaseWindow when the StrikeMove arrives
    /// and cleared when coDisplayAttack finishes.
    /// </summary>
    private List<int> _lastStrikeUsedItems = new List<int>();
    private bool _lastStrikeItemsUsedByCPU = false;
    /// <summary>
    /// Set by the TurnEnded event and consumed by Update only once no animation is running, so the
    /// next turn never starts under a running animation.
    /// </summary>
    private bool _turnEnded = false;
    /// <summary>
    /// Count of strike or naval scenes owned by this class that are in progress. coDisplayAttack
    /// waits for it to reach zero before starting, and Update and coGameOver wait on it too.
    /// </summary>
    private int _playingAnimations = 0;
    /// <summary>
    /// Once true, the button bar is no longer drawn. It is set by a retreat, by the auto resolver
    /// and on disable.
    /// </summary>
    private bool _isPuzzleOver = false;
    /// <summary>
    /// Set on the first repaint pass of OnGUI; the move countdown is only drawn after that.
    /// </summary>
    private bool _firstAnimationPlayed = false;
    /// <summary>
    /// Monster portrait object, created on the first drawMonster call and kept for the rest of the
    /// fight.
    /// </summary>
    private GameObject monsterTGO;
    #endregion

    #region network variables
    /// <summary>
    /// True as soon as the component is created in client, server or bot-play mode. While it is
    /// true, Update skips both turn hand-off and the move timer.
    /// </summary>
    public bool WaitForNetwork = MultiPlayer.Instance.WasClient || MultiPlayer.Instance.WasServer || MultiPlayer.Instance.PlayVSBot;
    /// <summary>
    /// Countdown in seconds for the local side's move in network or bot play, set through
    /// PlayTimer. Once it falls below zero, Update plays an easy best move for that side, so the
    /// initial -1 already counts as expired.
    /// </summary>
    private float _playTimer = -1;
    #endregion

    /// <summary>
    /// Raised by the rule manager when the grid is reshuffled; only the grid visual reacts.
    /// </summary>
    private void onPuzzleShuffled()
    {
		_gridVisual.DoShuffleAnimation();
    }

    /// <summary>
    /// Clears the hint and blocks input at once, then leaves the hand-off to GameSingleton to
    /// coGameOver so that running animations can finish first.
    /// </summary>
    private void onPuzzleFinished()
    {
        Logger.Log("onPuzzleFinished");
        _gridVisual.SetHintMove(null);
        _gridVisual.InteractionEnabled = false;
		
		StartCoroutine(coGameOver());
    }
	
	/// <summary>
	/// Polls once per frame until neither this class nor the grid visual has an animation running.
	/// It then waits one more frame, so a GUI pass with everything finished runs before
	/// PuzzleFinished is reported.
	/// </summary>
	private IEnumerator coGameOver()
	{
		_gridVisual.InteractionEnabled = false;
		do
		{
			yield return new WaitForEndOfFrame();
		}
        while (_playingAnimations != 0 || _gridVisual.PlayingAnimations != 0);
		yield return new WaitForEndOfFrame();
        GameSingleton.Instance.PuzzleFinished();
	}

    /// <summary>
    /// Finds the scene helpers, wires rule-manager and grid events, builds the display clones and
    /// their portrait objects, sets the background and music, and starts the first turn. GUI skin
    /// normalisation needs _assetHolder, so the lookups must stay in this order.
    /// </summary>
    private void Start()
    {
		_puzzleGameManager = GetComponent<PuzzleGameManager>();
		_assetHolder = FindObjectOfType(typeof(AssetHolder)) as AssetHolder;
		_soundAssetHolder = FindObjectOfType(typeof(SoundAssetHolder)) as SoundAssetHolder;
		_ruleManager = GameSingleton.Instance.PuzzleRuleManager as FightingRuleManager;
		GeneralSkin generalSkin = FindObjectOfType(typeof(GeneralSkin)) as GeneralSkin;
		_skin = generalSkin.NormalizeSkin(_assetHolder.FightingInterfaceSkin);
		
		_ruleManager.PuzzleFinished += new PuzzleRuleManager.PuzzleFinishedHandler(onPuzzleFinished);
		// A retreat marks the puzzle over and slides the attacker's panel off-screen over 0.7
		// seconds. The coroutine then reports the end itself, without going through coGameOver.
		_ruleManager.RetreatAmorced += delegate { Debug.Log("[FightingInteractionManager] retreat amorced"); _isPuzzleOver = true; StartCoroutine(coShiftPlayerForRetreat(0.7f, 32.0f)); };
		_ruleManager.UsedItemsTransmitted += onUsedItemsTransmitted;
		_ruleManager.MoveDone += onMoveDone;
		_ruleManager.ResultDone += _gridVisual.DisplayResult;
		_ruleManager.TokenMorphed += _gridVisual.MorphToken;
		_ruleManager.HintMoveComputed += _gridVisual.SetHintMove;
		_ruleManager.TurnEnded += onTurnEnded;
		_ruleManager.PuzzleShuffled += onPuzzleShuffled;
		// Player swaps on the grid go straight to the rule manager, whose MoveDone event comes
		// back to onMoveDone for display.
		_gridVisual.MoveRequested += _ruleManager.DoMove;
		_gridVisual.ResultStepDisplayed += onResultStepDisplayed;
		// The maps below pair live and cloned sub units and items by list index and inventory
		// slot, so this relies on Clone keeping the same order and slot positions.
		_attacker = _ruleManager.Attacker.Clone();
		for (int i = 0; i < _ruleManager.Attacker.SubUnits.Count; ++i)
		{
			_suToClone[_ruleManager.Attacker.SubUnits[i]] = _attacker.SubUnits[i];
			Personnage perso = _ruleManager.Attacker.SubUnits[i] as Personnage;
			if (perso != null)
			{
				// Only the first third of each inventory is mapped, the same range every draw and
				// sync loop in this class walks; a 9-slot inventory maps slots 0 to 2.
				for (int j = 0; j < perso.ItemInventory.Length / 3; ++j)
				{
					if (perso.ItemInventory[j] != null)
					{
						_itemToClone[perso.ItemInventory[j]] = (_attacker.SubUnits[i] as Personnage).ItemInventory[j];
					}
				}
			}
		}
		// Portrait objects are keyed by the clone sub units, which is what drawPlayer later looks
		// up.
		createTGO(_attacker);
		_defender = _ruleManager.Defender.Clone();
		for (int i = 0; i < _ruleManager.Defender.SubUnits.Count; ++i)
		{
			_suToClone[_ruleManager.Defender.SubUnits[i]] = _defender.SubUnits[i];
			Personnage perso = _ruleManager.Defender.SubUnits[i] as Personnage;
			if (perso != null)
			{
				for (int j = 0; j < perso.ItemInventory.Length / 3; ++j)
				{
					if (perso.ItemInventory[j] != null)
					{
						_itemToClone[perso.ItemInventory[j]] = (_defender.SubUnits[i] as Personnage).ItemInventory[j];
					}
				}
			}
		}
		createTGO(_defender);
		
		if (_puzzleGameManager.GUIBackground != null && BackgroundTexture != null)
		{
			GUITexture guiTexture = _puzzleGameManager.GUIBackground.AddComponent<GUITexture>();
			guiTexture.texture = BackgroundTexture;
			// Scale that makes the background exactly as tall as the screen; a 768-pixel-high
			// texture on a 1080-pixel screen gives 1.40625.
			float w1 = Screen.height / (float)guiTexture.texture.height;
			bool defenderIsCityDefender = GameSingleton.Instance.BoardRulesManager != null && MapInfo.Instance.IsCitySite(GameSingleton.Instance.BoardRulesManager.BoardState.RegionForUnit(_ruleManager.Defender));
			// The unmirrored image is used when the defense bonus is negative, or when the
			// defender holds a city site and the attacker is CPU. In every other case the image is
			// mirrored.
			if (_ruleManager.DefenseBonus < 0 || (defenderIsCityDefender && _ruleManager.AttackerIsCPU))
			{
				// Centred horizontally: a 1024x768 texture at 1920x1080 becomes 1440 wide starting
				// at x = 240.
				guiTexture.pixelInset = new Rect((Screen.width - w1 * guiTexture.texture.width) / 2, 0, w1 * guiTexture.texture.width, w1 * guiTexture.texture.height);
			}
			else
			{
				// A negative width mirrors the GUITexture. Starting at (1920 + 1440) / 2 = 1680
				// with width -1440 covers the same 240 to 1680 span as the unmirrored case,
				// flipped.
				guiTexture.pixelInset = new Rect((Screen.width + w1 * guiTexture.texture.width) / 2, 0, -w1 * guiTexture.texture.width, w1 * guiTexture.texture.height);
			}
		}
		
		// Sea fights pick the sea playlist at track 0, monster fights the monster playlist at a
		// random one of the listed track indices, and other fights the confrontation playlist with
		// -1 as the start index.
		bool isSeaFight = _ruleManager.Attacker is Ship;
        bool isMonsterFight = _ruleManager.Defender is MonsterUnit;
        int[] sonsMonstre = { 0, 1, 3, 7 };
		AudioClip[] playlist = isSeaFight ? _assetHolder.SeaFightPlaylist : (isMonsterFight ? _assetHolder.MonsterFightPlaylist : _assetHolder.ConfrontationPlaylist);
		(FindObjectOfType(typeof(PuzzleAudioPlayer)) as PuzzleAudioPlayer).StartPlaying(playlist, isSeaFight ? 0 : (isMonsterFight ? sonsMonstre[RandomGenerator.Instance.Next(sonsMonstre.Length)] : -1));
		// Starts the first turn. Input and turn changes after this are driven by the TurnEnded
		// event and Update.
		_gridVisual.DoNextTurn();
    }
    
    /// <summary>
    /// Undoes the event wiring, removes the background texture and resets the shared multiplayer
    /// state, so that the next puzzle starts from a disconnected MultiPlayer instance.
    /// </summary>
    private void OnDisable()
    {
        if (_puzzleGameManager.GUIBackground != null && BackgroundTexture != null)
        {
            Destroy(_puzzleGameManager.GUIBackground.GetComponent<GUITexture>());
        }
        _ruleManager.MoveDone -= onMoveDone;
        _ruleManager.ResultDone -= _gridVisual.DisplayResult;
        _ruleManager.TokenMorphed -= _gridVisual.MorphToken;
        _ruleManager.HintMoveComputed -= _gridVisual.SetHintMove;
        _ruleManager.TurnEnded -= onTurnEnded;
        _ruleManager.PuzzleShuffled -= onPuzzleShuffled;
        _ruleManager.UsedItemsTransmitted -= onUsedItemsTransmitted;
        // The grid-side handlers are removed only when the grid visual still exists.
        if (_gridVisual != null)
		{
        	_gridVisual.MoveRequested -= _ruleManager.DoMove;
            _gridVisual.ResultStepDisplayed -= onResultStepDisplayed;
		}
		
		// In network or bot play the puzzle state held by GameSingleton is reset to null.
		if (MultiPlayer.Instance.WasServer || MultiPlayer.Instance.WasClient || MultiPlayer.Instance.PlayVSBot)
		{
			GameSingleton.Instance.InitPuzzle(null);
		}

		MultiPlayer.Instance.StopGame = false;
		MultiPlayer.Instance.Disconnect();
		MultiPlayer.Instance.CurrentState = MultiPlayer.State.None;
        _isPuzzleOver = true;

    }
    /// <summary>
    /// Write-only entry for the network move countdown, in seconds.
    /// </summary>
    public float PlayTimer
    {
        set { _playTimer = value; }
    }

    #region OnGUI
    private static bool _cheatInterface = false;
    /// <summary>
    /// Runs the scenario triggers when nothing is animating and no window is open. It also hands
    /// off turns and enforces the move timer, but only once both animation counters are zero and no
    /// network wait is pending.
    /// </summary>
    private void Update()
    {
        if (_gridVisual.PlayingAnimations == 0 && PRIREREN.Scenarii.ScenariiManager.Instance.Scenario != null && gameObject.GetComponents<PRIRERENWindow>().Length == 0)
        {
            PRIREREN.Scenarii.ScenariiManager.Instance.Scenario.UpdateTriggersAndCallbacks(null, _ruleManager);
        }

        if (_gridVisual.PlayingAnimations == 0 && _playingAnimations == 0 && !WaitForNetwork)
		{
			// A finished turn is handled before any timer logic, and the flag is cleared first so
			// that turnEnded runs once per event.
			if (_turnEnded)
			{
				_turnEnded = false;
				turnEnded();
			}
            else if (!MultiPlayer.Instance.StopGame)
            {
                // Decides which side this machine plays: the server and bot play control the
                // attacker, the client controls the defender. The timer only runs while it is that
                // side's turn.
                if ((_ruleManager.PlayingUnit == _ruleManager.Attacker && (MultiPlayer.Instance.WasServer || MultiPlayer.Instance.PlayVSBot)) ||
                    (_ruleManager.PlayingUnit == _ruleManager.Defender && MultiPlayer.Instance.WasClient))
                {
                    _playTimer -= Time.deltaTime;
                    if (_playTimer < 0)
                    {
                        // Open windows on this object are removed before the forced move is
                        // played.
                        PRIRERENWindow[] twd = this.gameObject.GetComponents<PRIRERENWindow>();
                        if (twd.Length > 0)
                        {
                            for (int i = 0; i < twd.Length; i++)
                            {
                                Destroy(twd[i]);
                            }
                        }
                        // When time runs out, the rule manager's easy-difficulty best move is
                        // played for the local side.
                        _ruleManager.DoMove(_ruleManager.GetBestMove(Difficulty.Easy));
                    }
                }
            }
		}
    }

    /// <summary>
    /// Draws both sides' panels and, unless the puzzle is over, the button bar. Nothing is drawn
    /// while a strike scene has set _showInterface to false.
    /// </summary>
    private void OnGUI()
    {
        if (!_showInterface)
        {
            return;
        }

        // set 4/3 aspect ratio
        int w = Screen.height * 4 / 3;
        // A 1080-pixel-high screen gives a 1440-wide area; on a 1920-wide screen it starts at x =
        // 240.
        int h = Screen.height;
        Rect rect = new Rect((Screen.width - w) / 2, 0, w, Screen.height);
        GUI.skin = _skin;
        GUI.BeginGroup(rect);
		
		// In network or bot play, the side this machine controls is drawn on the left: the
		// attacker for server and bot play, the defender for the client. Neither panel gets the
		// retreat shift here.
		if (MultiPlayer.Instance.WasClient || MultiPlayer.Instance.WasServer || MultiPlayer.Instance.PlayVSBot)
		{
			drawPlayer(_attacker, w, h, (MultiPlayer.Instance.WasServer || MultiPlayer.Instance.PlayVSBot), 0);
			drawPlayer(_defender, w, h, (MultiPlayer.Instance.WasClient), 0);
		}
		else
		{
			// In single-player the human side is on the left. Only the attacker's panel follows
			// the retreat shift, and a monster defender gets its own column from drawMonster.
			bool attackerAtRight = _ruleManager.AttackerIsCPU;
			drawPlayer(_attacker, w, h, !attackerAtRight, _shiftPositionFactor);
			if ( !(_defender is MonsterUnit) ) {
				drawPlayer(_defender, w, h, attackerAtRight, 0);
			} else {
				drawMonster(_defender, w, h);
			}
		}
		
		if (!_isPuzzleOver)
		{
			drawInterface(w, h);
		}

        GUI.EndGroup();

        // The flag becomes true on the first repaint pass and stays true.
        if (Event.current.type == EventType.repaint)
        {
            _firstAnimationPlayed = true;
        }
    }

    /// <summary>
    /// Lays out the attack, retreat and auto buttons along the bottom edge of the 4:3 area. Each is
    /// either a live GUI.Button or a disabled texture, depending on whose turn it is, whether
    /// animations or windows are active and whether scenario restrictors allow the action.
    /// </summary>
    private void drawInterface(int puzzleAreaWidth, int puzzleAreaHeight)
    {
        PRIREREN.Unit activeUnit = _ruleManager.PlayingUnit;
		
		Texture atkTexture = _skin.GetStyle("AttackButton").normal.background;
		
		int atkButtonWidth = puzzleAreaWidth / 8 * atkTexture.width / atkTexture.width;
		int atkButtonHeight = puzzleAreaWidth / 8 * atkTexture.height / atkTexture.width;
		// For a 1440-wide area the attack button is 180 pixels wide at x = 1440 * 87 / 192 = 652,
		// and sits on the bottom edge.
		Rect atkButtonRect = new Rect(puzzleAreaWidth * 87 / 192, puzzleAreaHeight - atkButtonHeight, atkButtonWidth, atkButtonHeight);
        // Disabled when no unit or a unit unable to strike is active, when the active side is CPU
        // or remote (client viewing the attacker, server or bot viewing the defender), while the
        // grid animates, before the first strike, while any window exists or once the puzzle is
        // over.
        if (activeUnit == null || !(activeUnit.CanStrike()) ||
				((_ruleManager.AttackerIsCPU || MultiPlayer.Instance.WasClient) && _ruleManager.Attacker == activeUnit) ||
                ((_ruleManager.DefenderIsCPU || MultiPlayer.Instance.WasServer || MultiPlayer.Instance.PlayVSBot) && _ruleManager.Defender == activeUnit) ||
				(_gridVisual.PlayingAnimations != 0 || !_ruleManager.FirstStrikeDone || FindObjectsOfType(typeof(PRIRERENWindow)).Length != 0 || _isPuzzleOver))
		{
			GUI.DrawTexture(atkButtonRect, _assetHolder.StrikeButtonDisabledTex);
		}
		else
		{
            if (GUI.Button(atkButtonRect, "", _skin.GetStyle("AttackButton")))
			{
                // The strike goes through the rule manager like any move; its display comes back
                // through MoveDone to onMoveDone.
                _ruleManager.DoMove(new StrikeMove());
            }
		}
		
		Texture escTexture = _skin.GetStyle("EscapeButton").normal.background;
		
		int escButtonWidth = puzzleAreaWidth / 9 * escTexture.width / escTexture.width;
		int escButtonHeight = puzzleAreaWidth / 9 * escTexture.height / escTexture.width;
		// Retreat button: width / 9 wide, at one third of the area width; for 1440 that is 160
		// pixels at x = 480.
		Rect escButtonRect = new Rect(puzzleAreaWidth * 32 / 96, puzzleAreaHeight - escButtonHeight, escButtonWidth, escButtonHeight);
        // Because && binds tighter than ||, the button is live in two cases. The first is a human
        // attacker on turn with no grid animation, the first strike done, a scenario present that
        // authorizes FightingRetreatEvent, and no window. The second is any network or bot mode
        // with no window open.
        if ((activeUnit == _ruleManager.Attacker && !_ruleManager.AttackerIsCPU && _gridVisual.PlayingAnimations == 0 && _ruleManager.FirstStrikeDone
                && PRIREREN.Scenarii.ScenariiManager.Instance.Scenario != null
                    && PRIREREN.Scenarii.ScenariiManager.Instance.Scenario.CheckRestrictorsForAuthorization(new PRIREREN.Scenarii.FightingRetreatEvent()))
            && FindObjectsOfType(typeof(PRIRERENWindow)).Length == 0 || ((MultiPlayer.Instance.WasClient || MultiPlayer.Instance.WasServer || MultiPlayer.Instance.PlayVSBot) && FindObjectsOfType(typeof(PRIRERENWindow)).Length == 0))
		{
			if (GUI.Button(escButtonRect, "", _skin.GetStyle("EscapeButton")))
			{
                // In network or bot play the retreat is only requested through MenuMultiManager.
                // Offline it takes effect immediately through the rule manager.
                if (MultiPlayer.Instance.WasServer || MultiPlayer.Instance.WasClient || MultiPlayer.Instance.PlayVSBot)
                {
                    MultiPlayer.Instance.TestRetreat = true;
                    (FindObjectOfType(typeof(MenuMultiManager)) as MenuMultiManager).AskForRetreat();
                }
                else
                {
                    _isPuzzleOver = true;
					_ruleManager.Retreat(true);
                }
			}
		}
		else
		{
			GUI.DrawTexture(escButtonRect, _assetHolder.RetreatButtonDisabledTex);
		}

        Texture autTexture = _skin.GetStyle("AutoButton").normal.background;

        int autButtonWidth = puzzleAreaWidth / 11 * autTexture.width / autTexture.width;
        int autButtonHeight = puzzleAreaWidth / 11 * autTexture.height / autTexture.width;

        // Width / 11, at x = 56/96 of the area. With y = height - 3/4 of the button height, the
        // lower quarter of the button lies below the group's bottom edge.
        Rect autButtonRect = new Rect(puzzleAreaWidth * 56 / 96, puzzleAreaHeight - autButtonHeight * 3 / 4, autButtonWidth, autButtonHeight);

        // While a network game runs, this slot shows the move countdown instead of the auto
        // button. The countdown appears only on the local side's turn, with time left, no
        // animation running, and after the first repaint.
        if (MultiPlayer.Instance.IsRunning)
        {
			if ((_ruleManager.PlayingUnit == _ruleManager.Attacker && (MultiPlayer.Instance.WasServer || MultiPlayer.Instance.PlayVSBot))
               || (_ruleManager.PlayingUnit == _ruleManager.Defender && MultiPlayer.Instance.WasClient))
            {
				if (_playTimer > 0 && _gridVisual.PlayingAnimations == 0 && _playingAnimations == 0 && _firstAnimationPlayed)
				{
					float w = puzzleAreaWidth / 8;
					float h = _assetHolder.FightingChronoTexture.height * w / _assetHolder.FightingChronoTexture.width;
					Rect chronoPos = new Rect(puzzleAreaWidth * 56 / 96, puzzleAreaHeight  - h, w, h);
					GUI.DrawTexture(chronoPos, _assetHolder.FightingChronoTexture);
					// The counter shows whole seconds by truncation, so 4.7 seconds left reads 4.
					GUI.Label(new Rect(chronoPos.xMin + chronoPos.width * 0.05f, chronoPos.yMin + chronoPos.height * 0.35f, chronoPos.width / 2, chronoPos.height / 2), ((int)_playTimer).ToString(),  _assetHolder.FightingInterfaceSkin.GetStyle("ChronoLabel_D20"));
				}
            }       
        }
		else // this code should never be ran when multiplayer, because the auto button is always disable
		{
			// Offline, the auto button needs the first strike done, a still grid, and either no
			// scenario or one whose restrictors allow FightingAutoResolverEvent. If a window is
			// open on this object, neither the button nor its disabled texture is drawn.
			if (_gridVisual.PlayingAnimations == 0 && _ruleManager.FirstStrikeDone)
	        {
	            if ((PRIREREN.Scenarii.ScenariiManager.Instance.Scenario != null
	                    && PRIREREN.Scenarii.ScenariiManager.Instance.Scenario.CheckRestrictorsForAuthorization(new PRIREREN.Scenarii.FightingAutoResolverEvent())) || PRIREREN.Scenarii.ScenariiManager.Instance.Scenario == null)
	            {
	                if ( gameObject.GetComponents<PRIRERENWindow>().Length == 0 )
	                {
	                    if (GUI.Button(autButtonRect,"",_skin.GetStyle("AutoButton")))
	                    {
	                        // These handlers are detached so that moves made by the resolver are
	                        // neither animated nor turn-handled by this component.
	                        _ruleManager.MoveDone -= onMoveDone;
	                        _ruleManager.ResultDone -= _gridVisual.DisplayResult;
	                        _ruleManager.TurnEnded -= onTurnEnded;
	                        _ruleManager.HintMoveComputed -= _gridVisual.SetHintMove;
	                        _ruleManager.PuzzleShuffled -= onPuzzleShuffled;

	                        // The resolver is created only for its effect and not kept. It plays
	                        // for the human side: the defender when the attacker is CPU, otherwise
	                        // the attacker.
	                        new PRIREREN.FightAutoResolver(GameSingleton.Instance.PuzzleRuleManager, _ruleManager.AttackerIsCPU ? _ruleManager.Defender : _ruleManager.Attacker);
	                        _isPuzzleOver = true;
	                    }
	                }
	            }
	            else
	            {
	                GUI.DrawTexture(autButtonRect, _assetHolder.AutoButtonDisabledTex);
	            }
	        }
			else
			{
				GUI.DrawTexture(autButtonRect, _assetHolder.AutoButtonDisabledTex);
			}
		}
    }

    /// <summary>
    /// Draws a monster defender in a right-hand column: a portrait in the upper 17/32, then a life
    /// bar and one attack row per non-null item in the first third of its inventory. Only the first
    /// sub unit is shown.
    /// </summary>
    private void drawMonster(PRIREREN.Unit unit, int puzzleAreaWidth, int puzzleAreaHeight)
    {
        // pour le moment, une seule sub unit, et je ne sais pas trop si on va pouvoir garder la logique de draw de subunit dans unit
        if (unit.SubUnits.Count > 0)
        {
            PRIREREN.SubUnits.Monster m = unit.SubUnits[0] as PRIREREN.SubUnits.Monster;
            // The column is width / 4.5; 1440 gives 320 pixels.
            int w = Convert.ToInt32((float)puzzleAreaWidth / 4.5f);
            int h = puzzleAreaHeight;

            GUI.BeginGroup(new Rect(puzzleAreaWidth - w, 0, w, h));

            int mhw = h * 17 / 32;

            if (monsterTGO == null)
            {
                monsterTGO = new GameObject();
                // With a zero scale, a legacy GUITexture is sized by pixelInset alone, and the z
                // position orders it against the other GUI objects.
                monsterTGO.transform.localScale = Vector3.zero;
                monsterTGO.transform.position = new Vector3(0, 0, 2);
                monsterTGO.layer = 8;
                GUITexture guiTexture = monsterTGO.AddComponent<GUITexture>();
                // The portrait is loaded from Resources by the defender's region number, so each
                // region needs a matching texture under Monsters/.
                Texture monsterT = Resources.Load("Monsters/" + GameSingleton.Instance.BoardRulesManager.GetRegionForUnit(_ruleManager.Defender).ToString()) as Texture;
                // The portrait is 30/32 of the reserved height and keeps the texture's aspect
                // ratio. For h = 1080, mhw = 573 and mh = 537.
                int mh = mhw * 30 / 32;
                int mw = monsterT.width * mh / monsterT.height;
                guiTexture.texture = monsterT;
                // GUI coordinates are converted to screen pixels because GUITexture insets are
                // placed in screen space. The inset is computed once, when the object is created.
                Vector2 mpt = GUIUtility.GUIToScreenPoint(new Vector2((w - mw) / 2, Screen.height - mhw));
                guiTexture.pixelInset = new Rect(mpt.x, mpt.y, mw, mh);
            }

            // The stats block is 7/8 of the column width, centred, and fills the height left below
            // the portrait. Each row is 15/80 of that height, and the life bar uses the top 2/3 of
            // a row.
            int hw = w * 7 / 8;
            int hh = h - mhw;

            GUI.BeginGroup(new Rect((w - hw) / 2, h - hh, hw, hh));

            int lw = hw;
            int lh = hh * 15 / 80;
            int lspacing = lh * 2 / 3;

            GUI.BeginGroup(new Rect(0, 0, lw, lspacing));

            int tw = lw;
            int th = lw * _assetHolder.MonsterLifeEmptyTexture.height / _assetHolder.MonsterLifeEmptyTexture.width;

            GUI.DrawTexture(new Rect(0, (lspacing - th) / 2, tw, th), _assetHolder.MonsterLifeEmptyTexture);

            // A bar is filled by drawing the full texture inside a clipping group whose width is
            // the left border plus the usable span scaled by HitPoints / MaxHitPoints. For tw =
            // 280, both borders are 23 pixels, so half health clips at 23 + 117 = 140.
            int offset1 = tw / 12;
            int offset2 = tw / 12;

            GUI.BeginGroup(new Rect(0, 0, offset1 + ((tw - (offset1 + offset2)) * m.HitPoints) / m.MaxHitPoints, th));
            GUI.DrawTexture(new Rect(0, (lspacing - th) / 2, tw, th), _assetHolder.MonsterLifeFullTexture);
            GUI.EndGroup();

            GUI.EndGroup();

            // Attack rows start below the life bar. Row i is placed at lh * i + lspacing, so an
            // empty slot leaves a gap.
            for (int i = 0; i < (m.ItemInventory.Length / 3); ++i)
            {
                if (m.ItemInventory[i] != null)
                {
                    GUI.BeginGroup(new Rect(0, lh * i + lspacing, lw, lh));
                    int lw2 = lw * 23 / 32;
                    int lh2 = lh * 12 / 32;
                    {
                        GUI.BeginGroup(new Rect(lw - lw2, 0, lw2, lh2));
                        {
                            // The attack name is localised under Monster/<region>/Attack/<slot>.
                            GUI.Label(new Rect(0, 0, lw2, lh2), LocalizationManager.Instance.GetString("Monster/" + GameSingleton.Instance.BoardRulesManager.GetRegionForUnit(_ruleManager.Defender).ToString() + "/Attack/" + i), _skin.GetStyle("MonsterAttackLabel_D10"));
                        }
                        GUI.EndGroup();

                        {
                            int pbw = lw;
                            int pbh = _assetHolder.MonsterPowerEmptyTexture.height * pbw / _assetHolder.MonsterPowerEmptyTexture.width;

                            GUI.DrawTexture(new Rect(0, (lh - pbh) / 2, pbw, pbh), _assetHolder.MonsterPowerEmptyTexture);
                            
                            // The left border is 9/32 of the width, which covers the token icon
                            // drawn at 19/128 of the width; the right border is 1/12. Power then
                            // fills the span between them.
                            int offset1bis = pbw * 9 / 32;
                            int offset2bis = pbw / 12;

                            GUI.BeginGroup(new Rect(0, 0, offset1bis + ((pbw - (offset1bis + offset2bis)) * m.ItemInventory[i].CurrentPowerPoints) / m.ItemInventory[i].MaxPowerPoints, pbh));
                            GUI.DrawTexture(new Rect(0, (lh - pbh) / 2, pbw, pbh), _assetHolder.MonsterPowerFullTexture);
                            GUI.EndGroup();

                            int tkw = pbh * 17 / 24;

                            GUI.DrawTexture(new Rect(pbw * 19 / 128 - tkw / 2, (lh - tkw) / 2, tkw, tkw), _assetHolder.TokenTextures[(int)m.ItemInventory[i].RequiredToken]);

                            // A screen point near the token icon is cast onto the horizontal y = 0
                            // plane and stored as this item's power-up target. If the camera ray
                            // misses the plane, the exception aborts this GUI pass.
                            Vector2 stpt = GUIUtility.GUIToScreenPoint(new Vector2((pbw * 19 / 128 - tkw / 2) / 2, (lh - tkw) / 4));
                            stpt.y = Screen.height - stpt.y;
                            Ray ray = Camera.main.ScreenPointToRay(stpt);
                            Plane plane = new Plane(Vector3.up, 0);
                            float intersect;
                            if (!plane.Raycast(ray, out intersect))
                            {
                                throw new Exception("raycast2 oops");
                            }
                           _itemWorldPos[m.ItemInventory[i]] = ray.GetPoint(intersect);
                        }
                    }
                    GUI.EndGroup();
                }
            }
            GUI.EndGroup();

            GUI.EndGroup();
        }
    }

    /// <summary>
    /// Draws one side's column of sub unit rows: portrait with token, power and life gauges, an
    /// item strip under each Personnage, a defense bonus label, and for ships an extra hull bar.
    /// Both columns share a height so their rows line up, and repaint passes also move the portrait
    /// GUITextures and record world positions.
    /// </summary>
    private void drawPlayer(PRIREREN.Unit unit, int puzzleAreaWidth, int puzzleAreaHeight, bool isLeftPlayer, float shiftPosition)
    {
		// The defense bonus shows only on the defender's panel and only when it is not negative; a
		// bonus of 0.25 reads 25%.
		if (_ruleManager.DefenseBonus >= 0 && unit == _defender)
		{
			if (isLeftPlayer)
			{
		        GUI.Label(new Rect(puzzleAreaWidth * 9 / 40, puzzleAreaHeight * 4 / 5, 100, 100), _assetHolder.DefenseSymbol, _skin.GetStyle("PercentageLabel"));
		        GUI.Label(new Rect(puzzleAreaWidth * 9 / 40, puzzleAreaHeight * 4 / 5, 100, 100), (100.0f * _ruleManager.DefenseBonus).ToString() + "%", _skin.GetStyle("PercentageLabel"));
			}
			else
			{
		        GUI.Label(new Rect(puzzleAreaWidth * 31 / 40 - 100, puzzleAreaHeight * 4 / 5, 100, 100), _assetHolder.DefenseSymbol, _skin.GetStyle("PercentageLabel"));
				GUI.Label(new Rect(puzzleAreaWidth * 31 / 40 - 100, puzzleAreaHeight * 4 / 5, 100, 100), (100.0f * _ruleManager.DefenseBonus).ToString() + "%", _skin.GetStyle("PercentageLabel"));
			}
		}
		
        // Sub Unit Width
        int suw = Convert.ToInt32(puzzleAreaWidth * 38.0f / 180.0f);

        // Sub Unit Height
        int suh = puzzleAreaHeight / 6;

        // Spacing between sub units
        int suSpacing = puzzleAreaHeight / 24 / 4;

        // Item height
        int iow = 0;
        foreach (SubUnit su in unit.SubUnits)
        {
            if (su is Personnage)
            {
                for (int i = 0; i < (su as Personnage).ItemInventory.Length / 3; ++i)
                {
                    if ((su as Personnage).ItemInventory[i] != null)
                    {
                        // Any item in the first third of any Personnage's inventory gives the
                        // whole column a 1/12-height item strip; 1080 gives 90 pixels.
                        iow = puzzleAreaHeight / 12;
                    }
                }
            }
        }

        // For a 1440x1080 area: suw = 304, suh = 180, spacing = 11, so the gauge area named
        // tokenWidth is 124 pixels.
        int tokenWidth = suw - suh;

        // Column heights count Personnage rows with the item strip. Three plain rows plus one
        // Personnage give 4 * 180 + 90 + 3 * 11 = 843; the taller side sets the shared height.
        int totalHeightA = 0;
        foreach ( SubUnit su in _attacker.SubUnits ) {
            totalHeightA += su is Personnage ? suh + iow : suh;
        }
        totalHeightA += suSpacing * (_attacker.SubUnits.Count - 1);

        int totalHeightD = 0;
        foreach ( SubUnit su in _defender.SubUnits ) {
            totalHeightD += su is Personnage ? suh + iow : suh;
        }
        totalHeightD += suSpacing * (_defender.SubUnits.Count - 1);

        int totalHeight = totalHeightA > totalHeightD ? totalHeightA : totalHeightD;

        // Ships are bottom-aligned to a five-row column: 5 * 180 + 4 * 11 + 90 - 843 = 191. Other
        // units are centred: (1080 - 843) / 2 = 118.
        int baseY = unit is Ship ? puzzleAreaHeight - (puzzleAreaHeight - (5 * suh + 4 * suSpacing + iow)) - totalHeight : (puzzleAreaHeight - totalHeight) / 2;

        Rect rect, tokenRect, suRect;
        // On the left, the column starts 5 pixels in, plus the retreat shift, with the portrait at
        // its right end. On the right, it ends 5 pixels from the edge, with the portrait at its
        // left end and the gauges to its right.
        if (isLeftPlayer)
        {
            rect = new Rect(shiftPosition * puzzleAreaWidth + 5, baseY, suw, totalHeight);
            tokenRect = new Rect(tokenWidth, 0, suh, suh);
            suRect = new Rect(0, 0, tokenWidth, suh);
        }
        else
        {
            rect = new Rect(puzzleAreaWidth - suw - 5, baseY, suw, totalHeight);
            tokenRect = new Rect(0, 0, suh, suh);
            suRect = new Rect(suh, 0, tokenWidth, suh);
        }

        GUI.BeginGroup(rect);

        // Rows stack from the bottom up: row 0 ends at the column bottom, and each further row
        // moves up by its height plus spacing, with shift adding a further spacing per row. A
        // first-row Personnage in an 843-high column spans y = 573 to 843.
        int shift = 0;
        for (int i = 0; i < unit.SubUnits.Count; ++i)
        {
            Texture lifeEmptyBarTexture;
            Texture lifeFullBarTexture;
            Texture powerEmptyBarTexture;
            Texture powerFullBarTexture;
            if (unit.SubUnits[i] is Personnage)
            {
                GUI.BeginGroup(new Rect(0, totalHeight - (suh * (i + 1) + suSpacing * i + iow + shift), suw, suh + iow));
                // The item strip sits directly under the portrait row.
                GUI.BeginGroup(new Rect(0, suh, suw, iow));
                Personnage p = unit.SubUnits[i] as Personnage;

                int iw = suw / 3;
                for (int j = 0; j < (p.ItemInventory.Length / 3); ++j)
                {
                    if (isLeftPlayer)
                    {
                        // Slots are iw = suw / 3 wide, spaced by the strip height. On the left
                        // they are packed against the right edge: with 3 slots and a 90-pixel
                        // strip they start at 34, 124 and 214.
                        GUI.BeginGroup(new Rect(suw - iow * (p.ItemInventory.Length / 3 - j), 0, iw, iow));
                    }
                    else
                    {
                        GUI.BeginGroup(new Rect(iow * j, 0, iw, iow));
                    }
                    
                    // Icons use 80% of the strip height.
                    Rect r = new Rect((iw - iow) / 2, 0, iow * 0.8f, iow * 0.8f);
                    if (p.ItemInventory[j] != null)
                    {
                        GUI.DrawTexture(r, Resources.Load("items/" + p.ItemInventory[j].ItemID.ToString()) as Texture);
                        // The ready overlay marks items usable in fight that can strike now.
                        if (p.ItemInventory[j].UsableInFight && p.ItemInventory[j].CanStrike)
                        {
                            GUI.DrawTexture(r, _assetHolder.UnitReady);
                        }
                        // A click opens the item description only when the grid is still and no
                        // window is open on this object.
                        if (GUI.Button(r, "", _skin.GetStyle("SubUnitDetailButton")) && _gridVisual.PlayingAnimations == 0 && gameObject.GetComponents<PRIRERENWindow>().Length == 0)
                        {
                            ItemDescriptionWindow idw = gameObject.AddComponent<ItemDescriptionWindow>();
                            idw.SetItemToDisplay(p.ItemInventory[j]);
                        }

                        // The icon's screen point is projected onto y = 0 and stored as the item's
                        // power-up target.
                        Vector2 stpt = GUIUtility.GUIToScreenPoint(new Vector2((iw - iow) / 4, 0));
                        stpt.y = Screen.height - stpt.y;
                        Ray ray = Camera.main.ScreenPointToRay(stpt);
                        Plane plane = new Plane(Vector3.up, 0);
                        float intersect;
                        if (!plane.Raycast(ray, out intersect))
                        {
                            throw new Exception("raycast3 oops");
                        }
                       _itemWorldPos[p.ItemInventory[j]] = ray.GetPoint(intersect);

                        if (p.ItemInventory[j].UsableInFight)
                        {
                            // The item power bar uses 80% of the slot width with 1/8 borders on
                            // each side, and fills by CurrentPowerPoints / MaxPowerPoints.
                            int pbw = (int)(iw * 0.8f);
                            int pbh = iw * _assetHolder.ItemPowerEmptyTexture.height / _assetHolder.ItemPowerEmptyTexture.width;

                            GUI.BeginGroup(new Rect(0, iow - pbh, pbw, pbh));

                            GUI.DrawTexture(new Rect(0, 0, pbw, pbh), _assetHolder.ItemPowerEmptyTexture);
                            
                            int offset1 = pbw * 1 / 8;
                            int offset2 = pbw * 1 / 8;

                            GUI.BeginGroup(new Rect(0, 0, offset1 + ((pbw - (offset1 + offset2)) * p.ItemInventory[j].CurrentPowerPoints) / p.ItemInventory[j].MaxPowerPoints, pbh));
                            GUI.DrawTexture(new Rect(0, 0, pbw, pbh), _assetHolder.ItemPowerFullTexture);
                            GUI.EndGroup();

                            GUI.EndGroup();
                        }
                    }
                    else
                    {
                        GUI.DrawTexture(r, _assetHolder.EmptyItemBackground);
                    }
                    GUI.EndGroup();
                }
                    
                GUI.EndGroup();

                lifeEmptyBarTexture = _assetHolder.HeroLifeEmptyTexture;
                lifeFullBarTexture = _assetHolder.HeroLifeFullTexture;
                powerEmptyBarTexture = _assetHolder.HeroPowerEmptyTexture;
                powerFullBarTexture = _assetHolder.HeroPowerFullTexture;
            }
            else
            {
                GUI.BeginGroup(new Rect(0, totalHeight - (suh * (i + 1) + suSpacing * i + shift), suw, suh));

                lifeEmptyBarTexture = _assetHolder.UnitLifeEmptyTexture;
                lifeFullBarTexture = _assetHolder.UnitLifeFullTexture;
                powerEmptyBarTexture = _assetHolder.UnitPowerEmptyTexture;
                powerFullBarTexture = _assetHolder.UnitPowerFullTexture;
            }

            GUI.BeginGroup(tokenRect);
            // Portrait objects are moved only on repaint, when GUIToScreenPoint reflects the final
            // layout. Their y is flipped because GUITexture insets count from the bottom of the
            // screen.
            if ( Event.current.type == EventType.repaint ) {
                if ( isLeftPlayer ) {
                    Vector2 scrPos = GUIUtility.GUIToScreenPoint(new Vector2(0,0));
                    _unitTGO[unit.SubUnits[i]].guiTexture.pixelInset = new Rect(scrPos.x, Screen.height - scrPos.y - suh, suh, suh);

                    scrPos = GUIUtility.GUIToScreenPoint(new Vector2(suh*3/4,0));
                    _tokenTGO[unit.SubUnits[i]].guiTexture.pixelInset = new Rect(scrPos.x, Screen.height - scrPos.y - suh/4, suh/4, suh/4);
                } else {
                    Vector2 scrPos = GUIUtility.GUIToScreenPoint(new Vector2(suh,0));
                    // On the right side the portrait gets a negative width, which mirrors it so
                    // that both sides face the centre.
                    _unitTGO[unit.SubUnits[i]].guiTexture.pixelInset = new Rect(scrPos.x, Screen.height - scrPos.y - suh, -suh, suh);

                    scrPos = GUIUtility.GUIToScreenPoint(new Vector2(0,0));
                    // The token badge is a quarter of the portrait size, at the portrait's top
                    // corner on the inner side.
                    _tokenTGO[unit.SubUnits[i]].guiTexture.pixelInset = new Rect(scrPos.x, Screen.height - scrPos.y - suh/4, suh/4, suh/4);
                }

                // The portrait centre is cast onto the horizontal plane with distance -0.5 along
                // up. The hit point becomes the target for tokens flying to this sub unit's power
                // gauge.
                Vector2 stpt = GUIUtility.GUIToScreenPoint(new Vector2(suh/2,suh/2));
                stpt.y = Screen.height - stpt.y;
                Ray ray = Camera.main.ScreenPointToRay(stpt);
                Plane plane = new Plane(Vector3.up, -0.5f);
                float intersect;
                if ( !plane.Raycast(ray, out intersect) ) {
                    throw new Exception("raycast1 oops");
                }
                _suWorldPos[unit.SubUnits[i]] = ray.GetPoint(intersect);
            }
            // A portrait click opens the sub unit window, except for Barbare units, while the grid
            // animates, or while any window exists.
            if (GUI.Button(new Rect(0, 0, suh, suh), "", _skin.GetStyle("SubUnitDetailButton")) && unit.Civilization != CivilizationType.Barbare && _gridVisual.PlayingAnimations == 0 && gameObject.GetComponents<PRIRERENWindow>().Length == 0 && FindObjectsOfType(typeof(PRIRERENWindow)).Length == 0)
            {
                SubUnitWindow suw2 = gameObject.AddComponent<SubUnitWindow>();
                suw2.SetSUToDisplay(unit.SubUnits[i]);

                Debug.Log(unit.SubUnits[i].PrintSubUnitCapabilities());
            }

            // the option to double action
            if (unit.SubUnits[i].CurrentPowerPoints >= unit.SubUnits[i].MaxPowerPoints)
            {
                // The ready overlay appears once power has reached its maximum.
                GUI.DrawTexture(new Rect(suh / 4, suh / 4, suh / 2, suh / 2), _assetHolder.UnitReady);
            }

            GUI.EndGroup();

            GUI.BeginGroup(suRect);

            // Bar textures are scaled to the row height and keep their aspect ratio.
            int pwrFullBarWidth = powerFullBarTexture.width * suh / powerFullBarTexture.height;

            GUI.BeginGroup(new Rect(0, 0, tokenWidth / 2, suh));
            KeyValuePair<float, int> kv = unit.SubUnits[i].GetDamagesStats();
            float totalStrike = kv.Key < 0 ? -kv.Key : kv.Key;
            Personnage perso = unit.GetPersonnage();
            // Personnage bonus for this particular SubUnit is the strike bonus for this unit and its master.
            if ( perso != null && kv.Key < 0 ) {
                totalStrike -= perso.StrikeBonusSUFilter.Count == 0 || perso.StrikeBonusSUFilter.Contains(unit.SubUnits[i].GetType()) ? perso.StrikeBonus : 0;
                for (int j = 0; j < (perso.ItemInventory.Length / 3); ++j)
                {
                    if (perso.ItemInventory[j] != null)
                    {
                        if (!perso.ItemInventory[j].StrikeBonusOnlyForShip ||
                            (perso.ItemInventory[j].StrikeBonusOnlyForShip && unit is Ship))
                        {
                            totalStrike -= kv.Key * perso.ItemInventory[j].StrikeBonusAdditionnalMultiplicator;
                        }
                    }
                }
            }
            
            // The missing-power counter moves down as power drops. It sits at the top when the
            // gauge is full and 0.4 * 180 = 72 pixels lower when it is empty.
            float scaledH1 = (suh - unit.SubUnits[i].CurrentPowerPoints / unit.SubUnits[i].MaxPowerPoints * suh) * SHIFT_VECTOR_INITIAL_VALUE;
            int pointShowWidth = _assetHolder.PowerCount.width * suh / powerFullBarTexture.height;
            int pointShowHeight = _assetHolder.PowerCount.height * suh / powerFullBarTexture.height;
            int pointShowY = 0;

            GUI.DrawTexture(new Rect(tokenWidth / 2 - pointShowWidth, pointShowY + scaledH1, pointShowWidth, pointShowHeight), _assetHolder.PowerCount);
            // The counter shows the points still missing: maximum 6 with 2 current reads 4.
            string pointShowString = (unit.SubUnits[i].MaxPowerPoints - unit.SubUnits[i].CurrentPowerPoints).ToString("F0");
            GUI.Label(new Rect(tokenWidth / 2 - pointShowWidth, pointShowY + scaledH1, pointShowWidth, pointShowHeight), pointShowString, _skin.GetStyle("CounterLabelNegative"));

            GUI.DrawTexture(new Rect(tokenWidth / 2 - pwrFullBarWidth, 0, pwrFullBarWidth, suh), powerEmptyBarTexture);
            
            // The filled part spans 80% of the row plus a 10% bottom margin. Half of 180 gives 72
            // + 18 = 90 pixels, and an empty gauge still shows 18.
            float fillFactor = 0.8f;
            int scaledH2 = Convert.ToInt32((unit.SubUnits[i].CurrentPowerPoints * (suh * fillFactor)) / unit.SubUnits[i].MaxPowerPoints + suh * ((1.0f - fillFactor) / 2.0f));
            
            // The clipping group starts at the fill line, and the texture is shifted up by the
            // same amount, so only its lower part shows.
            GUI.BeginGroup(new Rect(0, suh - scaledH2, tokenWidth / 2, suh));
            GUI.DrawTexture(new Rect(tokenWidth / 2 - pwrFullBarWidth, scaledH2 - suh, pwrFullBarWidth, suh), powerFullBarTexture);
            GUI.EndGroup();
            GUI.EndGroup(); // end power gauge group

            int lifeFullBarWidth = lifeFullBarTexture.width * suh / lifeFullBarTexture.height;

            GUI.BeginGroup(new Rect(tokenWidth / 2, 0, tokenWidth / 2, suh));

            int lifeShowWidth = _assetHolder.LifeCount.width * suh / lifeFullBarTexture.height;
            int lifeShowHeight = _assetHolder.LifeCount.height * suh / lifeFullBarTexture.height;
            float fillFactor2 = 0.3f;
            // The life counter drops by 30% of the missing life fraction, so a unit at half life
            // shows it 27 pixels lower in a 180-pixel row.
            int lifeShowY = Convert.ToInt32((suh - suh * unit.SubUnits[i].HitPoints / unit.SubUnits[i].RealMaxHitPoints)*fillFactor2);
            GUI.DrawTexture(new Rect(0, lifeShowY, lifeShowWidth, lifeShowHeight), _assetHolder.LifeCount);
            // Hit points are rounded up for display, so 12.2 reads 13.
            GUI.Label(new Rect(0, lifeShowY, lifeShowWidth, lifeShowHeight), Math.Ceiling(unit.SubUnits[i].HitPoints).ToString(), _skin.GetStyle("CounterLabel"));

            GUI.DrawTexture(new Rect(0, 0, lifeFullBarWidth, suh), lifeEmptyBarTexture);

            float fillFactor3 = 0.8f;
            // Life fill uses the same 80% span with a 10% bottom margin as the power gauge.
            int scaledH3 = Convert.ToInt32((unit.SubUnits[i].HitPoints * (suh * fillFactor3)) / unit.SubUnits[i].RealMaxHitPoints + suh * ((1.0f - fillFactor) / 2.0f));

            GUI.BeginGroup(new Rect(0, suh - scaledH3, tokenWidth / 2, suh));
            GUI.DrawTexture(new Rect(0, scaledH3 - suh, lifeFullBarWidth, suh), lifeFullBarTexture);
            GUI.EndGroup();

            GUI.EndGroup(); // end life gauge group

            GUI.EndGroup(); // end gauges group

            GUI.EndGroup();
            // Each row adds one more spacing to the next row's offset.
            shift += suSpacing;
        }

        GUI.EndGroup(); // end sub units groups
        
        if (unit is Ship)
        {
            // The ship block is 9/16 of the width, centred at 4/5 of the height and 1/7 of the
            // height tall; for 1440x1080 that is 810 wide at x = 315, y = 864, 154 high.
            int shipGroupWidth = puzzleAreaWidth * 9 / 16;
            int shipGroupHeight = puzzleAreaHeight / 7;

            GUI.BeginGroup(new Rect((puzzleAreaWidth - shipGroupWidth) / 2, puzzleAreaHeight * 4 / 5, shipGroupWidth, shipGroupHeight));
            
            int shipImageWidth = shipGroupHeight * 4 / 5;
            Rect shipImageRect;
            Rect shipHealthBarRect;

            if (isLeftPlayer)
            {
                shipImageRect = new Rect(0, (shipGroupHeight - shipImageWidth) / 2, shipImageWidth, shipImageWidth);
                // The hull bar keeps the texture's aspect at the block's height and overlaps the
                // ship image by a tenth of its width, mirrored on the right side.
                shipHealthBarRect = new Rect(shipImageWidth * 9 / 10, 0, shipGroupHeight * _assetHolder.ShipLifeEmptyTexture.width / _assetHolder.ShipLifeEmptyTexture.height, shipGroupHeight * _assetHolder.ShipLifeEmptyTexture.height / _assetHolder.ShipLifeEmptyTexture.height);
            }
            else
            {
                shipImageRect = new Rect(shipGroupWidth - shipImageWidth, (shipGroupHeight - shipImageWidth) / 2, shipImageWidth, shipImageWidth);
                shipHealthBarRect = new Rect(shipGroupWidth - (shipImageWidth * 9 / 10 + shipGroupHeight * _assetHolder.ShipLifeEmptyTexture.width / _assetHolder.ShipLifeEmptyTexture.height), 0, shipGroupHeight * _assetHolder.ShipLifeEmptyTexture.width / _assetHolder.ShipLifeEmptyTexture.height, shipGroupHeight * _assetHolder.ShipLifeEmptyTexture.height / _assetHolder.ShipLifeEmptyTexture.height); 
            }

            // The ship image is loaded per civilization from the portrait folder.
            Texture t = Resources.Load("SubUnits/Portraits/" + unit.Civilization + "/Bateau") as Texture;

            GUI.BeginGroup(shipImageRect);
            GUI.DrawTexture(new Rect(0, 0, shipImageWidth, shipImageWidth), t);
            GUI.EndGroup();

            GUI.DrawTexture(shipHealthBarRect, _assetHolder.ShipLifeEmptyTexture);

            // The fill spans 75% of the bar height with equal margins. For 154 pixels: offsetY =
            // 19, usable = 116, and 30 of 60 hit points give 58.
            float fillFactor = 0.75f;
            int offsetY = Convert.ToInt32(shipHealthBarRect.height * (1.0f - fillFactor) / 2.0f);
            int height = Convert.ToInt32(shipHealthBarRect.height - 2 * offsetY);
            int scaledHeight = Convert.ToInt32(height * ((Ship)unit).HitPoints) / ((Ship)unit).MaxHitPoints;
            int visibleHeight = scaledHeight + offsetY;

            // The clip starts 58 pixels below the usable top. The texture is drawn at
            // visibleHeight - 154 = -77, so only the lower 77 pixels show.
            GUI.BeginGroup(new Rect(shipHealthBarRect.xMin, shipHealthBarRect.yMin + offsetY + (height - scaledHeight), shipHealthBarRect.width, scaledHeight + offsetY));
            GUI.DrawTexture(new Rect(0, visibleHeight - shipHealthBarRect.height, shipHealthBarRect.width, shipHealthBarRect.height), _assetHolder.ShipLifeFullTexture);
            GUI.EndGroup();

            GUI.EndGroup();
        }
    }
    
    /// <summary>
    /// Draws one sub unit as a row inside zone: portrait and token objects placed on repaint, world
    /// position refreshed, a detail click area and the ready overlay. On the left, the portrait
    /// square sits at the zone's right end.
    /// </summary>
    private void DrawUnit(Rect zone, SubUnit unit, bool isLeft)
    {
        Vector2 p = new Vector2(isLeft ? zone.width - zone.height : 0, 0);

        GUI.BeginGroup(zone);
        if (Event.current.type == EventType.repaint)
        {
            Vector2 scrPos = GUIUtility.GUIToScreenPoint(new Vector2(0, 0));
            float factor = 0.25f;
            _unitTGO[unit].guiTexture.pixelInset = new Rect(scrPos.x + p.x, Screen.height - scrPos.y - zone.height, zone.height, zone.height);
            // The token is a quarter of the zone height, at the portrait's top corner on the inner
            // side of the row.
            _tokenTGO[unit].guiTexture.pixelInset = new Rect(scrPos.x + (isLeft ? zone.width - zone.height * factor : zone.height * (1.0f - factor)), Screen.height - scrPos.y - zone.height * factor, zone.height * factor, zone.height * factor);
            UpdateWorldPos(zone, unit);
        }
        // The same click rules as drawPlayer apply, except that only windows on this object are
        // checked.
        if (GUI.Button(new Rect(p.x, p.y, zone.height, zone.height), "", _skin.GetStyle("SubUnitDetailButton")) && unit.Civilization != CivilizationType.Barbare && _gridVisual.PlayingAnimations == 0 && gameObject.GetComponents<PRIRERENWindow>().Length == 0)
        {
            SubUnitWindow suw = gameObject.AddComponent<SubUnitWindow>();
            suw.SetSUToDisplay(unit);
        }
        // the option to double action
        if (unit.CanStrike)
        {
            GUI.DrawTexture(new Rect(p.x + zone.height * 0.25f, p.y + zone.height * 0.25f, zone.height * 0.5f, zone.height * 0.5f), _assetHolder.UnitReady);
        }

        GUI.EndGroup();
    }

    /// <summary>
    /// Reserves a GUILayout rect only when at least one slot holds an item, so it must run inside a
    /// GUILayout pass. It then draws the first third of the slots with icons, click-through
    /// descriptions, world positions and power bars.
    /// </summary>
    private void DrawItemInventory(Item[] items)
    {
        Rect groupZone = new Rect();
        bool found = false;
        foreach (Item item in items)
        {
            if (item != null)
            {
                found = true;
                groupZone = GUILayoutUtility.GetRect(Screen.height * _unitWidth, Screen.height * _itemHeight);
                break;
            }
        }
        if (found)
        {
            GUI.BeginGroup(groupZone);
            for (int i = 0; i < items.Length / 3; ++i)
            {
                float size = Screen.height * _itemHeight;
                Rect itemRect = new Rect((groupZone.width - size) / 2, 0, size * 0.8f, size * 0.8f);
                if (items[i] != null)
                {
                    GUI.DrawTexture(itemRect, Resources.Load("items/" + items[i].ItemID.ToString()) as Texture);
                    if (GUI.Button(itemRect, "", _skin.GetStyle("SubUnitDetailButton")) && _gridVisual.PlayingAnimations == 0 && gameObject.GetComponents<PRIRERENWindow>().Length == 0)
                    {
                        ItemDescriptionWindow idw = gameObject.AddComponent<ItemDescriptionWindow>();
                        idw.SetItemToDisplay(items[i]);
                    }

                    Vector2 stpt = GUIUtility.GUIToScreenPoint(new Vector2((groupZone.width - size) / 4, 0));
                    stpt.y = Screen.height - stpt.y;
                    Ray ray = Camera.main.ScreenPointToRay(stpt);
                    Plane plane = new Plane(Vector3.up, 0);
                    float intersect;
                    if (!plane.Raycast(ray, out intersect))
                    {
                        throw new Exception("raycast3 oops");
                    }
                    _itemWorldPos[items[i]] = ray.GetPoint(intersect);
                    
                    if (items[i].UsableInFight)
                    {
                        int pbw = (int)(groupZone.width * 0.8f);
                        // The power bar is 80% of the row width and keeps the empty texture's
                        // aspect ratio at the full row width.
                        int pbh = (int)(groupZone.width * _assetHolder.ItemPowerEmptyTexture.height) / _assetHolder.ItemPowerEmptyTexture.width;
                    
                        GUI.BeginGroup(new Rect(0, size - pbh, pbw, pbh));
                    
                        GUI.DrawTexture(new Rect(0, 0, pbw, pbh), _assetHolder.ItemPowerEmptyTexture);
                        
                        int offset1 = pbw * 1 / 8;
                        int offset2 = pbw * 1 / 8;
                    
                        GUI.BeginGroup(new Rect(0, 0, offset1 + ((pbw - (offset1 + offset2)) * items[i].CurrentPowerPoints) / items[i].MaxPowerPoints, pbh));
                        GUI.DrawTexture(new Rect(0, 0, pbw, pbh), _assetHolder.ItemPowerFullTexture);
                        GUI.EndGroup();
                    
                        GUI.EndGroup();    
                    }
                }
            }
            GUI.EndGroup();
        }
    }

    /// <summary>
    /// Draws a power gauge in the left half of zone and a life gauge in the right half. Each gauge
    /// is split into an empty upper group and a full lower group sized by the current fraction,
    /// with floating counters above.
    /// </summary>
    private void DrawGauge(Rect zone, SubUnit unit, PRIREREN.Unit group)
    {
        KeyValuePair<float, int> kv = unit.GetDamagesStats();
        float totalStrike = kv.Key < 0 ? -kv.Key : kv.Key;
        Personnage perso = group.GetPersonnage();
        if (perso != null && kv.Key < 0)
        {
            totalStrike -= perso.StrikeBonusSUFilter.Count == 0 || perso.StrikeBonusSUFilter.Contains(unit.GetType()) ? perso.StrikeBonus : 0;
            for (int i = 0; i < (perso.ItemInventory.Length / 3); ++i)
            {
                if (perso.ItemInventory[i] != null)
                {
                    if (!perso.ItemInventory[i].StrikeBonusOnlyForShip ||
                        (perso.ItemInventory[i].StrikeBonusOnlyForShip && group is Ship))
                    {
                        totalStrike -= kv.Key * perso.ItemInventory[i].StrikeBonusAdditionnalMultiplicator;
                    }
                }
            }
        }

        Texture powerFullBarTexture = unit is Personnage ? _assetHolder.HeroPowerFullTexture : _assetHolder.UnitPowerFullTexture;
        Texture powerEmptyBarTexture = unit is Personnage ? _assetHolder.HeroPowerEmptyTexture : _assetHolder.UnitPowerEmptyTexture;
        Texture lifeFullBarTexture = unit is Personnage ? _assetHolder.HeroLifeFullTexture : _assetHolder.UnitLifeFullTexture;
        Texture lifeEmptyBarTexture = unit is Personnage ? _assetHolder.HeroLifeEmptyTexture : _assetHolder.UnitLifeEmptyTexture;
        Texture powerCountTexture = _assetHolder.PowerCount;
        Texture lifeCountTexture = _assetHolder.LifeCount;

        GUI.BeginGroup(zone);

        // Fractions scale to zone height: 30 of 60 hit points in a 100-high zone give diffL = 50,
        // so the empty part is y 0 to 50 and the full part 50 to 100.
        float diff = unit.CurrentPowerPoints / unit.MaxPowerPoints * zone.height;
        float diffL = unit.HitPoints / unit.MaxHitPoints * zone.height;

        float powerCountW = powerCountTexture.width * zone.height / powerFullBarTexture.height;
        float powerCountH = powerCountTexture.height * zone.height / powerFullBarTexture.height;
        // The counter rises toward the top as the gauge fills, by 0.4 of the empty fraction, and
        // starts 8 pixels above the zone.
        Rect rect = new Rect(zone.width * 0.5f - zone.height * powerEmptyBarTexture.width / powerEmptyBarTexture.height, -8 + (zone.height - diff) * SHIFT_VECTOR_INITIAL_VALUE, powerCountW, powerCountH);
        GUI.DrawTexture(rect, powerCountTexture);
        GUI.Label(rect, (unit.MaxPowerPoints - unit.CurrentPowerPoints).ToString("F0"), _skin.GetStyle("CounterLabelNegative"));
	    
        float lifeCountW = lifeCountTexture.width * zone.height / lifeFullBarTexture.height;
        float lifeCountH = lifeCountTexture.height * zone.height / lifeFullBarTexture.height;
	    rect = new Rect(zone.width * 0.5f, -8 + (zone.height - diffL) * SHIFT_VECTOR_INITIAL_VALUE, lifeCountW, lifeCountH);
        GUI.DrawTexture(rect, lifeCountTexture);
        GUI.Label(rect, unit.HitPoints.ToString("F0"), _skin.GetStyle("CounterLabel"));
	    
        float h = zone.height;
        float w = h * powerEmptyBarTexture.width / powerEmptyBarTexture.height;
        // The texture is clipped at the fill line, and the full one is shifted by diff - h so its
        // bottom stays aligned.
        GUI.BeginGroup(new Rect(zone.width * 0.5f - w, 0, w, h - diff));
        GUI.DrawTexture(new Rect(0, 0, w, h), powerEmptyBarTexture);
        GUI.EndGroup();
        GUI.BeginGroup(new Rect(zone.width * 0.5f - w, h - diff, w, diff));
        GUI.DrawTexture(new Rect(0, diff - h, w, h), powerFullBarTexture);
        GUI.EndGroup();

        h = zone.height;
        w = h * lifeEmptyBarTexture.width / lifeEmptyBarTexture.height;
        GUI.BeginGroup(new Rect(zone.width * 0.5f, 0, w, h - diffL));
        GUI.DrawTexture(new Rect(0, 0, w, h), lifeEmptyBarTexture);
        GUI.EndGroup();
        GUI.BeginGroup(new Rect(zone.width * 0.5f, h - diffL, w, diffL));
        GUI.DrawTexture(new Rect(0, diffL - h, w, h), lifeFullBarTexture);
        GUI.EndGroup();

        GUI.EndGroup();
    }

    /// <summary>
    /// Projects the centre of the zone's portrait square onto the same horizontal plane drawPlayer
    /// uses and stores it as the sub unit's power-up target. It must run during a GUI pass so that
    /// GUIToScreenPoint reflects the current groups.
    /// </summary>
    private void UpdateWorldPos(Rect zone, SubUnit unit)
    {
        Vector2 stpt = GUIUtility.GUIToScreenPoint(new Vector2(zone.height * 0.5f, zone.height * 0.5f));
        stpt.y = Screen.height - stpt.y;
        Ray ray = Camera.main.ScreenPointToRay(stpt);
        Plane plane = new Plane(Vector3.up, -0.5f);
        float intersect;
        if (!plane.Raycast(ray, out intersect))
        {
            throw new Exception("raycast1 oops");
        }
        _suWorldPos[unit] = ray.GetPoint(intersect);
    }

    #endregion
    
    #region Callbacks

    /// <summary>
    /// Only raises a flag; Update runs turnEnded once every animation has finished.
    /// </summary>
    private void onTurnEnded()
	{
		_turnEnded = true;
	}

	private void turnEnded()
	{
		// canPlay is true when the side now on turn is CPU-driven or remote: the client treats the
		// attacker as remote, server and bot play the defender.
		bool canPlay = (_ruleManager.PlayingUnit == _ruleManager.Attacker && (_ruleManager.AttackerIsCPU || MultiPlayer.Instance.WasClient)) ||
                        (_ruleManager.PlayingUnit == _ruleManager.Defender && (_ruleManager.DefenderIsCPU || MultiPlayer.Instance.WasServer || MultiPlayer.Instance.PlayVSBot));
		// Before the first strike, the grid's next turn runs without the flag; afterwards it
		// receives canPlay.
		if (_ruleManager.FirstStrikeDone)
		{
			_gridVisual.DoNextTurn(canPlay);
		}
		else
		{
			_gridVisual.DoNextTurn();	
		}

		_gridVisual.InteractionEnabled = canPlay;

	}
	
	/// <summary>
	/// Shows a floating "+N" beside a portrait object: it rises by 0.4 of the portrait height over
	/// 0.5 seconds with ease-out k(2 - k) while fading in, then fades out over 0.2 seconds and is
	/// destroyed. An amount of 2.7 shows +2.
	/// </summary>
	private IEnumerator coDisplayPowerUpAmount(GameObject tgo, float amount)
	{
		GameObject go = new GameObject();
		go.layer = 9;
		go.transform.localScale = Vector3.zero;
		// Parenting to the portrait object removes the text along with the portrait when
		// coDisplayAttack rebuilds the objects.
		go.transform.parent = tgo.transform;
		GUIText gt = go.AddComponent<GUIText>();
		gt.text = "+" + ((int)(amount)).ToString();
		gt.font = _assetHolder.PowerUpFont;
		gt.alignment = TextAlignment.Center;
		gt.anchor = TextAnchor.MiddleCenter;
		float x = tgo.guiTexture.pixelInset.xMin + tgo.guiTexture.pixelInset.width / 2;
		float duration = 0.5f;
		float k = 0;
		Color powerColor0 = new Color(0, 0, 0, 0);
		Color powerColor1 = new Color(0, 0, 0, 1);
		while (k < 1)
		{
			k = Math.Min(1, k + Time.deltaTime / duration);
			// At k = 0.5 the ease gives 0.75, so the text is 0.3 of the portrait height above its
			// centre.
			float y = tgo.guiTexture.pixelInset.yMin + tgo.guiTexture.pixelInset.height / 2 + SHIFT_VECTOR_INITIAL_VALUE * tgo.guiTexture.pixelInset.height * k * (2 - k);
			gt.pixelOffset = new Vector2(x, y);
			gt.material.color = Color.Lerp(powerColor0, powerColor1, k * (2 - k));
			yield return new WaitForEndOfFrame();
		}
		duration = 0.2f;
		k = 0;
		while (k < 1)
		{
			k = Math.Min(1, k + Time.deltaTime / duration);
			gt.material.color = Color.Lerp(powerColor1, powerColor0, k);
			yield return new WaitForEndOfFrame();
		}
		Destroy(go);
	}
	
	/// <summary>
	/// Flies one token from a grid cell to a sub unit's portrait. Only the final flight of a series
	/// applies the new power to the clone, shows the gain, checks the trophy and plays the gauge
	/// sound. If the clone holds 2 and kv.Value is 5, it shows +3.
	/// </summary>
	private IEnumerator coDisplaySuPowerUp(KeyValuePair<SubUnit, float> kv, Vector3 p0, Vector3 p1, bool isLast)
	{
		yield return StartCoroutine(_gridVisual.coDisplayPowerUp(kv.Key.RequiredToken, p0, p1, 1.0f, 0.3f));
		if (isLast)
		{
			yield return new WaitForSeconds(0.1f);
			// The previous power is read before SetPowerPoints so that the trophy and sound checks
			// can tell an empty-to-full jump.
			float initialPP = _suToClone[kv.Key].CurrentPowerPoints;
			StartCoroutine(coDisplayPowerUpAmount(_unitTGO[_suToClone[kv.Key]].gameObject, kv.Value - _suToClone[kv.Key].CurrentPowerPoints));
			_suToClone[kv.Key].SetPowerPoints(kv.Value);

			// The trophy counts only offline, only when the gauge went from exactly 0 to full in
			// one move, and only on a human side's turn.
			if (!MultiPlayer.Instance.WasClient && !MultiPlayer.Instance.WasServer && !MultiPlayer.Instance.PlayVSBot && initialPP == 0 &&
				_suToClone[kv.Key].CurrentPowerPoints == _suToClone[kv.Key].MaxPowerPoints)
			{
                if (_ruleManager.PlayingUnit == _ruleManager.Attacker && !_ruleManager.AttackerIsCPU || _ruleManager.PlayingUnit == _ruleManager.Defender && !_ruleManager.DefenderIsCPU)
                {
                    SaveManager.Instance.Trophies.PowerGaugeFilledInOnMove();
                }
			}
			
			// The filled sound plays when this step crossed the maximum; otherwise the plain
			// gauge-up sound plays.
			if (_suToClone[kv.Key].CurrentPowerPoints >= _suToClone[kv.Key].MaxPowerPoints && initialPP < _suToClone[kv.Key].MaxPowerPoints)
			{
				_assetHolder.audio.PlayOneShot(_assetHolder.SoundPowergaugeFilled, SaveManager.Instance.SoundVolume);
			}
			else
			{
				_assetHolder.audio.PlayOneShot(_assetHolder.SoundPowergaugeUp, SaveManager.Instance.SoundVolume);
			}
		}
	}
	
	/// <summary>
	/// Same role for items, but the token flight is shown only when the playing unit is a monster
	/// with sub units. The final call of a series updates the clone item and picks the sound by
	/// whether it has just become able to strike.
	/// </summary>
	private IEnumerator coDisplayItemPowerUp(KeyValuePair<Item, float> kv, Vector3 p0, Vector3 p1, bool isLast)
	{
        if (_ruleManager.PlayingUnit.SubUnits.Count > 0 && _ruleManager.PlayingUnit is MonsterUnit)
        {
            yield return StartCoroutine(_gridVisual.coDisplayPowerUp(kv.Key.RequiredToken, p0, p1, 1.0f, 0.3f));
        }
        if (isLast)
        {
			bool previousItemCanStrike = _itemToClone[kv.Key].CanStrike;
            yield return new WaitForSeconds(0.1f);
			_itemToClone[kv.Key].SetPowerPoints(kv.Value);
			if (_itemToClone[kv.Key].CanStrike && !previousItemCanStrike)
			{
				_assetHolder.audio.PlayOneShot(_assetHolder.SoundPowergaugeFilled, SaveManager.Instance.SoundVolume);
			}
			else
			{
				_assetHolder.audio.PlayOneShot(_assetHolder.SoundPowergaugeUp, SaveManager.Instance.SoundVolume);
			}
        }
	}
	
	/// <summary>
	/// Called by the grid visual for each displayed result step. On the last hit it plays a naval
	/// scene if the waiting ship's clone hit points differ from the live ship's. It records
	/// trophies offline, then fans out one token flight per wiped cell to every sub unit or item
	/// whose clone power lags the live value.
	/// </summary>
	private IEnumerator onResultStepDisplayed(PlayResult result, int hitCount, bool lastHit)
	{
        // The waiting side is the one not on turn: the attacker by default, the defender when the
        // attacker plays. The ship casts are null for non-ship units.
        Ship waitingShip = (_attacker as Ship);
        Ship waitingRealShip = (_ruleManager.Attacker as Ship);
        if (_ruleManager.PlayingUnit == _ruleManager.Attacker)
        {
            waitingShip = (_defender as Ship);
            waitingRealShip = (_ruleManager.Defender as Ship);
        }
        bool unitIsWaitingShip = waitingShip != null; 

        if (unitIsWaitingShip && waitingShip.HitPoints != waitingRealShip.HitPoints && lastHit)
        {
			yield return StartCoroutine(coDisplayNavalAttack(waitingRealShip.HitPoints - waitingShip.HitPoints, waitingRealShip.HitPoints));
			// The clone is synced right after the scene, so the hull bar drops only once the
			// damage has been shown.
			waitingShip.HitPoints = waitingRealShip.HitPoints;
        }
        if (!Network.isClient && !Network.isServer && !MultiPlayer.Instance.PlayVSBot)
        {
            if (_ruleManager.PlayingUnit == _ruleManager.Attacker && !_ruleManager.AttackerIsCPU || _ruleManager.PlayingUnit == _ruleManager.Defender && !_ruleManager.DefenderIsCPU)
            {
                SaveManager.Instance.Trophies.HandlePuzzleHitCount(hitCount);
                SaveManager.Instance.Trophies.HandlePuzzleMaxAlignment(result.MaxAlignment);
            }
        }

        foreach (KeyValuePair<SubUnit, float> kv in (result as FightingPlayResult).SubUnitPower)
		{
			// A non-zero difference means the rule manager already changed the live power and the
			// display has not caught up yet.
			float delta = _suToClone[kv.Key].CurrentPowerPoints - kv.Key.CurrentPowerPoints;
			if (delta != 0)
			{
				// The countdown marks only the last flight for this token type: with three wiped
				// cells, n becomes 2, 1, 0, and the third call gets isLast.
				int n = result.WipesForToken[kv.Key.RequiredToken].Count;
				foreach (int index in result.WipesForToken[kv.Key.RequiredToken])
				{
					// Flights start 0.2 units above the wiped cell and end at the portrait point
					// recorded while drawing. The flights start 0.1 seconds apart, and each one
					// runs on its own.
					Vector3 p0 = _gridVisual.indexToWorld(index) + 0.2f * Vector3.up;
					Vector3 p1 = _suWorldPos[_suToClone[kv.Key]];
					--n;
					StartCoroutine(coDisplaySuPowerUp(kv, p0, p1, n == 0));
					yield return new WaitForSeconds(0.1f);
				}
			}
		}
		foreach (KeyValuePair<Item, float> kv in (result as FightingPlayResult).ItemPower)
		{
			float delta = _itemToClone[kv.Key].CurrentPowerPoints - kv.Key.CurrentPowerPoints;
			if (delta != 0)
			{
				int n = result.WipesForToken[kv.Key.RequiredToken].Count;
				foreach (int index in result.WipesForToken[kv.Key.RequiredToken])
				{
					Vector3 p0 = _gridVisual.indexToWorld(index) + 0.2f * Vector3.up;
					Vector3 p1 = _itemWorldPos[_itemToClone[kv.Key]];
					--n;
					StartCoroutine(coDisplayItemPowerUp(kv, p0, p1, n == 0));
					yield return new WaitForSeconds(0.1f);
				}
			}
		}

		// Ends the step after one more frame.
		yield return 0;
	}

	/// <summary>
	/// Swaps are animated on the grid. A strike first opens the item release window, if items were
	/// used, and then starts the strike scene, which waits for that window to close.
	/// </summary>
	private void onMoveDone(Move move)
    {
		if (move is SwapMove)
		{
            _gridVisual.DisplayMove(move);
		}
		else if (move is StrikeMove)
		{
            if (_lastStrikeUsedItems.Count > 0)
            {
				// The list is copied because coDisplayAttack clears _lastStrikeUsedItems at its
				// end, which would also empty a list shared with the window.
				List<int> l = new List<int>();
				foreach (int p in _lastStrikeUsedItems)
				{
					l.Add(p);
				}
                ItemReleaseWindow irw = gameObject.AddComponent<ItemReleaseWindow>();
                irw.SetItemsToDisplay(l, _lastStrikeItemsUsedByCPU);

            }
            StartCoroutine(coDisplayAttack((StrikeMove)move));
        }
    }

    /// <summary>
    /// Slides a GUITexture in or out with ease-in k^2 over duration seconds, half the screen high
    /// and vertically centred. On the right the inner edge stops at Screen.width / 2 +
    /// Screen.height * 4 / 6, on the left at Screen.width / 2 - that offset; a negative width
    /// mirrors the image.
    /// </summary>
    private IEnumerator coDisplaySubUnit(GUITexture guiTexture, float duration, bool isRight, bool moveIn, bool flip)
    {
		if (moveIn)
		{
			_assetHolder.audio.PlayOneShot(_assetHolder.SoundM3ShiftNoise[RandomGenerator.Instance.Next(_assetHolder.SoundM3ShiftNoise.Length)], SaveManager.Instance.SoundVolume);
		}
        int h = Screen.height / 2;
        int y = (Screen.height - h) / 2;
        // The width keeps the texture's aspect ratio at half the screen height; on a 1080-pixel
        // screen h = 540 and y = 270.
        int w = guiTexture.texture.width * h / guiTexture.texture.height;
        float k = 0;
        while (k < 1)
        {
            yield return new WaitForEndOfFrame();
            k = Math.Min(k + Time.deltaTime / duration, 1);
            if (isRight)
            {
                if (moveIn)
                {
                    if (flip)
                    {
                        guiTexture.pixelInset = new Rect(Mathf.Lerp(Screen.width, Screen.width / 2 + Screen.height * 4 / 6 - w, k * k), y, w, h);
                    }
                    else
                    {
                        // Unflipped right side at 1920x1080: x moves from 1920 + w to 960 + 720 =
                        // 1680 with width -w, so the mirrored image ends at 1680.
                        guiTexture.pixelInset = new Rect(Mathf.Lerp(Screen.width + w, Screen.width / 2 + Screen.height * 4 / 6, k * k), y, -w, h);
                    }
                }
                else
                {
                    if (flip)
                    {
                        guiTexture.pixelInset = new Rect(Mathf.Lerp(Screen.width / 2 + Screen.height * 4 / 6 - w, Screen.width, k * k), y, w, h);
                    }
                    else
                    {
                        guiTexture.pixelInset = new Rect(Mathf.Lerp(Screen.width / 2 + Screen.height * 4 / 6, Screen.width + w, k * k), y, -w, h);
                    }
                }
            }
            else
            {
                if (moveIn)
                {
                    if (flip)
                    {
                        guiTexture.pixelInset = new Rect(Mathf.Lerp(0, Screen.width / 2 - Screen.height * 4 / 6 + w, k * k), y, -w, h);
                    }
                    else
                    {
                        // Unflipped left side: x moves from -w to 960 - 720 = 240, so the image
                        // starts at 240.
                        guiTexture.pixelInset = new Rect(Mathf.Lerp(-w, Screen.width / 2 - Screen.height * 4 / 6, k * k), y, w, h);
                    }
                }
                else
                {
                    if (flip)
                    {
                        guiTexture.pixelInset = new Rect(Mathf.Lerp(Screen.width / 2 - Screen.height * 4 / 6 + w, 0, k * k), y, -w, h);
                    }
                    else
                    {
                        guiTexture.pixelInset = new Rect(Mathf.Lerp(Screen.width / 2 - Screen.height * 4 / 6, -w, k * k), y, w, h);
                    }
                }
            }
        }
    }
	
	/// <summary>
	/// Slides the attacker's panel for a retreat. _shiftVector lerps from 0.4 to -1 over duration,
	/// and each frame adds velocity * dt * amplitude * elapsed to the offset, so the panel first
	/// drifts right and then accelerates left.
	/// </summary>
	private IEnumerator coShiftPlayerForRetreat(float duration, float amplitude)
	{
        Debug.Log("coShiftPlayerForRetreat");
		_gridVisual.InteractionEnabled = false;
		if (duration > 0)
		{
			float t0 = Time.time;
			// The velocity changes sign about two-sevenths of the way through the duration, 0.2
			// seconds for 0.7. The loop ends once the clamped lerp reaches -1, after the full
			// duration.
			while (_shiftVector > SHIFT_VECTOR_FINAL_VALUE)
			{
				Vector3 initialPosition = new Vector3(SHIFT_VECTOR_INITIAL_VALUE, 0, 0);
				Vector3 finalPosition = new Vector3(SHIFT_VECTOR_FINAL_VALUE, 0, 0);
				_shiftVector = Vector3.Lerp(initialPosition, finalPosition, ((Time.time - t0) / duration)).x;
				_shiftPositionFactor += _shiftVector * (Time.deltaTime * amplitude * (Time.time - t0));
				yield return new WaitForEndOfFrame();
			}
		}
		
		// The end is reported straight away, without waiting for the animation counters.
		GameSingleton.Instance.PuzzleFinished();
	}
	
	/// <summary>
	/// Full-screen scene for a ship hitting the waiting ship: a faded sea backdrop, both ships
	/// sliding in, a flash with red tint, then a skull or a damage number, and everything sliding
	/// out. It counts in _playingAnimations and hides the side panels for its whole length.
	/// </summary>
	private IEnumerator coDisplayNavalAttack(int damage, int newHitPoints)
    {
        Debug.Log("coDisplayNavalAttack");
		_playingAnimations += 1;
        _gridVisual.InteractionEnabled = false;
		_showInterface = false;

		GameObject effectRoot = new GameObject("Effect Root");
        effectRoot.transform.localScale = Vector3.zero;
        effectRoot.layer = 9;
        // The children are cloned from the root while it still has no components, so none of them
        // inherits the backdrop texture added below.
        GameObject attackerRoot = Instantiate(effectRoot) as GameObject;
        GameObject defenderRoot = Instantiate(effectRoot) as GameObject;
        GameObject flashRoot = Instantiate(effectRoot) as GameObject;
		GameObject damageRoot = Instantiate(effectRoot) as GameObject;
		GameObject damageShadowRoot = Instantiate(effectRoot) as GameObject;
        // Local z orders the layers: ships at 1, flash at 2, shadow text at 3, damage at 4, so
        // later layers draw over earlier ones.
        attackerRoot.transform.parent = effectRoot.transform;
        attackerRoot.transform.localPosition = new Vector3(0, 0, 1);
        defenderRoot.transform.parent = effectRoot.transform;
        defenderRoot.transform.localPosition = new Vector3(0, 0, 1);
        flashRoot.transform.parent = effectRoot.transform;
        flashRoot.transform.localPosition = new Vector3(0, 0, 2);
        damageRoot.transform.parent = effectRoot.transform;
        damageRoot.transform.localPosition = new Vector3(0, 0, 4);
		damageShadowRoot.transform.parent = effectRoot.transform;
		damageShadowRoot.transform.localPosition = new Vector3(0, 0, 3);
		
		GUITexture bgTexture = effectRoot.AddComponent<GUITexture>();
		bgTexture.texture = Resources.Load("SubUnits/Combat/Sea") as Texture;
		float ratio = Screen.height / (float)bgTexture.texture.height;
		// The backdrop is fitted to the screen height and centred, like the puzzle background.
		bgTexture.pixelInset = new Rect((Screen.width - ratio * bgTexture.texture.width) / 2, 0, ratio * bgTexture.texture.width, ratio * bgTexture.texture.height);
		GUITexture bloodTexture = flashRoot.AddComponent<GUITexture>();
		yield return StartCoroutine(coFade(bgTexture, new Color(0.5f, 0.5f, 0.5f, 0.0f), new Color(0.5f, 0.5f, 0.5f, 0.5f), 0.3f));
		
		GUITexture attackerTexture = attackerRoot.AddComponent<GUITexture>();
		GUITexture defenderTexture = defenderRoot.AddComponent<GUITexture>();
		GUITexture damageTexture = damageRoot.AddComponent<GUITexture>();
		GUIText damageText = damageRoot.AddComponent<GUIText>();
		GUIText damageShadowText= damageShadowRoot.AddComponent<GUIText>();
		damageTexture.texture = _assetHolder.Skull;
		damageText.font = (FindObjectOfType(typeof(GridVisual)) as GridVisual).ShowTurnFont;
		damageShadowText.font = (FindObjectOfType(typeof(GridVisual)) as GridVisual).ShowTurnFont;
		
        CivilizationType playingCiv = _ruleManager.PlayingUnit.Civilization;
        Debug.Log("PlayingCiv is " + playingCiv);
        attackerTexture.texture = Resources.Load("SubUnits/Combat/" + playingCiv + "/Bateau") as Texture;
        
		// The CPU side is shown on the right, matching the single-player panel layout.
		bool attackerIsRight = _ruleManager.DefenderIsCPU && _ruleManager.PlayingUnit == _ruleManager.Defender ||
								(_ruleManager.AttackerIsCPU && _ruleManager.PlayingUnit == _ruleManager.Attacker);
		yield return StartCoroutine(coDisplaySubUnit(attackerTexture, SHIFT_VECTOR_INITIAL_VALUE, attackerIsRight, true, false));
		yield return new WaitForSeconds(0.3f);
		CivilizationType waitingCiv = _ruleManager.PlayingUnit == _ruleManager.Attacker ? _ruleManager.Defender.Civilization : _ruleManager.Attacker.Civilization;
		defenderTexture.texture = Resources.Load("SubUnits/Combat/" + waitingCiv + "/Bateau") as Texture;
		yield return StartCoroutine(coDisplaySubUnit(defenderTexture, SHIFT_VECTOR_INITIAL_VALUE, !attackerIsRight, true, false));
		
        bloodTexture.texture = _assetHolder.Blood;
        bloodTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        bloodTexture.pixelInset = new Rect(0, 0, 0, 0);
        StartCoroutine(coScale(bloodTexture, 0.1f));

		_assetHolder.audio.PlayOneShot(_soundAssetHolder.GetRandomContextualSoundForSubUnit(playingCiv, typeof(Ship), PuzzleSoundContext.Strike), SaveManager.Instance.SoundVolume);
		Coroutine damageCoroutine;
		// A sunk ship shows the skull; otherwise the damage value, which is negative when the live
		// ship has fewer hit points than its clone, is shown in red.
		if (newHitPoints <= 0)
		{
			damageCoroutine = StartCoroutine(coDisplaySkull(waitingCiv, typeof(Ship), damage, 1.0f, defenderTexture, damageTexture));
		}
		else
		{
			damageCoroutine = StartCoroutine(coDisplayDamage(waitingCiv, typeof(Ship), damage , 1.0f, defenderTexture, damageRoot, damageShadowRoot));
		}
		// The defender tint runs alongside a quick backdrop flash to white and back. The defender
		// then fades from red back to grey, the blood splash fades, and the scene waits for the
		// damage display before sliding out.
		StartCoroutine(coFade(defenderTexture, Color.grey, new Color(0.8f, 0, 0), 0.2f));
		yield return StartCoroutine(coFade(bgTexture, new Color(0.5f, 0.5f, 0.5f, 0.5f), new Color(1, 1, 1, 0.5f), 0.05f));
		yield return StartCoroutine(coFade(bgTexture, new Color(1, 1, 1, 0.5f), new Color(0.5f, 0.5f, 0.5f, 0.5f), 0.2f));
		yield return StartCoroutine(coFade(defenderTexture, new Color(0.8f, 0, 0), Color.grey, 0.6f));
		StartCoroutine(coFade(bloodTexture, new Color(0.5f, 0.5f, 0.5f, 0.5f), new Color(0.5f, 0.5f, 0.5f, 0f), 0.2f));
        yield return damageCoroutine;
        
		yield return StartCoroutine(coDisplaySubUnit(defenderTexture, SHIFT_VECTOR_INITIAL_VALUE, !attackerIsRight, false, false));
		yield return StartCoroutine(coDisplaySubUnit(attackerTexture, SHIFT_VECTOR_INITIAL_VALUE, attackerIsRight, false, false));
		yield return StartCoroutine(coFade(bgTexture, new Color(0.5f, 0.5f, 0.5f, 0.5f), new Color(0.5f, 0.5f, 0.5f, 0), 0.3f));
		Destroy(effectRoot);
		_showInterface = true;
		_gridVisual.InteractionEnabled = true;
		_playingAnimations -= 1;
	}

    /// <summary>
    /// Plays the strike scene for a StrikeMove, then resyncs the display clones with the live units
    /// and rebuilds their portrait objects. It first waits until no other scene of this class is
    /// running, then claims the counter, then waits for the grid and for any window, such as the
    /// item release window, to close.
    /// </summary>
    private IEnumerator coDisplayAttack(StrikeMove move)
    {
        Debug.Log("coDisplayAttack - waiting for end of animations");
        while (_playingAnimations != 0)
        {
            yield return new WaitForEndOfFrame();
        }
        _playingAnimations += 1;
        Debug.Log("coDisplayAttack - waiting for end of grid animations");
        while (_gridVisual.PlayingAnimations != 0 || gameObject.GetComponents<PRIRERENWindow>().Length > 0)
        {
            yield return new WaitForEndOfFrame();
        }
        Debug.Log("coDisplayAttack - starting animation");

        // A strike with no entries skips the scene and only resyncs the clones.
        if (move.Strikes.Count != 0)
        {
			_showInterface = false;
            // The CPU or remote side is on the right, matching the panel layout used in OnGUI.
            bool attackerIsRight = ((MultiPlayer.Instance.WasServer || _ruleManager.DefenderIsCPU || MultiPlayer.Instance.PlayVSBot) && _ruleManager.PlayingUnit == _ruleManager.Defender) ||
                                    ((MultiPlayer.Instance.WasClient || _ruleManager.AttackerIsCPU) && _ruleManager.PlayingUnit == _ruleManager.Attacker);
            _gridVisual.InteractionEnabled = false;
			
	        GameObject effectRoot = new GameObject("Effect Root");
	        effectRoot.transform.localScale = Vector3.zero;
			effectRoot.layer = 9;
	        GameObject attackerRoot = Instantiate(effectRoot) as GameObject;
	        GameObject defenderRoot = Instantiate(effectRoot) as GameObject;
	        GameObject flashRoot = Instantiate(effectRoot) as GameObject;
	        GameObject damageRoot = Instantiate(effectRoot) as GameObject;
			GameObject damageShadowRoot = Instantiate(effectRoot) as GameObject;
	        attackerRoot.transform.parent = effectRoot.transform;
	        attackerRoot.transform.localPosition = new Vector3(0, 0, 1);
	        defenderRoot.transform.parent = effectRoot.transform;
	        defenderRoot.transform.localPosition = new Vector3(0, 0, 1);
	        flashRoot.transform.parent = effectRoot.transform;
	        flashRoot.transform.localPosition = new Vector3(0, 0, 2);
			damageRoot.transform.parent = effectRoot.transform;
	        damageRoot.transform.localPosition = new Vector3(0, 0, 4);
			damageShadowRoot.transform.parent = effectRoot.transform;
			damageShadowRoot.transform.localPosition = new Vector3(0, 0, 3);
			

			GUITexture bgTexture = effectRoot.AddComponent<GUITexture>();
			bgTexture.texture = Resources.Load("SubUnits/Combat/Ground") as Texture;
			float ratio = Screen.height / (float)bgTexture.texture.height;
			bgTexture.pixelInset = new Rect((Screen.width - ratio * bgTexture.texture.width) / 2, 0, ratio * bgTexture.texture.width, ratio * bgTexture.texture.height);
	        GUITexture bloodTexture = flashRoot.AddComponent<GUITexture>();
			yield return StartCoroutine(coFade(bgTexture, new Color(0.5f, 0.5f, 0.5f, 0.0f), new Color(0.5f, 0.5f, 0.5f, 0.5f), 0.3f));
			
	        GUITexture attackerTexture = attackerRoot.AddComponent<GUITexture>();
	        GUITexture defenderTexture = defenderRoot.AddComponent<GUITexture>();
			GUITexture damageTexture = damageRoot.AddComponent<GUITexture>();
			GUIText damageText = damageRoot.AddComponent<GUIText>();
			GUIText damageShadowText= damageShadowRoot.AddComponent<GUIText>();
			damageTexture.texture = _assetHolder.Skull;
			damageText.font = (FindObjectOfType(typeof(GridVisual)) as GridVisual).ShowTurnFont;
			damageShadowText.font = (FindObjectOfType(typeof(GridVisual)) as GridVisual).ShowTurnFont;
		
	        CivilizationType playingCiv = _ruleManager.PlayingUnit.Civilization;
            // Each entry groups the hits of one striking sub unit type. Values for the same target
            // are summed and zeros dropped, so (A, -3), (B, 0), (A, -2) becomes A: -5, and B gets
            // no animation.
            foreach (KeyValuePair<Type, IList<KeyValuePair<SubUnit, float>>> kv in move.Strikes)
            {
                IDictionary<SubUnit, float> consolidatedAttacks = new Dictionary<SubUnit, float>();
                foreach (KeyValuePair<SubUnit, float> kv2 in kv.Value)
                {
                    if (kv2.Value != 0)
                    {
                        if (!consolidatedAttacks.ContainsKey(kv2.Key))
                        {
                            consolidatedAttacks[kv2.Key] = 0;
                        }
                        consolidatedAttacks[kv2.Key] += kv2.Value;
                    }
                }
                
				// Civ = Civ barb and we are in southern barbarian region
				BoardRulesManager brm = GameSingleton.Instance.BoardRulesManager;
				// The southern barbarian check always uses the defender's region, both for the
				// striker here and for the struck unit below.
				bool strikingUnitIsSouthBarbarian = playingCiv == CivilizationType.Barbare && brm != null && MapInfo.Instance.IsSouthernBarbarianRegion(brm.GetRegionForUnit(_ruleManager.Defender));
				
				// Monster strikers use a per-region image, southern barbarians a _south variant of
				// the type name, and everyone else the type name.
				if (playingCiv == CivilizationType.Monster)
				{
                    attackerTexture.texture = Resources.Load("SubUnits/Combat/" + playingCiv + "/" + (_ruleManager.PlayingUnit == _ruleManager.Attacker ? GameSingleton.Instance.BoardRulesManager.GetRegionForUnit(_ruleManager.Attacker) : GameSingleton.Instance.BoardRulesManager.GetRegionForUnit(_ruleManager.Defender))) as Texture;
				}
				else if (strikingUnitIsSouthBarbarian)
				{
					attackerTexture.texture = Resources.Load("SubUnits/Combat/" + playingCiv + "/" + kv.Key.Name + "_south") as Texture;
				}
				else
				{
					attackerTexture.texture = Resources.Load("SubUnits/Combat/" + playingCiv + "/" + kv.Key.Name) as Texture;
				}
                // The striker's slide-in is not awaited; the fixed 0.3-second wait lets it mostly
                // arrive before the first target appears.
                StartCoroutine(coDisplaySubUnit(attackerTexture, SHIFT_VECTOR_INITIAL_VALUE, attackerIsRight, true, false));
                yield return new WaitForSeconds(0.3f);
                
                // Targets are walked in list order. Each consolidated target is shown once and
                // then removed, so its later duplicate pairs are skipped.
                foreach (KeyValuePair<SubUnit, float> kv2 in kv.Value)
                {
                    if (consolidatedAttacks.ContainsKey(kv2.Key))
                    {
                        Debug.Log("SubUnits/Combat/" + kv2.Key.Civilization + "/" + kv2.Key.GetType().Name);
						// Civ = Civ barb and we are in southern barbarian region
						bool strikedUnitIsSouthBarbarian = kv2.Key.Civilization == CivilizationType.Barbare && brm != null && MapInfo.Instance.IsSouthernBarbarianRegion(brm.GetRegionForUnit(_ruleManager.Defender));
						if (kv2.Key.Civilization == CivilizationType.Monster)
						{
							int monsterRegion = GameSingleton.Instance.BoardRulesManager.GetRegionForUnit(_ruleManager.Defender);
							defenderTexture.texture = Resources.Load("SubUnits/Combat/" + kv2.Key.Civilization + "/" + monsterRegion) as Texture;
						}
                        else if (strikedUnitIsSouthBarbarian)
                        {
                            defenderTexture.texture = Resources.Load("SubUnits/Combat/" + kv2.Key.Civilization + "/" + kv2.Key.GetType().Name + "_south") as Texture;
                        }
						else
						{
							defenderTexture.texture = Resources.Load("SubUnits/Combat/" + kv2.Key.Civilization + "/" + kv2.Key.GetType().Name) as Texture;
						}
                        yield return StartCoroutine(coDisplaySubUnit(defenderTexture, SHIFT_VECTOR_INITIAL_VALUE, !attackerIsRight, true, false));

                        Logger.Log("Total damage:" + consolidatedAttacks[kv2.Key]);

                        // Positive totals are heals and get the heal splash; damage gets the blood
                        // splash.
                        bloodTexture.texture = kv2.Value > 0 ? _assetHolder.Heal : _assetHolder.Blood;
                        bloodTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
                        bloodTexture.pixelInset = new Rect(0, 0, 0, 0);
                        StartCoroutine(coScale(bloodTexture, 0.1f));
						
                        // Play a sound depending of the unit type or the monster's type
						if (playingCiv == CivilizationType.Monster)
						{
							int monsterRegion = GameSingleton.Instance.BoardRulesManager.GetRegionForUnit(_ruleManager.Defender);
							_assetHolder.audio.PlayOneShot(_soundAssetHolder.GetRandomContextualSoundForMonster(monsterRegion, PuzzleSoundContext.Strike), SaveManager.Instance.SoundVolume);
						}
						else if (strikingUnitIsSouthBarbarian && kv.Key == typeof(PRIREREN.SubUnits.Cavalerie))
						{
							_assetHolder.audio.PlayOneShot(_soundAssetHolder.GetRandomContextualSoundForSubUnit(playingCiv, typeof(PRIREREN.SubUnits.Eclaireur), PuzzleSoundContext.Strike), SaveManager.Instance.SoundVolume);
						}
						else if (strikingUnitIsSouthBarbarian && kv.Key == typeof(PRIREREN.SubUnits.Pretre))
						{
							_assetHolder.audio.PlayOneShot(_soundAssetHolder.GetRandomContextualSoundForSubUnit(playingCiv, typeof(PRIREREN.SubUnits.Special), PuzzleSoundContext.Strike), SaveManager.Instance.SoundVolume);
						}
						else
						{
							_assetHolder.audio.PlayOneShot(_soundAssetHolder.GetRandomContextualSoundForSubUnit(playingCiv, kv.Key, PuzzleSoundContext.Strike), SaveManager.Instance.SoundVolume);
						}

                        // The skull shows when the summed damage reaches the target's real maximum
                        // life: with a maximum of 10, -12 shows the skull and -7 shows -7.
                        if (consolidatedAttacks[kv2.Key] <= -kv2.Key.RealMaxHitPoints)
                        {
                            StartCoroutine(coDisplaySkull(kv2.Key.Civilization, kv2.Key.GetType(), consolidatedAttacks[kv2.Key], 0.8f, defenderTexture, damageTexture));
                        }
                        else
                        {
                            StartCoroutine(coDisplayDamage(kv2.Key.Civilization, kv2.Key.GetType(), consolidatedAttacks[kv2.Key], 0.8f, defenderTexture, damageRoot, damageShadowRoot));
                        }
                        StartCoroutine(coFade(defenderTexture, Color.grey, new Color(0.8f, 0, 0), 0.2f));
                        yield return StartCoroutine(coFade(bgTexture, new Color(0.5f, 0.5f, 0.5f, 0.5f), new Color(1, 1, 1, 0.5f), 0.05f));
                        yield return StartCoroutine(coFade(bgTexture, new Color(1, 1, 1, 0.5f), new Color(0.5f, 0.5f, 0.5f, 0.5f), 0.2f));
                        yield return StartCoroutine(coFade(defenderTexture, new Color(0.8f, 0, 0), Color.grey, 0.6f));
                        StartCoroutine(coFade(bloodTexture, new Color(0.5f, 0.5f, 0.5f, 0.5f), new Color(0.5f, 0.5f, 0.5f, 0f), 0.2f));

                        // Each target slides out in 0.2 seconds before the next one comes in.
                        yield return StartCoroutine(coDisplaySubUnit(defenderTexture, 0.2f, !attackerIsRight, false, false));

                        consolidatedAttacks.Remove(kv2.Key);
                    }
                }

                yield return StartCoroutine(coDisplaySubUnit(attackerTexture, 0.2f, attackerIsRight, false, false));
            }
            yield return StartCoroutine(coFade(bgTexture, new Color(0.5f, 0.5f, 0.5f, 0.5f), new Color(0.5f, 0.5f, 0.5f, 0), 0.3f));
            Destroy(effectRoot);

            _showInterface = true;
        }
		
		// Note : the _ruleManager.Attacker nor the _ruleManager.Defender are clones,
		//		  that's why we copy them in _attacker and _defender to keep a coherent
		//		  state between the animations and the state of the puzzle during the
		//		  animation.
		// Update attack and defense
		_attacker.SubUnits.Clear();
		// Dead sub units are left out of the rebuilt clone lists, so their rows disappear from the
		// panels only after the scene.
		foreach (SubUnit su in _ruleManager.Attacker.SubUnits)
		{
			if (!su.IsDead)
			{
				_attacker.SubUnits.Add(_suToClone[su]);
			}
		}
		_defender.SubUnits.Clear();
		foreach (SubUnit su in _ruleManager.Defender.SubUnits)
		{
			if (!su.IsDead)
			{
				_defender.SubUnits.Add(_suToClone[su]);
			}
		}
		// Update power and life points
        foreach (KeyValuePair<SubUnit, SubUnit> kv in _suToClone)
        {
            kv.Value.HitPoints = kv.Key.HitPoints;
			kv.Value.SetPowerPoints(kv.Key.CurrentPowerPoints);
            if (kv.Value is Personnage)
            {
                Personnage perso = (kv.Value as Personnage);
                for (int i = 0; i < (perso.ItemInventory.Length / 3); ++i)
                {
                    if (perso.ItemInventory[i] != null && (kv.Key as Personnage).ItemInventory[i] != null)
                    {
                       perso.ItemInventory[i].SetPowerPoints((kv.Key as Personnage).ItemInventory[i].CurrentPowerPoints);
                    }
                }
            }
		}
		
		// Delete previous gameobjects
		foreach (KeyValuePair<SubUnit, GameObject> kv in _unitTGO)
		{
			// All portrait objects are destroyed and rebuilt, so dead units lose theirs and the
			// rest get fresh ones.
			Destroy(kv.Value);
		}
		_unitTGO.Clear();
		foreach (KeyValuePair<SubUnit, GameObject> kv in _tokenTGO)
		{
			Destroy(kv.Value);
		}
		_tokenTGO.Clear();
		
		// Recreate new gameobject
		createTGO(_attacker);
		createTGO(_defender);

        // Clearing here is why onMoveDone hands the window a copy of the list.
        _lastStrikeUsedItems.Clear();
        Debug.Log("coDisplayAttack - finished animation");
        _playingAnimations -= 1;
    }

	/// <summary>
	/// Creates a portrait object at z 1 and a required-token object at z 2, drawn over it, for each
	/// live sub unit without one, skipping monster units. A southern barbarian defender uses the
	/// _south portrait variant.
	/// </summary>
	private void createTGO(PRIREREN.Unit unit)
	{
        foreach (SubUnit su in unit.SubUnits)
        {
			// The ContainsKey check lets repeated calls add only the missing objects.
			if (!_unitTGO.ContainsKey(su) && !su.IsDead && !(unit is MonsterUnit) /*Monsters sprites are created when needed*/)
			{
				GameObject unitTexGO = new GameObject("textureGO", new Type[] { typeof(GUITexture) });
				unitTexGO.layer = 8;
				unitTexGO.transform.localScale = Vector3.zero;
				unitTexGO.transform.Translate(0, 0, 1);
                BoardRulesManager brm = GameSingleton.Instance.BoardRulesManager; 
				if (unit == _defender && brm != null && _ruleManager.Defender.Civilization == CivilizationType.Barbare && MapInfo.Instance.IsSouthernBarbarianRegion(brm.GetRegionForUnit(_ruleManager.Defender)))
				{
					unitTexGO.guiTexture.texture = Resources.Load("SubUnits/Portraits/" + unit.Civilization + "/" + su.GetType().Name + "_south") as Texture;
				}
				else
				{
					unitTexGO.guiTexture.texture = Resources.Load("SubUnits/Portraits/" + unit.Civilization + "/" + su.GetType().Name) as Texture;
				}
				_unitTGO[su] = unitTexGO;
				GameObject tokenTexGO = new GameObject("textureGO", new Type[] { typeof(GUITexture) });
				tokenTexGO.layer = 8;
				tokenTexGO.transform.localScale = Vector3.zero;
				tokenTexGO.transform.Translate(0, 0, 2);
				tokenTexGO.guiTexture.texture = _assetHolder.TokenTextures[(int)su.RequiredToken];
				_tokenTGO[su] = tokenTexGO;
			}
        }
    }

    /// <summary>
    /// Plays the struck unit's death sound 0.3 seconds late, with the same monster and southern
    /// barbarian substitutions as the strike sounds. A skull then grows from nothing to a fifth of
    /// the screen height while rising from mid-screen to 4/5 of the height, with ease-out.
    /// </summary>
    private IEnumerator coDisplaySkull(CivilizationType strikedCivilization, Type strikedSubUnitType, float value, float duration, GUITexture defenderTexture, GUITexture damageTexture)
    {
		if (strikedCivilization == CivilizationType.Monster)
		{
			int monsterRegion = GameSingleton.Instance.BoardRulesManager.GetRegionForUnit(_ruleManager.Defender);
			StartCoroutine(coPlayShiftedSound(_soundAssetHolder.GetRandomContextualSoundForMonster(monsterRegion, PuzzleSoundContext.Death), 0.3f));
		}
        else
		{
			// Civ = Civ barbare and we are in southern barbarian region
			BoardRulesManager brm = GameSingleton.Instance.BoardRulesManager;
			bool isSouthestBarbarian = strikedCivilization == CivilizationType.Barbare && brm != null && MapInfo.Instance.IsSouthernBarbarianRegion(brm.GetRegionForUnit(_ruleManager.Defender));
			if (isSouthestBarbarian)
			{
				if (strikedSubUnitType == typeof(PRIREREN.SubUnits.Cavalerie))
				{
					StartCoroutine(coPlayShiftedSound(_soundAssetHolder.GetRandomContextualSoundForSubUnit(strikedCivilization, typeof(PRIREREN.SubUnits.Eclaireur), PuzzleSoundContext.Death), 0.3f));
				}
				else if (strikedSubUnitType == typeof(PRIREREN.SubUnits.Pretre))
				{
					StartCoroutine(coPlayShiftedSound(_soundAssetHolder.GetRandomContextualSoundForSubUnit(strikedCivilization, typeof(PRIREREN.SubUnits.Special), PuzzleSoundContext.Death), 0.3f));
				}
				else
				{
					StartCoroutine(coPlayShiftedSound(_soundAssetHolder.GetRandomContextualSoundForSubUnit(strikedCivilization, strikedSubUnitType, PuzzleSoundContext.Death), 0.3f));
				}
			}
			else
			{
				StartCoroutine(coPlayShiftedSound(_soundAssetHolder.GetRandomContextualSoundForSubUnit(strikedCivilization, strikedSubUnitType, PuzzleSoundContext.Death), 0.3f));
			}
		}

        damageTexture.enabled = true;

        // On a 1080-pixel screen the final skull is 216 pixels high; its centre moves from y 540
        // to 864, measured from the bottom as GUITexture insets are.
        float ratio = (Screen.height / 5) / (float)damageTexture.texture.height;
        float w1 = ratio * damageTexture.texture.width;
        float h1 = ratio * damageTexture.texture.height;
        float x = (defenderTexture.pixelInset.xMin + defenderTexture.pixelInset.xMax) / 2;
        // k advances after each frame and stops at 1.
        for (float k = 0; k < 1; k = Math.Min(k + Time.deltaTime / duration, 1))
        {
            float w = Mathf.Lerp(0, w1, k);
            float h = Mathf.Lerp(0, h1, k);
            damageTexture.pixelInset = new Rect(x - w / 2, Mathf.Lerp(Screen.height / 2, 4 * Screen.height / 5, k * (2 - k)) - h / 2, w, h);
			
		   yield return new WaitForEndOfFrame();
        }

        damageTexture.enabled = false;
    }
	
    /// <summary>
    /// Shows the value as a floating number over the struck unit, rising from 7/10 to 19/20 of the
    /// screen height with ease-out k(2 - k). It is red for damage and green for heals, with a black
    /// shadow 5 pixels down-right that fades out as 1 - k^2.
    /// </summary>
    private IEnumerator coDisplayDamage(CivilizationType strikedCivilization, Type strikedSubUnitType, float value, float duration, GUITexture defenderTexture, GameObject damageRoot, GameObject damageShadowRoot)
    {
        GUIText guiText = damageRoot.GetComponent<GUIText>();
		GUIText guiShadowText = damageShadowRoot.GetComponent<GUIText>();
		
        guiText.enabled = true;
		guiShadowText.enabled = true;
		
		// Floor rounds toward negative infinity, so damage of -4.5 reads -5.
		guiText.text = Mathf.Floor(value).ToString();
		guiShadowText.text = guiText.text;

		float k = 0;
        while (k < 1)
        {            
            guiText.pixelOffset = new Vector2((defenderTexture.pixelInset.xMin + defenderTexture.pixelInset.xMax) / 2, Mathf.Lerp(Screen.height * 7/10, 19 * Screen.height / 20, k * ( 2 - k )));
            if ( value < 0 ) {
                guiText.material.color = new Color(1f, 0f, 0f, 1f);
            } else {
                guiText.material.color = new Color(96.0f / 255.0f, 194.0f / 255.0f, 13.0f / 255.0f, 1f);
            }
			guiShadowText.pixelOffset = guiText.pixelOffset + new Vector2(5,-5);
			guiShadowText.material.color = new Color(0f, 0f, 0f, 1f - k*k);

            yield return new WaitForEndOfFrame();
			k = Math.Min(k + Time.deltaTime / duration, 1f);
        }

        guiText.enabled = false;
		guiShadowText.enabled = false;
    }
	
	/// <summary>
	/// Delays a one-shot sound so that it lines up with the skull animation.
	/// </summary>
	private IEnumerator coPlayShiftedSound(AudioClip clip, float delay)
	{
		yield return new WaitForSeconds(delay);
		_assetHolder.audio.PlayOneShot(clip, SaveManager.Instance.SoundVolume);
	}

    /// <summary>
    /// Lerps the texture colour from color0 to color1 over duration. The first change lands one
    /// frame after the call.
    /// </summary>
    private IEnumerator coFade(GUITexture texture, Color color0, Color color1, float duration)
    {
        float k = 0;
        while (k < 1)
        {
            yield return new WaitForEndOfFrame();
            k = Math.Min(k + Time.deltaTime / duration, 1);
            texture.color = Color.Lerp(color0, color1, k);
        }
    }

    /// <summary>
    /// Grows the texture from nothing to two-thirds of the screen height, centred, keeping its
    /// aspect ratio; on a 1080-pixel screen the final height is 720.
    /// </summary>
    private IEnumerator coScale(GUITexture texture, float duration)
    {
        float ratio = (2 * Screen.height / 3) / (float)texture.texture.height;
        float h1 = ratio * texture.texture.height;
        float w1 = ratio * texture.texture.width;
        float k = 0;
        while (k < 1)
        {
            yield return new WaitForEndOfFrame();
            k = Math.Min(k + Time.deltaTime / duration, 1);
            float w = Mathf.Lerp(0, w1, k);
            float h = Mathf.Lerp(0, h1, k);
            texture.pixelInset = new Rect((Screen.width - w) / 2, (Screen.height - h) / 2, w, h);
        }
    }

    /// <summary>
    /// Stores the list reference as given. onMoveDone copies it before the next strike clears it.
    /// </summary>
    private void onUsedItemsTransmitted(List<int> usedItems, bool usedByEnnemy)
    {
        _lastStrikeUsedItems = usedItems;
        _lastStrikeItemsUsedByCPU = usedByEnnemy;
    }

    #endregion
}

/*
 * Holds the game-wide session state behind a lazily created single instance: the board rules
 * manager, the current puzzle or fight rules manager, the running score and a saved camera
 * position. Creating the instance loads static CSV data from Resources once. A board game is
 * either created fresh or taken from another instance, and in both cases plugEvents wires board
 * events such as score gains into onScoreAdded. StartFight either auto-resolves CPU-versus-CPU
 * battles or saves the camera and loads the PuzzleGame scene. PuzzleFinished adjusts and banks the
 * score, then picks the result window or scene that follows.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using PRIREREN;
using PRIREREN.SubUnits;
using PRIREREN.RuleManagers;
using PRIREREN.Enums;
using PRIREREN.Scenarii;

/// <summary>
/// Game singleton.
/// </summary>
[Serializable]
public class GameSingleton : ISerializable
{
	/// <summary>
	/// Signature for FightAutoSolved, which StartFight raises with no arguments after it resolves a
	/// fight between two CPU-driven civilizations without loading the puzzle scene.
	/// </summary>
	public delegate void FightAutoSolvedHandler ();
	/// <summary>
	/// StartFight invokes this event directly, so it needs a subscriber before any CPU-versus-CPU
	/// fight starts; with none the invocation throws a NullReferenceException.
	/// </summary>
	public event FightAutoSolvedHandler FightAutoSolved;

    /// <summary>
    /// Backing field for Instance; the serialization constructor also assigns it, so a deserialized
    /// game becomes the active instance.
    /// </summary>
    private static GameSingleton _instance;

    private BoardRulesManager _boardRulesManager;
    public BoardRulesManager BoardRulesManager { get { return _boardRulesManager; } }

    private PuzzleRuleManager _puzzleRuleManager;
    public PuzzleRuleManager PuzzleRuleManager { get { return _puzzleRuleManager; } }

    /// <summary>
    /// Set by SaveCamera and cleared by Reset; RestoreCamera does nothing while it is false, so the
    /// default values of _lookAt and _distance are not applied on their own.
    /// </summary>
    private bool _cameraSaved;
    private float _distance;

	/// <summary>
	/// Running total fed by onScoreAdded; it is set back to zero by Reset, and therefore by
	/// CreateBoardRulesManager, and by StartScenario.
	/// </summary>
	private int _score;
	public int Score { get { return _score; } }

    private Vector3 _lookAt;

    /// <summary>
    /// Guard for loadStaticData so the CSV files are parsed at most once per instance; it is set
    /// only after every load has succeeded.
    /// </summary>
    private bool _staticDataLoaded;
	
    /// <summary>
    /// Default constructor.
    /// </summary>
    private GameSingleton ()
    {
		// Board creation and InitFight query MapInfo for region counts, city sites and monster
		// regions, so this data has to be in place before either of them runs.
		loadStaticData();
	}

    /// <summary>
    /// Serialization constructor
    /// </summary>
    /// <param name="info"></param>
    /// <param name="ctxt"></param>
    public GameSingleton(SerializationInfo info, StreamingContext ctxt)
    {		
        Logger.Log("[GameSingleton] loading data from disk...");
		// Each key must match the one written in GetObjectData exactly; a missing key makes
		// GetValue throw.
		_boardRulesManager = (BoardRulesManager)info.GetValue("GameSingleton_BoardRulesManager", typeof(BoardRulesManager));
        _cameraSaved       = (bool)          info.GetValue("GameSingleton_CameraSaved",       typeof(bool));
        _distance          = (float)         info.GetValue("GameSingleton_Distance",          typeof(float));
		_score			   = (int)			 info.GetValue("GameSingleton_Score",			  typeof(int));
		// The scenario is pushed into ScenariiManager rather than kept in a field, so loading a
		// save also changes the global scenario, and it does so before the null check below.
		ScenariiManager.Instance.SetScenario((Scenario)				info.GetValue("GameSingleton_Scenario",			 typeof(Scenario)));
		
		// A save without a board manager is rejected, so a successfully deserialized instance
		// always has one.
		if (_boardRulesManager == null) {
            throw new Exception("[GameSingleton] failed to load the boardRulesManager");
        }
		
        // user singleton fixed here
        _instance = this;
    }

	/// <summary>
	/// Writes the state under the same keys the serialization constructor reads; _lookAt and
	/// _puzzleRuleManager are not written, and the scenario is read from ScenariiManager.
	/// </summary>
	public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
    {
		Logger.Log("Saving: assemblyName is " + info.AssemblyName);
		info.AddValue("GameSingleton_BoardRulesManager", _boardRulesManager);
        info.AddValue("GameSingleton_CameraSaved", _cameraSaved);
        info.AddValue("GameSingleton_Distance",    _distance);
		info.AddValue("GameSingleton_Score", _score);
		info.AddValue("GameSingleton_Scenario", ScenariiManager.Instance.Scenario);
    }

    /// <summary>
    /// Saves the camera's values into the GameSingleton
    /// </summary>
    public void SaveCamera()
    {
        // The camera controller is looked up in the current scene on every call; if the scene has
        // none, nothing is saved and _cameraSaved keeps its previous value.
        BoardCameraController cameraController = UnityEngine.Object.FindObjectOfType(typeof(BoardCameraController)) as BoardCameraController;
        if (cameraController != null)
        {
            _lookAt = cameraController.RealLookAt;
            _distance = cameraController.RealDistance;
            _cameraSaved = true;
        }
    }

    /// <summary>
    /// Restores the camera
    /// </summary>
    public void RestoreCamera()
    {
        BoardCameraController cameraController = UnityEngine.Object.FindObjectOfType(typeof(BoardCameraController)) as BoardCameraController;

        // Restoring needs both a controller in the current scene and a SaveCamera call since the
        // last Reset.
        if (cameraController != null && _cameraSaved)
        {
            cameraController.Restore(_lookAt, _distance);
        }
    }

    /// <summary>
    /// Singleton accessor
    /// </summary>
    public static GameSingleton Instance
    {
        get
        {
            // On first access, Logger is configured with UnityEngine.Debug before the private
            // constructor runs loadStaticData.
            if (_instance == null)
            {
                Logger.SetLog<UnityEngine.Debug>();
                _instance = new GameSingleton();
            }

            return _instance;
        }
    }
    /// <summary>
    /// Loads the locale's text and also stores the choice in SaveManager; setLocale on its own only
    /// loads the text.
    /// </summary>
    public void SetLocale(PRIREREN.Enums.LocaleID id)
    {
        setLocale(id);
        SaveManager.Instance.LocaleID = id;
    }

    private void setLocale(PRIREREN.Enums.LocaleID id)
    {
        // The enum name forms the resource path, e.g. LocaleID.English loads
        // Locales/English/static and Locales/English/dynamic; if the asset is missing, the as-cast
        // yields null and reading .text throws.
        string staticData = (Resources.Load("Locales/" + id + "/static") as TextAsset).text;
        string dynamicData = (Resources.Load("Locales/" + id + "/dynamic") as TextAsset).text;
        LocalizationManager.Instance.ParseLocale(staticData, dynamicData);
    }

    /// <summary>
    /// Loads static data from resources
    /// </summary>
    private void loadStaticData()
    {
        if (_staticDataLoaded)
        {
            return;
        }
		// Items, map data (regions, anchors, territories), sub-unit specs for each civilization,
		// monsters and events are each parsed into their own info singleton; a missing TextAsset
		// surfaces as a NullReferenceException.
		try{
			ItemsInfo.Instance.LoadCSV((Resources.Load("items") as TextAsset).text);
			MapInfo.Instance.LoadAllCSV((Resources.Load("regions") as TextAsset).text, (Resources.Load("anchors") as TextAsset).text, (Resources.Load("territoires") as TextAsset).text);
			
	        // Reads one spec file per CivilizationType value from SubUnits/Specs/<name>, so every
	        // enum value needs a matching resource.
	        foreach (CivilizationType civ in Enum.GetValues(typeof(CivilizationType)))
	        {
	            SubUnitInfo.Instance.LoadCSV(civ, (Resources.Load("SubUnits/Specs/" + civ) as TextAsset).text);
	        }
			
			MonsterInfo.Instance.LoadCSV((Resources.Load("monsters") as TextAsset).text);
			StrategicEventInfo.Instance.LoadCSV((Resources.Load("events") as TextAsset).text);
		}
		catch (MapInfo.ParseException pe)
		{
			// Map parse errors are logged and rethrown; because the flag below stays unset, a
			// later call would retry the whole load.
			Logger.Log("ParseException:\n" + pe);
			throw(pe);
		}
		
        _staticDataLoaded = true;
    }

    /// <summary>
    /// Resets this instance.
    /// </summary>
    public void Reset()
    {
		// Clears the global scenario and this instance's session state, but leaves the handlers
		// that plugEvents attached to the old board manager in place.
		ScenariiManager.Instance.SetScenario(null);
		_cameraSaved = false;
		_puzzleRuleManager = null;
		_boardRulesManager = null;
        _score = 0;
    }

    /// <summary>
    /// Creates the board rules manager.
	/// This creates a new Board Game from scratch using default settings
    /// </summary>
    /// <returns>The board rules manager.</returns>
    public BoardRulesManager CreateBoardRulesManager(bool allowSpecialLocations, Difficulty difficulty)
    {
 		// Reset runs first so a new board never inherits the previous game's score, scenario,
 		// saved camera or puzzle manager.
 		Logger.SetLog<UnityEngine.Debug>();
        Reset();

        BoardState boardState = new BoardState();

        boardState.SpecialLocationsEnabled = allowSpecialLocations;

        _boardRulesManager = new BoardRulesManager(boardState, difficulty);
        _boardRulesManager.SetDynamicCapitals(true);

        // plugEvents subscribes to _boardRulesManager and its BoardState, so it has to run after
        // the assignment above.
        plugEvents();

        // The income list is static and the CPU controller is a singleton, so both would carry
        // state between games if they were not cleared here.
        BoardGameManager.IncomeToAddList.Clear();
        PRIREREN.IA.TopCPUController.Instance.Reset();

        // Regions are numbered from 1 to RegionCount inclusive.
        for (int i = 1; i <= MapInfo.Instance.RegionCount; ++i)
        {
            // Monsters are placed only when special locations are enabled; each one is its own
            // MonsterUnit holding one Monster sub-unit tied to the region number.
            if (MapInfo.Instance.IsMonsterRegion(i) && _boardRulesManager.BoardState.SpecialLocationsEnabled)
            {
                // add a monster
                MonsterUnit monster = new MonsterUnit("monster " + i, CivilizationType.Monster);
                monster.AddSubUnit(new PRIREREN.SubUnits.Monster(CivilizationType.Monster, i));
                _boardRulesManager.BoardState.AddUnit(monster, i);
            }

            // Every city site that IsCapital rejects gets a barbarian army; capital cities do not.
            if (MapInfo.Instance.IsCitySite(i) && !_boardRulesManager.IsCapital(i))
            {
                // to add barbarians
                _boardRulesManager.BoardState.CreateBarbarianArmyAtRegion(i);
            }
        }
		
       return _boardRulesManager;
    }

    /// <summary>
    /// Single entry point for score: board events arrive through ScoreAdded and finished puzzles
    /// through PuzzleFinished.
    /// </summary>
    private void onScoreAdded(int scoreToAdd)
    {
        Logger.Log("Score added: " + scoreToAdd);
        _score += scoreToAdd;
    }
	
	/// <summary>
	/// Starts a scenario
	/// </summary>
	/// <param name="scenario">The scenario.</param>
	public void StartScenario(Scenario scenario)
	{
		// Removing the handler first leaves exactly one subscription even if plugEvents already
		// added one, because removing a handler that was never added does nothing. A board manager
		// must exist before this is called.
		_boardRulesManager.ScoreAdded -= onScoreAdded;
		
		ScenariiManager.Instance.SetScenario(scenario);
        _score = 0;
		_boardRulesManager.ScoreAdded += onScoreAdded;
		
		Application.LoadLevel("BoardGame");
	}

    /// <summary>
    /// Inits the puzzle fight.
    /// </summary>
    public void InitPuzzleFight(Difficulty difficulty, Unit attacker, bool attackerIsCPU, Unit defender, bool defenderIsCPU, float defenseBonus, int attackerRegion = 0, int defenderRegion = 0)
    {
       // Uses a 9x9 board with six unit token types plus Bomb. In each fight variant, the last
       // PuzzleState argument equals the number of non-Bomb types listed: 6 here, 7 in the naval
       // variant.
       _puzzleRuleManager = new FightingRuleManager(new PuzzleState(9, 9, new [] { TokenType.CorpsACorps,
                                                                                   TokenType.Rapide,
                                                                                   TokenType.Distance,
                                                                                   TokenType.Mystique,
                                                                                   TokenType.Tactique,
                                                                                   TokenType.Personnage,
                                                                                   TokenType.Bomb}, 6), difficulty, attacker, attackerIsCPU, defender, defenderIsCPU, defenseBonus, attackerRegion, defenderRegion);
	}

    /// <summary>
    /// Inits the puzzle fight.
    /// </summary>
    public void InitPuzzleNavalFight(Difficulty difficulty, Unit attacker, bool attackerIsCPU, Unit defender, bool defenderIsCPU, int attackerRegion = 0, int defenderRegion = 0)
    {
        // The naval variant adds Bateau tokens, which raises the count argument to 7. It always
        // passes -1 as the defense bonus, the same value InitFight uses when the defender is not
        // on a city site.
        _puzzleRuleManager = new FightingRuleManager(new PuzzleState(9, 9, new[] { TokenType.CorpsACorps,
                                                                                    TokenType.Rapide,
                                                                                    TokenType.Distance,
                                                                                    TokenType.Mystique,
                                                                                    TokenType.Tactique,
                                                                                    TokenType.Personnage,
                                                                                    TokenType.Bateau,
                                                                                    TokenType.Bomb}, 7), difficulty, attacker, attackerIsCPU, defender, defenderIsCPU, -1f, attackerRegion, defenderRegion);
    }

    /// <summary>
    /// Inits the puzzle fight.
    /// </summary>
    public void InitPuzzleMonsterFight(Difficulty difficulty, Unit attacker, bool attackerIsCPU, Unit defender, bool defenderIsCPU, int attackerRegion, int defenderRegion)
    {
        // Uses the same token set as a land fight, but the city defense bonus is never passed, so
        // monster fights always get -1.
        _puzzleRuleManager = new FightingRuleManager(new PuzzleState(9, 9, new[] { TokenType.CorpsACorps,
                                                                                   TokenType.Rapide,
                                                                                   TokenType.Distance,
                                                                                   TokenType.Mystique,
                                                                                   TokenType.Tactique,
                                                                                   TokenType.Personnage,
                                                                                   TokenType.Bomb}, 6), difficulty, attacker, attackerIsCPU, defender, defenderIsCPU, -1f, attackerRegion, defenderRegion);
    }

    /// <summary>
	/// Inits the puzzle.
	/// </summary>
	/// <param name='ruleManager'>
	/// Rule manager.
	/// </param>
	public void InitPuzzle (PuzzleRuleManager ruleManager)
	{
		_puzzleRuleManager = ruleManager;
	}

	/// <summary>
	/// Starts the puzzle.
	/// </summary>
	/// <param name='ruleManager'>
	/// Rule manager.
	/// </param>
	public void StartPuzzle (PuzzleRuleManager ruleManager)
	{
		// The manager is set before the PuzzleGame scene loads, so PuzzleRuleManager already
		// returns it when that scene starts.
		InitPuzzle(ruleManager);
		Application.LoadLevel("PuzzleGame");
	}

	/// <summary>
	/// Puzzle finished.
	/// </summary>
	public void PuzzleFinished ()
    {
        Logger.Log("PuzzleFinished");
		// Score is banked only when a board game exists; a quick fight without a board adds
		// nothing.
		if (_boardRulesManager != null)
		{
            // score only if we're in quick or puzzle fight
		    if (_puzzleRuleManager is FightingRuleManager)
		    {
                Logger.Log("Dispatching fighting score: " + _puzzleRuleManager.Result.Score);
                var fight = _puzzleRuleManager as FightingRuleManager;
		        // Which unit is checked depends on whose turn it is: the attacker when the current
		        // player is CPU-driven, otherwise the defender. If that unit survived, integer
		        // division cuts the score, e.g. 95 becomes 9 and 7 becomes 0.
		        if (_boardRulesManager.GetCurrentPlayer().CPUDriven)
		        {
		            if (!fight.Attacker.IsDeadUnit)
                    {
                        Logger.Log("CPU attacker is not dead - 10% score"); 
                        // Result.Score is changed in place, so anything that reads the result
                        // later sees the reduced value.
                        _puzzleRuleManager.Result.Score /= 10;
		            }
                    else
                    {
                        Logger.Log("CPU attacker is dead - full score"); 
                    }
                }
		        else
		        {
		            if (!fight.Defender.IsDeadUnit)
                    {
                        Logger.Log("CPU defender is not dead - 10% score");
                        _puzzleRuleManager.Result.Score /= 10;
                    }
                    else
                    {
                        Logger.Log("CPU defender is dead - full score"); 
                    }
                }
            }
            // Puzzles that are not fights, when played during a board game, are added at full
            // score, since only the fight branch above reduces it.
            onScoreAdded(_puzzleRuleManager.Result.Score);
		}
		
		// coming from quick fight
        if (UnityEngine.Object.FindObjectOfType(typeof(BoardGameManager)) == null)
		{
			// This branch handles the case with no BoardGameManager in the scene and no board game
			// at all; what follows depends on how the fight was started.
			if (Instance.BoardRulesManager == null)
			{
                // After a networked or bot match, closing the result window reloads the current
                // scene, stops the game and clears the server and client registrations.
                if (MultiPlayer.Instance.WasClient || MultiPlayer.Instance.WasServer || MultiPlayer.Instance.PlayVSBot)
                {
                    UnityEngine.Debug.Log("[GameSingleton] display fightingResultWindow after LAN");
                    var go = new GameObject();
                    var frw = go.AddComponent<FightingResultWindow>();
                    frw.WindowClosed += delegate
                    {
                        Application.LoadLevel(Application.loadedLevel);
                        MultiPlayer.Instance.StopGame = true;
                        MultiPlayer.Instance.ResetServerClientRegistrations();
                    };                  
                }
                else
                if (UnityEngine.Object.FindObjectOfType(typeof(PRIRERENWindow)) == null) 
                {
                    // A single-player quick fight shows the result window only if no
                    // PRIRERENWindow is already in the scene; closing it goes to the main menu
                    // that matches the time of day.
                    UnityEngine.Debug.Log("[GameSingleton] display fightingResultWindow after quick fight");
                    var go = new GameObject();
                    var frw = go.AddComponent<FightingResultWindow>();
                    frw.WindowClosed += delegate
                    {
                        Instance.GotoMainMenu();
                    };
                }
			}
			else
			{				
				// During a board game, fights against non-monster defenders show the result window
				// before BoardGame loads; monster fights and other puzzles load BoardGame at once.
				if (_puzzleRuleManager is FightingRuleManager && !((_puzzleRuleManager as FightingRuleManager).Defender is MonsterUnit))
				{
                    UnityEngine.Debug.Log("[GameSingleton] display fightingResultWindow after fight");
                    var go = new GameObject();
                    var frw = go.AddComponent<FightingResultWindow>();
                    frw.WindowClosed += delegate
                    {
                        Application.LoadLevel("BoardGame");
                    };
				}
				else
				{
					Application.LoadLevel("BoardGame");
				}
			}
		}
		else
		{
            // With the board scene still loaded, the result window is added to the
            // BoardGameManager's object and no scene is loaded, and only when at least one side is
            // human-controlled.
            if (_puzzleRuleManager is FightingRuleManager && !((_puzzleRuleManager as FightingRuleManager).Defender is MonsterUnit))
            {            
				if (!(_puzzleRuleManager as FightingRuleManager).DefenderIsCPU || !(_puzzleRuleManager as FightingRuleManager).AttackerIsCPU)
				{
					UnityEngine.Debug.Log("[GameSingleton] display fightingResultWindow after fight");
					(UnityEngine.Object.FindObjectOfType(typeof(BoardGameManager)) as BoardGameManager).gameObject.AddComponent<FightingResultWindow>();
				}
            }
		}
	}

	
	/// <summary>
    /// Inits the fight.
    /// </summary>
    public void InitFight(Difficulty difficulty, Unit attacker, Unit defender, int attackerRegion)
    {
		// The defender's region is looked up on the board; only the attacker's region comes from
		// the caller.
		int defenderRegion = _boardRulesManager.BoardState.RegionForUnit(defender);
        // -1 means no city defense; on a city site it is replaced by that city's damage reduction,
        // which only the regular land fight receives.
        float defenseBonus = -1f;

        if (MapInfo.Instance.IsCitySite(defenderRegion))
        {
            defenseBonus = _boardRulesManager.BoardState.CityForRegion(defenderRegion).GetDamageReduction();
        }

        // The checks run in order: two ships get the naval puzzle, a monster defender gets the
        // monster puzzle, and everything else gets the land puzzle. Each side's CPU control is
        // derived from its civilization.
        if (attacker is Ship && defender is Ship)
        {
            InitPuzzleNavalFight(difficulty, attacker, _boardRulesManager.BoardState.IsCPUDrivenCivilization(attacker.Civilization), defender,
                                 _boardRulesManager.BoardState.IsCPUDrivenCivilization(defender.Civilization), attackerRegion, defenderRegion);   
        }
        else if (defender is MonsterUnit)
        {
            InitPuzzleMonsterFight(difficulty, attacker, _boardRulesManager.BoardState.IsCPUDrivenCivilization(attacker.Civilization), defender,
                                  _boardRulesManager.BoardState.IsCPUDrivenCivilization(defender.Civilization), attackerRegion, defenderRegion);
        }
        else
        {
            InitPuzzleFight(difficulty, attacker, _boardRulesManager.BoardState.IsCPUDrivenCivilization(attacker.Civilization), defender,
                                _boardRulesManager.BoardState.IsCPUDrivenCivilization(defender.Civilization), defenseBonus, attackerRegion, defenderRegion);
        }
    }

    /// <summary>
    /// Starts the fight.
    /// </summary>
    public void StartFight(Difficulty difficulty, Unit attacker, Unit defender, int attackerRegion)
    {
		// When both civilizations are CPU-driven, the fight is resolved without a scene at Hard
		// difficulty, whatever difficulty was requested, and FightAutoSolved is raised.
		if (_boardRulesManager.BoardState.IsCPUDrivenCivilization(attacker.Civilization) && _boardRulesManager.BoardState.IsCPUDrivenCivilization(defender.Civilization))
		{
			InitFight(PRIREREN.Enums.Difficulty.Hard, attacker, defender, attackerRegion);
			// The resolver object is not kept; it is only constructed with the current fight
			// manager.
			new FightAutoResolver(_puzzleRuleManager, null);
			FightAutoSolved();
		}
		else
		{
	        // The camera is saved before the board scene is left, so RestoreCamera can bring the
	        // view back later.
	        SaveCamera();
	        InitFight(difficulty, attacker, defender, attackerRegion);
	        Application.LoadLevel("PuzzleGame");
		}
    }
	
    /// <summary>
    /// Each call adds new handlers, so it runs once per board manager, from CreateBoardRulesManager
    /// or LoadAndStart.
    /// </summary>
    private void plugEvents()
    {
		// state transition
        _boardRulesManager.BoardState.UnitAdded += (unit, region) => { };
        _boardRulesManager.BoardState.UnitRemoved += (unit) => { };
        _boardRulesManager.BoardState.SpecialLocationDiscovered += (unit) => { };
        // Region ownership changes are routed back into the board manager itself.
        _boardRulesManager.BoardState.RegionOwnerUpdated += _boardRulesManager.OnRegionOwnerUpdated;
		_boardRulesManager.ScoreAdded += onScoreAdded;

        // Only city sites have a city, so CityForRegion is queried for those regions alone.
        for (int i = 1; i <= MapInfo.Instance.RegionCount; ++i)
        {
            // city transition
            if (MapInfo.Instance.IsCitySite(i))
            {
                var city = _boardRulesManager.BoardState.CityForRegion(i);

                city.CityDowngraded += (c) => { };
                city.CityUpgraded += (c) => { };
            }
        }
    }

    public void LoadAndStart(GameSingleton reference)
    {
        // Takes over the managers of the given instance and wires events on that board before the
        // board scene loads; score and camera fields are not copied.
        _boardRulesManager = reference.BoardRulesManager;
        _puzzleRuleManager = reference.PuzzleRuleManager;

        plugEvents();
        Application.LoadLevel("BoardGame");
    }

	public SaveHeader SaveState(SaveHeader header)
	{
		// The header is filled before the editor check, so the caller's header is changed even
		// when nothing is saved. A board manager and an active scenario must exist.
		header.PlayingCiv = _boardRulesManager.GetCurrentPlayer().Civilization;
		header.MissionNameIndex = ScenariiManager.Instance.Scenario.MissionTitleLocalizationID;
		header.ProfileName = PRIREREN.SaveManager.Instance.GetProfileName();
		header.Score = Score;
		header.TurnNumber = _boardRulesManager.BoardState.CurrentTurn;
		
		// don't save it when in editor
		if (Application.isEditor) 
			return null;
		
		// serialize ourselves too
		return SaveManager.Instance.SaveWithIndex(header, this);
	}
	
	public string MainMenuName
	{
		get {
			// Local hours 6 to 17 select the day menu; e.g. 17:59 gives Menu, while 18:00 and
			// 05:59 give MenuNight.
			if (System.DateTime.Now.Hour < 18 && System.DateTime.Now.Hour >= 6) return "Menu"; return "MenuNight";
		}
	}
	
	public void GotoMainMenu()
	{
		Application.LoadLevel(MainMenuName);
	}

	public PRIREREN.Enums.LocaleID GetDefaultLocale()
	{
		return PRIREREN.Enums.LocaleID.English;
	}

	public List<PRIREREN.Enums.LocaleID> GetAvailableLocales()
	{
		// English is the only locale offered.
		List<PRIREREN.Enums.LocaleID> ret = new List<LocaleID>();
		ret.Add(PRIREREN.Enums.LocaleID.English);
		
		if (ret.Count <= 0)
		{
			throw new Exception("[GameSingleton] no locale available?!");	
		}
		
		return ret;
	}
}

/*
 * Drives the strategic board scene as a Unity component. It links the board rules manager, board
 * state, scenario, trophies and UI bars through events, and turns their notifications into 3D
 * visuals, camera moves, sounds and popup windows. Awake takes the rules manager from
 * GameSingleton, or builds a two-player fallback when none exists. Start finds scene objects,
 * subscribes the handlers and creates visuals, and OnDisable removes the rules, board-state,
 * scenario, trophy and city subscriptions. Player drags and clicks become rules manager calls, and
 * a counted play-authorization gate decides when visuals accept input and when Update lets the CPU
 * move.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PRIREREN;
using UnityEngine;
using Scenarii = PRIREREN.Scenarii;
using IA = PRIREREN.IA;
using RuleManagers = PRIREREN.RuleManagers;
using SubUnits = PRIREREN.SubUnits;
using Items = PRIREREN.Items;
using Enums = PRIREREN.Enums;

/** \file in charge of managing the Board game */
public partial class BoardGameManager : GameManager
{
#region subclasses
    /// <summary>
    /// Nested type that shadows System.Exception inside this class, so an unqualified `throw new
    /// Exception(...)` here raises this type, while `System.Exception` is written out where the
    /// base type is wanted.
    /// </summary>
    private class Exception : System.SystemException
    {
        public Exception(string s) : base(s) { }
    }

    /// <summary>
    /// One pending income animation: the region it was earned in, an integer amount, and a
    /// multiplier that coIncome applies to the amount when it builds the floating text.
    /// </summary>
    public struct IncomeToAdd
    {
        public int Region;
        public int Amount;
        public float Multiplier;

        public IncomeToAdd( int region, int amount, float multiplier )
        {
            Region = region;
            Amount = amount;
            Multiplier = multiplier;
        }
    }
#endregion
#region public attributes
    /// <summary>
    /// Indexed by sub-unit position in createTempVisual, one ring per sub-unit, so its length caps
    /// how many sub-units a unit visual can show.
    /// </summary>
    public GameObject[] RingPrefab;
    public GameObject BannerPrefab;
    /// <summary>
    /// Indexed by the integer value of a CivilizationType, both for banners and for the turn-start
    /// flag.
    /// </summary>
    public Texture[] BannerTextures;
    public GameObject ShipPrefab;
    public GameObject SpacialSoundEmitterPrefab;
    public Texture[] ShipTextures;

    /// <summary>
    /// Indexed by city level minus one in createVisual(City), so level 1 uses element 0.
    /// </summary>
    public GameObject[] CityPrefab;
    /// <summary>
    /// Element 0 is used for defense levels 1 to 3 and element 1 for any higher level.
    /// </summary>
    public GameObject[] WallPrefab;
    /// <summary>
    /// Indexed by CivilizationType value for the five playable civilizations Start instantiates.
    /// </summary>
    public GameObject[] VDLMPrefab;
    public GameObject[] HeroPrefab;
    public GameObject MoneyPrefab;

    public Font IncomeFont;

    // GUISkin for the Top bar / menu
    public GUISkin TopBarSkin;
    // GUISkin for the end turn button
    public GUISkin EndTurnButtonSkin;
    // GUISkin for the bottom bar
    public GUISkin BottomBarSkin;
    // GUISkin for the left bar
    public GUISkin LeftBarSkin;

    /// <summary>
    /// Overlay colour per region owner, indexed by the owner's CivilizationType value in
    /// displayOwner and onRegionOwnerUpdated.
    /// </summary>
    public Color[] OwnerColors;
    public Color SelectionColor;
    public Color NeighbourColor;
    public Color SourceColor;
    public Color ValidDestinationColor;
    public Color InvalidDestinationColor;

    // Font for Region Names
    public Font BigFont;
#endregion
#region private attributes
    private BottomBar _bottomBar;
    private LeftBar _leftBar;
    private AssetHolder _assetHolder;

    private BoardState _boardState;
    private BoardRulesManager _ruleManager;
    private BoardVisual _boardVisual;
    private BoardDualAudioPlayer _boardDualAudioPlayer;
    private string _cheatString = string.Empty;
    /// <summary>
    /// At most one visual per unit: createVisual(Unit) throws if the unit already has an entry, so
    /// a stale visual must be removed before a new one is built.
    /// </summary>
    private Dictionary<Unit, UnitVisual> _unitVisuals = new Dictionary<Unit, UnitVisual>();
    /// <summary>
    /// City visuals are replaced, not updated: createVisual(City) destroys and removes any previous
    /// entry before rebuilding.
    /// </summary>
    private Dictionary<City, CityVisual> _cityVisuals = new Dictionary<City, CityVisual>();
    private Dictionary<VDLM, VDLMVisual> _VDLMVisuals = new Dictionary<VDLM, VDLMVisual>();
    /// <summary>
    /// Spatial sound emitters started by drops and moves; Update drops those whose audio has
    /// stopped from this list.
    /// </summary>
    private List<GameObject> _soundEmitters = new List<GameObject>();
    /// <summary>
    /// Set to 1 and read nowhere in the code shown here.
    /// </summary>
    private float _unitOnClickHealthMultiplicator = 1f;
    /// <summary>
    /// When true, region clicks repaint ownership to _selectedPlayerForPainter instead of opening
    /// windows.
    /// </summary>
    private bool _provincePainterEnabled = false;
    /// <summary>
    /// When true, region clicks strip units, city and owner from the region instead of opening
    /// windows.
    /// </summary>
    private bool _wipeRegion = false;
    /// <summary>
    /// Reset to the current player in Awake and at each turn start, so painting defaults to the
    /// player whose turn it is.
    /// </summary>
    private Player _selectedPlayerForPainter = null;
    /// <summary>
    /// When true, a plain drop calls TeleportSubUnits instead of MoveUnit.
    /// </summary>
    private bool _unitTeleportEnabled = false;
    /// <summary>
    /// When true, the handlers that move the camera (region, unit, hostile, execution and
    /// turn-start centring) skip the camera move.
    /// </summary>
    private bool _freeCamera = false;
    private bool _unitHealthSetterEnabled = false;
    /// <summary>
    /// Cleared when the end-turn button saves the camera; the next BeginTurnWindow close restores
    /// the camera once and sets it back.
    /// </summary>
    private bool _cameraRestored = true;
    /// <summary>
    /// Set to true only after a CPU player's income sequence finishes, and cleared again when a
    /// turn ends.
    /// </summary>
    private bool _unlockCameraDuringIATurn = false;

    // the counter is used to allow sub-stacking of play authorisations. When it reaches 0, we're allowed to play
    private int _playAuthorizations = 0;
    /// <summary>
    /// Static, so the flag outlives this component; when true the end-turn button is also drawn
    /// during CPU turns.
    /// </summary>
    private static bool _cheatInterface = false;
    /// <summary>
    /// Static list shared by every instance and kept across scene reloads; onMoneyAdded fills it
    /// and coIncomesSequence drains it.
    /// </summary>
    private static IList<IncomeToAdd> _incomeToAddList = new List<IncomeToAdd>();
    /// <summary>
    /// Region under the current selection; 0 means none.
    /// </summary>
    private int _selectedRegion = 0;
#endregion
#region public properties

    /// <summary>
    /// returns the rules manager
    /// </summary>
    public BoardRulesManager RulesManager
    {
        get { return _ruleManager; }
    }

    /// <summary>
    /// returns the list containing the incomes to display
    /// </summary>
    public static IList<IncomeToAdd> IncomeToAddList
    {
        get { return _incomeToAddList; }
    }
    /// returns the current play authorizations
    public int PlayAuthorizations
    {
        get { return _playAuthorizations; }
    }

    /// returns the current hover settled region
    private int SelectedRegion
    {
        get { return _selectedRegion; }
        set { _selectedRegion = value; }
    }

    /// returns true is the free camera is in use
    public bool FreeCamera
    {
        get { return _freeCamera; }
    }

    /// returns true if the board should be looked at on AI turns (not the case only if fatigue department)
    public bool UnlockCameraDuringAITurn
    {
        get { return _unlockCameraDuringIATurn; }
    }
#endregion

#region public methods
    
    ///<summary>
	///checks if the current player is a CPU
	///</summary>
	///<returns>true if the current player is a CPU, false if the curretn player is a human</returns>
	/// used in the input_cheat script (developer purpose)
	public bool CurrentPlayerIsCPU()
	{	
		// Reads the CPU flag of the board state's current player, not of the rules manager's.
		return _boardState.CurrentPlayer.CPUDriven;
	}
	
    /// <summary>
    /// Allows the player to interact with the game when receiving a true parameter, forbids if not
    /// </summary>
    /// <param name="allow">True sets the play authorization down, false sets it up</param>
    public override void AllowPlay(bool allow)
    {
        // Each `false` call raises the counter and each `true` call lowers it, so blocks nest:
        // from 0, two `false` calls give 2, one `true` gives 1 and input stays locked until a
        // second `true` returns it to 0.
        _playAuthorizations += allow ? -1 : 1;
        // Clamping stops surplus `true` calls from building credit: AllowPlay(true) at 0 gives -1,
        // which is raised back to 0, so one later `false` still blocks play.
        _playAuthorizations = Mathf.Max(0, _playAuthorizations);

        // The board and every unit, city and VDLM visual share the same switch, so interaction is
        // enabled only when the counter equals Authorization.ACTION_ALLOWED.
        _boardVisual.InteractionEnabled = (_playAuthorizations == Authorization.ACTION_ALLOWED);
        foreach (UnitVisual v in _unitVisuals.Values)
            v.InteractionEnabled = (_playAuthorizations == Authorization.ACTION_ALLOWED);
        foreach (CityVisual c in _cityVisuals.Values)
            c.InteractionEnabled = (_playAuthorizations == Authorization.ACTION_ALLOWED);
        foreach (VDLMVisual v in _VDLMVisuals.Values)
            v.InteractionEnabled = (_playAuthorizations == Authorization.ACTION_ALLOWED);

    }
#endregion

#region MonoBehaviour events handling
    /// <summary>
    /// Awake is called before all the others methods.
    /// </summary>
    void Awake()
    {
        // No rules manager means the board scene was opened without going through scenario setup,
        // so a fallback game is built before any field is read.
        if (GameSingleton.Instance.BoardRulesManager == null)
        {
            Debug.Log("*** No BoardRulesManager ***");
            // The fallback manager is created with Easy difficulty, while the scenario started
            // below is given Medium.
            BoardRulesManager ruleManager = GameSingleton.Instance.CreateBoardRulesManager(true, Enums.Difficulty.Easy);
			
			/// from here on, we are dealing with debug: in editor, a debug profile and the default locale are set up
			if ( Application.isEditor)
			{
				// In the editor a debug profile name is set only if none exists, and the default
				// locale is applied so localized strings resolve.
				if ( SaveManager.Instance.GetProfileName() == null )
                	{ SaveManager.Instance.SetProfileName("EditorDebug"); }
				GameSingleton.Instance.SetLocale( GameSingleton.Instance.GetDefaultLocale() );
			}
			
			// Two players are added in turn order: a human Rome player first, then a CPU Egypte
			// player.
			ruleManager.BoardState.AddPlayer(new Player(10000, false, Enums.CivilizationType.Rome, "Human"));
            ruleManager.BoardState.AddPlayer(new Player(0, true, Enums.CivilizationType.Egypte, "CPU"));
			
            GameSingleton.Instance.StartScenario(new Scenarii.ScenarioBigRip(Enums.Difficulty.Medium, ruleManager));
        }
		
		///This part set up the current scenario according to the beginning definition of the scenario
		_boardState = GameSingleton.Instance.BoardRulesManager.BoardState;
		// These references must be set here, before Start, because Start and every event handler
		// use them without null checks.
		_ruleManager = GameSingleton.Instance.BoardRulesManager;
        _selectedPlayerForPainter = _ruleManager.GetCurrentPlayer();
        // Ownership is recomputed from the loaded state so the overlay drawn later by displayOwner
        // matches the units and cities.
        _boardState.UpdateAllOwners();
    }

    /// <summary>
    /// Start is called just after Awake on first frame only.
    /// </summary>
    void Start()
    {
		// find important objects
        _boardVisual = FindObjectOfType(typeof(BoardVisual)) as BoardVisual;
		// The scene must contain a BoardVisual, AssetHolder and BoardDualAudioPlayer; the lookups
		// are cast with `as`, so a missing one yields null and fails at first use.
		_assetHolder = FindObjectOfType(typeof(AssetHolder)) as AssetHolder;
		_boardDualAudioPlayer = FindObjectOfType(typeof(BoardDualAudioPlayer)) as BoardDualAudioPlayer;
	
        // The bars are added as components on this game object, so windows opened later with
        // AddComponent share it and can be counted with GetComponents.
        _boardVisual.RegionClicked += new BoardVisual.BoardVisualHandler(onRegionClicked);

        _bottomBar = gameObject.AddComponent<BottomBar>();
        _leftBar = gameObject.AddComponent<LeftBar>();
        gameObject.AddComponent<TopBar>();

        _bottomBar.SplitClicked += new BottomBar.SplitHandler(onSplitClicked);
        _bottomBar.SubUnitDoubleClicked += new BottomBar.SubUnitDoubleClickedHandler(onSubUnitDoubleClicked);
        _bottomBar.ShipClicked += new BottomBar.ShipClickedHandler(onShipClicked);

        _leftBar.Recentred += new LeftBar.UnitVisualRecentredHandler(onUnitVisualCentred);
        _leftBar.UnitPortraitDoubleClicked += new LeftBar.UnitPortraitDoubleClickedHandler(onSubUnitDoubleClicked);

        _boardState.UnitRemoved += new BoardState.UnitRemovedHandler(onUnitRemoved);
        _boardState.UnitAdded += new BoardState.UnitAddedHandler(onUnitAdded);
        _boardState.SpecialLocationDiscovered += new BoardState.SpecialLocationDiscoveredHandler(onSearchLocationDiscovered);
        _boardState.RegionOwnerUpdated += new BoardState.RegionOwnerUpdatedHandler(onRegionOwnerUpdated);
		_boardState.SubUnitRemoved += new BoardState.SubUnitRemovedHandler(onSubUnitRemoved);
		
        _ruleManager.UnitMoved += new BoardRulesManager.UnitMovedHandler(onUnitMoved);
        _ruleManager.UnitDropped += new BoardRulesManager.UnitDroppedHandler(onUnitDropped);
        _ruleManager.TurnStarted += new BoardRulesManager.TurnStartedHandler(onTurnStarted);
        _ruleManager.TurnEnded += new BoardRulesManager.TurnEndedHandler(onTurnEnded);
        _ruleManager.HostileUnitEncountered += new BoardRulesManager.HostileUnitEncounteredHandler(onHostileEncountered);
        _ruleManager.MoneyAdded += new BoardRulesManager.MoneyAddedHandler(onMoneyAdded);
        _ruleManager.StrategicEventTriggered += new BoardRulesManager.StrategicEventTriggeredHandler(onStrategicEventTriggered);
        _ruleManager.SearchRegionSearched += new BoardRulesManager.SearchRegionSearchedHandler(onSearchRegionSearched);
        _ruleManager.MonsterResultApplied += new BoardRulesManager.MonsterResultAppliedHandler(onMonsterResultApplied);
        _ruleManager.FightResultApplied += new BoardRulesManager.FightResultAppliedHandler(onFightResultApplied);
        _ruleManager.CurrentEventApplied += new BoardRulesManager.CurrentEventAppliedHandler(onCurrentEventApplied);
        _ruleManager.CivilizationDestroyed += new BoardRulesManager.CivilizationDestroyedHandler(onCivilizationDestroyed);
        _ruleManager.SubUnitExecuted += new BoardRulesManager.SubUnitExecutedHandler(onSubUnitExecuted);
		_ruleManager.RegionCentredLocked += new BoardRulesManager.RegionCentredLockedHandler(onRegionVisualCentredLocked);
		_ruleManager.UnitDropSoundRequired += new BoardRulesManager.UnitDropSoundRequiredHandler(onUnitDropSoundRequired);
		
		GameSingleton.Instance.FightAutoSolved += new GameSingleton.FightAutoSolvedHandler(onFightAutoSolved);
		
		// Scenario Event Handling

        Scenarii.ScenariiManager.Instance.Scenario.ScenarioWon += new Scenarii.Scenario.ScenarioWonHandler(onScenarioWon);
        Scenarii.ScenariiManager.Instance.Scenario.GoalAccomplishmentNotified += new Scenarii.Scenario.GoalAccomplishmentNotifiedHandler(onGoalAccomplishmentNotified);
		Scenarii.ScenariiManager.Instance.Scenario.ScenarioRestrictorFailed += new Scenarii.Scenario.ScenarioRestrictorFailedHandler(onScenarioRestrictorFailed);
		Scenarii.ScenariiManager.Instance.Scenario.ScenarioLost += new Scenarii.Scenario.ScenarioLostHandler(onHumanPlayerDefeated);

		//Dispensable Goals
		Scenarii.ScenariiManager.Instance.Scenario.DispensableGoalUnlocked += new Scenarii.Scenario.DispensableGoalUnlockedHandler(onDispensableGoalUnlocked);
		Scenarii.ScenariiManager.Instance.Scenario.DispensableGoalTerminated += new Scenarii.Scenario.DispensableGoalTerminatedHandler(onDispensableGoalAccomplished);

        // Trophy

		
		SaveManager.Instance.Trophies.TrophyUnlocked += new Trophies.TrophyUnlockedHandler(onTrophyUnlocked);

        // register to city upgrade/downgrade events
        
        for (int i = 1; i <= MapInfo.Instance.RegionCount; i++)
            if (MapInfo.Instance.IsCitySite(i))
            {
                // City events are wired per city-site region from 1 to RegionCount; a city object
                // replaced later (painter or wipe) must be wired again.
                _boardState.CityForRegion(i).CityUpgraded += new City.CityUpgradedHandler(onCityUpgraded);
                _boardState.CityForRegion(i).CityDowngraded += new City.CityDowngradedHandler(onCityDowngraded);
            }

        // initialize unit visuals
        foreach (Unit u in _boardState.Units)
            if (!(u is MonsterUnit) && u.Civilization != Enums.CivilizationType.Monster)
                createVisual(u, _boardState.RegionForUnit(u));

        // initialize city visuals
        for (int i = 1; i <= MapInfo.Instance.RegionCount; i++)
            if (MapInfo.Instance.IsCitySite(i))
                createVisual(_boardState.CityForRegion(i), i);
        
       // Only these five civilizations get a VDLM building; the prefab index is the enum value and
       // the VDLM model comes from the region MapInfo gives for the civilization.
       foreach (Enums.CivilizationType civ in new Enums.CivilizationType[]
            {
                Enums.CivilizationType.Rome,
                Enums.CivilizationType.Carthage,
                Enums.CivilizationType.Egypte,
                Enums.CivilizationType.Grece,
                Enums.CivilizationType.Perse
            })
        {
            int vdlmRegion = MapInfo.Instance.GetVDLMRegionForCivilization(civ);
            GameObject o = Instantiate(VDLMPrefab[(int)civ]) as GameObject;
            VDLMVisual v = o.AddComponent<VDLMVisual>();
            // The dictionary key and v.VDLM are fetched by the same region lookup, so the visual
            // can be found again from its model.
            _VDLMVisuals.Add(_ruleManager.GetVDLMForRegion(vdlmRegion), v);
            v.Selected += new VDLMVisual.VDLMSelectedHandler(onVDLMContacted);
            
            v.VDLM = _ruleManager.GetVDLMForRegion(vdlmRegion);
            o.transform.position = _boardVisual.Point2WorldCoordinates(MapInfo.Instance.GetAnchor<VDLM>(vdlmRegion));
        }

        // Runs after all visuals exist, because applying a puzzle result or starting the first
        // turn refreshes and moves those visuals.
        manageBoardReturns();

        // audio initialization
        _boardDualAudioPlayer.StartPlaying(_ruleManager.GetCurrentPlayer().Civilization, Scenarii.ScenariiManager.Instance.Scenario.StartupSoundtrack);

		///Checks if there is an Entrying Window about the mission and displays if there is one
        if (Scenarii.ScenariiManager.Instance.Scenario.CurrentEnteringWindowDefinition != null && !Scenarii.ScenariiManager.Instance.Scenario.EnteringWindowDisplayed )
        {	
            // Shown at most once per scenario: the scenario flag is set right after the window is
            // added.
            gameObject.AddComponent<EnteringMissionWindow>();
            Scenarii.ScenariiManager.Instance.Scenario.SetEnteringWindowAsDisplayed();
        }
    }

    /// <summary>
    /// called when the game is left by the player
    /// </summary>
    void OnDisable()
    {
		
        // If a puzzle manager is pending, the scene is being left for a puzzle, so the music is
        // frozen to resume on return instead of stopped.
        if (_boardDualAudioPlayer != null)
            if (GameSingleton.Instance.PuzzleRuleManager == null)
                _boardDualAudioPlayer.StopPlaying();
            else
                _boardDualAudioPlayer.FreezePlaying();

		// unregistering from boardState events
        _boardState.UnitRemoved -= new BoardState.UnitRemovedHandler(onUnitRemoved);
        // Removing with a new delegate works because delegates compare equal when target and
        // method match.
        _boardState.UnitAdded -= new BoardState.UnitAddedHandler(onUnitAdded);
        _boardState.SpecialLocationDiscovered -= new BoardState.SpecialLocationDiscoveredHandler(onSearchLocationDiscovered);
        _boardState.RegionOwnerUpdated -= new BoardState.RegionOwnerUpdatedHandler(onRegionOwnerUpdated);
	    _boardState.SubUnitRemoved -= new BoardState.SubUnitRemovedHandler(onSubUnitRemoved);
	
	// unregistering from ruleManager events
    _ruleManager.UnitMoved -= new BoardRulesManager.UnitMovedHandler(onUnitMoved);
    _ruleManager.UnitDropped -= new BoardRulesManager.UnitDroppedHandler(onUnitDropped);
    _ruleManager.TurnStarted -= new BoardRulesManager.TurnStartedHandler(onTurnStarted);
    _ruleManager.TurnEnded -= new BoardRulesManager.TurnEndedHandler(onTurnEnded);
    _ruleManager.HostileUnitEncountered -= new BoardRulesManager.HostileUnitEncounteredHandler(onHostileEncountered);
    _ruleManager.MoneyAdded -= new BoardRulesManager.MoneyAddedHandler(onMoneyAdded);
    _ruleManager.StrategicEventTriggered -= new BoardRulesManager.StrategicEventTriggeredHandler(onStrategicEventTriggered);
    _ruleManager.SearchRegionSearched -= new BoardRulesManager.SearchRegionSearchedHandler(onSearchRegionSearched);
    _ruleManager.MonsterResultApplied -= new BoardRulesManager.MonsterResultAppliedHandler(onMonsterResultApplied);
    _ruleManager.FightResultApplied -= new BoardRulesManager.FightResultAppliedHandler(onFightResultApplied);
    _ruleManager.CurrentEventApplied -= new BoardRulesManager.CurrentEventAppliedHandler(onCurrentEventApplied);
    _ruleManager.CivilizationDestroyed -= new BoardRulesManager.CivilizationDestroyedHandler(onCivilizationDestroyed);
    _ruleManager.SubUnitExecuted -= new BoardRulesManager.SubUnitExecutedHandler(onSubUnitExecuted);
	_ruleManager.RegionCentredLocked -= new BoardRulesManager.RegionCentredLockedHandler(onRegionVisualCentredLocked);
	_ruleManager.UnitDropSoundRequired -= new BoardRulesManager.UnitDropSoundRequiredHandler(onUnitDropSoundRequired);
    
    //Event Fight Auto Solved
    GameSingleton.Instance.FightAutoSolved -= new GameSingleton.FightAutoSolvedHandler(onFightAutoSolved);
    
    // Scenario Event Handling
	
        Scenarii.ScenariiManager.Instance.Scenario.ScenarioWon -= new Scenarii.Scenario.ScenarioWonHandler(onScenarioWon);
        Scenarii.ScenariiManager.Instance.Scenario.GoalAccomplishmentNotified -= new Scenarii.Scenario.GoalAccomplishmentNotifiedHandler(onGoalAccomplishmentNotified);
		Scenarii.ScenariiManager.Instance.Scenario.ScenarioRestrictorFailed -= new Scenarii.Scenario.ScenarioRestrictorFailedHandler(onScenarioRestrictorFailed);
		Scenarii.ScenariiManager.Instance.Scenario.ScenarioLost -= new Scenarii.Scenario.ScenarioLostHandler(onHumanPlayerDefeated);

		//Dispensable Goals
		Scenarii.ScenariiManager.Instance.Scenario.DispensableGoalUnlocked -= new Scenarii.Scenario.DispensableGoalUnlockedHandler(onDispensableGoalUnlocked);
		Scenarii.ScenariiManager.Instance.Scenario.DispensableGoalTerminated -= new Scenarii.Scenario.DispensableGoalTerminatedHandler(onDispensableGoalAccomplished);

        // Trophy
        
        SaveManager.Instance.Trophies.TrophyUnlocked -= new Trophies.TrophyUnlockedHandler(onTrophyUnlocked);
        

        // CityVisuals
        for (int i = 1; i <= MapInfo.Instance.RegionCount; i++)
            if ( MapInfo.Instance.IsCitySite(i))
            {
                // Mirrors the per-city subscription in Start; the city objects asked for here are
                // those current at disable time.
                _boardState.CityForRegion(i).CityUpgraded -= new City.CityUpgradedHandler(onCityUpgraded);
                _boardState.CityForRegion(i).CityDowngraded -= new City.CityDowngradedHandler(onCityDowngraded);
            }

    }
    
    /// Update is called once per frame.
    void Update()
    {
        /// basic exit process handling.
        if (Input.GetKeyDown(KeyCode.Escape) && this.gameObject.GetComponent<TopBar>().GetComponents<UserMenuWindow>().Length == 0)
        {
            // Saving from the menu is allowed only when play is not blocked and no PRIRERENWindow
            // is open; the menu itself opens whenever Escape is pressed and no UserMenuWindow
            // exists.
            bool canSave = _playAuthorizations == Authorization.ACTION_ALLOWED && this.gameObject.GetComponents<PRIRERENWindow>().Length == 0;
            UserMenuWindow window = this.gameObject.AddComponent<UserMenuWindow>();
            window.SetSaveAuthorization(canSave, true);
        }

        /// handling the scenario popups. I brought it back here since some of them were locking other popups not needed.
        /// it generates so typical bug : stacked locking windows that can't be seen since the userMenu is locked by the scenario pop-up.
        /// plus, now it is checked each turn.
        if (_playAuthorizations == Authorization.ACTION_ALLOWED && this.gameObject.GetComponents<PRIRERENWindow>().Length == 0)
            Scenarii.ScenariiManager.Instance.Scenario.UpdateTriggersAndCallbacks(_ruleManager, null);

        /// handling digest popups displaying for Dispensable Goals
        if (_playAuthorizations == Authorization.ACTION_ALLOWED && this.gameObject.GetComponents<PRIRERENWindow>().Length == 0)
            Scenarii.ScenariiManager.Instance.Scenario.DisplayDispensableGoalsNotifications();

        /// cpu play handling (Here it stand straightfully as a HAX as no real alteration of game occurs before its treatment amongst the update - as the rules manager is able to check it)
        if (_playAuthorizations == Authorization.ACTION_ALLOWED && this.gameObject.GetComponents<PRIRERENWindow>().Length == 0)
        {
            // The CPU plays one step per frame through TopCPUController and only while play is
            // authorized with no window open; for a human the same gate runs the board trophy
            // checks.
            if (_ruleManager.GetCurrentPlayer().CPUDriven)
                IA.TopCPUController.Instance.PlayNextMove(_ruleManager);
            else
                SaveManager.Instance.Trophies.UpdateBoardTrophies(_ruleManager);
        }

        // Music follows the camera's horizontal look-at position every frame.
        _boardDualAudioPlayer.TreatCameraXPosition(Camera.main.GetComponent<BoardCameraController>().RealLookAt.x);
        // Only removes finished emitters from the tracking list; the emitter objects are left in
        // the scene.
        _soundEmitters.RemoveAll(soundEmitter => !soundEmitter.audio.isPlaying);
    }
#endregion

    /// <summary>
    /// Resumes the board after loading or after a puzzle. With a pending puzzle manager, its result
    /// is applied according to its concrete type (fight, event or search); otherwise the camera
    /// goes to the current civilization and either the current event is resumed or, on a fresh
    /// game, the first turn is played.
    /// </summary>
    private void manageBoardReturns()
    {
        PuzzleRuleManager prm = GameSingleton.Instance.PuzzleRuleManager;

        // if we come from a puzzle
        if (prm != null)
        {
            Debug.Log("[BoardGameManager] come back from puzzle");

            Scenarii.ScenariiManager.Instance.Scenario.ReceiveScenarioEvent(new Scenarii.BoardStartingEvent(true));
            if (prm is RuleManagers.FightingRuleManager)
            {
                RuleManagers.FightingRuleManager frm = prm as RuleManagers.FightingRuleManager;
                // The returned region is not used.
                _boardState.RegionForUnit(frm.Defender);
                // Applying the fight raises FightResultApplied, whose handler rebuilds the
                // attacker and defender visuals.
                _ruleManager.ApplyFightingResultFromFight(frm.Attacker, frm.Defender, frm.Result as RuleManagers.FightingRuleManager.FightingPuzzleResult, frm.AttackerRegion);
            }
            else if (prm is RuleManagers.EventRuleManager)
                _ruleManager.ApplyCurrentEvent((prm.Result as RuleManagers.EventRuleManager.EventPuzzleResult).FilledGauges);
            else if (prm is RuleManagers.SearchRuleManager)
                _ruleManager.AddSearchRewardToPlayer(prm.Result as RuleManagers.SearchRuleManager.SearchPuzzleResult);
        }
        else
        {
            lookAtCurrentCiv();
            Scenarii.ScenariiManager.Instance.Scenario.ReceiveScenarioEvent(new Scenarii.BoardStartingEvent(false));
            // FirstTurnDone distinguishes a reloaded game from a fresh one: a reload pops a
            // pending event for humans, or applies it with 0 filled gauges for the CPU.
            if ( _ruleManager.FirstTurnDone )
            {
                if (_ruleManager.CurrentEvent != null)
                {
                    if (!_ruleManager.GetCurrentPlayer().CPUDriven)
                        popEventWindow(_ruleManager.CurrentEvent);
                    else _ruleManager.ApplyCurrentEvent(0);
                }
                // Lowers the play counter once for the resumed game.
                AllowPlay(true);
            }
            else
			{
                // DoTurn starts turn 0 and raises TurnStarted, whose handler plays the turn-start
                // animation.
                _ruleManager.DoTurn();
				// the autosave is necessary to prevent exploit from the turn 0 which is not reachable as a save from the board_debug useless scene
                AutoSave();
			}
        }

        // Redrawn on every path so the overlay reflects any ownership changed by a returned fight
        // or by the first turn.
        displayOwner();
    }


    /// ------------ construction event -------------------
    private void onBuildCity(int regionID)
    {
        // A missing board visual means the scene is not set up, so building is refused.
        if (_boardVisual == null)
            throw new System.Exception("[BoardGameManager] visual failure on onBuildCity");
        _ruleManager.BuildCity(regionID);
    }



    private void onUpgradeCity(int regionID)
    {
        if (_boardVisual == null)
            throw new System.Exception("[BoardGameManager] visual failure on onBuildCity");
        // Performs no upgrade; it only checks the board visual.
        return;
    }

    /// ------------- VDLM events ------------
    private void onVDLMContacted(VDLMVisual vdlm)
    {
        // Only the owner civilization can open its own VDLM window; clicks on other VDLMs do
        // nothing.
        if (vdlm.VDLM.Civilization == _ruleManager.GetCurrentPlayer().Civilization)
        {
            // One VDLM window at a time; a second open attempt throws.
            VDLMWindow vdlmWindow = gameObject.GetComponent<VDLMWindow>();
            if (vdlmWindow != null)
            {
                throw new Exception("[BoardGameManager] double beforeFightingWindow opened");
            }

            // The bottom bar is cleared so it does not show a unit behind the window.
            _bottomBar.DisplayNothingAndHide();
            vdlmWindow = gameObject.AddComponent<VDLMWindow>();
            vdlmWindow.SetVDLMWindow(vdlm.VDLM);
            vdlmWindow.GeneralBought += new VDLMWindow.GeneralBuyHandler(onGeneralBought);
        }
    }

    private void onGeneralBought(int VDLMRegion, Army generalArmy)
    {
        // Blocks play while the bought general's visual follows the pointer; the matching
        // AllowPlay(true) comes in onUnitVisualDropped.
        AllowPlay(false);
        UnitVisual unitVisual = createAndMoveVisual(generalArmy, VDLMRegion);
        // VDLMDropData marks the visual as a proxy, so the drop handler buys the general instead
        // of moving a unit.
        unitVisual.CurrentDropData = new UnitVisual.VDLMDropData(VDLMRegion, generalArmy);
    }
    /// ------------ recruit events -------------------

    ///<summary>
    ///Callback for recruit orders of the city window
    ///</summary>
    private void onRecruitOrdered(int regionForRecruit, Unit newCreatedUnit)
    {
        // Blocks play until the recruit proxy is dropped; onUnitVisualDropped lowers the counter
        // on success and on refusal.
        AllowPlay(false);
        UnitVisual unitVisual = createAndMoveVisual(newCreatedUnit, regionForRecruit);
        unitVisual.CurrentDropData = new UnitVisual.RecruitDropData(regionForRecruit, newCreatedUnit);
    }

    /// ------------ subUnit splitting events -------------------
    private void onSplitClicked(Unit sourceUnit, List<SubUnit> SubUnitsToSplit)
    {
        // The split is skipped entirely if a scenario restrictor refuses it.
        if (Scenarii.ScenariiManager.Instance.Scenario.CheckRestrictorsForAuthorization(new Scenarii.SplitRequestingEvent(), true))
        {
            // The temporary army is named after its source with a trailing apostrophe, for example
            // "Legio" becomes "Legio'".
            Army movingArmy = new Army(sourceUnit.Label + '\'', sourceUnit.Civilization);

            foreach (SubUnit su in SubUnitsToSplit)
                movingArmy.AddSubUnit(su);

            // The proxy visual starts on the source unit's region and holds a new Army key in
            // _unitVisuals until dropped.
            UnitVisual unitVisual = createAndMoveVisual(movingArmy, _ruleManager.GetRegionForUnit(sourceUnit));
            unitVisual.CurrentDropData = new UnitVisual.SplitDropData(_ruleManager.GetRegionForUnit(sourceUnit), sourceUnit, SubUnitsToSplit);
        }
    }
    private void onUnitAdded(Unit unit, int regionID)
    {
        // Monster units never get a visual, matching the filter in Start.
        if (!(unit is MonsterUnit) && unit.Civilization != Enums.CivilizationType.Monster)
        {
            // Play is blocked around the creation and released immediately, so interaction flags
            // are re-applied to the new visual as well.
            AllowPlay(false);
            createVisual(unit, regionID);
            AllowPlay(true);
        }
    }
	
    private void onCityUpgraded( City city )
    {
        // The old visual is destroyed and a higher-level one is built, then dropped from 5 units
        // above the city anchor over 0.3 s with the upgrade sound.
        createVisual(city, _ruleManager.GetRegionForCity(city));
        StartCoroutine(coDropObjectInRegion(_cityVisuals[city].gameObject, _ruleManager.GetRegionForCity(city), 0.3f, false, _assetHolder.SoundCityUpgrade));
    }
	
    private void onCityDowngraded( City city )
    {
        // A null result means the city fell to level 0, so its visual is gone and nothing is
        // dropped.
        if (createVisual(city, _ruleManager.GetRegionForCity(city)) != null)
        	StartCoroutine(coDropObjectInRegion(_cityVisuals[city].gameObject, _ruleManager.GetRegionForCity(city), 0.3f, false, null));
    }

    private void onCivilizationDestroyed(Enums.CivilizationType civilization)
    {
        // Logs the current player as the capturer of the capital.
        Debug.Log("[BoardGameManager] " + civilization.ToString() + " capital just felt in " + _ruleManager.GetCurrentPlayer().Civilization.ToString() + "'s hands, " + civilization.ToString() + "'s empire is destroyed!");
        CivilizationDestructionWindow cdw = gameObject.AddComponent<CivilizationDestructionWindow>();
        cdw.SetDefeatedCivilization(civilization);
    }

    private void onScenarioWon(Scenarii.Scenario.MissionClearedWindowDefinition windowDefinition, bool isFreeMode)
    {	
    	bool hasBeenHighScore = false;
        // The score is entered under the current profile; free mode uses the rules manager's
        // difficulty, scenarios use the scenario's, and the global save is written only when the
        // entry is accepted.
        if ( SaveManager.Instance.HighScores.AddEntry(SaveManager.Instance.GetProfileName(), Scenarii.ScenariiManager.Instance.Scenario.HumanCivilization, isFreeMode ? _ruleManager.Difficulty : Scenarii.ScenariiManager.Instance.Scenario.Difficulty, Scenarii.ScenariiManager.Instance.Scenario.MissionTitleLocalizationID, GameSingleton.Instance.Score))
        {	
        	SaveManager.Instance.SaveGlobal();
        	hasBeenHighScore = true;
        }
                    

        // Free mode shows the capitals victory window, scenarios the mission cleared window; both
        // get the high-score popup when the score was recorded.
        if (isFreeMode)
        {
            CapitalsVictoryWindow cvw = gameObject.AddComponent<CapitalsVictoryWindow>();
            cvw.SetDefinition(windowDefinition);
            if (hasBeenHighScore)
            	cvw.DisplayHighScorePopUp();
        }
        else
        {
            MissionClearedWindow mcw = gameObject.AddComponent<MissionClearedWindow>();
            mcw.SetDefinition(windowDefinition);
            if (hasBeenHighScore)
            	mcw.DisplayHighScorePopUp();
        }
    }

    private void onScenarioRestrictorFailed(Scenarii.Scenario.RestrictorDialogDefinition text)
    {
        Debug.Log("[BoardGameManager] scenario restrictor failed");
        DialogWindow dw = gameObject.AddComponent<DialogWindow>();
        dw.DisplayRestrictorFailedWarning(text);
    }

    private void onHumanPlayerDefeated( bool wasFreeMode)
    {
        Debug.Log("[BoardGameManager] human player just lost the game");
        HumanPlayerDefeatWindow hpdw = gameObject.AddComponent<HumanPlayerDefeatWindow>();
        hpdw.WasFreeMode(wasFreeMode);
    }

    private void onEventPreviewWindowClosed()
    {
        // An event with a puzzle is applied with 0 filled gauges when the preview closes;
        // otherwise the turn goes straight to the income sequence.
        if (_ruleManager.CurrentEvent != null && _ruleManager.CurrentEvent.HasPuzzleGame)
            _ruleManager.ApplyCurrentEvent(0);
        else
            StartCoroutine(coIncomesSequence());
    }

    private void onEventResultWindowClosed()
    {
        // After the result window the turn continues with the income sequence.
        StartCoroutine(coIncomesSequence());
    }
	
    private void onSearchRegionSearched(Unit searchingUnit, bool hasGotItem, int earnedMoney)
    {
        SpecialLocationWindow plw = gameObject.AddComponent<SpecialLocationWindow>();
        // Passes the searching unit's current region and the pending search puzzle manager; the 0
        // is passed as the attacker-region argument.
        plw.InitializeLocationDiscoveryWindow(searchingUnit, false, _ruleManager.GetRegionForUnit(searchingUnit), 0, GameSingleton.Instance.PuzzleRuleManager as RuleManagers.SearchRuleManager);
        plw.SetHasGotItemFlag(hasGotItem);
        plw.SetEarnedMoney(earnedMoney);
    }


    void OnGUI()
    {
        // GUI.enabled follows the play gate, so every immediate-mode control drawn after this is
        // greyed out while play is blocked.
        GUI.enabled = (_playAuthorizations == Authorization.ACTION_ALLOWED);

		/// the Random CPU vs human testing need this to be displayed. It stand mostly as a debug but also as a legit cheat option to speed up testing	
		if ( !_boardState.CurrentPlayer.CPUDriven || _cheatInterface != false  )
		{	
			// The end-turn button is a 128 by 128 square near the bottom-right corner; the second
			// check stops a click from counting while play is blocked.
			if (GUI.Button(new Rect(Screen.width - 128, Screen.height - 136, 128, 128), string.Empty, EndTurnButtonSkin.button) 
				&& _playAuthorizations == Authorization.ACTION_ALLOWED )
			{
				// The camera is saved before the turn ends, and _cameraRestored lets the next
				// BeginTurnWindow close restore it once.
				_cameraRestored = false;
				GameSingleton.Instance.SaveCamera();

				nextTurnClicked();
			}
		}
    }

    private void popEventWindow(StrategicEvent evt)
    {
        // The preview window is wired to recentre the camera when it or a sub-unit entry is
        // clicked.
        EventPreviewWindow epw = gameObject.AddComponent<EventPreviewWindow>();
        epw.EventPreviewWindowClosed += new EventPreviewWindow.EventPreviewWindowClosedHandler(onEventPreviewWindowClosed);
        epw.EventPreviewWindowRegionCentred += new EventPreviewWindow.EventPreviewWindowRegionCentredHandler(onRegionVisualCentred);
        epw.EventWindowSubUnitClicked += new EventWindow.EventWindowSubUnitClickedHandler(onRegionVisualCentred);
        epw.SetEvent(evt);

        // we need a new event at every new player cycle
        if (!_ruleManager.CurrentEvent.HasPuzzleGame)
            _ruleManager.CurrentEvent = null;
    }

    private CityVisual createVisual(City city, int regionID)
    {
        // Returns the new visual or null; any previous visual is destroyed first, so a city always
        // has at most one.
        CityVisual preexistingVisual = null;
        // here a city destruction cause visual destruction in the visual map
        if ( _cityVisuals.TryGetValue(city, out preexistingVisual) )
        {
            Destroy(preexistingVisual.gameObject);
            _cityVisuals.Remove(city);
        }
        
        // Level 1 maps to CityPrefab[0]; level 0 yields -1 and means no city structure, so null is
        // returned after the old visual is gone.
        int cityLevel = city.Level - 1;
        // cityLevel = -1 is possible ONLY in the free play mode : capitals have their one special city struct already present
        if (cityLevel < 0)
            return null;

        GameObject cityObject = Instantiate(CityPrefab[cityLevel]) as GameObject;
        cityObject.transform.position = _boardVisual.Point2WorldCoordinates(MapInfo.Instance.GetAnchor<City>(regionID));

         // plugin walls
        if (city.DefenseLevel > 0)
        {
            // For example defense level 2 uses WallPrefab[0] and level 4 uses WallPrefab[1]; the
            // wall is parented to the city so they move and are destroyed together.
            int wallLevel = city.DefenseLevel <= 3 ? 0 : 1;
            GameObject wall = Instantiate(WallPrefab[wallLevel]) as GameObject;
            wall.transform.position = cityObject.transform.position;
            wall.transform.parent = cityObject.transform;
        }      

        CityVisual visual = cityObject.AddComponent<CityVisual>();
        visual.City = city;

        // A click on the city goes through onCitySelected.
        visual.Selected += new CityVisual.CitySelectedHandler(onCitySelected);
        _cityVisuals[city] = visual;
        return visual;
    }

    private void onCitySelected(CityVisual visual)
    {
        ///block execution if restrictor is blocking
        if (Scenarii.ScenariiManager.Instance.Scenario.CheckRestrictorsForAuthorization(new Scenarii.CitySelectionEvent(_boardState.RegionForCity(visual.City)), true))
        {
            // Selection is cleared and the bottom bar hidden even when the city is not the current
            // player's.
            SelectedRegion = 0;

            _bottomBar.DisplayNothingAndHide();
            // Only the current player's cities open a CityWindow; recruit orders from it come back
            // through onRecruitOrdered.
            if (_boardState.OwnerForRegion(_boardState.RegionForCity(visual.City)) == _boardState.CurrentPlayer)
            {
                CityWindow cityWindow = gameObject.GetComponent<CityWindow>();
                if (cityWindow != null)
                {
                    throw new Exception("[BoardGameManager] double city window");
                }

                cityWindow = gameObject.AddComponent<CityWindow>();
                cityWindow.SetCityToDisplay(visual.City);
                cityWindow.RecruitOrdered += new CityWindow.RecruitOrderHandler(onRecruitOrdered);
            }
        }
    }

    private void onSubUnitDoubleClicked(SubUnit su)
    {
        // Each of the three detail windows may exist only once; any of them already open throws
        // before a new one is added.
        SubUnitWindow subUnitWindow = gameObject.GetComponent<SubUnitWindow>();
        if (subUnitWindow != null)
        {
            throw new Exception("[BoardGameManager] double subUnitWindow opened");
        }

        HeroWindow heroWindow = gameObject.GetComponent<HeroWindow>();
        if (heroWindow != null)
        {
            throw new Exception("[BoardGameManager] double personnageWindow opened");
        }

        GeneralWindow generalWindow = gameObject.GetComponent<GeneralWindow>();
        if (generalWindow != null)
        {
            throw new Exception("[BoardGameManager] double personnageWindow opened");
        }
        // Heroes and generals are tested before the general case so they get their own window
        // types.
        if (su is SubUnits.Hero)
        {
            heroWindow = gameObject.AddComponent<HeroWindow>();
            heroWindow.SetSUToDisplay(su as SubUnits.Hero);
        }
        else if (su is SubUnits.General)
        {
            generalWindow = gameObject.AddComponent<GeneralWindow>();
            generalWindow.SetSUToDisplay(su as SubUnits.General);
        }
        else
        {
            subUnitWindow = gameObject.AddComponent<SubUnitWindow>();
            subUnitWindow.SetSUToDisplay(su);
        }
    }

    private void onShipClicked(Ship ship)
    {
        // A second ship window throws instead of stacking.
        ShipWindow shipWindow = gameObject.GetComponent<ShipWindow>();
        if (shipWindow != null)
        {
            throw new Exception("[BoardGameManager] double shipWindow opened");
        }
        shipWindow = gameObject.AddComponent<ShipWindow>();
        shipWindow.SetShipToDisplay(ship);
    }
    private void onSubUnitRemoved( Unit unit )
    {	
		// A unit that lost a sub-unit is rebuilt so its rings and flag match its new contents.
		refreshVisualForUnit(unit);
    }

    private void onHostileEncountered(Unit attacker, Unit defender, int defenderRegion, int attackerRegion)
    {
        // A window is shown whenever a human is involved: either the current player is human or
        // the defender's civilization is not CPU-driven; CPU against CPU skips straight to
        // StartFight.
        if (!_ruleManager.GetCurrentPlayer().CPUDriven || ! _ruleManager.BoardState.IsCPUDrivenCivilization(defender.Civilization))
        {
            // The camera moves to the defender's region unless the free camera is on.
            if (!_freeCamera)
                Camera.main.GetComponent<BoardCameraController>().LookAt(_boardVisual.GetAnchorWorldPosition<Unit>(defenderRegion));

            // Fights against civilizations use BeforeFightingWindow; monsters are met through
            // SpecialLocationWindow, and both route auto-solved fights to onFightAutoSolved.
            if (!(defender is MonsterUnit))
            {
                BeforeFightingWindow vdlmWindow = gameObject.GetComponent<BeforeFightingWindow>();
                if (vdlmWindow != null)
                {
                    throw new Exception("[BoardGameManager] double beforeFightingWindow opened");
                }

                vdlmWindow = gameObject.AddComponent<BeforeFightingWindow>();
                vdlmWindow.SetFightParameters(attacker, defender, defenderRegion, attackerRegion);
                vdlmWindow.FightAutoSolved += new BeforeFightingWindow.FightAutoSolvedHandler(onFightAutoSolved);
            }
            else
            {
                SpecialLocationWindow plw = gameObject.AddComponent<SpecialLocationWindow>();
                plw.InitializeLocationDiscoveryWindow(attacker, true, defenderRegion, attackerRegion);
                plw.MonsterFightAutoSolved += new SpecialLocationWindow.MonsterFightAutoSolvedHandler(onFightAutoSolved);
            }
        }
        else
            GameSingleton.Instance.StartFight( _ruleManager.Difficulty, attacker, defender, attackerRegion);
    }

    private void onFightResultApplied(Unit attacker, Unit defender, RuleManagers.FightingRuleManager.FightingPuzzleResult result)
    {
        // Rebuilding both visuals is wrapped in a block and release so the new visuals get the
        // current interaction state.
        AllowPlay(false);

        refreshVisualsAfterFight(attacker, defender);

        AllowPlay(true);

        // Only logs when the defender's civilization has left play, excluding monsters.
        if (!_boardState.IsPlayingCivilization(defender.Civilization) && defender.Civilization != Enums.CivilizationType.Monster)
            Debug.Log("[BoardGameManager] should pop an civilization defeat windows now");
    }

    private void onDispensableGoalUnlocked( String text)
    {
        DispensableGoalsNotificationWindow dgnw = gameObject.AddComponent<DispensableGoalsNotificationWindow>();
        dgnw.SetGoalToDisplay(false, true, text);

		// Unlocking a dispensable goal adds 5000 to the score.
		GameSingleton.Instance.BoardRulesManager.AddScore(5000);
    }

    private void onDispensableGoalAccomplished( String text, bool successStatus)
    {
        DispensableGoalsNotificationWindow dgnw = gameObject.AddComponent<DispensableGoalsNotificationWindow>();
        dgnw.SetGoalToDisplay(successStatus, false, text);
    }

    private void onMonsterResultApplied(Unit attacker, Unit defender, bool hasDefeatedMonster, Items.Item supposedToBeEarnedItem, bool hasGotItem)
    {
        Debug.Log("[BoardGameManager] come back from monster fight");

        // Visuals are refreshed for both units before the result window, whatever the outcome.
        refreshVisualsAfterFight(attacker, defender);

        // The result window is shown only on human turns; a second one throws.
        if (!_ruleManager.GetCurrentPlayer().CPUDriven)
        {
            FightingResultWindow puzzleResultWindow = gameObject.GetComponent<FightingResultWindow>();
            if (puzzleResultWindow != null)
            {
                throw new Exception("[BoardGameManager] double puzzleResult window exception");
            }

            puzzleResultWindow = gameObject.AddComponent<FightingResultWindow>();
            puzzleResultWindow.SetAsMonsterFight(hasDefeatedMonster, supposedToBeEarnedItem, hasGotItem);
        }
    }

    private void refreshVisualsAfterFight(Unit attacker, Unit defender)
    {
        // Units no longer referenced by the board state, such as a destroyed loser, are skipped
        // because they have no region to rebuild at.
        if (_boardState.IsReferencedUnit(attacker))
            refreshVisualForUnit(attacker);
        if (_boardState.IsReferencedUnit(defender))
            refreshVisualForUnit(defender);
    }

    /// <summary>
    /// Animates an object between a point 5 units above a region's city anchor and the anchor
    /// itself; a positive duration drops it, a negative one makes it rise for the absolute
    /// duration. Play is blocked for the whole animation.
    /// </summary>
    private IEnumerator coDropObjectInRegion(GameObject gameObject, int regionID, float duration, bool destroyObjectAtEnd, AudioClip endClipToPlay)
    {
        AllowPlay(false);

        Vector3 p1 = _boardVisual.Point2WorldCoordinates(MapInfo.Instance.GetAnchor<City>(regionID));
        // Start point: 5 world units straight above the landing point.
        Vector3 p0 = p1 + 5f * Vector3.up;
        if (duration < 0f)
        {
            // Negative duration swaps the end points, so the object rises from the anchor; -0.5
            // becomes a 0.5 s rise.
            duration = -duration;
            Vector3 tmp = p0; p0 = p1; p1 = tmp;
        }

        float t = 0f;
        while (t < duration)
        {
            float x = t / duration;
            // The x*x ease starts slowly and speeds up: at half time the object has covered only a
            // quarter of the path.
            gameObject.transform.position = Vector3.Lerp(p0, p1, x * x);
            yield return new WaitForEndOfFrame();
            t += Time.deltaTime;
        }
        // Snaps to the exact end point, since the last frame's fraction is below 1.
        gameObject.transform.position = p1;

        // we can destroy the falling visual at the end (cities for example)
        if (destroyObjectAtEnd)
            Destroy(gameObject);

        if (endClipToPlay != null)
        {
            GameObject soundPrefab = Instantiate(SpacialSoundEmitterPrefab) as GameObject;
            _soundEmitters.Add(soundPrefab);
            // The optional end sound plays from the region's unit anchor, at the saved sound
            // volume.
            soundPrefab.transform.position = _boardVisual.GetAnchorWorldPosition<Unit>(regionID);
            soundPrefab.audio.PlayOneShot(endClipToPlay, SaveManager.Instance.SoundVolume);
        }

        AllowPlay(true);
    }

    /// <summary>
    /// Keeps play blocked for a given number of seconds, counting frame time.
    /// </summary>
    private IEnumerator coDelayedInteractionBlocker(float duration)
    {
        AllowPlay(false);

        float t = 0f;
        while (t < duration)
        {
            yield return new WaitForEndOfFrame();
            t += Time.deltaTime;
        }

        AllowPlay(true);
    }

    /// <summary>
    /// Places the turn banner relative to the camera for animation progress k between 0 and 1; the
    /// banner is then slid sideways and pulled toward the camera.
    /// </summary>
    private void moveTurnCounter(GameObject go, float k)
    {
        // Base position is 4.03 units ahead, lowered by 2.38 times half the mesh's vertical
        // half-size.
        go.transform.localPosition = 4.03f * Vector3.forward - Vector3.up * 2.38f * go.GetComponentInChildren<SkinnedMeshRenderer>().bounds.extents.y / 2f;
        float k2 = k * k;
        float k3 = k2 * k;
        // Sideways offset is 150 times (-k³/3 + k²/2 - k/4 + 1/24): 6.25 at k=0, 0 at k=0.5 and
        // -6.25 at k=1. Its slope, -(k-0.5)², is zero at the middle, so the banner slows to a stop
        // at the centre.
        go.transform.localPosition -= 150f * (-k3 / 3f + k2 / 2f - k / 4f + 1f / 24f) * Vector3.left;
        // Moves the banner up to 3 units nearer the camera, most at k=0.5 and not at all at either
        // end.
        go.transform.localPosition -= 3f * Mathf.Sin(Mathf.PI * k) * Vector3.forward;
    }

    private void lookAtCurrentCiv()
    {
        Debug.Log("lookAtCurrentCiv");
        // The capital region is preferred; 0 means the civilization has no capital, so the region
        // of its hero unit is used instead.
        int regionId = _ruleManager.GetCapitalForCivilization(_boardState.CurrentPlayer.Civilization);
        if (regionId == 0)
        {
            Unit heroUnit = _ruleManager.GetHeroUnitForPlayer(_ruleManager.GetCurrentPlayer());
            // A player with neither capital nor hero is treated as an error.
            if (heroUnit == null)
                throw new System.Exception("[BoardGameManager] coBeginturn on a supposed ejected player!");
            regionId = _ruleManager.GetRegionForUnit(heroUnit);
        }

        if (!_freeCamera)
        {
            Camera.main.GetComponent<BoardCameraController>().LookAt(_boardVisual.GetAnchorWorldPosition<City>(regionId));
            // Requests a camera distance of 50 percent on the current civilization.
            Camera.main.GetComponent<BoardCameraController>().RequestDistancePercent(0.5f);
        }
    }

    /// <summary>
    /// Plays the turn-start banner, then routes into the event window or the income sequence. Human
    /// turns are autosaved just before their event window or income sequence; CPU events are
    /// applied with 0 filled gauges.
    /// </summary>
    private IEnumerator coBeginTurnAnimation()
    {
        AllowPlay(false);

        lookAtCurrentCiv();

        GameObject flyingUnit = Instantiate(BannerPrefab) as GameObject;
        // The banner texture is the one for the current civilization's enum value.
        flyingUnit.GetComponentInChildren<SkinnedMeshRenderer>().material.mainTexture = BannerTextures[(int) _boardState.CurrentPlayer.Civilization];
        // Parented to the camera so the banner stays in screen space while the camera moves.
        flyingUnit.transform.parent = Camera.main.transform;
        flyingUnit.transform.localRotation = Quaternion.AngleAxis(180f, Vector3.up);
        const float duration = 0.5f;
        float t = 0f;
        // First half: k goes from 0 to 0.5 over 0.25 s, so the banner slides to the centre.
        while (t < duration / 2)
        {
            float k = t / duration;
            moveTurnCounter(flyingUnit, k);
            yield return new WaitForEndOfFrame();
            t += Time.deltaTime;
        }

        // the flag position is pinned in the "middle"
        moveTurnCounter(flyingUnit, 0.5f);
        // The banner holds in the centre for 0.8 s.
        yield return new WaitForSeconds(0.8f);
        // The second half resumes at k=0.5 rather than at elapsed time, so the pause does not skip
        // the exit.
        t = duration / 2;

        while (t < duration)
        {
            float k = t / duration;
            moveTurnCounter(flyingUnit, k);
            yield return new WaitForEndOfFrame();
            t += Time.deltaTime;
        }

        Destroy(flyingUnit);
        yield return new WaitForEndOfFrame();

        if (_ruleManager.CurrentEvent != null)
        {
            if (!_ruleManager.GetCurrentPlayer().CPUDriven)
            {
                AutoSave();
                popEventWindow(_ruleManager.CurrentEvent);
            }
            else
            {
                _ruleManager.ApplyCurrentEvent(0);
                StartCoroutine(coIncomesSequence());
            }
        }
        else
        {
            if (!_ruleManager.GetCurrentPlayer().CPUDriven)
            {
                AutoSave();
            }
            StartCoroutine(coIncomesSequence());
        }
        // Releases the block taken at the start of the animation.
        AllowPlay(true);
    }
    private void AutoSave()
    {
		/// autosave of the player's personal saved game
        SaveHeader header = new SaveHeader(true);
        // The autosave header takes its comment from the localized TURN string.
        header.Comment = LocalizationManager.Instance.GetString(LocalizationID.TURN);
            GameSingleton.Instance.SaveState(header);
    }
    /// <summary>
    /// Shows the queued income animations for CPU turns, then opens BeginTurnWindow for humans or
    /// resets CPU finance counters. The static income list is cleared on both paths.
    /// </summary>
    private IEnumerator coIncomesSequence()
    {
        AllowPlay(false);
        if (_ruleManager.GetCurrentPlayer().CPUDriven)
        {
            // On CPU turns each queued income starts its own coin animation, started 0.2 s apart,
            // then a 1 s pause lets them finish.
            foreach (IncomeToAdd ita in _incomeToAddList)
            {
                StartCoroutine(coIncome(ita));
                yield return new WaitForSeconds(0.2f);
            }
            yield return new WaitForSeconds(1f);
        }

        if (!_ruleManager.GetCurrentPlayer().CPUDriven)
        {
            // When the human closes the window, the camera saved by the end-turn button is
            // restored once.
            gameObject.AddComponent<BeginTurnWindow>().WindowClosed += () => {
                    if (!_cameraRestored) {
                        _cameraRestored = true;
                        GameSingleton.Instance.RestoreCamera();
                    }
                };
        }
        else
        {
            _ruleManager.GetCurrentPlayer().Finances.ResetCounters();
            AllowPlay(true);
        }
            
        // Cleared on both paths, so incomes queued for a human turn are dropped without animation.
        _incomeToAddList.Clear();

        yield return new WaitForEndOfFrame();

        AllowPlay(true);
        // After a CPU income sequence the board may be followed during the rest of the AI turn.
        if (_ruleManager.GetCurrentPlayer().CPUDriven)
            _unlockCameraDuringIATurn = true;
        yield return 0;
    }
    /// <summary>
    /// Shows the token icon of a removed sub-unit above the unit visual, sliding 50 pixels right
    /// while fading out over 0.5 s.
    /// </summary>
    private IEnumerator coDisplayRemovedSubUnit(UnitVisual visual, SubUnit su)
    {
        GameObject go = new GameObject();
        GUITexture texture = go.AddComponent<GUITexture>();
        texture.texture = _assetHolder.TokenTextures[(int)su.RequiredToken];
        // GUITexture scale is in viewport units, so half the texture size is divided by the screen
        // size; a 64 px wide token on a 1280 px screen gives 0.025.
        texture.transform.localScale = new Vector3((float)texture.texture.width / 2 / Screen.width,
                                                   (float)texture.texture.height / 2 / Screen.height);
        // The start point is the top of the visual's bounds, converted to screen pixels and then
        // to 0-1 viewport units.
        Vector2 p0 = Camera.main.WorldToScreenPoint(visual.transform.position + new Vector3(0f, visual.renderer.bounds.extents.y, 0f));
        p0.x /= Screen.width;
        p0.y /= Screen.height;
        texture.transform.position = p0;
        Vector2 p1 = p0 + new Vector2(50f / Screen.width, 0f);

        float t = 0f;
        Color cInit = texture.color;
        Color cFinal = cInit;
        cFinal.a = 0f;
        while (t < 0.5f)
        {
            float k = t / 0.5f;
            // Transparency eases with k², so the icon stays visible early and fades quickly near
            // the end.
            texture.color = Color.Lerp(cInit, cFinal, k * k);
            texture.transform.position = Vector3.Lerp(p0, p1, k);
            yield return new WaitForEndOfFrame();
            t += Time.deltaTime;
        }
        Destroy(go);
    }

    /// <summary>
    /// Merges every money notification into one queued entry. A non-empty list has its first entry
    /// grown and moved to the end, so the list stays at one entry. For example (3, 100, 1.5) queues
    /// region 3 with 150, then (7, 40, 0.5) raises it to 170, keeping region 3.
    /// </summary>
    private void onMoneyAdded(int region, int amount, float multiplier)
    {
        IncomeToAdd income;
        if (_incomeToAddList.Count != 0)
        {
            income = _incomeToAddList[0];
            // The product is truncated to an int before adding: 45 × 0.5 = 22.5 adds 22.
            income.Amount += (int)(amount * multiplier);
            _incomeToAddList.RemoveAt(0);
        }
        else
        {
            // The multiplier is already folded into the amount, so the stored multiplier is 1.
            income = new IncomeToAdd(region, (int)(amount * multiplier), 1f);
        }
        _incomeToAddList.Add(income);
    }

    private void onFightAutoSolved()
    {
        // Closes the puzzle state before manageBoardReturns reads PuzzleRuleManager to apply the
        // outcome.
        GameSingleton.Instance.PuzzleFinished();
        manageBoardReturns();
    }

    private void onStrategicEventTriggered(StrategicEvent evt)
    {
        Debug.Log("[BoardGameManager] applying event " + evt.ID + ", \"" + evt.Name + "\"");
    }

    private void onCurrentEventApplied(StrategicEvent evt)
    {
        // Only human turns get the event result window; its closing continues to the income
        // sequence.
        if (!_ruleManager.GetCurrentPlayer().CPUDriven)
        {
            EventResultWindow erw = gameObject.AddComponent<EventResultWindow>();
            erw.SetEvent(evt);
            erw.EventResultWindowClosed += new EventResultWindow.EventWindowClosedHandler(onEventResultWindowClosed);
            erw.EventWindowSubUnitClicked += new EventWindow.EventWindowSubUnitClickedHandler(onRegionVisualCentred);
        }
    }

    /// <summary>
    /// Plays the money sound and animates a coin rising from the current civilization's capital, or
    /// its hero's region, with a floating income label. The animation runs about 1.5 s.
    /// </summary>
    private IEnumerator coIncome(IncomeToAdd incomeToAdd)
    {
        _assetHolder.audio.PlayOneShot(_assetHolder.SoundMoney, SaveManager.Instance.SoundVolume);

        GameObject shadowGO = new GameObject();
        GUIText shadowText = shadowGO.AddComponent<GUIText>();
        shadowText.font = IncomeFont;
        shadowText.anchor = TextAnchor.MiddleLeft;
        // The label shows amount times multiplier, which is the merged amount when the entry came
        // from onMoneyAdded.
        shadowText.text = (incomeToAdd.Amount * incomeToAdd.Multiplier).ToString();
        shadowText.material.color = Color.black;

        // The white label is a copy of the black one, so both share font and anchor and form a
        // text shadow.
        GameObject normalGO = Instantiate(shadowGO) as GameObject;
        GUIText normalText = normalGO.guiText;
        normalText.material.color = Color.white;

        GameObject coin = Instantiate(MoneyPrefab) as GameObject;

        // Same capital-then-hero fallback as lookAtCurrentCiv.
        int regionId = _ruleManager.GetCapitalForCivilization(_boardState.CurrentPlayer.Civilization);
        if (regionId == 0)
        {
            Unit heroUnit = _ruleManager.GetHeroUnitForPlayer(_ruleManager.GetCurrentPlayer());
            if (heroUnit == null)
                throw new System.Exception("[BoardGameManager] coIncome on a supposed ejected player!");
            regionId = _ruleManager.GetRegionForUnit(heroUnit);
        }

        Vector3 startPosition = _boardVisual.GetAnchorWorldPosition<City>(regionId);
        coin.transform.position = startPosition;
        coin.transform.rotation = Quaternion.AngleAxis(90f, Vector2.right);

        float k = 0f;
        while (k < 1f)
        {
            // Progress rises by frame time divided by 1.5 and is capped at 1, so the loop ends
            // after about 1.5 s.
            k = Math.Min(k + Time.deltaTime / 1.5f, 1f);
            yield return new WaitForEndOfFrame();

            // Height k(2-k) rises fast then slows: 0.75 at k=0.5 and 1 unit at k=1.
            coin.transform.position = startPosition + k * (2 - k) * Vector3.up;
            // The coin spins five full turns around the vertical axis, on top of the 90 degree
            // tilt that lays it flat.
            coin.transform.rotation = Quaternion.AngleAxis(k * 360f * 5f, Vector2.up)
                                      * Quaternion.AngleAxis(90f, Vector2.right);

            // adding 20 here to align to the coin
            Vector3 textPosition = Camera.main.WorldToScreenPoint(coin.transform.position);
            // The shadow sits 20 pixels right of the coin; the white text is 1 pixel left and 1
            // pixel up from it, in front.
            shadowText.transform.position = new Vector3((textPosition.x + 20.0f) / Screen.width, textPosition.y / Screen.height, 0.0f);
            normalText.transform.position = new Vector3((textPosition.x + 19.0f) / Screen.width, (textPosition.y + 1) / Screen.height, 0.1f);

            // The coin fades with 1-k² (0.75 at k=0.5) while the text fades with 1-k⁶ (about 0.98
            // at k=0.5), so the text stays readable longer.
            float alpha1 = 1f - k * k;
            coin.renderer.material.color = new Color(1f, 1f, 1f, alpha1);

            float alpha2 = 1f - k * k * k * k * k * k;
            shadowText.material.color = new Color(0f, 0f, 0f, alpha2);
            normalText.material.color = new Color(1f, 1f, 1f, alpha2);
        }

        Destroy(normalGO);
        Destroy(shadowGO);
        Destroy(coin);
    }

    private bool onTurnStarted()
    {
        // Clears selection and the painter target for the new player before the turn animation
        // starts.
        _bottomBar.DisplayNothingAndHide();
        SelectedRegion = 0;
        _selectedPlayerForPainter = _ruleManager.GetCurrentPlayer();
        _assetHolder.audio.PlayOneShot(_assetHolder.SoundStartTurn, SaveManager.Instance.SoundVolume);

        StartCoroutine(coBeginTurnAnimation());
        // Lowers the counter raised by onTurnEnded; the animation coroutine adds and removes its
        // own block.
        AllowPlay(true);
        // Returning true reports the turn start as handled to the rules manager.
        return true;
    }

    private void onTurnEnded()
    {
        // Blocks play between the end of one turn and the start of the next, and stops camera
        // following.
        _unlockCameraDuringIATurn = false;
        AllowPlay(false);
    }

    private void displayOwner()
    {
        // Colours every owned region from 1 to RegionCount; regions with no owner are not touched
        // here.
        for (int i = 1; i <= MapInfo.Instance.RegionCount; i++)
        {
            Player owner = _boardState.OwnerForRegion(i);
            if (owner != null)
                _boardVisual.AddRegionToOverlay(i, OwnerColors[(int)owner.Civilization]);
        }
    }

    private UnitVisual createAndMoveVisual(Unit unit, int regionID)
    {
        UnitVisual proxyVisual = createVisual(unit, regionID);

        // Marks the new visual as moving so it follows the pointer as a drag proxy.
        proxyVisual.Moving = true;

        return proxyVisual;
    }

    /// <summary>
    /// creates a visual when it is not permanent (like recruits or searching units, which stay only if they actually do the addition happen)
    /// </summary>
    private UnitVisual createTempVisual( Unit unit)
    {
        // Picks the model in this order: ship, monster, unit holding a hero, then a plain banner.
        // It adds one ring per sub-unit and attaches a UnitVisual without registering it in
        // _unitVisuals.
        GameObject addedObject = null;

        if (unit is Ship)
        {
            addedObject = Instantiate(ShipPrefab) as GameObject;
            // Ships use the civilization's ship texture and show the flag only when a general is
            // aboard.
            addedObject.GetComponentInChildren<SkinnedMeshRenderer>().material.mainTexture = ShipTextures[(int)unit.Civilization];

            //Display the flag if there is a General with the ship
            addedObject.GetComponentInChildren<MeshRenderer>().enabled = (unit.SubUnits.Find(x => x is SubUnits.General) == null) ? false : true;
        }
        else if (unit is MonsterUnit || unit.Civilization == Enums.CivilizationType.Monster)
        {
            addedObject = Instantiate(BannerPrefab) as GameObject;
            // Monster units get a plain banner with the debug square texture.
            addedObject.GetComponentInChildren<SkinnedMeshRenderer>().material.mainTexture = _assetHolder.DebugSquareTex;
        }
        else if (unit.SubUnits.Find(x => x is SubUnits.Hero) != null)
        {
            // Any unit holding a hero uses the civilization's hero model instead of a banner.
            addedObject = Instantiate(HeroPrefab[(int)unit.Civilization]) as GameObject;
        }
        else
        {
            addedObject = Instantiate(BannerPrefab) as GameObject;
            addedObject.GetComponentInChildren<SkinnedMeshRenderer>().material.mainTexture = BannerTextures[(int)unit.Civilization];

            //Display the flag if there is a General with the army
            addedObject.GetComponentInChildren<MeshRenderer>().enabled = (unit.SubUnits.Find(x => x is SubUnits.General) == null) ? false : true;
        }

        // Ring i comes from RingPrefab[i], so a unit with three sub-units gets rings 0, 1 and 2 as
        // children.
        for (int i = 0; i < unit.SubUnits.Count; ++i)
        {
            GameObject ring = Instantiate(RingPrefab[i]) as GameObject;
            ring.transform.parent = addedObject.transform;
        }

        return addedObject.AddComponent<UnitVisual>();
    }

    private UnitVisual createVisual(Unit unit, int regionID)
    {
        // A unit that already has a registered visual is an error; callers remove the old visual
        // first.
        if (_unitVisuals.ContainsKey(unit))
            throw new SystemException("Visual is not null");

        UnitVisual visual = createTempVisual(unit);

        // Drag, drop, click and double-click of the visual all route to this manager's handlers.
        visual.Dragging += new UnitVisual.UnitVisualDragHandler(onUnitVisualDragged);
        visual.Dropped += new UnitVisual.UnitVisualDropHandler(onUnitVisualDropped);
        visual.Clicked += new UnitVisual.UnitVisualSelectionHandler(onUnitVisualClicked);
        visual.DoubleClicked += new UnitVisual.UnitVisualRecentringHandler(onUnitVisualCentred);
        visual.Unit = unit;
        // The visual is placed on the region's unit anchor, not on the city anchor.
        visual.transform.position = _boardVisual.GetAnchorWorldPosition<Unit>(regionID);

        _unitVisuals[unit] = visual;
        return visual;
    }

    ///<summary>
    ///Callback for rulesManager
    ///</summary>
    private void onUnitDropped(Unit unit)
    {
        // A dropped unit is rebuilt at the region the board state now holds for it.
        refreshVisualForUnit(unit);
    }

    private void refreshVisualForUnit(Unit unit)
    {
        // Null and monster units have no visuals, so there is nothing to refresh.
        if (unit == null || unit is MonsterUnit || unit.Civilization == Enums.CivilizationType.Monster)
            return;

        // Reading the dictionary indexer throws KeyNotFoundException for a unit without a visual.
        UnitVisual visual = _unitVisuals[unit];
        if (visual == null)
            throw new Exception("No visual to refresh");
        Destroy(visual.gameObject);

        _unitVisuals.Remove(unit);

        // The bottom bar may still show the old unit, so it is hidden before the rebuild.
        _bottomBar.DisplayNothingAndHide();
        createVisual(unit, _boardState.RegionForUnit(unit));
    }

    private void refreshVisualInRegion(int region)
    {
        Unit regionUnit = _boardState.UnitForRegion(region);

        // The region's occupant is rebuilt only when it is a non-monster unit.
        if (regionUnit != null && !(regionUnit is MonsterUnit) && regionUnit.Civilization != Enums.CivilizationType.Monster)
        {
            refreshVisualForUnit(_boardState.UnitForRegion(region));
        }

    }

    private void nextTurnClicked()
    {
        _ruleManager.NextTurn();
    }

    /// <summary>
    /// click callback for units
    /// </summary>
    /// <param name="unitVisual">clicked unitVisual</param>
    private void onUnitVisualClicked(UnitVisual unitVisual)
    {
        // Any unit click clears the region selection and hides the bottom bar first.
        SelectedRegion = 0;
        _bottomBar.DisplayNothingAndHide();
        // if it's your own unit, then able the player to perform actions
        if (unitVisual.Unit.Civilization == _boardState.CurrentPlayer.Civilization &&
            !_ruleManager.GetCurrentPlayer().CPUDriven)
        {
            // Only the current human player's units play the select sound and open in the bottom
            // bar.
            unitVisual.audio.PlayOneShot(_assetHolder.SoundSelectUnit, SaveManager.Instance.SoundVolume);
            _bottomBar.DisplayUnit(unitVisual.Unit);
        }

        // The scenario is told about every unit click, including clicks on other civilizations'
        // units.
        Scenarii.ScenariiManager.Instance.Scenario.ReceiveScenarioEvent(new Scenarii.UnitSelectionOnRegionEvent(_ruleManager.GetRegionForUnit(unitVisual.Unit)));
    }

    private void onUnitVisualCentred(Unit unit, bool selectUnit)
    {
        if (_freeCamera)
            return;

        // Centring on a unit without a visual throws.
        if (!_unitVisuals.ContainsKey(unit))
            throw new Exception("[BoardGameManager] recentring camera on a non-existing/visible Unit!");

        Camera.main.GetComponent<BoardCameraController>().LookAt(_unitVisuals[unit].transform.position);

        //in some cases like thing done in fight window we need to forbid that, so the param allow
        if (selectUnit)
            _bottomBar.DisplayUnit(unit);
    }

    private void onRegionVisualCentred(int regionID)
    {
        if (_freeCamera)
            return;

        // Valid region IDs run from 1 to 80; anything else throws.
        if (regionID <= 0 || regionID > 80)
            throw new Exception("[BoardGameManager] recentring camera on a forbidden region!");

        Camera.main.GetComponent<BoardCameraController>().LookAt(_boardVisual.GetAnchorWorldPosition<Unit>(regionID));
    }

    /// <summary>
    /// moves the region camera on the specified region, with an optional interaction blocker for the specified duration, after a "close" reducing factor
    /// </summary>
    /// <param name="regionID">Region.</param>
    /// <param name="duration">Duration.</param>
    private void onRegionVisualCentredLocked(int regionID, float duration)
    {
        // Like onRegionVisualCentred but zooms in to 10 percent distance and blocks play for the
        // given duration.
        if (_freeCamera)
            return;

        Debug.Log("[BoardGameManager] received centring camera command with blocker, at region: " + regionID);
        if (regionID <= 0 || regionID > 80)
            throw new Exception("[BoardGameManager] recentring camera on a forbidden region!");

        // requests for a close look
        Camera.main.GetComponent<BoardCameraController>().RequestDistancePercent(0.1f);
        Camera.main.GetComponent<BoardCameraController>().LookAt(_boardVisual.GetAnchorWorldPosition<Unit>(regionID));

        // The block lasts the requested duration even though the camera move itself is not waited
        // on.
        StartCoroutine(coDelayedInteractionBlocker(duration));

    }

    private void onUnitDropSoundRequired(int regionID)
    {
        GameObject soundPrefab = Instantiate(SpacialSoundEmitterPrefab) as GameObject;
        _soundEmitters.Add(soundPrefab);
        soundPrefab.transform.position = _boardVisual.GetAnchorWorldPosition<Unit>(regionID);
        // Sea regions use the sea drop sound and land regions the air drop sound.
        AudioClip audioClip = MapInfo.Instance.IsSea(regionID) ? _assetHolder.SoundSeaDrop : _assetHolder.SoundAirDrop;
        soundPrefab.audio.PlayOneShot(audioClip, SaveManager.Instance.SoundVolume);
    }

    ///<summary>
    ///Callback for unitVisual Drag (properly launched by editor)
    ///</summary>
    private bool onUnitVisualDragged(UnitVisual unitVisual, Vector2 uvPosition)
    {
        // Called during a drag: redraws owners, then overlays the source region, the reachable
        // regions and, when it is not reachable, the region under the pointer. Returning false
        // stops the drag.
        SelectedRegion = 0;
        _boardVisual.ClearOverlay();
        // Another civilization's unit can be dragged only when it carries DebugDropData.
        if ( unitVisual.Unit.Civilization != _boardState.CurrentPlayer.Civilization )
            if ( unitVisual.CurrentDropData == null || !(unitVisual.CurrentDropData is UnitVisual.DebugDropData))
            {
                unitVisual.Moving = false;
                displayOwner();
                return false;
            }
            
        int destinationRegionID = _boardVisual.GetRegionAt(uvPosition.x, uvPosition.y);
        displayOwner();
        
        // Debug drops are allowed anywhere, so no reachability overlay is drawn.
        if (unitVisual.CurrentDropData != null && unitVisual.CurrentDropData is UnitVisual.DebugDropData)
        {
        	return true;
        }
        
        // Proxy visuals take their source from their drop data, since their unit has no board
        // region yet; normal units use their current region.
        int sourceRegionID = unitVisual.CurrentDropData == null ? _ruleManager.GetRegionForUnit(unitVisual.Unit) : unitVisual.CurrentDropData.SourceRegion;
        _boardVisual.AddRegionToOverlay(sourceRegionID, SourceColor);

        List<int> neighbours = _ruleManager.GetUnitReachableRegions(unitVisual.Unit, sourceRegionID);
        foreach (int n in neighbours)
            _boardVisual.AddRegionToOverlay(n, ValidDestinationColor);

        // Region 0 (nothing under the pointer) and the source region itself are never marked
        // invalid.
        if (destinationRegionID != sourceRegionID && destinationRegionID != 0 && !neighbours.Contains(destinationRegionID))
            _boardVisual.AddRegionToOverlay(destinationRegionID, InvalidDestinationColor);

        return true;
    }

    /// <summary>
    /// Callback for rules manager on Move
    /// </summary>
    private void onUnitMoved(Unit unitToMove, int sourceID, int destinationID)
    {
        // The source region's remaining occupant is rebuilt at once; the destination is rebuilt
        // when the move animation ends.
        refreshVisualInRegion(sourceID);
        // Ownership may change after a move, so it is recomputed and redrawn before animating.
        _boardState.UpdateAllOwners();
        displayOwner();

        /// the condition is meant for split/merge cases when 1 subunit arrives to a neutral city : regionVisual : ok, rulesManager : ok,
        ///  boardState.unit list : NOT OK, visual misaligned !slightly!. This case is handled below.
        /// the coroutine hack is to fix this. Bad thing is I didn't find when the reference changes in the list.
        /// If another bug related to this appear, track down when the references change in the list and do a better fix.
        if (!_unitVisuals.ContainsKey(unitToMove))
        {
            // A moved unit with no registered visual is animated with a throwaway visual that is
            // destroyed at the end.
            Debug.Log("Split-merge");
            StartCoroutine(coMoveTempUnitVisual(unitToMove, sourceID, destinationID, 0.4f));
        }
        else
        {
            // Registered visuals slide from source to destination over 0.4 s.
            StartCoroutine(coMoveUnitVisual(_unitVisuals[unitToMove], sourceID, destinationID, 0.4f));
        }
    }

    private void onUnitRemoved(Unit unit)
    {
        // Units without visuals, such as monsters, are ignored.
        if (_unitVisuals.ContainsKey(unit))
        {
            UnitVisual unitVisual = _unitVisuals[unit];
            _unitVisuals.Remove(unit);
            Destroy(unitVisual.gameObject);
        }
    }

    private void onSearchLocationDiscovered(Unit unit)
    {
        // On human turns a special location window opens for the discovering unit; a second one
        // throws.
        if (!_ruleManager.GetCurrentPlayer().CPUDriven)
        {
            if (gameObject.GetComponent<SpecialLocationWindow>() != null)
            {
                throw new Exception("[BoardGameManager] Multiple SpecialLocationWindow");
            }

            SpecialLocationWindow plw = gameObject.AddComponent<SpecialLocationWindow>();
            plw.InitializeLocationDiscoveryWindow(unit, false, _ruleManager.GetRegionForUnit(unit));
        }
    }

    /// <summary>
    /// Callback method called when a unitVisual gets dropped from a drag
    /// </summary>
    /// <param name="unitVisual">dropped unitVisual</param>
    /// <param name="hasHit">indicate if it hit a region (true) or if nothing was hit (false)</param>
    /// <param name="uv">the mouse position when it was dropped. May not be absolutely within the hit region</param>
    /// <returns>true to confirm dropping</returns>
    private bool onUnitVisualDropped(UnitVisual unitVisual, bool hasHit, Vector2 uv)
    {
        // Handles a drop. Plain unit visuals move or teleport, and snap back to their region when
        // refused. Proxy visuals are destroyed and their drop data decides whether a split, debug
        // drop, general purchase or recruit is attempted. Returns false to reject the drop.
        _boardVisual.ClearOverlay();
        displayOwner();

        // if the player tries to move not his own unit, nothing happens
        if ( unitVisual.Unit.Civilization != _ruleManager.GetCurrentPlayer().Civilization )
            if ( unitVisual.CurrentDropData == null || !(unitVisual.CurrentDropData is UnitVisual.DebugDropData))
                return false;

        // Region 0 stands for a drop that hit no region, which the rules manager then has to
        // refuse.
        int regionID = hasHit ? _boardVisual.GetRegionAt(uv.x, uv.y) : 0;

        if (unitVisual.CurrentDropData == null)
        {
            if (!_unitTeleportEnabled)
            {
                // A refused move puts the visual back on its region's unit anchor; an accepted one
                // is animated through onUnitMoved.
                if (!_ruleManager.MoveUnit(unitVisual.Unit, regionID))
                {
                    // if the move is impossible, go back
                    unitVisual.transform.position = _boardVisual.GetAnchorWorldPosition<Unit>(_ruleManager.GetRegionForUnit(unitVisual.Unit));
                }
            }
            else
            {
                if (!_ruleManager.TeleportSubUnits(unitVisual.Unit, unitVisual.Unit.SubUnits, regionID))
                {
                    unitVisual.transform.position = _boardVisual.GetAnchorWorldPosition<Unit>(_ruleManager.GetRegionForUnit(unitVisual.Unit));
                }
            }
        }
        else
        {
            UnitVisual.DropData dropData = unitVisual.CurrentDropData;

            // The proxy is destroyed before the rule call, so the real unit's visual comes from
            // UnitAdded or UnitMoved events.
            _unitVisuals.Remove(unitVisual.Unit);
            Destroy(unitVisual.gameObject);

            if (dropData is UnitVisual.SplitDropData)
            {
                // A successful split returns at once; a refused one is logged and falls through to
                // the final owner redraw and returns true.
                if (!_ruleManager.SplitUnit((dropData as UnitVisual.SplitDropData).ParentUnit, (dropData as UnitVisual.SplitDropData).SubUnitsToSplit, regionID))
                {
                    Debug.Log("[BoardGameManager] bad dropping on splitting process");
                }
                else
                {
                    return true;
                }
            }

            if (dropData is UnitVisual.DebugDropData)
            {
                if (!_ruleManager.DropUnit(unitVisual.Unit, regionID))
                {
                    Debug.Log("[BoardGameManager] bad dropping on debug dropping process");
                }

                // Releases the block held by the debug drop whether or not the drop succeeded.
                AllowPlay(true);
            }

            if (dropData is UnitVisual.VDLMDropData)
            {
                UnitVisual.VDLMDropData VDLMDropData = dropData as UnitVisual.VDLMDropData;
                // The general must be purchasable from this VDLM and its sub-units placeable from
                // the VDLM region to the drop region.
                if (_ruleManager.CanBuyGeneral(VDLMDropData.RecruitedGeneral.SubUnits[0] as SubUnits.General, _ruleManager.GetVDLMForRegion(VDLMDropData.SourceRegion))
                    && _ruleManager.CanRecruitSubUnitSetToRegion(VDLMDropData.SourceRegion, regionID, VDLMDropData.RecruitedGeneral.SubUnits))
                {
                    // The cash sound plays before the purchase, and the block raised in
                    // onGeneralBought is released on either branch.
                    _assetHolder.audio.PlayOneShot(_assetHolder.SoundWindowCashNoise, SaveManager.Instance.SoundVolume);
                    _ruleManager.BuyGeneralToVDLM(VDLMDropData.RecruitedGeneral, VDLMDropData.SourceRegion, regionID);
                    AllowPlay(true);
                }
                else
                {
                    _bottomBar.DisplayNothingAndHide();

                    AllowPlay(true);
                    return false;
                }
            }
            else if (dropData is UnitVisual.RecruitDropData)
            {
                UnitVisual.RecruitDropData recruitDropData = dropData as UnitVisual.RecruitDropData;
                // The ship flag lets the rules manager check sea placement for recruited ships.
                if (_ruleManager.CanRecruitSubUnitSetToRegion(recruitDropData.SourceRegion, regionID, recruitDropData.RecruitedUnit.SubUnits, recruitDropData.RecruitedUnit is Ship))
                {
                    _assetHolder.audio.PlayOneShot(_assetHolder.SoundWindowCashNoise, SaveManager.Instance.SoundVolume);
                    _ruleManager.RecruitUnit(recruitDropData.RecruitedUnit, recruitDropData.SourceRegion, regionID);
                    // Trophy tracking is told about each successful recruit.
                    SaveManager.Instance.Trophies.UnitRecruited(recruitDropData.RecruitedUnit);
                    AllowPlay(true);
                }
                else
                {
                    Debug.Log("[BoardGameManager] bad dropping on recruit process");
                    // remove the displayed army
                    _bottomBar.DisplayNothingAndHide();

                    AllowPlay(true);
                    return false;
                }
            }
        }


        // Redrawn because a purchase or recruit may have changed region owners.
        displayOwner();
        return true;
    }

    private IEnumerator coMoveTempUnitVisual(Unit unit, int sourceRegionID, int regionID, float duration)
    {
        // Builds an unregistered visual, waits for the full move animation, then destroys it.
        UnitVisual unitVisual = createTempVisual(unit);

        yield return StartCoroutine(coMoveUnitVisual(unitVisual, sourceRegionID, regionID, duration));

        Destroy(unitVisual.gameObject);
    }

    /// <summary>
    /// Slides a visual between the unit anchors of two regions, then rebuilds the destination
    /// occupant and plays a landing sound. Play is blocked during the slide.
    /// </summary>
    private IEnumerator coMoveUnitVisual(UnitVisual unitVisual, int sourceRegionID, int destinationRegionID, float duration)
    {
        AllowPlay(false);

        Vector3 p0 = _boardVisual.GetAnchorWorldPosition<Unit>(sourceRegionID);
        Vector3 p1 = _boardVisual.GetAnchorWorldPosition<Unit>(destinationRegionID);

        Unit unit0 = unitVisual.Unit;
        Unit unit1 = _ruleManager.GetUnitForRegion(destinationRegionID);
        // When the destination holds a unit of another civilization that is neither monster nor
        // barbarian, the move stops short of it.
        if (unit0 != null
            && unit1 != null
            && unit0.Civilization != unit1.Civilization
            && unit1.Civilization != Enums.CivilizationType.Monster
            && unit1.Civilization != Enums.CivilizationType.Barbare)
        {
            // 0.22 is roughly the radius of a unit
            p1 = p1 - (p1 - p0).normalized * 0.22f;
        }

        unitVisual.transform.position = p0;

        // A zero or negative duration skips the slide and places the visual at once.
        if (duration > 0f)
        {
            float startTime = Time.time;
            while (Time.time - startTime < duration)
            {
                // Linear slide raised 0.01 above the path so it draws over the board.
                unitVisual.transform.position = Vector3.Lerp(p0, p1, (Time.time - startTime) / duration) + 0.01f * Vector3.up;
                yield return new WaitForEndOfFrame();
            }
        }
        unitVisual.transform.position = p1;

        // Rebuilds the destination occupant so the visual matches the post-move unit, for example
        // after a merge.
        refreshVisualInRegion(destinationRegionID);
        AllowPlay(true);

        GameObject soundPrefab = Instantiate(SpacialSoundEmitterPrefab) as GameObject;
        _soundEmitters.Add(soundPrefab);
        soundPrefab.transform.position = p1;
        // Sea destinations play the sea drop for ships and the loading sound for land units
        // boarding; land destinations play the land drop.
        if (MapInfo.Instance.IsSea(destinationRegionID))
        {
            if (unitVisual.Unit is Ship)
                soundPrefab.audio.PlayOneShot(_assetHolder.SoundSeaDrop, SaveManager.Instance.SoundVolume);
            else
                soundPrefab.audio.PlayOneShot(_assetHolder.SoundShipLoading, SaveManager.Instance.SoundVolume);
        }
        else
            soundPrefab.audio.PlayOneShot(_assetHolder.SoundLandDrop, SaveManager.Instance.SoundVolume);
    }

    /// <summary>
    /// handles the RegionClick signals
    /// </summary>
    /// <param name="regionID">cliked region ID</param>
    private void onRegionClicked(int regionID)
    {
        // Clicking outside any region clears the selection.
        if (regionID == 0)
        {
            SelectedRegion = regionID;
            return;
        }

        // block the cascade cliking from foundation on
        if (!Scenarii.ScenariiManager.Instance.Scenario.CheckRestrictorsForAuthorization(new Scenarii.RegionSelectionEvent(regionID), true))
        {
            // A click refused by a scenario restrictor still selects the region, but nothing else
            // happens.
            SelectedRegion = regionID;
            return;
        }

        string infVals = string.Empty;
        // Builds a debug line of per-civilization influence pairs, for example "Rome: 0.5x3,".
        foreach (KeyValuePair<Enums.CivilizationType, KeyValuePair<float, int>> v in IA.SubStrategicCPUController.Instance.GetInfluenceValueForCivilizations(regionID, _ruleManager))
            infVals += (v.Key + ": " + v.Value.Key + "x" + v.Value.Value + ",");
        Debug.Log("[BoardGameManager] region " + regionID + ": " + MapInfo.Instance.GetRegionName(regionID) + ", owned by " +
            ((_boardState.OwnerForRegion(regionID) != null) ? _boardState.OwnerForRegion(regionID).Civilization.ToString() : "nobody")
            + ", last known influence value:" +
            (IA.SubStrategicCPUController.Instance.GetCurrentPlayerInfluenceValueForRegion(regionID, _ruleManager))
            + "(" + infVals + "), threats: " +
            (IA.SubStrategicCPUController.Instance.GetThreateningUnitsNumberForRegion(regionID, _ruleManager)));

		// drops the hero (and previously searching) panel if not a provincePainter suspicious move
        if (!_provincePainterEnabled && !_wipeRegion && !MapInfo.Instance.IsSea(regionID))
        {
            // Land regions open either a special location window (search or monster site) or a
            // region window; sea regions open nothing.
            bool searchableLocation = _ruleManager.IsSearchRegion(regionID) || _ruleManager.IsMonsterRegion(regionID);
            bool monster = _ruleManager.IsMonsterRegion(regionID);
            if (searchableLocation)
            {
                Unit explorer = _boardState.UnitForRegion(regionID);

                // Only a current-player unit can explore; any other occupant is ignored.
                if (explorer != null && explorer.Civilization != _ruleManager.GetCurrentPlayer().Civilization)
                {
                    explorer = null;
                }

                // If a window of the needed kind is already open, the click is ignored and the
                // selection is left unchanged.
                SpecialLocationWindow plw = gameObject.GetComponent<SpecialLocationWindow>();
                if (plw != null)
                {
                    return;
                }

                plw = gameObject.AddComponent<SpecialLocationWindow>();
                // An emptied special location is opened without an explorer.
                plw.InitializeLocationDiscoveryWindow(_boardState.IsSpecialLocationEmpty(regionID) ? null : explorer, monster, regionID);
            }
            else
            {
                RegionWindow rw = gameObject.GetComponent<RegionWindow>();
                if (rw != null)
                {
                    return;
                }

                rw = gameObject.AddComponent<RegionWindow>();
                // Building requests from the region window go to onBuildCity.
                rw.BuildClicked += new RegionWindow.BuildHandler(onBuildCity);
                rw.SetRegionToDisplay(regionID);
            }

        }
        else if (_provincePainterEnabled)
        {
            // Painting a region owned by someone else first removes its unit and city before
            // ownership changes; painting a region the target already owns only reapplies the
            // owner.
            if (_boardState.OwnerForRegion(regionID) != _selectedPlayerForPainter)
            {
                // if the region had an owner, remove the units (kind of clean sweeping)
                if (_boardState.UnitForRegion(regionID) != null)
                {
                    _boardState.RemoveUnit(_boardState.UnitForRegion(regionID));
                }
                // if the region is a city a site, remove the city (kind of clean sweeping)
                if (MapInfo.Instance.IsCitySite(regionID))
                {
                    City city = _boardState.CityForRegion(regionID);
                    if (_cityVisuals.ContainsKey(city))
                    {
                        Destroy(_cityVisuals[city].gameObject);
                        _cityVisuals.Remove(city);
                    }
                    // Events are wired on the city the board state holds after RemoveCity, so
                    // later upgrades still reach this manager.
                    _boardState.RemoveCity(regionID);
                    _boardState.CityForRegion(regionID).CityUpgraded += new City.CityUpgradedHandler(onCityUpgraded);
                    _boardState.CityForRegion(regionID).CityDowngraded += new City.CityDowngradedHandler(onCityDowngraded);
                }
            }
            // Painting always assigns the target player's civilization.
            _boardState.UpdateOwner(regionID, _selectedPlayerForPainter.Civilization);
        }
        else if (_wipeRegion)
        {
            // remove units
            if (_boardState.UnitForRegion(regionID) != null)
            {
                _boardState.RemoveUnit(_boardState.UnitForRegion(regionID));
            }
            // remove city
            if (MapInfo.Instance.IsCitySite(regionID))
            {
                City city = _boardState.CityForRegion(regionID);
                if (_cityVisuals.ContainsKey(city))
                {
                    Destroy(_cityVisuals[city].gameObject);
                    _cityVisuals.Remove(city);
                }

                _boardState.RemoveCity(regionID);
                _boardState.CityForRegion(regionID).CityUpgraded += new City.CityUpgradedHandler(onCityUpgraded);
                _boardState.CityForRegion(regionID).CityDowngraded += new City.CityDowngradedHandler(onCityDowngraded);
            }

            // Wiping ends by clearing the owner, which raises RegionOwnerUpdated and removes the
            // overlay.
            _boardState.RemoveOwner(regionID);
        }

        // The scenario is told about every click that was not refused, including painter and wipe
        // clicks.
        Scenarii.ScenariiManager.Instance.Scenario.ReceiveScenarioEvent(new Scenarii.RegionSelectionEvent(regionID));

        SelectedRegion = regionID;
    }


    private void onRegionOwnerUpdated(int regionID, Player previousOwner, Player newOwner)
    {
        // A new owner sets its civilization colour; losing the owner removes the region from the
        // overlay.
        if (newOwner != null)
        {
            _boardVisual.AddRegionToOverlay(regionID, OwnerColors[(int)newOwner.Civilization]);
        }
        else
        {
            _boardVisual.RemoveRegionFromOverlay(regionID);
        }
    }

    /// <summary>
    /// Override function of ancestor
    /// </summary>
    /// <param name="windowType"></param>
    public override void WindowOpened(string windowType)
    {
        // Any window opening aborts every in-progress visual movement.
        base.WindowOpened(windowType);
        // Visuals are copied into an array first so the loop stays valid even if an abort changes
        // _unitVisuals.
        UnitVisual[] uvs = new UnitVisual[_unitVisuals.Count];
        int i = 0;
        foreach (KeyValuePair<Unit, UnitVisual> keyValue in _unitVisuals)
        {
            uvs[i] = keyValue.Value;
            i++;
        }
        for (int j = 0; j < uvs.Length; j++)
        {
            uvs[j].AbortVisualMoving();
        }
    }

    private void onSubUnitExecuted(SubUnit subUnit, int regionID, float duration, bool playSound)
    {
        // An empty army of the executed sub-unit's civilization is used only to build a
        // banner-style effect.
        Army army = new Army(string.Empty, subUnit.Civilization);
        if (!_freeCamera)
            Camera.main.GetComponent<BoardCameraController>().LookAt(_boardVisual.GetAnchorWorldPosition<Unit>(regionID));

        // The negative duration makes the temporary banner rise from the region to 5 units above,
        // after which it is destroyed.
        StartCoroutine(coDropObjectInRegion(createTempVisual(army).gameObject, regionID, -duration, true, null));

        // The execution sound is optional and plays from the asset holder, not from the region.
        if (playSound)
            _assetHolder.audio.PlayOneShot(_assetHolder.SoundExecution, SaveManager.Instance.SoundVolume);
    }
}

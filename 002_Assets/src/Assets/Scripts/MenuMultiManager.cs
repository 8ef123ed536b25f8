/*
 * Runs the multiplayer menu. Players browse advertised games with budget and turn-time filters,
 * create or join a game, and pick an army in a lobby. Each side's army then goes to the other side
 * over legacy Unity RPCs, the fight scene loads additively, and swap or strike moves are relayed
 * during the fight. The current state lives in MultiPlayer.Instance.CurrentState: Update handles
 * the state changes each frame, and OnGUI draws whichever screen and popups that state calls for.
 * The army exchange depends on order: each side sends its sub-units through rpcAddEnemySubUnit
 * before rpcInitEnemyUnit, which builds the enemy army from the sub-units buffered so far. The
 * server then sends its puzzle state with rpcSetState before rpcStartGame starts loading on both
 * sides.
 */
using System;
using System.Collections;
using System.Text;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using PRIREREN.SubUnits;
using PRIREREN;
using PRIREREN.Enums;
using PRIREREN.RuleManagers;
using UnityEngine;

/// <summary>
/// Multi player menu manager
/// </summary>
public class MenuMultiManager : MonoBehaviour
{
	/// <summary>
	/// Seconds between master server list refreshes, which Update requests only while the state is
	/// None.
	/// </summary>
	private const float			NETWORK_REFRESH_RATE		= 3.0f;
	private AssetHolder			_assetHolder;
	public GUISkin				MenuMultiSkin;
	public GameObject			MenuRoot;
	public GameObject			CarrousselRoot;
	
	/// <summary>
	/// Index into _timer for the turn duration. It is set by the create popup toggles or by
	/// selecting a listed game, and it restarts the play timer after each turn and relayed move.
	/// </summary>
	private int					_timerChoice;
	private int					_currentScrollIndex;
	/// <summary>
	/// Index into _budgets chosen when creating or joining. It goes into the advertised comment and
	/// into the lobby balance.
	/// </summary>
	private int					_selectBudget;
	
	private bool				_showPopupCreate;
	private bool				_showEnemyQuitPopup;
	private bool				_showConnectPopup;
	private bool				_showLoadingPopup;
	
	private HostData			_gameSelected;
	/// <summary>
	/// Filter index into _budgets for the games list. It is compared with the digit after "b" in
	/// each host comment.
	/// </summary>
	private int				_budgetFilter;
	/// <summary>
	/// Filter index into _timer for the games list. It is compared with the digit after "t" in each
	/// host comment.
	/// </summary>
	private int				_timerFilter;
	
	private GameObject			_bg1;
	private GameObject			_bg2;
	
	private float				_lastRefreshTime;
	/// <summary>
	/// Random identifier written after "s" in the advertised comment. Because the field is static,
	/// every instance in this process shares it.
	/// </summary>
	private static string		_id							= Guid.NewGuid().ToString();
	/// <summary>
	/// Maximum number of rows the games list draws at once. It is also the size of the scroll
	/// window.
	/// </summary>
	private static int			_nbShowGames				= 10;
	/// <summary>
	/// Number of games left after filtering. ShowListGames writes it and ShowScroll reads it in the
	/// same OnGUI pass to decide whether scrolling down is possible.
	/// </summary>
	private int					_nbListedGames;
	
	#region New unit resources
	/// <summary>
	/// Local army, built when Play is pressed. On a client, a non-null value turns the play button
	/// into a plain texture.
	/// </summary>
	private PRIREREN.Unit			_myUnit;
	/// <summary>
	/// Opponent army, assembled by rpcInitEnemyUnit or generated randomly against the bot. While it
	/// is null, the server's play button is only drawn as a texture.
	/// </summary>
	private PRIREREN.Unit			_enemyUnit;
	#endregion
	
	#region Game data
	
	private FightingInteractionManager		_interactionManager;
	private FightingRuleManager				_ruleManager;
	/// <summary>
	/// Set when the other side reports that its fight scene is loaded, or at once against the bot.
	/// Update keeps the interaction manager waiting until this is set.
	/// </summary>
	private bool							_remoteIsReady;
	#endregion
	
	private string				_infoMessage;
	
	#region Tweakable
	public float				_bottomTitle			= 0.06f;
	public float				_nameWidth				= 0.26f;
	public float				_budgetWidth			= 0.20f;
	public float				_timerWidth				= 0.20f;
	
	public float				_playScale				= 0.20f;
	public float[]				_playButtonPos			= { 0.42f, 0.80f };
	
	public float				_scrollWidth			= 0.07f;
	public float				_listGamesHeight		= 0.50f;
	public float				_listGamesWidth			= 0.69f;
	
	public float				_filterScale			= 0.05f;
	public float				_buttonHeight			= 0.08f;
	public float				_filterWidth			= 0.30f;
	public float				_filterHeight			= 0.50f;
	public float				_titleHeight			= 0.077f;
	
	public float				_rowHeight				= 0.0515f;
	public float				_interButton			= 0.30f;
	#endregion
	
	#region Local data
	
	/// <summary>
	/// Budget amounts for indices 0 to 2. Only the index travels in the host comment, so both sides
	/// must hold the same table.
	/// </summary>
	private int[]				_budgets			= new int[] { 3500, 5000, 8000 };
	
	#region Player data
	
	private MenuMultiManagerCharacter		_choiceCharacters		= new MenuMultiManagerCharacter();
	#endregion
	
	/// <summary>
	/// Turn durations in seconds, indexed the same way as _budgets.
	/// </summary>
	int[]				_timer								= new int[] { 10, 20, 30 };
	
	#endregion
	
	#region Server->Client procedure local data
	
	/// <summary>
	/// Enemy sub-units that arrive one at a time through rpcAddEnemySubUnit. They wait here until
	/// rpcInitEnemyUnit builds the army from them, and the list is cleared on every new connection.
	/// </summary>
	private IList<SubUnit> _tmpEnemySubUnits = new List<SubUnit>();
	
	#endregion
	
	void Awake()
	{
		// In the editor the scene can be started directly, so a locale is set and a debug profile
		// name is given when none exists.
		if (Application.isEditor)
		{
			GameSingleton.Instance.SetLocale(GameSingleton.Instance.GetDefaultLocale());
			if (SaveManager.Instance.GetProfileName() == null)
				SaveManager.Instance.SetProfileName("EditorDebug");
		}
		// The NetworkView is added from code so that the RPCs sent through networkView reach this
		// component. State synchronization is off, so only explicit RPCs carry data.
		NetworkView networkView = gameObject.AddComponent<NetworkView>();
		networkView.stateSynchronization = NetworkStateSynchronization.Off;
		networkView.observed = this;
		MultiPlayer.Instance.Init();
	}
	
	// Use this for initialization
	void								Start() 
	{
		// Start expects a GeneralSkin and an AssetHolder to already be in the scene.
		GeneralSkin gs = (GeneralSkin)FindObjectOfType(typeof(GeneralSkin));
		MenuMultiSkin = gs.NormalizeSkin(MenuMultiSkin);
		_assetHolder = FindObjectOfType(typeof(AssetHolder)) as AssetHolder;
		_choiceCharacters.Start(_assetHolder, CarrousselRoot);
		_bg1 = GameObject.Find("BGMenu1");
		_bg2 = GameObject.Find("BGMenu2");
		
		// IsRunning stays true from here until OnDisable.
		MultiPlayer.Instance.IsRunning = true;
	}

	/// <summary>
	/// Registered on TurnEnded once the fight scene is found. It restarts the countdown at the
	/// chosen duration; for example, _timerChoice 1 gives 20 seconds.
	/// </summary>
	void onTurnEnded()
	{
		_interactionManager.PlayTimer = _timer[_timerChoice];
	}
	
	void Update()
	{
		// Lobby and loading use the second background; every other state uses the first.
		bool active = ((MultiPlayer.Instance.CurrentState == MultiPlayer.State.InLobby ||
				  	   MultiPlayer.Instance.CurrentState == MultiPlayer.State.Loading));
		
		if (_bg1 != null)
			_bg1.active = !active;
		if (_bg2 != null)
			_bg2.active = active;
		if (MultiPlayer.Instance.CurrentState == MultiPlayer.State.InGame)
		{
			// In game, both backgrounds are hidden, which overrides the two assignments above.
			_bg1.active = _bg2.active = false;
		}
		
		// coLoadLevel loads the fight scene additively, so its FightingInteractionManager appears
		// some frames later. Update polls for it, subscribes to the rule manager events once it is
		// found, tells the other side this side is ready, and switches the state to InGame.
		if (_interactionManager == null)
		{
			_interactionManager = FindObjectOfType(typeof(FightingInteractionManager)) as FightingInteractionManager;
			if (_interactionManager != null)
			{
				_ruleManager = GameSingleton.Instance.PuzzleRuleManager as FightingRuleManager;
				_ruleManager.MoveDone += onMoveDone;
				_ruleManager.TurnEnded += onTurnEnded;
				_ruleManager.PuzzleFinished += onPuzzleFinished;
				if (MultiPlayer.Instance.PlayVSBot)
				{
					Logger.Log("Level is loaded - play vs bot");
					_remoteIsReady = true;
				}
				else
				{
					Logger.Log("Level is loaded - calling rpcNetworkReady");
					networkView.RPC("rpcNetworkReady", RPCMode.OthersBuffered);
				}
				MultiPlayer.Instance.CurrentState = MultiPlayer.State.InGame;
			}
		}
		
		// Both sides must be loaded before the interaction manager stops waiting and the first
		// countdown starts.
		if (_interactionManager != null && _interactionManager.WaitForNetwork && _remoteIsReady)
		{
			_interactionManager.WaitForNetwork = false;
			_interactionManager.PlayTimer = _timer[_timerChoice];
		}
		
		// Once the game is over and no result window remains on this object, the session and the
		// puzzle are torn down. The state returns to None, which resumes the periodic refresh
		// below.
		if (MultiPlayer.Instance.CurrentState == MultiPlayer.State.GameOver && GetComponent<FightingResultWindow>() == null)
		{
			Debug.Log("GameSingleton cleanup");
			MultiPlayer.Instance.Disconnect();
			GameSingleton.Instance.InitPuzzle(null);
			MultiPlayer.Instance.CurrentState = MultiPlayer.State.None;
		}
		
		// With a rate of 3.0, a refresh at time 10.0 means the next one happens on the first frame
		// after time 13.0.
		if (MultiPlayer.Instance.CurrentState == MultiPlayer.State.None && Time.time - _lastRefreshTime > NETWORK_REFRESH_RATE)
		{
			_lastRefreshTime = Time.time;
			Debug.Log("Asking for refresh");
			MultiPlayer.Instance.Refresh();
		}
		
		// The carousel component runs only in the lobby. Its root is activated or deactivated only
		// when the state changes, not every frame.
		_choiceCharacters.Caroussel.enabled = (MultiPlayer.Instance.CurrentState == MultiPlayer.State.InLobby);
		if (MultiPlayer.Instance.CurrentState == MultiPlayer.State.InLobby)
		{
			_choiceCharacters.Update();
			if (CarrousselRoot.active == false)
			{
				Debug.Log("Activating carroussel");
				CarrousselRoot.SetActiveRecursively(true);
			}
		}
		else if (CarrousselRoot.active == true)
		{
			Debug.Log("Deactivating carroussel");
			CarrousselRoot.SetActiveRecursively(false);
		}
		// Any state other than None or InLobby clears the selected game, so the join button starts
		// disabled when the list is shown again.
		if (MultiPlayer.Instance.CurrentState != MultiPlayer.State.None &&
			MultiPlayer.Instance.CurrentState != MultiPlayer.State.InLobby)
		{
			_gameSelected = null;
		}
	}

		void					OnGUI()
		{
		// Draws any error popup first, then either the lobby screen or the browse screen, then the
		// create, connect or loading popup, and finally the back and play buttons. Every popup
		// uses window id 12.
		GUI.skin = MenuMultiSkin;
		
		// With the master server unreachable, the create popup is closed and a two-part message is
		// shown with a Cancel button.
		if (MultiPlayer.Instance.CurrentState == MultiPlayer.State.MasterError)
		{
			_showPopupCreate = false;
			_infoMessage = LocalizationManager.Instance.GetString(LocalizationID.NetworkUnavailableFirst) + "\n" +
						LocalizationManager.Instance.GetString(LocalizationID.NetworkUnavailableSecond);
			Texture back = GUI.skin.GetStyle("Popup").normal.background;
			float backHeight = back.height;
			float backWidth = back.width;
			GUILayout.Window(12, new Rect((Screen.width - backWidth) * 0.5f, (Screen.height - backHeight) * 0.5f, backWidth, backHeight), ShowPopupInfoCancel, "", GUI.skin.GetStyle("Popup"));
			// Controls drawn after this point in the pass are disabled. Each window function sets
			// GUI.enabled back to true for its own contents.
			GUI.enabled = false;
			GUI.color = new Color(1.0f, 1.0f, 1.0f, 2.0f);
		}
		else if (MultiPlayer.Instance.CurrentState == MultiPlayer.State.Error)
		{
			_infoMessage = MultiPlayer.Instance.ErrorMessage;
			Texture back = GUI.skin.GetStyle("Popup").normal.background;
			float backHeight = back.height;
			float backWidth = back.width;
			GUILayout.Window(12, new Rect((Screen.width - backWidth) * 0.5f, (Screen.height - backHeight) * 0.5f, backWidth, backHeight), ShowPopupInfoCancel, "", GUI.skin.GetStyle("Popup"));
			GUI.enabled = false;
			GUI.color = new Color(1.0f, 1.0f, 1.0f, 2.0f);
		}
		// While a retreat is being confirmed, the menu controls are disabled.
		if (MultiPlayer.Instance.TestRetreat)
		{
			GUI.enabled = false;
			GUI.color = new Color(1.0f, 1.0f, 1.0f, 2.0f);
		}
		
		// During the fight none of this menu is drawn, the back button included.
		if (MultiPlayer.Instance.CurrentState == MultiPlayer.State.InGame)
			return;

		// Put an opaque layer on
		if (_showPopupCreate || _showConnectPopup || _showLoadingPopup)
		{
			GUI.enabled = false;
			GUI.color = new Color(1.0f, 1.0f, 1.0f, 2.0f);
		}
			
		GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height));
		GUILayout.BeginVertical();
			_choiceCharacters.MakeTitle();
			// Lobby and Loading show the character selection. Other states show the filters, the
			// games list and the scroll column side by side, with the create and join buttons
			// below.
			if (MultiPlayer.Instance.CurrentState == MultiPlayer.State.InLobby ||
				MultiPlayer.Instance.CurrentState == MultiPlayer.State.Loading)
			{
				_choiceCharacters.OnGUI();
			}
			else
			{
				GUILayout.Space(Screen.height * _bottomTitle);
				GUILayout.BeginHorizontal();
					GUILayout.FlexibleSpace();
						// Sizes here are fractions of Screen.height; for example, _filterWidth
						// 0.30 on a 768-pixel screen gives a width of 230.4 pixels.
						GUILayout.BeginHorizontal(GUILayout.Width(Screen.height * _filterWidth),
												  GUILayout.Height(Screen.height* _filterHeight));
							ShowFilters();
						GUILayout.EndHorizontal();
					ShowListGames();
						GUILayout.BeginHorizontal(GUILayout.Width(Screen.height * _filterWidth),
												  GUILayout.Height(Screen.height *(_listGamesHeight + _titleHeight)));
							ShowScroll();
							GUILayout.FlexibleSpace();
						GUILayout.EndHorizontal();
					GUILayout.FlexibleSpace();
				GUILayout.EndHorizontal();
				GUILayout.FlexibleSpace();
				ShowButtons();
				GUILayout.FlexibleSpace();
			}
		GUILayout.EndVertical();
		GUILayout.EndArea();
		
			// Popup Create Game
		if (_showPopupCreate)
		{
			Texture back = GUI.skin.GetStyle("Popup").normal.background;
			// The create popup is drawn 10% larger than its background texture.
			float backHeight = back.height * 1.1f;
			float backWidth = back.width * 1.1f;
			GUILayout.Window(12, new Rect((Screen.width - backWidth) * 0.5f, (Screen.height - backHeight) * 0.5f, backWidth, backHeight), ShowPopupCreate, "", GUI.skin.GetStyle("Popup"));
			GUI.enabled = false;
			GUI.color = new Color(1.0f, 1.0f, 1.0f, 2.0f);
		}
		
		if (_showConnectPopup)
		{
			_infoMessage = LocalizationManager.Instance.GetString(LocalizationID.NetworkConnectMessage);
			Texture back = GUI.skin.GetStyle("Popup").normal.background;
			float backHeight = back.height;
			float backWidth = back.width;
			GUILayout.Window(12, new Rect((Screen.width - backWidth) * 0.5f, (Screen.height - backHeight) * 0.5f, backWidth, backHeight), ShowPopupInfoCancel, "", GUI.skin.GetStyle("Popup"));
			GUI.enabled = false;
			GUI.color = new Color(1.0f, 1.0f, 1.0f, 2.0f);
		}
		
		if (_showLoadingPopup)
		{
			_infoMessage = LocalizationManager.Instance.GetString(LocalizationID.Loading);
			Texture back = GUI.skin.GetStyle("Popup").normal.background;
			float backHeight = back.height;
			float backWidth = back.width;
			GUILayout.Window(12, new Rect((Screen.width - backWidth) * 0.5f, (Screen.height - backHeight) * 0.5f, backWidth, backHeight), ShowPopupInfo, "", GUI.skin.GetStyle("Popup"));
			GUI.enabled = false;
			GUI.color = new Color(1.0f, 1.0f, 1.0f, 2.0f);
		}
		
		// GUI is re-enabled so the back button works under any popup or error state.
		GUI.enabled = true;
		// The back button is scaled from a texture sized for a 768-pixel screen, and its width
		// keeps the texture's aspect ratio. For example, a 100-pixel texture on a 1080-pixel
		// screen is drawn 140.625 pixels tall.
		float h = GUI.skin.GetStyle("BackButton").normal.background.height * Screen.height / 768;
		float w = (GUI.skin.GetStyle("BackButton").normal.background.width * h) / GUI.skin.GetStyle("BackButton").normal.background.height;
		GUI.enabled = true;
		if (GUI.Button(new Rect(Screen.width * 0.5f - (Screen.height * 0.66f), Screen.height - h * 1.1f, w
			, h), "", GUI.skin.GetStyle("BackButton")))
		{
			// From None, Back returns to the main menu. A host in the lobby closes each connection
			// and reloads the scene, and a lobby against the bot also reloads. Disconnect runs in
			// every case.
			if (MultiPlayer.Instance.CurrentState == MultiPlayer.State.None)
			{
				GameSingleton.Instance.GotoMainMenu();
			}
			else if (MultiPlayer.Instance.CurrentState == MultiPlayer.State.InLobby && Network.isServer)
			{
				foreach (NetworkPlayer player in Network.connections)
				{
					Network.CloseConnection(player, true);
				}
				Application.LoadLevel(Application.loadedLevel);
				MultiPlayer.Instance.ResetServerClientRegistrations();
			}
			else if (MultiPlayer.Instance.CurrentState == MultiPlayer.State.InLobby && MultiPlayer.Instance.PlayVSBot)
			{
				Application.LoadLevel(Application.loadedLevel);
				MultiPlayer.Instance.ResetServerClientRegistrations();
			}
			MultiPlayer.Instance.Disconnect();
		}
		
		if (MultiPlayer.Instance.CurrentState == MultiPlayer.State.InLobby)
		{
			MakePlayButton();
		}
	}
	
	/// <summary>
	/// Draws the filter column: the title, the current budget, three budget toggles, the current
	/// duration and three timer toggles. A toggle that is clicked off returns false and leaves the
	/// index unchanged, so the toggles act as a radio group.
	/// </summary>
	void									ShowFilters()
	{
		GUILayout.BeginVertical();
			GUILayout.FlexibleSpace();
			GUILayout.FlexibleSpace();
				float width, height;
				GUIStyle style = GUI.skin.GetStyle("BudgetArea");
				GUILayout.BeginHorizontal();
					GUILayout.FlexibleSpace();
						GUILayout.Label(LocalizationManager.Instance.GetString(LocalizationID.NetworkFilterTitle), GUI.skin.GetStyle("Filter_D24"), GUILayout.Width(Screen.height * _filterWidth * 0.9f));
					GUILayout.FlexibleSpace();
				GUILayout.EndHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.FlexibleSpace();
				// The skin's "BudgetArea" style object is changed in place, so this fixed size
				// stays on it until ShowPopupCreate sets its own.
				style.fixedWidth = Screen.height * _filterWidth * 0.9f;
				style.fixedHeight = _choiceCharacters.GetHeightRatio(style.normal.background, style.fixedWidth) * 0.9f;
				GUILayout.BeginHorizontal();
					GUILayout.FlexibleSpace();
				GUILayout.BeginVertical(style);
					GUILayout.FlexibleSpace();
					GUILayout.Label(LocalizationManager.Instance.GetString(LocalizationID.NetworkFilterBudget), GUI.skin.GetStyle("Budget_D16"));
					GUILayout.Label(_budgets[_budgetFilter].ToString(), GUI.skin.GetStyle("BudgetWhite_D16"));
					GUILayout.FlexibleSpace();
				GUILayout.EndVertical();
					GUILayout.FlexibleSpace();
				GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal();
				height = Screen.height * _filterScale;
				GUILayout.FlexibleSpace();
				// The styles "Money0" to "Money2" match the three entries of _budgets.
				for (int i = 0; i < 3; ++i)
				{
					GUILayout.FlexibleSpace();
					GUILayout.BeginVertical();
						GUILayout.FlexibleSpace();
							style = GUI.skin.GetStyle("Money" + i);
							width = _choiceCharacters.GetWidthRatio(style.normal.background , height);
							if (GUILayout.Toggle(i == _budgetFilter, "", style, GUILayout.Width(width), GUILayout.Height(height)))
								_budgetFilter = i;
						GUILayout.FlexibleSpace();
					GUILayout.EndVertical();
					GUILayout.FlexibleSpace();
				}
				GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.FlexibleSpace();
				style = GUI.skin.GetStyle("BudgetArea");
				style.fixedWidth = Screen.height * _filterWidth * 0.9f;
				style.fixedHeight = _choiceCharacters.GetHeightRatio(style.normal.background, style.fixedWidth) * 0.9f;
				GUILayout.BeginHorizontal();
					GUILayout.FlexibleSpace();
				GUILayout.BeginVertical(style);
					GUILayout.FlexibleSpace();
					GUILayout.Label(LocalizationManager.Instance.GetString(LocalizationID.NetworkFilterDuration), GUI.skin.GetStyle("Budget_D16"));
					GUILayout.Label(_timer[_timerFilter] + " " + LocalizationManager.Instance.GetString(LocalizationID.Seconds), GUI.skin.GetStyle("BudgetWhite_D16"));
					GUILayout.FlexibleSpace();
				GUILayout.EndVertical();
					GUILayout.FlexibleSpace();
				GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal();
				height = Screen.height * _filterScale;
				GUILayout.FlexibleSpace();
				// The timer toggles grow with their duration. At a height of 38.4 they are drawn
				// at 34.56, 38.4 and 42.24 pixels.
				float[] adjust = { 0.9f, 1.0f, 1.1f };
				for (int i = 0; i < 3; ++i)
				{
					GUILayout.FlexibleSpace();
					GUILayout.BeginVertical();
						style = GUI.skin.GetStyle("Timer" + i);
						width = _choiceCharacters.GetWidthRatio(style.normal.background, height);
						if (GUILayout.Toggle(i == _timerFilter, "", style, GUILayout.Width(width * adjust[i]), GUILayout.Height(height * adjust[i])))
							_timerFilter = i;
						GUILayout.FlexibleSpace();
					GUILayout.EndVertical();
					GUILayout.FlexibleSpace();
				}
				GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.FlexibleSpace();
		GUILayout.EndVertical();
	}
	
	void								OnDisable()
	{
		MultiPlayer.Instance.IsRunning = false;
	}
	
	/// <summary>
	/// Window function for the create popup, holding budget and timer pickers and buttons that
	/// depend on the state. While advertising, it shows a waiting message and a Cancel that
	/// disconnects. In the lobby it closes itself. Otherwise it offers Create and Cancel.
	/// </summary>
	void									ShowPopupCreate(int id)
	{
		// Re-enables GUI, which the caller disabled after opening this window.
		GUI.enabled = true;
		float height, width;
		GUIStyle style = GUI.skin.GetStyle("BudgetArea");
		style.fixedWidth = 200;
		// The popup uses fixed pixel sizes, unlike the screen-relative sizes of the browse layout.
		style.fixedHeight = _choiceCharacters.GetHeightRatio(style.normal.background, style.fixedWidth);
			GUILayout.BeginVertical();
				GUILayout.Space(40);
				GUILayout.Label(LocalizationManager.Instance.GetString(LocalizationID.NetworkAwaitingOponent), GUI.skin.GetStyle("HeavyPopupLabel_D18"));
				GUILayout.Space(16);
				GUILayout.FlexibleSpace();
				GUILayout.BeginHorizontal();
					GUILayout.FlexibleSpace();
					GUILayout.BeginVertical();
						GUILayout.BeginHorizontal();
						GUILayout.FlexibleSpace();
						GUILayout.BeginVertical(style);
							GUILayout.Space(16);
							GUILayout.Label(LocalizationManager.Instance.GetString(LocalizationID.NetworkFilterBudget), GUI.skin.GetStyle("BudgetBlack"), GUILayout.Height(22));
								GUILayout.Label(_budgets[_selectBudget].ToString(), GUI.skin.GetStyle("BudgetWhite"), GUILayout.Height(22));
						GUILayout.EndVertical();
						GUILayout.FlexibleSpace();
						GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal();
				height = 30;
				GUILayout.FlexibleSpace();
				for (int i = 0; i < 3; ++i)
				{
					GUILayout.FlexibleSpace();
					GUILayout.BeginVertical(GUILayout.Height(height * 1.1f));
						GUILayout.FlexibleSpace();
						style = GUI.skin.GetStyle("Money" + i);
						width = _choiceCharacters.GetWidthRatio(style.normal.background, height);
						if (GUILayout.Toggle(i == _selectBudget, "", style, GUILayout.Width(width), GUILayout.Height(height)))
						_selectBudget = i;
						GUILayout.FlexibleSpace();
					GUILayout.EndVertical();
					GUILayout.FlexibleSpace();
				}
				GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
					GUILayout.EndVertical();
					GUILayout.FlexibleSpace();
					GUILayout.BeginVertical();
					style = GUI.skin.GetStyle("BudgetArea");
					style.fixedWidth = 200;
					style.fixedHeight = _choiceCharacters.GetHeightRatio(style.normal.background, style.fixedWidth);
						GUILayout.BeginHorizontal();
							GUILayout.FlexibleSpace();
							GUILayout.BeginVertical(style);
								GUILayout.Space(16);
								GUILayout.Label(LocalizationManager.Instance.GetString(LocalizationID.NetworkFilterDuration), GUI.skin.GetStyle("BudgetBlack"), GUILayout.Height(22));
								GUILayout.Label(_timer[_timerChoice] + " " + LocalizationManager.Instance.GetString(LocalizationID.Seconds), GUI.skin.GetStyle("BudgetWhite"), GUILayout.Height(22));
							GUILayout.EndVertical();
							GUILayout.FlexibleSpace();
						GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal();
				height = 30;
				GUILayout.FlexibleSpace();
				float[] adjust = { 0.9f, 1.0f, 1.1f };
				for (int i = 0; i < 3; ++i)
				{
					GUILayout.FlexibleSpace();
					GUILayout.BeginVertical(GUILayout.Height(height * 1.1f));
						style = GUI.skin.GetStyle("Timer" + i);
						width = _choiceCharacters.GetWidthRatio(style.normal.background, height);
						if (GUILayout.Toggle(i == _timerChoice, "", style, GUILayout.Width(width * adjust[i]), GUILayout.Height(height * adjust[i])))
							_timerChoice = i;
						GUILayout.FlexibleSpace();
					GUILayout.EndVertical();
					GUILayout.FlexibleSpace();
				}
				GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
					GUILayout.EndVertical();
				GUILayout.FlexibleSpace();
				GUILayout.EndHorizontal();
				GUILayout.FlexibleSpace();
				height = 60;
				width = _choiceCharacters.GetWidthRatio(GUI.skin.GetStyle("PopupButtonDalek").normal.background, height);
				// ServerAdvertizing means ConnectServer has succeeded and the game is listed while
				// it waits for an opponent.
				if (MultiPlayer.Instance.CurrentState == MultiPlayer.State.ServerAdvertizing)
				{
					GUILayout.BeginVertical();
					GUILayout.BeginHorizontal();
						GUILayout.FlexibleSpace();
						GUILayout.Label(LocalizationManager.Instance.GetString(LocalizationID.NetworkDamnNooooooo), GUI.skin.GetStyle("List_D16"));
						GUILayout.FlexibleSpace();
					GUILayout.EndHorizontal();
					GUILayout.BeginHorizontal();
						GUILayout.FlexibleSpace();
						if (GUILayout.Button(LocalizationManager.Instance.GetString(LocalizationID.Cancel), GUI.skin.GetStyle("PopupButtonDalek"), GUILayout.Width(width), GUILayout.Height(height)))
						{
							_showPopupCreate = false;
							MultiPlayer.Instance.Disconnect();
						}
						GUILayout.FlexibleSpace();
					GUILayout.EndHorizontal();
						GUILayout.FlexibleSpace();
					GUILayout.EndVertical();
				}
				else if (MultiPlayer.Instance.CurrentState == MultiPlayer.State.InLobby)
				{
					// The player has been connected to it. no need for this anymore.
					this._showPopupCreate = false;
				}
				else
				{
					GUILayout.BeginHorizontal();
						GUILayout.FlexibleSpace();
						GUILayout.BeginVertical();
							GUILayout.Label(" ", GUI.skin.GetStyle("List_D16"));
							if (GUILayout.Button(LocalizationManager.Instance.GetString(LocalizationID.NetworkCreateGame), GUI.skin.GetStyle("PopupButtonDalek"), GUILayout.Width(width), GUILayout.Height(height)))
							{
								// When the server finishes initializing, OnServerInitialized reads
								// _selectBudget and _timerChoice at that moment to build the
								// advertised comment.
								MultiPlayer.Instance.ConnectServer();
							}
						GUILayout.EndVertical();
						GUILayout.FlexibleSpace();
						GUILayout.BeginVertical();
							GUILayout.Label("  ", GUI.skin.GetStyle("List_D16"));
							if (GUILayout.Button(LocalizationManager.Instance.GetString(LocalizationID.Cancel), GUI.skin.GetStyle("PopupButtonDalek"), GUILayout.Width(width), GUILayout.Height(height)))
							{
								_showPopupCreate = false;
							}	
						GUILayout.EndVertical();
						GUILayout.FlexibleSpace();
					GUILayout.EndHorizontal();
				}
				GUILayout.FlexibleSpace();
				GUILayout.Space(30);
			GUILayout.EndVertical();
	}
	
	/// <summary>
	/// Keeps the hosts that have exactly one connected player and whose first "b" digit and first
	/// "t" digit equal the filter indices. For example, a comment containing "b1t2" passes with
	/// budget filter 1 and timer filter 2. It then draws a window of at most _nbShowGames rows
	/// below the title row.
	/// </summary>
	void									ShowListGames()
	{
		int index = 0;
		HostData[] list = MultiPlayer.Instance.ListGames;
		list = Array.FindAll(MultiPlayer.Instance.ListGames, delegate(HostData d) {return (d.connectedPlayers == 1 &&
			Regex.Match(d.comment, "b[0-9]").Value == "b" + _budgetFilter &&
			Regex.Match(d.comment, "t[0-9]").Value == "t" + _timerFilter);});
		_nbListedGames = list.Length;
		GUILayout.BeginVertical();
		
		// Title column
		TitleColumn();
		
		// List
		GUILayout.BeginHorizontal(GUILayout.Width(Screen.height * _listGamesWidth), GUILayout.Height(Screen.height * _listGamesHeight));
		GUILayout.BeginVertical(GUILayout.Width(Screen.height * _listGamesWidth));
		
		int showSize = list.Length;
		
		// If the window would run past the end, the scroll index moves back so the last page is
		// full, but never below zero. With 13 games and index 5, 5+10>13, so the index becomes 3
		// and rows 3 to 12 are drawn. With 4 games the index becomes 0.
		if (_currentScrollIndex + _nbShowGames > list.Length)
		{
			_currentScrollIndex = list.Length - _nbShowGames;
			if (_currentScrollIndex < 0)
				_currentScrollIndex = 0;
		}
		if (_currentScrollIndex + _nbShowGames > list.Length)
			showSize = list.Length;
		
		// The loop starts at the scroll index and stops after _nbShowGames rows.
		for (int i = _currentScrollIndex; i < showSize; ++i)
		{
			if (index >= _nbShowGames)
				break;
			DrawGame(list[i]);
			index++;
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndVertical();
		GUILayout.EndHorizontal();
		GUILayout.EndVertical();
	}
	
		/// <summary>
		/// Draws the up and down arrows. Up is clickable only when the index is not 0, and down
		/// only when rows remain below the window; otherwise the arrow's onNormal texture is drawn
		/// as a disabled image. With 13 games at index 3, 3+10&lt;13 is false, so down is disabled.
		/// </summary>
		void									ShowScroll()
	{
		bool showDown = _currentScrollIndex + _nbShowGames < _nbListedGames;
		/*
		 * * SHOW SCROLL
		 */
		Texture scrollUp = GUI.skin.GetStyle("ScrollUp").onNormal.background;
		GUILayout.BeginVertical();
			// The spacer lines the arrows up with the list below its title row.
			GUILayout.Space(Screen.height * _titleHeight);
			Rect r = GUILayoutUtility.GetRect(Screen.height * _scrollWidth, _choiceCharacters.GetHeightRatio(scrollUp, Screen.height * _scrollWidth));
		if (_currentScrollIndex != 0)
		{
			if (GUI.Button(r, "", GUI.skin.GetStyle("ScrollUp")))
				_currentScrollIndex--;
		}
		else
		{
			GUI.DrawTexture(r, scrollUp);
		}
			GUILayout.FlexibleSpace();
		r = GUILayoutUtility.GetRect(Screen.height * _scrollWidth, _choiceCharacters.GetHeightRatio(scrollUp, Screen.height * _scrollWidth));
		if (showDown)
		{
			if (GUI.Button(r, "", GUI.skin.GetStyle("ScrollDown")))
				_currentScrollIndex++;
		}
		else
		{
			GUI.DrawTexture(r, GUI.skin.GetStyle("ScrollDown").onNormal.background);
		}
		GUILayout.EndVertical();
	}
	
	/// <summary>
	/// Create opens the create popup. Join is drawn as an inactive label until a game is selected.
	/// Joining calls ConnectClient; against the bot it goes straight to the lobby, otherwise the
	/// connect popup stays up until OnConnectedToServer.
	/// </summary>
	void									ShowButtons()
	{
		GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
				float width, height;
				GUIStyle style = GUI.skin.GetStyle("Button_D18");
				height = Screen.height * _buttonHeight;
				width = _choiceCharacters.GetWidthRatio(style.normal.background, height);
				if (GUILayout.Button(LocalizationManager.Instance.GetString(LocalizationID.NetworkCreateGame), style, GUILayout.Width(width), GUILayout.Height(height)))
				{
					_showPopupCreate = true;
				}
			GUILayout.Space(Screen.height * _interButton);
				if (_gameSelected == null)
				{
				GUILayout.Label(LocalizationManager.Instance.GetString(LocalizationID.NetworkJoinGame), GUI.skin.GetStyle("Toggle_D18"), GUILayout.Width(width), GUILayout.Height(height));
				}
				else if (GUILayout.Button(LocalizationManager.Instance.GetString(LocalizationID.NetworkJoinGame), style , GUILayout.Width(width), GUILayout.Height(height)))
				{
					MultiPlayer.Instance.ConnectClient(_gameSelected);
					_showConnectPopup = !MultiPlayer.Instance.PlayVSBot;
					if (_showConnectPopup == false)
						GoToLobby();
				}
			GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
	}
	
	/// <summary>
	/// The header column widths match DrawGame's cells (_nameWidth, 0.16 and _timerWidth times
	/// Screen.height), so the headers sit above their values.
	/// </summary>
	void									TitleColumn()
	{
		float height = Screen.height * _titleHeight;
		
		GUILayout.BeginHorizontal(GUILayout.Width(Screen.height * _listGamesWidth), GUILayout.Height(height));
			GUILayout.FlexibleSpace();
			GUILayout.BeginHorizontal(GUILayout.Width(Screen.height * _nameWidth), GUILayout.Height(height));
				GUILayout.FlexibleSpace();
				GUILayout.BeginVertical();
					GUILayout.FlexibleSpace();
					GUILayout.Label(LocalizationManager.Instance.GetString(LocalizationID.NetworkColumnName), GUI.skin.GetStyle("List_D16"));
					GUILayout.FlexibleSpace();
				GUILayout.EndVertical();
				GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal(GUILayout.Width(Screen.height * 0.16f), GUILayout.Height(height));
				GUILayout.FlexibleSpace();
				GUILayout.BeginVertical();
					GUILayout.FlexibleSpace();
					GUILayout.Label(LocalizationManager.Instance.GetString(LocalizationID.NetworkFilterBudget), GUI.skin.GetStyle("List_D16"));
					GUILayout.FlexibleSpace();
				GUILayout.EndVertical();
				GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal(GUILayout.Width(Screen.height * _timerWidth), GUILayout.Height(height));
				GUILayout.FlexibleSpace();
				GUILayout.BeginVertical();
					GUILayout.FlexibleSpace();
					GUILayout.Label(LocalizationManager.Instance.GetString(LocalizationID.NetworkColumnTimer), GUI.skin.GetStyle("List_D16"));
					GUILayout.FlexibleSpace();
				GUILayout.EndVertical();
				GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
	}
	
	/// <summary>
	/// Window function that shows _infoMessage with no button. It is used for the loading popup.
	/// </summary>
	void									ShowPopupInfo(int id)
	{
		string txt = _infoMessage;
		GUI.enabled = true;
		GUILayout.BeginVertical();
		GUILayout.FlexibleSpace();
				GUILayout.BeginHorizontal();
					GUILayout.FlexibleSpace();
					GUILayout.Label(txt, GUI.skin.GetStyle("HeavyPopupLabel_D18"));
					GUILayout.FlexibleSpace();
				GUILayout.EndHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.EndVertical();
	}
	
	/// <summary>
	/// Window function that shows _infoMessage with a Cancel button. Cancel disconnects and returns
	/// to the main menu. The button is half the texture's height.
	/// </summary>
	void									ShowPopupInfoCancel(int id)
	{
		string txt = _infoMessage;
		GUI.enabled = true;
		GUILayout.BeginVertical();
		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal();
				GUILayout.FlexibleSpace();
					GUILayout.Label(txt, GUI.skin.GetStyle("HeavyPopupLabel_D18"));
				GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal();
				GUILayout.FlexibleSpace();
					float height = GUI.skin.GetStyle("PopupButtonDalek").normal.background.height / 2;
					float width = _choiceCharacters.GetWidthRatio(GUI.skin.GetStyle("PopupButtonDalek").normal.background , height);
					if (GUILayout.Button(LocalizationManager.Instance.GetString(LocalizationID.Cancel), GUI.skin.GetStyle("PopupButtonDalek"), GUILayout.Width(width), GUILayout.Height(height)))
					{
						MultiPlayer.Instance.Disconnect();
						GameSingleton.Instance.GotoMainMenu();
					}
				GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.EndVertical();
	}
	
	/// <summary>
	/// Reads the digit after the first "b" and after the first "t" in the host comment, and skips
	/// the row if either is missing. The digits index _budgets and _timer; for example, "b2"
	/// displays 8000.
	/// </summary>
	void									DrawGame(HostData data)
	{
		bool clic = false;
		Match match = new Regex("b[0-9]").Match(data.comment);
		if (match == null || match.Length != 2)
			return;
		int budgetValue = Int32.Parse(match.ToString()[1].ToString());
		
		match = new Regex("t[0-9]").Match(data.comment);
		if (match == null || match.Length != 2)
			return;
		int timerValue = Int32.Parse(new Regex("t[0-9]").Match(data.comment).ToString()[1].ToString());
		
		
		GUIStyle style = GUIStyle.none;
		// The selected row is matched by its comment string, which includes the host's random
		// identifier.
		if (_gameSelected != null && data.comment == _gameSelected.comment)
			style = GUI.skin.GetStyle("ListSelected_UND");
		GUILayout.BeginHorizontal(style, GUILayout.Height(Screen.height * _rowHeight));
			GUILayout.FlexibleSpace();
			GUILayout.BeginHorizontal(GUILayout.Width(Screen.height * _nameWidth));
				GUILayout.FlexibleSpace();
				clic =  GUILayout.Button(data.gameName, GUI.skin.GetStyle("List_D16"));
				GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal(GUILayout.Width(Screen.height * 0.16f));
				GUILayout.FlexibleSpace();
				clic |= GUILayout.Button(_budgets[budgetValue].ToString(), GUI.skin.GetStyle("List_D16"));
				GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal(GUILayout.Width(Screen.height * _timerWidth));
				GUILayout.FlexibleSpace();
				clic |= GUILayout.Button(_timer[timerValue] + " " + LocalizationManager.Instance.GetString(LocalizationID.Seconds), GUI.skin.GetStyle("List_D16"));
				GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		// Clicking any cell selects the game and copies its budget and timer indices, so the lobby
		// balance and the turn timer match the host's.
		if (clic)
		{
			_gameSelected = data;
			_selectBudget = budgetValue;
			_timerChoice = timerValue;
		}
	}
	
	/// <summary>
	/// On the server, the button stays a texture until the enemy army exists; pressing it builds
	/// the army from a hero plus the chosen sub-units, sends them to the client and calls
	/// InitFight. On a client, the first press builds and sends the army, or builds a random
	/// opponent and starts locally against the bot. After that press the button is only drawn.
	/// </summary>
	void									MakePlayButton()
	{
		float height = Screen.height * _playScale;
		Texture textureButton = GUI.skin.GetStyle("PlayButton_D28").normal.background;
		// The button is placed relative to the screen centre. For example, on a 768-pixel screen
		// _playButtonPos[0] 0.42 puts it 322.56 pixels right of the centre.
		Rect rect = new Rect(Screen.width * 0.5f + Screen.height * _playButtonPos[0], Screen.height * _playButtonPos[1], height * textureButton.width / textureButton.height, height);
		if (_enemyUnit == null && Network.isServer)
			GUI.DrawTexture(rect, GUI.skin.GetStyle("PlayButton_D28").onNormal.background);
		else if (Network.isServer)
		{
			if (GUI.Button(rect, LocalizationManager.Instance.GetString(LocalizationID.Play), GUI.skin.GetStyle("PlayButton_D28")))
			{
				_myUnit = new PRIREREN.Army("server", _choiceCharacters.CurrentCiv);
				_myUnit.AddSubUnit(new Hero(_choiceCharacters.CurrentCiv));
				foreach (SubUnit unit in _choiceCharacters.SubUnits)
				{
					_myUnit.AddSubUnit(unit);
					// Sub-units are sent before rpcInitEnemyUnit so the receiver already has them
					// in _tmpEnemySubUnits when it builds the army. This relies on the RPCs
					// arriving in the order they were sent.
					networkView.RPC("rpcAddEnemySubUnit", RPCMode.OthersBuffered, serializeToString(unit));
				}
				
				networkView.RPC("rpcInitEnemyUnit", RPCMode.OthersBuffered, (int)_choiceCharacters.CurrentCiv);
				_showLoadingPopup = true;
				
				InitFight();
			}
		}
		else if (_myUnit == null)
		{
			if (GUI.Button(rect, LocalizationManager.Instance.GetString(LocalizationID.Play), GUI.skin.GetStyle("PlayButton_D28")))
			{
				_choiceCharacters.Ready = true;
				
				if (MultiPlayer.Instance.PlayVSBot == true)
				{
					_showLoadingPopup = true;
					_myUnit = new PRIREREN.Army("client", _choiceCharacters.CurrentCiv);
					_myUnit.AddSubUnit(new Hero(_choiceCharacters.CurrentCiv));
					foreach (SubUnit unit in _choiceCharacters.SubUnits)
					{
						_myUnit.AddSubUnit(unit);
					}
					// The bot's army is random and built for the chosen budget amount.
					_enemyUnit = PRIREREN.Army.GetRandomArmy(_budgets[_selectBudget], true);
					
					CarrousselRoot.SetActiveRecursively(false);
					MenuRoot.SetActiveRecursively(false);
					GameSingleton.Instance.InitPuzzleFight(Difficulty.Medium, _myUnit, false, _enemyUnit, true, -1, 0, 0);
					// Called directly rather than as an RPC, because there is no peer to notify.
					rpcStartGame();
				}
				else
				{
					_myUnit = new PRIREREN.Army("client", _choiceCharacters.CurrentCiv);
					_myUnit.AddSubUnit(new Hero(_choiceCharacters.CurrentCiv));
					foreach (SubUnit unit in _choiceCharacters.SubUnits)
					{
						_myUnit.AddSubUnit(unit);
						networkView.RPC("rpcAddEnemySubUnit", RPCMode.OthersBuffered, serializeToString(unit));
					}
					networkView.RPC("rpcInitEnemyUnit", RPCMode.OthersBuffered, (int)_choiceCharacters.CurrentCiv);
				}
			}
		}
		else
		{
			GUI.DrawTexture(rect, GUI.skin.GetStyle("PlayButton_D28").onNormal.background);
		}
	}
	
	/// <summary>
	/// Server only. It creates the fight locally and sends the serialized puzzle state, so the
	/// client rebuilds the same board in rpcSetState. It then hides the menu and starts loading on
	/// all peers, itself included. It runs from the Play press or from rpcInitEnemyUnit, whichever
	/// finds both armies present.
	/// </summary>
	void									InitFight()
	{
		GameSingleton.Instance.InitPuzzleFight(Difficulty.Hard, _myUnit, false, _enemyUnit, false, -1, 0, 0);
		
		networkView.RPC("rpcSetState", RPCMode.OthersBuffered, serializeToString(GameSingleton.Instance.PuzzleRuleManager.State));
		CarrousselRoot.SetActiveRecursively(false);
		MenuRoot.SetActiveRecursively(false);
		networkView.RPC("rpcStartGame", RPCMode.AllBuffered);
	}
	
	void									GoToLobby()
	{
		Debug.Log("GoToLobby");

		// Sets the lobby balance and timer from the chosen indices before the state switches, so
		// the lobby opens with them already set.
		_choiceCharacters.Balance = _budgets[_selectBudget];
		_choiceCharacters.Timer = _timer[_timerChoice];
		
		MultiPlayer.Instance.CurrentState = MultiPlayer.State.InLobby;
		
	}
	
	/// <summary>
	/// Only the side that owns the moving unit relays the move: the server plays the attacker and
	/// the client the defender, as set in rpcSetState. Moves applied from the other side's RPC
	/// raise this event too and return here. Swaps send their index and direction, strikes send
	/// nothing, and nothing is sent against the bot.
	/// </summary>
	void									onMoveDone(PuzzleState.Move move)
	{
		if (_ruleManager.PlayingUnit == _ruleManager.Attacker && Network.isClient)
			return;
		else if (_ruleManager.PlayingUnit == _ruleManager.Defender && Network.isServer)
			return;
		_interactionManager.PlayTimer = _timer[_timerChoice];
		Debug.Log("Loby.onMoveDone");
		if (move is PuzzleState.SwapMove)
		{
			if (!MultiPlayer.Instance.PlayVSBot)
			{
				PuzzleState.SwapMove swapMove = (PuzzleState.SwapMove)move;
				networkView.RPC("rpcMoveDone", RPCMode.OthersBuffered, swapMove.index, (int)swapMove.direction);
			}
		}
		else if (move is PuzzleState.StrikeMove)
		{
			if (!MultiPlayer.Instance.PlayVSBot)
				networkView.RPC("rpcStrikeDone", RPCMode.OthersBuffered);
		}
		else
		{
			throw new SystemException("Loby.onMoveDone - Unknown move");
		}
	}
	
	// NETWORK
	
	void									OnServerInitialized()
	{
		if (MultiPlayer.Instance.Advertize)
		{
			// The comment is "r", the revision, "b" and the budget index, "t" and the timer index,
			// then "s" and _id; for example, budget 1 and timer 0 give "...b1t0s...". Clients
			// filter and parse the b and t digits. Nothing is advertised unless Advertize is set.
			string comment = "r" + BuildInfo.Revision;
			comment += "b" + _selectBudget;
			comment += "t" + _timerChoice;
			comment += "s" + _id;
			MultiPlayer.Instance.CreateGame(comment);
		}
	}
	
	void									OnMasterServerEvent(MasterServerEvent e)
	{
		switch(e)
		{
			// After a successful registration, the lobby takes the chosen timer and balance; the
			// event is then passed on to MultiPlayer.
			case MasterServerEvent.RegistrationSucceeded:
				_choiceCharacters.Timer = _timer[_timerChoice];
				_choiceCharacters.Balance = _budgets[_selectBudget];
				break;
		}
		MultiPlayer.Instance.OnMasterServerEvent(e);
	}
	
	void									OnFailedToConnectToMasterServer()
	{
		Debug.Log("Failed to connect to master server");
		MultiPlayer.Instance.CurrentState = MultiPlayer.State.MasterError;
	}
	
	/// <summary>
	/// Client side: clears any sub-units buffered earlier, closes the connect popup and enters the
	/// lobby.
	/// </summary>
	void									OnConnectedToServer()
	{
		Debug.Log("OnConnectedToServer");
		_tmpEnemySubUnits.Clear();
		
		_showConnectPopup = false;
		GoToLobby();
	}
	
	/// <summary>
	/// Server side: when a new connection pushes the count above two, the most recent connection is
	/// closed. The temporary enemy list is cleared and the client flag is set.
	/// </summary>
	void									OnPlayerConnected()
	{
		Debug.Log("OnPlayerConnected");
		int nbPlayers = Network.connections.Length;
		if (nbPlayers > 2)
		{
			//delete last client connected
			Network.CloseConnection(Network.connections[nbPlayers - 1], true);
		}
		_tmpEnemySubUnits.Clear();
		MultiPlayer.Instance.HasClient = true;
	}
	
	/// <summary>
	/// A disconnect during the fight shows the opponent-quit popup. In any other state the scene
	/// reloads and the registrations are reset.
	/// </summary>
	void									OnDisconnectedFromServer()
	{
		Debug.Log("OnDisconnectedFromServer");
		if (MultiPlayer.Instance.CurrentState == MultiPlayer.State.InGame)
		{
			_showEnemyQuitPopup = true;
			createEnnemyQuitPopup();
		}
		else
		{
			Application.LoadLevel(Application.loadedLevel);
			MultiPlayer.Instance.ResetServerClientRegistrations();
		}
	}

	/// <summary>
	/// Raised by the rule manager when the puzzle ends. It tells MultiPlayer to stop the game.
	/// </summary>
	void									onPuzzleFinished()
	{
		MultiPlayer.Instance.StopGame = true;
	}
	
	/// <summary>
	/// Losing the client during the fight shows the opponent-quit popup. Otherwise the enemy army
	/// is dropped, which disables the server's play button.
	/// </summary>
	void									OnPlayerDisconnected()
	{
		Debug.Log("OnPlayerDisconnected");
		if (MultiPlayer.Instance.CurrentState == MultiPlayer.State.InGame)
		{
			_showEnemyQuitPopup = true;
			createEnnemyQuitPopup();
		}
		else
		{
			_enemyUnit = null;
		}
		MultiPlayer.Instance.HasClient = false;
	}

	/// <summary>
	/// Serializes with BinaryFormatter and encodes the bytes as Base64, so objects can travel as
	/// RPC string parameters. deserializeFromString reverses it.
	/// </summary>
	string									serializeToString(object o)
	{
		BinaryFormatter b = new BinaryFormatter();
		MemoryStream ms = new MemoryStream();
		b.Serialize(ms, o);
		return Convert.ToBase64String(ms.ToArray());
	}
	
	/// <summary>
	/// Decodes the Base64 string and deserializes it through GameTypesBinder. A result that is not
	/// a T throws instead of returning null.
	/// </summary>
	T										deserializeFromString<T>(string s) where T : class
	{
		MemoryStream ms = new MemoryStream(Convert.FromBase64String(s));
		BinaryFormatter b = new BinaryFormatter();
		b.Binder = new GameTypesBinder();
		T retVal = b.Deserialize(ms) as T;
		if (retVal == null)
		{
			throw new Exception("Failed to deserialize to " + typeof(T).Name);
		}
		return retVal;
	}
	
	// The other player's data is built of the game's own types only: any other type is refused before it is built
	private class GameTypesBinder : SerializationBinder
	{
		/// <summary>
		/// Compares only the simple assembly name, so a version difference does not matter. Passing
		/// true to GetType makes an unknown type name throw instead of returning null.
		/// </summary>
		public override Type				BindToType(string assemblyName, string typeName)
		{
			Assembly game = typeof(SubUnit).Assembly;
			if (new AssemblyName(assemblyName).Name != game.GetName().Name)
			{
				throw new SerializationException("Refused type " + typeName + " from the other player");
			}
			return game.GetType(typeName, true);
		}
	}
	
	/// <summary>
	/// Adds a yes/no popup to this object. Either answer clears TestRetreat. Yes marks the retreat
	/// as valid so createEnnemyQuitPopup shows nothing on this side, calls Retreat (true against
	/// the bot, otherwise WasServer) and disconnects.
	/// </summary>
	public void						AskForRetreat()
	{
		StandardYesNoPopUp popUp = gameObject.AddComponent<StandardYesNoPopUp>();
		popUp.SetTextToDisplay(LocalizationManager.Instance.GetString(LocalizationID.NetworkRetreatComfirm), true);
		popUp.YesNoButtonClicked += delegate (bool answer)
		                                        {
													MultiPlayer.Instance.TestRetreat = false;
											        if (answer == true)
											        {
												        // Is the player playing or cheating ?
												        MultiPlayer.Instance.ValidRetreat = true;
												        _ruleManager.Retreat(MultiPlayer.Instance.PlayVSBot ? true : MultiPlayer.Instance.WasServer);
												        MultiPlayer.Instance.Disconnect();
													}
										};
	}
	
	/// <summary>
	/// Unless this side retreated itself, it shows an info popup whose exit button disconnects,
	/// resets the registrations and reloads the scene. The game is stopped in both cases.
	/// </summary>
	private void					createEnnemyQuitPopup()
	{
		if (!MultiPlayer.Instance.ValidRetreat)
		{
			StandardInfoPopUp popUp = gameObject.AddComponent<StandardInfoPopUp>();
			popUp.SetTextToDisplay(LocalizationManager.Instance.GetString(LocalizationID.NetworkOpponentQuit), true);
			popUp.ExitButtonClicked += delegate () {
				Debug.Log("ExitButtonClicked");
				_showEnemyQuitPopup = false;
				MultiPlayer.Instance.Disconnect();
				MultiPlayer.Instance.ResetServerClientRegistrations();
				Application.LoadLevel(Application.loadedLevel);
			};
		}
		MultiPlayer.Instance.StopGame = true;
	}
	
	#region Rpc RemoteCall procedures - Giving server the data to serve
	
	/// <summary>
	/// Called once per sub-unit by the other side before rpcInitEnemyUnit.
	/// </summary>
	[RPC]
	private void					rpcAddEnemySubUnit(string serializedSubUnit)
	{
		_tmpEnemySubUnits.Add(deserializeFromString<SubUnit>(serializedSubUnit));
	}

	/// <summary>
	/// Builds the enemy army from the civilization, a hero of that civilization and the buffered
	/// sub-units, then clears the buffer. If this side's army already exists, both are ready, so
	/// the loading popup opens; the server then calls InitFight, and a client waits for
	/// rpcStartGame.
	/// </summary>
	[RPC]
	private void					rpcInitEnemyUnit(int civilization)
	{
		_enemyUnit = new PRIREREN.Army("enemy", (CivilizationType)civilization);
		_enemyUnit.AddSubUnit(new Hero(_enemyUnit.Civilization));
		foreach (SubUnit unit in _tmpEnemySubUnits)
		{
			_enemyUnit.AddSubUnit(unit);
		}
		_tmpEnemySubUnits.Clear();
		
		if (_myUnit != null)
		{
			_showLoadingPopup = true;
			if (Network.isServer)
				InitFight();
		}
	}
	
	/// <summary>
	/// Received by the client from InitFight. It rebuilds the rule manager from the server's puzzle
	/// state, with the server's army as attacker and the client's as defender, so both boards start
	/// the same.
	/// </summary>
	[RPC]
	private void					rpcSetState(string serializedState)
	{
		Debug.Log("[RPC] setState - length is " + serializedState.Length);
		Unit attacker = Network.isServer ? _myUnit : _enemyUnit;
		Unit defender = Network.isClient ? _myUnit : _enemyUnit;
		GameSingleton.Instance.InitPuzzle(new FightingRuleManager(
					deserializeFromString<PuzzleState>(serializedState),
					Difficulty.Hard, attacker, false,
                    defender, false, -1, 0, 0));
	}
	
	/// <summary>
	/// Waits for the end of the frame, destroys every PRIRERENWindow, loads "PuzzleGame" additively
	/// and stops the music. It expects a MusicPlayer to exist.
	/// </summary>
	private IEnumerator 			coLoadLevel()
	{
		yield return new WaitForEndOfFrame();
		UnityEngine.Object[] windows = FindObjectsOfType(typeof(PRIRERENWindow));
		if (windows.Length > 0)
		{
			for (int i = 0; i < windows.Length; i++)
			{
				Destroy(windows[i]);
			}
		}
		Application.LoadLevelAdditive("PuzzleGame");
		MusicPlayer currentMusicPlayer = FindObjectOfType(typeof(MusicPlayer)) as MusicPlayer;
		currentMusicPlayer.StopPlaying();
	}
	
	/// <summary>
	/// Sent to all peers by InitFight and called directly against the bot. It removes every current
	/// camera, sets the state to Loading and starts the scene load; Update then waits for the fight
	/// scene's interaction manager.
	/// </summary>
	[RPC]
	private void					rpcStartGame()
	{
		Debug.Log("[RPC] startGame");
		foreach (Camera cam in Camera.allCameras)
			Destroy(cam.gameObject);
		MultiPlayer.Instance.CurrentState = MultiPlayer.State.Loading;
		_showLoadingPopup = true;
		StartCoroutine(coLoadLevel());
	}
	
	/// <summary>
	/// Lets Update release the interaction manager and start the first countdown.
	/// </summary>
	[RPC]
	private void					rpcNetworkReady()
	{
		Debug.Log("[RPC] networkReady");
		_remoteIsReady = true;
	}
	
	/// <summary>
	/// Rebuilds the swap from the two integers sent by onMoveDone and applies it. The resulting
	/// MoveDone event is ignored by onMoveDone because it belongs to the other side's unit.
	/// </summary>
	[RPC]
	private void					rpcMoveDone(int index, int direction)
	{
		Debug.Log("[RPC] moveDone");
		PuzzleState.SwapMove move = new PuzzleState.SwapMove();
		move.index = index;
		move.direction = (PuzzleState.SwapMove.Direction)direction;
		_ruleManager.DoMove(move);
	}
	
	/// <summary>
	/// Applies the opponent's strike through the rule manager.
	/// </summary>
	[RPC]
	private void					rpcStrikeDone()
	{
		Debug.Log("[RPC] strikeDone");
		_ruleManager.DoMove(new PuzzleState.StrikeMove());
	}
	
	/// <summary>
	/// Shows the opponent-quit popup and stops the game.
	/// </summary>
	[RPC]
	private void					rpcRetreatAmorced()
	{
		Debug.Log("[RPC] retreat");
		_showEnemyQuitPopup = true;
		createEnnemyQuitPopup();
	}
	
	/// <summary>
	/// Drops the enemy army, which puts the server's play button back into its disabled look.
	/// </summary>
	[RPC]
	private void					rpcInitEnemyUnitCancel()
	{
		Debug.Log("[RPC] cancel army");
		_enemyUnit = null;
	}
	#endregion
}

/*
 * Runs a Unity main menu whose buttons fall from above the screen and bounce into a column. There
 * are two button sets, main and solo, and the static _selectedMenu picks which one is animated and
 * drawn. OnGUI only records the clicked button's 1-based index in _clickedButton; the next Update
 * acts on it and then clears it. Awake can hide the rest of the scene behind a LogoFader, and
 * ReActivate brings it back. Start must size the main arrays before resetPhysic and setButtonsText
 * touch them.
 */
using UnityEngine;
using System.Collections.Generic;
using PRIREREN;
using PRIREREN.Enums;

public class MenuIntroGameManager : MonoBehaviour {
	#region MODIF_GP
	private const int _SOLO_BUTTONS_QTE = 6;
	#endregion
	#region Public Variables
	public GUISkin Skin;
	public Texture[] DisabledMenuButtonsText;
	public float BounceFactor;
	public float Gravity;
	public float InitialSpeed;
	public float TimeBeforeAnimation;
	public int BounceNumbers;
	public Texture CreditsTexture;
	#endregion
	
	#region Private Variables
	/// <summary>
	/// When true, the multiplayer button is dropped: the main list shrinks to six entries and later
	/// indices shift down by one in setButtonsText and in Update's click handling.
	/// </summary>
	private static bool _whitoutMulti;
	private int _clickedButton;

	#region MODIF_GP
	/// <summary>
	/// Not a constant despite its casing: Start lowers it to 6 when multiplayer is hidden, and only
	/// then are the main arrays allocated with this length.
	/// </summary>
	private int _MAIN_BUTTONS_QTE = 7;
	/// <summary>
	/// Per button, x holds the vertical velocity and y the position, as a fraction of the button
	/// group's height measured downward; y marks the button's bottom edge.
	/// </summary>
	private Vector2[] _mainCurrentVerticalPositions;
	private Vector2[] _soloCurrentVerticalPositions = new Vector2[_SOLO_BUTTONS_QTE];
	private bool[] _mainButtonsEnabled = new bool[]{true, true, true, true, true, true, true};
	private bool[] _soloButtonsEnabled = new bool[]{true, true, true, true, true, true};
	private string[] _mainButtonsText;
	private string[] _soloButtonsText = new string[_SOLO_BUTTONS_QTE];
	private int[] _mainBounceNumbers;
	private int[] _soloBounceNumbers = new int[_SOLO_BUTTONS_QTE];
	private float[] _mainEndingVerticalPositions;
	private float[] _soloEndingVerticalPositions = new float[_SOLO_BUTTONS_QTE];
	private float _soloVerticalPositionSeparation = 0.125f;
	private float _mainVerticalPositionSeparation = 0.125f;
	/// <summary>
	/// With multiplayer hidden, Start copies the solo bottom space into _mainBottomSpace, so six
	/// main buttons rest exactly where the six solo buttons do.
	/// </summary>
	private float _soloBottomSpace = 0.19921875f;
	private float _mainBottomSpace = 0.06640625f;
	/// <summary>
	/// 1 is the main menu and 2 is the solo submenu; being static, the choice survives scene loads
	/// and reloads of this menu.
	/// </summary>
	private static int _selectedMenu = 1;
	#endregion
	
	/// <summary>
	/// GameObjects that Awake deactivated while the logo fader plays; ReActivate turns them back
	/// on.
	/// </summary>
	IList<GameObject> _objectsToActivate = new List<GameObject>();
	private AssetHolder _assetHolder;
	#endregion

	private void setButtonsText() {
		// Equals 1 when multiplayer is hidden, so the achievements through quit labels move up one
		// slot and the six-entry array stays filled without gaps.
		int adaptation = _whitoutMulti ? 1 : 0;
			
		_mainButtonsText[0] = LocalizationManager.Instance.GetString(LocalizationID.UI_MAIN_MENU_NEW_GAME);
		_mainButtonsText[1] = LocalizationManager.Instance.GetString(LocalizationID.UI_MAIN_MENU_PROFILE);
		if (!_whitoutMulti)
			_mainButtonsText[2] = LocalizationManager.Instance.GetString(LocalizationID.UI_MAIN_MENU_MULTI);
		_mainButtonsText[3 - adaptation] = LocalizationManager.Instance.GetString(LocalizationID.UI_MAIN_MENU_CHEEVOS);
		_mainButtonsText[4 - adaptation] = LocalizationManager.Instance.GetString(LocalizationID.UI_MAIN_MENU_HIGHSCORES);
		_mainButtonsText[5 - adaptation] = LocalizationManager.Instance.GetString(LocalizationID.UI_MAIN_MENU_OPTIONS);
		_mainButtonsText[6 - adaptation] = LocalizationManager.Instance.GetString(LocalizationID.UI_MAIN_MENU_QUIT);

		_soloButtonsText[0] = LocalizationManager.Instance.GetString(LocalizationID.UI_MAIN_MENU_CAMPAIGN);
		_soloButtonsText[1] = LocalizationManager.Instance.GetString(LocalizationID.UI_MAIN_MENU_QUICK_BATTLE);
		_soloButtonsText[2] = LocalizationManager.Instance.GetString(LocalizationID.UI_MAIN_MENU_INSTANT_ACTION);
		_soloButtonsText[3] = LocalizationManager.Instance.GetString(LocalizationID.UI_MAIN_MENU_TRAINING);
		_soloButtonsText[4] = LocalizationManager.Instance.GetString(LocalizationID.UI_MAIN_MENU_LOAD);
		_soloButtonsText[5] = LocalizationManager.Instance.GetString(LocalizationID.UI_MAIN_MENU_RETURN);
	}

	/// <summary>
	/// Replaces Skin with the GeneralSkin-normalized version; called from Start and again whenever
	/// the parameters window raises ResolutionChanged.
	/// </summary>
	void onResolutionChanged() {
		GeneralSkin generalSkin = FindObjectOfType(typeof(GeneralSkin)) as GeneralSkin;
		Skin = generalSkin.NormalizeSkin(Skin);
	}

	// Use this for initialization
	void Awake () {
		LogoFader logoFader = FindObjectOfType(typeof(LogoFader)) as LogoFader;
		if (logoFader != null) {
			Logger.Log("LogoFader found");
			logoFader.SetMenuIntroGameManager(this);
			
			// Every active object except the fader and its direct children is switched off and
			// remembered, so only the logo is visible until ReActivate runs.
			Object[] objects = Resources.FindObjectsOfTypeAll(typeof(GameObject));
			foreach (GameObject obj in objects) {
				if (obj.active && obj != logoFader.gameObject && obj.transform.parent != logoFader.gameObject.transform) {
					_objectsToActivate.Add(obj);
					obj.active = false;
				}
			}
		} else if (Application.isEditor) {
			// With no fader in the editor, a default profile and locale are set so the menu has a
			// profile name and locale to use.
			if (SaveManager.Instance.GetProfileName() == null)
				SaveManager.Instance.SetProfileName("EditorDebug");
		GameSingleton.Instance.SetLocale(GameSingleton.Instance.GetDefaultLocale());
		}
	}
	
	// Use this for initialization
	void Start () {
		onResolutionChanged();
		// This must run before the allocations below, because every main array is sized from the
		// adjusted count.
		_MAIN_BUTTONS_QTE -= _whitoutMulti ? 1 : 0;
		_mainCurrentVerticalPositions = new Vector2[_MAIN_BUTTONS_QTE];
		_mainButtonsText = new string[_MAIN_BUTTONS_QTE];
		_mainBounceNumbers = new int[_MAIN_BUTTONS_QTE];
		_mainEndingVerticalPositions = new float[_MAIN_BUTTONS_QTE];
		_mainBottomSpace = _whitoutMulti ? _soloBottomSpace : _mainBottomSpace;
		
		GameSingleton.Instance.Reset();
		_clickedButton = 0;
		_assetHolder = FindObjectOfType(typeof(AssetHolder)) as AssetHolder;
		// resetPhysic and setButtonsText fill the arrays allocated above, so they have to come
		// after them.
		resetPhysic();
		setButtonsText();
	}

	public void ReActivate() {
		Logger.Log("ReActivating menu");
		foreach (GameObject obj in _objectsToActivate) {
			obj.active = true;
		}
		// Clearing the list means a second call re-enables nothing.
		_objectsToActivate.Clear();
		(FindObjectOfType(typeof(MusicPlayer)) as MusicPlayer).Restart();
		if (SaveManager.Instance.GetProfileName() == null) {
			Logger.Log("No profile - opening window");
			gameObject.AddComponent<ProfileWindow>();
		}
	}

	void Update () {
        // The startup popup is added only when no window is open on this object; marking and
        // saving the profile at once keeps it to a single showing.
        if (gameObject.GetComponents<PRIRERENWindow>().Length == 0 && SaveManager.Instance.FirstPlay) {
			gameObject.AddComponent<MenuStartupPopup>();
			SaveManager.Instance.MarkAsFirstPlayed();
			SaveManager.Instance.SaveProfile();
		}
	
		if (_clickedButton != 0) {
			if (_selectedMenu == 1) {
				// Turns a shortened-list index back into a full-list index, e.g. without
				// multiplayer the third button (achievements) becomes 4 and reaches the trophies
				// case.
				if (_clickedButton > 2) _clickedButton += _whitoutMulti ? 1 : 0;
				switch (_clickedButton) {
					case 2:
						gameObject.AddComponent<ProfileWindow>();
						break;
					case 1:
						resetPhysic();
						_selectedMenu = 2;
						break;
					case 3:
						Application.LoadLevel("Menu_Multi");
						break;
					case 4:
						Application.LoadLevel("Menu_Trophies");
						break;
					case 5:
						Application.LoadLevel("Menu_HighScores");
						break;
					case 6:
						ParametersWindow parametersWindow = gameObject.AddComponent<ParametersWindow>();
						parametersWindow.ResolutionChanged += new ParametersWindow.ResolutionChangedHandler(onResolutionChanged);
						// Re-reads the localized labels when the parameters window closes.
						parametersWindow.WindowClosed += new PRIRERENWindow.WindowClosedHandler(setButtonsText);
						break;
					case 7:
						Application.Quit();
						break;
					default:
						break;
				}
			} else if (_selectedMenu == 2) {
				switch (_clickedButton) {
					case 1:
						Application.LoadLevel("Menu_Campaign");
						break;
					case 2:
						Application.LoadLevel("Menu_Solo");
						break;
					case 3:
						
						// Picks at random which of the two randomly generated armies the CPU
						// controls; the other side gets the opposite flag.
						bool attackerIsCPU = Random.Range(0, 2) == 0;

						GameSingleton.Instance.InitPuzzleFight(Difficulty.Hard,
							Army.GetRandomArmy(5000, false), attackerIsCPU, Army.GetRandomArmy(5000, false), !attackerIsCPU, -1, 0, 0);
						
						MusicPlayer mP = FindObjectOfType(typeof(MusicPlayer)) as MusicPlayer;
						mP.StopPlaying();
						Application.LoadLevel("PuzzleGame");
						break;
					case 4:
						Application.LoadLevel("Menu_Training");
						break;
					case 5:
						SaveLoadWindow window = gameObject.AddComponent<SaveLoadWindow>();
						window.SetMode(false);
						break;
					case 6:
						resetPhysic();
						_selectedMenu = 1;
						break;
					default:
						break;
				}
			}
		}
		// Cleared every frame, so each click recorded in OnGUI is handled exactly once.
		_clickedButton = 0;
	
		// The delay counts down only once, on the public field itself; switching menus later calls
		// resetPhysic but does not restart it.
		if (TimeBeforeAnimation > 0) TimeBeforeAnimation -= Time.deltaTime;
		else {
			int buttonsCount = _selectedMenu == 1 ? _MAIN_BUTTONS_QTE : _SOLO_BUTTONS_QTE;
			Vector2[] currentVerticalPositions = _selectedMenu == 1 ? _mainCurrentVerticalPositions : _soloCurrentVerticalPositions;
			float[] endingVerticalPositions = _selectedMenu == 1 ? _mainEndingVerticalPositions : _soloEndingVerticalPositions;
			int[] bounceNumbers = _selectedMenu == 1 ? _mainBounceNumbers : _soloBounceNumbers;

			for (int i = 0; i < buttonsCount; i++) {
				// Explicit Euler step: position moves by the current velocity, then gravity
				// increases the downward velocity.
				currentVerticalPositions[i].y += currentVerticalPositions[i].x * Time.deltaTime;
				currentVerticalPositions[i].x += Gravity * Time.deltaTime;
            
				// Passing the resting position counts as hitting the floor: the button is clamped
				// there and either bounces or stops.
				if (currentVerticalPositions[i].y > endingVerticalPositions[i]) {
					currentVerticalPositions[i].y = endingVerticalPositions[i];
					if (bounceNumbers[i] > 0) {
						currentVerticalPositions[i].x = -(currentVerticalPositions[i].x * BounceFactor);
						// The first bounce plays at full sound volume and each later one is scaled
						// by BounceFactor to the power of bounces done, e.g. BounceNumbers 3 and
						// BounceFactor 0.5 give volumes 1, 0.5 and 0.25 times SoundVolume.
						_assetHolder.audio.PlayOneShot(_assetHolder.SoundMenuButtonsBounce, bounceNumbers[i] == BounceNumbers ? SaveManager.Instance.SoundVolume : Mathf.Pow(BounceFactor, BounceNumbers - bounceNumbers[i]) * SaveManager.Instance.SoundVolume);
						bounceNumbers[i]--;
					} else {
						// Once out of bounces, gravity still adds speed each frame, but this clamp
						// sets it back to zero, which holds the button in place.
						currentVerticalPositions[i].x = 0;
					}
				}
			}
		}
	}

	private void OnGUI() {
		// No menu is drawn while a CreditsManager exists.
		if (FindObjectOfType(typeof(CreditsManager)) != null) return;
		#region Display Text
		GUIStyle helloPlayerStyle = Skin.GetStyle("GreetingsLabel_D18");
		// The greeting shows only when a profile exists and the localized text differs from the
		// ID's own name, which this check treats as having no translation.
		if (SaveManager.Instance.GetProfileName() != null && helloPlayerStyle != null && LocalizationManager.Instance.GetString(LocalizationID.UI_HELLO_PLAYER) != LocalizationID.UI_HELLO_PLAYER.ToString()) {
			GUI.Label(new Rect(0, 0, Screen.width, Screen.height), LocalizationManager.Instance.GetString(LocalizationID.UI_HELLO_PLAYER, new object[] { SaveManager.Instance.GetProfileName() }), helloPlayerStyle);
		}
		#endregion
		
		// Buttons are disabled while any PRIRERENWindow is open, so clicks cannot reach the menu
		// behind a dialog.
		GUI.enabled = FindObjectOfType(typeof(PRIRERENWindow)) == null;

		// Lays out a centred 4:3 area; e.g. at 1920x1080 it is 1440 wide and starts at x = 240.
		int screenWidth = Screen.height * 4 / 3;
		int screenHeight = Screen.height;
		
		GUI.BeginGroup(new Rect((Screen.width - screenWidth) / 2, 0, screenWidth, screenHeight));
		
		
		#region menu buttons
		#region group position and dimensions calcul
		int GROUP_HEIGHT = screenHeight * 64 / 64;
		int GROUP_WIDTH = screenWidth * 7 / 32;
		// The button column starts at 23/32 of the 4:3 width and is 7/32 wide; at 1440 that is x =
		// 1035 and a width of 315.
		GUI.BeginGroup(new Rect(screenWidth * 23 / 32 , 0, GROUP_WIDTH, GROUP_HEIGHT));
		#endregion
		int buttonsCount = _selectedMenu == 1 ? _MAIN_BUTTONS_QTE : _SOLO_BUTTONS_QTE;
		Vector2[] currentVerticalPositions = _selectedMenu == 1 ? _mainCurrentVerticalPositions : _soloCurrentVerticalPositions;
		bool[] buttonsEnabled = _selectedMenu == 1 ? _mainButtonsEnabled : _soloButtonsEnabled;
		string[] buttonsText = _selectedMenu == 1 ? _mainButtonsText : _soloButtonsText;
		
		for (int i = 0; i < buttonsCount; i++) {
			int buttonWidth = GROUP_WIDTH;
			
			GUIStyle buttonStyle = Skin.GetStyle("Button" + (i + 1) + "_D24");
			// Scales the style's background texture to the column width while keeping its aspect
			// ratio; each button index has its own style, from Button1_D24 upward.
			int buttonHeight = buttonStyle.normal.background.height * buttonWidth / buttonStyle.normal.background.width;
			
			// Subtracting the height makes y the bottom edge, so a resting position of 0.93359375
			// puts the button's bottom at that fraction of the group height.
			Rect rectangle = new Rect(0, currentVerticalPositions[i].y * GROUP_HEIGHT - buttonHeight, buttonWidth, buttonHeight);
			
			if (buttonsEnabled[i]) {
				if (GUI.Button(rectangle, buttonsText[i], buttonStyle)) {
					// Stored 1-based so that 0 can mean that no button was clicked.
					_clickedButton = i + 1;
					_assetHolder.audio.PlayOneShot(_assetHolder.SoundClic, SaveManager.Instance.SoundVolume);
				}
			} else {
				GUI.DrawTexture(rectangle, DisabledMenuButtonsText[i]);
				GUI.Label(rectangle, buttonsText[i], Skin.GetStyle("DisabledButtonText_D24"));
			}
		}
		
		GUI.EndGroup();
		GUI.EndGroup();
		#endregion
		GUI.enabled = true;
	}

	/// <summary>
	/// Resets the bouncing physic.
	/// </summary>
	void resetPhysic() {
		for (int i = _MAIN_BUTTONS_QTE; i > 0; i--) {
			// Stacks upward from the bottom: for seven main buttons, button 7 rests at 1 -
			// 0.06640625 = 0.93359375 and button 1 at 1 - (6 × 0.125 + 0.06640625) = 0.18359375.
			_mainEndingVerticalPositions[i - 1] = 1 - (((_MAIN_BUTTONS_QTE - i) * _mainVerticalPositionSeparation) + _mainBottomSpace);
			// Each button starts one group height, plus Next(1000) thousandths, above its resting
			// place, which staggers the drops, and then falls with InitialSpeed.
			_mainCurrentVerticalPositions[i - 1] = new Vector2(InitialSpeed
				, _mainEndingVerticalPositions[i - 1] - (1 + System.Convert.ToSingle(RandomGenerator.Instance.Next(1000)) / 1000));
			_mainBounceNumbers[i - 1] = BounceNumbers;
		}
		
		for (int i = _SOLO_BUTTONS_QTE; i > 0; i--) {
			// The solo set uses the larger bottom space, so its six buttons rest between
			// 0.17578125 and 0.80078125.
			_soloEndingVerticalPositions[i - 1] = 1 - (((_SOLO_BUTTONS_QTE - i) * _soloVerticalPositionSeparation) + _soloBottomSpace);
			_soloCurrentVerticalPositions[i - 1] = new Vector2(InitialSpeed
				, _soloEndingVerticalPositions[i - 1] - (1 + System.Convert.ToSingle(RandomGenerator.Instance.Next(1000)) / 1000));
			_soloBounceNumbers[i - 1] = BounceNumbers;
		}
	}
}

/*
 * Draws an IMGUI profile picker that switches between two views: a create view with a text field
 * for a new name, and a choice view that lists saved profiles with New, Choice and Delete buttons.
 * Start loads the localized labels and the profile list, and opens the create view when there is
 * no current profile. Each DrawPRIRERENWindow call centres the active view on its skin background
 * and, while _showPopup is set, draws a delete confirmation over it. Sizes are fractions of the
 * window background's width or height, and every profile read or write goes through SaveManager,
 * whose exceptions are caught.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ProfileWindow : PRIRERENWindow
{
	/// <summary>
	/// The layout fields below are multiplied by the window background size; e.g. an 800 px wide
	/// background makes _upMarging 48 px.
	/// </summary>
	public float _upMarging = 0.06f; // no unit
	public float _bottomMarging = 0.225f; // no unit
	public float _maskScale = 0.12f; // no unit
	public float _interMask = 0.28f; // no unit
	public float _profileTextHeight = 0.21f; // no unit
	public float _currentProfileHeight = 0.07f; // no unit
	public float _tabCurrentProfile = 0.09f; // no unit
	public float _profileListHeight = 0.33f; // no unit
	public float _arrowScale = 0.06f; // no unit
	public float _interButton = 0.07f; // no unit
	public float _bottomDisplay = 0.05f; // no unit
	/// <summary>
	/// Width and height as fractions of the window width; at 800 px wide, buttons are 208 by 88 px.
	/// </summary>
	public float[] _buttonScale = new float[] { 0.26f, 0.11f };
	
	/// <summary>
	/// Close button position as fractions of the window height, relative to the create area.
	/// </summary>
	public float[] _quitScale = new float[] { 1.62f, 0.75f };
	public float[] _quitButtonScale = new float[]{0.2f, 0.2f};
	/// <summary>
	/// A text field edit that would add any of these characters is rejected and the previous text
	/// is kept.
	/// </summary>
	private char[] _badChars = new char[] { '&', '\n', '.', '/', '\\', '?' };
	
	public float _errorHeight = 0.04f;
	public float _newProfileTextHeight = 0.17f; // no unit
	public float _newProfileScale = 0.3f;
	public float _profileInput = 0.45f;
	public float _facebookHeight = 0.265f;
	public float _bottomFacebook = 0.06f;
	public float _inputHeight = 0.052f;
	
	/// <summary>
	/// Names shown in the list; it stays empty if loading fails in Start.
	/// </summary>
	IList<string> _allProfiles = new List<string>();
	/// <summary>
	/// Profile highlighted in the list, which can differ from SaveManager's current profile until
	/// Choice is pressed.
	/// </summary>
	private string _currentProfile;
	private Rect _windowRect;
	
	private bool _isCreateWindow;
    private string _currentProfilText;
    private string _profilAvailable;
    private string _choiceButton;
    private string _newButton;
    private string _createButton;
    private string _titleText = null;
    /// <summary>
    /// Index of the first profile row shown.
    /// </summary>
    private int _currentScrollPos =0;
    /// <summary>
    /// Number of rows that fit in the list, computed once in Start.
    /// </summary>
    private int _sizeScroll;

    private string _errorCreate = string.Empty;
    private string _newProfileText;
   	private string _newProfile = string.Empty;
	
	/// <summary>
	/// Set when the create view is entered, so the text field gets focus on its first draw only.
	/// </summary>
	private bool _isEnterCreate;
	private bool _showPopup = false;
	
	/// <summary>
	/// Static, so the create-view flag is logged once per run rather than once per window.
	/// </summary>
	private static bool _dbg = true;
    void Start()
    {
        PRIREREN.Logger.Log("ProfileWindow - Start!");
        _skin = _assetHolder.ProfileWindowSkin;
        _currentProfilText = LocalizationManager.Instance.GetString(LocalizationID.Trophies_profile_currentProfile);
        _profilAvailable = LocalizationManager.Instance.GetString(LocalizationID.Trophies_users_available);
		_titleText = LocalizationManager.Instance.GetString(LocalizationID.Title_profile);
		_newProfileText = LocalizationManager.Instance.GetString(LocalizationID.Profile_newProfile);
		_choiceButton = LocalizationManager.Instance.GetString(LocalizationID.Button_choice);
		_newButton = LocalizationManager.Instance.GetString(LocalizationID.Button_new);
		_createButton = LocalizationManager.Instance.GetString(LocalizationID.Profile_button_create);

        PRIREREN.Logger.Log("Loading profiles...");
        // A SaveManager failure leaves the empty list and a null current profile, which opens the
        // create view.
        try {	_allProfiles = PRIREREN.SaveManager.Instance.GetAllProfileNames();
		_currentProfile = PRIREREN.SaveManager.Instance.GetProfileName();} catch(System.Exception) {}
        PRIREREN.Logger.Log("...done");
		PRIREREN.Logger.Log("Current profile: " + _currentProfile + " (" + _allProfiles.Count + ")");
        // With no current profile, the window starts in the create view and focuses its input
        // field.
        _isCreateWindow = _isEnterCreate = _currentProfile == null;
      	// Row height is the DynamicText line height; e.g. a 600 px high background with 30 px
      	// lines gives 600*0.33/30 = 6.6, truncated to 6 rows.
      	float height = _skin.GetStyle("DynamicText").CalcSize(new GUIContent("WWWWWW")).y;
		_sizeScroll = (int)(_skin.GetStyle("WindowChoice").normal.background.height * _profileListHeight / height);
        allowDisplay();
    }
	
	public override void DrawPRIRERENWindow()
	{
		if(_dbg) {
			PRIREREN.Logger.Log("_isCreateWindow: " + _isCreateWindow);
			_dbg=false;
		}
		if (_isCreateWindow) 
		{
			// Each view takes its size from its own background texture and is centred on screen.
			_width = _skin.GetStyle("WindowCreate").normal.background.width;
			_height = _skin.GetStyle("WindowCreate").normal.background.height;
	        _top = (Screen.height - _height) * 0.5f;
	   		_left = (Screen.width - _width) * 0.5f;
			_windowRect = new Rect(_left, _top, _width, _height);
			GUILayout.BeginArea(_windowRect, _skin.GetStyle("WindowCreate"));
			profileWindowCreate(0);
			GUILayout.EndArea();
		}
		

		else
		{	
			_width = _skin.GetStyle("WindowChoice").normal.background.width;
			_height = _skin.GetStyle("WindowChoice").normal.background.height;
	        _top = (Screen.height - _height) * 0.5f;
	   		_left = (Screen.width - _width) * 0.5f;
			_windowRect = new Rect(_left, _top, _width, _height);
			GUILayout.BeginArea(_windowRect, _skin.GetStyle("WindowChoice"));
			profileWindowDisplay(0);
			GUILayout.EndArea();
		}
		// Drawn after the main view so it appears on top of it.
		if(_showPopup){
			GUIStyle style = _skin.GetStyle("PopupWindow");
			float width = style.normal.background.width;
			float height = style.normal.background.height;
       		float top = (Screen.height - height) * 0.5f;
   			float left = (Screen.width - width) * 0.5f;
			GUILayout.BeginArea(new Rect(left,top, width, height), style);
			PopupDelete(0);
			GUILayout.EndArea();			
		}
	}

	private void profileWindowCreate(int id)
	{
		// Any key press clears the previous creation error.
		if(Event.current.rawType == EventType.KeyDown)
		{
			_errorCreate = string.Empty;
		}
		GUILayout.BeginVertical();
		makeTitle();
		GUILayout.BeginVertical(GUILayout.Height(_width * _newProfileTextHeight));
		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal();
		GUILayout.Space(_width * _tabCurrentProfile);
		GUILayout.BeginVertical(GUILayout.Height(_height * _currentProfileHeight)); // ENTER A PROFILE NAME
		GUILayout.FlexibleSpace();
		GUILayout.Label(_newProfileText, _skin.GetStyle("StaticText"), 
			GUILayout.Width(_width * _newProfileScale));
		GUILayout.EndVertical();
		GUILayout.BeginVertical(GUILayout.Height(_height * _currentProfileHeight)); // DISPLAY Input Field
		
		GUILayout.FlexibleSpace();
		GUI.SetNextControlName("FocusMe");
		// Input is capped at 10 characters.
		string profile = GUILayout.TextField(_newProfile, 10, _skin.GetStyle("DynamicText"), GUILayout.Width(_width * _profileInput));
		if(profile.IndexOfAny(_badChars)<0)
		{
			_newProfile = profile;
		}
		if(_isEnterCreate)
		{
			_isEnterCreate = false;
			GUI.FocusControl("FocusMe");
		}
		GUILayout.EndVertical();
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.Label(_errorCreate, _skin.GetStyle("ErrorText"), GUILayout.Height(_width * _errorHeight)); // DISPLAY ERROR MESSAGE
		GUILayout.FlexibleSpace();
		GUILayout.EndVertical();
		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		float height = _width * _buttonScale[1];
		float width = _width * _buttonScale[0];
		GUILayoutOption[] layout = new GUILayoutOption[]{GUILayout.Width(width), GUILayout.Height(height)};
		// An empty name disables the button and, through the GUI.enabled check, the Enter and
		// Return shortcut as well.
		if (_newProfile.Length < 1) { GUI.enabled = false; }
		if(GUILayout.Button(_createButton, _skin.GetStyle("Button2"), layout ) || 
			(GUI.enabled && (Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Return)))) 
		
		{
			try 
			{
				// If SetProfileName throws, the window stays open and shows a localized error.
				PRIREREN.SaveManager.Instance.SetProfileName(_newProfile);
				closeWindow();
			}
			catch(System.Exception)
			{
				Debug.Log("SetProfileName failed");
				_errorCreate = LocalizationManager.Instance.GetString(LocalizationID.Profile_error_pseudo);
			}
		}
		// Restores the enabled state for controls drawn later in this pass.
		GUI.enabled = true;
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.Space(_width * _bottomFacebook);
		GUILayout.EndVertical();
		// The close button appears only when saved profiles exist; it returns to the choice view
		// with the selection reloaded from SaveManager.
		if(_allProfiles.Count != 0)
		{
			// GUI.Button coordinates are relative to the area; e.g. a 500 px high window puts a
			// 100 by 100 button at 810, 375.
			if (GUI.Button(new Rect(_height * _quitScale[0], _height * _quitScale[1], _height * _quitButtonScale[0], _height * _quitButtonScale[1]), string.Empty, _skin.GetStyle("Close"))) 
			{
				_currentProfile = PRIREREN.SaveManager.Instance.GetProfileName();
				_allProfiles = PRIREREN.SaveManager.Instance.GetAllProfileNames();
				_isCreateWindow = false;
			}
		}
	}

	private void profileWindowDisplay(int id)
	{
		GUILayoutOption[] layout = new GUILayoutOption[]{GUILayout.Width(_width), GUILayout.Height(_height)};
		GUILayout.BeginVertical(layout);
		makeTitle();
		GUILayout.BeginVertical(GUILayout.Height(_width * _profileTextHeight)); // DISPLAY CURRENT PROFILE
		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal();
		GUILayout.Space(_width * _tabCurrentProfile);
		GUILayout.BeginVertical(GUILayout.Height(_height * _currentProfileHeight));
		GUILayout.FlexibleSpace();
		GUILayout.Label(_currentProfilText, _skin.GetStyle("StaticText")); // DISPLAY "Current Profile"
		GUILayout.EndVertical();
		GUILayout.Space(_width * 0.03f);
		GUILayout.BeginVertical(GUILayout.Height(_height * _currentProfileHeight));
		GUILayout.FlexibleSpace();
		// Shows SaveManager's stored profile, not the row highlighted in the list.
		GUILayout.Label(PRIREREN.SaveManager.Instance.GetProfileName(), _skin.GetStyle("DynamicText")); // DISPLAY Name of the Profile
		GUILayout.EndVertical();
		GUILayout.FlexibleSpace();
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal();
		GUILayout.Space(_width * _tabCurrentProfile);
		GUILayout.Label(_profilAvailable, _skin.GetStyle("StaticText")); // DISPLAY "Users available"
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.EndVertical();
		GUILayout.FlexibleSpace();
		
		displayAvailableProfiles();
		GUILayout.BeginHorizontal();
		float height = _width * _buttonScale[1];
		float width = _width * _buttonScale[0];
		layout = new GUILayoutOption[]{GUILayout.Width(width), GUILayout.Height(height)};
		GUILayout.FlexibleSpace();
		GUILayout.BeginVertical(GUILayout.Height(_width * _bottomMarging));
		GUILayout.FlexibleSpace();
		if(GUILayout.Button(_newButton, _skin.GetStyle("Button1"), layout))// DISPLAY New button
		{
			// Clears the field and arms the focus flag for the next create view.
			_newProfile = string.Empty;
			_isCreateWindow = true;
			_isEnterCreate = true;
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndVertical();
		GUILayout.Space(_width * _interButton);
		// Disables both Choice and Delete until GUI.enabled is restored below.
		if(_currentProfile == null){ GUI.enabled = false;}
		GUILayout.BeginVertical();
		GUILayout.FlexibleSpace();
		if(GUILayout.Button(_choiceButton, _skin.GetStyle("Button2"), layout)) // DISPLAY Choice button
		{
			try
			{
				// Commits the highlighted profile and closes the window; a failure is only logged
				// and the window stays open.
				PRIREREN.SaveManager.Instance.SetProfileName(_currentProfile);
                    closeWindow();
			}
			catch(System.Exception)
			{
				Debug.Log("SetProfileName failed");
			}
			
		}
		GUILayout.FlexibleSpace();
		GUILayout.FlexibleSpace();
		GUILayout.EndVertical();
		GUILayout.Space(_width * _interButton * 0.4f);
		GUILayout.BeginVertical(GUILayout.Height(_width * _bottomMarging));
		GUILayout.FlexibleSpace();
		if(GUILayout.Button(LocalizationManager.Instance.GetString(LocalizationID.Profile_deleteProfile), _skin.GetStyle("Button1"), layout)) // DISPLAY Delete button
		{
			// Deletion waits for confirmation in PopupDelete.
			_showPopup = true;
		}
		GUILayout.FlexibleSpace();
		GUILayout.FlexibleSpace();
		GUILayout.FlexibleSpace();
		GUILayout.EndVertical();
		GUILayout.Space(_width * _interButton * 0.6f);
		GUI.enabled = true;
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.EndVertical();
	}
	
	private void PopupDelete(int id)
	{
		GUILayout.BeginVertical();
		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.Label(LocalizationManager.Instance.GetString(LocalizationID.Profile_warning_delete), _skin.GetStyle("DynamicText"));// Confirm delet profile
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.Label(_currentProfile, _skin.GetStyle("DynamicText"));// Current profile name
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.Label(LocalizationManager.Instance.GetString(LocalizationID.Profile_warning_check), _skin.GetStyle("DynamicText")); // delete check
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.FlexibleSpace();	
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();

		float height = _width * _buttonScale[1];
		float width = _width * _buttonScale[0];
		if(GUILayout.Button(LocalizationManager.Instance.GetString(LocalizationID.Dialog_yes), _skin.GetStyle("Button1"), 
			GUILayout.Width(width), GUILayout.Height(height)))// DISPLAY Yes button
		{
			try
			{
				// The list and selection are reloaded even when deletion fails, and the popup
				// closes either way; if no current profile remains, Choice and Delete become
				// disabled.
				PRIREREN.SaveManager.Instance.DeleteProfileName(_currentProfile);
			}
			catch(System.Exception)
			{
				Debug.Log("DeleteProfileName failed");
			}
			_allProfiles = PRIREREN.SaveManager.Instance.GetAllProfileNames();
			_currentProfile = PRIREREN.SaveManager.Instance.GetProfileName();
			_showPopup = false;
		}
		GUILayout.FlexibleSpace();
		if(GUILayout.Button(LocalizationManager.Instance.GetString(LocalizationID.Dialog_no), _skin.GetStyle("Button2"), 
			GUILayout.Width(width), GUILayout.Height(height)))// DISPLAY No button
		{
			_showPopup = false;
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.EndVertical();	
	}
	
	
	
	private void makeTitle()
	{
		float maskHeight = _width * _maskScale;
		GUILayout.Space(_width * _upMarging); 
		GUILayout.BeginHorizontal(GUILayout.Height(maskHeight)); //FisrtWrap
		GUILayout.FlexibleSpace();
		// Keeps the mask texture's aspect ratio at the title height.
		float maskWidth = maskHeight *  _assetHolder.ProfileMask.width /_assetHolder.ProfileMask.height;
		GUILayoutOption[] layout = new GUILayoutOption[]{GUILayout.Height(maskHeight), GUILayout.Width(maskWidth)};
		// The empty label reserves layout space, and the texture is drawn into its rect.
		GUILayout.Label(string.Empty, layout);
		GUI.DrawTexture(GUILayoutUtility.GetLastRect(), _assetHolder.ProfileMask);	// DISPLAY Mask Left
		GUILayout.BeginVertical(GUILayout.Height(maskHeight)); // Store Banner
		GUILayout.FlexibleSpace();
		GUILayout.Label(_titleText, _skin.GetStyle("Title")); // DISPLAY Title
		GUILayout.FlexibleSpace();
		GUILayout.EndVertical();
		GUILayout.Label(string.Empty, layout);
		Rect rect = GUILayoutUtility.GetLastRect();
		// Shifting x right by the width and negating the width mirrors the texture; e.g. x 100
		// with width 40 becomes x 140 with width -40, which covers the same 100 to 140 span.
		rect.x += maskWidth;
		rect.width *= -1;
		GUI.DrawTexture(rect, _assetHolder.ProfileMask); // DISAPLAY Mask Right
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal(); //FisrtWrap
	}
	
	private void displayAvailableProfiles()
	{
		GUILayout.BeginHorizontal(GUILayout.Height(_width * _profileListHeight));
		GUILayout.Space(_width * _tabCurrentProfile * 1.1f);
		GUILayout.BeginVertical();
		GUILayout.FlexibleSpace();
		// Always lays out _sizeScroll rows; slots past the end of the list become flexible space,
		// so the arrows stay in place.
		for(int i = _currentScrollPos; i < _currentScrollPos + _sizeScroll; ++i)
		{
			if(i >= _allProfiles.Count) { GUILayout.FlexibleSpace(); continue;}
			GUILayout.BeginHorizontal();
			// Clicking a row's toggle selects it; the row already selected keeps returning true,
			// which just reassigns the same name.
			if(GUILayout.Toggle(_currentProfile == _allProfiles[i], _allProfiles[i], _skin.GetStyle("DynamicText")))/// DISPLAY LIST OF EXITING PFOLIE
			{
				_currentProfile = _allProfiles[i];
			}
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndVertical();
		GUILayout.FlexibleSpace();
		GUILayout.BeginVertical();
		float height = _width * _arrowScale;
		float width = height * _skin.GetStyle("UpArrow").normal.background.width / _skin.GetStyle("UpArrow").normal.background.height;
		var layout = new GUILayoutOption[]{GUILayout.Width(width), GUILayout.Height(height)};
		// The disabled style is drawn as a toggle whose result is ignored, so it cannot scroll.
		if(_currentScrollPos <= 0)
		{
			GUILayout.Toggle(true, string.Empty, _skin.GetStyle("UpArrowDisabled"), layout); // DISPLAY arrow up disable
		}
		else if(GUILayout.Button(string.Empty, _skin.GetStyle("UpArrow"), layout))// DISPLAY arrow up able
		{
			_currentScrollPos--;
		}
		GUILayout.FlexibleSpace();
		// Down stays disabled once the last visible row reaches the end of the list; e.g. 8
		// profiles with 6 rows allow scroll positions 0 to 2, and at 2 rows 2 to 7 are shown.
		if(_currentScrollPos + _sizeScroll >= _allProfiles.Count)// DISPLAY arrow down disable
		{
			GUILayout.Toggle(true, string.Empty, _skin.GetStyle("DownArrowDisabled"), layout);
		}
		else if(GUILayout.Button(string.Empty, _skin.GetStyle("DownArrow"), layout))// DISAPLAY arrow down able
		{
			_currentScrollPos++;
		}
		GUILayout.EndVertical();
		GUILayout.Space(_height * _tabCurrentProfile);
		GUILayout.EndHorizontal();
	}
	
}

/*
 * Draws a trophy gallery screen with Unity's immediate-mode GUI and shows a popup when a trophy is
 * unlocked. Awake subscribes to the unlock event, finds the TrophiesAssetHolder and loads the
 * localized title and tab IDs. Start then builds the skin from that holder, so it depends on Awake
 * having run. Each OnGUI call lays out a vertical stack: the title between two mirrored images,
 * five tabs, and a 2x4 grid showing the selected tab's eight trophies. The back button is placed
 * with absolute coordinates after that stack.
 */
using UnityEngine;
using PRIREREN;

public class MenuTrophies : MonoBehaviour
{
	private TrophiesAssetHolder _assetHolder;
	
	private GUISkin _skin;
	
	/// <summary>
	/// Selected tab, 0 to 4; it picks which block of eight trophies the grid shows.
	/// </summary>
	private int _currentToggle = 0;
	
	/// <summary>
	/// Layout sizes, widths included, are fractions multiplied by Screen.height, so the layout
	/// scales with screen height.
	/// </summary>
	public float _topMarging = 0.03f;
	private string _titleText;
	public float _titleHeight = 0.12f;
	public float _titleWidth = 0.5f;
	
	private float _bottomTitle = 0.029f;
	
	private LocalizationID[] _toggleText;
	private float _toggleHeight = 0.098f;
	private float _bottomToggle = 0.045f;
	
	public float _interTrophy = 0.023f;
	public float _leftTrophies = 0.028f;
	public float _trophyHeight = 0.305f;
	public float _trophyWidth = 0.26f;
	public float _trophyScale = 0.18f;
	public float _trophyTitleHeight = 0.01f;
	public float _trophyDescHeight = 0.1f;
	
	public float _bottomMarging = 0.04f;
	
	public string _definition = "definition";
	public float _quitWidth = 0.67f;
	
	private string _cheatString;
	private bool _cheatInterface;
	
	void Awake()
	{
		// In the editor with no profile chosen, a fixed profile name is set before trophy data is
		// used below.
		if(Application.isEditor && SaveManager.Instance.GetProfileName() == null)
		{
			SaveManager.Instance.SetProfileName("EditorDebug");
		}
		
		// Removed again in OnDisable.
		SaveManager.Instance.Trophies.TrophyUnlocked += this.onTrophyUnlocked;
		
		_assetHolder = FindObjectOfType(typeof(TrophiesAssetHolder)) as TrophiesAssetHolder;
		
		_titleText = LocalizationManager.Instance.GetString(LocalizationID.TROPHY_TITLE);
		
		_toggleText = new LocalizationID[] {
			LocalizationID.TROPHY_TOGGLE_1, LocalizationID.TROPHY_TOGGLE_2, 
			LocalizationID.TROPHY_TOGGLE_3, LocalizationID.TROPHY_TOGGLE_4,
			LocalizationID.TROPHY_TOGGLE_5
		};	
	}
	
	private void Start()
	{
		GeneralSkin skinTools = FindObjectOfType(typeof(GeneralSkin)) as GeneralSkin;
		// Needs a GeneralSkin and a TrophiesAssetHolder in the scene; otherwise this line throws.
		_skin = skinTools.NormalizeSkin(_assetHolder.MenuTrophiesSkin);
	}
	
	private void OnDisable()
	{
		SaveManager.Instance.Trophies.TrophyUnlocked -= this.onTrophyUnlocked;
	}
	
	private void onTrophyUnlocked(int id)
	{
		Debug.Log("Trophy unlocked: " + id);
		
		// Reuses the existing popup component if there is one, rather than adding another for each
		// unlock.
		TrophyUnlockedWindow window = gameObject.GetComponent<TrophyUnlockedWindow>() ?? gameObject.AddComponent<TrophyUnlockedWindow>();
        window.DisplayTrophy(id);
	}
	
	void OnGUI()
	{
		// GUI.skin is global, so it is set again on every OnGUI call.
		GUI.skin = _skin;
		
		GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height));
		
		GUILayout.BeginVertical();
		
		GUILayout.Space(Screen.height * _topMarging);
		MakeTitle();
		GUILayout.Space(Screen.height * _bottomTitle);
		MakeToggle();
		GUILayout.Space(Screen.height * _bottomToggle);
		MakeTrophies();
		
		GUILayout.Space(Screen.height * _bottomMarging);
		
		GUILayout.EndVertical();
		
		GUILayout.EndArea();

		// Drawn after EndArea with an absolute Rect, so it stays out of the layout stack.
		makeBackButton();
	}
	
	private void MakeTitle()
	{
		float heigth = Screen.height * _titleHeight;
		
		GUILayout.BeginHorizontal(GUILayout.Height(heigth));
		
		GUILayout.FlexibleSpace();
		
		// Keeps the image's aspect ratio: a 200x400 texture at a height of 120 gets a width of 60.
		float docWidth = getWidthRatio(_assetHolder.TitleAmphore, heigth);
		
		GUILayoutOption[] inputOptions = new GUILayoutOption[]  
		{ 
			GUILayout.Width(docWidth),
			GUILayout.Height(heigth)
		};
		
		// An empty label reserves the space, and GetLastRect then returns that space for the
		// texture.
		GUILayout.Label(string.Empty, inputOptions);
		GUI.DrawTexture(GUILayoutUtility.GetLastRect(), _assetHolder.TitleAmphore);
		
		GUILayout.BeginVertical();
		GUILayout.FlexibleSpace();
		GUILayout.Label(_titleText, GUI.skin.GetStyle("Title_D56"),
			GUILayout.Width(Screen.height * _titleWidth), GUILayout.Height(heigth));
		GUILayout.FlexibleSpace();
		GUILayout.EndVertical();
		
		GUILayout.Label(string.Empty, inputOptions);		
		Rect reach = GUILayoutUtility.GetLastRect();
		// Moving x to the right edge and negating the width draws the second image flipped
		// horizontally.
		reach.x += reach.width;
		reach.width *= -1;
		GUI.DrawTexture(reach, _assetHolder.TitleAmphore);
		
		GUILayout.FlexibleSpace();
		
		GUILayout.EndHorizontal();
	}
	
	private float getWidthRatio(Texture texture, float height)
	{
		return height * texture.width / texture.height;
	}
	
	private void MakeToggle()
	{
		float height = Screen.height * _toggleHeight;
		// The first tab's background ratio sizes all five tabs.
		float width = getWidthRatio(GUI.skin.GetStyle("Toggle1_D16").normal.background, height);
		
		GUILayoutOption[] inputOptions = new GUILayoutOption[]  
		{ 
			GUILayout.Width(width),
			GUILayout.Height(height)
		};
		
		GUILayout.BeginHorizontal(GUILayout.Height(Screen.height * _toggleHeight));
		
		GUILayout.FlexibleSpace();
		for(int i = 0; i < 5; i++)
		{
			// The active tab's toggle keeps returning true, and a click on another tab makes that
			// tab's toggle return true, so exactly one tab stays selected.
			if(GUILayout.Toggle(_currentToggle == i, 
				LocalizationManager.Instance.GetString(_toggleText[i]),
				GUI.skin.GetStyle("Toggle" + (i+1) + "_D16"), inputOptions))
			{
				_currentToggle = i;
			}
		}
		GUILayout.FlexibleSpace();
		
		GUILayout.EndHorizontal();
	}
	
	private void MakeTrophies()
	{
		GUILayout.BeginVertical();
		
		for(int i = 0; i < 2; i++)
		{
			GUILayout.BeginHorizontal(GUILayout.Height(Screen.height * _trophyHeight));
			
			GUILayout.FlexibleSpace();
			
			GUILayout.Space(Screen.height * _leftTrophies);
			
			for (int j = 0; j < 4; j++)
			{
				GUILayout.Space(Screen.height * _interTrophy);
				// Tab 2, row 1, column 3 gives 16+4+3 = 23, which shows Trophy24.
				MakeOneTrophy(_currentToggle * 8 + i * 4 + j);
				GUILayout.Space(Screen.height * _interTrophy);
			}
			
			GUILayout.FlexibleSpace();
			
			GUILayout.EndHorizontal();
			
			GUILayout.FlexibleSpace();
		}
		
		GUILayout.EndVertical();
	}
	
	private void MakeOneTrophy(int id)
	{
		// Resource names, save data and localization keys use the id plus one. Both textures are
		// loaded again on every OnGUI call.
		Texture texture = Resources.Load("Trophies/Trophy" + (id + 1)) as Texture;
		Texture textureGray = Resources.Load("Trophies/Trophy" + (id + 1) + "_Grayscale") as Texture;
		
		float height = Screen.height * _trophyHeight;
		float width = Screen.height * _trophyWidth;
		
		GUILayoutOption[] inputOptions = new GUILayoutOption[]  
		{ 
			GUILayout.Width(width),
			GUILayout.Height(height)
		};
		
		GUILayout.BeginVertical(inputOptions);
		
		height = Screen.height * _trophyScale;
		// The width comes from the coloured texture and is used for the grayscale one too.
		width = getWidthRatio(texture, height);
		
		GUILayout.BeginHorizontal();	
			GUILayout.FlexibleSpace();
			
			bool isUnlocked = SaveManager.Instance.Trophies.IsUnlocked(id + 1);
			if(isUnlocked)
			{
				GUILayout.Label(texture, GUILayout.Width(width), GUILayout.Height(height));
			}
			else
			{
				GUILayout.Label(textureGray, GUILayout.Width(width), GUILayout.Height(height));
			}
			GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		
		// Saved and restored so that only locked trophies' name and description are drawn
		// disabled.
		bool enabledGUI = GUI.enabled;
		GUI.enabled = isUnlocked;
		GUILayout.Label(LocalizationManager.Instance.GetString("Trophy/" + (id + 1) + "/Name"), 
					GUI.skin.GetStyle("TrophyName_D16"),
			GUILayout.Width(Screen.height * _trophyWidth), 
			GUILayout.Height(Screen.height * _trophyTitleHeight));
		GUILayout.Label(LocalizationManager.Instance.GetString("Trophy/" + (id + 1) + "/Description"), GUI.skin.GetStyle("TrophyDefinition_UDT"),
			GUILayout.Width(Screen.height * _trophyWidth),
			GUILayout.Height(Screen.height * _trophyDescHeight));
		GUI.enabled = enabledGUI;
		
		GUILayout.FlexibleSpace();
		
		GUILayout.EndVertical();
	}
	
	private void makeBackButton()
	{
		// Scales from a 768-pixel reference height: a 100-pixel background becomes 200 at a screen
		// height of 1536.
		float heigth = GUI.skin.GetStyle("BackButton").normal.background.height * Screen.height / 768;
		float width = GUI.skin.GetStyle("BackButton").normal.background.width * heigth / GUI.skin.GetStyle("BackButton").normal.background.height;
		// The button sits left of centre by _quitWidth times the height, with a gap of a tenth of
		// its height below it.
		if(GUI.Button(new Rect(Screen.width * 0.5f - Screen.height * _quitWidth, Screen.height - heigth * 1.1f, width, heigth), string.Empty, GUI.skin.GetStyle("BackButton")))
		{
			GameSingleton.Instance.GotoMainMenu();
		}		
	}
}

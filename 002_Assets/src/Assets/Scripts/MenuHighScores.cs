/*
 * Draws a two-tab high-score screen, with mission scores on one tab and fight scores on the other,
 * using immediate-mode GUILayout sized from Screen.height. Awake finds the HighScoresAssetHolder
 * and loads the mission entries. Start runs after Awake and builds the normalized skin and
 * localized headers from that holder, so the order matters. Each OnGUI pass draws a headband, then
 * a score box whose columns displayBox fills per entry through small lambdas. It then draws two
 * tab toggles that swap _entries, the box style and the box texture, and finally a back button to
 * the main menu.
 */
using UnityEngine;
using PRIREREN;
using PRIREREN.Enums;

public class MenuHighScores : MonoBehaviour {
    /// <summary>
    /// Style name and background texture of the score box for the active tab; the tab toggles
    /// change them together.
    /// </summary>
    struct CurrentBox {
        public string _style;
        public Texture _texture;
    }

    /// <summary>
    /// These sizes are fractions of Screen.height: title width, row height, header row height,
    /// headband height, tab button width and the back button's offset from centre.
    /// </summary>
    public float _titleScale = 0.5f;
    public float _interColumn = 0.051f;
    public float _interTitleColumn = 0.070f;
    public float _columScale = 0.170f;
    public float _buttonScale = 0.300f;
    public float _quitScale = 0.63f;

    private string _titleText;
    /// <summary>
    /// Header labels per tab: index 0 holds five for the mission tab and index 1 holds four for the
    /// fight tab. _columnSize holds a matching width for each.
    /// </summary>
    private string[][] _columnText;
    private float[][] _columnSize;
    private string[] _buttonText;
    private GUISkin _skin;
    private CurrentBox _currentBox;
    private bool _fightPane = false;
    private HighScoresAssetHolder _assetHolder = null;
    private HighScores.ScoreEntry[] _entries;

    void Start() {
        GeneralSkin gs = GameObject.FindObjectOfType(typeof(GeneralSkin)) as GeneralSkin;
        // Relies on _assetHolder being set in Awake, which Unity calls before Start.
        _skin = gs.NormalizeSkin(_assetHolder.HighScoresSkin);
        _titleText = LocalizationManager.Instance.GetString(LocalizationID.HighScores);
        _columnText = new string[][] {new string[] {LocalizationManager.Instance.GetString(LocalizationID.Rank),
                                                    LocalizationManager.Instance.GetString(LocalizationID.Name),
                                                    LocalizationManager.Instance.GetString(LocalizationID.Difficulty),
                                                    LocalizationManager.Instance.GetString(LocalizationID.Mission),
                                                    LocalizationManager.Instance.GetString(LocalizationID.Score)},
                                      new string[] {LocalizationManager.Instance.GetString(LocalizationID.Rank),
                                                    LocalizationManager.Instance.GetString(LocalizationID.Name),
                                                    LocalizationManager.Instance.GetString(LocalizationID.Monsters),
                                                    LocalizationManager.Instance.GetString(LocalizationID.Score)}};
        _buttonText = new string[] {LocalizationManager.Instance.GetString(LocalizationID.Missions),
                                    LocalizationManager.Instance.GetString(LocalizationID.Fight)};
    }

    void Awake() {
        _assetHolder = GameObject.FindObjectOfType(typeof(HighScoresAssetHolder)) as HighScoresAssetHolder;
        // Column widths as fractions of Screen.height; each row has the same length as its header
        // row in _columnText.
        _columnSize = new float[][] {new float[] {0.200f, 0.155f, 0.230f, 0.370f, 0.180f},
                                     new float[] {0.230f, 0.160f, 0.230f, 0.245f}};
        _entries = SaveManager.Instance.HighScores.MissionEntries;
        _fightPane = false;
        _currentBox._texture = _assetHolder.HiBox;
        _currentBox._style = "MissionBox_D56";
    }

    /// <summary>
    /// Each delegate pulls one cell's text or image from a score entry, so one column routine can
    /// draw any field.
    /// </summary>
    delegate string MemberHandler(HighScores.ScoreEntry entry);
    delegate Texture TextureHandler(HighScores.ScoreEntry entry);

    /// <summary>
    /// Draws one column with one label per entry, all at the same fixed height so rows line up
    /// across the side-by-side columns.
    /// </summary>
    void displayColumn(MemberHandler handler, float columnSize) {
        GUILayout.BeginVertical();
        foreach (HighScores.ScoreEntry entry in _entries) {
            GUILayoutOption[] columnOptions = { GUILayout.Width(columnSize * Screen.height), GUILayout.Height(_interColumn * Screen.height) };
            GUILayout.Label(handler(entry), GUI.skin.GetStyle("TextBox_D14"), columnOptions);
        }
        GUILayout.EndVertical();
    }

    void displayColumnTexture(TextureHandler handler, float columnSize) {
        GUILayout.BeginVertical();
        foreach (HighScores.ScoreEntry entry in _entries) {
            GUILayoutOption[] columnOptions = { GUILayout.Width(columnSize * Screen.height), GUILayout.Height(_interColumn * Screen.height) };
            GUILayout.Label(handler(entry), GUI.skin.GetStyle("ImageBox_D20"), columnOptions);
        }
        GUILayout.EndVertical();
    }

    /// <summary>
    /// Lays out the box contents centred by flexible space: first a header row, then one column per
    /// field. Each header and its column share width index j, so the headers sit over their
    /// columns.
    /// </summary>
    void displayBox(int type) {
        GUILayout.FlexibleSpace();
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        for (int j=0; j<_columnText[type].Length; j++) {
            GUILayoutOption[] columnOptions = { GUILayout.Width(_columnSize[type][j]*Screen.height), GUILayout.Height(_interTitleColumn * Screen.height) };
            GUILayout.Label(_columnText[type][j], GUI.skin.GetStyle("TitleTextBox_D18"), columnOptions);
        }
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        displayColumn(x => x.PlayerName, _columnSize[type][0]);
        // Banner, difficulty and money textures are indexed by the entry's enum values, so each
        // array needs an element for every value that occurs.
        displayColumnTexture(x => _assetHolder.CivBannerTex[(int)x.Civilization], _columnSize[type][1]);
        if (type == 0) {
            displayColumnTexture(x => _assetHolder.Difficulty[(int)x.Difficulty], _columnSize[type][2]);
            displayColumn(x => LocalizationManager.Instance.GetString(x.MissionLocalizationID), _columnSize[type][3]);
            displayColumn(x => x.Score.ToString(), _columnSize[type][4]);
        } else {
            // On the fight tab, a money icon chosen by the entry's Difficulty is shown before the
            // score.
            displayColumnTexture(x => _assetHolder.Money[(int)x.Difficulty], _columnSize[type][2]);
            displayColumn(x => x.Score.ToString(), _columnSize[type][3]);
        }
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        GUILayout.FlexibleSpace();
    }

    void OnGUI() {
        GUI.skin = _skin;
        int height = (int)(Screen.height/1.55f);
		
        GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height));
        GUILayout.Space(Screen.height*0.01f);
        GUILayout.BeginVertical();

        // Headband
        GUILayout.BeginHorizontal(GUILayout.Height(_columScale * Screen.height));
        GUILayout.FlexibleSpace();
        // The headband column keeps its texture's aspect ratio at a height of _columScale *
        // Screen.height.
        GUILayoutOption[] options = { GUILayout.Width(_columScale * Screen.height * _assetHolder.Column.width / _assetHolder.Column.height),  GUILayout.Height(_columScale * Screen.height) };
        GUILayout.Label(string.Empty, options);
        GUI.DrawTexture(GUILayoutUtility.GetLastRect(), _assetHolder.Column);
        GUILayout.BeginVertical();
        GUILayout.FlexibleSpace();
        GUILayout.Label(_titleText, GUI.skin.GetStyle("LabelTitle_D56"), GUILayout.Width(Screen.height * _titleScale));
        GUILayout.FlexibleSpace();
        GUILayout.EndVertical();
        GUILayout.Label(string.Empty, options);
        Rect texRect = GUILayoutUtility.GetLastRect();
        // Shifting x by the width and negating the width draws the second column mirrored
        // horizontally.
        texRect.x += texRect.width;
        texRect.width = -texRect.width;
        GUI.DrawTexture(texRect, _assetHolder.Column);
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();

        // Sets the background of the scene object named BGScore on every GUI pass, to match the
        // active tab.
        GameObject GSBack = GameObject.Find("BGScore");
        GUITexture gt = GSBack.GetComponent("GUITexture") as GUITexture;
        gt.texture = _assetHolder.Background[_fightPane ? 1 : 0];

        // Box
        GUILayout.FlexibleSpace();

        // Box width keeps the box texture's aspect ratio. At Screen.height 768 the box height is
        // 495, and an 800x600 texture gives 495*800/600 = 660.
        int width = height * _currentBox._texture.width / _currentBox._texture.height;
        options = new GUILayoutOption[] {GUILayout.Width(width),  GUILayout.Height(height)};
        GUILayout.BeginVertical(GUI.skin.GetStyle(_currentBox._style), options);
        displayBox(_fightPane ? 1 : 0);
        GUILayout.EndVertical();

        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        // Buttons
        GUILayout.BeginHorizontal();
        float widthButton = Screen.height * _buttonScale;
        // Tab button height keeps the MissionDisable texture's aspect ratio at a width of
        // _buttonScale * Screen.height.
        options = new GUILayoutOption[] {GUILayout.Width(widthButton), GUILayout.Height(widthButton * _assetHolder.MissionDisable.height / _assetHolder.MissionDisable.width)};
        GUILayout.FlexibleSpace();
        // The toggles act as tabs. The active one returns true every frame and reloads its
        // entries, and clicking the other makes that one return true and switch tabs. Clicking the
        // active one returns false and leaves the state unchanged.
        if (GUILayout.Toggle(!_fightPane, _buttonText[0], GUI.skin.GetStyle("MissionButton_D28"), options)) {
            _entries = SaveManager.Instance.HighScores.MissionEntries;
            _currentBox._style = "MissionBox_D56";
            _currentBox._texture = _assetHolder.HiBox;
            _fightPane = false;
        }
        GUILayout.Space(Screen.height * 0.1f);
        if (GUILayout.Toggle(_fightPane, _buttonText[1], GUI.skin.GetStyle("FightButton_D28"), options)) {
            _entries = SaveManager.Instance.HighScores.CombatEntries;
            _currentBox._style = "FightBox";
            _currentBox._texture = _assetHolder.HiFightBox;
            _fightPane = true;
        }
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        GUILayout.FlexibleSpace();

        GUILayout.FlexibleSpace();
        GUILayout.EndVertical(); 
        GUILayout.EndArea();

        // back button
        float buttonHeight = GUI.skin.GetStyle("BackButton_D56").normal.background.height * Screen.height / 768;
        // The back button scales its background texture from a 768-pixel reference height and
        // keeps its aspect ratio: a 100-pixel-tall texture on a 1080 screen is about 141 pixels
        // tall.
        float buttonWidth = GUI.skin.GetStyle("BackButton_D56").normal.background.width * buttonHeight / GUI.skin.GetStyle("BackButton_D56").normal.background.height;
        // Placed _quitScale * Screen.height left of centre and 1.1 button heights above the bottom
        // edge.
        if (GUI.Button(new Rect(Screen.width * 0.5f - Screen.height * _quitScale, Screen.height - buttonHeight * 1.1f, buttonWidth, buttonHeight), string.Empty, GUI.skin.GetStyle("BackButton_D56"))) {
            GameSingleton.Instance.GotoMainMenu();
        }
    }
}

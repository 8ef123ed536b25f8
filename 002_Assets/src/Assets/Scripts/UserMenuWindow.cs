/*
 * In-game menu with options, load, save, close and return-to-title actions. TopBar adds it and
 * calls SetSaveAuthorization straight away; Start then sizes it from the skin's window background,
 * centres it and enables drawing. The options, load and save buttons replace this component with
 * another window on the same GameObject. Disabled load or save actions show a texture instead of a
 * button. Exit opens a yes/no popup and goes to the main menu only on yes.
 */
using System.Text;
using UnityEngine;
using PRIREREN;

public class UserMenuWindow : PRIRERENWindow
{
    /// <summary>
    /// Both are false until SetSaveAuthorization is called.
    /// </summary>
    private bool _saveEnabled, _loadEnabled;

// + + + + + + + + + + + + + + + + + + + + Methods

    private void Start()
    {
        // Start runs after OnEnable, so _assetHolder is already set here.
        _skin = _assetHolder.UserMenuWindowSkin;
        _width = _skin.window.normal.background.width;
        _height = _skin.window.normal.background.height;
        _top = (Screen.height - _height) / 2;
        _left = (Screen.width - _width) / 2;
        allowDisplay();
    }

    public override void DrawPRIRERENWindow()
    {
        GUI.skin = _skin;
        GUI.BeginGroup(new Rect(_left, _top, _width, _height), _skin.window);
        userMenuWindowDisplay(0);
        GUI.EndGroup();
    }

    private void userMenuWindowDisplay(int id)
    {
        // - Options button
        GUIStyle buttonStyle = _skin.GetStyle("ChargeButton");
        // Rows are placed at fractions of the height. For example, a 512-high window puts options
        // at 280, load at 72 and save at about 181.3.
        Rect buttonRect = new Rect(0, _height * 35/64, _width, buttonStyle.normal.background.height);
        // The button has no text; the label drawn over the same rectangle supplies it, so the text
        // sits on top of the button style.
        if (GUI.Button(buttonRect, string.Empty, buttonStyle))
        {
            // Cleared before Destroy because OnDisable reads it when the component goes.
            _playSoundAtEndup = false;
            this.gameObject.AddComponent<ParametersWindow>();
            Destroy(this);
        }
        GUI.Label(new Rect(0, _height * 35/64, _width, buttonStyle.normal.background.height), LocalizationManager.Instance.GetString(LocalizationID.PRIREREN_GEN_OPTIONS));

        // - Load button
        GUIStyle loadButtonStyle = _skin.GetStyle("ChargeButton");
        Rect loadButtonRect = new Rect(0, _height * 9 / 64, _width, loadButtonStyle.normal.background.height);
        if (_loadEnabled)
        {
            if (GUI.Button(loadButtonRect, string.Empty, loadButtonStyle))
            {
                _playSoundAtEndup = false;
                SaveLoadWindow load = this.gameObject.AddComponent<SaveLoadWindow>();
                // SetMode gets false here and true for the save button below.
                load.SetMode(false);
                Destroy(this);
            }
        }
        else
        {
            GUI.DrawTexture(loadButtonRect, _assetHolder.LoadButtonDisabledTex);
        }
        GUI.Label(new Rect(0, _height * 9 / 64, _width, loadButtonStyle.normal.background.height), LocalizationManager.Instance.GetString(LocalizationID.GENERAL_BTN_LOAD));

        // - Save button
        GUIStyle saveButtonStyle = _skin.GetStyle("SaveButton");
        // The height is taken from the load style's background, not from saveButtonStyle.
        Rect saveButtonRect = new Rect(0, _height * 17 / 48, _width, loadButtonStyle.normal.background.height);
        if (_saveEnabled)
        {
            if (GUI.Button(saveButtonRect, string.Empty, saveButtonStyle))
            {
                _playSoundAtEndup = false;
                SaveLoadWindow save = this.gameObject.AddComponent<SaveLoadWindow>();
                save.SetMode(true);
                Destroy(this);
            }
        }
        else
        {
            GUI.DrawTexture(saveButtonRect, _assetHolder.SaveButtonDisabledTex);
        }
        GUI.Label(new Rect(0, _height * 17 / 48, _width, loadButtonStyle.normal.background.height), LocalizationManager.Instance.GetString(LocalizationID.GENERAL_BTN_SAVE));

        // - Close button
        if (GUI.Button(new Rect(_width - 75, _height - 65, 65, 55), string.Empty))
        {
            closeWindow();
        }

        // - Exit button
        GUIStyle exitButtonStyle = _skin.GetStyle("QuitButton");
        if (GUI.Button(new Rect(55, _height * 9 / 12 + 6, 126, 76), string.Empty, exitButtonStyle))
        {
            // The popup is added to the same GameObject, and the answer comes back through
            // onYesNoConformationForExit.
            StandardYesNoPopUp popup = this.gameObject.AddComponent<StandardYesNoPopUp>();
            popup.SetTextToDisplay(LocalizationManager.Instance.GetString(LocalizationID.GENERAL_WARNING_TO_TITLE_SCREEN), false);
            popup.YesNoButtonClicked += new StandardYesNoPopUp.YesNoButtonClickedHandler(onYesNoConformationForExit);
        }
        // This label spans 12/16 of the width, unlike the full-width labels above.
        GUI.Label(new Rect(0, _height * 9 / 12, _width * 12 / 16, loadButtonStyle.normal.background.height), LocalizationManager.Instance.GetString(LocalizationID.GENERAL_BTN_TITLE));

    }

    public void SetSaveAuthorization(bool saveEnabled, bool loadEnabled)
    {
        _saveEnabled = saveEnabled;
        _loadEnabled = loadEnabled;
    }



    private void onYesNoConformationForExit(bool answer)
    {
        // A "no" answer does nothing, so the menu stays open. A "yes" stops the board music if a
        // player is found, then leaves for the main menu.
        if (answer)
        {
            BoardDualAudioPlayer musicPlayer = FindObjectOfType(typeof(BoardDualAudioPlayer)) as BoardDualAudioPlayer;
            if (musicPlayer != null) musicPlayer.StopPlaying();
            GameSingleton.Instance.GotoMainMenu();
        }
    }
}

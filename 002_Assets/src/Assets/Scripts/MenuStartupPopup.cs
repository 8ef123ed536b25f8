/*
 * Shows a centred yes/no popup with a localized startup question. Start sizes the popup from the
 * skin's background, centres it and enables display. Yes creates a rules manager on easy
 * difficulty, starts a ScenarioRome1_1 with it, stops the menu music and loads the BoardGame
 * scene. No only closes the popup.
 */
using UnityEngine;
using System;

public class MenuStartupPopup : PRIRERENWindow
{
  #region class_constructor
  public MenuStartupPopup()
    : base()
  {

  }
  #endregion


  public void Start()
  {
    _skin = _assetHolder.StandardPopupSkin;
    _width = _skin.window.normal.background.width;
    _height = _skin.window.normal.background.height;

    _top = (Screen.height - _height) / 2;
    _left = (Screen.width - _width) / 2;

    allowDisplay();
  }

  public override void DrawPRIRERENWindow()
  {
    GUI.skin = _skin;

    GUI.BeginGroup(new Rect(_left, _top, _width, _height),_skin.window);
    MenuStartupPopupDisplay(0);
    GUI.EndGroup();
  }

  void MenuStartupPopupDisplay(int id)
  {
    // Main container
    int width = Convert.ToInt32(_width * 28f) / 32;
    int height = Convert.ToInt32(_height * 24f) / 32;
    GUI.BeginGroup(new Rect(_width * 2f / 32f, _height * 4f / 32f, width, height));

    // Text
    int textWidth = width;
    // The question fills the top half of the container.
    int textHeight = height/2;
    GUI.Label(new Rect(0, 0, textWidth, textHeight), LocalizationManager.Instance.GetString(LocalizationID.MENU_STARTUP_POPUP_QUESTION));

    // yes button
    GUIStyle buttonStyle = _skin.GetStyle("YesButton");

    int yesButtonHeight = height / 3;
    // The button is a third of the container high and keeps its style background's aspect ratio;
    // 64 px high on a 200x100 background gives 128 px wide.
    int yesButtonWidth = yesButtonHeight * buttonStyle.normal.background.width / buttonStyle.normal.background.height;
    if (GUI.Button(new Rect(0, height - yesButtonHeight, yesButtonWidth, yesButtonHeight), LocalizationManager.Instance.GetString(LocalizationID.YES), buttonStyle))
    {
      // The rules manager is created first because the scenario is built with it.
      PRIREREN.BoardRulesManager boardRulesManager = GameSingleton.Instance.CreateBoardRulesManager(false, PRIREREN.Enums.Difficulty.Easy);
      GameSingleton.Instance.StartScenario(new PRIREREN.Scenarii.ScenarioRome1_1(PRIREREN.Enums.Difficulty.Easy, boardRulesManager));
      //Call to the game scene load
      MusicPlayer musicPlayer = FindObjectOfType(typeof(MusicPlayer)) as MusicPlayer;
      musicPlayer.StopPlaying();

      Application.LoadLevel("BoardGame");
    }

    // no button
    GUIStyle NoButtonStyle = _skin.GetStyle("NoButton");

    int noButtonHeight = height / 3;
    int noButtonWidth = noButtonHeight * NoButtonStyle.normal.background.width / NoButtonStyle.normal.background.height;
    // The No button sits in the bottom-right corner of the container, mirroring Yes on the left.
    if (GUI.Button(new Rect(width - noButtonWidth, height - noButtonHeight, noButtonWidth, noButtonHeight), LocalizationManager.Instance.GetString(LocalizationID.NO), NoButtonStyle))
    {
      closeWindow();
    }

    // render
    GUI.EndGroup();
  }
}

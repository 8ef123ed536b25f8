/*
 * Shows the end-of-mission window. A splash picture sits beside a localized title, the victory
 * text, the main goals with the overall game score, and the accomplished annex goals with each
 * goal's own score. SetDefinition must be called before drawing, because every layout pass reads
 * the definition. Start sizes and centres the window from the skin. The close button returns to
 * the campaign menu, unless DisplayHighScorePopUp was called; then it opens a score popup whose
 * exit leads to the high-score menu. Both exits stop the board music if it is present and reset
 * the puzzle before loading a scene.
 */
using UnityEngine;
using System.Collections.Generic;

using PRIREREN;
using PRIREREN.Enums;
using PRIREREN.Scenarii;

public class MissionClearedWindow : PRIRERENWindow
{
  #region class_variables
  private Scenario.MissionClearedWindowDefinition _definition;
  /// <summary>
  /// Set by DisplayHighScorePopUp; it decides which of the two exits the close button takes.
  /// </summary>
  private bool _hasBeenRegistered;
  #endregion

  #region class_constructor
  public MissionClearedWindow()
  {

  }
  #endregion

  void Start()
  {
    _skin = _assetHolder.MissionClearedWindowSkin;
    _width = _skin.window.normal.background.width;
    _height = _skin.window.normal.background.height;

    _top = (Screen.height - _height) / 2;
    _left = (Screen.width - _width)/2;

    allowDisplay();
  }

  public override void DrawPRIRERENWindow()
  {
    GUI.skin = _skin;
    GUILayout.BeginArea(new Rect(_left, _top, _width, _height),_skin.window);
    missionClearedWindowDisplay(0);
    GUILayout.EndArea();
  }

  //constants
  public float _heightContent = 0.81f;
  public float _textWidth = 0.87f;
  public float _goalHeight = 0.08f;

  void missionClearedWindowDisplay(int id)
  {
    // Main container vertical
    GUILayout.BeginVertical();
    // Flexible spaces above and below centre the content row vertically.
    GUILayout.FlexibleSpace();

    // Content container horizontal
    float splashPictureHeight = _height * _heightContent;
    float splashPictureWidth;
    // The content row is 0.81 of the window height; a 500-high window gives 405 px.
    GUILayout.BeginHorizontal(GUILayout.Height(_height * _heightContent));
    GUILayout.FlexibleSpace();

    // Splash texture
    Texture texture = Resources.Load(_definition.SplashPicturePath) as Texture;
    // The splash keeps the texture's aspect ratio at that height; a 1024x768 texture gives 540 px
    // wide at 405 high.
    splashPictureWidth = splashPictureHeight * texture.width / texture.height;
    Rect rect = GUILayoutUtility.GetRect(splashPictureWidth, splashPictureHeight);
    GUI.DrawTexture(rect, texture);

    GUILayout.FlexibleSpace();

    // Text container vertical
    MakeText();

    GUILayout.FlexibleSpace();
    // content end
    GUILayout.EndHorizontal();

    GUILayout.FlexibleSpace();

    // main container end
    GUILayout.EndVertical();

    // Coordinates are relative to the open layout area, so the button sits 75 px from the right
    // edge and 55 px from the bottom edge.
    if (GUI.Button(new Rect(_width - 75f, _height - 55f, 65f, 55f), string.Empty))
    {
      if (!_hasBeenRegistered)
      {
        closeWindow();
      }
      else
      {
        // The popup is added to this GameObject; leaving the scene waits for its exit event,
        // handled in onScorePopUpClosed.
        StandardInfoPopUp sInfoPopUp = gameObject.AddComponent<StandardInfoPopUp>();
        sInfoPopUp.SetTextToDisplay(LocalizationManager.Instance.GetString(LocalizationID.SCORE_SUBMITED,
                                                                   GameSingleton.Instance.Score.ToString()), false);
        sInfoPopUp.ExitButtonClicked += onScorePopUpClosed;
      }
    }
  }

  void MakeText()
  {
    // Text Area
    GUILayout.BeginVertical(GUILayout.Width(_height * _textWidth));

    // title
    GUILayout.Label(LocalizationManager.Instance.GetString(LocalizationID.MISSION_VICTORY), _skin.GetStyle("Title"), GUILayout.Height(_height * 0.1f));
    GUILayout.FlexibleSpace();
    // victory text
    GUILayout.Label(LocalizationManager.Instance.GetString(_definition.VictoryText));

    GUILayout.FlexibleSpace();


    List<Scenario.VisualGoalContainer> goalsToDisplay = _definition.MainGoals;


    // Main goal
    GUILayout.BeginVertical();
    // A heading is drawn only when its list has entries, so empty sections take no space.
    if (goalsToDisplay.Count > 0)
    {
      GUILayout.BeginVertical();
      GUILayout.Label(LocalizationManager.Instance.GetString(LocalizationID.CHECKING_MAIN_GOAL) + " :", _skin.GetStyle("Subtitle"));
      foreach (Scenario.VisualGoalContainer goal in goalsToDisplay)
      {
        MakeGoalText(goal, true);
      }
      GUILayout.EndVertical();
    }

    goalsToDisplay = _definition.AnnexGoalsAccomplished;


    //annex goals
    if (goalsToDisplay.Count > 0)
    {
      GUILayout.BeginVertical();
      // The horizontal group with trailing flexible space keeps the annex subtitle left-aligned.
      GUILayout.BeginHorizontal();
      GUILayout.Label(LocalizationManager.Instance.GetString(LocalizationID.CHECKING_ANNEX_GOAL) + " :", _skin.GetStyle("Subtitle"));
      GUILayout.FlexibleSpace();
      GUILayout.EndHorizontal();


      foreach (Scenario.VisualGoalContainer goal in goalsToDisplay)
      {
        MakeGoalText(goal, false);
      }
      GUILayout.EndVertical();
    }

    GUILayout.EndVertical();

    GUILayout.FlexibleSpace();

    GUILayout.EndVertical();
  }

  void MakeGoalText(Scenario.VisualGoalContainer goal, bool isMainGoal)
  {
    // Each goal row is at least 0.08 of the window height, which is 40 px at 500.
    float goalHeight = _height * _goalHeight;
    GUILayout.BeginHorizontal(GUILayout.MinHeight(goalHeight));
    GUILayout.BeginVertical();
    GUILayout.FlexibleSpace();
    GUILayout.Label(_assetHolder.ScoreTexture, GUILayout.Height(_height * _goalHeight));
    GUILayout.FlexibleSpace();
    GUILayout.EndVertical();

    GUILayout.BeginHorizontal();

    GUILayout.BeginVertical();
    GUILayout.FlexibleSpace();
    GUILayout.Label(LocalizationManager.Instance.GetString(goal.GoalLabel), _skin.GetStyle("GoalLabel"), GUILayout.Width(256));
    GUILayout.FlexibleSpace();
    GUILayout.EndVertical();

    GUILayout.FlexibleSpace();

    GUILayout.BeginVertical();
    GUILayout.FlexibleSpace();
    // Main goals show the overall game score, while annex goals show their own score.
    GUILayout.Label(isMainGoal ? GameSingleton.Instance.Score.ToString() : goal.Score.ToString(), _skin.GetStyle("Score"), GUILayout.Width(64));
    GUILayout.FlexibleSpace();
    GUILayout.EndVertical();

    GUILayout.EndHorizontal();
    GUILayout.EndHorizontal();
  }

  public void SetDefinition(Scenario.MissionClearedWindowDefinition definition)
  {
    _definition = definition;
  }

  public void DisplayHighScorePopUp()
  {
    _hasBeenRegistered = true;
  }

  void onScorePopUpClosed()
  {
    // Calls the base close directly so the overridden close, which loads the campaign menu, is
    // bypassed in favour of the high-score menu.
    base.closeWindow();
    BoardDualAudioPlayer musicPlayer = FindObjectOfType(typeof(BoardDualAudioPlayer)) as BoardDualAudioPlayer;
    if (musicPlayer != null)
    {
      musicPlayer.StopPlaying();
    }

    GameSingleton.Instance.InitPuzzle(null);
    Application.LoadLevel("Menu_HighScores");
  }

  /// <summary>
  /// Any closeWindow call on this window ends by loading the campaign menu scene, after stopping
  /// the board music if one is found.
  /// </summary>
  protected override void closeWindow()
  {
    base.closeWindow();
    BoardDualAudioPlayer musicPlayer = FindObjectOfType(typeof(BoardDualAudioPlayer)) as BoardDualAudioPlayer;
    if (musicPlayer != null)
    {
      musicPlayer.StopPlaying();
    }
    GameSingleton.Instance.InitPuzzle(null);
    Application.LoadLevel("Menu_Campaign");
  }
}

/*
 * Shows the mission briefing: a splash picture, the mission title and short description, and lists
 * of main and collectable goals, all read from the current scenario through ScenariiManager. Start
 * centers the window using its skin's background size. The picture and texts are placed in fixed
 * GUI groups, while the goal lists use GUILayout. Because of that, the goal area's position is
 * measured inside the groups, and the layout area is opened after the groups close. A button near
 * the bottom-right corner closes the window.
 */
using System;
using System.Collections.Generic;
using PRIREREN;
using PRIREREN.Scenarii;
using static PRIREREN.Scenarii.Scenario;
using Rect = UnityEngine.Rect;
using Texture = UnityEngine.Texture;
using Vector2 = UnityEngine.Vector2;

public class EnteringMissionWindow : PRIRERENWindow
{
    #region Constructor

    public EnteringMissionWindow() : base() { }

    #endregion

    #region Unity Callbacks

    void Start()
    {
        _skin = _assetHolder.EnteringMissionWindowSkin;
        _width = _skin.window.normal.background.width;
        _height = _skin.window.normal.background.height;
        _top = (UnityEngine.Screen.height - _height) / 2;
        _left = (UnityEngine.Screen.width - _width) / 2;
        allowDisplay();
    }

    public override void DrawPRIRERENWindow()
    {
        UnityEngine.GUI.skin = _skin;
        UnityEngine.GUI.BeginGroup(new Rect(_left, _top, _width, _height), _skin.window);

        enteringMissionWindowDisplay(0);

        UnityEngine.GUI.EndGroup();
    }

    /// <summary>
    /// Affiche les élements propres à cette fenetre.
    /// </summary>
    private void enteringMissionWindowDisplay(int id)
    {
        // This is the screen position of the window's origin, used later to convert the goal
        // area's screen position back to window coordinates.
        Vector2 positionInUnityCoordinates = UnityEngine.GUIUtility.GUIToScreenPoint(new Vector2(0, 0));

        //Calcul des proportions du Groupe
        int groupwidth = Convert.ToInt32(_width * 58f / 64);
        // The group spans 58/64 by 52/64 of the window and is offset 3/64 across and 7/64 down.
        int groupheight = Convert.ToInt32(_height * 52f / 64);

        UnityEngine.GUI.BeginGroup(new Rect(_width * 3f / 64f, _height * 7f / 64f, groupwidth, groupheight));

        QuestWindowDefinition entr = ScenariiManager.Instance.Scenario.CurrentEnteringWindowDefinition;

        // The splash picture is loaded from Resources on every draw, and a missing picture throws.
        Texture enteringMissionWindowTexture = UnityEngine.Resources.Load(entr.MissionSplashPicturePath) as Texture;
        if (enteringMissionWindowTexture == null)
            throw new System.Exception("[MissionClearedWindow] couldn't find following splash picture: " + entr.MissionSplashPicturePath);


        int enteringMissionWindowHeight = groupheight;
        // The picture fills the group height and keeps its aspect ratio.
        int enteringMissionWindowWidth = enteringMissionWindowHeight * enteringMissionWindowTexture.width / enteringMissionWindowTexture.height;
        UnityEngine.GUI.DrawTexture(new Rect(0, 0, enteringMissionWindowWidth, enteringMissionWindowHeight), enteringMissionWindowTexture);

        //Calcul des proportions de la boite pour les textes
        int descriptionGroupwidth = groupwidth * 42 / 64;
        int descriptionGroupheight = groupheight;

        // The text column takes the right-hand 42/64 of the group, over the right part of the
        // picture area.
        UnityEngine.GUI.BeginGroup(new Rect(groupwidth - descriptionGroupwidth, 0, descriptionGroupwidth, descriptionGroupheight));

        UnityEngine.GUI.Label(new Rect(0, 0, descriptionGroupwidth, descriptionGroupheight * 8 / 64),
            LocalizationManager.Instance.GetString(entr.MissionTitle),
            _skin.GetStyle("Title"));

        //Label description courte
        UnityEngine.GUI.Label(new Rect(0, descriptionGroupheight * 10 / 64, descriptionGroupwidth, descriptionGroupheight * 224 / 64)
            , LocalizationManager.Instance.GetString(entr.MissionAnnexe), this._skin.GetStyle("MissionDescription"));

        //Goals Label
        int goalLabelHeight = descriptionGroupheight * 28 / 64;
        int goalLabelWidth = descriptionGroupwidth * 56 / 64;
        int marginWidth = descriptionGroupwidth * 6 / 64;
        // The goal area starts at 65% of the column height; it is 28/64 of the column tall and
        // 56/64 wide.
        Rect goalLabelRect = new Rect(0, descriptionGroupheight * 0.65f, goalLabelWidth, goalLabelHeight);

        UnityEngine.GUI.BeginGroup(goalLabelRect);

        // This empty group exists only to read the screen position of the goal area's origin.
        Vector2 positionInUnityCoordinatesArea = UnityEngine.GUIUtility.GUIToScreenPoint(new Vector2(0, 0));

        UnityEngine.GUI.EndGroup();

        UnityEngine.GUI.EndGroup();
        // All three inner groups are closed so the GUILayout area is positioned relative to the
        // window. If the window origin is at screen (400,200) and the goal origin at (700,420),
        // the area opens at (300,220).
        UnityEngine.GUI.EndGroup();

        UnityEngine.GUILayout.BeginArea(new Rect(positionInUnityCoordinatesArea.x - positionInUnityCoordinates.x
            , positionInUnityCoordinatesArea.y - positionInUnityCoordinates.y, goalLabelWidth, goalLabelHeight));
        UnityEngine.GUILayout.BeginVertical();

        UnityEngine.GUILayout.Label(LocalizationManager.Instance.GetString(LocalizationID.PrimaryGoal),
            _skin.GetStyle("GoalTitle"));

        // Only each entry's string Value is drawn; the nested boolean key is not used here.
        List<KeyValuePair<KeyValuePair<bool, bool>, string>> goals = ScenariiManager.Instance.Scenario.GetMainGoalsLabelForDisplay();

        for (int i = 0; i < goals.Count; i++)
        {
            UnityEngine.GUILayout.BeginHorizontal();
            // An empty label of fixed width indents each goal by 6/64 of the column width.
            UnityEngine.GUILayout.Label(string.Empty, UnityEngine.GUILayout.Width(marginWidth));
            UnityEngine.GUILayout.Label(goals[i].Value);
            UnityEngine.GUILayout.EndHorizontal();
        }

        List<KeyValuePair<KeyValuePair<bool, bool>, string>> goalsAnnex = ScenariiManager.Instance.Scenario.GetAnnexGoalsLabelForDisplay();

        // The collectable heading appears only when there is at least one annex goal.
        if (goalsAnnex.Count > 0)
        {
            UnityEngine.GUILayout.Label(LocalizationManager.Instance.GetString(LocalizationID.CollectableGoal),
                _skin.GetStyle("GoalTitle"));

            for (int i = 0; i < goalsAnnex.Count; i++)
            {
                UnityEngine.GUILayout.BeginHorizontal();
                UnityEngine.GUILayout.Label(string.Empty, UnityEngine.GUILayout.Width(marginWidth));
                UnityEngine.GUILayout.Label(goalsAnnex[i].Value);
                UnityEngine.GUILayout.EndHorizontal();
            }
        }

        // The flexible space pushes the goal lists to the top of the area.
        UnityEngine.GUILayout.FlexibleSpace();

        UnityEngine.GUILayout.EndVertical();
        UnityEngine.GUILayout.EndArea();

        // The close button sits at a fixed pixel offset from the bottom-right corner; for an
        // 800x600 window it is at (695,535).
        if (UnityEngine.GUI.Button(new Rect(_width - 105, _height - 65, 65, 55), string.Empty))
        {
            closeWindow();
        }
    }

    #endregion

}

/*
 * Shows the outcome of a strategic event: its name, picture, result text and an info box drawn by
 * drawInfosRect. While GameSingleton holds a puzzle rule manager, it also shows the puzzle score.
 * SetEvent stores the event, and nothing is drawn until it is set. Start reads the size from the
 * skin once, while the position is recomputed on every draw. The close button raises
 * EventResultWindowClosed and then closes the window.
 */
using PRIREREN;
using Rect = UnityEngine.Rect;
using System;
using UnityEngine;

public class EventResultWindow : EventWindow
{
    #region Constructor
    
    public EventResultWindow() : base() { }
    #endregion

    #region Events

    //Évènement levé lorsque la fenêtre "EventResult" est fermée.
    public delegate void EventWindowClosedHandler();
    public event EventWindowClosedHandler EventResultWindowClosed;

    #endregion

    #region Unity Callbacks
    
    void Start()
    {
        _skin = _assetHolder.EventWindowSkin;
        _width = _skin.window.normal.background.width;
        _height = _skin.window.normal.background.height;
         
        allowDisplay();
    }

    public override void DrawPRIRERENWindow()
    {
        // The window is re-centered on every draw, so it follows screen size changes.
        _top = (Screen.height - _height) / 2;
        _left = (Screen.width - _width) / 2;
        if (_currentEvent != null)
        {
            UnityEngine.GUI.skin = _skin;
            UnityEngine.GUI.BeginGroup(new Rect(_left, _top, _width, _height), _skin.window);

            eventWindowDisplay(0);

            UnityEngine.GUI.EndGroup();
        }
    }

    /// <summary>
    /// Affiche le nom, l'image et le résultat de l'évènement courant.
    /// </summary>
    private void eventWindowDisplay(int id)
    {
        //Calcul des proportions du Groupe
        int groupwidth = Convert.ToInt32(_width * 6f / 9);
        // The group is 6/9 of the width and 54/64 of the height, centered horizontally and
        // starting 1/16 of the height down.
        int groupheight = Convert.ToInt32(_height * 54f / 64);

        UnityEngine.GUI.BeginGroup(new Rect((_width - groupwidth) / 2, _height / 16f, groupwidth, groupheight));

        UnityEngine.GUI.Label(new Rect(0, 0, groupwidth, groupheight / 8)
            , _currentEvent.Name.OutputString
            , _skin.GetStyle("EventName"));

        Texture eventImage = _assetHolder.EventWindowVisuals[_currentEvent.TypeID];
        // The picture spans the group width below the name label, with its height set by aspect
        // ratio.
        UnityEngine.GUI.DrawTexture(new Rect(0, groupheight / 8, groupwidth, groupwidth * eventImage.height / eventImage.width)
            , eventImage);

        // The result text runs from 28/64 of the group height down to the group's bottom.
        UnityEngine.GUI.Label(new Rect(0, groupheight * 28 / 64, groupwidth, groupheight * 36 / 64)
            , _currentEvent.ResultText.OutputString);

        int infosRectheight = groupheight;
        int infoBoxwidth = groupwidth;
        int infoBoxheight = infosRectheight * 2 / 9;

        // The info box is 2/9 of the group height and starts 1.43 box heights above the bottom;
        // for a 540-tall group the box is 120 pixels tall and spans 368.4 to 488.4.
        UnityEngine.GUI.BeginGroup(new Rect(0, infosRectheight - (infoBoxheight * 1.43f), infoBoxwidth, infoBoxheight));

        drawInfosRect(new Rect(0, 0, infoBoxwidth, infoBoxheight));

        UnityEngine.GUI.EndGroup();

        UnityEngine.GUI.EndGroup();

        if (UnityEngine.GUI.Button(new Rect(_width * 23f / 32, _height * 57f / 64, 61.57f, 52.17f), string.Empty))
        {
            // Listeners are notified before the window closes.
            EventResultWindowClosed();
            closeWindow();
        }

        if (GameSingleton.Instance.PuzzleRuleManager != null)
        {
            // The score strip is 62 pixels tall and sits 113 pixels above the window bottom; the
            // flexible spaces center the score texture and value horizontally.
            GUILayout.BeginArea(new Rect(0, _height - 113, _width, 62));

            GUILayout.BeginHorizontal();

            GUILayout.FlexibleSpace();

            GUILayout.Label(_assetHolder.ScoreTexture, GUILayout.Height(62));

            GUILayout.BeginVertical();

            GUILayout.FlexibleSpace();

            GUILayout.Label(GameSingleton.Instance.PuzzleRuleManager.Result.Score.ToString(), _skin.GetStyle("Score"));

            GUILayout.FlexibleSpace();

            GUILayout.EndVertical();

            GUILayout.FlexibleSpace();

            GUILayout.EndHorizontal();

            GUILayout.EndArea();
        }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Définie l'Évènement a afficher
    /// </summary>
    /// <param name="eventToDisplay"></param>
    public void SetEvent(StrategicEvent eventToDisplay)
    {
        _currentEvent = eventToDisplay;
    }
    #endregion
}

/*
 * End window for the player's defeat: it draws a title and a description, then on closing stops
 * the board music, clears the puzzle and loads a menu scene. initializeWindow picks a generic
 * defeat text index once; DrawSubset replaces that text with the current scenario's failure text
 * whenever one is set. WasFreeMode must be called before the window closes to choose the solo
 * menu; left unset, _wasFreeMode is false and the campaign menu loads.
 */
using System;
using PRIREREN;
using PRIREREN.Scenarii;
using UnityEngine;

public class HumanPlayerDefeatWindow : EndWindow
{
    #region Attributes

    private bool _wasFreeMode;
    private int _defeatTextIndex;

    #endregion

    #region Constructor
    public HumanPlayerDefeatWindow()
        : base()
    {
    }
    #endregion

    #region Public Methods

    public void WasFreeMode(bool wasFreeMode)
    {
        _wasFreeMode = wasFreeMode;
    }

    #endregion

    #region Abstract Implementations

    protected override void initializeWindow()
    {
        setSkinToDisplay(false);

        _defeatTextIndex = RandomGenerator.Instance.Next(5);
    }

    protected override void DrawSubset(Rect usableRect)
    {
        int usableWidth = Convert.ToInt32(usableRect.width);
        int usableHeight = Convert.ToInt32(usableRect.height);

        // Title takes 6/32 of the height, a 1/32 gap follows and the description fills the
        // remaining 25/32; a height of 320 gives 60, 10 and 250.
        int titleHeight = usableHeight * 6 / 32;
        GUI.Label(new Rect(0, 0, usableWidth, titleHeight), LocalizationManager.Instance.GetString(LocalizationID.ID_PLAYER_DEFEAT), _skin.GetStyle("Title"));

        string defeatText = "PlayerDefeat/" + _defeatTextIndex + "/Description";
        // A non-empty failure text from the scenario's current entering window takes precedence
        // over the random generic one; both are localization keys.
        if (ScenariiManager.Instance.Scenario.CurrentEnteringWindowDefinition != null
            && !string.IsNullOrEmpty(ScenariiManager.Instance.Scenario.CurrentEnteringWindowDefinition.MissionFailureDisplay))
            defeatText = ScenariiManager.Instance.Scenario.CurrentEnteringWindowDefinition.MissionFailureDisplay;

        int descriptionHeight = usableHeight - (titleHeight + usableHeight * 1 / 32);
        GUI.Label(new Rect(0, usableHeight - descriptionHeight, usableWidth, descriptionHeight), LocalizationManager.Instance.GetString(defeatText));
    }

    #endregion

    protected override void closeWindow()
    {
        base.closeWindow();
        // The music player may not be present in the scene, hence the null check.
        BoardDualAudioPlayer musicPlayer = FindObjectOfType(typeof(BoardDualAudioPlayer)) as BoardDualAudioPlayer;
        if (musicPlayer != null)
        {
            musicPlayer.StopPlaying();
        }
        GameSingleton.Instance.InitPuzzle(null);
        Application.LoadLevel(_wasFreeMode ? "Menu_Solo" : "Menu_Campaign");
    }
}

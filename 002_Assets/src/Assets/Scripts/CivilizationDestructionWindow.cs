/*
 * Shows the screen for a destroyed civilization inside the shared EndWindow frame. It uses the
 * defeat background, three stacked title lines and a long text chosen by civilization and by
 * whether the current player is CPU-driven. The caller sets the civilization through
 * SetDefeatedCivilization, which also plays the destruction sound. EndWindow's Start then calls
 * initializeWindow, and its drawing hands DrawSubset the text column.
 */
using System;
using PRIREREN;
using PRIREREN.Enums;
using UnityEngine;


public class CivilizationDestructionWindow : EndWindow
{
    #region Attributes

    private CivilizationType _defeatedCivilization;

    #endregion

    #region Constructor
    public CivilizationDestructionWindow()
        : base()
    {
    }
    #endregion

    #region Public Methods

    public void SetDefeatedCivilization(CivilizationType defeatedCivilization)
    {
        // DrawSubset builds both of its localization keys from this value, so it has to be set
        // before the window draws; otherwise the enum's default value is used.
        _defeatedCivilization = defeatedCivilization;

        _assetHolder.audio.PlayOneShot(_assetHolder.SoundCivilizationDestruction, SaveManager.Instance.SoundVolume);
    }

    #endregion

    #region Abstract Implementations

    protected override void initializeWindow()
    {
        // Passing false makes EndWindow draw its defeat texture rather than the victory one.
        setSkinToDisplay(false);

    }

    protected override void DrawSubset(Rect usableRect)
    {
        int usableWidth = Convert.ToInt32(usableRect.width);
        int usableHeight = Convert.ToInt32(usableRect.height);

        //Calcul des proportions du 1er groupe
        int width1 = usableWidth;
        int height1 = (usableHeight * 11 / 32);

        GUI.BeginGroup(new Rect(0, 0, width1, height1));

        GUI.Label(new Rect(0, 0, width1, height1 / 3), LocalizationManager.Instance.GetString(LocalizationID.Defeat_TeachTitle), _skin.GetStyle("LongTitle"));

        GUI.Label(new Rect(0, height1 / 3, width1, height1 / 3), LocalizationManager.Instance.GetString(LocalizationID.Defeat_Title), _skin.GetStyle("LongTitle"));

        GUI.Label(new Rect(0, height1 * 2 / 3, width1, height1 / 3), LocalizationManager.Instance.GetString(_defeatedCivilization.ToString() + "/Name"), _skin.GetStyle("LongTitle"));

        GUI.EndGroup();


        //Calcul des proportions du 2ème groupe
        int width2 = usableWidth;
        int height2 = (usableHeight * 19 / 32);

        // This text fills the bottom 19/32 of the column, so with a height of 320 it runs from 130
        // to 320. Its key is "Defeat/<civilization>/AI" or "Defeat/<civilization>/Player",
        // depending on the current player.
        GUI.Label(new Rect(0, usableHeight - height2, width2, height2), LocalizationManager.Instance.GetString("Defeat/" + _defeatedCivilization.ToString()
            + (_boardRulesManager.GetCurrentPlayer().CPUDriven ? "/AI" : "/Player")));
    }

    #endregion

}

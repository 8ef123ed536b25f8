/*
 * Plays a list of localized dialog lines one at a time. Each line shows the speaker's portrait on
 * the left or right, and its text is revealed at a fixed rate. SetTextsToDisplay or
 * DisplayRestrictorFailedWarning must fill the list before the first draw, because drawing indexes
 * it directly. Update grows the revealed character count every frame. A click anywhere on the
 * window first completes the current line, then moves to the next one, and on the last line closes
 * the window.
 */
using System;
using System.Collections.Generic;
using PRIREREN;
using UnityEngine;

public class DialogWindow : PRIRERENWindow
{
    #region Attributes

    /// <summary>
    /// Index into _textsList of the line being shown.
    /// </summary>
    private int _textIndex = 0;
    private List<PRIREREN.Scenarii.Scenario.DialogDefinition> _textsList;
    /// <summary>
    /// Kept as a float so Update can add fractional amounts; it is rounded and clamped to the text
    /// length when drawing.
    /// </summary>
    private float _currentTextDisplayedChars = 0;
    /// <summary>
    /// At 100 characters per second, a 250-character line is fully revealed after 2.5 seconds.
    /// </summary>
    private float _DISPLAYED_CHARS_PER_SECOND = 100;

    #endregion

    #region Constructor

    public DialogWindow() : base() { }

    #endregion

    #region Unity Callbacks

    void Start()
    {
        _skin = _assetHolder.DialogWindowSkin;
        // The window takes its size from the skin's background texture and is centered on screen.
        _width = _assetHolder.DialogWindowSkin.window.normal.background.width;
        _height = _assetHolder.DialogWindowSkin.window.normal.background.height;
        _top = (Screen.height - _height) / 2;
        _left = (Screen.width - _width) / 2;
        allowDisplay();
    }

    public override void DrawPRIRERENWindow()
    {
        GUI.skin = _skin;
        GUI.BeginGroup(new Rect(_left, _top, _width, _height), _skin.window);

        dialogWindowDisplay(0);

        GUI.EndGroup();
    }

    void dialogWindowDisplay(int id)
    {
        int groupWidth = Convert.ToInt32(_width * 22f / 32);
        // The content group takes 22/32 of the width and 27/32 of the height and is centered; with
        // a height of 320 the group is 270 pixels tall and starts 25 pixels down.
        int groupHeight = Convert.ToInt32(_height * 27f / 32);
        int groupHeightIndicator = Convert.ToInt32((_height - groupHeight) / 2.0f);
        
        GUI.BeginGroup(new Rect((_width - groupWidth) / 2, groupHeightIndicator, groupWidth, groupHeight));

        Texture speakerTexture = null;

        if (_textsList[_textIndex].LeftPosition)
        {
            speakerTexture = Resources.Load(_textsList[_textIndex].Character) as Texture;
        }
        else
        {
            // A speaker on the right first looks for a "<Character>_right" resource and falls back
            // to the plain portrait.
            speakerTexture = Resources.Load(_textsList[_textIndex].Character + "_right") as Texture;
            if (speakerTexture == null)
            {
                speakerTexture = Resources.Load(_textsList[_textIndex].Character) as Texture;
            }
        }


        if (speakerTexture == null)
            throw new Exception("[DialogWindow] could't find character texture: " + _textsList[_textIndex].Character);

        int characterGroupHeight = groupHeight;
        // The portrait fills the group height and keeps its aspect ratio; a 200x400 texture drawn
        // 270 pixels high becomes 135 pixels wide.
        int characterGroupWidth = characterGroupHeight * speakerTexture.width / speakerTexture.height;

        // For a speaker on the right, the rect starts at the group's right edge with a negative
        // width, so the portrait extends leftward and is drawn mirrored.
        GUI.DrawTexture(new Rect(_textsList[_textIndex].LeftPosition ? 0 : groupWidth, 0,
            _textsList[_textIndex].LeftPosition ? characterGroupWidth : -characterGroupWidth, characterGroupHeight), speakerTexture);

        int descriptionGroupWidth = groupWidth * 44 / 64;
        int descriptionGroupHeight = groupHeight;

        // The text column takes 44/64 of the group width, on the side opposite the portrait.
        Rect descriptionGroupRect = new Rect(_textsList[_textIndex].LeftPosition ? groupWidth - descriptionGroupWidth : 0, 0, descriptionGroupWidth, descriptionGroupHeight);

        GUI.BeginGroup(descriptionGroupRect);

        int speakerLabelHeight = descriptionGroupHeight * 5 / 32;

        GUI.Label(new Rect(0, 0, descriptionGroupWidth, speakerLabelHeight), _textsList[_textIndex].Name, _textsList[_textIndex].LeftPosition ? _skin.GetStyle("LeftSpeakerName") : _skin.GetStyle("RightSpeakerName"));

        int messageLabelHeight = descriptionGroupHeight * 26 / 32;

        // Clamping to the text length keeps Substring in range once Update has counted past the
        // end of the line.
        GUI.Label(new Rect(0, descriptionGroupHeight - messageLabelHeight, descriptionGroupWidth, messageLabelHeight),
            _textsList[_textIndex].Text.Substring(0, Mathf.Min(Convert.ToInt32(_currentTextDisplayedChars), _textsList[_textIndex].Text.Length)), _textsList[_textIndex].LeftPosition ? _skin.GetStyle("LeftSpeakerText") : _skin.GetStyle("RightSpeakerText"));

        GUI.EndGroup();


        GUI.EndGroup();

        // An invisible button the size of the whole window turns any click into the three-way
        // choice below.
        if (GUI.Button(new Rect(0, 0, _width, _height), string.Empty, _skin.GetStyle("InvisibleButton")))
        {
            if (_currentTextDisplayedChars < _textsList[_textIndex].Text.Length)
            {
                _currentTextDisplayedChars = _textsList[_textIndex].Text.Length;
            }
            else if (_textIndex >= _textsList.Count - 1)
            {
                closeWindow();
            }
            else
            {
                _textIndex = (_textIndex + 1) % _textsList.Count;
                _currentTextDisplayedChars = 0;
            }
        }
    }

    #endregion

    #region Public Methods

    public void SetTextsToDisplay(List<PRIREREN.Scenarii.Scenario.DialogDefinition> textsList)
    {
        _textsList = new List<PRIREREN.Scenarii.Scenario.DialogDefinition>();

        foreach (PRIREREN.Scenarii.Scenario.DialogDefinition dial in textsList)
        {
            // The text and name keys are replaced by their localized strings, while Character
            // stays a resource path for Resources.Load.
            _textsList.Add(new PRIREREN.Scenarii.Scenario.DialogDefinition(LocalizationManager.Instance.GetString(dial.Text), dial.Character
                , LocalizationManager.Instance.GetString(dial.Name), dial.LeftPosition));
        }
    }

    public void DisplayRestrictorFailedWarning(PRIREREN.Scenarii.Scenario.RestrictorDialogDefinition text)
    {
        _textsList = new List<PRIREREN.Scenarii.Scenario.DialogDefinition>();
        // A random entry of ErrorPrefixe is localized and put before the warning text with a blank
        // line between; text.Text itself is appended as given.
        _textsList.Add(new PRIREREN.Scenarii.Scenario.DialogDefinition(LocalizationManager.Instance.GetString(
            text.ErrorPrefixe[RandomGenerator.Instance.Next(text.ErrorPrefixe.Count)]) + "\n\n" + text.Text,
            text.Character, LocalizationManager.Instance.GetString(text.Name), text.LeftPosition));
    }

    private void Update()
    {

        // Scaling by Time.deltaTime makes the reveal speed independent of the frame rate.
        _currentTextDisplayedChars += _DISPLAYED_CHARS_PER_SECOND * Time.deltaTime;
    }

    #endregion
}

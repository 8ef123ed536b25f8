/*
 * Lets the player save the current game, or load or delete an existing save, depending on the mode
 * set by SetMode. Start reads the skin, centres the window and fills _currentIndexList with one
 * header per ID from SaveManager. The list is reloaded only there and after a deletion. Each draw
 * shows up to six headers starting at _savesListPosition, the details of the selected header, and
 * buttons that depend on the mode. Deletion goes through a StandardYesNoPopUp added to the same
 * GameObject, whose answer arrives in onYesNoConfirmationForSaveDestruction.
 */
using System;
using PRIREREN;
using PRIREREN.Scenarii;
using UnityEngine;

public class SaveLoadWindow : PRIRERENWindow
{
	/// <summary>
	/// This is the number of list rows shown and, in save mode, the header count at which the save
	/// button turns disabled.
	/// </summary>
	private const int _MAX_SAVE_NUMBER = 6;

	bool _saveMode = false;
	string _comment = string.Empty;
	/// <summary>
	/// The header picked in the list; it drives the details box, the comment shown in load mode and
	/// which buttons are enabled.
	/// </summary>
	private SaveHeader _selectedSave = null;

	private System.Collections.Generic.List<SaveHeader> _currentIndexList = new System.Collections.Generic.List<SaveHeader>();
	/// <summary>
	/// Index in _currentIndexList of the first header shown in the list.
	/// </summary>
	int _savesListPosition = 0;

	private void Start()
	{
		_skin = _assetHolder.SaveLoadWindowSkin;
		
		_height = _skin.window.normal.background.height;
		_width = _skin.window.normal.background.width;

		_top = (Screen.height - _height) / 2.0f;
		_left = (Screen.width - _width) / 2.0f;

		// SetMode must be called before Start for the default comment to be filled in, since
		// SetMode itself clears _comment.
		refreshHeadersList();
		if(_saveMode)
		{
			_comment = DefautNameSave;
		}
		allowDisplay();
	}
	
	public string DefautNameSave
	{
		get
		{
			// The current turn, " - " and the localized mission title; at turn 12 this is "12 - "
			// followed by that title.
			return GameSingleton.Instance.BoardRulesManager.BoardState.CurrentTurn + " - " + LocalizationManager.Instance.GetString(ScenariiManager.Instance.Scenario.MissionTitleLocalizationID);
		}
	}

	public override void DrawPRIRERENWindow ()
	{
		GUI.skin = _skin;
		GUI.BeginGroup(new Rect(_left, _top, _width, _height), _skin.window);
		saveLoadWindowDisplay(0);
		GUI.EndGroup();
	}

	private void saveLoadWindowDisplay(int id)
	{
		// Main panel size.
		int width = Convert.ToInt32(_width * 111.0f / 128.0f);
		// The main panel is 111/128 by 105/128 of the window, offset by 16/256 and 18/256; a
		// 512x512 window gives a 444x420 panel at (32, 36).
		int height = Convert.ToInt32(_height * 105.0f / 128.0f);
		GUI.BeginGroup(new Rect(_width * 16.0f / 256.0f, _height * 18.0f / 256.0f, width, height));
			// Title section.
			int titleWidth = width;
			int titleHeight = height / 12;
			GUI.Label(new Rect((width-titleWidth)/2, 0, titleWidth, titleHeight), _saveMode ? LocalizationManager.Instance.GetString(LocalizationID.SaveWindowTitle) : LocalizationManager.Instance.GetString(LocalizationID.LoadWindowTitle), _skin.GetStyle("Title"));

			// Content section.
			int contentHeight = height * 68 / 128;
			int contentWidth = width - (width * 2 / 256);
			GUI.BeginGroup(new Rect(width * 2 / 256, (float)(height * 16 / 128), contentWidth, contentHeight));
				// Saves list.
				int savesListWidth = contentWidth * 150 / 256;
				int savesNumberInList = _MAX_SAVE_NUMBER;
				// Each of the six rows takes a sixth of the content height, and its width follows
				// the SaveClickableZone background ratio. A 420-high panel gives content 223 high
				// and rows 37 high.
				int saveEntryHeight = contentHeight / savesNumberInList;
				int saveEntryWidth = saveEntryHeight * _skin.GetStyle("SaveClickableZone").normal.background.width / _skin.GetStyle("SaveClickableZone").normal.background.height;
				
				int listHeight = contentHeight;
				GUI.BeginGroup(new Rect(0, 0, savesListWidth, listHeight ));

				bool atLeastOneSave = false;

				int iSaveHeader = 0;
				// The loop runs min(6, Count - _savesListPosition) times: 9 headers at position 2
				// show 6 rows, and 8 headers at position 3 show 5.
				while (iSaveHeader < ((savesNumberInList + _savesListPosition < _currentIndexList.Count) ? savesNumberInList : _currentIndexList.Count - _savesListPosition))
				{
					// In save mode autosaves are not listed, but the row counter still advances,
					// so every other header keeps the row of its list position.
					if(_saveMode && _currentIndexList[iSaveHeader + _savesListPosition].AutoSave)
					{
						++iSaveHeader;
						continue;
					}

					atLeastOneSave = true;

					GUI.BeginGroup(new Rect(0, saveEntryHeight * iSaveHeader, saveEntryWidth, saveEntryHeight));
					// The selected header is drawn as a plain texture instead of a button, so
					// clicking it again does nothing; headers are compared by reference.
					if(_selectedSave == _currentIndexList[iSaveHeader + _savesListPosition])
					{
						GUI.DrawTexture(new Rect(0, 0, saveEntryWidth, saveEntryHeight), _assetHolder.SelectedSaveTexture);
					}
					else if(GUI.Button(new Rect(0, 0, saveEntryWidth, saveEntryHeight), string.Empty, _skin.GetStyle("SaveClickableZone")))
					{
						_assetHolder.audio.PlayOneShot(_assetHolder.SoundStandardPressButton, SaveManager.Instance.SoundVolume);
						_selectedSave = (_currentIndexList[iSaveHeader + _savesListPosition]);
						// Picking a save copies its comment into _comment, which in save mode
						// becomes the text area's content.
						_comment = _selectedSave.Comment;
					}
					
					string fullLabel;
					if(_currentIndexList[iSaveHeader + _savesListPosition].AutoSave)
					{
						fullLabel = LocalizationManager.Instance.GetString(LocalizationID.AutoSaveLabel);
					}
					else
					{
						fullLabel = getCommentForSave(iSaveHeader + _savesListPosition);
					}

					string labelForDisplay;
					int removedCharacters = 0;
					Vector2 size;
					// Cuts one character per pass until the label renders at most 240 screen
					// pixels wide. The first pass cuts nothing, so removedCharacters ends one
					// above the number of characters cut: a label that fits after cutting 3 leaves
					// it at 4. The ellipsis is added whenever at least one character was cut.
					do
					{
						labelForDisplay = fullLabel.Substring(0, fullLabel.Length - removedCharacters);
						++removedCharacters;
						size = _skin.GetStyle("SaveClickableZoneTitle").CalcScreenSize(_skin.GetStyle("SaveClickableZoneTitle").CalcSize(new GUIContent(labelForDisplay)));
					}
					while (size.x > 240);
					if (removedCharacters > 1) 
					{
						labelForDisplay += "...";
					}

					GUI.Label(new Rect(saveEntryWidth/32, 0, saveEntryWidth*30/32, saveEntryHeight), 
					          labelForDisplay, _skin.GetStyle("SaveClickableZoneTitle"));
					GUI.EndGroup();
					++iSaveHeader;
				}

				if(!atLeastOneSave)
				{
					GUI.Label(new Rect(0, 0, savesListWidth, listHeight), LocalizationManager.Instance.GetString(LocalizationID.NoSaveAvailable), _skin.GetStyle("SaveCommentField"));
				}

				GUI.EndGroup();

				// Details box and buttons.
				int detailsWidth = contentWidth - savesListWidth;
				int detailsHeight = contentHeight;
				GUI.BeginGroup(new Rect(contentWidth - detailsWidth, 0, detailsWidth, detailsHeight));
					int titleDetailsSheight = detailsHeight *6 / 32;
					GUI.Label(new Rect(detailsWidth/32, 0, detailsWidth*30/32, titleDetailsSheight), LocalizationManager.Instance.GetString(LocalizationID.SaveDetailsTitle), _skin.GetStyle("SaveDetailsTitle"));
					if(_selectedSave != null)
					{
						// The creation date uses the "g" format (short date and time) of the
						// culture whose ID is the profile's LocaleID.
						GUI.Label(new Rect(detailsWidth/16, titleDetailsSheight, detailsWidth*28/32, detailsHeight - titleDetailsSheight), 
						          _selectedSave.CreationDate.ToString("g", System.Globalization.CultureInfo.GetCultureInfo((int)SaveManager.Instance.LocaleID)) + "\n" +
								  LocalizationManager.Instance.GetString(LocalizationID.SaveProfileName) + " " + _selectedSave.ProfileName + "\n" +
						          LocalizationManager.Instance.GetString(LocalizationID.SaveCivilization) + " " + _selectedSave.PlayingCiv + "\n" +
						          LocalizationManager.Instance.GetString(LocalizationID.SaveMission) + " " + LocalizationManager.Instance.GetString(_selectedSave.MissionNameIndex) + "\n" +
						          LocalizationManager.Instance.GetString(LocalizationID.SaveTurn) + " " + _selectedSave.TurnNumber + "\n" +
						          LocalizationManager.Instance.GetString(LocalizationID.SaveScore) + " " + _selectedSave.Score.ToString(), _skin.GetStyle("SaveDetailsLabel"));
					}
				GUI.EndGroup();
		GUI.EndGroup();

		// Buttons.
		int buttonsWidth = width;
		// The button strip takes the bottom 25/128 of the main panel.
		int buttonsHeight = height * 25 / 128;
		GUI.BeginGroup(new Rect(0, height - buttonsHeight, buttonsWidth, buttonsHeight));
			
			if (_saveMode)
			{
				// Play Button.
				int saveButtonHeight = buttonsHeight * 11 / 16;
				int saveButtonWidth = saveButtonHeight * _skin.GetStyle("SaveButton").normal.background.width / _skin.GetStyle("SaveButton").normal.background.height;
				Rect saverButtonRect = new Rect(0, buttonsHeight * 3 / 16, saveButtonWidth, saveButtonHeight);
				// Saving is allowed only while fewer than six headers exist, autosaves included.
				if(_currentIndexList.Count < _MAX_SAVE_NUMBER)
				{
					if(GUI.Button(saverButtonRect, string.Empty, _skin.GetStyle("SaveButton")))
					{
						// A new header carrying the typed comment is passed to
						// GameSingleton.SaveState, and the header it returns becomes the selection
						// before the window closes.
						_selectedSave = new SaveHeader(false);
						_selectedSave.Comment = _comment.Length > 0 ? _comment : string.Empty;
						_selectedSave = GameSingleton.Instance.SaveState(_selectedSave);
						closeWindow();
					}
				}
				else
				{
					GUI.DrawTexture(saverButtonRect, _assetHolder.AntiClockwiseButtonDisabledTex);
				}
				GUI.Label(saverButtonRect, LocalizationManager.Instance.GetString(LocalizationID.SaveButton), _skin.GetStyle("ButtonsText"));
				
				// Delete Button.
				int destroyButtonHeight = buttonsHeight * 11 / 16;
				int destroyButtonWidth = destroyButtonHeight * _skin.GetStyle("DestroyButton").normal.background.width / _skin.GetStyle("DestroyButton").normal.background.height;
				Rect destroyButtonRect = new Rect(buttonsWidth - destroyButtonWidth, buttonsHeight * 7 / 32, destroyButtonWidth, destroyButtonHeight);
				// Deleting needs a selection; without one, the disabled texture is drawn in the
				// button's place.
				if(_selectedSave == null)
				{
					GUI.DrawTexture(destroyButtonRect, _assetHolder.ClockwiseButtonDisabledTex);
				}
				else if(GUI.Button(destroyButtonRect, string.Empty, _skin.GetStyle("DestroyButton")))
				{
						createYesNoPopUpForErase();
				}
				GUI.Label(destroyButtonRect, LocalizationManager.Instance.GetString(LocalizationID.DeleteButton), _skin.GetStyle("ButtonsText"));
			}
			else
			{
				// Play Button.
				int playButtonHeight = buttonsHeight * 11 / 16;
				int playButtonWidth = playButtonHeight * _skin.GetStyle("SaveButton").normal.background.width / _skin.GetStyle("SaveButton").normal.background.height;
				Rect playButtonRect = new Rect(0, buttonsHeight * 3 / 16, playButtonWidth, playButtonHeight);
						
				// Destroy Button.
				int eraseButtonHeight = buttonsHeight * 11 / 16;
				int eraseButtonWidth = eraseButtonHeight * _skin.GetStyle("DestroyButton").normal.background.width / _skin.GetStyle("DestroyButton").normal.background.height;
				Rect eraseButtonRect = new Rect(buttonsWidth - eraseButtonWidth, buttonsHeight * 7 / 32, eraseButtonWidth, eraseButtonHeight);
				
				if(_selectedSave != null)
				{
					// Play.
					if(GUI.Button(playButtonRect, string.Empty, _skin.GetStyle("SaveButton")))
					{
						// We reset the music.
						MusicPlayer musicPlayer = FindObjectOfType(typeof(MusicPlayer)) as MusicPlayer;
						// Any MusicPlayer found in the scene is stopped before loading; if none
						// exists, the load goes ahead.
						if(musicPlayer != null)
						{
							musicPlayer.StopPlaying();
						}
						// Loads the selected save by ID and starts it, then removes this component
						// directly instead of going through closeWindow.
						GameSingleton.Instance.LoadAndStart(SaveManager.Instance.LoadFromID(_selectedSave.ID) as GameSingleton);
						Destroy(this);
					}
					
					// Delete.
					if(!_selectedSave.AutoSave)
					{
						// In load mode autosaves can be loaded but not deleted, so their delete
						// button is drawn disabled.
						if(GUI.Button(eraseButtonRect, string.Empty, _skin.GetStyle("DestroyButton")))
						{
							createYesNoPopUpForErase();
						}
					}
					else
					{
						GUI.DrawTexture(eraseButtonRect, _assetHolder.ClockwiseButtonDisabledTex);
					}
				}
				else
				{
					GUI.DrawTexture(playButtonRect, _assetHolder.AntiClockwiseButtonDisabledTex);
					GUI.DrawTexture(eraseButtonRect, _assetHolder.ClockwiseButtonDisabledTex);
				}
				
				GUI.Label(playButtonRect, LocalizationManager.Instance.GetString(LocalizationID.LoadButton), _skin.GetStyle("ButtonsText"));
				GUI.Label(eraseButtonRect, LocalizationManager.Instance.GetString(LocalizationID.DeleteButton), _skin.GetStyle("ButtonsText"));
			}
		GUI.EndGroup();

		// Comment section.
		int commentWidth = contentWidth;
		int commentHeight = height *3 / 32;
		int commentLeftPadding = width / 128;

		// The comment box sits at 95/128 of the panel height and spans the panel width minus a
		// 1/128 left padding.
		Rect commentRect = new Rect(commentLeftPadding, height*95/128, width - commentLeftPadding, height*9 / 128);
		if(_saveMode)
		{
			GUI.Label(new Rect(width * 2 / 256, width * 39 / 64, commentWidth, commentHeight), LocalizationManager.Instance.GetString(LocalizationID.SaveCommentTitle), _skin.GetStyle("SaveCommentFieldTitle"));
			// Naming the text area and focusing it on every draw keeps keyboard input in the
			// comment field, which accepts at most 32 characters.
			GUI.SetNextControlName("FocusMe");
			_comment = GUI.TextArea(commentRect, _comment, 32, _skin.GetStyle("SaveCommentField"));
			GUI.FocusControl("FocusMe");
		}
		else if(_selectedSave != null)
		{
			GUI.Label(commentRect, _selectedSave.Comment, _skin.GetStyle("SaveCommentField"));
		}
		// Closes the main panel group opened at the top of this method.
		GUI.EndGroup();
				
		// Close Button.
		if (GUI.Button(new Rect(_width - 75.0f, _height - 65.0f, 65.0f, 55.0f), string.Empty))
		{
			// The close button is fixed at 65x55 pixels, 75 and 65 pixels in from the window's
			// right and bottom edges, and shuts the window without saving or loading.
			closeWindow();
		}
	}

	/// <summary>
	/// Switching mode clears the comment; in save mode Start fills in the default name afterwards.
	/// </summary>
	public void SetMode(bool willBeSaveMode)
	{
		_saveMode = willBeSaveMode;
		_comment = string.Empty;
	}

	private void refreshHeadersList()
	{
		// Rebuilds the list from scratch in the order of SaveManager's IDs, one header per ID.
		_currentIndexList.Clear();
		foreach(int saveID in SaveManager.Instance.GetAllID())
		{
			_currentIndexList.Add(SaveManager.Instance.GetSaveHeaderFromIndex(saveID));
		}
	}

	private void onYesNoConfirmationForSaveDestruction(bool answer)
	{
		if(answer)
		{
			// Deletes by the selected header's ID and drops the selection, because that save no
			// longer exists.
			SaveManager.Instance.DeleteSaveFromIndex(_selectedSave.ID);
			_selectedSave = null;

			refreshHeadersList();

			// Scrolls so that the last six headers are shown: 9 headers give position 3, and 4
			// headers give 0.
			_savesListPosition = (_currentIndexList.Count > _MAX_SAVE_NUMBER) ? (_currentIndexList.Count - _MAX_SAVE_NUMBER) : 0;

			if(_saveMode)
			{
				// In save mode the comment field goes back to the default name.
				_comment = DefautNameSave;
			}
		}
	}

	private string getCommentForSave(int index)
	{
		// An empty comment falls back to "turn - mission title", the same form as DefautNameSave
		// but built from the save's own turn and mission.
		return (_currentIndexList[index].Comment.Length > 0) ? _currentIndexList[index].Comment : 
			_currentIndexList[index].TurnNumber + " - " + LocalizationManager.Instance.GetString(_currentIndexList[index].MissionNameIndex);
	}

	private void createYesNoPopUpForErase()
	{
		// The popup is added to this window's GameObject, and its answer arrives in
		// onYesNoConfirmationForSaveDestruction, which deletes only on yes.
		StandardYesNoPopUp yesNoPopUp = gameObject.AddComponent<StandardYesNoPopUp>();
		// The selected header is found by reference so that its label appears above the
		// confirmation text.
		yesNoPopUp.SetTextToDisplay(getCommentForSave(_currentIndexList.FindIndex(save => (save == _selectedSave))) + 
		                            "\n\n" + LocalizationManager.Instance.GetString(LocalizationID.ConfirmSaveDeletion), false);
		yesNoPopUp.YesNoButtonClicked += onYesNoConfirmationForSaveDestruction;
	}
}

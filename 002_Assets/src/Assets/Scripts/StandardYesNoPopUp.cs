/*
 * Asks a yes or no question in a centred popup and reports the answer through YesNoButtonClicked.
 * Start applies the standard popup skin, sizes the window to the skin background, centres it and
 * enables display. SetTextToDisplay supplies the question and the label style. Either button
 * raises the event with its answer and then closes the window.
 */
using System;
using System.Text;
using UnityEngine;
using PRIREREN;

public class StandardYesNoPopUp : PRIRERENWindow
{
	#region Delegates
	/// <summary>
	/// Receives true for the yes button and false for the no button.
	/// </summary>
	public delegate void YesNoButtonClickedHandler(bool answer);
	#endregion Delegates

	#region Events
	/// <summary>
	/// Invoked without a null check, so a handler must be attached before either button is clicked.
	/// </summary>
	[field: NonSerialized]
	public event YesNoButtonClickedHandler YesNoButtonClicked;
	#endregion Events

	#region Properties
	private string _text;
	private bool _heavyLabel;
	#endregion


	#region Methods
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
		GUI.BeginGroup(new Rect(_left, _top, _width, _height), _skin.window);
		StandardYesNoPopUpDisplay(0);
		GUI.EndGroup();
	}

	private void StandardYesNoPopUpDisplay(int id)
	{
		// The same inner area as the info popup: 28/32 of the width and 24/32 of the height,
		// offset by 2/32 and 4/32.
		int descriptionWidth = Convert.ToInt32(_width * 28) / 32;
		int descriptionHeight = Convert.ToInt32(_height * 24) / 32;

		GUI.BeginGroup(new Rect(
			_width * 2 / 32,
			_height * 4 / 32,
			descriptionWidth,
			descriptionHeight));

		// The label takes the top three quarters while the buttons take the bottom third, so long
		// text can run under the buttons by one twelfth of the area.
		Rect labelRect = new Rect(0, 0, descriptionWidth, descriptionHeight*3/4);
		GUI.Label(labelRect,
			_text,
			_heavyLabel ? _skin.GetStyle("HeavyLabel") : _skin.label);

		GUIStyle yesButtonStyle = _skin.GetStyle("YesButton");
		int yesButtonHeight = descriptionHeight / 3;
		int yesButtonWidth = yesButtonHeight * yesButtonStyle.normal.background.width / yesButtonStyle.normal.background.height;
		// Yes sits at the bottom-left corner, sized to a third of the inner height with its aspect
		// ratio kept.
		if (GUI.Button(
			new Rect(0, descriptionHeight - yesButtonHeight, yesButtonWidth, yesButtonHeight),
			LocalizationManager.Instance.GetString(LocalizationID.yesAnswerMessage),
			yesButtonStyle))
		{
			YesNoButtonClicked(true);
			closeWindow();
		}

		GUIStyle noButtonStyle = _skin.GetStyle("NoButton");
		int noButtonHeight = descriptionHeight / 3;
		int noButtonWidth = noButtonHeight * noButtonStyle.normal.background.width / noButtonStyle.normal.background.height;
		// No mirrors yes at the bottom-right corner, its right edge aligned with the inner area.
		if (GUI.Button(
			new Rect(descriptionWidth - noButtonWidth, descriptionHeight - noButtonHeight, noButtonWidth, noButtonHeight),
			LocalizationManager.Instance.GetString(LocalizationID.noAnswerMessage),
			noButtonStyle))
		{
			YesNoButtonClicked(false);
			closeWindow();
		}

		GUI.EndGroup();
	}

	public void SetTextToDisplay(string text, bool useHeavylabel)
	{
		_text = text;
		_heavyLabel = useHeavylabel;
	}
	#endregion Methods
}

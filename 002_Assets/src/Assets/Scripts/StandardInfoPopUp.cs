/*
 * Shows a centred popup with one message and a single close button. Start applies the standard
 * popup skin, sizes the window to that skin's background, centres it and enables display.
 * SetTextToDisplay supplies the message and chooses between the heavy and normal label style.
 * Clicking the button raises ExitButtonClicked and then closes the window.
 */
using System;
using System.Text;
using UnityEngine;
using PRIREREN;


public class StandardInfoPopUp : PRIRERENWindow
{
	#region Delegates
	public delegate void ExitButtonClickedHandler();
	#endregion Delegates

	#region Events
	/// <summary>
	/// The attribute targets the compiler-generated backing field. The event is invoked without a
	/// null check, so it needs a subscriber before the button is clicked.
	/// </summary>
	[field: NonSerialized]
	public event ExitButtonClickedHandler ExitButtonClicked;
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
		StandardInfoPopUpDisplay(0);
		GUI.EndGroup();
	}

	private void StandardInfoPopUpDisplay(int id)
	{
		// The inner area is 28/32 of the width starting at 2/32, and 24/32 of the height starting
		// at 4/32; a 320-wide popup gives 280.
		int descriptionWidth = Convert.ToInt32(_width * 28) / 32;
		int descriptionHeight = Convert.ToInt32(_height * 24) / 32;

		GUI.BeginGroup(new Rect(
			_width * 2 / 32,
			_height * 4 / 32,
			descriptionWidth,
			descriptionHeight));

		Rect labelRect = new Rect(0, 0, descriptionWidth, descriptionHeight / 2);
		GUI.Label(labelRect,
			_text,
			_heavyLabel ? _skin.GetStyle("HeavyLabel") : _skin.label);

		GUIStyle closeButtonStyle = _skin.GetStyle("ExitButton");
		int closeButtonHeight = descriptionHeight / 3;
		// The button is a third of the inner height, with its width keeping the style background's
		// aspect ratio, and is centred at the bottom.
		int closeButtonWidth = closeButtonHeight * closeButtonStyle.normal.background.width / closeButtonStyle.normal.background.height;
		if (GUI.Button(
			new Rect((descriptionWidth - closeButtonWidth) / 2, descriptionHeight - closeButtonHeight, closeButtonWidth, closeButtonHeight),
			LocalizationManager.Instance.GetString(LocalizationID.closeMessage),
			closeButtonStyle))
		{
			// Listeners run before the window closes.
			ExitButtonClicked();
			closeWindow();
		}

		GUI.EndGroup();
	}

	public void SetTextToDisplay(string text, bool useHeavyLabel)
	{
		_text = text;
		_heavyLabel = useHeavyLabel;
	}
	#endregion Methods
}

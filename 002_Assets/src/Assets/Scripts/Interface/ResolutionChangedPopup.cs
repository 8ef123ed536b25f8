/*
 * Asks the player to confirm a new screen resolution while counting down fifteen seconds from the
 * first draw. OK raises Confirmed; Cancel, Escape or reaching zero raises Canceled. In either case
 * the component destroys itself after the handlers run. Size and position are recomputed from the
 * PopupWindow style on every draw, so the popup stays centred at the current screen size.
 */
using UnityEngine;

public class ResolutionChangedPopup : PRIRERENWindow 
{
	public delegate void ClosedHandler();

	public event ClosedHandler Confirmed;
	public event ClosedHandler Canceled;


	/// <summary>
	/// -1 marks that the countdown has not started; the first draw replaces it with the current
	/// time.
	/// </summary>
	private float _t0 = -1.0f;

	private void Start()
	{
		allowDisplay();
	}

	public override void DrawPRIRERENWindow()
	{
		allowDisplay();
		if (_t0 == -1.0f)
		{
			_t0 = Time.time;
		}

		GUIStyle style = _assetHolder.ProfileWindowSkin.GetStyle("PopupWindow");
		_width = style.normal.background.width;
		_height = style.normal.background.height;
		_top = (Screen.height - _height) / 2.0f;
		_left = (Screen.width - _width) / 2.0f;
		GUILayout.BeginArea(new Rect(_left, _top, _width, _height), style);
			doWindow(0);
		GUILayout.EndArea();
	}

	private void doWindow(int id)
	{
		// Seconds are truncated and clamped at zero. If the countdown started at time 100, a draw
		// at 107.4 shows 7, and from time 115 on the value is 0, which triggers a cancel.
		int remainingSeconds = (int)Mathf.Max(0, 15.0f - (Time.time - _t0));
		GUILayout.BeginVertical();
			GUILayout.FlexibleSpace();
			GUILayout.BeginHorizontal();
				GUILayout.FlexibleSpace();
				GUILayout.Label(LocalizationManager.Instance.GetString(LocalizationID.ResolutionChangedConfirmation), _assetHolder.ProfileWindowSkin.GetStyle("DynamicText"), GUILayout.Width(_width*0.8f));
				GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.BeginHorizontal();
				GUILayout.FlexibleSpace();
				GUIStyle okStyle = _assetHolder.ProfileWindowSkin.GetStyle("Button1");
				// The OK button is 60% of its background texture in both directions, while Cancel
				// gets 70% width for the countdown text.
				float okWidth = 0.6f * okStyle.normal.background.width;
				float okHeight = 0.6f * okStyle.normal.background.height;
				if (GUILayout.Button(LocalizationManager.Instance.GetString(LocalizationID.Ok), okStyle, new GUILayoutOption[] {GUILayout.Width(okWidth), GUILayout.Height(okHeight)}))
				{
					if (Confirmed != null)
					{
						Confirmed();
					}
					Destroy(this);
				}
				GUILayout.FlexibleSpace();
				GUIStyle cancelStyle = _assetHolder.ProfileWindowSkin.GetStyle("Button2");
				float cancelWidth = 0.7f * cancelStyle.normal.background.width;
				float cancelHeight = 0.6f * cancelStyle.normal.background.height;
				// Escape and the expired timer take the same path as a click on Cancel.
				if (GUILayout.Button(LocalizationManager.Instance.GetString(LocalizationID.Cancel) + " (" + remainingSeconds + ")", cancelStyle, new GUILayoutOption[] {GUILayout.Width(cancelWidth), GUILayout.Height(cancelHeight)}) 
					|| Input.GetKeyDown(KeyCode.Escape)
					|| remainingSeconds == 0)
				{
					if (Canceled != null)
					{
						Canceled();
					}
					Destroy(this);
				}
				GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.FlexibleSpace();
		GUILayout.EndVertical();
	}
}

/*
 * Draws the centred quest window listing the current scenario's main and annex goals, each marked
 * as accomplished, failed or still open. Start sizes the window from its skin's background texture
 * and centres it on screen. DrawPRIRERENWindow opens a group at that rectangle and calls
 * questWindowDisplay, which places the title with fixed groups and the goal list with automatic
 * layout. The goal lists are read from ScenariiManager on every draw, so they show the scenario
 * state of that frame.
 */
using UnityEngine;
using System;
using PRIREREN.Scenarii;


public class QuestWindow : PRIRERENWindow
{	
	private void Start()
	{
		_skin = _assetHolder.QuestWindowSkin;
		
		// The window is exactly the size of its background texture, so a 400x300 background gives
		// a 400x300 window, centred by the next two lines.
		_width = _skin.window.normal.background.width;
		_height = _skin.window.normal.background.height;

		_top = (Screen.height - _height) / 2.0f;
		_left = (Screen.width - _width) / 2.0f;
		allowDisplay();
	}

	public override void DrawPRIRERENWindow ()
	{
		if (_skin != null)
		{
			GUI.skin = _skin;

			GUI.BeginGroup(new Rect(_left, _top, _width, _height), _skin.window);
			questWindowDisplay(0);
			GUI.EndGroup();
		}
	}

	void questWindowDisplay(int id)
	{
		// We save now for future uses.
		Vector2 positionWindow = GUIUtility.GUIToScreenPoint(new Vector2(0.0f, 0.0f));

		// The content panel is 22/32 by 26/32 of the window, offset by 5/32 and 3/32; a 320x320
		// window gives a 220x260 panel starting at (50, 30).
		int width = Convert.ToInt32(_width * 22.0f / 32.0f);
		int height = Convert.ToInt32(_height * 26.0f / 32.0f);

		GUI.BeginGroup(new Rect(_width * 5.0f / 32.0f, _height * 3.0f / 32.0f, width, height));
			int titleHeight = height * 1 / 8;
			GUI.Label(new Rect(0.0f, 0.0f, width, titleHeight), LocalizationManager.Instance.GetString(LocalizationID.QuestWindowTitle), _skin.GetStyle("Title"));
			
			int listHeight = height * 7 / 8;
			int leftPadding = width * 2 / 32;
			int visualWidthInformation = width * 3 / 32;
			// This group draws nothing; it only places the list area so that its screen origin can
			// be read inside it.
			GUI.BeginGroup(new Rect(0.0f, height-listHeight, width, listHeight));

			// We save now for future uses.
			Vector2 clippedPositionArea = GUIUtility.GUIToScreenPoint(new Vector2(0.0f, 0.0f));

			GUI.EndGroup();
		GUI.EndGroup();
		// BeginArea is placed inside the window group, so the list's screen origin minus the
		// window's screen origin is the list's offset within the window. In the 320x320 example
		// listHeight is 227, the list group starts 33 down the panel, and the area starts at (50,
		// 63).
		GUILayout.BeginArea(new Rect(clippedPositionArea.x-positionWindow.x, clippedPositionArea.y-positionWindow.y, width, listHeight));
			GUILayout.BeginVertical();
				GUILayout.Label(LocalizationManager.Instance.GetString(LocalizationID.MainGoalsTitle), _skin.GetStyle("GoalTitle"));
				// Main goals.
				System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<System.Collections.Generic.KeyValuePair<bool, bool>, string>> mainGoalsStringsForDisplay = ScenariiManager.Instance.Scenario.GetMainGoalsLabelForDisplay();
				for (int iGoal = 0; iGoal < mainGoalsStringsForDisplay.Count; iGoal++)
				{
					GUILayout.BeginHorizontal();
						GUILayout.Label(string.Empty, GUILayout.Width(leftPadding));
						// Key.Key marks an accomplished goal and Key.Value a failed one, and
						// accomplished wins when both are set; an empty label of the same width
						// keeps the text of open goals aligned with the others.
						if (mainGoalsStringsForDisplay[iGoal].Key.Key)
						{
							GUILayout.Label(_assetHolder.AccomplishedGoalVisualTex, GUILayout.Width(visualWidthInformation));
						}
						else if (mainGoalsStringsForDisplay[iGoal].Key.Value)
						{
							GUILayout.Label(_assetHolder.FailedGoalVisualTex, GUILayout.Width(visualWidthInformation));
						}
						else
						{
							GUILayout.Label(string.Empty, GUILayout.Width(visualWidthInformation));
						}
						GUILayout.Label(mainGoalsStringsForDisplay[iGoal].Value);
					GUILayout.EndHorizontal();
				}
				// Leaves a gap of 2/32 of the list height between the main and annex sections.
				GUILayout.Space(listHeight*2/32);
				// Annex goals.
				System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<System.Collections.Generic.KeyValuePair<bool, bool>, string>> annexGoalsStringsForDisplay = ScenariiManager.Instance.Scenario.GetAnnexGoalsLabelForDisplay();
				// The annex title is shown only when at least one annex goal exists.
				if (annexGoalsStringsForDisplay.Count > 0)
				{
					GUILayout.Label(LocalizationManager.Instance.GetString(LocalizationID.AnnexGoalsTitle), _skin.GetStyle("GoalTitle"));

					for (int iGoal = 0; iGoal < annexGoalsStringsForDisplay.Count; iGoal++)
					{
						GUILayout.BeginHorizontal();
							GUILayout.Label(string.Empty, GUILayout.Width(leftPadding));
							if (annexGoalsStringsForDisplay[iGoal].Key.Key)
							{
								GUILayout.Label(_assetHolder.AccomplishedGoalVisualTex, GUILayout.Width(visualWidthInformation));
							}
							else if (annexGoalsStringsForDisplay[iGoal].Key.Value)
							{
								GUILayout.Label(_assetHolder.FailedGoalVisualTex, GUILayout.Width(visualWidthInformation));
							}
							else
							{
								GUILayout.Label(string.Empty, GUILayout.Width(visualWidthInformation));
							}
							GUILayout.Label(annexGoalsStringsForDisplay[iGoal].Value);
						GUILayout.EndHorizontal();
					}
				}

				// Flexible space pushes the goal rows to the top of the area.
				GUILayout.FlexibleSpace();
			GUILayout.EndVertical();
		GUILayout.EndArea();

		// The close button has a fixed 65x55 size, 105 and 65 pixels in from the window's right
		// and bottom edges, in window coordinates because the inner groups are already closed.
		if (GUI.Button(new Rect(_width - 105.0f, _height - 65.0f, 65.0f, 55.0f), string.Empty))
		{
			closeWindow();
		}
	}
}

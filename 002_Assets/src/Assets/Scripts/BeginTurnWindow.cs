/*
 * Shows the start-of-turn summary: the turn number, the day name, the current player's income and
 * spending breakdown, and the net balance. Start reads the window size from the skin background.
 * Each draw recenters the window and reads every figure live from the current player's Finances.
 * The confirm button resets those counters before closing, so the next summary starts from fresh
 * totals.
 */
using UnityEngine;
using System;

public class BeginTurnWindow : PRIRERENWindow
{
	public BeginTurnWindow() { }

	private void Start()
	{
		_skin = _assetHolder.BeginTurnWindowSkin;
		_width = _skin.window.normal.background.width;
		_height = _skin.window.normal.background.height;
	 	allowDisplay();
	}

    public override void DrawPRIRERENWindow()
    {
		// Recentered on every draw, so the window follows screen resizes.
		_top = (Screen.height - _height) / 2;
		_left = (Screen.width - _width) / 2;
        GUI.skin = _skin;
        GUILayout.BeginArea(new Rect(_left, _top, _width, _height), _skin.window);
        beginTurnWindowsDisplay(0);
        GUILayout.EndArea();
    }

    private void beginTurnWindowsDisplay(int id)
    {
		// banner
		GUI.Label(new Rect(0, _height/16, _width, _height/8), LocalizationManager.Instance.GetString(LocalizationID.Turn) + " " + _boardRulesManager.BoardState.CurrentTurn.ToString(), _skin.GetStyle("TurnNumber"));

		// speech
		GUI.Label(new Rect(_width/4, _height*10/64, _width/2, _height/12), LocalizationManager.Instance.GetString("Day/" + _boardRulesManager.GetCurrentDay() + "/Name"), _skin.GetStyle("FunCommentText"));
		
		// text left
		int middle = Convert.ToInt32((_width * 14)/30);
		// The right-hand headings start at 14/30 of the window width and run to its right edge.
		GUI.Label(new Rect(middle, (_height*23)/96, _width - middle, _height/16), LocalizationManager.Instance.GetString(LocalizationID.TerritoryIncome), _skin.GetStyle("LeftAlignedMediumText"));
		GUI.Label(new Rect(middle, (_height*2)/4, _width - middle, _height/16), LocalizationManager.Instance.GetString(LocalizationID.GoldWonAway), _skin.GetStyle("LeftAlignedMediumText"));
		
		// background
		int backgroundW = Convert.ToInt32((_width * 1)/2);
		// The background group covers the middle half of the width, starting a quarter in; all the
		// rectangles inside it are relative to the group.
		int x0 = Convert.ToInt32((_width * 1)/4);
		int backgroundH = Convert.ToInt32((_height*13)/24);
		GUI.BeginGroup(new Rect(x0, (_height*25)/96, backgroundW, (_height*13)/24));
			// textes group 1
			int groupH = backgroundH / 4;
			// Each text group is split into three rows of groupH/3. A heading and its value share
			// one rect, separated only by their left- and right-aligned styles.
			GUI.BeginGroup(new Rect(0, backgroundH * 9 / 96, backgroundW, backgroundH / 4));
				GUI.Label(new Rect(0, 0, backgroundW, groupH / 3), LocalizationManager.Instance.GetString(LocalizationID.Territories), _skin.GetStyle("LeftAlignedSmallText"));
				GUI.Label(new Rect(0, 0, backgroundW, groupH / 3), _boardRulesManager.GetCurrentPlayer().Finances.TerritoriesIncomes.ToString(), _skin.GetStyle("RightAlignedSmallText"));
				GUI.Label(new Rect(0, groupH / 3, backgroundW, groupH / 3), LocalizationManager.Instance.GetString(LocalizationID.Citadelles), _skin.GetStyle("LeftAlignedSmallText"));
				GUI.Label(new Rect(0, groupH / 3, backgroundW, groupH / 3), _boardRulesManager.GetCurrentPlayer().Finances.CityIncomes.ToString(), _skin.GetStyle("RightAlignedSmallText"));
				GUI.Label(new Rect(0, groupH * 2 / 3, backgroundW, groupH / 3), LocalizationManager.Instance.GetString(LocalizationID.Events), _skin.GetStyle("LeftAlignedSmallText"));
				GUI.Label(new Rect(0, groupH * 2 / 3, backgroundW, groupH / 3), _boardRulesManager.GetCurrentPlayer().Finances.EventIncomes.ToString(), _skin.GetStyle("RightAlignedSmallText"));
			GUI.EndGroup();
			// textes group 2
			GUI.BeginGroup(new Rect(0, backgroundH * 14/24 , backgroundW, backgroundH / 4));
				GUI.Label(new Rect(0, groupH / 3, backgroundW, groupH / 3), LocalizationManager.Instance.GetString(LocalizationID.EventsSpendings), _skin.GetStyle("LeftAlignedSmallText"));
				GUI.Label(new Rect(0, groupH / 3, backgroundW, groupH / 3), _boardRulesManager.GetCurrentPlayer().Finances.EventSpendings.ToString(), _skin.GetStyle("RightAlignedSmallText"));
				GUI.Label(new Rect(0, groupH * 2 / 3, backgroundW, groupH / 3), LocalizationManager.Instance.GetString(LocalizationID.Upkeep), _skin.GetStyle("LeftAlignedSmallText"));
				GUI.Label(new Rect(0, groupH * 2 / 3, backgroundW, groupH / 3), _boardRulesManager.GetCurrentPlayer().Finances.UpkeepSpendings.ToString(), _skin.GetStyle("RightAlignedSmallText"));
			GUI.EndGroup();
			// separator
			GUI.Label(new Rect(0, backgroundH * 17/48, backgroundW, backgroundH / 12), _boardRulesManager.GetCurrentPlayer().Finances.Incomes.ToString(), _skin.GetStyle("RightAlignedSmallText"));
			GUI.Label(new Rect(0, backgroundH * 27/32, backgroundW, backgroundH / 12), _boardRulesManager.GetCurrentPlayer().Finances.Spendings.ToString(), _skin.GetStyle("RightAlignedSmallText"));
		GUI.EndGroup();
		GUI.Label(new Rect(x0,  _height * 99/128, _width * 21/48, _height/16), LocalizationManager.Instance.GetString(LocalizationID.BalanceIncome), _skin.GetStyle("LeftAlignedMediumText"));
		// The balance is computed here rather than read, as Incomes minus Spendings; for example,
		// 120 - 45 shows 75.
		GUI.Label(new Rect(x0,  _height * 99/128, _width * 21/48, _height/16), (_boardRulesManager.GetCurrentPlayer().Finances.Incomes - _boardRulesManager.GetCurrentPlayer().Finances.Spendings).ToString(), _skin.GetStyle("RightAlignedMediumText"));
		
		// button
		if(GUI.Button(new Rect(_width * 11/16, _height * 7/8, 61.57f, 52.17f), string.Empty))
		{
			// The counters are cleared before closing, so figures from this turn do not carry into
			// the next summary.
			_boardRulesManager.GetCurrentPlayer().Finances.ResetCounters();
			closeWindow();
		}
    }
}

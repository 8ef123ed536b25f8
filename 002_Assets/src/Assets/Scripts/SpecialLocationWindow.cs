/*
 * Shows what the player finds in a special map region and offers the actions for it.
 * InitializeLocationDiscoveryWindow stores the unit, monster flag, region IDs and optional puzzle
 * manager, then sizes and centres the window. Each draw picks a mode from which of _searchingUnit
 * and _puzzleRuleManager are set. With neither, it shows region info with income. With a unit in
 * ordinary territory, it shows loot and a search button that starts a puzzle. With a unit in
 * monster territory, it shows the monster and retreat, attack and auto buttons. With a puzzle
 * manager, it shows the puzzle result, reward and score, fed by SetHasGotItemFlag and
 * SetEarnedMoney.
 */
using System;
using System.Text;

using UnityEngine;

using PRIREREN;
using PRIREREN.RuleManagers;
using Random = UnityEngine.Random;
using PRIREREN.Enums;
using PRIREREN.Scenarii;

public class SpecialLocationWindow : PRIRERENWindow
{
	/// <summary>
	/// Signature of the event raised once a monster fight has been resolved automatically.
	/// </summary>
	public delegate void MonsterFightAutoSolvedHandler();


	#region Properties
	/// <summary>
	/// Null means the region is only being viewed, which hides all search and fight actions.
	/// </summary>
	private Unit _searchingUnit;
	private bool _isMonsterTerritory;
	private int _regionID;
	/// <summary>
	/// Handed on to the escape and fight calls together with the unit.
	/// </summary>
	private int _previousUnitRegionID;

	/// <summary>
	/// Filled from the searchRuleManager argument; once non-null the window shows the puzzle
	/// outcome instead of the region's actions.
	/// </summary>
	private PuzzleRuleManager _puzzleRuleManager;
	/// <summary>
	/// In result mode a false value draws a red cross over the item preview.
	/// </summary>
	private bool _hasGotItem;
	/// <summary>
	/// Replaces the region's money amount in the loot label while in result mode.
	/// </summary>
	private int _earnedMoney;
	#endregion Properties


    #region Events
    /// <summary>
    /// Invoked directly without a null check, so a handler must be attached before the auto button
    /// can be clicked.
    /// </summary>
    public event MonsterFightAutoSolvedHandler MonsterFightAutoSolved;
    #endregion Events


	#region Methods
	private void Start()
	{
	}

	public override void DrawPRIRERENWindow()
	{
		GUI.skin = _skin;
		GUI.BeginGroup(new Rect(_left, _top, _width, _height), _skin.window);
		specialLocationWindowDisplay(0);
		GUI.EndGroup();
	}

	/// <summary>
	/// Only the unit, flag and region are required; the defaults give a previous region of 0 and no
	/// puzzle, which selects a non-result mode.
	/// </summary>
	public void InitializeLocationDiscoveryWindow(Unit unit, bool isMonsterTerritory, int regionID, int previousUnitRegionID = 0, PRIREREN.RuleManagers.SearchRuleManager searchRuleManager = null)
	{
		_searchingUnit = unit;
		_isMonsterTerritory = isMonsterTerritory;
		_regionID = regionID;
		_previousUnitRegionID = previousUnitRegionID;
		_skin = _assetHolder.SpecialLocationWindowSkin;

		_puzzleRuleManager = searchRuleManager;
		
		_width = _skin.GetStyle("SearchLocationWallpaper").normal.background.width;
		_height = _skin.GetStyle("SearchLocationWallpaper").normal.background.height;
		_top = (Screen.height - _height) / 2;
		_left = (Screen.width - _width) / 2;

		allowDisplay();
	}

	private void specialLocationWindowDisplay(int id)
	{
		int infoHeight = Convert.ToInt32(_height * 39f / 48f);
		int infoWidth = Convert.ToInt32(_width * 89f / 96f);

		GUI.BeginGroup(new Rect(_width * 1f / 24f, _height * 5f / 48f, infoWidth, infoHeight));
		// The header picture is loaded by region ID and scaled to the full info height while
		// keeping its aspect ratio; textureWidth is reused later to place the score area to its
		// right.
		Texture headerTexture = Resources.Load("SpecialLocations/" + _regionID) as Texture;
		int textureHeight = infoHeight;
		int textureWidth = infoHeight * headerTexture.width / headerTexture.height;
		GUI.DrawTexture(new Rect(0, 0, textureWidth, textureHeight), headerTexture);

		// Description part
		int descriptionWidth = infoWidth * 27 / 48;
		int descriptionHeight = infoHeight * 95 / 96;
		GUI.BeginGroup(new Rect(
			infoWidth - descriptionWidth,
			descriptionHeight / 96,
			descriptionWidth,
			descriptionHeight));

		Rect titleLabelRect = new Rect(0, 0, descriptionWidth, descriptionHeight / 16);
		Rect descriptionLabelRect = new Rect(0, descriptionHeight * 6 / 64, descriptionWidth, descriptionHeight / 3);

		// Unit display
		bool isSearchingUnitPresent = (_searchingUnit != null)
			&& _searchingUnit.SubUnits.Exists(subUnit => subUnit is PRIREREN.SubUnits.Eclaireur);
		// A unit being present implies both flags below except when a puzzle result is shown; with
		// neither a unit nor a puzzle both are false.
		bool isButtonsWindowDisplayed = (_searchingUnit != null) || (_puzzleRuleManager != null);
		bool isSearchButtonDisplayed = (_searchingUnit != null) && (_puzzleRuleManager == null);

		if (_puzzleRuleManager == null)
		{
			// In monster territory the title and description come from the first sub-unit of the
			// unit occupying the region, and nothing is drawn if the region has no unit.
			if ((_searchingUnit != null) && (_puzzleRuleManager == null) && _isMonsterTerritory)
			{
				if (_boardRulesManager.GetUnitForRegion(_regionID) != null)
				{
					GUI.Label(titleLabelRect, _boardRulesManager.GetUnitForRegion(_regionID).SubUnits[0].Name, _skin.GetStyle("Title"));
					GUI.Label(descriptionLabelRect, _boardRulesManager.GetUnitForRegion(_regionID).SubUnits[0].Description);
				}
			}
			else
			{
				GUI.Label(titleLabelRect, MapInfo.Instance.GetRegionName(_regionID), _skin.GetStyle("Title"));
				// Once the location has been emptied the generic region description replaces the
				// content text.
				if (_boardRulesManager.BoardState.IsSpecialLocationEmpty(_regionID))
				{
					GUI.Label(descriptionLabelRect, MapInfo.Instance.GetRegionDescription(_regionID));
				}
				else
				{
					GUI.Label(descriptionLabelRect, MapInfo.Instance.GetRegionContent(_regionID));
				}
			}

			// isSearchButtonDisplayed implies isButtonsWindowDisplayed, so the income footer
			// appears exactly when there is neither a unit nor a puzzle.
			if (!isButtonsWindowDisplayed)
			{
				if (!isSearchButtonDisplayed)
				{
					// Income display
					int footerWidth = descriptionWidth;
					int footerHeight = descriptionHeight / 8;
					// The footer's top is 1.2 footer heights above the column bottom, leaving a
					// fifth of a footer as margin.
					GUI.BeginGroup(new Rect(0, descriptionHeight - (footerHeight * 1.2f), footerWidth, footerHeight));

					int visualHeight = footerHeight;
					int visualWidth = _assetHolder.IncomeSymbolTex.width * visualHeight / _assetHolder.IncomeSymbolTex.height;
					GUI.DrawTexture(
						new Rect(0, 0, visualWidth, visualHeight),
						_assetHolder.IncomeSymbolTex);

					// Description part
					Rect incomeLabelRect = new Rect(visualWidth, 0, footerWidth / 5, footerHeight);
					GUI.Label(incomeLabelRect, MapInfo.Instance.GetRegionIncome(_regionID).ToString(), _skin.GetStyle("Income"));

					GUI.EndGroup();
				}
			}
		}
		else if (_puzzleRuleManager is PRIREREN.RuleManagers.SearchRuleManager)
		{
			GUI.Label(titleLabelRect, MapInfo.Instance.GetRegionName(_regionID), _skin.GetStyle("Title"));
			GUI.Label(descriptionLabelRect, ((_puzzleRuleManager.Result) as PRIREREN.RuleManagers.SearchRuleManager.SearchPuzzleResult).Text);
		}

        // The loot band starts at 45/96 of the column height and is a quarter of the column tall,
        // with the text in its top third and the visuals in the lower two thirds.
        if (isButtonsWindowDisplayed)
		{
			int lootWidth = descriptionWidth;
			int lootHeight = descriptionHeight / 4;
			GUI.BeginGroup(new Rect(0, descriptionHeight * 45 / 96, lootWidth, lootHeight));

			string lootText;
			if (_puzzleRuleManager != null)
			{
				lootText = LocalizationManager.Instance.GetString(LocalizationID.PuzzleRewardMessage);
			}
			else
			{
				if (isSearchingUnitPresent)
				{
					lootText = LocalizationManager.Instance.GetString(LocalizationID.LootIndicationMessage);
				}
				else
				{
					lootText = LocalizationManager.Instance.GetString(LocalizationID.SupposedLocationWindow_LootChance);
				}
			}
			GUI.Label(
				new Rect(0, 0, lootWidth, lootHeight / 3),
				lootText,
				_skin.GetStyle("LootLabel"));

			int visualHeight = lootHeight * 2 / 3;
			int visualWidth = visualHeight;
			int moneyVisualHeight = visualHeight;
			int moneyVisualWidth = visualHeight * _assetHolder.MoneyLootVisualTex.width / _assetHolder.MoneyLootVisualTex.height;

			Rect itemVisualRect;
			// Without a scouting unit and outside result mode, only a centred unknown placeholder
			// is shown instead of the real item and money.
			if ((isSearchingUnitPresent) || (_puzzleRuleManager != null))
			{
				// Item ImageView
				itemVisualRect = new Rect(
					lootWidth / 8,
					lootHeight - visualHeight,
					visualWidth,
					visualHeight);

				GUI.DrawTexture(
					itemVisualRect,
					Resources.Load("items/" + MapInfo.Instance.GetItemIDForSpecialLocation(_regionID)) as Texture);

				// An invisible button laid over the item picture opens an item description window
				// added as another component on this GameObject.
				if (GUI.Button(itemVisualRect, string.Empty, _skin.GetStyle("InvisibleButton")))
				{
					ItemDescriptionWindow itemDescriptionWindow = gameObject.AddComponent<ItemDescriptionWindow>();
					itemDescriptionWindow.SetItemToDisplay(ItemsInfo.Instance.GetItemFromID(MapInfo.Instance.GetItemIDForSpecialLocation(_regionID)));
				}

				//Money Vusual
				GUI.DrawTexture(
					new Rect(
						lootWidth * 5 / 8,
						lootHeight - moneyVisualHeight,
						moneyVisualWidth,
						moneyVisualHeight),
					_assetHolder.MoneyLootVisualTex);
				// The amount shows the money actually earned in result mode, and the region's
				// money otherwise.
				GUI.Label(
					new Rect(
						0,
						lootHeight / 3,
						lootWidth * 5 / 8,
						moneyVisualHeight / 2),
					_puzzleRuleManager != null ? _earnedMoney.ToString() :
						MapInfo.Instance.GetMoneyForSpecialLocation(_regionID).ToString(),
					_skin.GetStyle("LootAmount"));
			}
			else
			{
				itemVisualRect = new Rect(
					(lootWidth - visualWidth) * 0.5f,
					lootHeight - visualHeight,
					visualWidth,
					visualHeight);
				GUI.DrawTexture(
					itemVisualRect,
					_assetHolder.UnknowUnitTex[6]);
			}
			// Marks an item that the finished puzzle did not award.
			if ((_puzzleRuleManager != null) && (!_hasGotItem))
			{
				GUI.DrawTexture(
					itemVisualRect,
					_assetHolder.RedCrossTex);
			}

			GUI.EndGroup();
		}

		if (isSearchButtonDisplayed)
		{
			// Searching is offered only outside monster territory; in monster territory the fight
			// buttons below are shown instead.
			if (!_isMonsterTerritory)
			{
				// Search for loot button
				int buttonWidth = descriptionWidth * 3 / 4;
				int buttonHeight = buttonWidth * _skin.GetStyle("SearchButton").normal.background.height / _skin.GetStyle("SearchButton").normal.background.width;
				if (GUI.Button(new Rect((descriptionWidth - buttonWidth) / 2, descriptionHeight - (buttonHeight + (descriptionHeight / 16)), buttonWidth, buttonHeight),
					LocalizationManager.Instance.GetString(LocalizationID.SupposedLocationLootButton),
					_skin.GetStyle("SearchButton")))
				{
					// Starts the search puzzle for this unit and region, then returns at once so
					// nothing else is drawn this frame.
					GameSingleton.Instance.StartPuzzle(new PRIREREN.RuleManagers.SearchRuleManager(
						new PuzzleState(9, 9, new[] { TokenType.Search0, TokenType.Search1, TokenType.Search2, TokenType.Search3, TokenType.Key, TokenType.Monster }, 6),
						_boardRulesManager.Difficulty,
						_searchingUnit,
						_regionID));
					return;
				}
			}
		}

		// The fight panel occupies the lower third of the column, starting at 17/24 of its height.
		if ((_isMonsterTerritory) && (isSearchButtonDisplayed))
		{
			// Fight Monster
			int buttonsWindowWidth = descriptionWidth;
			int buttonWindowHeight = descriptionHeight / 3;
			int buttonWindowPositionTop = descriptionHeight * 17 / 24;
			GUI.BeginGroup(new Rect(0, buttonWindowPositionTop, buttonsWindowWidth, buttonWindowHeight));

			GUIStyle retreatButtonStyle = _skin.GetStyle("RetreatButton");
			int escapeButtonWidth = buttonsWindowWidth * 16 / 48;
			int escapeButtonHeight = escapeButtonWidth * retreatButtonStyle.normal.background.height / retreatButtonStyle.normal.background.width;
			Rect buttonRect = new Rect(
				0,
				buttonWindowHeight * 1 / 4,
				escapeButtonWidth,
				escapeButtonHeight);
		
			// The scenario may forbid retreating; in that case the button is replaced by a
			// disabled texture that cannot be clicked.
			if (ScenariiManager.Instance.Scenario.CheckRestrictorsForAuthorization(new FightingRetreatEvent(), false))
			{
				if (GUI.Button(buttonRect, string.Empty, retreatButtonStyle))
				{
					_boardRulesManager.EscapeFight(_searchingUnit, _boardRulesManager.GetUnitForRegion(_regionID), _previousUnitRegionID);
					// Destroy(this) removes only this window component, after the escape has been
					// handed to the board rules.
					Destroy(this);
				}
			}
			else
			{
				GUI.DrawTexture(buttonRect, _assetHolder.EscapeButtonDisableTex);
			}
        
			GUIStyle attackButtonStyle = _skin.GetStyle("AttackButton");
            
			int attackButtonWidth = buttonsWindowWidth * 16 / 48;
			int attackButtonHeight = attackButtonWidth * attackButtonStyle.normal.background.height / attackButtonStyle.normal.background.width;
			if (GUI.Button(
				new Rect(buttonsWindowWidth * 34 / 96, buttonWindowHeight * 13 / 48, attackButtonWidth, attackButtonHeight),
				string.Empty,
				attackButtonStyle))
			{
				// Attack starts an interactive fight and leaves this window in place.
				GameSingleton.Instance.StartFight(_boardRulesManager.Difficulty, _searchingUnit,
					_boardRulesManager.GetUnitForRegion(_regionID), _previousUnitRegionID);
			}

			GUIStyle autoButtonStyle = _skin.GetStyle("AutoButton");
			int autoButtonWidth = (buttonsWindowWidth * 15 / 48);
			int autoButtonHeight = autoButtonWidth * autoButtonStyle.normal.background.height / autoButtonStyle.normal.background.width;
			Rect autoButtonRect = new Rect(buttonsWindowWidth - autoButtonWidth, buttonWindowHeight * 1 / 4, autoButtonWidth, autoButtonHeight);

			if (ScenariiManager.Instance.Scenario.CheckRestrictorsForAuthorization(new FightingAutoResolverEvent(), false))
			{
				if (GUI.Button(
					autoButtonRect,
					string.Empty, autoButtonStyle))
				{
					// InitFight prepares the fight so that
					// GameSingleton.Instance.PuzzleRuleManager refers to it. The resolver is then
					// constructed on it and not stored. Listeners are notified, and the window is
					// destroyed before returning.
					GameSingleton.Instance.InitFight(_boardRulesManager.Difficulty, _searchingUnit,
						_boardRulesManager.GetUnitForRegion(_regionID), _previousUnitRegionID);
					new FightAutoResolver(GameSingleton.Instance.PuzzleRuleManager, _searchingUnit);

					MonsterFightAutoSolved();

					Destroy(this);
					return;
				}
			}
			else
			{
				GUI.DrawTexture(autoButtonRect, _assetHolder.AutoButtonDisabledTex);
			}
			GUI.EndGroup();
		}
		// Closes the description column, then the info area opened at the top.
		GUI.EndGroup();
		
		GUI.EndGroup();

		// Close button
		if (!((_isMonsterTerritory) && (_searchingUnit != null)))
		{
			if (GUI.Button(new Rect(_width - 75, _height - 65, 65, 55), string.Empty))
				closeWindow();
		}

		if (_puzzleRuleManager != null)
		{
			// The score area lies right of the header picture, 62 pixels high and 93 from the
			// window bottom; the flexible spaces centre the icon and value in it.
			GUILayout.BeginArea(new Rect(textureWidth, _height - 93, _width - textureWidth, 62));
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.Label(_assetHolder.ScoreTexture, GUILayout.Height(62));
			GUILayout.BeginVertical();
			GUILayout.FlexibleSpace();
			GUILayout.Label(_puzzleRuleManager.Result.Score.ToString(), _skin.GetStyle("Score"));
			GUILayout.FlexibleSpace();
			GUILayout.EndVertical();
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.EndArea();
		}
	}

	/// <summary>
	/// Read by the result-mode draw to decide whether the red cross covers the item.
	/// </summary>
	public void SetHasGotItemFlag(bool hasGotItem)
	{
		_hasGotItem = hasGotItem;
	}

	public void SetEarnedMoney(int earnedMoney)
	{
		_earnedMoney = earnedMoney;
	}
	#endregion Methods
}

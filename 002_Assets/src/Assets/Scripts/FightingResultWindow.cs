/*
 * Shows the outcome of a fight puzzle: a victory or defeat banner, a headline, a description text
 * picked from numbered variants, each side's casualties as portraits with skulls, monster loot
 * when set, the score and a close button. initializeWindow sizes the window from its skin and
 * reads the fighting rule manager from GameSingleton. It then decides retreat, winner, loser and
 * whether the player won, records trophies when a board is present, plays a sound and picks the
 * text variant. puzzleResultWindowDisplay draws purely from those fields, so the random text stays
 * the same across GUI passes. SetAsMonsterFight supplies the loot shown when the defender is a
 * MonsterUnit.
 */
using System;
using PRIREREN;
using PRIREREN.Enums;
using PRIREREN.Items;
using PRIREREN.RuleManagers;
using UnityEngine;

public class FightingResultWindow : PuzzleResultWindow
{
    /// <summary>
    /// Gives the attacker, the defender, the defender's region and the result with its casualty
    /// lists and score.
    /// </summary>
    private FightingRuleManager _ruleManager;
    /// <summary>
    /// Suffix of the Victory, Defeat and Retreat text keys. It is chosen once at initialization so
    /// the text does not change between GUI passes.
    /// </summary>
    private int _chosenTextIndex;
    /// <summary>
    /// True when neither unit died or MultiPlayer reports a valid retreat. Network games force it
    /// to false.
    /// </summary>
    private bool _retreat;
    /// <summary>
    /// Whether the player's side won. Each game mode (board, bot, network, training) derives it
    /// differently.
    /// </summary>
    private bool _won;
    private Unit _loser;
    private Unit _winner;
    /// <summary>
    /// Loot data set by SetAsMonsterFight. It is only drawn when the defender is a MonsterUnit and
    /// _hasDefeatedMonster is true.
    /// </summary>
    private Item _supposedToBeEarnedItem;
    private bool _hasGotItem;
    private bool _hasDefeatedMonster;

    #region GUI

    protected override void puzzleResultWindowDisplay(int id)
    {
        FightingRuleManager.FightingPuzzleResult result = _ruleManager.Result as FightingRuleManager.FightingPuzzleResult;

        Texture t = null;
        // A monster loser, or a fight with no board, always shows the winner's civilization
        // victory banner.
        if (!(_loser is MonsterUnit))
        {
            // On a board the banner depends on the current player: a human current player who lost
            // sees Defeat, and one who won sees their victory banner. A CPU current player that
            // won, or a winner that is neither current nor CPU-driven, also gives Defeat.
            if (_boardRulesManager != null)
            {
                //victoire des joueurs living multi(bot ou humain)
                if (_loser.Civilization == _boardRulesManager.BoardState.CurrentPlayer.Civilization && !_boardRulesManager.BoardState.CurrentPlayer.CPUDriven)
                {
                    t = Resources.Load("Windows/FightingResultWindow/Defeat") as Texture;
                }
                else if (_winner.Civilization == _boardRulesManager.BoardState.CurrentPlayer.Civilization && !_boardRulesManager.BoardState.CurrentPlayer.CPUDriven)
                {
                    t = Resources.Load("Windows/FightingResultWindow/" + _winner.Civilization + "_victory") as Texture;
                }
                //victoire du bot contre living
                else if (_winner.Civilization == _boardRulesManager.BoardState.CurrentPlayer.Civilization && _boardRulesManager.BoardState.CurrentPlayer.CPUDriven)
                {
                    t = Resources.Load("Windows/FightingResultWindow/Defeat") as Texture;
                }
                else if (_winner.Civilization != _boardRulesManager.BoardState.CurrentPlayer.Civilization && !_boardRulesManager.BoardState.IsCPUDrivenCivilization(_winner.Civilization))
                {
                    t = Resources.Load("Windows/FightingResultWindow/Defeat") as Texture;
                }
            }
            else
            {
                t = Resources.Load("Windows/FightingResultWindow/" + _winner.Civilization + "_victory") as Texture;
            }
        }
        else
        {
            t = Resources.Load("Windows/FightingResultWindow/" + _winner.Civilization + "_victory") as Texture;
        }
        // The banner is 44/192 of the window height and keeps the texture's aspect. For a height
        // of 576 it is 132 px tall, a 300×100 texture gets a width of 396, and its top sits at 576
        // × 15 / 192 = 45.
        int iconHeight = Convert.ToInt32(_height * 44 / 192);
        int iconWidth = iconHeight * t.width / t.height;
        GUI.DrawTexture(new Rect((_width - iconWidth) / 2, _height * 15 / 192, iconWidth, iconHeight), t);

        // Retreat takes precedence over victory, and victory over defeat, for the headline.
        GUI.Label(new Rect(_width / 12, 165, 360, 60), _retreat ? LocalizationManager.Instance.GetString(LocalizationID.FIGHTWINDOW_RETREAT) : _won ? LocalizationManager.Instance.GetString(LocalizationID.FIGHTWINDOW_VICTORY) : LocalizationManager.Instance.GetString(LocalizationID.FIGHTWINDOW_DEFEAT), GUI.skin.FindStyle("Result_font"));

        string descColumn = string.Empty;
        // Description priority: game over without a valid retreat, then a valid retreat, then a
        // plain retreat naming the deserter, then victory or defeat text keyed by the kind of
        // target.
        if (MultiPlayer.Instance.CurrentState == MultiPlayer.State.GameOver && !MultiPlayer.Instance.ValidRetreat)
        {
            descColumn = LocalizationManager.Instance.GetString("Fight/Standard/Victory0");
        }
        else
        {
            if (MultiPlayer.Instance.ValidRetreat)
            {
                descColumn = LocalizationManager.Instance.GetString("PlayerDefeat/1/Description");
            }
            else
            {
                if (_retreat)
                {
                    descColumn = LocalizationManager.Instance.GetString("Fight/Retreat" + _chosenTextIndex, (_ruleManager.Result as FightingRuleManager.FightingPuzzleResult).Deserter.Name);
                }
                else
                {
                    if (_won)
                    {
                        string unitTypeKey;
                        string cityKey = string.Empty;

                        // Checks go in order: monster, then ship, then a city site whose city
                        // level is above 0 (only with a board), else Standard.
                        if (_ruleManager.Defender is MonsterUnit)
                        {
                            unitTypeKey = "Monster";
                        }
                        else if (_ruleManager.Defender is Ship)
                        {
                            unitTypeKey = "Naval";
                        }
                        else if ((_boardRulesManager != null) && MapInfo.Instance.IsCitySite(_ruleManager.DefenderRegion) && (_boardRulesManager.GetCityForRegion(_ruleManager.DefenderRegion).Level > 0))
                        {
                            // With a victory, City is used when the attacker's civilization is the
                            // winner's, and CityDefense otherwise.
                            if (_ruleManager.Attacker.Civilization == _winner.Civilization)//if atack
                            {
                                unitTypeKey = "City";
                            }
                            else//if defense
                            {
                                unitTypeKey = "CityDefense";
                            }
                            cityKey = MapInfo.Instance.GetCityName(_ruleManager.DefenderRegion);
                        }
                        else
                        {
                            unitTypeKey = "Standard";
                        }

                        // Only city keys pass the city name as a format argument, for example
                        // Fight/City/Victory1 with that name.
                        if (cityKey.Length > 0)
                        {
                            descColumn = LocalizationManager.Instance.GetString("Fight/" + unitTypeKey + "/Victory" + _chosenTextIndex, cityKey);
                        }
                        else
                        {
                            descColumn = LocalizationManager.Instance.GetString("Fight/" + unitTypeKey + "/Victory" + _chosenTextIndex);
                        }
                    }
                    else
                    {
                        string unitTypeKey;
                        string cityKey = string.Empty;

                        if (_ruleManager.Defender is MonsterUnit)
                        {
                            unitTypeKey = "Monster";
                        }
                        else if (_ruleManager.Defender is Ship)
                        {
                            unitTypeKey = "Naval";
                        }
                        else if ((_boardRulesManager != null) && MapInfo.Instance.IsCitySite(_ruleManager.DefenderRegion) && (_boardRulesManager.GetCityForRegion(_ruleManager.DefenderRegion).Level > 0))
                        {
                            // The test is inverted from the victory branch: City is used here when
                            // the attacker's civilization is not the winner's.
                            if (_ruleManager.Attacker.Civilization != _winner.Civilization)//if atack
                            {
                                unitTypeKey = "City";
                            }
                            else//if defense
                            {
                                unitTypeKey = "CityDefense";
                            }
                            cityKey = MapInfo.Instance.GetCityName(_ruleManager.DefenderRegion);
                        }
                        else
                        {
                            unitTypeKey = "Standard";
                        }

                        if (cityKey.Length > 0)
                        {
                            descColumn = LocalizationManager.Instance.GetString("Fight/" + unitTypeKey + "/Defeat" + _chosenTextIndex, cityKey);
                        }
                        else
                        {
                            descColumn = LocalizationManager.Instance.GetString("Fight/" + unitTypeKey + "/Defeat" + _chosenTextIndex);
                        }
                    }
                }
            }
        }
        GUI.Label(new Rect(_width / 12, 210, _width * 10 / 12, _height * 20 / 64), descColumn, GUI.skin.FindStyle("ResultDescription_font"));

        // The clone is only read for its civilization, which names the portrait folder.
        Unit attackerClone = _ruleManager.Attacker.Clone();

        // Portraits are spaced 75 px from a 20 px offset. With a dead ship the spacing shrinks to
        // 67 from 6, so the ship's portrait fits in slot 5 at 6 + 67 × 5 = 341, with its skull at
        // 381.
        int portraitXMargin = 75;
        int portraitYMargin = 20;
        if (_ruleManager.Attacker.IsDeadUnit && _ruleManager.Attacker is Ship)
        {
            portraitXMargin = 67;
            portraitYMargin = 6;
            GUI.DrawTexture(new Rect(portraitYMargin + portraitXMargin * 5, 285, 65, 65), Resources.Load("SubUnits/Portraits_thumbs/" + attackerClone.Civilization + "/Bateau") as Texture);
            GUI.DrawTexture(new Rect(portraitYMargin + portraitXMargin * 5 + 40, 280, 25, 25), _assetHolder.Skull);
        }

        // All MAX_SUBUNITS slots are drawn: casualties first with a skull, then empty frames for
        // the rest.
        for (int i = 0; i < Unit.MAX_SUBUNITS; ++i)
        {
            if (i < result.AttackerCasualties.Count)
            {
                GUI.DrawTexture(new Rect(portraitYMargin + i * portraitXMargin, 285, 65, 65), Resources.Load("SubUnits/Portraits_thumbs/" + attackerClone.Civilization + "/" + result.AttackerCasualties[i].GetType().Name) as Texture);
                // The 25 px skull overlaps the portrait's top-right corner, 40 px in and 5 px
                // above it.
                GUI.DrawTexture(new Rect(portraitYMargin + 40 + i * portraitXMargin, 280, 25, 25), _assetHolder.Skull);
            }
            else
            {
                GUI.DrawTexture(new Rect(portraitYMargin + i * portraitXMargin, 285, 65, 65), _assetHolder.IconCadreComposition);
            }
        }

        // A monster defender gets no casualty row; the loot area takes its place.
        if (!(_ruleManager.Defender is MonsterUnit))
        {
            Unit defenderClone = _ruleManager.Defender.Clone();

            portraitXMargin = 75;
            portraitYMargin = 20;
            if (_ruleManager.Defender.IsDeadUnit && _ruleManager.Defender is Ship)
            {
                portraitXMargin = 67;
                portraitYMargin = 6;
                GUI.DrawTexture(new Rect(portraitYMargin + portraitXMargin * 5, 365, 65, 65), Resources.Load("SubUnits/Portraits_thumbs/" + defenderClone.Civilization + "/Bateau") as Texture);
                GUI.DrawTexture(new Rect(portraitYMargin + portraitXMargin * 5 + 40, 360, 25, 25), _assetHolder.Skull);
            }

            for (int i = 0; i < Unit.MAX_SUBUNITS; ++i)
            {
                if (i < result.DefenderCasualties.Count)
                {
                    Texture tex = Resources.Load("SubUnits/Portraits_thumbs/" + defenderClone.Civilization + "/" + result.DefenderCasualties[i].GetType().Name) as Texture;
                    // A barbarian defender in a southern barbarian region uses the texture with
                    // the _south suffix, but only when a board is present.
                    if (_ruleManager.Defender.Civilization == CivilizationType.Barbare && _boardRulesManager != null && MapInfo.Instance.IsSouthernBarbarianRegion(_ruleManager.DefenderRegion))
                    {
                        tex = Resources.Load("SubUnits/Portraits_thumbs/" + defenderClone.Civilization + "/" + result.DefenderCasualties[i].GetType().Name + "_south") as Texture;
                    }
                    GUI.DrawTexture(new Rect(portraitYMargin + i * portraitXMargin, 365, 65, 65), tex);
                    GUI.DrawTexture(new Rect(portraitYMargin + 40 + i * portraitXMargin, 360, 25, 25), _assetHolder.Skull);
                }
                else
                {
                    GUI.DrawTexture(new Rect(portraitYMargin + i * portraitXMargin, 365, 65, 65), _assetHolder.IconCadreComposition);
                }
            }
        }
        else
        {
            if (_hasDefeatedMonster)
            {
                // The loot area spans the full window width and is 90 px tall, with 60 px icons.
                // The money icon keeps its aspect, so an 80×40 texture gets a width of 120.
                int Buttonwidth = (int)_width;
                int ButtonHeight = 90;
                int ButtonIconHeight = ButtonHeight * 2 / 3;

                int IconHeight = ButtonIconHeight;
                int IconWidth = IconHeight;
                int MoneyIconHeight = ButtonIconHeight;
                int MoneyIconWidth = MoneyIconHeight * _assetHolder.MoneyLootVisualTex.width / _assetHolder.MoneyLootVisualTex.height;

                GUILayout.BeginArea(new Rect((_width - Buttonwidth) / 2, 355, Buttonwidth, ButtonHeight));

                GUILayout.BeginHorizontal();
                GUILayout.FlexibleSpace();
                GUILayout.Label(LocalizationManager.Instance.GetString(LocalizationID.FIGHTWINDOW_LOOT), _skin.GetStyle("LootLabel"));
                GUILayout.FlexibleSpace();
                GUILayout.EndHorizontal();

                GUILayout.BeginHorizontal();
                GUILayout.FlexibleSpace();
                Texture tex = Resources.Load("items/" + _supposedToBeEarnedItem.ItemID) as Texture;
                if (GUILayout.Button(tex, _skin.GetStyle("Result_font"), GUILayout.Width(IconWidth), GUILayout.Height(IconHeight)))
                {
                    ItemDescriptionWindow w = gameObject.AddComponent<ItemDescriptionWindow>();
                    w.SetItemToDisplay(_supposedToBeEarnedItem);
                }

                // The last layout rect is the item button's, so the red cross is drawn over the
                // item when it was not obtained.
                Rect r = GUILayoutUtility.GetLastRect();

                if (!_hasGotItem)
                {
                    GUI.DrawTexture(r, _assetHolder.RedCrossTex);
                }

                GUILayout.FlexibleSpace();
                // The money amount is read for the defender's region.
                GUILayout.Label(MapInfo.Instance.GetMoneyForSpecialLocation(_ruleManager.DefenderRegion).ToString(), _skin.GetStyle("LootAmount"));
                GUILayout.Label(_assetHolder.IncomeSymbolTex, GUILayout.Width(MoneyIconWidth), GUILayout.Height(MoneyIconHeight));
                GUILayout.FlexibleSpace();
                GUILayout.EndHorizontal();

                GUILayout.EndArea();
            }
        }

        // The close button sits at fixed pixel coordinates, not scaled to the window size.
        if (GUI.Button(new Rect(355, 451, 61.57f, 52.17f), string.Empty))
        {
            closeWindow();
        }

        // The score row appears only for a nonzero score, 93 px above the window bottom.
        if (result.Score != 0)
        {
            GUILayout.BeginArea(new Rect(0, _height - 93, _width, 62));
            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            GUILayout.Label(_assetHolder.ScoreTexture, GUILayout.Height(62));
            GUILayout.BeginVertical();
            GUILayout.FlexibleSpace();
            GUILayout.Label(result.Score.ToString(), _skin.GetStyle("Score"));
            GUILayout.FlexibleSpace();
            GUILayout.EndVertical();
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
            GUILayout.EndArea();
        }
    }

    protected override void initializeWindow()
    {
        // The window takes the size of the skin's background texture and is centred on screen. A
        // 640×480 window on a 1280×720 screen gets left 320 and top 120.
        _skin = _assetHolder.FightingResultWindowSkin;
        _width = _skin.window.normal.background.width;
        _height = _skin.window.normal.background.height;
        _top = (Screen.height - _height) / 2;
        _left = (Screen.width - _width) / 2;
        _ruleManager = GameSingleton.Instance.PuzzleRuleManager as FightingRuleManager;


        // With neither unit dead the fight ended without a kill, which counts as a retreat.
        _retreat = (!_ruleManager.Attacker.IsDeadUnit && !_ruleManager.Defender.IsDeadUnit) || MultiPlayer.Instance.ValidRetreat;

        // A dead attacker loses. Otherwise a retreat makes the attacker the loser, and a defender
        // kill makes the defender the loser; _winner is always the opposite unit.
        _loser = _ruleManager.Attacker.IsDeadUnit ? _ruleManager.Attacker : (_retreat) ? _ruleManager.Attacker : _ruleManager.Defender;
        _winner = _ruleManager.Attacker.IsDeadUnit ? _ruleManager.Defender : (_retreat) ? _ruleManager.Defender : _ruleManager.Attacker;

        if (GameSingleton.Instance.BoardRulesManager != null) // if this is a game board kill
        {
            Debug.Log("FightingResult - result from board");

            // True when a CPU current player's attacker died, or a human current player's attacker
            // survived. For example, a human attacker that is still alive gives true.
            _won = (GameSingleton.Instance.BoardRulesManager.BoardState.CurrentPlayer.CPUDriven == _ruleManager.Attacker.IsDeadUnit);

            FightingRuleManager.FightingPuzzleResult result = _ruleManager.Result as FightingRuleManager.FightingPuzzleResult;

            if (_won)
            {
                if (_loser is MonsterUnit)
                {
                    // The trophy gets the first defender casualty's monster ID and a count equal
                    // to the winner's sub-units plus the attacker's casualties.
                    SaveManager.Instance.Trophies.AddMonsterKill((result.DefenderCasualties[0] as PRIREREN.SubUnits.Monster).ID, _winner.SubUnits.Count + result.AttackerCasualties.Count);
                }
                else
                {
                    Unit winnerClon = _winner.Clone();
                    Unit loserClon = _loser.Clone();

                    // Each clone gets its own side's casualties added back before being passed to
                    // EnemyUnitDefeated.
                    if (_winner == _ruleManager.Attacker)
                    {
                        foreach (SubUnit sub in result.AttackerCasualties)
                        {
                            winnerClon.AddSubUnit(sub.Clone());
                        }
                        foreach (SubUnit sub in result.DefenderCasualties)
                        {
                            loserClon.AddSubUnit(sub.Clone());
                        }
                    }
                    else if (_winner == _ruleManager.Defender)
                    {
                        foreach (SubUnit sub in result.DefenderCasualties)
                        {
                            winnerClon.AddSubUnit(sub.Clone());
                        }
                        foreach (SubUnit sub in result.AttackerCasualties)
                        {
                            loserClon.AddSubUnit(sub.Clone());
                        }
                    }
                    else
                    {
                        // Reached only when the winner reference matches neither fighter.
                        throw new Exception("oops");
                    }

                    // A retreat does not count as defeating the enemy unit.
                    if (!_retreat)
                        SaveManager.Instance.Trophies.EnemyUnitDefeated(winnerClon, loserClon);
                }
            }

            if (!(_loser is MonsterUnit))
            {
                // With a CPU current player the attacker's casualties are counted, otherwise the
                // defender's.
                if (GameSingleton.Instance.BoardRulesManager.BoardState.CurrentPlayer.CPUDriven)
                {
                    SaveManager.Instance.Trophies.AddSubUnitsKill(result.AttackerCasualties.Count);
                }
                else
                {
                    SaveManager.Instance.Trophies.AddSubUnitsKill(result.DefenderCasualties.Count);
                }
            }
        }
        else
        {
            if (MultiPlayer.Instance.PlayVSBot) // bot callback
            {
                // If either unit died, the result is whether the defender died. If neither died,
                // _retreat is already true, so _won ends false.
                _won = (_ruleManager.Attacker.IsDeadUnit || _ruleManager.Defender.IsDeadUnit) ? _ruleManager.Defender.IsDeadUnit : _ruleManager.Defender.IsDeadUnit || !_retreat;
                Debug.Log("FightingResult - result from human vs bot");
            }
            else if (MultiPlayer.Instance.WasClient || MultiPlayer.Instance.WasServer) // network
            {
                // Network results ignore retreats and recompute winner and loser from the deaths
                // alone.
                _retreat = false;
                Debug.Log("FightingResult - result from network");
                // The server side wins when the defender died, and the client side wins when the
                // attacker died.
                _won = ((MultiPlayer.Instance.WasServer && _ruleManager.Defender.IsDeadUnit) || (MultiPlayer.Instance.WasClient && _ruleManager.Attacker.IsDeadUnit));
                _winner = (_ruleManager.Defender.IsDeadUnit ? _ruleManager.Attacker : _ruleManager.Defender);
                _loser = (_ruleManager.Attacker.IsDeadUnit ? _ruleManager.Attacker : _ruleManager.Defender);
            }
            else // training
            {
                Debug.Log("FightingResult - result from training");
                // In training the player wins when the CPU-controlled side is the one that died.
                _won = (_ruleManager.AttackerIsCPU && _ruleManager.Attacker.IsDeadUnit) || (_ruleManager.DefenderIsCPU && _ruleManager.Defender.IsDeadUnit);
            }
        }

        // The victory sound plays only for a win that is not a retreat.
        _assetHolder.audio.PlayOneShot((_won && !_retreat) ? _assetHolder.SoundM3Victory : _assetHolder.SoundM3Defeat, SaveManager.Instance.SoundVolume);

        _chosenTextIndex = RandomGenerator.Instance.Next(3);
    }
    
    #endregion

    /// <summary>
    /// Stores the monster loot shown in the loot area: whether the monster was defeated, the item
    /// at stake, and whether it was actually obtained.
    /// </summary>
    public void SetAsMonsterFight(bool hasDefeatedMonster, Item supposedToBeEarnedItem, bool hasGotItem)
    {
        _hasDefeatedMonster = hasDefeatedMonster;
        _hasGotItem = hasGotItem;
        _supposedToBeEarnedItem = supposedToBeEarnedItem;
    }
}

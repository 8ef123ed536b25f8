/*
 * Sets up an endless free-mode game on an existing board. Each player's capital is owned, built,
 * upgraded twice and given four buildings, five generals are added to the player's VDLM list, and
 * a hero army is placed at the capital. Capitals of the five listed civilizations that have no
 * player get a barbarian army. Three distinct monster regions are drawn at random, and their items
 * are named in the display override. The single step holds a GameRunningTrigger and a combinative
 * trigger built from it.
 */
using System;
using System.Collections.Generic;
using PRIREREN;
using PRIREREN.Enums;
using PRIREREN.SubUnits;

namespace PRIREREN.Scenarii
{
    [Serializable]
    public class ScenarioBigRip : Scenario
    {
        /// <summary>
        /// The regions drawn in the constructor; entry i is paired with MainGoals[i] in the display
        /// override.
        /// </summary>
        int[] _itemsToGetRegions = new int[3];

        public ScenarioBigRip(PRIREREN.Enums.Difficulty difficulty, BoardRulesManager boardRulesManager)
            : base(difficulty, "Endless Scenario")
        {
            boardRulesManager.SetDynamicCapitals(false);

            _victoryWindowDefinition = new Scenario.MissionClearedWindowDefinition(null, null);
            _isFreeMode = true;

            // Each player gets the same capital, buildings, generals and army.
            foreach (Player player in boardRulesManager.BoardState.Players)
            {
                boardRulesManager.BoardState.UpdateOwner(boardRulesManager.GetCapitalForCivilization(player.Civilization), player.Civilization);
                City capital = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(player.Civilization));
                capital.Build();
                capital.Upgrade();
                capital.Upgrade();
                capital.SetBuildingPresence(PRIREREN.Enums.BuildingType.Caserne, true);
                capital.SetBuildingPresence(PRIREREN.Enums.BuildingType.Tir, true);
                capital.SetBuildingPresence(PRIREREN.Enums.BuildingType.Ecurie, true);
                capital.SetBuildingPresence(PRIREREN.Enums.BuildingType.Fort, true);
                // The VDLM is looked up by the region MapInfo gives for the player's civilization.
                VDLM vdlm = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(player.Civilization));
                vdlm.GeneralToSoldList.Add(new General0(player.Civilization));
                vdlm.GeneralToSoldList.Add(new General1(player.Civilization));
                vdlm.GeneralToSoldList.Add(new General2(player.Civilization));
                vdlm.GeneralToSoldList.Add(new General3(player.Civilization));
                vdlm.GeneralToSoldList.Add(new General4(player.Civilization));

                SubUnit hero = new Hero(player.Civilization);
                // "Hero " + 1 evaluates to "Hero 1", so every player's army gets the same name.
                Unit army = new Army("Hero " + 1, player.Civilization);
                army.AddSubUnit(hero);
                army.AddSubUnit(new Infanterie(player.Civilization));
                army.AddSubUnit(new Infanterie(player.Civilization));
                army.AddSubUnit(new Tir(player.Civilization));
                army.AddSubUnit(new Tir(player.Civilization));
                boardRulesManager.BoardState.AddUnit(army, boardRulesManager.GetCapitalForCivilization(player.Civilization));
            }

            foreach (CivilizationType civ in new CivilizationType[] {CivilizationType.Rome, CivilizationType.Egypte, CivilizationType.Carthage, CivilizationType.Grece, CivilizationType.Perse})
            {
                // A civilization counts as present when any player has it.
                if (boardRulesManager.BoardState.Players.Find(delegate(Player x) { return x.Civilization == civ; }) == null)
                {
                    boardRulesManager.BoardState.CreateBarbarianArmyAtRegion(boardRulesManager.GetCapitalForCivilization(civ));
                }
            }

            List<int> regionList = new List<int>();
            // Region IDs are tested from 1 to RegionCount inclusive.
            for (int i = 1; i <= MapInfo.Instance.RegionCount; i++)
            {
                if (MapInfo.Instance.IsMonsterRegion(i))
                {
                    regionList.Add(i);
                }
            }
            // Removing each drawn region keeps the three picks distinct, so at least three monster
            // regions are needed.
            for (int j = 0; j < 3; j++)
            {
                int randomRegion = regionList[RandomGenerator.Instance.Next(regionList.Count)];
                _itemsToGetRegions[j] = randomRegion;
                regionList.Remove(randomRegion);
            }

            List<Scenario.VisualGoalContainer> mainGoals = new List<Scenario.VisualGoalContainer>();
            // A single placeholder goal labelled "None".
            mainGoals.Add(new Scenario.VisualGoalContainer("None", false, 0));
            _currentEnteringWindowDefinition = new Scenario.QuestWindowDefinition(LocalizationManager.Instance.GetString(MissionTitleLocalizationID), string.Empty, string.Empty, mainGoals, new List<Scenario.VisualGoalContainer>(), string.Empty);
            // The entering-window flag is set during construction.
            this.SetEnteringWindowAsDisplayed();

            ScenarioStep step1 = new ScenarioStep();
            GameRunningTrigger engineStarted = new GameRunningTrigger(true, false, null);
            step1.AddSingleGoal(engineStarted);
            CombinativeAccomplishedGoalsTrigger gameStopped = new CombinativeAccomplishedGoalsTrigger(engineStarted, true, engineStarted, false, false, true, false, null);
            step1.AddSingleGoal(gameStopped);
            this.AddScenarioStep(step1);
        }

        public override List<KeyValuePair<KeyValuePair<bool, bool>, string>> GetMainGoalsLabelForDisplay()
        {
            List<KeyValuePair<KeyValuePair<bool, bool>, string>> result = new List<KeyValuePair<KeyValuePair<bool, bool>, string>>();

            // The loop is bounded by both 3 and MainGoals.Count. With the single goal built in the
            // constructor, only _itemsToGetRegions[0] gives a label, formed as prefix, item name
            // and suffix.
            for (int i = 0; i < 3 && i < _currentEnteringWindowDefinition.MainGoals.Count; i++)
            {
                result.Add(new KeyValuePair<KeyValuePair<bool, bool>, string>(new KeyValuePair<bool, bool>(_currentEnteringWindowDefinition.MainGoals[i].Accomplished,
                    _currentEnteringWindowDefinition.MainGoals[i].Failed), 
                    LocalizationManager.Instance.GetString("VictoryCondition/3/Prefixe") + " " 
                    + ItemsInfo.Instance.GetItemFromID(MapInfo.Instance.GetItemIDForSpecialLocation(_itemsToGetRegions[i])).ItemName
                    + " " + LocalizationManager.Instance.GetString("VictoryCondition/3/Suffixe")));
            }
            return result;
        }
    }
}

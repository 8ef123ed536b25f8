/*
 * Sets up a free-mode game with one step built from capital-ownership triggers. Each player's
 * capital is owned, built, upgraded twice and given three buildings, five generals are added to
 * the player's VDLM list, and an army of a hero and two Eclaireur units is placed at the capital.
 * Capitals of the five listed civilizations that have no player get a barbarian army. The step
 * gets one TerritoryOwnershipTrigger per listed capital and is lost when the human civilization is
 * wiped out.
 */
using System;
using System.Collections.Generic;
using PRIREREN.Enums;
using PRIREREN.SubUnits;

namespace PRIREREN.Scenarii
{
    [Serializable]
    public class ScenarioCapitales : Scenario
    {
        public ScenarioCapitales(PRIREREN.Enums.Difficulty difficulty, BoardRulesManager boardRulesManager)
            : base(difficulty, "VictoryCondition/4/Name")
        {
            this._victoryWindowDefinition = new Scenario.MissionClearedWindowDefinition(null, null);
            // Dynamic capitals are switched off before the capitals are set up.
            boardRulesManager.SetDynamicCapitals(false);
            _isFreeMode = true;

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
                VDLM vdlm = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(player.Civilization));
                vdlm.GeneralToSoldList.Add(new General0(player.Civilization));
                vdlm.GeneralToSoldList.Add(new General1(player.Civilization));
                vdlm.GeneralToSoldList.Add(new General2(player.Civilization));
                vdlm.GeneralToSoldList.Add(new General3(player.Civilization));
                vdlm.GeneralToSoldList.Add(new General4(player.Civilization));

                SubUnit hero = new Hero(player.Civilization);
                // "Hero " + 1 evaluates to "Hero 1" for every player.
                Unit army = new Army("Hero " + 1, player.Civilization);
                army.AddSubUnit(hero);
                army.AddSubUnit(new Eclaireur(player.Civilization));
                army.AddSubUnit(new Eclaireur(player.Civilization));
                boardRulesManager.BoardState.AddUnit(army, boardRulesManager.GetCapitalForCivilization(player.Civilization));
            }

            // The same five civilizations drive both the barbarian setup and the per-capital
            // triggers.
            CivilizationType[] civilizations = new CivilizationType[] {CivilizationType.Rome, CivilizationType.Egypte, CivilizationType.Carthage, CivilizationType.Grece, CivilizationType.Perse};
            foreach (CivilizationType civ in civilizations)
            {
                if (boardRulesManager.BoardState.Players.Find(delegate(Player x) { return x.Civilization == civ; }) == null)
                {
                    boardRulesManager.BoardState.CreateBarbarianArmyAtRegion(boardRulesManager.GetCapitalForCivilization(civ));
                }
            }

            List<Scenario.VisualGoalContainer> mainGoals = new List<Scenario.VisualGoalContainer>();
            mainGoals.Add(new Scenario.VisualGoalContainer("VictoryCondition/4/Description", false, 0));
            _currentEnteringWindowDefinition = new Scenario.QuestWindowDefinition(LocalizationManager.Instance.GetString(MissionTitleLocalizationID), string.Empty, string.Empty, mainGoals, new List<Scenario.VisualGoalContainer>(), string.Empty);
            this.SetEnteringWindowAsDisplayed();

            // The code takes the first player as the human civilization, so Players must not be
            // empty.
            CivilizationType humanCivilization = boardRulesManager.BoardState.Players[0].Civilization;

            ScenarioStep step1 = new ScenarioStep();
            step1.Label = "VictoryCondition/4/Description";

            

            // Example with Rome as human: Rome's capital gets white list [Rome] with inverted
            // false, and Egypte's capital gets [Rome, Carthage, Grece, Perse] with inverted true.
            for (int i = 0; i < civilizations.Length; i++)
            {
                int regionID = boardRulesManager.GetCapitalForCivilization(civilizations[i]);

                List<CivilizationType> whiteList = new List<CivilizationType>();

                bool inverted = false;
                if (civilizations[i] == humanCivilization)
                {
                    whiteList.Add(humanCivilization);
                }
                else
                {
                    inverted = true;
                    for (int j = 0; j < civilizations.Length; j++)
                    {
                        if (civilizations[j] != civilizations[i])
                        {
                            whiteList.Add(civilizations[j]);
                        }
                    }
                }

                // Each trigger gets the white list, the inverted flag and the capital's region ID.
                TerritoryOwnershipTrigger capitalUnderHumanControl = new TerritoryOwnershipTrigger(whiteList, inverted, regionID, false, false, null);
                step1.AddSingleGoal(capitalUnderHumanControl);
            }
            // The human civilization being wiped out is the step's defeat condition.
            step1.AddSingleDefeatCondition(new CivilizationWipedTrigger(humanCivilization, false, false, null));

            // Stored so that the HumanCivilization property returns the first player's
            // civilization.
            _humanCivilization = humanCivilization;

            this.AddScenarioStep(step1);
        }
    }
}

/*
 * Sets up a free-mode scenario whose single step is built around TerritoryDominationAtTurnTrigger
 * at turn 15 for the first player's civilization. The constructor first seeds the board. Every
 * player gets its capital, a city there built and upgraded twice with three buildings, five
 * generals at its VDLM and an army of a hero and two Eclaireur. Each civilization of the fixed
 * five without a player gets a barbarian army at its capital. The step wins on the trigger created
 * with both flags true and loses when either the flagless trigger or the wiped-civilization
 * trigger fires.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using PRIREREN.Enums;
using PRIREREN;

namespace PRIREREN.Scenarii {

	[Serializable]
    public class ScenarioSpeedDating : Scenario
    {
        public ScenarioSpeedDating(Difficulty difficulty, BoardRulesManager boardRulesManager)
        : base(difficulty, "VictoryCondition/1/Name")
        {
			// The victory window receives a null first argument plus an annex key, while the
			// matching defeat annex key goes into the quest window below.
			_victoryWindowDefinition = new MissionClearedWindowDefinition(null, "PlayerVictory/SpeedDating/Annexe");
            _isFreeMode = true;

			foreach(Player player in boardRulesManager.BoardState.Players)
			{
				boardRulesManager.BoardState.UpdateOwner(boardRulesManager.GetCapitalForCivilization(player.Civilization), player.Civilization);
				City city = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(player.Civilization));
				city.Build();
				city.Upgrade();
				city.Upgrade();

                city.SetBuildingPresence(BuildingType.Caserne, true);
                city.SetBuildingPresence(BuildingType.Tir, true);
                city.SetBuildingPresence(BuildingType.Ecurie, true);

                VDLM vdlm = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(player.Civilization));

                vdlm.GeneralToSoldList.Add(new PRIREREN.SubUnits.General0(player.Civilization));
                vdlm.GeneralToSoldList.Add(new PRIREREN.SubUnits.General1(player.Civilization));
                vdlm.GeneralToSoldList.Add(new PRIREREN.SubUnits.General2(player.Civilization));
                vdlm.GeneralToSoldList.Add(new PRIREREN.SubUnits.General3(player.Civilization));
                vdlm.GeneralToSoldList.Add(new PRIREREN.SubUnits.General4(player.Civilization));

				PRIREREN.SubUnits.Hero hero = new PRIREREN.SubUnits.Hero(player.Civilization);

				// "Hero "+1 concatenates to "Hero 1", so every player's starting army carries the
				// same name.
				Unit newArmy = new Army("Hero "+1, player.Civilization);

				newArmy.AddSubUnit(hero);
				newArmy.AddSubUnit(new PRIREREN.SubUnits.Eclaireur(player.Civilization));
				newArmy.AddSubUnit(new PRIREREN.SubUnits.Eclaireur(player.Civilization));

				boardRulesManager.BoardState.AddUnit(newArmy, boardRulesManager.GetCapitalForCivilization(player.Civilization));
			}
			{
				CivilizationType[] civs = new CivilizationType[] { CivilizationType.Rome, CivilizationType.Egypte, CivilizationType.Carthage, CivilizationType.Grece, CivilizationType.Perse };
				foreach(CivilizationType civ in civs)
				{
					// Find returns null only when no player has civ, so a civilization that is
					// being played never gets a barbarian army at its capital.
					if (boardRulesManager.BoardState.Players.Find(delegate (Player x) { return x.Civilization == civ; }) == null)
					{
						boardRulesManager.BoardState.CreateBarbarianArmyAtRegion(boardRulesManager.GetCapitalForCivilization(civ));
					}
				}
			}

			//Window Definition
            List<VisualGoalContainer> primaryVisualGoalContainer = new List<VisualGoalContainer>();
							primaryVisualGoalContainer.Add(new VisualGoalContainer("VictoryCondition/1/Description"));
            _currentEnteringWindowDefinition = new QuestWindowDefinition(LocalizationManager.Instance.GetString(MissionTitleLocalizationID),
                                                                         string.Empty,
                                                                         string.Empty,
                                                                         primaryVisualGoalContainer,
                                                                         new List<VisualGoalContainer>(),
                                                                         "PlayerDefeat/SpeedDating/Annexe");

			SetEnteringWindowAsDisplayed();
			// Players[0] is read as the human side, so an empty Players list throws here even
			// though the loops above simply do nothing.
			CivilizationType ourCiv = boardRulesManager.BoardState.Players[0].Civilization;

			_humanCivilization = ourCiv;
			//Goals and ScenarioSteps
			//if all or one of the following is met, player WINS
			ScenarioStep dating_1 = new ScenarioStep();
			    dating_1.Label = "VictoryCondition/1/Description";
				// Same trigger type and turn as goal1 below, with the two extra flags set to true;
				// what the flags change is decided inside TerritoryDominationAtTurnTrigger.
				dating_1.AddSingleGoal(new TerritoryDominationAtTurnTrigger(ourCiv, 15, true, true));

			//else, if any of the following (2) is met, player loses
				ScenarioGoal goal1 = new TerritoryDominationAtTurnTrigger(ourCiv, 15);
				ScenarioGoal goal2 = new CivilizationWipedTrigger(ourCiv);

				List<ScenarioGoal> list = new List<ScenarioGoal>();
					list.Add(goal1);
					list.Add(goal2);

				// Both defeat goals are registered together as one list rather than one at a time
				// through AddSingleDefeatCondition.
				dating_1.AddDefeatConditionORList(list);

			// _humanCivilization already holds ourCiv from the assignment above, so this second
			// assignment leaves it unchanged.
			_humanCivilization = ourCiv;
			AddScenarioStep(dating_1);
		}
	}
}

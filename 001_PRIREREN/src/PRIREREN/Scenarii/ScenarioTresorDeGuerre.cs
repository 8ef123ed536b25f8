/*
 * Sets up a free-mode item-hunt scenario for the first player's civilization. Each player gets its
 * capital, a city upgraded twice with three buildings, five generals at its VDLM and an army of a
 * hero, two Infanterie and two Tir. Unplayed civilizations get barbarian armies. The constructor
 * then collects the item ID of every search region. That one ID list and a target of five items
 * feed both a SpoilsOfWarSpecificItemsMeter goal and a SpoilsOfWarItemsFailureMeter. The failure
 * meter is a defeat condition on its own and, through a ScenarioGoalAccomplishedTrigger, is also
 * ORed with the wiped-civilization check.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using PRIREREN.Enums;
using PRIREREN;

namespace PRIREREN.Scenarii
{
	[Serializable]
    public class ScenarioTresorDeGuerre : Scenario
    {
        public ScenarioTresorDeGuerre(Difficulty difficulty, BoardRulesManager boardRulesManager)
        : base(difficulty, "VictoryCondition/3/Name")
        {
			_victoryWindowDefinition = new MissionClearedWindowDefinition();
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

				Unit newArmy = new Army("Hero "+1, player.Civilization);

				newArmy.AddSubUnit(hero);
				// This army is heavier than a scout start: two Infanterie and two Tir join the
				// hero in place of Eclaireur.
				newArmy.AddSubUnit(new PRIREREN.SubUnits.Infanterie(player.Civilization));
				newArmy.AddSubUnit(new PRIREREN.SubUnits.Infanterie(player.Civilization));
				newArmy.AddSubUnit(new PRIREREN.SubUnits.Tir(player.Civilization));
				newArmy.AddSubUnit(new PRIREREN.SubUnits.Tir(player.Civilization));

				boardRulesManager.BoardState.AddUnit(newArmy, boardRulesManager.GetCapitalForCivilization(player.Civilization));
			}

            {
                CivilizationType[] civs = new CivilizationType[] { CivilizationType.Rome, CivilizationType.Egypte, CivilizationType.Carthage, CivilizationType.Grece, CivilizationType.Perse };
                foreach(CivilizationType civ in civs)
                {
					// Find returns null only when no player has civ, which is the only case that
					// spawns a barbarian army at that capital.
					if (boardRulesManager.BoardState.Players.Find(delegate (Player x) { return x.Civilization == civ; }) == null)
					{
                        boardRulesManager.BoardState.CreateBarbarianArmyAtRegion(boardRulesManager.GetCapitalForCivilization(civ));
					}
                }
            }

			//Window Definition
			List<VisualGoalContainer> primaryVisualGoalContainer = new List<VisualGoalContainer>();
				primaryVisualGoalContainer.Add(new VisualGoalContainer("VictoryCondition/3/Description"));

					_currentEnteringWindowDefinition = new QuestWindowDefinition(LocalizationManager.Instance.GetString(MissionTitleLocalizationID),
																				"",
																				"",
																				primaryVisualGoalContainer,
																				new List<VisualGoalContainer>(),
																				"");

			SetEnteringWindowAsDisplayed();
			CivilizationType ourCiv = boardRulesManager.BoardState.Players[0].Civilization;

			//Goals and ScenarioSteps
			ScenarioStep tresor_1 = new ScenarioStep();
				// Regions are scanned from 1 to RegionCount inclusive, and only those
				// IsSearchRegion accepts contribute an ID. If regions 2, 5 and 11 are search
				// regions, the list holds their three item IDs in that order.
				List<int> listOfItemID = new List<int>();
				for(int i = 1; i <= MapInfo.Instance.RegionCount; i++)
				{
					if(boardRulesManager.IsSearchRegion(i))
						listOfItemID.Add(MapInfo.Instance.GetItemIDForSpecialLocation(i));
				}

				// A local constant, so the goal and the failure meter below are built with the
				// same target of five.
				const int NumberOfItemToSearch = 5;
					tresor_1.AddSingleGoal(new SpoilsOfWarSpecificItemsMeter(listOfItemID, NumberOfItemToSearch, ourCiv, true));

						{
							//lose
							List<ScenarioGoal> list = new List<ScenarioGoal>();
							// Built from the same listOfItemID and target as the goal, so success
							// and failure are measured over one set of items.
							var itemsFailure = new SpoilsOfWarItemsFailureMeter(listOfItemID, NumberOfItemToSearch, ourCiv, true);
							tresor_1.AddSingleDefeatCondition(itemsFailure);

							// Wraps itemsFailure so that its accomplishment can sit in the OR list
							// next to the wiped check; the two true flags are passed as they
							// stand.
							var itemsFailureDetector = new ScenarioGoalAccomplishedTrigger(itemsFailure, true, true);

							list.Add(itemsFailureDetector);
								ScenarioGoal goal3 = new CivilizationWipedTrigger(ourCiv);
							list.Add(goal3);

							tresor_1.AddDefeatConditionORList(list);
						}

				// The restrictor is attached before AddScenarioStep, so the step is registered
				// with it already in place; the value 2 is passed as given.
				tresor_1.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(2)));

			AddScenarioStep(tresor_1);
		}
	}
}

/*
 * Sets up a free-mode total-conquest scenario. Its single step has one ownership goal per land
 * region and is lost only when the first player's civilization is wiped out. Players get a lighter
 * start than a full-city setup: the capital city is built but not upgraded, no buildings are set,
 * and the army is a hero with one Eclaireur. Each player still gets five generals at its VDLM.
 * Each of the five listed civilizations without a player gets a barbarian army at its capital.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using PRIREREN.Enums;
using PRIREREN;

namespace PRIREREN.Scenarii {

    [Serializable]
    public class ScenarioTotale : Scenario
    {
        public ScenarioTotale(Difficulty difficulty, BoardRulesManager boardRulesManager)
        : base(difficulty, "VictoryCondition/0/Name")
        {
            _victoryWindowDefinition = new MissionClearedWindowDefinition();
            _isFreeMode = true;

			foreach(Player player in boardRulesManager.BoardState.Players)
			{
				boardRulesManager.BoardState.UpdateOwner(boardRulesManager.GetCapitalForCivilization(player.Civilization), player.Civilization);
				City city = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(player.Civilization));
				// Build is called without any Upgrade, so the capital starts at its base level
				// with no buildings set.
				city.Build();

                VDLM vdlm = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(player.Civilization));

                vdlm.GeneralToSoldList.Add(new PRIREREN.SubUnits.General0(player.Civilization));
                vdlm.GeneralToSoldList.Add(new PRIREREN.SubUnits.General1(player.Civilization));
                vdlm.GeneralToSoldList.Add(new PRIREREN.SubUnits.General2(player.Civilization));
                vdlm.GeneralToSoldList.Add(new PRIREREN.SubUnits.General3(player.Civilization));
                vdlm.GeneralToSoldList.Add(new PRIREREN.SubUnits.General4(player.Civilization));

				PRIREREN.SubUnits.Hero hero = new PRIREREN.SubUnits.Hero(player.Civilization);

				Unit newArmy = new Army("Hero "+1, player.Civilization);

				newArmy.AddSubUnit(hero);
				newArmy.AddSubUnit(new PRIREREN.SubUnits.Eclaireur(player.Civilization));

				boardRulesManager.BoardState.AddUnit(newArmy, boardRulesManager.GetCapitalForCivilization(player.Civilization));
			}
			{
				CivilizationType[] civs = new CivilizationType[] { CivilizationType.Rome, CivilizationType.Egypte, CivilizationType.Carthage, CivilizationType.Grece, CivilizationType.Perse };
				foreach(CivilizationType civ in civs)
				{
					// Find returns null only for a civilization no player holds, which is the only
					// case that spawns a barbarian army.
					if (boardRulesManager.BoardState.Players.Find(delegate (Player x) { return x.Civilization == civ; }) == null)
					{
						boardRulesManager.BoardState.CreateBarbarianArmyAtRegion(boardRulesManager.GetCapitalForCivilization(civ));
					}
				}
			}

			//PopUps
			List<VisualGoalContainer> primaryVisualGoalContainer = new List<VisualGoalContainer>();
				primaryVisualGoalContainer.Add(new VisualGoalContainer("VictoryCondition/0/Description"));
			_currentEnteringWindowDefinition = new QuestWindowDefinition(LocalizationManager.Instance.GetString(MissionTitleLocalizationID),
																		 string.Empty,
																		 string.Empty,
																		 primaryVisualGoalContainer,
																		 new List<VisualGoalContainer>(),
																		 string.Empty); //no need for a defeat label (or victory, for that matter).

			SetEnteringWindowAsDisplayed();
            CivilizationType ourCiv = boardRulesManager.BoardState.Players[0].Civilization;

			// TerritoryOwnershipTrigger takes a list of civilizations, so the single human
			// civilization is wrapped in a one-item list.
			List<CivilizationType> ourCivs = new List<CivilizationType>();
				ourCivs.Add(ourCiv);

			//Goals and ScenarioSteps
			//if all of the following are met, player WINS
			ScenarioStep totale_1 = new ScenarioStep();
				totale_1.Label = "VictoryCondition/0/Description";

					// Regions are numbered from 1 to RegionCount inclusive. With RegionCount 10
					// and regions 4 and 9 being sea, eight ownership goals are added, one per
					// remaining region.
					for (int i = 1; i <= MapInfo.Instance.RegionCount; i++)
					{
						if (!MapInfo.Instance.IsSea(i))
						{
							// Each goal checks the single region i for ourCivs with the flag
							// false, so the human side must satisfy one separate goal per land
							// region.
							var territoryTrig = new TerritoryOwnershipTrigger(ourCivs, false, i);
							totale_1.AddSingleGoal(territoryTrig);
						}
					}

					totale_1.AddSingleDefeatCondition(new CivilizationWipedTrigger(ourCiv));

			_humanCivilization = ourCiv;
			AddScenarioStep(totale_1);
		}
	}
}

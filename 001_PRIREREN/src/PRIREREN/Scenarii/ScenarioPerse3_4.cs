/*
 * Builds a Perse campaign scenario and applies its board effects as goals are met. The constructor
 * registers three players and hands out regions. It builds and upgrades each capital, places nine
 * units by pairing a list with an array, fills each VDLM's general list and defines the quest and
 * victory windows. It then puts every trigger into one ScenarioStep. Triggers are chained by
 * passing earlier triggers into later ones, so a watched goal must exist before anything that
 * refers to it. Eleven triggers get SetParticularID values 1 to 11, and executeCallbacks switches
 * on those same numbers, so an ID must match on both sides.
 */
using System;
using DifficultyTypeOwn = PRIREREN.Enums.Difficulty;
using CivilizationTypeOwn = PRIREREN.Enums.CivilizationType;
using System.Collections.Generic;

using PRIREREN.Enums;
using PRIREREN.SubUnits;

namespace PRIREREN.Scenarii
{
    [Serializable]
    public class ScenarioPerse3_4 : Scenario
    {
        /// <summary>
        /// Created by a field initializer, so it exists before the constructor body runs and can
        /// supply NamePath to the dialogs built there. The same instance is watched by the presence
        /// trigger at region 67 and the step meter, and callback 5 wraps it in a new Army. Because
        /// the Perse VDLM list gets only General0 to General3, this field is where the Perse
        /// General4 comes from.
        /// </summary>
        private General4 _general4 = new General4(CivilizationType.Perse);
        /// <summary>
        /// Filled in the constructor by reading region 39 with an as cast, so it is null if that
        /// region holds no unit or a unit that is not a MonsterUnit. It keeps the reference after
        /// region 39 is cleared, and callback 9 puts it back on the board.
        /// </summary>
        private MonsterUnit _titan;

        /// <summary>
        /// The base constructor receives the difficulty and the title localization path. All board
        /// changes below go through the boardRulesManager passed in, so it must already hold a
        /// board that knows regions 0 to 70 used here.
        /// </summary>
        public ScenarioPerse3_4(Difficulty difficulty, BoardRulesManager boardRulesManager) : base(difficulty, "Scenarios/Perse/4/Title")
        {
            this._startupSoundtrack = new KeyValuePair<int, int>(2, 3);
            this._scenarioID = 11;
            this._isFreeMode = false;
            // Perse is the human civilization, and every player-side trigger below watches Perse
            // as well.
            this._humanCivilization = CivilizationType.Perse;

            // Preparation du contexte :
            //-------------------------------------------

            //-------------
            //  players
            //-------------
            // on ne peut pas changer l'ordre d'instanciation
            Player perse = new Player(100, false, CivilizationType.Perse, "Perse");
            // Perse is the only player built with false as the second constructor argument. All
            // three players receive 100 as the first argument.
            boardRulesManager.BoardState.AddPlayer(perse);
            Player carthage = new Player(100, true, CivilizationType.Carthage, "Carthage");
            boardRulesManager.BoardState.AddPlayer(carthage);
            Player rome = new Player(100, true, CivilizationType.Rome, "Rome");
            boardRulesManager.BoardState.AddPlayer(rome);


            //------------
            //  rules
            //------------
            boardRulesManager.DisableFirstTurn();
            // Both rule changes are made before any region ownership or unit placement below.
            boardRulesManager.SetDynamicCapitals(false);

            //------------
            //  Units
            //------------
            // titan
            this._titan = boardRulesManager.GetUnitForRegion(39) as MonsterUnit;
            // The titan is read from region 39 before the Rome loop clears that region, so the
            // field still holds it once it is off the board. The search location at 39 is visited
            // right after the read.
            boardRulesManager.BoardState.VisitSearchLocation(39);
            
            // Each claiming loop follows the same pattern: set the owner of the listed region,
            // then remove any unit found there. For example, region 56 becomes Perse and loses any
            // starting unit, so the Perse hero army placed there later finds it empty.
            int[] perseRegionsToClaim = { 56, 42, 63 };
            for (int iRegion = 0; iRegion < perseRegionsToClaim.Length; iRegion++)
            {
                boardRulesManager.BoardState.UpdateOwner(perseRegionsToClaim[iRegion], CivilizationType.Perse);
                // GetUnitForRegion is called once for the null test and again for the removal, so
                // both calls must return the same unit. A region without a unit only changes
                // owner.
                if (boardRulesManager.GetUnitForRegion(perseRegionsToClaim[iRegion]) != null)
                {
                    boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(perseRegionsToClaim[iRegion]));
                }
            }
            // The capital is looked up after the ownership changes above. Build is called before
            // Upgrade on the same City object, and the Carthage and Rome blocks repeat this order.
            City perseObjectiveCity = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Perse));
            perseObjectiveCity.Build();
            perseObjectiveCity.Upgrade();

            // Carthage takes 51, 60 and 58, which are also the regions its three armies are paired
            // with in the placement loop.
            int[] carthageRegionsToClaim = { 51, 60 , 58 };
            for (int iRegion = 0; iRegion < carthageRegionsToClaim.Length; iRegion++)
            {
                boardRulesManager.BoardState.UpdateOwner(carthageRegionsToClaim[iRegion], CivilizationType.Carthage);
                if (boardRulesManager.GetUnitForRegion(carthageRegionsToClaim[iRegion]) != null)
                {
                    boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(carthageRegionsToClaim[iRegion]));
                }
            }
            City carthageObjectiveCity = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Carthage));
            carthageObjectiveCity.Build();
            carthageObjectiveCity.Upgrade();

            // Region 39 is included here, so the unit just read into _titan is removed from the
            // board. Region 39 then receives Rome's Mythique army in the placement loop.
            int[] romeRegionsToClaim = { 18, 15, 31, 39 };
            for (int iRegion = 0; iRegion < romeRegionsToClaim.Length; iRegion++)
            {
                boardRulesManager.BoardState.UpdateOwner(romeRegionsToClaim[iRegion], CivilizationType.Rome);
                if (boardRulesManager.GetUnitForRegion(romeRegionsToClaim[iRegion]) != null)
                {
                    boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(romeRegionsToClaim[iRegion]));
                }
            }
            City romeObjectiveCity = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Rome));
            romeObjectiveCity.Build();
            romeObjectiveCity.Upgrade();


            // barbare
            boardRulesManager.BoardState.CreateBarbarianArmyAtRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Grece));
            boardRulesManager.BoardState.CreateBarbarianArmyAtRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Egypte));

            // The units are added to this list in the same order as the regions array. The pairs
            // are Perse hero army to 56, Perse ship to 53, three Carthage armies to 51, 60 and 58,
            // and four Rome armies to 18, 39, 15 and 31. Inserting or reordering a unit shifts
            // every later pairing.
            List<Unit> playerUnitsToPlace = new List<Unit>();
            int[] regions = { 56, 53, 51, 60, 58, 18, 39, 15, 31 };
            // Perse
            Hero perseHero = new Hero(CivilizationType.Perse);
            // A hero army holds its Hero followed by one Eclaireur, and the Carthage and Rome hero
            // armies below are built the same way.
            Army perseHeroArmy = new Army("Hero " + 0, perseHero.Civilization);
            perseHeroArmy.AddSubUnit(perseHero);
            perseHeroArmy.AddSubUnit(new Eclaireur(CivilizationType.Perse));
            playerUnitsToPlace.Add(perseHeroArmy);

            // The ship has an empty name and is paired with region 53. That is the only placement
            // region not cleared by a claiming loop above.
            Ship perseShip = new Ship(string.Empty, perseHero.Civilization);
            playerUnitsToPlace.Add(perseShip);
            // Carthage
            Hero carthageHero = new Hero(CivilizationType.Carthage);
            Army carthageHeroArmy = new Army("Hero " + 0, carthageHero.Civilization);
            carthageHeroArmy.AddSubUnit(carthageHero);
            carthageHeroArmy.AddSubUnit(new Eclaireur(CivilizationType.Carthage));
            playerUnitsToPlace.Add(carthageHeroArmy);

            // The second and third Carthage armies hold a single Eclaireur each and no hero.
            Army carthageHeroArmyII = new Army("Hero " + 0, carthageHero.Civilization);
            carthageHeroArmyII.AddSubUnit(new Eclaireur(CivilizationType.Carthage));
            playerUnitsToPlace.Add(carthageHeroArmyII);

            Army carthageHeroArmyIII = new Army("Hero " + 0, carthageHero.Civilization);
            carthageHeroArmyIII.AddSubUnit(new Eclaireur(CivilizationType.Carthage));
            playerUnitsToPlace.Add(carthageHeroArmyIII);
            // Rome
            Hero romeHero = new Hero(CivilizationType.Rome);
            Army romeHeroArmy = new Army("Hero " + 0, romeHero.Civilization);
            romeHeroArmy.AddSubUnit(romeHero);
            romeHeroArmy.AddSubUnit(new Eclaireur(CivilizationType.Rome));
            playerUnitsToPlace.Add(romeHeroArmy);

            // This army holds three Mythique and no hero or Eclaireur, and it is paired with
            // region 39. The restrictors at the end forbid Rome and Carthage displacement, split
            // and recruit events between 39 and 0.
            Army romeHeroArmyII = new Army("Hero " + 0, romeHero.Civilization);
            romeHeroArmyII.AddSubUnit(new Mythique(CivilizationType.Rome));
            romeHeroArmyII.AddSubUnit(new Mythique(CivilizationType.Rome));
            romeHeroArmyII.AddSubUnit(new Mythique(CivilizationType.Rome));
            playerUnitsToPlace.Add(romeHeroArmyII);

            Army romeHeroArmyIII = new Army("Hero " + 0, romeHero.Civilization);
            romeHeroArmyIII.AddSubUnit(new Eclaireur(CivilizationType.Rome));
            playerUnitsToPlace.Add(romeHeroArmyIII);

            Army romeHeroArmyIV = new Army("Hero " + 0, romeHero.Civilization);
            romeHeroArmyIV.AddSubUnit(new Eclaireur(CivilizationType.Rome));
            playerUnitsToPlace.Add(romeHeroArmyIV);

            // The loop runs over the list's Count and indexes the array with the same counter. The
            // array must therefore have at least as many entries as there are units: a tenth unit
            // with nine regions would throw IndexOutOfRangeException.
            for (int unitIndex = 0; unitIndex < playerUnitsToPlace.Count; unitIndex++)
            {
                boardRulesManager.BoardState.AddUnit(playerUnitsToPlace[unitIndex], regions[unitIndex]);
            }

            // Interlocuteurs au vdlm
            // Perse
            VDLM perseVDLM = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Perse));
            // Each VDLM is found through the region MapInfo gives for its civilization. Perse
            // receives General0 to General3 only, while Carthage and Rome below also get General4.
            perseVDLM.GeneralToSoldList.Add(new General0(CivilizationType.Perse));
            perseVDLM.GeneralToSoldList.Add(new General1(CivilizationType.Perse));
            perseVDLM.GeneralToSoldList.Add(new General2(CivilizationType.Perse));
            perseVDLM.GeneralToSoldList.Add(new General3(CivilizationType.Perse));

            // Carthage
            VDLM carthageVDLM = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Carthage));
            carthageVDLM.GeneralToSoldList.Add(new General0(CivilizationType.Carthage));
            carthageVDLM.GeneralToSoldList.Add(new General1(CivilizationType.Carthage));
            carthageVDLM.GeneralToSoldList.Add(new General2(CivilizationType.Carthage));
            carthageVDLM.GeneralToSoldList.Add(new General3(CivilizationType.Carthage));
            carthageVDLM.GeneralToSoldList.Add(new General4(CivilizationType.Carthage));

            // Rome
            VDLM romeVDLM = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Rome));
            romeVDLM.GeneralToSoldList.Add(new General0(CivilizationType.Rome));
            romeVDLM.GeneralToSoldList.Add(new General1(CivilizationType.Rome));
            romeVDLM.GeneralToSoldList.Add(new General2(CivilizationType.Rome));
            romeVDLM.GeneralToSoldList.Add(new General3(CivilizationType.Rome));
            romeVDLM.GeneralToSoldList.Add(new General4(CivilizationType.Rome));


            // tutorial part
            List<Scenario.VisualGoalContainer> annexVisualGoals = new List<Scenario.VisualGoalContainer>();
            // executeCallbacks reads these by position through AnnexGoals[0] and AnnexGoals[1], so
            // reordering this list changes which goal callbacks 2, 3 and 4 act on. Callback 3
            // calls unhideGoal on the second entry, the one built with true as its middle
            // argument.
            annexVisualGoals.Add(new Scenario.VisualGoalContainer("Scenarios/Perse/4/DispensableObjective/1", false, 7000));
            annexVisualGoals.Add(new Scenario.VisualGoalContainer("Scenarios/Perse/4/DispensableObjective/2", true, 5000));

            // the rest
            List<Scenario.VisualGoalContainer> mainVisualGoals = new List<Scenario.VisualGoalContainer>();
            // There is a single main goal, built with 0 as its last argument.
            mainVisualGoals.Add(new Scenario.VisualGoalContainer("Scenarios/Perse/4/MainObjective", false, 0));

            // Both window definitions receive the same mainVisualGoals and annexVisualGoals list
            // objects. The quest window also gets the annex text path, the visual path and the
            // failure message path.
            this._currentEnteringWindowDefinition = new Scenario.QuestWindowDefinition(MissionTitleLocalizationID, "Scenarios/Perse/4/Annex", "Windows/InGameCampaignWindows/Perse/visual_4", mainVisualGoals, annexVisualGoals, "Scenarios/Perse/4/FailureMessage");
            this._victoryWindowDefinition = new Scenario.MissionClearedWindowDefinition("Windows/InGameCampaignWindows/Perse/visual_4", "Scenarios/Dialog/Perse/4/Victory", mainVisualGoals, annexVisualGoals);

            // One ScenarioStep collects every goal, switch, defeat condition and restrictor below,
            // and it is registered with AddScenarioStep only at the end of the constructor.
            ScenarioStep scenarioStep;

            // gameplay steps
            scenarioStep = new ScenarioStep();

            // step - 1 : schizo appears
            GameRunningTrigger gameRunningTrigger;
            // Declared here but filled only near the end: first with the item-destruction switch's
            // accomplished trigger, then with the Perse wiped trigger.
            List<ScenarioGoal> negativeConditions = new List<ScenarioGoal>();
            List<Scenario.DialogDefinition> schizoAppearDialogDefinitions = new List<Scenario.DialogDefinition>();
            // Each DialogDefinition takes a text path, a portrait path, a speaker name path and a
            // flag. Within these lists the flag mostly alternates between consecutive lines.
            schizoAppearDialogDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/1/1",
                                                                            "Dialog/Perse/Katherine_standard",
                                                                            "Scenarios/AdditionnalCharacters/Katherine",
                                                                            true));
            schizoAppearDialogDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/1/2",
                                                                            "Dialog/Perse/Schizo_angry",
                                                                            perseHero.NamePath,
                                                                            false));
            // This is the first goal in the chain; schizoSchemaTrigger below is built on top of
            // it.
            gameRunningTrigger = new GameRunningTrigger(true, false, schizoAppearDialogDefinitions);
            scenarioStep.AddSingleGoal(gameRunningTrigger);
            // step - 2 : schizo takes off the leash, and restricts the players ! and the assassin suggests something
            List<Scenario.DialogDefinition> schizoSchemasDialogDefinitions = new List<Scenario.DialogDefinition>();
            schizoSchemasDialogDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/2/1",
                                                                "Dialog/Perse/Assassin_standard",
                                                                "Perse/Assassin/Name",
                                                                true));
            schizoSchemasDialogDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/2/2",
                                                                "Dialog/Perse/Schizo_interrogative",
                                                                perseHero.NamePath,
                                                                false));
            schizoSchemasDialogDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/2/3",
                                                                "Dialog/Perse/Azar_interrogative",
                                                                perseVDLM.NamePath,
                                                                true));
            schizoSchemasDialogDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/2/4",
                                                                "Dialog/Perse/Schizo_traitor",
                                                                perseHero.NamePath,
                                                                false));
            schizoSchemasDialogDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/2/5",
                                                                "Dialog/Perse/Azar_interrogative",
                                                                perseVDLM.NamePath,
                                                                true));
            schizoSchemasDialogDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/2/6",
                                                                "Dialog/Perse/Schizo_traitor",
                                                                perseHero.NamePath,
                                                                false));
            schizoSchemasDialogDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/2/7",
                                                                "Dialog/Perse/Azar_interrogative",
                                                                perseVDLM.NamePath,
                                                                true));
            schizoSchemasDialogDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/2/8",
                                                                "Dialog/Perse/Schizo_standard",
                                                                perseHero.NamePath,
                                                                false));
            schizoSchemasDialogDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/2/9",
                                                                "Dialog/Perse/Azar_angry",
                                                                perseVDLM.NamePath,
                                                                true));

            // These two lines are attached to the terminator trigger, so they come after the nine
            // lines above.
            List<Scenario.DialogDefinition> cooperationGoalDialogDefinitions = new List<Scenario.DialogDefinition>();
            cooperationGoalDialogDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/2/10",
                                                                               "Dialog/Perse/Assassin_happy",
                                                                               "Perse/Assassin/Name",
                                                                               false));
            cooperationGoalDialogDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/2/11",
                                                                                        "Dialog/Perse/Schizo_interrogative",
                                                                                        perseHero.NamePath,
                                                                                        true));
            // Built on gameRunningTrigger with 1 and Perse as arguments.
            TurnNumberAfterGoalSwitchTrigger schizoSchemaTrigger = new TurnNumberAfterGoalSwitchTrigger(gameRunningTrigger, 1, CivilizationType.Perse, true, true, schizoSchemasDialogDefinitions);
            scenarioStep.AddSingleGoal(schizoSchemaTrigger);

            // It watches schizoSchemaTrigger and carries the cooperation dialogs. ID 1 makes
            // callback 1 pay 8000 through EarnMoneyFromEvent once the goal is accomplished.
            ScenarioGoalAccomplishedTrigger schizoSchemaTerminatorTrigger = new ScenarioGoalAccomplishedTrigger(schizoSchemaTrigger, true, true, true, cooperationGoalDialogDefinitions);
            schizoSchemaTerminatorTrigger.SetParticularID(1);
            scenarioStep.AddSingleGoal(schizoSchemaTerminatorTrigger);

            
            // displaying interaction (step/s) part

            // step - 3.0.1
            List<PRIREREN.Enums.CivilizationType> playerCivs = new List<PRIREREN.Enums.CivilizationType>();
            playerCivs.Add(CivilizationType.Perse);
            List<Scenario.DialogDefinition> potDefinitions = new List<Scenario.DialogDefinition>();
            potDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/3/1",
                                                                "Dialog/Perse/Assassin_happy",
                                                                "Perse/Assassin/Name",
                                                                 true));
            potDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/3/2",
                                                            "Dialog/Perse/Schizo_standard",
                                                            perseHero.NamePath,
                                                            false));
            potDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/3/3",
                                                            "Dialog/Perse/Assassin_standard",
                                                             "Perse/Assassin/Name",
                                                             true));
            potDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/3/4",
                                                            "Dialog/Perse/Schizo_standard",
                                                            perseHero.NamePath,
                                                            false));
            potDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/3/5",
                                                             "Dialog/Perse/Assassin_standard",
                                                             "Perse/Assassin/Name",
                                                             true));
            potDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/3/6",
                                                            "Dialog/Perse/Schizo_standard",
                                                            perseHero.NamePath,
                                                            false));
            potDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/3/7",
                                                             "Dialog/Perse/Assassin_standard",
                                                             "Perse/Assassin/Name",
                                                             true));
            // The pattern used for all six regions is a territory trigger with no dialogs plus a
            // ScenarioGoalAccomplishedTrigger on it that carries the dialogs. The territory
            // trigger is also what the merge triggers below combine.
            TerritoryOwnershipTrigger firstPotTerritoryOwnershipTrigger = new TerritoryOwnershipTrigger(playerCivs, false, 55, false, true, null);
            scenarioStep.AddSingleGoal(firstPotTerritoryOwnershipTrigger);

            // This trigger holds the seven pot dialog lines and is shown once the region 55
            // trigger is accomplished.
            ScenarioGoalAccomplishedTrigger firstPotTerritoryOwnershipRevealer = new ScenarioGoalAccomplishedTrigger(firstPotTerritoryOwnershipTrigger, true, true, true, potDefinitions);
            scenarioStep.AddSingleGoal(firstPotTerritoryOwnershipRevealer);

            // step - 3.0.2
            List<Scenario.DialogDefinition> nimpheDefinitions = new List<Scenario.DialogDefinition>();
            nimpheDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/4/1",
                                                                "Dialog/Perse/Schizo_standard",
                                                                perseHero.NamePath,
                                                                 true));
            nimpheDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/4/2",
                                                            "Dialog/Perse/Assassin_happy",
                                                            "Perse/Assassin/Name",
                                                            false));
            nimpheDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/4/3",
                                                             "Dialog/Perse/Schizo_standard",
                                                             perseHero.NamePath,
                                                             true));
            nimpheDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/4/4",
                                                            "Dialog/Perse/Assassin_standard",
                                                            "Perse/Assassin/Name",
                                                            false));
            // Region 59 is paired with region 55 in the first merge below.
            TerritoryOwnershipTrigger firstNimpheTerritoryOwnershipTrigger = new TerritoryOwnershipTrigger(playerCivs, false, 59, false, true, null);
            scenarioStep.AddSingleGoal(firstNimpheTerritoryOwnershipTrigger);

            ScenarioGoalAccomplishedTrigger firstNimpheTerritoryOwnershipRevealer = new ScenarioGoalAccomplishedTrigger(firstNimpheTerritoryOwnershipTrigger, true, true, true, nimpheDefinitions);
            scenarioStep.AddSingleGoal(firstNimpheTerritoryOwnershipRevealer);

            // step - 3.1
            List<Scenario.DialogDefinition> zeusDefinitions = new List<Scenario.DialogDefinition>();
            zeusDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/5/1",
                                                                "Dialog/Perse/Schizo_standard",
                                                                perseHero.NamePath,
                                                                 true));
            zeusDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/5/2",
                                                            "Dialog/Perse/Assassin_happy",
                                                            "Perse/Assassin/Name",
                                                            false));
            // Region 47 is paired with region 33 in the second merge.
            TerritoryOwnershipTrigger firstZeusRegionTerritoryOwnershipTrigger = new TerritoryOwnershipTrigger(playerCivs, false, 47, false, true, null);
            scenarioStep.AddSingleGoal(firstZeusRegionTerritoryOwnershipTrigger);

            ScenarioGoalAccomplishedTrigger firstZeusRegionTerritoryOwnershipRevealer = new ScenarioGoalAccomplishedTrigger(firstZeusRegionTerritoryOwnershipTrigger, true, true, true, zeusDefinitions);
            scenarioStep.AddSingleGoal(firstZeusRegionTerritoryOwnershipRevealer);

            // step - 3.2
            List<Scenario.DialogDefinition> tethysDefinitions = new List<Scenario.DialogDefinition>();
            tethysDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/6/1",
                                                                "Dialog/Perse/Schizo_happy",
                                                                perseHero.NamePath,
                                                                 true));
            // Region 33 has a one-line dialog, and its revealer below carries ID 5.
            TerritoryOwnershipTrigger firstTethysRegionTerritoryOwnershipTrigger = new TerritoryOwnershipTrigger(playerCivs, false, 33, false, true, null);
            scenarioStep.AddSingleGoal(firstTethysRegionTerritoryOwnershipTrigger);

            ScenarioGoalAccomplishedTrigger firstTethysRegionTerritoryOwnershipRevealer = new ScenarioGoalAccomplishedTrigger(firstTethysRegionTerritoryOwnershipTrigger, true, true, true, tethysDefinitions);
            // ID 5 makes callback 5 build a Perse army holding _general4 and drop it at region 67,
            // when the drop is allowed.
            firstTethysRegionTerritoryOwnershipRevealer.SetParticularID(5);
            scenarioStep.AddSingleGoal(firstTethysRegionTerritoryOwnershipRevealer);
            
            // step - 3.3
            List<Scenario.DialogDefinition> nereeDefinitions = new List<Scenario.DialogDefinition>();
            nereeDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/8/1",
                                                                "Dialog/Perse/Schizo_standard",
                                                                perseHero.NamePath,
                                                                 true));
            nereeDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/8/2",
                                                            "Dialog/Perse/Assassin_standard",
                                                            "Perse/Assassin/Name",
                                                            false));
            nereeDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/8/3",
                                                                "Dialog/Perse/Schizo_traitor",
                                                                perseHero.NamePath,
                                                                 true));
            // Region 25 is paired with region 37 in the third merge.
            TerritoryOwnershipTrigger firstNereeRegionTerritoryOwnershipTrigger = new TerritoryOwnershipTrigger(playerCivs, false, 25, false, true, null);
            scenarioStep.AddSingleGoal(firstNereeRegionTerritoryOwnershipTrigger);

            ScenarioGoalAccomplishedTrigger firstNereeRegionTerritoryOwnershipRevealer = new ScenarioGoalAccomplishedTrigger(firstNereeRegionTerritoryOwnershipTrigger, true, true, true, nereeDefinitions);
            scenarioStep.AddSingleGoal(firstNereeRegionTerritoryOwnershipRevealer);

            // step - 3.4
            List<Scenario.DialogDefinition> hadesDefinitions = new List<Scenario.DialogDefinition>();
            hadesDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/9/1",
                                                                "Dialog/Perse/Schizo_interrogative",
                                                                perseHero.NamePath,
                                                                 true));
            hadesDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/9/2",
                                                            "Dialog/Perse/Assassin_happy",
                                                            "Perse/Assassin/Name",
                                                            false));
            // Region 37 is the last of the six region goals.
            TerritoryOwnershipTrigger firstHadesRegionTerritoryOwnershipTrigger = new TerritoryOwnershipTrigger(playerCivs, false, 37, false, true, null);
            scenarioStep.AddSingleGoal(firstHadesRegionTerritoryOwnershipTrigger);

            ScenarioGoalAccomplishedTrigger firstHadesRegionTerritoryOwnershipRevealer = new ScenarioGoalAccomplishedTrigger(firstHadesRegionTerritoryOwnershipTrigger, true, true, true, hadesDefinitions);
            scenarioStep.AddSingleGoal(firstHadesRegionTerritoryOwnershipRevealer);


            // merge 3.0.1
            CombinativeAccomplishedGoalsTrigger potCombinativeAccomplishedGoalsTrigger = new CombinativeAccomplishedGoalsTrigger(firstPotTerritoryOwnershipTrigger, true, firstNimpheTerritoryOwnershipTrigger, true, false, false, true, null);
            scenarioStep.AddSingleGoal(potCombinativeAccomplishedGoalsTrigger);

            // merge 3.0.2
            CombinativeAccomplishedGoalsTrigger nimpheCombinativeAccomplishedGoalsTrigger = new CombinativeAccomplishedGoalsTrigger(firstZeusRegionTerritoryOwnershipTrigger, true, firstTethysRegionTerritoryOwnershipTrigger, true, false, false, true, null);
            scenarioStep.AddSingleGoal(nimpheCombinativeAccomplishedGoalsTrigger);

            // merge 3.0.3
            CombinativeAccomplishedGoalsTrigger nereeCombinativeAccomplishedGoalsTrigger = new CombinativeAccomplishedGoalsTrigger(firstNereeRegionTerritoryOwnershipTrigger, true, firstHadesRegionTerritoryOwnershipTrigger, true, false, false, true, null);
            scenarioStep.AddSingleGoal(nereeCombinativeAccomplishedGoalsTrigger);

            // merge 3.0
            CombinativeAccomplishedGoalsTrigger objective3_0CombinativeAccomplishedGoalsTrigger = new CombinativeAccomplishedGoalsTrigger(potCombinativeAccomplishedGoalsTrigger, true, nimpheCombinativeAccomplishedGoalsTrigger, true, false, false, true, null);
            scenarioStep.AddSingleGoal(objective3_0CombinativeAccomplishedGoalsTrigger);

            // merge 3 dialog sequence revealer
            CombinativeAccomplishedGoalsTrigger objective3CombinativeAccomplishedGoalsTrigger = new CombinativeAccomplishedGoalsTrigger(objective3_0CombinativeAccomplishedGoalsTrigger, true, nereeCombinativeAccomplishedGoalsTrigger, true, false, true, true, null);
            // ID 2 makes callback 2 mark AnnexGoals[0] as terminated.
            objective3CombinativeAccomplishedGoalsTrigger.SetParticularID(2);
            scenarioStep.AddSingleGoal(objective3CombinativeAccomplishedGoalsTrigger);

            // general appearance sequence
            List<Scenario.DialogDefinition> generalArrivalDialogDefinitions = new List<Scenario.DialogDefinition>();
            generalArrivalDialogDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/6/2",
                                                                "Dialog/Perse/General4_standard",
                                                                this._general4.NamePath,
                                                                 true));
            generalArrivalDialogDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/6/3",
                                                            "Dialog/Perse/Schizo_standard",
                                                            perseHero.NamePath,
                                                            false));
            generalArrivalDialogDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/6/4",
                                                            "Dialog/Perse/General4_standard",
                                                            this._general4.NamePath,
                                                             true));
            generalArrivalDialogDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/6/5",
                                                            "Dialog/Perse/Schizo_angry",
                                                            perseHero.NamePath,
                                                            false));
            // Watches the field instance _general4 for Perse at region 67, the same region where
            // callback 5 drops it. ID 6 makes callback 6 centre the view on 67 with 1.5f.
            SubUnitPresenceAtTerritoryTrigger generalPresenceAtTerritoryTrigger = new SubUnitPresenceAtTerritoryTrigger(this._general4, CivilizationType.Perse, 67, false, true, true, null);
            generalPresenceAtTerritoryTrigger.SetParticularID(6);
            scenarioStep.AddSingleGoal(generalPresenceAtTerritoryTrigger);

            // Shows the four arrival lines once the presence goal above is accomplished.
            ScenarioGoalAccomplishedTrigger objective3GeneralCollector = new ScenarioGoalAccomplishedTrigger(generalPresenceAtTerritoryTrigger, true, true, true, generalArrivalDialogDefinitions);
            scenarioStep.AddSingleGoal(objective3GeneralCollector);

            //general arrival step
            List<Scenario.DialogDefinition> generalArrivalStemmerDefinitions = new List<Scenario.DialogDefinition>();
            generalArrivalStemmerDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/7/1",
                                                            "Dialog/Perse/General4_standard",
                                                            this._general4.NamePath,
                                                            true));
            generalArrivalStemmerDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/7/2",
                                                            "Dialog/Perse/Schizo_interrogative",
                                                            perseHero.NamePath,
                                                            false));
            // Takes 1 and the same _general4 instance, and carries two further dialog lines.
            SpecificSubUnitStepMeter generalStepMeter = new SpecificSubUnitStepMeter(1, this._general4, true, true, generalArrivalStemmerDefinitions);
            scenarioStep.AddSingleGoal(generalStepMeter);


            // step -4.0
            List<Scenario.DialogDefinition> alkionosDefinitions = new List<Scenario.DialogDefinition>();
            alkionosDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/10/1",
                                                            "Dialog/Perse/Assassin_happy",
                                                            "Perse/Assassin/Name",
                                                             true));
            alkionosDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/10/2",
                                                            "Dialog/Perse/Schizo_angry",
                                                            perseHero.NamePath,
                                                            false));

            // step - 4.1
            List<Scenario.DialogDefinition> toAttackDefinitions = new List<Scenario.DialogDefinition>();
            toAttackDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/11/1",
                                                            "Dialog/Perse/Schizo_standard",
                                                            perseHero.NamePath,
                                                             true));
            // A separate list object holding only Perse, so it is not shared with the six region
            // triggers above.
            List<CivilizationType> playerToAttackCivs = new List<CivilizationType>();
            playerToAttackCivs.Add(CivilizationType.Perse);
            // Watches region 24 for Perse with true as the fourth argument. The later
            // myrmeConquest trigger on region 24 passes false there instead.
            TerritoryOwnershipTrigger toAttackTerritoryOwnershipTrigger = new TerritoryOwnershipTrigger(playerToAttackCivs, false, 24, true, true, null);
            scenarioStep.AddSingleGoal(toAttackTerritoryOwnershipTrigger);

            // Watches for any Personnage sub-unit of Perse at region 24, matched by type rather
            // than by instance.
            SubUnitTypePresenceAtTerritoryTrigger attackerSubUnitTypePresenceAtTerritoryTrigger = new SubUnitTypePresenceAtTerritoryTrigger(typeof(Personnage), CivilizationType.Perse, 24, true, true, null);
            scenarioStep.AddSingleGoal(attackerSubUnitTypePresenceAtTerritoryTrigger);

            // This trigger and the next combine the same two goals and differ in the flag given
            // for the presence trigger, false here and true there. Each also has its own dialogs:
            // alkionos here, toAttack in the next.
            CombinativeAccomplishedGoalsTrigger mermaidsCombinativeAccomplishedGoalsTrigger = new CombinativeAccomplishedGoalsTrigger(toAttackTerritoryOwnershipTrigger, true, attackerSubUnitTypePresenceAtTerritoryTrigger, false, false, true, true, alkionosDefinitions);
            scenarioStep.AddSingleGoal(mermaidsCombinativeAccomplishedGoalsTrigger);

            CombinativeAccomplishedGoalsTrigger playerCanAttackMermaidsCombinativeAccomplishedGoalsTrigger = new CombinativeAccomplishedGoalsTrigger(toAttackTerritoryOwnershipTrigger, true, attackerSubUnitTypePresenceAtTerritoryTrigger, true, false, true, true, toAttackDefinitions);
            // ID 3 makes callback 3 unhide AnnexGoals[1].
            playerCanAttackMermaidsCombinativeAccomplishedGoalsTrigger.SetParticularID(3);
            scenarioStep.AddSingleGoal(playerCanAttackMermaidsCombinativeAccomplishedGoalsTrigger);

            // step - 5.0
            List<Scenario.DialogDefinition> azarDefinitions = new List<Scenario.DialogDefinition>();

            azarDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/12/1",
                                                            "Dialog/Perse/Assassin_standard",
                                                            "Perse/Assassin/Name",
                                                            true));
            azarDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/12/2",
                                                            "Dialog/Perse/Schizo_interrogative",
                                                            perseHero.NamePath,
                                                            false));
            azarDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/12/3",
                                                            "Dialog/Perse/Assassin_standard",
                                                            "Perse/Assassin/Name",
                                                            true));
            azarDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/12/4",
                                                            "Dialog/Perse/Schizo_happy",
                                                            perseHero.NamePath,
                                                            false));
            azarDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/12/5",
                                                            "Dialog/Perse/Assassin_standard",
                                                            "Perse/Assassin/Name",
                                                            true));
            
            // step - 5.1
            List<Scenario.DialogDefinition> enemiesMirrorneansDialogDefinition = new List<Scenario.DialogDefinition>();
            enemiesMirrorneansDialogDefinition.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/13/1",
                                                                                    "Dialog/Perse/Schizo_happy",
                                                                                    perseHero.NamePath,
                                                                                    true));
            enemiesMirrorneansDialogDefinition.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/13/2",
                                                                                 "Dialog/Rome/Marcellus_angry",
                                                                                 romeHero.NamePath,
                                                                                 false));
            List<PRIREREN.Enums.CivilizationType> playerHasToConquerMyrmeCivs = new List<PRIREREN.Enums.CivilizationType>();
            playerHasToConquerMyrmeCivs.Add(CivilizationType.Perse);

            // All three triggers here look at region 24: one for Perse ownership and two city
            // defence triggers, with levels 3 and 5.
            TerritoryOwnershipTrigger myrmeConquestTerritoryOwnershipTrigger = new TerritoryOwnershipTrigger(playerHasToConquerMyrmeCivs, false, 24, false, true, null);
            scenarioStep.AddSingleGoal(myrmeConquestTerritoryOwnershipTrigger);
            CityDefenseAtLevelTrigger myrmeConquestCityDefenseAtLevelTrigger = new CityDefenseAtLevelTrigger(24, 3, false, true, null);
            scenarioStep.AddSingleGoal(myrmeConquestCityDefenseAtLevelTrigger);
            CityDefenseAtLevelTrigger myrmeConquestCityUpgradeAtLevelTrigger = new CityDefenseAtLevelTrigger(24, 5, false, true, null);
            scenarioStep.AddSingleGoal(myrmeConquestCityUpgradeAtLevelTrigger);

            // Combines ownership of 24 with level 3 and shows the Azar dialogs.
            CombinativeAccomplishedGoalsTrigger objective5MythicCombinativeAccomplishedGoalsTrigger = new CombinativeAccomplishedGoalsTrigger(myrmeConquestTerritoryOwnershipTrigger, true, myrmeConquestCityDefenseAtLevelTrigger, true, false, true, true, azarDefinitions);
            scenarioStep.AddSingleGoal(objective5MythicCombinativeAccomplishedGoalsTrigger);

            // Combines ownership of 24 with level 5 and has no dialogs.
            CombinativeAccomplishedGoalsTrigger objective5CombinativeAccomplishedGoalsTrigger = new CombinativeAccomplishedGoalsTrigger(myrmeConquestTerritoryOwnershipTrigger, true, myrmeConquestCityUpgradeAtLevelTrigger, true, false, true, true, null);
            // ID 4 makes callback 4 mark AnnexGoals[1] as terminated, the goal callback 3
            // revealed.
            objective5CombinativeAccomplishedGoalsTrigger.SetParticularID(4);
            scenarioStep.AddSingleGoal(objective5CombinativeAccomplishedGoalsTrigger);

            // Watches Rome being wiped. This instance is used only by the combination below; the
            // titan sequence uses its own Rome trigger.
            CivilizationWipedTrigger enemyCivilizationWipedTrigger = new CivilizationWipedTrigger(CivilizationType.Rome, true, true, null);
            scenarioStep.AddSingleGoal(enemyCivilizationWipedTrigger);

            // Combines the Rome wiped trigger, passed with false, with the level 5 objective,
            // passed with true, and shows the Rome dialog lines.
            CombinativeAccomplishedGoalsTrigger objective5GoalsTrigger = new CombinativeAccomplishedGoalsTrigger(enemyCivilizationWipedTrigger, false, objective5CombinativeAccomplishedGoalsTrigger, true, false, true, true, enemiesMirrorneansDialogDefinition);
            scenarioStep.AddSingleGoal(objective5GoalsTrigger);

            // step - 6 : azar leaves the stage
            List<Scenario.DialogDefinition> azarSwappingDefinitions = new List<Scenario.DialogDefinition>();
            azarSwappingDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/18/1",
                                                            "Dialog/Perse/Assassin_standard",
                                                            "Perse/Assassin/Name",
                                                            false));
            List<Scenario.DialogDefinition> titanDialogDefinitions = new List<Scenario.DialogDefinition>();
            titanDialogDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/19/1",
                                                            "Dialog/Perse/Azar_interrogative",
                                                            perseVDLM.NamePath,
                                                            true));
            titanDialogDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/19/2",
                                                            "Dialog/Perse/Schizo_interrogative",
                                                            perseHero.NamePath,
                                                            false));
            titanDialogDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/19/3",
                                                            "Dialog/Perse/Azar_interrogative",
                                                            perseVDLM.NamePath,
                                                            true));
            // Regions 27 and 70 are watched for Perse with dialogs attached directly, with no
            // separate revealer trigger.
            List<PRIREREN.Enums.CivilizationType> playerHasToPowerUpTheTitanCivs = new List<PRIREREN.Enums.CivilizationType>();
            playerHasToPowerUpTheTitanCivs.Add(CivilizationType.Perse);
            TerritoryOwnershipTrigger titanNowOwnedTerritoryOwnershipTrigger = new TerritoryOwnershipTrigger(playerHasToPowerUpTheTitanCivs, false, 27, true, true, azarSwappingDefinitions);
            scenarioStep.AddSingleGoal(titanNowOwnedTerritoryOwnershipTrigger);

            TerritoryOwnershipTrigger titanAppearTerritoryOwnershipTrigger = new TerritoryOwnershipTrigger(playerHasToPowerUpTheTitanCivs, false, 70, true, true, titanDialogDefinitions);
            scenarioStep.AddSingleGoal(titanAppearTerritoryOwnershipTrigger);

            // step - 7 , final battle :

            //
            // DIALOGUE terminer
            //
            List<Scenario.DialogDefinition> battleBeginningDefinitions = new List<Scenario.DialogDefinition>();
            battleBeginningDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/14/1",
                                                            "Dialog/Perse/Schizo_angry",
                                                            perseHero.NamePath,
                                                            true));
            battleBeginningDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/14/2",
                                                            "Dialog/Rome/Cerberus_head_standard",
                                                            "Scenarios/AdditionnalCharacters/CerberusHead1",
                                                            false));
            battleBeginningDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/14/3",
                                                            "Dialog/Rome/Cerberus_head_standard",
                                                            "Scenarios/AdditionnalCharacters/CerberusHead2",
                                                            true));
            battleBeginningDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/14/4",
                                                "Dialog/Rome/Cerberus_head_standard",
                                                "Scenarios/AdditionnalCharacters/CerberusHead3",
                                                false));
            battleBeginningDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/14/5",
                                                            "Dialog/Rome/Cerberus_head_standard",
                                                            "Scenarios/AdditionnalCharacters/CerberusHead1",
                                                            true));
            battleBeginningDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/14/6",
                                                "Dialog/Rome/Cerberus_head_standard",
                                                "Scenarios/AdditionnalCharacters/CerberusHead2",
                                                false));
            battleBeginningDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/14/7",
                                                "Dialog/Perse/Schizo_angry",
                                                perseHero.NamePath,
                                                true));
            battleBeginningDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/14/8",
                                                "Dialog/Rome/Cerberus_head_standard",
                                                "Scenarios/AdditionnalCharacters/CerberusHead1",
                                                false));
            List<Scenario.DialogDefinition> finalBattleDefinitions = new List<Scenario.DialogDefinition>();
            finalBattleDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/15/1",
                                                "Dialog/Perse/Assassin_happy",
                                                "Perse/Assassin/Name",
                                                true));
            finalBattleDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/15/2",
                "Dialog/Perse/Schizo_interrogative",
                perseHero.NamePath,
                false));
            finalBattleDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/15/3",
                "Dialog/Perse/Assassin_happy",
                "Perse/Assassin/Name",
                true));
            finalBattleDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/15/4",
                "Dialog/Perse/Schizo_happy",
                perseHero.NamePath,
                false));

            //
            // CONDITION D'APPARITION DU TITAN
            //
            // global location
            ItemPossessionTrigger referenceDocumentPossessionTrigger = new ItemPossessionTrigger(2, null, CivilizationType.Perse, true, true, true, null);
            scenarioStep.AddSingleGoal(referenceDocumentPossessionTrigger);
            // A separate Rome wiped trigger. The victory, titan-rise and ID 9 combinations below
            // all reference this instance.
            CivilizationWipedTrigger civilizationWipedTrigger = new CivilizationWipedTrigger(CivilizationType.Rome, true, true, null);
            scenarioStep.AddSingleGoal(civilizationWipedTrigger);
            
            List<PRIREREN.Enums.CivilizationType> playerHasToBeAtLocationToSpawnTitanCivs = new List<PRIREREN.Enums.CivilizationType>();
            playerHasToBeAtLocationToSpawnTitanCivs.Add(CivilizationType.Perse);
            // Watches region 39, where the titan was taken from and where callbacks 7 and 9 act.
            TerritoryOwnershipTrigger titanLocationTrigger = new TerritoryOwnershipTrigger(playerHasToBeAtLocationToSpawnTitanCivs, false, 39, true, true, null);
            scenarioStep.AddSingleGoal(titanLocationTrigger);

            // goal to reveal when the titan appears :
            CombinativeAccomplishedGoalsTrigger victoryScenarioGoalsTrigger = new CombinativeAccomplishedGoalsTrigger(civilizationWipedTrigger, false, titanLocationTrigger, true, false, true, true, null);
            // ID 7 makes callback 7 put item 2 into the inventory of the Personnage at region 39,
            // if there is one and its inventory is not full.
            victoryScenarioGoalsTrigger.SetParticularID(7);
            scenarioStep.AddSingleGoal(victoryScenarioGoalsTrigger);

            // Step validation trigger :
            CombinativeAccomplishedGoalsTrigger objective7GoalsTrigger = new CombinativeAccomplishedGoalsTrigger(referenceDocumentPossessionTrigger, true, victoryScenarioGoalsTrigger, true, false, true, true, finalBattleDefinitions);
            scenarioStep.AddSingleGoal(objective7GoalsTrigger);

            // End battle - victory achievment
            CombinativeAccomplishedGoalsTrigger killTitanTrigger = new CombinativeAccomplishedGoalsTrigger(victoryScenarioGoalsTrigger, true, referenceDocumentPossessionTrigger, false, false, true, true, null);
            // Callback 8 is an empty case, so this ID triggers no board effect of its own.
            killTitanTrigger.SetParticularID(8);
            scenarioStep.AddSingleGoal(killTitanTrigger);

            // step - 8 : victory feature
            ScenarioGoalAccomplishedTrigger objectivelastGoalsTrigger = new ScenarioGoalAccomplishedTrigger(killTitanTrigger, true, true, false, null);
            scenarioStep.AddSingleGoal(objectivelastGoalsTrigger);

            //
            // Reference document session
            //

            // step 0 : jury_goal_first_sequence
            ScenarioSwitch referenceDocumentDropScenarioSwitch = new ScenarioSwitch(new ItemDestructionEvent(2), true, null);
            scenarioStep.AddSingleGoal(referenceDocumentDropScenarioSwitch);
            negativeConditions.Add(new ScenarioGoalAccomplishedTrigger(referenceDocumentDropScenarioSwitch, true, true, false, null));

            //
            // affichage de demande de faire venir l'azar sur place pour procurer le titan
            //
            ExtendedUnitDisplacmentSwitch titanReactionSwitch = new ExtendedUnitDisplacmentSwitch(new UnitDisplacementEvent(0, 39, CivilizationType.Perse, null), true, null);
            scenarioStep.AddSingleGoal(titanReactionSwitch);
            // This is the only combination given true as its fifth argument. It pairs the
            // displacement switch with the Rome wiped trigger and shows the eight battle opening
            // lines.
            CombinativeAccomplishedGoalsTrigger riseInScaleOfTheTitanCombinativeAccomplishedGoalsTrigger = new CombinativeAccomplishedGoalsTrigger(titanReactionSwitch, true, civilizationWipedTrigger, false, true, true, true, battleBeginningDefinitions);
            scenarioStep.AddSingleGoal(riseInScaleOfTheTitanCombinativeAccomplishedGoalsTrigger);

            // step 1 : bring_it_on
            //
            // rendre visible le combat contre le titan
            //
            CombinativeAccomplishedGoalsTrigger objective7FirstDialogCombinativeAccomplishedGoalsTrigger = new CombinativeAccomplishedGoalsTrigger(civilizationWipedTrigger, false, referenceDocumentPossessionTrigger, false, false, true, true, null);
            // ID 9 makes callback 9 add _titan at region 39, but only when no unit stands there.
            objective7FirstDialogCombinativeAccomplishedGoalsTrigger.SetParticularID(9);
            scenarioStep.AddSingleGoal(objective7FirstDialogCombinativeAccomplishedGoalsTrigger);

            // 2V : grouped item bring back test
           
            // with the official reference tablet
            ItemsBroughtBackAtRegionTrigger firstTabletBringBackAtRegionTrigger = new ItemsBroughtBackAtRegionTrigger(2, 56, false, CivilizationType.Perse, null, true, true, false, null);
            scenarioStep.AddSingleGoal(firstTabletBringBackAtRegionTrigger);
            // dialogs to reveal in both cases #1 - the #1 one
            List<Scenario.DialogDefinition> referenceDocumentClaimedBackFromStephLimitOneDefinitions = new List<Scenario.DialogDefinition>();
            referenceDocumentClaimedBackFromStephLimitOneDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/17/1", "Dialog/Perse/Schizo_standard", perseHero.NamePath, true));
            referenceDocumentClaimedBackFromStephLimitOneDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/17/2", "Dialog/Perse/Katherine_standard", "Scenarios/AdditionnalCharacters/Katherine", false));
            referenceDocumentClaimedBackFromStephLimitOneDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/17/3", "Dialog/Perse/Schizo_angry", perseHero.NamePath, true));
            // with the counterfeit reference tablet
            ItemsBroughtBackAtRegionTrigger counterfeitBringBackAtRegionTrigger = new ItemsBroughtBackAtRegionTrigger(2, 53, false, CivilizationType.Perse, null, true, true, true, referenceDocumentClaimedBackFromStephLimitOneDefinitions);
            scenarioStep.AddSingleGoal(counterfeitBringBackAtRegionTrigger);
            // dialogs to reveal in both cases #2 - all the rest
            List<Scenario.DialogDefinition> mermaidsChasingScenarioDialogDefinitions = new List<Scenario.DialogDefinition>();
            mermaidsChasingScenarioDialogDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/16/1", "Dialog/Perse/Schizo_interrogative", perseHero.NamePath, true));
            mermaidsChasingScenarioDialogDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/16/2", "Dialog/Perse/Assassin_happy", "Perse/Assassin/Name", false));
            mermaidsChasingScenarioDialogDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/16/3", "Dialog/Perse/Mermaid_standard", "Scenarios/AdditionnalCharacters/Mermaid", true));
            mermaidsChasingScenarioDialogDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/16/4", "Dialog/Perse/Assassin_standard", "Perse/Assassin/Name", false));
            mermaidsChasingScenarioDialogDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/16/5", "Dialog/Perse/Schizo_standard", perseHero.NamePath, true));
            mermaidsChasingScenarioDialogDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/16/6", "Dialog/Perse/Assassin_standard", "Perse/Assassin/Name", false));
            mermaidsChasingScenarioDialogDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/16/7", "Dialog/Perse/Mermaid_standard", "Scenarios/AdditionnalCharacters/Mermaid", true));
            // dialogs once the mermaids' attack is over
            List<Scenario.DialogDefinition> mermaidsChasedUpDialogDefinitions = new List<Scenario.DialogDefinition>();
            mermaidsChasedUpDialogDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/16/8", "Dialog/Perse/Schizo_standard", perseHero.NamePath, true));
            mermaidsChasedUpDialogDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/16/9", "Dialog/Perse/Azar_standard", perseVDLM.NamePath, false));
            mermaidsChasedUpDialogDefinitions.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/4/16/10", "Dialog/Perse/Schizo_standard", perseHero.NamePath, true));

            // Goals achievement revealer
            ItemsBroughtBackAtRegionTrigger secondTabletBringBackAtRegionTrigger = new ItemsBroughtBackAtRegionTrigger(2, 48, false, CivilizationType.Perse, null, true, true, true, mermaidsChasingScenarioDialogDefinitions);
            scenarioStep.AddSingleGoal(secondTabletBringBackAtRegionTrigger);
            ScenarioGoalAccomplishedTrigger tabletBringBackAtRegionRevealerTrigger = new ScenarioGoalAccomplishedTrigger(secondTabletBringBackAtRegionTrigger, true, true, true, null);
            // ID 10 makes callback 10 centre the view on region 48 with 1.5f.
            tabletBringBackAtRegionRevealerTrigger.SetParticularID(10);
            scenarioStep.AddSingleGoal(tabletBringBackAtRegionRevealerTrigger);

            // 2V : mermaids continue their chasing :
            ScenarioGoalAccomplishedTrigger mermaidsChasingUpDialogsRevealerTrigger = new ScenarioGoalAccomplishedTrigger(tabletBringBackAtRegionRevealerTrigger, true, true, true, null);
            mermaidsChasingUpDialogsRevealerTrigger.SetParticularID(11);
            scenarioStep.AddSingleGoal(mermaidsChasingUpDialogsRevealerTrigger);
            ScenarioGoalAccomplishedTrigger mermaidsChasingUpDialogsTrigger = new ScenarioGoalAccomplishedTrigger(tabletBringBackAtRegionRevealerTrigger, true, true, true, mermaidsChasedUpDialogDefinitions);
            scenarioStep.AddSingleGoal(mermaidsChasingUpDialogsTrigger);

            // Defeat Scenario goal : dying !
            negativeConditions.Add(new CivilizationWipedTrigger(CivilizationType.Perse, true, false, null));
            scenarioStep.AddDefeatConditionORList(negativeConditions);


            // updateRestriction --- add -|player_civ| territorial restrictors
            scenarioStep.AddRestrictor(new ScenarioRestrictor(new UnitDisplacementEvent(39, 0, CivilizationType.Rome, null)));
            scenarioStep.AddRestrictor(new ScenarioRestrictor(new UnitDisplacementEvent(0, 39, CivilizationType.Rome, null)));
            scenarioStep.AddRestrictor(new ScenarioRestrictor(new UnitSplitEvent(39, 0, null, CivilizationType.Rome)));
            scenarioStep.AddRestrictor(new ScenarioRestrictor(new UnitSplitEvent(0, 39, null, CivilizationType.Rome)));
            scenarioStep.AddRestrictor(new ScenarioRestrictor(new UnitRecruitEvent(0, 39, null, CivilizationType.Rome, null)));
            scenarioStep.AddRestrictor(new ScenarioRestrictor(new UnitDisplacementEvent(39, 0, CivilizationType.Carthage, null)));
            scenarioStep.AddRestrictor(new ScenarioRestrictor(new UnitDisplacementEvent(0, 39, CivilizationType.Carthage, null)));
            scenarioStep.AddRestrictor(new ScenarioRestrictor(new UnitSplitEvent(39, 0, null, CivilizationType.Carthage)));
            scenarioStep.AddRestrictor(new ScenarioRestrictor(new UnitSplitEvent(0, 39, null, CivilizationType.Carthage)));
            scenarioStep.AddRestrictor(new ScenarioRestrictor(new UnitRecruitEvent(0, 39, null, CivilizationType.Carthage, null)));
            scenarioStep.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(2)));
            scenarioStep.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(16)));
            scenarioStep.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(23)));
            scenarioStep.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(40)));
            

            // step validation
            this.AddScenarioStep(scenarioStep);
        }

        /// <summary>
        /// Runs over the IDs of accomplished goals collected by the base class and applies one
        /// board effect per ID, in the collection's order. IDs with no case fall through without
        /// effect, and case 8 is empty on purpose.
        /// </summary>
        protected override void executeCallbacks(BoardRulesManager boardRulesManager)
        {
            foreach (int goalID in this._accomplishedGoalsIDs)
            {
                switch (goalID)
                {
                    case 1:
                        // Money goes to whichever player GetCurrentPlayer returns when the
                        // callback runs, not to a player object held by this class.
                        boardRulesManager.GetCurrentPlayer().Finances.EarnMoneyFromEvent(8000);
                        break;
                    case 2:
                        // Index 0 is the first annex goal, finished when the whole region merge
                        // tree with ID 2 is done.
                        this.markGoalAsTerminated(this._currentEnteringWindowDefinition.AnnexGoals[0], true, boardRulesManager);
                        break;
                    case 3:
                        // Index 1 is the second annex goal. Callback 3 reveals it and callback 4
                        // marks it terminated.
                        this.unhideGoal(this._currentEnteringWindowDefinition.AnnexGoals[1]);
                        break;
                    case 4:
                        this.markGoalAsTerminated(this._currentEnteringWindowDefinition.AnnexGoals[1], true, boardRulesManager);
                        break;
                    case 5:
                        // ajouter l'humain
                        Army perseGeneralArmy = new Army(string.Empty, CivilizationType.Perse);
                        perseGeneralArmy.AddSubUnit(this._general4);
                        if (boardRulesManager.CanDropUnitToRegion(perseGeneralArmy, 67))
                        {
                            boardRulesManager.DropUnit(perseGeneralArmy, 67);
                            // The special drop noise is sent only when the drop happened.
                            boardRulesManager.SendSpecialDropNoiseToVisual(67);
                        }
                        break;
                    case 6:
                        // Centres the view on region 67 with 1.5f; callback 10 does the same for
                        // region 48.
                        boardRulesManager.SendRegionCentringCommandToVisual(67, 1.5f);
                        break;
                    case 7:
                        // Both the unit and its Personnage may be missing, and in either case no
                        // item is inserted. A full inventory also skips the insert, with no
                        // fallback.
                        if (boardRulesManager.GetUnitForRegion(39) != null)
                        {
                            Personnage perseAzar = boardRulesManager.GetUnitForRegion(39).GetPersonnage();
                            if (perseAzar != null && !perseAzar.IsInventoryFull())
                            {
                                perseAzar.InsertItemInInventory(ItemsInfo.Instance.GetItemFromID(2));
                            }
                        }
                        break;
                    case 8:
                        break;
                    case 9:
                        // Adds the stored titan only while region 39 is empty; if any unit
                        // occupies it, this call leaves the titan off the board.
                        if (boardRulesManager.GetUnitForRegion(39) == null)
                            boardRulesManager.BoardState.AddUnit(_titan, 39);
                        break;
                    case 10:
                        boardRulesManager.SendRegionCentringCommandToVisual(48, 1.5f);
                        break;
                    case 11:
                        // Reads the unit at region 48 and throws if there is no unit or it has no
                        // Personnage, so the ID 10 chain must leave a unit with a Personnage
                        // there.
                        Unit unitToAttack = boardRulesManager.GetUnitForRegion(48);
                        if (unitToAttack == null)
                        {
                            throw new Exception("[ScenarioPerse3_4] no unit at 48 during mermaids attack, this should never happens!");
                        }
                        if (unitToAttack.GetPersonnage() == null)
                        {
                            throw new Exception("[ScenarioPerse3_4] no personnage at 48 during mermaids attack, this should never happens!");
                        }
                        // FindAll returns a new list, so removing entries from it does not change
                        // unitToAttack.SubUnits. That is why each removal is done on both the unit
                        // and this local list.
                        List<SubUnit> sousUnitesAqueduc = unitToAttack.SubUnits.FindAll(delegate(SubUnit subUnit) { return !(subUnit is Personnage); });
                        if (sousUnitesAqueduc.Count > 0)
                        {
                            // Removes from the front until one non-Personnage sub-unit is left.
                            // For example, with sub-units A, B and C, A and B are removed and C is
                            // kept. Personnage sub-units are never removed here.
                            while (sousUnitesAqueduc.Count > 1)
                            {
                                unitToAttack.RemoveSubUnit(sousUnitesAqueduc[0]);
                                sousUnitesAqueduc.Remove(sousUnitesAqueduc[0]);
                            }
                            // The last remaining non-Personnage sub-unit goes to ExecuteSubUnit
                            // with 1.0f and true. When the unit has only Personnage sub-units,
                            // nothing is removed or executed.
                            boardRulesManager.ExecuteSubUnit(sousUnitesAqueduc[0], 1.0f, true);
                        }
                        break;
                }
            }
        }
    }
}

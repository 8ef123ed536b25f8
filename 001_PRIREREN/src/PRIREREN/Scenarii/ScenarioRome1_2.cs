/*
 * Sets up one Roman campaign mission as a fixed chain of guided steps, and reacts as each step's
 * goals are completed. The constructor first prepares the board: the Roman player, two Roman
 * cities, barbarian armies, two starting armies, generals for sale and a weakened neutral monster.
 * It then builds the quest and victory windows and registers fifteen ScenarioStep objects. Each
 * step pairs one or more goals with a whitelist of windows and actions the player may use. Goals
 * tagged with SetParticularID are handled in executeCallbacks, which moves _regionsOfInterest to
 * the region the following step works on, marks quest window goals as terminated, or rearms a
 * search location.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PRIREREN.Enums;
using PRIREREN.SubUnits;

namespace PRIREREN.Scenarii
{
    /// <summary>
    /// All setup happens in the constructor. The only other member, executeCallbacks, turns the
    /// numbers given to SetParticularID below into side effects, so changing an ID on one side
    /// means changing the matching case on the other.
    /// </summary>
    [System.Serializable]
    public class ScenarioRome1_2 : Scenario
    {
        /// <summary>
        /// Works entirely by side effect on boardRulesManager and its BoardState. The difficulty is
        /// only forwarded to the base constructor, together with the mission title key. Steps are
        /// registered in the order of the AddScenarioStep calls, not in the order of the step
        /// variables' names.
        /// </summary>
        public ScenarioRome1_2(Difficulty difficulty, BoardRulesManager boardRulesManager)
            :base(difficulty, "Scenarios/Rome/2/Title")
        {
            // Fixed identity of this mission: scenario ID 1, campaign rather than free mode, and
            // Rome as the human civilization. The soundtrack pair is stored exactly as written.
            _startupSoundtrack = new KeyValuePair<int, int>(1, 1);
            _scenarioID = 1;
            _isFreeMode = false;
            _humanCivilization = CivilizationType.Rome;

            // Player
            Player playerRome = new Player(1000, false, CivilizationType.Rome, "Romain");

            // The player is registered on the board before any region is handed over to Rome
            // below.
            boardRulesManager.BoardState.AddPlayer(playerRome);

            // City modification
            boardRulesManager.BoardState.UpdateOwner(boardRulesManager.GetCapitalForCivilization(CivilizationType.Rome), CivilizationType.Rome);
            // GetCapitalForCivilization supplies a region index. That same index is used for both
            // the ownership change above and the city lookup here.
            City capitale = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Rome));
            // The capital gets Build followed by two Upgrade calls, plus three buildings marked
            // present. Region 15's city below only gets Build, so the CityUpgradeEvent(15) goals
            // of steps three and thirteen have an upgrade still to do.
            capitale.Build();
            capitale.Upgrade();
            capitale.Upgrade();
            capitale.SetBuildingPresence(BuildingType.Caserne, true);
            capitale.SetBuildingPresence(BuildingType.Tir, true);
            capitale.SetBuildingPresence(BuildingType.Ecurie, true);

            // Any unit already on region 15 is removed before Rome takes it. This also leaves the
            // region free for armyRome2, which the AddUnit loop places there.
            if(boardRulesManager.BoardState.UnitForRegion(15) != null)
            {
                boardRulesManager.BoardState.RemoveUnit(boardRulesManager.BoardState.UnitForRegion(15));
            }
            // Region 15 becomes Roman before its city is fetched and built. Later steps select,
            // upgrade, fortify and recruit in this city.
            boardRulesManager.BoardState.UpdateOwner(15, CivilizationType.Rome);
            City ville = boardRulesManager.BoardState.CityForRegion(15);
            ville.Build();

            // Enemy creation (Barbarians)
            boardRulesManager.BoardState.CreateBarbarianArmyAtRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Grece));
            // One barbarian army is created on each of the four rival capitals (Grece, Perse,
            // Carthage, Egypte). Each call looks up its region through the same capital lookup
            // used for Rome.
            boardRulesManager.BoardState.CreateBarbarianArmyAtRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Perse));
            boardRulesManager.BoardState.CreateBarbarianArmyAtRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Carthage));
            boardRulesManager.BoardState.CreateBarbarianArmyAtRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Egypte));

            // Unit creation
            List<Unit> unitList = new List<Unit>();
            // regionList pairs with unitList by index: unitList[i] is placed on regionList[i].
            // This puts armyRome1 on Rome's capital and armyRome2 on region 15. Adding an army to
            // unitList without adding a region here makes the loop below throw
            // IndexOutOfRangeException.
            int[] regionList = new int[]
                {
                    boardRulesManager.GetCapitalForCivilization(CivilizationType.Rome),
                    15
                };

            // heroRome is kept in a variable because step seven's
            // SpecialLocationItemRecuperationEvent receives this same object, the hero placed in
            // armyRome1.
            Hero heroRome = new Hero(CivilizationType.Rome);
            // The army name evaluates to "Hero 0". This army holds the hero plus one scout, one
            // infantry and one ranged sub-unit, all of Rome's civilization.
            Army armyRome1 = new Army("Hero " + 0, playerRome.Civilization);
            armyRome1.AddSubUnit(heroRome);
            armyRome1.AddSubUnit(new Eclaireur(playerRome.Civilization));
            armyRome1.AddSubUnit(new Infanterie(playerRome.Civilization));
            armyRome1.AddSubUnit(new Tir(playerRome.Civilization));
            unitList.Add(armyRome1);
            // The second starting army has an empty name and a single scout. It is the unit that
            // stands on region 15 when play begins.
            Army armyRome2 = new Army(string.Empty, CivilizationType.Rome);
            armyRome2.AddSubUnit(new Eclaireur(CivilizationType.Rome));
            unitList.Add(armyRome2);     

            // Iterates over unitList's count, so regionList must hold at least as many entries.
            for (int i = 0; i < unitList.Count; ++i)
            {
                boardRulesManager.BoardState.AddUnit(unitList[i], regionList[i]);
            }

            // Generals for sale
            VDLM rome = boardRulesManager.BoardState.GetVDLMFromRegion(1);
            // Five generals are put on sale at the VDLM read from region 1. That same rome object
            // is reused below: its NamePath is the speaker name for every dialog and for the
            // restrictor warning.
            rome.GeneralToSoldList.Add(new General0(CivilizationType.Rome));
            rome.GeneralToSoldList.Add(new General1(CivilizationType.Rome));
            rome.GeneralToSoldList.Add(new General2(CivilizationType.Rome));
            rome.GeneralToSoldList.Add(new General3(CivilizationType.Rome));
            rome.GeneralToSoldList.Add(new General4(CivilizationType.Rome));

            // Run after all board edits are done. The first turn is disabled and random events are
            // switched off for the whole mission.
            boardRulesManager.DisableFirstTurn();
            boardRulesManager.RandomEventsEnabled = false;

            Monster MonstreNeutre;
            // Precondition: region 23 must already hold a unit whose first sub-unit is a Monster.
            // Otherwise the as cast gives null and the next line throws NullReferenceException.
            // This monster is the target of steps ten to twelve (the Fight puzzle, the 18 to 23
            // move and the MonsterDefeatedTrigger on 23).
            MonstreNeutre = (boardRulesManager.GetUnitForRegion(23).SubUnits[0] as Monster);

            // Sets the monster to three tenths of its maximum. For example, a maximum of 50 gives
            // 150 / 10 = 15. If these are integers, multiplying before dividing keeps precision: a
            // maximum of 25 gives 75 / 10 = 7, whereas 25 / 10 * 3 would give 6.
            MonstreNeutre.HitPoints = (MonstreNeutre.MaxHitPoints * 3) / 10;

            // The four localization keys form the warning text used by the restrictor preface
            // built just below.
            List<string> RestrictorWarningDialogLocIDs = new List<string>();
            RestrictorWarningDialogLocIDs.Add("Scenarios/Dialog/Rome/RestrictorWarning0");
            RestrictorWarningDialogLocIDs.Add("Scenarios/Dialog/Rome/RestrictorWarning1");
            RestrictorWarningDialogLocIDs.Add("Scenarios/Dialog/Rome/RestrictorWarning2");
            RestrictorWarningDialogLocIDs.Add("Scenarios/Dialog/Rome/RestrictorWarning3");

            // Built only after rome is fetched, because it needs rome.NamePath. The first argument
            // is an empty string, and the portrait key is the standard one.
            _restrictorWarningPreface = new RestrictorDialogDefinition(string.Empty, RestrictorWarningDialogLocIDs, "Dialog/Rome/Ploucus_standard", rome.NamePath);
            
            // Three optional objectives, each starting with false and carrying the amount written
            // next to it. These same list objects are given to both the entering window and the
            // victory window.
            List<VisualGoalContainer> dispensableGoalList = new List<VisualGoalContainer>();
            dispensableGoalList.Add( new VisualGoalContainer("Scenarios/Rome/2/DispensableObjective/1", false, 4000) );
            dispensableGoalList.Add( new VisualGoalContainer("Scenarios/Rome/2/DispensableObjective/2", false, 2000));
            dispensableGoalList.Add( new VisualGoalContainer("Scenarios/Rome/2/DispensableObjective/3", false, 3000));

            // A single main objective starting at false with a value of 0. This list is shown as
            // the annex goals of both windows below.
            List<VisualGoalContainer> annexList = new List<VisualGoalContainer>();
            annexList.Add(new VisualGoalContainer("Scenarios/Rome/2/MainObjective", false, 0));

            // The defeat text key is chosen once, when the mission is built. If
            // RandomGenerator.Instance.Next(5) returns 3, the key is "PlayerDefeat/3/Description".
            // executeCallbacks later reads AnnexGoals from this object.
            _currentEnteringWindowDefinition = new QuestWindowDefinition(MissionTitleLocalizationID, "Scenarios/Rome/2/Annex",
                                                                          "Windows/InGameCampaignWindows/Rome/visual_2",
                                                                          annexList,
                                                                          dispensableGoalList,
                                                                          "PlayerDefeat/" + RandomGenerator.Instance.Next(5) + "/Description");
            // The victory window uses the same visual key and the same two list objects as the
            // entering window, with its own victory dialog key.
            _victoryWindowDefinition = new MissionClearedWindowDefinition("Windows/InGameCampaignWindows/Rome/visual_2", "Scenarios/Dialog/Rome/2/Victory",
                                                                          annexList, dispensableGoalList);
            
            //First Step 
            ScenarioStep FirstStep = new ScenarioStep();

            // The speaker portrait key chosen for each dialog (happy, standard or sad) changes
            // from step to step, while the speaker name is always rome.NamePath.
            List<DialogDefinition> FirstGoalDialogDefs = new List<DialogDefinition>();
            FirstGoalDialogDefs.Add(new DialogDefinition("Scenarios/Dialog/Rome/2/1/1", "Dialog/Rome/Ploucus_happy", rome.NamePath));
            
            // ID 4 makes executeCallbacks point _regionsOfInterest at region 8, the destination of
            // step two's move from 15 to 8.
            ScenarioGoal FirstGoal = new GameRunningTrigger(true, false, FirstGoalDialogDefs);
            FirstGoal.SetParticularID(4);
            
            FirstStep.AddSingleGoal(FirstGoal);
            // The first step is the only one that uses AddRestrictor and never calls
            // UseWhiteRestrictionList. Every later step switches to whitelist mode and lists
            // allowed actions with AddAuthorization.
            FirstStep.AddRestrictor(new ScenarioRestrictor(new TurnEndingEvent(2, CivilizationType.Rome)));

            // Registered first. Each later AddScenarioStep call appends the next step in the order
            // written.
            AddScenarioStep(FirstStep);

            //Second Step
            ScenarioStep StepTwo = new ScenarioStep();
            // Whitelist mode from here on. Only the window types and events added through
            // AddAuthorization for this step are listed as allowed.
            StepTwo.UseWhiteRestrictionList();
 
            List<DialogDefinition> SecondGoalDialogDefs = new List<DialogDefinition>();
            // Every dialog in this mission uses rome.NamePath as its speaker name. Here the first
            // line uses three arguments and the second adds a fourth argument set to false.
            SecondGoalDialogDefs.Add(new DialogDefinition("Scenarios/Dialog/Rome/2/2/1", "Dialog/Rome/Ploucus_standard", rome.NamePath));
            SecondGoalDialogDefs.Add(new DialogDefinition("Scenarios/Dialog/Rome/2/2/2", "Dialog/Rome/Ploucus_standard", rome.NamePath, false));
            
            StepTwo.Label = "Scenarios/Goal/Rome/2/1";
            // The goal waits for a Roman unit to move from 15 to 8. ID 5 then points
            // _regionsOfInterest back at region 15, where step three upgrades the city.
            ScenarioGoal SecondGoal = new ScenarioSwitch(new UnitDisplacementEvent(15, 8, CivilizationType.Rome), false, SecondGoalDialogDefs);
            SecondGoal.SetParticularID(5);
            
            StepTwo.AddSingleGoal(SecondGoal);

            //whitelist
            List<string> windowTypeNames = new List<string>();
            // This is the base window whitelist repeated in each step, with small changes. Step
            // two has no CityWindow; steps three and four add it because their goals take place in
            // city 15.
            windowTypeNames.Add("DialogWindow");
            windowTypeNames.Add("UserMenuWindow");
            windowTypeNames.Add("StandardInfoPopUp");
            windowTypeNames.Add("StandardYesNoPopUp");
            windowTypeNames.Add("ParametersWindow");
            windowTypeNames.Add("SaveLoadWindow");
            windowTypeNames.Add("HeroWindow");
            windowTypeNames.Add("SubUnitWindow");
            windowTypeNames.Add("QuestWindow");
            windowTypeNames.Add("SpecialLocationWindow");
            windowTypeNames.Add("RegionWindow");
            windowTypeNames.Add("TrophyUnlockedWindow");
            windowTypeNames.Add("DispensableGoalsNotificationWindow");
            
            // The same name list is registered twice, once with each value of WindowRelatedEvent's
            // flag, so both variants are authorized for these windows.
            StepTwo.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(windowTypeNames, false)));
            StepTwo.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(windowTypeNames, true)));
            // Selecting the unit on 15 and the move from 15 to 8 are both authorized. The action
            // that completes the goal is allowed by the whitelist. Region selection 0 also appears
            // in most steps.
            StepTwo.AddAuthorization(new ScenarioRestrictor(new UnitSelectionOnRegionEvent(15)));
            StepTwo.AddAuthorization(new ScenarioRestrictor(new UnitDisplacementEvent(15, 8, CivilizationType.Rome)));
            StepTwo.AddAuthorization(new ScenarioRestrictor(new RegionSelectionEvent(0)));

            AddScenarioStep(StepTwo);

            //third Step
            ScenarioStep StepThree = new ScenarioStep();
            StepThree.UseWhiteRestrictionList();
 
            List<DialogDefinition> ThirdGoalDialogDefs = new List<DialogDefinition>();
            ThirdGoalDialogDefs.Add(new DialogDefinition("Scenarios/Dialog/Rome/2/3/1", "Dialog/Rome/Ploucus_standard", rome.NamePath));
            StepThree.Label = "Scenarios/Goal/Rome/2/2";
            
            // The goal completes on upgrading Roman city 15. There is no SetParticularID call, so
            // there is no matching callback, and _regionsOfInterest stays at 15 from ID 5.
            ScenarioGoal ThirdGoal = new ScenarioSwitch(new CityUpgradeEvent(15, CivilizationType.Rome), false, ThirdGoalDialogDefs);
            StepThree.AddSingleGoal(ThirdGoal);

            //whitelist
            List<string> windowTypeNamesStepThree = new List<string>();
            windowTypeNamesStepThree.Add("DialogWindow");
            windowTypeNamesStepThree.Add("UserMenuWindow");
            windowTypeNamesStepThree.Add("StandardInfoPopUp");
            windowTypeNamesStepThree.Add("StandardYesNoPopUp");
            windowTypeNamesStepThree.Add("ParametersWindow");
            windowTypeNamesStepThree.Add("SaveLoadWindow");
            windowTypeNamesStepThree.Add("HeroWindow");
            windowTypeNamesStepThree.Add("SubUnitWindow");
            windowTypeNamesStepThree.Add("QuestWindow");
            windowTypeNamesStepThree.Add("SpecialLocationWindow");
            windowTypeNamesStepThree.Add("RegionWindow");
            // CityWindow is the only addition to the base list in this step. It lets the player
            // open city 15 for the upgrade.
            windowTypeNamesStepThree.Add("CityWindow");
            windowTypeNamesStepThree.Add("TrophyUnlockedWindow");
            windowTypeNamesStepThree.Add("DispensableGoalsNotificationWindow");
            
            StepThree.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(windowTypeNamesStepThree, false)));
            StepThree.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(windowTypeNamesStepThree, true)));
            // The upgrade event and selecting city 15 are authorized alongside the windows. This
            // is the only way forward in this step.
            StepThree.AddAuthorization(new ScenarioRestrictor(new CityUpgradeEvent(15, CivilizationType.Rome)));
            StepThree.AddAuthorization(new ScenarioRestrictor(new CitySelectionEvent(15)));
            StepThree.AddAuthorization(new ScenarioRestrictor(new RegionSelectionEvent(0)));

            AddScenarioStep(StepThree);
            
            //Fourth Step
            ScenarioStep StepFour = new ScenarioStep();
            // The step variables from here on share the same pattern: whitelist mode, label, goal
            // with dialogs, window list, then authorizations.
            StepFour.UseWhiteRestrictionList();

                List<DialogDefinition> FourthGoalDialogDefs = new List<DialogDefinition>();
                FourthGoalDialogDefs.Add(new DialogDefinition("Scenarios/Dialog/Rome/2/4/1", "Dialog/Rome/Ploucus_happy", rome.NamePath));
                FourthGoalDialogDefs.Add(new DialogDefinition("Scenarios/Dialog/Rome/2/4/2", "Dialog/Rome/Ploucus_happy", rome.NamePath, false));
                StepFour.Label = "Scenarios/Goal/Rome/2/3";

                // The goal waits for a defense construction in Roman city 15, with 0 as its third
                // argument. ID 6 points _regionsOfInterest at 13, the destination of step five's
                // move from 18 to 13.
                ScenarioGoal FourthGoal = new ScenarioSwitch(new CityDefenseConstructionEvent(15, CivilizationType.Rome, 0), false, FourthGoalDialogDefs);
                FourthGoal.SetParticularID(6);
                StepFour.AddSingleGoal(FourthGoal);

                //whitelist
                List<string> windowTypeNamesStepFour = new List<string>();
                windowTypeNamesStepFour.Add("DialogWindow");
                windowTypeNamesStepFour.Add("UserMenuWindow");
                windowTypeNamesStepFour.Add("StandardInfoPopUp");
                windowTypeNamesStepFour.Add("StandardYesNoPopUp");
                windowTypeNamesStepFour.Add("ParametersWindow");
                windowTypeNamesStepFour.Add("SaveLoadWindow");
                windowTypeNamesStepFour.Add("HeroWindow");
                windowTypeNamesStepFour.Add("SubUnitWindow");
                windowTypeNamesStepFour.Add("QuestWindow");
                windowTypeNamesStepFour.Add("SpecialLocationWindow");
                windowTypeNamesStepFour.Add("RegionWindow");
                windowTypeNamesStepFour.Add("CityWindow");
                windowTypeNamesStepFour.Add("TrophyUnlockedWindow");
                windowTypeNamesStepFour.Add("DispensableGoalsNotificationWindow");
                
                StepFour.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(windowTypeNamesStepFour, false)));
                StepFour.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(windowTypeNamesStepFour, true)));
                // The authorization repeats the exact goal event, including the 0. If the goal's
                // arguments change, this line must change with them.
                StepFour.AddAuthorization(new ScenarioRestrictor(new CityDefenseConstructionEvent(15, CivilizationType.Rome, 0)));
                StepFour.AddAuthorization(new ScenarioRestrictor(new CitySelectionEvent(15)));
                StepFour.AddAuthorization(new ScenarioRestrictor(new RegionSelectionEvent(0)));

                AddScenarioStep(StepFour);
            
            //Fifth step
            ScenarioStep StepFive = new ScenarioStep();
            StepFive.UseWhiteRestrictionList();

                List<DialogDefinition> FiftGoalDialogDefs = new List<DialogDefinition>();
                FiftGoalDialogDefs.Add(new DialogDefinition("Scenarios/Dialog/Rome/2/5/1", "Dialog/Rome/Ploucus_happy", rome.NamePath));
                StepFive.Label = "Scenarios/Goal/Rome/2/4";

                // The goal is a Roman move from 18 to 13. It has no ID, so _regionsOfInterest
                // stays at 13, where step six's search takes place.
                StepFive.AddSingleGoal(new ScenarioSwitch(new UnitDisplacementEvent(18, 13, CivilizationType.Rome), false, FiftGoalDialogDefs));

                //whitelist
                List<string> windowTypeNamesStepFive = new List<string>();
                windowTypeNamesStepFive.Add("DialogWindow");
                windowTypeNamesStepFive.Add("UserMenuWindow");
                windowTypeNamesStepFive.Add("StandardInfoPopUp");
                windowTypeNamesStepFive.Add("StandardYesNoPopUp");
                windowTypeNamesStepFive.Add("ParametersWindow");
                windowTypeNamesStepFive.Add("SaveLoadWindow");
                windowTypeNamesStepFive.Add("HeroWindow");
                windowTypeNamesStepFive.Add("SubUnitWindow");
                windowTypeNamesStepFive.Add("QuestWindow");
                windowTypeNamesStepFive.Add("RegionWindow");
                windowTypeNamesStepFive.Add("SpecialLocationWindow");
                windowTypeNamesStepFive.Add("TrophyUnlockedWindow");
                windowTypeNamesStepFive.Add("DispensableGoalsNotificationWindow");

                StepFive.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(windowTypeNamesStepFive, false)));
                StepFive.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(windowTypeNamesStepFive, true)));
                // Only this move, region selection 0 and the listed windows are authorized. The
                // step's window list drops CityWindow again.
                StepFive.AddAuthorization(new ScenarioRestrictor(new UnitDisplacementEvent(18, 13, CivilizationType.Rome)));
                StepFive.AddAuthorization(new ScenarioRestrictor(new RegionSelectionEvent(0)));

                AddScenarioStep(StepFive);

                //Sixth step
            ScenarioStep StepSix = new ScenarioStep();
            StepSix.UseWhiteRestrictionList();
            // The label key is the same one assigned to step five.
            StepSix.Label = "Scenarios/Goal/Rome/2/4";

                List<DialogDefinition> SixthGoalSearchDefs = new List<DialogDefinition>();
                SixthGoalSearchDefs.Add(new DialogDefinition("Scenarios/Dialog/Rome/2/6/1", "Dialog/Rome/Ploucus_standard", rome.NamePath));
                SixthGoalSearchDefs.Add(new DialogDefinition("Scenarios/Dialog/Rome/2/6/2", "Dialog/Rome/Ploucus_standard", rome.NamePath, false));

                // The goal completes when a puzzle of kind "Search" starts. ID -1 makes
                // executeCallbacks set _regionsOfInterest to null.
                ScenarioGoal SixthGoal1 = new ScenarioSwitch(new PuzzleStartingEvent("Search"), false, SixthGoalSearchDefs);
                SixthGoal1.SetParticularID(-1);
                StepSix.AddSingleGoal(SixthGoal1);
                
                //whitelist
                List<string> windowTypeNamesStepSix = new List<string>();
                windowTypeNamesStepSix.Add("DialogWindow");
                windowTypeNamesStepSix.Add("UserMenuWindow");
                windowTypeNamesStepSix.Add("StandardInfoPopUp");
                windowTypeNamesStepSix.Add("StandardYesNoPopUp");
                windowTypeNamesStepSix.Add("ParametersWindow");
                windowTypeNamesStepSix.Add("SaveLoadWindow");
                windowTypeNamesStepSix.Add("HeroWindow");
                windowTypeNamesStepSix.Add("SubUnitWindow");
                windowTypeNamesStepSix.Add("QuestWindow");
                windowTypeNamesStepSix.Add("RegionWindow");
                windowTypeNamesStepSix.Add("SpecialLocationWindow");
                // ItemDescriptionWindow is added here and stays in most later lists, as items can
                // appear from the search from this step on.
                windowTypeNamesStepSix.Add("ItemDescriptionWindow");
                windowTypeNamesStepSix.Add("TrophyUnlockedWindow");
                windowTypeNamesStepSix.Add("DispensableGoalsNotificationWindow");

                StepSix.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(windowTypeNamesStepSix, false)));
                StepSix.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(windowTypeNamesStepSix, true)));
                StepSix.AddAuthorization(new ScenarioRestrictor(new PuzzleStartingEvent("Search")));
                StepSix.AddAuthorization(new ScenarioRestrictor(new RegionSelectionEvent(0)));

                AddScenarioStep(StepSix);

            //Seventh step
            ScenarioStep StepSeven = new ScenarioStep();
            StepSeven.Label = "Scenarios/Goal/Rome/2/12";
            StepSeven.UseWhiteRestrictionList();

                List<DialogDefinition> SeventhGoalFailureDialogDefs = new List<DialogDefinition>();
                SeventhGoalFailureDialogDefs.Add(new DialogDefinition("Scenarios/Dialog/Rome/2/7/1", "Dialog/Rome/Ploucus_sad", rome.NamePath));

                List<DialogDefinition> SeventhGoalSuccessDialogDefs = new List<DialogDefinition>();
                SeventhGoalSuccessDialogDefs.Add(new DialogDefinition("Scenarios/Dialog/Rome/2/8/1", "Dialog/Rome/Ploucus_happy", rome.NamePath));

            // Waits for heroRome to recover an item at special location 3 for Rome. It has true as
            // its second argument and no dialogs of its own. The two triggers below carry the
            // dialogs.
            ScenarioSwitch SevenCouldLoseGoal = new ScenarioSwitch(new SpecialLocationItemRecuperationEvent(3, heroRome, CivilizationType.Rome), true, null);
            StepSeven.AddSingleGoal(SevenCouldLoseGoal);

            // Wraps the same SevenCouldLoseGoal object. ID 2 makes executeCallbacks mark
            // AnnexGoals[2] as terminated.
            ScenarioGoalAccomplishedTrigger SevenGoalHomeSuccess = new ScenarioGoalAccomplishedTrigger(SevenCouldLoseGoal, true, true, false, SeventhGoalSuccessDialogDefs);
            SevenGoalHomeSuccess.SetParticularID(2);
            StepSeven.AddSingleGoal(SevenGoalHomeSuccess);

            // ID 3 makes executeCallbacks call RearmSearchLocation(13) and point
            // _regionsOfInterest at 13. Together with the Search authorization below, this lets
            // the player start the search again.
            ComeBackAfterPuzzleSwitchTrigger SevenGoalSearchFailure = new ComeBackAfterPuzzleSwitchTrigger(false, true, SeventhGoalFailureDialogDefs);
            SevenGoalSearchFailure.SetParticularID(3);
            StepSeven.AddSingleGoal(SevenGoalSearchFailure);

                //whitelist
                List<string> windowTypeNamesStepSeven = new List<string>();
                windowTypeNamesStepSeven.Add("DialogWindow");
                windowTypeNamesStepSeven.Add("UserMenuWindow");
                windowTypeNamesStepSeven.Add("StandardInfoPopUp");
                windowTypeNamesStepSeven.Add("StandardYesNoPopUp");
                windowTypeNamesStepSeven.Add("ParametersWindow");
                windowTypeNamesStepSeven.Add("SaveLoadWindow");
                windowTypeNamesStepSeven.Add("HeroWindow");
                windowTypeNamesStepSeven.Add("SubUnitWindow");
                windowTypeNamesStepSeven.Add("QuestWindow");
                windowTypeNamesStepSeven.Add("RegionWindow");
                windowTypeNamesStepSeven.Add("SpecialLocationWindow");
                windowTypeNamesStepSeven.Add("ItemDescriptionWindow");
                windowTypeNamesStepSeven.Add("TrophyUnlockedWindow");
                windowTypeNamesStepSeven.Add("DispensableGoalsNotificationWindow");
                StepSeven.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(windowTypeNamesStepSeven, false)));
                StepSeven.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(windowTypeNamesStepSeven, true)));
                StepSeven.AddAuthorization(new ScenarioRestrictor(new RegionSelectionEvent(0)));
                // Re-authorizing PuzzleStartingEvent("Search") in this step is what makes a retry
                // possible after the failure trigger rearms location 13.
                StepSeven.AddAuthorization(new ScenarioRestrictor(new PuzzleStartingEvent("Search")));
                AddScenarioStep(StepSeven);

            //Eigth step
            ScenarioStep StepEigth = new ScenarioStep();
            StepEigth.UseWhiteRestrictionList();
            StepEigth.Label = "Scenarios/Goal/Rome/2/10";

            // The goal completes on Rome's TurnEndingEvent with 2. ID 7 points _regionsOfInterest
            // at 18, the destination of step nine's move from 13 to 18.
            ScenarioGoal EigthGoal = new ScenarioSwitch(new TurnEndingEvent(2, CivilizationType.Rome), false, null);
            EigthGoal.SetParticularID(7);
            StepEigth.AddSingleGoal(EigthGoal);

                //whitelist
                List<string> windowTypeNamesStepEigth = new List<string>();
                windowTypeNamesStepEigth.Add("DialogWindow");
                windowTypeNamesStepEigth.Add("HeroWindow");
                windowTypeNamesStepEigth.Add("UserMenuWindow");
                windowTypeNamesStepEigth.Add("StandardInfoPopUp");
                windowTypeNamesStepEigth.Add("StandardYesNoPopUp");
                windowTypeNamesStepEigth.Add("ParametersWindow");
                windowTypeNamesStepEigth.Add("SaveLoadWindow");
                windowTypeNamesStepEigth.Add("SubUnitWindow");
                windowTypeNamesStepEigth.Add("QuestWindow");
                windowTypeNamesStepEigth.Add("ItemDescriptionWindow");
                windowTypeNamesStepEigth.Add("SpecialLocationWindow");
                windowTypeNamesStepEigth.Add("RegionWindow");
                windowTypeNamesStepEigth.Add("TrophyUnlockedWindow");
                windowTypeNamesStepEigth.Add("DispensableGoalsNotificationWindow");

                StepEigth.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(windowTypeNamesStepEigth, false)));
                StepEigth.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(windowTypeNamesStepEigth, true)));
                // Ending the turn is authorized together with the windows and region selection 0.
                // This is the only gameplay action allowed in this step.
                StepEigth.AddAuthorization(new ScenarioRestrictor(new TurnEndingEvent(2, CivilizationType.Rome)));
                StepEigth.AddAuthorization(new ScenarioRestrictor(new RegionSelectionEvent(0)));

                AddScenarioStep(StepEigth);

            //Ninth step
            ScenarioStep StepNine = new ScenarioStep();
            StepNine.UseWhiteRestrictionList();
            StepNine.Label = "Scenarios/Goal/Rome/2/9";

            // Two goals: the move from 13 to 18, without dialogs, and a GameRunningTrigger with
            // true, true that carries the step's dialog.
            StepNine.AddSingleGoal(new ScenarioSwitch(new UnitDisplacementEvent(13, 18, CivilizationType.Rome), false, null));

                List<DialogDefinition> NinethGoalSuccessDialogDefs = new List<DialogDefinition>();
                NinethGoalSuccessDialogDefs.Add(new DialogDefinition("Scenarios/Dialog/Rome/2/9/1", "Dialog/Rome/Ploucus_standard", rome.NamePath));
            StepNine.AddSingleGoal(new GameRunningTrigger(true, true, NinethGoalSuccessDialogDefs));

                //whitelist
                List<string> windowTypeNamesStepNine = new List<string>();
                windowTypeNamesStepNine.Add("DialogWindow");
                windowTypeNamesStepNine.Add("UserMenuWindow");
                windowTypeNamesStepNine.Add("StandardInfoPopUp");
                windowTypeNamesStepNine.Add("StandardYesNoPopUp");
                windowTypeNamesStepNine.Add("ParametersWindow");
                windowTypeNamesStepNine.Add("SaveLoadWindow");
                windowTypeNamesStepNine.Add("HeroWindow");
                windowTypeNamesStepNine.Add("SubUnitWindow");
                windowTypeNamesStepNine.Add("QuestWindow");
                windowTypeNamesStepNine.Add("SpecialLocationWindow");
                windowTypeNamesStepNine.Add("RegionWindow");
                // BeginTurnWindow joins the whitelist from here on, since the turn ended in the
                // previous step.
                windowTypeNamesStepNine.Add("BeginTurnWindow");
                windowTypeNamesStepNine.Add("TrophyUnlockedWindow");
                windowTypeNamesStepNine.Add("DispensableGoalsNotificationWindow");

                StepNine.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(windowTypeNamesStepNine, false)));
                StepNine.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(windowTypeNamesStepNine, true)));
                StepNine.AddAuthorization(new ScenarioRestrictor(new UnitDisplacementEvent(13, 18, CivilizationType.Rome)));
                StepNine.AddAuthorization(new ScenarioRestrictor(new RegionSelectionEvent(0)));

                AddScenarioStep(StepNine);

            //Tenth step
            ScenarioStep StepEleven = new ScenarioStep();
            // This step is added tenth even though its variable is named StepEleven; it is
            // registered before StepTen.
            StepEleven.Label = "Scenarios/Goal/Rome/2/5";
            StepEleven.UseWhiteRestrictionList();

                List<DialogDefinition> EleventhGoalDialogDefs = new List<DialogDefinition>();
                EleventhGoalDialogDefs.Add(new DialogDefinition("Scenarios/Dialog/Rome/2/10/1", "Dialog/Rome/Ploucus_standard", rome.NamePath));
                // newInfantryUnit is never put on the board here. It only describes the expected
                // recruit: its SubUnits list and the army itself are passed to the goal and to two
                // authorization events.
                Army newInfantryUnit = new Army(string.Empty, CivilizationType.Rome);
                newInfantryUnit.AddSubUnit(new Infanterie(CivilizationType.Rome));
            // The goal waits for one infantry recruited at 18 into 18. ID 8 points
            // _regionsOfInterest at 23, the monster's region, for the following fight.
            ScenarioGoal EleventhGoal = new ScenarioSwitch(new UnitRecruitEvent(18, 18, newInfantryUnit.SubUnits, CivilizationType.Rome, newInfantryUnit), false, EleventhGoalDialogDefs);
            EleventhGoal.SetParticularID(8);
            StepEleven.AddSingleGoal(EleventhGoal);

                //whitelist
                List<string> windowTypeNamesStepEleven = new List<string>();
                windowTypeNamesStepEleven.Add("DialogWindow");
                windowTypeNamesStepEleven.Add("HeroWindow");
                windowTypeNamesStepEleven.Add("UserMenuWindow");
                windowTypeNamesStepEleven.Add("StandardInfoPopUp");
                windowTypeNamesStepEleven.Add("StandardYesNoPopUp");
                windowTypeNamesStepEleven.Add("ParametersWindow");
                windowTypeNamesStepEleven.Add("SaveLoadWindow");
                windowTypeNamesStepEleven.Add("SubUnitWindow");
                windowTypeNamesStepEleven.Add("CityWindow");
                windowTypeNamesStepEleven.Add("QuestWindow");
                windowTypeNamesStepEleven.Add("SpecialLocationWindow");
                windowTypeNamesStepEleven.Add("RegionWindow");
                windowTypeNamesStepEleven.Add("TrophyUnlockedWindow");
                windowTypeNamesStepEleven.Add("DispensableGoalsNotificationWindow");

                StepEleven.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(windowTypeNamesStepEleven, false)));
                StepEleven.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(windowTypeNamesStepEleven, true)));
                StepEleven.AddAuthorization(new ScenarioRestrictor(new UnitRecruitEvent(18, 18, newInfantryUnit.SubUnits, CivilizationType.Rome, newInfantryUnit)));
                StepEleven.AddAuthorization(new ScenarioRestrictor(new RecruitOrderedEvent(18, newInfantryUnit.SubUnits, CivilizationType.Rome, newInfantryUnit)));
                // Shopping is authorized only for the Infanterie type. Together with the recruit
                // and order events for 18 and selecting city 18, the player can only buy the
                // expected unit.
                StepEleven.AddAuthorization(new ScenarioRestrictor(new CityUnitShoppingEvent(typeof(Infanterie))));
                StepEleven.AddAuthorization(new ScenarioRestrictor(new CitySelectionEvent(18)));
                StepEleven.AddAuthorization(new ScenarioRestrictor(new RegionSelectionEvent(0)));

                AddScenarioStep(StepEleven);

            //Eleventh step
            ScenarioStep StepTen = new ScenarioStep();
            // Added eleventh, after StepEleven. Its goal completes when a puzzle of kind "Fight"
            // starts.
            StepTen.Label = "Scenarios/Goal/Rome/2/6";
            StepTen.UseWhiteRestrictionList();

                List<DialogDefinition> TenthGoalDialogDefs = new List<DialogDefinition>();
                TenthGoalDialogDefs.Add(new DialogDefinition("Scenarios/Dialog/Rome/2/11/1", "Dialog/Rome/Ploucus_standard", rome.NamePath));
            StepTen.AddSingleGoal(new ScenarioSwitch(new PuzzleStartingEvent("Fight"), false, TenthGoalDialogDefs));;

                //whitelist
                List<string> windowTypeNamesStepTen = new List<string>();
                windowTypeNamesStepTen.Add("DialogWindow");
                windowTypeNamesStepTen.Add("UserMenuWindow");
                windowTypeNamesStepTen.Add("StandardInfoPopUp");
                windowTypeNamesStepTen.Add("StandardYesNoPopUp");
                windowTypeNamesStepTen.Add("ParametersWindow");
                windowTypeNamesStepTen.Add("SaveLoadWindow");
                windowTypeNamesStepTen.Add("HeroWindow");
                windowTypeNamesStepTen.Add("SubUnitWindow");
                windowTypeNamesStepTen.Add("QuestWindow");
                windowTypeNamesStepTen.Add("ItemDescriptionWindow");
                windowTypeNamesStepTen.Add("SpecialLocationWindow");
                windowTypeNamesStepTen.Add("RegionWindow");
                windowTypeNamesStepTen.Add("BeginTurnWindow");
                windowTypeNamesStepTen.Add("TrophyUnlockedWindow");
                windowTypeNamesStepTen.Add("DispensableGoalsNotificationWindow");

                StepTen.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(windowTypeNamesStepTen, false)));
                StepTen.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(windowTypeNamesStepTen, true)));
                // Region 13 can also be selected besides 0. TurnEndingEvent with 3, the move from
                // 18 to 23 and selecting the unit on 18 are authorized too.
                StepTen.AddAuthorization(new ScenarioRestrictor(new RegionSelectionEvent(13)));
                StepTen.AddAuthorization(new ScenarioRestrictor(new PuzzleStartingEvent("Fight")));
                StepTen.AddAuthorization(new ScenarioRestrictor(new TurnEndingEvent(3, CivilizationType.Rome)));
                StepTen.AddAuthorization(new ScenarioRestrictor(new UnitDisplacementEvent(18, 23, CivilizationType.Rome)));
                StepTen.AddAuthorization(new ScenarioRestrictor(new UnitSelectionOnRegionEvent(18)));
                StepTen.AddAuthorization(new ScenarioRestrictor(new RegionSelectionEvent(0)));

                AddScenarioStep(StepTen);

            //Twelfth step
            ScenarioStep StepTwelve = new ScenarioStep();
            StepTwelve.Label = "Scenarios/Goal/Rome/2/13";
            StepTwelve.UseWhiteRestrictionList();

                List<DialogDefinition> TwelfthGoalSuccessDialogDefs = new List<DialogDefinition>();
                TwelfthGoalSuccessDialogDefs.Add(new DialogDefinition("Scenarios/Dialog/Rome/2/13/1", "Dialog/Rome/Ploucus_happy", rome.NamePath));
            // Success trigger for region 23, with true as its first argument. ID 1 marks
            // AnnexGoals[0] and AnnexGoals[1] as terminated and points _regionsOfInterest at 15,
            // where step thirteen upgrades.
            MonsterDefeatedTrigger TwelfthGoalSuccess = new MonsterDefeatedTrigger(true, 23, false, false, TwelfthGoalSuccessDialogDefs);
            TwelfthGoalSuccess.SetParticularID(1);
            StepTwelve.AddSingleGoal(TwelfthGoalSuccess);

                List<DialogDefinition> TwelfthGoalFailureDialogDefs = new List<DialogDefinition>();
                TwelfthGoalFailureDialogDefs.Add(new DialogDefinition("Scenarios/Dialog/Rome/2/12/1", "Dialog/Rome/Ploucus_sad", rome.NamePath));
            // Failure counterpart with false as its first argument and true as its fourth. It has
            // no ID, so executeCallbacks does nothing when it completes.
            StepTwelve.AddSingleGoal(new MonsterDefeatedTrigger(false, 23, false, true, TwelfthGoalFailureDialogDefs));

                //whitelist
                List<string> windowTypeNamesStepTwelve = new List<string>();
                windowTypeNamesStepTwelve.Add("DialogWindow");
                windowTypeNamesStepTwelve.Add("UserMenuWindow");
                windowTypeNamesStepTwelve.Add("StandardInfoPopUp");
                windowTypeNamesStepTwelve.Add("StandardYesNoPopUp");
                windowTypeNamesStepTwelve.Add("ParametersWindow");
                windowTypeNamesStepTwelve.Add("SaveLoadWindow");
                windowTypeNamesStepTwelve.Add("HeroWindow");
                windowTypeNamesStepTwelve.Add("SubUnitWindow");
                windowTypeNamesStepTwelve.Add("QuestWindow");
                windowTypeNamesStepTwelve.Add("ItemDescriptionWindow");
                windowTypeNamesStepTwelve.Add("SpecialLocationWindow");
                // FightingResultWindow appears only in this step's list, along with CityWindow and
                // BeginTurnWindow, so the fight outcome and re-recruiting can be shown.
                windowTypeNamesStepTwelve.Add("FightingResultWindow");
                windowTypeNamesStepTwelve.Add("RegionWindow");
                windowTypeNamesStepTwelve.Add("BeginTurnWindow");
                windowTypeNamesStepTwelve.Add("CityWindow");
                windowTypeNamesStepTwelve.Add("TrophyUnlockedWindow");
                windowTypeNamesStepTwelve.Add("DispensableGoalsNotificationWindow");

                StepTwelve.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(windowTypeNamesStepTwelve, false)));
                StepTwelve.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(windowTypeNamesStepTwelve, true)));
                StepTwelve.AddAuthorization(new ScenarioRestrictor(new RegionSelectionEvent(0)));
                StepTwelve.AddAuthorization(new ScenarioRestrictor(new TurnEndingEvent(0, CivilizationType.Rome)));
                StepTwelve.AddAuthorization(new ScenarioRestrictor(new UnitDisplacementEvent(18, 23, CivilizationType.Rome)));
                StepTwelve.AddAuthorization(new ScenarioRestrictor(new PuzzleStartingEvent("Fight")));
                // The recruit, order and shopping events use null where step ten passed
                // newInfantryUnit.SubUnits and typeof(Infanterie). This widens what can be
                // recruited at 18 and into 23 while the fight is unresolved.
                StepTwelve.AddAuthorization(new ScenarioRestrictor(new UnitRecruitEvent(18, 18, null, CivilizationType.Rome)));
                StepTwelve.AddAuthorization(new ScenarioRestrictor(new UnitRecruitEvent(18, 23, null, CivilizationType.Rome)));
                StepTwelve.AddAuthorization(new ScenarioRestrictor(new RecruitOrderedEvent(18, null, CivilizationType.Rome)));
                StepTwelve.AddAuthorization(new ScenarioRestrictor(new CityUnitShoppingEvent(null)));
                StepTwelve.AddAuthorization(new ScenarioRestrictor(new CitySelectionEvent(18)));

                AddScenarioStep(StepTwelve);

            //Thirteenth step
            ScenarioStep StepThirteen= new ScenarioStep();
            StepThirteen.UseWhiteRestrictionList();

                List<DialogDefinition> ThirteenGoal1DialogDefs = new List<DialogDefinition>();
                ThirteenGoal1DialogDefs.Add(new DialogDefinition("Scenarios/Dialog/Rome/2/14/1", "Dialog/Rome/Ploucus_standard", rome.NamePath));
                StepThirteen.Label = "Scenarios/Goal/Rome/2/7";

            // The goal is the same city-15 upgrade as step three. ID -1 clears _regionsOfInterest
            // to null once it completes.
            ScenarioGoal ThirteenGoal1 = new ScenarioSwitch(new CityUpgradeEvent(15, CivilizationType.Rome), false, ThirteenGoal1DialogDefs);
            ThirteenGoal1.SetParticularID(-1);
            StepThirteen.AddSingleGoal(ThirteenGoal1);

                //whitelist
                List<string> windowTypeNamesStepThirteen = new List<string>();
                windowTypeNamesStepThirteen.Add("DialogWindow");
                windowTypeNamesStepThirteen.Add("UserMenuWindow");
                windowTypeNamesStepThirteen.Add("StandardInfoPopUp");
                windowTypeNamesStepThirteen.Add("StandardYesNoPopUp");
                windowTypeNamesStepThirteen.Add("ParametersWindow");
                windowTypeNamesStepThirteen.Add("SaveLoadWindow");
                windowTypeNamesStepThirteen.Add("HeroWindow");
                windowTypeNamesStepThirteen.Add("SubUnitWindow");
                windowTypeNamesStepThirteen.Add("QuestWindow");
                windowTypeNamesStepThirteen.Add("SpecialLocationWindow");
                windowTypeNamesStepThirteen.Add("RegionWindow");
                windowTypeNamesStepThirteen.Add("CityWindow");
                windowTypeNamesStepThirteen.Add("ItemDescriptionWindow");
                windowTypeNamesStepThirteen.Add("TrophyUnlockedWindow");
                windowTypeNamesStepThirteen.Add("DispensableGoalsNotificationWindow");

                StepThirteen.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(windowTypeNamesStepThirteen, false)));
                StepThirteen.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(windowTypeNamesStepThirteen, true)));
                // The authorizations match step three: the upgrade itself, selecting city 15 and
                // region selection 0.
                StepThirteen.AddAuthorization(new ScenarioRestrictor(new CityUpgradeEvent(15, CivilizationType.Rome)));
                StepThirteen.AddAuthorization(new ScenarioRestrictor(new CitySelectionEvent(15)));
                StepThirteen.AddAuthorization(new ScenarioRestrictor(new RegionSelectionEvent(0)));

                AddScenarioStep(StepThirteen);

            //Fourteenth step
            ScenarioStep StepFourteen = new ScenarioStep();
            StepFourteen.UseWhiteRestrictionList();
                StepFourteen.Label = "Scenarios/Goal/Rome/2/11";
            
            // The goal completes on Rome's TurnEndingEvent with 0. ID 5 is shared with step two
            // and points _regionsOfInterest at 15, where step fifteen recruits.
            ScenarioGoal FourteenthGoal = new ScenarioSwitch(new TurnEndingEvent(0, CivilizationType.Rome), false, null);
            FourteenthGoal.SetParticularID(5);
            StepFourteen.AddSingleGoal(FourteenthGoal);

                //whitelist
                List<string> windowTypeNamesStepFourteen = new List<string>();
                windowTypeNamesStepFourteen.Add("DialogWindow");
                windowTypeNamesStepFourteen.Add("HeroWindow");
                windowTypeNamesStepFourteen.Add("UserMenuWindow");
                windowTypeNamesStepFourteen.Add("StandardInfoPopUp");
                windowTypeNamesStepFourteen.Add("StandardYesNoPopUp");
                windowTypeNamesStepFourteen.Add("ParametersWindow");
                windowTypeNamesStepFourteen.Add("SaveLoadWindow");
                windowTypeNamesStepFourteen.Add("SubUnitWindow");
                windowTypeNamesStepFourteen.Add("QuestWindow");
                windowTypeNamesStepFourteen.Add("ItemDescriptionWindow");
                windowTypeNamesStepFourteen.Add("SpecialLocationWindow");
                windowTypeNamesStepFourteen.Add("RegionWindow");
                windowTypeNamesStepFourteen.Add("TrophyUnlockedWindow");
                windowTypeNamesStepFourteen.Add("DispensableGoalsNotificationWindow");

                StepFourteen.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(windowTypeNamesStepFourteen, false)));
                StepFourteen.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(windowTypeNamesStepFourteen, true)));
                // Apart from windows and region selection 0, ending the turn is the only
                // authorized action in this step.
                StepFourteen.AddAuthorization(new ScenarioRestrictor(new TurnEndingEvent(0, CivilizationType.Rome)));
                StepFourteen.AddAuthorization(new ScenarioRestrictor(new RegionSelectionEvent(0)));

                AddScenarioStep(StepFourteen);

            //Fifteenth step
            ScenarioStep StepFifteen = new ScenarioStep();
            StepFifteen.UseWhiteRestrictionList();
            StepFifteen.Label = "Scenarios/Goal/Rome/2/8";
                
                List<DialogDefinition> FifteenthGoal2SuccessterDialogDefs = new List<DialogDefinition>();
                FifteenthGoal2SuccessterDialogDefs.Add(new DialogDefinition("Scenarios/Dialog/Rome/2/15/1", "Dialog/Rome/Ploucus_standard", rome.NamePath));
                FifteenthGoal2SuccessterDialogDefs.Add(new DialogDefinition("Scenarios/Dialog/Rome/2/15/2", "Dialog/Rome/Ploucus_standard", rome.NamePath,false));
                
                // A template army holding a single Tir. It is used like newInfantryUnit, to
                // describe the expected recruit at 15, and is never placed on the board here.
                Army newArcherUnit = new Army(string.Empty, CivilizationType.Rome);
                newArcherUnit.AddSubUnit(new Tir(CivilizationType.Rome));
            // Two goals: recruiting the Tir at 15 into 15, without dialogs, and a
            // GameRunningTrigger with true, true that carries the two closing dialogs.
            StepFifteen.AddSingleGoal(new ScenarioSwitch(new UnitRecruitEvent(15, 15, newArcherUnit.SubUnits, CivilizationType.Rome, newArcherUnit), false, null));
            StepFifteen.AddSingleGoal(new GameRunningTrigger(true, true, FifteenthGoal2SuccessterDialogDefs));

                //whitelist
                List<string> windowTypeNamesStepFifteen = new List<string>();
                windowTypeNamesStepFifteen.Add("DialogWindow");
                windowTypeNamesStepFifteen.Add("HeroWindow");
                windowTypeNamesStepFifteen.Add("UserMenuWindow");
                windowTypeNamesStepFifteen.Add("StandardInfoPopUp");
                windowTypeNamesStepFifteen.Add("StandardYesNoPopUp");
                windowTypeNamesStepFifteen.Add("ParametersWindow");
                windowTypeNamesStepFifteen.Add("SaveLoadWindow");
                windowTypeNamesStepFifteen.Add("SubUnitWindow");
                windowTypeNamesStepFifteen.Add("QuestWindow");
                windowTypeNamesStepFifteen.Add("ItemDescriptionWindow");
                windowTypeNamesStepFifteen.Add("BeginTurnWindow");
                windowTypeNamesStepFifteen.Add("CityWindow");
                windowTypeNamesStepFifteen.Add("SpecialLocationWindow");
                windowTypeNamesStepFifteen.Add("RegionWindow");
                windowTypeNamesStepFifteen.Add("TrophyUnlockedWindow");
                windowTypeNamesStepFifteen.Add("DispensableGoalsNotificationWindow");

                StepFifteen.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(windowTypeNamesStepFifteen, false)));
                StepFifteen.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(windowTypeNamesStepFifteen, true)));
                StepFifteen.AddAuthorization(new ScenarioRestrictor(new UnitRecruitEvent(15, 15, newArcherUnit.SubUnits, CivilizationType.Rome, newArcherUnit)));
                StepFifteen.AddAuthorization(new ScenarioRestrictor(new RecruitOrderedEvent(15, newArcherUnit.SubUnits, CivilizationType.Rome, newArcherUnit)));
                StepFifteen.AddAuthorization(new ScenarioRestrictor(new CitySelectionEvent(15)));
                StepFifteen.AddAuthorization(new ScenarioRestrictor(new CityUnitShoppingEvent(typeof(Tir))));
                // Building a Tir in city 15 is also authorized, because only the capital was given
                // that building at setup. Shopping is limited to the Tir type.
                StepFifteen.AddAuthorization(new ScenarioRestrictor(new CityBuildingConstructionEvent(15, BuildingType.Tir)));
                StepFifteen.AddAuthorization(new ScenarioRestrictor(new RegionSelectionEvent(0)));

                AddScenarioStep(StepFifteen);
        }

        /// <summary>
        /// Handles every ID in _accomplishedGoalsIDs in order. Each case with a region overwrites
        /// _regionsOfInterest, so the last such ID in the collection decides the final value. For
        /// example, [6, -1] leaves null. IDs with no case are ignored. Cases 1 and 2 index
        /// _currentEnteringWindowDefinition.AnnexGoals, which the constructor sets.
        /// </summary>
        protected override void executeCallbacks(BoardRulesManager boardRulesManager)
        {
            foreach (int goalID in _accomplishedGoalsIDs)
            {
                switch (goalID)
                {
                    // Shared by the Search puzzle start in step six and the second upgrade of city
                    // 15 in step thirteen.
                    case -1:
                        _regionsOfInterest = null;
                        break;
                    case 1:
                        // Case 1 comes from the monster defeat in step twelve. It terminates two
                        // annex goals, both with true, before pointing to region 15.
                        markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[0], true, boardRulesManager);
                        markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[1], true, boardRulesManager);
                        _regionsOfInterest = new int[] {15};
                        break;
                    case 2:
                        // Case 2 comes from the successful item recovery in step seven.
                        markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[2], true, boardRulesManager);
                        break;
                    case 3:
                        // Rearming location 13 comes before pointing the player at it, so a failed
                        // search in step seven can be retried there.
                        boardRulesManager.BoardState.RearmSearchLocation(13);
                        _regionsOfInterest = new int[]{13};
                        break;
                    case 4:
                        // Case 4 comes from the first step's GameRunningTrigger, and region 8 is
                        // where step two's move ends.
                        _regionsOfInterest = new int[] {8};
                        break;
                    case 5:
                        // Case 5 is reached from both step two's move and step fourteen's turn
                        // end.
                        _regionsOfInterest = new int[] {15};
                        break;
                    case 6:
                        // Case 6 comes from the defense construction in step four.
                        _regionsOfInterest = new int[] {13};
                        break;
                    case 7:
                        // Case 7 comes from the turn end in step eight.
                        _regionsOfInterest = new int[] {18};
                        break;
                    case 8:// Scenarios/Goal/Rome/2/5
                        // Case 8 comes from the infantry recruit goal, and region 23 holds the
                        // weakened neutral monster.
                        _regionsOfInterest = new int[] {23};
                        break;
                }
            }
        }
    }
}

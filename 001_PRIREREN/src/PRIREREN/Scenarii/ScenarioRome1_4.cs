/*
 * Sets up a Rome campaign scenario in its constructor. It registers a human Rome player and an
 * Egypte player, raises both capitals, puts barbarian armies on three other capitals and places
 * four starting units. It then sets board rules, the dialog and window texts, and two
 * ScenarioSteps: a prologue that only shows dialogs, and a main step whose goals, switches,
 * variator, restrictors and defeat condition drive the mission. Four of the main step's goals get
 * particular IDs through SetParticularID. executeCallbacks later reads the accomplished IDs from
 * the base class and uses them to mark entries of the entering window's AnnexGoals list as
 * terminated.
 */
using System;
using System.Collections.Generic;

using PRIREREN.Enums;
using PRIREREN.SubUnits;

namespace PRIREREN.Scenarii
{
    [Serializable]
    public class ScenarioRome1_4 : Scenario
    {
        /// <summary>
        /// The title key goes to the base constructor. The steps are added to the scenario in the
        /// order of the AddScenarioStep calls, so the prologue comes before the main step.
        /// </summary>
        public ScenarioRome1_4(Difficulty difficulty, BoardRulesManager boardRulesManager) : base(difficulty, "Scenarios/Rome/4/Title")
        {
            _startupSoundtrack = new KeyValuePair<int, int>(1, 3);

            _scenarioID = 3;

            _isFreeMode = false;

            _humanCivilization = CivilizationType.Rome;

            //player's definition
            Player human = new Player(5100, false, CivilizationType.Rome, "Romain");
            // The Player object is kept in human because its Civilization later names the owner of
            // the Roman hero army.
            boardRulesManager.BoardState.AddPlayer(human);

            Player ia1 = new Player(100, true, CivilizationType.Egypte, "Egyptien");
            boardRulesManager.BoardState.AddPlayer(ia1);

            // Rome gets ownership of its capital region, then Build and two Upgrade calls raise
            // that city before Caserne, Tir and Ecurie are flagged present. The Egypte capital
            // below goes through the same sequence.
            boardRulesManager.BoardState.UpdateOwner(boardRulesManager.GetCapitalForCivilization(CivilizationType.Rome), CivilizationType.Rome);
            //capital upgrade
            City capital = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Rome));
            capital.Build();
            capital.Upgrade();
            capital.Upgrade();
            capital.SetBuildingPresence(BuildingType.Caserne, true);
            capital.SetBuildingPresence(BuildingType.Tir, true);
            capital.SetBuildingPresence(BuildingType.Ecurie, true);

            boardRulesManager.BoardState.UpdateOwner(boardRulesManager.GetCapitalForCivilization(CivilizationType.Egypte), CivilizationType.Egypte);
            //capital upgrade
            City egyptCapital = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Egypte));
            egyptCapital.Build();
            egyptCapital.Upgrade();
            egyptCapital.Upgrade();
            egyptCapital.SetBuildingPresence(BuildingType.Caserne, true);
            egyptCapital.SetBuildingPresence(BuildingType.Tir, true);
            egyptCapital.SetBuildingPresence(BuildingType.Ecurie, true);
            // Barbarian armies occupy the capitals of Perse, Carthage and Grece, none of which is
            // added as a player in this scenario.
            boardRulesManager.BoardState.CreateBarbarianArmyAtRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Perse));
            boardRulesManager.BoardState.CreateBarbarianArmyAtRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Carthage));
            boardRulesManager.BoardState.CreateBarbarianArmyAtRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Grece));

            // units and regionSpots are parallel, and units[i] is placed at regionSpots[i]. The
            // order of the units.Add calls therefore decides placement: Rome hero army on the Rome
            // capital, Rome ship at region 22, Egypte hero army on the Egypte capital, Egypte ship
            // at region 62. The four spots allow at most four units.
            List<Unit> units = new List<Unit>();
            int[] regionSpots = new int[] { boardRulesManager.GetCapitalForCivilization(CivilizationType.Rome), 22, boardRulesManager.GetCapitalForCivilization(CivilizationType.Egypte), 62};

            // The Roman hero travels on the ship with two Infanterie and two Tir, while the Roman
            // land army holds only an Eclaireur.
            Hero romanHero = new Hero(CivilizationType.Rome);

            // Heroic romains
            // hero
            Army romanHeroArmy = new Army("Hero " + 0, human.Civilization);
            romanHeroArmy.AddSubUnit(new Eclaireur(CivilizationType.Rome));
            units.Add(romanHeroArmy);
            //ship for the Hero
            Ship romanHeroShip = new Ship(string.Empty, CivilizationType.Rome);
            romanHeroShip.AddSubUnit(romanHero);
            romanHeroShip.AddSubUnit(new Infanterie(CivilizationType.Rome));
            romanHeroShip.AddSubUnit(new Infanterie(CivilizationType.Rome));
            romanHeroShip.AddSubUnit(new Tir(CivilizationType.Rome));
            romanHeroShip.AddSubUnit(new Tir(CivilizationType.Rome));
            units.Add(romanHeroShip);
            //eyes detecting
            romanHeroShip.OnNextTurn();

            Hero egyptHero = new Hero(CivilizationType.Egypte);

            // heroic egyptians
            // hero
            Army egyptianHeroArmy = new Army("Hero " + 0, egyptHero.Civilization);
            // The Egyptian side is the reverse of the Roman one: its hero leads the land army with
            // the Infanterie and Tir, and its ship carries only an Eclaireur.
            egyptianHeroArmy.AddSubUnit(egyptHero);
            egyptianHeroArmy.AddSubUnit(new Infanterie(CivilizationType.Egypte));
            egyptianHeroArmy.AddSubUnit(new Infanterie(CivilizationType.Egypte));
            egyptianHeroArmy.AddSubUnit(new Tir(CivilizationType.Egypte));
            egyptianHeroArmy.AddSubUnit(new Tir(CivilizationType.Egypte));
            units.Add(egyptianHeroArmy);
            //ship for the Hero
            Ship egyptianHeroShip = new Ship(string.Empty, CivilizationType.Egypte);
            egyptianHeroShip.AddSubUnit(new Eclaireur(CivilizationType.Egypte));
            units.Add(egyptianHeroShip);
            //eyes detecting
            egyptianHeroShip.OnNextTurn();

            for (int i = 0; i < units.Count; i++)
                boardRulesManager.BoardState.AddUnit(units[i], regionSpots[i]);

            // These three rule changes are made only after all four units have been added to the
            // board.
            boardRulesManager.DisableFirstTurn();
            boardRulesManager.RandomEventsEnabled = false;
            boardRulesManager.SetDynamicCapitals(false);

            // rome1 is the VDLM of region 1. Its NamePath labels every dialog in this scenario,
            // and its GeneralToSoldList receives General0 to General4 for Rome.
            VDLM rome1 = boardRulesManager.BoardState.GetVDLMFromRegion(1);
            rome1.GeneralToSoldList.Add(new General0(CivilizationType.Rome));
            rome1.GeneralToSoldList.Add(new General1(CivilizationType.Rome));
            rome1.GeneralToSoldList.Add(new General2(CivilizationType.Rome));
            rome1.GeneralToSoldList.Add(new General3(CivilizationType.Rome));
            rome1.GeneralToSoldList.Add(new General4(CivilizationType.Rome));

            List<string> Rome1RestrictorDialogs = new List<string> { "Scenarios/Dialog/Rome/RestrictorWarning0",
                                                                     "Scenarios/Dialog/Rome/RestrictorWarning1",
                                                                     "Scenarios/Dialog/Rome/RestrictorWarning2",
                                                                     "Scenarios/Dialog/Rome/RestrictorWarning3"
                                                                   };
            // Four warning texts with the standard portrait. Like the first entry of each dialog
            // list below, this definition passes true as its last argument, while later entries of
            // a list pass false.
            _restrictorWarningPreface = new RestrictorDialogDefinition(string.Empty, Rome1RestrictorDialogs, "Dialog/Rome/Ploucus_standard", rome1.NamePath, true);

            //quest validation and mission window definition
            List<VisualGoalContainer> dispensableGoals = new List<VisualGoalContainer>();
            // Three dispensable goals with third arguments 3000, 6000 and 6000. The same list
            // object is handed to both the entering window and the victory window, so both refer
            // to the same entries.
            dispensableGoals.Add(new VisualGoalContainer("Scenarios/Rome/4/DispensableObjective/1", false, 3000));
            dispensableGoals.Add(new VisualGoalContainer("Scenarios/Rome/4/DispensableObjective/2", false, 6000));
            dispensableGoals.Add(new VisualGoalContainer("Scenarios/Rome/4/DispensableObjective/3", false, 6000));

            List<VisualGoalContainer> annexGoals = new List<VisualGoalContainer>();
            // A single main objective, also shared by reference between the entering window and
            // the victory window.
            annexGoals.Add(new VisualGoalContainer("Scenarios/Rome/4/MainObjective", false, 0));

            // The defeat description key is built once, when the scenario is constructed, from
            // RandomGenerator.Instance.Next(5). For example, a draw of 2 gives
            // "PlayerDefeat/2/Description".
            _currentEnteringWindowDefinition = new QuestWindowDefinition(MissionTitleLocalizationID, "Scenarios/Rome/4/Annex", "Windows/InGameCampaignWindows/Rome/visual_4", annexGoals, dispensableGoals, "PlayerDefeat/" + RandomGenerator.Instance.Next(5) + "/Description");
            _victoryWindowDefinition = new MissionClearedWindowDefinition("Windows/InGameCampaignWindows/Rome/visual_4", "Scenarios/Dialog/Rome/4/Victory", annexGoals, dispensableGoals);

            //code & user interface


            /// 0 Step 1 prologue
            ScenarioStep step1 = new ScenarioStep();
            //user interface part
            //story dialogs
            List<DialogDefinition> dialogs1 = new List<DialogDefinition>();
            dialogs1.Add(new DialogDefinition("Scenarios/Dialog/Rome/4/1/1", "Dialog/Rome/Ploucus_happy", rome1.NamePath, true));
            dialogs1.Add(new DialogDefinition("Scenarios/Dialog/Rome/4/1/2", "Dialog/Rome/Ploucus_standard", rome1.NamePath, false));

            // The prologue step has one goal, a GameRunningTrigger that shows the two dialogs1
            // entries.
            step1.AddSingleGoal(new GameRunningTrigger(true, false, dialogs1));

            AddScenarioStep(step1);
            // end of step 1

            //code & win conditions
            //code care of scenario victory flags' updating
            //step 1 (shows only one goal in window, with auto display management due to complete display of every goal not only the current on) (destruction d'egypte)
            ScenarioStep step2 = new ScenarioStep();
            // Localization key used as the label of the main step.
            step2.Label = "Scenarios/Goal/Rome/4/1";
            // Main victory goal: Egypte is wiped out. No dialog is attached to it.
            step2.AddSingleGoal(new CivilizationWipedTrigger(CivilizationType.Egypte, false, false, null));

            //ecl attaquent
            List<DialogDefinition> dialogs3 = new List<DialogDefinition>();
            dialogs3.Add(new DialogDefinition("Scenarios/Dialog/Rome/4/3/1", "Dialog/Rome/Ploucus_sad", rome1.NamePath, true));
            List<DialogDefinition> dialogs4 = new List<DialogDefinition>();
            dialogs4.Add(new DialogDefinition("Scenarios/Dialog/Rome/4/3/2", "Dialog/Rome/Ploucus_standard", rome1.NamePath, false));

            List<string> eventPreviewWindow = new List<string>() { "EventPreviewWindow" };
            // Fires on a window event naming "EventPreviewWindow" and shows dialogs3.
            step2.AddSingleGoal(new ScenarioSwitch(new WindowRelatedEvent(eventPreviewWindow, false), true, dialogs3));
            // Adds a variator that inserts TurnEndingEvent(2, CivilizationType.Rome), with 26 as
            // its second argument.
            step2.AddVariator(new EventInsertionAtTurnVariator(new TurnEndingEvent(2, CivilizationType.Rome), 26));

            // Matched through PuzzleStartingEvent.IsCorresponding, so only a puzzle start whose
            // type compares equal to "Event" shows dialogs4.
            step2.AddSingleGoal(new ScenarioSwitch(new PuzzleStartingEvent("Event"), true, dialogs4));

            //meet the pirates
            List<DialogDefinition> dialogs5 = new List<DialogDefinition>();
            dialogs5.Add(new DialogDefinition("Scenarios/Dialog/Rome/4/2/1", "Dialog/Rome/Ploucus_happy", rome1.NamePath, true));
            dialogs5.Add(new DialogDefinition("Scenarios/Dialog/Rome/4/2/2", "Dialog/Rome/Ploucus_standard", rome1.NamePath, false));


            // Rome taking region 51 accomplishes this switch, which shows no dialog itself. The
            // ScenarioGoalAccomplishedTrigger holds this same switch instance and carries
            // dialogs5.
            ScenarioSwitch encounteringSwitch1 = new ScenarioSwitch(new TerritoryTakingEvent(CivilizationType.Rome, 51, null, null), true, null);
            step2.AddSingleGoal(encounteringSwitch1);
            ScenarioGoalAccomplishedTrigger encounteringTrigger = new ScenarioGoalAccomplishedTrigger(encounteringSwitch1, true, true, true, dialogs5);
            step2.AddSingleGoal(encounteringTrigger);

            //beat them
            List<DialogDefinition> dialogs7 = new List<DialogDefinition>();
            dialogs7.Add(new DialogDefinition("Scenarios/Dialog/Rome/4/4/1", "Dialog/Rome/Ploucus_happy", rome1.NamePath, true));
            dialogs7.Add(new DialogDefinition("Scenarios/Dialog/Rome/4/4/2", "Dialog/Rome/Ploucus_standard", rome1.NamePath, false));

            // Region 51 again: this goal watches the city there reach level 4 and shows dialogs7.
            step2.AddSingleGoal(new CityAtLevelTrigger(51, 4, true, true, dialogs7));

            // Building à prendre
            List<DialogDefinition> dialogs9 = new List<DialogDefinition>();
            dialogs9.Add(new DialogDefinition("Scenarios/Dialog/Rome/4/6/1", "Dialog/Rome/Ploucus_standard", rome1.NamePath, true));
            dialogs9.Add(new DialogDefinition("Scenarios/Dialog/Rome/4/6/2", "Dialog/Rome/Ploucus_happy", rome1.NamePath, false));

            // Same switch-and-watcher pairing as for region 51, this time keyed on
            // TurnEndingEvent(4, CivilizationType.Egypte), with dialogs9 on the watcher.
            ScenarioSwitch encounteringSwitch4 = new ScenarioSwitch(new TurnEndingEvent(4, CivilizationType.Egypte), true, null);
            step2.AddSingleGoal(encounteringSwitch4);
            ScenarioGoalAccomplishedTrigger encounteringTrigger1 = new ScenarioGoalAccomplishedTrigger(encounteringSwitch4, true, true, true, dialogs9);
            step2.AddSingleGoal(encounteringTrigger1);

            //Defence building
            List<DialogDefinition> dialogs13 = new List<DialogDefinition>();
            dialogs13.Add(new DialogDefinition("Scenarios/Dialog/Rome/4/13/1", "Dialog/Rome/Ploucus_happy", rome1.NamePath, true));

            // Rome owning region 66 shows dialogs13; the following goal does the same for region
            // 68 with dialogs14.
            step2.AddSingleGoal(new TerritoryOwnershipTrigger(new List<CivilizationType> { CivilizationType.Rome }, false, 66, true, true, dialogs13));

            //Defence building
            List<DialogDefinition> dialogs14 = new List<DialogDefinition>();
            dialogs14.Add(new DialogDefinition("Scenarios/Dialog/Rome/4/14/1", "Dialog/Rome/Ploucus_happy", rome1.NamePath, true));

            step2.AddSingleGoal(new TerritoryOwnershipTrigger(new List<CivilizationType> { CivilizationType.Rome }, false, 68, true, true, dialogs14));

            //referee
            List<DialogDefinition> dialogs11 = new List<DialogDefinition>();
            dialogs11.Add(new DialogDefinition("Scenarios/Dialog/Rome/4/12/1", "Dialog/Rome/Ploucus_standard", rome1.NamePath, true));

            // arbitre
            ItemPossessionTrigger itemPossessionTrigger = new ItemPossessionTrigger(15, null, CivilizationType.Rome, true, true, true, dialogs11);
            // Particular ID 3: when this goal on item 15 is accomplished, executeCallbacks marks
            // AnnexGoals[2] as terminated with true.
            itemPossessionTrigger.SetParticularID(3);
            step2.AddSingleGoal(itemPossessionTrigger);

            // on laisse l'arbitre traîner - panaché
            ItemDisponibilityAtSpecialLocationTrigger arbitreDisponibilityTrigger = new ItemDisponibilityAtSpecialLocationTrigger(77, false, true, null);
            // Watches item availability at special location 77. It has no dialog and is one of the
            // two inputs of the combined trigger below.
            step2.AddSingleGoal(arbitreDisponibilityTrigger);

            // Combines the possession trigger and the location trigger. Its particular ID 4 makes
            // executeCallbacks mark AnnexGoals[2] with false, the same entry that ID 3 marks with
            // true.
            CombinativeAccomplishedGoalsTrigger combinedTriggers = new CombinativeAccomplishedGoalsTrigger(itemPossessionTrigger, false, arbitreDisponibilityTrigger, false, false, true, true, null);
            combinedTriggers.SetParticularID(4);
            step2.AddSingleGoal(combinedTriggers);

            //14 mythique
            List<DialogDefinition> dialogs15 = new List<DialogDefinition>();
            dialogs15.Add(new DialogDefinition("Scenarios/Dialog/Rome/4/7/1", "Dialog/Rome/Ploucus_happy", rome1.NamePath, true));

            // Built with CityUnitShoppingEvent(typeof(Mythique)). Because that event treats a null
            // type as a wildcard, a tested shopping event with a null type also matches, while one
            // for any other concrete type does not.
            step2.AddSingleGoal(new ScenarioSwitch(new CityUnitShoppingEvent(typeof(Mythique)), true, dialogs15));

            //mythic produced
            List<DialogDefinition> dialogs16 = new List<DialogDefinition>();
            dialogs16.Add(new DialogDefinition("Scenarios/Dialog/Rome/4/8/1", "Dialog/Rome/Ploucus_angry", rome1.NamePath, true));
            // Recruiting 3 Mythique for Rome completes this meter. Particular ID 2 maps to
            // AnnexGoals[1] in executeCallbacks.
            UnitTypeRecruitMeter unitRecruit1 = new UnitTypeRecruitMeter(3, typeof(Mythique), CivilizationType.Rome, false, true, dialogs16);
            unitRecruit1.SetParticularID(2);
            step2.AddSingleGoal(unitRecruit1);

            //ships
            List<DialogDefinition> dialogs18 = new List<DialogDefinition>();
            dialogs18.Add(new DialogDefinition("Scenarios/Dialog/Rome/4/9/1", "Dialog/Rome/Ploucus_happy", rome1.NamePath, true));
            // A count of 1 recruited Rome ship completes this meter.
            step2.AddSingleGoal(new ShipsRecruitedMeter(1, CivilizationType.Rome, false, true, dialogs18));

            //objectif ship optionnel
            List<DialogDefinition> dialogs19 = new List<DialogDefinition>();
            dialogs19.Add(new DialogDefinition("Scenarios/Dialog/Rome/4/10/1", "Dialog/Rome/Ploucus_happy", rome1.NamePath, true));
            // Three Rome Ship units on the board complete this goal. Particular ID 1 maps to
            // AnnexGoals[0] in executeCallbacks.
            UnitsNumberOnBoardTrigger unitRecruit2 = new UnitsNumberOnBoardTrigger(3, false, typeof(Ship), CivilizationType.Rome, true, true, dialogs19);
            unitRecruit2.SetParticularID(1);
            step2.AddSingleGoal(unitRecruit2);

            // recruit 5 soldats
            List<DialogDefinition> dialogs17 = new List<DialogDefinition>();
            dialogs17.Add(new DialogDefinition("Scenarios/Dialog/Rome/4/5/1", "Dialog/Rome/Ploucus_happy", rome1.NamePath, true));
            // Five Rome Army units on the board. This goal gets no particular ID, so
            // executeCallbacks takes no action for it.
            UnitsNumberOnBoardTrigger unitRecruit3 = new UnitsNumberOnBoardTrigger(5, false, typeof(Army), CivilizationType.Rome, true, true, dialogs17);
            step2.AddSingleGoal(unitRecruit3);

            //12 reached zone
            List<DialogDefinition> dialogs12 = new List<DialogDefinition>();
            dialogs12.Add(new DialogDefinition("Scenarios/Dialog/Rome/4/11/1", "Dialog/Rome/Ploucus_standard", rome1.NamePath, true));

            // Fires on a Rome UnitDisplacementEvent with arguments (0, 57) and shows dialogs12.
            step2.AddSingleGoal(new ScenarioSwitch(new UnitDisplacementEvent(0, 57, CivilizationType.Rome, null), true, dialogs12));

            // Five restrictors for Egypte: displacement and split events with regions 0 and 57 in
            // both argument orders, plus a recruit event with (0, 57).
            step2.AddRestrictor(new ScenarioRestrictor(new UnitDisplacementEvent(57, 0, CivilizationType.Egypte, null)));
            step2.AddRestrictor(new ScenarioRestrictor(new UnitDisplacementEvent(0, 57, CivilizationType.Egypte, null)));
            step2.AddRestrictor(new ScenarioRestrictor(new UnitSplitEvent(0, 57, null, CivilizationType.Egypte)));
            step2.AddRestrictor(new ScenarioRestrictor(new UnitSplitEvent(57, 0, null, CivilizationType.Egypte)));
            step2.AddRestrictor(new ScenarioRestrictor(new UnitRecruitEvent(0, 57, null, CivilizationType.Egypte, null)));

            // Player fails if his capital is taken
            step2.AddSingleDefeatCondition(new CivilizationWipedTrigger(CivilizationType.Rome, false, false, null));

            // Added after all its goals, the variator, the restrictors and the defeat condition
            // have been attached to it.
            AddScenarioStep(step2);


            // end of step 2
        }

        /// <summary>
        /// Loops over every ID in the base class's _accomplishedGoalsIDs list. IDs 1, 2 and 3 mark
        /// AnnexGoals[0], [1] and [2] as terminated with true, ID 4 marks AnnexGoals[2] with false,
        /// and any other ID falls through the switch with no action.
        /// </summary>
        protected override void executeCallbacks(BoardRulesManager boardRulesManager)
        {
            foreach (int id in _accomplishedGoalsIDs)
            {
                // Example: if both 3 and 4 are in the list, AnnexGoals[2] is marked twice, and the
                // call for whichever of the two comes later in the list runs last.
                switch (id)
                {
                    case 1:
                        markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[0], true, boardRulesManager);
                        break;
                    case 2:
                        markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[1], true, boardRulesManager);
                        break;
                    case 3:
                        markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[2], true, boardRulesManager);
                        break;
                    case 4:
                        markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[2], false, boardRulesManager);
                        break;
                }
            }
        }
    }
}

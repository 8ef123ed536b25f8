/*
 * Sets up a one-step Egyptian campaign scenario against Rome, Greece and a Persian side. The
 * constructor registers four players, assigns starting regions and cities, places hero armies and
 * fills each civilization's general recruitment list. It then builds a graph of triggers, switches
 * and restrictors on a single ScenarioStep and adds that step at the end. Triggers take earlier
 * triggers as constructor arguments, so each must be built after its inputs, and each is also
 * registered with AddSingleGoal. Five triggers get particular IDs 1 to 5, and executeCallbacks
 * acts on those IDs when they appear in _accomplishedGoalsIDs.
 */
using System.Collections.Generic;
using PRIREREN.Enums;
using PRIREREN.SubUnits;
using System;
#pragma warning disable 414

namespace PRIREREN.Scenarii
{

    /// <summary>
    /// Serializable with the standard .NET mechanism, so every field, including the two general
    /// instances below, must be of a serializable type for the scenario object to be serialized.
    /// </summary>
    [Serializable]
    public class ScenarioEgypte4_3 : Scenario
    {

        /// <summary>
        /// The single Egyptian General1 instance used across the scenario: it is put into Egypt's
        /// recruitment list in place of a fresh General1, and its NamePath labels the poquemon
        /// dialog lines, so both uses point at the same object.
        /// </summary>
        readonly General1 poquemon = new General1(CivilizationType.Egypte);
        /// <summary>
        /// The Egyptian General4 that starts on the board inside its own army at region 79. The
        /// displacement switch and callback case 5 both look it up by this reference, so
        /// substituting another instance in any one place would stop them matching. Egypt's
        /// recruitment list gets no General4 entry.
        /// </summary>
        readonly General4 kellops = new General4(CivilizationType.Egypte);

        /// <summary>
        /// Builds everything in dependency order. Cities and VDLMs returned by the board lookups
        /// are dereferenced directly, so the board passed in must already contain them for the
        /// capitals, regions 63 and 42, and each civilization's VDLM region.
        /// </summary>
        public ScenarioEgypte4_3(Difficulty difficulty, BoardRulesManager boardRulesManager) : base(difficulty, "Scenarios/Egypte/3/Title")
        {
            _startupSoundtrack = new KeyValuePair<int, int>(2,7);
            
            _scenarioID = 14;
            _isFreeMode = false;
            // Egypt is the human civilization and is also the only player below constructed with
            // false as the second argument.
            _humanCivilization = CivilizationType.Egypte;

            // Players are added in the order Egypt, Rome, Greece, Persia. The first three start
            // with 2500 and Persia with 0.
            Player player1 = new Player(2500, false, CivilizationType.Egypte, "Egypte");
            boardRulesManager.BoardState.AddPlayer(player1);
            Player player2 = new Player(2500, true, CivilizationType.Rome, "Rome");
            boardRulesManager.BoardState.AddPlayer(player2);
            Player player3 = new Player(2500, true, CivilizationType.Grece, "Grec");
            boardRulesManager.BoardState.AddPlayer(player3);
            // Persia starts at 0, and its turns are also blocked further down by the
            // PlayerPlayEvent restrictor.
            Player player4 = new Player(0, true, CivilizationType.Perse, "Perse");
            boardRulesManager.BoardState.AddPlayer(player4);

            boardRulesManager.DisableFirstTurn();
            boardRulesManager.SetDynamicCapitals(false);

            // Place the Egyptians
            int[] egypteRegionIDs = new int[3] { 70, 76, 79 };
            // Each listed region is handed to Egypt and then emptied of whatever unit it held.
            // This happens before the hero armies are added, so the removals never take out a hero
            // army; region 76 gets no hero and stays empty.
            foreach (int regionID in egypteRegionIDs)
            {
                boardRulesManager.BoardState.UpdateOwner(regionID, CivilizationType.Egypte);
                // GetUnitForRegion runs once for the null test and again for the removal. Both
                // calls see the same region state because nothing changes it in between.
                if (boardRulesManager.GetUnitForRegion(regionID) != null)
                    boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(regionID));
            }
			// The capital is looked up after ownership is updated, then built and upgraded twice.
			// Rome and Greece repeat this Build-Upgrade-Upgrade sequence, while the Persian cities
			// are only built.
			City city = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Egypte));
			city.Build(); city.Upgrade(); city.Upgrade();

            // Place the Romans
            int[] romeRegionIDs = new int[1] { 18 };
            // Rome gets only region 18, the same region where its hero army is placed below.
            foreach (int regionID in romeRegionIDs)
            {
                boardRulesManager.BoardState.UpdateOwner(regionID, CivilizationType.Rome);
                if (boardRulesManager.GetUnitForRegion(regionID) != null)
                    boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(regionID));
            }
            // Same Build plus two Upgrade calls as Egypt, giving Rome's capital the same starting
            // sequence.
            City cityRome = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Rome));
			cityRome.Build(); cityRome.Upgrade(); cityRome.Upgrade();
            
            // Place the Grèce
            int[] greceRegionIDs = new int[1] { 41 };
            // Greece gets only region 41, which is also where its hero army goes.
            foreach (int regionID in greceRegionIDs)
            {
                boardRulesManager.BoardState.UpdateOwner(regionID, CivilizationType.Grece);
                if (boardRulesManager.GetUnitForRegion(regionID) != null)
                    boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(regionID));
            }
            // Same three-call sequence as Egypt and Rome for the Greek capital.
            City cityGrece = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Grece));
            cityGrece.Build(); cityGrece.Upgrade(); cityGrece.Upgrade();
            
            
            // Place the Perses
            int[] perseRegionIDs = new int[] { 56, 63, 71, 67, 54, 42, 34 };
            // Seven regions go to Persia. The same array drives the restrictor loops further down,
            // so adding or removing a region here also changes which regions are locked for the
            // other three civilizations.
            foreach (int regionID in perseRegionIDs)
            {
                boardRulesManager.BoardState.UpdateOwner(regionID, CivilizationType.Perse);
                if (boardRulesManager.GetUnitForRegion(regionID) != null)
                    boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(regionID));
            }
            // Persia gets three cities built without upgrades: the capital, plus the cities of
            // regions 63 and 42, both of which are in the Persian list above.
            City cityPerse = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Perse));
            cityPerse.Build();
            // Region 63 comes from the Persian list, so this city stands in a region Persia was
            // just given.
            City cityPerse2 = boardRulesManager.BoardState.CityForRegion(63);
            cityPerse2.Build();
            City cityPerse3 = boardRulesManager.BoardState.CityForRegion(42);
            cityPerse3.Build();

            // Put the barbarian
            boardRulesManager.BoardState.CreateBarbarianArmyAtRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Carthage));

            // Put the heroes on the map
            List<Unit> heroUnits = new List<Unit>();
            // Paired by index with heroUnits: the Egyptian hero goes to 70, the kellops army to
            // 79, Rome to 18, Greece to 41 and Persia to 56. Both collections must keep the same
            // length and order, because the loop uses heroUnits.Count to index this array.
            int[] regionIDs = { 70, 79, 18, 41, 56 };
            Hero heroEgypte = new Hero(CivilizationType.Egypte);
            // Each hero sub-unit is wrapped in an army of its own civilization, since heroUnits
            // and AddUnit work with Unit objects rather than sub-units.
            Army heroArmyEgypte = new Army("Hero " + 0, heroEgypte.Civilization);
            heroArmyEgypte.AddSubUnit(heroEgypte);
            heroUnits.Add(heroArmyEgypte);
            
            // This army takes its civilization from heroEgypte, so it is Egyptian. It holds the
            // shared kellops field instead of a Hero and sits second in the list.
            Army heroArmyKellops = new Army("Hero " + 0,  heroEgypte.Civilization);
            heroArmyKellops.AddSubUnit(kellops);
            heroUnits.Add(heroArmyKellops);
            Hero heroRome = new Hero(CivilizationType.Rome);
            Army heroArmyRome = new Army("Hero " + 0, heroRome.Civilization);
            heroArmyRome.AddSubUnit(heroRome);
            heroUnits.Add(heroArmyRome);
            Hero heroGrece = new Hero(CivilizationType.Grece);
            Army heroArmyGrece = new Army("Hero " + 0, heroGrece.Civilization);
            heroArmyGrece.AddSubUnit(heroGrece);
            heroUnits.Add(heroArmyGrece);
            Hero heroPerse = new Hero(CivilizationType.Perse);
            Army heroArmyPerse = new Army("Hero " + 0, heroPerse.Civilization);
            heroArmyPerse.AddSubUnit(heroPerse);
            heroUnits.Add(heroArmyPerse);

            // Adds the five armies in list order. For example, i = 1 places the kellops army at
            // regionIDs[1], which is region 79.
            for (var i = 0; i < heroUnits.Count; i++)
                boardRulesManager.BoardState.AddUnit(heroUnits[i], regionIDs[i]);

            #region GENERALSTOSUMMON
            // Each VDLM is found through the map's VDLM region for that civilization. Its
            // GeneralToSoldList is then filled in order from General0 to General4, and Greece,
            // Persia and Rome each get all five.
            VDLM vdlmGrece = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Grece));
            vdlmGrece.GeneralToSoldList.Add(new General0(CivilizationType.Grece));
            vdlmGrece.GeneralToSoldList.Add(new General1(CivilizationType.Grece));
            vdlmGrece.GeneralToSoldList.Add(new General2(CivilizationType.Grece));
            vdlmGrece.GeneralToSoldList.Add(new General3(CivilizationType.Grece));
            vdlmGrece.GeneralToSoldList.Add(new General4(CivilizationType.Grece));

            VDLM vdlmPerse = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Perse));
            vdlmPerse.GeneralToSoldList.Add(new General0(CivilizationType.Perse));
            vdlmPerse.GeneralToSoldList.Add(new General1(CivilizationType.Perse));
            vdlmPerse.GeneralToSoldList.Add(new General2(CivilizationType.Perse));
            vdlmPerse.GeneralToSoldList.Add(new General3(CivilizationType.Perse));
            vdlmPerse.GeneralToSoldList.Add(new General4(CivilizationType.Perse));

            // Egypt's list gets four entries: General0, the shared poquemon General1, General2 and
            // General3. General4 is absent here, while the kellops General4 already starts on the
            // board.
            VDLM vdlmEgypte = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Egypte));
            vdlmEgypte.GeneralToSoldList.Add(new General0(CivilizationType.Egypte));
            vdlmEgypte.GeneralToSoldList.Add(poquemon);
            vdlmEgypte.GeneralToSoldList.Add(new General2(CivilizationType.Egypte));
            vdlmEgypte.GeneralToSoldList.Add(new General3(CivilizationType.Egypte));

            VDLM vdlmRome = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Rome));
            vdlmRome.GeneralToSoldList.Add(new General0(CivilizationType.Rome));
            vdlmRome.GeneralToSoldList.Add(new General1(CivilizationType.Rome));
            vdlmRome.GeneralToSoldList.Add(new General2(CivilizationType.Rome));
            vdlmRome.GeneralToSoldList.Add(new General3(CivilizationType.Rome));
            vdlmRome.GeneralToSoldList.Add(new General4(CivilizationType.Rome));

            #endregion

            #region WINDOWS/DIALOGS
            //objectifs
            List<VisualGoalContainer> dispensable = new List<VisualGoalContainer>
            {
                new VisualGoalContainer("Scenarios/Egypte/3/DispensableObjective/1", false, 7000)
            };
            // mainGoal and dispensable are each passed to both the entering window and the victory
            // window, so both windows show the same goal objects. executeCallbacks marks
            // AnnexGoals[0] of the entering window, which was built with this one-entry
            // dispensable list.
            List<VisualGoalContainer> mainGoal = new List<VisualGoalContainer>
            {
                new VisualGoalContainer("Scenarios/Egypte/3/MainObjective",false,0)
            };
            // Entering window for the mission: title, annex text, visual, main and dispensable
            // goals, and the failure message key.
            _currentEnteringWindowDefinition = new QuestWindowDefinition(
                MissionTitleLocalizationID,
                "Scenarios/Egypte/3/Annex",
                "Windows/InGameCampaignWindows/Egypte/visual_3",
                mainGoal,
                dispensable,
                "Scenarios/Egypte/3/FailureMessage"
            );
            // Victory window, reusing the visual path and both goal lists of the entering window.
            _victoryWindowDefinition = new MissionClearedWindowDefinition(
                "Windows/InGameCampaignWindows/Egypte/visual_3",
                "Scenarios/Dialog/Egypte/3/Victory",
                mainGoal,
                dispensable
            );
            // Warning dialog for restricted actions, spoken with the Egyptian VDLM's NamePath as
            // the speaker label and with string.Empty as the first argument.
            _restrictorWarningPreface = new RestrictorDialogDefinition(
                string.Empty,
                new List<string> { "Scenarios/Dialog/Egypte/3/RestrictorWarning" },
							"Dialog/Egypte/Petosiris_standard",
                vdlmEgypte.NamePath,
                true
            );
            #endregion








            #region SCENARIOSTEPPHASE1
            // The only step of the scenario. Every goal, the defeat condition and all restrictors
            // below are attached to it before AddScenarioStep registers it at the end.
            ScenarioStep firstScenarioStepEgypte = new ScenarioStep();

            // Opening trigger that plays the twelve-line introduction. It is also the anchor for
            // every TurnNumberAfterGoalSwitchTrigger below, which counts Egyptian turns from it.
            // The last DialogDefinition argument alternates true and false between consecutive
            // lines.
            GameRunningTrigger gameStartTrigger = new GameRunningTrigger(
                true,
                false,
                new List<DialogDefinition>
                {
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/1/1", "Dialog/Egypte/Petosiris_happy", vdlmEgypte.NamePath, true),
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/1/2", "Dialog/Egypte/Dhan_happy", heroEgypte.NamePath, false),
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/1/3", "Dialog/Egypte/Petosiris_standard", vdlmEgypte.NamePath, true),
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/1/4", "Dialog/Egypte/Dhan_standard", heroEgypte.NamePath, false),
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/1/5", "Dialog/Egypte/Sue_standard", "Scenarios/AdditionnalCharacters/Sue", true),
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/1/6", "Dialog/Egypte/Petosiris_standard", vdlmEgypte.NamePath, false),
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/1/7", "Dialog/Egypte/Dhan_panic", heroEgypte.NamePath, true),
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/1/8", "Dialog/Egypte/Petosiris_thinking", vdlmEgypte.NamePath, false),
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/1/9", "Dialog/Egypte/Dhan_standard", heroEgypte.NamePath, true),
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/1/10", "Dialog/Egypte/Sue_standard", "Scenarios/AdditionnalCharacters/Sue", false),
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/1/11", "Dialog/Egypte/Petosiris_standard", vdlmEgypte.NamePath, true),
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/1/12", "Dialog/Egypte/Dhan_standard", heroEgypte.NamePath, false)
                }
            );
            // Each trigger is registered on the step like this one. A trigger that is only passed
            // into another trigger, without AddSingleGoal, is not registered on the step.
            firstScenarioStepEgypte.AddSingleGoal(gameStartTrigger);

            // Five-line exchange between the poquemon general and the Egyptian hero, played by the
            // one-turn trigger below.
            List<DialogDefinition> PoquemonIsBack = new List<DialogDefinition>
            {
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/2/1", "Dialog/Egypte/poquemon_standard", poquemon.NamePath, true),
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/2/2", "Dialog/Egypte/Dhan_interrogative", heroEgypte.NamePath, false),
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/2/3", "Dialog/Egypte/Poquemon_standard", poquemon.NamePath, true),
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/2/4", "Dialog/Egypte/Dhan_standard", heroEgypte.NamePath, false),
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/2/5", "Dialog/Egypte/poquemon_standard", poquemon.NamePath, true)
            };
            // Fires one Egyptian turn after gameStartTrigger and plays PoquemonIsBack. The same
            // constructor is used with counts 2, 3, 5, 9, 14, 18 and 19 further down, all anchored
            // to gameStartTrigger.
            TurnNumberAfterGoalSwitchTrigger firstMovesPassedTrigger = new TurnNumberAfterGoalSwitchTrigger(
                gameStartTrigger,
                1,
                CivilizationType.Egypte,
                true,
                true,
                PoquemonIsBack
            );
            firstScenarioStepEgypte.AddSingleGoal(firstMovesPassedTrigger);

            // Sixteen lines alternating between the Egyptian hero and kellops, played by the
            // two-turn trigger.
            List<DialogDefinition> FourthMovesDialog = new List<DialogDefinition>
            {
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/3/1", "Dialog/Egypte/Dhan_standard", heroEgypte.NamePath, true),
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/3/2", "Dialog/Egypte/Kellops_sulky", kellops.NamePath, false),
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/3/3", "Dialog/Egypte/Dhan_interrogative", heroEgypte.NamePath, true),
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/3/4", "Dialog/Egypte/Kellops_sulky", kellops.NamePath, false),
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/3/5", "Dialog/Egypte/Dhan_standard", heroEgypte.NamePath, true),
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/3/6", "Dialog/Egypte/Kellops_standard", kellops.NamePath, false),
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/3/7", "Dialog/Egypte/Dhan_happy", heroEgypte.NamePath, true),
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/3/8", "Dialog/Egypte/Kellops_standard", kellops.NamePath, false),
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/3/9", "Dialog/Egypte/Dhan_shy", heroEgypte.NamePath, true),
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/3/10", "Dialog/Egypte/Kellops_panic", kellops.NamePath, false),
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/3/11", "Dialog/Egypte/Dhan_panic", heroEgypte.NamePath, true),
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/3/12", "Dialog/Egypte/Kellops_sulky", kellops.NamePath, false),
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/3/13", "Dialog/Egypte/Dhan_standard", heroEgypte.NamePath, true),
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/3/14", "Dialog/Egypte/Kellops_happy", kellops.NamePath, false),
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/3/15", "Dialog/Egypte/Dhan_standard", heroEgypte.NamePath, true),
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/3/16", "Dialog/Egypte/Kellops_interrogative", kellops.NamePath, false)
            };
            // Count 2, so this fires on the Egyptian turn after the count-1 trigger.
            TurnNumberAfterGoalSwitchTrigger FourthMovesTrigger = new TurnNumberAfterGoalSwitchTrigger(
                gameStartTrigger,
                2,
                CivilizationType.Egypte,
                true,
                true,
                FourthMovesDialog
            );
            firstScenarioStepEgypte.AddSingleGoal(FourthMovesTrigger);

            // Not used at this point; it becomes the dialog of iFoundAllTrigger further down.
            List<DialogDefinition> IAmEmptyDialog = new List<DialogDefinition>
            {
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/13/1", "Dialog/Egypte/Dhan_standard", heroEgypte.NamePath, true),
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/13/2", "Dialog/Egypte/Sue_happy", "Scenarios/AdditionnalCharacters/Sue", false),
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/13/3", "Dialog/Egypte/Dhan_interrogative", heroEgypte.NamePath, true),
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/13/4", "Dialog/Egypte/Sue_happy", "Scenarios/AdditionnalCharacters/Sue", false)
            };
            // Watches special location 20 for Egypt. The location number 20 is passed both to the
            // switch and to the SpecialLocationItemRecuperationEvent it wraps, so the two values
            // must change together.
            ImmuableItemRecuperatorSwitch treasureCheckerSwitch = new ImmuableItemRecuperatorSwitch(
                null,
                CivilizationType.Egypte,
                20,
                true,
                new SpecialLocationItemRecuperationEvent(
                    20,
                    null,
                    CivilizationType.Egypte
                ),
                true,
                null
            );
            firstScenarioStepEgypte.AddSingleGoal(treasureCheckerSwitch);

            // Wraps the switch as an accomplished-goal trigger so composite triggers can consume
            // it. It feeds imTryingToLeaveEvent, aNotherStepTrigger and iFoundAllTrigger.
            ScenarioGoalAccomplishedTrigger treasureCheckerTrigger = new ScenarioGoalAccomplishedTrigger(
                treasureCheckerSwitch,
                true,
                true,
                true
            );
            // The wrapper is registered separately from the switch, so both appear as goals on the
            // step.
            firstScenarioStepEgypte.AddSingleGoal(treasureCheckerTrigger);

            // Three-line follow-up, played by iFoundSUEindtheKeepOff after iFoundAllTrigger
            // completes.
            List<DialogDefinition> IAmEmptyDialog2 = new List<DialogDefinition>
            {
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/13/5", "Dialog/Egypte/Dhan_standard", heroEgypte.NamePath, true),
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/13/6", "Dialog/Egypte/Sue_happy", "Scenarios/AdditionnalCharacters/Sue", false),
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/13/7", "Dialog/Egypte/Dhan_interrogative", heroEgypte.NamePath, true)
            };
            // Played by canIasuPleaaaseLeaveTrigger, the branch whose ID 3 marks the annex goal
            // with false.
            List<DialogDefinition> IWantToLeave = new List<DialogDefinition>
            {
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/12/1", "Dialog/Egypte/Sue_sulky", "Scenarios/AdditionnalCharacters/Sue", true),
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/12/2", "Dialog/Egypte/Dhan_panic", heroEgypte.NamePath, false),
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/12/3", "Dialog/Egypte/Sue_sulky", "Scenarios/AdditionnalCharacters/Sue", true)
            };
            // Watches item availability at special location 21, a different location from the 20
            // used by the treasure switch.
            ItemDisponibilityAtSpecialLocationTrigger imTryingToLeaveTrigger = new ItemDisponibilityAtSpecialLocationTrigger(
                21,
                false,
                true
            );
            firstScenarioStepEgypte.AddSingleGoal(imTryingToLeaveTrigger);

            // Combines treasureCheckerTrigger and imTryingToLeaveTrigger, passing false as the
            // flag after each of them, with no dialog. It is the first input of
            // canIasuPleaaaseLeaveTrigger.
            CombinativeAccomplishedGoalsTrigger imTryingToLeaveEvent = new CombinativeAccomplishedGoalsTrigger(
                treasureCheckerTrigger,
                false,
                imTryingToLeaveTrigger,
                false,
                false,
                true,
                true,
                null
            );
            firstScenarioStepEgypte.AddSingleGoal(imTryingToLeaveEvent);
           


            // Counts 19 Egyptian turns, one more than the last hint trigger at 18. It is used only
            // inside aNotherStepTrigger and plays no dialog itself.
            TurnNumberAfterGoalSwitchTrigger secondMovePassedEvent = new TurnNumberAfterGoalSwitchTrigger(
                gameStartTrigger,
                19,
                CivilizationType.Egypte,
                true,
                true,
                null
            );
            firstScenarioStepEgypte.AddSingleGoal(secondMovePassedEvent);
           
            // Pairs the 19-turn trigger (flag true) with treasureCheckerTrigger (flag false). It
            // is the second input of canIasuPleaaaseLeaveTrigger.
            CombinativeAccomplishedGoalsTrigger aNotherStepTrigger = new CombinativeAccomplishedGoalsTrigger(
                secondMovePassedEvent,
                true,
                treasureCheckerTrigger,
                false,
                false,
                true,
                true,
                null
            );
            firstScenarioStepEgypte.AddSingleGoal(aNotherStepTrigger);
            // Takes imTryingToLeaveEvent and aNotherStepTrigger as its two inputs and plays
            // IWantToLeave. Both inputs pass treasureCheckerTrigger with a false flag.
            PermutativeAccomplishedGoalsTrigger canIasuPleaaaseLeaveTrigger = new PermutativeAccomplishedGoalsTrigger(
                imTryingToLeaveEvent,
                aNotherStepTrigger,
                true,
                false,
                true,
                true,
                IWantToLeave
            );
            // ID 3 routes completion to case 3 of executeCallbacks, which marks AnnexGoals[0] with
            // false.
            canIasuPleaaaseLeaveTrigger.SetParticularID(3);
            firstScenarioStepEgypte.AddSingleGoal(canIasuPleaaaseLeaveTrigger);

            // Passes treasureCheckerTrigger with true, the reverse of the false flag used in both
            // leave composites, and canIasuPleaaaseLeaveTrigger with false. It plays
            // IAmEmptyDialog.
            CombinativeAccomplishedGoalsTrigger iFoundAllTrigger = new CombinativeAccomplishedGoalsTrigger(
                treasureCheckerTrigger,
                true,
                canIasuPleaaaseLeaveTrigger,
                false,
                false,
                true,
                true,
                IAmEmptyDialog
            );
            // ID 1 routes completion to case 1 of executeCallbacks, which marks AnnexGoals[0] with
            // true.
            iFoundAllTrigger.SetParticularID(1);
            firstScenarioStepEgypte.AddSingleGoal(iFoundAllTrigger);

            // A dialog-free wrapper on iFoundAllTrigger. Its ID 4 has an empty case in
            // executeCallbacks, so completing it triggers no callback action.
            ScenarioGoalAccomplishedTrigger iFoundALL = new ScenarioGoalAccomplishedTrigger(
                iFoundAllTrigger,
                true,
                true,
                true
            );
            iFoundALL.SetParticularID(4);
            firstScenarioStepEgypte.AddSingleGoal(iFoundALL);
            // A second wrapper on iFoundAllTrigger that plays IAmEmptyDialog2. Its ID 2 makes
            // executeCallbacks halve the hit points of every sub-unit in every Greek unit on the
            // board.
            ScenarioGoalAccomplishedTrigger iFoundSUEindtheKeepOff = new ScenarioGoalAccomplishedTrigger(
                iFoundAllTrigger,
                true,
                true,
                true,
                IAmEmptyDialog2
            );
            iFoundSUEindtheKeepOff.SetParticularID(2);
            firstScenarioStepEgypte.AddSingleGoal(iFoundSUEindtheKeepOff);

            // Takes the leave branch and the found branch with no dialog. Every hint trigger in
            // the treasure region below passes it as its second input with a false flag.
            PermutativeAccomplishedGoalsTrigger canIasuPleaaaseLeaveTrigger2 = new PermutativeAccomplishedGoalsTrigger(
                canIasuPleaaaseLeaveTrigger,
                iFoundAllTrigger,
                true,
                false,
                true,
                true,
                null
            );
            firstScenarioStepEgypte.AddSingleGoal(canIasuPleaaaseLeaveTrigger2);

            
                
                #region treasure
                // Two-line hint, used by the combination keyed to the 3-turn trigger.
                List<DialogDefinition> MoveActionOnly = new List<DialogDefinition>
                {
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/4/1", "Dialog/Egypte/Sue_sulky", "Scenarios/AdditionnalCharacters/Sue", true),
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/4/2", "Dialog/Egypte/Dhan_standard", heroEgypte.NamePath, false)
                };
                // Count 3. In this region the hint counts are 3, 5, 9, 14 and 18, so read the
                // count argument rather than the variable name.
                TurnNumberAfterGoalSwitchTrigger fifthMovesTrigger = new TurnNumberAfterGoalSwitchTrigger(
                    gameStartTrigger,
                    3,
                    CivilizationType.Egypte,
                    true,
                    true,
                    null
                );
                firstScenarioStepEgypte.AddSingleGoal(fifthMovesTrigger);

                // Pairs the 3-turn trigger (flag true) with canIasuPleaaaseLeaveTrigger2 (flag
                // false) to play MoveActionOnly. The four hints after it repeat this shape and
                // change only the turn trigger and the dialog.
                CombinativeAccomplishedGoalsTrigger treasureFoundAfterMoveActionTrigger = new CombinativeAccomplishedGoalsTrigger(
                    fifthMovesTrigger,
                    true,
                    canIasuPleaaaseLeaveTrigger2,
                    false,
                    false,
                    true,
                    true,
                    MoveActionOnly
                );
                firstScenarioStepEgypte.AddSingleGoal(treasureFoundAfterMoveActionTrigger);

                // Seven-line hint, used by the combination keyed to the 5-turn trigger.
                List<DialogDefinition> MoveAndRecruit = new List<DialogDefinition>
                {
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/5/1", "Dialog/Egypte/Sue_sulky", "Scenarios/AdditionnalCharacters/Sue", true),
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/5/2", "Dialog/Egypte/Dhan_standard", heroEgypte.NamePath, false),
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/5/3", "Dialog/Egypte/Sue_sulky", "Scenarios/AdditionnalCharacters/Sue", true),
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/5/4", "Dialog/Egypte/Dhan_panic", heroEgypte.NamePath, false),
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/5/5", "Dialog/Egypte/Sue_standard", "Scenarios/AdditionnalCharacters/Sue", true),
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/5/6", "Dialog/Egypte/Dhan_interrogative", heroEgypte.NamePath, false),
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/5/7", "Dialog/Egypte/Sue_standard", "Scenarios/AdditionnalCharacters/Sue", true)
                };
                // Count 5.
                TurnNumberAfterGoalSwitchTrigger sixthMovesTrigger = new TurnNumberAfterGoalSwitchTrigger(
                    gameStartTrigger,
                    5,
                    CivilizationType.Egypte,
                    true,
                    true,
                    null
                );
                firstScenarioStepEgypte.AddSingleGoal(sixthMovesTrigger);

                // Same shape as the 3-turn hint, keyed to the 5-turn trigger, and plays
                // MoveAndRecruit.
                CombinativeAccomplishedGoalsTrigger treasureFoundAfterMoveAndRecruitTrigger = new CombinativeAccomplishedGoalsTrigger(
                    sixthMovesTrigger,
                    true,
                    canIasuPleaaaseLeaveTrigger2,
                    false,
                    false,
                    true,
                    true,
                    MoveAndRecruit
                );
                firstScenarioStepEgypte.AddSingleGoal(treasureFoundAfterMoveAndRecruitTrigger);

                // Four-line hint, used by the combination keyed to the 9-turn trigger.
                List<DialogDefinition> MoveOnce = new List<DialogDefinition>
                {
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/9/1", "Dialog/Egypte/Sue_sulky", "Scenarios/AdditionnalCharacters/Sue", true),
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/9/2", "Dialog/Egypte/Dhan_standard", heroEgypte.NamePath, false),
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/9/3", "Dialog/Egypte/Sue_standard", "Scenarios/AdditionnalCharacters/Sue", true),
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/9/4", "Dialog/Egypte/Dhan_standard", heroEgypte.NamePath, false)
                };
                // Count 9.
                TurnNumberAfterGoalSwitchTrigger fifthPlayTrigger = new TurnNumberAfterGoalSwitchTrigger(
                    gameStartTrigger,
                    9,
                    CivilizationType.Egypte,
                    true,
                    true,
                    null
                );
                firstScenarioStepEgypte.AddSingleGoal(fifthPlayTrigger);

                // Same shape, keyed to the 9-turn trigger, and plays MoveOnce.
                CombinativeAccomplishedGoalsTrigger fifthPlayTreasureTrigger = new CombinativeAccomplishedGoalsTrigger(
                    fifthPlayTrigger,
                    true,
                    canIasuPleaaaseLeaveTrigger2,
                    false,
                    false,
                    true,
                    true,
                    MoveOnce
                );
                firstScenarioStepEgypte.AddSingleGoal(fifthPlayTreasureTrigger);
                // Four-line hint, used by the combination keyed to the 14-turn trigger.
                List<DialogDefinition> MoveActionOnly2 = new List<DialogDefinition>
                {
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/10/1", "Dialog/Egypte/Sue_happy", "Scenarios/AdditionnalCharacters/Sue", true),
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/10/2", "Dialog/Egypte/Dhan_happy", heroEgypte.NamePath, false),
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/10/3", "Dialog/Egypte/Sue_happy", "Scenarios/AdditionnalCharacters/Sue", true),
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/10/4", "Dialog/Egypte/Dhan_standard", heroEgypte.NamePath, false)
                };
                // Count 14.
                TurnNumberAfterGoalSwitchTrigger fourthMovesTrigger = new TurnNumberAfterGoalSwitchTrigger(
                    gameStartTrigger,
                    14,
                    CivilizationType.Egypte,
                    true,
                    true,
                    null
                );
                firstScenarioStepEgypte.AddSingleGoal(fourthMovesTrigger);

                // Same shape, keyed to the 14-turn trigger, and plays MoveActionOnly2.
                CombinativeAccomplishedGoalsTrigger fourthMovesTreasureTrigger = new CombinativeAccomplishedGoalsTrigger(
                    fourthMovesTrigger,
                    true,
                    canIasuPleaaaseLeaveTrigger2,
                    false,
                    false,
                    true,
                    true,
                    MoveActionOnly2
                );
                 firstScenarioStepEgypte.AddSingleGoal(fourthMovesTreasureTrigger);
                // Two-line hint, the last of the treasure hints.
                List<DialogDefinition> MoveZero = new List<DialogDefinition>
                {
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/11/1", "Dialog/Egypte/Sue_sulky", "Scenarios/AdditionnalCharacters/Sue", true),
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/11/2", "Dialog/Egypte/Dhan_interrogative", heroEgypte.NamePath, false)
                };
                // Count 18, the highest hint count. The 19-turn trigger above is the only count
                // past it.
                TurnNumberAfterGoalSwitchTrigger thirdMovesTrigger = new TurnNumberAfterGoalSwitchTrigger(
                    gameStartTrigger,
                    18,
                    CivilizationType.Egypte,
                    true,
                    true,
                    null
                );
                firstScenarioStepEgypte.AddSingleGoal(thirdMovesTrigger);

                // Same shape, keyed to the 18-turn trigger, and plays MoveZero.
                CombinativeAccomplishedGoalsTrigger treasureFoundAfterMoveActionEvent = new CombinativeAccomplishedGoalsTrigger(
                    thirdMovesTrigger,
                    true,
                    canIasuPleaaaseLeaveTrigger2,
                    false,
                    false,
                    true,
                    true,
                    MoveZero
                );
                firstScenarioStepEgypte.AddSingleGoal(treasureFoundAfterMoveActionEvent);

                #endregion
                // One line spoken by the Egyptian VDLM, played by firstMovesTrigger.
                List<DialogDefinition> FirstMovesDialog = new List<DialogDefinition>
                {
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/7/1", "Dialog/Egypte/Petosiris_happy", vdlmEgypte.NamePath, true)
                };
                // Switch on a Fort being built in region 70, the first Egyptian region and the
                // start of the Egyptian hero army.
                ScenarioSwitch lastSolderPresence = new ScenarioSwitch(
                    new CityBuildingConstructionEvent(70, BuildingType.Fort),
                    true
                );
                firstScenarioStepEgypte.AddSingleGoal(lastSolderPresence);
                // Only Egypt is listed, so only Egyptian ownership satisfies the trigger below.
                List<CivilizationType> civsAuthorizedAtSpecialLocation = new List<CivilizationType>
                {
                    CivilizationType.Egypte
                };

                // Ownership trigger for region 70. It passes false as the fourth argument, where
                // the three port ownership triggers below pass true.
                TerritoryOwnershipTrigger ownsAsiruyegRegionTrigger = new TerritoryOwnershipTrigger(
                    civsAuthorizedAtSpecialLocation,
                    false,
                    70,
                    false,
                    true
                );
                firstScenarioStepEgypte.AddSingleGoal(ownsAsiruyegRegionTrigger);

                // Combines the fort switch and the ownership of region 70, both with flag true,
                // and plays FirstMovesDialog. Unlike most composites here, it also passes true as
                // the fifth argument.
                CombinativeAccomplishedGoalsTrigger firstMovesTrigger = new CombinativeAccomplishedGoalsTrigger(
                    lastSolderPresence,
                    true,
                    ownsAsiruyegRegionTrigger,
                    true,
                    true,
                    true,
                    true,
                    FirstMovesDialog
                );
                firstScenarioStepEgypte.AddSingleGoal(firstMovesTrigger);
            

            
                
                // Two-line exchange between the Egyptian hero and the VDLM, played by
                // seventhMovesTrigger.
                List<DialogDefinition> TwoPorts = new List<DialogDefinition>
                {
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/8/1", "Dialog/Egypte/Dhan_happy", heroEgypte.NamePath, true),
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/8/2", "Dialog/Egypte/Petosiris_happy", vdlmEgypte.NamePath, false)
                };
                // One list instance is passed to all three port ownership triggers, each of which
                // accepts Egypt only.
                List<CivilizationType> civsAuthorizedAtSpecialLocation2 = new List<CivilizationType>
                {
                    CivilizationType.Egypte
                };
                // Ownership of region 26. The same region later triggers the kellops treason
                // dialog.
                TerritoryOwnershipTrigger ownsSepNufregionTrigger = new TerritoryOwnershipTrigger(
                    civsAuthorizedAtSpecialLocation2,
                    false,
                    26,
                    true,
                    true
                );
                firstScenarioStepEgypte.AddSingleGoal(ownsSepNufregionTrigger);

                // Ownership of region 27. The same region later triggers TakePoquemon.
                TerritoryOwnershipTrigger ownsIwnetregionTrigger = new TerritoryOwnershipTrigger(
                    civsAuthorizedAtSpecialLocation2,
                    false,
                    27,
                    true,
                    true
                );
                firstScenarioStepEgypte.AddSingleGoal(ownsIwnetregionTrigger);

                // Ownership of region 29.
                TerritoryOwnershipTrigger ownsKahkproregionTrigger = new TerritoryOwnershipTrigger(
                    civsAuthorizedAtSpecialLocation2,
                    false,
                    29,
                    true,
                    true
                );
                firstScenarioStepEgypte.AddSingleGoal(ownsKahkproregionTrigger);

                
                // Pairs regions 27 and 29 with no dialog, then nests as the second input of
                // seventhMovesTrigger.
                PermutativeAccomplishedGoalsTrigger red_ports = new PermutativeAccomplishedGoalsTrigger(ownsIwnetregionTrigger, ownsKahkproregionTrigger, true, false, true, true, null);
                firstScenarioStepEgypte.AddSingleGoal(red_ports);
                // Takes region 26 and the pair from regions 27 and 29, then plays TwoPorts.
                PermutativeAccomplishedGoalsTrigger seventhMovesTrigger = new PermutativeAccomplishedGoalsTrigger(
                    ownsSepNufregionTrigger,
                    red_ports,
                    true,
                    false,
                    true,
                    true,
                    TwoPorts
                );
                firstScenarioStepEgypte.AddSingleGoal(seventhMovesTrigger);
          //DIALOGKELLOPS
                
                List<DialogDefinition> KellopsTakeNoRisk = new List<DialogDefinition>
                {
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/6/1", "Dialog/Egypte/Dhan_standard", heroEgypte.NamePath, true),
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/6/2", "Dialog/Egypte/Kellops_standard", kellops.NamePath, false),
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/6/3", "Dialog/Egypte/Dhan_interrogative", heroEgypte.NamePath, true),
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/6/4", "Dialog/Egypte/Kellops_standard", kellops.NamePath, false),
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/6/5", "Dialog/Egypte/Dhan_seductive", heroEgypte.NamePath, true),
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/6/6", "Dialog/Egypte/Kellops_standard", kellops.NamePath, false),
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/6/7", "Dialog/Egypte/Dhan_standard", heroEgypte.NamePath, true),
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/6/8", "Dialog/Egypte/Kellops_panic", kellops.NamePath, false),
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/6/9", "Dialog/Egypte/Dhan_shy", heroEgypte.NamePath, true),
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/6/10", "Dialog/Egypte/Kellops_standard", kellops.NamePath, false),
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/6/11", "Dialog/Egypte/Dhan_standard", heroEgypte.NamePath, true),
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/6/12", "Dialog/Egypte/Kellops_standard", kellops.NamePath, false),
                    new DialogDefinition("Scenarios/Dialog/Egypte/3/6/13", "Dialog/Egypte/Dhan_panic", heroEgypte.NamePath, true)
					
                };

                // Watches the shared kellops sub-unit for a UnitDisplacementEvent built from
                // region 79 (where its army starts), 0 and Egypt, and plays KellopsTakeNoRisk.
                // Because the match is on this reference, the army placed at 79 must hold this
                // same instance.
                ParticularSubUnitDisplacmentSwitch isMoveKellops = new ParticularSubUnitDisplacmentSwitch(
                    kellops,
                    true,
                    new UnitDisplacementEvent(79, 0, CivilizationType.Egypte),
                    true,
                    KellopsTakeNoRisk
                );
                firstScenarioStepEgypte.AddSingleGoal(isMoveKellops);
            


            

            // Two lines: the poquemon general, then the Egyptian hero.
            List<DialogDefinition> TakePoquemon = new List<DialogDefinition>
            {
                new DialogDefinition("Scenarios/Dialog/Egypte/3/14/1", "Dialog/Egypte/poquemon_standard", poquemon.NamePath, true),
                new DialogDefinition("Scenarios/Dialog/Egypte/3/14/2", "Dialog/Egypte/Dhan_standard", heroEgypte.NamePath, false)
            };
            // Egyptian presence at region 27, which is also one of the port regions, with null as
            // the first argument. It plays TakePoquemon.
            SubUnitPresenceAtTerritoryTrigger canTagTrigger = new SubUnitPresenceAtTerritoryTrigger(
                null,
                CivilizationType.Egypte,
                27,
                false,
                true,
                true,
                TakePoquemon
            );
            firstScenarioStepEgypte.AddSingleGoal(canTagTrigger);

            // Mixes Greek speakers (the Greek hero's NamePath and a Greek infantry name key) with
            // Egyptian speakers, ending on kellops.
            List<DialogDefinition> kellopsTreasonDialog = new List<DialogDefinition>
            {
				new DialogDefinition("Scenarios/Dialog/Egypte/3/15/1", "Dialog/Grece/Vival_angry", heroGrece.NamePath, true),
				new DialogDefinition("Scenarios/Dialog/Egypte/3/15/2", "Dialog/Grece/Infanterie_standard", "Grece/Infanterie/Name", false),
								new DialogDefinition("Scenarios/Dialog/Egypte/3/15/3", "Dialog/Grece/Vival_interrogative", heroGrece.NamePath, true),
								new DialogDefinition("Scenarios/Dialog/Egypte/3/15/4", "Dialog/Egypte/Sue_standard", "Scenarios/AdditionnalCharacters/Sue", false),
				new DialogDefinition("Scenarios/Dialog/Egypte/3/15/5", "Dialog/Egypte/Dhan_standard", heroEgypte.NamePath, true),
		

				new DialogDefinition("Scenarios/Dialog/Egypte/3/15/6", "Dialog/Egypte/Kellops_sulky", kellops.NamePath, false),
				new DialogDefinition("Scenarios/Dialog/Egypte/3/15/7", "Dialog/Egypte/Dhan_panic", heroEgypte.NamePath, true),
				new DialogDefinition("Scenarios/Dialog/Egypte/3/15/8", "Dialog/Egypte/Kellops_sulky", kellops.NamePath, false)
            
            };
            // Two closing lines, played by canTagTrigger3 after the ID 5 trigger.
            List<DialogDefinition> kellopsTreasonDialog2 = new List<DialogDefinition>
            {
				new DialogDefinition("Scenarios/Dialog/Egypte/3/15/9", "Dialog/Egypte/Poquemon_standard", poquemon.NamePath, true),
                new DialogDefinition("Scenarios/Dialog/Egypte/3/15/10", "Dialog/Egypte/Dhan_standard", kellops.NamePath, false)
            };

            // Egyptian presence at region 26 plays kellopsTreasonDialog. It starts the chain
            // canTagTrigger2, then canTagTrigger4, then canTagTrigger3.
            SubUnitPresenceAtTerritoryTrigger canTagTrigger2 = new SubUnitPresenceAtTerritoryTrigger(
                null,
                CivilizationType.Egypte,
                26,
                false,
                true,
                true,
                kellopsTreasonDialog
            );
            firstScenarioStepEgypte.AddSingleGoal(canTagTrigger2);

            
            // No dialog. Its ID 5 makes executeCallbacks execute kellops if it is still on the
            // board.
            ScenarioGoalAccomplishedTrigger canTagTrigger4 = new ScenarioGoalAccomplishedTrigger(canTagTrigger2, true, true, true);
            canTagTrigger4.SetParticularID(5);
            firstScenarioStepEgypte.AddSingleGoal(canTagTrigger4);
            // Built on canTagTrigger4 rather than canTagTrigger2, so it sits one link further down
            // the chain and plays kellopsTreasonDialog2.
            ScenarioGoalAccomplishedTrigger canTagTrigger3 = new ScenarioGoalAccomplishedTrigger(canTagTrigger4, true, true, true, kellopsTreasonDialog2);
            firstScenarioStepEgypte.AddSingleGoal(canTagTrigger3);
           
           


            //KILLGRECE
            firstScenarioStepEgypte.AddSingleGoal(new CivilizationWipedTrigger(
                CivilizationType.Grece,
                true,
                false,
                null
            ));

            //GAMEOVER
            firstScenarioStepEgypte.AddSingleDefeatCondition(new CivilizationWipedTrigger(
                CivilizationType.Egypte,
                true,
                false,
                null
            ));





            #endregion

				#region RESTRICTORS
            // Blocks the Persian player's turns.
            firstScenarioStepEgypte.AddRestrictor(new ScenarioRestrictor(new PlayerPlayEvent(CivilizationType.Perse)));
            CivilizationType[] tabcivilizations = new CivilizationType[] { CivilizationType.Egypte, CivilizationType.Rome, CivilizationType.Grece };
            // Locks the seven Persian regions against the three listed civilizations with four
            // restrictors per pair: 7 × 3 × 4 = 84, plus the Persian play restrictor above and the
            // four strategic ones below, for 89 in total.
            foreach (var region in perseRegionIDs)
            {
                foreach (var _civilization in tabcivilizations)
                {

                    // Recruitment restrictor with the region in the second argument and the
                    // recruiting civilization in the fourth.
                    firstScenarioStepEgypte.AddRestrictor(new ScenarioRestrictor(new UnitRecruitEvent(
                        0,
                        region,
                        null,
                        _civilization //La civilization qui recrutera
                    )));
                    // Movement restrictor with the region in the second argument and the moving
                    // civilization in the third.
                    firstScenarioStepEgypte.AddRestrictor(new ScenarioRestrictor(new UnitDisplacementEvent(
                        0,
                        region,
                        _civilization, //La civilization du joueur qui essaiera de se déplacer
                        null
                    )));
                    // Split restrictor with the same argument layout as the first recruitment
                    // restrictor.
                    firstScenarioStepEgypte.AddRestrictor(new ScenarioRestrictor(new UnitSplitEvent(
                        0,
                        region,
                        null,
                        _civilization
                    )));
                    // The five-argument UnitRecruitEvent form, with null as the last argument.
                    firstScenarioStepEgypte.AddRestrictor(new ScenarioRestrictor(new UnitRecruitEvent(
                        0,
                        region,
                        null,
                        _civilization,
                       null
                    )));
                }

            }

            // Blocks four strategic events by ID: 2, 16, 23 and 40.
            firstScenarioStepEgypte.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(2)));
            firstScenarioStepEgypte.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(16)));
            firstScenarioStepEgypte.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(23)));
            firstScenarioStepEgypte.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(40)));
            #endregion
            // Registered only after all goals, the defeat condition and the restrictors are
            // attached.
            AddScenarioStep(firstScenarioStepEgypte);
        }

        /// <summary>
        /// Runs for each ID in _accomplishedGoalsIDs. IDs 1 and 3 mark AnnexGoals[0] with true and
        /// false, ID 2 weakens Greek units, ID 4 does nothing and ID 5 removes kellops. Other IDs
        /// match no case and have no effect.
        /// </summary>
        protected override void executeCallbacks(BoardRulesManager boardRulesManager)
        {
            // A repeated ID in the list runs its case once per entry. For example, two entries of
            // 2 halve Greek hit points twice, so 20 becomes 10 and then 5.
            foreach (int accomplishedGoal in _accomplishedGoalsIDs)
            {
                switch (accomplishedGoal)
                {
                    case 1:
                        // Index 0 holds the single dispensable goal the entering window was built
                        // with. Inserting annex goals ahead of it would change which goal this
                        // marks.
                        markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[0], true, boardRulesManager);
                        break;
                    case 2:
                        // Scans every unit on the board and keeps only the Greek ones. Only
                        // sub-unit hit points change, so nothing is added to or removed from Units
                        // during the loop.
                        foreach (Unit grecetUnit in boardRulesManager.BoardState.Units)
                        {
                            if (grecetUnit.Civilization == CivilizationType.Grece)
                            {
                                foreach (SubUnit subUnit in grecetUnit.SubUnits)
                                {
                                    // Halves in place. If HitPoints is an integer type, the
                                    // remainder is dropped, so 9 becomes 4.
                                    subUnit.HitPoints /= 2;
                                }
                            }
                        }
                        break;
                    case 3:
                        // Same annex goal as case 1, but marked with false. This case is reached
                        // through canIasuPleaaaseLeaveTrigger.
                        markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[0], false, boardRulesManager);
                        break;
                    case 4:
                        // ID 4 belongs to iFoundALL and needs no callback here.
                        break;
                    case 5: //détruire kellops une fois toutes les phases faites
                        // The null check skips ExecuteSubUnit when GetSubUnitUnit finds no unit
                        // holding kellops, so the call runs only while kellops is on the board.
                        if(boardRulesManager.GetSubUnitUnit(kellops)!= null)
                            boardRulesManager.ExecuteSubUnit(kellops,1,true);
                        break;
                }
            }
        }
    }
}

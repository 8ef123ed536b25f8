/*
 * Builds a scripted Egypt-versus-Perse scenario and then applies its side effects as goals
 * complete. The constructor sets up the board: it assigns regions, builds cities, places armies
 * and barbarian garrisons, and stocks generals for sale. It then registers every goal, dialog
 * chain, end condition and restrictor on a single ScenarioStep. Goals that need a game-side effect
 * get a number through SetParticularID. executeCallbacks later switches on the numbers found in
 * _accomplishedGoalsIDs to pay gold, reveal or close annex goals, drop a ship, and move items. The
 * fields poquemon and egyptianHero are shared between both halves: dialogs read their NamePath,
 * triggers hold them, and callbacks put those same instances on the board.
 */
using System;
using System.Collections.Generic;
using PRIREREN.Enums;
using PRIREREN.SubUnits;

namespace PRIREREN.Scenarii
{
    [Serializable]
    public class ScenarioEgypte4_4 : Scenario
    {
        /// <summary>
        /// This is the only Egyptian General1 in the scenario. SubUnitPresenceAtTerritoryTrigger
        /// (ID 4) watches this instance, and callback 3 loads this same object onto the ship, so it
        /// has to stay one object for the whole game. Egypt's VDLM sale list holds General0,
        /// General2, General3 and General4, but no General1.
        /// </summary>
        General1 poquemon = new General1(CivilizationType.Egypte);
        /// <summary>
        /// The Egyptian hero leads army3, which is placed on region 70. Callback 7 gives it item 44
        /// when its inventory has room, and most Egyptian dialog lines take their speaker name from
        /// its NamePath.
        /// </summary>
        Hero egyptianHero = new Hero(CivilizationType.Egypte);

        /// <summary>
        /// Builds everything in a fixed order: players, ownership and cities, barbarians, units,
        /// generals, window definitions, then goals. The unit placement depends on the ownership
        /// loops having emptied the target regions first, and AddScenarioStep is called only once
        /// firstStep holds every goal, defeat condition and restrictor.
        /// </summary>
        public ScenarioEgypte4_4 (Difficulty difficulty, BoardRulesManager boardRulesManager)
            : base(difficulty, "Scenarios/Egypte/4/Title")
        {
            _startupSoundtrack = new KeyValuePair<int, int>(2, 3);
            _scenarioID = 15;
            _isFreeMode = false;
            _humanCivilization = CivilizationType.Egypte;

            // Egypt is added before Perse. The Egyptian player gets 1000 as its first argument and
            // false as its second; the Persian player gets 0 and true.
            Player humanPlayer = new Player(1000, false, CivilizationType.Egypte, "Egypte");
            boardRulesManager.BoardState.AddPlayer(humanPlayer);

            Player persePlayer = new Player(0, true, CivilizationType.Perse, "Perse");
            boardRulesManager.BoardState.AddPlayer(persePlayer);

            // first turn not let the human player play
            boardRulesManager.DisableFirstTurn();
            boardRulesManager.SetDynamicCapitals(false);

            // Initial terrain setup
            int[] regionIDs = new int[4] { 70, 76, 79, 68 };
            // Each listed region is handed to Egypt and then stripped of whatever unit stands on
            // it. GetUnitForRegion is called twice, once to test and once to fetch the unit to
            // remove. Region 70 is emptied here so that army3 can be added onto it later.
            for (int i = 0; i < regionIDs.Length; i++)
            {
                boardRulesManager.BoardState.UpdateOwner(regionIDs[i], CivilizationType.Egypte);

                if (boardRulesManager.GetUnitForRegion(regionIDs[i]) != null)
                {
                    boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(regionIDs[i]));
                }
            }

            // The capital is found through GetCapitalForCivilization, not by a fixed region ID. It
            // is built and upgraded twice, while the other two Egyptian cities, on regions 76 and
            // 68, are only built.
            City capitale = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Egypte));
            capitale.Build();
            capitale.Upgrade();
            capitale.Upgrade();

            City orachion = boardRulesManager.BoardState.CityForRegion(76);
            orachion.Build();

            City artaxata = boardRulesManager.BoardState.CityForRegion(68);
            artaxata.Build();

            // Seven regions go to Perse with the same clear-out step. Regions 56, 71 and 63 are
            // emptied here because the three Persian armies are placed on them below.
            regionIDs = new int[7] { 56, 42, 63, 71, 67, 54, 34 };
            for (int i = 0; i < regionIDs.Length; i++)
            {
                boardRulesManager.BoardState.UpdateOwner(regionIDs[i], CivilizationType.Perse);

                if (boardRulesManager.GetUnitForRegion(regionIDs[i]) != null)
                {
                    boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(regionIDs[i]));
                }
            }

            // Mirrors the Egyptian capital: the Persian capital is looked up by civilization,
            // built, and upgraded twice.
            City suza = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Perse));
            suza.Build();
            suza.Upgrade();
            suza.Upgrade();

            // add cities
            City kinadaios = boardRulesManager.BoardState.CityForRegion(63);
            // Regions 63 and 42 are both in the Persian list above, so these two built cities sit
            // in Persian-owned regions.
            kinadaios.Build();

            City mardonie = boardRulesManager.BoardState.CityForRegion(42);
            mardonie.Build();

            // add barbarian armies into neutral cities
            boardRulesManager.BoardState.CreateBarbarianArmyAtRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Carthage));
            // Carthage, Grece and Rome have no player in this scenario. Each of their capitals
            // receives a barbarian army, found by the same capital lookup used for Egypt and
            // Perse.
            boardRulesManager.BoardState.CreateBarbarianArmyAtRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Grece));
            boardRulesManager.BoardState.CreateBarbarianArmyAtRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Rome));

            // initial units setup
            List<Unit> initialUnitsToputOnBoard = new List<Unit>();

            // Egyptian units
            int[] unitRegionIDs = new int[4] { 70, 56, 71, 63 };

            // Entry i of initialUnitsToputOnBoard is placed on unitRegionIDs[i], so list order
            // decides the map: army3 goes to 70, army4 to 56, army6 to 71 and army3_2 to 63.
            // Adding an army without adding a region ID makes the placement loop index past the
            // four-element array and throw.
            Army army3 = new Army("Hero " + 0, egyptianHero.Civilization);
            army3.AddSubUnit(egyptianHero);
            army3.AddSubUnit(new Eclaireur(CivilizationType.Egypte));
            army3.AddSubUnit(new Eclaireur(CivilizationType.Egypte));
            initialUnitsToputOnBoard.Add(army3);

            // Persians units
            Hero persianHero1 = new Hero(CivilizationType.Perse);

            // persianHero1 leads only army4. army6 and army3_2 take their owner from
            // persianHero1.Civilization, and the hero's NamePath labels two of the opening dialog
            // lines.
            Army army4 = new Army("Hero " + 0, persianHero1.Civilization);
            army4.AddSubUnit(persianHero1);
            army4.AddSubUnit(new Infanterie(CivilizationType.Perse));
            army4.AddSubUnit(new Tir(CivilizationType.Perse));
            initialUnitsToputOnBoard.Add(army4);

            Army army6 = new Army("Hero " + 0, persianHero1.Civilization);
            army6.AddSubUnit(new Eclaireur(CivilizationType.Perse));
            army6.AddSubUnit(new Infanterie(CivilizationType.Perse));
            army6.AddSubUnit(new Tir(CivilizationType.Perse));
            initialUnitsToputOnBoard.Add(army6);

            Army army3_2 = new Army("Hero " + 0, persianHero1.Civilization);
            army3_2.AddSubUnit(new Eclaireur(CivilizationType.Perse));
            army3_2.AddSubUnit(new Infanterie(CivilizationType.Perse));
            army3_2.AddSubUnit(new Tir(CivilizationType.Perse));
            initialUnitsToputOnBoard.Add(army3_2);

            // The loop runs over the list's count and indexes unitRegionIDs with the same i. This
            // works only while both hold four entries in matching order.
            for (int i = 0; i < initialUnitsToputOnBoard.Count; i++)
            {
                boardRulesManager.BoardState.AddUnit(initialUnitsToputOnBoard[i], unitRegionIDs[i]);
            }

            // general setup
            VDLM capitaleVDLM = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Perse));

            // The Persian VDLM region is located through MapInfo by civilization, and all five
            // general types are added to its sale list.
            capitaleVDLM.GeneralToSoldList.Add(new General0(CivilizationType.Perse));
            capitaleVDLM.GeneralToSoldList.Add(new General1(CivilizationType.Perse));
            capitaleVDLM.GeneralToSoldList.Add(new General2(CivilizationType.Perse));
            capitaleVDLM.GeneralToSoldList.Add(new General3(CivilizationType.Perse));
            capitaleVDLM.GeneralToSoldList.Add(new General4(CivilizationType.Perse));

        
            // The Egyptian VDLM is found the same way. Its NamePath labels the speaker in several
            // dialog chains below, so this lookup must stay before those chains are built.
            VDLM villageVDLMEgypte = boardRulesManager.BoardState.GetVDLMFromRegion((MapInfo.Instance.GetVDLMRegionForCivilization((CivilizationType.Egypte))));

            villageVDLMEgypte.GeneralToSoldList.Add(new General0(CivilizationType.Egypte));
            // Kept in a local because its NamePath names the first speaker of the coverTalk
            // dialog, while it also sits in the sale list as an ordinary entry.
            General2 coverTalkGeneral = new General2(CivilizationType.Egypte);
            villageVDLMEgypte.GeneralToSoldList.Add(coverTalkGeneral);
            villageVDLMEgypte.GeneralToSoldList.Add(new General3(CivilizationType.Egypte));
            villageVDLMEgypte.GeneralToSoldList.Add(new General4(CivilizationType.Egypte));

            //Goal Visualisation
            List<VisualGoalContainer> visualDispensableGoals = new List<VisualGoalContainer>();

            // Both dispensable goals are built with true and 6000, and the main goal with false
            // and 0. executeCallbacks reaches the entering window's AnnexGoals only by index 0 and
            // 1, so at least two annex entries must exist when callbacks 2 and 6 to 10 run.
            visualDispensableGoals.Add(new VisualGoalContainer("Scenarios/Egypte/4/DispensableObjective/1", true, 6000));
            visualDispensableGoals.Add(new VisualGoalContainer("Scenarios/Egypte/4/DispensableObjective/2", true, 6000));

            List<VisualGoalContainer> mainGoals = new List<VisualGoalContainer>();
            mainGoals.Add(new VisualGoalContainer("Scenarios/Egypte/4/MainObjective", false, 0));

            // The same mainGoals and visualDispensableGoals list instances go to both the entering
            // window and the victory window.
            _currentEnteringWindowDefinition = new QuestWindowDefinition(MissionTitleLocalizationID,
                                                                         "Scenarios/Egypte/4/Annex",
                                                                         "Windows/InGameCampaignWindows/Egypte/visual_4",
                                                                         mainGoals,
                                                                         visualDispensableGoals,
                                                                         "Scenarios/Egypte/4/FailureMessage");
            _victoryWindowDefinition = new MissionClearedWindowDefinition("Windows/InGameCampaignWindows/Egypte/visual_4",
                                                                          "Scenarios/Dialog/Egypte/4/Victory",
                                                                          mainGoals,
                                                                          visualDispensableGoals);

            // step creation
            ScenarioStep firstStep = new ScenarioStep();

            //step goal
            List<DialogDefinition> nextScenarioGoalDialogs = new List<DialogDefinition>();

            nextScenarioGoalDialogs.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/1/1", "Dialog/Perse/Schizo_angry", persianHero1.NamePath, true));
            nextScenarioGoalDialogs.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/1/2", "Dialog/Egypte/Dhan_standard", egyptianHero.NamePath, false));
            nextScenarioGoalDialogs.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/1/3", "Dialog/Perse/Assassin_standard", "Perse/Assassin/Name", true));
            nextScenarioGoalDialogs.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/1/4", "Dialog/Perse/Schizo_angry", persianHero1.NamePath, false));
            nextScenarioGoalDialogs.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/1/5", "Dialog/Egypte/Dhan_happy", egyptianHero.NamePath, true));

            // nextScenarioGoal is the anchor for the rest of the script. Every
            // TurnNumberAfterGoalSwitchTrigger below, including the turn-19 end goal, is given
            // this goal plus an offset: 1, 2, 9, 11, 14, 16, 17, 18 and 19.
            GameRunningTrigger nextScenarioGoal = new GameRunningTrigger(true, false, nextScenarioGoalDialogs);
            firstStep.AddSingleGoal(nextScenarioGoal);

            List<DialogDefinition> discoveryVDLMDialogs = new List<DialogDefinition>();

            discoveryVDLMDialogs.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/2/1", "Dialog/Egypte/Petosiris_standard", villageVDLMEgypte.NamePath, true));
            discoveryVDLMDialogs.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/2/2", "Dialog/Egypte/Dhan_standard", egyptianHero.NamePath, false));
            discoveryVDLMDialogs.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/2/3", "Dialog/Egypte/Sue_happy", "Scenarios/AdditionnalCharacters/Sue", true));
            discoveryVDLMDialogs.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/2/4", "Dialog/Egypte/Dhan_standard", egyptianHero.NamePath, false));
            discoveryVDLMDialogs.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/2/5", "Dialog/Egypte/Sue_happy", "Scenarios/AdditionnalCharacters/Sue", true));
            discoveryVDLMDialogs.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/2/6", "Dialog/Egypte/Petosiris_standard", villageVDLMEgypte.NamePath, false));
            discoveryVDLMDialogs.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/2/7", "Dialog/Egypte/Sue_standard", "Scenarios/AdditionnalCharacters/Sue", true));
            discoveryVDLMDialogs.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/2/8", "Dialog/Egypte/Petosiris_standard", villageVDLMEgypte.NamePath, false));
            discoveryVDLMDialogs.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/2/9", "Dialog/Egypte/Dhan_standard", egyptianHero.NamePath, true));
            discoveryVDLMDialogs.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/2/10", "Dialog/Egypte/Petosiris_standard", villageVDLMEgypte.NamePath, true));

            // Offset 1. This goal carries no ID itself; the ScenarioGoalAccomplishedTrigger built
            // from it takes ID 1, so its completion pays Egypt 5000 in executeCallbacks.
            TurnNumberAfterGoalSwitchTrigger discoveryVDLM = new TurnNumberAfterGoalSwitchTrigger(nextScenarioGoal, 1, CivilizationType.Egypte, true, true, discoveryVDLMDialogs);
            firstStep.AddSingleGoal(discoveryVDLM);

            ScenarioGoalAccomplishedTrigger discoveryVDLMGoalEnd = new ScenarioGoalAccomplishedTrigger(discoveryVDLM, true, true, true);
            discoveryVDLMGoalEnd.SetParticularID(1);
            firstStep.AddSingleGoal(discoveryVDLMGoalEnd);

            List<DialogDefinition> coverTalkDialogs = new List<DialogDefinition>();
            coverTalkDialogs.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/3/1", "Dialog/Egypte/Talen_standard", coverTalkGeneral.NamePath, true));
            coverTalkDialogs.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/3/2", "Dialog/Egypte/Dhan_standard", egyptianHero.NamePath, false));
            // Offset 2. It has no ID and only plays its two dialog lines, which open with the
            // speaker named by coverTalkGeneral.
            TurnNumberAfterGoalSwitchTrigger coverTalk = new TurnNumberAfterGoalSwitchTrigger(nextScenarioGoal, 2, CivilizationType.Egypte, true, true, coverTalkDialogs);
            firstStep.AddSingleGoal(coverTalk);

            List<DialogDefinition> callPretreDialog = new List<DialogDefinition>();
            callPretreDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/5/1", "Dialog/Egypte/Pretre_standard", "Egypte/Pretre/Name", true));
            callPretreDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/5/2", "Dialog/Egypte/Dhan_standard", egyptianHero.NamePath, false));
            callPretreDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/5/3", "Dialog/Egypte/Pretre_standard", "Egypte/Pretre/Name", true));
            callPretreDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/5/4", "Dialog/Egypte/Dhan_standard", egyptianHero.NamePath, false));
            callPretreDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/5/5", "Dialog/Egypte/Osiris_angry", "Scenarios/AdditionnalCharacters/Osiris", true));
            callPretreDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/5/6", "Dialog/Egypte/Dhan_shy", egyptianHero.NamePath, false));
            callPretreDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/5/7", "Dialog/Egypte/Osiris_angry", "Scenarios/AdditionnalCharacters/Osiris", true));
            callPretreDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/5/8", "Dialog/Egypte/Dhan_shy", egyptianHero.NamePath, false));
            callPretreDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/5/9", "Dialog/Egypte/Pretre_standard", "Egypte/Pretre/Name", true));
            callPretreDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/5/10", "Dialog/Egypte/Dhan_interrogative", egyptianHero.NamePath, false));
            callPretreDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/5/11", "Dialog/Egypte/Osiris_standard", "Scenarios/AdditionnalCharacters/Osiris", true));
            callPretreDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/5/12", "Dialog/Egypte/Dhan_standard", egyptianHero.NamePath, false));
            callPretreDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/5/13", "Dialog/Egypte/Osiris_standard", "Scenarios/AdditionnalCharacters/Osiris", true));


            // Offset 9 with ID 2. Its callback reveals annex goal 0, which also matters to
            // callbacks 7 and 8: they reveal that goal themselves if ID 2 has not done so yet.
            TurnNumberAfterGoalSwitchTrigger callPretre = new TurnNumberAfterGoalSwitchTrigger(nextScenarioGoal, 9, CivilizationType.Egypte, true, true, callPretreDialog);
            callPretre.SetParticularID(2);
            firstStep.AddSingleGoal(callPretre);


            List<DialogDefinition> discoveryPoquemonDialogs = new List<DialogDefinition>();
            discoveryPoquemonDialogs.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/6/1", "Dialog/Egypte/Poquemon_angry", poquemon.NamePath, true));
            discoveryPoquemonDialogs.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/6/2", "Dialog/Egypte/Dhan_happy", egyptianHero.NamePath, false));
            discoveryPoquemonDialogs.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/6/3", "Dialog/Egypte/Poquemon_standard", poquemon.NamePath, true));
            discoveryPoquemonDialogs.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/6/4", "Dialog/Egypte/Dhan_standard", egyptianHero.NamePath, false));
            discoveryPoquemonDialogs.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/6/5", "Dialog/Egypte/poquemon_standard", poquemon.NamePath, true));
            discoveryPoquemonDialogs.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/6/6", "Dialog/Egypte/Dhan_standard", egyptianHero.NamePath, false));
            discoveryPoquemonDialogs.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/6/7", "Dialog/Egypte/Osiris_angry", "Scenarios/AdditionnalCharacters/Osiris", true));
            discoveryPoquemonDialogs.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/6/8", "Dialog/Egypte/Dhan_shy", egyptianHero.NamePath, false));
            discoveryPoquemonDialogs.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/6/9", "Dialog/Egypte/Osiris_standard", "Scenarios/AdditionnalCharacters/Osiris", true));
            discoveryPoquemonDialogs.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/6/10", "Dialog/Egypte/Dhan_shy", egyptianHero.NamePath, false));
            discoveryPoquemonDialogs.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/6/11", "Dialog/Egypte/Dhan_standard", egyptianHero.NamePath, true));

            // Offset 11 with ID 3. Unlike its neighbours it is built without a dialog list, so the
            // callback only drops the poquemon ship on region 38. discoveryPoquemonDialogs is
            // attached to poquemonSavedEnd instead.
            TurnNumberAfterGoalSwitchTrigger discoveryPoquemon = new TurnNumberAfterGoalSwitchTrigger(nextScenarioGoal, 11, CivilizationType.Egypte, true, true);
            discoveryPoquemon.SetParticularID(3);
            firstStep.AddSingleGoal(discoveryPoquemon);
            // ID 4 watches the poquemon instance, and its callback centres the view on region 38.
            // The end trigger for this goal takes ID 6, plays the poquemon dialog chain, and
            // reveals annex goal 1.
            SubUnitPresenceAtTerritoryTrigger poquemonSaved = new SubUnitPresenceAtTerritoryTrigger(poquemon, CivilizationType.Egypte, 0, false, true, true);
            poquemonSaved.SetParticularID(4);
            firstStep.AddSingleGoal(poquemonSaved);


            ScenarioGoalAccomplishedTrigger poquemonSavedEnd = new ScenarioGoalAccomplishedTrigger(poquemonSaved, true, true, true, discoveryPoquemonDialogs);
            poquemonSavedEnd.SetParticularID(6);
            firstStep.AddSingleGoal(poquemonSavedEnd);

            List<DialogDefinition> secondSteppCCWDialogs = new List<DialogDefinition>();
            secondSteppCCWDialogs.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/10/1", "Dialog/Perse/Mazda_standard", "Scenarios/AdditionnalCharacters/Mazda", true));
            secondSteppCCWDialogs.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/10/2", "Dialog/Egypte/Osiris_standard", "Scenarios/AdditionnalCharacters/Osiris", false));
            secondSteppCCWDialogs.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/10/3", "Dialog/Perse/Mazda_standard", "Scenarios/AdditionnalCharacters/Mazda", true));
            secondSteppCCWDialogs.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/10/4", "Dialog/Egypte/Osiris_standard", "Scenarios/AdditionnalCharacters/Osiris", false));
            secondSteppCCWDialogs.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/10/5", "Dialog/Perse/Mazda_standard", "Scenarios/AdditionnalCharacters/Mazda", true));
            secondSteppCCWDialogs.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/10/6", "Dialog/Egypte/Osiris_standard", "Scenarios/AdditionnalCharacters/Osiris", false));
            secondSteppCCWDialogs.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/10/7", "Dialog/Perse/Mazda_standard", "Scenarios/AdditionnalCharacters/Mazda", true));
            secondSteppCCWDialogs.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/10/8", "Dialog/Egypte/Osiris_standard", "Scenarios/AdditionnalCharacters/Osiris", false));

            // The goals at offsets 14, 16, 17 and 18 only play their dialogs. None of them
            // receives an ID, so executeCallbacks does nothing for them.
            TurnNumberAfterGoalSwitchTrigger SecondSteppCCW = new TurnNumberAfterGoalSwitchTrigger(nextScenarioGoal, 14, CivilizationType.Egypte, true, true, secondSteppCCWDialogs);
            firstStep.AddSingleGoal(SecondSteppCCW);

            List<DialogDefinition> provideArtefactDidaDialogs = new List<DialogDefinition>();
            provideArtefactDidaDialogs.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/11/1", "Dialog/Egypte/Poquemon_happy", poquemon.NamePath, true));
            provideArtefactDidaDialogs.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/11/2", "Dialog/Egypte/Dhan_interrogative", egyptianHero.NamePath, false));
            provideArtefactDidaDialogs.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/11/3", "Dialog/Egypte/Poquemon_happy", poquemon.NamePath, true));

            TurnNumberAfterGoalSwitchTrigger provideArtefactDida = new TurnNumberAfterGoalSwitchTrigger(nextScenarioGoal, 16, CivilizationType.Egypte, true, true, provideArtefactDidaDialogs);
            firstStep.AddSingleGoal(provideArtefactDida);

            List<DialogDefinition> didaArtefactDiscoveryThxDialogs = new List<DialogDefinition>();

            didaArtefactDiscoveryThxDialogs.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/12/1", "Dialog/Egypte/Osiris_standard", "Scenarios/AdditionnalCharacters/Osiris", true));
            didaArtefactDiscoveryThxDialogs.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/12/2", "Dialog/Perse/Mazda_standard", "Scenarios/AdditionnalCharacters/Mazda", false));

            TurnNumberAfterGoalSwitchTrigger didaArtefactDiscoveryThx = new TurnNumberAfterGoalSwitchTrigger(nextScenarioGoal, 17, CivilizationType.Egypte, true, true, didaArtefactDiscoveryThxDialogs);
            firstStep.AddSingleGoal(didaArtefactDiscoveryThx);


            List<DialogDefinition> askBackPaperDialogs = new List<DialogDefinition>();

            askBackPaperDialogs.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/13/1", "Dialog/Egypte/Sue_sulky", "Scenarios/AdditionnalCharacters/Sue", true));
            askBackPaperDialogs.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/13/2", "Dialog/Egypte/Petosiris_standard", villageVDLMEgypte.NamePath, false));
            askBackPaperDialogs.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/13/3", "Dialog/Egypte/Sue_standard", "Scenarios/AdditionnalCharacters/Sue", true));

            TurnNumberAfterGoalSwitchTrigger askBackPaper = new TurnNumberAfterGoalSwitchTrigger(nextScenarioGoal, 18, CivilizationType.Egypte, true, true, askBackPaperDialogs);
            firstStep.AddSingleGoal(askBackPaper);

            List<DialogDefinition> warnedDialogs = new List<DialogDefinition>();

            warnedDialogs.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/14/1", "Dialog/Egypte/Dhan_panic", egyptianHero.NamePath, true));
            warnedDialogs.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/14/2", "Dialog/Egypte/Pharaon_tired", "Scenarios/AdditionnalCharacters/Pharaon", false));
            warnedDialogs.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/14/3", "Dialog/Egypte/Dhan_standard", egyptianHero.NamePath, true));
            warnedDialogs.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/14/4", "Dialog/Egypte/Pharaon_tired", "Scenarios/AdditionnalCharacters/Pharaon", false));
            warnedDialogs.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/14/5", "Dialog/Egypte/Dhan_standard", egyptianHero.NamePath, true));
            warnedDialogs.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/14/6", "Dialog/Egypte/Pharaon_tired", "Scenarios/AdditionnalCharacters/Pharaon", false));

            List<CivilizationType> newlyControlledByList = new List<CivilizationType>();
            newlyControlledByList.Add(CivilizationType.Perse);
            // Region 66 is watched twice with the same arguments except for the civilization list.
            // warned carries Perse and only plays its dialog. goalSuccess, built below, carries
            // Egypt, and its end trigger has ID 5, which pays another 5000.
            TerritoryOwnershipTrigger warned = new TerritoryOwnershipTrigger(newlyControlledByList, false, 66, true, true, warnedDialogs);
            firstStep.AddSingleGoal(warned);


            List<DialogDefinition> goalSuccessDialogs = new List<DialogDefinition>();

            goalSuccessDialogs.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/4/1", "Dialog/Egypte/Petosiris_standard", villageVDLMEgypte.NamePath, true));
            goalSuccessDialogs.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/4/2", "Dialog/Egypte/Dhan_standard", egyptianHero.NamePath, false));
            goalSuccessDialogs.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/4/3", "Dialog/Egypte/Petosiris_thinking", villageVDLMEgypte.NamePath, true));
            goalSuccessDialogs.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/4/4", "Dialog/Egypte/Dhan_happy", egyptianHero.NamePath, false));
            goalSuccessDialogs.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/4/5", "Dialog/Egypte/Petosiris_standard", villageVDLMEgypte.NamePath, true));
            goalSuccessDialogs.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/4/6", "Dialog/Egypte/Dhan_standard", egyptianHero.NamePath, false));
            goalSuccessDialogs.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/4/7", "Dialog/Egypte/Petosiris_standard", villageVDLMEgypte.NamePath, true));


            List<CivilizationType> newlyControlledByListSucced = new List<CivilizationType>();
            newlyControlledByListSucced.Add(CivilizationType.Egypte);
            TerritoryOwnershipTrigger goalSuccess = new TerritoryOwnershipTrigger(newlyControlledByListSucced, false, 66, true, true, goalSuccessDialogs);
            firstStep.AddSingleGoal(goalSuccess);
            ScenarioGoalAccomplishedTrigger goalSuccessEnd = new ScenarioGoalAccomplishedTrigger(goalSuccess, true, true, true);
            goalSuccessEnd.SetParticularID(5);
            firstStep.AddSingleGoal(goalSuccessEnd);

            List<DialogDefinition> doneCCWDialogs = new List<DialogDefinition>();
            doneCCWDialogs.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/7/1", "Dialog/Egypte/Dhan_standard", egyptianHero.NamePath, true));
            doneCCWDialogs.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/7/2", "Dialog/Egypte/Osiris_standard", "Scenarios/AdditionnalCharacters/Osiris", false));

            List<DialogDefinition> artefactLastCHAHDialogs = new List<DialogDefinition>();
            artefactLastCHAHDialogs.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/15/1", "Dialog/Egypte/Osiris_angry", "Scenarios/AdditionnalCharacters/Osiris", true));

            // Recovery goal for item 29 at special location 29, tied to Egypt. Its end trigger
            // takes ID 7: it plays doneCCWDialogs, and its callback removes item 29 from its
            // holder and hands item 44 to egyptianHero.
            ImmuableItemRecuperatorSwitch provideArtefactLastCHAH = new ImmuableItemRecuperatorSwitch(null, CivilizationType.Egypte, 29, true, new SpecialLocationItemRecuperationEvent(29, null, CivilizationType.Egypte));
            firstStep.AddSingleGoal(provideArtefactLastCHAH);
            ScenarioGoalAccomplishedTrigger provideArtefactLastCHAHEnd = new ScenarioGoalAccomplishedTrigger(provideArtefactLastCHAH, true, true, true, doneCCWDialogs);
            provideArtefactLastCHAHEnd.SetParticularID(7);
            firstStep.AddSingleGoal(provideArtefactLastCHAHEnd);

            // Availability check for special location 33. It is combined with the ID 7 end trigger
            // into ID 8, whose callback closes annex goal 0 as failed, while ID 7 closes the same
            // goal as succeeded.
            ItemDisponibilityAtSpecialLocationTrigger artefactLastCHAHUnaivalableForCHAH1 = new ItemDisponibilityAtSpecialLocationTrigger(33, false, true);
            firstStep.AddSingleGoal(artefactLastCHAHUnaivalableForCHAH1);

            CombinativeAccomplishedGoalsTrigger didaArtefactDiscoveryWarning = new CombinativeAccomplishedGoalsTrigger(artefactLastCHAHUnaivalableForCHAH1, false, provideArtefactLastCHAHEnd, false, false, true, true, artefactLastCHAHDialogs);
            didaArtefactDiscoveryWarning.SetParticularID(8);
            firstStep.AddSingleGoal(didaArtefactDiscoveryWarning);

            List<DialogDefinition> doneDialogs = new List<DialogDefinition>();
            doneDialogs.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/8/1", "Dialog/Egypte/Poquemon_happy", poquemon.NamePath, true));
            doneDialogs.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/8/2", "Dialog/Egypte/Dhan_standard", egyptianHero.NamePath, false));
            doneDialogs.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/8/3", "Dialog/Egypte/Osiris_standard", "Scenarios/AdditionnalCharacters/Osiris", true));
            doneDialogs.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/8/4", "Dialog/Egypte/Dhan_interrogative", egyptianHero.NamePath, false));
            doneDialogs.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/8/5", "Dialog/Egypte/Osiris_standard", "Scenarios/AdditionnalCharacters/Osiris", true));
            doneDialogs.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/8/6", "Dialog/Egypte/Dhan_interrogative", egyptianHero.NamePath, false));

            List<DialogDefinition> scenarioLosedDialogs = new List<DialogDefinition>();
            scenarioLosedDialogs.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/9/1", "Dialog/Egypte/Poquemon_panic", poquemon.NamePath, true));
            scenarioLosedDialogs.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/9/2", "Dialog/Egypte/Osiris_standard", "Scenarios/AdditionnalCharacters/Osiris", false));
            scenarioLosedDialogs.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/9/3", "Dialog/Egypte/Pretre_standard", "Egypte/Pretre/Name", true));

            // Same pattern for item 26. The recovery end trigger is ID 9 and plays doneDialogs;
            // its callback removes item 26 but gives nothing in return.
            ImmuableItemRecuperatorSwitch provideBowCHAH = new ImmuableItemRecuperatorSwitch(null, CivilizationType.Egypte, 26, true, new SpecialLocationItemRecuperationEvent(26, null, CivilizationType.Egypte));
            firstStep.AddSingleGoal(provideBowCHAH);
            ScenarioGoalAccomplishedTrigger provideBowCHAHEnd = new ScenarioGoalAccomplishedTrigger(provideBowCHAH, true, true, true, doneDialogs);
            provideBowCHAHEnd.SetParticularID(9);
            firstStep.AddSingleGoal(provideBowCHAHEnd);

            // Location 47 is paired with the ID 9 end trigger into ID 10, which plays
            // scenarioLosedDialogs and closes annex goal 1 as failed.
            ItemDisponibilityAtSpecialLocationTrigger bowCHAHUnaivalable = new ItemDisponibilityAtSpecialLocationTrigger(47, false, true);
            firstStep.AddSingleGoal(bowCHAHUnaivalable);

            CombinativeAccomplishedGoalsTrigger didaArtefactDiscoveryFailed= new CombinativeAccomplishedGoalsTrigger(bowCHAHUnaivalable, false, provideBowCHAHEnd, false, false, true, true, scenarioLosedDialogs);
            didaArtefactDiscoveryFailed.SetParticularID(10);
            firstStep.AddSingleGoal(didaArtefactDiscoveryFailed);

            //Scenario ends
            List<ScenarioGoal> Goals = new List<ScenarioGoal>();
            // Both end goals go into a single OR list, so the scenario finishes at offset 19 after
            // nextScenarioGoal or as soon as Perse is wiped, whichever comes first.
            Goals.Add(new TurnNumberAfterGoalSwitchTrigger(nextScenarioGoal, 19, CivilizationType.Egypte, true, false));
            Goals.Add(new CivilizationWipedTrigger(CivilizationType.Perse, true, false));
            firstStep.AddGoalORList(Goals);

            //Scenario Lose condition
            firstStep.AddSingleDefeatCondition(new CivilizationWipedTrigger(CivilizationType.Egypte, true, false));
            // Four restrictors are added, each wrapping a StrategicEventPullingEvent with its own
            // number. The only defeat condition, Egypt being wiped, was registered just before
            // them.
            firstStep.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(2)));
            firstStep.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(16)));
            firstStep.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(23)));
            firstStep.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(40)));

            // Runs last, after every goal, defeat condition and restrictor has been attached to
            // firstStep.
            AddScenarioStep(firstStep);
        }

        /// <summary>
        /// Walks _accomplishedGoalsIDs and runs one switch case per ID. The IDs 1 to 10 set through
        /// SetParticularID in the constructor are the only ones with a case; any other value
        /// reaches default and does nothing. Each case reads the players, units and items it needs
        /// from boardRulesManager at call time.
        /// </summary>
        protected override void executeCallbacks(BoardRulesManager boardRulesManager)
        {
            foreach (int currentID in _accomplishedGoalsIDs)
            {
                switch (currentID)
                {
                    case 1:
                        // IDs 1 and 5 both credit the Egyptian player's finances with 5000 through
                        // EarnMoneyFromEvent.
                        boardRulesManager.GetPlayerForCivilization(CivilizationType.Egypte).Finances.EarnMoneyFromEvent(5000);
                        break;
                    case 2:
                        // Reveals annex goal 0 without marking it; it is marked later only by
                        // callback 7 or callback 8.
                        unhideGoal(_currentEnteringWindowDefinition.AnnexGoals[0]);
                        break;
                    case 3:
                        // Region 38 is emptied first, and then CanDropUnitToRegion is asked. If
                        // the drop is refused, the method throws instead of leaving the poquemon
                        // unit off the board.
                        if (boardRulesManager.GetUnitForRegion(38) != null)
                        {
                            boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(38));
                        }

                        // The ship carries five subunits: the shared poquemon instance, three
                        // Cavalerie and one Special. Trigger ID 4 can only find poquemon once this
                        // ship is on the map.
                        Ship poquemonShip = new Ship("", CivilizationType.Egypte);
                        poquemonShip.AddSubUnit(poquemon);
                        poquemonShip.AddSubUnit(new Cavalerie(CivilizationType.Egypte));
                        poquemonShip.AddSubUnit(new Cavalerie(CivilizationType.Egypte));
                        poquemonShip.AddSubUnit(new Cavalerie(CivilizationType.Egypte));
                        poquemonShip.AddSubUnit(new Special(CivilizationType.Egypte));

                        if (!boardRulesManager.CanDropUnitToRegion(poquemonShip, 38))
                        {
                            throw new Exception("[ScenarioEgypte4_4] unknow error while dropping poquemon ship");
                        }

                        // The drop and the drop noise both target region 38, the region cleared
                        // just above.
                        boardRulesManager.DropUnit(poquemonShip, 38);
                        boardRulesManager.SendSpecialDropNoiseToVisual(38);
                        break;
                    case 4:
                        // Moves the view to region 38 where the ship landed, passing 1.5f as the
                        // second argument.
                        boardRulesManager.SendRegionCentringCommandToVisual(38, 1.5f);
                        break;
                    case 5:
                        boardRulesManager.GetPlayerForCivilization(CivilizationType.Egypte).Finances.EarnMoneyFromEvent(5000);
                        break;
                    case 6:
                        // ID 6 reveals annex goal 1, the goal that callbacks 9 and 10 later close
                        // as succeeded or failed.
                        unhideGoal(_currentEnteringWindowDefinition.AnnexGoals[1]);
                        break;
                    case 7:
                        // Annex goal 0 is revealed first if still hidden, because ID 7 can
                        // complete before the offset-9 goal (ID 2) has revealed it. Without this
                        // step the result would be marked on a goal that is still hidden.
                        if (_currentEnteringWindowDefinition.AnnexGoals[0].Hidden)
                        {
                            unhideGoal(_currentEnteringWindowDefinition.AnnexGoals[0]);
                        }
                        markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[0], true, boardRulesManager);
                        // Throws if nothing holds item 29 or if the holder reports that it lacks
                        // it. The loop then checks every inventory slot, so each copy of item 29
                        // held by that character is removed, not just the first.
                        Personnage itemHolder = boardRulesManager.GetOwnerForItemID(29);
                        if (itemHolder == null)
                        {
                            throw new Exception("[ScenarioEgypte4_4] no owner for teucros bow!");
                        }

                        if (!itemHolder.HasItemID(29))
                        {
                            throw new Exception("[ScenarioEgypte4_4] unknow error during teucros bow removing");
                        }

                        for (int i = 0; i < itemHolder.ItemInventory.Length; i++)
                        {
                            if (itemHolder.ItemInventory[i] != null
                                && itemHolder.ItemInventory[i].ItemID == 29)
                            {
                                itemHolder.RemoveItemFromInventory(itemHolder.ItemInventory[i], true);
                            }
                        }

                        // Item 44 is given only when egyptianHero has a free slot. With a full
                        // inventory it is skipped without any error.
                        if (!egyptianHero.IsInventoryFull())
                        {
                            egyptianHero.InsertItemInInventory(ItemsInfo.Instance.GetItemFromID(44));
                        }
                        break;
                    case 8:
                        if (_currentEnteringWindowDefinition.AnnexGoals[0].Hidden)
                        {
                            unhideGoal(_currentEnteringWindowDefinition.AnnexGoals[0]);
                        }
                        // ID 8 uses the same reveal step, then marks annex goal 0 as failed.
                        markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[0], false, boardRulesManager);
                        break;
                    case 9:
                        if (_currentEnteringWindowDefinition.AnnexGoals[1].Hidden)
                        {
                            unhideGoal(_currentEnteringWindowDefinition.AnnexGoals[1]);
                        }
                        // ID 9 mirrors ID 7 for annex goal 1 and item 26. It has the same two
                        // throw checks and the same full-inventory scan, but it gives no item
                        // back.
                        markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[1], true, boardRulesManager);
                        Personnage itemHolder2 = boardRulesManager.GetOwnerForItemID(26);
                        if (itemHolder2 == null)
                        {
                            throw new Exception("[ScenarioEgypte4_4] no owner for eryx glove!");
                        }

                        if (!itemHolder2.HasItemID(26))
                        {
                            throw new Exception("[ScenarioEgypte4_4] unknow error during eryx glove removing");
                        }

                        for (int i = 0; i < itemHolder2.ItemInventory.Length; i++)
                        {
                            if (itemHolder2.ItemInventory[i] != null
                                && itemHolder2.ItemInventory[i].ItemID == 26)
                            {
                                itemHolder2.RemoveItemFromInventory(itemHolder2.ItemInventory[i], true);
                            }
                        }
                        break;
                    case 10:
                        if (_currentEnteringWindowDefinition.AnnexGoals[1].Hidden)
                        {
                            unhideGoal(_currentEnteringWindowDefinition.AnnexGoals[1]);
                        }
                        // ID 10 reveals annex goal 1 if needed and marks it as failed, mirroring
                        // ID 8.
                        markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[1], false, boardRulesManager);
                        break;
                    default:
                        break;
                }
            }
        }
    }

}

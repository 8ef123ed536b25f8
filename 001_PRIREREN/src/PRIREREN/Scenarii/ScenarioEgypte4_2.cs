/*
 * Sets up one Egyptian campaign mission and scripts how it unfolds. The constructor builds the
 * starting board: four players, each civilization's owned regions and upgraded capital, one hero
 * army per civilization, and the general lists of each VDLM. It then declares the goal texts for
 * the quest and victory windows and builds a single ScenarioStep from a graph of triggers, where
 * most triggers take earlier triggers as arguments and several carry a particular ID.
 * executeCallbacks turns those IDs into board effects: dropping the poquemon and kellops armies,
 * revealing or closing annex goals, paying money and adding extra troops. The two general fields
 * are shared state: the same instances are passed to triggers and dialogs and are later put into
 * the armies the callbacks drop.
 */
using System;
using System.Collections.Generic;
using PRIREREN.SubUnits;
using PRIREREN.Enums;

namespace PRIREREN.Scenarii
{
    /// <summary>
    /// Marked serializable, so the two general fields below belong to the scenario's serialized
    /// state along with what the base Scenario holds.
    /// </summary>
    [Serializable]
    public class ScenarioEgypte4_2 : Scenario
    {
        /// <summary>
        /// The single poquemon instance used everywhere. Its NamePath labels dialog lines, and the
        /// presence trigger, ItemPossessionTrigger and displacement switch all receive this object.
        /// Callback 1 puts this same object into the army dropped on region 68. Creating a fresh
        /// General1 at any of those places would split them across separate instances.
        /// </summary>
        private General1 poquemon = new General1(CivilizationType.Egypte);
        /// <summary>
        /// The single kellops instance, shared the same way: dialogs use its NamePath, and the
        /// presence trigger and the displacement switch toward region 66 receive it. Callback 2
        /// puts this object into the army dropped on region 76.
        /// </summary>
        private General4 kellops = new General4(CivilizationType.Egypte);

        /// <summary>
        /// Builds the board and the goal graph directly on the boardRulesManager it is given, then
        /// registers one step. The constructor keeps no reference to the manager; executeCallbacks
        /// receives it again as a parameter.
        /// </summary>
        public ScenarioEgypte4_2(Difficulty difficulty, BoardRulesManager boardRulesManager) : base(difficulty, "Scenarios/Egypte/2/Title")
        {
            _startupSoundtrack = new KeyValuePair<int, int>(2,2);
            _scenarioID = 13;
            // The human side is Egypt, and Egypt is also the only Player below created with false
            // as its boolean argument.
            _isFreeMode = false;
            _humanCivilization = CivilizationType.Egypte;

            //construction du monde initial
            Player playerHumain = new Player(200, false, CivilizationType.Egypte, "Egypte");
            // Players are added in the order Egypt, Rome, Grece, Perse, each with 200 as its first
            // argument. No Player is created for Carthage, which only gets a barbarian army
            // further down.
            boardRulesManager.BoardState.AddPlayer(playerHumain);
            Player playerRome = new Player(200, true, CivilizationType.Rome, "Rome");
            boardRulesManager.BoardState.AddPlayer(playerRome);
            Player playerGrec = new Player(200, true, CivilizationType.Grece, "Grec");
            boardRulesManager.BoardState.AddPlayer(playerGrec);
            Player playerPerse = new Player(200, true, CivilizationType.Perse, "Perse");
            boardRulesManager.BoardState.AddPlayer(playerPerse);
            // Both board settings are applied before any region owner, city or unit is set below.
            boardRulesManager.DisableFirstTurn();
            boardRulesManager.SetDynamicCapitals(false);

            // Each region listed for Egypt is given Egypt as owner and cleared of any unit
            // standing on it. This leaves region 70 empty when the Egyptian hero army is added
            // there later. An empty array would simply skip the loop.
            int[] listeRegionsEgypte = { 70, 76 };
            for (int i = 0; i < listeRegionsEgypte.Length; i++)
            {
                boardRulesManager.BoardState.UpdateOwner(listeRegionsEgypte[i], CivilizationType.Egypte);
                // GetUnitForRegion is called twice: once to test for null and once to fetch the
                // unit that RemoveUnit takes.
                if (boardRulesManager.GetUnitForRegion(listeRegionsEgypte[i]) != null)
                {
                    boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(listeRegionsEgypte[i]));
                }
            }
            // The capital is looked up by civilization rather than taken from the array above. It
            // gets one Build and two Upgrade calls, while region 76 gets a single Build and no
            // Upgrade.
            City egypteCapitale = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Egypte));
            egypteCapitale.Build();
            egypteCapitale.Upgrade();
            egypteCapitale.Upgrade();
            City cityNiveau26 = boardRulesManager.BoardState.CityForRegion(76);
            cityNiveau26.Build();

            // Rome owns five regions. Egypt's final goal later requires owning 12, 13, 1 and 2
            // from this list, while 18 receives the Roman hero army.
            int[] listeRegionsRome = { 18, 13, 12, 1, 2 };
            for (int i = 0; i < listeRegionsRome.Length; i++)
            {
                boardRulesManager.BoardState.UpdateOwner(listeRegionsRome[i], CivilizationType.Rome);
                if (boardRulesManager.GetUnitForRegion(listeRegionsRome[i]) != null)
                {
                    boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(listeRegionsRome[i]));
                }
            }
            // The Roman capital is set up the same way as Egypt's: one Build followed by two
            // Upgrade calls. Unlike Egypt, Greece and Persia, Rome gets no second city built.
            City romeCapitale = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Rome));
            romeCapitale.Build();
            romeCapitale.Upgrade();
            romeCapitale.Upgrade();

            // Greece follows the same pattern: it takes ownership of 41 and 46 and those regions
            // are cleared of units. Its capital is built and upgraded twice, and region 46 is
            // built once.
            int[] listRegionGrece = { 41, 46 };
            for (int i = 0; i < listRegionGrece.Length; i++)
            {
                boardRulesManager.BoardState.UpdateOwner(listRegionGrece[i], CivilizationType.Grece);
                if (boardRulesManager.GetUnitForRegion(listRegionGrece[i]) != null)
                {
                    boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(listRegionGrece[i]));
                }
            }
            City greceCapitale = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Grece));
            greceCapitale.Build();
            greceCapitale.Upgrade();
            greceCapitale.Upgrade();
            City cityNiveau10 = boardRulesManager.BoardState.CityForRegion(46);
            cityNiveau10.Build();

            // Persia gets the same treatment with regions 56 and 42: capital built and upgraded
            // twice, and region 42 built once.
            int[] listeRegionsPerse = { 56, 42 };
            for (int i = 0; i < listeRegionsPerse.Length; i++)
            {
                boardRulesManager.BoardState.UpdateOwner(listeRegionsPerse[i], CivilizationType.Perse);
                if (boardRulesManager.GetUnitForRegion(listeRegionsPerse[i]) != null)
                {
                    boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(listeRegionsPerse[i]));
                }
            }
            City persiaCapitale = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Perse));
            persiaCapitale.Build();
            persiaCapitale.Upgrade();
            persiaCapitale.Upgrade();
            City cityNiveau04 = boardRulesManager.BoardState.CityForRegion(42);
            cityNiveau04.Build();

            //carthage
            boardRulesManager.BoardState.CreateBarbarianArmyAtRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Carthage));

            //units to add
            List<Unit> listeUnitsToAdd = new List<Unit>();
            // This array runs parallel to listeUnitsToAdd, so the i-th army goes to
            // regionsHeroes[i]. Egypt's army goes to 70, Rome's to 18, Greece's to 41 and Persia's
            // to 56, each a region just assigned to that civilization. Both lists must keep the
            // same order and length. A fifth army without a fifth region here would throw
            // IndexOutOfRangeException in the loop below.
            int[] regionsHeroes = {70, 18, 41, 56};
            //Egypte hero
            Hero heroEgypte = new Hero(CivilizationType.Egypte);
            // Each hero army holds the Hero plus one Infanterie and one Tir of the same
            // civilization. The army's civilization comes from the hero's Civilization property.
            // heroEgypte stays in scope because its NamePath names the Egyptian speaker in most
            // dialogs below.
            Army armyH1 = new Army("Hero " + 0, heroEgypte.Civilization);
            armyH1.AddSubUnit(heroEgypte);
            armyH1.AddSubUnit(new PRIREREN.SubUnits.Infanterie(CivilizationType.Egypte));
            armyH1.AddSubUnit(new PRIREREN.SubUnits.Tir(CivilizationType.Egypte));
            listeUnitsToAdd.Add(armyH1);
            //Rome hero
            Hero heroRome = new Hero(CivilizationType.Rome);
            Army armyH2 = new Army("Hero " + 0, heroRome.Civilization);
            armyH2.AddSubUnit(heroRome);
            armyH2.AddSubUnit(new PRIREREN.SubUnits.Infanterie(CivilizationType.Rome));
            armyH2.AddSubUnit(new PRIREREN.SubUnits.Tir(CivilizationType.Rome));
            listeUnitsToAdd.Add(armyH2);
            //Grece hero
            Hero heroGrece = new Hero(CivilizationType.Grece);
            Army armyH3 = new Army("Hero " + 0, heroGrece.Civilization);
            armyH3.AddSubUnit(heroGrece);
            armyH3.AddSubUnit(new PRIREREN.SubUnits.Infanterie(CivilizationType.Grece));
            armyH3.AddSubUnit(new PRIREREN.SubUnits.Tir(CivilizationType.Grece));
            listeUnitsToAdd.Add(armyH3);
            //Perse hero
            Hero heroPerse = new Hero(CivilizationType.Perse);
            Army armyH4 = new Army("Hero " + 0, heroPerse.Civilization);
            armyH4.AddSubUnit(heroPerse);
            armyH4.AddSubUnit(new PRIREREN.SubUnits.Infanterie(CivilizationType.Perse));
            armyH4.AddSubUnit(new PRIREREN.SubUnits.Tir(CivilizationType.Perse));
            listeUnitsToAdd.Add(armyH4);

            // Places each army by index through BoardState.AddUnit. This path does not go through
            // the CanDropUnitToRegion check and DropUnit call that executeCallbacks uses for its
            // later armies.
            for (int i = 0; i < listeUnitsToAdd.Count; i++)
            {
                boardRulesManager.BoardState.AddUnit(listeUnitsToAdd[i], regionsHeroes[i]);
            }
            
            //Adding general to be in VDLMs :
            VDLM vdlmGrece = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Grece));
            // Each VDLM is found through the region MapInfo gives for the civilization. Greece's
            // list gets General0 through General4, one of each.
            vdlmGrece.GeneralToSoldList.Add(new General0(CivilizationType.Grece));
            vdlmGrece.GeneralToSoldList.Add(new General1(CivilizationType.Grece));
            vdlmGrece.GeneralToSoldList.Add(new General2(CivilizationType.Grece));
            vdlmGrece.GeneralToSoldList.Add(new General3(CivilizationType.Grece));
            vdlmGrece.GeneralToSoldList.Add(new General4(CivilizationType.Grece));
            
            // Persia's list gets the same five generals as Greece, General0 through General4, in
            // the same order.
            VDLM vdlmPerse = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Perse));
            vdlmPerse.GeneralToSoldList.Add(new General0(CivilizationType.Perse));
            vdlmPerse.GeneralToSoldList.Add(new General1(CivilizationType.Perse));
            vdlmPerse.GeneralToSoldList.Add(new General2(CivilizationType.Perse));
            vdlmPerse.GeneralToSoldList.Add(new General3(CivilizationType.Perse));
            vdlmPerse.GeneralToSoldList.Add(new General4(CivilizationType.Perse));
            
            // Egypt's list leaves out General1 and General4, the two types held by the poquemon
            // and kellops fields. Those two reach Egypt instead through the armies dropped by
            // callbacks 1 and 2.
            VDLM vdlmEgypte = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Egypte));
            vdlmEgypte.GeneralToSoldList.Add(new General0(CivilizationType.Egypte));
            vdlmEgypte.GeneralToSoldList.Add(new General2(CivilizationType.Egypte));
            vdlmEgypte.GeneralToSoldList.Add(new General3(CivilizationType.Egypte));
            
            // Rome's list gets all five generals, like Greece and Persia.
            VDLM vdlmRome = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Rome));
            vdlmRome.GeneralToSoldList.Add(new General0(CivilizationType.Rome));
            vdlmRome.GeneralToSoldList.Add(new General1(CivilizationType.Rome));
            vdlmRome.GeneralToSoldList.Add(new General2(CivilizationType.Rome));
            vdlmRome.GeneralToSoldList.Add(new General3(CivilizationType.Rome));
            vdlmRome.GeneralToSoldList.Add(new General4(CivilizationType.Rome));
            
            
            //VisualGoals
            List<VisualGoalContainer> secondaryGoals = new List<VisualGoalContainer>();
            // Three secondary goals are declared here. executeCallbacks addresses AnnexGoals[0],
            // [1] and [2] of the entering window definition built with this list, so removing or
            // reordering an entry changes which goal each callback reveals, completes or fails.
            secondaryGoals.Add(new VisualGoalContainer("Scenarios/Egypte/2/DispensableObjective/1", true, 6000));
            secondaryGoals.Add(new VisualGoalContainer("Scenarios/Egypte/2/DispensableObjective/2", true, 6000));
            secondaryGoals.Add(new VisualGoalContainer("Scenarios/Egypte/2/DispensableObjective/3", true, 5000));
            List<VisualGoalContainer> mainGoals = new List<VisualGoalContainer>();
            // The main goal passes false and 0 where each secondary goal passes true and a number.
            mainGoals.Add(new VisualGoalContainer("Scenarios/Egypte/2/MainObjective", false, 0));
            // The entering window combines the base class's MissionTitleLocalizationID with this
            // mission's annex text, visual, both goal lists and failure message.
            _currentEnteringWindowDefinition = new QuestWindowDefinition(MissionTitleLocalizationID, "Scenarios/Egypte/2/Annex", "Windows/InGameCampaignWindows/Egypte/visual_2", mainGoals, secondaryGoals, "Scenarios/Egypte/2/FailureMessage");
            // The victory window receives the same two list objects as the entering window, not
            // copies built separately.
            _victoryWindowDefinition = new MissionClearedWindowDefinition("Windows/InGameCampaignWindows/Egypte/visual_2", "Scenarios/Dialog/Egypte/2/Victory", mainGoals, secondaryGoals);
            
            //Scenario steps
            //En debut de mission
            ScenarioStep step1 = new ScenarioStep();
            // The opening exchange alternates between the Egyptian hero and poquemon. In each
            // DialogDefinition the last boolean switches whenever the speaker changes.
            List<DialogDefinition> dialoggameStarting = new List<DialogDefinition>();
            dialoggameStarting.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/1/1", "Dialog/Egypte/Dhan_standard", heroEgypte.NamePath, true));
            dialoggameStarting.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/1/2", "Dialog/Egypte/poquemon_standard", poquemon.NamePath, false));
            dialoggameStarting.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/1/3", "Dialog/Egypte/Dhan_standard", heroEgypte.NamePath, true));
            // The root of the intro chain. Every ScenarioGoalAccomplishedTrigger that follows
            // takes the previous link as its first argument, so the intro runs as one ordered
            // sequence.
            GameRunningTrigger triggerMissionInit = new GameRunningTrigger(true, false, dialoggameStarting);
            step1.AddSingleGoal(triggerMissionInit);

            // ID 13 reaches case 13, which centres the view on region 68. The next link, ID 1,
            // then drops the poquemon army there, so the camera moves to the region before the
            // drop happens.
            ScenarioGoalAccomplishedTrigger triggerPoqemonAddedSoonAfter = new ScenarioGoalAccomplishedTrigger(triggerMissionInit, true, true, true, null);
            triggerPoqemonAddedSoonAfter.SetParticularID(13);
            step1.AddSingleGoal(triggerPoqemonAddedSoonAfter);
            // ID 1 reaches case 1: it reveals AnnexGoals[0], clears region 68 and drops the army
            // holding the poquemon field.
            ScenarioGoalAccomplishedTrigger arriveeSpawnCapitale = new ScenarioGoalAccomplishedTrigger(triggerPoqemonAddedSoonAfter, true, true, true, null);
            arriveeSpawnCapitale.SetParticularID(1);
            step1.AddSingleGoal(arriveeSpawnCapitale);
            // ID 12 reaches case 12, which takes no action. This link only spaces out the chain
            // before the kellops dialog that comes next.
            ScenarioGoalAccomplishedTrigger triggerKellopsAddedSoonAfter = new ScenarioGoalAccomplishedTrigger(arriveeSpawnCapitale, true, true, true, null);
            triggerKellopsAddedSoonAfter.SetParticularID(12);
            step1.AddSingleGoal(triggerKellopsAddedSoonAfter);
            List<DialogDefinition> dialoggameKellopsPresent = new List<DialogDefinition>();
            dialoggameKellopsPresent.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/1/4", "Dialog/Egypte/Kellops_panic", kellops.NamePath, false));
            dialoggameKellopsPresent.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/1/5", "Dialog/Egypte/Dhan_seductive", heroEgypte.NamePath, true));
            dialoggameKellopsPresent.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/1/6", "Dialog/Egypte/Kellops_standard", kellops.NamePath, false));
            dialoggameKellopsPresent.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/1/7", "Dialog/Egypte/Dhan_standard", heroEgypte.NamePath, true));
            dialoggameKellopsPresent.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/1/8", "Dialog/Egypte/Kellops_standard", kellops.NamePath, false));
            dialoggameKellopsPresent.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/1/9", "Dialog/Egypte/Dhan_standard", heroEgypte.NamePath, true));
            dialoggameKellopsPresent.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/1/10", "Dialog/Egypte/Kellops_happy", kellops.NamePath, false));
            // This link adds no ID of its own and carries the seven-line exchange between kellops
            // and the Egyptian hero.
            ScenarioGoalAccomplishedTrigger triggerKellopsAdded = new ScenarioGoalAccomplishedTrigger(triggerKellopsAddedSoonAfter, true, true, true, dialoggameKellopsPresent);
            step1.AddSingleGoal(triggerKellopsAdded);
            // ID 14 centres the view on region 76 through case 14. The next link, ID 2, then drops
            // the kellops army there.
            ScenarioGoalAccomplishedTrigger triggerGiftReceivedSoonAfter = new ScenarioGoalAccomplishedTrigger(triggerKellopsAdded, true, true, true, null);
            triggerGiftReceivedSoonAfter.SetParticularID(14);
            step1.AddSingleGoal(triggerGiftReceivedSoonAfter);
            // ID 2 reaches case 2: it reveals AnnexGoals[1], clears region 76 and drops the army
            // holding the kellops field.
            ScenarioGoalAccomplishedTrigger arriveeSpawnRectangle = new ScenarioGoalAccomplishedTrigger(triggerGiftReceivedSoonAfter, true, true, true, null);
            arriveeSpawnRectangle.SetParticularID(2);
            step1.AddSingleGoal(arriveeSpawnRectangle);
            // ID 12 again, with no callback effect, placed ahead of the mythic dialog.
            ScenarioGoalAccomplishedTrigger triggerKellopsFound = new ScenarioGoalAccomplishedTrigger(arriveeSpawnRectangle, true, true, true, null);
            triggerKellopsFound.SetParticularID(12);
            step1.AddSingleGoal(triggerKellopsFound);
            List<DialogDefinition> dialoggameKellopsObtained = new List<DialogDefinition>();
            // In this exchange the mythic speaker uses the fixed name path "Egypte/Mythique/Name"
            // instead of a subunit's NamePath.
            dialoggameKellopsObtained.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/1/11", "Dialog/Egypte/Mythique_standard", "Egypte/Mythique/Name", true));
            dialoggameKellopsObtained.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/1/12", "Dialog/Egypte/Dhan_interrogative", heroEgypte.NamePath, false));
            dialoggameKellopsObtained.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/1/13", "Dialog/Egypte/Mythique_standard", "Egypte/Mythique/Name", true));
            dialoggameKellopsObtained.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/1/14", "Dialog/Egypte/Dhan_standard", heroEgypte.NamePath, false));
            dialoggameKellopsObtained.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/1/15", "Dialog/Egypte/Mythique_standard", "Egypte/Mythique/Name", true));
            dialoggameKellopsObtained.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/1/16", "Dialog/Egypte/Dhan_standard", heroEgypte.NamePath, false));
            dialoggameKellopsObtained.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/1/17", "Dialog/Egypte/Mythique_standard", "Egypte/Mythique/Name", true));
            dialoggameKellopsObtained.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/1/18", "Dialog/Egypte/Mythique_standard", "Egypte/Mythique/Name", true));
            dialoggameKellopsObtained.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/1/19", "Dialog/Egypte/Dhan_standard", heroEgypte.NamePath, false));
            dialoggameKellopsObtained.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/1/20", "Dialog/Egypte/Dhan_standard", heroEgypte.NamePath, false));
            // This link carries the ten-line mythic dialog and passes control to the ID 3 link
            // that follows it.
            ScenarioGoalAccomplishedTrigger triggerKellopsObtained = new ScenarioGoalAccomplishedTrigger(triggerKellopsFound, true, true, true, dialoggameKellopsObtained);
            step1.AddSingleGoal(triggerKellopsObtained);
            // ID 3 reveals AnnexGoals[2]. Case 5 later completes this goal, while cases 6 and 9
            // fail it.
            ScenarioGoalAccomplishedTrigger triggerMythicGoalRevealed = new ScenarioGoalAccomplishedTrigger(triggerKellopsObtained, true, true, true, null);
            triggerMythicGoalRevealed.SetParticularID(3);
            step1.AddSingleGoal(triggerMythicGoalRevealed);
            // The last intro link has no ID and no dialog. Both the poquemon branch and the
            // kellops branch below use it as an operand, so neither branch can combine before the
            // whole intro chain has run.
            ScenarioGoalAccomplishedTrigger triggerIntroDone = new ScenarioGoalAccomplishedTrigger(triggerMythicGoalRevealed, true, true, true, null);
            step1.AddSingleGoal(triggerIntroDone);

            //step scenario turn 3/4 : poquemon et kellops en position et fort dehors OU fort construit par scenario
            List<DialogDefinition> dialoggameMythicObtained = new List<DialogDefinition>();
            // These dialog lists are built before the triggers that receive them. The first list
            // goes to the item trigger and the second to the fort combination.
            dialoggameMythicObtained.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/4/1", "Dialog/Egypte/Mythique_standard", "Egypte/Mythique/Name", true));
            dialoggameMythicObtained.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/4/2", "Dialog/Egypte/poquemon_panic", poquemon.NamePath, false));
            dialoggameMythicObtained.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/4/3", "Dialog/Egypte/Dhan_happy", heroEgypte.NamePath, true));
            List<DialogDefinition> dialoggamePoquemonInFort = new List<DialogDefinition>();
            dialoggamePoquemonInFort.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/5/1", "Dialog/Egypte/Dhan_standard", heroEgypte.NamePath, true));
            dialoggamePoquemonInFort.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/5/2", "Dialog/Egypte/poquemon_standard", poquemon.NamePath, false));
            dialoggamePoquemonInFort.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/5/3", "Dialog/Egypte/Dhan_standard", heroEgypte.NamePath, true));
            // Watches the poquemon field for Egypt, with 0 as the territory argument.
            SubUnitPresenceAtTerritoryTrigger triggerPoquemonFound = new SubUnitPresenceAtTerritoryTrigger(poquemon, CivilizationType.Egypte, 0, false, false, true, null);
            step1.AddSingleGoal(triggerPoquemonFound);
            // Combines presence of poquemon with the end of the intro. Every poquemon outcome
            // trigger below uses this combination as its first operand.
            CombinativeAccomplishedGoalsTrigger triggerPoquemonSeulementObtenu = new CombinativeAccomplishedGoalsTrigger(triggerPoquemonFound, false, triggerIntroDone, true, false, true, true, null);
            step1.AddSingleGoal(triggerPoquemonSeulementObtenu);
            // Checks that poquemon holds item 34 for Egypt. ID 5 reaches case 5, which completes
            // AnnexGoals[2] and adds up to four one-unit mythic armies around regions 52, 51 and
            // 60.
            ItemPossessionTrigger triggerKellopsAndPoquemonObtained = new ItemPossessionTrigger(34, poquemon, CivilizationType.Egypte, true, true, true, dialoggameMythicObtained);
            triggerKellopsAndPoquemonObtained.SetParticularID(5);
            step1.AddSingleGoal(triggerKellopsAndPoquemonObtained);
            // Takes the number 52, which is also the first region case 5 tries when dropping
            // mythic units.
            ItemDisponibilityAtSpecialLocationTrigger SLT = new ItemDisponibilityAtSpecialLocationTrigger(52, false, true, null);
            step1.AddSingleGoal(SLT);
            // A switch driven by a Fort being built in city 51. Region 51 is also the target of
            // the poquemon displacement switch and of the level-1 city check further down.
            ScenarioSwitch switchFortBuilt = new ScenarioSwitch(new CityBuildingConstructionEvent(51, BuildingType.Fort), true, null);
            step1.AddSingleGoal(switchFortBuilt);
            // ID 7 completes AnnexGoals[0] and plays the fort dialog.
            CombinativeAccomplishedGoalsTrigger triggerPoquemonAndFort = new CombinativeAccomplishedGoalsTrigger(triggerPoquemonSeulementObtenu, false, switchFortBuilt, true, true, true, true, dialoggamePoquemonInFort);
            triggerPoquemonAndFort.SetParticularID(7);
            step1.AddSingleGoal(triggerPoquemonAndFort);
            // Uses the same two operands as the ID 7 trigger, with the booleans beside each
            // operand swapped. Its ID 8 fails AnnexGoals[0], the goal that ID 7 completes.
            CombinativeAccomplishedGoalsTrigger triggerPoquemonWithoutFort = new CombinativeAccomplishedGoalsTrigger(triggerPoquemonSeulementObtenu, true, switchFortBuilt, false, false, true, true, null);
            triggerPoquemonWithoutFort.SetParticularID(8);
            step1.AddSingleGoal(triggerPoquemonWithoutFort);
            // Pairs the poquemon combination with the item trigger. ID 9 fails AnnexGoals[2].
            CombinativeAccomplishedGoalsTrigger triggerPoquemonWithoutItem = new CombinativeAccomplishedGoalsTrigger(triggerPoquemonSeulementObtenu, true, triggerKellopsAndPoquemonObtained, false, false, true, true, null);
            triggerPoquemonWithoutItem.SetParticularID(9);
            step1.AddSingleGoal(triggerPoquemonWithoutItem);
            // Pairs the special-location trigger with the item trigger. It also carries ID 9, so
            // both this path and the one above reach the same failing callback.
            CombinativeAccomplishedGoalsTrigger triggerItemLost = new CombinativeAccomplishedGoalsTrigger(SLT, false, triggerKellopsAndPoquemonObtained, false, false, true, true, null);
            triggerItemLost.SetParticularID(9);
            step1.AddSingleGoal(triggerItemLost);

            List<DialogDefinition> dialoggamePoquemonMoved = new List<DialogDefinition>();
            dialoggamePoquemonMoved.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/2/1", "Dialog/Egypte/Dhan_happy", heroEgypte.NamePath, true));
            dialoggamePoquemonMoved.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/2/2", "Dialog/Egypte/poquemon_standard", poquemon.NamePath, false));
            dialoggamePoquemonMoved.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/2/3", "Dialog/Egypte/Dhan_standard", heroEgypte.NamePath, true));
            // Fires on a displacement of the poquemon field from 0 to region 51 for Egypt. The
            // next trigger uses it as its prerequisite to play the move dialog.
            ParticularSubUnitDisplacmentSwitch switchPoquemonMoved = new ParticularSubUnitDisplacmentSwitch(poquemon, true, new UnitDisplacementEvent(0, 51, CivilizationType.Egypte, null), true, null);
            step1.AddSingleGoal(switchPoquemonMoved);
            ScenarioGoalAccomplishedTrigger triggerPoquemonMoved = new ScenarioGoalAccomplishedTrigger(switchPoquemonMoved, true, true, true, dialoggamePoquemonMoved);
            step1.AddSingleGoal(triggerPoquemonMoved);

            // The kellops branch mirrors the poquemon one: it starts with presence of the kellops
            // field and is combined with the end of the intro.
            SubUnitPresenceAtTerritoryTrigger triggerKellopsPresence = new SubUnitPresenceAtTerritoryTrigger(kellops, CivilizationType.Egypte, 0, false, false, true, null);
            step1.AddSingleGoal(triggerKellopsPresence);
            CombinativeAccomplishedGoalsTrigger triggerKellopsSeulementObtenu = new CombinativeAccomplishedGoalsTrigger(triggerKellopsPresence, false, triggerIntroDone, true, false, true, true, null);
            step1.AddSingleGoal(triggerKellopsSeulementObtenu);
            List<DialogDefinition> dialoggameKellopsMoved = new List<DialogDefinition>();
            dialoggameKellopsMoved.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/6/1", "Dialog/Egypte/Dhan_happy", heroEgypte.NamePath, true));
            dialoggameKellopsMoved.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/6/2", "Dialog/Egypte/Kellops_standard", kellops.NamePath, false));
            dialoggameKellopsMoved.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/6/3", "Dialog/Egypte/Dhan_standard", heroEgypte.NamePath, true));
            // Tracks a kellops displacement from 0 to region 66, the city whose defense levels are
            // checked below.
            ParticularSubUnitDisplacmentSwitch switchKellopsMoved = new ParticularSubUnitDisplacmentSwitch(kellops, true, new UnitDisplacementEvent(0, 66, CivilizationType.Egypte, null), true, null);
            step1.AddSingleGoal(switchKellopsMoved);
            ScenarioGoalAccomplishedTrigger triggerKellopsMoved = new ScenarioGoalAccomplishedTrigger(switchKellopsMoved, true, true, true, dialoggameKellopsMoved);
            step1.AddSingleGoal(triggerKellopsMoved);

            List<DialogDefinition> dialoggameDefenseLevel1 = new List<DialogDefinition>();
            dialoggameDefenseLevel1.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/7/1", "Dialog/Egypte/Dhan_interrogative", heroEgypte.NamePath, true));
            dialoggameDefenseLevel1.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/7/2", "Dialog/Egypte/Kellops_standard", kellops.NamePath, false));
            dialoggameDefenseLevel1.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/7/3", "Dialog/Egypte/Dhan_interrogative", heroEgypte.NamePath, true));
            // City 66 reaching defense level 1. Each defense level gets its own one-element Egypt
            // list, its own ownership trigger on 66 and its own combination of the two.
            CityDefenseAtLevelTrigger triggerDefenseLevel1 = new CityDefenseAtLevelTrigger(66, 1, false, true, null);
            step1.AddSingleGoal(triggerDefenseLevel1);
            List<CivilizationType> listEgyptDefense1 = new List<CivilizationType>();
            listEgyptDefense1.Add(CivilizationType.Egypte);
            TerritoryOwnershipTrigger triggerDefense1EgypteOwns = new TerritoryOwnershipTrigger(listEgyptDefense1, false, 66, false, true, null);
            step1.AddSingleGoal(triggerDefense1EgypteOwns);
            CombinativeAccomplishedGoalsTrigger triggerDefense1OwnedByEgypt = new CombinativeAccomplishedGoalsTrigger(triggerDefenseLevel1, true, triggerDefense1EgypteOwns, true, false, true, true, null);
            step1.AddSingleGoal(triggerDefense1OwnedByEgypt);
            // Combines the kellops branch with the level-1 defense check and plays the first
            // defense dialog.
            CombinativeAccomplishedGoalsTrigger triggerKellopsDefense1 = new CombinativeAccomplishedGoalsTrigger(triggerKellopsSeulementObtenu, false, triggerDefenseLevel1, true, false, true, true, dialoggameDefenseLevel1);
            step1.AddSingleGoal(triggerKellopsDefense1);

            List<DialogDefinition> dialoggameDefenseLevel5 = new List<DialogDefinition>();
            dialoggameDefenseLevel5.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/8/1", "Dialog/Egypte/Kellops_standard", kellops.NamePath, true));
            dialoggameDefenseLevel5.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/8/2", "Dialog/Egypte/Dhan_panic", heroEgypte.NamePath, false));
            dialoggameDefenseLevel5.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/8/3", "Dialog/Egypte/kellops_interrogative", kellops.NamePath, true));
            dialoggameDefenseLevel5.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/8/4", "Dialog/Egypte/Dhan_standard", heroEgypte.NamePath, false));
            dialoggameDefenseLevel5.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/8/5", "Dialog/Egypte/Kellops_standard", kellops.NamePath, true));
            // Level 5 follows the same pattern as level 1, with its own dialog.
            CityDefenseAtLevelTrigger triggerDefenseLevel5 = new CityDefenseAtLevelTrigger(66, 5, false, true, null);
            step1.AddSingleGoal(triggerDefenseLevel5);
            List<CivilizationType> listEgyptDefense5 = new List<CivilizationType>();
            listEgyptDefense5.Add(CivilizationType.Egypte);
            TerritoryOwnershipTrigger triggerDefense5EgypteOwns = new TerritoryOwnershipTrigger(listEgyptDefense5, false, 66, false, true, null);
            step1.AddSingleGoal(triggerDefense5EgypteOwns);
            CombinativeAccomplishedGoalsTrigger triggerDefense5OwnedByEgypt = new CombinativeAccomplishedGoalsTrigger(triggerDefenseLevel5, true, triggerDefense5EgypteOwns, true, false, true, true, null);
            step1.AddSingleGoal(triggerDefense5OwnedByEgypt);
            CombinativeAccomplishedGoalsTrigger triggerKellopsDefense5 = new CombinativeAccomplishedGoalsTrigger(triggerKellopsSeulementObtenu, false, triggerDefenseLevel5, true, false, true, true, dialoggameDefenseLevel5);
            step1.AddSingleGoal(triggerKellopsDefense5);

            List<DialogDefinition> dialoggameDefenseLevel6 = new List<DialogDefinition>();
            dialoggameDefenseLevel6.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/9/1", "Dialog/Egypte/Dhan_standard", heroEgypte.NamePath, true));
            dialoggameDefenseLevel6.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/9/2", "Dialog/Egypte/kellops_panic", kellops.NamePath, false));
            dialoggameDefenseLevel6.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/9/3", "Dialog/Egypte/Dhan_standard", heroEgypte.NamePath, true));
            dialoggameDefenseLevel6.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/9/4", "Dialog/Egypte/Kellops_standard", kellops.NamePath, false));
            // Level 6 follows the same pattern. Only its kellops combination carries an ID.
            CityDefenseAtLevelTrigger triggerDefenseLevel6 = new CityDefenseAtLevelTrigger(66, 6, false, true, null);
            step1.AddSingleGoal(triggerDefenseLevel6);
            List<CivilizationType> listEgyptDefense6 = new List<CivilizationType>();
            listEgyptDefense6.Add(CivilizationType.Egypte);
            TerritoryOwnershipTrigger triggerDefense6EgypteOwns = new TerritoryOwnershipTrigger(listEgyptDefense6, false, 66, false, true, null);
            step1.AddSingleGoal(triggerDefense6EgypteOwns);
            CombinativeAccomplishedGoalsTrigger triggerDefense6OwnedByEgypt = new CombinativeAccomplishedGoalsTrigger(triggerDefenseLevel6, true, triggerDefense6EgypteOwns, true, false, true, true, null);
            step1.AddSingleGoal(triggerDefense6OwnedByEgypt);
            // ID 10 completes AnnexGoals[1] and adds up to two cavalry armies on region 66 or 71.
            CombinativeAccomplishedGoalsTrigger triggerKellopsDefense6 = new CombinativeAccomplishedGoalsTrigger(triggerKellopsSeulementObtenu, false, triggerDefenseLevel6, true, false, true, true, dialoggameDefenseLevel6);
            triggerKellopsDefense6.SetParticularID(10);
            step1.AddSingleGoal(triggerKellopsDefense6);
            // Uses the level-6 kellops trigger and the kellops branch as operands. Its ID 11 fails
            // AnnexGoals[1], the goal that ID 10 completes.
            CombinativeAccomplishedGoalsTrigger triggerKellopsDefenseFailed = new CombinativeAccomplishedGoalsTrigger(triggerKellopsDefense6, false, triggerKellopsSeulementObtenu, true, false, true, true, null);
            triggerKellopsDefenseFailed.SetParticularID(11);
            step1.AddSingleGoal(triggerKellopsDefenseFailed);

            List<DialogDefinition> dialoggameKellopsAndPoquemonObtained = new List<DialogDefinition>();
            dialoggameKellopsAndPoquemonObtained.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/3/1", "Dialog/Egypte/Dhan_standard", heroEgypte.NamePath, true));
            dialoggameKellopsAndPoquemonObtained.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/3/2", "Dialog/Egypte/Pharaon_tired", "Scenarios/AdditionnalCharacters/Pharaon", false));
            dialoggameKellopsAndPoquemonObtained.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/3/3", "Dialog/Egypte/Dhan_standard", heroEgypte.NamePath, true));
            dialoggameKellopsAndPoquemonObtained.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/3/4", "Dialog/Egypte/Pharaon_tired", "Scenarios/AdditionnalCharacters/Pharaon", false));
            dialoggameKellopsAndPoquemonObtained.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/3/5", "Dialog/Egypte/Dhan_standard", heroEgypte.NamePath, true));
            dialoggameKellopsAndPoquemonObtained.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/3/6", "Dialog/Egypte/Pharaon_tired", "Scenarios/AdditionnalCharacters/Pharaon", false));
            dialoggameKellopsAndPoquemonObtained.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/3/7", "Dialog/Egypte/Dhan_standard", heroEgypte.NamePath, true));
            dialoggameKellopsAndPoquemonObtained.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/3/8", "Dialog/Egypte/Pharaon_tired", "Scenarios/AdditionnalCharacters/Pharaon", false));
            List<DialogDefinition> dialoggameFortBuiltIntroRome = new List<DialogDefinition>();
            dialoggameFortBuiltIntroRome.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/3/9", "Dialog/Egypte/Dhan_happy", heroEgypte.NamePath, true));
            dialoggameFortBuiltIntroRome.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/3/10", "Dialog/Egypte/Dhan_standard", heroEgypte.NamePath, false));
            // City 51 at level 1, the same region the fort switch and the poquemon move refer to.
            CityAtLevelTrigger triggerT3FortInternalyBuilt = new CityAtLevelTrigger(51, 1, false, true, null);
            step1.AddSingleGoal(triggerT3FortInternalyBuilt);
            // This list is shared by the ownership triggers on regions 51, 12, 13, 2 and 1 below.
            List<CivilizationType> listEgypt = new List<CivilizationType>();
            listEgypt.Add(CivilizationType.Egypte);
            TerritoryOwnershipTrigger triggerT3EgypteOwns = new TerritoryOwnershipTrigger(listEgypt, false, 51, false, true, null);
            step1.AddSingleGoal(triggerT3EgypteOwns);
            // When city 51 is at level 1 and owned by Egypt, this trigger plays the eight-line
            // exchange with the Pharaon character.
            CombinativeAccomplishedGoalsTrigger triggerCityAtLvl1OwnedByEgypt = new CombinativeAccomplishedGoalsTrigger(triggerT3FortInternalyBuilt, true, triggerT3EgypteOwns, true, false, true, true, dialoggameKellopsAndPoquemonObtained);
            step1.AddSingleGoal(triggerCityAtLvl1OwnedByEgypt);
            // Chained after the city-51 combination, it carries the follow-up dialog. ID 4 pays
            // Egypt 10000 through case 4.
            ScenarioGoalAccomplishedTrigger triggerT3FortBuilt = new ScenarioGoalAccomplishedTrigger(triggerCityAtLvl1OwnedByEgypt, true, true, true, dialoggameFortBuiltIntroRome);
            triggerT3FortBuilt.SetParticularID(4);
            step1.AddSingleGoal(triggerT3FortBuilt);

            List<DialogDefinition> dialoggameSecondRome = new List<DialogDefinition>();
            dialoggameSecondRome.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/10/1", "Dialog/Egypte/Pharaon_tired", "Scenarios/AdditionnalCharacters/Pharaon", true));
            dialoggameSecondRome.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/10/2", "Dialog/Egypte/Dhan_standard", heroEgypte.NamePath, false));
            // Egypt owning region 12, one of Rome's starting regions. Unlike the region-51
            // ownership check, this one passes false as its fifth argument.
            TerritoryOwnershipTrigger triggerT3EgypteOwnsRome = new TerritoryOwnershipTrigger(listEgypt, false, 12, false, false, null);
            step1.AddSingleGoal(triggerT3EgypteOwnsRome);
            // Plays the Pharaon dialog once the ownership check on region 12 has been met.
            ScenarioGoalAccomplishedTrigger triggerRomeVille = new ScenarioGoalAccomplishedTrigger(triggerT3EgypteOwnsRome, true, true, true, dialoggameSecondRome);
            step1.AddSingleGoal(triggerRomeVille);
            List<DialogDefinition> dialoggameFourthRome = new List<DialogDefinition>();
            dialoggameFourthRome.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/11/1", "Dialog/Egypte/poquemon_standard", poquemon.NamePath, true));
            dialoggameFourthRome.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/11/2", "Dialog/Egypte/Dhan_interrogative", heroEgypte.NamePath, false));
            dialoggameFourthRome.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/11/3", "Dialog/Egypte/poquemon_standard", poquemon.NamePath, true));
            dialoggameFourthRome.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/11/4", "Dialog/Egypte/Dhan_standard", heroEgypte.NamePath, false));
            dialoggameFourthRome.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/11/5", "Dialog/Egypte/poquemon_standard", poquemon.NamePath, true));
            dialoggameFourthRome.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/11/6", "Dialog/Egypte/Dhan_standard", heroEgypte.NamePath, false));
            // Egypt owning region 13, another of Rome's starting regions.
            TerritoryOwnershipTrigger triggerT3EgypteOwns2 = new TerritoryOwnershipTrigger(listEgypt, false, 13, false, false, null);
            step1.AddSingleGoal(triggerT3EgypteOwns2);
            ScenarioGoalAccomplishedTrigger triggerPourFourthRome = new ScenarioGoalAccomplishedTrigger(triggerT3EgypteOwns2, true, true, true, dialoggameFourthRome);
            step1.AddSingleGoal(triggerPourFourthRome);
            List<DialogDefinition> dialoggameThird = new List<DialogDefinition>();
            dialoggameThird.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/12/1", "Dialog/Egypte/Poquemon_happy", poquemon.NamePath, false));
            dialoggameThird.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/12/2", "Dialog/Egypte/Dhan_happy", heroEgypte.NamePath, true));
            dialoggameThird.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/12/3", "Dialog/Egypte/poquemon_standard", poquemon.NamePath, false));
            dialoggameThird.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/12/4", "Dialog/Egypte/Dhan_standard", heroEgypte.NamePath, true));
            // Egypt owning region 2.
            TerritoryOwnershipTrigger triggerT3EgypteOwns3 = new TerritoryOwnershipTrigger(listEgypt, false, 2, false, false, null);
            step1.AddSingleGoal(triggerT3EgypteOwns3);
            ScenarioGoalAccomplishedTrigger triggerPourThird = new ScenarioGoalAccomplishedTrigger(triggerT3EgypteOwns3, true, true, true, dialoggameThird);
            step1.AddSingleGoal(triggerPourThird);
            List<DialogDefinition> dialoggameBarbarianFirst = new List<DialogDefinition>();
            dialoggameBarbarianFirst.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/13/1", "Dialog/Barbare/Barbare_standard", "Scenarios/AdditionnalCharacters/Barbare", true));
            dialoggameBarbarianFirst.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/13/2", "Dialog/Egypte/Dhan_interrogative", heroEgypte.NamePath, false));
            dialoggameBarbarianFirst.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/13/3", "Dialog/Barbare/Barbare_standard", "Scenarios/AdditionnalCharacters/Barbare", true));
            dialoggameBarbarianFirst.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/13/4", "Dialog/Egypte/Dhan_standard", heroEgypte.NamePath, false));
            dialoggameBarbarianFirst.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/13/5", "Dialog/Barbare/Barbare_standard", "Scenarios/AdditionnalCharacters/Barbare", true));
            // Chained after the region-2 dialog trigger rather than an ownership trigger. The two
            // barbarian dialogs therefore play in sequence once region 2 is taken.
            ScenarioGoalAccomplishedTrigger triggerBarbFirst = new ScenarioGoalAccomplishedTrigger(triggerPourThird, true, true, true, dialoggameBarbarianFirst);
            step1.AddSingleGoal(triggerBarbFirst);
            List<DialogDefinition> dialoggameBarbarianSecond = new List<DialogDefinition>();
            dialoggameBarbarianSecond.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/14/1", "Dialog/Barbare/Barbare_standard", "Scenarios/AdditionnalCharacters/Barbare", true));
            dialoggameBarbarianSecond.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/14/2", "Dialog/Egypte/Dhan_interrogative", heroEgypte.NamePath, false));
            dialoggameBarbarianSecond.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/14/3", "Dialog/Barbare/Barbare_standard", "Scenarios/AdditionnalCharacters/Barbare", true));
            dialoggameBarbarianSecond.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/14/4", "Dialog/Egypte/Dhan_standard", heroEgypte.NamePath, false));
            // Egypt owning region 1, the last of the four Roman regions the final goal needs.
            TerritoryOwnershipTrigger triggerT3EgypteOwns4 = new TerritoryOwnershipTrigger(listEgypt, false, 1, false, false, null);
            step1.AddSingleGoal(triggerT3EgypteOwns4);
            ScenarioGoalAccomplishedTrigger triggerBarbSecond = new ScenarioGoalAccomplishedTrigger(triggerT3EgypteOwns4, true, true, true, dialoggameBarbarianSecond);
            step1.AddSingleGoal(triggerBarbSecond);

            //aggregation des goal finaux
            CombinativeAccomplishedGoalsTrigger triggerSecondRome = new CombinativeAccomplishedGoalsTrigger(triggerT3EgypteOwnsRome, true, triggerT3EgypteOwns2, true, false, false, false, null);
            step1.AddSingleGoal(triggerSecondRome);
            CombinativeAccomplishedGoalsTrigger triggerBarb = new CombinativeAccomplishedGoalsTrigger(triggerT3EgypteOwns4, true, triggerT3EgypteOwns3, true, false, false, false, null);
            step1.AddSingleGoal(triggerBarb);
            // Requires both pairs, which means all four of Rome's regions 12, 13, 1 and 2 must be
            // owned by Egypt. Its ID 12 reaches case 12, which takes no action.
            CombinativeAccomplishedGoalsTrigger triggerFinalGoal = new CombinativeAccomplishedGoalsTrigger(triggerSecondRome, true, triggerBarb, true, false, true, false, null);
            triggerFinalGoal.SetParticularID(12);
            step1.AddSingleGoal(triggerFinalGoal);

            //defeat conditions
            step1.AddSingleDefeatCondition(new CivilizationWipedTrigger(CivilizationType.Egypte, true, false, null));

            //restrictors :
            //not full diplomacy
            step1.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(2)));
            // There are four restrictors in total, each wrapping a StrategicEventPullingEvent with
            // its own number.
            step1.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(16)));
            step1.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(23)));
            step1.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(40)));
            // Registers the only step of this scenario, carrying every goal, the defeat condition
            // and the restrictors built above.
            AddScenarioStep(step1);
        }
        
        /// <summary>
        /// Walks every ID in _accomplishedGoalsIDs in the collection's order and runs the matching
        /// case. An ID with no case passes through the switch without effect. Cases 1, 2, 5 and 10
        /// change the board through the boardRulesManager argument; the other cases only touch
        /// goals, money or the camera.
        /// </summary>
        protected override void executeCallbacks(BoardRulesManager boardRulesManager)
        {
            foreach (int identifier in _accomplishedGoalsIDs)
            {
                switch (identifier)
                {
                    case 1:
                        // Reveals the first secondary goal, the one that IDs 7 and 8 later
                        // complete or fail.
                        unhideGoal(_currentEnteringWindowDefinition.AnnexGoals[0]);
                        // Removes whatever unit stands on region 68, of any civilization, so the
                        // drop below targets an empty region.
                        if (boardRulesManager.GetUnitForRegion(68) != null)
                        {
                            boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(68));
                        }
                        // A five-subunit army: the shared poquemon instance, two Infanterie, one
                        // Artillerie and one Pretre.
                        Army testPocquemonArriveeArmy = new Army(string.Empty, CivilizationType.Egypte);
                        testPocquemonArriveeArmy.AddSubUnit(poquemon);
                        testPocquemonArriveeArmy.AddSubUnit(new PRIREREN.SubUnits.Infanterie(CivilizationType.Egypte));
                        testPocquemonArriveeArmy.AddSubUnit(new PRIREREN.SubUnits.Infanterie(CivilizationType.Egypte));
                        testPocquemonArriveeArmy.AddSubUnit(new PRIREREN.SubUnits.Artillerie(CivilizationType.Egypte));
                        testPocquemonArriveeArmy.AddSubUnit(new PRIREREN.SubUnits.Pretre(CivilizationType.Egypte));
                        // If the region still cannot take the army after being cleared, an
                        // exception is thrown instead of placing nothing, which stops this
                        // callback run.
                        if (!boardRulesManager.CanDropUnitToRegion(testPocquemonArriveeArmy, 68))
                        {
                            throw new Exception("[ScenarioEgypte4_2] unknow error while dropping poquemon army");
                        }
                        // After the drop, the special noise plays on region 68 and the view is
                        // centred there with .5f, where case 13 uses 1.
                        boardRulesManager.DropUnit(testPocquemonArriveeArmy, 68);
                        boardRulesManager.SendSpecialDropNoiseToVisual(68);
                        boardRulesManager.SendRegionCentringCommandToVisual(68, .5f);
                        break;
                    case 2:
                        // Reveals AnnexGoals[1], which case 10 later completes and case 11 fails.
                        unhideGoal(_currentEnteringWindowDefinition.AnnexGoals[1]);
                        // Clears region 76 the same way case 1 clears 68. Region 76 was given to
                        // Egypt and built at setup.
                        if (boardRulesManager.GetUnitForRegion(76) != null)
                        {
                            boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(76));
                        }
                        // Three subunits: the shared kellops instance, one Pretre and one
                        // Assassin.
                        Army testKellopsArriveeArmy = new Army(string.Empty, CivilizationType.Egypte);
                        testKellopsArriveeArmy.AddSubUnit(kellops);
                        testKellopsArriveeArmy.AddSubUnit(new PRIREREN.SubUnits.Pretre(CivilizationType.Egypte));
                        testKellopsArriveeArmy.AddSubUnit(new PRIREREN.SubUnits.Assassin(CivilizationType.Egypte));
                        // Throws if the army still cannot be dropped on region 76, like case 1
                        // does for region 68.
                        if (!boardRulesManager.CanDropUnitToRegion(testKellopsArriveeArmy, 76))
                        {
                            throw new Exception("[ScenarioEgypte4_2] unknow error while dropping kellops army");
                        }
                        boardRulesManager.DropUnit(testKellopsArriveeArmy, 76);
                        boardRulesManager.SendSpecialDropNoiseToVisual(76);
                        boardRulesManager.SendRegionCentringCommandToVisual(76, .5f);
                        break;
                    case 3:
                        // Reveals AnnexGoals[2] without closing anything.
                        unhideGoal(_currentEnteringWindowDefinition.AnnexGoals[2]);
                        break;
                    case 4:
                        // Credits 10000 to Egypt's finances through EarnMoneyFromEvent.
                        boardRulesManager.GetPlayerForCivilization(CivilizationType.Egypte).Finances.EarnMoneyFromEvent(10000);
                        break;
                    case 5:
                        // Completes AnnexGoals[2] as succeeded before adding the reward units.
                        markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[2], true, boardRulesManager);
                        //4 se soldats mythiques dans un territoire proche du fort, dont un sur la case du fort
                        int soldAt52 = boardRulesManager.GetUnitForRegion(52) != null && boardRulesManager.GetUnitForRegion(52).Civilization != CivilizationType.Egypte ? 0 : (boardRulesManager.GetUnitForRegion(52) == null ? Unit.MAX_SUBUNITS : (Unit.MAX_SUBUNITS-boardRulesManager.GetUnitForRegion(52).SubUnits.Count));
                        int soldAt51 = boardRulesManager.GetUnitForRegion(51) != null && boardRulesManager.GetUnitForRegion(51).Civilization != CivilizationType.Egypte ? 0 : (boardRulesManager.GetUnitForRegion(51) == null ? Unit.MAX_SUBUNITS : (Unit.MAX_SUBUNITS-boardRulesManager.GetUnitForRegion(51).SubUnits.Count));
                        int soldAt60 = boardRulesManager.GetUnitForRegion(60) != null && boardRulesManager.GetUnitForRegion(60).Civilization != CivilizationType.Egypte ? 0 : (boardRulesManager.GetUnitForRegion(60) == null ? Unit.MAX_SUBUNITS : (Unit.MAX_SUBUNITS-boardRulesManager.GetUnitForRegion(60).SubUnits.Count));
                        // Four one-Mythique armies are placed, trying 52, then 51, then 60, and
                        // each drop uses one count. With soldAt52 = 2, soldAt51 = 0 and soldAt60 =
                        // 5, the drops go to 52, 52, 60 and 60. If all three counts are 0, the
                        // four armies are built but none is dropped.
                        for (int i = 0; i < 4; i++)
                        {
                            Army troupeEgypteUnQuartDe2Myth = new Army(string.Empty, CivilizationType.Egypte);
                            troupeEgypteUnQuartDe2Myth.AddSubUnit(new Mythique(CivilizationType.Egypte));
                            // Only drops on region 52 play the special noise. Drops on 51 and 60
                            // are silent.
                            if (soldAt52 > 0)
                            {
                                boardRulesManager.DropUnit(troupeEgypteUnQuartDe2Myth, 52);
                                boardRulesManager.SendSpecialDropNoiseToVisual(52);
                                soldAt52--;
                            }
                            else if (soldAt51 > 0)
                            {
                                boardRulesManager.DropUnit(troupeEgypteUnQuartDe2Myth, 51);
                                soldAt51--;
                            }
                            else if (soldAt60 > 0)
                            {
                                boardRulesManager.DropUnit(troupeEgypteUnQuartDe2Myth, 60);
                                soldAt60--;
                            }
                        }
                        break;
                    case 6:
                        //fail cond objectif faisable
                        markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[2], false, boardRulesManager);
                        break;
                    
                    case 7:
                        // Completes AnnexGoals[0]. The ID 7 trigger that reaches this case also
                        // carries the fort dialog.
                        markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[0], true, boardRulesManager);
                        break;
                    case 8:
                        // Fails AnnexGoals[0], using the same operands as ID 7 with the booleans
                        // swapped.
                        markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[0], false, boardRulesManager);
                        break;
                    
                    case 9:
                        // Reached by both ID 9 triggers, the missing-item path and the
                        // special-location path, and fails AnnexGoals[2].
                        markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[2], false, boardRulesManager);
                        break;
                    
                    case 10:
                        // Completes AnnexGoals[1] before adding two cavalry armies.
                        markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[1], true, boardRulesManager);
                        // Region 66 counts MAX_SUBUNITS when empty, otherwise MAX_SUBUNITS minus
                        // the subunit count of whatever unit is there. Region 71 uses the same
                        // rule as case 5, dropping to 0 when a non-Egyptian unit holds it.
                        int propagandeCase66 = boardRulesManager.GetUnitForRegion(66) == null ? Unit.MAX_SUBUNITS : (Unit.MAX_SUBUNITS-boardRulesManager.GetUnitForRegion(66).SubUnits.Count);
                        int propagandeCase71 = boardRulesManager.GetUnitForRegion(71) != null && boardRulesManager.GetUnitForRegion(71).Civilization != CivilizationType.Egypte ? 0 : (boardRulesManager.GetUnitForRegion(71) == null ? Unit.MAX_SUBUNITS : (Unit.MAX_SUBUNITS-boardRulesManager.GetUnitForRegion(71).SubUnits.Count));
                        // Two one-Cavalerie armies, 66 first and then 71. For example,
                        // propagandeCase66 = 1 and propagandeCase71 = 4 sends one army to each
                        // region. With both counts at 0, neither army is dropped.
                        for (int i = 0; i < 2; i++)
                        {
                            Army troupeEgypteTestRecrut = new Army(string.Empty, CivilizationType.Egypte);
                            troupeEgypteTestRecrut.AddSubUnit(new PRIREREN.SubUnits.Cavalerie(CivilizationType.Egypte));
                            if (propagandeCase66 > 0)
                            {
                                boardRulesManager.DropUnit(troupeEgypteTestRecrut, 66);
                                boardRulesManager.SendSpecialDropNoiseToVisual(66);
                                propagandeCase66--;
                            }
                            else if (propagandeCase71 > 0)
                            {
                                boardRulesManager.DropUnit(troupeEgypteTestRecrut, 71);
                                boardRulesManager.SendSpecialDropNoiseToVisual(71);
                                propagandeCase71--;
                            }
                        }
                        break;
                    
                    case 11:
                        // Fails AnnexGoals[1], the goal that case 10 completes.
                        markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[1], false, boardRulesManager);
                        break;
                    
                    case 12:
                        // Takes no action. Three triggers carry ID 12: two links of the intro
                        // chain and the final goal.
                        break;
                    
                    case 13:
                        // Centres the view on region 68 with 1, just before the link with ID 1
                        // drops poquemon there.
                        boardRulesManager.SendRegionCentringCommandToVisual(68, 1);
                        break;
                    
                    case 14:
                        // Centres the view on region 76 with 1, just before the link with ID 2
                        // drops kellops there.
                        boardRulesManager.SendRegionCentringCommandToVisual(76, 1);
                        break;
                }
            }
        }
    }
}

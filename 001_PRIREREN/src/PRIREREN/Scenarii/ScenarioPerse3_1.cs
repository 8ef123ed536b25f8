/*
 * Sets up one fixed scenario entirely in its constructor. It registers three players on the passed
 * BoardRulesManager, assigns regions and cities, places units and general pools, then builds the
 * entering and victory windows and two ScenarioSteps. Step 1 holds a single dialog goal. Step 2
 * holds triggers chained by passing earlier triggers into later ones, plus one defeat condition
 * and the movement and event restrictors. Seven goals receive particular IDs through
 * SetParticularID, and executeCallbacks maps those IDs, when found in _accomplishedGoalsIDs, onto
 * showing and closing the entering window's annex goals; call order matters because later lookups
 * read state set earlier.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIREREN.Enums;
using PRIREREN.SubUnits;
using UnityEngine;

namespace PRIREREN.Scenarii
{
    #region ScenarioPerse3_1
    /// <summary>
    /// Building an instance changes the board of the BoardRulesManager it is given, since players,
    /// owners, cities and units are written during construction. The class keeps no reference to
    /// that manager; executeCallbacks receives one again as a parameter.
    /// </summary>
    [Serializable]
    public class ScenarioPerse3_1 : Scenario
    {
        #region Constructor
        /// <summary>
        /// The difficulty goes to the base together with the title localization key. The capitals
        /// of Perse, Egypte, Carthage and Rome are read below without being set here, so the
        /// manager must already resolve them.
        /// </summary>
        public ScenarioPerse3_1(Difficulty difficulty, BoardRulesManager boardRulesManager) : base(difficulty, "Scenarios/Perse/1/Title")
        {
            #region Preparation of the game board / Preliminary events

            // Soudtrack
            _startupSoundtrack = new KeyValuePair<int, int>(2, 5);
            // Campaign & scenario IDs
            _scenarioID = 8;
            _isFreeMode = false;
            _humanCivilization = CivilizationType.Perse;
            // Player addition
            Player perse = new Player(0, false, CivilizationType.Perse, "Perse");
            boardRulesManager.BoardState.AddPlayer(perse);
            Player egyptien = new Player(0, true, CivilizationType.Egypte, "Egypte");
            boardRulesManager.BoardState.AddPlayer(egyptien);
            Player grec = new Player(1500, true, CivilizationType.Grece, "Grec");
            boardRulesManager.BoardState.AddPlayer(grec);
            // Gameplay restrictions
            boardRulesManager.DisableFirstTurn();
            // SetCapitalForCivilization must run before every
            // GetCapitalForCivilization(CivilizationType.Grece) call below, so all of them resolve
            // to region 46, from the unit clearing to the city build. The Grece restrictors and
            // the final ownership goal also name 46 directly.
            boardRulesManager.SetDynamicCapitals(true);
            boardRulesManager.SetCapitalForCivilization(CivilizationType.Grece, 46);
          

            // Persian capital + regions belonging to Persia
            boardRulesManager.BoardState.UpdateOwner(boardRulesManager.GetCapitalForCivilization(CivilizationType.Perse), CivilizationType.Perse);
            // Each listed region follows the same two steps: any unit standing on it is removed,
            // then its owner is changed. The null check keeps RemoveUnit from being called on an
            // empty region. Here regions 42, 63, 34 and 54 pass to Perse, and region 63 is later
            // named in an ownership goal for Egypte.
            if(boardRulesManager.GetUnitForRegion(42) != null)
            {
                boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(42));
            }   
            boardRulesManager.BoardState.UpdateOwner(42, CivilizationType.Perse);
            if(boardRulesManager.GetUnitForRegion(63) != null)
            {
                boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(63));
            }
            boardRulesManager.BoardState.UpdateOwner(63, CivilizationType.Perse);
            if(boardRulesManager.GetUnitForRegion(34) != null)
            {
                boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(34));
            }
            boardRulesManager.BoardState.UpdateOwner(34, CivilizationType.Perse);
            if(boardRulesManager.GetUnitForRegion(54) != null)
            {
                boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(54));
            }
            boardRulesManager.BoardState.UpdateOwner(54, CivilizationType.Perse);
            // The city is looked up only after the ownership change and is used without a null
            // check, so the capital region must hold a city. Build followed by three Upgrade calls
            // is the same sequence given to the Egyptian capital and to region 41.
            City per = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Perse));
            per.Build();
            per.Upgrade();
            per.Upgrade();
            per.Upgrade();

            // Egyptian capital + regions belonging to Egypt
            boardRulesManager.BoardState.UpdateOwner(boardRulesManager.GetCapitalForCivilization(CivilizationType.Egypte), CivilizationType.Egypte);
            // Uses the same clear-then-assign pattern as for Persia, giving regions 68, 76, 73 and
            // 78 to Egypte.
            if(boardRulesManager.GetUnitForRegion(68) != null)
            {
                boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(68));
            }
            boardRulesManager.BoardState.UpdateOwner(68, CivilizationType.Egypte);
            if(boardRulesManager.GetUnitForRegion(76) != null)
            {
                boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(76));
            }
            boardRulesManager.BoardState.UpdateOwner(76, CivilizationType.Egypte);
            if(boardRulesManager.GetUnitForRegion(73) != null)
            {
                boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(73));
            }
            boardRulesManager.BoardState.UpdateOwner(73, CivilizationType.Egypte);
            if(boardRulesManager.GetUnitForRegion(78) != null)
            {
                boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(78));
            }
            boardRulesManager.BoardState.UpdateOwner(78, CivilizationType.Egypte);
            City gyp = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Egypte));
            gyp.Build();
            gyp.Upgrade();
            gyp.Upgrade();
            gyp.Upgrade();

            // Greek capital + surrounding regions
            if(boardRulesManager.GetUnitForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Grece)) != null)
            {
                // The Greek capital, region 46 after the earlier SetCapitalForCivilization call,
                // is cleared of any unit before its owner is set. The placement loop later puts
                // grec2Army on it.
                boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Grece)));
            }
            boardRulesManager.BoardState.UpdateOwner(boardRulesManager.GetCapitalForCivilization(CivilizationType.Grece), CivilizationType.Grece);
            // Regions 41, 26, 32 and 59 are cleared and given to CivilizationType.Egypte. The
            // placement loop then puts the Greek hero army on 41 and Greek armies on 26, 32 and
            // 59. Step 2 has Perse ownership goals for 26, 41 and 59.
            if(boardRulesManager.GetUnitForRegion(41) != null)
            {
                boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(41));
            }
            boardRulesManager.BoardState.UpdateOwner(41, CivilizationType.Egypte);
            if(boardRulesManager.GetUnitForRegion(26) != null)
            {
                boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(26));
            }
            boardRulesManager.BoardState.UpdateOwner(26, CivilizationType.Egypte);
            if(boardRulesManager.GetUnitForRegion(32) != null)
            {
                boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(32));
            }
            boardRulesManager.BoardState.UpdateOwner(32, CivilizationType.Egypte);
            if (boardRulesManager.GetUnitForRegion(59) != null)
            {
                boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(59));
            }
            boardRulesManager.BoardState.UpdateOwner(59, CivilizationType.Egypte);
            // The Greek capital gets one Upgrade fewer than the Persian and Egyptian capitals and
            // receives UpgradeDefense(6) instead.
            City g = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Grece));
            g.Build();
            g.Upgrade();
            g.Upgrade();
            g.UpgradeDefense(6);

            // Bases : 41 : size 3 ; 26 : size 2 with 6 defense points
            City ra = boardRulesManager.BoardState.CityForRegion(41);
            // CityForRegion(41) is used without a null check, so region 41 must hold a city. It is
            // built like the Persian capital, with three upgrades.
            ra.Build();
            ra.Upgrade();
            ra.Upgrade();
            ra.Upgrade();
            // Region 26 mirrors the Greek capital build: two upgrades and then UpgradeDefense(6).
            City br = boardRulesManager.BoardState.CityForRegion(26);
            br.Build();
            br.Upgrade();
            br.Upgrade();
            br.UpgradeDefense(6);

            // Barbarians
            boardRulesManager.BoardState.CreateBarbarianArmyAtRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Carthage));
            // Together with the line above, this puts barbarian armies on the capitals of Carthage
            // and Rome. Neither civilization gets a Player here, so their capital regions must
            // already be known to the manager.
            boardRulesManager.BoardState.CreateBarbarianArmyAtRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Rome));           

            // Units placing
            List<Unit> unitsList = new List<Unit>();
            // Entries pair by index with unitsList, so both orders must stay in step. Persian hero
            // army goes to 56, Persian ship to 53, Egyptian hero army to 70, Greek hero army to
            // 41, grecArmy to 26, grec2Army to 46, grec3Army to 32, grec4Army to 59 and the Greek
            // ship to 49. Region 56 is also the one watched by the defeat condition.
            int[] provinces = { 56, 53, 70, 41, 26, 46, 32, 59, 49 };
            // The three Hero objects stay in locals because step 2 refers to them directly. Their
            // NamePath values name dialog speakers, and heroPerse is the sub unit passed to the
            // item possession and location reaching triggers.
            Hero heroPerse = new Hero(CivilizationType.Perse);
            // "Hero " + (0) evaluates to "Hero 0", so all three hero armies carry the same name.
            Army heroPerseArmy = new Army("Hero " + (0), heroPerse.Civilization);
            heroPerseArmy.AddSubUnit(heroPerse);
            heroPerseArmy.AddSubUnit(new Eclaireur(CivilizationType.Perse));
            unitsList.Add(heroPerseArmy);
            // The Persian ship is placed with no sub unit added, while the Greek ship below
            // carries one Cavalerie.
            Ship persShip = new Ship(string.Empty, CivilizationType.Perse);
            unitsList.Add(persShip);
            Hero heroEgyptien = new Hero(CivilizationType.Egypte);
            Army heroEgyptienArmy = new Army("Hero " + (0), heroEgyptien.Civilization);
            heroEgyptienArmy.AddSubUnit(heroEgyptien);
            heroEgyptienArmy.AddSubUnit(new Eclaireur(CivilizationType.Egypte));
            unitsList.Add(heroEgyptienArmy);
            Hero heroGrec = new Hero(CivilizationType.Grece);
            Army heroGrecArmy = new Army("Hero " + (0), heroGrec.Civilization);
            heroGrecArmy.AddSubUnit(heroGrec);
            unitsList.Add(heroGrecArmy);
            // The plain Greek armies take their civilization from heroGrec.Civilization and
            // string.Empty as their name. Their sub units name CivilizationType.Grece directly.
            Army grecArmy = new Army(string.Empty, heroGrec.Civilization);
            grecArmy.AddSubUnit(new Cavalerie(CivilizationType.Grece));
            grecArmy.AddSubUnit(new Artillerie(CivilizationType.Grece));
            grecArmy.AddSubUnit(new Mythique(CivilizationType.Grece));
            grecArmy.AddSubUnit(new Pretre(CivilizationType.Grece));
            grecArmy.AddSubUnit(new Assassin(CivilizationType.Grece));
            unitsList.Add(grecArmy);
            Army grec2Army = new Army(string.Empty, heroGrec.Civilization);
            grec2Army.AddSubUnit(new Cavalerie(CivilizationType.Grece));
            grec2Army.AddSubUnit(new Cavalerie(CivilizationType.Grece));
            grec2Army.AddSubUnit(new Artillerie(CivilizationType.Grece));
            grec2Army.AddSubUnit(new Pretre(CivilizationType.Grece));
            unitsList.Add(grec2Army);
            Army grec3Army = new Army(string.Empty, heroGrec.Civilization);
            grec3Army.AddSubUnit(new Cavalerie(CivilizationType.Grece));
            unitsList.Add(grec3Army);
            Army grec4Army = new Army(string.Empty, heroGrec.Civilization);
            grec4Army.AddSubUnit(new Cavalerie(CivilizationType.Grece));
            unitsList.Add(grec4Army);
            // This is the only Greek Ship in unitsList. The Greek ship goals in step 2 count ships
            // by type and by CivilizationType.Grece.
            Ship grecShip = new Ship(string.Empty, CivilizationType.Grece);
            grecShip.AddSubUnit(new Cavalerie(CivilizationType.Grece));
            unitsList.Add(grecShip);
            
            // The loop runs over unitsList.Count and indexes provinces with the same i. With nine
            // units and nine provinces each unit gets one region, but a unit added without a
            // matching province throws IndexOutOfRangeException.
            for (int i = 0; i < unitsList.Count; i++)
            {
                boardRulesManager.BoardState.AddUnit(unitsList[i], provinces[i]);
            }

            // Generals - Grec, Perse & Egyptien
            VDLM grecVDLM = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Grece));
            grecVDLM.GeneralToSoldList.Add(new General0(CivilizationType.Grece));
            grecVDLM.GeneralToSoldList.Add(new General1(CivilizationType.Grece));
            grecVDLM.GeneralToSoldList.Add(new General2(CivilizationType.Grece));
            grecVDLM.GeneralToSoldList.Add(new General3(CivilizationType.Grece));
            grecVDLM.GeneralToSoldList.Add(new General4(CivilizationType.Grece));

            // persVDLM stays in a local because its NamePath names the speaker of several step 2
            // dialogs.
            VDLM persVDLM = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Perse));
            persVDLM.GeneralToSoldList.Add(new General0(CivilizationType.Perse));
            persVDLM.GeneralToSoldList.Add(new General1(CivilizationType.Perse));
            persVDLM.GeneralToSoldList.Add(new General2(CivilizationType.Perse));
            persVDLM.GeneralToSoldList.Add(new General3(CivilizationType.Perse));
            persVDLM.GeneralToSoldList.Add(new General4(CivilizationType.Perse));

            VDLM egyVDLM = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Egypte));
            egyVDLM.GeneralToSoldList.Add(new General0(CivilizationType.Egypte));
            egyVDLM.GeneralToSoldList.Add(new General1(CivilizationType.Egypte));
            egyVDLM.GeneralToSoldList.Add(new General2(CivilizationType.Egypte));
            egyVDLM.GeneralToSoldList.Add(new General3(CivilizationType.Egypte));
            egyVDLM.GeneralToSoldList.Add(new General4(CivilizationType.Egypte));

            #endregion

            #region Visual UI part 
            // Mission win conditions
            List<VisualGoalContainer> misc = new List<VisualGoalContainer>();
            // Keep this order stable: the list is passed to both windows after the main goals, and
            // executeCallbacks addresses AnnexGoals by index 0, 1 and 2. The first entry is
            // created with false as its second argument, the other two with true.
            misc.Add(new VisualGoalContainer("Scenarios/Perse/1/DispensableObjective/1", false, 6000));
            misc.Add(new VisualGoalContainer("Scenarios/Perse/1/DispensableObjective/2", true, 4000));
            misc.Add(new VisualGoalContainer("Scenarios/Perse/1/DispensableObjective/3", true, 7000));

            // A single main goal with 0 as its last argument; the same list object is given to
            // both windows.
            List<VisualGoalContainer> vMainGoals = new List<VisualGoalContainer>();
            vMainGoals.Add(new VisualGoalContainer("Scenarios/Perse/1/MainObjective", false, 0));
            // The entering and victory windows share the visual path, vMainGoals and misc.
            // MissionTitleLocalizationID comes from the base Scenario.
            _currentEnteringWindowDefinition = new QuestWindowDefinition(MissionTitleLocalizationID, "Scenarios/Perse/1/Annex", "Windows/InGameCampaignWindows/Perse/visual_1", vMainGoals, misc, "Scenarios/Perse/1/FailureMessage");
            _victoryWindowDefinition = new MissionClearedWindowDefinition("Windows/InGameCampaignWindows/Perse/visual_1", "Scenarios/Dialog/Perse/1/Victory", vMainGoals, misc);

            #endregion

            #region First scenario step
            // Scenario step 1 : introduction dialog
            ScenarioStep scenarioStep1 = new ScenarioStep();

            // Goal 1 : little discuss
            List<DialogDefinition> discuss = new List<DialogDefinition>();
           
            // Within every dialog list in this constructor, the last argument alternates true and
            // false between consecutive lines. heroPerse.NamePath supplies the hero's speaker
            // name, while generals use a fixed localization key.
            discuss.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/1/1", "Dialog/Perse/Schizo_standard", heroPerse.NamePath, true));
            discuss.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/1/2", "Dialog/Perse/General4_standard", "Perse/General4/Name", false));
            discuss.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/1/3", "Dialog/Perse/Schizo_interrogative", heroPerse.NamePath, true));
            discuss.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/1/4", "Dialog/Perse/General4_humiliated", "Perse/General4/Name", false));
            discuss.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/1/5", "Dialog/Perse/Schizo_standard", heroPerse.NamePath, true));
            // goal1 uses the same GameRunningTrigger arguments as switch1 in step 2, but carries
            // the opening dialog.
            GameRunningTrigger goal1 = new GameRunningTrigger(true, false, discuss);

            // Scenario step #1
            scenarioStep1.AddSingleGoal(goal1);

            // Steps are added in the order they are built, step 1 before step 2.
            AddScenarioStep(scenarioStep1);
            #endregion

            #region Second scenario step
            // Scenario step 2
            ScenarioStep scenarioStep2 = new ScenarioStep();

            // Switch
            GameRunningTrigger switch1 = new GameRunningTrigger(true, false, null);
            // switch1 carries no dialog; its only use beyond this step is as the first argument of
            // switch5.
            scenarioStep2.AddSingleGoal(switch1);

            // Goal 1 : Egyptien prend 66/Zgeni
            List<DialogDefinition> success = new List<DialogDefinition>();
            success.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/2/1", "Dialog/Egypte/Dhan_standard", heroEgyptien.NamePath, true));
            success.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/2/2", "Dialog/Egypte/Kellops_standard", "Egypte/General4/Name", false));
            success.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/2/3", "Dialog/Egypte/Dhan_happy", heroEgyptien.NamePath, true));
            // Each ownership goal gets its own newly created civilization list and dialog list.
            // The variables are reassigned, not cleared, before the next goal.
            List<CivilizationType> civilizationsList = new List<CivilizationType>();
            civilizationsList.Add(CivilizationType.Egypte);
            // Region 66 appears twice in step 2: here with Egypte listed, and in switch12 with
            // Perse listed.
            TerritoryOwnershipTrigger goal2 = new TerritoryOwnershipTrigger(civilizationsList, false, 66, true, true, success);
            scenarioStep2.AddSingleGoal(goal2);

            // Goal 2 : Egyptien prend 63/Spiel
            success = new List<DialogDefinition>();
            success.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/3/1", "Dialog/Egypte/Dhan_standard", heroEgyptien.NamePath, true));
            success.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/3/2", "Dialog/Perse/Schizo_angry", heroPerse.NamePath, false));
            civilizationsList = new List<CivilizationType>();
            civilizationsList.Add(CivilizationType.Egypte);
            // Region 63 is one the constructor gave to Perse at setup, while this goal lists
            // Egypte.
            TerritoryOwnershipTrigger goal3 = new TerritoryOwnershipTrigger(civilizationsList, false, 63, true, true, success);
            scenarioStep2.AddSingleGoal(goal3);

            // Goal 3 : Persan prend 26/Stdym
            success = new List<DialogDefinition>();
            success.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/4/1", "Dialog/Perse/Schizo_standard", heroPerse.NamePath, true));
            success.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/4/2", "Dialog/Perse/General4_humiliated", "Perse/General4/Name", false));
            success.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/4/3", "Dialog/Grece/Vival_angry", heroGrec.NamePath, true));
            success.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/4/4", "Dialog/Perse/Schizo_happy", heroPerse.NamePath, false));
            success.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/4/5", "Dialog/Grece/Vival_angry", heroGrec.NamePath, true));
            civilizationsList = new List<CivilizationType>();
            civilizationsList.Add(CivilizationType.Perse);
            // Region 26 was given to Egypte at setup and holds grecArmy and a city with
            // UpgradeDefense(6). This goal lists Perse.
            TerritoryOwnershipTrigger goal4 = new TerritoryOwnershipTrigger(civilizationsList, false, 26, true, true, success);
            scenarioStep2.AddSingleGoal(goal4);

            // Goal 4 : Persan prend 41/Ra
            success = new List<DialogDefinition>();
            success.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/5/1", "Dialog/Perse/Schizo_happy", heroPerse.NamePath, true));
            success.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/5/2", "Dialog/Grece/Vival_angry", heroGrec.NamePath, false));
            success.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/5/3", "Dialog/Perse/Schizo_interrogative", heroPerse.NamePath, true));
            success.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/5/4", "Dialog/Grece/Vival_sad", heroGrec.NamePath, false));
            civilizationsList = new List<CivilizationType>();
            civilizationsList.Add(CivilizationType.Perse);
            // Region 41 was given to Egypte at setup and holds the Greek hero army and the
            // three-upgrade city.
            TerritoryOwnershipTrigger goal5 = new TerritoryOwnershipTrigger(civilizationsList, false, 41, true, true, success);
            scenarioStep2.AddSingleGoal(goal5);

            // Goal 6 : Persan prend 59/Ktos
            success = new List<DialogDefinition>();
            success.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/6/1", "Dialog/Perse/General4_standard", "Perse/General4/Name", true));
            success.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/6/2", "Dialog/Perse/Schizo_interrogative", heroPerse.NamePath, false));
            civilizationsList = new List<CivilizationType>();
            civilizationsList.Add(CivilizationType.Perse);
            // Region 59 was given to Egypte at setup and holds grec4Army.
            TerritoryOwnershipTrigger goal6 = new TerritoryOwnershipTrigger(civilizationsList, false, 59, true, true, success);
            scenarioStep2.AddSingleGoal(goal6);

            // Switch
            discuss = new List<DialogDefinition>();
            discuss.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/11/1", "Dialog/Perse/Azar_happy", persVDLM.NamePath, true));
            // switch2 watches item 7 on heroPerse and gets ID 2, which executeCallbacks turns into
            // showing AnnexGoals[1] and marking it succeeded. Item 7 is also watched by switch4
            // and switch16 with other flags. switch2 itself feeds goal11, switch8 and switch9,
            // each time flagged false.
            ItemPossessionTrigger switch2 = new ItemPossessionTrigger(7, heroPerse, CivilizationType.Perse, true, true, true, discuss);
            switch2.SetParticularID(2);
            scenarioStep2.AddSingleGoal(switch2);

            // Switch
            ItemDisponibilityAtSpecialLocationTrigger switch3 = new ItemDisponibilityAtSpecialLocationTrigger(5, false, true, null);
            // switch3 feeds goal10 flagged true and switch6 flagged false. Its first argument 5 is
            // the same number goal8 passes as its region.
            scenarioStep2.AddSingleGoal(switch3);

            // Switch
            ItemPossessionTrigger switch4 = new ItemPossessionTrigger(7, heroPerse, CivilizationType.Perse, false, false, true, null);
            // switch4 watches the same item 7 as switch2, but with false for its first two flags,
            // and feeds only switch6.
            scenarioStep2.AddSingleGoal(switch4);

            // Switch
            TurnNumberAfterGoalSwitchTrigger switch5 = new TurnNumberAfterGoalSwitchTrigger(switch1, 2, CivilizationType.Perse, true, true, null);
            // switch5 takes switch1, the value 2 and Perse, and feeds only goal10.
            scenarioStep2.AddSingleGoal(switch5);

            // Goal 10 : Validation sur territoire neutre : 22/Tshng
            discuss = new List<DialogDefinition>();
            discuss.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/7/1", "Dialog/Perse/Azar_happy", persVDLM.NamePath, true));
            discuss.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/7/2", "Dialog/Perse/Schizo_standard", heroPerse.NamePath, false));
            discuss.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/7/3", "Dialog/Perse/Azar_interrogative", persVDLM.NamePath, true));
            discuss.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/7/4", "Dialog/Perse/Schizo_standard", heroPerse.NamePath, false));
            discuss.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/7/5", "Dialog/Perse/Azar_happy", persVDLM.NamePath, true));
            discuss.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/7/6", "Dialog/Perse/Schizo_interrogative", heroPerse.NamePath, false));
            discuss.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/7/7", "Dialog/Perse/Azar_standard", persVDLM.NamePath, true));
            discuss.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/7/8", "Dialog/Perse/Schizo_angry", heroPerse.NamePath, false));
            // goal10 combines switch5 and switch3 and gets ID 1, so executeCallbacks shows
            // AnnexGoals[1] but leaves it open. ID 2 later closes it as success, or ID 6 as
            // failure. goal10 also feeds switch7, switch8 and switch9.
            CombinativeAccomplishedGoalsTrigger goal10 = new CombinativeAccomplishedGoalsTrigger(switch5, true, switch3, true, false, true, true, discuss);
            goal10.SetParticularID(1);
            scenarioStep2.AddSingleGoal(goal10);

            // Goal 11 : Persan prend 80/Sprd
            discuss = new List<DialogDefinition>();
            discuss.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/10/1", "Dialog/Perse/Azar_interrogative", persVDLM.NamePath, true));
            // The chain builds bottom-up: switch6 combines switch4 with switch3 flagged false, and
            // switch7 combines goal10 with switch6. goal11 then combines switch7 with switch2
            // flagged false. Only goal11 carries the dialog built above and ID 6, which marks
            // AnnexGoals[1] as failed.
            CombinativeAccomplishedGoalsTrigger switch6 = new CombinativeAccomplishedGoalsTrigger(switch4, true, switch3, false, false, true, true, null);
            scenarioStep2.AddSingleGoal(switch6);
            CombinativeAccomplishedGoalsTrigger switch7 = new CombinativeAccomplishedGoalsTrigger(goal10, true, switch6, true, false, true, true, null);
            scenarioStep2.AddSingleGoal(switch7);
            CombinativeAccomplishedGoalsTrigger goal11 = new CombinativeAccomplishedGoalsTrigger(switch7, true, switch2, false, false, true, true, discuss);
            goal11.SetParticularID(6);
            scenarioStep2.AddSingleGoal(goal11);

            // Goal 7 : Validation sur territoire neutre : 19/Dpris
            discuss = new List<DialogDefinition>();
            discuss.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/8/1", "Dialog/Perse/Azar_standard", persVDLM.NamePath, true));
            // goal7 passes null where goal8 passes heroPerse, and it has no dialog. The dialog
            // built above goes to goal20, which combines switch8 with goal7.
            SubUnitPresenceAtTerritoryTrigger goal7 = new SubUnitPresenceAtTerritoryTrigger(null, CivilizationType.Perse, 19, false, false, true, null);
            scenarioStep2.AddSingleGoal(goal7);
            // switch8 and switch9 are created with identical arguments but as separate instances.
            // Each feeds only one combined goal: switch8 goes to goal20 and switch9 to goal21.
            CombinativeAccomplishedGoalsTrigger switch8 = new CombinativeAccomplishedGoalsTrigger(goal10, true, switch2, false, false, false, true, null);
            scenarioStep2.AddSingleGoal(switch8);
            CombinativeAccomplishedGoalsTrigger goal20 = new CombinativeAccomplishedGoalsTrigger(switch8, true, goal7, true, false, true, true, discuss);
            scenarioStep2.AddSingleGoal(goal20);

            // Goal 8 : Heis atteint territoire neutre 5/Rzgyh avec "Plan d'attaque"
            discuss = new List<DialogDefinition>();
            discuss.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/9/1", "Dialog/Perse/Azar_standard", persVDLM.NamePath, true));
            // goal8 watches heroPerse for Perse at region 5 and carries no dialog. goal21 combines
            // it with switch9 and shows the dialog.
            SpecialLocationReachingWithSpecificSubUnitSwitchTrigger goal8 = new SpecialLocationReachingWithSpecificSubUnitSwitchTrigger(heroPerse, CivilizationType.Perse, false, 5, true, true, null);
            scenarioStep2.AddSingleGoal(goal8);
            CombinativeAccomplishedGoalsTrigger switch9 = new CombinativeAccomplishedGoalsTrigger(goal10, true, switch2, false, false, false, true, null);
            scenarioStep2.AddSingleGoal(switch9);
            CombinativeAccomplishedGoalsTrigger goal21 = new CombinativeAccomplishedGoalsTrigger(switch9, true, goal8, true, true, true, true, discuss);
            scenarioStep2.AddSingleGoal(goal21);
            
            // Goal 13 : Token 31 obtenu
            discuss = new List<DialogDefinition>();
            discuss.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/15/1", "Dialog/Perse/Infanterie_standard", "Perse/Infanterie/Name", true));
            // goal13 watches item 31 on heroPerse and gets ID 3, which shows AnnexGoals[2] and
            // marks it succeeded. It also feeds switch13 and goal16, flagged false in both.
            ItemPossessionTrigger goal13 = new ItemPossessionTrigger(31, heroPerse, CivilizationType.Perse, true, true, true, discuss);
            goal13.SetParticularID(3);
            scenarioStep2.AddSingleGoal(goal13);

            // Switch
            ItemDisponibilityAtSpecialLocationTrigger switch10 = new ItemDisponibilityAtSpecialLocationTrigger(80, false, true, null);
            // switch10 passes 80, the same number goal15 uses as its region. It feeds goal14
            // flagged true and switch14 flagged false.
            scenarioStep2.AddSingleGoal(switch10);

            // Switch
            ItemPossessionTrigger switch11 = new ItemPossessionTrigger(31, heroPerse, CivilizationType.Perse, false, false, true, null);
            // switch11 watches item 31 like goal13, but with false for its first two flags, and
            // feeds only switch14.
            scenarioStep2.AddSingleGoal(switch11);

            // Switch
            List<CivilizationType> civilizationsListGoal13 = new List<CivilizationType>();
            civilizationsListGoal13.Add(CivilizationType.Perse);
            // This uses its own list local; switch12 lists Perse for region 66, the region goal2
            // watches with Egypte listed.
            TerritoryOwnershipTrigger switch12 = new TerritoryOwnershipTrigger(civilizationsListGoal13, false, 66, true, true, null);
            scenarioStep2.AddSingleGoal(switch12);
            
            // Goal 14 : Validation sur territoire neutre : 18/Abhr, carte
            discuss = new List<DialogDefinition>();
            discuss.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/12/1", "Dialog/Perse/Infanterie_standard", "Perse/Infanterie/Name", true));
            discuss.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/12/2", "Dialog/Perse/Schizo_standard", heroPerse.NamePath, false));
            discuss.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/12/3", "Dialog/Perse/Infanterie_standard", "Perse/Infanterie/Name", true));
            discuss.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/12/4", "Dialog/Perse/Schizo_angry", heroPerse.NamePath, false));
            discuss.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/12/5", "Dialog/Perse/Infanterie_standard", "Perse/Infanterie/Name", true));
            discuss.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/12/6", "Dialog/Perse/Schizo_interrogative", heroPerse.NamePath, false));
            discuss.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/12/7", "Dialog/Perse/Infanterie_standard", "Perse/Infanterie/Name", true));
            discuss.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/12/8", "Dialog/Perse/Schizo_traitor", heroPerse.NamePath, false));
            // goal14 combines switch10 and switch12 and gets ID 4. AnnexGoals[2] is shown but left
            // open until ID 3 marks it succeeded or ID 7 marks it failed.
            CombinativeAccomplishedGoalsTrigger goal14 = new CombinativeAccomplishedGoalsTrigger(switch10, true, switch12, true, false, true, true, discuss);
            goal14.SetParticularID(4);
            scenarioStep2.AddSingleGoal(goal14);

            // Goal 15 : Heis atteint territoire neutre 80/Sprd avec "Carte"
            discuss = new List<DialogDefinition>();
            discuss.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/13/1", "Dialog/Perse/Infanterie_panic", "Perse/Infanterie/Name", true));
            discuss.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/13/2", "Dialog/Perse/Schizo_standard", heroPerse.NamePath, false));
            // goal15 is the location part and carries no dialog. goal22 shows the dialog by
            // combining goal15 with switch13, which itself combines goal14 with goal13 flagged
            // false.
            SpecialLocationReachingWithSpecificSubUnitSwitchTrigger goal15 = new SpecialLocationReachingWithSpecificSubUnitSwitchTrigger(heroPerse, CivilizationType.Perse, false, 80, true, true, null);
            scenarioStep2.AddSingleGoal(goal15);
            CombinativeAccomplishedGoalsTrigger switch13 = new CombinativeAccomplishedGoalsTrigger(goal14, true, goal13, false, false, false, true, null);
            scenarioStep2.AddSingleGoal(switch13);
            CombinativeAccomplishedGoalsTrigger goal22 = new CombinativeAccomplishedGoalsTrigger(switch13, true, goal15, true, true, true, true, discuss);
            scenarioStep2.AddSingleGoal(goal22);

            // Goal 12 : Validation sur territoire neutre : 18/Abhr, carte, tokens 20 et 30
            discuss = new List<DialogDefinition>();
            discuss.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/14/1", "Dialog/Perse/Infanterie_standard", "Perse/Infanterie/Name", true));
            // switch14 combines switch10 flagged false with switch11, and switch15 combines
            // switch14 with goal14. goal16 then combines switch15 with goal13 flagged false and
            // carries ID 7, which marks AnnexGoals[2] as failed.
            CombinativeAccomplishedGoalsTrigger switch14 = new CombinativeAccomplishedGoalsTrigger(switch10, false, switch11, true, false, true, true, null);
            scenarioStep2.AddSingleGoal(switch14);
            CombinativeAccomplishedGoalsTrigger switch15 = new CombinativeAccomplishedGoalsTrigger(switch14, true, goal14, true, false, true, true, null);
            scenarioStep2.AddSingleGoal(switch15);
            CombinativeAccomplishedGoalsTrigger goal16 = new CombinativeAccomplishedGoalsTrigger(switch15, true, goal13, false, false, true, true, discuss);
            goal16.SetParticularID(7);
            scenarioStep2.AddSingleGoal(goal16);

            // Goal 17 : plus aucun bateau grec sur le plateau
            discuss = new List<DialogDefinition>();
            discuss.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/19/1", "Dialog/Perse/Schizo_interrogative", heroPerse.NamePath, true));
            // goal17 compares the number of Grece units of typeof(Ship) with 0 and gets ID 5. That
            // ID marks AnnexGoals[0] succeeded without a separate show call.
            UnitsNumberOnBoardTrigger goal17 = new UnitsNumberOnBoardTrigger(0, true, typeof(Ship), CivilizationType.Grece, true, true, discuss);
            goal17.SetParticularID(5);
            scenarioStep2.AddSingleGoal(goal17);

            // Goal 18 : 1 bateau grec detruit
            discuss = new List<DialogDefinition>();
            discuss.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/16/1", "Dialog/Perse/General4_standard", "Perse/General4/Name", true));
            discuss.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/16/2", "Dialog/Perse/Schizo_happy", heroPerse.NamePath, false));
            discuss.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/16/3", "Dialog/Perse/General4_happy", "Perse/General4/Name", true));
            // goal18 counts 1 with Perse, then Grece, and has no dialog of its own. goal19 wraps
            // it and shows the dialog, so the count and the dialog are two separate goals.
            ShipDestructionMeter goal18 = new ShipDestructionMeter(1, CivilizationType.Perse, CivilizationType.Grece, true, true, null);
            scenarioStep2.AddSingleGoal(goal18);
            ScenarioGoalAccomplishedTrigger goal19 = new ScenarioGoalAccomplishedTrigger(goal18, true, true, true, discuss);
            scenarioStep2.AddSingleGoal(goal19);

            // Goal 19 : 2 bateaux grecs detruits + 'Journal'
            ItemPossessionTrigger switch16 = new ItemPossessionTrigger(7, heroPerse, CivilizationType.Perse, true, false, true, null);
            scenarioStep2.AddSingleGoal(switch16);
            // switch17 uses the same meter with 2 instead of 1. goal17Pers and goal17Bis below
            // both combine switch16 with switch17; they differ only in switch16's flag, true or
            // false, and in their dialogs.
            ShipDestructionMeter switch17 = new ShipDestructionMeter(2, CivilizationType.Perse, CivilizationType.Grece, true, true, null);
            scenarioStep2.AddSingleGoal(switch17);
            discuss = new List<DialogDefinition>();
            discuss.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/18/1", "Dialog/Perse/Schizo_standard", heroPerse.NamePath, true));
            discuss.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/18/2", "Dialog/Perse/Azar_standard", persVDLM.NamePath, false));
            CombinativeAccomplishedGoalsTrigger goal17Pers = new CombinativeAccomplishedGoalsTrigger(switch16, true, switch17, true, false, true, true, discuss);
            scenarioStep2.AddSingleGoal(goal17Pers);

            // Goal 19 : 2 bateaux grecs detruits
            discuss = new List<DialogDefinition>();
            discuss.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/17/1", "Dialog/Perse/General4_standard", "Perse/General4/Name", true));
            discuss.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/17/2", "Dialog/Perse/Schizo_angry", heroPerse.NamePath, false));
            CombinativeAccomplishedGoalsTrigger goal17Bis = new CombinativeAccomplishedGoalsTrigger(switch16, false, switch17, true, false, true, true, discuss);
            scenarioStep2.AddSingleGoal(goal17Bis);
             
            // Switch
            ScenarioSwitch switch18 = new ScenarioSwitch(new UnitDisplacementEvent(0, 50, CivilizationType.Perse, null), true, null);
            scenarioStep2.AddSingleGoal(switch18);
            // switch18 and switch19 each wrap a UnitDisplacementEvent for Perse with 0 first and
            // 50 or 62 second. Here they are added as goals through ScenarioSwitch, not as
            // restrictors.
            ScenarioSwitch switch19 = new ScenarioSwitch(new UnitDisplacementEvent(0, 62, CivilizationType.Perse, null), true, null);
            scenarioStep2.AddSingleGoal(switch19);

            // Click on end turn
            discuss = new List<DialogDefinition>();
            discuss.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/20/1", "Dialog/Perse/General4_standard", "Perse/General4/Name", true));
            discuss.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/20/2", "Dialog/Grece/Vival_angry", heroGrec.NamePath, false));
            discuss.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/20/3", "Dialog/Perse/Schizo_happy", heroPerse.NamePath, true));
            // switch20 and switch21 take switch18 and switch19 with their flags swapped. Both
            // share the same dialog list instance built just above.
            CombinativeAccomplishedGoalsTrigger switch20 = new CombinativeAccomplishedGoalsTrigger(switch18, true, switch19, false, false, true, true, discuss);
            scenarioStep2.AddSingleGoal(switch20);
            CombinativeAccomplishedGoalsTrigger switch21 = new CombinativeAccomplishedGoalsTrigger(switch18, false, switch19, true, false, true, true, discuss);
            scenarioStep2.AddSingleGoal(switch21);
           
            // Switch
            ScenarioSwitch switch22 = new ScenarioSwitch(new UnitDisplacementEvent(0, 49, CivilizationType.Perse, null), true, null);
            // switch22 and switch23 follow the switch18 pattern with 49 and 35. Region 49 is also
            // where the Greek ship starts.
            scenarioStep2.AddSingleGoal(switch22);
            
            // Switch
            ScenarioSwitch switch23 = new ScenarioSwitch(new UnitDisplacementEvent(0, 35, CivilizationType.Perse, null), true, null);
            scenarioStep2.AddSingleGoal(switch23);

            // Click on end turn
            discuss = new List<DialogDefinition>();
            discuss.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/21/1", "Dialog/Grece/Vival_angry", heroGrec.NamePath, true));
            discuss.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/21/2", "Dialog/Perse/Schizo_happy", heroPerse.NamePath, false));
            discuss.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/21/3", "Dialog/Grece/Vival_angry", heroGrec.NamePath, true));
            discuss.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/21/4", "Dialog/Perse/Schizo_interrogative", heroPerse.NamePath, false));
            // Same swapped-flag pair as switch20 and switch21, built on switch22 and switch23 and
            // sharing one dialog list.
            CombinativeAccomplishedGoalsTrigger switch24 = new CombinativeAccomplishedGoalsTrigger(switch22, true, switch23, false, false, true, true, discuss);
            scenarioStep2.AddSingleGoal(switch24);
            CombinativeAccomplishedGoalsTrigger switch25 = new CombinativeAccomplishedGoalsTrigger(switch22, false, switch23, true, false, true, true, discuss);
            scenarioStep2.AddSingleGoal(switch25);

            // Goal 20 : Persan prend 46, capitale grecque
            List<CivilizationType> civilizationsListDefeat = new List<CivilizationType>();
            civilizationsListDefeat.Add(CivilizationType.Perse);
            // This is the only goal created inline, without a local and without a dialog, and with
            // false as its fifth argument. It names region 46, the Greek capital set at the top.
            scenarioStep2.AddSingleGoal(new TerritoryOwnershipTrigger(civilizationsListDefeat, false, 46, true, false, null));
            // Military Loss Condition
            List<CivilizationType> civilizationsListLoss = new List<CivilizationType>();
            civilizationsListLoss.Add(CivilizationType.Grece);
            civilizationsListLoss.Add(CivilizationType.Egypte);
            // This is the only defeat condition: region 56, where the Persian hero army starts,
            // with Grece and Egypte listed. It is also the only ownership trigger here with true
            // as its second argument.
            scenarioStep2.AddSingleDefeatCondition(new TerritoryOwnershipTrigger(civilizationsListLoss, true, 56, true, false, null));


            // Blocages
            // Restrictions mouvements grecs
            scenarioStep2.AddRestrictor(new ScenarioRestrictor(new UnitDisplacementEvent(46, 0, CivilizationType.Grece, null)));
            // All five restrictors name CivilizationType.Grece. Region 46, the Greek capital,
            // appears in the first displacement and in both split events, once in each position.
            scenarioStep2.AddRestrictor(new ScenarioRestrictor(new UnitDisplacementEvent(0, 64, CivilizationType.Grece, null)));
            scenarioStep2.AddRestrictor(new ScenarioRestrictor(new UnitSplitEvent(46, 0, null, CivilizationType.Grece)));
            scenarioStep2.AddRestrictor(new ScenarioRestrictor(new UnitSplitEvent(0, 46, null, CivilizationType.Grece)));
            // The recruitment restriction passes 0 for both numbers and null elsewhere, so Grece
            // is its only concrete value.
            scenarioStep2.AddRestrictor(new ScenarioRestrictor(new UnitRecruitEvent(0, 0, null, CivilizationType.Grece, null)));

            // No crisis, no barbarians
            scenarioStep2.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(2)));
            // Each event number gets its own restrictor, so blocking another event takes one more
            // line of the same form.
            scenarioStep2.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(16)));
            scenarioStep2.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(23)));
            scenarioStep2.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(40)));

            // The restrictors are attached only to step 2, which is added last.
            AddScenarioStep(scenarioStep2);

            #endregion
        }
        #endregion

        /// <summary>
        /// Overrides the base hook. It runs through every ID in _accomplishedGoalsIDs and updates
        /// the entering window's annex goals with unhideGoal and markGoalAsTerminated, passing
        /// boardRulesManager to the latter.
        /// </summary>
        protected override void executeCallbacks(BoardRulesManager boardRulesManager)
        {
            // IDs come from the SetParticularID calls above: 1 is goal10, 2 is switch2, 3 is
            // goal13, 4 is goal14, 5 is goal17, 6 is goal11 and 7 is goal16.
            foreach (int ID in _accomplishedGoalsIDs)
            {
                // Any ID without a case falls through with no effect. The cases index AnnexGoals
                // at 0, 1 and 2, so it must hold at least three entries.
                switch(ID)
                {
                    case 1: // Switch from '***1***' to '***2***'
                        // Shows the annex goal without terminating it; ID 2 or ID 6 finishes it
                        // later.
                        unhideGoal(_currentEnteringWindowDefinition.AnnexGoals[1]);
                        break;
                    case 2: // Switch to '***1***'
                        // Unhide is repeated here because switch2 does not depend on goal10, so ID
                        // 2 can arrive without ID 1 having shown this goal.
                        unhideGoal(_currentEnteringWindowDefinition.AnnexGoals[1]);
                        markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[1], true, boardRulesManager);
                        break;
                    case 3: // Switch to '***2***'
                        // goal13 likewise does not depend on goal14, so ID 3 also shows
                        // AnnexGoals[2] before marking it succeeded.
                        unhideGoal(_currentEnteringWindowDefinition.AnnexGoals[2]);
                        markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[2], true, boardRulesManager);
                        break;
                    case 4: // Switch from '***2***' to '***3***'
                        unhideGoal(_currentEnteringWindowDefinition.AnnexGoals[2]);
                        break;
                    case 5: // Switch to '***0***'
                        // Only marks; no unhide call is made for index 0.
                        markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[0], true, boardRulesManager);
                        break;
                    case 6: // Switch from '***1***' to '***2***' (no success)
                        // Passing false rather than true is the only difference from case 2's
                        // terminate call. goal11 is built with switch2 flagged false.
                        markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[1], false, boardRulesManager);
                        break;
                    case 7: // Switch from '***2***' to '***3***' (no success)
                        // Mirrors case 6 for index 2. goal16 is built with goal13, the ID 3 goal,
                        // flagged false.
                        markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[2], false, boardRulesManager);
                        break;
                  
                }
            }
        }
    }

    #endregion
}

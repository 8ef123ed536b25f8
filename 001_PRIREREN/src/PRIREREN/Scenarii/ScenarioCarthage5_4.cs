/*
 * Sets up one scenario in which Carthage is the only civilization built with false as its second
 * Player argument, against Rome, Greece, Persia and Egypt. The constructor assigns regions to
 * owners, builds and upgrades cities, places nine starting units, fills each VDLM's general list,
 * describes the entering and victory windows, and builds a single ScenarioStep out of triggers
 * that take one another as operands. Triggers given a particular ID through SetParticularID use
 * values 1 to 15, and those are the values executeCallbacks switches on. When such an ID appears
 * in the inherited _accomplishedGoalsIDs, the matching case unhides or closes an annex goal,
 * centres the camera, drops reinforcements or executes a Carthaginian Mythique. executeCallbacks
 * reads _currentEnteringWindowDefinition, which only this constructor assigns.
 */
using PRIREREN.Enums;
using PRIREREN.SubUnits;
using System;
using System.Collections.Generic;

namespace PRIREREN.Scenarii
{
  /// <summary>
  /// Marked [Serializable]. With the standard .NET serializers that honour this attribute, every
  /// field this class or its base holds must also be of a serializable type.
  /// </summary>
  [System.Serializable]
  public class ScenarioCarthage5_4 : Scenario
  {
    /// <summary>
    /// Builds the whole starting state on the boardRulesManager passed in; difficulty is only
    /// forwarded to the base constructor together with the title key. Setup runs in a fixed order:
    /// players, then region owners and cities, then units. The owner loops remove any unit standing
    /// in the regions they assign, so a unit placed before them in one of those regions would be
    /// taken off the board again.
    /// </summary>
    public ScenarioCarthage5_4(Difficulty difficulty, BoardRulesManager boardRulesManager)
      : base(difficulty, "Scenarios/Carthage/4/Title")
    {
      // Soundtrack pair (1, 4), scenario ID 19 and the free-mode flag are plain values stored on
      // base fields. _humanCivilization matches the only Player built below with false as its
      // second argument.
      _startupSoundtrack=new KeyValuePair<int,int>(1,4);
      _scenarioID = 19;
      _isFreeMode = false;
      _humanCivilization = CivilizationType.Carthage;
      // Carthage and Rome start with 0 as the first argument, while Greece, Persia and Egypt start
      // with 5000. Players are added in this order: Carthage, Rome, Greece, Persia, Egypt.
      Player player = new Player(0, false, CivilizationType.Carthage, "Carthage");
      boardRulesManager.BoardState.AddPlayer(player);
      // romain is kept in a variable because its Civilization property later types the three Roman
      // armies.
      Player romain = new Player(0, true, CivilizationType.Rome, "Romain");
      boardRulesManager.BoardState.AddPlayer(romain);
      Player grec = new Player(5000, true, CivilizationType.Grece, "Grec");
      boardRulesManager.BoardState.AddPlayer(grec);
      Player perse = new Player(5000, true, CivilizationType.Perse, "Perse");
      boardRulesManager.BoardState.AddPlayer(perse);
      Player egyptien = new Player(5000, true, CivilizationType.Egypte, "Egypte");
      boardRulesManager.BoardState.AddPlayer(egyptien);

      //Ownership
      int[] territoryListCarthage = { 51 };
      // Each ownership loop follows the same pattern: set the region's owner, then remove whatever
      // unit currently stands there, so the region is empty before unit placement.
      // GetUnitForRegion is called twice per region, once for the null test and once for the
      // removal. With a one-element array such as { 51 }, the body runs exactly once.
      for (int i = 0; i < territoryListCarthage.Length; i++)
      {
        boardRulesManager.BoardState.UpdateOwner(territoryListCarthage[i], CivilizationType.Carthage);
        if (boardRulesManager.GetUnitForRegion(territoryListCarthage[i]) != null)
        {
          boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(territoryListCarthage[i]));
        }
      }

      // The Carthaginian capital is found through GetCapitalForCivilization rather than a fixed
      // region number. It is built, then upgraded twice, the same treatment region 18 gets for
      // Rome. Every city in this constructor is built before it is upgraded.
      City capitale = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Carthage));
      capitale.Build();
      capitale.Upgrade();
      capitale.Upgrade();

      // Rome owns nine regions. Of these, 47, 33 and 25 are later capture targets, and 18, 25 and
      // 33 receive the Roman armies placed below. Region 37, the fourth capture target, is not
      // assigned by any ownership loop here.
      int[] territoryListRome = { 18, 15, 23, 31, 47, 33, 25, 13, 8 };
      for (int i = 0; i < territoryListRome.Length; i++)
      {
        boardRulesManager.BoardState.UpdateOwner(territoryListRome[i], CivilizationType.Rome);
        if (boardRulesManager.GetUnitForRegion(territoryListRome[i]) != null)
        {
          boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(territoryListRome[i]));
        }
      }

      // Only three Roman regions get cities: 18 is built and upgraded twice, while 15 and 31 are
      // only built. Each CityForRegion call must return a city, because a null result would throw
      // a NullReferenceException on Build.
      City territory18 = boardRulesManager.BoardState.CityForRegion(18);
      territory18.Build();
      territory18.Upgrade();
      territory18.Upgrade();

      City territory15 = boardRulesManager.BoardState.CityForRegion(15);
      territory15.Build();

      City territory31 = boardRulesManager.BoardState.CityForRegion(31);
      territory31.Build();

      // Greece, Persia and Egypt each get one region (41, 56 and 70) with a city built and
      // upgraded once. That same region is where the civilization's lone hero army is placed.
      int[] territoryListGreece = { 41 };
      for (int i = 0; i < territoryListGreece.Length; i++)
      {
        boardRulesManager.BoardState.UpdateOwner(territoryListGreece[i], CivilizationType.Grece);
        if (boardRulesManager.GetUnitForRegion(territoryListGreece[i]) != null)
        {
          boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(territoryListGreece[i]));
        }
      }

      City territory41 = boardRulesManager.BoardState.CityForRegion(41);
      territory41.Build();
      territory41.Upgrade();

      int[] territoryListPerse = { 56 };
      for (int i = 0; i < territoryListPerse.Length; i++)
      {
        boardRulesManager.BoardState.UpdateOwner(territoryListPerse[i], CivilizationType.Perse);
        if (boardRulesManager.GetUnitForRegion(territoryListPerse[i]) != null)
        {
          boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(territoryListPerse[i]));
        }
      }

      City territory56 = boardRulesManager.BoardState.CityForRegion(56);
      territory56.Build();
      territory56.Upgrade();

      int[] territoryListEgypt = { 70 };
      for (int i = 0; i < territoryListEgypt.Length; i++)
      {
        boardRulesManager.BoardState.UpdateOwner(territoryListEgypt[i], CivilizationType.Egypte);
        if (boardRulesManager.GetUnitForRegion(territoryListEgypt[i]) != null)
        {
          boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(territoryListEgypt[i]));
        }
      }

      City territory70 = boardRulesManager.BoardState.CityForRegion(70);
      territory70.Build();
      territory70.Upgrade();

      // Both rule calls are made after owners and cities are set and before any unit is placed.
      boardRulesManager.DisableFirstTurn();
      boardRulesManager.SetDynamicCapitals(false);

      // unitList and unitPosition are parallel: the unit at index i is placed on unitPosition[i].
      List<Unit> unitList = new List<Unit>();
      // Traced placement: 0 Carthaginian hero army goes to 51, 1 ship n1 to 44, 2 ship n2 to 38, 3
      // Roman hero army to 18, 4 and 5 Roman scout armies to 25 and 33, 6 Greek hero to 41, 7
      // Persian hero to 56, and 8 Egyptian hero to 70. A unit added to the list without a matching
      // position makes the placement loop throw an IndexOutOfRangeException.
      int[] unitPosition = new int[] { 51, 44, 38, 18, 25, 33, 41, 56, 70 };
      // heroCartaginois keeps its own variable because its NamePath names the hero's speaker lines
      // in most dialog lists below. The army holding it also carries one Eclaireur, one Tir and
      // one Infanterie.
      Hero heroCartaginois = new Hero(PRIREREN.Enums.CivilizationType.Carthage);
      Army armyHeroCartaginois = new Army(string.Empty, heroCartaginois.Civilization);
      armyHeroCartaginois.AddSubUnit(heroCartaginois);
      armyHeroCartaginois.AddSubUnit(new Eclaireur(CivilizationType.Carthage));
      armyHeroCartaginois.AddSubUnit(new Tir(PRIREREN.Enums.CivilizationType.Carthage));
      armyHeroCartaginois.AddSubUnit(new Infanterie(PRIREREN.Enums.CivilizationType.Carthage));
      unitList.Add(armyHeroCartaginois);
      // Each of the two ships carries a Tir and an Infanterie. They start on regions 44 and 38,
      // which none of the ownership loops touch.
      Ship n1 = new Ship(string.Empty, PRIREREN.Enums.CivilizationType.Carthage);
      n1.AddSubUnit(new Tir(PRIREREN.Enums.CivilizationType.Carthage));
      n1.AddSubUnit(new Infanterie(PRIREREN.Enums.CivilizationType.Carthage));
      unitList.Add(n1);
      Ship n2 = new Ship(string.Empty, PRIREREN.Enums.CivilizationType.Carthage);
      n2.AddSubUnit(new Tir(PRIREREN.Enums.CivilizationType.Carthage));
      n2.AddSubUnit(new Infanterie(PRIREREN.Enums.CivilizationType.Carthage));
      unitList.Add(n2);
      // All three Roman armies are typed from romain.Civilization. The hero army also holds an
      // Eclaireur, and the other two hold a single Eclaireur each.
      Hero heroRomain = new Hero(PRIREREN.Enums.CivilizationType.Rome);
      Army armyHeroRomain = new Army(string.Empty, romain.Civilization);
      armyHeroRomain.AddSubUnit(heroRomain);
      armyHeroRomain.AddSubUnit(new Eclaireur(CivilizationType.Rome));
      unitList.Add(armyHeroRomain);
      Army armyRomain1 = new Army(string.Empty, romain.Civilization);
      armyRomain1.AddSubUnit(new Eclaireur(PRIREREN.Enums.CivilizationType.Rome));
      unitList.Add(armyRomain1);
      Army armyRomain2 = new Army(string.Empty, romain.Civilization);
      armyRomain2.AddSubUnit(new Eclaireur(PRIREREN.Enums.CivilizationType.Rome));
      unitList.Add(armyRomain2);
      Hero heroGrec = new Hero(PRIREREN.Enums.CivilizationType.Grece);
      // The three hero armies built from "Hero " + 0 all end up with the same name, "Hero 0". The
      // Carthaginian and Roman armies get string.Empty instead.
      Army armyHeroGrec = new Army("Hero " + 0, heroGrec.Civilization);
      armyHeroGrec.AddSubUnit(heroGrec);
      unitList.Add(armyHeroGrec);
      Hero heroPerse = new Hero(PRIREREN.Enums.CivilizationType.Perse);
      Army armyHeroPerse = new Army("Hero " + 0, heroPerse.Civilization);
      armyHeroPerse.AddSubUnit(heroPerse);
      unitList.Add(armyHeroPerse);
      Hero heroEgyptien = new Hero(PRIREREN.Enums.CivilizationType.Egypte);
      Army armyHeroEgyptien = new Army("Hero " + 0, heroEgyptien.Civilization);
      armyHeroEgyptien.AddSubUnit(heroEgyptien);
      unitList.Add(armyHeroEgyptien);

      // Units are added in list order. The Ship branch runs only for n1 and n2, which get
      // ResetMovementPoints right after they are placed; armies skip it.
      for (int i = 0; i < unitList.Count; i++)
      {
        boardRulesManager.BoardState.AddUnit(unitList[i], unitPosition[i]);
        if (unitList[i] is Ship)
        {
          (unitList[i] as Ship).ResetMovementPoints();
        }
      }

      // Each VDLM is fetched through the region MapInfo gives for its civilization. Greece,
      // Persia, Egypt and Rome each receive General0 to General4 in their GeneralToSoldList, five
      // apiece.
      VDLM grecVDLM = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Grece));
      grecVDLM.GeneralToSoldList.Add(new General0(CivilizationType.Grece));
      grecVDLM.GeneralToSoldList.Add(new General1(CivilizationType.Grece));
      grecVDLM.GeneralToSoldList.Add(new General2(CivilizationType.Grece));
      grecVDLM.GeneralToSoldList.Add(new General3(CivilizationType.Grece));
      grecVDLM.GeneralToSoldList.Add(new General4(CivilizationType.Grece));

      VDLM persVDLM = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Perse));
      persVDLM.GeneralToSoldList.Add(new General0(CivilizationType.Perse));
      persVDLM.GeneralToSoldList.Add(new General1(CivilizationType.Perse));
      persVDLM.GeneralToSoldList.Add(new General2(CivilizationType.Perse));
      persVDLM.GeneralToSoldList.Add(new General3(CivilizationType.Perse));
      persVDLM.GeneralToSoldList.Add(new General4(CivilizationType.Perse));

      VDLM egypVDLM = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Egypte));
      egypVDLM.GeneralToSoldList.Add(new General0(CivilizationType.Egypte));
      egypVDLM.GeneralToSoldList.Add(new General1(CivilizationType.Egypte));
      egypVDLM.GeneralToSoldList.Add(new General2(CivilizationType.Egypte));
      egypVDLM.GeneralToSoldList.Add(new General3(CivilizationType.Egypte));
      egypVDLM.GeneralToSoldList.Add(new General4(CivilizationType.Egypte));

      // cartVDLM is also used later for its NamePath, which labels one of the recurring speakers
      // in the Carthaginian dialog lists.
      VDLM cartVDLM = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Carthage));
      cartVDLM.GeneralToSoldList.Add(new General0(CivilizationType.Carthage));
      cartVDLM.GeneralToSoldList.Add(new General1(CivilizationType.Carthage));
      cartVDLM.GeneralToSoldList.Add(new General2(CivilizationType.Carthage));
      // Unlike the other four civilizations, Carthage's list gets General0, General1, General2 and
      // General4. The General3 instance is held in general3Cart, whose NamePath labels lines in
      // dialogsObj2.
      General3 general3Cart=new General3(CivilizationType.Carthage);
      cartVDLM.GeneralToSoldList.Add(new General4(CivilizationType.Carthage));

      VDLM romVDLM = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Rome));
      romVDLM.GeneralToSoldList.Add(new General0(CivilizationType.Rome));
      romVDLM.GeneralToSoldList.Add(new General1(CivilizationType.Rome));
      romVDLM.GeneralToSoldList.Add(new General2(CivilizationType.Rome));
      romVDLM.GeneralToSoldList.Add(new General3(CivilizationType.Rome));
      romVDLM.GeneralToSoldList.Add(new General4(CivilizationType.Rome));

      // The three optional goals each take a localization key, a flag and a number: 7000, 5000 and
      // 5000. The flag is true for the second and third entries, and executeCallbacks calls
      // unhideGoal only on AnnexGoals[1] (for ID 4) and AnnexGoals[2] (for ID 1). All callbacks
      // reach annex goals by index 0 to 2, so keep that in mind when reordering these entries.
      List<Scenario.VisualGoalContainer> dispensableVisualGoals = new List<Scenario.VisualGoalContainer>();
      dispensableVisualGoals.Add(new Scenario.VisualGoalContainer(
        "Scenarios/Carthage/4/DispensableObjective/1",
        false,
        7000));
      dispensableVisualGoals.Add(new Scenario.VisualGoalContainer(
        "Scenarios/Carthage/4/DispensableObjective/2",
        true,
        5000));
      dispensableVisualGoals.Add(new Scenario.VisualGoalContainer(
        "Scenarios/Carthage/4/DispensableObjective/3",
        true,
        5000));
      // The single main goal carries false and 0.
      List<Scenario.VisualGoalContainer> mainVisualGoals = new List<VisualGoalContainer>();
			mainVisualGoals.Add(new Scenario.VisualGoalContainer(
        "Scenarios/Carthage/4/MainObjective",
        false,
        0));
			// The entering window takes the base title key, an annex key, a visual path, both goal
			// lists and the failure-message key.
			_currentEnteringWindowDefinition = new Scenario.QuestWindowDefinition(
        MissionTitleLocalizationID,
        "Scenarios/Carthage/4/Annex",
        "Windows/InGameCampaignWindows/Carthage/visual_4", 
        mainVisualGoals,
        dispensableVisualGoals,
        "Scenarios/Carthage/4/FailureMessage");

      // The victory window reuses the entering window's visual path and is given the same two list
      // instances.
      _victoryWindowDefinition = new Scenario.MissionClearedWindowDefinition(
        "Windows/InGameCampaignWindows/Carthage/visual_4",
        "Scenarios/Dialog/Carthage/4/Victory",
        mainVisualGoals,
        dispensableVisualGoals);

      // step_0 is the only step. Every goal, defeat condition and restrictor below is added to it
      // before it is registered.
      ScenarioStep step_0 = new ScenarioStep();

      List<DialogDefinition> dialogsObj1 = new List<DialogDefinition>();
      // Each DialogDefinition takes a line key, an asset path under Dialog/, a speaker name key
      // and a flag. In these lists the flag flips at each change of speaker and stays the same for
      // consecutive lines by one speaker, as in 18/6 and 18/7.
      dialogsObj1.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/1/1", "Dialog/Carthage/Tanit_standard", "Scenarios/AdditionnalCharacters/Tanit", true));
      dialogsObj1.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/1/2", "Dialog/Carthage/Baal_standard", "Scenarios/AdditionnalCharacters/Baal", false));
      dialogsObj1.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/1/3", "Dialog/Carthage/Tanit_standard", "Scenarios/AdditionnalCharacters/Tanit", true));
      dialogsObj1.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/1/4", "Dialog/Carthage/Baal_standard", "Scenarios/AdditionnalCharacters/Baal", false));
      dialogsObj1.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/1/5", "Dialog/NPC/Scenariste_standard", "Scenarios/AdditionnalCharacters/Writer", true));
      dialogsObj1.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/1/6", "Dialog/Carthage/Baal_standard", "Scenarios/AdditionnalCharacters/Baal", false));
      dialogsObj1.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/1/7", "Dialog/NPC/Scenariste_standard", "Scenarios/AdditionnalCharacters/Writer", true));
			dialogsObj1.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/1/8", "Dialog/Carthage/Baal_standard", "Scenarios/AdditionnalCharacters/Baal", false));
			// retriggerGR_0 carries dialogsObj1 and is the reference goal for two turn counters:
			// the one just below at 1 turn (dialogsObj2), and retriggerSGSecondDelay at 2 turns.
			GameRunningTrigger retriggerGR_0 = new GameRunningTrigger(true, false, dialogsObj1);
      step_0.AddSingleGoal(retriggerGR_0); 

      List<DialogDefinition> dialogsObj2 = new List<DialogDefinition>();
      // general3Cart was created in the VDLM section above, so its NamePath is available when this
      // list is built.
      dialogsObj2.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/2/1", "Dialog/Carthage/Famfathal_happy", general3Cart.NamePath, true));
      dialogsObj2.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/2/2", "Dialog/Carthage/Cedelhabal_happy", heroCartaginois.NamePath, false));
      dialogsObj2.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/2/3", "Dialog/Carthage/Famfathal_happy", general3Cart.NamePath, true));
      dialogsObj2.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/2/4", "Dialog/Carthage/Cedelhabal_standard", heroCartaginois.NamePath, false));
      // Counts 1 Carthaginian turn after retriggerGR_0. Every TurnNumberAfterGoalSwitchTrigger in
      // this step counts Carthage turns and is built with true, true.
      step_0.AddSingleGoal(new TurnNumberAfterGoalSwitchTrigger(
       retriggerGR_0, 
       1, 
       CivilizationType.Carthage,
       true,
       true,
       dialogsObj2));

      // dialogsObj14 is shared by territory72OwnedWithout47Taken and
      // territory47TakenWithout72Owned, whose goal flags are mirror images. The same conversation
      // therefore serves whichever of the two completes.
      List<DialogDefinition> dialogsObj14 = new List<DialogDefinition>();
      dialogsObj14.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/14/1", "Dialog/Carthage/Abrial_happy", cartVDLM.NamePath, true));
      dialogsObj14.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/14/2", "Dialog/Carthage/Eclaireur_standard", "Carthage/Eclaireur/Name", false));
      dialogsObj14.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/14/3", "Dialog/Carthage/Abrial_standard", cartVDLM.NamePath, true));
      dialogsObj14.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/14/4", "Dialog/Carthage/Eclaireur_standard", "Carthage/Eclaireur/Name", false));
      dialogsObj14.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/14/5", "Dialog/Carthage/Abrial_standard", cartVDLM.NamePath, true));
      dialogsObj14.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/14/6", "Dialog/Carthage/Cedelhabal_interrogative", heroCartaginois.NamePath, false));
      dialogsObj14.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/14/7", "Dialog/Carthage/Abrial_interrogative", cartVDLM.NamePath, true));
      dialogsObj14.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/14/8", "Dialog/Carthage/Cedelhabal_standard", heroCartaginois.NamePath, false));
      dialogsObj14.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/14/9", "Dialog/Carthage/Abrial_standard", cartVDLM.NamePath, true));
      dialogsObj14.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/14/10", "Dialog/Carthage/Cedelhabal_standard", heroCartaginois.NamePath, false));
      dialogsObj14.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/14/11", "Dialog/Carthage/Abrial_standard", cartVDLM.NamePath, true));
      dialogsObj14.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/14/12", "Dialog/Carthage/Cedelhabal_standard", heroCartaginois.NamePath, false));
      dialogsObj14.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/14/13", "Dialog/Carthage/Abrial_standard", cartVDLM.NamePath, true));
      dialogsObj14.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/14/14", "Dialog/Carthage/Cedelhabal_interrogative", heroCartaginois.NamePath, false));
      dialogsObj14.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/14/15", "Dialog/Carthage/Abrial_happy", cartVDLM.NamePath, true));
      dialogsObj14.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/14/16", "Dialog/Carthage/Cedelhabal_standard", heroCartaginois.NamePath, false));
      List<DialogDefinition> dialogsObj15 = new List<DialogDefinition>();
      // dialogsObj15 goes to personnageAt47BeforeItemDestroyed, dialogsObj16 to itemTradedSwitch,
      // and dialogsObj17 to okSGItemDestroyed.
      dialogsObj15.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/15/1", "Dialog/Carthage/Infanterie_standard", "Carthage/Infanterie/Name", true));
      dialogsObj15.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/15/2", "Dialog/Carthage/Cedelhabal_happy", heroCartaginois.NamePath, false));
      dialogsObj15.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/15/3", "Dialog/Carthage/Infanterie_standard", "Carthage/Infanterie/Name", true));
      dialogsObj15.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/15/4", "Dialog/Carthage/Cedelhabal_standard", heroCartaginois.NamePath, false));
      dialogsObj15.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/15/5", "Dialog/Carthage/Infanterie_laugh", "Carthage/Infanterie/Name", true));
      List<DialogDefinition> dialogsObj16 = new List<DialogDefinition>();
      dialogsObj16.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/16/1", "Dialog/Carthage/Abrial_standard", cartVDLM.NamePath, true));
      dialogsObj16.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/16/2", "Dialog/Carthage/Cedelhabal_interrogative", heroCartaginois.NamePath, false));
      dialogsObj16.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/16/3", "Dialog/Carthage/Abrial_standard", cartVDLM.NamePath, true));
      List<DialogDefinition> dialogsObj17 = new List<DialogDefinition>();
      dialogsObj17.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/17/1", "Dialog/Carthage/Infanterie_standard", "Carthage/Infanterie/Name", true));
      dialogsObj17.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/17/2", "Dialog/Carthage/Cedelhabal_standard", heroCartaginois.NamePath, false));
      dialogsObj17.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/17/3", "Dialog/Carthage/Abrial_standard", cartVDLM.NamePath, true));
      // Ownership goal on region 72 for a Carthage-only list. No ownership loop in this
      // constructor assigns region 72.
      TerritoryOwnershipTrigger territory72Owned = new TerritoryOwnershipTrigger(new List<CivilizationType>() { CivilizationType.Carthage }, false, 72, false, true, null);
      step_0.AddSingleGoal(territory72Owned);
      // Region 47 is tracked through a ScenarioSwitch wrapping a TerritoryTakingEvent, whereas
      // region 72 uses a TerritoryOwnershipTrigger.
      ScenarioSwitch territory47TakenSwitch = new ScenarioSwitch(new TerritoryTakingEvent(CivilizationType.Carthage, 47, null, null), true, null);
      step_0.AddSingleGoal(territory47TakenSwitch);
      // Takes territory72Owned with true and territory47TakenSwitch with false. The next trigger
      // takes the same two goals with false and true, and also true as its fifth argument where
      // this one has false.
      CombinativeAccomplishedGoalsTrigger territory72OwnedWithout47Taken = new CombinativeAccomplishedGoalsTrigger(
        territory72Owned,
        true,
        territory47TakenSwitch,
        false,
        false,
        true,
        true,
        dialogsObj14);
      step_0.AddSingleGoal(territory72OwnedWithout47Taken);
      CombinativeAccomplishedGoalsTrigger territory47TakenWithout72Owned = new CombinativeAccomplishedGoalsTrigger(
        territory72Owned,
        false,
        territory47TakenSwitch,
        true,
        true,
        true,
        true,
        dialogsObj14);
      step_0.AddSingleGoal(territory47TakenWithout72Owned);
      // Permutative trigger over the two mirrored combinations. Its ID 1 makes executeCallbacks
      // call unhideGoal on AnnexGoals[2].
      PermutativeAccomplishedGoalsTrigger dispensableGoal3Revealed = new PermutativeAccomplishedGoalsTrigger(
        territory72OwnedWithout47Taken,
        territory47TakenWithout72Owned,
        true,
        false,
        true,
        true,
        null);
      dispensableGoal3Revealed.SetParticularID(1);
      step_0.AddSingleGoal(dispensableGoal3Revealed);
      // Switch on trading item 26, with dialogsObj16 attached to the switch itself. Its ID 2
      // closes AnnexGoals[2] with true.
      ScenarioSwitch itemTradedSwitch = new ScenarioSwitch(new ItemTradingEvent(26, true), true, dialogsObj16);
      itemTradedSwitch.SetParticularID(2);
      step_0.AddSingleGoal(itemTradedSwitch);
      // Destruction of the same item 26 is tracked as its own switch so it can be combined with
      // itemTradedSwitch below.
      ScenarioSwitch itemDestroyedSwitch = new ScenarioSwitch(new ItemDestructionEvent(26), true, null);
      step_0.AddSingleGoal(itemDestroyedSwitch);
      // Takes itemDestroyedSwitch with true and itemTradedSwitch with false, the same layout as
      // territory72OwnedWithout47Taken.
      CombinativeAccomplishedGoalsTrigger itemDestroyedNotTraded = new CombinativeAccomplishedGoalsTrigger(
        itemDestroyedSwitch,
        true,
        itemTradedSwitch,
        false,
        false,
        true,
        true,
        null);
      step_0.AddSingleGoal(itemDestroyedNotTraded);
      // Follows itemDestroyedNotTraded and carries dialogsObj17.
      ScenarioGoalAccomplishedTrigger okSGItemDestroyed = new ScenarioGoalAccomplishedTrigger(
        itemDestroyedNotTraded,
        true,
        true,
        true,
        dialogsObj17);
      step_0.AddSingleGoal(okSGItemDestroyed);
      // Wrapper with no dialog, whose only role is to carry ID 3 after okSGItemDestroyed. ID 3
      // closes AnnexGoals[2] with false, the opposite outcome to ID 2.
      ScenarioGoalAccomplishedTrigger okSGItemDestroyedForLocalization = new ScenarioGoalAccomplishedTrigger(
        okSGItemDestroyed,
        true,
        true,
        true,
        null);
      okSGItemDestroyedForLocalization.SetParticularID(3);
      step_0.AddSingleGoal(okSGItemDestroyedForLocalization);
      // Watches for a Carthaginian subunit of type Personnage in region 47.
      SubUnitTypePresenceAtTerritoryTrigger personnageAt47 = new SubUnitTypePresenceAtTerritoryTrigger(
        typeof(Personnage),
        CivilizationType.Carthage,
        47,
        true,
        true,
        null);
      step_0.AddSingleGoal(personnageAt47);
      // Takes personnageAt47 with true and itemDestroyedSwitch with false, and carries
      // dialogsObj15.
      CombinativeAccomplishedGoalsTrigger personnageAt47BeforeItemDestroyed = new CombinativeAccomplishedGoalsTrigger(
        personnageAt47,
        true,
        itemDestroyedSwitch,
        false,
        false,
        true,
        true,
        dialogsObj15);
      step_0.AddSingleGoal(personnageAt47BeforeItemDestroyed);

      List<DialogDefinition> dialogsObj8 = new List<DialogDefinition>();
      dialogsObj8.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/8/1", "Dialog/Carthage/Baal_standard", "Scenarios/AdditionnalCharacters/Baal", true));
      dialogsObj8.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/8/2", "Dialog/Carthage/Cedelhabal_standard", heroCartaginois.NamePath, false));
      dialogsObj8.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/8/3", "Dialog/Carthage/Baal_standard", "Scenarios/AdditionnalCharacters/Baal", true));
      dialogsObj8.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/8/4", "Dialog/Carthage/Cedelhabal_interrogative", heroCartaginois.NamePath, false));
      dialogsObj8.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/8/5", "Dialog/Carthage/Baal_standard", "Scenarios/AdditionnalCharacters/Baal", true));
      // dialogsObj4 to dialogsObj7 each go to one capture follow-up: 4 for region 47, 5 for 33, 6
      // for 25 and 7 for 37. dialogsObj8 goes to okSGAllCaptured.
      List<DialogDefinition> dialogsObj4 = new List<DialogDefinition>();
      dialogsObj4.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/4/1", "Dialog/Carthage/Abrial_happy", cartVDLM.NamePath, true));
      dialogsObj4.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/4/2", "Dialog/Carthage/Cedelhabal_happy", heroCartaginois.NamePath, false));
      List<DialogDefinition> dialogsObj5 = new List<DialogDefinition>();
      dialogsObj5.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/5/1", "Dialog/Carthage/Abrial_happy", cartVDLM.NamePath, true));
      dialogsObj5.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/5/2", "Dialog/Carthage/Cedelhabal_happy", heroCartaginois.NamePath, false));
      List<DialogDefinition> dialogsObj6 = new List<DialogDefinition>();
      dialogsObj6.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/6/1", "Dialog/Carthage/Eclaireur_standard", "Carthage/Eclaireur/Name", true));
			dialogsObj6.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/6/2", "Dialog/Carthage/Cedelhabal_happy", heroCartaginois.NamePath, false));
      dialogsObj6.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/6/3", "Dialog/Carthage/Eclaireur_standard", "Carthage/Eclaireur/Name", true));
			dialogsObj6.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/6/4", "Dialog/Carthage/Cedelhabal_standard", heroCartaginois.NamePath, false));
      dialogsObj6.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/6/5", "Dialog/Carthage/Eclaireur_standard", "Carthage/Eclaireur/Name", true));
			dialogsObj6.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/6/6", "Dialog/Carthage/Cedelhabal_laugh", heroCartaginois.NamePath, false));
      List<DialogDefinition> dialogsObj7 = new List<DialogDefinition>();
      dialogsObj7.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/7/1", "Dialog/Carthage/Cedelhabal_interrogative", heroCartaginois.NamePath, true));
			dialogsObj7.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/7/2", "Dialog/Carthage/Eclaireur_standard", "Carthage/Eclaireur/Name", false));
      dialogsObj7.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/7/3", "Dialog/Carthage/Cedelhabal_standard", heroCartaginois.NamePath, true));
      // dialogsObj12, 11, 10 and 9 go to the reinforcement combinations at 14, 13, 9 and 4 turns.
      // dialogsObj13 goes to the mirrored 14-turn combination, and dialogsObj3 to
      // combinativeReinforcementDialogDone.
      List<DialogDefinition> dialogsObj12 = new List<DialogDefinition>();
      dialogsObj12.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/12/1", "Dialog/Carthage/Eclaireur_standard", "Carthage/Eclaireur/Name", true));
      dialogsObj12.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/12/2", "Dialog/Carthage/Cedelhabal_standard", heroCartaginois.NamePath, false));
      List<DialogDefinition> dialogsObj9 = new List<DialogDefinition>();
      dialogsObj9.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/9/1", "Dialog/Carthage/Eclaireur_standard", "Carthage/Eclaireur/Name", true));
      dialogsObj9.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/9/2", "Dialog/Carthage/Infanterie_standard", "Carthage/Infanterie/Name", false));
      dialogsObj9.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/9/3", "Dialog/Carthage/Eclaireur_standard", "Carthage/Eclaireur/Name", true));
      dialogsObj9.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/9/4", "Dialog/Carthage/Infanterie_standard", "Carthage/Infanterie/Name", false));
      List<DialogDefinition> dialogsObj10 = new List<DialogDefinition>();
      dialogsObj10.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/10/1", "Dialog/Carthage/Infanterie_standard", "Carthage/Infanterie/Name", true));
      dialogsObj10.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/10/2", "Dialog/Carthage/Eclaireur_standard", "Carthage/Eclaireur/Name", false));
      dialogsObj10.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/10/3", "Dialog/Carthage/Infanterie_standard", "Carthage/Infanterie/Name", true));
      dialogsObj10.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/10/4", "Dialog/Carthage/Eclaireur_standard", "Carthage/Eclaireur/Name", false));
      dialogsObj10.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/10/5", "Dialog/Carthage/Infanterie_standard", "Carthage/Infanterie/Name", true));
      List<DialogDefinition> dialogsObj11 = new List<DialogDefinition>();
      dialogsObj11.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/11/1", "Dialog/Carthage/Eclaireur_standard", "Carthage/Eclaireur/Name", true));
      dialogsObj11.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/11/2", "Dialog/Carthage/Infanterie_standard", "Carthage/Infanterie/Name", false));
      dialogsObj11.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/11/3", "Dialog/Carthage/Eclaireur_standard", "Carthage/Eclaireur/Name", true));
      dialogsObj11.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/11/4", "Dialog/Carthage/Infanterie_standard", "Carthage/Infanterie/Name", false));
      List<DialogDefinition> dialogsObj13 = new List<DialogDefinition>();
      dialogsObj13.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/13/1", "Dialog/Carthage/Baal_standard", "Scenarios/AdditionnalCharacters/Baal", true));
      dialogsObj13.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/13/2", "Dialog/Carthage/Cedelhabal_standard", heroCartaginois.NamePath, false));
      dialogsObj13.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/13/3", "Dialog/Carthage/Baal_standard", "Scenarios/AdditionnalCharacters/Baal", true));
      dialogsObj13.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/13/4", "Dialog/Carthage/Cedelhabal_interrogative", heroCartaginois.NamePath, false));
      List<DialogDefinition> dialogsObj3 = new List<DialogDefinition>();
      dialogsObj3.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/3/1", "Dialog/Carthage/Baal_standard", "Scenarios/AdditionnalCharacters/Baal", true));
      dialogsObj3.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/3/2", "Dialog/Carthage/Cedelhabal_standard", heroCartaginois.NamePath, false));
      dialogsObj3.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/3/3", "Dialog/Carthage/Baal_standard", "Scenarios/AdditionnalCharacters/Baal", true));
      dialogsObj3.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/3/4", "Dialog/Carthage/Cedelhabal_standard", heroCartaginois.NamePath, false));
      dialogsObj3.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/3/5", "Dialog/Carthage/Baal_standard", "Scenarios/AdditionnalCharacters/Baal", true));
      dialogsObj3.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/3/6", "Dialog/Carthage/Cedelhabal_interrogative", heroCartaginois.NamePath, false));
      dialogsObj3.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/3/7", "Dialog/Carthage/Baal_standard", "Scenarios/AdditionnalCharacters/Baal", true));
      // One list instance is shared by all four capture triggers.
      List<CivilizationType> carthageOnly = new List<CivilizationType>() { CivilizationType.Carthage };
      // The four capture goals cover regions 47, 33, 25 and 37, each with a
      // ScenarioGoalAccomplishedTrigger follow-up that carries its dialog. These regions are the
      // same ones the reinforcement cases in executeCallbacks require Carthage to own.
      TerritoryOwnershipTrigger cnossosCaptured = new TerritoryOwnershipTrigger(carthageOnly, false, 47, false, true, null);
      step_0.AddSingleGoal(cnossosCaptured);
      ScenarioGoalAccomplishedTrigger okSGCnossosCaptured = new ScenarioGoalAccomplishedTrigger(
        cnossosCaptured,
        true,
        true,
        true,
        dialogsObj4);
      step_0.AddSingleGoal(okSGCnossosCaptured);
      TerritoryOwnershipTrigger syracusesCaptured = new TerritoryOwnershipTrigger(carthageOnly, false, 33, false, true, null);
      step_0.AddSingleGoal(syracusesCaptured);
      ScenarioGoalAccomplishedTrigger okSGSyracusesCaptured = new ScenarioGoalAccomplishedTrigger(
        syracusesCaptured,
        true,
        true,
        true,
        dialogsObj5);
      step_0.AddSingleGoal(okSGSyracusesCaptured);
      TerritoryOwnershipTrigger campanieCaptured = new TerritoryOwnershipTrigger(carthageOnly, false, 25, false, true, null);
      step_0.AddSingleGoal(campanieCaptured);
      ScenarioGoalAccomplishedTrigger okSGCampanieCaptured = new ScenarioGoalAccomplishedTrigger(
        campanieCaptured,
        true,
        true,
        true,
        dialogsObj6);
      step_0.AddSingleGoal(okSGCampanieCaptured);
      TerritoryOwnershipTrigger grandeGreceCaptured = new TerritoryOwnershipTrigger(carthageOnly, false, 37, false, true, null);
      step_0.AddSingleGoal(grandeGreceCaptured);
      ScenarioGoalAccomplishedTrigger okSGGGCaptured = new ScenarioGoalAccomplishedTrigger(
        grandeGreceCaptured,
        true,
        true,
        true,
        dialogsObj7);
      step_0.AddSingleGoal(okSGGGCaptured);
      // Captures are combined as a tree: 47 with 33, 25 with 37, then both pairs into
      // combinativeAllCaptured. All three combinations take true for both operands, false for the
      // fifth and sixth arguments, and carry no dialog.
      CombinativeAccomplishedGoalsTrigger combinativeCnossosSyracusesCaptured = new CombinativeAccomplishedGoalsTrigger(
        cnossosCaptured,
        true,
        syracusesCaptured,
        true,
        false,
        false,
        true,
        null);
      step_0.AddSingleGoal(combinativeCnossosSyracusesCaptured);
      CombinativeAccomplishedGoalsTrigger combinativeCampanieGrandeGreceCaptured = new CombinativeAccomplishedGoalsTrigger(
        campanieCaptured,
        true,
        grandeGreceCaptured,
        true,
        false,
        false,
        true,
        null);
      step_0.AddSingleGoal(combinativeCampanieGrandeGreceCaptured);
      CombinativeAccomplishedGoalsTrigger combinativeAllCaptured = new CombinativeAccomplishedGoalsTrigger(
        combinativeCnossosSyracusesCaptured,
        true,
        combinativeCampanieGrandeGreceCaptured,
        true,
        false,
        false,
        true,
        null);
      step_0.AddSingleGoal(combinativeAllCaptured);
      // okSGAllCaptured carries ID 4, whose callback unhides AnnexGoals[1] and closes
      // AnnexGoals[0] with true. It heads the okSG3 to okSG10 chain and is the reference goal for
      // the four reinforcement turn counters, falseRetriggerGR and readyForRomanUnitsAnnihilation.
      ScenarioGoalAccomplishedTrigger okSGAllCaptured = new ScenarioGoalAccomplishedTrigger(
        combinativeAllCaptured,
        true,
        true,
        true,
        dialogsObj8);
      okSGAllCaptured.SetParticularID(4);
      step_0.AddSingleGoal(okSGAllCaptured);

      //Commands calls
      ScenarioGoalAccomplishedTrigger okSG3 = new ScenarioGoalAccomplishedTrigger(
        okSGAllCaptured,
        true,
        true,
        true,
        null);
      // okSG3 to okSG10 each take the previous trigger as their source and carry no dialog. Their
      // IDs 7 to 14 pair up in executeCallbacks: odd IDs centre the camera on a region at 1.0f,
      // and even IDs drop reinforcements there and recentre at 0.5f, in the order 47, 33, 37, 25.
      okSG3.SetParticularID(7);
      step_0.AddSingleGoal(okSG3);

      ScenarioGoalAccomplishedTrigger okSG4 = new ScenarioGoalAccomplishedTrigger(
        okSG3,
        true,
        true,
        true,
        null);
      // ID 8 drops the Tir army at region 47.
      okSG4.SetParticularID(8);
      step_0.AddSingleGoal(okSG4);

      ScenarioGoalAccomplishedTrigger okSG5 = new ScenarioGoalAccomplishedTrigger(
        okSG4,
        true,
        true,
        true,
        null);
      // ID 9 centres on region 33.
      okSG5.SetParticularID(9);
      step_0.AddSingleGoal(okSG5);

      ScenarioGoalAccomplishedTrigger okSG6 = new ScenarioGoalAccomplishedTrigger(
        okSG5,
        true,
        true,
        true,
        null);
      // ID 10 drops the Eclaireur army at region 33.
      okSG6.SetParticularID(10);
      step_0.AddSingleGoal(okSG6);

      ScenarioGoalAccomplishedTrigger okSG7 = new ScenarioGoalAccomplishedTrigger(
        okSG6,
        true,
        true,
        true,
        null);
      // ID 11 centres on region 37.
      okSG7.SetParticularID(11);
      step_0.AddSingleGoal(okSG7);

      ScenarioGoalAccomplishedTrigger okSG8 = new ScenarioGoalAccomplishedTrigger(
        okSG7,
        true,
        true,
        true,
        null);
      // ID 12 drops the Tir army at region 37.
      okSG8.SetParticularID(12);
      step_0.AddSingleGoal(okSG8);

      ScenarioGoalAccomplishedTrigger okSG9 = new ScenarioGoalAccomplishedTrigger(
        okSG8,
        true,
        true,
        true,
        null);
      // ID 13 centres on region 25.
      okSG9.SetParticularID(13);
      step_0.AddSingleGoal(okSG9);

      ScenarioGoalAccomplishedTrigger okSG10 = new ScenarioGoalAccomplishedTrigger(
        okSG9,
        true,
        true,
        true,
        null);
      // ID 14 drops the Eclaireur army at region 25, closing the chain.
      okSG10.SetParticularID(14);
      step_0.AddSingleGoal(okSG10);

      // Four turn counters measure Carthaginian turns after okSGAllCaptured: 14, 13, 9 and 4. None
      // carries a dialog; the dialogs sit on the combinations below.
      TurnNumberAfterGoalSwitchTrigger sendReinforcementAt14 = new TurnNumberAfterGoalSwitchTrigger(
        okSGAllCaptured, 
        14, 
        CivilizationType.Carthage,
        true,
        true,
        null);
      step_0.AddSingleGoal(sendReinforcementAt14);

      TurnNumberAfterGoalSwitchTrigger sendReinforcementAt13 = new TurnNumberAfterGoalSwitchTrigger(
        okSGAllCaptured, 
        13, 
        CivilizationType.Carthage,
        true,
        true,
        null);
      step_0.AddSingleGoal(sendReinforcementAt13);

      TurnNumberAfterGoalSwitchTrigger sendReinforcementAt9 = new TurnNumberAfterGoalSwitchTrigger(
        okSGAllCaptured, 
        9, 
        CivilizationType.Carthage,
        true,
        true,
        null);
      step_0.AddSingleGoal(sendReinforcementAt9);

      TurnNumberAfterGoalSwitchTrigger sendReinforcementAt4 = new TurnNumberAfterGoalSwitchTrigger(
        okSGAllCaptured, 
        4, 
        CivilizationType.Carthage,
        true,
        true,
        null);
      step_0.AddSingleGoal(sendReinforcementAt4);

      // Takes combinativeAllCaptured with false and okSGAllCaptured with true. It is the second
      // operand of all five reinforcement combinations below, with false in four of them and true
      // in combinative3RetriggerDone2.
      CombinativeAccomplishedGoalsTrigger falseRetriggerGR = new CombinativeAccomplishedGoalsTrigger(
        combinativeAllCaptured,
        false,
        okSGAllCaptured,
        true,
        false,
        true,
        true,
        null);
      step_0.AddSingleGoal(falseRetriggerGR);

      // Takes sendReinforcementAt14 with true and falseRetriggerGR with false, and carries
      // dialogsObj12. Its ID 5 closes AnnexGoals[1] with true.
      CombinativeAccomplishedGoalsTrigger combinativeSTReinforcementAt14Done = new CombinativeAccomplishedGoalsTrigger(
        sendReinforcementAt14,
        true,
        falseRetriggerGR,
        false,
        false,
        true,
        true,
        dialogsObj12);
      combinativeSTReinforcementAt14Done.SetParticularID(5);
      step_0.AddSingleGoal(combinativeSTReinforcementAt14Done);

      // Same flag layout as the 14-turn combination, applied to the 13-turn counter with
      // dialogsObj11 and no ID.
      CombinativeAccomplishedGoalsTrigger combinativeSTReinforcementAt13Done = new CombinativeAccomplishedGoalsTrigger(
        sendReinforcementAt13,
        true,
        falseRetriggerGR,
        false,
        false,
        true,
        true,
        dialogsObj11);
      step_0.AddSingleGoal(combinativeSTReinforcementAt13Done);

      // Same layout for the 9-turn counter with dialogsObj10.
      CombinativeAccomplishedGoalsTrigger combinative4RetriggerDone = new CombinativeAccomplishedGoalsTrigger(
        sendReinforcementAt9,
        true,
        falseRetriggerGR,
        false,
        false,
        true,
        true,
        dialogsObj10);
      step_0.AddSingleGoal(combinative4RetriggerDone);

      // Same layout for the 4-turn counter with dialogsObj9.
      CombinativeAccomplishedGoalsTrigger combinative3RetriggerDone = new CombinativeAccomplishedGoalsTrigger(
        sendReinforcementAt4,
        true,
        falseRetriggerGR,
        false,
        false,
        true,
        true,
        dialogsObj9);
      step_0.AddSingleGoal(combinative3RetriggerDone);

      // Mirror of combinativeSTReinforcementAt14Done, with flags false and true instead of true
      // and false, and dialogsObj13 attached. Its ID 6 closes AnnexGoals[1] with false.
      CombinativeAccomplishedGoalsTrigger combinative3RetriggerDone2 = new CombinativeAccomplishedGoalsTrigger(
        sendReinforcementAt14,
        false,
        falseRetriggerGR,
        true,
        false,
        true,
        true,
        dialogsObj13);
      combinative3RetriggerDone2.SetParticularID(6);
      step_0.AddSingleGoal(combinative3RetriggerDone2);

      // Permutative over the two 14-turn outcomes (IDs 6 and 5), with the same boolean layout as
      // dispensableGoal3Revealed. It has no ID and is used only as an operand of
      // combinativeReinforcementDialogDone.
      PermutativeAccomplishedGoalsTrigger subObj1DispensationPermutativeSG = new PermutativeAccomplishedGoalsTrigger(
        combinative3RetriggerDone2, 
        combinativeSTReinforcementAt14Done, 
        true, 
        false, 
        true, 
        true, 
        null);
      step_0.AddSingleGoal(subObj1DispensationPermutativeSG);

      // Two Carthaginian turns after retriggerGR_0, one more than the counter carrying
      // dialogsObj2.
      TurnNumberAfterGoalSwitchTrigger retriggerSGSecondDelay = new TurnNumberAfterGoalSwitchTrigger(
        retriggerGR_0,
        2,
        CivilizationType.Carthage,
        true,
        true,
        null);
      step_0.AddSingleGoal(retriggerSGSecondDelay);

      // Takes okSGAllCaptured with false and retriggerSGSecondDelay with true.
      CombinativeAccomplishedGoalsTrigger readyForRomanUnitsAnnihilation = new CombinativeAccomplishedGoalsTrigger(
        okSGAllCaptured,
        false,
        retriggerSGSecondDelay,
        true,
        false,
        true,
        true,
        null);
      step_0.AddSingleGoal(readyForRomanUnitsAnnihilation);

      // Takes readyForRomanUnitsAnnihilation with true and subObj1DispensationPermutativeSG with
      // false, and carries dialogsObj3.
      CombinativeAccomplishedGoalsTrigger combinativeReinforcementDialogDone  = new CombinativeAccomplishedGoalsTrigger(
        readyForRomanUnitsAnnihilation,
        true,
        subObj1DispensationPermutativeSG,
        false,
        false,
        true,
        true,
        dialogsObj3);
      step_0.AddSingleGoal(combinativeReinforcementDialogDone);

      // dialogsObj18 to 20 go to temple counts 1 to 3. dialogsObj22 to 24 go to the follow-ups of
      // Mythique meters 1 to 3, and 25 and 21 go to the two mirrored count-4 combinations.
      List<DialogDefinition> dialogsObj18 = new List<DialogDefinition>();
      dialogsObj18.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/18/1", "Dialog/Carthage/Cedelhabal_standard", heroCartaginois.NamePath, true));
      dialogsObj18.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/18/2", "Dialog/Carthage/Baal_standard", "Scenarios/AdditionnalCharacters/Baal", false));
      dialogsObj18.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/18/3", "Dialog/Carthage/Cedelhabal_standard", heroCartaginois.NamePath, true));
      dialogsObj18.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/18/4", "Dialog/Carthage/Baal_standard", "Scenarios/AdditionnalCharacters/Baal", false));
      dialogsObj18.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/18/5", "Dialog/Carthage/Cedelhabal_standard", heroCartaginois.NamePath, true));
      dialogsObj18.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/18/6", "Dialog/Carthage/Baal_standard", "Scenarios/AdditionnalCharacters/Baal", false));
      dialogsObj18.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/18/7", "Dialog/Carthage/Baal_standard", "Scenarios/AdditionnalCharacters/Baal", false));
      List<DialogDefinition> dialogsObj19 = new List<DialogDefinition>();
      dialogsObj19.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/19/1", "Dialog/Carthage/Baal_standard", "Scenarios/AdditionnalCharacters/Baal", true));
      dialogsObj19.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/19/2", "Dialog/Carthage/Tanit_standard", "Scenarios/AdditionnalCharacters/Tanit", false));
      dialogsObj19.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/19/3", "Dialog/Carthage/Baal_standard", "Scenarios/AdditionnalCharacters/Baal", true));
      dialogsObj19.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/19/4", "Dialog/Carthage/Tanit_standard", "Scenarios/AdditionnalCharacters/Tanit", false));
      List<DialogDefinition> dialogsObj20 = new List<DialogDefinition>();
      dialogsObj20.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/20/1", "Dialog/Carthage/Cedelhabal_standard", heroCartaginois.NamePath, true));
      dialogsObj20.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/20/2", "Dialog/Carthage/Abrial_happy", cartVDLM.NamePath, false));
      dialogsObj20.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/20/3", "Dialog/Carthage/Cedelhabal_standard", heroCartaginois.NamePath, true));
      dialogsObj20.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/20/4", "Dialog/Carthage/Abrial_happy", cartVDLM.NamePath, false));
      dialogsObj20.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/20/5", "Dialog/Carthage/Cedelhabal_laugh", heroCartaginois.NamePath, true));
      List<DialogDefinition> dialogsObj21 = new List<DialogDefinition>();
      dialogsObj21.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/21/1", "Dialog/Carthage/Cedelhabal_standard", heroCartaginois.NamePath, true));
      dialogsObj21.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/21/2", "Dialog/Carthage/Baal_standard", "Scenarios/AdditionnalCharacters/Baal", false));
      dialogsObj21.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/21/3", "Dialog/Carthage/Cedelhabal_standard", heroCartaginois.NamePath, true));
      dialogsObj21.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/21/4", "Dialog/Carthage/Baal_standard", "Scenarios/AdditionnalCharacters/Baal", false));
      List<DialogDefinition> dialogsObj22 = new List<DialogDefinition>();
      dialogsObj22.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/22/1", "Dialog/Carthage/Cedelhabal_happy", heroCartaginois.NamePath, true));
      dialogsObj22.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/22/2", "Dialog/Carthage/Baal_standard", "Scenarios/AdditionnalCharacters/Baal", false));
      dialogsObj22.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/22/3", "Dialog/Carthage/Cedelhabal_standard", heroCartaginois.NamePath, true));
      dialogsObj22.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/22/4", "Dialog/Carthage/Baal_standard", "Scenarios/AdditionnalCharacters/Baal", false));
      dialogsObj22.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/22/5", "Dialog/Carthage/Molock_standard", "Carthage/Mythique/Name", true));
			dialogsObj22.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/22/6", "Dialog/Carthage/Baal_standard", "Scenarios/AdditionnalCharacters/Baal", false));
			dialogsObj22.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/22/7", "Dialog/Carthage/Cedelhabal_interrogative", heroCartaginois.NamePath, true));
			dialogsObj22.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/22/8", "Dialog/Carthage/Baal_standard", "Scenarios/AdditionnalCharacters/Baal", false));
			dialogsObj22.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/22/9", "Dialog/Carthage/Cedelhabal_standard", heroCartaginois.NamePath, true));
			dialogsObj22.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/22/10", "Dialog/Carthage/Baal_standard", "Scenarios/AdditionnalCharacters/Baal", false));
			dialogsObj22.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/22/11", "Dialog/Carthage/Cedelhabal_interrogative", heroCartaginois.NamePath, true));
			dialogsObj22.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/22/12", "Dialog/Carthage/Baal_standard", "Scenarios/AdditionnalCharacters/Baal", false));
      List<DialogDefinition> dialogsObj23 = new List<DialogDefinition>();
      dialogsObj23.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/23/1", "Dialog/Carthage/Cedelhabal_happy", heroCartaginois.NamePath, true));
      dialogsObj23.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/23/2", "Dialog/Carthage/Baal_standard", "Scenarios/AdditionnalCharacters/Baal", false));
      dialogsObj23.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/23/3", "Dialog/Carthage/Cedelhabal_interrogative", heroCartaginois.NamePath, true));
      dialogsObj23.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/23/4", "Dialog/Carthage/Baal_standard", "Scenarios/AdditionnalCharacters/Baal", false));
      List<DialogDefinition> dialogsObj24 = new List<DialogDefinition>();
      dialogsObj24.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/24/1", "Dialog/Carthage/Molock_standard", "Carthage/Mythique/Name", true));
      dialogsObj24.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/24/2", "Dialog/Carthage/Baal_standard", "Scenarios/AdditionnalCharacters/Baal", false));
			List<DialogDefinition> dialogsObj25 = new List<DialogDefinition>();
			dialogsObj25.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/25/1", "Dialog/Carthage/Cedelhabal_standard", heroCartaginois.NamePath, true));
			dialogsObj25.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/25/2", "Dialog/Carthage/Tanit_standard", "Scenarios/AdditionnalCharacters/Tanit", false));
			dialogsObj25.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/25/3", "Dialog/Carthage/Cedelhabal_interrogative", heroCartaginois.NamePath, true));
			dialogsObj25.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/25/4", "Dialog/Carthage/Tanit_standard", "Scenarios/AdditionnalCharacters/Tanit", false));

      // Four thresholds on the number of Carthaginian temples on board, from 1 to 4, all built
      // with true, true. Only the count-4 trigger has no dialog, and it is an operand of the three
      // combinations at the end.
      CityBuildingNumberOnBoardTrigger temple1WellManagedTrigger = new CityBuildingNumberOnBoardTrigger(
        1, 
        BuildingType.Temple, 
        CivilizationType.Carthage, 
        true,
        true,
        dialogsObj18);
      step_0.AddSingleGoal(temple1WellManagedTrigger);
      CityBuildingNumberOnBoardTrigger temple2WellManagedTrigger = new CityBuildingNumberOnBoardTrigger(
        2, 
        BuildingType.Temple, 
        CivilizationType.Carthage, 
        true,
        true,
        dialogsObj19);
      step_0.AddSingleGoal(temple2WellManagedTrigger);
      CityBuildingNumberOnBoardTrigger temple3WellManagedTrigger = new CityBuildingNumberOnBoardTrigger(
        3, 
        BuildingType.Temple, 
        CivilizationType.Carthage, 
        true,
        true,
        dialogsObj20);
      step_0.AddSingleGoal(temple3WellManagedTrigger);
      CityBuildingNumberOnBoardTrigger temple4WellManagedTrigger = new CityBuildingNumberOnBoardTrigger(
        4, 
        BuildingType.Temple, 
        CivilizationType.Carthage, 
        true,
        true,
        null);
      step_0.AddSingleGoal(temple4WellManagedTrigger);

      // Four meters on Carthaginian Mythique subunits with counts 1 to 4, built with the same
      // flags and no dialog. Meter 4 feeds the final combinations, and meters 1 to 3 feed
      // follow-ups that carry dialogs.
      AllSubUnitTypeOccurenceEncounteredMeter mythique1AllDestroyedMeter = new AllSubUnitTypeOccurenceEncounteredMeter(
        typeof(Mythique),1,
        CivilizationType.Carthage,
        true,
        true,
        null);
      step_0.AddSingleGoal(mythique1AllDestroyedMeter);

      AllSubUnitTypeOccurenceEncounteredMeter mythique2AllDestroyedMeter = new AllSubUnitTypeOccurenceEncounteredMeter(
        typeof(Mythique), 2,
        CivilizationType.Carthage,
        true,
        true,
        null);
      step_0.AddSingleGoal(mythique2AllDestroyedMeter);

      AllSubUnitTypeOccurenceEncounteredMeter mythique3AllDestroyedMeter = new AllSubUnitTypeOccurenceEncounteredMeter(
        typeof(Mythique), 3,
        CivilizationType.Carthage,
        true,
        true,
        null);
      step_0.AddSingleGoal(mythique3AllDestroyedMeter);

      AllSubUnitTypeOccurenceEncounteredMeter mythique4AllDestroyedMeter = new AllSubUnitTypeOccurenceEncounteredMeter(
        typeof(Mythique), 4,
        CivilizationType.Carthage,
        true,
        true,
        null);
      step_0.AddSingleGoal(mythique4AllDestroyedMeter);

      // Follow-up on meter 1 carrying dialogsObj22.
      ScenarioGoalAccomplishedTrigger goodActionMythiqueSpreadAt1 = new ScenarioGoalAccomplishedTrigger(
        mythique1AllDestroyedMeter,
        true,
        true,
        true,
        dialogsObj22);
      step_0.AddSingleGoal(goodActionMythiqueSpreadAt1);
      // All three ForLocalization wrappers share ID 15, so case 15 in executeCallbacks handles
      // each of them. One Carthaginian Mythique is executed per occurrence of 15 in
      // _accomplishedGoalsIDs.
      ScenarioGoalAccomplishedTrigger goodActionMythiqueSpreadAt1ForLocalization = new ScenarioGoalAccomplishedTrigger(
        goodActionMythiqueSpreadAt1,
        true,
        true,
        true,
        null);
      goodActionMythiqueSpreadAt1ForLocalization.SetParticularID(15);
      step_0.AddSingleGoal(goodActionMythiqueSpreadAt1ForLocalization);

      // Follow-up on meter 2 carrying dialogsObj23.
      ScenarioGoalAccomplishedTrigger goodActionMythiqueSpreadAt2 = new ScenarioGoalAccomplishedTrigger(
        mythique2AllDestroyedMeter,
        true,
        true,
        true,
        dialogsObj23);
      step_0.AddSingleGoal(goodActionMythiqueSpreadAt2);
      ScenarioGoalAccomplishedTrigger goodActionMythiqueSpreadAt2ForLocalization = new ScenarioGoalAccomplishedTrigger(
        goodActionMythiqueSpreadAt2,
        true,
        true,
        true,
        null);
      goodActionMythiqueSpreadAt2ForLocalization.SetParticularID(15);
      step_0.AddSingleGoal(goodActionMythiqueSpreadAt2ForLocalization);

      // Follow-up on meter 3 carrying dialogsObj24.
      ScenarioGoalAccomplishedTrigger goodActionMythiqueSpreadAt3 = new ScenarioGoalAccomplishedTrigger(
        mythique3AllDestroyedMeter,
        true,
        true,
        true,
        dialogsObj24);
      step_0.AddSingleGoal(goodActionMythiqueSpreadAt3);
      ScenarioGoalAccomplishedTrigger goodActionMythiqueSpreadAt3ForLocalization = new ScenarioGoalAccomplishedTrigger(
        goodActionMythiqueSpreadAt3,
        true,
        true,
        true,
        null);
      goodActionMythiqueSpreadAt3ForLocalization.SetParticularID(15);
      step_0.AddSingleGoal(goodActionMythiqueSpreadAt3ForLocalization);
      // Takes meter 4 with true and temple 4 with false, and carries dialogsObj25. The next
      // trigger takes false and true and carries dialogsObj21.
      CombinativeAccomplishedGoalsTrigger mythique4WithoutTemple4Trigger = new CombinativeAccomplishedGoalsTrigger(
        mythique4AllDestroyedMeter,
        true,
        temple4WellManagedTrigger,
        false,
        false,
        true,
        true,
        dialogsObj25);
      step_0.AddSingleGoal(mythique4WithoutTemple4Trigger);
      CombinativeAccomplishedGoalsTrigger temple4WithoutMythique4Trigger = new CombinativeAccomplishedGoalsTrigger(
        mythique4AllDestroyedMeter,
        false,
        temple4WellManagedTrigger,
        true,
        false,
        true,
        true,
        dialogsObj21);
      step_0.AddSingleGoal(temple4WithoutMythique4Trigger);
      // Takes both goals with true and carries no dialog. Unlike the two before it, its seventh
      // argument is false.
      CombinativeAccomplishedGoalsTrigger mythique4AndTemple4Trigger = new CombinativeAccomplishedGoalsTrigger(
        mythique4AllDestroyedMeter,
        true,
        temple4WellManagedTrigger,
        true,
        false,
        true,
        false,
        null);
      step_0.AddSingleGoal(mythique4AndTemple4Trigger);

      //Défaites
      CivilizationWipedTrigger lostConditionTrigger = new CivilizationWipedTrigger(
        CivilizationType.Carthage, 
        true,
        false,
        null);
      // The step's single defeat condition, tracking Carthage; it goes through
      // AddSingleDefeatCondition rather than AddSingleGoal.
      step_0.AddSingleDefeatCondition(lostConditionTrigger);

      //restrictors
      step_0.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(2)));
			// Three StrategicEventPullingEvent IDs, 2, 16 and 23, are attached to the step as
			// restrictors.
			step_0.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(16)));
			step_0.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(23)));
			// Registers step_0 last, after all its goals, its defeat condition and its restrictors
			// have been added.
			AddScenarioStep(step_0);
    }

    /// <summary>
    /// Loops over every ID in _accomplishedGoalsIDs in list order and runs the matching case. IDs
    /// with no case fall through the switch with no effect. An ID present twice in the list runs
    /// its case twice.
    /// </summary>
    protected override void executeCallbacks(BoardRulesManager boardRulesManager)
    {
      foreach (int accomplishedId in _accomplishedGoalsIDs)
      {
        switch (accomplishedId)
        {
          // ID 1 makes AnnexGoals[2] visible; IDs 2 and 3 close that same goal with true or false.
          case 1:
            {
              unhideGoal(_currentEnteringWindowDefinition.AnnexGoals[2]);
            }break;
          case 2:
            {
              markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[2], true, boardRulesManager);
            }break;
          case 3:
            {
              markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[2], false, boardRulesManager);
            }break;
          // ID 4 unhides AnnexGoals[1] and closes AnnexGoals[0] with true in the same pass.
          case 4:
            {
              unhideGoal(_currentEnteringWindowDefinition.AnnexGoals[1]);
              markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[0],true, boardRulesManager);
            }break;
          // IDs 5 and 6 are the two outcomes for AnnexGoals[1], true and false respectively.
          case 5:
            {
              markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[1], true, boardRulesManager);
            }break;
          case 6:
            {
              markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[1], false, boardRulesManager);
            } break;
          // First camera move of the reinforcement chain, on region 47 at 1.0f. The drop case that
          // follows recentres the same region at 0.5f.
          case 7:
            {
              boardRulesManager.SendRegionCentringCommandToVisual(47, 1.0f);
            }break;
          // Reinforcement at region 47. The region must belong to Carthage, otherwise an Exception
          // is thrown and the remaining IDs in this pass are not processed. A Tir army is dropped
          // when no Carthaginian unit stands there or the one there holds at most 4 subunits. For
          // example, a Carthaginian army of 4 gets the Tir, while one of 5 gets nothing and only
          // the camera and noise follow.
          case 8:
            {
              int region_id_cnossos = 47;
              // OwnerForRegion is read twice so the null test guards the Civilization access.
              if (boardRulesManager.BoardState.OwnerForRegion(region_id_cnossos) == null
                || boardRulesManager.BoardState.OwnerForRegion(region_id_cnossos).Civilization != CivilizationType.Carthage)
              {
                throw new Exception("[ScenarioCarthage5_4] " + region_id_cnossos.ToString() + " should have been belonged to carthage for reinforcements!");
              }
              Unit occupyingUnit = boardRulesManager.GetUnitForRegion(region_id_cnossos);
              // A non-Carthaginian unit standing there is removed, and occupyingUnit is reset to
              // null so the next test treats the region as empty and drops.
              if (occupyingUnit != null && occupyingUnit.Civilization != CivilizationType.Carthage)
              {
                boardRulesManager.BoardState.RemoveUnit(occupyingUnit);
                occupyingUnit = null;
              }
              // The Count test is short-circuited, so it is only read when a Carthaginian unit
              // remains and a null unit never reaches SubUnits.
              if (occupyingUnit == null
                || occupyingUnit.SubUnits.Count <= 4)
              {
                Army tirArmyToDrop = new Army(string.Empty, CivilizationType.Carthage);
                tirArmyToDrop.AddSubUnit(new Tir(CivilizationType.Carthage));
                // A refused drop throws instead of skipping the reinforcement silently.
                if (!boardRulesManager.CanDropUnitToRegion(tirArmyToDrop, region_id_cnossos))
                {
                  throw new Exception("[ScenarioCarthage5_4] unknow error while dropping reinforcements at " + region_id_cnossos.ToString() + "!");
                }
                boardRulesManager.DropUnit(tirArmyToDrop, region_id_cnossos);
              }
              // In this case the drop noise follows the centring whether or not a unit was
              // dropped. In cases 10, 12 and 14 the noise sits inside the drop branch.
              boardRulesManager.SendRegionCentringCommandToVisual(region_id_cnossos, 0.5f);
              boardRulesManager.SendSpecialDropNoiseToVisual(47);
            } break;
          case 9:
            {
              boardRulesManager.SendRegionCentringCommandToVisual(33, 1.0f);
            } break;
          case 10:
            {
              // Same steps as case 8 for region 33, except that the army held in tirArmyToDrop
              // carries an Eclaireur.
              int region_id_syracuses = 33;
              if (boardRulesManager.BoardState.OwnerForRegion(region_id_syracuses) == null
                || boardRulesManager.BoardState.OwnerForRegion(region_id_syracuses).Civilization != CivilizationType.Carthage)
              {
                throw new Exception("[ScenarioCarthage5_4] " + region_id_syracuses.ToString() + " should have been belonged to carthage for reinforcements!");
              }
              Unit occupyingUnit = boardRulesManager.GetUnitForRegion(region_id_syracuses);
              if (occupyingUnit != null && occupyingUnit.Civilization != CivilizationType.Carthage)
              {
                boardRulesManager.BoardState.RemoveUnit(occupyingUnit);
                occupyingUnit = null;
              }
              if (occupyingUnit == null
                || occupyingUnit.SubUnits.Count <= 4)
              {
                Army tirArmyToDrop = new Army(string.Empty, CivilizationType.Carthage);
                tirArmyToDrop.AddSubUnit(new Eclaireur(CivilizationType.Carthage));
                if (!boardRulesManager.CanDropUnitToRegion(tirArmyToDrop, region_id_syracuses))
                {
                  throw new Exception("[ScenarioCarthage5_4] unknow error while dropping reinforcements at " + region_id_syracuses.ToString() + "!");
                }
                boardRulesManager.DropUnit(tirArmyToDrop, region_id_syracuses);
                boardRulesManager.SendSpecialDropNoiseToVisual(33);
              }
              boardRulesManager.SendRegionCentringCommandToVisual(region_id_syracuses, 0.5f);
            } break;
          case 11:
            {
              boardRulesManager.SendRegionCentringCommandToVisual(37, 1.0f);
            } break;
          case 12:
            {
              // Same steps for region 37, dropping a Tir.
              int region_id_greatgreece = 37;
              if (boardRulesManager.BoardState.OwnerForRegion(region_id_greatgreece) == null
                || boardRulesManager.BoardState.OwnerForRegion(region_id_greatgreece).Civilization != CivilizationType.Carthage)
              {
                throw new Exception("[ScenarioCarthage5_4] " + region_id_greatgreece.ToString() + " should have been belonged to carthage for reinforcements!");
              }
              Unit occupyingUnit = boardRulesManager.GetUnitForRegion(region_id_greatgreece);
              if (occupyingUnit != null && occupyingUnit.Civilization != CivilizationType.Carthage)
              {
                boardRulesManager.BoardState.RemoveUnit(occupyingUnit);
                occupyingUnit = null;
              }
              if (occupyingUnit == null
                || occupyingUnit.SubUnits.Count <= 4)
              {
                Army tirArmyToDrop = new Army(string.Empty, CivilizationType.Carthage);
                tirArmyToDrop.AddSubUnit(new Tir(CivilizationType.Carthage));
                if (!boardRulesManager.CanDropUnitToRegion(tirArmyToDrop, region_id_greatgreece))
                {
                  throw new Exception("[ScenarioCarthage5_4] unknow error while dropping reinforcements at " + region_id_greatgreece.ToString() + "!");
                }
                boardRulesManager.DropUnit(tirArmyToDrop, region_id_greatgreece);
                boardRulesManager.SendSpecialDropNoiseToVisual(37);
              }
              boardRulesManager.SendRegionCentringCommandToVisual(region_id_greatgreece, 0.5f);
            } break;
          case 13:
            {
              boardRulesManager.SendRegionCentringCommandToVisual(25, 1.0f);
            } break;
          case 14:
            {
              // Same steps for region 25, dropping an Eclaireur.
              int region_id_campania = 25;
              if (boardRulesManager.BoardState.OwnerForRegion(region_id_campania) == null
                || boardRulesManager.BoardState.OwnerForRegion(region_id_campania).Civilization != CivilizationType.Carthage)
              {
                throw new Exception("[ScenarioCarthage5_4] " + region_id_campania.ToString() + " should have been belonged to carthage for reinforcements!");
              }
              Unit occupyingUnit = boardRulesManager.GetUnitForRegion(region_id_campania);
              if (occupyingUnit != null && occupyingUnit.Civilization != CivilizationType.Carthage)
              {
                boardRulesManager.BoardState.RemoveUnit(occupyingUnit);
                occupyingUnit = null;
              }
              if (occupyingUnit == null
                || occupyingUnit.SubUnits.Count <= 4)
              {
                Army tirArmyToDrop = new Army(string.Empty, CivilizationType.Carthage);
                tirArmyToDrop.AddSubUnit(new Eclaireur(CivilizationType.Carthage));
                if (!boardRulesManager.CanDropUnitToRegion(tirArmyToDrop, region_id_campania))
                {
                  throw new Exception("[ScenarioCarthage5_4] unknow error while dropping reinforcements at " + region_id_campania.ToString() + "!");
                }
                boardRulesManager.DropUnit(tirArmyToDrop, region_id_campania);
                boardRulesManager.SendSpecialDropNoiseToVisual(25);
              }
              boardRulesManager.SendRegionCentringCommandToVisual(region_id_campania, 0.5f);
            } break;
          case 15:
            {
              // ID 15 scans every unit on the board and, within Carthaginian units, every subunit,
              // keeping the first Mythique found. The null test stops later ones from replacing
              // it, although the loops still run to the end. With two Carthaginian Mythique on the
              // board, the one in the unit earlier in BoardState.Units is chosen.
              PRIREREN.SubUnits.Mythique taggedMolock = null;
              foreach (Unit u in boardRulesManager.BoardState.Units)
              {
                if (u.Civilization == CivilizationType.Carthage)
                {
                  foreach (SubUnit su in u.SubUnits)
                  {
                    if (su is PRIREREN.SubUnits.Mythique
                      && taggedMolock == null)
                    {
                      taggedMolock = su as PRIREREN.SubUnits.Mythique;
                    }
                  }
                }
              }
              // No Carthaginian Mythique on the board throws; otherwise the one found is passed to
              // ExecuteSubUnit with 1.0f and true.
              if (taggedMolock == null)
              {
                throw new Exception("[ScenarioCarthage5_4] couldn't find any molock to execute");
              }
              boardRulesManager.ExecuteSubUnit(taggedMolock, 1.0f, true);
            } break;
        }
      }
    }
  }
}

/*
 * Sets up a scripted campaign mission in which Rome, the human side, faces Greece. The constructor
 * fills the board of the given BoardRulesManager with players, owned regions, cities, barbarian
 * armies, units and a general on offer. It then registers an ordered chain of ScenarioSteps, each
 * pairing goals (triggers and switches fired by board events, often with dialogs) with either a
 * whitelist of authorized actions or restrictors on Greek moves. Goals tagged with SetParticularID
 * report back through executeCallbacks, which turns those IDs into the next region of interest or
 * into entering-window goals marked done.
 */
#region Header

using System;
using System.Collections.Generic;
using PRIREREN.Enums;

#endregion

namespace PRIREREN.Scenarii
{
	/// <summary>
	/// Mission scenario built entirely in its constructor, with executeCallbacks reacting to the
	/// particular IDs set on its goals; being serializable, instances can go through .NET runtime
	/// serialization together with the steps and window definitions they hold.
	/// </summary>
	[Serializable]
	public class ScenarioRome1_3 : Scenario
	{
		#region Constructor

		/// <summary>
		/// Order matters here: players are added before regions get owners, cities are fetched only
		/// after UpdateOwner, units are placed after their regions are cleared and owned, and the
		/// RegionSelectionEvent loop near the end reaches only the steps registered before it.
		/// </summary>
		public ScenarioRome1_3(Difficulty p_difficulty, BoardRulesManager p_boardRulesManager) : base(p_difficulty, "Scenarios/Rome/3/Title")
		{
			// Base-class fields for this mission: a fixed soundtrack pair, scenario ID 2, campaign
			// rather than free mode, and Rome as the human civilization.
			_startupSoundtrack = new KeyValuePair<int, int>(1, 5);
			_scenarioID = 2;
			_isFreeMode = false;
			_humanCivilization = CivilizationType.Rome;

			#region Add

			// ROME
			Player vl_romanPlayer = new Player(1500, false, CivilizationType.Rome, "Romain");
			p_boardRulesManager.BoardState.AddPlayer(vl_romanPlayer);

			// GRECE
			Player vl_greekPlayer = new Player(500, true, CivilizationType.Grece, "Grec");
			p_boardRulesManager.BoardState.AddPlayer(vl_greekPlayer);

			#endregion Add

			#region Territoires

			// capitale de Rome
			p_boardRulesManager.BoardState.UpdateOwner(p_boardRulesManager.GetCapitalForCivilization(CivilizationType.Rome), CivilizationType.Rome);
			// The capital region is looked up again through GetCapitalForCivilization instead of
			// being kept in a local, so both calls must return the same region for this city to be
			// the one just given to Rome.
			City vl_capitalRome = p_boardRulesManager.BoardState.CityForRegion(p_boardRulesManager.GetCapitalForCivilization(CivilizationType.Rome));
			// Build followed by two Upgrade calls and the three buildings gives the Roman capital
			// the same setup the Greek capital receives below.
			vl_capitalRome.Build();
			vl_capitalRome.Upgrade();
			vl_capitalRome.Upgrade();
			vl_capitalRome.SetBuildingPresence(BuildingType.Caserne, true);
			vl_capitalRome.SetBuildingPresence(BuildingType.Tir, true);
			vl_capitalRome.SetBuildingPresence(BuildingType.Ecurie, true);

			// Each region handed over is first emptied of any unit on it, so after UpdateOwner it
			// holds no army; 15 and 12 then receive Roman armies from the units loop, while 13 and
			// 23 stay empty. UnitForRegion is called twice, once to test and once to remove.
			if (p_boardRulesManager.BoardState.UnitForRegion(15) != null)
			{
				p_boardRulesManager.BoardState.RemoveUnit(p_boardRulesManager.BoardState.UnitForRegion(15));
			}

			p_boardRulesManager.BoardState.UpdateOwner(15, CivilizationType.Rome);
			City vl_capitalpreRome = p_boardRulesManager.BoardState.CityForRegion(15);
			// Among Rome's extra regions, only 15 and 12 get a Build call; 13 and 23 are owned
			// without a city being built.
			vl_capitalpreRome.Build();

			if (p_boardRulesManager.BoardState.UnitForRegion(12) != null)
			{
				p_boardRulesManager.BoardState.RemoveUnit(p_boardRulesManager.BoardState.UnitForRegion(12));
			}

			p_boardRulesManager.BoardState.UpdateOwner(12, CivilizationType.Rome);
			City vl_port = p_boardRulesManager.BoardState.CityForRegion(12);
			vl_port.Build();

			if (p_boardRulesManager.BoardState.UnitForRegion(13) != null)
			{
				p_boardRulesManager.BoardState.RemoveUnit(p_boardRulesManager.BoardState.UnitForRegion(13));
			}

			p_boardRulesManager.BoardState.UpdateOwner(13, CivilizationType.Rome);

			if (p_boardRulesManager.BoardState.UnitForRegion(23) != null)
			{
				p_boardRulesManager.BoardState.RemoveUnit(p_boardRulesManager.BoardState.UnitForRegion(23));
			}

			p_boardRulesManager.BoardState.UpdateOwner(23, CivilizationType.Rome);

			// capitale grec
			p_boardRulesManager.BoardState.UpdateOwner(p_boardRulesManager.GetCapitalForCivilization(CivilizationType.Grece), CivilizationType.Grece);
			City vl_capitalGrece = p_boardRulesManager.BoardState.CityForRegion(p_boardRulesManager.GetCapitalForCivilization(CivilizationType.Grece));
			// Mirrors the Roman capital: built, upgraded twice and given the same three buildings.
			vl_capitalGrece.Build();
			vl_capitalGrece.Upgrade();
			vl_capitalGrece.Upgrade();
			vl_capitalGrece.SetBuildingPresence(BuildingType.Caserne, true);
			vl_capitalGrece.SetBuildingPresence(BuildingType.Tir, true);
			vl_capitalGrece.SetBuildingPresence(BuildingType.Ecurie, true);

			// Regions 32, 26, 11 and 10 are cleared and given to Greece the same way; 11 and 26
			// later receive the Greek scouts from the units loop.
			if (p_boardRulesManager.BoardState.UnitForRegion(32) != null)
			{
				p_boardRulesManager.BoardState.RemoveUnit(p_boardRulesManager.BoardState.UnitForRegion(32));
			}

			p_boardRulesManager.BoardState.UpdateOwner(32, CivilizationType.Grece);

			if (p_boardRulesManager.BoardState.UnitForRegion(26) != null)
			{
				p_boardRulesManager.BoardState.RemoveUnit(p_boardRulesManager.BoardState.UnitForRegion(26));
			}

			p_boardRulesManager.BoardState.UpdateOwner(26, CivilizationType.Grece);

			if (p_boardRulesManager.BoardState.UnitForRegion(11) != null)
			{
				p_boardRulesManager.BoardState.RemoveUnit(p_boardRulesManager.BoardState.UnitForRegion(11));
			}

			p_boardRulesManager.BoardState.UpdateOwner(11, CivilizationType.Grece);

			if (p_boardRulesManager.BoardState.UnitForRegion(10) != null)
			{
				p_boardRulesManager.BoardState.RemoveUnit(p_boardRulesManager.BoardState.UnitForRegion(10));
			}

			p_boardRulesManager.BoardState.UpdateOwner(10, CivilizationType.Grece);


			// Only 26 and 11 get built cities among the Greek regions; region 11 is the one whose
			// ownership by Rome completes step 7.
			City vl_citygrece22 = p_boardRulesManager.BoardState.CityForRegion(26);
			vl_citygrece22.Build();
			City vl_citygrece2 = p_boardRulesManager.BoardState.CityForRegion(11);
			vl_citygrece2.Build();


			// prod barbares
			p_boardRulesManager.BoardState.CreateBarbarianArmyAtRegion(p_boardRulesManager.GetCapitalForCivilization(CivilizationType.Perse));
			p_boardRulesManager.BoardState.CreateBarbarianArmyAtRegion(p_boardRulesManager.GetCapitalForCivilization(CivilizationType.Carthage));
			p_boardRulesManager.BoardState.CreateBarbarianArmyAtRegion(p_boardRulesManager.GetCapitalForCivilization(CivilizationType.Egypte));

			#endregion Territoires

			#region Units
			// Units and positions are paired by index in the loop below, so the list must be
			// filled in this array's order. With six of each: hero army to Rome's capital, the
			// two-Infanterie two-Tir army to 15, the Roman scout to 12, the Greek hero to Greece's
			// capital, and the Greek scouts to 11 and 26.
			List<Unit> vl_units = new List<Unit>();
			int[] vl_unitPositions = new int[]
			{
				p_boardRulesManager.GetCapitalForCivilization(CivilizationType.Rome),
				15, 12, p_boardRulesManager.GetCapitalForCivilization(CivilizationType.Grece), 11, 26
			};

			#region Rome

			#region hero
			PRIREREN.SubUnits.Hero vl_hero = new PRIREREN.SubUnits.Hero(CivilizationType.Rome);
			// Both hero armies are named "Hero 0", while every other army gets an empty name.
			Army vl_armyX = new Army("Hero " + 0, vl_romanPlayer.Civilization);
			vl_armyX.AddSubUnit(vl_hero);
			vl_armyX.AddSubUnit(new PRIREREN.SubUnits.Infanterie(vl_romanPlayer.Civilization));
			vl_armyX.AddSubUnit(new PRIREREN.SubUnits.Tir(vl_romanPlayer.Civilization));
			vl_units.Add(vl_armyX);
			#endregion

			
			Army vl_army5 = new Army(string.Empty, CivilizationType.Rome);
			vl_army5.AddSubUnit(new PRIREREN.SubUnits.Infanterie(CivilizationType.Rome));
			vl_army5.AddSubUnit(new PRIREREN.SubUnits.Infanterie(CivilizationType.Rome));
			vl_army5.AddSubUnit(new PRIREREN.SubUnits.Tir(CivilizationType.Rome));
			vl_army5.AddSubUnit(new PRIREREN.SubUnits.Tir(CivilizationType.Rome));
			vl_units.Add(vl_army5);

			//ECLAIREUR
			Army vl_army8 = new Army(string.Empty, CivilizationType.Rome);
			vl_army8.AddSubUnit(new PRIREREN.SubUnits.Eclaireur(CivilizationType.Rome));
			vl_units.Add(vl_army8);

			#endregion Rome

			#region Grece

			#region hero
			// The Greek hero army holds only its Hero, unlike the Roman one, which also carries an
			// Infanterie and a Tir.
			PRIREREN.SubUnits.Hero vl_hero2 = new PRIREREN.SubUnits.Hero(CivilizationType.Grece);
			Army vl_armyX_2 = new Army("Hero " + 0 , vl_greekPlayer.Civilization);
			vl_armyX_2.AddSubUnit(vl_hero2);
			vl_units.Add(vl_armyX_2);
			#endregion hero
						
			//ECLAIREUR
			Army vl_army11 = new Army(string.Empty, CivilizationType.Grece);
			vl_army11.AddSubUnit(new PRIREREN.SubUnits.Eclaireur(CivilizationType.Grece));
			vl_units.Add(vl_army11);

			Army vl_army12 = new Army(string.Empty, CivilizationType.Grece);
			vl_army12.AddSubUnit(new PRIREREN.SubUnits.Eclaireur(CivilizationType.Grece));
			vl_units.Add(vl_army12);

			#endregion Grece

			// The bound comes from the units list, so adding a unit without adding a matching
			// position would make vl_unitPositions throw IndexOutOfRangeException here.
			for (int vl_i = 0; vl_i < vl_units.Count; vl_i++)
			{
				p_boardRulesManager.BoardState.AddUnit(vl_units[vl_i], vl_unitPositions[vl_i]);
			}
			#endregion Units
			
			#region Vdlms
			// Region 1's VDLM supplies the NamePath used as speaker name in every dialog below,
			// and its GeneralToSoldList gets the General3 that step 3 expects Rome to recruit from
			// region 1.
			VDLM vl_vdlm2 = p_boardRulesManager.BoardState.GetVDLMFromRegion(1);
			PRIREREN.SubUnits.General vl_generalMathilde = new PRIREREN.SubUnits.General3(CivilizationType.Rome);
			vl_vdlm2.GeneralToSoldList.Add(vl_generalMathilde);
			#endregion VDLMs

			p_boardRulesManager.DisableFirstTurn();	// pas de tour 0
			p_boardRulesManager.RandomEventsEnabled = false;	// pas d'evenements aleatoires
			p_boardRulesManager.SetDynamicCapitals(false);	// on arrete le bouzin de capitales dynamiques
			p_boardRulesManager.BoardState.VisitSearchLocation(13);	// on marque la recherche dans la caserne comme acquise
			p_boardRulesManager.BoardState.VisitSearchLocation(32);	// on marque la recherche dans la citadelle comme acquise

			// on affaiblit les infanteries perses pour garder un compte a rebours
			PRIREREN.SubUnits.Monster vl_monster;
			// Precondition: region 2 must hold a unit whose first sub-unit is a Monster with at
			// least three inventory entries; otherwise the cast yields null or an index fails.
			// Multiplying before dividing matters: a maximum of 40 gives 40 * 25 / 100 = 10,
			// whereas 25 / 100 taken first would be 0 in integer arithmetic.
			vl_monster = p_boardRulesManager.GetUnitForRegion(2).SubUnits[0] as PRIREREN.SubUnits.Monster;	// infanterie perse dans la prefecture 46 carthage
			vl_monster.HitPoints = vl_monster.MaxHitPoints * 25 / 100;
			vl_monster.RemoveItemFromInventory(vl_monster.ItemInventory[1], false);
			// The entry in slot 2 is held in a local before its removal and then written into slot
			// 1 after both removals. Slot 2 is read only after the first removal, so which item it
			// holds depends on how RemoveItemFromInventory treats the inventory.
			PRIREREN.Items.Item vl_item = vl_monster.ItemInventory[2];
			vl_monster.RemoveItemFromInventory(vl_monster.ItemInventory[2], false);
			vl_monster.ItemInventory[1] = vl_item;

			// Château VDLM
			List<string> _restrictorWarningPreFaceDialogPaths = new List<string>();
			_restrictorWarningPreFaceDialogPaths.Add("Scenarios/Dialog/Rome/RestrictorWarning0");
			_restrictorWarningPreFaceDialogPaths.Add("Scenarios/Dialog/Rome/RestrictorWarning1");
			_restrictorWarningPreFaceDialogPaths.Add("Scenarios/Dialog/Rome/RestrictorWarning2");
			_restrictorWarningPreFaceDialogPaths.Add("Scenarios/Dialog/Rome/RestrictorWarning3");
			_restrictorWarningPreface = new RestrictorDialogDefinition(string.Empty, _restrictorWarningPreFaceDialogPaths, "Dialog/Rome/Ploucus_standard", vl_vdlm2.NamePath, true);

			#region fenetre de lancement
			// Two dispensable goals, passed 3000 and 5000 as third argument, and one main
			// objective passed 0; both lists go to the entering window and again to the victory
			// window.
			List<VisualGoalContainer> vl_dispensableGoals = new List<VisualGoalContainer>();
			vl_dispensableGoals.Add(new VisualGoalContainer("Scenarios/Rome/3/DispensableObjective/1", false, 3000));
			vl_dispensableGoals.Add(new VisualGoalContainer("Scenarios/Rome/3/DispensableObjective/2", false, 5000));

			List<VisualGoalContainer> vl_annexGoals = new List<VisualGoalContainer>();
			vl_annexGoals.Add(new VisualGoalContainer("Scenarios/Rome/3/MainObjective", false, 0));
			// The defeat description key is drawn at random once, when the scenario is
			// constructed, so the definition keeps that one variant.
			_currentEnteringWindowDefinition = new QuestWindowDefinition(
				this.MissionTitleLocalizationID,
				"Scenarios/Rome/3/Annex",
				"Windows/InGameCampaignWindows/Rome/visual_3",
				vl_annexGoals,
				vl_dispensableGoals,
				"PlayerDefeat" + "/" + PRIREREN.RandomGenerator.Instance.Next(5) + "/Description");
			#endregion

			#region fenetre de fin de mission réussie
			// The victory window reuses the entering window's visual key and the same two goal
			// lists.
			_victoryWindowDefinition = new MissionClearedWindowDefinition("Windows/InGameCampaignWindows/Rome/visual_3", "Scenarios/Dialog/Rome/3/Victory", vl_annexGoals, vl_dispensableGoals);
			#endregion
		
			#region Goal 0 - intro
			// Step 0 plays the intro dialog once the game runs and reports ID 3, which
			// executeCallbacks turns into region 8 as the region of interest; unlike the next
			// steps, it sets no whitelist.
			ScenarioStep vl_step0 = new ScenarioStep();

			List<DialogDefinition> l_dialogPaths025 = new List<DialogDefinition>();
			l_dialogPaths025.Add(new DialogDefinition("Scenarios/Dialog/Rome/3/1/1", "Dialog/Rome/Ploucus_angry", vl_vdlm2.NamePath, true));
			ScenarioGoal vl_goal025 = new GameRunningTrigger(true, false, l_dialogPaths025);
			vl_goal025.SetParticularID(3);
			vl_step0.AddSingleGoal(vl_goal025);

			AddScenarioStep(vl_step0);
			#endregion
		
			#region Goal 1 - deplacement unite vers 8
			ScenarioStep vl_step1 = new ScenarioStep();
			// With a whitelist, only the authorizations added below are allowed: the listed
			// windows, selecting the unit on 15, and moving it from 15 to 8, which is also the
			// goal; its ID 4 makes region 1 the next region of interest.
			vl_step1.UseWhiteRestrictionList();
			vl_step1.Label = "Scenarios/Goal/Rome/3/1";
			List<DialogDefinition> vl_dialogPaths0 = new List<DialogDefinition>();
			vl_dialogPaths0.Add(new DialogDefinition("Scenarios/Dialog/Rome/3/2/1", "Dialog/Rome/Ploucus_standard", vl_vdlm2.NamePath, true));
			vl_dialogPaths0.Add(new DialogDefinition("Scenarios/Dialog/Rome/3/2/2", "Dialog/Rome/Ploucus_standard", vl_vdlm2.NamePath, false));
			ScenarioGoal vl_goal02 = new ScenarioSwitch(new UnitDisplacementEvent(15, 8, CivilizationType.Rome), false, vl_dialogPaths0);
			vl_goal02.SetParticularID(4);
			vl_step1.AddSingleGoal(vl_goal02);

			// Each whitelist step builds its own window list; the lists differ only where a step
			// needs more, such as VDLMWindow in step 3 and the fight and turn windows in step 7.
			List<string> vl_authorizedWindows11 = new List<string>();
			vl_authorizedWindows11.Add("DialogWindow");
			vl_authorizedWindows11.Add("UserMenuWindow");
			vl_authorizedWindows11.Add("StandardInfoPopUp");
			vl_authorizedWindows11.Add("StandardYesNoPopUp");
			vl_authorizedWindows11.Add("ParametersWindow");
			vl_authorizedWindows11.Add("SaveLoadWindow");
			vl_authorizedWindows11.Add("HeroWindow");
			vl_authorizedWindows11.Add("GeneralWindow");
			vl_authorizedWindows11.Add("SubUnitWindow");
			vl_authorizedWindows11.Add("QuestWindow");
			vl_authorizedWindows11.Add("RegionWindow");
			vl_authorizedWindows11.Add("TrophyUnlockedWindow");
			vl_authorizedWindows11.Add("DispensableGoalsNotificationWindow");
			// The same window list is authorized under both values of the WindowRelatedEvent flag,
			// so neither variant of an event for these windows is blocked.
			vl_step1.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(vl_authorizedWindows11, false)));
			vl_step1.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(vl_authorizedWindows11, true)));
			vl_step1.AddAuthorization(new ScenarioRestrictor(new UnitSelectionOnRegionEvent(15)));
			vl_step1.AddAuthorization(new ScenarioRestrictor(new UnitDisplacementEvent(15, 8, CivilizationType.Rome)));

			AddScenarioStep(vl_step1);
			#endregion

			#region Goal 2 - deplacement unite vers 1
			ScenarioStep vl_step2 = new ScenarioStep();
			vl_step2.UseWhiteRestrictionList();
			vl_step2.Label = "Scenarios/Goal/Rome/3/2";
			List<DialogDefinition> vl_dialogPaths02 = new List<DialogDefinition>();
			vl_dialogPaths02.Add(new DialogDefinition("Scenarios/Dialog/Rome/3/3/1", "Dialog/Rome/Ploucus_happy", vl_vdlm2.NamePath, true));
			vl_dialogPaths02.Add(new DialogDefinition("Scenarios/Dialog/Rome/3/3/2", "Dialog/Rome/Ploucus_happy", vl_vdlm2.NamePath, false));
			vl_dialogPaths02.Add(new DialogDefinition("Scenarios/Dialog/Rome/3/3/3", "Dialog/Rome/Ploucus_standard", vl_vdlm2.NamePath, true));
			// The scout placed on 12 is the unit whose move to region 1, where the VDLM stands,
			// completes this step; ID 5 makes 12 the next region of interest.
			ScenarioGoal vl_goal11 = new ScenarioSwitch(new UnitDisplacementEvent(12, 1, CivilizationType.Rome), false, vl_dialogPaths02);
			vl_goal11.SetParticularID(5);
			vl_step2.AddSingleGoal(vl_goal11);

			List<string> vl_authorizedWindows12 = new List<string>();
			vl_authorizedWindows12.Add("DialogWindow");
			vl_authorizedWindows12.Add("UserMenuWindow");
			vl_authorizedWindows12.Add("StandardInfoPopUp");
			vl_authorizedWindows12.Add("StandardYesNoPopUp");
			vl_authorizedWindows12.Add("ParametersWindow");
			vl_authorizedWindows12.Add("SaveLoadWindow");
			vl_authorizedWindows12.Add("HeroWindow");
			vl_authorizedWindows12.Add("SubUnitWindow");
			vl_authorizedWindows12.Add("QuestWindow");
			vl_authorizedWindows12.Add("RegionWindow");
			vl_authorizedWindows12.Add("GeneralWindow");
			vl_authorizedWindows12.Add("TrophyUnlockedWindow");
			vl_authorizedWindows12.Add("DispensableGoalsNotificationWindow");
			vl_step2.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(vl_authorizedWindows12, false)));
			vl_step2.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(vl_authorizedWindows12, true)));
			vl_step2.AddAuthorization(new ScenarioRestrictor(new UnitSelectionOnRegionEvent(12)));
			vl_step2.AddAuthorization(new ScenarioRestrictor(new UnitDisplacementEvent(12, 1, CivilizationType.Rome)));

			AddScenarioStep(vl_step2);
			#endregion

			#region Goal 3 - recrutement du general
			ScenarioStep vl_step3 = new ScenarioStep();
			vl_step3.UseWhiteRestrictionList();
			// Uses the same label key as step 2.
			vl_step3.Label = "Scenarios/Goal/Rome/3/2";
			List<DialogDefinition> vl_dialogPaths03 = new List<DialogDefinition>();
			vl_dialogPaths03.Add(new DialogDefinition("Scenarios/Dialog/Rome/3/4/1", "Dialog/Rome/Ploucus_standard", vl_vdlm2.NamePath, true));
			// This army is not added to vl_units; it only supplies the sub-unit list and army that
			// UnitRecruitEvent compares against, built with the same parameters for the goal and
			// the authorization.
			Army vl_getGeneral12 = new Army(string.Empty, CivilizationType.Rome);
			vl_getGeneral12.AddSubUnit(new PRIREREN.SubUnits.General3(CivilizationType.Rome));
			ScenarioGoal vl_goal12 = new ScenarioSwitch(new UnitRecruitEvent(1, 12, vl_getGeneral12.SubUnits, CivilizationType.Rome, vl_getGeneral12), false, vl_dialogPaths03);
			// ID 2 marks entering-window goal 0 as done and points the player to region 13.
			vl_goal12.SetParticularID(2);
			vl_step3.AddSingleGoal(vl_goal12);

			List<string> vl_authorizedWindows13 = new List<string>();
			vl_authorizedWindows13.Add("DialogWindow");
			vl_authorizedWindows13.Add("UserMenuWindow");
			vl_authorizedWindows13.Add("StandardInfoPopUp");
			vl_authorizedWindows13.Add("StandardYesNoPopUp");
			vl_authorizedWindows13.Add("ParametersWindow");
			vl_authorizedWindows13.Add("SaveLoadWindow");
			vl_authorizedWindows13.Add("HeroWindow");
			vl_authorizedWindows13.Add("SubUnitWindow");
			vl_authorizedWindows13.Add("QuestWindow");
			vl_authorizedWindows13.Add("RegionWindow");
			vl_authorizedWindows13.Add("VDLMWindow");
			vl_authorizedWindows13.Add("GeneralWindow");
			vl_authorizedWindows13.Add("TrophyUnlockedWindow");
			vl_authorizedWindows13.Add("DispensableGoalsNotificationWindow");
			vl_step3.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(vl_authorizedWindows13, false)));
			vl_step3.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(vl_authorizedWindows13, true)));
			// Recruitment is the only non-window action authorized in this step, so no unit can be
			// selected or moved meanwhile.
			vl_step3.AddAuthorization(new ScenarioRestrictor(new UnitRecruitEvent(1, 12, vl_getGeneral12.SubUnits, CivilizationType.Rome, vl_getGeneral12)));

			AddScenarioStep(vl_step3);
			#endregion

			#region Goal 4 - deplacement unite vers 8
			ScenarioStep vl_step4 = new ScenarioStep();
			vl_step4.UseWhiteRestrictionList();
			vl_step4.Label = "Scenarios/Goal/Rome/3/3";
			List<DialogDefinition> vl_dialogPaths04 = new List<DialogDefinition>();
			vl_dialogPaths04.Add(new DialogDefinition("Scenarios/Dialog/Rome/3/5/1", "Dialog/Rome/Ploucus_happy", vl_vdlm2.NamePath, true));
			// Two goals in one step: the hop from 12 to 13 has no dialog and reports ID 3 (region
			// of interest 8), and the hop from 13 to 8 reports -1, which clears the region of
			// interest.
			ScenarioGoal vl_goal16 = new ScenarioSwitch(new UnitDisplacementEvent(12, 13, CivilizationType.Rome), false, null);
			vl_goal16.SetParticularID(3);
			vl_step4.AddSingleGoal(vl_goal16);
			ScenarioGoal vl_goal17= new ScenarioSwitch(new UnitDisplacementEvent(13, 8, CivilizationType.Rome), false, vl_dialogPaths04);
			vl_goal17.SetParticularID(-1);
			vl_step4.AddSingleGoal(vl_goal17);

			List<string> vl_authorizedWindows14 = new List<string>();
			vl_authorizedWindows14.Add("DialogWindow");
			vl_authorizedWindows14.Add("UserMenuWindow");
			vl_authorizedWindows14.Add("StandardInfoPopUp");
			vl_authorizedWindows14.Add("StandardYesNoPopUp");
			vl_authorizedWindows14.Add("ParametersWindow");
			vl_authorizedWindows14.Add("SaveLoadWindow");
			vl_authorizedWindows14.Add("HeroWindow");
			vl_authorizedWindows14.Add("SubUnitWindow");
			vl_authorizedWindows14.Add("QuestWindow");
			vl_authorizedWindows14.Add("RegionWindow");
			vl_authorizedWindows14.Add("GeneralWindow");
			vl_authorizedWindows14.Add("TrophyUnlockedWindow");
			vl_authorizedWindows14.Add("DispensableGoalsNotificationWindow");
			vl_step4.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(vl_authorizedWindows14, false)));
			vl_step4.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(vl_authorizedWindows14, true)));
			// Selection is allowed on both 12 and 13 because the unit moves twice, first to 13 and
			// then on to 8.
			vl_step4.AddAuthorization(new ScenarioRestrictor(new UnitSelectionOnRegionEvent(12)));
			vl_step4.AddAuthorization(new ScenarioRestrictor(new UnitSelectionOnRegionEvent(13)));
			vl_step4.AddAuthorization(new ScenarioRestrictor(new UnitDisplacementEvent(12, 13, CivilizationType.Rome)));
			vl_step4.AddAuthorization(new ScenarioRestrictor(new UnitDisplacementEvent(13, 8, CivilizationType.Rome)));
			AddScenarioStep(vl_step4);
			#endregion
			#region Goal 5 - fin turn
			ScenarioStep vl_step5 = new ScenarioStep();
			// Step 5 waits for Rome to end its turn, with a label key from the Rome/1 set; only
			// the windows and Rome's TurnEndingEvent are authorized.
			vl_step5.Label = "Scenarios/Goal/Rome/1/6";
			vl_step5.UseWhiteRestrictionList();
			vl_step5.AddSingleGoal(new ScenarioSwitch(new TurnEndingEvent(0, CivilizationType.Rome), false, null));

			List<string> vl_authorizedWindows200 = new List<string>();
			vl_authorizedWindows200.Add("DialogWindow");
			vl_authorizedWindows200.Add("UserMenuWindow");
			vl_authorizedWindows200.Add("StandardInfoPopUp");
			vl_authorizedWindows200.Add("StandardYesNoPopUp");
			vl_authorizedWindows200.Add("ParametersWindow");
			vl_authorizedWindows200.Add("SaveLoadWindow");
			vl_authorizedWindows200.Add("HeroWindow");
			vl_authorizedWindows200.Add("SubUnitWindow");
			vl_authorizedWindows200.Add("QuestWindow");
			vl_authorizedWindows200.Add("RegionWindow");
			vl_authorizedWindows200.Add("GeneralWindow");
			vl_authorizedWindows200.Add("TrophyUnlockedWindow");
			vl_authorizedWindows200.Add("DispensableGoalsNotificationWindow");
			vl_step5.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(vl_authorizedWindows200, false)));
			vl_step5.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(vl_authorizedWindows200, true)));
			vl_step5.AddAuthorization(new ScenarioRestrictor(new TurnEndingEvent(0, CivilizationType.Rome)));


			AddScenarioStep(vl_step5);
			#endregion Goal 5 - fin turn
			#region Goal 6 - fin turn grece restriction
			// Step 6 has no whitelist and no label; its restrictors list Greek moves and splits
			// between 0 and 41 and between 11 and 0, plus Greek city upgrades, defense
			// construction and recruitment. When Greece ends its turn, ID 6 makes 11 the region of
			// interest.
			ScenarioStep vl_step6 = new ScenarioStep();
			ScenarioGoal vl_goal60 = new ScenarioSwitch(new TurnEndingEvent(0, CivilizationType.Grece), false, null);
			vl_goal60.SetParticularID(6);
			vl_step6.AddSingleGoal(vl_goal60);
			vl_step6.AddRestrictor(new ScenarioRestrictor(new UnitDisplacementEvent(0, 41, CivilizationType.Grece)));
			vl_step6.AddRestrictor(new ScenarioRestrictor(new UnitDisplacementEvent(41, 0, CivilizationType.Grece)));	
			vl_step6.AddRestrictor(new ScenarioRestrictor(new UnitSplitEvent(0, 41, null, CivilizationType.Grece)));		
			vl_step6.AddRestrictor(new ScenarioRestrictor(new UnitSplitEvent(41, 0, null, CivilizationType.Grece)));	
			vl_step6.AddRestrictor(new ScenarioRestrictor(new UnitDisplacementEvent(11, 0, CivilizationType.Grece)));
			vl_step6.AddRestrictor(new ScenarioRestrictor(new UnitDisplacementEvent(0, 11, CivilizationType.Grece)));	
			vl_step6.AddRestrictor(new ScenarioRestrictor(new UnitSplitEvent(11, 0, null, CivilizationType.Grece)));		
			vl_step6.AddRestrictor(new ScenarioRestrictor(new UnitSplitEvent(0, 11, null, CivilizationType.Grece)));		
			vl_step6.AddRestrictor(new ScenarioRestrictor(new CityUpgradeEvent(0,CivilizationType.Grece)));	
			vl_step6.AddRestrictor(new ScenarioRestrictor(new CityDefenseConstructionEvent(0, CivilizationType.Grece, 0)));	
			vl_step6.AddRestrictor(new ScenarioRestrictor(new UnitRecruitEvent(0, 0, null, CivilizationType.Grece)));	
			

			AddScenarioStep(vl_step6);
			#endregion Goal 6 - fin turn grece restriction

			#region Goal 7 - prise du 11
			ScenarioStep vl_step7 = new ScenarioStep();
			vl_step7.UseWhiteRestrictionList();
			vl_step7.Label = "Scenarios/Goal/Rome/3/4";
			List<DialogDefinition> vl_dialogPaths08 = new List<DialogDefinition>();
			vl_dialogPaths08.Add(new DialogDefinition("Scenarios/Dialog/Rome/3/6/1", "Dialog/Rome/Ploucus_standard", vl_vdlm2.NamePath, true));

			List<DialogDefinition> vl_dialogPaths09 = new List<DialogDefinition>();
			vl_dialogPaths09.Add(new DialogDefinition("Scenarios/Dialog/Rome/3/7/1", "Dialog/Rome/Ploucus_happy", vl_vdlm2.NamePath, true));
			vl_dialogPaths09.Add(new DialogDefinition("Scenarios/Dialog/Rome/3/7/2", "Dialog/Rome/Ploucus_standard", vl_vdlm2.NamePath, false));

			List<CivilizationType> vl_civilizationTypes = new List<CivilizationType>();
			vl_civilizationTypes.Add(CivilizationType.Rome);

			// Step 7 is met when Rome owns region 11, and the GameRunningTrigger plays the
			// briefing while the step runs; the ownership goal's ID -1 clears the region of
			// interest.
			ScenarioGoal vl_goal18 = new TerritoryOwnershipTrigger(vl_civilizationTypes, false, 11, false, false, vl_dialogPaths09);
			vl_goal18.SetParticularID(-1);
			vl_step7.AddSingleGoal(vl_goal18);
			vl_step7.AddSingleGoal(new GameRunningTrigger(true, true, vl_dialogPaths08));
			List<string> vl_authorizedWindows08 = new List<string>();
			vl_authorizedWindows08.Add("DialogWindow");
			vl_authorizedWindows08.Add("UserMenuWindow");
			vl_authorizedWindows08.Add("StandardInfoPopUp");
			vl_authorizedWindows08.Add("StandardYesNoPopUp");
			vl_authorizedWindows08.Add("ParametersWindow");
			vl_authorizedWindows08.Add("SaveLoadWindow");
			vl_authorizedWindows08.Add("HeroWindow");
			vl_authorizedWindows08.Add("SubUnitWindow");
			vl_authorizedWindows08.Add("QuestWindow");
			vl_authorizedWindows08.Add("RegionWindow");
			vl_authorizedWindows08.Add("BeforeFightingWindow");
			vl_authorizedWindows08.Add("FightingResultWindow");
			vl_authorizedWindows08.Add("BeginTurnWindow");
			vl_authorizedWindows08.Add("GeneralWindow");
			vl_authorizedWindows08.Add("TrophyUnlockedWindow");
			vl_authorizedWindows08.Add("DispensableGoalsNotificationWindow");
			vl_step7.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(vl_authorizedWindows08, false)));
			vl_step7.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(vl_authorizedWindows08, true)));
			vl_step7.AddAuthorization(new ScenarioRestrictor(new UnitSelectionOnRegionEvent(8)));
			vl_step7.AddAuthorization(new ScenarioRestrictor(new UnitDisplacementEvent(8, 11, CivilizationType.Rome)));
			// Fights may be settled only through the auto resolver, with BeforeFightingWindow and
			// FightingResultWindow in the window list for that fight.
			vl_step7.AddAuthorization(new ScenarioRestrictor(new FightingAutoResolverEvent()));
			AddScenarioStep(vl_step7);
			#endregion

			#region Goal 8 - fin turn grece
			ScenarioStep vl_step8 = new ScenarioStep();
			vl_step8.Label = "Scenarios/Goal/Rome/1/6";
			vl_step8.UseWhiteRestrictionList();
			vl_step8.AddSingleGoal(new ScenarioSwitch(new TurnEndingEvent(0, CivilizationType.Grece), false, null));

			List<string> vl_authorizedWindows20 = new List<string>();
			vl_authorizedWindows20.Add("DialogWindow");
			vl_authorizedWindows20.Add("UserMenuWindow");
			vl_authorizedWindows20.Add("StandardInfoPopUp");
			vl_authorizedWindows20.Add("StandardYesNoPopUp");
			vl_authorizedWindows20.Add("ParametersWindow");
			vl_authorizedWindows20.Add("SaveLoadWindow");
			vl_authorizedWindows20.Add("HeroWindow");
			vl_authorizedWindows20.Add("SubUnitWindow");
			vl_authorizedWindows20.Add("QuestWindow");
			vl_authorizedWindows20.Add("RegionWindow");
			vl_authorizedWindows20.Add("GeneralWindow");
			vl_authorizedWindows20.Add("TrophyUnlockedWindow");
			vl_authorizedWindows20.Add("DispensableGoalsNotificationWindow");
			vl_step8.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(vl_authorizedWindows20, false)));
			vl_step8.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(vl_authorizedWindows20, true)));
			// Both civilizations' turn endings are authorized, though only the Greek one completes
			// the step.
			vl_step8.AddAuthorization(new ScenarioRestrictor(new TurnEndingEvent(0, CivilizationType.Rome)));
			vl_step8.AddAuthorization(new ScenarioRestrictor(new TurnEndingEvent(0, CivilizationType.Grece)));
			AddScenarioStep(vl_step8);
			#endregion Goal 8 - fin turn grece
			
			// Runs after step 8 is registered and before step 9, so each step from 0 to 8 also
			// authorizes RegionSelectionEvent(0), while step 9 does not get it from here.
			foreach (ScenarioStep vl_step in getSteps())
			{
				vl_step.AddAuthorization(new ScenarioRestrictor(new RegionSelectionEvent(0)));
			}
			#region Goal 9 - prendre l'artefact
			// Step 9 sets no whitelist, so actions are limited only by the Greek restrictors
			// below, and it carries the mission's defeat condition.
			ScenarioStep vl_step9 = new ScenarioStep();
			vl_step9.Label = "Scenarios/Goal/Rome/3/5";
			List<DialogDefinition> vl_dialogPaths1 = new List<DialogDefinition>();
			vl_dialogPaths1.Add(new DialogDefinition("Scenarios/Dialog/Rome/3/8/1", "Dialog/Rome/Ploucus_standard", vl_vdlm2.NamePath, true));
			vl_dialogPaths1.Add(new DialogDefinition("Scenarios/Dialog/Rome/3/8/2", "Dialog/Rome/Ploucus_standard", vl_vdlm2.NamePath, false));
			vl_dialogPaths1.Add(new DialogDefinition("Scenarios/Dialog/Rome/3/8/3", "Dialog/Rome/Ploucus_happy", vl_vdlm2.NamePath, true));
			vl_step9.AddSingleGoal(new GameRunningTrigger(true, true, vl_dialogPaths1));
			// Taking region 41 is a switch with its flag set to true, and the
			// ScenarioGoalAccomplishedTrigger on the next line is tied to that goal.
			ScenarioGoal vl_goal15 = new ScenarioSwitch(new TerritoryTakingEvent(CivilizationType.Rome, 41, null, null), true, null);
			vl_step9.AddSingleGoal(vl_goal15);
			vl_step9.AddSingleGoal(new ScenarioGoalAccomplishedTrigger(vl_goal15, true, true, false, null));

			List<DialogDefinition> vl_dialogPaths6 = new List<DialogDefinition>();
			vl_dialogPaths6.Add(new DialogDefinition("Scenarios/Dialog/Rome/3/11/1", "Dialog/Rome/Ploucus_standard", vl_vdlm2.NamePath, true));
			vl_step9.AddSingleGoal(new ScenarioSwitch(new HostileEncounteringAtRegionEvent(41), false, vl_dialogPaths6));

			List<DialogDefinition> vl_dialogPaths2 = new List<DialogDefinition>();
			vl_dialogPaths2.Add(new DialogDefinition("Scenarios/Dialog/Rome/3/9/1", "Dialog/Rome/Ploucus_happy", vl_vdlm2.NamePath, true));
			// Recovering the item at special location 25 is followed by vl_goal56, whose ID 1
			// marks entering-window goal 1 as done; trading at 25 plays its own dialog.
			ScenarioGoal vl_goal55 = new ScenarioSwitch(new SpecialLocationItemRecuperationEvent(25, null, CivilizationType.Rome), true, null);
			vl_step9.AddSingleGoal(vl_goal55);
			ScenarioGoalAccomplishedTrigger vl_goal56 = new ScenarioGoalAccomplishedTrigger(vl_goal55, true, true, true, vl_dialogPaths2);
			vl_goal56.SetParticularID(1);
			vl_step9.AddSingleGoal(vl_goal56);

			List<DialogDefinition> vl_dialogPaths3 = new List<DialogDefinition>();
			vl_dialogPaths3.Add(new DialogDefinition("Scenarios/Dialog/Rome/3/10/1", "Dialog/Rome/Ploucus_happy", vl_vdlm2.NamePath, true));
			vl_step9.AddSingleGoal(new ScenarioSwitch(new ItemTradingEvent(25,true), true, vl_dialogPaths3));
			vl_step9.AddRestrictor(new ScenarioRestrictor(new UnitDisplacementEvent(41, 0, CivilizationType.Grece)));
			vl_step9.AddRestrictor(new ScenarioRestrictor(new UnitDisplacementEvent(0, 41, CivilizationType.Grece)));	
			vl_step9.AddRestrictor(new ScenarioRestrictor(new UnitSplitEvent(41, 0, null, CivilizationType.Grece)));		
			vl_step9.AddRestrictor(new ScenarioRestrictor(new UnitSplitEvent(0, 41, null, CivilizationType.Grece)));	
			vl_step9.AddRestrictor(new ScenarioRestrictor(new UnitRecruitEvent(0, 0, null, CivilizationType.Grece)));	
			vl_step9.AddRestrictor(new ScenarioRestrictor(new CityUpgradeEvent(0,CivilizationType.Grece)));	
			vl_step9.AddRestrictor(new ScenarioRestrictor(new CityDefenseConstructionEvent(0, CivilizationType.Grece, 0)));	
			// The step's only defeat condition is the CivilizationWipedTrigger on Rome.
			vl_step9.AddSingleDefeatCondition(new CivilizationWipedTrigger(CivilizationType.Rome, false, false, null));

			AddScenarioStep(vl_step9);
			#endregion Goal 9 - prendre l'artefact
		}
		#endregion Constructor

		/// <summary>
		/// Reads the IDs in _accomplishedGoalsIDs, which this class never fills, and applies them
		/// in collection order, so with several IDs the last one touching _regionsOfInterest wins;
		/// IDs without a case, such as 0, do nothing. Traced: intro (3) gives 8, move to 8 (4)
		/// gives 1, move to 1 (5) gives 12, recruit (2) gives 13, hop 12 to 13 (3) gives 8, hop 13
		/// to 8 (-1) clears, Greek turn end (6) gives 11, capture of 11 (-1) clears.
		/// </summary>
		protected override void executeCallbacks(BoardRulesManager p_boardRulesManager)
		{
			foreach (int vl_accomplishedgoalid in _accomplishedGoalsIDs)
			{
				switch (vl_accomplishedgoalid)
				{
					// -1 drops any highlight set by an earlier ID.
					case -1: _regionsOfInterest = null;
						break;
					case 1: // on marque le deuxieme objectif de la quete comme accompli ~chateau ok
						markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[1], true, p_boardRulesManager);
						break;
					case 2: // acquisition general Brawl
						markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[0], true, p_boardRulesManager);
						// After the recruit, region 13 is where the next move, from 12 to 13,
						// lands.
						_regionsOfInterest = new int[] { 13 };
						break;
					case 3: _regionsOfInterest = new int[] { 8 };
						break;
					case 4: _regionsOfInterest = new int[] { 1 };
						break;
					case 5: _regionsOfInterest = new int[] { 12 };
						break;
					case 6: _regionsOfInterest = new int[] { 11 };
						break;
				}
			}
		}
	}
}

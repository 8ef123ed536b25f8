/*
 * Sets up a scripted Rome mission. The constructor first prepares the board: the player, Rome's
 * capital city with three building types, barbarian armies, a hero army, five generals for sale
 * and a replaced unit at region 15. It then appends nineteen ScenarioStep objects, each with its
 * goals, authorizations or restrictors, in the order they are played. Goals that need a side
 * effect get an ID through SetParticularID, and executeCallbacks maps each accomplished ID to a
 * change of _regionsOfInterest or to terminating the entering window's first annex goal. The
 * constructor seeds the PuzzleState random source last, and onScenarioFinished overwrites that
 * seed.
 */
using System;
using System.Collections.Generic;
using PRIREREN.Enums;
using PRIREREN.SubUnits;
using UnityEngine;

namespace PRIREREN.Scenarii
{
	/// <summary>
	/// Serializable marks the type for .NET serialization. The class declares no fields of its own,
	/// so everything the constructor assigns lives in fields inherited from Scenario.
	/// </summary>
	[Serializable]
	public class ScenarioRome1_1 : Scenario
	{
		/// <summary>
		/// All setup happens in one pass: board state, then the start and victory window
		/// definitions, then the steps. AddScenarioStep appends, so the call order is the step
		/// order. The difficulty is only handed to the base class together with the title key.
		/// </summary>
		public ScenarioRome1_1(Difficulty difficulty, BoardRulesManager boardRulesManager) : base(difficulty, "Scenarios/Rome/1/Title")
		{
			_startupSoundtrack = new KeyValuePair<int, int>(1, 0);
			_scenarioID = 0;
			_isFreeMode = false;
			_humanCivilization = CivilizationType.Rome;
			// The player starts with 1000 as its first constructor argument. Its Civilization is
			// reused for the hero army below, so those units match the player.
			Player player = new Player(1000, false, CivilizationType.Rome, "Romain");
			// The player is added to the board before Rome's capital gets its owner and city.
			boardRulesManager.BoardState.AddPlayer(player);
			
			// GetCapitalForCivilization(Rome) is looked up again at each use. The region is given
			// to Rome before its city is fetched.
			boardRulesManager.BoardState.UpdateOwner(boardRulesManager.GetCapitalForCivilization(CivilizationType.Rome), CivilizationType.Rome);
			City city = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Rome));
			// Build runs before the two Upgrade calls. The three SetBuildingPresence calls act on
			// the same City instance returned by CityForRegion.
			city.Build();
			city.Upgrade();
			city.Upgrade();
			city.SetBuildingPresence(BuildingType.Caserne, true);
			city.SetBuildingPresence(BuildingType.Tir, true);
			city.SetBuildingPresence(BuildingType.Ecurie, true);
       				
			// One barbarian army is created at each capital of Grece, Perse, Carthage and Egypte,
			// found with the same capital lookup used for Rome.
			boardRulesManager.BoardState.CreateBarbarianArmyAtRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Grece));
			boardRulesManager.BoardState.CreateBarbarianArmyAtRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Perse));
			boardRulesManager.BoardState.CreateBarbarianArmyAtRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Carthage));
			boardRulesManager.BoardState.CreateBarbarianArmyAtRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Egypte));
			
			//-- initial units
			List<Unit> initialUnits = new List<Unit>();
			// The loop below indexes targetedRegionIDs in step with initialUnits, so every unit
			// added to initialUnits needs a region ID at the same index. With one army and one ID,
			// both hold a single entry.
			int[] targetedRegionIDs = new int[] { boardRulesManager.GetCapitalForCivilization(CivilizationType.Rome) };
			Hero hero = new Hero(CivilizationType.Rome);
			// The name concatenates to "Hero 0". The army holds the Hero plus two Eclaireur
			// sub-units, all for the player's civilization.
			Unit heroArmy = new Army("Hero "+0, player.Civilization);
			heroArmy.AddSubUnit(hero);
			heroArmy.AddSubUnit(new Eclaireur(player.Civilization));
			heroArmy.AddSubUnit(new Eclaireur(player.Civilization));
			initialUnits.Add(heroArmy);
			// Each unit goes to the region at its own index. Here that puts the hero army on
			// Rome's capital region.
			for (int i = 0; i < initialUnits.Count; i++)
				boardRulesManager.BoardState.AddUnit(initialUnits[i], targetedRegionIDs[i]);

			// The VDLM of region 1 is shared by the rest of the constructor: its GeneralToSoldList
			// receives the generals, and its NamePath goes to every DialogDefinition and to the
			// restrictor warning.
			VDLM vdlm = boardRulesManager.BoardState.GetVDLMFromRegion(1);
			// General0 to General4 for Rome are appended in that order, so their list indices run
			// 0 to 4 after any entries already present.
			vdlm.GeneralToSoldList.Add(new General0(CivilizationType.Rome));
			vdlm.GeneralToSoldList.Add(new General1(CivilizationType.Rome));
			vdlm.GeneralToSoldList.Add(new General2(CivilizationType.Rome));
			vdlm.GeneralToSoldList.Add(new General3(CivilizationType.Rome));
			vdlm.GeneralToSoldList.Add(new General4(CivilizationType.Rome));
			

			//-- overriding mechanics
			boardRulesManager.DisableFirstTurn();
			// Random events are switched off together with the first-turn handling just above,
			// before any step is built.
			boardRulesManager.RandomEventsEnabled = false;
			
			// This empties the unit at region 15 one sub-unit at a time. It always removes index 0
			// and fetches the unit again on each pass. Because it is a do-while, it removes once
			// before the first check, so region 15 must hold a unit with at least one sub-unit.
			// Afterwards a single barbarian Pretre is its only sub-unit.
			do
				boardRulesManager.GetUnitForRegion(15).RemoveSubUnit(boardRulesManager.GetUnitForRegion(15).SubUnits[0]);
			while (boardRulesManager.GetUnitForRegion(15).SubUnits.Count > 0);
			boardRulesManager.GetUnitForRegion(15).AddSubUnit(new Pretre(CivilizationType.Barbare));
			
			//-- restrictor warning data
			List<string> messages = new List<string>();
			messages.Add("Scenarios/Dialog/Rome/RestrictorWarning0");
			messages.Add("Scenarios/Dialog/Rome/RestrictorWarning1");
			messages.Add("Scenarios/Dialog/Rome/RestrictorWarning2");
			messages.Add("Scenarios/Dialog/Rome/RestrictorWarning3");
			// The four warning keys are shown in list order. The preface takes an empty first
			// argument, the standard Ploucus portrait, the VDLM NamePath and true.
			_restrictorWarningPreface = new RestrictorDialogDefinition (string.Empty, messages, "Dialog/Rome/Ploucus_standard", vdlm.NamePath, true);

			//-- game start window definition
			List<VisualGoalContainer> mainGoalsForStart = new List<VisualGoalContainer>();
			// mainGoalsForStart holds the objective with 2000 and annexGoalsForStart the one with
			// 0. Case 1 of executeCallbacks terminates AnnexGoals[0] of the entering window, which
			// is built from the annex list.
			mainGoalsForStart.Add(new VisualGoalContainer("Scenarios/Rome/1/DispensableObjective/1", false, 2000));
			
			List<VisualGoalContainer> annexGoalsForStart = new List<VisualGoalContainer>();
			annexGoalsForStart.Add(new VisualGoalContainer("Scenarios/Rome/1/MainObjective", false, 0));
			
			// The annex list is passed before the main list. The defeat key embeds
			// RandomGenerator.Instance.Next(5) by concatenation, so a draw of 3 gives
			// "PlayerDefeat/3/Description". This draw happens before the PuzzleState seed is set
			// at the end of the constructor.
			_currentEnteringWindowDefinition = new QuestWindowDefinition(MissionTitleLocalizationID, "Scenarios/Rome/1/Annex", "Windows/InGameCampaignWindows/Rome/visual_1", annexGoalsForStart, mainGoalsForStart, "PlayerDefeat/"+RandomGenerator.Instance.Next(5)+"/Description");
			// The victory window reuses the entering window's visual path and the same two goal
			// list instances, again with the annex list first.
			_victoryWindowDefinition = new MissionClearedWindowDefinition("Windows/InGameCampaignWindows/Rome/visual_1", "Scenarios/Dialog/Rome/1/Victory", annexGoalsForStart, mainGoalsForStart);
			
			//-- removing "class A" city
 			if (boardRulesManager.BoardState.UnitForRegion(31) != null)
 				boardRulesManager.BoardState.RemoveUnit(boardRulesManager.BoardState.UnitForRegion(31));
 			
 			//-- step 0
 			//-- -- restrictors
 			//-- -- -- turn end
 			//-- -- goals
 			//-- -- -- time-based dialog
 			ScenarioStep step = new ScenarioStep ();
			// Step 0 has no white list. Its only goal is a GameRunningTrigger carrying five
			// dialogs, and TurnEndingEvent(2, Rome) is attached through AddRestrictor. Every later
			// step that adds authorizations calls UseWhiteRestrictionList first.
			List<DialogDefinition> dialogDefinitions = new List<DialogDefinition>();
			// DialogDefinition takes a text key, a portrait path, the VDLM NamePath and a flag. In
			// this list the flag alternates true, false, true, false, true.
			dialogDefinitions.Add(new DialogDefinition("Scenarios/Dialog/Rome/1/1/1", "Dialog/Rome/Ploucus_happy", vdlm.NamePath, true));
			dialogDefinitions.Add(new DialogDefinition("Scenarios/Dialog/Rome/1/1/2", "Dialog/Rome/Ploucus_standard", vdlm.NamePath, false));
			dialogDefinitions.Add(new DialogDefinition("Scenarios/Dialog/Rome/1/1/3", "Dialog/Rome/Ploucus_standard", vdlm.NamePath, true));
			dialogDefinitions.Add(new DialogDefinition("Scenarios/Dialog/Rome/1/1/4", "Dialog/Rome/Ploucus_standard", vdlm.NamePath, false));
			dialogDefinitions.Add(new DialogDefinition("Scenarios/Dialog/Rome/1/1/5", "Dialog/Rome/Ploucus_standard", vdlm.NamePath, true));
			step.AddSingleGoal (new GameRunningTrigger(true, false, dialogDefinitions));
			step.AddRestrictor(new ScenarioRestrictor(new TurnEndingEvent(2, CivilizationType.Rome)));
 			AddScenarioStep (step);
 			//-- step 1
 			//-- -- restrictors
 			//-- -- -- global windows
 			step = new ScenarioStep ();
 			// Label holds the goal text key shown for the step. Step 5 reuses step 4's key, and
 			// steps 8, 10 and 13 set no key text.
 			step.Label = "Scenarios/Goal/Rome/1/1";
 			step.UseWhiteRestrictionList();
 			List<DialogDefinition> successDescription = new List<DialogDefinition>();
 			successDescription.Add(new DialogDefinition("Scenarios/Dialog/Rome/1/2/1", "Dialog/Rome/Ploucus_happy", vdlm.NamePath, true));
			// The only goal is a unit selection on region 18. Unlike later steps, no matching
			// UnitSelectionOnRegionEvent authorization is added, so the white list holds only the
			// two window events.
			step.AddSingleGoal (new ScenarioSwitch(new UnitSelectionOnRegionEvent(18), false, successDescription));
			// One restrictedWindows instance feeds both WindowRelatedEvent authorizations, one per
			// flag value. Later steps write two separate literal lists instead, and those must be
			// edited together.
			List<string> restrictedWindows = new List<string>() { "DialogWindow", "UserMenuWindow", "ParametersWindow", "SaveLoadWindow", "StandardInfoPopUp", "StandardYesNoPopUp", "TrophyUnlockedWindow", "DispensableGoalsNotificationWindow" };
			step.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(restrictedWindows, false)));
			step.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(restrictedWindows, true)));
 			AddScenarioStep (step);
		    //-- step 2
 			//-- -- restrictors
 			//-- -- -- global windows, unit selection
			step = new ScenarioStep ();
			step.UseWhiteRestrictionList();
			List<DialogDefinition> successDescription1 = new List<DialogDefinition>();
			successDescription1.Add(new DialogDefinition("Scenarios/Dialog/Rome/1/3/1", "Dialog/Rome/Ploucus_standard", vdlm.NamePath, true));
			List<DialogDefinition> successDescription2 = new List<DialogDefinition>();
			successDescription2.Add(new DialogDefinition("Scenarios/Dialog/Rome/1/3/2", "Dialog/Rome/Ploucus_standard", vdlm.NamePath, true));
			successDescription2.Add(new DialogDefinition("Scenarios/Dialog/Rome/1/3/3", "Dialog/Rome/Ploucus_standard", vdlm.NamePath, false));
			successDescription2.Add(new DialogDefinition("Scenarios/Dialog/Rome/1/3/4", "Dialog/Rome/Ploucus_angry", vdlm.NamePath, true));
			step.Label = "Scenarios/Goal/Rome/1/2";
			// There are two goals on SubUnitWindow, one per flag value, each with its own dialog
			// list. successDescription2 holds three lines and ends on the angry portrait.
			step.AddSingleGoal (new ScenarioSwitch(new WindowRelatedEvent(new List<string>() { "SubUnitWindow" }, false), false, successDescription1));
			step.AddSingleGoal (new ScenarioSwitch(new WindowRelatedEvent(new List<string>() { "SubUnitWindow" }, true), false, successDescription2));
			// The false-flag list lacks SubUnitWindow, TrophyUnlockedWindow and
			// DispensableGoalsNotificationWindow, which the true-flag list includes. This is the
			// only step whose two window lists differ.
			step.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(new List<string>() {"DialogWindow", "UserMenuWindow", "StandardInfoPopUp", "StandardYesNoPopUp", "ParametersWindow", "SaveLoadWindow"}, false)));
			step.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(new List<string>() {"DialogWindow", "UserMenuWindow", "StandardInfoPopUp", "StandardYesNoPopUp", "ParametersWindow", "SaveLoadWindow", "SubUnitWindow", "TrophyUnlockedWindow", "DispensableGoalsNotificationWindow" }, true)));
			// Selecting the unit on region 18 stays authorized, carrying over the previous step's
			// goal action.
			step.AddAuthorization(new ScenarioRestrictor(new UnitSelectionOnRegionEvent(18)));
 			AddScenarioStep (step);
		  	//-- step 3
 			//-- -- restrictors
 			//-- -- -- global windows
 			//-- -- goals
 			//-- -- -- hero window
			step = new ScenarioStep ();
			step.UseWhiteRestrictionList();
			List<DialogDefinition> successDescription3 = new List<DialogDefinition>();
			successDescription3.Add(new DialogDefinition("Scenarios/Dialog/Rome/1/4/1", "Dialog/Rome/Ploucus_happy", vdlm.NamePath, true));
			step.Label = "Scenarios/Goal/Rome/1/3";
			// ID 3 ties this HeroWindow goal to case 3 of executeCallbacks. That case sets
			// _regionsOfInterest to region 13, the region selected in step 4 and the destination
			// of the move in step 6.
			ScenarioSwitch switch3 = new ScenarioSwitch(new WindowRelatedEvent(new List<string>() { "HeroWindow" }, true), false, successDescription3);
			switch3.SetParticularID(3);
			step.AddSingleGoal (switch3);
			step.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(new List<string>() {"DialogWindow", "UserMenuWindow", "StandardInfoPopUp", "StandardYesNoPopUp", "ParametersWindow", "SaveLoadWindow", "HeroWindow", "SubUnitWindow", "QuestWindow", "TrophyUnlockedWindow", "DispensableGoalsNotificationWindow" }, false)));
			step.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(new List<string>() {"DialogWindow", "UserMenuWindow", "StandardInfoPopUp", "StandardYesNoPopUp", "ParametersWindow", "SaveLoadWindow", "HeroWindow", "SubUnitWindow", "QuestWindow", "TrophyUnlockedWindow", "DispensableGoalsNotificationWindow" }, true)));
			step.AddAuthorization(new ScenarioRestrictor(new UnitSelectionOnRegionEvent(18)));
			AddScenarioStep (step);
 			//-- step 4
 			//-- -- restrictors
 			//-- -- -- global windows
			step = new ScenarioStep ();
			step.UseWhiteRestrictionList();
			// The goal and one authorization both use RegionSelectionEvent(13). The authorization
			// mirrors the goal so the completing action is on the white list, and the two must
			// change together.
			step.AddSingleGoal (new ScenarioSwitch(new RegionSelectionEvent(13), false));
			step.Label = "Scenarios/Goal/Rome/1/4";
			step.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(new List<string>() {"DialogWindow", "UserMenuWindow", "StandardInfoPopUp", "StandardYesNoPopUp", "ParametersWindow", "SaveLoadWindow", "HeroWindow", "SubUnitWindow", "QuestWindow", "RegionWindow", "SpecialLocationWindow", "TrophyUnlockedWindow", "DispensableGoalsNotificationWindow" }, false)));
			step.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(new List<string>() {"DialogWindow", "UserMenuWindow", "StandardInfoPopUp", "StandardYesNoPopUp", "ParametersWindow", "SaveLoadWindow", "HeroWindow", "SubUnitWindow", "QuestWindow", "RegionWindow", "SpecialLocationWindow", "TrophyUnlockedWindow", "DispensableGoalsNotificationWindow" }, true)));
			// RegionWindow and SpecialLocationWindow join the window lists from this step on.
			step.AddAuthorization(new ScenarioRestrictor(new RegionSelectionEvent(13)));
			AddScenarioStep (step);
 			//-- step 5
 			//-- -- goals
 			//-- -- -- region window
 			step = new ScenarioStep ();
 			// This uses the same label key as step 4. No white list and no restrictors are set, so
 			// the step only waits for RegionWindow with the true flag.
 			step.Label = "Scenarios/Goal/Rome/1/4";
			List<DialogDefinition> successDescription4 = new List<DialogDefinition>();
			successDescription4.Add(new DialogDefinition("Scenarios/Dialog/Rome/1/5/1", "Dialog/Rome/Ploucus_standard", vdlm.NamePath, true));
			step.AddSingleGoal (new ScenarioSwitch(new WindowRelatedEvent(new List<string>() { "RegionWindow" }, true), false, successDescription4));
			AddScenarioStep (step);
		    //-- step 6
 			//-- -- restrictors
 			//-- -- -- unit selection
 			//-- -- goals
 			//-- -- -- region ID moving goal 1
			step = new ScenarioStep ();
			step.UseWhiteRestrictionList();
			List<DialogDefinition> successDescription5 = new List<DialogDefinition>();
			successDescription5.Add(new DialogDefinition("Scenarios/Dialog/Rome/1/6/1", "Dialog/Rome/Ploucus_happy", vdlm.NamePath, true));
			step.Label = "Scenarios/Goal/Rome/1/5";
			// The move goes from region 18 to 13 for Rome. ID -1 makes executeCallbacks clear
			// _regionsOfInterest, dropping the region-13 focus set by ID 3.
			ScenarioSwitch switch5 = new ScenarioSwitch(new UnitDisplacementEvent(18, 13, CivilizationType.Rome), false, successDescription5);
			switch5.SetParticularID(-1);
			step.AddSingleGoal (switch5);
			step.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(new List<string>() {"DialogWindow", "UserMenuWindow", "StandardInfoPopUp", "StandardYesNoPopUp", "ParametersWindow", "SaveLoadWindow", "HeroWindow", "SubUnitWindow", "QuestWindow", "RegionWindow", "SpecialLocationWindow", "TrophyUnlockedWindow", "DispensableGoalsNotificationWindow" }, false)));
			step.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(new List<string>() {"DialogWindow", "UserMenuWindow", "StandardInfoPopUp", "StandardYesNoPopUp", "ParametersWindow", "SaveLoadWindow", "HeroWindow", "SubUnitWindow", "QuestWindow", "RegionWindow", "SpecialLocationWindow", "TrophyUnlockedWindow", "DispensableGoalsNotificationWindow" }, true)));
			step.AddAuthorization(new ScenarioRestrictor(new UnitSelectionOnRegionEvent(18)));
			// This mirrors the goal's UnitDisplacementEvent with identical arguments.
			// RegionSelectionEvent(0) is authorized here and in most later white-listed steps.
			step.AddAuthorization(new ScenarioRestrictor(new UnitDisplacementEvent(18, 13, CivilizationType.Rome)));
			step.AddAuthorization(new ScenarioRestrictor(new RegionSelectionEvent(0)));
 			AddScenarioStep (step);
 			//-- step 7
 			//-- -- restrictors
 			//-- -- -- turn end
 			//-- -- goals
 			//-- -- -- turn end
 			//-- -- white restrictions list
 			//-- -- -- global windows, unit selection
 			//-- -- -- region selection
 			step = new ScenarioStep ();
 			step.UseWhiteRestrictionList();
 			step.Label = "Scenarios/Goal/Rome/1/6";
			// This is the second use of TurnEndingEvent(2, Rome). Step 0 attached it as a
			// restrictor; here it is both the goal and an authorization.
			step.AddSingleGoal (new ScenarioSwitch(new TurnEndingEvent(2, CivilizationType.Rome), false));
			step.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(new List<string>() {"DialogWindow", "UserMenuWindow", "StandardInfoPopUp", "StandardYesNoPopUp", "ParametersWindow", "SaveLoadWindow", "HeroWindow", "SubUnitWindow", "QuestWindow", "RegionWindow", "SpecialLocationWindow", "TrophyUnlockedWindow", "DispensableGoalsNotificationWindow" }, false)));
			step.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(new List<string>() {"DialogWindow", "UserMenuWindow", "StandardInfoPopUp", "StandardYesNoPopUp", "ParametersWindow", "SaveLoadWindow", "HeroWindow", "SubUnitWindow", "QuestWindow", "RegionWindow", "SpecialLocationWindow", "TrophyUnlockedWindow", "DispensableGoalsNotificationWindow" }, true)));
			// Unit selection is now authorized on region 13 instead of 18, following the move done
			// in step 6.
			step.AddAuthorization(new ScenarioRestrictor(new UnitSelectionOnRegionEvent(13)));
			step.AddAuthorization(new ScenarioRestrictor(new TurnEndingEvent(2, CivilizationType.Rome)));
			step.AddAuthorization(new ScenarioRestrictor(new RegionSelectionEvent(0)));
 			AddScenarioStep (step);
 			//-- step 8
 			step = new ScenarioStep ();
			// Step 8 has no white list and no restrictors. It holds two BeginTurnWindow goals, one
			// per flag value.
			step.Label = "";
			List<DialogDefinition> successDescription6 = new List<DialogDefinition>();
			successDescription6.Add(new DialogDefinition("Scenarios/Dialog/Rome/1/7/1", "Dialog/Rome/Ploucus_standard", vdlm.NamePath, true));
			step.AddSingleGoal (new ScenarioSwitch(new WindowRelatedEvent(new List<string>() { "BeginTurnWindow" }, false), false, successDescription6));
			List<DialogDefinition> successDescription7 = new List<DialogDefinition>();
			successDescription7.Add(new DialogDefinition("Scenarios/Dialog/Rome/1/8/1", "Dialog/Rome/Ploucus_standard", vdlm.NamePath, true));
			ScenarioSwitch switch8 = new ScenarioSwitch(new WindowRelatedEvent(new List<string>() { "BeginTurnWindow" }, true), false, successDescription7);
			// Only the true-flag goal carries ID 4. Its callback sets _regionsOfInterest to region
			// 15, the destination of the move in step 9.
			switch8.SetParticularID(4);
			step.AddSingleGoal (switch8);
			AddScenarioStep (step);
		  	//-- step 9
 			//-- -- restrictors
 			//-- -- -- global window, region selection
 			//-- -- goals
 			//-- -- -- win goal 0
 			//-- -- white restrictions list
 			//-- -- -- global windows, unit selection
 			//-- -- -- unit displacement
 			//-- -- -- region selection
 			step = new ScenarioStep ();
 			step.UseWhiteRestrictionList();
			List<DialogDefinition> successDescription9 = new List<DialogDefinition>();
			successDescription9.Add(new DialogDefinition("Scenarios/Dialog/Rome/1/9/1", "Dialog/Rome/Ploucus_standard", vdlm.NamePath, true));
			successDescription9.Add(new DialogDefinition("Scenarios/Dialog/Rome/1/9/2", "Dialog/Rome/Ploucus_happy", vdlm.NamePath, false));
			successDescription9.Add(new DialogDefinition("Scenarios/Dialog/Rome/1/9/3", "Dialog/Rome/Ploucus_happy", vdlm.NamePath, true));
 			step.Label = "Scenarios/Goal/Rome/1/7";
			// The move goes from 13 to 15 for Rome. Region 15 holds the unit the constructor
			// reduced to a single barbarian Pretre. ID -1 clears the region-15 focus set by ID 4.
			ScenarioSwitch switch9 = new ScenarioSwitch(new UnitDisplacementEvent(13, 15, CivilizationType.Rome), false, successDescription9);
			switch9.SetParticularID(-1);
			step.AddSingleGoal (switch9);
			// BeforeFightingWindow appears only in this step's window lists.
			step.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(new List<string>() {"DialogWindow", "UserMenuWindow", "StandardInfoPopUp", "StandardYesNoPopUp", "ParametersWindow", "SaveLoadWindow", "HeroWindow", "SubUnitWindow", "QuestWindow", "BeforeFightingWindow", "RegionWindow", "SpecialLocationWindow", "TrophyUnlockedWindow", "DispensableGoalsNotificationWindow" }, false)));
			step.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(new List<string>() {"DialogWindow", "UserMenuWindow", "StandardInfoPopUp", "StandardYesNoPopUp", "ParametersWindow", "SaveLoadWindow", "HeroWindow", "SubUnitWindow", "QuestWindow", "BeforeFightingWindow", "RegionWindow", "SpecialLocationWindow", "TrophyUnlockedWindow", "DispensableGoalsNotificationWindow" }, true)));
			step.AddAuthorization(new ScenarioRestrictor(new UnitSelectionOnRegionEvent(13)));
			// This mirrors the goal's displacement, so the same 13-to-15 move is both required and
			// permitted.
			step.AddAuthorization(new ScenarioRestrictor(new UnitDisplacementEvent(13, 15, CivilizationType.Rome)));
			step.AddAuthorization(new ScenarioRestrictor(new RegionSelectionEvent(0)));
			AddScenarioStep (step);
		 	//-- step 10
 			//-- -- no white restrictors
 			//-- -- goals
 			//-- -- -- fight go to result window
		  	step = new ScenarioStep ();
			step.Label = "";
			List<DialogDefinition> successDescription10 = new List<DialogDefinition>();
			successDescription10.Add(new DialogDefinition("Scenarios/Dialog/Rome/1/10/1", "Dialog/Rome/Ploucus_standard", vdlm.NamePath, true));
			successDescription10.Add(new DialogDefinition("Scenarios/Dialog/Rome/1/10/2", "Dialog/Rome/Ploucus_standard", vdlm.NamePath, false));
			// There is no white list. The goal is a PuzzleStartingEvent named "Fight", and the
			// auto-resolver and retreat events are attached as restrictors. Steps 11 and 12 repeat
			// the same two restrictors.
			step.AddSingleGoal(new ScenarioSwitch(new PuzzleStartingEvent("Fight"), false, successDescription10));
			step.AddRestrictor(new ScenarioRestrictor (new FightingAutoResolverEvent()));
			step.AddRestrictor(new ScenarioRestrictor (new FightingRetreatEvent()));
 			AddScenarioStep (step);
		  	//-- step 11
 			//-- -- goals
 			//-- -- -- win goal 1
			step = new ScenarioStep ();
			step.Label = "Scenarios/Goal/Rome/1/8";
			List<DialogDefinition> successDescription13 = new List<DialogDefinition>();
			successDescription13.Add(new DialogDefinition("Scenarios/Dialog/Rome/1/13/1", "Dialog/Rome/Ploucus_standard", vdlm.NamePath, true));
			// Each goal in this step is a pair: an inner trigger or switch, then a
			// ScenarioGoalAccomplishedTrigger that references it and carries the dialog. The
			// wrapper of the CanStrikePuzzleTrigger passes false as its fourth argument, while the
			// three token wrappers pass true.
			CanStrikePuzzleTrigger switch11 = new CanStrikePuzzleTrigger(CivilizationType.Rome, true, false);
			step.AddSingleGoal (switch11);
			step.AddSingleGoal (new ScenarioGoalAccomplishedTrigger(switch11, true, true, false, successDescription13));
			List<DialogDefinition> successDescription12 = new List<DialogDefinition>();
			successDescription12.Add(new DialogDefinition("Scenarios/Dialog/Rome/1/12/1", "Dialog/Rome/Ploucus_standard", vdlm.NamePath, true));
			// The token switches pass true as their second constructor argument, unlike every
			// earlier switch. They cover Personnage and Rapide tokens for Rome and a Rapide token
			// for Barbare, the last with its middle flag set to true.
			ScenarioSwitch switch13 = new ScenarioSwitch(new TokenMovingEvent(TokenType.Personnage, false, CivilizationType.Rome), true);
			step.AddSingleGoal (switch13);
			step.AddSingleGoal (new ScenarioGoalAccomplishedTrigger(switch13, true, true, true, successDescription12));
			List<DialogDefinition> successDescription11 = new List<DialogDefinition>();
			successDescription11.Add(new DialogDefinition("Scenarios/Dialog/Rome/1/11/1", "Dialog/Rome/Ploucus_standard", vdlm.NamePath, true));
			ScenarioSwitch switch14 = new ScenarioSwitch(new TokenMovingEvent(TokenType.Rapide, false, CivilizationType.Rome), true);
			step.AddSingleGoal (switch14);
			step.AddSingleGoal (new ScenarioGoalAccomplishedTrigger(switch14, true, true, true, successDescription11));
			List<DialogDefinition> successDescription14 = new List<DialogDefinition>();
			successDescription14.Add(new DialogDefinition("Scenarios/Dialog/Rome/1/11/2", "Dialog/Rome/Ploucus_standard", vdlm.NamePath, true));
			ScenarioSwitch switch15 = new ScenarioSwitch(new TokenMovingEvent(TokenType.Rapide, true, CivilizationType.Barbare), true);
			step.AddSingleGoal (switch15);
			step.AddSingleGoal (new ScenarioGoalAccomplishedTrigger(switch15, true, true, true, successDescription14));
			step.AddRestrictor(new ScenarioRestrictor (new FightingAutoResolverEvent()));
			step.AddRestrictor(new ScenarioRestrictor (new FightingRetreatEvent()));
			AddScenarioStep (step);
			//-- step 12
 			//-- -- goals
 			//-- -- -- fight result
			step = new ScenarioStep ();
			step.Label = "Scenarios/Goal/Rome/1/9";
			List<DialogDefinition> successDescription15 = new List<DialogDefinition>();
			successDescription15.Add(new DialogDefinition("Scenarios/Dialog/Rome/1/14/1", "Dialog/Rome/Ploucus_happy", vdlm.NamePath, true));
			// The goal is FightingResultWindow with the false flag, reached after the fight
			// started in step 10.
			step.AddSingleGoal (new ScenarioSwitch(new WindowRelatedEvent(new List<string>() { "FightingResultWindow" }, false), false, successDescription15));
			step.AddRestrictor(new ScenarioRestrictor (new FightingAutoResolverEvent()));
			step.AddRestrictor(new ScenarioRestrictor (new FightingRetreatEvent()));
			AddScenarioStep (step);
		  	//-- step 13
 			//-- -- goals
 			//-- -- -- general goal of the mission
			step = new ScenarioStep ();
			step.Label = "";
			List<DialogDefinition> successDescription16 = new List<DialogDefinition>();
			successDescription16.Add(new DialogDefinition("Scenarios/Dialog/Rome/1/15/1", "Dialog/Rome/Ploucus_happy", vdlm.NamePath, true));
			// This GameRunningTrigger uses the same flags as step 0 and carries a single dialog.
			step.AddSingleGoal (new GameRunningTrigger(true, false, successDescription16));
			AddScenarioStep (step);
		 	//-- step 14
 			//-- -- restrictors
 			//-- -- -- turn end
 			//-- -- white restrictions list
 			//-- -- -- global windows
 			//-- -- -- region selection
		  	step = new ScenarioStep ();
			step.UseWhiteRestrictionList();
			step.Label = "Scenarios/Goal/Rome/1/10";
			// TurnEndingEvent uses 3 here, where steps 0 and 7 used 2. ID 4 again sets
			// _regionsOfInterest to region 15, where step 15 expects a city to be built.
			ScenarioSwitch switch18 = new ScenarioSwitch(new TurnEndingEvent(3, CivilizationType.Rome), false);
			switch18.SetParticularID(4);
			step.AddSingleGoal (switch18);
			step.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(new List<string>() {"DialogWindow", "HeroWindow", "UserMenuWindow", "StandardInfoPopUp", "StandardYesNoPopUp", "ParametersWindow", "SaveLoadWindow", "SubUnitWindow", "QuestWindow", "RegionWindow", "SpecialLocationWindow", "TrophyUnlockedWindow", "DispensableGoalsNotificationWindow" }, false)));
			step.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(new List<string>() {"DialogWindow", "HeroWindow", "UserMenuWindow", "StandardInfoPopUp", "StandardYesNoPopUp", "ParametersWindow", "SaveLoadWindow", "SubUnitWindow", "QuestWindow", "RegionWindow", "SpecialLocationWindow", "TrophyUnlockedWindow", "DispensableGoalsNotificationWindow" }, true)));
			step.AddAuthorization(new ScenarioRestrictor(new TurnEndingEvent(3, CivilizationType.Rome)));
			step.AddAuthorization(new ScenarioRestrictor(new RegionSelectionEvent(0)));
 			AddScenarioStep (step);
			//-- step 15
		  	step = new ScenarioStep ();
			step.UseWhiteRestrictionList();
			List<DialogDefinition> successDescription20 = new List<DialogDefinition>();
			successDescription20.Add(new DialogDefinition("Scenarios/Dialog/Rome/1/16/1", "Dialog/Rome/Ploucus_happy", vdlm.NamePath, true));
			successDescription20.Add(new DialogDefinition("Scenarios/Dialog/Rome/1/16/2", "Dialog/Rome/Ploucus_happy", vdlm.NamePath, false));
			// This GameRunningTrigger passes true for both flags, unlike steps 0 and 13.
			step.AddSingleGoal (new GameRunningTrigger(true, true, successDescription20));
			List<DialogDefinition> successDescription21 = new List<DialogDefinition>();
			successDescription21.Add(new DialogDefinition("Scenarios/Dialog/Rome/1/17/1", "Dialog/Rome/Ploucus_standard", vdlm.NamePath, true));
			step.Label = "Scenarios/Goal/Rome/1/11";
			// City construction on region 15 is both the goal and an authorization. ID 5 moves
			// _regionsOfInterest to region 8, the ownership target of step 16.
			ScenarioSwitch switch22 = new ScenarioSwitch(new CityConstructionEvent(15), false, successDescription21);
			switch22.SetParticularID(5);
			step.AddSingleGoal (switch22);
			// BeginTurnWindow appears only in this step's window lists.
			step.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(new List<string>() {"DialogWindow", "HeroWindow", "UserMenuWindow", "StandardInfoPopUp", "StandardYesNoPopUp", "ParametersWindow", "SaveLoadWindow", "SubUnitWindow",  "BeginTurnWindow", "RegionWindow", "SpecialLocationWindow", "QuestWindow", "TrophyUnlockedWindow", "DispensableGoalsNotificationWindow" }, false)));
			step.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(new List<string>() {"DialogWindow", "HeroWindow", "UserMenuWindow", "StandardInfoPopUp", "StandardYesNoPopUp", "ParametersWindow", "SaveLoadWindow", "SubUnitWindow", "BeginTurnWindow", "RegionWindow", "SpecialLocationWindow", "QuestWindow", "TrophyUnlockedWindow", "DispensableGoalsNotificationWindow" }, true)));
			step.AddAuthorization(new ScenarioRestrictor(new RegionSelectionEvent(0)));
			step.AddAuthorization(new ScenarioRestrictor(new CityConstructionEvent(15)));
			AddScenarioStep (step);
		 	//-- step 16
 			//-- -- restrictors
 			//-- -- -- global windoww, region selection
 			//-- -- goals
 			//-- -- -- decart first goal (troupe)
			//-- -- -- dispensable goal 1
 			//-- -- white restrictions list
 			//-- -- -- global windows
 			//-- -- -- split
		  	step = new ScenarioStep ();
			step.UseWhiteRestrictionList();
			List<DialogDefinition> successDescription23 = new List<DialogDefinition>();
			successDescription23.Add(new DialogDefinition("Scenarios/Dialog/Rome/1/18/1", "Dialog/Rome/Ploucus_standard", vdlm.NamePath, true));
			step.Label = "Scenarios/Goal/Rome/1/12";
			// The goal is ownership of region 8 by Rome. ID 1 makes executeCallbacks terminate the
			// entering window's first annex goal and clear _regionsOfInterest. trigger2 wraps
			// trigger1 with ID 2, whose case does nothing.
			TerritoryOwnershipTrigger trigger1 = new TerritoryOwnershipTrigger (new List<CivilizationType>() { CivilizationType.Rome }, false, 8, true, false, successDescription23);
			trigger1.SetParticularID(1);
			step.AddSingleGoal(trigger1);
			ScenarioGoalAccomplishedTrigger trigger2 = new ScenarioGoalAccomplishedTrigger(trigger1, true, true, false);
			trigger2.SetParticularID(2);
			step.AddSingleGoal (trigger2);
			step.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(new List<string>() {"DialogWindow", "HeroWindow", "UserMenuWindow", "StandardInfoPopUp", "StandardYesNoPopUp", "ParametersWindow", "SaveLoadWindow", "SubUnitWindow", "QuestWindow", "RegionWindow", "SpecialLocationWindow", "TrophyUnlockedWindow", "DispensableGoalsNotificationWindow" }, false)));
			step.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(new List<string>() {"DialogWindow", "HeroWindow", "UserMenuWindow", "StandardInfoPopUp", "StandardYesNoPopUp", "ParametersWindow", "SaveLoadWindow", "SubUnitWindow", "QuestWindow", "RegionWindow", "SpecialLocationWindow", "TrophyUnlockedWindow", "DispensableGoalsNotificationWindow" }, true)));
			// The split authorization names regions 15 and 8, a single Rome Eclaireur and Rome,
			// and a SplitRequestingEvent is authorized with it.
			step.AddAuthorization(new ScenarioRestrictor(new UnitSplitEvent(15, 8, new List<SubUnit>() { new Eclaireur(CivilizationType.Rome) }, CivilizationType.Rome)));
			step.AddAuthorization(new ScenarioRestrictor(new SplitRequestingEvent()));
			step.AddAuthorization(new ScenarioRestrictor(new RegionSelectionEvent(0)));
			AddScenarioStep (step);
		  	//-- step 17
 			//-- -- goals
 			//-- -- -- decart build goal
 			//-- -- -- decart recruit goal
			//-- -- white restrictions list
 			//-- -- -- global windows
 			//-- -- -- unit recruitment
			//-- -- -- order recruit
 			//-- -- -- city unit shopping
 			//-- -- -- city selection
 			//-- -- -- region selection
			step = new ScenarioStep ();
			step.Label = "Scenarios/Goal/Rome/1/13";
			step.UseWhiteRestrictionList();
			List<DialogDefinition> successDescription24 = new List<DialogDefinition>();
			successDescription24.Add(new DialogDefinition("Scenarios/Dialog/Rome/1/19/1", "Dialog/Rome/Ploucus_standard", vdlm.NamePath, true));
			successDescription24.Add(new DialogDefinition("Scenarios/Dialog/Rome/1/19/2", "Dialog/Rome/Ploucus_standard", vdlm.NamePath, false));
			ScenarioSwitch switch26 = new ScenarioSwitch(new WindowRelatedEvent(new List<string>() { "CityWindow" }, false), false, successDescription24);
			// The CityWindow goal with ID 4 puts _regionsOfInterest back on region 15 after step
			// 16 pointed it at 8.
			switch26.SetParticularID(4);
			step.AddSingleGoal (switch26);
			List<DialogDefinition> successDescription25 = new List<DialogDefinition>();
			successDescription25.Add(new DialogDefinition("Scenarios/Dialog/Rome/1/20/1", "Dialog/Rome/Ploucus_standard", vdlm.NamePath, true));
			// armyForRecruit holds one Infanterie. The same Army and its SubUnits list go to the
			// goal, to UnitRecruitEvent and to RecruitOrderedEvent, and CityUnitShoppingEvent
			// names typeof(Infanterie). Changing the recruited unit therefore means changing all
			// four together.
			Army armyForRecruit = new Army(string.Empty, CivilizationType.Rome);
			armyForRecruit.AddSubUnit(new Infanterie(CivilizationType.Rome));
			ScenarioSwitch switch27 = new ScenarioSwitch(new UnitRecruitEvent(18, 15, armyForRecruit.SubUnits, CivilizationType.Rome, armyForRecruit), false, successDescription25);
			// The recruit uses regions 18 and 15. ID 6 sets _regionsOfInterest to region 31, the
			// ownership target of step 18.
			switch27.SetParticularID(6);
			step.AddSingleGoal (switch27);
			step.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(new List<string>() {"DialogWindow", "HeroWindow", "UserMenuWindow", "StandardInfoPopUp", "StandardYesNoPopUp", "ParametersWindow", "SaveLoadWindow", "SubUnitWindow", "CityWindow", "QuestWindow", "RegionWindow", "SpecialLocationWindow", "TrophyUnlockedWindow", "DispensableGoalsNotificationWindow" }, false)));
			step.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(new List<string>() {"DialogWindow", "HeroWindow", "UserMenuWindow", "StandardInfoPopUp", "StandardYesNoPopUp", "ParametersWindow", "SaveLoadWindow", "SubUnitWindow", "CityWindow", "QuestWindow", "RegionWindow", "SpecialLocationWindow", "TrophyUnlockedWindow", "DispensableGoalsNotificationWindow" }, true)));
			step.AddAuthorization(new ScenarioRestrictor(new UnitRecruitEvent(18, 15, armyForRecruit.SubUnits, CivilizationType.Rome, armyForRecruit)));
			step.AddAuthorization(new ScenarioRestrictor(new RecruitOrderedEvent(18, armyForRecruit.SubUnits, CivilizationType.Rome, armyForRecruit)));
			step.AddAuthorization(new ScenarioRestrictor(new CityUnitShoppingEvent(typeof(Infanterie))));
			// City selection is authorized only on region 18, the same region passed first to both
			// recruit events.
			step.AddAuthorization(new ScenarioRestrictor(new CitySelectionEvent(18)));
			step.AddAuthorization(new ScenarioRestrictor(new RegionSelectionEvent(0)));
			AddScenarioStep (step);
		  	//-- step 18
 			//-- -- goals
 			//-- -- -- atene goal
 			//-- -- -- atene recruit goal
			//-- -- white restrictions list
 			//-- -- -- global windows
 			//-- -- -- unit recruitment
			//-- -- -- order recruit
 			//-- -- -- city unit shopping
 			//-- -- -- city selection
 			//-- -- -- region selection
			step = new ScenarioStep ();
			step.Label = "Scenarios/Goal/Rome/1/14";
			step.UseWhiteRestrictionList();
			// armyForRecruit2 holds one Eclaireur and feeds only the authorizations. This step's
			// goals are the ownership trigger on region 31 and its wrapper.
			Army armyForRecruit2 = new Army(string.Empty, CivilizationType.Rome);
			armyForRecruit2.AddSubUnit(new Eclaireur(CivilizationType.Rome));
			List<CivilizationType> civs = new List<CivilizationType>(){ CivilizationType.Rome };
			// The goal is ownership of region 31 by Rome with a null dialog list; region 31 had
			// its unit removed in the constructor. ID -1 clears the region-31 focus set by ID 6,
			// and trigger4 reuses the no-op ID 2.
			TerritoryOwnershipTrigger trigger3 = new TerritoryOwnershipTrigger (civs, false, 31, true, true, null);
			trigger3.SetParticularID(-1);
			step.AddSingleGoal(trigger3);
			ScenarioGoalAccomplishedTrigger trigger4 = new ScenarioGoalAccomplishedTrigger(trigger3, true, true, false);
			trigger4.SetParticularID(2);
			step.AddSingleGoal (trigger4);
			step.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(new List<string>() {"DialogWindow", "HeroWindow", "SubUnitWindow", "UserMenuWindow", "StandardInfoPopUp", "StandardYesNoPopUp", "ParametersWindow", "SaveLoadWindow", "CityWindow", "QuestWindow", "RegionWindow", "SpecialLocationWindow", "TrophyUnlockedWindow", "DispensableGoalsNotificationWindow" }, false)));
			step.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(new List<string>() {"DialogWindow", "HeroWindow", "SubUnitWindow", "UserMenuWindow", "StandardInfoPopUp", "StandardYesNoPopUp", "ParametersWindow", "SaveLoadWindow", "CityWindow", "QuestWindow", "RegionWindow", "SpecialLocationWindow", "TrophyUnlockedWindow", "DispensableGoalsNotificationWindow" }, true)));
			// The recruit authorization uses regions 18 and 31, matching the ownership target,
			// with CityUnitShoppingEvent set to typeof(Eclaireur) to match armyForRecruit2.
			step.AddAuthorization(new ScenarioRestrictor(new UnitRecruitEvent(18, 31, armyForRecruit2.SubUnits, CivilizationType.Rome, armyForRecruit2)));
			step.AddAuthorization(new ScenarioRestrictor(new RecruitOrderedEvent(18, armyForRecruit2.SubUnits, CivilizationType.Rome, armyForRecruit2)));
			step.AddAuthorization(new ScenarioRestrictor(new CityUnitShoppingEvent(typeof(Eclaireur))));
			step.AddAuthorization(new ScenarioRestrictor(new CitySelectionEvent(18)));
			step.AddAuthorization(new ScenarioRestrictor(new RegionSelectionEvent(0)));
			AddScenarioStep (step);
			
			// The PuzzleState random source is seeded with 4 after every step is added and after
			// the defeat-key draw. onScenarioFinished replaces this seed with int.MinValue.
			RandomGenerator.Instance.SetRandomSeed<PuzzleState>(4);
		}
		
		//-----------------------------------------------------------------------
		protected override void executeCallbacks(BoardRulesManager boardRulesManager)
		{
			// The loop walks an array copy of _accomplishedGoalsIDs, so a change to the list
			// during the loop does not alter which IDs are visited. Case values match the IDs
			// given by SetParticularID in the constructor. IDs run in list order and each
			// assignment replaces _regionsOfInterest, so the last one wins: [3, -1] leaves it
			// null, while [-1, 4] leaves {15}. IDs without a case, and case 2, change nothing.
			int[] accomplishedGoals = _accomplishedGoalsIDs.ToArray();
			foreach (int accomplishedGoalID in accomplishedGoals)
			{
				switch (accomplishedGoalID)
				{
					case 1 :			//-- first goal accomplished, left authorizations
						// Case 1 comes from the region-8 ownership trigger. It terminates
						// AnnexGoals[0] of the entering window with true and drops the region
						// focus. A duplicate 1 in the list calls markGoalAsTerminated again.
						markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[0], true, boardRulesManager);
						_regionsOfInterest = null;
						break;
					case 2 :
						break;
					case 3 :			//-- inner hero goal accomplished
						// Cases 3 to 6 each replace the focus with one region: 3 gives {13}, 4
						// gives {15}, 5 gives {8}, 6 gives {31}. Three goals in different steps
						// carry ID 4.
						_regionsOfInterest = new int[] { 13 };
						break;
					case 4 :
						_regionsOfInterest = new int[] { 15 };
						break;
					case 5 :
						_regionsOfInterest = new int[] { 8 };
						break;
					case 6 :			//-- alpha recruitment
						_regionsOfInterest = new int[] { 31 };
						break;
					case -1 :
						// ID -1 is shared by switch5, switch9 and trigger3, and each clears the
						// focus set by the goal before it.
						_regionsOfInterest = null;
						break;
				}
			}
		}
		
		//-----------------------------------------------------------------------
		protected override void onScenarioFinished()
		{
			// The method logs, then replaces the PuzzleState seed of 4 set at the end of the
			// constructor with int.MinValue.
			Logger.Log("onScenarioFinished");
			RandomGenerator.Instance.SetRandomSeed<PuzzleState>(int.MinValue);
		}
	}
}

/*
 * Sets up a Greek campaign mission in which the Greek player faces Egypt and Rome. The constructor
 * seeds the board with players, capitals, barbarian armies, hero armies and recruitable generals,
 * builds the briefing and victory windows from shared goal lists, and then wires two scenario
 * steps: an initial dialog step and a core step holding goal triggers, a defeat OR list and
 * restrictors. Triggers given a particular ID report it through _accomplishedGoalsIDs, and
 * executeCallbacks turns IDs 1 to 4 into side effects such as closing annex goals, dropping
 * artillery, paying money or centring the view. The single general2 instance is shared state: the
 * same object is sold at the Greek VDLM, speaks in dialogs, is watched by triggers and is looked
 * up on the board in the callbacks.
 */
using System;
using System.Collections.Generic;

namespace PRIREREN.Scenarii
{
    [Serializable]
    public class ScenarioGrece2_3 : Scenario
    {

        /// <summary>
        /// Kept as a field because executeCallbacks pays the reward for goal 3 to this player's
        /// finances long after construction.
        /// </summary>
        Player GreekPlayer;
		/// <summary>
		/// Field initialisers run before the constructor body, so this object already exists when
		/// it is added to the Greek sale list and referenced by dialogs and triggers. Identity
		/// matters: GetSubUnitUnit in executeCallbacks looks up the unit holding this exact
		/// instance, so replacing it with a new General2 anywhere would break the lookup.
		/// </summary>
		SubUnits.General2 general2 = new SubUnits.General2 (Enums.CivilizationType.Grece);


		/// <summary>
		/// Builds the whole mission in one pass: board state first, then the windows, then the
		/// steps in the order they are added. Later sections depend on locals created earlier (the
		/// hero sub-units, the VDLMs, gameRunningTrigger), so blocks cannot be reordered freely.
		/// </summary>
		public ScenarioGrece2_3 (Enums.Difficulty difficulty, BoardRulesManager boardRulesManager) : base(difficulty, "Scenarios/Grece/3/Title")
		{
			_startupSoundtrack = new KeyValuePair<int, int>(1, 1);
			_scenarioID = 6;
			_isFreeMode = false;
			_humanCivilization = Enums.CivilizationType.Grece;

			// Three players with 500 each; the second argument is false only for the Greek player,
			// which is also the civilization set in _humanCivilization.
			GreekPlayer = new Player(500, false, Enums.CivilizationType.Grece, "Grec");
			boardRulesManager.BoardState.AddPlayer (GreekPlayer);
			Player egyptianPlayer = new Player(500, true, Enums.CivilizationType.Egypte, "Egypte");
			boardRulesManager.BoardState.AddPlayer (egyptianPlayer);
			Player romanPlayer = new Player(500, true, Enums.CivilizationType.Rome, "Romain");
			boardRulesManager.BoardState.AddPlayer (romanPlayer);

			// Each capital is first given to its civilization and then its City is fetched by the
			// same region. The Greek city is built, upgraded twice and given three buildings,
			// while the Egyptian and Roman cities below are only built.
			boardRulesManager.BoardState.UpdateOwner (boardRulesManager.GetCapitalForCivilization (Enums.CivilizationType.Grece), Enums.CivilizationType.Grece);
			City greekCity = boardRulesManager.BoardState.CityForRegion (boardRulesManager.GetCapitalForCivilization (Enums.CivilizationType.Grece));
			greekCity.Build ();
			greekCity.Upgrade ();
			greekCity.Upgrade ();
			greekCity.SetBuildingPresence (Enums.BuildingType.Caserne, true);
			greekCity.SetBuildingPresence (Enums.BuildingType.Tir, true);
			greekCity.SetBuildingPresence (Enums.BuildingType.Ecurie, true);

			boardRulesManager.BoardState.UpdateOwner (boardRulesManager.GetCapitalForCivilization (Enums.CivilizationType.Egypte), Enums.CivilizationType.Egypte);
			City egyptianCity = boardRulesManager.BoardState.CityForRegion (boardRulesManager.GetCapitalForCivilization (Enums.CivilizationType.Egypte));
			egyptianCity.Build ();
			boardRulesManager.BoardState.UpdateOwner (boardRulesManager.GetCapitalForCivilization (Enums.CivilizationType.Rome), Enums.CivilizationType.Rome);
			City romanCity = boardRulesManager.BoardState.CityForRegion (boardRulesManager.GetCapitalForCivilization (Enums.CivilizationType.Rome));
			romanCity.Build ();

			// Barbarian armies are placed on the Persian and Carthaginian capital regions, which
			// are given no owner here.
			boardRulesManager.BoardState.CreateBarbarianArmyAtRegion (boardRulesManager.GetCapitalForCivilization (Enums.CivilizationType.Perse));
			boardRulesManager.BoardState.CreateBarbarianArmyAtRegion (boardRulesManager.GetCapitalForCivilization (Enums.CivilizationType.Carthage));

			// Board-wide rule switches applied before any units are placed.
			boardRulesManager.DisableFirstTurn ();
			boardRulesManager.SetDynamicCapitals (true);

			List<Unit> startingUnits = new List<Unit>();
			// Parallel to startingUnits: entry i is the region for unit i, so the Greek, Egyptian
			// and Roman armies must be added in exactly this order.
			int[] initialPosition = new int[]{boardRulesManager.GetCapitalForCivilization (Enums.CivilizationType.Grece),
				boardRulesManager.GetCapitalForCivilization (Enums.CivilizationType.Egypte),
				boardRulesManager.GetCapitalForCivilization (Enums.CivilizationType.Rome)
			};

			SubUnits.Hero hero_grece = new SubUnits.Hero (Enums.CivilizationType.Grece);
			// Every starting army gets the same name, "Hero 0", because the suffix is the constant
			// 0.
			Army armyToGrece = new Army ("Hero " + 0, hero_grece.Civilization);
			armyToGrece.AddSubUnit (hero_grece);
			// Each starting army is a hero plus one scout-type sub-unit of the same civilization.
			armyToGrece.AddSubUnit (new SubUnits.Eclaireur (Enums.CivilizationType.Grece));
			startingUnits.Add (armyToGrece);

			SubUnits.Hero hero_egypt = new SubUnits.Hero (Enums.CivilizationType.Egypte);
			Army armyToEgypt = new Army ("Hero " + 0, hero_egypt.Civilization);
			armyToEgypt.AddSubUnit (hero_egypt);
			armyToEgypt.AddSubUnit (new SubUnits.Eclaireur (Enums.CivilizationType.Egypte));
			startingUnits.Add (armyToEgypt);

			SubUnits.Hero hero_rome = new SubUnits.Hero (Enums.CivilizationType.Rome);
			Army armyToRome = new Army ("Hero " + 0, romanPlayer.Civilization);
			armyToRome.AddSubUnit (hero_rome);
			armyToRome.AddSubUnit (new SubUnits.Eclaireur (Enums.CivilizationType.Rome));
			startingUnits.Add (armyToRome);

			// Places each army at the capital with the same index, for example i = 2 puts the
			// Roman army on the Roman capital.
			for (int i = 0; i < startingUnits.Count; i++) {
				boardRulesManager.BoardState.AddUnit (startingUnits [i], initialPosition [i]);
			}

			// Fills the generals offered for sale at each civilization's VDLM region. The Greek
			// list holds the shared general2 field, whereas Egypt and Rome get fresh General2
			// objects that nothing else here refers to.
			VDLM VDLM_grece = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization (Enums.CivilizationType.Grece));
			VDLM_grece.GeneralToSoldList.Add(new SubUnits.General0(Enums.CivilizationType.Grece));
			VDLM_grece.GeneralToSoldList.Add(new SubUnits.General1(Enums.CivilizationType.Grece));
			VDLM_grece.GeneralToSoldList.Add(general2);
			VDLM_grece.GeneralToSoldList.Add(new SubUnits.General3(Enums.CivilizationType.Grece));
			VDLM_grece.GeneralToSoldList.Add(new SubUnits.General4(Enums.CivilizationType.Grece));

			VDLM VDLM_egypte = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization (Enums.CivilizationType.Egypte));
			VDLM_egypte.GeneralToSoldList.Add(new SubUnits.General0(Enums.CivilizationType.Egypte));
			VDLM_egypte.GeneralToSoldList.Add(new SubUnits.General1(Enums.CivilizationType.Egypte));
			VDLM_egypte.GeneralToSoldList.Add(new SubUnits.General2(Enums.CivilizationType.Egypte));
			VDLM_egypte.GeneralToSoldList.Add(new SubUnits.General3(Enums.CivilizationType.Egypte));
			VDLM_egypte.GeneralToSoldList.Add(new SubUnits.General4(Enums.CivilizationType.Egypte));

			VDLM VDLM_rome = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization (Enums.CivilizationType.Rome));
			VDLM_rome.GeneralToSoldList.Add(new SubUnits.General0(Enums.CivilizationType.Rome));
			VDLM_rome.GeneralToSoldList.Add(new SubUnits.General1(Enums.CivilizationType.Rome));
			VDLM_rome.GeneralToSoldList.Add(new SubUnits.General2(Enums.CivilizationType.Rome));
			VDLM_rome.GeneralToSoldList.Add(new SubUnits.General3(Enums.CivilizationType.Rome));
			VDLM_rome.GeneralToSoldList.Add(new SubUnits.General4(Enums.CivilizationType.Rome));



			// The order of annexGoalContainers fixes the AnnexGoals indices used in
			// executeCallbacks: index 0 is the first dispensable objective (4000) and index 1 the
			// second (5000).
			List<VisualGoalContainer> annexGoalContainers = new List<VisualGoalContainer> ();
			annexGoalContainers.Add (new VisualGoalContainer ("Scenarios/Grece/3/DispensableObjective/1", false, 4000));
			annexGoalContainers.Add (new VisualGoalContainer ("Scenarios/Grece/3/DispensableObjective/2", false, 5000));
			List<VisualGoalContainer> mainGoalContainers = new List<VisualGoalContainer> ();
			mainGoalContainers.Add (new VisualGoalContainer ("Scenarios/Grece/3/MainObjective", false, 0));


			// Both window definitions receive the same list objects, so a goal marked terminated
			// through _currentEnteringWindowDefinition is the same container the victory window
			// shows.
			_currentEnteringWindowDefinition = new QuestWindowDefinition (MissionTitleLocalizationID, "Scenarios/Grece/3/Annex", "Windows/InGameCampaignWindows/Grece/visual_3", mainGoalContainers, annexGoalContainers, "Scenarios/Grece/3/FailureMessage");

			_victoryWindowDefinition = new MissionClearedWindowDefinition("Windows/InGameCampaignWindows/Grece/visual_3", "Scenarios/Dialog/Grece/3/Victory", mainGoalContainers, annexGoalContainers);


			// TURN 1
			ScenarioStep initialStep = new ScenarioStep ();
			List<DialogDefinition> turnOneDialogs = new List<DialogDefinition> ();
			turnOneDialogs.Add (new DialogDefinition ("Scenarios/Dialog/Grece/3/1/1", "Dialog/Grece/Vival_sad", hero_grece.NamePath, true));
			turnOneDialogs.Add (new DialogDefinition ("Scenarios/Dialog/Grece/3/1/2", "Dialog/Grece/General2_standard", general2.NamePath, false));
			turnOneDialogs.Add (new DialogDefinition ("Scenarios/Dialog/Grece/3/1/3", "Dialog/Grece/Vival_standard", hero_grece.NamePath, true));
			// The initial step has a single GameRunningTrigger carrying the turn-one conversation
			// and is added before the core step.
			initialStep.AddSingleGoal (new GameRunningTrigger (true, false, turnOneDialogs));
			AddScenarioStep (initialStep);


			// CORE
			ScenarioStep coreScenarioStep = new ScenarioStep ();
			// No dialogs; this trigger is the anchor that every TurnNumberAfterGoalSwitchTrigger
			// below counts turns from, so it must be this same instance added to the core step.
			GameRunningTrigger gameRunningTrigger = new GameRunningTrigger (true, false, null);
			coreScenarioStep.AddSingleGoal (gameRunningTrigger);

			// Turn 2
			List<DialogDefinition> turnTwoDialogs = new List<DialogDefinition> ();
			turnTwoDialogs.Add (new DialogDefinition ("Scenarios/Dialog/Grece/3/2/1", "Dialog/Grece/Vival_standard", hero_grece.NamePath, true));
			turnTwoDialogs.Add (new DialogDefinition ("Scenarios/Dialog/Grece/3/2/2", "Dialog/Rome/Marcellus_standard", hero_rome.NamePath, false));
			turnTwoDialogs.Add (new DialogDefinition ("Scenarios/Dialog/Grece/3/2/3", "Dialog/Grece/Vival_angry", hero_grece.NamePath, true));
			turnTwoDialogs.Add (new DialogDefinition ("Scenarios/Dialog/Grece/3/2/4", "Dialog/Rome/Marcellus_standard", hero_rome.NamePath, false));
			turnTwoDialogs.Add (new DialogDefinition ("Scenarios/Dialog/Grece/3/2/5", "Dialog/Grece/Vival_interrogative", hero_grece.NamePath, true));
			turnTwoDialogs.Add (new DialogDefinition ("Scenarios/Dialog/Grece/3/2/6", "Dialog/Rome/Marcellus_standard", hero_rome.NamePath, false));
			// Fires a number of Greek turns after gameRunningTrigger, here 1, and plays the Greek
			// and Roman heroes' exchange.
			coreScenarioStep.AddSingleGoal (new TurnNumberAfterGoalSwitchTrigger (gameRunningTrigger, 1, Enums.CivilizationType.Grece, true, true, turnTwoDialogs));

			// Turn 4
			List<DialogDefinition> turnFourDialogs = new List<DialogDefinition> ();
			turnFourDialogs.Add (new DialogDefinition ("Scenarios/Dialog/Grece/3/3/1", "Dialog/Grece/Porkous_hurry", VDLM_grece.NamePath, true));
			// The same anchor with offsets 3 and 5 drives the next two VDLM reminders.
			coreScenarioStep.AddSingleGoal (new TurnNumberAfterGoalSwitchTrigger (gameRunningTrigger, 3, Enums.CivilizationType.Grece, true, true, turnFourDialogs));

			// Turn 6
			List<DialogDefinition> turnSixDialogs = new List<DialogDefinition> ();
			turnSixDialogs.Add (new DialogDefinition ("Scenarios/Dialog/Grece/3/4/1", "Dialog/Grece/Porkous_hurry", VDLM_grece.NamePath, true));
			turnSixDialogs.Add (new DialogDefinition ("Scenarios/Dialog/Grece/3/4/2", "Dialog/Grece/Vival_laugh", hero_grece.NamePath, false));
			turnSixDialogs.Add (new DialogDefinition ("Scenarios/Dialog/Grece/3/4/3", "Dialog/Grece/Porkous_interrogative", VDLM_grece.NamePath, true));
			coreScenarioStep.AddSingleGoal (new TurnNumberAfterGoalSwitchTrigger (gameRunningTrigger, 5, Enums.CivilizationType.Grece, true, true, turnSixDialogs));

			// Turn 14
			List<DialogDefinition> turnFourteenDialogs = new List<DialogDefinition> ();
			turnFourteenDialogs.Add (new DialogDefinition ("Scenarios/Dialog/Grece/3/6/1", "Dialog/Grece/Porkous_hurry", VDLM_grece.NamePath, true));
			// Offset 13 from the anchor; the later dialog triggers use 15, 17 and 18.
			coreScenarioStep.AddSingleGoal (new TurnNumberAfterGoalSwitchTrigger (gameRunningTrigger, 13, Enums.CivilizationType.Grece, true, true, turnFourteenDialogs));

			// Turn 15
			List<DialogDefinition> turn15Dialogs = new List<DialogDefinition> ();
			turn15Dialogs.Add (new DialogDefinition ("Scenarios/Dialog/Grece/3/7/1", "Dialog/Grece/Bacchus_standard", "Scenarios/AdditionnalCharacters/Bacchus", true));
			turn15Dialogs.Add (new DialogDefinition ("Scenarios/Dialog/Grece/3/7/2", "Dialog/Grece/Vival_standard", hero_grece.NamePath, false));
			turn15Dialogs.Add (new DialogDefinition ("Scenarios/Dialog/Grece/3/7/3", "Dialog/Grece/Bacchus_standard", "Scenarios/AdditionnalCharacters/Bacchus", true));
			coreScenarioStep.AddSingleGoal (new TurnNumberAfterGoalSwitchTrigger (gameRunningTrigger, 15, Enums.CivilizationType.Grece, true, true, turn15Dialogs));

			// Turn 17
			List<DialogDefinition> turn17Dialogs = new List<DialogDefinition> ();
			turn17Dialogs.Add (new DialogDefinition ("Scenarios/Dialog/Grece/3/8/1", "Dialog/Grece/General2_standard", general2.NamePath, true));
			turn17Dialogs.Add (new DialogDefinition ("Scenarios/Dialog/Grece/3/8/2", "Dialog/Grece/Vival_angry", hero_grece.NamePath, false));
			// The turn-17 and turn-18 dialogs pit general2 against the Greek hero, so they reuse
			// the shared general2 for the speaker name.
			coreScenarioStep.AddSingleGoal (new TurnNumberAfterGoalSwitchTrigger (gameRunningTrigger, 17, Enums.CivilizationType.Grece, true, true, turn17Dialogs));

			// Turn 18
			List<DialogDefinition> turn18Dialogs = new List<DialogDefinition> ();
			turn18Dialogs.Add (new DialogDefinition ("Scenarios/Dialog/Grece/3/9/1", "Dialog/Grece/General2_standard", general2.NamePath, true));
			turn18Dialogs.Add (new DialogDefinition ("Scenarios/Dialog/Grece/3/9/2", "Dialog/Grece/Vival_angry", hero_grece.NamePath, false));
			turn18Dialogs.Add (new DialogDefinition ("Scenarios/Dialog/Grece/3/9/3", "Dialog/Grece/General2_standard", general2.NamePath, true));
			turn18Dialogs.Add (new DialogDefinition ("Scenarios/Dialog/Grece/3/9/4", "Dialog/Grece/Vival_laugh", hero_grece.NamePath, false));
			coreScenarioStep.AddSingleGoal (new TurnNumberAfterGoalSwitchTrigger (gameRunningTrigger, 18, Enums.CivilizationType.Grece, true, true, turn18Dialogs));

			// Rome conquest
			coreScenarioStep.AddSingleGoal (new CivilizationWipedTrigger (Enums.CivilizationType.Rome, false, false, null));

			// Army entered main city
			List<DialogDefinition> capturedCityDialogs = new List<DialogDefinition> ();
			capturedCityDialogs.Add (new DialogDefinition ("Scenarios/Dialog/Grece/3/10/1", "Dialog/Grece/Porkous_standard", VDLM_grece.NamePath, true));
			capturedCityDialogs.Add (new DialogDefinition ("Scenarios/Dialog/Grece/3/10/2", "Dialog/Grece/Vival_standard", general2.NamePath, false));
			capturedCityDialogs.Add (new DialogDefinition ("Scenarios/Dialog/Grece/3/10/3", "Dialog/Grece/Porkous_standard", VDLM_grece.NamePath, true));
			capturedCityDialogs.Add (new DialogDefinition ("Scenarios/Dialog/Grece/3/10/4", "Dialog/Grece/Vival_interrogative", hero_grece.NamePath, false));
			List<Enums.CivilizationType> armyTargets = new List<Enums.CivilizationType> ();
			armyTargets.Add (Enums.CivilizationType.Grece);
			// Watches a territory (index 1) for ownership by the Greek civilization. ID 1 makes
			// executeCallbacks close annex goal 0 when it is accomplished.
			TerritoryOwnershipTrigger territoryOwnershipTrigger = new TerritoryOwnershipTrigger (armyTargets, false, 1, true, true, capturedCityDialogs);
			territoryOwnershipTrigger.SetParticularID (1);
			coreScenarioStep.AddSingleGoal (territoryOwnershipTrigger);

			// Reach Alexandria
			List<DialogDefinition> reachAlexandriaDialogs = new List<DialogDefinition> ();
			reachAlexandriaDialogs.Add (new DialogDefinition ("Scenarios/Dialog/Grece/3/11/1", "Dialog/Grece/Vival_standard", hero_grece.NamePath, true));
			// Watches for the shared general2 sub-unit being present at territory 0. It has no ID
			// of its own; the callbacks reach it through the validation chain below.
			SubUnitPresenceAtTerritoryTrigger subUnitPresenceAtTerritoryTrigger = new SubUnitPresenceAtTerritoryTrigger (general2, Enums.CivilizationType.Grece, 0, false, true, true, reachAlexandriaDialogs);
			coreScenarioStep.AddSingleGoal (subUnitPresenceAtTerritoryTrigger);

			// Goals validation
			ScenarioGoalAccomplishedTrigger dispensableGoal2ValidationGoal = new ScenarioGoalAccomplishedTrigger (subUnitPresenceAtTerritoryTrigger, true, true, true, null);
			dispensableGoal2ValidationGoal.SetParticularID (4);
			coreScenarioStep.AddSingleGoal (dispensableGoal2ValidationGoal);
			ScenarioGoalAccomplishedTrigger mainObjectiveValidationGoal = new ScenarioGoalAccomplishedTrigger (dispensableGoal2ValidationGoal, true, true, true, null);
			mainObjectiveValidationGoal.SetParticularID (2);
			coreScenarioStep.AddSingleGoal (mainObjectiveValidationGoal);

			// October 1 reached
			List<DialogDefinition> octoberOneDialogs = new List<DialogDefinition> ();
			octoberOneDialogs.Add (new DialogDefinition ("Scenarios/Dialog/Grece/3/5/1", "Dialog/Grece/Bacchus_standard", "Scenarios/AdditionnalCharacters/Bacchus", true));
			octoberOneDialogs.Add (new DialogDefinition ("Scenarios/Dialog/Grece/3/5/2", "Dialog/Grece/Vival_interrogative", hero_grece.NamePath, false));
			octoberOneDialogs.Add (new DialogDefinition ("Scenarios/Dialog/Grece/3/5/3", "Dialog/Grece/Bacchus_standard", "Scenarios/AdditionnalCharacters/Bacchus", true));
			octoberOneDialogs.Add (new DialogDefinition ("Scenarios/Dialog/Grece/3/5/4", "Dialog/Grece/Vival_standard", hero_grece.NamePath, false));
			octoberOneDialogs.Add (new DialogDefinition ("Scenarios/Dialog/Grece/3/5/5", "Dialog/Grece/Bacchus_standard", "Scenarios/AdditionnalCharacters/Bacchus", true));
			List<DialogDefinition> octoberOneNegativeDialogs = new List<DialogDefinition> ();
			octoberOneNegativeDialogs.Add (new DialogDefinition ("Scenarios/Dialog/Grece/3/5/6", "Dialog/Grece/Bacchus_standard", "Scenarios/AdditionnalCharacters/Bacchus", true));
			octoberOneNegativeDialogs.Add (new DialogDefinition ("Scenarios/Dialog/Grece/3/5/7", "Dialog/Grece/Vival_standard", hero_grece.NamePath, false));
			octoberOneNegativeDialogs.Add (new DialogDefinition ("Scenarios/Dialog/Grece/3/5/8", "Dialog/Grece/Bacchus_standard", "Scenarios/AdditionnalCharacters/Bacchus", true));
			// Offset 9 from the anchor plays the Bacchus conversation. It is also the second input
			// of the combined trigger below.
			TurnNumberAfterGoalSwitchTrigger octoberOneGoal = new TurnNumberAfterGoalSwitchTrigger (gameRunningTrigger, 9, Enums.CivilizationType.Grece, true, true, octoberOneDialogs);
			coreScenarioStep.AddSingleGoal (octoberOneGoal);
			// Pairs the presence trigger (flag false) with the offset-9 goal (flag true) and plays
			// the negative Bacchus dialogs when the combination completes.
			CombinativeAccomplishedGoalsTrigger validationAndDelayGoal = new CombinativeAccomplishedGoalsTrigger (subUnitPresenceAtTerritoryTrigger, false, octoberOneGoal, true, false, true, true, octoberOneNegativeDialogs);
			coreScenarioStep.AddSingleGoal (validationAndDelayGoal);

			// Underdog target
			List<DialogDefinition> captureAlexandriaDialogs = new List<DialogDefinition> ();
			captureAlexandriaDialogs.Add (new DialogDefinition ("Scenarios/Dialog/Grece/3/12/1", "Dialog/Grece/Porkous_happy", VDLM_grece.NamePath, true));
			List<Enums.CivilizationType> alexandriaTarget = new List<Enums.CivilizationType> ();
			alexandriaTarget.Add (Enums.CivilizationType.Grece);
			// Ownership of territory 15 by Greece carries ID 3, which pays 5000 in
			// executeCallbacks, the same amount shown on the second annex container.
			TerritoryOwnershipTrigger alexandriaOwnershipTargetTrigger = new TerritoryOwnershipTrigger (alexandriaTarget, false, 15, true, true, captureAlexandriaDialogs);
			alexandriaOwnershipTargetTrigger.SetParticularID (3);
			coreScenarioStep.AddSingleGoal (alexandriaOwnershipTargetTrigger);

			// October 20 reached (lose condition)
			List<ScenarioGoal> defeatConditionORList = new List<ScenarioGoal> ();
			// Either entry ends the mission in defeat: offset 19 from the anchor, or the Greek
			// civilization being wiped out.
			defeatConditionORList.Add (new TurnNumberAfterGoalSwitchTrigger (gameRunningTrigger, 19, Enums.CivilizationType.Grece, true, false, null));
			defeatConditionORList.Add (new CivilizationWipedTrigger (Enums.CivilizationType.Grece, false, false, null));
			coreScenarioStep.AddDefeatConditionORList (defeatConditionORList);


			// RESTRICTORS
			coreScenarioStep.AddRestrictor (new ScenarioRestrictor (new StrategicEventPullingEvent (2)));
			coreScenarioStep.AddRestrictor (new ScenarioRestrictor (new StrategicEventPullingEvent (16)));
			coreScenarioStep.AddRestrictor (new ScenarioRestrictor (new StrategicEventPullingEvent (23)));
			coreScenarioStep.AddRestrictor (new ScenarioRestrictor (new StrategicEventPullingEvent (40)));

			// The core step is added last, after all its goals, defeat conditions and restrictors
			// have been attached.
			AddScenarioStep (coreScenarioStep);

		}

		/// <summary>
		/// Runs the side effects for every particular ID in _accomplishedGoalsIDs. There is no
		/// default branch, so any other ID is ignored. Several IDs can be handled in one call, in
		/// the order they appear in the collection.
		/// </summary>
		protected override void executeCallbacks (BoardRulesManager boardRulesManager)
		{
			foreach (int goalID in _accomplishedGoalsIDs) {
				switch (goalID) {
				case 1:
					// Army reaching enemy city
					markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals [0], true, boardRulesManager);
					break;
				case 2:
					// Reached Alexandria
					markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals [1], true, boardRulesManager);
					// Finds the board unit that currently holds general2; a null result throws,
					// since this branch expects general2 to have been recruited.
					Unit subUnitUnit = boardRulesManager.GetSubUnitUnit(general2);
					if(subUnitUnit == null)
					{
						throw new Exception("[scenarioGrece2_3] general2 does not exist just after recruiting?");
					}
					// Free slots left in general2's unit. The loop adds the smaller of that and 3,
					// so with 1 free slot only one artillery is added. With no free slot the loop
					// never runs and an empty army is still dropped.
					int unitCapacity = Unit.MAX_SUBUNITS - subUnitUnit.SubUnits.Count;
					Army unitToDrop = new Army (string.Empty, Enums.CivilizationType.Grece);
					for (int i = 0; i< Math.Min(unitCapacity, 3); i++) {
						unitToDrop.AddSubUnit (new SubUnits.Artillerie (Enums.CivilizationType.Grece));
					}
					// Drops the artillery on general2's current region, then sends the drop sound
					// and centres the view there with 0.5f.
					boardRulesManager.DropUnit(unitToDrop, boardRulesManager.GetRegionForUnit (subUnitUnit));
					boardRulesManager.SendSpecialDropNoiseToVisual (boardRulesManager.GetRegionForUnit (subUnitUnit));
					boardRulesManager.SendRegionCentringCommandToVisual(boardRulesManager.GetRegionForUnit (subUnitUnit), 0.5f);
					break;
				case 3:
					// Reward for goal 3, the territory 15 capture.
					GreekPlayer.Finances.EarnMoneyFromEvent(5000);
					break;
				case 4:
					// First goal done
					boardRulesManager.SendRegionCentringCommandToVisual(boardRulesManager.GetRegionForUnit(boardRulesManager.GetSubUnitUnit(general2)), 1.5f);
					break;
				}
			}
		}
    }
}

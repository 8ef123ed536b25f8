/*
 * Sets up a Carthage campaign mission. The constructor gives regions, cities, starting units and
 * generals to five civilizations on the board held by the BoardRulesManager. It then builds one
 * ScenarioStep whose goals are triggers wired to one another, with dialog lists and a defeat
 * condition. Several triggers receive a number through SetParticularID, and executeCallbacks turns
 * each such number found in _accomplishedGoalsIDs into a board effect: unhiding or ending annex
 * goals, centring the view on region 61, dropping a free Carthage ship there, or taking a returned
 * item from the unit on region 72 in exchange for a payment. Each trigger must be built after the
 * triggers it takes as arguments, and the goal containers must exist before the windows that
 * receive them.
 */
using System;
using System.Collections.Generic;
using PRIREREN.Enums;
using PRIREREN.SubUnits;
using PRIREREN.Scenarii;

namespace PRIREREN.Scenarii
{
	///	<summary>
	///	Carthage Mission v1 -- 5.1
	///	</summary>
	[System.Serializable()]
	public class ScenarioCarthage5_1 : Scenario
	{
		/// <summary>
		/// Builds the whole mission on the board of the given manager, and passes the difficulty
		/// and the title localization key to the base Scenario. The plain numbers below are region
		/// IDs as used by BoardState and the triggers, except 15 and 45, which are item IDs matched
		/// against ItemID in executeCallbacks.
		/// </summary>
		public ScenarioCarthage5_1(Difficulty difficulty, BoardRulesManager boardRulesManager) : base(difficulty, "Scenarios/Carthage/1/Title")
		{
			_startupSoundtrack = new KeyValuePair<int, int>(1, 0);
			_scenarioID = 16;
			_isFreeMode = false;
			
			// Same with humanCivilization
			_humanCivilization = CivilizationType.Carthage;
	
			//first: add players to the game. Warning: First player should always be the human player
			Player HumanPlayer = new Player(5000, false, CivilizationType.Carthage, "Carthage");
			// Players are added in this order: the human Carthage player first, as the comment
			// above requires, then Rome, Grece, Perse and Egypte. The human player is the only one
			// built with false as second argument and 5000 rather than 0 as first argument.
			boardRulesManager.BoardState.AddPlayer(HumanPlayer);
	
			//player - Rome
			Player player2 = new Player(0, true, CivilizationType.Rome, "Romain");
			boardRulesManager.BoardState.AddPlayer(player2);
	
			//player - Grece
			Player player3 = new Player(0, true, CivilizationType.Grece, "Grec");
			boardRulesManager.BoardState.AddPlayer(player3);
	
			//player - Perse
			Player player4 = new Player(0, true, CivilizationType.Perse, "Perse");
			boardRulesManager.BoardState.AddPlayer(player4);
	
			//player - Egypte
			Player player5 = new Player(0, true, CivilizationType.Egypte, "Egypte");
			boardRulesManager.BoardState.AddPlayer(player5);

			// Carthage starts with the single region 51. It goes through the same loop as the
			// other civilizations' arrays, so more regions can be added to the array without other
			// changes.
			int[] sicilia = new int[1] { 51 };
			for (int i = 0; i < sicilia.Length; i++)
			{
				boardRulesManager.BoardState.UpdateOwner(sicilia[i], CivilizationType.Carthage);
				// Any unit already on a region that changes hands is removed, so each civilization
				// starts only with the units placed further down. GetUnitForRegion is called a
				// second time for the removal, and a null result skips the removal.
				if (boardRulesManager.GetUnitForRegion(sicilia[i]) != null) boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(sicilia[i]));
			}
			// Unlike the other civilizations, which use literal region numbers, the Carthage city
			// is found through the capital region that the manager reports. It gets Build with no
			// Upgrade, the fewest calls of any first city here.
			City sicCap = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Carthage));
			sicCap.Build();

			// Rome receives twelve regions, the largest set. Regions 39, 20, 12, 1 and 24 in this
			// list are the ones the ownership goals near the end of the constructor watch, so
			// taking them out of this list changes what those goals start from.
			int[] romens = new int[12]
			{
				18,
				13,
				15, 
				23,
				31,
				47,
				8,
				12,
				1,
				20,
				24,
				39
			};
			for (int i = 0; i < romens.Length; i++)
			{
				boardRulesManager.BoardState.UpdateOwner(romens[i], CivilizationType.Rome);
				if (boardRulesManager.GetUnitForRegion(romens[i]) != null) boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(romens[i]));
			}
			// Region 18 gets Build and then three Upgrade calls, one more than any other
			// civilization's first city, while 15 and 31 get Build only. All three regions are in
			// the Rome list, so UpdateOwner has already given them to Rome.
			City romCap = boardRulesManager.BoardState.CityForRegion(18);
			romCap.Build();
			romCap.Upgrade();
			romCap.Upgrade();
			romCap.Upgrade();
			City romPalermo = boardRulesManager.BoardState.CityForRegion(15);
			romPalermo.Build();
			City romMessino = boardRulesManager.BoardState.CityForRegion(31);
			romMessino.Build();

			// Greek setup follows the same pattern: four regions and a first city at 41 with two
			// Upgrade calls. 46 and 26 get a plain Build, and region 32 is owned without a city.
			int[] greeks = new int[4] 
			{
				41,
				46,
				32,
				26
			};
			for (int i = 0; i < greeks.Length; i++)
			{
				boardRulesManager.BoardState.UpdateOwner(greeks[i], CivilizationType.Grece);
				if (boardRulesManager.GetUnitForRegion(greeks[i]) != null) boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(greeks[i]));
			}
			City greCap = boardRulesManager.BoardState.CityForRegion(41);
			greCap.Build();
			greCap.Upgrade();
			greCap.Upgrade();
			City greRho = boardRulesManager.BoardState.CityForRegion(46);
			greRho.Build();
			City greSyra = boardRulesManager.BoardState.CityForRegion(26);
			greSyra.Build();

			// Perse setup: the city at 56 gets two Upgrade calls and 42 and 63 get a plain Build.
			// Region 71 gets no city but receives a Perse army in the unit placement below.
			int[] persean = new int[4] 
			{
				56,
				42,
				63,
				71
			};
			for (int i = 0; i < persean.Length; i++)
			{
				boardRulesManager.BoardState.UpdateOwner(persean[i], CivilizationType.Perse);
				if (boardRulesManager.GetUnitForRegion(persean[i]) != null) boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(persean[i]));
			}
			City perseCap = boardRulesManager.BoardState.CityForRegion(56);
			perseCap.Build();
			perseCap.Upgrade();
			perseCap.Upgrade();
			City persePela = boardRulesManager.BoardState.CityForRegion(42);
			persePela.Build();
			City persePal = boardRulesManager.BoardState.CityForRegion(63);
			persePal.Build();

			// Egypte setup: the city at 70 gets two Upgrade calls and 76 and 68 get a plain Build.
			// Region 78 gets no city but receives an Egypte army below.
			int[] egyptians = new int[4]
			{
				70,
				68,
				76,
				78
			};
			for (int i = 0; i < egyptians.Length; i++)
			{
				boardRulesManager.BoardState.UpdateOwner(egyptians[i], CivilizationType.Egypte);
				if (boardRulesManager.GetUnitForRegion(egyptians[i]) != null) boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(egyptians[i]));
			}
			City egyCap = boardRulesManager.BoardState.CityForRegion(70);
			egyCap.Build();
			egyCap.Upgrade();
			egyCap.Upgrade();
			City egyMem = boardRulesManager.BoardState.CityForRegion(76);
			egyMem.Build();
			City egyAle = boardRulesManager.BoardState.CityForRegion(68);
			egyAle.Build();

			boardRulesManager.DisableFirstTurn();

			boardRulesManager.SetDynamicCapitals(false);

			// units and range_index are parallel lists. The loop after the unit blocks places
			// units[i] on range_index[i], so the order of the units.Add calls decides each unit's
			// start region.
			List<Unit> units = new List<Unit>();
			// The eleven entries match the eleven units in the order they are added: Carthage hero
			// army 51, Carthage ship 38, Rome hero army 18, second Rome army 47, Rome ship 22,
			// Greek hero army 41, Greek army 26, Perse hero army 56, Perse army 71, Egypte hero
			// army 70, Egypte army 78. A unit added without its own entry here makes
			// range_index[i] run past the end and throw, while an extra entry is ignored because
			// the loop counts units.
			int[] range_index = new int[11] {
				51,
				38,
				18,
				47,
				22,
				41,
				26,
				56,
				71,
				70, // Egypte capital
				78
			};
			// hero_carthage is kept in its own variable because its NamePath names the Carthage
			// hero as speaker in most dialog lines below, so it must exist before the dialogs are
			// built. The army name concatenates to "Hero 0".
			Hero hero_carthage = new Hero(CivilizationType.Carthage);
			Army heroAM = new Army("Hero " + 0, hero_carthage.Civilization);
			heroAM.AddSubUnit(hero_carthage);
			units.Add(heroAM);
			// The Carthage ship carries two sub-units, a Tir and an Eclaireur, and is placed on
			// region 38.
			Ship scout_ship = new Ship(string.Empty, CivilizationType.Carthage);
			scout_ship.AddSubUnit(new Tir(CivilizationType.Carthage));
			scout_ship.AddSubUnit(new Eclaireur(CivilizationType.Carthage));
			units.Add(scout_ship);



			// RomeArmyHero is kept in its own variable because the opening dialog uses its
			// NamePath. The hero and an Eclaireur share one army, which is placed on Rome's first
			// city, 18.
			Hero RomeArmyHero = new Hero(CivilizationType.Rome);
			Army RomeCity = new Army("Hero " + 0, player2.Civilization);
			RomeCity.AddSubUnit(RomeArmyHero);
			RomeCity.AddSubUnit(new Eclaireur(CivilizationType.Rome));
			units.Add(RomeCity);
			// The second Rome army holds only an Eclaireur and goes to region 47, also under the
			// name "Hero 0". The Rome ship created next holds no sub-unit and goes to region 22.
			Army RomeBattle = new Army("Hero " + 0, player2.Civilization);
			RomeBattle.AddSubUnit(new Eclaireur(CivilizationType.Rome));
			units.Add(RomeBattle);
			Ship scout_ship_rome = new Ship(string.Empty, CivilizationType.Rome);
			units.Add(scout_ship_rome);



			// Grece, Perse and Egypte each get a hero army on their first city and a second army
			// holding one Eclaireur, named with string.Empty. Each army takes its civilization
			// from the hero object.
			Hero hero_greece = new Hero(CivilizationType.Grece);
			Army GrecArmyHero = new Army("Hero " + 0, hero_greece.Civilization);
			GrecArmyHero.AddSubUnit(hero_greece);
			units.Add(GrecArmyHero);
			Army GrecCities = new Army(string.Empty, hero_greece.Civilization);
			GrecCities.AddSubUnit(new Eclaireur(CivilizationType.Grece));
			units.Add(GrecCities);



			Hero hero_perse = new Hero(CivilizationType.Perse);
			Army PerseArmyHero = new Army("Hero " + 0, hero_perse.Civilization);
			PerseArmyHero.AddSubUnit(hero_perse);
			units.Add(PerseArmyHero);
			Army PerseCities = new Army(string.Empty, hero_perse.Civilization);
			PerseCities.AddSubUnit(new Eclaireur(CivilizationType.Perse));
			units.Add(PerseCities);



			Hero hero_egypt = new Hero(CivilizationType.Egypte);
			Army EgyArmyHero = new Army("Hero " + 0, hero_egypt.Civilization);
			EgyArmyHero.AddSubUnit(hero_egypt);
			units.Add(EgyArmyHero);
			Army EgyCities = new Army(string.Empty, hero_egypt.Civilization);
			EgyCities.AddSubUnit(new Eclaireur(CivilizationType.Egypte));
			units.Add(EgyCities);

			for (int i = 0; i < units.Count; i++)
			{
				// AddUnit receives the region from the parallel array. The Ship check below picks
				// out the two ships, the Carthage one on 38 and the Rome one on 22.
				boardRulesManager.BoardState.AddUnit(units[i], range_index[i]);
				if (units[i] is Ship)
				{
					//Restore movement point for ship as the addUnit function has not done it
					(units[i] as Ship).ResetMovementPoints();
				}
			}

			// Each VDLM is fetched from the region that MapInfo gives for its civilization, and
			// receives General0 to General4 of that same civilization. That makes five generals
			// for each of the five civilizations.
			VDLM greVDLM = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Grece));
			greVDLM.GeneralToSoldList.Add(new General0(CivilizationType.Grece));
			greVDLM.GeneralToSoldList.Add(new General1(CivilizationType.Grece));
			greVDLM.GeneralToSoldList.Add(new General2(CivilizationType.Grece));
			greVDLM.GeneralToSoldList.Add(new General3(CivilizationType.Grece));
			greVDLM.GeneralToSoldList.Add(new General4(CivilizationType.Grece));
	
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
	
			// Of the five VDLM variables, only carVDLM is read again: its NamePath names the
			// speaker of many dialog lines in the main step.
			VDLM carVDLM = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Carthage));
			carVDLM.GeneralToSoldList.Add(new General0(CivilizationType.Carthage));
			carVDLM.GeneralToSoldList.Add(new General1(CivilizationType.Carthage));
			carVDLM.GeneralToSoldList.Add(new General2(CivilizationType.Carthage));
			carVDLM.GeneralToSoldList.Add(new General3(CivilizationType.Carthage));
			carVDLM.GeneralToSoldList.Add(new General4(CivilizationType.Carthage));
	
			VDLM romVDLM = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Rome));
			romVDLM.GeneralToSoldList.Add(new General0(CivilizationType.Rome));
			romVDLM.GeneralToSoldList.Add(new General1(CivilizationType.Rome));
			romVDLM.GeneralToSoldList.Add(new General2(CivilizationType.Rome));
			romVDLM.GeneralToSoldList.Add(new General3(CivilizationType.Rome));
			romVDLM.GeneralToSoldList.Add(new General4(CivilizationType.Rome));
			
	
			//Obectives definitions/constructions - Important to have them before dialog and success messages
	
			List<VisualGoalContainer> mainVisualGoalContainer = new List<VisualGoalContainer>();
			// The three annex entries sit at positions 0, 1 and 2. executeCallbacks reaches
			// AnnexGoals by those same positions: case 8 ends goal 0, cases 6 and 7 end goal 1,
			// cases 4 and 5 end goal 2, and case 1 unhides goals 1 and 2, the two built here with
			// true as second argument.
			mainVisualGoalContainer.Add(new VisualGoalContainer("Scenarios/Carthage/1/DispensableObjective/1",false,5000));
			mainVisualGoalContainer.Add(new VisualGoalContainer("Scenarios/Carthage/1/DispensableObjective/2",true,4000));	//dispensable sauver Phrygie
			mainVisualGoalContainer.Add(new VisualGoalContainer("Scenarios/Carthage/1/DispensableObjective/3",true,6000));	//dispensable rapporter symbole
			// mainGoalContainer holds the single main objective, built with 0 as third argument.
			// The same two lists are passed to both the entering window and the victory window.
			List<VisualGoalContainer> mainGoalContainer = new List<VisualGoalContainer>();
			mainGoalContainer.Add(new VisualGoalContainer("Scenarios/Carthage/1/MainObjective",false,0));	//Etendre la domination de Carthage de manière pacifique et civile.
			
	
			//Mission entering window
			_currentEnteringWindowDefinition = new QuestWindowDefinition(MissionTitleLocalizationID	,
			                                                             "Scenarios/Carthage/1/Annex",
			                                                             "Windows/InGameCampaignWindows/Carthage/visual_1",
			                                                             mainGoalContainer,
			                                                             mainVisualGoalContainer,
			                                                             "Scenarios/Carthage/1/FailureMessage");
			
			//Mission cleared window
			_victoryWindowDefinition = new MissionClearedWindowDefinition("Windows/InGameCampaignWindows/Carthage/visual_1",
			                                                              "Scenarios/Dialog/Carthage/1/Victory",
			                                                              mainGoalContainer,
			                                                              mainVisualGoalContainer);

			#region MAIN STEP
			// Every goal of the mission is added to this one step. Each trigger that depends on
			// another receives the earlier trigger object itself, so the declaration order below
			// cannot be rearranged freely.
			ScenarioStep mainStep = new ScenarioStep();
			// Each DialogDefinition takes a text key, a second dialog key, the speaker's name path
			// and a flag that alternates from one line to the next. The speaker paths come from
			// the hero and VDLM objects created above.
			List<Scenario.DialogDefinition> trimDialogs = new List<Scenario.DialogDefinition>();
			trimDialogs.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/1/1", "Dialog/Rome/Marcellus_laugh", RomeArmyHero.NamePath, true));
			trimDialogs.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/1/2", "Dialog/Carthage/Cedelhabal_angry", hero_carthage.NamePath, false));
			trimDialogs.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/1/3", "Dialog/Rome/Marcellus_laugh", RomeArmyHero.NamePath, true));
			trimDialogs.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/1/4", "Dialog/Carthage/Cedelhabal_standard", hero_carthage.NamePath, false));
			// trim carries the opening dialog and is the reference goal for both
			// TurnNumberAfterGoalSwitchTrigger objects that follow. Those triggers pass 1 and 2 as
			// their second argument.
			GameRunningTrigger trim = new GameRunningTrigger(true, false, trimDialogs);
			mainStep.AddSingleGoal(trim);
			List<Scenario.DialogDefinition> turnDialogs = new List<Scenario.DialogDefinition>();
			turnDialogs.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/2/1", "Dialog/Carthage/Abrial_interrogative", carVDLM.NamePath, true));
			turnDialogs.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/2/2", "Dialog/Carthage/Cedelhabal_standard", hero_carthage.NamePath, false));
			turnDialogs.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/2/3", "Dialog/Carthage/Abrial_standard", carVDLM.NamePath, true));
			turnDialogs.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/2/4", "Dialog/Carthage/Cedelhabal_standard", hero_carthage.NamePath, false));
			turnDialogs.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/2/5", "Dialog/Carthage/Abrial_standard", carVDLM.NamePath, true));
			turnDialogs.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/2/6", "Dialog/Carthage/Cedelhabal_standard", hero_carthage.NamePath, false));
			turnDialogs.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/2/7", "Dialog/Carthage/Abrial_standard", carVDLM.NamePath, true));
			turnDialogs.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/2/8", "Dialog/NPC/Scenariste_standard", "Scenarios/AdditionnalCharacters/Writer", false));
			turnDialogs.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/2/9", "Dialog/Carthage/Cedelhabal_standard", hero_carthage.NamePath, true));
			turnDialogs.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/2/10", "Dialog/Carthage/Abrial_standard", carVDLM.NamePath, false));
			turnDialogs.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/2/11", "Dialog/Carthage/Cedelhabal_happy", hero_carthage.NamePath, true));
			// turnTrigger is the only trigger with ID 1. In executeCallbacks, case 1 unhides annex
			// goals 1 and 2.
			TurnNumberAfterGoalSwitchTrigger turnTrigger = new TurnNumberAfterGoalSwitchTrigger(trim, 1, CivilizationType.Carthage, true, true, turnDialogs);
			turnTrigger.SetParticularID(1);
			mainStep.AddSingleGoal(turnTrigger);

			//DIALOG 3	
			List<Scenario.DialogDefinition> dial3Dialogs = new List<Scenario.DialogDefinition>();
			dial3Dialogs.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/3/1", "Dialog/Carthage/Abrial_standard", carVDLM.NamePath, true));
			dial3Dialogs.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/3/2", "Dialog/Carthage/Cedelhabal_interrogative", hero_carthage.NamePath, false));
			dial3Dialogs.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/3/3", "Dialog/Carthage/Abrial_happy", carVDLM.NamePath, true));
			dial3Dialogs.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/3/4", "Dialog/Carthage/Cedelhabal_laugh", hero_carthage.NamePath, false));
			dial3Dialogs.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/3/5", "Dialog/Carthage/Abrial_happy", carVDLM.NamePath, true));
			// dial3trig uses the same reference goal, trim, with 2 instead of 1. It gets no
			// particular ID, so no callback case handles it.
			TurnNumberAfterGoalSwitchTrigger dial3trig = new TurnNumberAfterGoalSwitchTrigger(trim, 2, CivilizationType.Carthage, true, true, dial3Dialogs);
			mainStep.AddSingleGoal(dial3trig);

			List<Scenario.DialogDefinition> messDialogs = new List<Scenario.DialogDefinition>();
			messDialogs.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/5/1", "Dialog/Carthage/Cedelhabal_standard", hero_carthage.NamePath, true));
			messDialogs.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/5/2", "Dialog/Carthage/Abrial_standard", carVDLM.NamePath, false));
			List<CivilizationType> messOwners = new List<CivilizationType>();
			messOwners.Add(CivilizationType.Carthage);
			// The goals for region 60 come in three parts: ownership by the one civilization in
			// messOwners, Carthage; a CityAtLevelTrigger on the same region with 1 as second
			// argument; and messFinish, which combines the two and carries the dialog. None of the
			// three has a particular ID.
			TerritoryOwnershipTrigger ownMess = new TerritoryOwnershipTrigger(messOwners, false, 60, false, true, null);
			mainStep.AddSingleGoal(ownMess);
			CityAtLevelTrigger cityMess = new CityAtLevelTrigger(60, 1, false, true, null);
			mainStep.AddSingleGoal(cityMess);
			CombinativeAccomplishedGoalsTrigger messFinish = new CombinativeAccomplishedGoalsTrigger(ownMess, true, cityMess, true, false, true, true, messDialogs);
			mainStep.AddSingleGoal(messFinish);

			List<Scenario.DialogDefinition> rheDialogs = new List<Scenario.DialogDefinition>();
			rheDialogs.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/6/1", "Dialog/Carthage/Cedelhabal_standard", hero_carthage.NamePath, true));
			rheDialogs.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/6/2", "Dialog/Carthage/Abrial_standard", carVDLM.NamePath, false));
			List<CivilizationType> rheOwners = new List<CivilizationType>();
			rheOwners.Add(CivilizationType.Carthage);
			// The same three-trigger pattern for region 58, with its own owner list and dialog.
			TerritoryOwnershipTrigger ownRhe = new TerritoryOwnershipTrigger(rheOwners, false, 58, false, true, null);
			mainStep.AddSingleGoal(ownRhe);
			CityAtLevelTrigger cityRhe = new CityAtLevelTrigger(58, 1, false, true, null);
			mainStep.AddSingleGoal(cityRhe);
			CombinativeAccomplishedGoalsTrigger rheFinish = new CombinativeAccomplishedGoalsTrigger(ownRhe, true, cityRhe, true, false, true, true, rheDialogs);
			mainStep.AddSingleGoal(rheFinish);

			List<Scenario.DialogDefinition> step_first_dial = new List<Scenario.DialogDefinition>();
			step_first_dial.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/7/1", "Dialog/Carthage/Abrial_standard", carVDLM.NamePath, true));
			step_first_dial.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/7/2", "Dialog/Carthage/Cedelhabal_standard", hero_carthage.NamePath, false));
			step_first_dial.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/7/3", "Dialog/Carthage/Abrial_standard", carVDLM.NamePath, true));
			step_first_dial.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/7/4", "Dialog/Carthage/Cedelhabal_standard", hero_carthage.NamePath, false));
			List<Scenario.DialogDefinition> dial3finDialogs = new List<Scenario.DialogDefinition>();
			dial3finDialogs.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/7/5", "Dialog/Carthage/Abrial_standard", carVDLM.NamePath, true));
			// mDialog7 is built with 4 and 1 as its second and third arguments. It starts the
			// chain mDialog7, then dial31trig and dial32trig, then dial3fintrig, then
			// secondaryFailure (ID 2), then secondaryPop (ID 3).
			OwnedMegalopolisNumberTrigger mDialog7 = new OwnedMegalopolisNumberTrigger(CivilizationType.Carthage, 4, 1, true, true, step_first_dial);
			mainStep.AddSingleGoal(mDialog7);
			// This trigger watches Carthage sub-unit presence on region 61, the same region where
			// callback cases 2 and 3 centre the view and drop the free ship.
			SubUnitPresenceAtTerritoryTrigger viraginusTrigArme = new SubUnitPresenceAtTerritoryTrigger(null, CivilizationType.Carthage, 61, false, false, true, null);
			mainStep.AddSingleGoal(viraginusTrigArme);
			// dial31trig and dial32trig both take mDialog7 with true and differ only in the flag
			// after viraginusTrigArme: false for the first and true for the second.
			CombinativeAccomplishedGoalsTrigger dial31trig = new CombinativeAccomplishedGoalsTrigger(mDialog7, true, viraginusTrigArme, false, false, true, true, null);
			mainStep.AddSingleGoal(dial31trig);
			CombinativeAccomplishedGoalsTrigger dial32trig = new CombinativeAccomplishedGoalsTrigger(mDialog7, true, viraginusTrigArme, true, false, true, true, null);
			mainStep.AddSingleGoal(dial32trig);
			// dial3fintrig pairs dial31trig with true and dial32trig with false, and carries the
			// last line of dialog 7.
			CombinativeAccomplishedGoalsTrigger dial3fintrig = new CombinativeAccomplishedGoalsTrigger(dial31trig, true, dial32trig, false, false, true, true, dial3finDialogs);
			mainStep.AddSingleGoal(dial3fintrig);

			// secondaryFailure takes dial3fintrig as its goal. Its ID 2 leads to case 2, which
			// centres the view on region 61.
			ScenarioGoalAccomplishedTrigger secondaryFailure = new ScenarioGoalAccomplishedTrigger(dial3fintrig, true, true, true, null);
			secondaryFailure.SetParticularID(2);
			mainStep.AddSingleGoal(secondaryFailure);
			// secondaryPop takes secondaryFailure as its goal, so the ship drop of case 3 (ID 3)
			// is the link that follows the centring in this chain.
			ScenarioGoalAccomplishedTrigger secondaryPop = new ScenarioGoalAccomplishedTrigger(secondaryFailure, true, true, true, null);
			secondaryPop.SetParticularID(3);
			mainStep.AddSingleGoal(secondaryPop);

			List<Scenario.DialogDefinition> dialog16Dialogs = new List<Scenario.DialogDefinition>();
			dialog16Dialogs.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/16/1", "Dialog/Carthage/Abrial_happy", carVDLM.NamePath, true));
			dialog16Dialogs.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/16/2", "Dialog/Carthage/Cedelhabal_interrogative", hero_carthage.NamePath, false));
			dialog16Dialogs.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/16/3", "Dialog/Carthage/Abrial_standard", carVDLM.NamePath, true));
			dialog16Dialogs.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/16/4", "Dialog/Carthage/Cedelhabal_standard", hero_carthage.NamePath, false));
			dialog16Dialogs.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/16/5", "Dialog/Carthage/Abrial_standard", carVDLM.NamePath, true));
			dialog16Dialogs.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/16/6", "Dialog/Carthage/Cedelhabal_standard", hero_carthage.NamePath, false));
			// Four more triggers of the same type follow, with second and third arguments (1,3),
			// (1,4), (2,4) and (3,4), carrying dialogs 16 to 19. None of them has a particular ID.
			OwnedMegalopolisNumberTrigger dialog16trig = new OwnedMegalopolisNumberTrigger(CivilizationType.Carthage, 1, 3, true, true, dialog16Dialogs);
			mainStep.AddSingleGoal(dialog16trig);
			List<Scenario.DialogDefinition> dialog17Dialogs = new List<Scenario.DialogDefinition>();
			dialog17Dialogs.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/17/1", "Dialog/Carthage/Cedelhabal_happy", hero_carthage.NamePath, true));
			dialog17Dialogs.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/17/2", "Dialog/Carthage/Abrial_standard", carVDLM.NamePath, false));
			dialog17Dialogs.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/17/3", "Dialog/Carthage/Cedelhabal_interrogative", hero_carthage.NamePath, true));
			dialog17Dialogs.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/17/4", "Dialog/Carthage/Abrial_standard", carVDLM.NamePath, false));
			dialog17Dialogs.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/17/5", "Dialog/Carthage/Cedelhabal_interrogative", hero_carthage.NamePath, true));
			dialog17Dialogs.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/17/6", "Dialog/Carthage/Abrial_standard", carVDLM.NamePath, false));
			dialog17Dialogs.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/17/7", "Dialog/Carthage/Cedelhabal_angry", hero_carthage.NamePath, true));
			dialog17Dialogs.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/17/8", "Dialog/Carthage/Abrial_happy", carVDLM.NamePath, false));
			dialog17Dialogs.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/17/9", "Dialog/Carthage/Cedelhabal_angry", hero_carthage.NamePath, true));
			dialog17Dialogs.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/17/10", "Dialog/Carthage/Abrial_happy", carVDLM.NamePath, false));
			dialog17Dialogs.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/17/11", "Dialog/Carthage/Cedelhabal_angry", hero_carthage.NamePath, true));
			dialog17Dialogs.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/17/12", "Dialog/NPC/Scenariste_standard", "Scenarios/AdditionnalCharacters/Writer", false));
			OwnedMegalopolisNumberTrigger dialog17trig = new OwnedMegalopolisNumberTrigger(CivilizationType.Carthage, 1, 4, true, true, dialog17Dialogs);
			mainStep.AddSingleGoal(dialog17trig);
			List<Scenario.DialogDefinition> dialog18Dialogs = new List<Scenario.DialogDefinition>();
			dialog18Dialogs.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/18/1", "Dialog/Carthage/Cedelhabal_happy", hero_carthage.NamePath, true));
			dialog18Dialogs.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/18/2", "Dialog/Carthage/Abrial_standard", carVDLM.NamePath, false));
			dialog18Dialogs.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/18/3", "Dialog/Carthage/Cedelhabal_happy", hero_carthage.NamePath, true));
			dialog18Dialogs.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/18/4", "Dialog/Carthage/Abrial_standard", carVDLM.NamePath, false));
			dialog18Dialogs.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/18/5", "Dialog/Carthage/Cedelhabal_laugh", hero_carthage.NamePath, true));
			dialog18Dialogs.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/18/6", "Dialog/Carthage/Abrial_happy", carVDLM.NamePath, false));
			dialog18Dialogs.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/18/7", "Dialog/Carthage/Cedelhabal_happy", hero_carthage.NamePath, true));
			dialog18Dialogs.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/18/8", "Dialog/Carthage/Abrial_interrogative", carVDLM.NamePath, false));
			OwnedMegalopolisNumberTrigger dialog18trig = new OwnedMegalopolisNumberTrigger(CivilizationType.Carthage, 2, 4, true, true, dialog18Dialogs);
			mainStep.AddSingleGoal(dialog18trig);
			List<Scenario.DialogDefinition> dialog19Dialogs = new List<Scenario.DialogDefinition>();
			dialog19Dialogs.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/19/1", "Dialog/Carthage/Cedelhabal_happy", hero_carthage.NamePath, true));
			dialog19Dialogs.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/19/2", "Dialog/NPC/Scenariste_standard", "Scenarios/AdditionnalCharacters/Writer", false));
			dialog19Dialogs.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/19/3", "Dialog/Carthage/Cedelhabal_angry", hero_carthage.NamePath, true));
			dialog19Dialogs.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/19/4", "Dialog/NPC/Scenariste_standard", "Scenarios/AdditionnalCharacters/Writer", false));
			dialog19Dialogs.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/19/5", "Dialog/Carthage/Cedelhabal_interrogative", hero_carthage.NamePath, true));
			dialog19Dialogs.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/19/6", "Dialog/NPC/Scenariste_standard", "Scenarios/AdditionnalCharacters/Writer", false));
			OwnedMegalopolisNumberTrigger dialog19trig = new OwnedMegalopolisNumberTrigger(CivilizationType.Carthage, 3, 4, true, true, dialog19Dialogs);
			mainStep.AddSingleGoal(dialog19trig);
			// The (4,4) trigger is the only one of its type built with no dialog and false as
			// fifth argument.
			OwnedMegalopolisNumberTrigger dialog20trig = new OwnedMegalopolisNumberTrigger(CivilizationType.Carthage, 4, 4, true, false, null);
			mainStep.AddSingleGoal(dialog20trig);

			List<Scenario.DialogDefinition> step12ter = new List<Scenario.DialogDefinition>();
			step12ter.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/8/1", "Dialog/Carthage/Cedelhabal_happy", hero_carthage.NamePath, true));
			step12ter.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/8/2", "Dialog/Carthage/Abrial_happy", carVDLM.NamePath, false));
			step12ter.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/8/3", "Dialog/Carthage/Cedelhabal_standard", hero_carthage.NamePath, true));
			step12ter.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/8/4", "Dialog/Carthage/Abrial_standard", carVDLM.NamePath, false));
			step12ter.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/8/5", "Dialog/Carthage/Cedelhabal_standard", hero_carthage.NamePath, true));
			//DIALOG 9
			List<Scenario.DialogDefinition> dial9Dialogs = new List<Scenario.DialogDefinition>();
			dial9Dialogs.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/9/1", "Dialog/Carthage/Abrial_standard", carVDLM.NamePath, true));
			dial9Dialogs.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/9/2", "Dialog/Carthage/Cedelhabal_interrogative", hero_carthage.NamePath, false));
			dial9Dialogs.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/9/3", "Dialog/Carthage/Abrial_interrogative", carVDLM.NamePath, true));
			// aphroTrig tracks possession of item 15 by Carthage and carries dialog 8. Item 15
			// appears in this trigger, in sakeretTrig, in the destruction event and in callback
			// case 5, so it must stay the same in all four places.
			ItemPossessionTrigger aphroTrig = new ItemPossessionTrigger(15, null, CivilizationType.Carthage, true, true, true, step12ter);
			mainStep.AddSingleGoal(aphroTrig);
			// Region 72 here must match the region from which case 5 reads the unit. The callback
			// throws if that region holds no unit, no personnage, or no item 15.
			ItemsBroughtBackAtRegionTrigger sakeretTrig = new ItemsBroughtBackAtRegionTrigger(15, 72, false, CivilizationType.Carthage, null, true, true, true, null);
			mainStep.AddSingleGoal(sakeretTrig);
			// When both item 15 triggers are combined with true, the result carries ID 5. Case 5
			// then removes the item, pays 3500 and ends annex goal 2 as a success.
			CombinativeAccomplishedGoalsTrigger episodeNextAphrodite1 = new CombinativeAccomplishedGoalsTrigger(sakeretTrig, true, aphroTrig, true, false, true, true, dial9Dialogs);
			episodeNextAphrodite1.SetParticularID(5);
			mainStep.AddSingleGoal(episodeNextAphrodite1);
			// mushuTrig watches item availability at special location 77. episodeNextAphrodite2
			// pairs it and aphroTrig, both with false, under ID 4.
			ItemDisponibilityAtSpecialLocationTrigger mushuTrig = new ItemDisponibilityAtSpecialLocationTrigger(77, false, true, null);
			mainStep.AddSingleGoal(mushuTrig);
			CombinativeAccomplishedGoalsTrigger episodeNextAphrodite2 = new CombinativeAccomplishedGoalsTrigger(mushuTrig, false, aphroTrig, false, false, true, true, null);
			episodeNextAphrodite2.SetParticularID(4);
			mainStep.AddSingleGoal(episodeNextAphrodite2);
			// aphroDestroyed is a switch on the destruction event of item 15. It is paired with
			// true against episodeNextAphrodite1 with false.
			ScenarioSwitch aphroDestroyed = new ScenarioSwitch(new ItemDestructionEvent(15), true, null);
			mainStep.AddSingleGoal(aphroDestroyed);
			// This is a second trigger with ID 4, so two separate routes reach case 4, which ends
			// annex goal 2 without success.
			CombinativeAccomplishedGoalsTrigger episodeNextAphrodite3 = new CombinativeAccomplishedGoalsTrigger(aphroDestroyed, true, episodeNextAphrodite1, false, false, true, true, null);
			episodeNextAphrodite3.SetParticularID(4);
			mainStep.AddSingleGoal(episodeNextAphrodite3);

			List<Scenario.DialogDefinition> step12 = new List<Scenario.DialogDefinition>();
			step12.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/10/1", "Dialog/Carthage/Cedelhabal_happy", hero_carthage.NamePath, true));
			step12.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/10/2", "Dialog/Carthage/Abrial_happy", carVDLM.NamePath, false));
			List<Scenario.DialogDefinition> step12bis = new List<Scenario.DialogDefinition>();
			step12bis.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/11/1", "Dialog/Carthage/Abrial_happy", carVDLM.NamePath, true));
			step12bis.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/11/2", "Dialog/Carthage/Cedelhabal_angry", hero_carthage.NamePath, false));
			step12bis.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/11/3", "Dialog/Carthage/Abrial_interrogative", carVDLM.NamePath, true));
			// The item 45 block mirrors the item 15 block with the same return region, 72: ID 7
			// leads to case 7 (payment of 3250 and annex goal 1 ended as a success), and ID 6 is
			// used twice, by the location 73 pairing and the destruction pairing, both leading to
			// case 6.
			ItemPossessionTrigger episodeNextPhrygia1 = new ItemPossessionTrigger(45, null, CivilizationType.Carthage, true, true, true, step12);
			mainStep.AddSingleGoal(episodeNextPhrygia1);
			ItemsBroughtBackAtRegionTrigger episodeNextPhrygia2 = new ItemsBroughtBackAtRegionTrigger(45, 72, false, CivilizationType.Carthage, null, true, true, true, null);
			mainStep.AddSingleGoal(episodeNextPhrygia2);
			// Case 7 reads region 72 and item 45, so changing either number here requires the same
			// change in that case.
			CombinativeAccomplishedGoalsTrigger episodeNextPhrygia3 = new CombinativeAccomplishedGoalsTrigger(episodeNextPhrygia2, true, episodeNextPhrygia1, true, false, true, true, step12bis);
			episodeNextPhrygia3.SetParticularID(7);
			mainStep.AddSingleGoal(episodeNextPhrygia3);
			ItemDisponibilityAtSpecialLocationTrigger legendhaveTrig = new ItemDisponibilityAtSpecialLocationTrigger(73, false, true, null);
			mainStep.AddSingleGoal(legendhaveTrig);
			CombinativeAccomplishedGoalsTrigger episodeNextPhrygia4 = new CombinativeAccomplishedGoalsTrigger(legendhaveTrig, false, episodeNextPhrygia1, false, false, true, true, null);
			episodeNextPhrygia4.SetParticularID(6);
			mainStep.AddSingleGoal(episodeNextPhrygia4);
			ScenarioSwitch phrygiaDestroyed = new ScenarioSwitch(new ItemDestructionEvent(45), true, null);
			mainStep.AddSingleGoal(phrygiaDestroyed);
			CombinativeAccomplishedGoalsTrigger episodeNextPhrygia5 = new CombinativeAccomplishedGoalsTrigger(phrygiaDestroyed, true, episodeNextPhrygia3, false, false, true, true, null);
			episodeNextPhrygia5.SetParticularID(6);
			mainStep.AddSingleGoal(episodeNextPhrygia5);
	
			// One owner list, holding only Carthage, is shared by all five ownership triggers that
			// follow.
			List<CivilizationType> carthageOwners = new List<CivilizationType>();
			carthageOwners.Add(CivilizationType.Carthage);
			List<Scenario.DialogDefinition> step12Dialogs = new List<Scenario.DialogDefinition>();
			step12Dialogs.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/12/1", "Dialog/Carthage/Cedelhabal_happy", hero_carthage.NamePath, true));
			step12Dialogs.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/12/2", "Dialog/Carthage/Jeud_standard", "Carthage/General2/Name", false));
			step12Dialogs.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/12/3", "Dialog/Carthage/Cedelhabal_happy", hero_carthage.NamePath, true));
			step12Dialogs.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/12/4", "Dialog/Carthage/Jeud_standard", "Carthage/General2/Name", false));
			List<Scenario.DialogDefinition> step13 = new List<Scenario.DialogDefinition>();
			step13.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/13/1", "Dialog/Carthage/Cedelhabal_happy", hero_carthage.NamePath, true));
			step13.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/13/2", "Dialog/Carthage/Jeud_standard", "Carthage/General2/Name", false));
			step13.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/13/3", "Dialog/Carthage/Cedelhabal_happy", hero_carthage.NamePath, true));
			List<Scenario.DialogDefinition> step14 = new List<Scenario.DialogDefinition>();
			step14.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/14/1", "Dialog/Carthage/Jeud_standard", "Carthage/General2/Name", true));
			step14.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/14/2", "Dialog/Carthage/Cedelhabal_happy", hero_carthage.NamePath, false));
			step14.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/14/3", "Dialog/Carthage/Jeud_standard", "Carthage/General2/Name", true));
			step14.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/14/4", "Dialog/Carthage/Cedelhabal_happy", hero_carthage.NamePath, false));
			step14.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/14/5", "Dialog/Carthage/Jeud_standard", "Carthage/General2/Name", true));
			step14.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/14/6", "Dialog/Carthage/Cedelhabal_happy", hero_carthage.NamePath, false));
			List<Scenario.DialogDefinition> step15 = new List<Scenario.DialogDefinition>();
			step15.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/15/1", "Dialog/Carthage/Abrial_standard", carVDLM.NamePath, true));
			step15.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/1/15/2", "Dialog/NPC/Scenariste_standard", "Scenarios/AdditionnalCharacters/Writer", false));
			// These five triggers watch regions 39, 20, 12, 1 and 24, all given to Rome at setup.
			TerritoryOwnershipTrigger viennaOwner = new TerritoryOwnershipTrigger(carthageOwners, false, 39, false, true, null);
			mainStep.AddSingleGoal(viennaOwner);
			TerritoryOwnershipTrigger uruguayOwnerClear = new TerritoryOwnershipTrigger(carthageOwners, false, 20, false, true, null);
			mainStep.AddSingleGoal(uruguayOwnerClear);
			TerritoryOwnershipTrigger citiesOwnerClear = new TerritoryOwnershipTrigger(carthageOwners, false, 12, false, true, null);
			mainStep.AddSingleGoal(citiesOwnerClear);
			TerritoryOwnershipTrigger citiesOwnerClear2 = new TerritoryOwnershipTrigger(carthageOwners, false, 1, false, true, null);
			mainStep.AddSingleGoal(citiesOwnerClear2);
			TerritoryOwnershipTrigger cantabrieOwnerClear = new TerritoryOwnershipTrigger(carthageOwners, false, 24, false, true, null);
			mainStep.AddSingleGoal(cantabrieOwnerClear);
	
			// Three of the ownership triggers, on regions 39, 20 and 12, are each followed by a
			// ScenarioGoalAccomplishedTrigger that plays dialog 12, 13 or 14. None of these three
			// has an ID.
			ScenarioGoalAccomplishedTrigger rheOwner = new ScenarioGoalAccomplishedTrigger(viennaOwner, true, true, true, step12Dialogs);
			mainStep.AddSingleGoal(rheOwner);
			ScenarioGoalAccomplishedTrigger greCapOwner = new ScenarioGoalAccomplishedTrigger(uruguayOwnerClear, true, true, true, step13);
			mainStep.AddSingleGoal(greCapOwner);
			ScenarioGoalAccomplishedTrigger SpartaOwner = new ScenarioGoalAccomplishedTrigger(citiesOwnerClear, true, true, true, step14);
			mainStep.AddSingleGoal(SpartaOwner);
			// uruguayOwnerCombi pairs regions 39 and 1, and citiesOwnerCombi pairs 12 and 20. Both
			// have false as sixth argument, where every other combination in this step has true.
			CombinativeAccomplishedGoalsTrigger uruguayOwnerCombi = new CombinativeAccomplishedGoalsTrigger(viennaOwner, true, citiesOwnerClear2, true, false, false, true, null);
			mainStep.AddSingleGoal(uruguayOwnerCombi);
			CombinativeAccomplishedGoalsTrigger citiesOwnerCombi = new CombinativeAccomplishedGoalsTrigger(citiesOwnerClear, true, uruguayOwnerClear, true, false, false, true, null);
			mainStep.AddSingleGoal(citiesOwnerCombi);
			// clearGoalTerm joins the two pairs. clearGoal then adds region 24 and dialog 15, so
			// all five Rome regions feed into the single trigger with ID 8.
			CombinativeAccomplishedGoalsTrigger clearGoalTerm = new CombinativeAccomplishedGoalsTrigger(uruguayOwnerCombi, true, citiesOwnerCombi, true, false, true, true, null);
			mainStep.AddSingleGoal(clearGoalTerm);
			CombinativeAccomplishedGoalsTrigger clearGoal = new CombinativeAccomplishedGoalsTrigger(clearGoalTerm, true, cantabrieOwnerClear, true, false, true, true, step15);
			// ID 8 leads to case 8, which ends annex goal 0 as a success.
			clearGoal.SetParticularID(8);
			mainStep.AddSingleGoal(clearGoal);
			// Four ScenarioRestrictor objects, built on StrategicEventPullingEvent with 2, 16, 23
			// and 40, are attached to this step alongside its goals.
			mainStep.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(2)));
			mainStep.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(16)));
			mainStep.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(23)));
			mainStep.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(40)));
	
			//Must be placed to the end of the goal set as it is mostly checked with CivilizationWipedTrigger
			CivilizationWipedTrigger checkForCarthageDestroyed = new CivilizationWipedTrigger(CivilizationType.Carthage, true, false, null);
			// The wiping of Carthage is the only defeat condition in this step, and it goes
			// through AddSingleDefeatCondition instead of AddSingleGoal.
			mainStep.AddSingleDefeatCondition(checkForCarthageDestroyed);
			// The step is registered only after all its goals, restrictors and its defeat
			// condition have been attached.
			AddScenarioStep(mainStep);
			#endregion
		} // END OF CLASS CONSTRUCTOR

		/// <summary>
		/// Applies the board effects for accomplished goals: each id in _accomplishedGoalsIDs is
		/// matched against the numbers given to SetParticularID in the constructor. An id with no
		/// case does nothing.
		/// </summary>
		protected override void executeCallbacks(BoardRulesManager boardRulesManager)
        {
			// An exception thrown by any case ends the loop, so later ids in the same list are not
			// handled in that call.
			foreach (int id in _accomplishedGoalsIDs)
			{
				switch (id)
				{
					case 1:
						// Positions 1 and 2 are the two annex entries built with true as second
						// argument.
						unhideGoal(_currentEnteringWindowDefinition.AnnexGoals[1]);
						unhideGoal(_currentEnteringWindowDefinition.AnnexGoals[2]);
						break;
					case 2:
						// Centres the view on region 61, the region where case 3 drops the ship.
						// The 1.0f is passed unchanged.
						boardRulesManager.SendRegionCentringCommandToVisual(61, 1.0f);
						break;
					case 3:
												// A Carthage unit already on region 61 makes the
												// callback throw, while a unit of any other
												// civilization is removed to make room. For example,
												// a Rome army on 61 is removed and the Carthage ship
												// then takes its place.
												if (boardRulesManager.GetUnitForRegion(61) != null && boardRulesManager.GetUnitForRegion(61).Civilization == CivilizationType.Carthage)
												{
													throw new Exception("[ScenarioCarthage5_1] friendly unit found at 61 for free ship drop");
												}
												else if (boardRulesManager.GetUnitForRegion(61) != null)
												{
													boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(61));
												}
				
												Ship newShipCreditShow = new Ship(string.Empty, CivilizationType.Carthage);
				
												// The drop is checked first, and the callback throws
												// rather than skipping when the region still cannot
												// take the new ship.
												if (!boardRulesManager.CanDropUnitToRegion(newShipCreditShow, 61))
												{
													throw new Exception("[ScenarioCarthage5_1] cannot drop free ship at 61; that's not supposed to happen.");
												}
				
												boardRulesManager.DropUnit(newShipCreditShow, 61);
												// The special drop sound is sent only after DropUnit
												// has run.
												boardRulesManager.SendSpecialDropNoiseToVisual(61);
												break;
					case 4:
												// Both ID 4 triggers can lead here. The Failed check
												// skips annex goal 2 once it reads as failed, and
												// otherwise ends it with false.
												if (!(_currentEnteringWindowDefinition.AnnexGoals[2].Failed))
												{
													markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[2], false, boardRulesManager);
												}
												break;
					case 5:
						// Reads the unit on region 72, the return region given to sakeretTrig, and
						// takes its personnage, throwing if either is missing.
						Unit unitAphro = boardRulesManager.GetUnitForRegion(72);
						if (unitAphro == null) throw new Exception("[ScenarioCarthage5_1] no unit on region 72 for item 15 goal reaching");
						Personnage persoAphro = unitAphro.GetPersonnage();
						if (persoAphro == null) throw new Exception("[ScenarioCarthage5_1] no personnage on region 72 for item 15 goal reaching");
						bool flagZone4 = false;
						// Scans every inventory slot. Each slot holding item 15 is cleared and
						// pays 3500. For example, with an inventory of [item 15, null, item 7],
						// slot 0 is cleared, 3500 is earned, flagZone4 becomes true and the other
						// slots are left as they are.
						for (int i = 0; i < persoAphro.ItemInventory.Length; i++)
						{
							if (persoAphro.ItemInventory[i] != null && persoAphro.ItemInventory[i].ItemID == 15)
							{
								// A second item 15 throws, but the first has already been cleared
								// and paid for by the time the exception is raised.
								if (flagZone4) throw new Exception("[ScenarioCarthage5_1] double item 15 found for dispensable goal");
								else flagZone4 = true;
								persoAphro.ItemInventory[i] = null;
								boardRulesManager.GetPlayerForCivilization(CivilizationType.Carthage).Finances.EarnMoneyFromEvent(3500);
							}
						}
						// No item 15 in any slot also throws, so the reward and the goal ending
						// below run only after exactly one item has been found.
						if (!flagZone4) throw new Exception("[ScenarioCarthage5_1] no item 15 found for reward");

						// Ends annex goal 2 with true, the successful counterpart of case 4.
						markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[2], true, boardRulesManager);
						break;
					case 6:
						// The same Failed guard as case 4, applied to annex goal 1, which both ID
						// 6 triggers reach.
						if (!(_currentEnteringWindowDefinition.AnnexGoals[1].Failed))
						{
							markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[1], false, boardRulesManager);
						}
						break;
					case 7:
						// Mirrors case 5 for item 45: same region 72 and same checks, but a
						// payment of 3250 and annex goal 1.
						Unit unitPhrygia = boardRulesManager.GetUnitForRegion(72);
						if (unitPhrygia == null) throw new Exception("[ScenarioCarthage5_1] no unit on region 72 for item 45 goal reaching");
						Personnage persoPhrygia = unitPhrygia.GetPersonnage();
						if (persoPhrygia == null) throw new Exception("[ScenarioCarthage5_1] no personnage on region 72 for item 45 goal reaching");
						bool flagZone7 = false;
						for (int i = 0; i < persoPhrygia.ItemInventory.Length; i++)
						{
							if (persoPhrygia.ItemInventory[i] != null && persoPhrygia.ItemInventory[i].ItemID == 45)
							{
								if (flagZone7) throw new Exception("[ScenarioCarthage5_1] double item 45 found for dispensable goal");
								else flagZone7 = true;
								persoPhrygia.ItemInventory[i] = null;
								boardRulesManager.GetPlayerForCivilization(CivilizationType.Carthage).Finances.EarnMoneyFromEvent(3250);
							}
						}
						if (!flagZone7) throw new Exception("[ScenarioCarthage5_1] no item 45 found for reward");

						markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[1], true, boardRulesManager);
						break;
					case 8:
												// Reached only through clearGoal. Ends annex goal 0
												// as a success.
												markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[0], true, boardRulesManager);
												break;
				}
			}
        }
	} // END OF CLASS
} // END OF NAMESPACE

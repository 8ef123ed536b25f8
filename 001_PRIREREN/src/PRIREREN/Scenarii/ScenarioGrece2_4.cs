/*
 * Builds a three-sided campaign scenario in which Greece, the civilization set as
 * _humanCivilization, faces Egypt and Carthage, and then defines the goals, dialogs and callbacks
 * that run it. The constructor works in a fixed order: players, owned regions and cities,
 * barbarian armies, rule switches, starting units, the general lists of each VDLM, the quest
 * windows, and finally two scenario steps. Triggers in the second step hold references to one
 * another, so many goals matter only as inputs to the triggers that combine them. Five triggers
 * are tagged through SetParticularID with the numbers 1 to 5, and executeCallbacks acts on
 * whichever of those numbers it finds in _accomplishedGoalsIDs, either dropping extra units or
 * settling the two annex goals.
 */
using System.Collections.Generic;
using PRIREREN.SubUnits;
using PRIREREN.Enums;

namespace PRIREREN.Scenarii
{
	[System.Serializable]
	public class ScenarioGrece2_4 : PRIREREN.Scenarii.Scenario
	{
		/// <summary>
		/// The constructor changes the board held by boardRulesManager directly. That board must
		/// already provide capitals, region units, cities and VDLMs, because these are read without
		/// null checks before anything is written back.
		/// </summary>
		public ScenarioGrece2_4(PRIREREN.Enums.Difficulty difficulty, BoardRulesManager boardRulesManager)
			: base(difficulty, "Scenarios/Grece/4/Title")
		{
			_startupSoundtrack = new KeyValuePair<int, int>(1, 6);
			_scenarioID = 7;
			_isFreeMode = false;
			// Greece is also the only Player built with false as its second argument. Egypt and
			// Carthage both pass true there.
			base._humanCivilization = PRIREREN.Enums.CivilizationType.Grece;
			//Players
			Player greece = new Player(0, false, PRIREREN.Enums.CivilizationType.Grece, "Grec");
			boardRulesManager.BoardState.AddPlayer(greece);
			Player egypt = new Player(0, true, PRIREREN.Enums.CivilizationType.Egypte, "Egypte");
			boardRulesManager.BoardState.AddPlayer(egypt);
			Player carthage = new Player(0, true, PRIREREN.Enums.CivilizationType.Carthage, "Carthage");
			boardRulesManager.BoardState.AddPlayer(carthage);
			//Initialization
			boardRulesManager.BoardState.UpdateOwner(boardRulesManager.GetCapitalForCivilization(PRIREREN.Enums.CivilizationType.Grece), PRIREREN.Enums.CivilizationType.Grece);
			if (boardRulesManager.GetUnitForRegion(26) != null)
			{
				boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(26));
			}
			boardRulesManager.BoardState.UpdateOwner(26, PRIREREN.Enums.CivilizationType.Grece);
			if (boardRulesManager.GetUnitForRegion(46) != null)
			{
				boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(46));
			}
			boardRulesManager.BoardState.UpdateOwner(46, PRIREREN.Enums.CivilizationType.Grece);
			if (boardRulesManager.GetUnitForRegion(7) != null)
			{
				boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(7));
			}
			boardRulesManager.BoardState.UpdateOwner(7, PRIREREN.Enums.CivilizationType.Grece);
			if (boardRulesManager.GetUnitForRegion(27) != null)
			{
				boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(27));
			}
			boardRulesManager.BoardState.UpdateOwner(27, PRIREREN.Enums.CivilizationType.Grece);
			if (boardRulesManager.GetUnitForRegion(11) != null)
			{
				boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(11));
			}
			boardRulesManager.BoardState.UpdateOwner(11, PRIREREN.Enums.CivilizationType.Grece);
			// CityForRegion is used without a null check, so each region listed here must already
			// return a City. Every city is built and then upgraded. The capital also gets Caserne,
			// Tir and Ecurie set as present. Region 7 is given to Greece above but gets no Build
			// or Upgrade call here; only 46, 26, 27 and 11 do.
			PRIREREN.City city0 = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(PRIREREN.Enums.CivilizationType.Grece));
			city0.Build();
			city0.Upgrade();
			city0.SetBuildingPresence(BuildingType.Caserne, true);
			city0.SetBuildingPresence(BuildingType.Tir, true);
			city0.SetBuildingPresence(BuildingType.Ecurie, true);
			PRIREREN.City city1 = boardRulesManager.BoardState.CityForRegion(46);
			city1.Build();
			city1.Upgrade();
			PRIREREN.City city2 = boardRulesManager.BoardState.CityForRegion(26);
			city2.Build();
			city2.Upgrade();
			PRIREREN.City city3 = boardRulesManager.BoardState.CityForRegion(27);
			city3.Build();
			city3.Upgrade();
			PRIREREN.City city4 = boardRulesManager.BoardState.CityForRegion(11);
			city4.Build();
			city4.Upgrade();
			// Egypt follows the same pattern with regions 68, 76, 79, 66 and 63. Region 79 is
			// owned, but, like Greek region 7, it gets no city setup below.
			boardRulesManager.BoardState.UpdateOwner(boardRulesManager.GetCapitalForCivilization(PRIREREN.Enums.CivilizationType.Egypte), PRIREREN.Enums.CivilizationType.Egypte);
			if (boardRulesManager.GetUnitForRegion(68) != null)
			{
				boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(68));
			}
			boardRulesManager.BoardState.UpdateOwner(68, PRIREREN.Enums.CivilizationType.Egypte);
			if (boardRulesManager.GetUnitForRegion(76) != null)
			{
				boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(76));
			}
			boardRulesManager.BoardState.UpdateOwner(76, PRIREREN.Enums.CivilizationType.Egypte);
			if (boardRulesManager.GetUnitForRegion(79) != null)
			{
				boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(79));
			}
			boardRulesManager.BoardState.UpdateOwner(79, PRIREREN.Enums.CivilizationType.Egypte);
			if (boardRulesManager.GetUnitForRegion(66) != null)
			{
				boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(66));
			}
			boardRulesManager.BoardState.UpdateOwner(66, PRIREREN.Enums.CivilizationType.Egypte);
			if (boardRulesManager.GetUnitForRegion(63) != null)
			{
				boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(63));
			}
			boardRulesManager.BoardState.UpdateOwner(63, PRIREREN.Enums.CivilizationType.Egypte);
			// Egypt's capital gets the same three buildings as the Greek capital.
			PRIREREN.City city5 = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(PRIREREN.Enums.CivilizationType.Egypte));
			city5.Build();
			city5.Upgrade();
			city5.SetBuildingPresence(BuildingType.Caserne, true);
			city5.SetBuildingPresence(BuildingType.Tir, true);
			city5.SetBuildingPresence(BuildingType.Ecurie, true);
			PRIREREN.City city6 = boardRulesManager.BoardState.CityForRegion(68);
			city6.Build();
			city6.Upgrade();
			PRIREREN.City city7 = boardRulesManager.BoardState.CityForRegion(76);
			city7.Build();
			city7.Upgrade();
			PRIREREN.City city8 = boardRulesManager.BoardState.CityForRegion(66);
			city8.Build();
			city8.Upgrade();
			PRIREREN.City city9 = boardRulesManager.BoardState.CityForRegion(63);
			city9.Build();
			city9.Upgrade();
			// Carthage follows the same pattern with regions 60, 58, 65, 72 and 25, and region 72
			// gets no city setup. Regions 58, 65 and 25 are watched later by the territory
			// triggers of step 2.
			boardRulesManager.BoardState.UpdateOwner(boardRulesManager.GetCapitalForCivilization(PRIREREN.Enums.CivilizationType.Carthage), PRIREREN.Enums.CivilizationType.Carthage);
			if (boardRulesManager.GetUnitForRegion(60) != null)
			{
				boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(60));
			}
			boardRulesManager.BoardState.UpdateOwner(60, PRIREREN.Enums.CivilizationType.Carthage);
			if (boardRulesManager.GetUnitForRegion(58) != null)
			{
				boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(58));
			}
			boardRulesManager.BoardState.UpdateOwner(58, PRIREREN.Enums.CivilizationType.Carthage);
			if (boardRulesManager.GetUnitForRegion(65) != null)
			{
				boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(65));
			}
			boardRulesManager.BoardState.UpdateOwner(65, PRIREREN.Enums.CivilizationType.Carthage);
			if (boardRulesManager.GetUnitForRegion(72) != null)
			{
				boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(72));
			}
			boardRulesManager.BoardState.UpdateOwner(72, PRIREREN.Enums.CivilizationType.Carthage);
			if (boardRulesManager.GetUnitForRegion(25) != null)
			{
				boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(25));
			}
			boardRulesManager.BoardState.UpdateOwner(25, PRIREREN.Enums.CivilizationType.Carthage);
			// Carthage's capital gets the same three buildings as the other two capitals.
			PRIREREN.City city10 = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(PRIREREN.Enums.CivilizationType.Carthage));
			city10.Build();
			city10.Upgrade();
			city10.SetBuildingPresence(BuildingType.Caserne, true);
			city10.SetBuildingPresence(BuildingType.Tir, true);
			city10.SetBuildingPresence(BuildingType.Ecurie, true);
			PRIREREN.City city11 = boardRulesManager.BoardState.CityForRegion(60);
			city11.Build();
			city11.Upgrade();
			PRIREREN.City city12 = boardRulesManager.BoardState.CityForRegion(58);
			city12.Build();
			city12.Upgrade();
			PRIREREN.City city13 = boardRulesManager.BoardState.CityForRegion(65);
			city13.Build();
			city13.Upgrade();
			// Region 25 starts as a Carthaginian city. It is also the region watched by the ID 4
			// territory trigger, which completes the second annex goal.
			PRIREREN.City city14 = boardRulesManager.BoardState.CityForRegion(25);
			city14.Build();
			city14.Upgrade();
			//Barbares
			boardRulesManager.BoardState.CreateBarbarianArmyAtRegion(boardRulesManager.GetCapitalForCivilization(PRIREREN.Enums.CivilizationType.Perse));
			boardRulesManager.BoardState.CreateBarbarianArmyAtRegion(boardRulesManager.GetCapitalForCivilization(PRIREREN.Enums.CivilizationType.Rome));
			//Others
			boardRulesManager.DisableFirstTurn();
			boardRulesManager.SetDynamicCapitals(false);
			//Actual situation
			List<Unit> startingUnits = new List<Unit>();
			// The loop below matches startingUnits and startingRegions by index, and both hold 12
			// entries. A unit added without a matching region would throw
			// IndexOutOfRangeException, and an extra region would simply be ignored. Traced in
			// order: Greek hero army to 41, Greek armies to 46 and 26, Greek ship to 49; Egyptian
			// hero army to 70, armies to 68 and 76, ship to 57; Carthaginian hero army to 51,
			// armies to 60 and 58, ship to 44.
			int[] startingRegions = new int[12]
			{
				41, 46, 26, 49, 70, 68, 76, 57, 51, 60,
				58, 44
			};
			// Each side has one Hero, placed in its first army. The side's other armies and its
			// ship take their civilization from that hero. The same Hero object also supplies
			// NamePath for the dialogs, and the Greek hero is passed to the item-recovery event of
			// step 2.
			Hero hero = new Hero(PRIREREN.Enums.CivilizationType.Grece);
			// Every army and ship is named "Hero " + 0.ToString(), so all twelve units carry the
			// name "Hero 0" whatever they contain.
			Army army = new Army("Hero " + 0.ToString(), hero.Civilization);
			army.AddSubUnit(hero);
			// Each hero army holds Hero, Infanterie and Tir. Each other army holds Eclaireur,
			// Infanterie and Tir. Each ship holds one Eclaireur.
			army.AddSubUnit(new Infanterie(PRIREREN.Enums.CivilizationType.Grece));
			army.AddSubUnit(new Tir(PRIREREN.Enums.CivilizationType.Grece));
			startingUnits.Add(army);
			Army army2 = new Army("Hero " + 0.ToString(), hero.Civilization);
			army2.AddSubUnit(new Eclaireur(PRIREREN.Enums.CivilizationType.Grece));
			army2.AddSubUnit(new Infanterie(PRIREREN.Enums.CivilizationType.Grece));
			army2.AddSubUnit(new Tir(PRIREREN.Enums.CivilizationType.Grece));
			startingUnits.Add(army2);
			Army army3 = new Army("Hero " + 0.ToString(), hero.Civilization);
			army3.AddSubUnit(new Eclaireur(PRIREREN.Enums.CivilizationType.Grece));
			army3.AddSubUnit(new Infanterie(PRIREREN.Enums.CivilizationType.Grece));
			army3.AddSubUnit(new Tir(PRIREREN.Enums.CivilizationType.Grece));
			startingUnits.Add(army3);
			// The ship is built like an army, with a name and a civilization, but gets only a
			// single Eclaireur.
			Ship greekShip = new Ship("Hero " + 0.ToString(), hero.Civilization);
			greekShip.AddSubUnit(new Eclaireur(PRIREREN.Enums.CivilizationType.Grece));
			startingUnits.Add(greekShip);
			// The Egyptian units repeat the Greek lineup and order exactly, so index i of each
			// side lines up with the same kind of region slot.
			Hero hero2 = new Hero(PRIREREN.Enums.CivilizationType.Egypte);
			Army army4 = new Army("Hero " + 0.ToString(), hero2.Civilization);
			army4.AddSubUnit(hero2);
			army4.AddSubUnit(new Infanterie(PRIREREN.Enums.CivilizationType.Egypte));
			army4.AddSubUnit(new Tir(PRIREREN.Enums.CivilizationType.Egypte));
			startingUnits.Add(army4);
			Army army5 = new Army("Hero " + 0.ToString(), hero2.Civilization);
			army5.AddSubUnit(new Eclaireur(PRIREREN.Enums.CivilizationType.Egypte));
			army5.AddSubUnit(new Infanterie(PRIREREN.Enums.CivilizationType.Egypte));
			army5.AddSubUnit(new Tir(PRIREREN.Enums.CivilizationType.Egypte));
			startingUnits.Add(army5);
			Army army6 = new Army("Hero " + 0.ToString(), hero2.Civilization);
			army6.AddSubUnit(new Eclaireur(PRIREREN.Enums.CivilizationType.Egypte));
			army6.AddSubUnit(new Infanterie(PRIREREN.Enums.CivilizationType.Egypte));
			army6.AddSubUnit(new Tir(PRIREREN.Enums.CivilizationType.Egypte));
			startingUnits.Add(army6);
			Ship egyptianShip = new Ship("Hero " + 0.ToString(), hero2.Civilization);
			egyptianShip.AddSubUnit(new Eclaireur(PRIREREN.Enums.CivilizationType.Egypte));
			startingUnits.Add(egyptianShip);
			// The Carthaginian units repeat the same lineup, and they take the last four slots of
			// startingRegions.
			Hero hero3 = new Hero(PRIREREN.Enums.CivilizationType.Carthage);
			Army army7 = new Army("Hero " + 0.ToString(), hero3.Civilization);
			army7.AddSubUnit(hero3);
			army7.AddSubUnit(new Infanterie(PRIREREN.Enums.CivilizationType.Carthage));
			army7.AddSubUnit(new Tir(PRIREREN.Enums.CivilizationType.Carthage));
			startingUnits.Add(army7);
			Army army8 = new Army("Hero " + 0.ToString(), hero3.Civilization);
			army8.AddSubUnit(new Eclaireur(PRIREREN.Enums.CivilizationType.Carthage));
			army8.AddSubUnit(new Infanterie(PRIREREN.Enums.CivilizationType.Carthage));
			army8.AddSubUnit(new Tir(PRIREREN.Enums.CivilizationType.Carthage));
			startingUnits.Add(army8);
			Army army9 = new Army("Hero " + 0.ToString(), hero3.Civilization);
			army9.AddSubUnit(new Eclaireur(PRIREREN.Enums.CivilizationType.Carthage));
			army9.AddSubUnit(new Infanterie(PRIREREN.Enums.CivilizationType.Carthage));
			army9.AddSubUnit(new Tir(PRIREREN.Enums.CivilizationType.Carthage));
			startingUnits.Add(army9);
			Ship carthaginianShip = new Ship("Hero " + 0.ToString(), hero3.Civilization);
			carthaginianShip.AddSubUnit(new Eclaireur(PRIREREN.Enums.CivilizationType.Carthage));
			startingUnits.Add(carthaginianShip);
			for (int i = 0; i < startingUnits.Count; i++)
			{
				// Starting units are placed with AddUnit. The reinforcements in executeCallbacks
				// go through DropUnit instead.
				boardRulesManager.BoardState.AddUnit(startingUnits[i], startingRegions[i]);
			}
			// Each VDLM is found in two stages: MapInfo.Instance gives the region, and BoardState
			// gives the object in that region. General0 to General4 are appended to each side's
			// GeneralToSoldList, after whatever the list already holds. The Greek VDLM's NamePath
			// is later used as a speaker in the dialogs.
			VDLM greeceVdlm = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(PRIREREN.Enums.CivilizationType.Grece));
			greeceVdlm.GeneralToSoldList.Add(new General0(PRIREREN.Enums.CivilizationType.Grece));
			greeceVdlm.GeneralToSoldList.Add(new General1(PRIREREN.Enums.CivilizationType.Grece));
			greeceVdlm.GeneralToSoldList.Add(new General2(PRIREREN.Enums.CivilizationType.Grece));
			greeceVdlm.GeneralToSoldList.Add(new General3(PRIREREN.Enums.CivilizationType.Grece));
			greeceVdlm.GeneralToSoldList.Add(new General4(PRIREREN.Enums.CivilizationType.Grece));
			// Egypt's VDLM receives the same five generals, built for Egypt.
			VDLM egyptVdlm = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(PRIREREN.Enums.CivilizationType.Egypte));
			egyptVdlm.GeneralToSoldList.Add(new General0(PRIREREN.Enums.CivilizationType.Egypte));
			egyptVdlm.GeneralToSoldList.Add(new General1(PRIREREN.Enums.CivilizationType.Egypte));
			egyptVdlm.GeneralToSoldList.Add(new General2(PRIREREN.Enums.CivilizationType.Egypte));
			egyptVdlm.GeneralToSoldList.Add(new General3(PRIREREN.Enums.CivilizationType.Egypte));
			egyptVdlm.GeneralToSoldList.Add(new General4(PRIREREN.Enums.CivilizationType.Egypte));
			// Carthage's VDLM receives the same five generals, built for Carthage.
			VDLM carthageVdlm = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(PRIREREN.Enums.CivilizationType.Carthage));
			carthageVdlm.GeneralToSoldList.Add(new General0(PRIREREN.Enums.CivilizationType.Carthage));
			carthageVdlm.GeneralToSoldList.Add(new General1(PRIREREN.Enums.CivilizationType.Carthage));
			carthageVdlm.GeneralToSoldList.Add(new General2(PRIREREN.Enums.CivilizationType.Carthage));
			carthageVdlm.GeneralToSoldList.Add(new General3(PRIREREN.Enums.CivilizationType.Carthage));
			carthageVdlm.GeneralToSoldList.Add(new General4(PRIREREN.Enums.CivilizationType.Carthage));
			//Goals definition
			List<VisualGoalContainer> dispensablesList = new List<VisualGoalContainer>
			{
				new VisualGoalContainer("Scenarios/Grece/4/DispensableObjective/1", false, 7000),
				new VisualGoalContainer("Scenarios/Grece/4/DispensableObjective/2", false, 5000)
			};
			// The main objective list has one entry built with 0 as its last argument. The
			// dispensable list has two entries built with 7000 and 5000.
			List<VisualGoalContainer> mainList = new List<VisualGoalContainer>
			{
				new VisualGoalContainer("Scenarios/Grece/4/MainObjective", false, 0)
			};
			// The entering window and the victory window receive the very same mainList and
			// dispensablesList instances. executeCallbacks reads AnnexGoals[0] and AnnexGoals[1]
			// from _currentEnteringWindowDefinition, so this definition must expose at least two
			// annex goals.
			_currentEnteringWindowDefinition = new QuestWindowDefinition(MissionTitleLocalizationID, "Scenarios/Grece/4/Annex", "Windows/InGameCampaignWindows/Grece/visual_4", mainList, dispensablesList, "Scenarios/Grece/4/FailureMessage");
			_victoryWindowDefinition = new MissionClearedWindowDefinition("Windows/InGameCampaignWindows/Grece/visual_4", "Scenarios/Dialog/Grece/4/Victory", mainList, dispensablesList);
			//1
			ScenarioStep step = new ScenarioStep();
			// The boolean in each DialogDefinition follows the speaker. It is true for the
			// Egyptian hero's lines and false for the Carthaginian's.
			List<DialogDefinition> dialogPlayList = new List<DialogDefinition>
			{
				new DialogDefinition("Scenarios/Dialog/Grece/4/1/1", "Dialog/Egypte/Dhan_standard", hero2.NamePath, true),
				new DialogDefinition("Scenarios/Dialog/Grece/4/1/2", "Dialog/Carthage/Cedelhabal_interrogative", hero3.NamePath, false),
				new DialogDefinition("Scenarios/Dialog/Grece/4/1/3", "Dialog/Egypte/Dhan_standard", hero2.NamePath, true),
				new DialogDefinition("Scenarios/Dialog/Grece/4/1/4", "Dialog/Carthage/Cedelhabal_interrogative", hero3.NamePath, false),
				new DialogDefinition("Scenarios/Dialog/Grece/4/1/5", "Dialog/Egypte/Dhan_standard", hero2.NamePath, true),
				new DialogDefinition("Scenarios/Dialog/Grece/4/1/6", "Dialog/Carthage/Cedelhabal_standard", hero3.NamePath, false),
				new DialogDefinition("Scenarios/Dialog/Grece/4/1/7", "Dialog/Egypte/Dhan_standard", hero2.NamePath, true),
				new DialogDefinition("Scenarios/Dialog/Grece/4/1/8", "Dialog/Carthage/Cedelhabal_happy", hero3.NamePath, false)
			};
			step.AddSingleGoal(new GameRunningTrigger(true, false, dialogPlayList));
			AddScenarioStep(step);
			//2
			ScenarioStep step2 = new ScenarioStep();
			// This trigger carries no dialog. It serves as the shared reference for every
			// TurnNumberAfterGoalSwitchTrigger in step 2, which pass the numbers 2, 4, 6, 5, 7 and
			// 14 together with a civilization.
			GameRunningTrigger gameRunningTrigger = new GameRunningTrigger(true, false, null);
			step2.AddSingleGoal(gameRunningTrigger);
			List<DialogDefinition> dialogPlayList2 = new List<DialogDefinition>
			{
				new DialogDefinition("Scenarios/Dialog/Grece/4/14/1", "Dialog/Grece/Porkous_standard", greeceVdlm.NamePath, true),
				new DialogDefinition("Scenarios/Dialog/Grece/4/14/2", "Dialog/Grece/Vival_angry", hero.NamePath, false),
				new DialogDefinition("Scenarios/Dialog/Grece/4/14/3", "Dialog/Grece/Porkous_standard", greeceVdlm.NamePath, true),
				new DialogDefinition("Scenarios/Dialog/Grece/4/14/4", "Dialog/Grece/Vival_standard", hero.NamePath, false),
				new DialogDefinition("Scenarios/Dialog/Grece/4/14/5", "Dialog/Grece/Porkous_interrogative", greeceVdlm.NamePath, true),
				new DialogDefinition("Scenarios/Dialog/Grece/4/14/6", "Dialog/Grece/Vival_standard", hero.NamePath, false),
				new DialogDefinition("Scenarios/Dialog/Grece/4/14/7", "Dialog/Grece/Porkous_standard", greeceVdlm.NamePath, true),
				new DialogDefinition("Scenarios/Dialog/Grece/4/14/8", "Dialog/Grece/Vival_interrogative", hero.NamePath, false),
				new DialogDefinition("Scenarios/Dialog/Grece/4/14/9", "Dialog/Grece/Porkous_standard", greeceVdlm.NamePath, true),
				new DialogDefinition("Scenarios/Dialog/Grece/4/14/10", "Dialog/Grece/Vival_laugh", hero.NamePath, false),
				new DialogDefinition("Scenarios/Dialog/Grece/4/14/11", "Dialog/Grece/Porkous_hurry", greeceVdlm.NamePath, true),
				new DialogDefinition("Scenarios/Dialog/Grece/4/14/12", "Dialog/Grece/Vival_standard", hero.NamePath, false),
				new DialogDefinition("Scenarios/Dialog/Grece/4/14/13", "Dialog/Grece/Porkous_standard", greeceVdlm.NamePath, true)
			};
			// Uses 2 with Greece and plays the long exchange between the Greek VDLM speaker and
			// the Greek hero.
			PRIREREN.Scenarii.TurnNumberAfterGoalSwitchTrigger turnNumberAfterGoalSwitchTrigger = new PRIREREN.Scenarii.TurnNumberAfterGoalSwitchTrigger(gameRunningTrigger, 2, PRIREREN.Enums.CivilizationType.Grece, true, true, dialogPlayList2);
			step2.AddSingleGoal(turnNumberAfterGoalSwitchTrigger);
			List<DialogDefinition> dialogPlayList3 = new List<DialogDefinition>
			{
				new DialogDefinition("Scenarios/Dialog/Grece/4/2/1", "Dialog/Egypte/Pretre_standard", "Egypte/Pretre/Name", true)
			};
			PRIREREN.Scenarii.TurnNumberAfterGoalSwitchTrigger turnNumberAfterGoalSwitchTrigger2 = new PRIREREN.Scenarii.TurnNumberAfterGoalSwitchTrigger(gameRunningTrigger, 4, PRIREREN.Enums.CivilizationType.Egypte, true, true, dialogPlayList3);
			// ID 1 makes case 1 of executeCallbacks drop up to two single-Mythique Egyptian
			// armies.
			turnNumberAfterGoalSwitchTrigger2.SetParticularID(1);
			step2.AddSingleGoal(turnNumberAfterGoalSwitchTrigger2);
			List<DialogDefinition> dialogPlayList4 = new List<DialogDefinition>
			{
				new DialogDefinition("Scenarios/Dialog/Grece/4/3/1", "Dialog/Carthage/Pretre_standard", "Carthage/Pretre/Name", true),
				new DialogDefinition("Scenarios/Dialog/Grece/4/3/2", "Dialog/Carthage/Cedelhabal_angry", hero3.NamePath, false),
				new DialogDefinition("Scenarios/Dialog/Grece/4/3/3", "Dialog/Carthage/Pretre_standard", "Carthage/Pretre/Name", true)
			};
			PRIREREN.Scenarii.TurnNumberAfterGoalSwitchTrigger turnNumberAfterGoalSwitchTrigger3 = new PRIREREN.Scenarii.TurnNumberAfterGoalSwitchTrigger(gameRunningTrigger, 6, PRIREREN.Enums.CivilizationType.Carthage, true, true, dialogPlayList4);
			// ID 2 makes case 2 of executeCallbacks do the same for Carthage.
			turnNumberAfterGoalSwitchTrigger3.SetParticularID(2);
			step2.AddSingleGoal(turnNumberAfterGoalSwitchTrigger3);
			// Wraps an item-recovery event built with 50, the Greek hero and the Greek
			// civilization. The same switch is referenced by goal10, goal11, goal12 and the ID 5
			// trigger.
			ScenarioSwitch scenarioSwitch = new ScenarioSwitch(new SpecialLocationItemRecuperationEvent(50, hero, hero.Civilization), true, null);
			step2.AddSingleGoal(scenarioSwitch);
			// goal7, goal8 and goal9 use 5, 7 and 14 with Greece and have no dialog. They serve
			// only as inputs to the combined triggers below.
			PRIREREN.Scenarii.TurnNumberAfterGoalSwitchTrigger goal7 = new PRIREREN.Scenarii.TurnNumberAfterGoalSwitchTrigger(gameRunningTrigger, 5, PRIREREN.Enums.CivilizationType.Grece, true, true, null);
			step2.AddSingleGoal(goal7);
			PRIREREN.Scenarii.TurnNumberAfterGoalSwitchTrigger goal8 = new PRIREREN.Scenarii.TurnNumberAfterGoalSwitchTrigger(gameRunningTrigger, 7, PRIREREN.Enums.CivilizationType.Grece, true, true, null);
			step2.AddSingleGoal(goal8);
			PRIREREN.Scenarii.TurnNumberAfterGoalSwitchTrigger goal9 = new PRIREREN.Scenarii.TurnNumberAfterGoalSwitchTrigger(gameRunningTrigger, 14, PRIREREN.Enums.CivilizationType.Grece, true, true, null);
			step2.AddSingleGoal(goal9);
			List<DialogDefinition> dialogPlayList5 = new List<DialogDefinition>
			{
				new DialogDefinition("Scenarios/Dialog/Grece/4/4/1", "Dialog/Grece/Porkous_standard", greeceVdlm.NamePath, true),
				new DialogDefinition("Scenarios/Dialog/Grece/4/4/2", "Dialog/Grece/Vival_angry", hero.NamePath, true)
			};
			// Pairs scenarioSwitch with false and goal7 with true. goal11 and the ID 5 trigger
			// repeat this pairing with goal8 and goal9, so the three form a series on 5, 7 and 14,
			// each with its own dialog.
			PRIREREN.Scenarii.CombinativeAccomplishedGoalsTrigger goal10 = new PRIREREN.Scenarii.CombinativeAccomplishedGoalsTrigger(scenarioSwitch, false, goal7, true, false, true, true, dialogPlayList5);
			step2.AddSingleGoal(goal10);
			List<DialogDefinition> dialogPlayList6 = new List<DialogDefinition>
			{
				new DialogDefinition("Scenarios/Dialog/Grece/4/5/1", "Dialog/Grece/Porkous_standard", greeceVdlm.NamePath, true),
				new DialogDefinition("Scenarios/Dialog/Grece/4/5/2", "Dialog/Grece/Vival_standard", hero.NamePath, false)
			};
			PRIREREN.Scenarii.CombinativeAccomplishedGoalsTrigger goal11 = new PRIREREN.Scenarii.CombinativeAccomplishedGoalsTrigger(scenarioSwitch, false, goal8, true, false, true, true, dialogPlayList6);
			step2.AddSingleGoal(goal11);
			List<DialogDefinition> dialogPlayList7 = new List<DialogDefinition>
			{
				new DialogDefinition("Scenarios/Dialog/Grece/4/6/1", "Dialog/Grece/Porkous_standard", greeceVdlm.NamePath, true),
				new DialogDefinition("Scenarios/Dialog/Grece/4/6/2", "Dialog/Grece/Vival_interrogative", hero.NamePath, false),
				new DialogDefinition("Scenarios/Dialog/Grece/4/6/3", "Dialog/Grece/Porkous_interrogative", greeceVdlm.NamePath, true)
			};
			PRIREREN.Scenarii.CombinativeAccomplishedGoalsTrigger combinativeAccomplishedGoalsTrigger = new PRIREREN.Scenarii.CombinativeAccomplishedGoalsTrigger(scenarioSwitch, false, goal9, true, false, true, true, dialogPlayList7);
			// ID 5 makes case 5 mark AnnexGoals[0] with false.
			combinativeAccomplishedGoalsTrigger.SetParticularID(5);
			step2.AddSingleGoal(combinativeAccomplishedGoalsTrigger);
			List<DialogDefinition> dialogPlayList8 = new List<DialogDefinition>
			{
				new DialogDefinition("Scenarios/Dialog/Grece/4/7/1", "Dialog/Grece/Porkous_happy", greeceVdlm.NamePath, true)
			};
			// Reverses the pairing: scenarioSwitch is paired with true and the ID 5 trigger with
			// false.
			PRIREREN.Scenarii.CombinativeAccomplishedGoalsTrigger goal12 = new PRIREREN.Scenarii.CombinativeAccomplishedGoalsTrigger(scenarioSwitch, true, combinativeAccomplishedGoalsTrigger, false, false, true, true, dialogPlayList8);
			step2.AddSingleGoal(goal12);
			List<DialogDefinition> dialogPlayList9 = new List<DialogDefinition>
			{
				new DialogDefinition("Scenarios/Dialog/Grece/4/8/1", "Dialog/Grece/Porkous_happy", greeceVdlm.NamePath, true),
				new DialogDefinition("Scenarios/Dialog/Grece/4/8/2", "Dialog/Grece/Vival_interrogative", hero.NamePath, false),
				new DialogDefinition("Scenarios/Dialog/Grece/4/8/3", "Dialog/Grece/Porkous_standard", greeceVdlm.NamePath, true)
			};
			// A second switch, wrapping an ItemTradingEvent built with the same 50. It is added as
			// a goal before the combined trigger that refers to it.
			ScenarioSwitch scenarioSwitch2 = new ScenarioSwitch(new ItemTradingEvent(50, true), true, null);
			step2.AddSingleGoal(scenarioSwitch2);
			PRIREREN.Scenarii.CombinativeAccomplishedGoalsTrigger combinativeAccomplishedGoalsTrigger2 = new PRIREREN.Scenarii.CombinativeAccomplishedGoalsTrigger(scenarioSwitch2, true, combinativeAccomplishedGoalsTrigger, false, false, true, true, dialogPlayList9);
			// Uses the same flags as goal12 but with scenarioSwitch2. ID 3 makes case 3 mark
			// AnnexGoals[0] with true, so cases 3 and 5 write opposite results to the same annex
			// goal.
			combinativeAccomplishedGoalsTrigger2.SetParticularID(3);
			step2.AddSingleGoal(combinativeAccomplishedGoalsTrigger2);
			List<DialogDefinition> dialogPlayList10 = new List<DialogDefinition>
			{
				new DialogDefinition("Scenarios/Dialog/Grece/4/9/1", "Dialog/Grece/Infanterie_standard", "Grece/Infanterie/Name", true),
				new DialogDefinition("Scenarios/Dialog/Grece/4/9/2", "Dialog/Grece/Vival_standard", hero.NamePath, false),
				new DialogDefinition("Scenarios/Dialog/Grece/4/9/3", "Dialog/Grece/Infanterie_standard", "Grece/Infanterie/Name", true),
				new DialogDefinition("Scenarios/Dialog/Grece/4/9/4", "Dialog/Grece/Vival_interrogative", hero.NamePath, false),
				new DialogDefinition("Scenarios/Dialog/Grece/4/9/5", "Dialog/Grece/Infanterie_standard", "Grece/Infanterie/Name", true)
			};
			// Watches region 25, which was a Carthaginian city at setup, with Greece as the
			// target. ID 4 makes case 4 mark AnnexGoals[1] with true.
			TerritoryOwnershipTrigger territoryOwnershipTrigger = new TerritoryOwnershipTrigger(new List<PRIREREN.Enums.CivilizationType> { PRIREREN.Enums.CivilizationType.Grece }, false, 25, true, true, dialogPlayList10);
			territoryOwnershipTrigger.SetParticularID(4);
			step2.AddSingleGoal(territoryOwnershipTrigger);
			List<DialogDefinition> dialogPlayList11 = new List<DialogDefinition>
			{
				new DialogDefinition("Scenarios/Dialog/Grece/4/10/1", "Dialog/Carthage/Cedelhabal_angry", hero3.NamePath, true),
				new DialogDefinition("Scenarios/Dialog/Grece/4/10/2", "Dialog/Grece/Vival_interrogative", hero.NamePath, false)
			};
			// Both triggers below share this one list instance.
			List<PRIREREN.Enums.CivilizationType> carthageTargetCivilizations = new List<PRIREREN.Enums.CivilizationType> { PRIREREN.Enums.CivilizationType.Grece };
			// Regions 58 and 65 were Carthaginian cities at setup, and 58 also holds a
			// Carthaginian army at the start.
			TerritoryOwnershipTrigger territoryOwnershipTrigger2 = new TerritoryOwnershipTrigger(carthageTargetCivilizations, false, 58, true, true, null);
			step2.AddSingleGoal(territoryOwnershipTrigger2);
			TerritoryOwnershipTrigger territoryOwnershipTrigger3 = new TerritoryOwnershipTrigger(carthageTargetCivilizations, false, 65, true, true, null);
			step2.AddSingleGoal(territoryOwnershipTrigger3);
			// combinativeAccomplishedGoalsTrigger3 and combinativeAccomplishedGoalsTrigger4 pass
			// mirrored flags, true/false and false/true, for the same two territory triggers.
			// goal13 then takes both of them as inputs.
			PRIREREN.Scenarii.CombinativeAccomplishedGoalsTrigger combinativeAccomplishedGoalsTrigger3 = new PRIREREN.Scenarii.CombinativeAccomplishedGoalsTrigger(territoryOwnershipTrigger2, true, territoryOwnershipTrigger3, false, false, true, true, null);
			step2.AddSingleGoal(combinativeAccomplishedGoalsTrigger3);
			PRIREREN.Scenarii.CombinativeAccomplishedGoalsTrigger combinativeAccomplishedGoalsTrigger4 = new PRIREREN.Scenarii.CombinativeAccomplishedGoalsTrigger(territoryOwnershipTrigger2, false, territoryOwnershipTrigger3, true, false, true, true, null);
			step2.AddSingleGoal(combinativeAccomplishedGoalsTrigger4);
			PRIREREN.Scenarii.PermutativeAccomplishedGoalsTrigger goal13 = new PRIREREN.Scenarii.PermutativeAccomplishedGoalsTrigger(combinativeAccomplishedGoalsTrigger3, combinativeAccomplishedGoalsTrigger4, true, false, true, true, null);
			step2.AddSingleGoal(goal13);
			PRIREREN.Scenarii.CivilizationWipedTrigger goal24 = new PRIREREN.Scenarii.CivilizationWipedTrigger(PRIREREN.Enums.CivilizationType.Carthage, true, true, null);
			step2.AddSingleGoal(goal24);
			// Pairs goal13 with true and the Carthage-wiped trigger with false, and plays dialog
			// 11.
			PRIREREN.Scenarii.CombinativeAccomplishedGoalsTrigger combinativeAccomplishedGoalsTrigger5 = new PRIREREN.Scenarii.CombinativeAccomplishedGoalsTrigger(goal13, true, goal24, false, false, true, true, dialogPlayList11);
			step2.AddSingleGoal(combinativeAccomplishedGoalsTrigger5);
			List<DialogDefinition> dialogPlayList12 = new List<DialogDefinition>
			{
				new DialogDefinition("Scenarios/Dialog/Grece/4/11/1", "Dialog/Egypte/Dhan_angry", hero2.NamePath, true),
				new DialogDefinition("Scenarios/Dialog/Grece/4/11/2", "Dialog/Grece/Vival_interrogative", hero.NamePath, false),
				new DialogDefinition("Scenarios/Dialog/Grece/4/11/3", "Dialog/Egypte/Dhan_standard", hero2.NamePath, true),
				new DialogDefinition("Scenarios/Dialog/Grece/4/11/4", "Dialog/Grece/Vival_sad", hero.NamePath, false),
				new DialogDefinition("Scenarios/Dialog/Grece/4/11/5", "Dialog/Egypte/Dhan_standard", hero2.NamePath, true),
				new DialogDefinition("Scenarios/Dialog/Grece/4/11/6", "Dialog/Grece/Vival_sad", hero.NamePath, false)
			};
			// The Egyptian branch has the same shape as the Carthaginian one: a territory trigger
			// on region 68, an Egyptian city with a starting army, alongside a displacement event
			// built with 0, 64 and Greece.
			TerritoryOwnershipTrigger territoryOwnershipTrigger4 = new TerritoryOwnershipTrigger(new List<PRIREREN.Enums.CivilizationType> { PRIREREN.Enums.CivilizationType.Grece }, false, 68, true, true, null);
			step2.AddSingleGoal(territoryOwnershipTrigger4);
			UnitDisplacementEvent displacementEvent = new UnitDisplacementEvent(0, 64, PRIREREN.Enums.CivilizationType.Grece, null);
			ScenarioSwitch scenarioSwitch3 = new ScenarioSwitch(displacementEvent, true, null);
			step2.AddSingleGoal(scenarioSwitch3);
			// goal14 and goal15 mirror their flags over the same two inputs, just as
			// combinativeAccomplishedGoalsTrigger3 and combinativeAccomplishedGoalsTrigger4 do.
			PRIREREN.Scenarii.CombinativeAccomplishedGoalsTrigger goal14 = new PRIREREN.Scenarii.CombinativeAccomplishedGoalsTrigger(territoryOwnershipTrigger4, true, scenarioSwitch3, false, false, true, true, null);
			step2.AddSingleGoal(goal14);
			PRIREREN.Scenarii.CombinativeAccomplishedGoalsTrigger goal15 = new PRIREREN.Scenarii.CombinativeAccomplishedGoalsTrigger(territoryOwnershipTrigger4, false, scenarioSwitch3, true, false, true, true, null);
			step2.AddSingleGoal(goal15);
			PRIREREN.Scenarii.PermutativeAccomplishedGoalsTrigger goal16 = new PRIREREN.Scenarii.PermutativeAccomplishedGoalsTrigger(goal14, goal15, true, false, true, true, null);
			step2.AddSingleGoal(goal16);
			PRIREREN.Scenarii.CivilizationWipedTrigger goal17 = new PRIREREN.Scenarii.CivilizationWipedTrigger(PRIREREN.Enums.CivilizationType.Egypte, true, true, null);
			step2.AddSingleGoal(goal17);
			// Pairs goal16 with true and the Egypt-wiped trigger goal17 with false, and plays
			// dialog 12.
			PRIREREN.Scenarii.CombinativeAccomplishedGoalsTrigger combinativeAccomplishedGoalsTrigger6 = new PRIREREN.Scenarii.CombinativeAccomplishedGoalsTrigger(goal16, true, goal17, false, false, true, true, dialogPlayList12);
			step2.AddSingleGoal(combinativeAccomplishedGoalsTrigger6);
			List<PRIREREN.Enums.CivilizationType> templeTargetCivilizations = new List<PRIREREN.Enums.CivilizationType> { PRIREREN.Enums.CivilizationType.Grece };
			// Regions 70 and 51 are where the Egyptian and Carthaginian hero armies start. These
			// two territory triggers pass false as their fifth argument, where every other
			// territory trigger here passes true.
			TerritoryOwnershipTrigger territoryOwnershipTrigger5 = new TerritoryOwnershipTrigger(templeTargetCivilizations, false, 70, true, false, null);
			step2.AddSingleGoal(territoryOwnershipTrigger5);
			TerritoryOwnershipTrigger territoryOwnershipTrigger6 = new TerritoryOwnershipTrigger(templeTargetCivilizations, false, 51, true, false, null);
			step2.AddSingleGoal(territoryOwnershipTrigger6);
			List<DialogDefinition> dialogPlayList13 = new List<DialogDefinition>
			{
				new DialogDefinition("Scenarios/Dialog/Grece/4/12/1", "Dialog/Grece/Pretre_standard", "Grece/Pretre/Name", true),
				new DialogDefinition("Scenarios/Dialog/Grece/4/12/2", "Dialog/Grece/Vival_angry", hero.NamePath, false),
				new DialogDefinition("Scenarios/Dialog/Grece/4/12/3", "Dialog/Grece/Pretre_standard", "Grece/Pretre/Name", true)
			};
			// Pairs territoryOwnershipTrigger5 with true and territoryOwnershipTrigger6 with
			// false. It is the only combined trigger here that passes false in its next-to-last
			// boolean.
			PRIREREN.Scenarii.CombinativeAccomplishedGoalsTrigger combinativeAccomplishedGoalsTrigger7 = new PRIREREN.Scenarii.CombinativeAccomplishedGoalsTrigger(territoryOwnershipTrigger5, true, territoryOwnershipTrigger6, false, false, false, true, dialogPlayList13);
			step2.AddSingleGoal(combinativeAccomplishedGoalsTrigger7);
			List<DialogDefinition> dialogPlayList14 = new List<DialogDefinition>
			{
				new DialogDefinition("Scenarios/Dialog/Grece/4/13/1", "Dialog/Grece/Pretre_standard", "Grece/Pretre/Name", true),
				new DialogDefinition("Scenarios/Dialog/Grece/4/13/2", "Dialog/Grece/Vival_sad", hero.NamePath, false)
			};
			// The mirror of combinativeAccomplishedGoalsTrigger7, with flags false/true and the
			// usual false, true, true tail. It plays dialog 13 instead of dialog 12.
			PRIREREN.Scenarii.CombinativeAccomplishedGoalsTrigger combinativeAccomplishedGoalsTrigger8 = new PRIREREN.Scenarii.CombinativeAccomplishedGoalsTrigger(territoryOwnershipTrigger5, false, territoryOwnershipTrigger6, true, false, true, true, dialogPlayList14);
			step2.AddSingleGoal(combinativeAccomplishedGoalsTrigger8);
			// The only defeat condition is Greece being wiped. It passes false as its third
			// argument, where the two wipe triggers used as goals pass true.
			step2.AddSingleDefeatCondition(new PRIREREN.Scenarii.CivilizationWipedTrigger(PRIREREN.Enums.CivilizationType.Grece, true, false, null));
			// Four restrictors, built from StrategicEventPullingEvent with 2, 16, 23 and 40, are
			// attached to step 2 only. Step 1 has none.
			step2.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(2)));
			step2.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(16)));
			step2.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(23)));
			step2.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(40)));
			// Step 2 is registered only after all of its goals, its defeat condition and its
			// restrictors have been attached.
			AddScenarioStep(step2);
		}

		/// <summary>
		/// Runs every case that matches an ID in _accomplishedGoalsIDs, in list order. IDs outside
		/// 1 to 5 have no effect, and an ID listed twice runs its case twice.
		/// </summary>
		protected override void executeCallbacks(BoardRulesManager boardRulesManager)
		{
			foreach (int accomplishedGoalsID in _accomplishedGoalsIDs)
			{
				switch (accomplishedGoalsID)
				{
				case 1:
					// The loop makes two passes, and each pass rebuilds the candidate list, so the
					// second drop sees the board as the first drop left it.
					for (int j = 0; j < 2; j++)
					{
						List<int> candidateRegions = new List<int>();
						// Regions are scanned from 1 through RegionCount inclusive.
						for (int k = 1; k <= MapInfo.Instance.RegionCount; k++)
						{
							// The null check skips regions without an owner before Civilization is
							// read.
							if (boardRulesManager.BoardState.OwnerForRegion(k) != null && boardRulesManager.BoardState.OwnerForRegion(k).Civilization == PRIREREN.Enums.CivilizationType.Egypte)
							{
								Unit regionUnit = boardRulesManager.GetUnitForRegion(k);
								// A region qualifies if it has no unit or its unit holds fewer
								// than Unit.MAX_SUBUNITS subunits; a full unit excludes its
								// region. The second null test in the condition is always true at
								// that point.
								if (regionUnit == null || (regionUnit != null && regionUnit.SubUnits.Count < Unit.MAX_SUBUNITS))
								{
									candidateRegions.Add(k);
								}
							}
						}
						// If Egypt owns no region that qualifies, this pass drops nothing and
						// raises no error.
						if (candidateRegions.Count > 0)
						{
							// Each reinforcement is a new army with an empty name and a single
							// Egyptian Mythique.
							Army army = new Army(string.Empty, PRIREREN.Enums.CivilizationType.Egypte);
							army.AddSubUnit(new Mythique(PRIREREN.Enums.CivilizationType.Egypte));
							// For example, with candidates [63, 66, 68], a Next(3) result of 1
							// picks region 66.
							int dropRegion = candidateRegions[RandomGenerator.Instance.Next(candidateRegions.Count)];
							// The drop, the drop sound and the camera centring, with a value of
							// 1f, all use the same chosen region.
							boardRulesManager.DropUnit(army, dropRegion);
							boardRulesManager.SendSpecialDropNoiseToVisual(dropRegion);
							boardRulesManager.SendRegionCentringCommandToVisual(dropRegion, 1f);
						}
					}
					break;
				case 2:
					// Works like case 1, with Carthage as both the owner filter and the army's
					// civilization.
					for (int l = 0; l < 2; l++)
					{
						List<int> candidateRegions2 = new List<int>();
						for (int m = 1; m <= MapInfo.Instance.RegionCount; m++)
						{
							if (boardRulesManager.BoardState.OwnerForRegion(m) != null && boardRulesManager.BoardState.OwnerForRegion(m).Civilization == PRIREREN.Enums.CivilizationType.Carthage)
							{
								Unit regionUnit2 = boardRulesManager.GetUnitForRegion(m);
								if (regionUnit2 == null || (regionUnit2 != null && regionUnit2.SubUnits.Count < Unit.MAX_SUBUNITS))
								{
									candidateRegions2.Add(m);
								}
							}
						}
						if (candidateRegions2.Count > 0)
						{
							Army army2 = new Army(string.Empty, PRIREREN.Enums.CivilizationType.Carthage);
							army2.AddSubUnit(new Mythique(PRIREREN.Enums.CivilizationType.Carthage));
							int dropRegion2 = candidateRegions2[RandomGenerator.Instance.Next(candidateRegions2.Count)];
							boardRulesManager.DropUnit(army2, dropRegion2);
							boardRulesManager.SendSpecialDropNoiseToVisual(dropRegion2);
							boardRulesManager.SendRegionCentringCommandToVisual(dropRegion2, 1f);
						}
					}
					break;
				case 3:
					// ID 3: marks the first annex goal as completed with true.
					markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[0], true, boardRulesManager);
					break;
				case 4:
					// ID 4: marks the second annex goal with true. This is the only case that
					// touches AnnexGoals[1].
					markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[1], true, boardRulesManager);
					break;
				case 5:
					// ID 5: marks the first annex goal with false, the opposite of what case 3
					// writes to the same goal.
					markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[0], false, boardRulesManager);
					break;
				}
			}
		}
	}
}

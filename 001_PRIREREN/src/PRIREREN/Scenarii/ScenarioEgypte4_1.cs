/*
 * Sets up and runs an Egyptian campaign mission on a five-player board. The constructor gives
 * Egypt and four other civilizations their starting regions, cities and armies. It keeps sixteen
 * single-scout ships in a two-row table whose second row holds clones for later reappearance. It
 * then builds one ScenarioStep of chained triggers, restrictors and defeat conditions. Goals given
 * a particular ID through SetParticularID are matched by the switch in executeCallbacks, which
 * spawns units, moves the camera, sinks Poquemon's ship or marks annex goals. Cases 10 and 11
 * share _currentPositionUsedForReappearance and _shipUsedPosForReappearance, so the clone dropped
 * by case 11 lands at the region case 10 chose.
 */
using System;
using System.Collections.Generic;
using PRIREREN.Enums;
using PRIREREN.SubUnits;

namespace PRIREREN.Scenarii
{
	/// <summary>
	/// Marked serializable, so the fields below, including the ship table and the reappearance
	/// list, are part of this object when it is serialized.
	/// </summary>
	[Serializable]
    public class ScenarioEgypte4_1 : Scenario
    {
		/// <summary>
		/// _ships[0, i] are the ships placed on the board at start, and _ships[1, i] holds a clone
		/// of each that case 11 can drop later. Columns 0 to 3 are Carthage, 4 to 7 Rome, 8 to 11
		/// Grece and 12 to 15 Perse. Columns 16 to 19 are never filled, and every loop stops at
		/// _shipStartingPos.Length (16), so they are never read.
		/// </summary>
		private Ship[,] _ships = new Ship[2, 20];
		/// <summary>
		/// Starting region for each ship column: _ships[0, i] starts at _shipStartingPos[i], and
		/// _ships[1, i] may reappear there. For example, column 2, a Carthage ship, uses region 61.
		/// The sixteen values are all distinct, so case 11 finds at most one column per region.
		/// </summary>
		private int[] _shipStartingPos = { 38, 44, 61, 48, 17, 22, 36, 14, 49, 62, 35, 50, 45, 53, 57, 64 };

		/// <summary>
		/// Regions still eligible for a ship reappearance. It is null until case 10 or case 11
		/// first runs. It is then filled once with the starting regions that hold no unit at that
		/// moment, and it loses one region each time case 11 runs.
		/// </summary>
		private List<int> _shipUsedPosForReappearance;
		/// <summary>
		/// Region picked at random by case 10 and reused by case 11 to find the clone to drop; it
		/// stays 0 until case 10 has picked one.
		/// </summary>
		private int _currentPositionUsedForReappearance;
		
		/// <summary>
		/// Character instances that dialogues and triggers refer to, later placed into units by
		/// executeCallbacks: _poquemon joins the ship built in case 2 and _kellops the army built
		/// in case 4. Egypt's shop list in the constructor holds General0, General2 and General3
		/// but not these two types.
		/// </summary>
		private General1 _poquemon = new General1(CivilizationType.Egypte);
		private General4 _kellops = new General4(CivilizationType.Egypte);

		/// <summary>
		/// Builds the mission in a fixed order: players, capital and owned regions, cities,
		/// starting units, shop lists, quest windows, and then one ScenarioStep of goals,
		/// restrictors and defeat conditions. Many triggers take earlier triggers as arguments, so
		/// a trigger must be created before any trigger that chains on it.
		/// </summary>
		public ScenarioEgypte4_1(Difficulty difficulty, BoardRulesManager boardRulesManager)
            : base(difficulty, "Scenarios/Egypte/1/Title")
        {
            _startupSoundtrack = new KeyValuePair<int, int>(2, 1);
			_scenarioID = 12;
			_isFreeMode = false;
			_humanCivilization = CivilizationType.Egypte;
			
			// Egypt is the only player starting with 2500, and it passes false where the four
			// others pass true. Players are added in the order Egypte, Carthage, Rome, Grece,
			// Perse.
			Player player = new Player(2500, false, CivilizationType.Egypte, "Egypte");
			boardRulesManager.BoardState.AddPlayer(player);
			Player player1 = new Player(0, true, CivilizationType.Carthage, "Carthage");
			boardRulesManager.BoardState.AddPlayer(player1);
			Player player2 = new Player(0, true, CivilizationType.Rome, "Rome");
			boardRulesManager.BoardState.AddPlayer(player2);
			Player player3 = new Player(0, true, CivilizationType.Grece, "Grec");
			boardRulesManager.BoardState.AddPlayer(player3);
			Player player4 = new Player(0, true, CivilizationType.Perse, "Perse");
			boardRulesManager.BoardState.AddPlayer(player4);
			
			boardRulesManager.DisableFirstTurn();
			boardRulesManager.SetDynamicCapitals(true);
			// This must come before Egypt's capital city is looked up through
			// GetCapitalForCivilization further down, which then resolves to region 76.
			boardRulesManager.SetCapitalForCivilization(CivilizationType.Egypte, 76);

			// Each listed region is given to Egypt, and any unit already standing there is
			// removed, so the starting armies added later find these regions empty. The same
			// pattern repeats below with one region each for Carthage, Rome, Grece and Perse.
			int[] egyptianRegions = { 70, 76, 68, 66, 79 };
			for (int i = 0; i < egyptianRegions.Length; ++i)
			{
				boardRulesManager.BoardState.UpdateOwner(egyptianRegions[i], CivilizationType.Egypte);
				if (boardRulesManager.GetUnitForRegion(egyptianRegions[i]) != null)
				{
					boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(egyptianRegions[i]));
				}
			}
			
			// Region 70 gets a built city upgraded twice with five buildings. The capital at 76 is
			// built and upgraded twice with no buildings. Region 68 is only built. Regions 66 and
			// 79 are owned by Egypt but get no city work.
			City firstEgyptianCity = boardRulesManager.BoardState.CityForRegion(70);
			firstEgyptianCity.Build();
			firstEgyptianCity.Upgrade();
			firstEgyptianCity.Upgrade();
			firstEgyptianCity.SetBuildingPresence(BuildingType.Caserne, true);
			firstEgyptianCity.SetBuildingPresence(BuildingType.Ecurie, true);
			firstEgyptianCity.SetBuildingPresence(BuildingType.Fort, true);
			firstEgyptianCity.SetBuildingPresence(BuildingType.Temple, true);
			firstEgyptianCity.SetBuildingPresence(BuildingType.Tir, true);

			City capitalEgyptianCity = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Egypte));
			capitalEgyptianCity.Build();
			capitalEgyptianCity.Upgrade();
			capitalEgyptianCity.Upgrade();
			
			City secondEgyptianCity = boardRulesManager.BoardState.CityForRegion(68);
			secondEgyptianCity.Build();
			
			int[] carthaginianRegions = { 51 };
			for (int i = 0; i < carthaginianRegions.Length; ++i)
			{
				boardRulesManager.BoardState.UpdateOwner(carthaginianRegions[i], CivilizationType.Carthage);
				if (boardRulesManager.GetUnitForRegion(carthaginianRegions[i]) != null)
				{
					boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(carthaginianRegions[i]));
				}
			}
			
			// The other capitals come from GetCapitalForCivilization rather than from the single
			// region owned just above, and each of them is built and upgraded once.
			City capitalCarthaginianCity = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Carthage));
			capitalCarthaginianCity.Build();
			capitalCarthaginianCity.Upgrade();
			
			int[] romanRegions = { 18 };
			for (int i = 0; i < romanRegions.Length; ++i)
			{
				boardRulesManager.BoardState.UpdateOwner(romanRegions[i], CivilizationType.Rome);
				if (boardRulesManager.GetUnitForRegion(romanRegions[i]) != null)
				{
					boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(romanRegions[i]));
				}
			}
			
			City capitalRomanCity = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Rome));
			capitalRomanCity.Build();
			capitalRomanCity.Upgrade();
			
			int[] grecianRegions = { 41 };
			for (int i = 0; i < grecianRegions.Length; ++i)
			{
				boardRulesManager.BoardState.UpdateOwner(grecianRegions[i], CivilizationType.Grece);
				if (boardRulesManager.GetUnitForRegion(grecianRegions[i]) != null)
				{
					boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(grecianRegions[i]));
				}
			}
			
			City capitalGrecianCity = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Grece));
			capitalGrecianCity.Build();
			capitalGrecianCity.Upgrade();
			
			int[] perseRegions = { 56 };
			for (int i = 0; i < perseRegions.Length; ++i)
			{
				boardRulesManager.BoardState.UpdateOwner(perseRegions[i], CivilizationType.Perse);
				if (boardRulesManager.GetUnitForRegion(perseRegions[i]) != null)
				{
					boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(perseRegions[i]));
				}
			}
			
			City capitalPerseCity = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Perse));
			capitalPerseCity.Build();
			capitalPerseCity.Upgrade();
			
			// startingArmiesList and cities are paired by index in the placement loop below.
			// armyEgypte goes to 70, the two mythic armies to 76 and 68, then Carthage to 51, Rome
			// to 18, Grece to 41 and Perse to 56. Adding an army to the list without adding a
			// region to cities would make that loop index past the end of the array.
			List<Unit> startingArmiesList = new List<Unit>();
			int[] cities = { 70, 76, 68, 51, 18, 41, 56 };
			
			// heroEgypte is still used after setup, because its NamePath names the speaker in most
			// of the dialogues below.
			Hero heroEgypte = new Hero(CivilizationType.Egypte);
			Army armyEgypte = new Army("Hero " + 0, heroEgypte.Civilization);
			armyEgypte.AddSubUnit(heroEgypte);
			armyEgypte.AddSubUnit(new Infanterie(CivilizationType.Egypte));
			armyEgypte.AddSubUnit(new Infanterie(CivilizationType.Egypte));
			armyEgypte.AddSubUnit(new Tir(CivilizationType.Egypte));
			armyEgypte.AddSubUnit(new Tir(CivilizationType.Egypte));
			startingArmiesList.Add(armyEgypte);
			
			// The two extra Egyptian armies carry three Mythique each and no hero. They reuse the
			// same name string, and the civilization is taken from heroEgypte.
			Army ExtraarmyEgypte = new Army("Hero " + 0, heroEgypte.Civilization);
			ExtraarmyEgypte.AddSubUnit(new Mythique(CivilizationType.Egypte));
			ExtraarmyEgypte.AddSubUnit(new Mythique(CivilizationType.Egypte));
			ExtraarmyEgypte.AddSubUnit(new Mythique(CivilizationType.Egypte));
			startingArmiesList.Add(ExtraarmyEgypte);
			
			Army ExtraarmyEgypte2 = new Army("Hero " + 0, heroEgypte.Civilization);
			ExtraarmyEgypte2.AddSubUnit(new Mythique(CivilizationType.Egypte));
			ExtraarmyEgypte2.AddSubUnit(new Mythique(CivilizationType.Egypte));
			ExtraarmyEgypte2.AddSubUnit(new Mythique(CivilizationType.Egypte));
			startingArmiesList.Add(ExtraarmyEgypte2);
			
			Hero heroCarthage = new Hero(CivilizationType.Carthage);
			Army armyCarthage = new Army("Hero " + 0, heroCarthage.Civilization);
			armyCarthage.AddSubUnit(heroCarthage);
			armyCarthage.AddSubUnit(new Eclaireur(CivilizationType.Carthage));
			armyCarthage.AddSubUnit(new Eclaireur(CivilizationType.Carthage));
			startingArmiesList.Add(armyCarthage);
			
			// Each ship holds a single Eclaireur. The sinking sections below watch SubUnits[0] of
			// a ship column and of its clone, so that scout must stay the first sub-unit.
			Ship ship;
			ship = new Ship(String.Empty, CivilizationType.Carthage);
			ship.AddSubUnit(new Eclaireur(CivilizationType.Carthage));
			_ships[0, 0] = ship;
			// The clone in row 1 stays off the board at setup and can only appear through case 11,
			// at the same starting region as its original.
			_ships[1, 0] = ship.Clone() as Ship;
			
			ship = new Ship(String.Empty, CivilizationType.Carthage);
			ship.AddSubUnit(new Eclaireur(CivilizationType.Carthage));
			_ships[0, 1] = ship;
			_ships[1, 1] = ship.Clone() as Ship;
			
			ship = new Ship(String.Empty, CivilizationType.Carthage);
			ship.AddSubUnit(new Eclaireur(CivilizationType.Carthage));
			_ships[0, 2] = ship;
			_ships[1, 2] = ship.Clone() as Ship;
			
			ship = new Ship(String.Empty, CivilizationType.Carthage);
			ship.AddSubUnit(new Eclaireur(CivilizationType.Carthage));
			_ships[0, 3] = ship;
			_ships[1, 3] = ship.Clone() as Ship;
			
			Hero heroRome = new Hero(CivilizationType.Rome);
			Army armyRome = new Army("Hero " + 0, heroRome.Civilization);
			armyRome.AddSubUnit(heroRome);
			armyRome.AddSubUnit(new Eclaireur(CivilizationType.Rome));
			armyRome.AddSubUnit(new Eclaireur(CivilizationType.Rome));
			startingArmiesList.Add(armyRome);

			ship = new Ship(String.Empty, CivilizationType.Rome);
			ship.AddSubUnit(new Eclaireur(CivilizationType.Rome));
			_ships[0, 4] = ship;
			_ships[1, 4] = ship.Clone() as Ship;
			
			ship = new Ship(String.Empty, CivilizationType.Rome);
			ship.AddSubUnit(new Eclaireur(CivilizationType.Rome));
			_ships[0, 5] = ship;
			_ships[1, 5] = ship.Clone() as Ship;
			
			ship = new Ship(String.Empty, CivilizationType.Rome);
			ship.AddSubUnit(new Eclaireur(CivilizationType.Rome));
			_ships[0, 6] = ship;
			_ships[1, 6] = ship.Clone() as Ship;
			
			ship = new Ship(String.Empty, CivilizationType.Rome);
			ship.AddSubUnit(new Eclaireur(CivilizationType.Rome));
			_ships[0, 7] = ship;
			_ships[1, 7] = ship.Clone() as Ship;
			
			Hero heroGrece = new Hero(CivilizationType.Grece);
			Army armyGrece = new Army("Hero " + 0, heroGrece.Civilization);
			armyGrece.AddSubUnit(heroGrece);
			armyGrece.AddSubUnit(new Eclaireur(CivilizationType.Grece));
			armyGrece.AddSubUnit(new Eclaireur(CivilizationType.Grece));
			startingArmiesList.Add(armyGrece);
			
			ship = new Ship(String.Empty, CivilizationType.Grece);
			ship.AddSubUnit(new Eclaireur(CivilizationType.Grece));
			_ships[0, 8] = ship;
			_ships[1, 8] = ship.Clone() as Ship;
			
			ship = new Ship(String.Empty, CivilizationType.Grece);
			ship.AddSubUnit(new Eclaireur(CivilizationType.Grece));
			_ships[0, 9] = ship;
			_ships[1, 9] = ship.Clone() as Ship;
			
			ship = new Ship(String.Empty, CivilizationType.Grece);
			ship.AddSubUnit(new Eclaireur(CivilizationType.Grece));
			_ships[0, 10] = ship;
			_ships[1, 10] = ship.Clone() as Ship;
			
			ship = new Ship(String.Empty, CivilizationType.Grece);
			ship.AddSubUnit(new Eclaireur(CivilizationType.Grece));
			_ships[0, 11] = ship;
			_ships[1, 11] = ship.Clone() as Ship;
			
			Hero heroPerse = new Hero(CivilizationType.Perse);
			Army armyPerse = new Army("Hero " + 0, heroPerse.Civilization);
			armyPerse.AddSubUnit(heroPerse);
			armyPerse.AddSubUnit(new Eclaireur(CivilizationType.Perse));
			armyPerse.AddSubUnit(new Eclaireur(CivilizationType.Perse));
			startingArmiesList.Add(armyPerse);
			
			ship = new Ship(String.Empty, CivilizationType.Perse);
			ship.AddSubUnit(new Eclaireur(CivilizationType.Perse));
			_ships[0, 12] = ship;
			_ships[1, 12] = ship.Clone() as Ship;
			
			ship = new Ship(String.Empty, CivilizationType.Perse);
			ship.AddSubUnit(new Eclaireur(CivilizationType.Perse));
			_ships[0, 13] = ship;
			_ships[1, 13] = ship.Clone() as Ship;
			
			ship = new Ship(String.Empty, CivilizationType.Perse);
			ship.AddSubUnit(new Eclaireur(CivilizationType.Perse));
			_ships[0, 14] = ship;
			_ships[1, 14] = ship.Clone() as Ship;
			
			ship = new Ship(String.Empty, CivilizationType.Perse);
			ship.AddSubUnit(new Eclaireur(CivilizationType.Perse));
			_ships[0, 15] = ship;
			_ships[1, 15] = ship.Clone() as Ship;
			
			for (int i = 0; i < startingArmiesList.Count; ++i)
			{
				boardRulesManager.BoardState.AddUnit(startingArmiesList[i], cities[i]);
			}
			
			// Only row 0 is placed here. Row 1 clones wait for the reappearance cases.
			for (int i = 0; i < _shipStartingPos.Length; ++i)
			{
				boardRulesManager.BoardState.AddUnit(_ships[0, i], _shipStartingPos[i]);
			}				

			VDLM vdlmGreece = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Grece));
			vdlmGreece.GeneralToSoldList.Add(new General0(CivilizationType.Grece));
			vdlmGreece.GeneralToSoldList.Add(new General1(CivilizationType.Grece));
			vdlmGreece.GeneralToSoldList.Add(new General2(CivilizationType.Grece));
			vdlmGreece.GeneralToSoldList.Add(new General3(CivilizationType.Grece));
			vdlmGreece.GeneralToSoldList.Add(new General4(CivilizationType.Grece));
			
			VDLM vdlmPerse = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Perse));
			vdlmPerse.GeneralToSoldList.Add(new General0(CivilizationType.Perse));
			vdlmPerse.GeneralToSoldList.Add(new General1(CivilizationType.Perse));
			vdlmPerse.GeneralToSoldList.Add(new General2(CivilizationType.Perse));
			vdlmPerse.GeneralToSoldList.Add(new General3(CivilizationType.Perse));
			vdlmPerse.GeneralToSoldList.Add(new General4(CivilizationType.Perse));
			
			// vdlmEgypt stays in scope because its NamePath is the speaker of several dialogues
			// below. The same holds for vdlmCarthage.
			VDLM vdlmEgypt = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Egypte));
			vdlmEgypt.GeneralToSoldList.Add(new General0(CivilizationType.Egypte));
			vdlmEgypt.GeneralToSoldList.Add(new General2(CivilizationType.Egypte));
			vdlmEgypt.GeneralToSoldList.Add(new General3(CivilizationType.Egypte));
			
			VDLM vdlmCarthage = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Carthage));
			vdlmCarthage.GeneralToSoldList.Add(new General0(CivilizationType.Carthage));
			vdlmCarthage.GeneralToSoldList.Add(new General1(CivilizationType.Carthage));
			vdlmCarthage.GeneralToSoldList.Add(new General2(CivilizationType.Carthage));
			vdlmCarthage.GeneralToSoldList.Add(new General3(CivilizationType.Carthage));
			vdlmCarthage.GeneralToSoldList.Add(new General4(CivilizationType.Carthage));
			
			VDLM vdlmRome = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Rome));
			vdlmRome.GeneralToSoldList.Add(new General0(CivilizationType.Rome));
			vdlmRome.GeneralToSoldList.Add(new General1(CivilizationType.Rome));
			vdlmRome.GeneralToSoldList.Add(new General2(CivilizationType.Rome));
			vdlmRome.GeneralToSoldList.Add(new General3(CivilizationType.Rome));
			vdlmRome.GeneralToSoldList.Add(new General4(CivilizationType.Rome));
			
            #region missions cleared win/defeat conditions definition
            // executeCallbacks reaches the annex goals by index on
            // _currentEnteringWindowDefinition.AnnexGoals, which is built from this list. Index 0
            // belongs to the Poquemon branch (cases 2 and 5), and index 1 to the Kellops branch
            // (cases 4 and 14), so reordering the list swaps the branches.
            List<VisualGoalContainer> annexGoals = new List<VisualGoalContainer>();
            annexGoals.Add(new VisualGoalContainer("Scenarios/Egypte/1/DispensableObjective/1", true, 7000));
            annexGoals.Add(new VisualGoalContainer("Scenarios/Egypte/1/DispensableObjective/2", true, 7000));
			
            List<VisualGoalContainer> mainGoals = new List<VisualGoalContainer>();
            mainGoals.Add(new VisualGoalContainer("Scenarios/Egypte/1/MainObjective", false, 0));
			
            // The entering window and the victory window share the same mainGoals and annexGoals
            // lists. The failure text starts as FailureMessage/1, and case 12 replaces it with
            // FailureMessage/2.
            _currentEnteringWindowDefinition = new QuestWindowDefinition(MissionTitleLocalizationID,
                "Scenarios/Egypte/1/Annex",
                "Windows/InGameCampaignWindows/Egypte/visual_1",
                mainGoals,
                annexGoals,
                "Scenarios/Egypte/1/FailureMessage/1");

            _victoryWindowDefinition = new MissionClearedWindowDefinition("Windows/InGameCampaignWindows/Egypte/visual_1",
                "Scenarios/Dialog/Egypte/1/Victory",
                mainGoals,
                annexGoals);
            #endregion
			
			#region mission scenario definition
			// Every goal, variator, restrictor and defeat condition below goes into this single
			// step, which is registered at the end of the constructor.
			ScenarioStep scenarioStep = new ScenarioStep();
			ScenarioGoalAccomplishedTrigger scenarioGoalAccomplishedTrigger;
			ScenarioGoalAccomplishedTrigger scenarioGoalAccomplishedTrigger2;
			ScenarioGoalAccomplishedTrigger scenarioGoalAccomplishedTrigger3;
			ScenarioGoalAccomplishedTrigger scenarioGoalAccomplishedTrigger4;
			ScenarioGoalAccomplishedTrigger scenarioGoalAccomplishedTrigger5;
			SubUnitPresenceAtTerritoryTrigger subUnitPresenceAtTerritoryTrigger;
			#region GoalId=0
			
			GameRunningTrigger gameRunningTrigger;

			List<DialogDefinition> dialItemPossession = new List<DialogDefinition>();
			dialItemPossession.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/14/1", "Dialog/Egypte/Kellops_happy", _kellops.NamePath, true));
			dialItemPossession.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/14/2", "Dialog/Egypte/Dhan_happy", heroEgypte.NamePath, false));
			// Possession of item 99 by _kellops for Egypt. This trigger is also the parent of all
			// sixteen ship-reappearance pairs and an input of itemPreventionTrigger, so it must
			// exist before those are built.
			ItemPossessionTrigger itemPossessionTrigger = new ItemPossessionTrigger(99, _kellops, CivilizationType.Egypte, true, true, false, dialItemPossession);
			
			scenarioStep.AddSingleGoal(itemPossessionTrigger);

			List<DialogDefinition> dial1_1 = new List<DialogDefinition>();
			dial1_1.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/1/1", "Dialog/Egypte/Dhan_interrogative", heroEgypte.NamePath, true));
			dial1_1.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/1/2", "Dialog/Egypte/Kellops_standard", _kellops.NamePath, false));
			dial1_1.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/1/3", "Dialog/Egypte/Dhan_angry", heroEgypte.NamePath, true));
			dial1_1.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/1/4", "Dialog/Egypte/Kellops_standard", _kellops.NamePath, false));
			dial1_1.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/1/5", "Dialog/Egypte/Poquemon_standard", _poquemon.NamePath, true));
			// Root of the opening chain. It leads to ID 1 (the camera moves to region 69) and then
			// ID 2 (Poquemon's ship is dropped there). It is also the reference goal that the
			// turn-count trigger of the Kellops chain counts from.
			gameRunningTrigger = new GameRunningTrigger(true, false, dial1_1);
			
			scenarioStep.AddSingleGoal(gameRunningTrigger);
			#endregion
			#region GoalId=1
			// The number given to SetParticularID is the value switched on in executeCallbacks.
			// Chaining ID 2 on ID 1 moves the camera to region 69 before the ship is dropped
			// there.
			scenarioGoalAccomplishedTrigger = new ScenarioGoalAccomplishedTrigger(gameRunningTrigger, true, true, true);
			scenarioGoalAccomplishedTrigger.SetParticularID(1);
			scenarioStep.AddSingleGoal(scenarioGoalAccomplishedTrigger);
			#endregion
			#region GoalId=2
			scenarioGoalAccomplishedTrigger2 = new ScenarioGoalAccomplishedTrigger(scenarioGoalAccomplishedTrigger, true, true, true);
			scenarioGoalAccomplishedTrigger2.SetParticularID(2);
			scenarioStep.AddSingleGoal(scenarioGoalAccomplishedTrigger2);
			#endregion
			#region GoalId=3
			List<DialogDefinition> dial1_2 = new List<DialogDefinition>();
			dial1_2.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/2/1", "Dialog/Egypte/Kellops_standard", _kellops.NamePath, true));
			dial1_2.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/2/2", "Dialog/Egypte/Zeuquingh_standard", "Scenarios/AdditionnalCharacters/Zeuquingh", false));
			dial1_2.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/2/3", "Dialog/Egypte/Dhan_interrogative", heroEgypte.NamePath, true));
			dial1_2.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/2/4", "Dialog/Egypte/Zeuquingh_standard", "Scenarios/AdditionnalCharacters/Zeuquingh", false));
			dial1_2.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/2/5", "Dialog/Egypte/Dhan_interrogative", heroEgypte.NamePath, true));
			dial1_2.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/2/6", "Dialog/Egypte/Zeuquingh_standard", "Scenarios/AdditionnalCharacters/Zeuquingh", false));
			dial1_2.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/2/7", "Dialog/Egypte/Zeuquingh_standard", "Scenarios/AdditionnalCharacters/Zeuquingh", true));
			dial1_2.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/2/8", "Dialog/Egypte/Dhan_interrogative", heroEgypte.NamePath, false));
			dial1_2.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/2/9", "Dialog/Egypte/Kellops_standard", _kellops.NamePath, true));
			dial1_2.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/2/10", "Dialog/Egypte/Zeuquingh_standard", "Scenarios/AdditionnalCharacters/Zeuquingh", false));
			dial1_2.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/2/11", "Dialog/Egypte/Dhan_interrogative", heroEgypte.NamePath, true));
			dial1_2.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/2/12", "Dialog/Egypte/Zeuquingh_standard", "Scenarios/AdditionnalCharacters/Zeuquingh", false));
			dial1_2.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/2/13", "Dialog/Egypte/Dhan_interrogative", heroEgypte.NamePath, true));
			dial1_2.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/2/14", "Dialog/Egypte/Zeuquingh_standard", "Scenarios/AdditionnalCharacters/Zeuquingh", false));
			dial1_2.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/2/15", "Dialog/Egypte/Kellops_standard", _kellops.NamePath, true));
			dial1_2.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/2/16", "Dialog/Egypte/Zeuquingh_standard", "Scenarios/AdditionnalCharacters/Zeuquingh", false));
			// Counts 1 turn for Egypt after gameRunningTrigger and then plays the long Zeuquingh
			// dialogue.
			TurnNumberAfterGoalSwitchTrigger turnNumberAfterGoalSwitchTrigger = new TurnNumberAfterGoalSwitchTrigger(gameRunningTrigger, 1, CivilizationType.Egypte, true, true, dial1_2);
			
			scenarioStep.AddSingleGoal(turnNumberAfterGoalSwitchTrigger);
			#endregion
			#region GoalId=4
			// Kellops chain: ID 3 moves the camera to region 66, ID 4, chained on it, drops
			// Kellops' army there, and ID 13 follows ID 4.
			scenarioGoalAccomplishedTrigger3 = new ScenarioGoalAccomplishedTrigger(turnNumberAfterGoalSwitchTrigger, true, true, true);
			scenarioGoalAccomplishedTrigger3.SetParticularID(3);
			scenarioStep.AddSingleGoal(scenarioGoalAccomplishedTrigger3);
			#endregion
			#region GoalId=5
			scenarioGoalAccomplishedTrigger4 = new ScenarioGoalAccomplishedTrigger(scenarioGoalAccomplishedTrigger3, true, true, true);
			scenarioGoalAccomplishedTrigger4.SetParticularID(4);
			scenarioStep.AddSingleGoal(scenarioGoalAccomplishedTrigger4);
			#endregion
			#region GoalId=13
			// Case 13 of executeCallbacks is empty. This goal matters because capitalTrigger among
			// the defeat conditions combines with it.
			scenarioGoalAccomplishedTrigger5 = new ScenarioGoalAccomplishedTrigger(scenarioGoalAccomplishedTrigger4, true, true, true);
			scenarioGoalAccomplishedTrigger5.SetParticularID(13);
			scenarioStep.AddSingleGoal(scenarioGoalAccomplishedTrigger5);
			#endregion
			#region GoalId=6
			// First presence trigger for _poquemon, with region 0. The variable is reassigned
			// later, so the four sinking sections and the unnumbered dial8_1 goal use this
			// instance, and goals built after the reassignment use the new one.
			subUnitPresenceAtTerritoryTrigger = new SubUnitPresenceAtTerritoryTrigger(_poquemon, CivilizationType.Egypte, 0, false, false, true);
			
			scenarioStep.AddSingleGoal(subUnitPresenceAtTerritoryTrigger);
			#endregion
			#region sinking poquemon ship
			// Each sinking section has the same shape. It has one kill trigger for the scout in
			// _ships[0, i] and one for the scout in the clone _ships[1, i], a permutative trigger
			// over the two, and a combinative trigger with the Poquemon presence trigger that
			// plays the section's dialogue. This section uses column 2, a Carthage ship.
			List<DialogDefinition> dial2_1 = new List<DialogDefinition>();
			dial2_1.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/3/1", "Dialog/Egypte/Poquemon_angry", _poquemon.NamePath, true));
			dial2_1.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/3/2", "Dialog/Egypte/Dhan_happy", heroEgypte.NamePath, false));
			#region GoalId=-1
			SubUnitKillSubUnitSwitchTrigger subUnitKillSubUnitSwitchTrigger2 = new SubUnitKillSubUnitSwitchTrigger(_poquemon, _ships[0, 2].SubUnits[0], true, true);
			
			scenarioStep.AddSingleGoal(subUnitKillSubUnitSwitchTrigger2);
			#endregion
			#region GoalId=-2
			SubUnitKillSubUnitSwitchTrigger subUnitKillSubUnitSwitchTrigger3 = new SubUnitKillSubUnitSwitchTrigger(_poquemon, _ships[1, 2].SubUnits[0], true, true);
			
			scenarioStep.AddSingleGoal(subUnitKillSubUnitSwitchTrigger3);
			#endregion
			#region GoalId=-3
			PermutativeAccomplishedGoalsTrigger permutativeAccomplishedGoalsTrigger2 = new PermutativeAccomplishedGoalsTrigger(subUnitKillSubUnitSwitchTrigger2, subUnitKillSubUnitSwitchTrigger3, true, false, true, true);
			
			scenarioStep.AddSingleGoal(permutativeAccomplishedGoalsTrigger2);
			#endregion
			#region GoalId=-4
			CombinativeAccomplishedGoalsTrigger combinativeAccomplishedGoalsTrigger2 = new CombinativeAccomplishedGoalsTrigger(permutativeAccomplishedGoalsTrigger2, true, subUnitPresenceAtTerritoryTrigger, true, false, true, true, dial2_1);
			
			scenarioStep.AddSingleGoal(combinativeAccomplishedGoalsTrigger2);
			#endregion
			#endregion
			#region sinking poquemon troop
			List<DialogDefinition> dial3_1 = new List<DialogDefinition>();
			dial3_1.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/4/1", "Dialog/Egypte/Dhan_standard", heroEgypte.NamePath, true));
			dial3_1.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/4/2", "Dialog/Egypte/Poquemon_standard", _poquemon.NamePath, false));
			dial3_1.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/4/3", "Dialog/Egypte/Dhan_standard", heroEgypte.NamePath, true));
			dial3_1.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/4/4", "Dialog/Egypte/poquemon_standard", _poquemon.NamePath, false));
			#region GoalId=-5
			// Same shape as the first sinking section, using column 9, a Grece ship.
			SubUnitKillSubUnitSwitchTrigger subUnitKillSubUnitSwitchTrigger5 = new SubUnitKillSubUnitSwitchTrigger(_poquemon, _ships[0, 9].SubUnits[0], true, true);
			
			scenarioStep.AddSingleGoal(subUnitKillSubUnitSwitchTrigger5);
			#endregion
			#region GoalId=-6
			SubUnitKillSubUnitSwitchTrigger subUnitKillSubUnitSwitchTrigger6 = new SubUnitKillSubUnitSwitchTrigger(_poquemon, _ships[1, 9].SubUnits[0], true, true);
			
			scenarioStep.AddSingleGoal(subUnitKillSubUnitSwitchTrigger6);
			#endregion
			#region GoalId=-7
			PermutativeAccomplishedGoalsTrigger permutativeAccomplishedGoalsTrigger3 = new PermutativeAccomplishedGoalsTrigger(subUnitKillSubUnitSwitchTrigger5, subUnitKillSubUnitSwitchTrigger6, true, false, true, true);
			
			scenarioStep.AddSingleGoal(permutativeAccomplishedGoalsTrigger3);
			#endregion
			#region GoalId=-8
			CombinativeAccomplishedGoalsTrigger combinativeAccomplishedGoalsTrigger3 = new CombinativeAccomplishedGoalsTrigger(permutativeAccomplishedGoalsTrigger3, true, subUnitPresenceAtTerritoryTrigger, true, false, true, true, dial3_1);
			
			scenarioStep.AddSingleGoal(combinativeAccomplishedGoalsTrigger3);
			#endregion
			#endregion
			#region sinking poquemon troop2
			List<DialogDefinition> dial4_1 = new List<DialogDefinition>();
			dial4_1.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/5/1", "Dialog/Egypte/Dhan_happy", heroEgypte.NamePath, true));
			#region GoalId=-11
			// Same shape, using column 11, a Grece ship.
			SubUnitKillSubUnitSwitchTrigger subUnitKillSubUnitSwitchTrigger9 = new SubUnitKillSubUnitSwitchTrigger(_poquemon, _ships[0, 11].SubUnits[0], true, true);
			
			scenarioStep.AddSingleGoal(subUnitKillSubUnitSwitchTrigger9);
			#endregion
			#region GoalId=-12
			SubUnitKillSubUnitSwitchTrigger subUnitKillSubUnitSwitchTrigger10 = new SubUnitKillSubUnitSwitchTrigger(_poquemon, _ships[1, 11].SubUnits[0], true, true);
			
			scenarioStep.AddSingleGoal(subUnitKillSubUnitSwitchTrigger10);
			#endregion
			#region GoalId=-13
			PermutativeAccomplishedGoalsTrigger permutativeAccomplishedGoalsTrigger4 = new PermutativeAccomplishedGoalsTrigger(subUnitKillSubUnitSwitchTrigger9, subUnitKillSubUnitSwitchTrigger10, true, false, true, true);
			
			scenarioStep.AddSingleGoal(permutativeAccomplishedGoalsTrigger4);
			#endregion
			#region GoalId=-14
			CombinativeAccomplishedGoalsTrigger combinativeAccomplishedGoalsTrigger4 = new CombinativeAccomplishedGoalsTrigger(permutativeAccomplishedGoalsTrigger4, true, subUnitPresenceAtTerritoryTrigger, true, false, true, true, dial4_1);
			
			scenarioStep.AddSingleGoal(combinativeAccomplishedGoalsTrigger4);
			#endregion
			#endregion
			#region sinking poquemon troop3
			List<DialogDefinition> dial5_1 = new List<DialogDefinition>();
			dial5_1.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/6/1", "Dialog/Egypte/Dhan_happy", heroEgypte.NamePath, true));
			dial5_1.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/6/2", "Dialog/Egypte/Poquemon_happy", _poquemon.NamePath, false));
			dial5_1.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/6/3", "Dialog/Egypte/Dhan_interrogative", heroEgypte.NamePath, true));
			dial5_1.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/6/4", "Dialog/Egypte/poquemon_standard", _poquemon.NamePath, false));
			#region GoalId=-17
			// Same shape, using column 6, a Rome ship.
			SubUnitKillSubUnitSwitchTrigger subUnitKillSubUnitSwitchTrigger13 = new SubUnitKillSubUnitSwitchTrigger(_poquemon, _ships[0, 6].SubUnits[0], true, true);
			
			scenarioStep.AddSingleGoal(subUnitKillSubUnitSwitchTrigger13);
			#endregion
			#region GoalId=-18
			SubUnitKillSubUnitSwitchTrigger subUnitKillSubUnitSwitchTrigger14 = new SubUnitKillSubUnitSwitchTrigger(_poquemon, _ships[1, 6].SubUnits[0], true, true);
			
			scenarioStep.AddSingleGoal(subUnitKillSubUnitSwitchTrigger14);
			#endregion
			#region GoalId=-19
			PermutativeAccomplishedGoalsTrigger permutativeAccomplishedGoalsTrigger5 = new PermutativeAccomplishedGoalsTrigger(subUnitKillSubUnitSwitchTrigger13, subUnitKillSubUnitSwitchTrigger14, true, false, true, true);
			
			scenarioStep.AddSingleGoal(permutativeAccomplishedGoalsTrigger5);
			#endregion
			#region GoalId=-20
			CombinativeAccomplishedGoalsTrigger combinativeAccomplishedGoalsTrigger5 = new CombinativeAccomplishedGoalsTrigger(permutativeAccomplishedGoalsTrigger5, true, subUnitPresenceAtTerritoryTrigger, true, false, true, true, dial5_1);
			
			scenarioStep.AddSingleGoal(combinativeAccomplishedGoalsTrigger5);
			#endregion
			#endregion
			#region sinking poquemon troop4
			List<DialogDefinition> dial6_1 = new List<DialogDefinition>();
			// The speaker here is given by vdlmEgypt.NamePath and not by a character instance.
			dial6_1.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/7/1", "Dialog/Egypte/Petosiris_standard", vdlmEgypt.NamePath, true));
			dial6_1.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/7/2", "Dialog/Egypte/Dhan_standard", heroEgypte.NamePath, false));
			dial6_1.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/7/3", "Dialog/Egypte/Petosiris_standard", vdlmEgypt.NamePath, true));
			dial6_1.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/7/4", "Dialog/Egypte/Dhan_standard", heroEgypte.NamePath, false));
			#region GoalId=-23
			// Same shape, using column 5, a Rome ship.
			SubUnitKillSubUnitSwitchTrigger subUnitKillSubUnitSwitchTrigger17 = new SubUnitKillSubUnitSwitchTrigger(_poquemon, _ships[0, 5].SubUnits[0], true, true);
			
			scenarioStep.AddSingleGoal(subUnitKillSubUnitSwitchTrigger17);
			#endregion
			#region GoalId=-24
			SubUnitKillSubUnitSwitchTrigger subUnitKillSubUnitSwitchTrigger18 = new SubUnitKillSubUnitSwitchTrigger(_poquemon, _ships[1, 5].SubUnits[0], true, true);
			
			scenarioStep.AddSingleGoal(subUnitKillSubUnitSwitchTrigger18);
			#endregion
			#region GoalId=-25
			PermutativeAccomplishedGoalsTrigger permutativeAccomplishedGoalsTrigger7 = new PermutativeAccomplishedGoalsTrigger(subUnitKillSubUnitSwitchTrigger17, subUnitKillSubUnitSwitchTrigger18, true, false, true, true);
			
			scenarioStep.AddSingleGoal(permutativeAccomplishedGoalsTrigger7);
			#endregion
			#region GoalId=-26
			CombinativeAccomplishedGoalsTrigger combinativeAccomplishedGoalsTrigger7 = new CombinativeAccomplishedGoalsTrigger(permutativeAccomplishedGoalsTrigger7, true, subUnitPresenceAtTerritoryTrigger, true, false, true, true, dial6_1);
			
			scenarioStep.AddSingleGoal(combinativeAccomplishedGoalsTrigger7);
			#endregion
			#endregion
			#region GoalId=29
			List<DialogDefinition> dial8_1 = new List<DialogDefinition>();
			dial8_1.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/8/11", "Dialog/Egypte/Dhan_standard", heroEgypte.NamePath, true));
			// Chained on the first Poquemon presence trigger with false as its first flag, where
			// the ID chains pass true. It carries its own one-line dialogue and has no particular
			// ID, so executeCallbacks never acts on it.
			ScenarioGoalAccomplishedTrigger scenarioGoalAccomplishedTrigger6 = new ScenarioGoalAccomplishedTrigger(subUnitPresenceAtTerritoryTrigger, false, true, true, dial8_1);
			
			scenarioStep.AddSingleGoal(scenarioGoalAccomplishedTrigger6);
			#endregion
			#region GoalId=31
			List<DialogDefinition> dial10_1 = new List<DialogDefinition>();
			dial10_1.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/8/1", "Dialog/Egypte/Poquemon_happy", _poquemon.NamePath, true));
			dial10_1.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/8/2", "Dialog/Egypte/Dhan_happy", heroEgypte.NamePath, false));
			dial10_1.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/8/3", "Dialog/Egypte/Pretre_standard", "Egypte/Pretre/Name", true));
			dial10_1.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/8/4", "Dialog/Egypte/Dhan_angry", heroEgypte.NamePath, false));
			List<DialogDefinition> dial11 = new List<DialogDefinition>();
			dial11.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/8/5", "Dialog/Egypte/Poquemon_panic", _poquemon.NamePath, true));
			dial11.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/8/6", "Dialog/Egypte/Dhan_interrogative", heroEgypte.NamePath, false));
			dial11.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/8/7", "Dialog/Egypte/Poquemon_panic", _poquemon.NamePath, true));
			dial11.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/8/8", "Dialog/Egypte/Tir_standard", "Egypte/Tir/Name", false));
			dial11.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/8/9", "Dialog/Egypte/Poquemon_standard", _poquemon.NamePath, true));
			dial11.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/8/10", "Dialog/Egypte/Tir_standard", "Egypte/Tir/Name", false));
			#region GoalId=-28
			// One trigger per opposing civilization, each counting its Ship units against 0. They
			// are merged in pairs, Rome with Carthage and Grece with Perse, and the two pairs are
			// then merged into combinativeAccomplishedGoalsTrigger10.
			UnitsNumberOnBoardTrigger unitsNumberOnBoardTrigger = new UnitsNumberOnBoardTrigger(0, true, typeof(Ship), CivilizationType.Rome, false, true);
			
			scenarioStep.AddSingleGoal(unitsNumberOnBoardTrigger);
			#endregion
			#region GoalId=-29
			UnitsNumberOnBoardTrigger unitsNumberOnBoardTrigger2 = new UnitsNumberOnBoardTrigger(0, true, typeof(Ship), CivilizationType.Carthage, false, true);
			
			scenarioStep.AddSingleGoal(unitsNumberOnBoardTrigger2);
			#endregion
			#region GoalId=-30
			UnitsNumberOnBoardTrigger unitsNumberOnBoardTrigger3 = new UnitsNumberOnBoardTrigger(0, true, typeof(Ship), CivilizationType.Grece, false, true);
			
			scenarioStep.AddSingleGoal(unitsNumberOnBoardTrigger3);
			#endregion
			#region GoalId=-31
			UnitsNumberOnBoardTrigger unitsNumberOnBoardTrigger4 = new UnitsNumberOnBoardTrigger(0, true, typeof(Ship), CivilizationType.Perse, false, true);
			
			scenarioStep.AddSingleGoal(unitsNumberOnBoardTrigger4);
			#endregion
			#region GoalId=-32
			// The two pairwise merges pass false in the sixth argument, where the merge of both
			// pairs passes true.
			CombinativeAccomplishedGoalsTrigger combinativeAccomplishedGoalsTrigger8 = new CombinativeAccomplishedGoalsTrigger(unitsNumberOnBoardTrigger, true, unitsNumberOnBoardTrigger2, true, false, false, true);
			
			scenarioStep.AddSingleGoal(combinativeAccomplishedGoalsTrigger8);
			#endregion
			#region GoalId=-33
			CombinativeAccomplishedGoalsTrigger combinativeAccomplishedGoalsTrigger9 = new CombinativeAccomplishedGoalsTrigger(unitsNumberOnBoardTrigger3, true, unitsNumberOnBoardTrigger4, true, false, false, true);
			
			scenarioStep.AddSingleGoal(combinativeAccomplishedGoalsTrigger9);
			#endregion
			#region GoalId=-34
			CombinativeAccomplishedGoalsTrigger combinativeAccomplishedGoalsTrigger10 = new CombinativeAccomplishedGoalsTrigger(combinativeAccomplishedGoalsTrigger8, true, combinativeAccomplishedGoalsTrigger9, true, false, true, true);
			
			scenarioStep.AddSingleGoal(combinativeAccomplishedGoalsTrigger10);
			#endregion
			#region GoalId=-35
			// Reassignment: from here on the variable holds a second Poquemon presence trigger for
			// region 0, whose first flag is true instead of false. capitalOccupationTrigger
			// further down is a separate trigger and watches _kellops.
			subUnitPresenceAtTerritoryTrigger = new SubUnitPresenceAtTerritoryTrigger(_poquemon, CivilizationType.Egypte, 0, true, false, true);
			
			scenarioStep.AddSingleGoal(subUnitPresenceAtTerritoryTrigger);
			#endregion
			#region GoalId=-36
			// Triggers 11 and 12 both merge the all-ships trigger with the new presence trigger.
			// They differ only in the flag after the presence trigger, true for 11 and false for
			// 12. Trigger 13 then merges 11 with true and 12 with false and plays dial10_1.
			CombinativeAccomplishedGoalsTrigger combinativeAccomplishedGoalsTrigger11 = new CombinativeAccomplishedGoalsTrigger(combinativeAccomplishedGoalsTrigger10, true, subUnitPresenceAtTerritoryTrigger, true, false, true, true);

			scenarioStep.AddSingleGoal(combinativeAccomplishedGoalsTrigger11);
			#endregion
			#region GoalId=-37
			CombinativeAccomplishedGoalsTrigger combinativeAccomplishedGoalsTrigger12 = new CombinativeAccomplishedGoalsTrigger(combinativeAccomplishedGoalsTrigger10, true, subUnitPresenceAtTerritoryTrigger, false, false, true, true);

			scenarioStep.AddSingleGoal(combinativeAccomplishedGoalsTrigger12);
			#endregion
			#region GoalId=-38
			CombinativeAccomplishedGoalsTrigger combinativeAccomplishedGoalsTrigger13 = new CombinativeAccomplishedGoalsTrigger(combinativeAccomplishedGoalsTrigger11, true, combinativeAccomplishedGoalsTrigger12, false, false, true, true, dial10_1);
			
			scenarioStep.AddSingleGoal(combinativeAccomplishedGoalsTrigger13);
			#endregion
			#endregion

			#region mercenary1 teleport victory
			#region GoalId=16
			// ID 5 and ID 6 both chain on trigger 13. ID 5 reaches case 5, which marks
			// AnnexGoals[0] terminated. ID 6 carries dial11 and reaches case 6, which centres the
			// camera on Poquemon's ship.
			ScenarioGoalAccomplishedTrigger t1_victoryTrigger = new ScenarioGoalAccomplishedTrigger(combinativeAccomplishedGoalsTrigger13, true, true, true);
			t1_victoryTrigger.SetParticularID(5);
			scenarioStep.AddSingleGoal(t1_victoryTrigger);
			#endregion
			#region GoalId=17
			
			ScenarioGoalAccomplishedTrigger t1_suicideTrigger = new ScenarioGoalAccomplishedTrigger(combinativeAccomplishedGoalsTrigger13, true, true, true, dial11);
			t1_suicideTrigger.SetParticularID(6);
			scenarioStep.AddSingleGoal(t1_suicideTrigger);
			#endregion
			#region GoalId=18
			// ID 7 chains on ID 6, so the sinking in case 7 follows the camera centring done by
			// case 6.
			ScenarioGoalAccomplishedTrigger t1_victoryTrigger2 = new ScenarioGoalAccomplishedTrigger(t1_suicideTrigger, true, true, true);
			t1_victoryTrigger2.SetParticularID(7);
			scenarioStep.AddSingleGoal(t1_victoryTrigger2);
			#endregion
			#region GoalID=19
			// Also given ID 5, so it reaches the same case 5 as t1_victoryTrigger. It merges
			// trigger 11 with false and trigger 12 with true, the opposite flags of trigger 13.
			CombinativeAccomplishedGoalsTrigger t1_muteGoal = new CombinativeAccomplishedGoalsTrigger(combinativeAccomplishedGoalsTrigger11, false, combinativeAccomplishedGoalsTrigger12, true, false, true, true);
			t1_muteGoal.SetParticularID(5);
			scenarioStep.AddSingleGoal(t1_muteGoal);
			#endregion
			#endregion
			
			#region mercenary2 capital captured
			#region GoalId=20
			List<DialogDefinition> dial16_1 = new List<DialogDefinition>();
			dial16_1.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/16/1", "Dialog/Egypte/Petosiris_standard", vdlmEgypt.NamePath, true));
			dial16_1.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/16/2", "Dialog/Egypte/Dhan_panic", heroEgypte.NamePath, false));
			dial16_1.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/16/3", "Dialog/Egypte/Petosiris_standard", vdlmEgypt.NamePath, true));
			List<CivilizationType> civilizations16_1 = new List<CivilizationType>();
			civilizations16_1.Add(CivilizationType.Perse);
			civilizations16_1.Add(CivilizationType.Rome);
			civilizations16_1.Add(CivilizationType.Carthage);
			civilizations16_1.Add(CivilizationType.Grece);
			// Fires when any of the four listed civilizations owns region 66, and plays dial16_1.
			// It starts the chain ID 8 (camera to region 76) and then ID 9 (reinforcements in
			// regions 70, 76 and 79).
			TerritoryOwnershipTrigger territoryOwnershipTrigger = new TerritoryOwnershipTrigger(civilizations16_1, false, 66, true, true, dial16_1);
			
			scenarioStep.AddSingleGoal(territoryOwnershipTrigger);
			#endregion
			#region GoalId=21
			ScenarioGoalAccomplishedTrigger scenarioGoalAccomplishedTrigger7 = new ScenarioGoalAccomplishedTrigger(territoryOwnershipTrigger, true, true, true);
			scenarioGoalAccomplishedTrigger7.SetParticularID(8);
			scenarioStep.AddSingleGoal(scenarioGoalAccomplishedTrigger7);
			#endregion
			#region GoalId=22
			ScenarioGoalAccomplishedTrigger scenarioGoalAccomplishedTrigger8 = new ScenarioGoalAccomplishedTrigger(scenarioGoalAccomplishedTrigger7, true, true, true);
			scenarioGoalAccomplishedTrigger8.SetParticularID(9);
			scenarioStep.AddSingleGoal(scenarioGoalAccomplishedTrigger8);
			#endregion
			#endregion
			#region mercenary2 first egyptian region captured
			#region GoalId=32
			List<DialogDefinition> dial17_1 = new List<DialogDefinition>();
			dial17_1.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/17/1", "Dialog/Egypte/Dhan_panic", heroEgypte.NamePath, true));
			dial17_1.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/17/2", "Dialog/Egypte/Petosiris_standard", vdlmEgypt.NamePath, false));
			dial17_1.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/17/3", "Dialog/Egypte/Dhan_interrogative", heroEgypte.NamePath, true));
			List<CivilizationType> civilizations17_1 = new List<CivilizationType>();
			civilizations17_1.Add(CivilizationType.Perse);
			civilizations17_1.Add(CivilizationType.Rome);
			civilizations17_1.Add(CivilizationType.Carthage);
			civilizations17_1.Add(CivilizationType.Grece);
			// Same ownership check for region 70. It only plays a dialogue and has no particular
			// ID.
			TerritoryOwnershipTrigger territoryOwnershipTrigger2 = new TerritoryOwnershipTrigger(civilizations17_1, false, 70, true, true, dial17_1);
			
			scenarioStep.AddSingleGoal(territoryOwnershipTrigger2);
			#endregion
			#endregion
			#region GoalId=29
			// Ties the item found at special location 77 to item 99 for _kellops and Egypt.
			// ItemPossessionTrigger and every ItemsBroughtBackAtRegionTrigger use the same 99, so
			// these values must change together.
			ItemRecuperationFromSpecialLocationVariator itemRecuperationFromSpecialLocationVariator = new ItemRecuperationFromSpecialLocationVariator(new SpecialLocationItemRecuperationEvent(MapInfo.Instance.GetItemIDForSpecialLocation(77), _kellops, CivilizationType.Egypte), MapInfo.Instance.GetItemIDForSpecialLocation(77), 99);
			scenarioStep.AddVariator(itemRecuperationFromSpecialLocationVariator);
			#endregion
			#region GoalId=30
			List<DialogDefinition> dial14 = new List<DialogDefinition>();
			dial14.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/9/1", "Dialog/Egypte/Petosiris_standard", vdlmEgypt.NamePath, true));
			dial14.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/9/2", "Dialog/Egypte/Kellops_interrogative", _kellops.NamePath, false));
			dial14.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/9/3", "Dialog/Egypte/Petosiris_thinking", vdlmEgypt.NamePath, true));
			dial14.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/9/4", "Dialog/Egypte/Kellops_interrogative", _kellops.NamePath, false));
			dial14.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/9/5", "Dialog/Egypte/Petosiris_standard", vdlmEgypt.NamePath, true));
			#region GoalId=-39
			// Presence of _kellops in region 71 and in region 63. The permutative trigger over
			// both plays dial14.
			SubUnitPresenceAtTerritoryTrigger subUnitPresenceAtTerritoryTrigger2 = new SubUnitPresenceAtTerritoryTrigger(_kellops, CivilizationType.Egypte, 71, false, false, true);
			
			scenarioStep.AddSingleGoal(subUnitPresenceAtTerritoryTrigger2);
			#endregion
			#region GoalId=-40
			SubUnitPresenceAtTerritoryTrigger subUnitPresenceAtTerritoryTrigger3 = new SubUnitPresenceAtTerritoryTrigger(_kellops, CivilizationType.Egypte, 63, false, false, true);
			
			scenarioStep.AddSingleGoal(subUnitPresenceAtTerritoryTrigger3);
			#endregion
			#region GoalId=-41
			PermutativeAccomplishedGoalsTrigger permutativeAccomplishedGoalsTrigger8 = new PermutativeAccomplishedGoalsTrigger(subUnitPresenceAtTerritoryTrigger2, subUnitPresenceAtTerritoryTrigger3, true, false, true, true, dial14);

			scenarioStep.AddSingleGoal(permutativeAccomplishedGoalsTrigger8);
			#endregion
			#endregion
			#region GoalId=25
			List<DialogDefinition> dial12 = new List<DialogDefinition>();
			dial12.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/10/1", "Dialog/Egypte/Dhan_standard", heroEgypte.NamePath, true));
			dial12.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/10/2", "Dialog/Egypte/Kellops_standard", _kellops.NamePath, false));
			// The region 73 presence trigger plays dial12 itself. The region 65 trigger below has
			// no dialogue of its own. dial13 is played by the combinative trigger that merges it
			// with the Carthage-wiped trigger, passed with false.
			SubUnitPresenceAtTerritoryTrigger subUnitPresenceAtTerritoryTrigger4 = new SubUnitPresenceAtTerritoryTrigger(_kellops, CivilizationType.Egypte, 73, false, true, true, dial12);

			scenarioStep.AddSingleGoal(subUnitPresenceAtTerritoryTrigger4);
			#endregion
			#region GoalId=26
			List<DialogDefinition> dial13 = new List<DialogDefinition>();
			dial13.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/11/1", "Dialog/Carthage/Cedelhabal_standard", heroCarthage.NamePath, true));
			dial13.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/11/2", "Dialog/Egypte/Kellops_standard", _kellops.NamePath, false));
			dial13.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/11/3", "Dialog/Carthage/Cedelhabal_standard", heroCarthage.NamePath, true));
			SubUnitPresenceAtTerritoryTrigger subUnitPresenceAtTerritoryTrigger5 = new SubUnitPresenceAtTerritoryTrigger(_kellops, CivilizationType.Egypte, 65, false, true, true);
			
			scenarioStep.AddSingleGoal(subUnitPresenceAtTerritoryTrigger5);
			#endregion
			#region GoalId=-42
			CivilizationWipedTrigger civilizationWipedTrigger = new CivilizationWipedTrigger(CivilizationType.Carthage, true, true);
			
			scenarioStep.AddSingleGoal(civilizationWipedTrigger);
			#endregion
			#region GoalId=-43
			CombinativeAccomplishedGoalsTrigger combinativeAccomplishedGoalsTrigger14 = new CombinativeAccomplishedGoalsTrigger(subUnitPresenceAtTerritoryTrigger5, true, civilizationWipedTrigger, false, false, true, true, dial13);
			
			scenarioStep.AddSingleGoal(combinativeAccomplishedGoalsTrigger14);
			#endregion
			#region GoalId=27
			List<DialogDefinition> dial15 = new List<DialogDefinition>();
			dial15.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/12/1", "Dialog/Carthage/Abrial_standard", vdlmCarthage.NamePath, true));
			dial15.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/12/2", "Dialog/Egypte/Kellops_standard", _kellops.NamePath, false));
			dial15.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/12/3", "Dialog/Carthage/Abrial_interrogative", vdlmCarthage.NamePath, true));
			dial15.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/12/4", "Dialog/Egypte/Kellops_standard", _kellops.NamePath, false));
			dial15.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/12/5", "Dialog/Carthage/Abrial_happy", vdlmCarthage.NamePath, true));
			dial15.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/12/6", "Dialog/Egypte/Kellops_standard", _kellops.NamePath, false));
			dial15.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/12/7", "Dialog/Carthage/Abrial_happy", vdlmCarthage.NamePath, true));
			// The region 72 presence trigger plays dial15, spoken under vdlmCarthage.NamePath.
			SubUnitPresenceAtTerritoryTrigger subUnitPresenceAtTerritoryTrigger6 = new SubUnitPresenceAtTerritoryTrigger(_kellops, CivilizationType.Egypte, 72, false, true, true, dial15);
			
			scenarioStep.AddSingleGoal(subUnitPresenceAtTerritoryTrigger6);
			#endregion
			#region escape with item scenario switch result
			#region GoalId=28
			List<DialogDefinition> dial18_1 = new List<DialogDefinition>();
			dial18_1.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/13/1", "Dialog/Egypte/Petosiris_standard", vdlmEgypt.NamePath, true));
			dial18_1.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/13/2", "Dialog/Egypte/Dhan_standard", heroEgypte.NamePath, false));

			// Switch on a displacement of _kellops for Egypt from region 0 to region 77, which
			// plays dial18_1.
			ParticularSubUnitDisplacmentSwitch particularSubUnitDisplacmentSwitch2 = new ParticularSubUnitDisplacmentSwitch(_kellops, true, new UnitDisplacementEvent(0, 77, CivilizationType.Egypte), true, dial18_1);
			
			scenarioStep.AddSingleGoal(particularSubUnitDisplacmentSwitch2);
			#endregion
			#endregion
			#region GoalId=23
			#region GoalId=-44
			List<DialogDefinition> dial19_1 = new List<DialogDefinition>();
			dial19_1.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/15/1", "Dialog/Egypte/Dhan_panic", heroEgypte.NamePath, true));
			dial19_1.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/15/2", "Dialog/Egypte/Kellops_standard", _kellops.NamePath, false));
			// _kellops bringing item 99 back to region 68, 78 or 79. Regions 78 and 79 are merged
			// first, that result is merged with 68, and only the outer trigger plays dial19_1.
			ItemsBroughtBackAtRegionTrigger itemsBroughtBackAtRegionTrigger2 = new ItemsBroughtBackAtRegionTrigger(99, 68, false, CivilizationType.Egypte, _kellops, true, true, true);
			
			scenarioStep.AddSingleGoal(itemsBroughtBackAtRegionTrigger2);
			#endregion
			#region GoalId=-45
			ItemsBroughtBackAtRegionTrigger itemsBroughtBackAtRegionTrigger3 = new ItemsBroughtBackAtRegionTrigger(99, 78, false, CivilizationType.Egypte, _kellops, true, true, true);
			
			scenarioStep.AddSingleGoal(itemsBroughtBackAtRegionTrigger3);
			#endregion
			#region GoalId=-46
			ItemsBroughtBackAtRegionTrigger itemsBroughtBackAtRegionTrigger4 = new ItemsBroughtBackAtRegionTrigger(99, 79, false, CivilizationType.Egypte, _kellops, true, true, true);
			
			scenarioStep.AddSingleGoal(itemsBroughtBackAtRegionTrigger4);
			#endregion
			#region GoalId=-47
			PermutativeAccomplishedGoalsTrigger permutativeAccomplishedGoalsTrigger10 = new PermutativeAccomplishedGoalsTrigger(itemsBroughtBackAtRegionTrigger3, itemsBroughtBackAtRegionTrigger4, true, false, true, true);
		
			scenarioStep.AddSingleGoal(permutativeAccomplishedGoalsTrigger10);
			#endregion
			#region GoalId=-48
			PermutativeAccomplishedGoalsTrigger permutativeAccomplishedGoalsTrigger11 = new PermutativeAccomplishedGoalsTrigger(permutativeAccomplishedGoalsTrigger10, itemsBroughtBackAtRegionTrigger2, true, false, true, true, dial19_1);
			
			scenarioStep.AddSingleGoal(permutativeAccomplishedGoalsTrigger11);
			#endregion
			#endregion
			#region reactivating ships
			#region GoalId=10
			// Adds sixteen separate goal pairs, one per _shipStartingPos entry. Each ID 10 goal
			// chains on itemPossessionTrigger, and each ID 11 goal chains on its own ID 10 goal.
			// Case 10 picks a region, and case 11 drops a clone there.
			for (int i = 0; i < _shipStartingPos.Length; ++i)
			{
				#region GoalId=10-47
				ScenarioGoalAccomplishedTrigger scenarioGoalAccomplishedTrigger9 = new ScenarioGoalAccomplishedTrigger(itemPossessionTrigger, true, true, true);
				scenarioGoalAccomplishedTrigger9.SetParticularID(10);
				scenarioStep.AddSingleGoal(scenarioGoalAccomplishedTrigger9);
				#endregion
				#region GoalId=11
				ScenarioGoalAccomplishedTrigger scenarioGoalAccomplishedTrigger10 = new ScenarioGoalAccomplishedTrigger(scenarioGoalAccomplishedTrigger9, true, true, true);
				scenarioGoalAccomplishedTrigger10.SetParticularID(11);
				scenarioStep.AddSingleGoal(scenarioGoalAccomplishedTrigger10);
				#endregion
			}
			#endregion
			#endregion
			#region reacheing turn 15 silent goal
			#region GoalId=36
			// ID 14: _kellops bringing item 99 back to the capital region 76 reaches case 14,
			// which marks AnnexGoals[1] terminated. ID 15 and the unnumbered goal after it chain
			// on this trigger with false as the last flag, and case 15 does nothing.
			ItemsBroughtBackAtRegionTrigger itemsBroughtBackAtRegionTrigger = new ItemsBroughtBackAtRegionTrigger(99, 76, false, CivilizationType.Egypte, _kellops, true, true, true);
			itemsBroughtBackAtRegionTrigger.SetParticularID(14);
			scenarioStep.AddSingleGoal(itemsBroughtBackAtRegionTrigger);
			#endregion
			#region GoalId=37
			ScenarioGoalAccomplishedTrigger scenarioGoalAccomplishedTrigger11 = new ScenarioGoalAccomplishedTrigger(itemsBroughtBackAtRegionTrigger, true, true, false);
			scenarioGoalAccomplishedTrigger11.SetParticularID(15);
			scenarioStep.AddSingleGoal(scenarioGoalAccomplishedTrigger11);
			#endregion
			#region GoalId=38
			ScenarioGoalAccomplishedTrigger scenarioGoalAccomplishedTrigger12 = new ScenarioGoalAccomplishedTrigger(scenarioGoalAccomplishedTrigger11, true, true, false);
			
			scenarioStep.AddSingleGoal(scenarioGoalAccomplishedTrigger12);
			#endregion
			#endregion
			#region scenario restrictors
            // Restrictors built on StrategicEventPullingEvent with these four numbers.
            scenarioStep.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(2)));
            scenarioStep.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(16)));
            scenarioStep.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(23)));
			scenarioStep.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(40)));
			
			// For each of the four other civilizations and each sea region j from 1 up to
			// RegionCount - 1 (region 0 is skipped), five restrictors are added. They cover
			// displacement and split in both directions between j and 0, and recruitment from 0 to
			// j. With N sea regions this adds 20 × N restrictors.
			CivilizationType[] NPCs = { CivilizationType.Perse, CivilizationType.Grece, CivilizationType.Rome, CivilizationType.Carthage };
			foreach (CivilizationType NPC in NPCs)
			{
				for (int j = 1; j < MapInfo.Instance.RegionCount; ++j)
				{
					if (MapInfo.Instance.IsSea(j))
					{
						scenarioStep.AddRestrictor(new ScenarioRestrictor(new UnitDisplacementEvent(j, 0, NPC)));
						scenarioStep.AddRestrictor(new ScenarioRestrictor(new UnitDisplacementEvent(0, j, NPC)));
						scenarioStep.AddRestrictor(new ScenarioRestrictor(new UnitSplitEvent(j, 0, null, NPC)));
						scenarioStep.AddRestrictor(new ScenarioRestrictor(new UnitSplitEvent(0, j, null, NPC)));
						scenarioStep.AddRestrictor(new ScenarioRestrictor(new UnitRecruitEvent(0, j, null, NPC)));
					}
				}
			}
			#endregion
			#region main defeat conditions
			// The goals in defeatConditionsList are handed over together through
			// AddDefeatConditionORList. Goals added with AddSingleDefeatCondition are the building
			// blocks those three chain on.
			List<ScenarioGoal> defeatConditionsList = new List<ScenarioGoal>();
		
			#region victory goal with no negation part
			List<CivilizationType> allCivs = new List<CivilizationType>();
            allCivs.Add(CivilizationType.Carthage);
            allCivs.Add(CivilizationType.Perse);
            allCivs.Add(CivilizationType.Grece);
            allCivs.Add(CivilizationType.Rome);

            // Region 76 owned by any of Carthage, Perse, Grece or Rome.
            TerritoryOwnershipTrigger victoryTerritoryOwnershipTrigger = new TerritoryOwnershipTrigger(allCivs, true, 76, true, false);
            defeatConditionsList.Add(victoryTerritoryOwnershipTrigger);
			#endregion
			#region main capital captured
			// _kellops presence at region 0 feeds capitalLostTrigger, which is chained with false.
			// That is combined with scenarioGoalAccomplishedTrigger5 (ID 13) to form
			// capitalTrigger.
			SubUnitPresenceAtTerritoryTrigger capitalOccupationTrigger = new SubUnitPresenceAtTerritoryTrigger(_kellops, CivilizationType.Egypte, 0, false, false, true);
            scenarioStep.AddSingleDefeatCondition(capitalOccupationTrigger);
            
			ScenarioGoalAccomplishedTrigger capitalLostTrigger = new ScenarioGoalAccomplishedTrigger(capitalOccupationTrigger, false, false, true);
            scenarioStep.AddSingleDefeatCondition(capitalLostTrigger);

			CombinativeAccomplishedGoalsTrigger capitalTrigger = new CombinativeAccomplishedGoalsTrigger(capitalLostTrigger, true, scenarioGoalAccomplishedTrigger5, true, false, true, false);
            defeatConditionsList.Add(capitalTrigger);
			#endregion
            #region item in special location destroyed trigger
            // Item availability at special location 77. itemPreventionTrigger merges it and
            // itemPossessionTrigger, passing false for both, and carries ID 12, so case 12
            // switches the failure text to FailureMessage/2.
            ItemDisponibilityAtSpecialLocationTrigger itemDestructionTrigger = new ItemDisponibilityAtSpecialLocationTrigger(77, false, true);
            scenarioStep.AddSingleDefeatCondition(itemDestructionTrigger);
            
            CombinativeAccomplishedGoalsTrigger itemPreventionTrigger = new CombinativeAccomplishedGoalsTrigger(itemDestructionTrigger, false, itemPossessionTrigger, false, false, true, true);
            itemPreventionTrigger.SetParticularID(12);
            scenarioStep.AddSingleDefeatCondition(itemPreventionTrigger);

			// A switch on the destruction of the item from special location 77, followed by an
			// alert goal that also carries ID 12. The permutative trigger over the alert and
			// itemPreventionTrigger carries ID 13, whose case is empty.
			ScenarioSwitch itemDestructionSwitch = new ScenarioSwitch(new ItemDestructionEvent(MapInfo.Instance.GetItemIDForSpecialLocation(77)), true);
            scenarioStep.AddSingleDefeatCondition(itemDestructionSwitch);
            
			ScenarioGoalAccomplishedTrigger itemDestructionAlertTrigger = new ScenarioGoalAccomplishedTrigger(itemDestructionSwitch, true, true, true);
            itemDestructionAlertTrigger.SetParticularID(12);
            scenarioStep.AddSingleDefeatCondition(itemDestructionAlertTrigger);

			PermutativeAccomplishedGoalsTrigger itemDestructionTriggerFinal = new PermutativeAccomplishedGoalsTrigger(itemDestructionAlertTrigger, itemPreventionTrigger, true, false, true, false);
            itemDestructionTriggerFinal.SetParticularID(13);
            defeatConditionsList.Add(itemDestructionTriggerFinal);
            #endregion
			
            scenarioStep.AddDefeatConditionORList(defeatConditionsList);
			#endregion
			
			// Registers the one step holding every goal, variator, restrictor and defeat condition
			// built above.
			AddScenarioStep(scenarioStep);
			#endregion
        }
		
		/// <summary>
		/// Runs the side effect for each particular ID in _accomplishedGoalsIDs, in the order the
		/// collection yields them. Several cases throw instead of carrying on when the board is not
		/// as expected: a drop that CanDropUnitToRegion refuses, Poquemon missing or not on a ship,
		/// or two columns matching one region. IDs with no case, and cases 13 and 15, do nothing.
		/// </summary>
		protected override void executeCallbacks(BoardRulesManager boardRulesManager)
		{
			foreach (int id in _accomplishedGoalsIDs)
			{
				switch (id)
				{
					// Poquemon's ship holds _poquemon and three Tir, and its movement is reset
					// before the drop. Any unit in region 69 is removed first. If the drop is
					// still refused, an exception is thrown. After the drop, the drop noise plays,
					// the camera centres on 69 and AnnexGoals[0] becomes visible.
					case 2:
                        #region generating poquemon ship
                        Ship poquemonShip = new Ship(String.Empty, CivilizationType.Egypte);
                        poquemonShip.AddSubUnit(_poquemon);
						poquemonShip.AddSubUnit(new Tir(CivilizationType.Egypte));
						poquemonShip.AddSubUnit(new Tir(CivilizationType.Egypte));
						poquemonShip.AddSubUnit(new Tir(CivilizationType.Egypte));
						poquemonShip.ResetMovementPoints();
						
                        if (boardRulesManager.GetUnitForRegion(69) != null)
						{
							boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(69));
						}
                        if (!boardRulesManager.CanDropUnitToRegion(poquemonShip, 69))
                        {
                            throw new Exception("[ScenarioEgypte4_1] unknow failure while dropping poquemon ship");
                        }
                        boardRulesManager.DropUnit(poquemonShip, 69);
						boardRulesManager.SendSpecialDropNoiseToVisual(69);
						boardRulesManager.SendRegionCentringCommandToVisual(69, 0.5f);
						
						unhideGoal(_currentEnteringWindowDefinition.AnnexGoals[0]);
                        #endregion
						break;
						
					// A slower camera move to region 69 (1.5 against 0.5 in case 2). ID 1 comes
					// before ID 2 in its chain.
					case 1:
						boardRulesManager.SendRegionCentringCommandToVisual(69, 1.5f);
						break;
						
					// Kellops' army holds _kellops, two Tir and two Infanterie, and is dropped at
					// region 66 after that region is cleared.
					case 4:
						#region generating kellops army
						Army kellopsArmy = new Army(String.Empty, CivilizationType.Egypte);
						kellopsArmy.AddSubUnit(_kellops);
						kellopsArmy.AddSubUnit(new Tir(CivilizationType.Egypte));
						kellopsArmy.AddSubUnit(new Tir(CivilizationType.Egypte));
						kellopsArmy.AddSubUnit(new Infanterie(CivilizationType.Egypte));
						kellopsArmy.AddSubUnit(new Infanterie(CivilizationType.Egypte));

						// If region 66 holds a unit, its character sub-unit is sent to Egypt's
						// capital with TeleportSubUnits before the unit itself is removed.
						Unit mercene2Unit = boardRulesManager.GetUnitForRegion(66);
						if (mercene2Unit != null)
						{
							if (mercene2Unit.ContainsPersonnage())
                            {
                                List<SubUnit> subUnitList = new List<SubUnit>();
                                subUnitList.Add(mercene2Unit.GetPersonnage());
                                boardRulesManager.TeleportSubUnits(mercene2Unit, subUnitList, boardRulesManager.GetCapitalForCivilization(CivilizationType.Egypte));
                            }
                            boardRulesManager.BoardState.RemoveUnit(mercene2Unit);
                        }

                        if (!boardRulesManager.CanDropUnitToRegion(kellopsArmy, 66))
                        {
                            throw new Exception("[ScenarioEgypte4_1] unknow failure while dropping kellops army");
                        }
                        boardRulesManager.DropUnit(kellopsArmy, 66);
						boardRulesManager.SendSpecialDropNoiseToVisual(66);
						boardRulesManager.SendRegionCentringCommandToVisual(66, 0.5f);
						
						// AnnexGoals[1] becomes visible here, and case 14 later marks it
						// terminated.
						unhideGoal(_currentEnteringWindowDefinition.AnnexGoals[1]);
						#endregion
						break;
						
					case 3:
						boardRulesManager.SendRegionCentringCommandToVisual(66, 1.5f);
						break;
						
					// Reached by both t1_victoryTrigger and t1_muteGoal, which share ID 5.
					case 5:
						markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[0], true, boardRulesManager);
						break;
						
					// Only centres the camera on Poquemon's ship. It throws if _poquemon is in no
					// unit, in a unit that is not a Ship, or in a unit whose region comes back as
					// 0.
					case 6:
						#region execute poquemon
						Unit poquemonUnit = boardRulesManager.GetSubUnitUnit(_poquemon);
						int poquemonUnitPos = 0;
						if (poquemonUnit == null)
						{
							throw new Exception("[ScenarioEgypte4_1] failed to find poquemon unit for camera centring before sinking");
						}
						if (!(poquemonUnit is Ship))
						{
							throw new Exception("[ScenarioEgypte4_1] poquemon wasn't in a ship during camera centring before sinking process, please check all this crap upside");
						}
						poquemonUnitPos = boardRulesManager.GetRegionForUnit(poquemonUnit);
						if (poquemonUnitPos == 0)
						{
							throw new Exception("[ScenarioEgypte4_1] unknow error during poquemon camera centring before sinking");
						}
						boardRulesManager.SendRegionCentringCommandToVisual(poquemonUnitPos, 1.5f);
						#endregion
						break;
						
					// Strips every sub-unit that is not a Personnage from Poquemon's ship,
					// executes _poquemon with 1f and true, and then removes the ship from the
					// board. For example, the three Tir added in case 2 are gone before the
					// execution.
					case 7:
						#region execute poquemon
						Unit poquemonUnit2 = boardRulesManager.GetSubUnitUnit(_poquemon);

                        if (poquemonUnit2 == null)
                        {
                            throw new Exception("[ScenarioEgypte4_1] failed to find poquemon unit for sinking");
                        }
                        if (!(poquemonUnit2 is Ship))
                        {
                            throw new Exception("[ScenarioEgypte4_1] poquemon wasn't in a ship during sinking process, please check all this crap upside");
                        }
                        poquemonUnit2.SubUnits.RemoveAll(new Predicate<SubUnit>(subUnit => !(subUnit is Personnage)));
                        boardRulesManager.ExecuteSubUnit(_poquemon, 1f, true);

			            // The ship is removed only after ExecuteSubUnit, so _poquemon is still
			            // inside its unit when executed.
			            boardRulesManager.BoardState.RemoveUnit(poquemonUnit2);
                        #endregion
						break;
						
					// Camera to the capital region 76. ID 8 comes before ID 9, which drops
					// reinforcements.
					case 8:
						boardRulesManager.SendRegionCentringCommandToVisual(76, 1.5f);
						break;
						
					// In each of regions 70, 76 and 79 (68 is not included), a unit of another
					// civilization is removed. Egypt's empty slots are then filled with an army
					// built in the order Mythique, Mythique, Cavalerie, Cavalerie, Pretre. For
					// example, 3 empty slots give two Mythique and one Cavalerie, and 0 slots drop
					// nothing. Counts above 5 still give five sub-units.
					case 9:
                        #region generating mythic squads

                        int[] egyptianRegions = { 70, 76, 79 };
                        bool needsDropNoise = false;
                        for (int k = 0; k < egyptianRegions.Length; ++k)
                        {
                            // Egyptian units in these regions are left where they are.
                            if (boardRulesManager.GetUnitForRegion(egyptianRegions[k]) != null && boardRulesManager.GetUnitForRegion(egyptianRegions[k]).Civilization != CivilizationType.Egypte)
                            {
                                boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(egyptianRegions[k]));
                            }
                            // The empty slots are counted after the removal above, so the count is
                            // taken with any foreign unit already gone.
                            int emptySlotCount = boardRulesManager.GetRegionEmptySlotsForCivilization(egyptianRegions[k], CivilizationType.Egypte);
                            if (emptySlotCount > 0)
                            {
                                Army armyEgypte = new Army(String.Empty, CivilizationType.Egypte);
                                if (emptySlotCount >= 1)
                                {
                                    armyEgypte.AddSubUnit(new Mythique(CivilizationType.Egypte));
                                }
                                if (emptySlotCount >= 2)
                                {
                                    armyEgypte.AddSubUnit(new Mythique(CivilizationType.Egypte));
                                }
                                if (emptySlotCount >= 3)
                                {
                                    armyEgypte.AddSubUnit(new Cavalerie(CivilizationType.Egypte));
                                }
                                if (emptySlotCount >= 4)
                                {
                                    armyEgypte.AddSubUnit(new Cavalerie(CivilizationType.Egypte));
                                }
                                if (emptySlotCount >= 5)
                                {
                                    armyEgypte.AddSubUnit(new Pretre(CivilizationType.Egypte));
                                }
                                if (!boardRulesManager.CanDropUnitToRegion(armyEgypte, egyptianRegions[k]))
                                {
                                    throw new Exception("[ScenarioEgypte4_1] unknow error while dropping reinforcements at " + egyptianRegions[k] + " with " + emptySlotCount + " empty slots");
                                }
                                boardRulesManager.DropUnit(armyEgypte, egyptianRegions[k]);
                                needsDropNoise = true;
                            }
                        }
                        // The noise plays once, at region 76, whichever regions received an army,
                        // and not at all if none did.
                        if (needsDropNoise)
                        {
                            boardRulesManager.SendSpecialDropNoiseToVisual(76);
                        }
                        #endregion
						break;
						
					// Picks the region for the next ship reappearance and centres the camera
					// there, but drops nothing. The drop happens in case 11 at
					// _currentPositionUsedForReappearance.
					case 10:
                        #region reappearing uses of ships list
                        // Built only on first use, from the starting regions that are empty at
                        // that moment. Regions are never added afterwards, so a ship sunk later
                        // does not make its region eligible.
                        if (_shipUsedPosForReappearance == null)
                        {
                            _shipUsedPosForReappearance = new List<int>();
                            for (int j = 0; j < _shipStartingPos.Length; ++j)
                            {
                                if (boardRulesManager.GetUnitForRegion(_shipStartingPos[j]) == null)
                                {
                                    _shipUsedPosForReappearance.Add(_shipStartingPos[j]);
                                }
                            }
                        }
                        #endregion
                        #region reappearing a pair of the first ships
                        if (_shipUsedPosForReappearance.Count > 0)
                        {
                            // Index drawn with RandomGenerator for the list size. With an empty
                            // list nothing is picked and the previous value stays.
                            _currentPositionUsedForReappearance = _shipUsedPosForReappearance[RandomGenerator.Instance.Next(_shipUsedPosForReappearance.Count)];
                            for (int j = 0; j < _shipStartingPos.Length; ++j)
                            {
                                // Only columns whose starting region matches and whose
                                // civilization is still playing are considered. A refused drop
                                // throws here, before case 11 tries it.
                                if (_shipStartingPos[j] == _currentPositionUsedForReappearance && boardRulesManager.BoardState.IsPlayingCivilization(_ships[1, j].Civilization))
                                {
                                    if (!boardRulesManager.CanDropUnitToRegion(_ships[1, j], _currentPositionUsedForReappearance))
                                    {
                                        throw new Exception("[ScenarioEgypte4_1] error while reloading ships at region: " + _currentPositionUsedForReappearance);
                                    }
                                    boardRulesManager.SendRegionCentringCommandToVisual(_currentPositionUsedForReappearance, 0.6f);
                                }
                            }
                        }
                        #endregion
                        break;

                    // Same lazy list set-up as case 10, for when case 11 runs first. The chosen
                    // region is removed from the list so it cannot be picked again. The matching
                    // clone is then dropped there with the drop noise and camera centring.
                    case 11:
                        #region generating ships second step
                        if (_shipUsedPosForReappearance == null)
                        {
                            _shipUsedPosForReappearance = new List<int>();
                            for (int j = 0; j < _shipStartingPos.Length; ++j)
                            {
                                if (boardRulesManager.GetUnitForRegion(_shipStartingPos[j]) == null)
                                {
                                    _shipUsedPosForReappearance.Add(_shipStartingPos[j]);
                                }
                            }
                        }
                        if (_shipUsedPosForReappearance.Count > 0)
                        {
                            // Remove does nothing if the region is not in the list, for example
                            // while _currentPositionUsedForReappearance is still 0.
                            _shipUsedPosForReappearance.Remove(_currentPositionUsedForReappearance);
                            bool dropped = false;
                            for (int j = 0; j < _shipStartingPos.Length; ++j)
                            {
                                if (_shipStartingPos[j] == _currentPositionUsedForReappearance && boardRulesManager.BoardState.IsPlayingCivilization(_ships[1, j].Civilization))
                                {
                                    if (!boardRulesManager.CanDropUnitToRegion(_ships[1, j], _currentPositionUsedForReappearance))
                                    {
                                        throw new Exception("[ScenarioEgypte4_1] error while reloading ships at region: " + _currentPositionUsedForReappearance);
                                    }
                                    // dropped guards against two columns sharing one region. With
                                    // the sixteen distinct _shipStartingPos values, at most one
                                    // column matches. If that column's civilization is no longer
                                    // playing, nothing is dropped, yet the region has already left
                                    // the list.
                                    if (dropped)
                                    {
                                        throw new Exception("[ScenarioEgypte4_1] double ship found for region " + _currentPositionUsedForReappearance + " during ships reloading process");
                                    }
                                    boardRulesManager.DropUnit(_ships[1, j], _currentPositionUsedForReappearance);
                                    boardRulesManager.SendSpecialDropNoiseToVisual(_currentPositionUsedForReappearance);
                                    boardRulesManager.SendRegionCentringCommandToVisual(_currentPositionUsedForReappearance, 0.5f);
                                    dropped = true;
                                }
                            }
                        }
                        #endregion
                        break;
					
					// Switches the failure text of the entering window. Reached through
					// itemPreventionTrigger or itemDestructionAlertTrigger, which both carry ID
					// 12.
					case 12:
                        _currentEnteringWindowDefinition.MissionFailureDisplay = "Scenarios/Egypte/1/FailureMessage/2";
						break;
					
					// No side effect. ID 13 is carried by scenarioGoalAccomplishedTrigger5 and
					// itemDestructionTriggerFinal, which matter through the goals and defeat
					// conditions built on them.
					case 13:
						break;
						
					// Reached when _kellops brings item 99 back to region 76.
					case 14:
						markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[1], true, boardRulesManager);
						break;
						
					case 15:
						break;
				}
			}
		}
    }
}

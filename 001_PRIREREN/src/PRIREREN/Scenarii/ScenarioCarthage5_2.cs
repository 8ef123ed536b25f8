/*
 * Sets up one campaign scenario on a five-player board, with Carthage as the human civilization
 * and Rome, Greece, Persia and Egypt as the other players, then reacts to its scripted goals as
 * they are met. The constructor works on the given BoardRulesManager in a fixed order: players,
 * city ownership and upgrades, starting units, VDLM general lists, objective windows, a
 * ScenarioStep of goal triggers, restrictors and a defeat condition, and finally committing that
 * step. Some triggers get a particular ID through SetParticularID, and executeCallbacks maps each
 * accomplished ID to a board action: a camera move, an army drop, a sub-unit execution or an item
 * transfer. The fields _carthagianVDLM, _carthagianHero and _tmpRomanUnit carry objects from the
 * constructor into those callbacks.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

using PRIREREN.Enums;
using PRIREREN.Items;
using PRIREREN.SubUnits;


namespace PRIREREN.Scenarii
{
	/// <summary>
	/// Derives from Scenario and fills the base's protected state (_scenarioID, soundtrack, window
	/// definitions, scenario steps) in its constructor. Its only override is executeCallbacks,
	/// which acts on the IDs held in the base's _accomplishedGoalsIDs list.
	/// </summary>
	[System.Serializable]
	public class ScenarioCarthage5_2 : Scenario
	{
		/// <summary>
		/// Carthage's VDLM, looked up through MapInfo during construction. It is kept so dialog
		/// lines can use its NamePath as a speaker name, and so callback 13 can move items out of
		/// its Inventory.
		/// </summary>
		private VDLM _carthagianVDLM;

		/// <summary>
		/// The Carthage hero created in the constructor and loaded onto the starting ship. Dialogs
		/// use its NamePath, and callback 13 moves items into its inventory while it has room.
		/// </summary>
		private SubUnits.Hero _carthagianHero;

		/// <summary>
		/// Five Roman sub-units created by the field initializer, which runs before the constructor
		/// body, so the trigger loop can already read a Length of 5. Callback 10 passes these same
		/// objects into one army. Callback 11 finds the region of the first entry still attached to
		/// a unit, and callback 12 executes that entry and sets its slot to null, so each 11/12
		/// pair works on the next surviving entry.
		/// </summary>
		private SubUnit[] _tmpRomanUnit = 
		{
			new SubUnits.Assassin(CivilizationType.Rome),
			new SubUnits.Mythique(CivilizationType.Rome),
			new SubUnits.Cavalerie(CivilizationType.Rome),
			new SubUnits.Special(CivilizationType.Rome),
			new SubUnits.Artillerie(CivilizationType.Rome)
		};


		/// <summary>
		/// Builds the whole board and goal graph and passes the mission title key to the base. The
		/// order matters because later steps read state set by earlier ones: regions are handed
		/// over and cleared before cities are built and units placed, generals are added to VDLMs
		/// that must already exist on the board, and the step is committed only after every goal is
		/// added.
		/// </summary>
		public ScenarioCarthage5_2(Difficulty difficulty, BoardRulesManager boardRulesManager) : base(difficulty, MissionTitleLocalizationID:"Scenarios/Carthage/2/Title")
		{
			this._startupSoundtrack = new KeyValuePair<int, int>(1, 5);
			// _isFreeMode false and _humanCivilization Carthage go with the Carthage player below,
			// the only one created with false as its second argument.
			this._scenarioID = 17;
			this._isFreeMode = false;
			this._humanCivilization = PRIREREN.Enums.CivilizationType.Carthage;

			// Dynamic capitals are on only while ownership and cities are being set up. They are
			// switched off again right after DisableFirstTurn, which closes this setup window.
			boardRulesManager.SetDynamicCapitals(true);

			//Création du joueur
			Player player = new Player(0, false, PRIREREN.Enums.CivilizationType.Carthage, "Carthage");
			// Players are added in this order: Carthage, Rome, Greece, Persia, Egypt. All five get
			// 0 as the first argument, and each gets its own civilization and display name.
			boardRulesManager.BoardState.AddPlayer(player);

			// Rome, Greece, Persia and Egypt are all created with true as the second argument, the
			// opposite of Carthage.
			Player player2 = new Player(0, true, PRIREREN.Enums.CivilizationType.Rome, "Romain");
			boardRulesManager.BoardState.AddPlayer(player2);

			Player player3 = new Player(0, true, PRIREREN.Enums.CivilizationType.Grece, "Grec");
			boardRulesManager.BoardState.AddPlayer(player3);

			Player player4 = new Player(0, true, PRIREREN.Enums.CivilizationType.Perse, "Perse");
			boardRulesManager.BoardState.AddPlayer(player4);

			Player player5 = new Player(0, true, PRIREREN.Enums.CivilizationType.Egypte, "Egypte");
			boardRulesManager.BoardState.AddPlayer(player5);


			// Capitals are set here only for Greece, Egypt and Persia. Carthage's capital is read
			// back from the manager, and Rome's main city is addressed directly as region 18.
			// Regions 58, 60 and 65 come back later as the targets of the three ownership goals
			// and of the movement restrictors.
			boardRulesManager.SetCapitalForCivilization(PRIREREN.Enums.CivilizationType.Grece, 58);
			boardRulesManager.SetCapitalForCivilization(PRIREREN.Enums.CivilizationType.Egypte, 60);
			boardRulesManager.SetCapitalForCivilization(PRIREREN.Enums.CivilizationType.Perse, 65);

			// Carthage
			int[] carthageCities = new int[] { 51 };

			// For each listed region, ownership goes to Carthage and any unit already standing
			// there is removed, so the region is empty before starting units are added. The same
			// pattern repeats for every civilization below.
			foreach (int territoryID in carthageCities)
			{
				boardRulesManager.BoardState.UpdateOwner(territoryID, PRIREREN.Enums.CivilizationType.Carthage);

				// GetUnitForRegion is called once to test and once to fetch. A null result skips
				// the removal, so regions without a unit are left untouched.
				if (boardRulesManager.GetUnitForRegion(territoryID) != null)
				{
					boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(territoryID));
				}
			}

			// Carthage's city is taken from whatever region the manager reports as its capital,
			// not from a fixed ID. It gets Build and one Upgrade.
			City carthageCapital = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(PRIREREN.Enums.CivilizationType.Carthage));
			carthageCapital.Build();
			carthageCapital.Upgrade();

			// Rome
			int[] romeCities = new int[] { 18, 15, 23, 31 };

			// Rome owns regions 18, 15, 23 and 31. Only 18, 15 and 31 get a city built below;
			// region 23 is owned but not built here.
			foreach (int territoryID in romeCities)
			{
				boardRulesManager.BoardState.UpdateOwner(territoryID, PRIREREN.Enums.CivilizationType.Rome);

				if (boardRulesManager.GetUnitForRegion(territoryID) != null)
				{
					boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(territoryID));
				}
			}

			// Region 18 gets Build plus three Upgrades, while 15 and 31 get Build plus one Upgrade
			// each.
			City romeCapital = boardRulesManager.BoardState.CityForRegion(18);
			romeCapital.Build();
			romeCapital.Upgrade();
			romeCapital.Upgrade();
			romeCapital.Upgrade();

			City messineCity = boardRulesManager.BoardState.CityForRegion(15);
			messineCity.Build();
			messineCity.Upgrade();

			City tarenteCity = boardRulesManager.BoardState.CityForRegion(31);
			tarenteCity.Build();
			tarenteCity.Upgrade();

			// Grèce
			int[] greeceCities = new int[] { 41, 58 };

			// Greece owns 41 and 58. Region 58 is the capital set for Greece above.
			foreach (int territoryID in greeceCities)
			{
				boardRulesManager.BoardState.UpdateOwner(territoryID, PRIREREN.Enums.CivilizationType.Grece);

				if (boardRulesManager.GetUnitForRegion(territoryID) != null)
				{
					boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(territoryID));
				}
			}

			// Region 41 gets Build plus three Upgrades. Region 58, the set capital, gets only
			// Build.
			City athenCapital = boardRulesManager.BoardState.CityForRegion(41);
			athenCapital.Build();
			athenCapital.Upgrade();
			athenCapital.Upgrade();
			athenCapital.Upgrade();

			City cirenneCapital = boardRulesManager.BoardState.CityForRegion(58);
			cirenneCapital.Build();

			// Perse
			int[] persiaCities = new int[] { 56, 65 };

			// Persia owns 56 and 65. Region 65 is the capital set for Persia above.
			foreach (int territoryID in persiaCities)
			{
				boardRulesManager.BoardState.UpdateOwner(territoryID, PRIREREN.Enums.CivilizationType.Perse);

				if (boardRulesManager.GetUnitForRegion(territoryID) != null)
				{
					boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(territoryID));
				}
			}

			// Region 56 gets three Upgrades after Build. Region 65, the set capital, gets only
			// Build.
			City ninivaCapital = boardRulesManager.BoardState.CityForRegion(56);
			ninivaCapital.Build();
			ninivaCapital.Upgrade();
			ninivaCapital.Upgrade();
			ninivaCapital.Upgrade();

			City palmyreCity = boardRulesManager.BoardState.CityForRegion(65);
			palmyreCity.Build();

			// Egypte
			int[] egyptCities = new int[] { 70, 60 };

			// Egypt owns 70 and 60. Region 60 is the capital set for Egypt above.
			foreach (int territoryID in egyptCities)
			{
				boardRulesManager.BoardState.UpdateOwner(territoryID, PRIREREN.Enums.CivilizationType.Egypte);

				if (boardRulesManager.GetUnitForRegion(territoryID) != null)
				{
					boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(territoryID));
				}
			}

			// Region 70 gets three Upgrades after Build. Region 60, the set capital, gets only
			// Build. The same split holds for Greece and Persia: the capital set earlier stays at
			// the built level.
			City thebeCapital = boardRulesManager.BoardState.CityForRegion(70);
			thebeCapital.Build();
			thebeCapital.Upgrade();
			thebeCapital.Upgrade();
			thebeCapital.Upgrade();

			City memphisCity = boardRulesManager.BoardState.CityForRegion(60);
			memphisCity.Build();


			// Ends the setup window: the first turn is disabled, and dynamic capitals, turned on
			// at the start, are turned off.
			boardRulesManager.DisableFirstTurn();
			boardRulesManager.SetDynamicCapitals(false);

			#region Starting Units

			// unitToStart and regionsToStart are parallel arrays, and the unit at index i is added
			// to regionsToStart[i]. The nine units below match the nine regions: ship to 44, Roman
			// hero army to 18, Roman garrison to 15, Greek hero army to 41, Greek garrison to 58,
			// Persian hero army to 56, Persian garrison to 65, Egyptian hero army to 70, Egyptian
			// garrison to 60. Adding, removing or reordering a unit needs the same change in the
			// array, or the placement loop indexes past its end.
			List<Unit> unitToStart = new List<Unit>();

			int[] regionsToStart = new int[]
			{
				44,
				18,
				15,
				41,
				58,
				56,
				65,
				70,
				60,
			};

			// The hero is stored in a field before it joins the ship, so dialogs and callback 13
			// can reach it later.
			_carthagianHero = new SubUnits.Hero(PRIREREN.Enums.CivilizationType.Carthage);

			// Carthage starts at sea: one Ship holding the hero and three Eclaireur sub-units,
			// placed first in region 44.
			Ship naval =  new Ship(string.Empty, PRIREREN.Enums.CivilizationType.Carthage);
			naval.AddSubUnit(_carthagianHero);
			naval.AddSubUnit(new SubUnits.Eclaireur(PRIREREN.Enums.CivilizationType.Carthage));
			naval.AddSubUnit(new SubUnits.Eclaireur(PRIREREN.Enums.CivilizationType.Carthage));
			naval.AddSubUnit(new SubUnits.Eclaireur(PRIREREN.Enums.CivilizationType.Carthage));
			unitToStart.Add(naval);


			#region Rome
			// Rome gets a hero army (hero plus one Eclaireur) and a garrison of one Eclaireur.
			// romanHero stays a local, but its NamePath names the speaker in the turn-2 and
			// territory dialogs.
			Hero romanHero = new SubUnits.Hero(PRIREREN.Enums.CivilizationType.Rome);
			// Both Roman armies take their civilization from player2.Civilization, while the other
			// armies take it from their hero's Civilization.
			Army romanHeroArmy = new Army("Hero " + 0, player2.Civilization);
			romanHeroArmy.AddSubUnit(romanHero);
			romanHeroArmy.AddSubUnit(new SubUnits.Eclaireur(PRIREREN.Enums.CivilizationType.Rome));
			unitToStart.Add(romanHeroArmy);

			Army romanGarnison = new Army("Hero " + 0, player2.Civilization);
			romanGarnison.AddSubUnit(new SubUnits.Eclaireur(PRIREREN.Enums.CivilizationType.Rome));
			unitToStart.Add(romanGarnison);
			#endregion

			#region Greece
			// Greece gets a hero-only army and a five-sub-unit garrison (Assassin, Mythique,
			// Cavalerie, Special, Artillerie). They land in regions 41 and 58.
			Hero greekHero = new SubUnits.Hero(PRIREREN.Enums.CivilizationType.Grece);
			Army greekHeroArmy = new Army("Hero " + 0, greekHero.Civilization);
			greekHeroArmy.AddSubUnit(greekHero);
			unitToStart.Add(greekHeroArmy);

			Army greekGarnison = new Army(string.Empty, greekHero.Civilization);
			greekGarnison.AddSubUnit(new SubUnits.Assassin(PRIREREN.Enums.CivilizationType.Grece));
			greekGarnison.AddSubUnit(new SubUnits.Mythique(PRIREREN.Enums.CivilizationType.Grece));
			greekGarnison.AddSubUnit(new SubUnits.Cavalerie(PRIREREN.Enums.CivilizationType.Grece));
			greekGarnison.AddSubUnit(new SubUnits.Special(PRIREREN.Enums.CivilizationType.Grece));
			greekGarnison.AddSubUnit(new SubUnits.Artillerie(PRIREREN.Enums.CivilizationType.Grece));
			unitToStart.Add(greekGarnison);
			#endregion

			#region Perse
			// Persia's garrison holds three sub-units (Assassin, Cavalerie, Artillerie) instead of
			// five. It lands in region 65, Persia's set capital.
			Hero persianHero = new SubUnits.Hero(PRIREREN.Enums.CivilizationType.Perse);
			Army persianHeroArmy = new Army("Hero " + 0, persianHero.Civilization);
			persianHeroArmy.AddSubUnit(persianHero);
			unitToStart.Add(persianHeroArmy);

			Army persianGarnison = new Army(string.Empty, persianHero.Civilization);
			persianGarnison.AddSubUnit(new SubUnits.Assassin(PRIREREN.Enums.CivilizationType.Perse));
			persianGarnison.AddSubUnit(new SubUnits.Cavalerie(PRIREREN.Enums.CivilizationType.Perse));
			persianGarnison.AddSubUnit(new SubUnits.Artillerie(PRIREREN.Enums.CivilizationType.Perse));
			unitToStart.Add(persianGarnison);
			#endregion

			#region Egypte
			// Egypt mirrors Greece: a hero-only army for region 70 and a five-sub-unit garrison
			// for region 60.
			Hero egypticanHero = new SubUnits.Hero(PRIREREN.Enums.CivilizationType.Egypte);
			Army egypticanHeroArmy = new Army("Hero " + 0, egypticanHero.Civilization);
			egypticanHeroArmy.AddSubUnit(egypticanHero);
			unitToStart.Add(egypticanHeroArmy);

			Army egypticanGarnison = new Army(string.Empty, egypticanHero.Civilization);
			egypticanGarnison.AddSubUnit(new SubUnits.Assassin(PRIREREN.Enums.CivilizationType.Egypte));
			egypticanGarnison.AddSubUnit(new SubUnits.Mythique(PRIREREN.Enums.CivilizationType.Egypte));
			egypticanGarnison.AddSubUnit(new SubUnits.Cavalerie(PRIREREN.Enums.CivilizationType.Egypte));
			egypticanGarnison.AddSubUnit(new SubUnits.Special(PRIREREN.Enums.CivilizationType.Egypte));
			egypticanGarnison.AddSubUnit(new SubUnits.Artillerie(PRIREREN.Enums.CivilizationType.Egypte));
			unitToStart.Add(egypticanGarnison);
			#endregion
			
			// Adds each unit to its parallel region. Only Ship instances get ResetMovementPoints
			// right after placement, and the Carthaginian ship is the only Ship in this list.
			for (int i = 0; i < unitToStart.Count; i++)
			{
				boardRulesManager.BoardState.AddUnit(unitToStart[i], regionsToStart[i]);

				if (unitToStart[i] is Ship)
				{
					(unitToStart[i] as Ship).ResetMovementPoints();
				}
			}
			#endregion

			#region VDLM starting troops
			// Each civilization's VDLM is found by asking MapInfo.Instance for that civilization's
			// VDLM region and then fetching the VDLM there. MapInfo.Instance has to be available
			// when this constructor runs. Greece, Persia, Egypt and Rome each get General0 through
			// General4 on their GeneralToSoldList.
			VDLM greekVDLM = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(PRIREREN.Enums.CivilizationType.Grece));
			greekVDLM.GeneralToSoldList.Add(new SubUnits.General0(PRIREREN.Enums.CivilizationType.Grece));
			greekVDLM.GeneralToSoldList.Add(new SubUnits.General1(PRIREREN.Enums.CivilizationType.Grece));
			greekVDLM.GeneralToSoldList.Add(new SubUnits.General2(PRIREREN.Enums.CivilizationType.Grece));
			greekVDLM.GeneralToSoldList.Add(new SubUnits.General3(PRIREREN.Enums.CivilizationType.Grece));
			greekVDLM.GeneralToSoldList.Add(new SubUnits.General4(PRIREREN.Enums.CivilizationType.Grece));

			VDLM persianVDLM = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(PRIREREN.Enums.CivilizationType.Perse));
			persianVDLM.GeneralToSoldList.Add(new SubUnits.General0(PRIREREN.Enums.CivilizationType.Perse));
			persianVDLM.GeneralToSoldList.Add(new SubUnits.General1(PRIREREN.Enums.CivilizationType.Perse));
			persianVDLM.GeneralToSoldList.Add(new SubUnits.General2(PRIREREN.Enums.CivilizationType.Perse));
			persianVDLM.GeneralToSoldList.Add(new SubUnits.General3(PRIREREN.Enums.CivilizationType.Perse));
			persianVDLM.GeneralToSoldList.Add(new SubUnits.General4(PRIREREN.Enums.CivilizationType.Perse));

			VDLM egyptianVDLM = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(PRIREREN.Enums.CivilizationType.Egypte));
			egyptianVDLM.GeneralToSoldList.Add(new SubUnits.General0(PRIREREN.Enums.CivilizationType.Egypte));
			egyptianVDLM.GeneralToSoldList.Add(new SubUnits.General1(PRIREREN.Enums.CivilizationType.Egypte));
			egyptianVDLM.GeneralToSoldList.Add(new SubUnits.General2(PRIREREN.Enums.CivilizationType.Egypte));
			egyptianVDLM.GeneralToSoldList.Add(new SubUnits.General3(PRIREREN.Enums.CivilizationType.Egypte));
			egyptianVDLM.GeneralToSoldList.Add(new SubUnits.General4(PRIREREN.Enums.CivilizationType.Egypte));

			// Carthage's VDLM is kept in a field and gets General0, General1, General2 and
			// General4 but no General3. A Carthaginian General3 arrives instead in the army that
			// callback 8 drops at region 52.
			this._carthagianVDLM = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(PRIREREN.Enums.CivilizationType.Carthage));
			this._carthagianVDLM.GeneralToSoldList.Add(new SubUnits.General0(PRIREREN.Enums.CivilizationType.Carthage));
			this._carthagianVDLM.GeneralToSoldList.Add(new SubUnits.General1(PRIREREN.Enums.CivilizationType.Carthage));
			// carthagianGeneral2 is held in a local so the turn-1 dialog can use its NamePath for
			// the lines spoken opposite the hero.
			SubUnits.General2 carthagianGeneral2 = new SubUnits.General2(PRIREREN.Enums.CivilizationType.Carthage);
			this._carthagianVDLM.GeneralToSoldList.Add(carthagianGeneral2);
			this._carthagianVDLM.GeneralToSoldList.Add(new SubUnits.General4(PRIREREN.Enums.CivilizationType.Carthage));

			VDLM romanVDLM = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(PRIREREN.Enums.CivilizationType.Rome));
			romanVDLM.GeneralToSoldList.Add(new SubUnits.General0(PRIREREN.Enums.CivilizationType.Rome));
			romanVDLM.GeneralToSoldList.Add(new SubUnits.General1(PRIREREN.Enums.CivilizationType.Rome));
			romanVDLM.GeneralToSoldList.Add(new SubUnits.General2(PRIREREN.Enums.CivilizationType.Rome));
			romanVDLM.GeneralToSoldList.Add(new SubUnits.General3(PRIREREN.Enums.CivilizationType.Rome));
			romanVDLM.GeneralToSoldList.Add(new SubUnits.General4(PRIREREN.Enums.CivilizationType.Rome));
			#endregion      


			// The three optional objectives share secondsBeforeSatisfaction 6000, and the single
			// primary objective uses 0. Both lists are passed as the same instances to the
			// entering window and to the victory window, so a change to either list shows in both
			// definitions.
			List<Scenario.VisualGoalContainer> dispensableVisualGoalList = new List<Scenario.VisualGoalContainer>();

			dispensableVisualGoalList.Add(new Scenario.VisualGoalContainer(DlocGoalIDAndFirstPersonTextID: "Scenarios/Carthage/2/DispensableObjective/1", isFinished: false, secondsBeforeSatisfaction: 6000));
			dispensableVisualGoalList.Add(new Scenario.VisualGoalContainer(DlocGoalIDAndFirstPersonTextID: "Scenarios/Carthage/2/DispensableObjective/2", isFinished: false, secondsBeforeSatisfaction: 6000));
			dispensableVisualGoalList.Add(new Scenario.VisualGoalContainer(DlocGoalIDAndFirstPersonTextID: "Scenarios/Carthage/2/DispensableObjective/3", isFinished: false, secondsBeforeSatisfaction: 6000));

			List<Scenario.VisualGoalContainer> primaryVisualGoalList = new List<Scenario.VisualGoalContainer>();
			primaryVisualGoalList.Add(new Scenario.VisualGoalContainer(DlocGoalIDAndFirstPersonTextID: "Scenarios/Carthage/2/MainObjective", isFinished: false, secondsBeforeSatisfaction: 0));

			// _currentEnteringWindowDefinition is read again in executeCallbacks, where callbacks
			// 1, 2 and 3 mark its AnnexGoals entries 1, 0 and 2 as terminated.
			this._currentEnteringWindowDefinition = new Scenario.QuestWindowDefinition(MissionTitleLocalizationID: this.MissionTitleLocalizationID, PicturePath: "Scenarios/Carthage/2/Annex", VisualReward: "Windows/InGameCampaignWindows/Carthage/visual_2", PrimaryObjectives: primaryVisualGoalList, DispensableObjectives: dispensableVisualGoalList, FailurePopupMessage: "Scenarios/Carthage/2/FailureMessage");
			this._victoryWindowDefinition = new Scenario.MissionClearedWindowDefinition(VisualReward: "Windows/InGameCampaignWindows/Carthage/visual_2", MissionClearedMessageLocID: "Scenarios/Dialog/Carthage/2/Victory", PrimaryVisualGoalList: primaryVisualGoalList, DispensableVisualGoalList: dispensableVisualGoalList);

			#region Scenario Trigger
			// All goals, restrictors and the defeat condition go onto this one ScenarioStep, which
			// is committed only at the end of the constructor. The numbers passed to
			// SetParticularID below are the case labels in executeCallbacks, so changing an ID
			// must be matched there.
			ScenarioStep scenarioStep = new ScenarioStep();

			// romanTrigger is registered as a goal here. It is also reused as the second condition
			// of two combinative triggers, where it is passed with isSecondTriggerAccomplished
			// false.
			CivilizationWipedTrigger romanTrigger = new CivilizationWipedTrigger(PRIREREN.Enums.CivilizationType.Rome, isPrimaryGoal: false, isAnnexGoal:true);
			scenarioStep.AddSingleGoal(romanTrigger);

			List<Scenario.DialogDefinition> dialogListTrigger = new List<Scenario.DialogDefinition>();
			dialogListTrigger.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/1/1", "Dialog/Grece/Infanterie_standard", "Grece/Infanterie/Name", true));
			dialogListTrigger.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/1/2", "Dialog/Perse/Infanterie_standard", "Perse/Infanterie/Name", false));
			dialogListTrigger.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/1/3", "Dialog/Egypte/Infanterie_standard", "Egypte/Infanterie/Name", true));
			dialogListTrigger.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/1/4", "Dialog/Grece/Infanterie_standard", "Grece/Infanterie/Name", false));

			// gameRunningTrigger is the shared anchor. Every TurnNumberAfterGoalSwitchTrigger
			// below names it as gameEntryTrigger, with relative turns 1, 2, 4, 9, 11, 14, 17, 18
			// and 19, all counted for Carthage. Its own dialog list holds the four opening lines.
			GameRunningTrigger gameRunningTrigger = new GameRunningTrigger(true, false,dialogListTrigger);
			scenarioStep.AddSingleGoal(gameRunningTrigger);


			List<Scenario.DialogDefinition> dialogLisTurn1 = new List<Scenario.DialogDefinition>();
			dialogLisTurn1.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/2/1", "Dialog/Carthage/Jeud_standard", carthagianGeneral2.NamePath,true));
			dialogLisTurn1.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/2/2", "Dialog/Carthage/Cedelhabal_standard", pLocalizedFullName: _carthagianHero.NamePath, isNPC:false));
			dialogLisTurn1.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/2/3", "Dialog/Carthage/Jeud_standard", carthagianGeneral2.NamePath, true));
			dialogLisTurn1.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/2/4", "Dialog/Carthage/Cedelhabal_angry", pLocalizedFullName: _carthagianHero.NamePath, isNPC: false));
			dialogLisTurn1.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/2/5", "Dialog/Carthage/Jeud_standard", carthagianGeneral2.NamePath, true));
			dialogLisTurn1.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/2/6", "Dialog/Carthage/Cedelhabal_standard", pLocalizedFullName: _carthagianHero.NamePath, isNPC: false));
			
			// The turn-1 goal carries the dialog between carthagianGeneral2 and the hero directly,
			// with no callback ID.
			TurnNumberAfterGoalSwitchTrigger turn1Turn1 = new TurnNumberAfterGoalSwitchTrigger(gameEntryTrigger: gameRunningTrigger, relativeTurnNumber: 1, civilizationTriggerType: PRIREREN.Enums.CivilizationType.Carthage, isDispensableGoal: true,isFirstPersonGoal: true,dialogList: dialogLisTurn1);
			scenarioStep.AddSingleGoal(turn1Turn1);

			List<Scenario.DialogDefinition> dialogListTurn2 = new List<Scenario.DialogDefinition>();
			dialogListTurn2.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/3/1", "Dialog/Rome/Marcellus_laugh", romanHero.NamePath, false));
			dialogListTurn2.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/3/2", "Dialog/NPC/Scenariste_standard", pLocalizedFullName: _carthagianHero.NamePath, isNPC: false));
			dialogListTurn2.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/3/3", "Dialog/Carthage/Cedelhabal_angry", pLocalizedFullName: _carthagianHero.NamePath, isNPC: true));

			dialogListTurn2.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/3/4", "Dialog/Rome/Marcellus_interrogative", romanHero.NamePath, false));
			dialogListTurn2.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/3/5", "Dialog/Carthage/Cedelhabal_standard", pLocalizedFullName: _carthagianHero.NamePath, isNPC: true));

			dialogListTurn2.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/3/6", "Dialog/Rome/Marcellus_standard", romanHero.NamePath, false));
			dialogListTurn2.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/3/7", "Dialog/Carthage/Cedelhabal_interrogative", pLocalizedFullName: _carthagianHero.NamePath, isNPC: true));
			dialogListTurn2.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/3/8", "Dialog/Rome/Marcellus_standard", romanHero.NamePath, false));

			// The turn-2 trigger has no dialogs of its own. dialogListTurn2 goes to the
			// combinative trigger below, which pairs turn2Trigger, passed as accomplished, with
			// romanTrigger, passed as not accomplished.
			TurnNumberAfterGoalSwitchTrigger turn2Trigger = new TurnNumberAfterGoalSwitchTrigger(gameEntryTrigger: gameRunningTrigger, relativeTurnNumber: 2, civilizationTriggerType: PRIREREN.Enums.CivilizationType.Carthage, isDispensableGoal: true, isFirstPersonGoal:true, dialogList: null);
			scenarioStep.AddSingleGoal(turn2Trigger);

			CombinativeAccomplishedGoalsTrigger combinativeTriggerT1_2 = new CombinativeAccomplishedGoalsTrigger(firstTrigger : turn2Trigger,isFirstTriggerAccomplished : true,secondTrigger : romanTrigger,isSecondTriggerAccomplished : false,isDispensableCriteria : false,isAnnexGoal : true,isFirstPersonGoal : true,dialogList : dialogListTurn2);
			scenarioStep.AddSingleGoal(combinativeTriggerT1_2);

			// Callback chain: ID 9 (camera to region 73) is entered from combinativeTriggerT1_2.
			// ID 10 (Roman reinforcements dropped at 73) takes ID 9's trigger as its entry
			// trigger, so the camera goal comes first in the chain.
			ScenarioGoalAccomplishedTrigger scenarioAccomplishedTriggerDialog9 = new ScenarioGoalAccomplishedTrigger(combinativeTriggerT1_2, isDispensableGoal: true, isFirstPersonGoal: true, isAnnexGoal: true);
            scenarioAccomplishedTriggerDialog9.SetParticularID(9);
            scenarioStep.AddSingleGoal(scenarioAccomplishedTriggerDialog9);

			ScenarioGoalAccomplishedTrigger scenarioAccomplishedTriggerDialog10 = new ScenarioGoalAccomplishedTrigger(scenarioAccomplishedTriggerDialog9, isDispensableGoal: true, isFirstPersonGoal: true, isAnnexGoal: true);
			scenarioAccomplishedTriggerDialog10.SetParticularID(10);
			scenarioStep.AddSingleGoal(scenarioAccomplishedTriggerDialog10);

			// turn4Trigger has no dialog. It serves as the entry trigger for every ID 11 trigger
			// built in the loop below.
			TurnNumberAfterGoalSwitchTrigger turn4Trigger = new TurnNumberAfterGoalSwitchTrigger(gameEntryTrigger: gameRunningTrigger, relativeTurnNumber: 4, civilizationTriggerType: PRIREREN.Enums.CivilizationType.Carthage, isDispensableGoal: true, isFirstPersonGoal: true, dialogList: null);
			scenarioStep.AddSingleGoal(turn4Trigger);

			// One pair of triggers per _tmpRomanUnit entry, five pairs in all: an ID 11 trigger
			// entered from turn4Trigger and an ID 12 trigger entered from that ID 11 trigger.
			// Every pair reuses the same two IDs, so the callbacks can't tell pairs apart. They
			// pick the first surviving entry in _tmpRomanUnit instead, and ID 12 nulls that entry,
			// which moves the next pair on to the next unit.
			for (int i = 0; i < _tmpRomanUnit.Length; i++)
			{
				ScenarioGoalAccomplishedTrigger scenarioAccomplishedTrigger = new ScenarioGoalAccomplishedTrigger(turn4Trigger, isDispensableGoal: true, isFirstPersonGoal: true, isAnnexGoal: true);
                scenarioAccomplishedTrigger.SetParticularID(11);
                scenarioStep.AddSingleGoal(scenarioAccomplishedTrigger);

				ScenarioGoalAccomplishedTrigger scenarioAccomplishedTrigger2 = new ScenarioGoalAccomplishedTrigger(scenarioAccomplishedTrigger, isDispensableGoal: true, isFirstPersonGoal: true, isAnnexGoal: true);
                scenarioAccomplishedTrigger2.SetParticularID(12);
                scenarioStep.AddSingleGoal(scenarioAccomplishedTrigger2);
			}
            
			List<Scenario.DialogDefinition> turnVDLMDialogList = new List<Scenario.DialogDefinition>();
			turnVDLMDialogList.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/8/1", "Dialog/Carthage/Abrial_standard", pLocalizedFullName: _carthagianVDLM.NamePath, isNPC: true));
			turnVDLMDialogList.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/8/2", "Dialog/Carthage/Cedelhabal_standard", pLocalizedFullName: _carthagianHero.NamePath, isNPC: false));
			turnVDLMDialogList.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/8/3", "Dialog/Carthage/Abrial_standard", pLocalizedFullName: _carthagianVDLM.NamePath, isNPC: true));
			turnVDLMDialogList.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/8/4", "Dialog/Carthage/Cedelhabal_happy", pLocalizedFullName: _carthagianHero.NamePath, isNPC: false));
			turnVDLMDialogList.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/8/5", "Dialog/Carthage/Abrial_standard", pLocalizedFullName: _carthagianVDLM.NamePath, isNPC: true));
			turnVDLMDialogList.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/8/6", "Dialog/Carthage/Cedelhabal_happy", pLocalizedFullName: _carthagianHero.NamePath, isNPC: false));
			turnVDLMDialogList.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/8/7", "Dialog/Carthage/Abrial_standard", pLocalizedFullName: _carthagianVDLM.NamePath, isNPC: true));
			turnVDLMDialogList.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/8/8", "Dialog/Carthage/Cedelhabal_interrogative", pLocalizedFullName: _carthagianHero.NamePath, isNPC: false));

			// The turn-9 goal holds the exchange between the Carthage VDLM, named through
			// _carthagianVDLM.NamePath, and the hero. This is one of the reasons the VDLM must be
			// fetched before the dialogs are built.
			TurnNumberAfterGoalSwitchTrigger turn9 = new TurnNumberAfterGoalSwitchTrigger(gameEntryTrigger: gameRunningTrigger, relativeTurnNumber: 9, civilizationTriggerType: PRIREREN.Enums.CivilizationType.Carthage, isDispensableGoal: true, isFirstPersonGoal: true, dialogList: turnVDLMDialogList);
			scenarioStep.AddSingleGoal(turn9);


			List<Scenario.DialogDefinition> dialogListT11 = new List<Scenario.DialogDefinition>();
			dialogListT11.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/9/1", "Dialog/Carthage/Infanterie_standard", "Carthage/Infanterie/Name", true));
			dialogListT11.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/9/2", "Dialog/Carthage/Cedelhabal_standard", pLocalizedFullName: _carthagianHero.NamePath, isNPC: false));
			dialogListT11.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/9/3", "Dialog/Carthage/Infanterie_standard", "Carthage/Infanterie/Name", true));
			dialogListT11.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/9/4", "Dialog/Carthage/Cedelhabal_angry", pLocalizedFullName: _carthagianHero.NamePath, isNPC: false));
			dialogListT11.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/9/5", "Dialog/Carthage/Infanterie_standard", "Carthage/Infanterie/Name", true));
			dialogListT11.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/9/6", "Dialog/Carthage/Cedelhabal_standard", pLocalizedFullName: _carthagianHero.NamePath, isNPC: false));
			dialogListT11.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/9/7", "Dialog/Carthage/Infanterie_standard", "Carthage/Infanterie/Name", true));
			dialogListT11.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/9/8", "Dialog/Carthage/Cedelhabal_interrogative", pLocalizedFullName: _carthagianHero.NamePath, isNPC: false));
			dialogListT11.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/9/9", "Dialog/Carthage/Infanterie_standard", "Carthage/Infanterie/Name", true));
			dialogListT11.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/9/10", "Dialog/Carthage/Cedelhabal_standard", pLocalizedFullName: _carthagianHero.NamePath, isNPC: false));

			// The turn-11 goal carries a ten-line exchange between the Carthaginian infantry name
			// key and the hero, with no callback.
			TurnNumberAfterGoalSwitchTrigger turn11Trigger = new TurnNumberAfterGoalSwitchTrigger(gameEntryTrigger: gameRunningTrigger, relativeTurnNumber: 11, civilizationTriggerType: PRIREREN.Enums.CivilizationType.Carthage, isDispensableGoal: true, isFirstPersonGoal: true, dialogList: dialogListT11);
			scenarioStep.AddSingleGoal(turn11Trigger);


			List<Scenario.DialogDefinition> dialogListTurn14 = new List<Scenario.DialogDefinition>();

			dialogListTurn14.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/10/1", "Dialog/Carthage/Cedelhabal_standard", pLocalizedFullName: _carthagianHero.NamePath, isNPC: false));
			dialogListTurn14.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/10/2", "Dialog/Carthage/Abrial_standard", pLocalizedFullName: _carthagianVDLM.NamePath, isNPC: true));
			dialogListTurn14.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/10/3", "Dialog/Carthage/Cedelhabal_standard", pLocalizedFullName: _carthagianHero.NamePath, isNPC: false));
			dialogListTurn14.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/10/4", "Dialog/Carthage/Abrial_standard", pLocalizedFullName: _carthagianVDLM.NamePath, isNPC: true));
			dialogListTurn14.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/10/5", "Dialog/Carthage/Cedelhabal_standard", pLocalizedFullName: _carthagianHero.NamePath, isNPC: false));
			dialogListTurn14.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/10/6", "Dialog/Carthage/Abrial_personne", pLocalizedFullName: _carthagianVDLM.NamePath, isNPC: true));
			dialogListTurn14.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/10/7", "Dialog/Carthage/Cedelhabal_happy", pLocalizedFullName: _carthagianHero.NamePath, isNPC: false));
			
			// The turn-14 goal gets ID 13, whose callback moves items 41, 42 and 45 from the
			// Carthage VDLM inventory to the hero.
			TurnNumberAfterGoalSwitchTrigger turn14Trigger = new TurnNumberAfterGoalSwitchTrigger(gameEntryTrigger: gameRunningTrigger, relativeTurnNumber: 14, civilizationTriggerType: PRIREREN.Enums.CivilizationType.Carthage, isDispensableGoal: true, isFirstPersonGoal: true, dialogList: dialogListTurn14);
			turn14Trigger.SetParticularID(13);
			scenarioStep.AddSingleGoal(turn14Trigger);


			List<Scenario.DialogDefinition> dialogListTurn17 = new List<Scenario.DialogDefinition>();
			dialogListTurn17.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/11/1", "Dialog/Carthage/Cedelhabal_standard", pLocalizedFullName: _carthagianHero.NamePath, isNPC : true));
			dialogListTurn17.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/11/2", "Dialog/Carthage/Abrial_interrogative", pLocalizedFullName: _carthagianVDLM.NamePath, isNPC: false));
			dialogListTurn17.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/11/3", "Dialog/Carthage/Cedelhabal_standard", pLocalizedFullName: _carthagianHero.NamePath, isNPC: true));
			dialogListTurn17.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/11/4", "Dialog/Carthage/Abrial_interrogative", pLocalizedFullName: _carthagianVDLM.NamePath, isNPC: false));
			dialogListTurn17.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/11/5", "Dialog/Carthage/Cedelhabal_laugh", pLocalizedFullName: _carthagianHero.NamePath, isNPC: true));
			dialogListTurn17.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/11/6", "Dialog/Carthage/Abrial_interrogative", pLocalizedFullName: _carthagianVDLM.NamePath, isNPC: false));
			dialogListTurn17.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/11/7", "Dialog/Carthage/Abrial_standard", pLocalizedFullName: _carthagianVDLM.NamePath, isNPC: true));

			// Turns 17 and 18 only play their dialog lists and get no particular ID, so
			// executeCallbacks does nothing for them.
			TurnNumberAfterGoalSwitchTrigger turn17Trigger = new TurnNumberAfterGoalSwitchTrigger(gameEntryTrigger: gameRunningTrigger, relativeTurnNumber: 17, civilizationTriggerType: PRIREREN.Enums.CivilizationType.Carthage, isDispensableGoal: true, isFirstPersonGoal: true, dialogList: dialogListTurn17);
			scenarioStep.AddSingleGoal(turn17Trigger);


			List<Scenario.DialogDefinition> dialogListTurn18 = new List<Scenario.DialogDefinition>();
			dialogListTurn18.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/12/1", "Dialog/Carthage/Abrial_standard", pLocalizedFullName: _carthagianVDLM.NamePath, isNPC:true));
			dialogListTurn18.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/12/2", "Dialog/Carthage/Cedelhabal_happy", pLocalizedFullName: _carthagianHero.NamePath, isNPC: false));
			dialogListTurn18.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/12/3", "Dialog/Carthage/Abrial_standard", pLocalizedFullName: _carthagianVDLM.NamePath, isNPC: true));
			dialogListTurn18.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/12/4", "Dialog/Carthage/Cedelhabal_interrogative", pLocalizedFullName: _carthagianHero.NamePath, isNPC: false));
			dialogListTurn18.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/12/5", "Dialog/Carthage/Abrial_standard", pLocalizedFullName: _carthagianVDLM.NamePath, isNPC : true));
			dialogListTurn18.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/12/6", "Dialog/Carthage/Cedelhabal_angry", pLocalizedFullName: _carthagianHero.NamePath, isNPC: false));
			dialogListTurn18.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/12/7", "Dialog/Carthage/Abrial_standard", pLocalizedFullName: _carthagianVDLM.NamePath, isNPC: true));
			
			TurnNumberAfterGoalSwitchTrigger turn18Trigger = new TurnNumberAfterGoalSwitchTrigger(gameEntryTrigger: gameRunningTrigger, relativeTurnNumber: 18, civilizationTriggerType: PRIREREN.Enums.CivilizationType.Carthage, isDispensableGoal: true,isFirstPersonGoal:true, dialogList: dialogListTurn18);
			scenarioStep.AddSingleGoal(turn18Trigger);

			List<Scenario.DialogDefinition> dialogListTerritoryOwnershipCapitalEgypt = new List<Scenario.DialogDefinition>();
			dialogListTerritoryOwnershipCapitalEgypt.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/5/1", "Dialog/Carthage/Infanterie_standard", "Carthage/Infanterie/Name", true));
			dialogListTerritoryOwnershipCapitalEgypt.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/5/2", "Dialog/Carthage/Cedelhabal_interrogative", pLocalizedFullName: _carthagianHero.NamePath, isNPC: false));
			dialogListTerritoryOwnershipCapitalEgypt.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/5/3", "Dialog/Carthage/Infanterie_laugh", "Carthage/Infanterie/Name", true));
			dialogListTerritoryOwnershipCapitalEgypt.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/5/4", "Dialog/Carthage/Cedelhabal_laugh", pLocalizedFullName: _carthagianHero.NamePath, isNPC: false));

			// The Egypt ownership goal lists every civilization except Egypt together with region
			// 60, Egypt's set capital. It gets ID 1, whose callback marks AnnexGoals[1] terminated
			// and destroys Egypt if it is still playing. The follow-up trigger entered from it
			// carries the dialog.
			List<CivilizationType> allCivExceptEgypt = new List<CivilizationType>(new[]{ CivilizationType.Carthage, CivilizationType.Rome, CivilizationType.Grece, CivilizationType.Perse });
			TerritoryOwnershipTrigger ownershipEgyptTrigger = new TerritoryOwnershipTrigger(allCivExceptEgypt, true, 60, true, true, null);
			ownershipEgyptTrigger.SetParticularID(1);
			scenarioStep.AddSingleGoal(ownershipEgyptTrigger);

			// This follow-up has no particular ID, so its only effect is the dialog and its goal
			// flags.
			ScenarioGoalAccomplishedTrigger ownershipEgyptTrigger2 = new ScenarioGoalAccomplishedTrigger(gameEntryTrigger: ownershipEgyptTrigger, isDispensableGoal: true, isFirstPersonGoal: true, isAnnexGoal:true, dialogList: dialogListTerritoryOwnershipCapitalEgypt);
			scenarioStep.AddSingleGoal(ownershipEgyptTrigger2);

			List<Scenario.DialogDefinition> dialogListTerritoryOwnershipCapitalGrece = new List<Scenario.DialogDefinition>();
			dialogListTerritoryOwnershipCapitalGrece.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/6/1", "Dialog/Carthage/Cedelhabal_happy", pLocalizedFullName: _carthagianHero.NamePath, isNPC: true));
			dialogListTerritoryOwnershipCapitalGrece.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/6/2", "Dialog/Carthage/Infanterie_standard", "Carthage/Infanterie/Name", false));
			dialogListTerritoryOwnershipCapitalGrece.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/6/3", "Dialog/Carthage/Cedelhabal_standard", pLocalizedFullName: _carthagianHero.NamePath, isNPC: true));
			dialogListTerritoryOwnershipCapitalGrece.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/6/4", "Dialog/Carthage/Infanterie_standard", "Carthage/Infanterie/Name", false));
			dialogListTerritoryOwnershipCapitalGrece.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/6/5", "Dialog/Carthage/Cedelhabal_interrogative", pLocalizedFullName: _carthagianHero.NamePath, isNPC: true));
			dialogListTerritoryOwnershipCapitalGrece.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/6/6", "Dialog/Carthage/Infanterie_standard", "Carthage/Infanterie/Name", false));
			dialogListTerritoryOwnershipCapitalGrece.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/6/7", "Dialog/Carthage/Cedelhabal_interrogative", pLocalizedFullName: _carthagianVDLM.NamePath, isNPC: true));
			dialogListTerritoryOwnershipCapitalGrece.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/6/8", "Dialog/Carthage/Infanterie_laugh", "Carthage/Infanterie/Name", false));
			dialogListTerritoryOwnershipCapitalGrece.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/6/9", "Dialog/Carthage/Cedelhabal_laugh", pLocalizedFullName: _carthagianVDLM.NamePath, isNPC: true));

			// The Greece ownership goal follows the same pattern on region 58 with ID 2, whose
			// callback marks AnnexGoals[0] and destroys Greece if it is still playing.
			List<CivilizationType> allCivExceptGrece = new List<CivilizationType>(new[] { CivilizationType.Carthage, CivilizationType.Rome, CivilizationType.Egypte, CivilizationType.Perse});
			TerritoryOwnershipTrigger ownershipGreeceTrigger = new TerritoryOwnershipTrigger(allCivExceptGrece, true, 58, true, true, null);
			ownershipGreeceTrigger.SetParticularID(2);
			scenarioStep.AddSingleGoal(ownershipGreeceTrigger);

			ScenarioGoalAccomplishedTrigger ownershipGreeceTrigger2 = new ScenarioGoalAccomplishedTrigger(gameEntryTrigger: ownershipGreeceTrigger, isDispensableGoal: true, isFirstPersonGoal: true, isAnnexGoal: true, dialogList: dialogListTerritoryOwnershipCapitalGrece);
			scenarioStep.AddSingleGoal(ownershipGreeceTrigger2);


			// The Persia goal on region 65 gets ID 3, which marks AnnexGoals[2]. Unlike the other
			// two, its follow-up trigger has no dialog.
			List<CivilizationType> allCivExceptPersia = new List<CivilizationType>(new[] { CivilizationType.Carthage, CivilizationType.Rome, CivilizationType.Egypte, CivilizationType.Grece });
			TerritoryOwnershipTrigger ownershipPersiaTrigger = new TerritoryOwnershipTrigger(allCivExceptPersia, true, 65, true, true, null);
			ownershipPersiaTrigger.SetParticularID(3);
			scenarioStep.AddSingleGoal(ownershipPersiaTrigger);

			ScenarioGoalAccomplishedTrigger ownershipPersiaTrigger2 = new ScenarioGoalAccomplishedTrigger(gameEntryTrigger: ownershipPersiaTrigger, isDispensableGoal: true, isFirstPersonGoal: true, isAnnexGoal: true, dialogList: null);
			scenarioStep.AddSingleGoal(ownershipPersiaTrigger2);

			List<Scenario.DialogDefinition> dialogListDispensableTerritoryOwnership = new List<Scenario.DialogDefinition>();
			dialogListDispensableTerritoryOwnership.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/7/1", "Dialog/Carthage/Infanterie_standard", "Carthage/Infanterie/Name", false));
			dialogListDispensableTerritoryOwnership.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/7/2", "Dialog/Carthage/Cedelhabal_standard", pLocalizedFullName: _carthagianHero.NamePath, isNPC:true));
			dialogListDispensableTerritoryOwnership.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/7/3", "Dialog/Carthage/Abrial_standard", pLocalizedFullName: _carthagianVDLM.NamePath, isNPC: false));

			List<Scenario.DialogDefinition> dialogListDispensableTerritoryOwnershipT18 = new List<Scenario.DialogDefinition>();
			dialogListDispensableTerritoryOwnershipT18.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/7/4", "Dialog/Carthage/Cedelhabal_standard", pLocalizedFullName: _carthagianHero.NamePath, isNPC: true));
			dialogListDispensableTerritoryOwnershipT18.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/7/5", "Dialog/Carthage/Abrial_standard", pLocalizedFullName: _carthagianVDLM.NamePath, isNPC: false));

			dialogListDispensableTerritoryOwnershipT18.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/7/6", "Dialog/Rome/Marcellus_angry", pLocalizedFullName: romanHero.NamePath, isNPC: false));
			dialogListDispensableTerritoryOwnershipT18.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/7/7", "Dialog/Carthage/Cedelhabal_interrogative", pLocalizedFullName: _carthagianHero.NamePath, isNPC: true));

			dialogListDispensableTerritoryOwnershipT18.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/7/8", "Dialog/Rome/Marcellus_angry", pLocalizedFullName: romanHero.NamePath, isNPC: false));
			dialogListDispensableTerritoryOwnershipT18.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/7/9", "Dialog/Carthage/Abrial_standard", pLocalizedFullName: _carthagianVDLM.NamePath, isNPC: true));


			// combinativeTerritoryT18 takes the Egypt and Greece ownership triggers, both passed
			// as accomplished. combinativeTerritoryT18_2 adds Persia to it.
			// combinativeTerritoryT18_3 combines the first with the second, so it asks for the
			// same three ownership triggers.
			CombinativeAccomplishedGoalsTrigger combinativeTerritoryT18 = new CombinativeAccomplishedGoalsTrigger(firstTrigger: ownershipEgyptTrigger, isFirstTriggerAccomplished: true, secondTrigger: ownershipGreeceTrigger, isSecondTriggerAccomplished: true,isDispensableCriteria: false,isAnnexGoal: true,isFirstPersonGoal: true, dialogList: null);
			scenarioStep.AddSingleGoal(combinativeTerritoryT18);

			CombinativeAccomplishedGoalsTrigger combinativeTerritoryT18_2 = new CombinativeAccomplishedGoalsTrigger(firstTrigger: combinativeTerritoryT18, isFirstTriggerAccomplished: true, secondTrigger: ownershipPersiaTrigger, isSecondTriggerAccomplished: true, isDispensableCriteria: false, isAnnexGoal: true, isFirstPersonGoal: true, dialogList: null);
			scenarioStep.AddSingleGoal(combinativeTerritoryT18_2);

			CombinativeAccomplishedGoalsTrigger combinativeTerritoryT18_3 = new CombinativeAccomplishedGoalsTrigger(firstTrigger: combinativeTerritoryT18, isFirstTriggerAccomplished: true, secondTrigger: combinativeTerritoryT18_2, isSecondTriggerAccomplished: true, isDispensableCriteria: false, isAnnexGoal: true, isFirstPersonGoal: true, dialogList: null);
            // ID 4 is set on combinativeTerritoryT18_3, but its case in executeCallbacks performs
            // no action. The dialog comes from the trigger entered from it.
            combinativeTerritoryT18_3.SetParticularID(4);
            scenarioStep.AddSingleGoal(combinativeTerritoryT18_3);

            ScenarioGoalAccomplishedTrigger scenarioAccomplishedTriggerDialog7 = new ScenarioGoalAccomplishedTrigger(gameEntryTrigger: combinativeTerritoryT18_3, isDispensableGoal: true, isFirstPersonGoal:true, isAnnexGoal:true, dialogList: dialogListDispensableTerritoryOwnership);
			scenarioStep.AddSingleGoal(scenarioAccomplishedTriggerDialog7);

			// combinativeTriggerT18_4 pairs the territory dialog trigger, passed as accomplished,
			// with romanTrigger, passed as not accomplished, and carries
			// dialogListDispensableTerritoryOwnershipT18.
			CombinativeAccomplishedGoalsTrigger combinativeTriggerT18_4 = new CombinativeAccomplishedGoalsTrigger(firstTrigger: scenarioAccomplishedTriggerDialog7, isFirstTriggerAccomplished: true, secondTrigger: romanTrigger, isSecondTriggerAccomplished: false, isDispensableCriteria: false, isAnnexGoal: true, isFirstPersonGoal: true, dialogList: dialogListDispensableTerritoryOwnershipT18);
			scenarioStep.AddSingleGoal(combinativeTriggerT18_4);

			ScenarioGoalAccomplishedTrigger scenarioAccomplishedTriggerDialog11 = new ScenarioGoalAccomplishedTrigger(combinativeTriggerT18_4, isDispensableGoal: true, isFirstPersonGoal: true, isAnnexGoal: true);
            // From T18_4, ID 6 centres the camera on region 77. ID 5, entered from ID 6's trigger,
            // then drops Roman armies at regions 74, 77 and 73.
            scenarioAccomplishedTriggerDialog11.SetParticularID(6);
            scenarioStep.AddSingleGoal(scenarioAccomplishedTriggerDialog11);

			ScenarioGoalAccomplishedTrigger scenarioAccomplishedTriggerDialog12 = new ScenarioGoalAccomplishedTrigger(gameEntryTrigger: scenarioAccomplishedTriggerDialog11, isDispensableGoal: true, isFirstPersonGoal: true, isAnnexGoal: true, dialogList: null);
            scenarioAccomplishedTriggerDialog12.SetParticularID(5);
			scenarioStep.AddSingleGoal(scenarioAccomplishedTriggerDialog12);

			List<Scenario.DialogDefinition> dialogListLilybaeumTaken = new List<Scenario.DialogDefinition>();
			dialogListLilybaeumTaken.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/4/1", "Dialog/Carthage/Abrial_happy", pLocalizedFullName: _carthagianVDLM.NamePath, isNPC: true));
			dialogListLilybaeumTaken.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/4/2", "Dialog/Carthage/Cedelhabal_standard", pLocalizedFullName: _carthagianHero.NamePath, isNPC: false));
			dialogListLilybaeumTaken.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/4/3", "Dialog/Carthage/Abrial_happy", pLocalizedFullName: _carthagianVDLM.NamePath, isNPC: true));
			dialogListLilybaeumTaken.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/4/4", "Dialog/NPC/Scenariste_standard", "Scenarios/AdditionnalCharacters/Writer", false));
			dialogListLilybaeumTaken.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Carthage/2/4/5", "Dialog/Carthage/Cedelhabal_standard", pLocalizedFullName: _carthagianHero.NamePath, isNPC: true));

			// Only Carthage is listed here, and the second argument is false, unlike the three
			// capital ownership goals, which pass true. Region 72 is the target, and the dialog
			// sits on this trigger itself.
			List<CivilizationType> carthageIgnoringRome = new List<CivilizationType>(new[] { CivilizationType.Carthage });
			TerritoryOwnershipTrigger lilybaeumTakenTrigger = new TerritoryOwnershipTrigger(carthageIgnoringRome, false, 72,true,true, dialogListLilybaeumTaken);
			scenarioStep.AddSingleGoal(lilybaeumTakenTrigger);

			ScenarioGoalAccomplishedTrigger scenarioAccomplishedTriggerDialog14 = new ScenarioGoalAccomplishedTrigger(gameEntryTrigger: lilybaeumTakenTrigger, isDispensableGoal: true, isFirstPersonGoal: true, isAnnexGoal: true);
            // ID 7 centres the camera on region 52. ID 8, entered from it, clears region 52 and
            // drops the Carthaginian army led by General3 there.
            scenarioAccomplishedTriggerDialog14.SetParticularID(7);
            scenarioStep.AddSingleGoal(scenarioAccomplishedTriggerDialog14);
            
			ScenarioGoalAccomplishedTrigger scenarioAccomplishedTriggerDialog13 = new ScenarioGoalAccomplishedTrigger(gameEntryTrigger: scenarioAccomplishedTriggerDialog14, isDispensableGoal: true, isFirstPersonGoal: true, isAnnexGoal: true);
            scenarioAccomplishedTriggerDialog13.SetParticularID(8);
            scenarioStep.AddSingleGoal(scenarioAccomplishedTriggerDialog13);
			#endregion

			#region Scenario Restrictor

			// Turn endded
			TurnNumberAfterGoalSwitchTrigger turn19Trigger = new TurnNumberAfterGoalSwitchTrigger(gameEntryTrigger: gameRunningTrigger, relativeTurnNumber: 19, civilizationTriggerType: PRIREREN.Enums.CivilizationType.Carthage, isDispensableGoal: true, isFirstPersonGoal: false, dialogList: null);
			// turn19Trigger is the only turn trigger added with isFirstPersonGoal false. It has no
			// dialog and no particular ID.
			scenarioStep.AddSingleGoal(turn19Trigger);

			#region Strategic event
			// Four restrictors wrap StrategicEventPullingEvent with the numbers 2, 16, 23 and 40.
			scenarioStep.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(2)));
			scenarioStep.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(16)));
			scenarioStep.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(23)));
			scenarioStep.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(40)));
			#endregion

			//Egypte
			scenarioStep.AddRestrictor(new ScenarioRestrictor(new UnitDisplacementEvent(60, 0, PRIREREN.Enums.CivilizationType.Egypte, null)));
			// Six restrictors per civilization cover displacement, split and recruit events for
			// its capital region: 60 for Egypt, 58 for Greece, 65 for Persia. Each event is
			// written once with the region first and 0 second, and once the other way round. The
			// civilization sits in the third argument for displacement and in the fourth for split
			// and recruit.
			scenarioStep.AddRestrictor(new ScenarioRestrictor(new UnitDisplacementEvent(0, 60, PRIREREN.Enums.CivilizationType.Egypte, null)));
			scenarioStep.AddRestrictor(new ScenarioRestrictor(new UnitSplitEvent(60, 0, null, PRIREREN.Enums.CivilizationType.Egypte)));
			scenarioStep.AddRestrictor(new ScenarioRestrictor(new UnitSplitEvent(0, 60, null, PRIREREN.Enums.CivilizationType.Egypte)));
			scenarioStep.AddRestrictor(new ScenarioRestrictor(new UnitRecruitEvent(0, 60, null, PRIREREN.Enums.CivilizationType.Egypte, null)));
			scenarioStep.AddRestrictor(new ScenarioRestrictor(new UnitRecruitEvent(60, 0, null, PRIREREN.Enums.CivilizationType.Egypte, null)));
			// Grece
			scenarioStep.AddRestrictor(new ScenarioRestrictor(new UnitDisplacementEvent(58, 0, PRIREREN.Enums.CivilizationType.Grece, null)));
			// Same six restrictors for Greece on region 58, its set capital and the target of the
			// Greece ownership goal.
			scenarioStep.AddRestrictor(new ScenarioRestrictor(new UnitDisplacementEvent(0, 58, PRIREREN.Enums.CivilizationType.Grece, null)));
			scenarioStep.AddRestrictor(new ScenarioRestrictor(new UnitSplitEvent(58, 0, null, PRIREREN.Enums.CivilizationType.Grece)));
			scenarioStep.AddRestrictor(new ScenarioRestrictor(new UnitSplitEvent(0, 58, null, PRIREREN.Enums.CivilizationType.Grece)));
			scenarioStep.AddRestrictor(new ScenarioRestrictor(new UnitRecruitEvent(0, 58, null, PRIREREN.Enums.CivilizationType.Grece, null)));
			scenarioStep.AddRestrictor(new ScenarioRestrictor(new UnitRecruitEvent(58, 0, null, PRIREREN.Enums.CivilizationType.Grece, null)));
			// Perse
			scenarioStep.AddRestrictor(new ScenarioRestrictor(new UnitDisplacementEvent(65, 0, PRIREREN.Enums.CivilizationType.Perse, null)));
			// Same six restrictors for Persia on region 65, its set capital and the target of the
			// Persia ownership goal.
			scenarioStep.AddRestrictor(new ScenarioRestrictor(new UnitDisplacementEvent(0, 65, PRIREREN.Enums.CivilizationType.Perse, null)));
			scenarioStep.AddRestrictor(new ScenarioRestrictor(new UnitSplitEvent(65, 0, null, PRIREREN.Enums.CivilizationType.Perse)));
			scenarioStep.AddRestrictor(new ScenarioRestrictor(new UnitSplitEvent(0, 65, null, PRIREREN.Enums.CivilizationType.Perse)));
			scenarioStep.AddRestrictor(new ScenarioRestrictor(new UnitRecruitEvent(0, 65, null, PRIREREN.Enums.CivilizationType.Perse, null)));
			scenarioStep.AddRestrictor(new ScenarioRestrictor(new UnitRecruitEvent(65, 0, null, PRIREREN.Enums.CivilizationType.Perse, null)));
			#endregion

			#region Defeat Trigger
			// The one defeat condition added here is Carthage being wiped, passed as a primary
			// goal and not an annex goal.
			CivilizationWipedTrigger carthageTrigger = new CivilizationWipedTrigger(PRIREREN.Enums.CivilizationType.Carthage, isPrimaryGoal : true,isAnnexGoal: false);
			scenarioStep.AddSingleDefeatCondition(carthageTrigger);

			//-- Commit modifications to the ScenarioSystem---
			this.AddScenarioStep(scenarioStep);
			#endregion
		}

		/// <summary>
		/// Walks the base's _accomplishedGoalsIDs in list order and runs the case for each ID. IDs
		/// with no case are ignored, and an ID that appears twice runs twice. An exception thrown
		/// by a drop check stops the walk, so later IDs in the list are not handled in that call.
		/// </summary>
		protected override void executeCallbacks(BoardRulesManager boardRulesManager)
		{
			for (int triggerID = 0; triggerID < _accomplishedGoalsIDs.Count; triggerID++)
			{

				switch (_accomplishedGoalsIDs[triggerID])
				{
					// ID 1 belongs to the Egypt ownership goal on region 60.
					case 1:
						base.markGoalAsTerminated(this._currentEnteringWindowDefinition.AnnexGoals[1], true, boardRulesManager);

						// DestroyCivilization runs only while Egypt is still a playing
						// civilization, so a repeated ID 1 does not try to remove a player that is
						// already gone.
						if (boardRulesManager.BoardState.IsPlayingCivilization(PRIREREN.Enums.CivilizationType.Egypte))
						{
							boardRulesManager.DestroyCivilization(boardRulesManager.GetPlayerForCivilization(PRIREREN.Enums.CivilizationType.Egypte));
						}
						break;
					// ID 2 belongs to the Greece ownership goal. Note the index: it marks
					// AnnexGoals[0], while ID 1 marks [1] and ID 3 marks [2].
					case 2:
						base.markGoalAsTerminated(this._currentEnteringWindowDefinition.AnnexGoals[0], true, boardRulesManager);

						if (boardRulesManager.BoardState.IsPlayingCivilization(PRIREREN.Enums.CivilizationType.Grece))
						{
							boardRulesManager.DestroyCivilization(boardRulesManager.GetPlayerForCivilization(PRIREREN.Enums.CivilizationType.Grece));
						}
						break;
					// ID 3 belongs to the Persia ownership goal on region 65, with the same guard
					// before DestroyCivilization.
					case 3:
						base.markGoalAsTerminated(this._currentEnteringWindowDefinition.AnnexGoals[2], true, boardRulesManager);

						if (boardRulesManager.BoardState.IsPlayingCivilization(PRIREREN.Enums.CivilizationType.Perse))
						{
							boardRulesManager.DestroyCivilization(boardRulesManager.GetPlayerForCivilization(PRIREREN.Enums.CivilizationType.Perse));
						}
						break;
					// ID 4, on combinativeTerritoryT18_3, needs no board action.
					case 4:
						break;
					case 5:
						// For each of regions 74, 77 and 73: remove any unit already there, build
						// a fresh Roman army of one Infanterie and one Cavalerie, check the drop,
						// visit a non-empty search location, then drop and send the drop noise.
						int[] forceReservePoint = new int[] { 74, 77, 73 };

						foreach (int pointID in forceReservePoint)
						{
							if (boardRulesManager.GetUnitForRegion(pointID) != null)
							{
								boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(pointID));
							}

							Army armyToDrop = new Army(string.Empty, PRIREREN.Enums.CivilizationType.Rome);
							armyToDrop.AddSubUnit(new SubUnits.Infanterie(PRIREREN.Enums.CivilizationType.Rome));
							armyToDrop.AddSubUnit(new SubUnits.Cavalerie(PRIREREN.Enums.CivilizationType.Rome));

							// A refused drop throws. By then the current region has already been
							// cleared, and regions earlier in the list already hold their armies.
							if (!boardRulesManager.CanDropUnitToRegion(armyToDrop, pointID))
							{
								throw new Exception("[ScenarioCarthage5_2] unknow error while dropping roman army at region: " + pointID);
							}

							// The search location is visited only when the region is a search
							// region and its special location is not empty, and this always
							// happens before DropUnit places the army.
							if (boardRulesManager.IsSearchRegion(pointID) && !boardRulesManager.BoardState.IsSpecialLocationEmpty(pointID))
							{
								boardRulesManager.BoardState.VisitSearchLocation(pointID);
							}

							boardRulesManager.DropUnit(armyToDrop, pointID);
							boardRulesManager.SendSpecialDropNoiseToVisual(68);
						}
						break;
					case 6:
						// ID 6 centres the camera on region 77 for 1.5 seconds, ahead of the ID 5
						// drop chained after it.
						boardRulesManager.SendRegionCentringCommandToVisual(ID: 77, duration: 1.5f);
						break;
					case 7:
						// ID 7 centres on region 52 ahead of the ID 8 drop there.
						boardRulesManager.SendRegionCentringCommandToVisual(ID: 52, duration: 1.5f);
						break;
					case 8:
						// Region 52 is cleared first so the Carthaginian army can be dropped into
						// it. The drop check still throws if the manager refuses.
						if (boardRulesManager.GetUnitForRegion(52) != null)
						{
							boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(52));
						}

						// Five Carthage sub-units: General3, which the Carthage VDLM list leaves
						// out, three Cavalerie and one Special.
						Army armyToDrop3 = new Army(string.Empty, PRIREREN.Enums.CivilizationType.Carthage);
						armyToDrop3.AddSubUnit(new SubUnits.General3(PRIREREN.Enums.CivilizationType.Carthage));
						armyToDrop3.AddSubUnit(new SubUnits.Cavalerie(PRIREREN.Enums.CivilizationType.Carthage));
						armyToDrop3.AddSubUnit(new SubUnits.Cavalerie(PRIREREN.Enums.CivilizationType.Carthage));
						armyToDrop3.AddSubUnit(new SubUnits.Cavalerie(PRIREREN.Enums.CivilizationType.Carthage));
						armyToDrop3.AddSubUnit(new SubUnits.Special(PRIREREN.Enums.CivilizationType.Carthage));

						if (!boardRulesManager.CanDropUnitToRegion(armyToDrop3, 52))
						{
							throw new Exception("[ScenarioCarthage5_2] unknow error while dropping famfathal army at region 52");
						}

						// Same order as the Roman drops: search location visited if present, then
						// drop, then drop noise for region 52.
						if (boardRulesManager.IsSearchRegion(52) && !boardRulesManager.BoardState.IsSpecialLocationEmpty(52))
						{
							boardRulesManager.BoardState.VisitSearchLocation(52);
						}

						boardRulesManager.DropUnit(armyToDrop3, 52);
						boardRulesManager.SendSpecialDropNoiseToVisual(52);
						break;
					case 9:
						// ID 9 centres on region 73 for 1.5 seconds, ahead of the ID 10
						// reinforcements chained after it.
						boardRulesManager.SendRegionCentringCommandToVisual(ID: 73, duration: 1.5f);
						break;
					case 10:
						// Region 73 is cleared, then the five objects held in _tmpRomanUnit go
						// into one Roman army. The ID 11 and 12 callbacks later find that army
						// through GetSubUnitUnit on these same objects. This case reads all five
						// slots, so they must still be set, not yet nulled by an ID 12 pass.
						if (boardRulesManager.GetUnitForRegion(73) != null)
						{
							boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(73));
						}

						Army armyToDrop2 = new Army(string.Empty, PRIREREN.Enums.CivilizationType.Rome);
						armyToDrop2.AddSubUnit(this._tmpRomanUnit[0]);
						armyToDrop2.AddSubUnit(this._tmpRomanUnit[1]);
						armyToDrop2.AddSubUnit(this._tmpRomanUnit[2]);
						armyToDrop2.AddSubUnit(this._tmpRomanUnit[3]);
						armyToDrop2.AddSubUnit(this._tmpRomanUnit[4]);

						// A refused drop throws after region 73 was already cleared.
						if (!boardRulesManager.CanDropUnitToRegion(armyToDrop2, 73))
						{
							throw new Exception("[ScenarioCarthage5_2] unknow error while dropping roman reinforcements at region 73");
						}

						if (boardRulesManager.IsSearchRegion(73) && !boardRulesManager.BoardState.IsSpecialLocationEmpty(73))
						{
							boardRulesManager.BoardState.VisitSearchLocation(73);
						}

						boardRulesManager.DropUnit(armyToDrop2, 73);
						boardRulesManager.SendSpecialDropNoiseToVisual(73);
						break;
					case 11:
						// 0 stands for no region found yet. The loop keeps running, but only the
						// first entry that is non-null and still attached to a unit sets the
						// region. Example: if entries 0 and 1 are null and entry 2 sits in an
						// army, the camera centres on that army's region for 0.3 seconds.
						int regionToCenter = 0;
						for (int i = 0; i < this._tmpRomanUnit.Length; i++)
						{
							if (this._tmpRomanUnit[i] != null && boardRulesManager.GetSubUnitUnit(this._tmpRomanUnit[i]) != null && regionToCenter == 0)
							{
								regionToCenter = boardRulesManager.GetRegionForUnit(boardRulesManager.GetSubUnitUnit(this._tmpRomanUnit[i]));
							}
						}
						
						// With no surviving entry, no camera command is sent.
						if (regionToCenter != 0)
						{
							boardRulesManager.SendRegionCentringCommandToVisual(regionToCenter, 0.3f);
						}
						break;
					case 12:
						// Picks the first entry still attached to a unit as the one to execute and
						// nulls its slot. Entries that are null or no longer attached are nulled
						// too, while later attached entries are kept for the next pair. Example:
						// with entry 0 detached and entries 1 to 4 attached, entry 0 is nulled,
						// entry 1 is executed and nulled, and entries 2 to 4 remain.
						SubUnit deployerUnit = null;

						for (int i = 0; i < this._tmpRomanUnit.Length; i++)
						{
							if (this._tmpRomanUnit[i] != null && boardRulesManager.GetSubUnitUnit(this._tmpRomanUnit[i]) != null)
							{
								// Only the first attached entry is taken. The check keeps later
								// attached entries out of deployerUnit and leaves their slots set.
								if (deployerUnit == null)
								{
									deployerUnit = this._tmpRomanUnit[i];
									this._tmpRomanUnit[i] = null;
								}
							}
							else
							{
								this._tmpRomanUnit[i] = null;
							}
						}

						// Execution uses 0.5 as TimeBetweenStrike and true for isFighting. Nothing
						// runs when no entry was left.
						if (deployerUnit != null)
						{
							boardRulesManager.ExecuteSubUnit(deployerUnit, TimeBetweenStrike: 0.5f, isFighting: true);
						}
						break;
					case 13:
						// Moves items 41, 42 and 45 from the Carthage VDLM inventory to the hero,
						// in that order. Each one moves only if present and only while the hero's
						// inventory is not full. Example: with room for one item and all three
						// present, 41 moves and 42 and 45 stay with the VDLM.
						int[] itemsID = new int[] { 41, 42, 45 };

						for (int i = 0; i < itemsID.Length; i++)
						{
							// Find searches by ItemID and is called again for the insert and for
							// the removal. Because the VDLM inventory is unchanged between those
							// calls, each call returns the same first matching item, so the item
							// inserted into the hero is the one removed.
							if (this._carthagianVDLM.Inventory.Find(item => item.ItemID == itemsID[i]) != null && !this._carthagianHero.IsInventoryFull())
							{
								this._carthagianHero.InsertItemInInventory(this._carthagianVDLM.Inventory.Find(item => item.ItemID == itemsID[i]));
								this._carthagianVDLM.Inventory.Remove(this._carthagianVDLM.Inventory.Find(item => item.ItemID == itemsID[i]));
							}
						}
						break;
				}
			}
		}
	}
}

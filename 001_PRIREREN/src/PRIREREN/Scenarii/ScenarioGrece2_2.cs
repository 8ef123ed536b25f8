/*
 * Sets up one scenario in a BoardRulesManager when it is constructed, and later reacts to goal IDs
 * that have been tagged. The constructor fills the shared board state with five players, their
 * cities and seven armies, and gives each civilization's VDLM five generals. It then builds the
 * entry and victory window definitions and adds four ScenarioSteps in order: an opening dialog, a
 * main step, a second branch step and a long extra dialog. The main step holds the item, travel,
 * turn-count and defeat goals. Some goals are tagged with SetParticularID values 1, 2 or 3, and
 * executeCallbacks walks _accomplishedGoalsIDs and maps those same values to changes on the entry
 * window definition. Goals refer to one another by instance, so a goal must be built before any
 * goal that uses it.
 */
using System;
using System.Collections.Generic;
using PRIREREN.SubUnits;
using PRIREREN.Enums;

namespace PRIREREN.Scenarii {
	/// <summary>
	/// Scenario grece 0 part 2.
	/// </summary>
	[System.Serializable]
	public class ScenarioGrece2_2 : Scenario	
	{
		/// <summary>
		/// Expects the board to resolve a capital for all five civilizations and to hold cities at
		/// regions 46 and 26, because each CityForRegion result is used without a null check and a
		/// missing city ends in a NullReferenceException. Everything is written into
		/// boardRulesManager.BoardState or into fields this class inherits. difficulty is only
		/// passed on to the base constructor, together with the title localization key.
		/// </summary>
		public ScenarioGrece2_2(Difficulty difficulty, BoardRulesManager boardRulesManager)
			: base(difficulty, "Scenarios/Grece/2/Title")
		{
			// The underscored fields are not declared in this class, so they are inherited from
			// Scenario. They are set before any change is made to the board.
			_startupSoundtrack = new KeyValuePair<int, int>(1,2);
			_scenarioID = 5;
			_isFreeMode = false;
			_humanCivilization = CivilizationType.Grece;
			
			//instanciate Players.
			Player greceHumanPlayer = new Player(1500,false,CivilizationType.Grece, "Grec");
			boardRulesManager.BoardState.AddPlayer(greceHumanPlayer);
			Player perseEnemyPlayer = new Player(0,true,CivilizationType.Perse, "Perse");
			boardRulesManager.BoardState.AddPlayer(perseEnemyPlayer);
			Player egypteEnemyPlayer = new Player(0,true,CivilizationType.Egypte, "Egypte");
			boardRulesManager.BoardState.AddPlayer(egypteEnemyPlayer);
			Player carthageEnemyPlayer = new Player(0,true,CivilizationType.Carthage, "Carthage");
			boardRulesManager.BoardState.AddPlayer(carthageEnemyPlayer);
			Player romeEnemyPlayer = new Player(0,true,CivilizationType.Rome, "Romain");
			boardRulesManager.BoardState.AddPlayer(romeEnemyPlayer);
			
			//instanciate cities.
			boardRulesManager.BoardState.UpdateOwner(boardRulesManager.GetCapitalForCivilization(CivilizationType.Grece),CivilizationType.Grece);
			// GetCapitalForCivilization is called again here rather than stored, so it must return
			// the same region on every call during construction.
			City cityGreceCapital = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Grece));
			cityGreceCapital.Build();cityGreceCapital.Upgrade();cityGreceCapital.Upgrade();
			cityGreceCapital.SetBuildingPresence(BuildingType.Caserne,true);
			cityGreceCapital.SetBuildingPresence(BuildingType.Tir,true);
			cityGreceCapital.SetBuildingPresence(BuildingType.Ecurie,true);
			// Any unit the board already holds at region 46 is removed before the region changes
			// hands; the unit loop further down puts armyGrece2 there. GetUnitForRegion is called
			// twice, once for the test and once for the removal, so both calls must return the
			// same unit.
			if(boardRulesManager.GetUnitForRegion(46) != null)
			{boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(46));}
			boardRulesManager.BoardState.UpdateOwner(46,CivilizationType.Grece);
			// cityGrec2 is used only for this one Build call.
			City cityGrec2 = boardRulesManager.BoardState.CityForRegion(46);
			cityGrec2.Build();
			// Same clearing for region 26, which later receives armyGrece3.
			if(boardRulesManager.GetUnitForRegion(26) != null)
			{boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(26));}
			boardRulesManager.BoardState.UpdateOwner(26,CivilizationType.Grece);
			City cityGrec3 = boardRulesManager.BoardState.CityForRegion(26);
			cityGrec3.Build();
			
			// Each enemy capital goes to its own civilization and gets one Build, with no upgrade
			// and no buildings.
			boardRulesManager.BoardState.UpdateOwner(boardRulesManager.GetCapitalForCivilization(CivilizationType.Perse),CivilizationType.Perse);
			City cityPerse = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Perse));
			cityPerse.Build();
			boardRulesManager.BoardState.UpdateOwner(boardRulesManager.GetCapitalForCivilization(CivilizationType.Egypte),CivilizationType.Egypte);
			City cityEgypte = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Egypte));
			cityEgypte.Build();
			boardRulesManager.BoardState.UpdateOwner(boardRulesManager.GetCapitalForCivilization(CivilizationType.Carthage),CivilizationType.Carthage);
			City cityCarthage = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Carthage));
			cityCarthage.Build();
			boardRulesManager.BoardState.UpdateOwner(boardRulesManager.GetCapitalForCivilization(CivilizationType.Rome),CivilizationType.Rome);
			City cityRome = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Rome));
			cityRome.Build();
			
			// These two board settings are applied after the cities exist and before any unit is
			// placed.
			boardRulesManager.DisableFirstTurn();
			boardRulesManager.SetDynamicCapitals(false);
			
			//instanciate Units.
			List<Unit> theArmies = new List<Unit>();
			// The loop below reads theRegions by index alongside theArmies, so entry i is where
			// army i is placed. Example: index 0 sends armyGrece to the Greek capital, 1 sends
			// armyGrece2 to 46, 2 sends armyGrece3 to 26, and 3 to 6 send the Perse, Egypte,
			// Carthage and Rome hero armies to their capitals.
			int[] theRegions = 
				new int[]	{
							boardRulesManager.GetCapitalForCivilization(CivilizationType.Grece), 46, 
							26, boardRulesManager.GetCapitalForCivilization(CivilizationType.Perse), 
							boardRulesManager.GetCapitalForCivilization(CivilizationType.Egypte),
							boardRulesManager.GetCapitalForCivilization(CivilizationType.Carthage),
							boardRulesManager.GetCapitalForCivilization(CivilizationType.Rome)
							};
			
			// heroGrece is kept in a variable because many later goals and dialog speakers refer
			// to this exact instance.
			Hero heroGrece = new Hero(CivilizationType.Grece);
			// "Hero "+0 joins into the string "Hero 0", and every hero army in this constructor
			// gets that same name. The two scout armies get String.Empty instead.
			Army armyGrece = new Army("Hero "+0, heroGrece.Civilization); 
			armyGrece.AddSubUnit(heroGrece);
			armyGrece.AddSubUnit(new Tir(CivilizationType.Grece));
			armyGrece.AddSubUnit(new Infanterie(CivilizationType.Grece));
			// Adding to theArmies here fixes this army's index, and so its region, in the loop
			// below.
			theArmies.Add(armyGrece);
			
			// Both extra Greek armies take their civilization from heroGrece and hold one
			// Eclaireur each.
			Army armyGrece2 = new Army(String.Empty, heroGrece.Civilization);
			armyGrece2.AddSubUnit(new Eclaireur(CivilizationType.Grece));
			theArmies.Add(armyGrece2);
			
			Army armyGrece3 = new Army(String.Empty, heroGrece.Civilization);
			armyGrece3.AddSubUnit(new Eclaireur(CivilizationType.Grece));
			theArmies.Add(armyGrece3);
			
			// Each enemy army holds only its hero, with no other sub-units.
			Hero heroPerse = new Hero(CivilizationType.Perse);
			Army armyPerse = new Army("Hero "+0, heroPerse.Civilization); 
			armyPerse.AddSubUnit(heroPerse);
			theArmies.Add(armyPerse);
			
			Hero heroEgypte = new Hero(CivilizationType.Egypte);
			Army armyEgypte = new Army("Hero "+0, heroEgypte.Civilization); 
			armyEgypte.AddSubUnit(heroEgypte);
			theArmies.Add(armyEgypte);
			
			Hero heroCarthage = new Hero(CivilizationType.Carthage);
			Army armyCarthage= new Army("Hero "+0, heroCarthage.Civilization); 
			armyCarthage.AddSubUnit(heroCarthage);
			theArmies.Add(armyCarthage);
			
			Hero heroRome = new Hero(CivilizationType.Rome);
			// Unlike the other hero armies, this one takes its civilization from romeEnemyPlayer
			// rather than from its hero.
			Army armyRome= new Army("Hero "+0, romeEnemyPlayer.Civilization); 
			armyRome.AddSubUnit(heroRome);
			theArmies.Add( armyRome);
			
			// The loop bound comes from theArmies.Count, so theRegions must hold at least as many
			// entries. An army added without a matching region raises IndexOutOfRangeException.
			// Both arrays now hold seven entries.
			for(int i = 0;i < theArmies.Count; ++i)
			{
				boardRulesManager.BoardState.AddUnit(theArmies[i], theRegions[i]);
			}
			
			// Each civilization's VDLM is found through the region MapInfo returns for it. Each
			// one then gets General0 through General4, five entries in that order.
			VDLM vdlmGrece = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Grece));
			vdlmGrece.GeneralToSoldList.Add(new General0(CivilizationType.Grece));
			vdlmGrece.GeneralToSoldList.Add(new General1(CivilizationType.Grece));
			vdlmGrece.GeneralToSoldList.Add(new General2(CivilizationType.Grece));
			// general3Grece is kept in a variable because the turn-30 dialog further down uses its
			// NamePath as the speaker.
			General3 general3Grece = new General3(CivilizationType.Grece);
			vdlmGrece.GeneralToSoldList.Add(general3Grece);
			vdlmGrece.GeneralToSoldList.Add(new General4(CivilizationType.Grece));
			
			VDLM vdlmPerse = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Perse));
			vdlmPerse.GeneralToSoldList.Add(new General0(CivilizationType.Perse));
			vdlmPerse.GeneralToSoldList.Add(new General1(CivilizationType.Perse));
			vdlmPerse.GeneralToSoldList.Add(new General2(CivilizationType.Perse));
			vdlmPerse.GeneralToSoldList.Add(new General3(CivilizationType.Perse));
			vdlmPerse.GeneralToSoldList.Add(new General4(CivilizationType.Perse));
			
			VDLM vdlmEgypte = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Egypte));
			vdlmEgypte.GeneralToSoldList.Add(new General0(CivilizationType.Egypte));
			vdlmEgypte.GeneralToSoldList.Add(new General1(CivilizationType.Egypte));
			vdlmEgypte.GeneralToSoldList.Add(new General2(CivilizationType.Egypte));
			vdlmEgypte.GeneralToSoldList.Add(new General3(CivilizationType.Egypte));
			vdlmEgypte.GeneralToSoldList.Add(new General4(CivilizationType.Egypte));
			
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
			
			// The window definitions show one dispensable goal and one main goal. The same two
			// list variables are passed to both the entry window and the victory window.
			List<VisualGoalContainer> dispensibleVisualGoalDisplayList = new List<VisualGoalContainer>();
			dispensibleVisualGoalDisplayList.Add(new VisualGoalContainer("Scenarios/Grece/2/DispensableObjective/1",false,4000));
			
			List<VisualGoalContainer> displayAnnexGoalsList = new List<VisualGoalContainer>();
			displayAnnexGoalsList.Add(new VisualGoalContainer("Scenarios/Grece/2/MainObjective",false,0));
			// The entry window starts with the first failure message key. executeCallbacks
			// replaces MissionFailureDisplay with the FailureMessage2 key when ID 2 is reported.
			_currentEnteringWindowDefinition = 
				new QuestWindowDefinition(MissionTitleLocalizationID, 
				                          "Scenarios/Grece/2/Annex",
				                          "Windows/InGameCampaignWindows/Grece/visual_2",
				                          displayAnnexGoalsList,
				                          dispensibleVisualGoalDisplayList,
				                          "Scenarios/Grece/2/FailureMessage");
			// The victory window reuses the same visual path as the entry window.
			_victoryWindowDefinition = 
				new MissionClearedWindowDefinition("Windows/InGameCampaignWindows/Grece/visual_2",
				                                   "Scenarios/Dialog/Grece/2/Victory",
				                                   displayAnnexGoalsList,
				                                   dispensibleVisualGoalDisplayList);
			
			#region goal stepping
			
			//etape0
			ScenarioStep theScenarioStepForPreDialog = new ScenarioStep();
			// The opening step holds a single GameRunningTrigger that carries this three-line
			// dialog.
			List<DialogDefinition> dialogDefForPreDialog = new List<DialogDefinition>();
			
			// In most lists the flag is passed as it is for lines spoken by vdlmGrece or the
			// assassin, and negated for lines spoken by heroGrece. The extra dialog step at the
			// end reverses this, so heroGrece lines get true there.
			bool keyboardPicForPreDialog = true;
			
			dialogDefForPreDialog.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/1/1", "Dialog/Grece/Porkous_hurry", vdlmGrece.NamePath, keyboardPicForPreDialog));
			
			dialogDefForPreDialog.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/1/2", "Dialog/Grece/Vival_interrogative",heroGrece.NamePath, !keyboardPicForPreDialog));
			dialogDefForPreDialog.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/1/3", "Dialog/Grece/Porkous_hurry", vdlmGrece.NamePath, keyboardPicForPreDialog));
			theScenarioStepForPreDialog.AddSingleGoal(new GameRunningTrigger(true,false, dialogDefForPreDialog));
			// Steps are added in the order they are built, so this opening step comes first.
			AddScenarioStep(theScenarioStepForPreDialog);
			
			//etape pour dispensables.
			ScenarioStep theScenarioStep0 = new ScenarioStep();
			// All four TurnNumberAfterGoalSwitchTrigger goals in this step count from this one
			// instance, so they share a single start point.
			GameRunningTrigger gameHasBeenStartedEvt = new GameRunningTrigger(true,false,null);
			theScenarioStep0.AddSingleGoal(gameHasBeenStartedEvt);
			
			List<DialogDefinition> dialogDefList2 = new List<DialogDefinition>();
			dialogDefList2.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/26/1", "Dialog/Grece/Assassin_happy","Grece/Assassin/Name", keyboardPicForPreDialog));
			dialogDefList2.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/26/2", "Dialog/Grece/Vival_sad", heroGrece.NamePath, !keyboardPicForPreDialog));
			dialogDefList2.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/26/3", "Dialog/Grece/Assassin_happy","Grece/Assassin/Name", keyboardPicForPreDialog));
			dialogDefList2.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/26/4", "Dialog/Grece/Assassin_happy","Grece/Assassin/Name", keyboardPicForPreDialog));
			dialogDefList2.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/26/5", "Dialog/Grece/Vival_sad", heroGrece.NamePath, !keyboardPicForPreDialog));
			dialogDefList2.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/26/6", "Dialog/Grece/Assassin_happy","Grece/Assassin/Name", keyboardPicForPreDialog));
			// Tagged with ID 1, which executeCallbacks handles by marking the entry window's first
			// annex goal as terminated. The six-line dialog alternates between the assassin name
			// key and heroGrece.
			ScenarioGoal accomplishAssassinRecruitment = new UnitTypeRecruitMeter(1,typeof(Assassin),CivilizationType.Grece, true,true, dialogDefList2);
			accomplishAssassinRecruitment.SetParticularID(1);
			theScenarioStep0.AddSingleGoal(accomplishAssassinRecruitment);
			
			List<DialogDefinition> dialogDefList3 = new List<DialogDefinition>();
			dialogDefList3.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/2/1", "Dialog/Grece/Porkous_standard", vdlmGrece.NamePath, keyboardPicForPreDialog));	
			// Tied to the heroGrece instance itself, cast to SubUnit, with 1 as the first
			// argument.
			ScenarioGoal accomplishHeroReach = new SpecificSubUnitStepMeter(1, heroGrece as SubUnit, true, true, dialogDefList3);
			theScenarioStep0.AddSingleGoal(accomplishHeroReach);
			
			List<DialogDefinition> dialogDefList4 = new List<DialogDefinition>();
			dialogDefList4.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/13/1", "Dialog/Grece/Porkous_standard", vdlmGrece.NamePath, keyboardPicForPreDialog));	
			
			List<DialogDefinition> dialogDefList5 = new List<DialogDefinition>();
			dialogDefList5.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/10/1", "Dialog/Grece/Porkous_hurry", vdlmGrece.NamePath, keyboardPicForPreDialog));	
			
			// Region 59 gets a pair of triggers for heroGrece that differ only in the third
			// argument and the dialog: true with key 13/1, false with key 10/1. Regions 54 and 74
			// below repeat this pattern, with 14/1 and 11/1 for 54, and 15/1 and 12/1 for 74.
			theScenarioStep0.AddSingleGoal(new SpecialLocationReachingWithSpecificSubUnitSwitchTrigger(heroGrece,CivilizationType.Grece,
			                                                                                           true, 59, true, true, 
			                                                                                           dialogDefList4));
			theScenarioStep0.AddSingleGoal(new SpecialLocationReachingWithSpecificSubUnitSwitchTrigger(heroGrece,CivilizationType.Grece, 
			                                                                                           false, 59, true, true, 
			                                                                                          dialogDefList5));	
			
			List<DialogDefinition> dialogDefList6 = new List<DialogDefinition>();
			dialogDefList6.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/16/1", "Dialog/Grece/Porkous_happy", vdlmGrece.NamePath, keyboardPicForPreDialog));	
			// Watches heroGrece holding item 35. Items 30 and 11 follow with the same argument
			// pattern, each with its own dialog.
			ScenarioGoal accomplishHeroPosItem1 = new ItemPossessionTrigger(35, heroGrece as SubUnit, 
			                                                                CivilizationType.Grece, true,true, false, dialogDefList6);	
			theScenarioStep0.AddSingleGoal(accomplishHeroPosItem1);	
			
			List<DialogDefinition> dialogDefList7 = new List<DialogDefinition>();
			dialogDefList7.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/14/1", "Dialog/Grece/Porkous_hurry", vdlmGrece.NamePath, keyboardPicForPreDialog));	
			
			List<DialogDefinition> dialogDefList8 = new List<DialogDefinition>();
			dialogDefList8.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/11/1", "Dialog/Grece/Porkous_standard", vdlmGrece.NamePath, keyboardPicForPreDialog));	
			
			theScenarioStep0.AddSingleGoal(new SpecialLocationReachingWithSpecificSubUnitSwitchTrigger(heroGrece,CivilizationType.Grece, 
			                                                                                           true, 54, true, true, 
			                                                                                           dialogDefList7));
			theScenarioStep0.AddSingleGoal(new SpecialLocationReachingWithSpecificSubUnitSwitchTrigger(heroGrece,CivilizationType.Grece, 
			                                                                                           false, 54, true, true, 
			                                                                                          dialogDefList8));	
			
				
			List<DialogDefinition> dialogDefList9 = new List<DialogDefinition>();
			dialogDefList9.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/17/1", "Dialog/Grece/Porkous_happy", vdlmGrece.NamePath, keyboardPicForPreDialog));	
			dialogDefList9.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/17/2", "Dialog/Grece/Vival_sad", heroGrece.NamePath, false));
			dialogDefList9.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/17/3", "Dialog/Grece/Porkous_standard", vdlmGrece.NamePath, keyboardPicForPreDialog));	
			ScenarioGoal accomplishHeroPosItem2 = new ItemPossessionTrigger(30, heroGrece as SubUnit, 
			                                                                CivilizationType.Grece, true,true, false, dialogDefList9);	
			theScenarioStep0.AddSingleGoal(accomplishHeroPosItem2);	
			
			
			List<DialogDefinition> dialogDefList10 = new List<DialogDefinition>();
			dialogDefList10.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/15/1", "Dialog/Grece/Porkous_standard", vdlmGrece.NamePath, keyboardPicForPreDialog));	
			
			List<DialogDefinition> dialogDefList11 = new List<DialogDefinition>();
			dialogDefList11.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/12/1", "Dialog/Grece/Porkous_standard", vdlmGrece.NamePath, keyboardPicForPreDialog));	
			
			theScenarioStep0.AddSingleGoal(new SpecialLocationReachingWithSpecificSubUnitSwitchTrigger(heroGrece,CivilizationType.Grece, 
			                                                                                           true, 74, true, true, 
			                                                                                           dialogDefList10));
			theScenarioStep0.AddSingleGoal(new SpecialLocationReachingWithSpecificSubUnitSwitchTrigger(heroGrece,CivilizationType.Grece, 
			                                                                                           false, 74, true, true, 
			                                                                                          dialogDefList11));	
			
			
			List<DialogDefinition> dialogDefList12 = new List<DialogDefinition>();
			dialogDefList12.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/18/1", "Dialog/Grece/Porkous_happy", vdlmGrece.NamePath, keyboardPicForPreDialog));	
			ScenarioGoal accomplishHeroPosItem4 = new ItemPossessionTrigger(11, heroGrece as SubUnit, 
			                                                                CivilizationType.Grece, true,true, false, dialogDefList12);	
			theScenarioStep0.AddSingleGoal(accomplishHeroPosItem4);			

			
			// These three lists are built early but used only by the combined triggers further
			// down: 13 for item 30, 14 for item 11, 15 for item 35.
			List<DialogDefinition> dialogDefList13 = new List<DialogDefinition>();
			dialogDefList13.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/6/1", "Dialog/Grece/Porkous_standard", vdlmGrece.NamePath, keyboardPicForPreDialog));	
			dialogDefList13.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/6/2", "Dialog/Grece/Vival_interrogative", heroGrece.NamePath, true));
			dialogDefList13.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/6/3", "Dialog/Grece/Porkous_hurry", vdlmGrece.NamePath, keyboardPicForPreDialog));	
			
			List<DialogDefinition> dialogDefList14 = new List<DialogDefinition>();
			dialogDefList14.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/7/1", "Dialog/Grece/Porkous_standard", vdlmGrece.NamePath, keyboardPicForPreDialog));	
			
			List<DialogDefinition> dialogDefList15 = new List<DialogDefinition>();
			dialogDefList15.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/4/1", "Dialog/Grece/Porkous_happy", vdlmGrece.NamePath, keyboardPicForPreDialog));	
			dialogDefList15.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/4/2", "Dialog/Grece/Vival_interrogative", heroGrece.NamePath, !keyboardPicForPreDialog));
			dialogDefList15.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/4/3", "Dialog/Grece/Porkous_hurry", vdlmGrece.NamePath, keyboardPicForPreDialog));	
			
			// This five-line dialog belongs to allItemsAreTaken.
			List<DialogDefinition> dialogDefListFinal = new List<DialogDefinition>();
			dialogDefListFinal.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/8/1", "Dialog/Grece/Porkous_happy", vdlmGrece.NamePath, keyboardPicForPreDialog));	
			dialogDefListFinal.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/8/2", "Dialog/Grece/Vival_interrogative", vdlmGrece.NamePath, !keyboardPicForPreDialog));
			dialogDefListFinal.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/8/3", "Dialog/Grece/Porkous_hurry", vdlmGrece.NamePath, keyboardPicForPreDialog));	
			dialogDefListFinal.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/8/4", "Dialog/Grece/Vival_interrogative", vdlmGrece.NamePath, !keyboardPicForPreDialog));
			dialogDefListFinal.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/8/5", "Dialog/Grece/Porkous_interrogative", vdlmGrece.NamePath, keyboardPicForPreDialog));	
			
			// Three trade switches, one each for items 30, 11 and 35, built with true and no
			// dialog. They are added as goals and are also passed into the combined triggers
			// below, so they must exist before those triggers are built.
			ScenarioSwitch thiraItemTaken = new ScenarioSwitch(new ItemTradingEvent(30,true),true,null);
			theScenarioStep0.AddSingleGoal(thiraItemTaken);
			ScenarioSwitch demetreItemTaken = new ScenarioSwitch(new ItemTradingEvent(11,true),true,null);
			theScenarioStep0.AddSingleGoal(demetreItemTaken);
			ScenarioSwitch formionItemTaken = new ScenarioSwitch(new ItemTradingEvent(35,true),true,null);
			theScenarioStep0.AddSingleGoal(formionItemTaken);
			
			// Each CombinativeAccomplishedGoalsTrigger takes two goals, each with a flag, so three
			// items need two levels. DFGoalsAreTaken joins the switches for items 11 and 35.
			// allItemsAreTaken joins DFGoalsAreTaken with the item 30 switch and carries the final
			// dialog.
			CombinativeAccomplishedGoalsTrigger DFGoalsAreTaken = new CombinativeAccomplishedGoalsTrigger(demetreItemTaken,true,
			                                                                                              formionItemTaken,true, 
			                                                                                               true,true, true, null);
			// DFGoalsAreTaken is added as a goal of its own and is also the first input of
			// allItemsAreTaken.
			theScenarioStep0.AddSingleGoal(DFGoalsAreTaken);
			
			CombinativeAccomplishedGoalsTrigger allItemsAreTaken = new CombinativeAccomplishedGoalsTrigger(DFGoalsAreTaken,true,
			                                                                                               thiraItemTaken,true, 
			                                                                                               true,true, false, dialogDefListFinal);
			// Among the combined triggers, only allItemsAreTaken passes false as the seventh
			// argument; the others pass true.
			theScenarioStep0.AddSingleGoal(allItemsAreTaken);			
			
			// Each of these three triggers pairs allItemsAreTaken, flagged false, with one item
			// switch, flagged true, and carries its own dialog. Because all three refer to
			// allItemsAreTaken, it must be built first.
			CombinativeAccomplishedGoalsTrigger thiraTakenNotAll = new CombinativeAccomplishedGoalsTrigger(allItemsAreTaken,false,
			                                                                                               thiraItemTaken,true, 
			                                                                                               true,true, true, dialogDefList13);
			theScenarioStep0.AddSingleGoal(thiraTakenNotAll);
			
			CombinativeAccomplishedGoalsTrigger formionTakenNotAll = new CombinativeAccomplishedGoalsTrigger(allItemsAreTaken,false,
			                                                                                                 formionItemTaken,true, 
			                                                                                                 true,true, true, dialogDefList15);
			theScenarioStep0.AddSingleGoal(formionTakenNotAll);
				
			CombinativeAccomplishedGoalsTrigger demetreTakenNotAll = new CombinativeAccomplishedGoalsTrigger(allItemsAreTaken,false,
			                                                                                                 demetreItemTaken,true, 
			                                                                                                 true,true, true, dialogDefList14);
			theScenarioStep0.AddSingleGoal(demetreTakenNotAll);
			
			List<DialogDefinition> dialogDefList16 = new List<DialogDefinition>();
			dialogDefList16.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/3/1", "Dialog/Grece/Porkous_happy", vdlmGrece.NamePath, keyboardPicForPreDialog));	
			
			// Items 35, 30 and 11 each get a bring-back trigger to region 7 for heroGrece. The
			// eighth argument is false for item 35 and true for the other two.
			theScenarioStep0.AddSingleGoal(new ItemsBroughtBackAtRegionTrigger(35,
			                                                                   7,
			                                                                   false,CivilizationType.Grece,  heroGrece as SubUnit,  true,  true,false, dialogDefList16));
			List<DialogDefinition> dialogDefList17 = new List<DialogDefinition>();
			dialogDefList17.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/5/1", "Dialog/Grece/Porkous_happy", vdlmGrece.NamePath, keyboardPicForPreDialog));	
			
			theScenarioStep0.AddSingleGoal(new ItemsBroughtBackAtRegionTrigger(30,
			                                                                   7,
			                                                                   false,CivilizationType.Grece,  heroGrece as SubUnit,  true,  true, true , dialogDefList17));
			
			List<DialogDefinition> dialogDefList18 = new List<DialogDefinition>();
			dialogDefList18.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/28/1", "Dialog/Grece/Porkous_happy", vdlmGrece.NamePath, keyboardPicForPreDialog));	
			dialogDefList18.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/28/2", "Dialog/Grece/Vival_interrogative", heroGrece.NamePath, !keyboardPicForPreDialog));
			dialogDefList18.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/28/3", "Dialog/Grece/Porkous_hurry", vdlmGrece.NamePath, keyboardPicForPreDialog));	
			theScenarioStep0.AddSingleGoal(new ItemsBroughtBackAtRegionTrigger(11,
			                                                                   7,
			                                                                   false,CivilizationType.Grece,  heroGrece as SubUnit,  true,  true,true, dialogDefList18));
			
			List<DialogDefinition> dialogDefList19 = new List<DialogDefinition>();
			dialogDefList19.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/22/1", "Dialog/Grece/Porkous_hurry", vdlmGrece.NamePath, keyboardPicForPreDialog));	
			
			// The four turn triggers count from gameHasBeenStartedEvt with 15, 20, 25 and 30. Only
			// the turn-30 trigger passes false as its fourth argument, and its line uses
			// general3Grece's name.
			theScenarioStep0.AddSingleGoal(new TurnNumberAfterGoalSwitchTrigger(gameHasBeenStartedEvt,15,CivilizationType.Grece,true,true, dialogDefList19));
			
			List<DialogDefinition> dialogDefList20 = new List<DialogDefinition>();
			dialogDefList20.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/23/1", "Dialog/Grece/Porkous_hurry", vdlmGrece.NamePath, keyboardPicForPreDialog));	
			
			theScenarioStep0.AddSingleGoal(new TurnNumberAfterGoalSwitchTrigger(gameHasBeenStartedEvt,
			                                                                   20,CivilizationType.Grece,
			                                                                   true,true, dialogDefList20));		
			
			List<DialogDefinition> dialogDefList21 = new List<DialogDefinition>();
			dialogDefList21.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/24/1", "Dialog/Grece/Porkous_hurry", vdlmGrece.NamePath, keyboardPicForPreDialog));	
			
			theScenarioStep0.AddSingleGoal(new TurnNumberAfterGoalSwitchTrigger(gameHasBeenStartedEvt,
			                                                                   25,CivilizationType.Grece,
			                                                                   true,true, dialogDefList21));			
			List<DialogDefinition> dialogDefList22 = new List<DialogDefinition>();
			dialogDefList22.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/25/1", "Dialog/Grece/General3_standard",general3Grece.NamePath, !keyboardPicForPreDialog));	
			
			theScenarioStep0.AddSingleGoal(new TurnNumberAfterGoalSwitchTrigger(gameHasBeenStartedEvt,
			                                                                   30,CivilizationType.Grece,
			                                                                   false,true, dialogDefList22));		
			
			List<DialogDefinition> dialogDefList23 = new List<DialogDefinition>();
			dialogDefList23.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/9/1", "Dialog/Grece/Porkous_hurry", vdlmGrece.NamePath, keyboardPicForPreDialog));	
			// Transport switch for heroGrece with 0 as second argument and region 7, the same
			// region as the bring-back targets.
			theScenarioStep0.AddSingleGoal(new ItemTransportationSwitch(heroGrece as SubUnit,0,7, true, null, true, dialogDefList23));
			
			// Two OR lists of defeat conditions are filled side by side. Each starts with its own
			// CivilizationWipedTrigger for Grece. For every watched switch, the switch itself (ID
			// 2) goes into defeatConditionList, and a matching negative
			// ScenarioGoalAccomplishedTrigger (ID 3) goes into lastStandRecoveredList. That gives
			// seven entries per list: 1 + 3 destruction + 3 recuperator.
			List<ScenarioGoal> defeatConditionList = new List<ScenarioGoal>(), lastStandRecoveredList = new List<ScenarioGoal>();
			defeatConditionList.Add(new CivilizationWipedTrigger(CivilizationType.Grece, false, false, null));
			// A separate instance is created rather than adding the one above to both lists.
			lastStandRecoveredList.Add(new CivilizationWipedTrigger(CivilizationType.Grece, false, false, null));
			List<DialogDefinition> destrDialogForm = new List<DialogDefinition>();
			destrDialogForm.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/19/1", "Dialog/Grece/Porkous_standard", vdlmGrece.NamePath, keyboardPicForPreDialog));

			// Each destruction switch is referenced three times: as a defeat condition with ID 2,
			// by a positive ScenarioGoalAccomplishedTrigger with dialog that is added as a step
			// goal, and by a negative one with no dialog and ID 3. Items 30 and 11 below follow
			// the same pattern.
			ScenarioSwitch formDestr = new ScenarioSwitch(new ItemDestructionEvent(35), false, null);
			formDestr.SetParticularID(2);
			defeatConditionList.Add(formDestr);
			// The positive and negative triggers differ only in the fourth argument, true here and
			// false in the next one, and in the dialog.
			ScenarioGoalAccomplishedTrigger resultSwitchDestructionFormPos = new ScenarioGoalAccomplishedTrigger(formDestr, true, true, true, destrDialogForm);
			theScenarioStep0.AddSingleGoal(resultSwitchDestructionFormPos);
			ScenarioGoalAccomplishedTrigger resultSwitchDestructionFormNeg = new ScenarioGoalAccomplishedTrigger(formDestr, true, true, false, null);
			resultSwitchDestructionFormNeg.SetParticularID(3);
			lastStandRecoveredList.Add(resultSwitchDestructionFormNeg);	
			
			List<DialogDefinition> destrDialogDemetre = new List<DialogDefinition>();
			destrDialogDemetre.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/20/1", "Dialog/Grece/Porkous_standard", vdlmGrece.NamePath, keyboardPicForPreDialog));

			// Same three-way pattern for item 30, with dialog key 20/1.
			ScenarioSwitch demetreDestr = new ScenarioSwitch(new ItemDestructionEvent(30), false, null);
			demetreDestr.SetParticularID(2);
			defeatConditionList.Add(demetreDestr);
			ScenarioGoalAccomplishedTrigger resultSwitchDestructionDemetrePos = new ScenarioGoalAccomplishedTrigger(demetreDestr, true, true, true, destrDialogDemetre);
			theScenarioStep0.AddSingleGoal(resultSwitchDestructionDemetrePos);
			ScenarioGoalAccomplishedTrigger resultSwitchDestructionDemetreNeg = new ScenarioGoalAccomplishedTrigger(demetreDestr, true, true, false, null);
			resultSwitchDestructionDemetreNeg.SetParticularID(3);
			lastStandRecoveredList.Add(resultSwitchDestructionDemetreNeg);			
				
			List<DialogDefinition> destrDialogThira = new List<DialogDefinition>();
			destrDialogThira.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/21/1", "Dialog/Grece/Porkous_hurry", vdlmGrece.NamePath, keyboardPicForPreDialog));

			// Same three-way pattern for item 11, with dialog key 21/1.
			ScenarioSwitch thiraDestr = new ScenarioSwitch(new ItemDestructionEvent(11), false, null);
			thiraDestr.SetParticularID(2);
			defeatConditionList.Add(thiraDestr);
			ScenarioGoalAccomplishedTrigger resultSwitchDestructionThiraPos = new ScenarioGoalAccomplishedTrigger(thiraDestr, true, true, true, destrDialogThira);
			theScenarioStep0.AddSingleGoal(resultSwitchDestructionThiraPos);
			ScenarioGoalAccomplishedTrigger resultSwitchDestructionThiraNeg = new ScenarioGoalAccomplishedTrigger(thiraDestr, true, true, false, null);
			resultSwitchDestructionThiraNeg.SetParticularID(3);
			lastStandRecoveredList.Add(resultSwitchDestructionThiraNeg);			
			
			List<DialogDefinition> dialogDefList = new List<DialogDefinition>();
			dialogDefList.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/19/1", "Dialog/Grece/Porkous_standard", vdlmGrece.NamePath, keyboardPicForPreDialog));	
			// The recuperator switches repeat the destruction pattern for items 35, 30 and 11 and
			// reuse the same dialog keys: 19/1 for item 35, 20/1 for 30 and 21/1 for 11.
			ScenarioSwitch itemTestSwPos = new ImmuableItemRecuperatorSwitch(heroGrece as SubUnit, CivilizationType.Grece, 35, false, null, false, null);
			itemTestSwPos.SetParticularID(2);
			defeatConditionList.Add(itemTestSwPos);
			ScenarioGoalAccomplishedTrigger resultance = new ScenarioGoalAccomplishedTrigger(itemTestSwPos, true, true, true, dialogDefList);
			theScenarioStep0.AddSingleGoal(resultance);
			ScenarioGoalAccomplishedTrigger resultNega = new ScenarioGoalAccomplishedTrigger(itemTestSwPos, true, true, false, null);
			resultNega.SetParticularID(3);
			lastStandRecoveredList.Add(resultNega);	
			
			List<DialogDefinition> dialogDefListRecup2 = new List<DialogDefinition>();
			dialogDefListRecup2.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/20/1", "Dialog/Grece/Porkous_standard", vdlmGrece.NamePath, keyboardPicForPreDialog));
			
			// Same recuperator pattern for item 30.
			ScenarioSwitch itemTestSw2Pos = new ImmuableItemRecuperatorSwitch(heroGrece as SubUnit, CivilizationType.Grece, 30, false, null, false, null);
			itemTestSw2Pos.SetParticularID(2);
			defeatConditionList.Add(itemTestSw2Pos);
			ScenarioGoalAccomplishedTrigger resultance2 = new ScenarioGoalAccomplishedTrigger(itemTestSw2Pos, true, true, true, dialogDefListRecup2);
			theScenarioStep0.AddSingleGoal(resultance2);
			ScenarioGoalAccomplishedTrigger resultNega2 = new ScenarioGoalAccomplishedTrigger(itemTestSw2Pos, true, true, false, null);
			resultNega2.SetParticularID(3);		
			lastStandRecoveredList.Add(resultNega2);	
			
			List<DialogDefinition> dialogDefListRecup3 = new List<DialogDefinition>();
			dialogDefListRecup3.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/21/1", "Dialog/Grece/Porkous_hurry", vdlmGrece.NamePath, keyboardPicForPreDialog));				
			
			// Same recuperator pattern for item 11.
			ScenarioSwitch itemTestSw3Pos = new ImmuableItemRecuperatorSwitch(heroGrece as SubUnit, CivilizationType.Grece, 11, false, null, false, null);
			itemTestSw3Pos.SetParticularID(2);
			defeatConditionList.Add(itemTestSw3Pos);
			ScenarioGoalAccomplishedTrigger resultance3 = new ScenarioGoalAccomplishedTrigger(itemTestSw3Pos, true, true, true, dialogDefListRecup3);
			theScenarioStep0.AddSingleGoal(resultance3);
			ScenarioGoalAccomplishedTrigger resultNega3 = new ScenarioGoalAccomplishedTrigger(itemTestSw3Pos, true, true, false, null);
			resultNega3.SetParticularID(3);	
			lastStandRecoveredList.Add(resultNega3);	
			
			
			// Each list is passed as its own OR list, and only after all its entries have been
			// added.
			theScenarioStep0.AddDefeatConditionORList(defeatConditionList);
			theScenarioStep0.AddDefeatConditionORList(lastStandRecoveredList);	
			// Restrictors with pulling-event IDs 2, 16, 23 and 40. The branch step below uses the
			// same four IDs, so the two steps need to be changed together.
			theScenarioStep0.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(2)));
			theScenarioStep0.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(16)));
			theScenarioStep0.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(23)));	
			theScenarioStep0.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(40)));

			// The main step is added second, after the opening dialog step.
			AddScenarioStep(theScenarioStep0);
			
			#region decoy steps.
			
			//etape1: items.
			ScenarioStep theScenarioStep1 = new ScenarioStep();
			// The branch step builds its own start trigger rather than reusing
			// gameHasBeenStartedEvt, and its turn-5 trigger counts from this new instance.
			GameRunningTrigger gameHasBeenStartedEvtBranch = 
				new GameRunningTrigger(true,false,null);
			
			theScenarioStep1.AddSingleGoal(gameHasBeenStartedEvtBranch);
			
			theScenarioStep1.AddSingleGoal(new TurnNumberAfterGoalSwitchTrigger(gameHasBeenStartedEvtBranch,5,CivilizationType.Grece,
			                                                                    true, false, null));			
			// Presence of heroGrece at territory 7, the same region the main step uses as its
			// bring-back target.
			theScenarioStep1.AddSingleGoal(new SubUnitPresenceAtTerritoryTrigger(heroGrece as SubUnit,CivilizationType.Grece,
			                                                                    7, false, false, false, null));
			// This step's recruit meter also carries ID 1, so case 1 in executeCallbacks handles
			// it as well as the main step's meter.
			ScenarioGoal assRecruitmentSw1 = new UnitTypeRecruitMeter(1,typeof(Assassin),CivilizationType.Grece, 
			                                                                  true, true, null);
			assRecruitmentSw1.SetParticularID(1);
			theScenarioStep1.AddSingleGoal(assRecruitmentSw1);
			// This step has only one defeat condition and no item watchers.
			theScenarioStep1.AddSingleDefeatCondition(new CivilizationWipedTrigger(CivilizationType.Grece, 
			                                                                    false,false,null));

			theScenarioStep1.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(2)));
			theScenarioStep1.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(16)));
			theScenarioStep1.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(23)));
			theScenarioStep1.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(40)));
		
			AddScenarioStep(theScenarioStep1);
			#endregion
			#region additional dialogs
			
			// The last step holds a ten-line exchange that alternates between heroGrece and
			// vdlmGrece.
			ScenarioStep theScenarioStepExtraDialogGeneral3 = new ScenarioStep();
			List<DialogDefinition> dialogDefListGeneral3 = new List<DialogDefinition>();
			dialogDefListGeneral3.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/27/1", "Dialog/Grece/Vival_standard",
			                                               heroGrece.NamePath, keyboardPicForPreDialog));
			dialogDefListGeneral3.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/27/2", "Dialog/Grece/Porkous_standard",
			                                               vdlmGrece.NamePath, !keyboardPicForPreDialog));
			dialogDefListGeneral3.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/27/3", "Dialog/Grece/Vival_sad",
			                                               heroGrece.NamePath, keyboardPicForPreDialog));
			dialogDefListGeneral3.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/27/4", "Dialog/Grece/Porkous_standard",
			                                               vdlmGrece.NamePath, !keyboardPicForPreDialog));
			dialogDefListGeneral3.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/27/5", "Dialog/Grece/Vival_interrogative",
			                                               heroGrece.NamePath, keyboardPicForPreDialog));
			dialogDefListGeneral3.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/27/6", "Dialog/Grece/Porkous_standard",
			                                               vdlmGrece.NamePath, !keyboardPicForPreDialog));
			dialogDefListGeneral3.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/27/7", "Dialog/Grece/Vival_interrogative",
			                                               heroGrece.NamePath, keyboardPicForPreDialog));
			dialogDefListGeneral3.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/27/8", "Dialog/Grece/Porkous_standard",
			                                               vdlmGrece.NamePath, !keyboardPicForPreDialog));
			dialogDefListGeneral3.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/27/9", "Dialog/Grece/Vival_interrogative",
			                                               heroGrece.NamePath, keyboardPicForPreDialog));
			dialogDefListGeneral3.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/27/10", "Dialog/Grece/Porkous_standard",
			                                               vdlmGrece.NamePath, !keyboardPicForPreDialog));
			
			
			// The dialog is carried by a GameRunningTrigger. A negative
			// ScenarioGoalAccomplishedTrigger on it is tagged ID 3, which executeCallbacks does
			// nothing for.
			GameRunningTrigger gameHasBeenStartedEvt3 = new GameRunningTrigger(true, false, dialogDefListGeneral3);
			theScenarioStepExtraDialogGeneral3.AddSingleGoal(gameHasBeenStartedEvt3);
			ScenarioGoalAccomplishedTrigger result3 = new ScenarioGoalAccomplishedTrigger(gameHasBeenStartedEvt3, true, true, false, null);
			result3.SetParticularID(3);
			theScenarioStepExtraDialogGeneral3.AddSingleGoal(result3);
			
			AddScenarioStep(theScenarioStepExtraDialogGeneral3);
			#endregion
			
			#endregion
		}
		
		
		/// <summary>
		/// Goes over every ID in _accomplishedGoalsIDs. Nothing happens for an empty collection or
		/// for IDs other than 1, 2 and 3, since the switch has no default. A repeated ID runs its
		/// case again.
		/// </summary>
		protected override void executeCallbacks(BoardRulesManager boardRulesManager)
		{
			foreach(int id in _accomplishedGoalsIDs)
			{
				switch(id)
				{
				case 1:					
					// Skips the call when the annex goal is already accomplished, so a second ID 1
					// does not mark it again. AnnexGoals must hold at least one entry for the
					// index-0 read.
					if(!_currentEnteringWindowDefinition.AnnexGoals[0].Accomplished)
					{
						markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[0],true, boardRulesManager);
					}
					break;
					
				case 2:
					// Setting the same key again for a repeated ID 2 leaves the result unchanged.
					_currentEnteringWindowDefinition.MissionFailureDisplay = "Scenarios/Grece/2/FailureMessage2";						
					break;
					// ID 3 tags the negative triggers and the extra dialog's trigger, and breaks
					// without any change.
					case 3:
					break;
				}
			}
		}
	}
}

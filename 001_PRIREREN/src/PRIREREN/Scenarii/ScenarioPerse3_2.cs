/*
 * Builds one campaign mission on a board shared with two AI allies and then reacts to its goals as
 * they are met. The constructor runs in a fixed order. It registers the players, assigns regions
 * and capitals, places three hero armies, fills three recruitment pools, defines the entry and
 * victory windows, and wires one ScenarioStep of goals that chain from one another. Goals tagged
 * with SetParticularID carry numbers 1 to 10. executeCallbacks looks up each accomplished number
 * and applies a board effect: it unhides or closes an annex goal, drops cavalry, grants an item or
 * centres the view. A changed ID must be changed in both halves.
 */
using System;
using System.Collections.Generic;


using PRIREREN.Enums;
using PRIREREN.SubUnits;
using PRIREREN.Items;

namespace PRIREREN.Scenarii
{
	/// <summary>
	/// Marked serializable, so every object this class keeps in its base-class fields, such as
	/// goals, steps and window definitions, must itself be serializable for serialization of the
	/// scenario to succeed.
	/// </summary>
	[Serializable]
	public class ScenarioPerse3_2 : Scenario
	{
		/// <summary>
		/// Only the difficulty and the title localization key go to the base class.
		/// boardRulesManager is used during construction to set up the board and is not stored by
		/// this class.
		/// </summary>
		public ScenarioPerse3_2(Difficulty difficulty, BoardRulesManager boardRulesManager) : base(difficulty,"Scenarios/Perse/2/Title")
		{
			_startupSoundtrack = new KeyValuePair<int, int>(2,0);
			_scenarioID = 9;
			// The mission is not free mode, and the human civilization is Perse, the one player
			// below created with false where the two others get true.
			_isFreeMode = false;
			_humanCivilization = CivilizationType.Perse;
			#region CIVS
			// Perse gets 0 and false where Egypte and Grece both get 10000 and true. The
			// civilization types given here are the keys that every later lookup uses, such as
			// capitals, owners and VDLM regions.
			Player playerPerse = new Player(0,false,CivilizationType.Perse,"Perse");
			boardRulesManager.BoardState.AddPlayer(playerPerse);
			
			Player playerEgypt = new Player(10000,true,CivilizationType.Egypte,"Egypte");
			boardRulesManager.BoardState.AddPlayer(playerEgypt);
			
			Player playerGreek = new Player(10000,true,CivilizationType.Grece,"Grec");
			boardRulesManager.BoardState.AddPlayer(playerGreek);
			#endregion
			
			#region REGIONS
			// Capitals for Grece and Egypte are fixed to regions 11 and 68. These same IDs appear
			// in the foreign-region lists below, so the CityForRegion lookups there land on
			// regions just handed to those civilizations.
			boardRulesManager.DisableFirstTurn();
			boardRulesManager.SetDynamicCapitals(true);
			boardRulesManager.SetCapitalForCivilization(CivilizationType.Grece,11); //Tractyssa
			boardRulesManager.SetCapitalForCivilization(CivilizationType.Egypte,68); //Thebes
			
			#region OwnedRegions
			// Perse starts owning all 26 listed regions. This is the baseline for the
			// territory-count triggers further down, which use 20 and 18 for goals and 15 for
			// defeat.
			int[] myRegionList = new int[] {56,63,67,71,66,76,70,79,78,77,54,42,34,29,19,16,28,43,40,27,26,32,41,46,7,55};
			
			// For each region the owner is set first, and then any unit found there is removed, so
			// every listed region starts empty whatever stood on it before.
			for (int i = 0; i < myRegionList.Length; i++)
			{
				//Region Management
				boardRulesManager.BoardState.UpdateOwner(myRegionList[i],CivilizationType.Perse);
				
				//Unit Destruction
				if (boardRulesManager.GetUnitForRegion(myRegionList[i]) != null)
				{
					boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(myRegionList[i]));
				}
			}
			// The Perse capital is read back from the rules manager rather than assigned here. The
			// code expects CityForRegion to return a city for it. That city is built and then
			// upgraded once, compared with three upgrades for each AI capital.
			City persePlayerCapital = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Perse));
			persePlayerCapital.Build();
			persePlayerCapital.Upgrade();	
			#endregion
			
			#region ForeignRegions
			//Egypte
			int[] fromEgyptRegionList = new int[] {68};
			
			// This is the same ownership-then-clear loop as for Perse, with one region, 68, which
			// is also the Egyptian capital set above.
			for (int i = 0; i < fromEgyptRegionList.Length; i++)
			{
				//Region Management
				boardRulesManager.BoardState.UpdateOwner(fromEgyptRegionList[i],CivilizationType.Egypte);
				
				//Unit Destruction
				if (boardRulesManager.GetUnitForRegion(fromEgyptRegionList[i]) != null)
				{
					boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(fromEgyptRegionList[i]));
				}
			}
			// The Egyptian capital is built, upgraded three times and then given five buildings,
			// so it starts well ahead of the single-upgrade Perse capital.
			City egyptPlayerCapital = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Egypte));
			egyptPlayerCapital.Build();
			egyptPlayerCapital.Upgrade();
			egyptPlayerCapital.Upgrade();
			egyptPlayerCapital.Upgrade();
			
			egyptPlayerCapital.SetBuildingPresence(BuildingType.Caserne,true);
			egyptPlayerCapital.SetBuildingPresence(BuildingType.Ecurie,true);
			egyptPlayerCapital.SetBuildingPresence(BuildingType.Fort,true);
			egyptPlayerCapital.SetBuildingPresence(BuildingType.Temple,true);
			egyptPlayerCapital.SetBuildingPresence(BuildingType.Tir,true);
			
			//Grece
			int[] fromGreeceRegionList = new int[] {11};
			
			// The same single-region loop for Grece, on region 11, which matches its capital.
			for (int i = 0; i < fromGreeceRegionList.Length; i++)
			{
				//Region Management
				boardRulesManager.BoardState.UpdateOwner(fromGreeceRegionList[i],CivilizationType.Grece);
				
				//Unit Destruction
				if (boardRulesManager.GetUnitForRegion(fromGreeceRegionList[i]) != null)
				{
					boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(fromGreeceRegionList[i]));
				}
			}
			// This mirrors the Egyptian capital exactly: build, three upgrades and the same five
			// buildings.
			City greekPlayerCapital = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Grece));
			greekPlayerCapital.Build();
			greekPlayerCapital.Upgrade();
			greekPlayerCapital.Upgrade();
			greekPlayerCapital.Upgrade();
			
			greekPlayerCapital.SetBuildingPresence(BuildingType.Caserne,true);
			greekPlayerCapital.SetBuildingPresence(BuildingType.Ecurie,true);
			greekPlayerCapital.SetBuildingPresence(BuildingType.Fort,true);
			greekPlayerCapital.SetBuildingPresence(BuildingType.Temple,true);
			greekPlayerCapital.SetBuildingPresence(BuildingType.Tir,true);
			
			//Barbarians
			boardRulesManager.BoardState.CreateBarbarianArmyAtRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Carthage));
			boardRulesManager.BoardState.CreateBarbarianArmyAtRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Rome));
			#endregion
			#endregion
			
			#region UNITS
			// The list is matched to myTargetRegionList by index. 0, the Perse hero, goes to 56;
			// 1, the Egyptian hero army, goes to 68; 2, the Greek hero army, goes to 11. Adding an
			// army without a matching target makes the dispatch loop read past the array.
			List<Unit> unitMovingList = new List<Unit>();
			
			//PERSE
			int[] myTargetRegionList = new int[] {56,68,11}; //Beirut-Thebes-Tractyssa

			#region HERO-SCHIZO
			// The Perse hero goes out alone in its army, while each allied hero army below also
			// carries four sub-units.
			Hero hero =  new Hero(CivilizationType.Perse);
			Army heroArmy = new Army("Hero " + 0, hero.Civilization);
			heroArmy.AddSubUnit(hero);
			unitMovingList.Add(heroArmy);
			#endregion
			#region ALLIED HERO-PORKOUS
			// The Egyptian hero army holds the hero plus one Cavalerie, Artillerie, Mythique and
			// Special, all of civilization Egypte.
			Hero allyHero0 =  new Hero(CivilizationType.Egypte);
			Army allyHeroArmy0 = new Army("Hero " + 0, allyHero0.Civilization);
			allyHeroArmy0.AddSubUnit(allyHero0);
			allyHeroArmy0.AddSubUnit(new Cavalerie(CivilizationType.Egypte));
			allyHeroArmy0.AddSubUnit(new Artillerie(CivilizationType.Egypte));
			allyHeroArmy0.AddSubUnit(new Mythique(CivilizationType.Egypte));
			allyHeroArmy0.AddSubUnit(new Special(CivilizationType.Egypte));
			unitMovingList.Add(allyHeroArmy0);
			#endregion
			#region ALLIED HERO-DORIEUS
			// The Greek hero army has the same makeup as the Egyptian one, built for Grece.
			Hero allyHero1 =  new Hero(CivilizationType.Grece);
			Army allyHeroArmy1 = new Army("Hero " + 0, allyHero1.Civilization);
			allyHeroArmy1.AddSubUnit(allyHero1);
			allyHeroArmy1.AddSubUnit(new Cavalerie(CivilizationType.Grece));
			allyHeroArmy1.AddSubUnit(new Artillerie(CivilizationType.Grece));
			allyHeroArmy1.AddSubUnit(new Mythique(CivilizationType.Grece));
			allyHeroArmy1.AddSubUnit(new Special(CivilizationType.Grece));
			unitMovingList.Add(allyHeroArmy1);
			#endregion
			
			//Dispatching vars
			for (int i=0; i<unitMovingList.Count; i++)
			{
				// Each army is added straight to its target region by index. Regions 68 and 11
				// were cleared of units above, and 56 was cleared as part of the Perse list.
				boardRulesManager.BoardState.AddUnit(unitMovingList[i],myTargetRegionList[i]);
			}
			// Only the two allied heroes are marked unrespawnable. The Perse hero keeps whatever
			// respawn rule applies by default.
			boardRulesManager.MarkHeroAsUnrespawnable(allyHero1);
			boardRulesManager.MarkHeroAsUnrespawnable(allyHero0);
			
			#region VDLM
			// Each VDLM is found from its civilization's VDLM region and given General0 to
			// General4 of that civilization. Its NamePath is later used as a speaker name in the
			// dialogs.
			VDLM vdlmGrece_Porkous = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Grece));
			vdlmGrece_Porkous.GeneralToSoldList.Add(new General0(CivilizationType.Grece));
			vdlmGrece_Porkous.GeneralToSoldList.Add(new General1(CivilizationType.Grece));
			vdlmGrece_Porkous.GeneralToSoldList.Add(new General2(CivilizationType.Grece));
			vdlmGrece_Porkous.GeneralToSoldList.Add(new General3(CivilizationType.Grece));
			vdlmGrece_Porkous.GeneralToSoldList.Add(new General4(CivilizationType.Grece));
			
			// persePouya and perseGhar are kept in variables because the dialogs, the recruit
			// event and the territory-taking switches below use these exact instances, the same
			// ones placed in this recruitment list.
			VDLM vdlmPerse_Schizo = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Perse));
			vdlmPerse_Schizo.GeneralToSoldList.Add(new General0(CivilizationType.Perse));
			General1 persePouya = new General1(CivilizationType.Perse);
			vdlmPerse_Schizo.GeneralToSoldList.Add(persePouya);
			vdlmPerse_Schizo.GeneralToSoldList.Add(new General2(CivilizationType.Perse));
			General3 perseGhar = new General3(CivilizationType.Perse);
			vdlmPerse_Schizo.GeneralToSoldList.Add(perseGhar);
			vdlmPerse_Schizo.GeneralToSoldList.Add(new General4(CivilizationType.Perse));
			
			// Despite its variable name, this VDLM is fetched from the Egypte VDLM region and
			// filled with Egypte generals.
			VDLM vdlmPerse_Azar = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Egypte));
			vdlmPerse_Azar.GeneralToSoldList.Add(new General0(CivilizationType.Egypte));
			vdlmPerse_Azar.GeneralToSoldList.Add(new General1(CivilizationType.Egypte));
			vdlmPerse_Azar.GeneralToSoldList.Add(new General2(CivilizationType.Egypte));
			vdlmPerse_Azar.GeneralToSoldList.Add(new General3(CivilizationType.Egypte));
			vdlmPerse_Azar.GeneralToSoldList.Add(new General4(CivilizationType.Egypte));
			#endregion
			#endregion
			
			#region WINDOWS
			// The order of these two entries matters. executeCallbacks reaches annex goals by
			// index 0 and 1, so reordering or inserting goals here can change which goal those
			// callbacks unhide or close. The first entry passes false and the second true.
			List<VisualGoalContainer> hiddenGoals = new List<VisualGoalContainer>();
			hiddenGoals.Add(new VisualGoalContainer("Scenarios/Perse/2/DispensableObjective/1",false,5000));
			hiddenGoals.Add(new VisualGoalContainer("Scenarios/Perse/2/DispensableObjective/2",true,5000));
			
			List<VisualGoalContainer> newRoundGoals = new List<VisualGoalContainer>();
			newRoundGoals.Add(new VisualGoalContainer("Scenarios/Perse/2/MainObjective",false,0));
			
			// Both window definitions receive the same two list instances, so the victory window
			// shows the same goal objects that the entry window and the callbacks work on.
			_currentEnteringWindowDefinition = new QuestWindowDefinition(MissionTitleLocalizationID,"Scenarios/Perse/2/Annex", "Windows/InGameCampaignWindows/Perse/visual_2", newRoundGoals, hiddenGoals,"Scenarios/Perse/2/FailureMessage");
			_victoryWindowDefinition = new MissionClearedWindowDefinition("Windows/InGameCampaignWindows/Perse/visual_2","Scenarios/Dialog/Perse/2/Victory", newRoundGoals, hiddenGoals);
			#endregion
			
			
			#region STEPS
			//STEP 1 - Dialog trigger
			ScenarioStep step1 = new ScenarioStep();
			
			//Game start
			GameRunningTrigger gameRunningTrigger;
			List<DialogDefinition> dialogSS10 = new List<DialogDefinition>();
			dialogSS10.Add(new DialogDefinition("Scenarios/Dialog/Perse/2/1/1","Dialog/Grece/Vival_angry",allyHero1.NamePath,true));
			dialogSS10.Add(new DialogDefinition("Scenarios/Dialog/Perse/2/1/2","Dialog/Grece/Porkous_hurry",vdlmGrece_Porkous.NamePath,false));
			dialogSS10.Add(new DialogDefinition("Scenarios/Dialog/Perse/2/1/3","Dialog/Grece/Vival_angry",allyHero1.NamePath,true));
			dialogSS10.Add(new DialogDefinition("Scenarios/Dialog/Perse/2/1/4","Dialog/Grece/General3_standard","Grece/General3/Name",false));
			dialogSS10.Add(new DialogDefinition("Scenarios/Dialog/Perse/2/1/5","Dialog/Grece/Vival_standard",allyHero1.NamePath,true));
			dialogSS10.Add(new DialogDefinition("Scenarios/Dialog/Perse/2/1/6","Dialog/Grece/General3_standard","Grece/General3/Name",false));
			// This trigger is the anchor for the turn-count triggers that follow. They count turns
			// from the moment it is accomplished.
			gameRunningTrigger = new GameRunningTrigger(true,false,dialogSS10);
			step1.AddSingleGoal(gameRunningTrigger);
			
			List<DialogDefinition> dialogSS30 = new List<DialogDefinition>();
			dialogSS30.Add(new DialogDefinition("Scenarios/Dialog/Perse/2/2/1","Dialog/Egypte/Dhan_shy",allyHero0.NamePath,true));
			dialogSS30.Add(new DialogDefinition("Scenarios/Dialog/Perse/2/2/2","Dialog/Egypte/Petosiris_standard",vdlmPerse_Azar.NamePath,false));
			dialogSS30.Add(new DialogDefinition("Scenarios/Dialog/Perse/2/2/3","Dialog/Egypte/Dhan_shy",allyHero0.NamePath,true));
			dialogSS30.Add(new DialogDefinition("Scenarios/Dialog/Perse/2/2/4","Dialog/Egypte/Petosiris_standard",vdlmPerse_Azar.NamePath,false));
			dialogSS30.Add(new DialogDefinition("Scenarios/Dialog/Perse/2/2/5","Dialog/Egypte/Dhan_standard",allyHero0.NamePath,true));
			// Fires one Perse turn after gameRunningTrigger and plays the Egyptian dialog.
			TurnNumberAfterGoalSwitchTrigger dialogSS30Trigger = new TurnNumberAfterGoalSwitchTrigger(gameRunningTrigger,1,CivilizationType.Perse,true,true,dialogSS30);
			step1.AddSingleGoal(dialogSS30Trigger);
			
			//Second turn after start
			List<DialogDefinition> dialogSS40 = new List<DialogDefinition>();
			dialogSS40.Add(new DialogDefinition("Scenarios/Dialog/Perse/2/3/1","Dialog/Perse/Pouya_standard",perseGhar.NamePath,true));
			dialogSS40.Add(new DialogDefinition("Scenarios/Dialog/Perse/2/3/2","Dialog/Perse/Schizo_interrogative",hero.NamePath,false));
			dialogSS40.Add(new DialogDefinition("Scenarios/Dialog/Perse/2/3/3","Dialog/Perse/Pouya_standard",perseGhar.NamePath,true));
			dialogSS40.Add(new DialogDefinition("Scenarios/Dialog/Perse/2/3/4","Dialog/Perse/Schizo_angry",hero.NamePath,false));
			dialogSS40.Add(new DialogDefinition("Scenarios/Dialog/Perse/2/3/5","Dialog/Perse/Pouya_standard",perseGhar.NamePath,true));
			dialogSS40.Add(new DialogDefinition("Scenarios/Dialog/Perse/2/3/6","Dialog/Perse/Schizo_angry",hero.NamePath,false));
			dialogSS40.Add(new DialogDefinition("Scenarios/Dialog/Perse/2/3/7","Dialog/Perse/Pouya_seductive",perseGhar.NamePath,true));
			dialogSS40.Add(new DialogDefinition("Scenarios/Dialog/Perse/2/3/8","Dialog/Perse/Schizo_standard",hero.NamePath,false));
			dialogSS40.Add(new DialogDefinition("Scenarios/Dialog/Perse/2/3/9","Dialog/Perse/Pouya_standard",perseGhar.NamePath,true));
			dialogSS40.Add(new DialogDefinition("Scenarios/Dialog/Perse/2/3/10","Dialog/Perse/Schizo_traitor",hero.NamePath,false));
			dialogSS40.Add(new DialogDefinition("Scenarios/Dialog/Perse/2/3/11","Dialog/Perse/Pouya_interrogative",perseGhar.NamePath,true));
			dialogSS40.Add(new DialogDefinition("Scenarios/Dialog/Perse/2/3/12","Dialog/Perse/Schizo_interrogative",hero.NamePath,false));
			// Fires two Perse turns after the anchor. ID 2 makes executeCallbacks unhide annex
			// goal 1 without closing it.
			TurnNumberAfterGoalSwitchTrigger dialogSS40Trigger = new TurnNumberAfterGoalSwitchTrigger(gameRunningTrigger,2,CivilizationType.Perse,true,true,dialogSS40);
			dialogSS40Trigger.SetParticularID(2);
			step1.AddSingleGoal(dialogSS40Trigger);
			
			//Region 19 entering
			List<DialogDefinition> dialogSS50 = new List<DialogDefinition>();
			dialogSS50.Add(new DialogDefinition("Scenarios/Dialog/Perse/2/4/1","Dialog/Perse/Azar_happy",vdlmPerse_Azar.NamePath,true));
			dialogSS50.Add(new DialogDefinition("Scenarios/Dialog/Perse/2/4/2","Dialog/Perse/Schizo_standard",hero.NamePath,false));
			// Switches on a Perse unit displacement into region 19 and plays the two-line dialog.
			ScenarioSwitch dialogSS50Trigger = new ScenarioSwitch(new UnitDisplacementEvent(0,19,CivilizationType.Perse,null),true,dialogSS50);
			step1.AddSingleGoal(dialogSS50Trigger);
			
			//Schizo reclutement
			List<DialogDefinition> dialogSS60 = new List<DialogDefinition>();
			dialogSS60.Add(new DialogDefinition("Scenarios/Dialog/Perse/2/5/1","Dialog/Perse/Ghar_standard",persePouya.NamePath,true));
			dialogSS60.Add(new DialogDefinition("Scenarios/Dialog/Perse/2/5/2","Dialog/Perse/Schizo_interrogative",hero.NamePath,false));
			dialogSS60.Add(new DialogDefinition("Scenarios/Dialog/Perse/2/5/3","Dialog/Perse/Ghar_interrogative",persePouya.NamePath,true));
			dialogSS60.Add(new DialogDefinition("Scenarios/Dialog/Perse/2/5/4","Dialog/Perse/Schizo_interrogative",hero.NamePath,false));
			dialogSS60.Add(new DialogDefinition("Scenarios/Dialog/Perse/2/5/5","Dialog/Perse/Ghar_interrogative",persePouya.NamePath,true));
			dialogSS60.Add(new DialogDefinition("Scenarios/Dialog/Perse/2/5/6","Dialog/Perse/Schizo_interrogative",hero.NamePath,false));
			// This throwaway army exists only to hand persePouya and its sub-unit list to
			// UnitRecruitEvent, which describes recruiting that general from the Perse VDLM
			// region.
			Army armyWithChosenOne = new Army(string.Empty,persePouya.Civilization);
			armyWithChosenOne.AddSubUnit(persePouya);			
			ScenarioSwitch dialogSS60Trigger = new ScenarioSwitch(new UnitRecruitEvent(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Perse),0,armyWithChosenOne.SubUnits,persePouya.Civilization,armyWithChosenOne),true,dialogSS60);
			// ID 1 makes executeCallbacks unhide annex goal 1 and terminate it with true.
			dialogSS60Trigger.SetParticularID(1);
			step1.AddSingleGoal(dialogSS60Trigger);
			
			//Seducted by Pouya
			List<DialogDefinition> temptation = new List<DialogDefinition>();
			temptation.Add(new DialogDefinition("Scenarios/Dialog/Perse/2/6/1","Dialog/Perse/Schizo_standard",hero.NamePath,true));
			// Two switches track persePouya taking territory, one with playerEgypt and one with
			// playerGreek as the last event argument. Neither carries a dialog of its own.
			TerritoryTakingWithSubUnitSwitch temptationA = new TerritoryTakingWithSubUnitSwitch(persePouya, new TerritoryTakingEvent(CivilizationType.Perse,0,null,playerEgypt),true,null);
			step1.AddSingleGoal(temptationA);
			TerritoryTakingWithSubUnitSwitch temptationB = new TerritoryTakingWithSubUnitSwitch(persePouya, new TerritoryTakingEvent(CivilizationType.Perse,0,null,playerGreek),true,null);
			step1.AddSingleGoal(temptationB);
			
			// The two combinative triggers swap their true/false flags for A and B and share the
			// one temptation list. The same mirrored pair is repeated for Rhodes, Ptolemy and the
			// penance goals below.
			CombinativeAccomplishedGoalsTrigger temptationAWTrigger = new CombinativeAccomplishedGoalsTrigger(temptationA,true,temptationB,false,false,true,true,temptation);
			step1.AddSingleGoal(temptationAWTrigger);
			CombinativeAccomplishedGoalsTrigger temptationBWTrigger = new CombinativeAccomplishedGoalsTrigger(temptationA,false,temptationB,true,false,true,true,temptation);
			step1.AddSingleGoal(temptationBWTrigger);
		
			//Capture Choironia
			List<DialogDefinition> captureChorionia = new List<DialogDefinition>();
			captureChorionia.Add(new DialogDefinition("Scenarios/Dialog/Perse/2/7/1","Dialog/Grece/Vival_standard",allyHero1.NamePath,true));
			captureChorionia.Add(new DialogDefinition("Scenarios/Dialog/Perse/2/7/2","Dialog/Grece/General3_standard","Grece/General3/Name",false));
			captureChorionia.Add(new DialogDefinition("Scenarios/Dialog/Perse/2/7/3","Dialog/Grece/Porkous_interrogative",vdlmGrece_Porkous.NamePath,true));
			// Watches ownership of region 26 against a list holding only Grece, with the false
			// flag, and plays the three-line Greek dialog.
			TerritoryOwnershipTrigger captureChoroniaTrigger = new TerritoryOwnershipTrigger(new List<CivilizationType>() {CivilizationType.Grece},false,26,true,true,captureChorionia);
			step1.AddSingleGoal(captureChoroniaTrigger);
			
			// Two chained goal-accomplished triggers follow. ID 9 depends on the region 26 goal
			// and centres the view on 26. ID 3 depends on ID 9 and drops Greek cavalry on 26.
			// Because of this chain, 9 can only be accomplished before 3.
			ScenarioGoalAccomplishedTrigger enableVeryLastGoalWithDelay = new ScenarioGoalAccomplishedTrigger(captureChoroniaTrigger,true,true,true,null);
			enableVeryLastGoalWithDelay.SetParticularID(9);
			step1.AddSingleGoal(enableVeryLastGoalWithDelay);
			
			ScenarioGoalAccomplishedTrigger reinforceGreekWithDelay = new ScenarioGoalAccomplishedTrigger(enableVeryLastGoalWithDelay,true,true,true,null);
			reinforceGreekWithDelay.SetParticularID(3);
			step1.AddSingleGoal(reinforceGreekWithDelay);
		
			//Take Rhodes
			List<DialogDefinition> takeRhodes = new List<DialogDefinition>();
			takeRhodes.Add(new DialogDefinition("Scenarios/Dialog/Perse/2/8/1","Dialog/Perse/Azar_standard",vdlmPerse_Azar.NamePath,true));
			takeRhodes.Add(new DialogDefinition("Scenarios/Dialog/Perse/2/8/2","Dialog/Perse/Schizo_angry",hero.NamePath,false));
			takeRhodes.Add(new DialogDefinition("Scenarios/Dialog/Perse/2/8/3","Dialog/Perse/Azar_standard",vdlmPerse_Azar.NamePath,true));
			takeRhodes.Add(new DialogDefinition("Scenarios/Dialog/Perse/2/8/4","Dialog/Perse/Schizo_interrogative",hero.NamePath,false));
			// Two ownership triggers, for regions 41 and 27, both against Grece. They carry no
			// dialog; the takeRhodes dialog is attached to the mirrored pair that follows.
			TerritoryOwnershipTrigger takeRhodesTriggerA = new TerritoryOwnershipTrigger(new List<CivilizationType>() {CivilizationType.Grece},false,41,true,true,null);
			step1.AddSingleGoal(takeRhodesTriggerA);
			TerritoryOwnershipTrigger takeRhodesTriggerB = new TerritoryOwnershipTrigger(new List<CivilizationType>() {CivilizationType.Grece},false,27,true,true,null);
			step1.AddSingleGoal(takeRhodesTriggerB);
			
			CombinativeAccomplishedGoalsTrigger takeRhodesTriggerAWTrigger = new CombinativeAccomplishedGoalsTrigger(takeRhodesTriggerA,true,takeRhodesTriggerB,false,false,true,true,takeRhodes);
			step1.AddSingleGoal(takeRhodesTriggerAWTrigger);
			CombinativeAccomplishedGoalsTrigger takeRhodesTriggerBWTrigger = new CombinativeAccomplishedGoalsTrigger(takeRhodesTriggerA,false,takeRhodesTriggerB,true,false,true,true,takeRhodes);
			step1.AddSingleGoal(takeRhodesTriggerBWTrigger);
			
			//Capture Bendis
			List<DialogDefinition> captureBendis = new List<DialogDefinition>();
			captureBendis.Add(new DialogDefinition("Scenarios/Dialog/Perse/2/9/1","Dialog/Egypte/Dhan_happy",allyHero0.NamePath,true));
			captureBendis.Add(new DialogDefinition("Scenarios/Dialog/Perse/2/9/2","Dialog/Egypte/Petosiris_standard",vdlmPerse_Azar.NamePath,false));
			captureBendis.Add(new DialogDefinition("Scenarios/Dialog/Perse/2/10/1","Dialog/Egypte/Dhan_happy",allyHero0.NamePath,true));
			captureBendis.Add(new DialogDefinition("Scenarios/Dialog/Perse/2/10/2","Dialog/Egypte/Cavalerie_standard","Egypte/Cavalerie/Name",false));
			captureBendis.Add(new DialogDefinition("Scenarios/Dialog/Perse/2/10/3","Dialog/Egypte/Cavalerie_standard","Egypte/Cavalerie/Name",true));
			captureBendis.Add(new DialogDefinition("Scenarios/Dialog/Perse/2/10/4","Dialog/Egypte/Petosiris_standard",vdlmPerse_Azar.NamePath,false));
			captureBendis.Add(new DialogDefinition("Scenarios/Dialog/Perse/2/10/5","Dialog/Egypte/Dhan_standard",allyHero0.NamePath,true));
			// Same shape as the region 26 goal, for region 70 against Egypte, with the seven-line
			// dialog.
			TerritoryOwnershipTrigger captureBendisTrigger = new TerritoryOwnershipTrigger(new List<CivilizationType>() {CivilizationType.Egypte},false,70,true,true,captureBendis);
			step1.AddSingleGoal(captureBendisTrigger);
			
			// The chain mirrors the Greek one. ID 10 centres the view on 70, and then ID 4, which
			// depends on it, drops Egyptian cavalry on 70.
			ScenarioGoalAccomplishedTrigger egyptReinforcingWithDelay = new ScenarioGoalAccomplishedTrigger(captureBendisTrigger,true,true,true,null);
			egyptReinforcingWithDelay.SetParticularID(10);
			step1.AddSingleGoal(egyptReinforcingWithDelay);
			
			ScenarioGoalAccomplishedTrigger enableLastHiddenGoal = new ScenarioGoalAccomplishedTrigger(egyptReinforcingWithDelay,true,true,true,null);
			enableLastHiddenGoal.SetParticularID(4);
			step1.AddSingleGoal(enableLastHiddenGoal);
			
			//Ptolemy Rescue
			List<DialogDefinition> ptolemyRescue = new List<DialogDefinition>();
			ptolemyRescue.Add(new DialogDefinition("Scenarios/Dialog/Perse/2/11/1","Dialog/Perse/Pouya_alert",perseGhar.NamePath,true));
			ptolemyRescue.Add(new DialogDefinition("Scenarios/Dialog/Perse/2/11/2","Dialog/Perse/Schizo_angry",hero.NamePath,false));
			ptolemyRescue.Add(new DialogDefinition("Scenarios/Dialog/Perse/2/11/3","Dialog/Perse/Schizo_traitor",hero.NamePath,true));
			// Ownership triggers for regions 76 and 66 against Egypte. Their dialog is attached
			// only through the mirrored pair below.
			TerritoryOwnershipTrigger ptolemyRescueTriggerA = new TerritoryOwnershipTrigger(new List<CivilizationType>() {CivilizationType.Egypte},false,76,true,true,null);
			step1.AddSingleGoal(ptolemyRescueTriggerA);
			TerritoryOwnershipTrigger ptolemyRescueTriggerB = new TerritoryOwnershipTrigger(new List<CivilizationType>() {CivilizationType.Egypte},false,66,true,true,null);
			step1.AddSingleGoal(ptolemyRescueTriggerB);

			CombinativeAccomplishedGoalsTrigger ptolemyRescueTriggerAWTrigger = new CombinativeAccomplishedGoalsTrigger(ptolemyRescueTriggerA,true,ptolemyRescueTriggerB,false,false,true,true,ptolemyRescue);
			step1.AddSingleGoal(ptolemyRescueTriggerAWTrigger);

			CombinativeAccomplishedGoalsTrigger ptolemyRescueTriggerBWTrigger = new CombinativeAccomplishedGoalsTrigger(ptolemyRescueTriggerA,false,ptolemyRescueTriggerB,true,false,true,true,ptolemyRescue);
			step1.AddSingleGoal(ptolemyRescueTriggerBWTrigger);
			
			//Schizo rescue
			List<DialogDefinition> schizoRescue = new List<DialogDefinition>();
			schizoRescue.Add(new DialogDefinition("Scenarios/Dialog/Perse/2/13/1","Dialog/Perse/Schizo_interrogative",hero.NamePath,true));
			schizoRescue.Add(new DialogDefinition("Scenarios/Dialog/Perse/2/13/2","Dialog/Perse/Pouya_alert",perseGhar.NamePath,false));
			schizoRescue.Add(new DialogDefinition("Scenarios/Dialog/Perse/2/13/3","Dialog/Perse/Azar_interrogative",vdlmPerse_Azar.NamePath,true));
			schizoRescue.Add(new DialogDefinition("Scenarios/Dialog/Perse/2/13/4","Dialog/Perse/Schizo_angry",hero.NamePath,false));
			// This pair combines a Perse territory count of 20 with the Perse hero's presence
			// check, both flagged true. ID 5 makes executeCallbacks terminate annex goal 0 with
			// false.
			TerritoriesOwnedNumberTrigger schizoRescueTriggerA = new TerritoriesOwnedNumberTrigger(20,false,false,CivilizationType.Perse,true,true,null);
			step1.AddSingleGoal(schizoRescueTriggerA);
			// The presence check uses the same hero instance that was placed on region 56.
			SubUnitPresenceAtTerritoryTrigger schizoRescueTriggerB = new SubUnitPresenceAtTerritoryTrigger(hero,CivilizationType.Perse,0,false,false,true,null);
			step1.AddSingleGoal(schizoRescueTriggerB);

			CombinativeAccomplishedGoalsTrigger schizoRescueTrigger = new CombinativeAccomplishedGoalsTrigger(schizoRescueTriggerA,true,schizoRescueTriggerB,true,false,true,true,schizoRescue);
			schizoRescueTrigger.SetParticularID(5);
			step1.AddSingleGoal(schizoRescueTrigger);
			
			
			//Alpha rescue
			List<DialogDefinition> alphaRescue = new List<DialogDefinition>();
			alphaRescue.Add(new DialogDefinition("Scenarios/Dialog/Perse/2/12/1","Dialog/Perse/Schizo_interrogative",hero.NamePath,true));
			alphaRescue.Add(new DialogDefinition("Scenarios/Dialog/Perse/2/12/2","Dialog/Perse/Mazda_standard","Scenarios/AdditionnalCharacters/Mazda",false));
			alphaRescue.Add(new DialogDefinition("Scenarios/Dialog/Perse/2/12/3","Dialog/Perse/Schizo_standard",hero.NamePath,true));
			alphaRescue.Add(new DialogDefinition("Scenarios/Dialog/Perse/2/12/4","Dialog/Perse/Mazda_standard","Scenarios/AdditionnalCharacters/Mazda",false));
			alphaRescue.Add(new DialogDefinition("Scenarios/Dialog/Perse/2/12/5","Dialog/Perse/Schizo_standard",hero.NamePath,true));
			alphaRescue.Add(new DialogDefinition("Scenarios/Dialog/Perse/2/12/6","Dialog/Perse/Mazda_standard","Scenarios/AdditionnalCharacters/Mazda",false));
			alphaRescue.Add(new DialogDefinition("Scenarios/Dialog/Perse/2/12/7","Dialog/Perse/Schizo_interrogative",hero.NamePath,true));
			alphaRescue.Add(new DialogDefinition("Scenarios/Dialog/Perse/2/12/8","Dialog/Perse/Mazda_standard","Scenarios/AdditionnalCharacters/Mazda",false));
			// Same structure with a count of 18 and a separate presence trigger on the same hero.
			// ID 6 makes executeCallbacks try to give item 47 to the Perse player's hero.
			TerritoriesOwnedNumberTrigger alphaRescueTriggerA = new TerritoriesOwnedNumberTrigger(18,false,false,CivilizationType.Perse,true,true,null);
			step1.AddSingleGoal(alphaRescueTriggerA);
			SubUnitPresenceAtTerritoryTrigger alphaRescueTriggerB = new SubUnitPresenceAtTerritoryTrigger(hero,CivilizationType.Perse,0,false,false,true,null);
			step1.AddSingleGoal(alphaRescueTriggerB);
			
			CombinativeAccomplishedGoalsTrigger alphaRescueTrigger = new CombinativeAccomplishedGoalsTrigger(alphaRescueTriggerA,true,alphaRescueTriggerB,true,false,true,true,alphaRescue);
			alphaRescueTrigger.SetParticularID(6);
			step1.AddSingleGoal(alphaRescueTrigger);

			//Pitane territory entering
			List<DialogDefinition> pitaneEntering = new List<DialogDefinition>();
			pitaneEntering.Add(new DialogDefinition("Scenarios/Dialog/Perse/2/14/1","Dialog/Perse/Azar_happy",vdlmPerse_Azar.NamePath,true));
			pitaneEntering.Add(new DialogDefinition("Scenarios/Dialog/Perse/2/14/2","Dialog/Perse/Schizo_traitor",hero.NamePath,false));
			pitaneEntering.Add(new DialogDefinition("Scenarios/Dialog/Perse/2/14/3","Dialog/Perse/Azar_interrogative",vdlmPerse_Azar.NamePath,true));
			pitaneEntering.Add(new DialogDefinition("Scenarios/Dialog/Perse/2/14/4","Dialog/Perse/Schizo_angry",hero.NamePath,false));
			// Entering region 26, the Greek-watched region above, plays its own dialog apart from
			// the ownership goal on that region.
			ScenarioSwitch pitaneEnteringTrigger = new ScenarioSwitch(new UnitDisplacementEvent(0,26,CivilizationType.Perse,null),true,pitaneEntering);
			step1.AddSingleGoal(pitaneEnteringTrigger);
			
			//Pamrini territory entering
			List<DialogDefinition> pamriniEntering = new List<DialogDefinition>();
			pamriniEntering.Add(new DialogDefinition("Scenarios/Dialog/Perse/2/15/1","Dialog/Perse/Pouya_alert",perseGhar.NamePath,true));
			pamriniEntering.Add(new DialogDefinition("Scenarios/Dialog/Perse/2/15/2","Dialog/Perse/Schizo_interrogative",hero.NamePath,false));
			// Entering region 70, the region whose ownership goal leads to the Egyptian
			// reinforcement, plays the two-line Perse dialog.
			ScenarioSwitch pamriniEnteringTrigger = new ScenarioSwitch(new UnitDisplacementEvent(0,70,CivilizationType.Perse,null),true,pamriniEntering);
			step1.AddSingleGoal(pamriniEnteringTrigger);

			//Penitence 1 & 2
			List<DialogDefinition> penitenceA = new List<DialogDefinition>();
			penitenceA.Add(new DialogDefinition("Scenarios/Dialog/Perse/2/16/1","Dialog/Egypte/Dhan_angry",allyHero0.NamePath,true));
			penitenceA.Add(new DialogDefinition("Scenarios/Dialog/Perse/2/16/2","Dialog/Perse/Schizo_happy",hero.NamePath,false));
			penitenceA.Add(new DialogDefinition("Scenarios/Dialog/Perse/2/16/3","Dialog/Egypte/Dhan_angry",allyHero0.NamePath,true));
			
			List<DialogDefinition> penitenceB = new List<DialogDefinition>();
			penitenceB.Add(new DialogDefinition("Scenarios/Dialog/Perse/2/17/1","Dialog/Perse/Schizo_happy",hero.NamePath,true));
			penitenceB.Add(new DialogDefinition("Scenarios/Dialog/Perse/2/17/2","Dialog/Perse/Pouya_happy",perseGhar.NamePath,false));
			penitenceB.Add(new DialogDefinition("Scenarios/Dialog/Perse/2/17/3","Dialog/Perse/Schizo_standard",hero.NamePath,true));
			// The penance goals watch the Greek hero, then the Egyptian hero, each wrapped in a
			// goal-accomplished trigger whose first flag is false.
			SubUnitPresenceAtTerritoryTrigger penance1Trigger = new SubUnitPresenceAtTerritoryTrigger(allyHero1,CivilizationType.Grece,0,false,false,true,null);
			step1.AddSingleGoal(penance1Trigger);
			ScenarioGoalAccomplishedTrigger penance1 = new ScenarioGoalAccomplishedTrigger(penance1Trigger,false,true,true,null);
			step1.AddSingleGoal(penance1);
			
			SubUnitPresenceAtTerritoryTrigger penance2Trigger = new SubUnitPresenceAtTerritoryTrigger(allyHero0,CivilizationType.Egypte,0,false,false,true,null);
			step1.AddSingleGoal(penance2Trigger);
			ScenarioGoalAccomplishedTrigger penance2 = new ScenarioGoalAccomplishedTrigger(penance2Trigger,false,true,true,null);
			step1.AddSingleGoal(penance2);
			
			// The dialogs are crossed with the names. The pair keyed to penance1, the Greek hero,
			// plays penitenceB, and the pair keyed to penance2, the Egyptian hero, plays
			// penitenceA.
			CombinativeAccomplishedGoalsTrigger penance1WTrigger = new CombinativeAccomplishedGoalsTrigger(penance1,true,penance2,false,false,true,true,penitenceB);
			step1.AddSingleGoal(penance1WTrigger);
			CombinativeAccomplishedGoalsTrigger penance2WTrigger = new CombinativeAccomplishedGoalsTrigger(penance1,false,penance2,true,false,true,true,penitenceA);
			step1.AddSingleGoal(penance2WTrigger);
			
			#region WEIRD WAY TO ADD AN EVENT WITHOUT VISUAL
			// This trigger combines the two raw presence triggers, both flagged false, with no
			// dialog. Its ID 7 lets executeCallbacks mark annex goal 0 as succeeded.
			CombinativeAccomplishedGoalsTrigger penance1Done = new CombinativeAccomplishedGoalsTrigger(penance2Trigger,false,penance1Trigger,false,false,true,true,null);
			penance1Done.SetParticularID(7);
			step1.AddSingleGoal(penance1Done);
			// ID 8 chains on ID 7 with its fourth flag false. In executeCallbacks, case 8 has no
			// effect.
			ScenarioGoalAccomplishedTrigger penaceAchieved = new ScenarioGoalAccomplishedTrigger(penance1Done,true,true,false,null);
			penaceAchieved.SetParticularID(8);
			step1.AddSingleGoal(penaceAchieved);
			#endregion
			
			//DEFEAT CONDITIONS
			List<ScenarioGoal> defeatList = new List<ScenarioGoal>();
			// These are OR-combined, so either condition alone defeats the player: a Perse
			// territory count of 15, or Perse being wiped out.
			defeatList.Add(new TerritoriesOwnedNumberTrigger(15,false,false,CivilizationType.Perse,false,false,null));
			defeatList.Add(new CivilizationWipedTrigger(CivilizationType.Perse,false,false,null));
			step1.AddDefeatConditionORList(defeatList);
			
			//Restrictors
			step1.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(40)));
			step1.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(2)));
			step1.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(16)));
			step1.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(23)));
			step1.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(40)));
			
			// The step is registered only after every goal, the defeat list and the restrictors
			// are attached to it.
			AddScenarioStep(step1);
			#endregion
		}
		
		/// <summary>
		/// Works through each accomplished goal ID and runs the board effect wired to it in the
		/// constructor. IDs with no case, including those of goals never given one, pass through
		/// the switch with no effect.
		/// </summary>
		protected override void executeCallbacks(BoardRulesManager boardRulesManager)
		{
			// Iterates over an array copy, so any change to _accomplishedGoalsIDs made during
			// these callbacks does not disturb the loop.
			int[] allCallbackIDs = _accomplishedGoalsIDs.ToArray();
			foreach(int id in allCallbackIDs)
			{
				switch(id)
				{
					// Case 1, the general's recruitment, both unhides annex goal 1 and closes it
					// with true. Case 2, the second-turn dialog, only unhides it.
					case 1:
						unhideGoal(_currentEnteringWindowDefinition.AnnexGoals[1]);
						markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[1],true,boardRulesManager);
						break;
					case 2:
						unhideGoal(_currentEnteringWindowDefinition.AnnexGoals[1]);
						break;
					case 3:
						// Worked example for region 26. With no unit there, the size is
						// MAX_SUBUNITS and two cavalry are made. With a unit at MAX_SUBUNITS - 1,
						// one is made. With a full unit, none are made and nothing is dropped. The
						// unit's owner is not checked.
						Unit pontia = boardRulesManager.GetUnitForRegion(26);
						int reinforceSize = pontia == null ? Unit.MAX_SUBUNITS : Unit.MAX_SUBUNITS-pontia.SubUnits.Count;
						Army reinforcingArmyForGreek = new Army(String.Empty,CivilizationType.Grece);
						
						// Math.Min caps the reinforcement at two cavalry, and also at the free
						// room left in the region's unit.
						for (int i = 0; i < Math.Min(2,reinforceSize); i++)
						{
							reinforcingArmyForGreek.AddSubUnit(new Cavalerie(CivilizationType.Grece));
						}
						// An empty army is skipped quietly. A refused drop instead throws, which
						// ends this pass before any later IDs are handled.
						if (reinforcingArmyForGreek.SubUnits.Count>0)
						{
							if (boardRulesManager.CanDropUnitToRegion(reinforcingArmyForGreek,26))
							{
								boardRulesManager.DropUnit(reinforcingArmyForGreek,26);
								// The drop sound goes to the view only after DropUnit has
								// succeeded.
								boardRulesManager.SendSpecialDropNoiseToVisual(26);
							}
							else
							{
								throw new Exception("[ScenarioPerse3_2] unspecified failure while reinforcing greeks armies");
							}
						}
						break;
					case 4:
						// The same sizing and drop logic as case 3, for Egyptian cavalry on region
						// 70.
						Unit bendis = boardRulesManager.GetUnitForRegion(70);
						int reinforceSize2 = bendis == null ? Unit.MAX_SUBUNITS : Unit.MAX_SUBUNITS-bendis.SubUnits.Count;
						Army reinforcingArmyForEgypt = new Army(String.Empty,CivilizationType.Egypte);
						
						for (int i = 0; i < Math.Min(2,reinforceSize2); i++)
						{
							reinforcingArmyForEgypt.AddSubUnit(new Cavalerie(CivilizationType.Egypte));
						}
						if (reinforcingArmyForEgypt.SubUnits.Count>0)
						{
							if (boardRulesManager.CanDropUnitToRegion(reinforcingArmyForEgypt,70))
							{
								boardRulesManager.DropUnit(reinforcingArmyForEgypt,70);
								boardRulesManager.SendSpecialDropNoiseToVisual(70);
							}
							else
							{
								throw new Exception("[ScenarioPerse3_2] unspecified failure while reinforcing egyptian armies");
							}
						}
						break;
					case 5:
						// The rescue goal closes annex goal 0 with false. Case 7 checks Failed
						// before it would close the same goal with true.
						markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[0],false,boardRulesManager);
						break;
					case 6:
						// The item goes to the Perse player's hero. If GetHeroForPlayer returns
						// null, this case does nothing.
						Hero heroHouba = boardRulesManager.GetHeroForPlayer(boardRulesManager.GetPlayerForCivilization(CivilizationType.Perse));
						if (heroHouba!=null)
						{
							// Scans every item Perse owns, with the false flag, for ID 47. Any
							// match stops the grant below.
							bool insideWTF = boardRulesManager.GetAllOwnedItemsForCivilization(CivilizationType.Perse,false).Exists(item => {return item.ItemID == 47;});
							bool alreadyInHouse = false;
							// Separately checks whether the Perse VDLM inventory holds an item
							// with ID 47. This decides whether a copy is taken out after the
							// grant.
							VDLM vdlmPerse = boardRulesManager.GetVDLMForRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Perse));
							if (vdlmPerse.Inventory.Count>0)
							{
								foreach(Item item in vdlmPerse.Inventory)
								{
									if (item.ItemID == 47)
									{
										alreadyInHouse = true;
									}
								}
							}
							
							// A fresh item 47 from ItemsInfo is inserted only when the hero has
							// room and Perse owns none. After that, the first matching copy, if
							// any, is removed from the VDLM inventory.
							if (!heroHouba.IsInventoryFull() && !insideWTF)
							{
								heroHouba.InsertItemInInventory(ItemsInfo.Instance.GetItemFromID(47));
								if (alreadyInHouse)
								{
									vdlmPerse.Inventory.Remove(vdlmPerse.Inventory.Find(item => {return item.ItemID == 47;}));
								}
							}
						}
						break;
					case 7:
						// Checks Failed so that a goal already failed, for instance by case 5, is
						// not turned into a success here.
						if (_currentEnteringWindowDefinition.AnnexGoals[0].Failed == false)
						{
							markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[0],true,boardRulesManager);
						}
						break;
					case 8:
						break;
					case 9:
						// Centres the view on region 26, the region whose capture leads to ID 9
						// and where ID 3 then drops Greek reinforcements.
						boardRulesManager.SendRegionCentringCommandToVisual(26,1.5f);
						break;
					case 10:
						// Centres the view on region 70 ahead of the Egyptian drop that ID 4 makes
						// there.
						boardRulesManager.SendRegionCentringCommandToVisual(70,1.5f);
						break;
				}
			}
		}
	}
}

using System;
using System.Collections.Generic;
using PRIREREN.SubUnits;
using PRIREREN.Enums;

// Permet de définir un scenario défini par code
namespace PRIREREN.Scenarii
{
	[System.Serializable]
	public class ScenarioGrece2_1: Scenario
	{
		/// <summary>
		/// These are fields rather than locals because executeCallbacks needs romeus after
		/// construction. Both are the same objects placed in the recruit lists, so triggers,
		/// dialogs and callbacks all refer to one instance each.
		/// </summary>
		private SubUnit  romeus;
		private SubUnit  julietta;
		
		public ScenarioGrece2_1(Difficulty difficulty, BoardRulesManager boardRulesManager): base(difficulty, "Scenarios/Grece/1/Title")
		{
			_startupSoundtrack = new KeyValuePair<int, int>(1, 7);
			_scenarioID = 4;
			_isFreeMode = false;
			_humanCivilization = CivilizationType.Grece;
			
			// Greece is the only player created with false as the second argument, and it is also
			// _humanCivilization. Players are added in the order Greece, Rome, Perse.
			Player playerGrece = new Player(100 , false , CivilizationType.Grece, "Grec");  
			boardRulesManager.BoardState.AddPlayer(playerGrece);
			Player playerRome = new Player(100 , true , CivilizationType.Rome, "Romain");  
			boardRulesManager.BoardState.AddPlayer(playerRome);
			Player playerPerse = new Player(100, true , CivilizationType.Perse, "Perse");  
			boardRulesManager.BoardState.AddPlayer(playerPerse);
			
			//============================================================================
			// Attribution des territoires
			//============================================================================
			// Met au début un cité ROMaine sur le territoire de sa capitale
			boardRulesManager.BoardState.UpdateOwner(boardRulesManager.GetCapitalForCivilization(CivilizationType.Rome), 
				CivilizationType.Rome); 
			// GetCapitalForCivilization is called again with the same civilization. It must return
			// the same region as in UpdateOwner for the city built to be the one just assigned.
			City cityRome = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Rome));
			// On les fait apparaître
			cityRome.Build();
			
			
			// Met au début un cité GReCque sur le territoire de sa capitale
			boardRulesManager.BoardState.UpdateOwner(boardRulesManager.GetCapitalForCivilization(CivilizationType.Grece), 
			                                         CivilizationType.Grece);
			City cityGece = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Grece));
			// On les fait apparaître
			cityGece.Build();
			
			// Met au début un cité PERSEctive sur le territoire de sa capitale
			boardRulesManager.BoardState.UpdateOwner(boardRulesManager.GetCapitalForCivilization(CivilizationType.Perse), 
				CivilizationType.Perse); 
			City cityPerse = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Perse));
			// On les fait apparaître
			cityPerse.Build();
			
			// Crée un barbare sur le territoire de Carthagene
			boardRulesManager.BoardState.CreateBarbarianArmyAtRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Carthage));
			// Crée un barbare sur le territoire de l'égypte
			boardRulesManager.BoardState.CreateBarbarianArmyAtRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Egypte));
			
			// Désactive le premier échange de cartes du premier tour
			boardRulesManager.DisableFirstTurn();
			// On verrouille les industries dynamiques des capitales
			boardRulesManager.SetDynamicCapitals(false);
			
			//============================================================================
			// Création et placement de toutes les unités
			//============================================================================
			List<Unit> units = new List<Unit>();
			// This order must match the order in which the hero armies are added to units below.
			int[] regions = new int[]{boardRulesManager.GetCapitalForCivilization(CivilizationType.Grece),
									  boardRulesManager.GetCapitalForCivilization(CivilizationType.Rome),
									  boardRulesManager.GetCapitalForCivilization(CivilizationType.Perse)};
			
			// Héros Grec
			Hero heroGrec = new Hero(CivilizationType.Grece);
			Army armyHeroGrec = new Army("Hero " + 0, heroGrec.Civilization);
			armyHeroGrec.AddSubUnit(heroGrec);
			units.Add(armyHeroGrec);
			
			// Héros Romain
			Hero heroRomain = new Hero(CivilizationType.Rome);
			Army armyHeroRomain = new Army("Hero " + 0, playerRome.Civilization);
			armyHeroRomain.AddSubUnit(heroRomain);
			units.Add(armyHeroRomain);
			
			// Héros Perse
			Hero heroPerse = new Hero(CivilizationType.Perse);
			Army armyHeroPerse = new Army("Hero " + 0, heroPerse.Civilization);
			armyHeroPerse.AddSubUnit(heroPerse);
			units.Add(armyHeroPerse);
			
			// On les aspawn
			for(int i = 0; i < units.Count; ++i)
			{
				// units and regions are paired by index, so both must keep the order Greece, Rome,
				// Perse. A fourth unit without a matching region would throw
				// IndexOutOfRangeException.
				boardRulesManager.BoardState.AddUnit(units[i], regions[i]);
			}
			
			//============================================================================
			// Recrutement sur la VDLM Grecque
			//============================================================================
			VDLM vdlmGreceStart = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Grece));
			// Le général raté qui ira sur le territoire de Rome
			romeus = new General0(CivilizationType.Grece);
			// Ce generaux
			vdlmGreceStart.GeneralToSoldList.Add(romeus as General0);
			vdlmGreceStart.GeneralToSoldList.Add(new General1(CivilizationType.Grece));
			vdlmGreceStart.GeneralToSoldList.Add(new General2(CivilizationType.Grece));
			vdlmGreceStart.GeneralToSoldList.Add(new General3(CivilizationType.Grece));
			vdlmGreceStart.GeneralToSoldList.Add(new General4(CivilizationType.Grece));
			
			//============================================================================
			// Recrutement sur la VDLM Romaine
			//============================================================================
			VDLM vdlmRomeStart = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Rome));
			// Ce generaux
			vdlmRomeStart.GeneralToSoldList.Add(new General0(CivilizationType.Rome));
			vdlmRomeStart.GeneralToSoldList.Add(new General1(CivilizationType.Rome));
			vdlmRomeStart.GeneralToSoldList.Add(new General2(CivilizationType.Rome));
			vdlmRomeStart.GeneralToSoldList.Add(new General3(CivilizationType.Rome));
			vdlmRomeStart.GeneralToSoldList.Add(new General4(CivilizationType.Rome));
			
			//============================================================================
			// Recrutement sur la VDLM Perse
			//============================================================================
			VDLM vdlmPerseStart = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Perse));
			// La générale naivement victorieuse qui partira d'abord à la conquête de la Grèce
			julietta = new General3(CivilizationType.Perse);
			// Ses aides, sur le territoire de le VDLM
			vdlmPerseStart.GeneralToSoldList.Add(new General0(CivilizationType.Perse));
			vdlmPerseStart.GeneralToSoldList.Add(new General1(CivilizationType.Perse));
			vdlmPerseStart.GeneralToSoldList.Add(new General2(CivilizationType.Perse));
			// julietta takes the General3 slot, so the Perse list keeps the same General0 to
			// General4 order as the other two.
			vdlmPerseStart.GeneralToSoldList.Add(julietta as General3);
			vdlmPerseStart.GeneralToSoldList.Add(new General4(CivilizationType.Perse));
			
			
			//============================================================================
			// Les visuels de scenario
			//============================================================================
			// Objectifs secondaires
			List<VisualGoalContainer> dispensableVisualGoalsOne = new List<VisualGoalContainer>();
			dispensableVisualGoalsOne.Add(new VisualGoalContainer("Scenarios/Grece/1/DispensableObjective/1", false, 4000));
			dispensableVisualGoalsOne.Add(new VisualGoalContainer("Scenarios/Grece/1/DispensableObjective/2", true, 7000));
			
			// On surcharge la fenetre d'entrée et les victoires du scenario défini par code
			List<VisualGoalContainer> mainVisualGoals = new List<VisualGoalContainer>();
			mainVisualGoals.Add(new VisualGoalContainer("Scenarios/Grece/1/MainObjective", false, 0));
			_currentEnteringWindowDefinition = new QuestWindowDefinition(MissionTitleLocalizationID, "Scenarios/Grece/1/Annex",
			                                                             "Windows/InGameCampaignWindows/Grece/visual_1", mainVisualGoals, dispensableVisualGoalsOne,
			                                                             "Scenarios/Grece/1/FailureMessage");
			_victoryWindowDefinition = new MissionClearedWindowDefinition("Windows/InGameCampaignWindows/Grece/visual_1",
			                                                              "Scenarios/Dialog/Grece/1/Victory", mainVisualGoals, dispensableVisualGoalsOne);
			
			#region ScenarioStep 0 : Tutorial
			
			// Step 0 holds only the tutorial dialog trigger.
			ScenarioStep step = new ScenarioStep();
			
			// Dialogs d'introduction
			List<DialogDefinition> tutorialDefintion = new List<DialogDefinition>();
			tutorialDefintion.Add(new DialogDefinition("Scenarios/Dialog/Grece/1/1/1", "Dialog/Rome/Marcellus_angry", heroRomain.NamePath));
			tutorialDefintion.Add(new DialogDefinition("Scenarios/Dialog/Grece/1/1/2", "Dialog/Perse/Schizo_traitor", heroPerse.NamePath, false));
			tutorialDefintion.Add(new DialogDefinition("Scenarios/Dialog/Grece/1/1/3", "Dialog/Grece/Vival_laugh", heroGrec.NamePath));
			
			// Dialog de tutorial
			GameRunningTrigger trigger = new GameRunningTrigger(true, false, tutorialDefintion);
			step.AddSingleGoal(trigger);
			
			//Ajout du step
			AddScenarioStep(step);
			#endregion
			#region ScenarioStep 1 : Simple Combinatoire
			
			// The regions labelled steps 1 to 4 all add their goals to this one ScenarioStep,
			// which is only passed to AddScenarioStep at the very end. After the tutorial, every
			// goal, the defeat condition and the restrictors therefore belong to a single step.
			step = new ScenarioStep();
			// Sa frite c'est qu'on doit commencer par la céder ces saloperies de Romains
			CivilizationWipedTrigger cWPlayerRome = new CivilizationWipedTrigger(CivilizationType.Rome, true);
			step.AddSingleGoal(cWPlayerRome);
			
			// Sa frite c'est qu'on doit commencer par la céder ces saloperies de Perses
			CivilizationWipedTrigger cWPlayerPerse = new CivilizationWipedTrigger(CivilizationType.Perse, true);
			step.AddSingleGoal(cWPlayerPerse);
			
			// Dialogs liés à l'attaque perse
			List<DialogDefinition> perseAttacks = new List<DialogDefinition>();
			perseAttacks.Add(new DialogDefinition("Scenarios/Dialog/Grece/1/2/1", "Dialog/Perse/Schizo_traitor", heroPerse.NamePath));
			
			// Rencontre les deux premiers objectifs
			TerritoriesOwnedNumberTrigger terOwned = new TerritoriesOwnedNumberTrigger(2, 
			                                                   true, true, CivilizationType.Grece, true, true, null);
			step.AddSingleGoal(terOwned);
			// The combinative trigger refers to terOwned and cWPlayerPerse by reference, so these
			// are the instances already added to this step.
			CombinativeAccomplishedGoalsTrigger successiveWarsTutorial = new CombinativeAccomplishedGoalsTrigger(terOwned, true, cWPlayerPerse, false, false,
				                                                                              true, true, perseAttacks);
			step.AddSingleGoal(successiveWarsTutorial);
			
			// Dialogs liés à la V.D.L.M. grecque
			List<DialogDefinition> vdlmGreceCity = new List<DialogDefinition>();
			// "On a bien construit une cité supplémentaire, nous aurons notre VDLM dans deux pas"
			vdlmGreceCity.Add(new DialogDefinition("Scenarios/Dialog/Grece/1/4/1", "Dialog/Grece/Porkous_standard", vdlmGreceStart.NamePath));
			// "Il faut construire des cités, mais cela prend un certain temps"
			vdlmGreceCity.Add(new DialogDefinition("Scenarios/Dialog/Grece/1/4/2", "Dialog/Grece/Vival_interrogative", heroGrec.NamePath, false));
			// "Bah faut juste de l'industrie pardi. Quand on a trop de cités, il y a des malus"
			vdlmGreceCity.Add(new DialogDefinition("Scenarios/Dialog/Grece/1/4/3", "Dialog/Grece/Porkous_standard", vdlmGreceStart.NamePath));
			
			// Il est temps de rassembler tout le monde dans un bel étau
			TerritoriesOwnedNumberTrigger cityGreceForVDLM = new TerritoriesOwnedNumberTrigger(3, 
			                                                 true, true, CivilizationType.Grece,
			                                                 true, true, vdlmGreceCity);
			step.AddSingleGoal(cityGreceForVDLM);
			
			// Les dialogs autour des Mégapoles
			List<DialogDefinition> successiveWars0 = new List<DialogDefinition>();
			// Désolé la Grèce, mais tu perds
			successiveWars0.Add(new DialogDefinition("Scenarios/Dialog/Grece/1/3/1", "Dialog/Perse/Schizo_traitor", heroPerse.NamePath));
			// Désolé ? Mais tu meurs gros !
			List<DialogDefinition> successiveWars1 = new List<DialogDefinition>();
			successiveWars1.Add(new DialogDefinition("Scenarios/Dialog/Grece/1/3/2", "Dialog/Rome/Marcellus_angry", heroRomain.NamePath, false));
			successiveWars1.Add(new DialogDefinition("Scenarios/Dialog/Grece/1/3/3", "Dialog/Grece/Vival_laugh", heroGrec.NamePath));
			
			// Obliger de faire plusieurs mégapole avant de pouvoir passer aux perses
			OwnedMegalopolisNumberTrigger megapole = new OwnedMegalopolisNumberTrigger(CivilizationType.Grece, 2, 1, true);
			step.AddSingleGoal(megapole);
			// megapole feeds two combinative triggers, one paired with the Perse wipe and one with
			// the Rome wipe, and each carries its own dialog list.
			CombinativeAccomplishedGoalsTrigger megapole0 = new CombinativeAccomplishedGoalsTrigger(megapole, true, cWPlayerPerse, false, false, 
			                                                          true, true, successiveWars0);
			step.AddSingleGoal(megapole0);
			CombinativeAccomplishedGoalsTrigger megapole1 = new CombinativeAccomplishedGoalsTrigger(megapole, true, cWPlayerRome, false, false, 
			                                                          true, true, successiveWars1);
			step.AddSingleGoal(megapole1);
			
			// Dialog avant la destruction de la civ 
			List<DialogDefinition> successiveWars2 = new List<DialogDefinition>();
			// "Ok, je pars. Juste après que tu ais récupéré ta VDLM"
			successiveWars2.Add(new DialogDefinition("Scenarios/Dialog/Grece/1/9/1", "Dialog/Rome/Marcellus_angry", heroRomain.NamePath, true));
			// "Génial, tu es d'accord pour me rejoindre. Er, ou tu as déjà toutes tes cités imagine que fasse 10 en sachant"
			successiveWars2.Add(new DialogDefinition("Scenarios/Dialog/Grece/1/9/2", "Dialog/Grece/Vival_standard", heroGrec.NamePath, false));
			// "Alors je pars. Mais quand tu auras ton Héros, je reviens chez toi pour te détruire, je vais apparaître sur Thessalonique à la première faiblesse"
			successiveWars2.Add(new DialogDefinition("Scenarios/Dialog/Grece/1/9/3", "Dialog/Rome/Marcellus_interrogative", heroRomain.NamePath, true));
			// "Pourquoi tu n'es pas venu de suite ? Oh flute, j'ai perdu tout mon or pour rien"
			successiveWars2.Add(new DialogDefinition("Scenarios/Dialog/Grece/1/9/4", "Dialog/Grece/Vival_standard", heroGrec.NamePath, false));
			// "Je peux revenir via le port en passant par les océans, crois toi donc malin ? Arf arf"
			successiveWars2.Add(new DialogDefinition("Scenarios/Dialog/Grece/1/9/5", "Dialog/Rome/Marcellus_angry", heroRomain.NamePath, true));
			// "Oh tyranie quand tu nous tiens"
			successiveWars2.Add(new DialogDefinition("Scenarios/Dialog/Grece/1/9/6", "Dialog/Grece/Vival_laugh", heroGrec.NamePath, false));
			
			// Une fois toutes les megas faites, former quelques villes de plus pour éviter les tragédies
			DelayedCityNumberDetentionMeter icareSpeech = new DelayedCityNumberDetentionMeter(10, 3, CivilizationType.Grece);
			step.AddSingleGoal(icareSpeech);
			// The operand order is reversed from the triggers above: the Rome wipe comes first
			// with false, and icareSpeech comes second with true.
			CombinativeAccomplishedGoalsTrigger successiveWars2trigger = new CombinativeAccomplishedGoalsTrigger(cWPlayerRome,
			                                                                                      false, icareSpeech, true, false, 
			                                                                                      true, true, successiveWars2);
			step.AddSingleGoal(successiveWars2trigger);
			
			// Dialogs liés à la V.D.L.M. grecque
			List<DialogDefinition> vdlmGrece = new List<DialogDefinition>();
			// "Sacrebleu, qu'est-ce qu'on va faire avec ces perfides romains ?"
			vdlmGrece.Add(new DialogDefinition("Scenarios/Dialog/Grece/1/10/1", "Dialog/Grece/Porkous_standard", vdlmGreceStart.NamePath));
			// "On va aller à Ephèse retrouver mon général, pour prendre cette cité"
			vdlmGrece.Add(new DialogDefinition("Scenarios/Dialog/Grece/1/10/2", "Dialog/Grece/Vival_standard", heroGrec.NamePath, false));
			// "Bonne idée ! A toute, j'en profite pour recruter sur Constantinople"
			vdlmGrece.Add(new DialogDefinition("Scenarios/Dialog/Grece/1/10/3", "Dialog/Grece/Porkous_standard", vdlmGreceStart.NamePath));
						
			// Ensuite, on en fait encore 5 de plus  pour bien éviter les tragédies
			DelayedCityNumberDetentionMeter vdlmSpeech = new DelayedCityNumberDetentionMeter(15, 3, CivilizationType.Grece, true, false, vdlmGrece);
			step.AddSingleGoal(vdlmSpeech);
			
			// Dialogs liés à la V.D.L.M. grecque
			List<DialogDefinition> territoryTaking = new List<DialogDefinition>();
			// "Toutes nos capitales sont sous contrôle, je vais aller m'établir à Constantinople"
			territoryTaking.Add(new DialogDefinition("Scenarios/Dialog/Grece/1/5/1", "Dialog/Grece/Porkous_standard", vdlmGreceStart.NamePath));
			
			// Prendre le territoire de la V.D.L.M. grecque
			TerritoryTakingEvent fallVDLM = new TerritoryTakingEvent(CivilizationType.Grece, MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Grece));
			ScenarioSwitch fallVDLMSwitch = new ScenarioSwitch(fallVDLM, true, territoryTaking);
			step.AddSingleGoal(fallVDLMSwitch);
		
			#endregion
			#region ScenarioStep 2 : Simple Combinatoire dépendant de VDLM griegue
			
			// Dialogs liés à la V.D.L.M. grecque
			List<DialogDefinition> recruitedRomeusMessages = new List<DialogDefinition>();
			// "Oooooh, mon général favori"
			recruitedRomeusMessages.Add(new DialogDefinition("Scenarios/Dialog/Grece/1/6/1", "Dialog/Grece/Sapas_standard", romeus.NamePath));

			// Dialogs liés à la V.D.L.M. grecque
			List<DialogDefinition> thessaloniqueCaptureRomeus = new List<DialogDefinition>();
			// "Il est temps que j'aille voler mon premier territoire en compagnie de mon général"
			thessaloniqueCaptureRomeus.Add(new DialogDefinition("Scenarios/Dialog/Grece/1/6/2", "Dialog/Perse/Pouya_seductive", julietta.NamePath, false));
			// "Oui je le connais bien. Cela fera plaisir à ma compagne, je t'aime ce général il vient de m'autoriser à dévlérouiller un scénario pour pénérer à l'intérieur d'ephèse"
			thessaloniqueCaptureRomeus.Add(new DialogDefinition("Scenarios/Dialog/Grece/1/6/3", "Dialog/Grece/Sapas_interrogative", romeus.NamePath));
			// "Il du apprendre des choses pendant son enfance"
			thessaloniqueCaptureRomeus.Add(new DialogDefinition("Scenarios/Dialog/Grece/1/6/4", "Dialog/Perse/Pouya_seductive", julietta.NamePath, false));
			// "Je lui donnerai un titre de noblesse, pour qu'il devienne un Koikas"
			thessaloniqueCaptureRomeus.Add(new DialogDefinition("Scenarios/Dialog/Grece/1/6/5", "Dialog/Grece/Vival_angry", heroGrec.NamePath));
			
			// Recrutement du général sur la V.D.L.M. grecque
			Army romeusArmy = new Army(string.Empty, CivilizationType.Grece);
			// romeusArmy is never added to the board. It only carries romeus into the recruit
			// event, so the event is built around the sub-unit that sits in the Greek recruit
			// list.
			romeusArmy.AddSubUnit(romeus);
			UnitRecruitEvent recruitMessageEvent = new UnitRecruitEvent(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Grece),
			                                                            0, romeusArmy.SubUnits, CivilizationType.Grece, 
			                                                            romeusArmy);
			ScenarioSwitch recruitMessage = new ScenarioSwitch(recruitMessageEvent, true, recruitedRomeusMessages);
			// ID 2 makes executeCallbacks mark AnnexGoals[0] as terminated with true.
			recruitMessage.SetParticularID(2);
			step.AddSingleGoal(recruitMessage);
			
			CombinativeAccomplishedGoalsTrigger aboutThessaloniqueSwitch = new CombinativeAccomplishedGoalsTrigger(recruitMessage, true, cWPlayerPerse,
			                                                                                false, false, true, true, 
			                                                                                thessaloniqueCaptureRomeus);
			step.AddSingleGoal(aboutThessaloniqueSwitch);
			
			SubUnitPresenceAtTerritoryTrigger romeusGreekRecruited = new SubUnitPresenceAtTerritoryTrigger(romeus, CivilizationType.Grece, 0, false, false, true);
			step.AddSingleGoal(romeusGreekRecruited);
			#endregion
			#region ScenarioStep 3 : Recrutement et départ

			// Dialogs liés a capture des premières capitales et doute d'en prendre la dernière				
			List<DialogDefinition> timeToGoSwitch = new List<DialogDefinition>();
			// "Avec la Grèce et Rome occupées, il sera facile de ...Dit le général perse avec hàte"	
			timeToGoSwitch.Add(new DialogDefinition("Scenarios/Dialog/Grece/1/7/1", "Dialog/Perse/Schizo_angry", heroPerse.NamePath));
			// "J'aimerais pouvoir revenir d'abord sur mes terres pour enfin aller visiter mes affaires personnelles à Sardes. Cela fait une éternité"	
			timeToGoSwitch.Add(new DialogDefinition("Scenarios/Dialog/Grece/1/7/2", "Dialog/Perse/Pouya_standard", julietta.NamePath, false));
			// "Mais non. vas plutot attaquer ces fainéants de Grecs ..proclame Platon"	
			timeToGoSwitch.Add(new DialogDefinition("Scenarios/Dialog/Grece/1/7/3", "Dialog/Perse/Schizo_angry", heroPerse.NamePath));
			// "Cela va me faire une diversion pour aller chercher mon amie qui m'attend à Thessalonique."	
			timeToGoSwitch.Add(new DialogDefinition("Scenarios/Dialog/Grece/1/7/4", "Dialog/Perse/Pouya_standard", julietta.NamePath, false));
			
			
			// Laisser leur le temps de s'aprocher de Thessalonique
			SpecificSubUnitStepMeter giveTime = new SpecificSubUnitStepMeter(2, romeus, true, true);
			step.AddSingleGoal(giveTime);
			CombinativeAccomplishedGoalsTrigger timeToGoSwitch0 = new CombinativeAccomplishedGoalsTrigger(giveTime, true, cWPlayerPerse,false, false,
			                                                                       true, true, timeToGoSwitch);
			step.AddSingleGoal(timeToGoSwitch0);
			
			// On encourage au passage vers la conquête de thessalonique
			List<DialogDefinition> timeToGoSwitch1 = new List<DialogDefinition>();
			// "Général, je pense qu'il serait le moment que tu ailles prendre Thessalonique qui est toute proche. Pour me trouver et me sauver.."	
			timeToGoSwitch1.Add(new DialogDefinition("Scenarios/Dialog/Grece/1/8/1", "Dialog/Perse/Pouya_standard", julietta.NamePath));
			// "Oh oui, tu peux compter sur moi. Au pire oui, ça me fera encore un Homélan à traduire"	
			timeToGoSwitch1.Add(new DialogDefinition("Scenarios/Dialog/Grece/1/8/2", "Dialog/Grece/Sapas_standard", romeus.NamePath, false));
			SpecificSubUnitStepMeter goSpeechTimer = new SpecificSubUnitStepMeter(3, romeus, true, true);
			step.AddSingleGoal(goSpeechTimer);
			CombinativeAccomplishedGoalsTrigger goSpeech = new CombinativeAccomplishedGoalsTrigger(goSpeechTimer, true, cWPlayerPerse, false, false,
			                                                                      true, true, timeToGoSwitch1);
			// ID 3 makes executeCallbacks unhide AnnexGoals[1].
			goSpeech.SetParticularID(3);
			step.AddSingleGoal(goSpeech);
			
            // sendHerodotusTrigger has no dialogs of its own. It joins goSpeech and
            // romeusGreekRecruited and is the first operand of mainGoal.
            CombinativeAccomplishedGoalsTrigger sendHerodotusTrigger = new CombinativeAccomplishedGoalsTrigger(goSpeech, true, romeusGreekRecruited,
			                                                                        false, false, true, true);
			step.AddSingleGoal(sendHerodotusTrigger);
			
			#endregion
			#region ScenarioStep 4 : Kill Julietta and win the game
			
			// Dialogs liés be  à la découverte de le général romé
			List<DialogDefinition> timeToKillJulietta = new List<DialogDefinition>();
			// "Mon général préféré à l'air ... de te tooomber dessus"	
			timeToKillJulietta.Add(new DialogDefinition("Scenarios/Dialog/Grece/1/11/1", "Dialog/Perse/Schizo_interrogative", heroPerse.NamePath));
			// "Pars. Tu peux lemporter c'est un pu*** de chieur, moi je suis déjà rance dans ton seau"	
			timeToKillJulietta.Add(new DialogDefinition("Scenarios/Dialog/Grece/1/11/2", "Dialog/Grece/Sapas_standard", romeus.NamePath));
			// "Le refuse"	
			timeToKillJulietta.Add(new DialogDefinition("Scenarios/Dialog/Grece/1/12/1", "Dialog/Grece/Sapas_standard", romeus.NamePath));
			// "C'est trop tard, je l'ai blessé pour pouvoir la capturer"	
			timeToKillJulietta.Add(new DialogDefinition("Scenarios/Dialog/Grece/1/12/2", "Dialog/Perse/Pouya_standard", julietta.NamePath, false));
			// "Bien je vais te venger et obligernai le persès à te rendre, tu impasse après si il est mort"	
			timeToKillJulietta.Add(new DialogDefinition("Scenarios/Dialog/Grece/1/12/3", "Dialog/Grece/Sapas_standard", romeus.NamePath));
			
			// Attendre que le héros perse soit tué par le général
			SubUnitKillSubUnitSwitchTrigger hasKilledJulietta = new SubUnitKillSubUnitSwitchTrigger(romeus, heroPerse, true, true, timeToKillJulietta);
			step.AddSingleGoal(hasKilledJulietta);

			ScenarioGoalAccomplishedTrigger hasKilledJulietta0 = new ScenarioGoalAccomplishedTrigger(hasKilledJulietta, true, true);
			// ID 1 makes executeCallbacks execute romeus and mark AnnexGoals[1] with true.
			hasKilledJulietta0.SetParticularID(1);
			step.AddSingleGoal(hasKilledJulietta0);

			// Exécution du général
			ScenarioSwitch executed = new ScenarioSwitch(new SubUnitExecutedEvent(romeus), true);
			step.AddSingleGoal(executed);
			
			// Dialogs liés be  à la découverte de le général romé
			List<DialogDefinition> romeusDeadMessage = new List<DialogDefinition>();
			// "Tu as perdu, nous avions désormais  trop de rancoeur dans une citéééééééean"	
			romeusDeadMessage.Add(new DialogDefinition("Scenarios/Dialog/Grece/1/12/4", "Dialog/Perse/Pouya_standard", julietta.NamePath, false));
			
			ScenarioGoalAccomplishedTrigger romeusDead = new ScenarioGoalAccomplishedTrigger(executed, true, false, true, romeusDeadMessage);
			step.AddSingleGoal(romeusDead);
			
			
			ScenarioGoalAccomplishedTrigger romeusDead0 = new ScenarioGoalAccomplishedTrigger(romeusDead, true, false, true);
			// ID 4 has an empty case in executeCallbacks.
			romeusDead0.SetParticularID(4);
			step.AddSingleGoal(romeusDead0);
			
			// L'objectif principal
			CombinativeAccomplishedGoalsTrigger mainGoal = new CombinativeAccomplishedGoalsTrigger(sendHerodotusTrigger, true, hasKilledJulietta0, false, false,
			                                                                     true, true);
			// ID 5 makes executeCallbacks mark AnnexGoals[1] with false.
			mainGoal.SetParticularID(5);
			step.AddSingleGoal(mainGoal);
			
			// Compteur de cités
			step.AddSingleGoal(new DelayedCityNumberDetentionMeter(20, 3, CivilizationType.Grece));

			
			//Game Over si toutes nos cités tombent!	
			step.AddSingleDefeatCondition(new CivilizationWipedTrigger(CivilizationType.Grece, false, false));
			
			//Restricteurs
			step.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(2)));
			step.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(16)));
			step.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(23)));
			step.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(40)));
            
			AddScenarioStep(step);
			#endregion
		}
		
		protected override void executeCallbacks(BoardRulesManager boardRulesManager)
		{
			// The IDs are copied to an array first, so this pass works on a snapshot. A change to
			// _accomplishedGoalsIDs during the callbacks neither alters nor breaks the loop.
			int[] indexes = _accomplishedGoalsIDs.ToArray();

			foreach(int index in indexes)
			{
				// Each case matches an ID set with SetParticularID in the constructor: 1 is
				// hasKilledJulietta0, 2 is recruitMessage, 3 is goSpeech, 4 is romeusDead0 and 5
				// is mainGoal. Any other ID falls through with no effect, so renumbering one side
				// means renumbering the other.
				switch(index)
				{
				case 1:
					Unit temp = boardRulesManager.GetSubUnitUnit(romeus);
					// romeus is a field so this callback acts on the same instance that was put in
					// the Greek recruit list and in romeusArmy.
					boardRulesManager.ExecuteSubUnit(romeus, 1f, true);
					// AnnexGoals is read at index 1, so the entering window needs at least two
					// annex goals. Of the lists given to it, only dispensableVisualGoalsOne has
					// two entries, and its order decides which objective each case touches.
					markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[1], true, boardRulesManager);
					break;
				case 2:
					markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[0], true, boardRulesManager);
					break;
				case 3:
					unhideGoal(_currentEnteringWindowDefinition.AnnexGoals[1]);
					break;
				// ID 4 belongs to romeusDead0, which ends the chain after the execution; it is
				// matched here and does nothing.
				case 4:
					break;
				case 5:
					// Cases 1 and 5 both act on AnnexGoals[1], one with true and one with false.
					// If both IDs are in the same pass, they run in the order of
					// _accomplishedGoalsIDs.
					markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[1], false, boardRulesManager);
					break;
				}
			}

		}
	}
}

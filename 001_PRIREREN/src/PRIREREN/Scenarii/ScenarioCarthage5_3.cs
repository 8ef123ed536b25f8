/*
 * Sets up one scripted Carthage mission on the board and then reacts to its goals as they are
 * reached. The constructor assigns regions and cities to five civilizations, places six starting
 * armies, and fills each civilization's general purchase list. It then builds the mission windows
 * and a single ScenarioStep whose triggers are chained: many triggers take other triggers as
 * inputs, and some are tagged with a numeric ID through SetParticularID. executeCallbacks walks
 * the inherited _accomplishedGoalsIDs and runs the board effect matching each ID, such as camera
 * moves, clearing or dropping units, changing owners, showing or closing annex goals, and freezing
 * cavalry. The constructor's triggers and those callbacks share the same _famfathal and
 * _carthagianCavalerie instances, and callbacks 12 and 13 share the _lockAtMassilia flag.
 */
using System;
using System.Collections.Generic;
using PRIREREN.Enums;
using PRIREREN.SubUnits;

namespace PRIREREN.Scenarii
{
    /// <summary>
    /// Because the class is [Serializable], its three instance fields are stored whenever the
    /// scenario object is serialized. The specific sub-unit objects the triggers watch and the
    /// Massilia lock flag are therefore saved together with it.
    /// </summary>
    [Serializable]
    public class ScenarioCarthage5_3 : Scenario
    {
        /// <summary>
        /// This is the array length used by _carthagianCavalerie. The constructor fills indices 0
        /// to 4 one by one and builds one presence trigger per index for regions 12, 18 and 0.
        /// Changing the value means changing those explicit slots and trigger trees as well.
        /// </summary>
        private const int CARTHAGIAN_CAV_NUMBER = 5;

        /// <summary>
        /// These five cavalry instances are identified by reference. Triggers built in the
        /// constructor watch them, callback 5 drops index 4, and callback 12 finds them with
        /// SubUnits.Contains. Replacing an element after construction would break that link.
        /// </summary>
        private Cavalerie[] _carthagianCavalerie = new Cavalerie[CARTHAGIAN_CAV_NUMBER];

        /// <summary>
        /// This general is never put in a starting army. It reaches the board only when callback 5
        /// adds it to a new garrison at region 52. Several presence, displacement and dialog
        /// definitions in the constructor refer to this same object.
        /// </summary>
        private General3 _famfathal = new General3(CivilizationType.Carthage);

        /// <summary>
        /// Starts as true and is read only by callback 12. Callback 13 sets it to false, and
        /// nothing shown sets it back. After that, callback 12 stops freezing cavalry.
        /// </summary>
        private bool _lockAtMassilia = true;

        /// <summary>
        /// The difficulty and the title localization key go to the base Scenario. All other setup
        /// writes directly into the supplied boardRulesManager, so that manager must be the one the
        /// mission will run on.
        /// </summary>
        public ScenarioCarthage5_3(Difficulty difficulty, BoardRulesManager boardRulesManager) :
            base(difficulty, "Scenarios/Carthage/3/Title")
        {
            _startupSoundtrack = new KeyValuePair<int, int>(1, 1);

            _scenarioID = 18;

            _isFreeMode = false;

            // player0 below is the only player built with false as its second argument. The other
            // four are built with true.
            _humanCivilization = CivilizationType.Carthage;

            //___________________________________________________________________
            //::: CREATING AND INITIALIZING PLAYERS ::::::::::::::::::::::::::::
            //___________________________________________________________________

            Player player0 = new Player(0, false, CivilizationType.Carthage, "Carthage");

            // All five players are created with 0 as their first argument. They are added in the
            // order Carthage, Rome, Grece, Perse, Egypte.
            boardRulesManager.BoardState.AddPlayer(player0);

            Player player1 = new Player(0, true, CivilizationType.Rome, "Romain");

            boardRulesManager.BoardState.AddPlayer(player1);

            Player player2 = new Player(0, true, CivilizationType.Grece, "Grec");

            boardRulesManager.BoardState.AddPlayer(player2);

            Player player3 = new Player(0, true, CivilizationType.Perse, "Perse");

            boardRulesManager.BoardState.AddPlayer(player3);

            Player player4 = new Player(0, true, CivilizationType.Egypte, "Egypte");

            boardRulesManager.BoardState.AddPlayer(player4);

            //___________________________________________________________________
            //::: CREATING CARTHAGE ::::::::::::::::::::::::::::::::::::::::::::
            //___________________________________________________________________

            int[] carthagianRegions = new int[] { 51, 24 };

            // For each listed region the loop sets the owner first and then clears any unit
            // standing there. GetUnitForRegion is called twice, but nothing changes the board
            // between the two calls, so both return the same unit. Region 24 becomes the
            // Carthaginian army's starting position. Region 51 is the city that the
            // CityDefenseAtLevelTrigger goals check later.
            for (int i = 0; i < carthagianRegions.Length; i++)
            {
                boardRulesManager.BoardState.UpdateOwner(carthagianRegions[i], CivilizationType.Carthage);

                if (boardRulesManager.GetUnitForRegion(carthagianRegions[i]) != null)
                {
                    boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(carthagianRegions[i]));
                }
            }

            // GetCapitalForCivilization must return a region whose CityForRegion is not null,
            // because Build is called on the result without a check. The capital gets one Build
            // and two Upgrade calls, the same treatment as the Roman city at 18.
            City capital = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Carthage));
            capital.Build();
            capital.Upgrade();
            capital.Upgrade();

            //___________________________________________________________________
            //::: CREATING ROME ::::::::::::::::::::::::::::::::::::::::::::::::
            //___________________________________________________________________

            int[] romanRegions = new int[] { 18, 15, 23, 31, 47, 33, 25, 13, 8};

            // Nine regions go to Rome, but cities are built in only three of them (18, 15 and 31).
            // Regions 18 and 15 are also the starting positions of the two Roman armies.
            for (int i = 0; i < romanRegions.Length; i++)
            {
                boardRulesManager.BoardState.UpdateOwner(romanRegions[i], CivilizationType.Rome);

                if (boardRulesManager.GetUnitForRegion(romanRegions[i]) != null)
                {
                    boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(romanRegions[i]));
                }
            }

            // CityForRegion must return a city for 18, 15 and 31, since each result is used
            // directly. Only the city at 18 is upgraded, and it is upgraded twice.
            City romanCity0 = boardRulesManager.BoardState.CityForRegion(18);
            romanCity0.Build();
            romanCity0.Upgrade();
            romanCity0.Upgrade();

            City romanCity1 = boardRulesManager.BoardState.CityForRegion(15);
            romanCity1.Build();

            City romanCity2 = boardRulesManager.BoardState.CityForRegion(31);
            romanCity2.Build();

            //___________________________________________________________________
            //::: CREATING GRECE ::::::::::::::::::::::::::::::::::::::::::::::
            //___________________________________________________________________

            int[] grecianRegions = new int[] { 41 };

            // This uses the same owner-then-clear loop as the other civilizations, applied to the
            // single Greek region 41. That region also receives the Greek hero army in the
            // placement loop.
            for (int i = 0; i < grecianRegions.Length; i++)
            {
                boardRulesManager.BoardState.UpdateOwner(grecianRegions[i], CivilizationType.Grece);

                if (boardRulesManager.GetUnitForRegion(grecianRegions[i]) != null)
                {
                    boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(grecianRegions[i]));
                }
            }

            // The Greek city, like the Persian and Egyptian ones after it, is built and upgraded
            // once. The Carthaginian capital and Roman region 18 get two upgrades.
            City capital2 = boardRulesManager.BoardState.CityForRegion(41);
            capital2.Build();
            capital2.Upgrade();

            //___________________________________________________________________
            //::: CREATING PERSE :::::::::::::::::::::::::::::::::::::::::::::::
            //___________________________________________________________________

            int[] persianRegions = new int[] { 56 };

            // The single Persian region 56 is assigned and cleared here. It is the fifth entry of
            // the placement positions.
            for (int i = 0; i < persianRegions.Length; i++)
            {
                boardRulesManager.BoardState.UpdateOwner(persianRegions[i], CivilizationType.Perse);

                if (boardRulesManager.GetUnitForRegion(persianRegions[i]) != null)
                {
                    boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(persianRegions[i]));
                }
            }

            // The Persian city at 56 must exist, because Build is called on the lookup result
            // directly.
            City capital3 = boardRulesManager.BoardState.CityForRegion(56);
            capital3.Build();
            capital3.Upgrade();

            //___________________________________________________________________
            //::: CREATING EGYPTE :::::::::::::::::::::::::::::::::::::::::::::::
            //___________________________________________________________________

            int[] egyptianRegions = new int[] { 70 };

            // The single Egyptian region 70 is assigned and cleared here. It is the last entry of
            // the placement positions.
            for (int i = 0; i < egyptianRegions.Length; i++)
            {
                boardRulesManager.BoardState.UpdateOwner(egyptianRegions[i], CivilizationType.Egypte);

                if (boardRulesManager.GetUnitForRegion(egyptianRegions[i]) != null)
                {
                    boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(egyptianRegions[i]));
                }
            }

            // The Egyptian city at 70 is built and upgraded once, matching the Greek and Persian
            // cities.
            City capital4 = boardRulesManager.BoardState.CityForRegion(70);
            capital4.Build();
            capital4.Upgrade();

            //___________________________________________________________________
            //::: DISABLE PRIREREN_Constants.FIRST_TURN ::::::::::::::::::::::::::::
            //___________________________________________________________________

            boardRulesManager.DisableFirstTurn();

            // Both board settings are applied after every region owner and city is in place, and
            // before any unit is added.
            boardRulesManager.SetDynamicCapitals(false);

            //___________________________________________________________________
            //::: CREATING UNITS :::::::::::::::::::::::::::::::::::::::::::::::
            //___________________________________________________________________

            List<Unit> unitList = new List<Unit>();

            // Positions are matched to unitList by index. Units are added in the order Carthage,
            // Rome, Rome, Grece, Perse, Egypte, so they land on 24, 18, 15, 41, 56 and 70. Adding
            // a seventh unit without a seventh position makes positions[i] throw
            // IndexOutOfRangeException in the placement loop.
            int[] positions = new int[] { 24, 18, 15, 41, 56, 70 };

            //::: CARTHAGE ::::::::::::::::::::::::::::::

            Hero heroCarthagian = new Hero(CivilizationType.Carthage);
            // Five cavalry objects are created, but only indices 0 to 3 join the starting army
            // below. Index 4 stays off the board until callback 5 puts it in the garrison at
            // region 52.
            _carthagianCavalerie[0] = new Cavalerie(CivilizationType.Carthage);
            _carthagianCavalerie[1] = new Cavalerie(CivilizationType.Carthage);
            _carthagianCavalerie[2] = new Cavalerie(CivilizationType.Carthage);
            _carthagianCavalerie[3] = new Cavalerie(CivilizationType.Carthage);
            _carthagianCavalerie[4] = new Cavalerie(CivilizationType.Carthage);

            // The Carthaginian army has an empty name. It holds the hero and four of the five
            // cavalry, six sub-units less one.
            Army armyCarthagian = new Army(string.Empty, CivilizationType.Carthage);
            armyCarthagian.AddSubUnit(heroCarthagian);
            armyCarthagian.AddSubUnit(_carthagianCavalerie[0]);
            armyCarthagian.AddSubUnit(_carthagianCavalerie[1]);
            armyCarthagian.AddSubUnit(_carthagianCavalerie[2]);
            armyCarthagian.AddSubUnit(_carthagianCavalerie[3]);

            unitList.Add(armyCarthagian);

            //::: ROME :::::::::::::::::::::::::::::::::::

            Hero heroRome = new Hero(CivilizationType.Rome);

            // player1.Civilization is used here instead of the enum. It was constructed as Rome,
            // so both Roman armies belong to Rome.
            Army armyRome = new Army(string.Empty, player1.Civilization);
            armyRome.AddSubUnit(heroRome);
            armyRome.AddSubUnit(new Eclaireur(CivilizationType.Rome));
            unitList.Add(armyRome);

            // The second Roman army holds only a scout and no hero. It is placed at 15 by the
            // matching position index.
            Army armyRome2 = new Army(string.Empty, player1.Civilization);
            armyRome2.AddSubUnit(new Eclaireur(CivilizationType.Rome));
            unitList.Add(armyRome2);

            //::: GRECE :::::::::::::::::::::::::::::::

            Hero heroGrec = new Hero(CivilizationType.Grece);
            // String.Concat receives a single argument that is already joined by the + operator.
            // "Hero " + 0 gives "Hero 0", and Concat returns that string. The Persian and Egyptian
            // armies get the same name.
            Army armyGrec0 = new Army(String.Concat("Hero " + 0), heroGrec.Civilization);
            armyGrec0.AddSubUnit(heroGrec);
            unitList.Add(armyGrec0);

            //___________________________________________________________________
            //::: OTHERS ::::::::::::::::::::::::::::::::::::::::::::::::::::::::

            Hero perse = new Hero(CivilizationType.Perse);
            // The Persian hero army is placed at 56 by the placement loop.
            Army achieniens0 = new Army(String.Concat("Hero " + 0), perse.Civilization);
            achieniens0.AddSubUnit(perse);
            unitList.Add(achieniens0);

            Hero egypte = new Hero(CivilizationType.Egypte);
            // The Egyptian hero army is placed at 70, the last position.
            Army egyptien = new Army(String.Concat("Hero " + 0), egypte.Civilization);
            egyptien.AddSubUnit(egypte);
            unitList.Add(egyptien);

            //___________________________________________________________________
            //::: ADDING AND SORTING MEN ::::::::::::::::::::::::::::::::::::::::
            //___________________________________________________________________

            for (int i = 0; i < unitList.Count; i++)
            {
                // AddUnit puts each army on its matching position. Entries that are Ship also get
                // ResetMovementPoints after placement. The six units built above are all created
                // with new Army.
                boardRulesManager.BoardState.AddUnit(unitList[i], positions[i]);

                if (unitList[i] is Ship)
                {
                    (unitList[i] as Ship).ResetMovementPoints();
                }
            }

            //___________________________________________________________________

            VDLM grekVDLM = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Grece));

            // Each VDLM is found from the region that MapInfo gives for its civilization. Greece,
            // Persia, Egypt and Rome each receive General0 to General4.
            grekVDLM.GeneralToSoldList.Add(new General0(CivilizationType.Grece));
            grekVDLM.GeneralToSoldList.Add(new General1(CivilizationType.Grece));
            grekVDLM.GeneralToSoldList.Add(new General2(CivilizationType.Grece));
            grekVDLM.GeneralToSoldList.Add(new General3(CivilizationType.Grece));
            grekVDLM.GeneralToSoldList.Add(new General4(CivilizationType.Grece));

            VDLM perseVDLM = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Perse));

            perseVDLM.GeneralToSoldList.Add(new General0(CivilizationType.Perse));
            perseVDLM.GeneralToSoldList.Add(new General1(CivilizationType.Perse));
            perseVDLM.GeneralToSoldList.Add(new General2(CivilizationType.Perse));
            perseVDLM.GeneralToSoldList.Add(new General3(CivilizationType.Perse));
            perseVDLM.GeneralToSoldList.Add(new General4(CivilizationType.Perse));

            VDLM egypteVDLM = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Egypte));

            egypteVDLM.GeneralToSoldList.Add(new General0(CivilizationType.Egypte));
            egypteVDLM.GeneralToSoldList.Add(new General1(CivilizationType.Egypte));
            egypteVDLM.GeneralToSoldList.Add(new General2(CivilizationType.Egypte));
            egypteVDLM.GeneralToSoldList.Add(new General3(CivilizationType.Egypte));
            egypteVDLM.GeneralToSoldList.Add(new General4(CivilizationType.Egypte));

            VDLM carthageVDLM = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Carthage));

            // Carthage's list gets General0, General1, General2 and General4 but no General3.
            // General3 is the type of _famfathal, who instead arrives through callback 5.
            carthageVDLM.GeneralToSoldList.Add(new General0(CivilizationType.Carthage));
            carthageVDLM.GeneralToSoldList.Add(new General1(CivilizationType.Carthage));
            carthageVDLM.GeneralToSoldList.Add(new General2(CivilizationType.Carthage));
            carthageVDLM.GeneralToSoldList.Add(new General4(CivilizationType.Carthage));

            VDLM romanVDLM = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Rome));

            romanVDLM.GeneralToSoldList.Add(new General0(CivilizationType.Rome));
            romanVDLM.GeneralToSoldList.Add(new General1(CivilizationType.Rome));
            romanVDLM.GeneralToSoldList.Add(new General2(CivilizationType.Rome));
            romanVDLM.GeneralToSoldList.Add(new General3(CivilizationType.Rome));
            romanVDLM.GeneralToSoldList.Add(new General4(CivilizationType.Rome));

            //___________________________________________________________________
            //::: OBJECTIFS  :::::::::::::::::::::::::::::::::::::::::::::::::::
            //___________________________________________________________________

            List<VisualGoalContainer> dispensableScenarioGoals = new List<VisualGoalContainer>();
            // Three dispensable goals are created. Only the first has false as its boolean.
            // Callbacks 1 and 7 unhide AnnexGoals[1] and AnnexGoals[2], and no callback unhides
            // AnnexGoals[0].
            dispensableScenarioGoals.Add(new VisualGoalContainer("Scenarios/Carthage/3/DispensableObjective/1", false, 5000));
            dispensableScenarioGoals.Add(new VisualGoalContainer("Scenarios/Carthage/3/DispensableObjective/2", true, 4000));
            dispensableScenarioGoals.Add(new VisualGoalContainer("Scenarios/Carthage/3/DispensableObjective/3", true, 6000));

            List<VisualGoalContainer> mainScenarioGoals = new List<VisualGoalContainer>();
            // The single main goal has false as its boolean and 0 as its number.
            mainScenarioGoals.Add(new VisualGoalContainer("Scenarios/Carthage/3/MainObjective", false, 0));

            // The entering window receives the same main and dispensable goal lists that are also
            // passed to the victory window below. The failure text given here can later be
            // replaced by callback 15.
            _currentEnteringWindowDefinition = new QuestWindowDefinition(this.MissionTitleLocalizationID,
                                                                         "Scenarios/Carthage/3/Annex",
                                                                         "Windows/InGameCampaignWindows/Carthage/visual_3",
                                                                         mainScenarioGoals,
                                                                         dispensableScenarioGoals,
                                                                         "Scenarios/Carthage/3/FailureMessage1");

            // The victory window reuses the campaign visual key and both goal lists from the
            // entering window.
            _victoryWindowDefinition = new MissionClearedWindowDefinition("Windows/InGameCampaignWindows/Carthage/visual_3",
                                                                          "Scenarios/Dialog/Carthage/3/Victory",
                                                                          mainScenarioGoals,
                                                                          dispensableScenarioGoals);

            //___________________________________________________________________
            //::: CREATING MAIN PLAY LOOP ::::::::::::::::::::::::::::::::::::::
            //___________________________________________________________________

            ScenarioStep step1 = new ScenarioStep();

            // ID 12 sends this trigger's accomplishment to callback 12. While _lockAtMassilia is
            // true, that callback sets to zero the movement points of any of the five watched
            // cavalry found in the unit at region 12.
            OscillatorTrigger oscLock = new OscillatorTrigger(false, true, null);
            oscLock.SetParticularID(12);

            step1.AddSingleGoal(oscLock);


            //-------------------------------------------

            List<DialogDefinition> ownSiciliaDial = new List<DialogDefinition>();
            // Each DialogDefinition takes a text key, a portrait key, a speaker-name key and a
            // boolean. Within each exchange the boolean flips between consecutive speakers.
            ownSiciliaDial.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/4/1", "Dialog/Carthage/Abrial_interrogative", carthageVDLM.NamePath, true));
            ownSiciliaDial.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/4/2", "Dialog/Carthage/Eclaireur_standard", "Carthage/Eclaireur/Name", false));
            ownSiciliaDial.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/4/3", "Dialog/Carthage/Abrial_happy", carthageVDLM.NamePath, true));
            ownSiciliaDial.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/4/4", "Dialog/Carthage/Famfathal_happy", _famfathal.NamePath, false));


            List<CivilizationType> civs = new List<CivilizationType>();
            civs.Add(CivilizationType.Carthage);
            // This ownership trigger watches region 72 for Carthage and carries the dialog built
            // above. It is the head of the chain that leads to callbacks 4 and 5.
            TerritoryOwnershipTrigger taureaOwn = new TerritoryOwnershipTrigger(civs, false, 72, true, true, ownSiciliaDial);

            step1.AddSingleGoal(taureaOwn);

            //-------------------------------------------

            ScenarioGoalAccomplishedTrigger taureaOwnAcc = new ScenarioGoalAccomplishedTrigger(taureaOwn, true, true, true, null);
            // ID 4 centres the camera on region 52. taureaOwnAcc2 takes this trigger as its input,
            // so the camera move comes before the drop done by callback 5.
            taureaOwnAcc.SetParticularID(4);
            step1.AddSingleGoal(taureaOwnAcc);

            //-------------------------------------------

            ScenarioGoalAccomplishedTrigger taureaOwnAcc2 = new ScenarioGoalAccomplishedTrigger(taureaOwnAcc, true, true, true, null);
            // ID 5 clears or trims the unit at region 52 and drops a garrison holding _famfathal
            // and cavalry index 4 there. That callback throws if the drop is refused.
            taureaOwnAcc2.SetParticularID(5);
            step1.AddSingleGoal(taureaOwnAcc2);

            //-------------------------------------------

            SubUnitPresenceAtTerritoryTrigger famfathalMCMacraTrig = new SubUnitPresenceAtTerritoryTrigger(_famfathal, CivilizationType.Perse, 0, false, false, true, null);
            step1.AddSingleGoal(famfathalMCMacraTrig);

            ScenarioGoalAccomplishedTrigger famfathalMCMacraAcc = new ScenarioGoalAccomplishedTrigger(famfathalMCMacraTrig, true, true, true, null);
            step1.AddSingleGoal(famfathalMCMacraAcc);

            //-------------------------------------------

            CombinativeAccomplishedGoalsTrigger combinativeGoalsTriggerAcc = new CombinativeAccomplishedGoalsTrigger(famfathalMCMacraAcc, true, famfathalMCMacraTrig, false, false, true, true, null);
            step1.AddSingleGoal(combinativeGoalsTriggerAcc);

            //-------------------------------------------

            List<DialogDefinition> acceptQuestDial = new List<DialogDefinition>();
            acceptQuestDial.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/1/1", "Dialog/Carthage/Cedelhabal_standard", heroCarthagian.NamePath, true));
            acceptQuestDial.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/1/2", "Dialog/Carthage/Elephant_standard", "Scenarios/AdditionnalCharacters/Elephant", false));
            acceptQuestDial.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/1/3", "Dialog/Carthage/Cedelhabal_standard", heroCarthagian.NamePath, true));
            acceptQuestDial.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/1/4", "Dialog/Carthage/Elephant_standard", "Scenarios/AdditionnalCharacters/Elephant", false));
            acceptQuestDial.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/1/5", "Dialog/Carthage/Cedelhabal_standard", heroCarthagian.NamePath, true));
            acceptQuestDial.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/1/6", "Dialog/Carthage/Elephant_standard", "Scenarios/AdditionnalCharacters/Elephant", false));
            acceptQuestDial.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/1/7", "Dialog/Carthage/Cedelhabal_happy", heroCarthagian.NamePath, true));
            // The quest-acceptance dialog hangs on this trigger. Both turn-count triggers below
            // count from this same object.
            GameRunningTrigger gameRunningT = new GameRunningTrigger(true, false, acceptQuestDial);

            step1.AddSingleGoal(gameRunningT);

            //-------------------------------------------

            List<DialogDefinition> tanithOne = new List<DialogDefinition>();
            tanithOne.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/2/1", "Dialog/Carthage/Tanit_standard", "Scenarios/AdditionnalCharacters/Tanit", true));
            tanithOne.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/2/2", "Dialog/Carthage/Cedelhabal_standard", heroCarthagian.NamePath, false));
            tanithOne.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/2/3", "Dialog/Carthage/Tanit_standard", "Scenarios/AdditionnalCharacters/Tanit", true));
            tanithOne.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/2/4", "Dialog/Carthage/Cedelhabal_standard", heroCarthagian.NamePath, false));
            tanithOne.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/2/5", "Dialog/Carthage/Tanit_standard", "Scenarios/AdditionnalCharacters/Tanit", true));
            tanithOne.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/2/6", "Dialog/Carthage/Cedelhabal_standard", heroCarthagian.NamePath, false));
            tanithOne.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/2/7", "Dialog/Carthage/Tanit_standard", "Scenarios/AdditionnalCharacters/Tanit", true));

            // This counts one Carthage turn after gameRunningT. turnNumberTwoTrig counts two turns
            // from the same source.
            TurnNumberAfterGoalSwitchTrigger turnNumberOneTrig = new TurnNumberAfterGoalSwitchTrigger(gameRunningT, 1, CivilizationType.Carthage, true, true, null);

            step1.AddSingleGoal(turnNumberOneTrig);

            //-------------------------------------------

            CombinativeAccomplishedGoalsTrigger combinativeGoalsTriggerAcc2 = new CombinativeAccomplishedGoalsTrigger(turnNumberOneTrig, true, combinativeGoalsTriggerAcc, false, false, true, true, tanithOne);
            // ID 1 only unhides AnnexGoals[1]. Callback 5 checks Hidden again before closing that
            // goal, in case ID 1 was never reached.
            combinativeGoalsTriggerAcc2.SetParticularID(1);
            step1.AddSingleGoal(combinativeGoalsTriggerAcc2);

            //-------------------------------------------

            List<DialogDefinition> tanithTwo = new List<DialogDefinition>();
            tanithTwo.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/3/1", "Dialog/Carthage/Tanit_standard", "Scenarios/AdditionnalCharacters/Tanit", true));
            tanithTwo.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/3/2", "Dialog/Carthage/Famfathal_interrogative", _famfathal.NamePath, false));
            tanithTwo.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/3/3", "Dialog/Carthage/Tanit_standard", "Scenarios/AdditionnalCharacters/Tanit", true));
            tanithTwo.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/3/4", "Dialog/Carthage/Famfathal_standard", _famfathal.NamePath, false));
            tanithTwo.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/3/5", "Dialog/Carthage/Tanit_standard", "Scenarios/AdditionnalCharacters/Tanit", true));

            // This counts two Carthage turns from gameRunningT and is combined with
            // combinativeGoalsTriggerAcc to play the second Tanit dialog.
            TurnNumberAfterGoalSwitchTrigger turnNumberTwoTrig = new TurnNumberAfterGoalSwitchTrigger(gameRunningT, 2, CivilizationType.Carthage, true, true, null);

            step1.AddSingleGoal(turnNumberTwoTrig);

            //-------------------------------------------

            CombinativeAccomplishedGoalsTrigger combinativeGoalsTriggerAcc3 = new CombinativeAccomplishedGoalsTrigger(turnNumberTwoTrig, true, combinativeGoalsTriggerAcc, false, false, true, true, tanithTwo);

            // combinativeGoalsTriggerAcc3 has no ID of its own. Its effects come from the two
            // accomplished wrappers stacked after it.
            step1.AddSingleGoal(combinativeGoalsTriggerAcc3);

            //-------------------------------------------

            ScenarioGoalAccomplishedTrigger combinativeGoalsTriggerAcc4 = new ScenarioGoalAccomplishedTrigger(combinativeGoalsTriggerAcc3, true, true, true, null);
            // ID 2 centres the camera on region 38 with 1.5f. Acc5 takes this trigger as input, so
            // the camera move comes before the ship drop.
            combinativeGoalsTriggerAcc4.SetParticularID(2);
            step1.AddSingleGoal(combinativeGoalsTriggerAcc4);

            //-------------------------------------------

            ScenarioGoalAccomplishedTrigger combinativeGoalsTriggerAcc5 = new ScenarioGoalAccomplishedTrigger(combinativeGoalsTriggerAcc4, true, true, true, null);
            // ID 3 removes any non-Carthage unit at 38 and drops a Carthage Ship there if the
            // region is then empty.
            combinativeGoalsTriggerAcc5.SetParticularID(3);
            step1.AddSingleGoal(combinativeGoalsTriggerAcc5);

            //-------------------------------------------

            List<DialogDefinition> panicRomeDial = new List<DialogDefinition>();
            panicRomeDial.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/13/1", "Dialog/Rome/Marcellus_interrogative", heroRome.NamePath, false));

            //-------------------------------------------

            List<DialogDefinition> cedelhabalMindReadDial = new List<DialogDefinition>();
            cedelhabalMindReadDial.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/14/1", "Dialog/Carthage/Cedelhabal_standard", heroCarthagian.NamePath, true));
            cedelhabalMindReadDial.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/14/2", "Dialog/Carthage/Special_standard", "Carthage/Special/Name", false));
            cedelhabalMindReadDial.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/14/3", "Dialog/Carthage/Cedelhabal_standard", heroCarthagian.NamePath, true));

            //-------------------------------------------

            List<DialogDefinition> cedelhabalMindReadDial2 = new List<DialogDefinition>();
            cedelhabalMindReadDial2.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/15/1", "Dialog/Carthage/Special_standard", "Carthage/Special/Name", true));
            cedelhabalMindReadDial2.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/15/2", "Dialog/Carthage/Cedelhabal_interrogative", heroCarthagian.NamePath, false));
            cedelhabalMindReadDial2.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/15/3", "Dialog/Carthage/Special_standard", "Carthage/Special/Name", true));
            cedelhabalMindReadDial2.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/15/4", "Dialog/Carthage/Cedelhabal_interrogative", heroCarthagian.NamePath, false));
            cedelhabalMindReadDial2.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/15/5", "Dialog/Carthage/Special_standard", "Carthage/Special/Name", true));
            cedelhabalMindReadDial2.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/15/6", "Dialog/Carthage/Cedelhabal_laugh", heroCarthagian.NamePath, false));
            //-------------------------------------------

            CivilizationWipedTrigger romeWiped = new CivilizationWipedTrigger(CivilizationType.Rome, true, true, null);

            step1.AddSingleGoal(romeWiped);

            //-------------------------------------------

            CityDefenseAtLevelTrigger rome0Def = new CityDefenseAtLevelTrigger(51, 4, true, true, null);

            step1.AddSingleGoal(rome0Def);

            // The Roman panic dialog is attached to this combination of romeWiped and the level-4
            // defence trigger.
            CombinativeAccomplishedGoalsTrigger defPan0 = new CombinativeAccomplishedGoalsTrigger(romeWiped, false, rome0Def, true, false, true, true, panicRomeDial);

            step1.AddSingleGoal(defPan0);

            //-------------------------------------------

            CityDefenseAtLevelTrigger rome1Def = new CityDefenseAtLevelTrigger(51, 5, true, true, cedelhabalMindReadDial);

            step1.AddSingleGoal(rome1Def);

            //-------------------------------------------

            CityDefenseAtLevelTrigger rome2Def = new CityDefenseAtLevelTrigger(51, 6, true, true, cedelhabalMindReadDial2);
            // Reaching level 6 on region 51 sends ID 6, whose callback marks AnnexGoals[0] as
            // terminated.
            rome2Def.SetParticularID(6);
            step1.AddSingleGoal(rome2Def);

            //-------------------------------------------

            List<DialogDefinition> tanithThree = new List<DialogDefinition>();
            tanithThree.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/5/1", "Dialog/Carthage/Tanit_standard", "Scenarios/AdditionnalCharacters/Tanit", true));
            tanithThree.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/5/2", "Dialog/Carthage/Famfathal_interrogative", _famfathal.NamePath, false));

            // Special location 39 is watched here. The next trigger waits for _famfathal to be
            // moved to 39 by Carthage, and both feed the Tanit dialog combination.
            ItemDisponibilityAtSpecialLocationTrigger divineGarbDispTrig = new ItemDisponibilityAtSpecialLocationTrigger(39, false, true, null);
            step1.AddSingleGoal(divineGarbDispTrig);

            // The displacement event holds 0, 39, Carthage and null. The switch follows the
            // _famfathal instance itself, not a copy.
            ParticularSubUnitDisplacmentSwitch divineGarbPickupTrig = new ParticularSubUnitDisplacmentSwitch(_famfathal, true, new UnitDisplacementEvent(0, 39, CivilizationType.Carthage, null), true, null);
            step1.AddSingleGoal(divineGarbPickupTrig);

            //-------------------------------------------

            CombinativeAccomplishedGoalsTrigger combinativeGoalsTriggerAcc10 = new CombinativeAccomplishedGoalsTrigger(divineGarbDispTrig, true, divineGarbPickupTrig, true, true, true, true, tanithThree);
            step1.AddSingleGoal(combinativeGoalsTriggerAcc10);

            //-------------------------------------------

            List<DialogDefinition> tanithOner = new List<DialogDefinition>();
            tanithOner.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/11/1", "Dialog/Carthage/Tanit_standard", "Scenarios/AdditionnalCharacters/Tanit", true));
            tanithOner.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/11/2", "Dialog/Carthage/Cedelhabal_standard", heroCarthagian.NamePath, false));

            //-------------------------------------------

            CityAtLevelTrigger cityIsCieldeTrig = new CityAtLevelTrigger(24, 1, false, true, null);

            step1.AddSingleGoal(cityIsCieldeTrig);

            //-------------------------------------------

            List<CivilizationType> civsCart = new List<CivilizationType>();
            civsCart.Add(CivilizationType.Carthage);
            // This ownership trigger has the same arguments as cityIsCarthTrig2 further down. They
            // are separate objects, because each feeds a different combinative trigger.
            TerritoryOwnershipTrigger cityIsCarthTrig = new TerritoryOwnershipTrigger(civsCart, false, 24, false, true, null);

            step1.AddSingleGoal(cityIsCarthTrig);

            //-------------------------------------------

            CombinativeAccomplishedGoalsTrigger combinativeGoalsTriggerAcc15 = new CombinativeAccomplishedGoalsTrigger(cityIsCieldeTrig, true, cityIsCarthTrig, true, false, true, true, tanithOner);
            // ID 7 unhides AnnexGoals[2], which callback 11 later closes.
            combinativeGoalsTriggerAcc15.SetParticularID(7);

            step1.AddSingleGoal(combinativeGoalsTriggerAcc15);

            //-------------------------------------------

            List<DialogDefinition> preGoToTemple = new List<DialogDefinition>();
            preGoToTemple.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/12/1", "Dialog/Carthage/Pretre_standard", "Carthage/Pretre/Name", true));
            preGoToTemple.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/12/2", "Dialog/Carthage/Tanit_standard", "Scenarios/AdditionnalCharacters/Tanit", false));
            preGoToTemple.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/12/3", "Dialog/Carthage/Pretre_standard", "Carthage/Pretre/Name", true));
            preGoToTemple.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/12/4", "Dialog/Carthage/Tanit_standard", "Scenarios/AdditionnalCharacters/Tanit", false));
            preGoToTemple.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/12/5", "Dialog/Carthage/Pretre_standard", "Carthage/Pretre/Name", true));
            preGoToTemple.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/12/6", "Dialog/Carthage/Tanit_standard", "Scenarios/AdditionnalCharacters/Tanit", false));

            // The temple check and the second ownership check of region 24 form the head of a
            // four-link chain. That chain alternates camera moves and region takeovers through IDs
            // 8 to 11.
            CityBuildingPresenceTrigger templeExistsTrig = new CityBuildingPresenceTrigger(24, BuildingType.Temple, false, true, null);

            step1.AddSingleGoal(templeExistsTrig);

            //-------------------------------------------

            List<CivilizationType> civsCart2 = new List<CivilizationType>();
            civsCart2.Add(CivilizationType.Carthage);
            TerritoryOwnershipTrigger cityIsCarthTrig2 = new TerritoryOwnershipTrigger(civsCart2, false, 24, false, true, null);

            step1.AddSingleGoal(cityIsCarthTrig2);

            //-------------------------------------------

            CombinativeAccomplishedGoalsTrigger combinativeGoalsTriggerAcc16 = new CombinativeAccomplishedGoalsTrigger(templeExistsTrig, true, cityIsCarthTrig2, true, false, true, true, preGoToTemple);

            // combinativeGoalsTriggerAcc16 plays the priest and Tanit dialog. Each following
            // wrapper takes the previous one as input, which keeps the callbacks in order 8, 9,
            // 10, 11.
            step1.AddSingleGoal(combinativeGoalsTriggerAcc16);

            //-------------------------------------------

            ScenarioGoalAccomplishedTrigger combinativeGoalsTriggerAcc17 = new ScenarioGoalAccomplishedTrigger(combinativeGoalsTriggerAcc16, true, true, true, null);
            // ID 8 centres the camera on region 37 with 1.0f before ID 9 changes that region.
            combinativeGoalsTriggerAcc17.SetParticularID(8);
            step1.AddSingleGoal(combinativeGoalsTriggerAcc17);

            //-------------------------------------------

            ScenarioGoalAccomplishedTrigger combinativeGoalsTriggerAcc18 = new ScenarioGoalAccomplishedTrigger(combinativeGoalsTriggerAcc17, true, true, true, null);
            // ID 9 removes a non-Carthage unit at 37, gives the region to Carthage if it has no
            // owner or another owner, and centres again with 0.5f.
            combinativeGoalsTriggerAcc18.SetParticularID(9);
            step1.AddSingleGoal(combinativeGoalsTriggerAcc18);

            //-------------------------------------------

            ScenarioGoalAccomplishedTrigger combinativeGoalsTriggerAcc19 = new ScenarioGoalAccomplishedTrigger(combinativeGoalsTriggerAcc18, true, true, true, null);
            // ID 10 centres the camera on region 33 with 1.0f before ID 11 acts on it.
            combinativeGoalsTriggerAcc19.SetParticularID(10);
            step1.AddSingleGoal(combinativeGoalsTriggerAcc19);

            //-------------------------------------------

            ScenarioGoalAccomplishedTrigger combinativeGoalsTriggerAcc20 = new ScenarioGoalAccomplishedTrigger(combinativeGoalsTriggerAcc19, true, true, true, null);
            // ID 11 takes region 33 for Carthage the same way ID 9 takes 37, then marks
            // AnnexGoals[2] as terminated.
            combinativeGoalsTriggerAcc20.SetParticularID(11);
            step1.AddSingleGoal(combinativeGoalsTriggerAcc20);

            //-------------------------------------------

            List<DialogDefinition> fieldTriumphDial = new List<DialogDefinition>();
            fieldTriumphDial.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/6/1", "Dialog/Carthage/Elephant_standard", "Scenarios/AdditionnalCharacters/Elephant", false));
            fieldTriumphDial.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/6/2", "Dialog/Carthage/Cedelhabal_happy", heroCarthagian.NamePath, true));
            fieldTriumphDial.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/6/3", "Dialog/Carthage/Elephant_standard", "Scenarios/AdditionnalCharacters/Elephant", false));
            fieldTriumphDial.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/6/4", "Dialog/Carthage/Cedelhabal_interrogative", heroCarthagian.NamePath, true));
            fieldTriumphDial.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/6/5", "Dialog/Carthage/Elephant_standard", "Scenarios/AdditionnalCharacters/Elephant", false));

            //-------------------------------------------

            List<DialogDefinition> elephTempDial = new List<DialogDefinition>();
            elephTempDial.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/10/1", "Dialog/Carthage/Elephant_standard", "Scenarios/AdditionnalCharacters/Elephant", true));
            elephTempDial.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/10/2", "Dialog/Carthage/Famfathal_happy", _famfathal.NamePath, false));
            elephTempDial.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/10/3", "Dialog/Carthage/Cedelhabal_standard", heroCarthagian.NamePath, true));
            elephTempDial.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/10/4", "Dialog/Carthage/Famfathal_happy", _famfathal.NamePath, false));
            elephTempDial.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/10/5", "Dialog/Carthage/Cedelhabal_angry", heroCarthagian.NamePath, true));
            elephTempDial.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/10/6", "Dialog/Carthage/Famfathal_happy", _famfathal.NamePath, false));
            elephTempDial.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/10/7", "Dialog/Carthage/Cedelhabal_standard", heroCarthagian.NamePath, true));

            //-------------------------------------------

            List<DialogDefinition> elephAngryDial = new List<DialogDefinition>();
            elephAngryDial.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/7/1", "Dialog/Carthage/Cedelhabal_angry", heroCarthagian.NamePath, false));
            elephAngryDial.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/7/2", "Dialog/Carthage/Elephant_standard", "Scenarios/AdditionnalCharacters/Elephant", true));

            //-------------------------------------------

            List<DialogDefinition> elephStdDial = new List<DialogDefinition>();
            elephStdDial.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/8/1", "Dialog/Carthage/Cedelhabal_standard", heroCarthagian.NamePath, false));
            elephStdDial.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/8/2", "Dialog/Carthage/Elephant_standard", "Scenarios/AdditionnalCharacters/Elephant", true));

            //-------------------------------------------

            List<DialogDefinition> elephNicedDial = new List<DialogDefinition>();
            elephNicedDial.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/9/1", "Dialog/Carthage/Elephant_standard", "Scenarios/AdditionnalCharacters/Elephant", false));

            //-------------------------------------------

            SubUnitPresenceAtTerritoryTrigger famfathalMCMacraTrig1 = new SubUnitPresenceAtTerritoryTrigger(_famfathal, CivilizationType.Carthage, 12, false, false, true, null);

            step1.AddSingleGoal(famfathalMCMacraTrig1);

            SubUnitPresenceAtTerritoryTrigger famfathalMCMacraTrig2 = new SubUnitPresenceAtTerritoryTrigger(_famfathal, CivilizationType.Carthage, 24, false, false, true, null);

            step1.AddSingleGoal(famfathalMCMacraTrig2);

            // The two inputs are the presence triggers at 12 and 24, followed by the flags true,
            // false, true, true.
            PermutativeAccomplishedGoalsTrigger famfathalMCMacraTrig3 = new PermutativeAccomplishedGoalsTrigger(famfathalMCMacraTrig1, famfathalMCMacraTrig2, true, false, true, true, elephTempDial);


            step1.AddSingleGoal(famfathalMCMacraTrig3);

            //-------------------------------------------

            PermutativeAccomplishedGoalsTrigger massiliaCam = new PermutativeAccomplishedGoalsTrigger(famfathalMCMacraTrig3, combinativeGoalsTriggerAcc, true, false, true, true, null);
            massiliaCam.SetParticularID(13);

            step1.AddSingleGoal(massiliaCam);


            // Each of the five cavalry gets its own presence trigger for region 12, indexed 0 to 4
            // to match the array.
            SubUnitPresenceAtTerritoryTrigger cat5Mas = new SubUnitPresenceAtTerritoryTrigger(_carthagianCavalerie[0], CivilizationType.Carthage, 12, false, false, true, null);
            step1.AddSingleGoal(cat5Mas);

            SubUnitPresenceAtTerritoryTrigger cat6Mas = new SubUnitPresenceAtTerritoryTrigger(_carthagianCavalerie[1], CivilizationType.Carthage, 12, false, false, true, null);
            step1.AddSingleGoal(cat6Mas);

            SubUnitPresenceAtTerritoryTrigger cat7Mas = new SubUnitPresenceAtTerritoryTrigger(_carthagianCavalerie[2], CivilizationType.Carthage, 12, false, false, true, null);
            step1.AddSingleGoal(cat7Mas);

            SubUnitPresenceAtTerritoryTrigger cat8Mas = new SubUnitPresenceAtTerritoryTrigger(_carthagianCavalerie[3], CivilizationType.Carthage, 12, false, false, true, null);
            step1.AddSingleGoal(cat8Mas);

            SubUnitPresenceAtTerritoryTrigger cat9Mas = new SubUnitPresenceAtTerritoryTrigger(_carthagianCavalerie[4], CivilizationType.Carthage, 12, false, false, true, null);
            step1.AddSingleGoal(cat9Mas);


            // The permutative tree pairs cavalry 0 with 1 and 2 with 3, joins those two pairs,
            // then joins the result with cavalry 4. This way all five presence triggers reach the
            // top node.
            PermutativeAccomplishedGoalsTrigger cat45 = new PermutativeAccomplishedGoalsTrigger(cat5Mas, cat6Mas, true, false, false, true, null);
            step1.AddSingleGoal(cat45);

            PermutativeAccomplishedGoalsTrigger cat67 = new PermutativeAccomplishedGoalsTrigger(cat7Mas, cat8Mas, true, false, false, true, null);
            step1.AddSingleGoal(cat67);

            PermutativeAccomplishedGoalsTrigger cat45_67 = new PermutativeAccomplishedGoalsTrigger(cat45, cat67, true, false, false, true, null);
            step1.AddSingleGoal(cat45_67);

            // Only this top node of the region-12 tree has true as its third flag. The three inner
            // nodes use false there.
            PermutativeAccomplishedGoalsTrigger cat45_cat8 = new PermutativeAccomplishedGoalsTrigger(cat45_67, cat9Mas, true, false, true, true, null);
            step1.AddSingleGoal(cat45_cat8);

            //-------------------------------------------

            CombinativeAccomplishedGoalsTrigger combinativeGoalsTriggerAcc40 = new CombinativeAccomplishedGoalsTrigger(cat45_cat8, true, massiliaCam, false, false, false, true, fieldTriumphDial);
            step1.AddSingleGoal(combinativeGoalsTriggerAcc40);

            //-------------------------------------------

            ScenarioGoalAccomplishedTrigger combinativeGoalsTriggerAcc41 = new ScenarioGoalAccomplishedTrigger(combinativeGoalsTriggerAcc40, true, true, true, null);
            // ID 14 centres the camera on region 12 with 1.5f. Four triggers carry this ID, and
            // every occurrence in the accomplished IDs runs the same centring.
            combinativeGoalsTriggerAcc41.SetParticularID(14);
            step1.AddSingleGoal(combinativeGoalsTriggerAcc41);

            //-------------------------------------------

            TurnNumberAfterGoalSwitchTrigger combinativeGoalsTriggerAcc50 = new TurnNumberAfterGoalSwitchTrigger(combinativeGoalsTriggerAcc40, 1, CivilizationType.Carthage, true, true, elephAngryDial);
            combinativeGoalsTriggerAcc50.SetParticularID(14);
            step1.AddSingleGoal(combinativeGoalsTriggerAcc50);

            TurnNumberAfterGoalSwitchTrigger combinativeGoalsTriggerAcc51 = new TurnNumberAfterGoalSwitchTrigger(combinativeGoalsTriggerAcc40, 2, CivilizationType.Carthage, true, true, elephStdDial);
            combinativeGoalsTriggerAcc51.SetParticularID(14);
            step1.AddSingleGoal(combinativeGoalsTriggerAcc51);

            TurnNumberAfterGoalSwitchTrigger combinativeGoalsTriggerAcc52 = new TurnNumberAfterGoalSwitchTrigger(combinativeGoalsTriggerAcc40, 3, CivilizationType.Carthage, false, true, elephNicedDial);
            combinativeGoalsTriggerAcc52.SetParticularID(14);
            step1.AddSingleGoal(combinativeGoalsTriggerAcc52);

            //-------------------------------------------

            List<DialogDefinition> famMelqartPopped = new List<DialogDefinition>();
            famMelqartPopped.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/16/1", "Dialog/Carthage/Cedelhabal_standard", heroCarthagian.NamePath, true));
            famMelqartPopped.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/16/2", "Dialog/Carthage/Famfathal_standard", _famfathal.NamePath, false));
            famMelqartPopped.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/16/3", "Dialog/Carthage/Cedelhabal_standard", heroCarthagian.NamePath, true));
            famMelqartPopped.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/16/4", "Dialog/Carthage/Famfathal_happy", _famfathal.NamePath, false));
            famMelqartPopped.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/16/5", "Dialog/Carthage/Cedelhabal_happy", heroCarthagian.NamePath, true));

            // This presence trigger watches _famfathal at region 12 with its second flag true and
            // plays famMelqartPopped. The other presence triggers on the general pass false there.
            SubUnitPresenceAtTerritoryTrigger famMelqart = new SubUnitPresenceAtTerritoryTrigger(_famfathal, CivilizationType.Carthage, 12, false, true, true, famMelqartPopped);

            step1.AddSingleGoal(famMelqart);

            //-------------------------------------------

            List<DialogDefinition> famFlavorText = new List<DialogDefinition>();
            famFlavorText.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/17/1", "Dialog/Carthage/Cedelhabal_standard", heroCarthagian.NamePath, true));
            famFlavorText.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/17/2", "Dialog/Carthage/Famfathal_happy", _famfathal.NamePath, false));
            famFlavorText.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/17/3", "Dialog/Carthage/Cedelhabal_interrogative", heroCarthagian.NamePath, true));
            famFlavorText.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/17/4", "Dialog/Carthage/Famfathal_interrogative", _famfathal.NamePath, false));
            famFlavorText.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/17/5", "Dialog/Carthage/Cedelhabal_angry", heroCarthagian.NamePath, true));
            famFlavorText.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/17/6", "Dialog/NPC/Scenariste_standard", "Scenarios/AdditionnalCharacters/Writer", false));
            famFlavorText.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/17/7", "Dialog/Carthage/Cedelhabal_angry", heroCarthagian.NamePath, true));
            famFlavorText.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/17/8", "Dialog/NPC/Scenariste_standard", "Scenarios/AdditionnalCharacters/Writer", false));
            famFlavorText.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/17/9", "Dialog/NPC/Scenariste_standard", "Scenarios/AdditionnalCharacters/Writer", false));
            famFlavorText.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/17/10", "Dialog/Carthage/Cedelhabal_happy", heroCarthagian.NamePath, true));
            famFlavorText.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/17/11", "Dialog/Carthage/Famfathal_standard", _famfathal.NamePath, false));
            famFlavorText.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/17/12", "Dialog/Carthage/Cedelhabal_happy", heroCarthagian.NamePath, true));

            // The same pattern is used for region 13 with the long flavour dialog, and no ID is
            // attached.
            SubUnitPresenceAtTerritoryTrigger famFlavor = new SubUnitPresenceAtTerritoryTrigger(_famfathal, CivilizationType.Carthage, 13, false, true, true, famFlavorText);

            step1.AddSingleGoal(famFlavor);

            //-------------------------------------------

            SubUnitPresenceAtTerritoryTrigger cat5Mel = new SubUnitPresenceAtTerritoryTrigger(_carthagianCavalerie[0], CivilizationType.Carthage, 18, false, false, true, null);
            step1.AddSingleGoal(cat5Mel);

            SubUnitPresenceAtTerritoryTrigger cat6Mel = new SubUnitPresenceAtTerritoryTrigger(_carthagianCavalerie[1], CivilizationType.Carthage, 18, false, false, true, null);
            step1.AddSingleGoal(cat6Mel);

            SubUnitPresenceAtTerritoryTrigger cat7Mel = new SubUnitPresenceAtTerritoryTrigger(_carthagianCavalerie[2], CivilizationType.Carthage, 18, false, false, true, null);
            step1.AddSingleGoal(cat7Mel);

            SubUnitPresenceAtTerritoryTrigger cat8Mel = new SubUnitPresenceAtTerritoryTrigger(_carthagianCavalerie[3], CivilizationType.Carthage, 18, false, false, true, null);
            step1.AddSingleGoal(cat8Mel);

            SubUnitPresenceAtTerritoryTrigger cat9Mel = new SubUnitPresenceAtTerritoryTrigger(_carthagianCavalerie[4], CivilizationType.Carthage, 18, false, false, true, null);
            step1.AddSingleGoal(cat9Mel);


            // The region-18 tree has the same shape as the region-12 tree. Its top node ends in
            // false instead of true.
            PermutativeAccomplishedGoalsTrigger cat45M = new PermutativeAccomplishedGoalsTrigger(cat5Mel, cat6Mel, true, false, false, true, null);
            step1.AddSingleGoal(cat45M);

            PermutativeAccomplishedGoalsTrigger cat67M = new PermutativeAccomplishedGoalsTrigger(cat7Mel, cat8Mel, true, false, false, true, null);
            step1.AddSingleGoal(cat67M);

            PermutativeAccomplishedGoalsTrigger cat45_67M = new PermutativeAccomplishedGoalsTrigger(cat45M, cat67M, true, false, false, true, null);
            step1.AddSingleGoal(cat45_67M);

            PermutativeAccomplishedGoalsTrigger cat45_cat8M = new PermutativeAccomplishedGoalsTrigger(cat45_67M, cat9Mel, true, false, true, false, null);
            step1.AddSingleGoal(cat45_cat8M);

            //-------------------------------------------

            List<ScenarioGoal> defeats5 = new List<ScenarioGoal>();

            // This wipe trigger passes true, false, null. The Rome wipe goal passes true, true,
            // null.
            defeats5.Add(new CivilizationWipedTrigger(CivilizationType.Carthage, true, false, null));

            //-------------------------------------------

            SubUnitPresenceAtTerritoryTrigger cat5Car = new SubUnitPresenceAtTerritoryTrigger(_carthagianCavalerie[0], CivilizationType.Carthage, 0, false, false, true, null);
            step1.AddSingleGoal(cat5Car);

            SubUnitPresenceAtTerritoryTrigger cat6Car = new SubUnitPresenceAtTerritoryTrigger(_carthagianCavalerie[1], CivilizationType.Carthage, 0, false, false, true, null);
            step1.AddSingleGoal(cat6Car);

            SubUnitPresenceAtTerritoryTrigger cat7Car = new SubUnitPresenceAtTerritoryTrigger(_carthagianCavalerie[2], CivilizationType.Carthage, 0, false, false, true, null);
            step1.AddSingleGoal(cat7Car);

            SubUnitPresenceAtTerritoryTrigger cat8Car = new SubUnitPresenceAtTerritoryTrigger(_carthagianCavalerie[3], CivilizationType.Carthage, 0, false, false, true, null);
            step1.AddSingleGoal(cat8Car);

            SubUnitPresenceAtTerritoryTrigger cat9Car = new SubUnitPresenceAtTerritoryTrigger(_carthagianCavalerie[4], CivilizationType.Carthage, 0, false, false, true, null);
            step1.AddSingleGoal(cat9Car);

            //-------------------------------------------

            CombinativeAccomplishedGoalsTrigger defeat0 = new CombinativeAccomplishedGoalsTrigger(cat9Car, false, famfathalMCMacraAcc, true, false, true, true, null);
            step1.AddSingleGoal(defeat0);

            CombinativeAccomplishedGoalsTrigger defeat1 = new CombinativeAccomplishedGoalsTrigger(cat5Car, false, cat6Car, false, false, false, true, null);
            step1.AddSingleGoal(defeat1);

            CombinativeAccomplishedGoalsTrigger defeat2 = new CombinativeAccomplishedGoalsTrigger(cat7Car, false, cat8Car, false, false, false, true, null);
            step1.AddSingleGoal(defeat2);

            // defeat12 joins the two cavalry pairs, both passed with true. It is then joined with
            // defeat0.
            CombinativeAccomplishedGoalsTrigger defeat12 = new CombinativeAccomplishedGoalsTrigger(defeat1, true, defeat2, true, false, false, true, null);
            step1.AddSingleGoal(defeat12);

            CombinativeAccomplishedGoalsTrigger combinativeGoalsTriggerAcc55 = new CombinativeAccomplishedGoalsTrigger(defeat12, true, defeat0, true, false, false, true, null);
            // ID 15 replaces the failure message key with FailureMessage2.
            // combinativeGoalsTriggerAcc57 takes this trigger as input, so its defeat entry can
            // only follow this one.
            combinativeGoalsTriggerAcc55.SetParticularID(15);

            step1.AddSingleGoal(combinativeGoalsTriggerAcc55);

            // This wrapper passes false as its third flag, while the ID wrappers elsewhere pass
            // true. It is added to the defeat list rather than as a single goal.
            ScenarioGoalAccomplishedTrigger combinativeGoalsTriggerAcc57 = new ScenarioGoalAccomplishedTrigger(combinativeGoalsTriggerAcc55, true, true, false, null);


            defeats5.Add(combinativeGoalsTriggerAcc57);

            //----------------------------------------------------------------

            step1.AddDefeatConditionORList(defeats5);

            //-------------------------------------------

            List<DialogDefinition> preGoalDial = new List<DialogDefinition>();
            preGoalDial.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/18/1", "Dialog/Carthage/Elephant_standard", "Scenarios/AdditionnalCharacters/Elephant", true));
            preGoalDial.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/18/2", "Dialog/Carthage/Cedelhabal_standard", heroCarthagian.NamePath, false));

            //-------------------------------------------

            CombinativeAccomplishedGoalsTrigger combinativeGoalsTriggerAcc58 = new CombinativeAccomplishedGoalsTrigger(combinativeGoalsTriggerAcc, true, combinativeGoalsTriggerAcc55, false, false, true, true, preGoalDial);

            step1.AddSingleGoal(combinativeGoalsTriggerAcc58);

            //-------------------------------------------
            //-------------------------------------------

            //FORCED SITUATIONS
            step1.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(2)));
            // The restrictors wrap StrategicEventPullingEvent with 2, 16, 23 and 40. They are
            // attached before the step is registered.
            step1.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(16)));
            step1.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(23)));
            step1.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(40)));
            // The step is registered only after all goals, defeat conditions and restrictors are
            // attached.
            AddScenarioStep(step1);
        }

        /// <summary>
        /// Each ID from _accomplishedGoalsIDs is handled in collection order. IDs without a case,
        /// such as 0, fall through the switch and do nothing. Several triggers share ID 14, and
        /// each occurrence runs that case again.
        /// </summary>
        protected override void executeCallbacks(BoardRulesManager boardRulesManager)
        {
            foreach (int id in _accomplishedGoalsIDs)
            {
                switch (id)
                {
                    case 1:
                        // This only makes the annex goal visible. Callback 5 later closes the same
                        // goal.
                        unhideGoal(_currentEnteringWindowDefinition.AnnexGoals[1]);

                        break;

                    case 2:
                        // The camera centres on region 38. Callback 3 then acts on that region.
                        boardRulesManager.SendRegionCentringCommandToVisual(38, 1.5f);

                        break;
                       
                    case 3:

                        // Any non-Carthage unit at 38 is removed first, so the null check below
                        // can succeed. If a Carthage unit already stands there, no ship is
                        // dropped.
                        if (boardRulesManager.GetUnitForRegion(38) != null &&
                            boardRulesManager.GetUnitForRegion(38).Civilization != CivilizationType.Carthage)
                        {
                            boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(38));
                        }

                        if (boardRulesManager.GetUnitForRegion(38) == null)
                        {
                            Ship garrisonRome = new Ship(string.Empty, CivilizationType.Carthage);

                            // If the empty region still refuses the drop, a generic Exception is
                            // thrown and the remaining IDs in this pass are not handled.
                            if (!boardRulesManager.CanDropUnitToRegion(garrisonRome, 38))
                            {
                                throw new Exception("[ScenarioCarthage5_3] unknow error while dropping ship at 38");
                            }
                            else
                            {
                                // After a successful drop, the visual layer is asked to play the
                                // special drop sound for region 38.
                                boardRulesManager.DropUnit(garrisonRome, 38);

                                boardRulesManager.SendSpecialDropNoiseToVisual(38);
                            }
                        }

                        break;

                    case 4:
                        // The camera centres on region 52 with 1.5f, ahead of callback 5.
                        boardRulesManager.SendRegionCentringCommandToVisual(52, 1.5f);

                        break;

                    case 5:

                        // A non-Carthage unit is removed outright. A Carthage unit is kept but
                        // loses its personnage and is cut down to three sub-units.
                        Unit unit5 = boardRulesManager.GetUnitForRegion(52);

                        if (unit5 != null)
                        {
                            if (unit5.Civilization != CivilizationType.Carthage)
                            {
                                boardRulesManager.BoardState.RemoveUnit(unit5);
                            }
                            else
                            {
                                // The personnage is first teleported to the Carthage capital. Only
                                // if TeleportSubUnits returns false is it removed from the unit
                                // instead.
                                if (unit5.ContainsPersonnage())
                                {
                                    List<SubUnit> ls = new List<SubUnit>();
                                    ls.Add(unit5.GetPersonnage());

                                    if (!boardRulesManager.TeleportSubUnits(unit5, ls, boardRulesManager.GetCapitalForCivilization(CivilizationType.Carthage)))
                                    {
                                        unit5.RemoveSubUnit(unit5.GetPersonnage());
                                    }
                                }

                                // Sub-units are taken from the front. For example, a unit with 5
                                // sub-units loses the ones at index 0 twice and keeps the last 3.
                                while (unit5.SubUnits.Count > 3)
                                {
                                    unit5.RemoveSubUnit(unit5.SubUnits[0]);
                                }
                            }
                        }
                        
                        // The garrison is built from the held _famfathal and cavalry index 4.
                        // These are the same instances that the presence triggers in the
                        // constructor watch.
                        Army garrison = new Army(string.Empty, CivilizationType.Carthage);
                        garrison.AddSubUnit(_famfathal);
                        garrison.AddSubUnit(_carthagianCavalerie[4]);

                        // If the drop is refused, a generic Exception is thrown and the rest of
                        // this pass stops.
                        if (!boardRulesManager.CanDropUnitToRegion(garrison, 52))
                        {
                            throw new Exception("[ScenarioCarthage5_3] unknow error while dropping famfathal at 52");
                        }
                        else
                        {
                            boardRulesManager.DropUnit(garrison, 52);

                            boardRulesManager.SendSpecialDropNoiseToVisual(52);
                        }

                        // The Hidden check covers the case where ID 1 has not yet unhidden this
                        // goal, so the goal is visible when it is closed.
                        if (_currentEnteringWindowDefinition.AnnexGoals[1].Hidden)
                        {
                            unhideGoal(_currentEnteringWindowDefinition.AnnexGoals[1]);
                        }

                        // AnnexGoals[1] is closed with true once the garrison has been dropped.
                        markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[1], true, boardRulesManager);

                        break;

                    case 6:
                        // Reaching defence level 6 on region 51 closes the first annex goal.
                        markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[0], true, boardRulesManager);

                        break;

                    case 7:
                        // This only makes AnnexGoals[2] visible. Callback 11 closes it.
                        unhideGoal(_currentEnteringWindowDefinition.AnnexGoals[2]);

                        break;

                    case 8:
                        // The camera centres on region 37 with 1.0f before callback 9 changes
                        // ownership there.
                        boardRulesManager.SendRegionCentringCommandToVisual(37, 1.0f);

                        break;

                    case 9:

                        // An enemy unit is removed first. Then the owner is set to Carthage when
                        // it is null or any other civilization, so a region already held by
                        // Carthage is left as it is.
                        if (boardRulesManager.GetUnitForRegion(37) != null &&
                            boardRulesManager.GetUnitForRegion(37).Civilization != CivilizationType.Carthage)
                        {
                            boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(37));
                        }

                        if (boardRulesManager.BoardState.OwnerForRegion(37) == null ||
                            boardRulesManager.BoardState.OwnerForRegion(37).Civilization != CivilizationType.Carthage)
                        {
                            boardRulesManager.BoardState.UpdateOwner(37, CivilizationType.Carthage);
                        }

                        // The second centring uses 0.5f, while the preceding camera-only callback
                        // used 1.0f.
                        boardRulesManager.SendRegionCentringCommandToVisual(37, 0.5f);

                        break;

                    case 10:
                        // The camera centres on region 33 with 1.0f before callback 11.
                        boardRulesManager.SendRegionCentringCommandToVisual(33, 1.0f);

                        break;

                    case 11:

                        // This uses the same clear-and-claim steps as callback 9, applied to
                        // region 33.
                        if (boardRulesManager.GetUnitForRegion(33) != null &&
                            boardRulesManager.GetUnitForRegion(33).Civilization != CivilizationType.Carthage)
                        {
                            boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(33));
                        }

                        if (boardRulesManager.BoardState.OwnerForRegion(33) == null ||
                            boardRulesManager.BoardState.OwnerForRegion(33).Civilization != CivilizationType.Carthage)
                        {
                            boardRulesManager.BoardState.UpdateOwner(33, CivilizationType.Carthage);
                        }

                        boardRulesManager.SendRegionCentringCommandToVisual(33, 0.5f);

                        // Once region 33 is held, the third annex goal is closed.
                        markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[2], true, boardRulesManager);

                        break;

                    case 12:
                        // While the lock holds, every watched cavalry found in the unit at region
                        // 12 gets zero movement. The unit's own civilization is not checked, only
                        // whether it contains these exact instances.
                        if (_lockAtMassilia)
                        {
                            Unit playerUnitM = boardRulesManager.GetUnitForRegion(12);

                            if (playerUnitM != null)
                            {
                                // The loop checks all five array slots, so cavalry index 4 is
                                // frozen too once it is in the unit at 12.
                                foreach (Cavalerie cav in _carthagianCavalerie)
                                {
                                    if (playerUnitM.SubUnits.Contains(cav))
                                    {
                                        cav.MovementPoints = 0;
                                    }
                                }
                            }
                        }

                        break;

                    case 13:
                        // Once cleared, the lock stays off. If ID 12 comes before ID 13 in the
                        // same pass, the freeze in callback 12 still applies during that pass.
                        _lockAtMassilia = false;

                        break;

                    case 14:
                        // All four triggers tagged 14 end here and centre the camera on region 12
                        // with 1.5f.
                        boardRulesManager.SendRegionCentringCommandToVisual(12, 1.5f);

                        break;

                    case 15:
                        // Only the failure message key of the entering window is changed here. The
                        // defeat itself comes from the wrapper added to the defeat list.
                        _currentEnteringWindowDefinition.MissionFailureDisplay =
                            "Scenarios/Carthage/3/FailureMessage2";

                        break;
                }
            }
        }
    }
}

/*
 * Builds one campaign scenario directly onto a shared BoardRulesManager. The constructor seats
 * five players, hands each a starting region, builds and upgrades each capital, places six armies
 * and fills each civilization's VDLM general list. It then defines the mission windows and a
 * single ScenarioStep holding the goals, one defeat condition and four restrictors. Many goals are
 * composite triggers that wrap earlier goals with boolean flags, forming chains around regions 27,
 * 66 and 19. Seven goals get particular IDs from 1 to 6 through SetParticularID, and
 * executeCallbacks switches on those numbers to mark annex objectives, destroy cities or give
 * region 19 to Egypt.
 */
using System;
using PRIREREN.Enums;
using System.Collections.Generic;
using PRIREREN.SubUnits;

namespace PRIREREN.Scenarii
{
    /// <summary>
    /// Because the class carries [Serializable], runtime serialization needs every field it or its
    /// base holds to be of a serializable type or marked NonSerialized; a new field of a
    /// non-serializable type would make serializing the scenario throw.
    /// </summary>
    [Serializable]
    public class ScenarioPerse3_3 : Scenario
    {
        /// <summary>
        /// All setup happens in this constructor and writes straight into
        /// boardRulesManager.BoardState, so creating the object changes the board as a side effect.
        /// The manager is not kept in a field here; executeCallbacks gets its own BoardRulesManager
        /// argument instead.
        /// </summary>
        public ScenarioPerse3_3(Difficulty difficulty, BoardRulesManager boardRulesManager)
            : base(difficulty, "Scenarios/Perse/3/Title")
        {
            _startupSoundtrack = new KeyValuePair<int, int>(2, 6);

            _scenarioID = 10;
            _isFreeMode = false;
            // This matches the first player below, the only one of the five built with false as
            // its second Player argument; the other four pass true.
            _humanCivilization = CivilizationType.Perse;

            // Players are added in the order Persia, Egypt, Carthage, Rome, Greece, each created
            // with 2500 as its first argument and a display string as its last.
            Player zoroastrianPlayer = new Player(2500, false, CivilizationType.Perse, "Perse");
            boardRulesManager.BoardState.AddPlayer(zoroastrianPlayer);
            Player egyptianPlayer = new Player(2500, true, CivilizationType.Egypte, "Egypte");
            boardRulesManager.BoardState.AddPlayer(egyptianPlayer);
            Player carthaginianPlayer = new Player(2500, true, CivilizationType.Carthage, "Carthage");
            boardRulesManager.BoardState.AddPlayer(carthaginianPlayer);
            Player roman = new Player(2500, true, CivilizationType.Rome, "Rome");
            boardRulesManager.BoardState.AddPlayer(roman);
            Player ancientGreek = new Player(2500, true, CivilizationType.Grece, "Grec");
            boardRulesManager.BoardState.AddPlayer(ancientGreek);

            boardRulesManager.DisableFirstTurn();
            boardRulesManager.SetDynamicCapitals(false);

            //Zoroastriens
            int[] zoroastrianTerritories = new int[] { 56, 19 };
            // For each starting region, ownership changes first and any unit already standing
            // there is then removed, so the region is empty when the armies below are placed on
            // it. GetUnitForRegion is called twice, once for the null test and once to get the
            // unit to remove. Regions 56 and 19 are the two places the Persian armies dyingHero
            // and tabberCommand go.
            for (int i = 0; i < zoroastrianTerritories.Length; ++i)
            {
                boardRulesManager.BoardState.UpdateOwner(zoroastrianTerritories[i], CivilizationType.Perse);
                if (boardRulesManager.GetUnitForRegion(zoroastrianTerritories[i]) != null)
                {
                    boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(zoroastrianTerritories[i]));
                }
            }
            // The capital region comes from GetCapitalForCivilization, not from the territory list
            // above, so nothing here requires it to be one of the regions just assigned. The city
            // found there is built and then upgraded once.
            City zoroastrianCapital = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Perse));
            zoroastrianCapital.Build();
            zoroastrianCapital.Upgrade();

            //Egyptiens
            int[] egyptianTerritories = new int[] { 70 };
            // Same pattern as the Persian block, with a single region, 70, which is where heroE is
            // placed later.
            for (int i = 0; i < egyptianTerritories.Length; ++i)
            {
                boardRulesManager.BoardState.UpdateOwner(egyptianTerritories[i], CivilizationType.Egypte);
                if (boardRulesManager.GetUnitForRegion(egyptianTerritories[i]) != null)
                {
                    boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(egyptianTerritories[i]));
                }
            }
            // As for Persia, the Egyptian capital is looked up by civilization, built, then
            // upgraded once.
            City egyptianCapital = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Egypte));
            egyptianCapital.Build();
            egyptianCapital.Upgrade();

            //Carthaginois
            int[] carthaginianTerritories = new int[] { 51 };
            // Carthage receives region 51, the slot that heroC takes in the placement loop.
            for (int i = 0; i < carthaginianTerritories.Length; ++i)
            {
                boardRulesManager.BoardState.UpdateOwner(carthaginianTerritories[i], CivilizationType.Carthage);
                if (boardRulesManager.GetUnitForRegion(carthaginianTerritories[i]) != null)
                {
                    boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(carthaginianTerritories[i]));
                }
            }
            City carthaginianCapital = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Carthage));
            carthaginianCapital.Build();
            carthaginianCapital.Upgrade();

            //Romains
            int[] romanTerritories = new int[] { 18 };
            // Rome receives region 18, the slot that heroR takes in the placement loop.
            for (int i = 0; i < romanTerritories.Length; ++i)
            {
                boardRulesManager.BoardState.UpdateOwner(romanTerritories[i], CivilizationType.Rome);
                if (boardRulesManager.GetUnitForRegion(romanTerritories[i]) != null)
                {
                    boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(romanTerritories[i]));
                }
            }
            City romanCapital = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Rome));
            romanCapital.Build();
            romanCapital.Upgrade();

            //Grecs
            int[] ancientGreekTerritories = new int[] { 41 };
            // Greece receives region 41, the last entry of unitsPosition, where heroG goes.
            for (int i = 0; i < ancientGreekTerritories.Length; ++i)
            {
                boardRulesManager.BoardState.UpdateOwner(ancientGreekTerritories[i], CivilizationType.Grece);
                if (boardRulesManager.GetUnitForRegion(ancientGreekTerritories[i]) != null)
                {
                    boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(ancientGreekTerritories[i]));
                }
            }
            City ancientGreekCapital = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Grece));
            ancientGreekCapital.Build();
            ancientGreekCapital.Upgrade();


            // Armies and regions are paired by index in the placement loop: dyingHero goes to 56,
            // tabberCommand to 19, heroE to 70, heroC to 51, heroR to 18 and heroG to 41.
            // Reordering the units.Add calls without reordering this array moves armies to other
            // regions.
            List<Unit> units = new List<Unit>();
            int[] unitsPosition = new int[] { 56, 19, 70, 51, 18, 41 };
            //quelques unités bidons pour empecher des interventions hasardeuses
            SubUnits.General0 tabberGeneral = new SubUnits.General0(CivilizationType.Perse);
            // heroOfPersia.NamePath is the speaker name for most Persian dialog lines below, so
            // this sub-unit also anchors the dialog definitions.
            SubUnits.Hero heroOfPersia = new SubUnits.Hero(CivilizationType.Perse);
            Army dyingHero = new Army("Hero " + 0, heroOfPersia.Civilization);
            dyingHero.AddSubUnit(heroOfPersia);
            // dyingHero holds two sub-units, the hero and a Pretre, and is the army placed on
            // region 56.
            dyingHero.AddSubUnit(new SubUnits.Pretre(CivilizationType.Perse));
            units.Add(dyingHero);

            // tabberCommand is built with an empty name and holds the general plus two Infanterie.
            // It goes to region 19, the same region that executeCallbacks case 5 later clears and
            // gives to Egypt.
            Army tabberCommand = new Army(string.Empty, heroOfPersia.Civilization);
            tabberCommand.AddSubUnit(tabberGeneral);
            tabberCommand.AddSubUnit(new SubUnits.Infanterie(CivilizationType.Perse));
            tabberCommand.AddSubUnit(new SubUnits.Infanterie(CivilizationType.Perse));
            units.Add(tabberCommand);

            // Each of the four non-Persian civilizations gets a one-hero army. "Hero " + 0
            // concatenates to the string "Hero 0", so all five hero armies share that name, while
            // tabberCommand's name is empty.
            SubUnits.Hero heroOfEgypt = new SubUnits.Hero(CivilizationType.Egypte);
            Army heroE = new Army("Hero " + 0, heroOfEgypt.Civilization);
            heroE.AddSubUnit(heroOfEgypt);
            units.Add(heroE);
            SubUnits.Hero heroOfCarthage = new SubUnits.Hero(CivilizationType.Carthage);
            Army heroC = new Army("Hero " + 0, heroOfCarthage.Civilization);
            heroC.AddSubUnit(heroOfCarthage);
            units.Add(heroC);
            SubUnits.Hero heroOfRome = new SubUnits.Hero(CivilizationType.Rome);
            Army heroR = new Army("Hero " + 0, heroOfRome.Civilization);
            heroR.AddSubUnit(heroOfRome);
            units.Add(heroR);
            SubUnits.Hero heroOfGreece = new SubUnits.Hero(CivilizationType.Grece);
            Army heroG = new Army("Hero " + 0, heroOfGreece.Civilization);
            heroG.AddSubUnit(heroOfGreece);
            units.Add(heroG);

            // unitsPosition is indexed with the units index, so the two must stay the same length
            // and in matching order; a seventh army without a seventh position would throw
            // IndexOutOfRangeException on unitsPosition[6].
            for (int i = 0; i < units.Count; ++i)
            {
                boardRulesManager.BoardState.AddUnit(units[i], unitsPosition[i]);
            }

            //mis ici pour ne pas trouver de generaux au hasard en tirant une VDLM au debut du scenario
            VDLM grecVDLM = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Grece));
            // Each VDLM is found in two steps: MapInfo.Instance gives the region for the
            // civilization, and BoardState returns the VDLM in that region. Greece, Egypt,
            // Carthage and Rome each get General0 through General4, five entries apiece.
            grecVDLM.GeneralToSoldList.Add(new General0(CivilizationType.Grece));
            grecVDLM.GeneralToSoldList.Add(new General1(CivilizationType.Grece));
            grecVDLM.GeneralToSoldList.Add(new General2(CivilizationType.Grece));
            grecVDLM.GeneralToSoldList.Add(new General3(CivilizationType.Grece));
            grecVDLM.GeneralToSoldList.Add(new General4(CivilizationType.Grece));

            // Persia gets four entries, General1 through General4, and no General0, because a
            // Persian General0 already stands on the board inside tabberCommand.
            VDLM persianVDLM = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Perse));
            persianVDLM.GeneralToSoldList.Add(new General1(CivilizationType.Perse));
            persianVDLM.GeneralToSoldList.Add(new General2(CivilizationType.Perse));
            persianVDLM.GeneralToSoldList.Add(new General3(CivilizationType.Perse));
            persianVDLM.GeneralToSoldList.Add(new General4(CivilizationType.Perse));

            VDLM egyptianVDLM = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Egypte));
            egyptianVDLM.GeneralToSoldList.Add(new General0(CivilizationType.Egypte));
            egyptianVDLM.GeneralToSoldList.Add(new General1(CivilizationType.Egypte));
            egyptianVDLM.GeneralToSoldList.Add(new General2(CivilizationType.Egypte));
            egyptianVDLM.GeneralToSoldList.Add(new General3(CivilizationType.Egypte));
            egyptianVDLM.GeneralToSoldList.Add(new General4(CivilizationType.Egypte));

            VDLM carthaginianVDLM = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Carthage));
            carthaginianVDLM.GeneralToSoldList.Add(new General0(CivilizationType.Carthage));
            carthaginianVDLM.GeneralToSoldList.Add(new General1(CivilizationType.Carthage));
            carthaginianVDLM.GeneralToSoldList.Add(new General2(CivilizationType.Carthage));
            carthaginianVDLM.GeneralToSoldList.Add(new General3(CivilizationType.Carthage));
            carthaginianVDLM.GeneralToSoldList.Add(new General4(CivilizationType.Carthage));

            VDLM romanVDLM = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Rome));
            romanVDLM.GeneralToSoldList.Add(new General0(CivilizationType.Rome));
            romanVDLM.GeneralToSoldList.Add(new General1(CivilizationType.Rome));
            romanVDLM.GeneralToSoldList.Add(new General2(CivilizationType.Rome));
            romanVDLM.GeneralToSoldList.Add(new General3(CivilizationType.Rome));
            romanVDLM.GeneralToSoldList.Add(new General4(CivilizationType.Rome));

            // Two optional objectives are listed here, built with 6000 and 5000 as their last
            // argument, while the main objective below uses 0. executeCallbacks reads
            // AnnexGoals[0] and AnnexGoals[1] from the entering window definition built from these
            // lists.
            List<VisualGoalContainer> specialGoals = new List<VisualGoalContainer>();
            specialGoals.Add(new VisualGoalContainer("Scenarios/Perse/3/DispensableObjective/1", false, 6000));
            specialGoals.Add(new VisualGoalContainer("Scenarios/Perse/3/DispensableObjective/2", false, 5000));

            List<VisualGoalContainer> principalGoals = new List<VisualGoalContainer>();
            principalGoals.Add(new VisualGoalContainer("Scenarios/Perse/3/MainObjective", false, 0));

            // The entering window receives the title key from the base class, an annex text key,
            // an image path, both goal lists and a failure message key.
            _currentEnteringWindowDefinition = new QuestWindowDefinition(MissionTitleLocalizationID,
                                             "Scenarios/Perse/3/Annex",
                                             "Windows/InGameCampaignWindows/Perse/visual_3",
                                             principalGoals,
                                             specialGoals,
                                             "Scenarios/Perse/3/FailureMessage");

            // The victory window is given the same image path and the same two list instances as
            // the entering window.
            _victoryWindowDefinition = new MissionClearedWindowDefinition("Windows/InGameCampaignWindows/Perse/visual_3",
                                                                              "Scenarios/Dialog/Perse/3/Victory",
                                                                              principalGoals,
                                                                              specialGoals);

            //SCENARIO STEP 0
            ScenarioStep step0 = new ScenarioStep();

            //Discussing with schizo
            List<DialogDefinition> goal001Dialogs = new List<DialogDefinition>();
            // The last DialogDefinition argument alternates between consecutive speakers in this
            // exchange, true, false, true, and the same alternation repeats in most lists below.
            goal001Dialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/1/1", "Dialog/Perse/Schizo_angry", heroOfPersia.NamePath, true));
            goal001Dialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/1/2", "Dialog/Perse/Pretre_standard", "Perse/Pretre/Name", false));
            goal001Dialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/1/3", "Dialog/Perse/Schizo_interrogative", heroOfPersia.NamePath, true));

            // goal001 is the first goal of the step and carries the opening three-line exchange.
            GameRunningTrigger goal001 = new GameRunningTrigger(true, false,
                                                    goal001Dialogs);
            step0.AddSingleGoal(goal001);

            //Conquêtes
            List<DialogDefinition> goal002Dialogs = new List<DialogDefinition>();
            goal002Dialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/2/1", "Dialog/Perse/Azar_standard", persianVDLM.NamePath, true));

            List<CivilizationType> targetsCiv = new List<CivilizationType>();
            targetsCiv.Add(CivilizationType.Perse);
            // goal002 watches region 27 for Persia and carries the ID 4, which executeCallbacks
            // maps to destroying the city at region 27.
            TerritoryOwnershipTrigger goal002 = new TerritoryOwnershipTrigger(targetsCiv,
                                                    false, 27, true, true, goal002Dialogs);
            goal002.SetParticularID(4);
            step0.AddSingleGoal(goal002);
            
            //Reduce to dust
            List<CivilizationType> targetsCiv2 = new List<CivilizationType>();
            targetsCiv2.Add(CivilizationType.Perse);
            // goal003 has the same arguments as goal002 except false in the fourth position and no
            // dialog. It is reused as the second input of goal005, goal008, goal010 and goal012.
            TerritoryOwnershipTrigger goal003 = new TerritoryOwnershipTrigger(targetsCiv2,
                                                    false, 27, false, true, null);
            step0.AddSingleGoal(goal003);

            //discussing prise de Tarsus
            List<DialogDefinition> goal004Dialogs = new List<DialogDefinition>();
            goal004Dialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/3/1", "Dialog/Perse/Schizo_standard", heroOfPersia.NamePath, true));

            // The four CityAtLevelTrigger goals on region 27 take 1, 2, 3 and 4 as their second
            // argument and null dialogs; their dialog lists sit on the composite that pairs each
            // with goal003.
            CityAtLevelTrigger goal004 = new CityAtLevelTrigger(27, 1, false, true, null);
            step0.AddSingleGoal(goal004);

            // Every composite trigger in this step is added after both goals it wraps; goal005,
            // for example, follows goal004 and goal003.
            CombinativeAccomplishedGoalsTrigger goal005 = new CombinativeAccomplishedGoalsTrigger(goal004, true, goal003, true,
                                                                                            false, true, true, goal004Dialogs);
            step0.AddSingleGoal(goal005);


            // No goal006 trigger exists; this list is handed to goal008 below, the composite built
            // on goal007 and goal003.
            List<DialogDefinition> goal006Dialogs = new List<DialogDefinition>();
            goal006Dialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/4/1", "Dialog/Perse/Azar_standard", persianVDLM.NamePath, true));
            goal006Dialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/4/2", "Dialog/Perse/Schizo_interrogative", heroOfPersia.NamePath, false));
            goal006Dialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/4/3", "Dialog/Perse/Azar_interrogative", persianVDLM.NamePath, true));
            goal006Dialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/4/4", "Dialog/Perse/Schizo_angry", heroOfPersia.NamePath, false));
            goal006Dialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/4/5", "Dialog/Perse/Azar_happy", persianVDLM.NamePath, true));
            goal006Dialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/4/6", "Dialog/Perse/Schizo_interrogative", heroOfPersia.NamePath, false));

            CityAtLevelTrigger goal007 = new CityAtLevelTrigger(27, 2, false, true, null);
            step0.AddSingleGoal(goal007);
            CombinativeAccomplishedGoalsTrigger goal008 = new CombinativeAccomplishedGoalsTrigger(goal007, true, goal003, true,
                                                                                            false, true, true, goal006Dialogs);
            // goal008 is the region-27 composite for the second argument value 2 and carries the
            // six-line exchange above.
            step0.AddSingleGoal(goal008);

            //discussing prise de Ecbatane
            List<DialogDefinition> goal009Dialogs = new List<DialogDefinition>();
            goal009Dialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/5/1", "Dialog/Perse/Pretre_standard", "Perse/Pretre/Name", true));
            goal009Dialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/5/2", "Dialog/Perse/Schizo_happy", heroOfPersia.NamePath, false));

            CityAtLevelTrigger goal009 = new CityAtLevelTrigger(27, 3, false, true, null);
            step0.AddSingleGoal(goal009);
            // goal010 pairs the value-3 trigger goal009 with goal003 and carries goal009Dialogs.
            CombinativeAccomplishedGoalsTrigger goal010 = new CombinativeAccomplishedGoalsTrigger(goal009, true, goal003, true,
                                                                                            false, true, true, goal009Dialogs);
            step0.AddSingleGoal(goal010);

            //discussing prise de Babylone
            CityAtLevelTrigger goal011 = new CityAtLevelTrigger(27, 4, false, true, null);
            step0.AddSingleGoal(goal011);
            // goal012 is the value-4 composite and has no dialog, while goal011 itself is reused
            // as the first input of goal013, goal014 and goal015.
            CombinativeAccomplishedGoalsTrigger goal012 = new CombinativeAccomplishedGoalsTrigger(goal011, true, goal003, true,
                                                                                            false, true, true, null);
            step0.AddSingleGoal(goal012);

            //building a temple
            ScenarioSwitch temple = new ScenarioSwitch(new CityBuildingConstructionEvent(27, BuildingType.Temple), false, null);
            // The temple switch watches for a Temple built in the city at region 27 and has no
            // dialog of its own; it is the second input of goal013, goal014 and goal015.
            step0.AddSingleGoal(temple);

            List<DialogDefinition> templeDialogs = new List<DialogDefinition>();
            templeDialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/7/1", "Dialog/Perse/Mazda_standard", "Scenarios/AdditionnalCharacters/Mazda", true));
            templeDialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/7/2", "Dialog/Perse/Schizo_standard", heroOfPersia.NamePath, false));

            List<DialogDefinition> noTempleDialogs = new List<DialogDefinition>();
            noTempleDialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/6/1", "Dialog/Perse/Schizo_interrogative", heroOfPersia.NamePath, true));
            noTempleDialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/6/2", "Dialog/Perse/Pretre_standard", "Perse/Pretre/Name", false));
            noTempleDialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/6/3", "Dialog/Perse/Schizo_interrogative", heroOfPersia.NamePath, true));
            noTempleDialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/6/4", "Dialog/Perse/Pretre_standard", "Perse/Pretre/Name", false));

            List<DialogDefinition> blasphemyDialogs = new List<DialogDefinition>();
            blasphemyDialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/8/1", "Dialog/Perse/Mazda_standard", "Scenarios/AdditionnalCharacters/Mazda", true));
            blasphemyDialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/8/2", "Dialog/Perse/Schizo_interrogative", heroOfPersia.NamePath, false));
            blasphemyDialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/8/3", "Dialog/Perse/Mazda_standard", "Scenarios/AdditionnalCharacters/Mazda", true));
            blasphemyDialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/8/4", "Dialog/Perse/Schizo_interrogative", heroOfPersia.NamePath, false));
            blasphemyDialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/8/5", "Dialog/Perse/Mazda_standard", "Scenarios/AdditionnalCharacters/Mazda", true));
            blasphemyDialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/8/6", "Dialog/Perse/Schizo_interrogative", heroOfPersia.NamePath, false));
            blasphemyDialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/8/7", "Dialog/Perse/Mazda_standard", "Scenarios/AdditionnalCharacters/Mazda", true));

            //no temple
            CombinativeAccomplishedGoalsTrigger goal013 = new CombinativeAccomplishedGoalsTrigger(goal011, true, temple, false,
                                                                                            false, true, true, noTempleDialogs);
            // goal013, goal014 and goal015 all combine goal011 with temple and differ in their
            // flags. The pairs for goal011 and temple are (true, false), (false, true) and (true,
            // true), and goal014 also passes true as the fifth argument where the other two pass
            // false. Each carries its own dialog list.
            step0.AddSingleGoal(goal013);
            //temple, no blasphemy
            CombinativeAccomplishedGoalsTrigger goal014 = new CombinativeAccomplishedGoalsTrigger(goal011, false, temple, true,
                                                                                            true, true, true, templeDialogs);
            step0.AddSingleGoal(goal014);
            //blasphemy
            CombinativeAccomplishedGoalsTrigger goal015 = new CombinativeAccomplishedGoalsTrigger(goal011, true, temple, true,
                                                                                            false, true, true, blasphemyDialogs);
            step0.AddSingleGoal(goal015);
            // goal016 wraps goal015 and is given the same blasphemyDialogs list instance, so that
            // seven-line list is attached to two goals.
            ScenarioGoalAccomplishedTrigger goal016 = new ScenarioGoalAccomplishedTrigger(goal015, true, true, false, blasphemyDialogs);
            step0.AddSingleGoal(goal016);

            //dialog d'alerte pour graecus se dirigeant vers le play ground
            List<DialogDefinition> goal0170Dialogs = new List<DialogDefinition>();
            goal0170Dialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/9/1",
                "Dialog/Perse/Tabber_standard", tabberGeneral.NamePath, true));
            goal0170Dialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/9/2",
                "Dialog/Perse/Schizo_angry", heroOfPersia.NamePath, false));
            goal0170Dialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/9/3",
                "Dialog/Perse/Tabber_standard", tabberGeneral.NamePath, true));
            goal0170Dialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/9/4",
                "Dialog/Perse/Schizo_interrogative", heroOfPersia.NamePath, false));
            goal0170Dialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/9/5",
                "Dialog/Perse/Tabber_standard", tabberGeneral.NamePath, true));
            goal0170Dialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/9/6",
                "Dialog/Perse/Schizo_interrogative", heroOfPersia.NamePath, false));
            goal0170Dialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/9/7",
                "Dialog/Perse/Tabber_standard", tabberGeneral.NamePath, true));
            goal0170Dialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/9/8",
                "Dialog/Perse/Schizo_traitor", heroOfPersia.NamePath, false));
            goal0170Dialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/9/9",
                "Dialog/Perse/Tabber_standard", tabberGeneral.NamePath, true));
            // The displacement event is built on region 19, tabberCommand's starting region, with
            // 0 and Persia; this switch carries the nine-line exchange.
            UnitDisplacementEvent graecusDisplacement = new UnitDisplacementEvent(19, 0, CivilizationType.Perse);
            ScenarioSwitch graecusDispatch = new ScenarioSwitch(graecusDisplacement, true, goal0170Dialogs);
            step0.AddSingleGoal(graecusDispatch);

            //dialog d'alerte pour graecus absent du play ground
            List<DialogDefinition> goal010Dialogs = new List<DialogDefinition>();
            // This list belongs to goalComb0201 further down, not to the goal010 trigger declared
            // earlier.
            goal010Dialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/10/1",
                "Dialog/Perse/Tabber_standard", tabberGeneral.NamePath, true));
            goal010Dialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/10/2",
                "Dialog/Perse/Schizo_angry", heroOfPersia.NamePath, false));
            goal010Dialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/10/3",
                "Dialog/Perse/Tabber_standard", tabberGeneral.NamePath, true));
            goal010Dialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/10/4",
                "Dialog/Perse/Schizo_interrogative", heroOfPersia.NamePath, false));

            //Dialog pour la préparation de Schizo pour attaquer
            List<DialogDefinition> goal011Dialogs = new List<DialogDefinition>();
            // This one-line list belongs to goalComb0202, not to the goal011 trigger declared
            // earlier.
            goal011Dialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/12/1",
                "Dialog/Perse/Schizo_standard", heroOfPersia.NamePath, true));

            //Dialog pour Graecus qui remets le bouclier a sa place
            ItemPossessionTrigger goal014bis = new ItemPossessionTrigger(19, tabberGeneral, CivilizationType.Perse, false, false, true, null);
            // goalComb0181Dialogs is attached to goal018, the composite of goal015bis and
            // goal013bis.
            List<DialogDefinition> goalComb0181Dialogs = new List<DialogDefinition>();
            goalComb0181Dialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/13/1",
                "Dialog/Perse/Tabber_standard", tabberGeneral.NamePath, true));
            goalComb0181Dialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/13/2",
                "Dialog/Perse/Infanterie_standard", "Perse/Infanterie/Name", false));
            goalComb0181Dialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/13/3",
                "Dialog/Perse/Tabber_standard", tabberGeneral.NamePath, true));
            goalComb0181Dialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/13/4",
                "Dialog/Perse/Infanterie_standard", "Perse/Infanterie/Name", false));

            List<DialogDefinition> shieldDeadDialogs = new List<DialogDefinition>();
            shieldDeadDialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/11/1",
                "Dialog/Perse/Infanterie_standard", "Perse/Infanterie/Name", true));
            shieldDeadDialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/11/2",
                "Dialog/Perse/Tabber_standard", tabberGeneral.NamePath, false));

            // goal013bis and goal014bis watch region 19 and the tabberGeneral instance for Persia
            // and differ only in their flags, (true, true, true) against (false, false, true).
            // goal013bis has the ID 2, which makes executeCallbacks mark AnnexGoals[0] with true.
            // goal014bis is built earlier but added right after goal013bis.
            ItemPossessionTrigger goal013bis = new ItemPossessionTrigger(19, tabberGeneral, CivilizationType.Perse, true, true, true, shieldDeadDialogs);
            goal013bis.SetParticularID(2);
            step0.AddSingleGoal(goal013bis);
            step0.AddSingleGoal(goal014bis);

            // The value 3 passed here is also the value goal021 and goal022 pass as their fourth
            // argument.
            ItemDisponibilityAtSpecialLocationTrigger goal015bis = new ItemDisponibilityAtSpecialLocationTrigger(3, false, true);
            step0.AddSingleGoal(goal015bis);

            // The 0 here matches the second argument of the displacement event on region 19;
            // goal0160 wraps this presence trigger, and goal017 uses goal0160.
            SubUnitPresenceAtTerritoryTrigger goal016bis = new SubUnitPresenceAtTerritoryTrigger(tabberGeneral, CivilizationType.Perse, 0, false, false, true);
            step0.AddSingleGoal(goal016bis);
            ScenarioGoalAccomplishedTrigger goal0160 = new ScenarioGoalAccomplishedTrigger(goal016bis, false, true, true);
            step0.AddSingleGoal(goal0160);

            CombinativeAccomplishedGoalsTrigger goal017 = new CombinativeAccomplishedGoalsTrigger(goal013bis, false, goal0160, true,
                                                                                            false, true, true);
            // goal017 and goal018 both get ID 1, so executeCallbacks handles either the same way,
            // marking AnnexGoals[0] with false; goal013bis with ID 2 marks that same annex goal
            // with true.
            goal017.SetParticularID(1);
            step0.AddSingleGoal(goal017);

            CombinativeAccomplishedGoalsTrigger goal018 = new CombinativeAccomplishedGoalsTrigger(goal015bis, false, goal013bis, false,
                                                                                            false, true, true, goalComb0181Dialogs);
            goal018.SetParticularID(1);
            step0.AddSingleGoal(goal018);

            // goal020 wraps goal019, which itself wraps goal017 and goal013bis, so goal020 draws
            // on goal017, goal013bis and goal018. goal020 then feeds both goalComb0201 and
            // goalComb0202.
            PermutativeAccomplishedGoalsTrigger goal019 = new PermutativeAccomplishedGoalsTrigger(goal017, goal013bis,
                                                                                true, false, true, true, null);
            step0.AddSingleGoal(goal019);

            PermutativeAccomplishedGoalsTrigger goal020 = new PermutativeAccomplishedGoalsTrigger(goal019, goal018,
                                                                                true, false, true, true, null);
            step0.AddSingleGoal(goal020);

            // goal021 and goal022 share the general, civilization and the value 3 and differ only
            // in the third argument, true against false.
            SpecialLocationReachingWithSpecificSubUnitSwitchTrigger goal021 = new SpecialLocationReachingWithSpecificSubUnitSwitchTrigger(tabberGeneral, CivilizationType.Perse,
                                                                                true, 3, true, true, null);
            step0.AddSingleGoal(goal021);
            SpecialLocationReachingWithSpecificSubUnitSwitchTrigger goal022 = new SpecialLocationReachingWithSpecificSubUnitSwitchTrigger(tabberGeneral, CivilizationType.Perse,
                                                                                false, 3, true, true, null);
            step0.AddSingleGoal(goal022);

            // Both composites pair a location trigger flagged true with goal020 flagged false and
            // pass true as the fifth argument; goalComb0201 carries the four-line list,
            // goalComb0202 the one-line list.
            CombinativeAccomplishedGoalsTrigger goalComb0201 = new CombinativeAccomplishedGoalsTrigger(goal021, true, goal020, false,
                                                                                            true, true, true, goal010Dialogs);
            step0.AddSingleGoal(goalComb0201);
            CombinativeAccomplishedGoalsTrigger goalComb0202 = new CombinativeAccomplishedGoalsTrigger(goal022, true, goal020, false,
                                                                                            true, true, true, goal011Dialogs);
            step0.AddSingleGoal(goalComb0202);

            List<DialogDefinition> goalComb0191Dialogs = new List<DialogDefinition>();
            goalComb0191Dialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/14/1",
                "Dialog/Perse/Katherine_standard", "Scenarios/AdditionnalCharacters/PersianChick", false));
            goalComb0191Dialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/14/2",
                "Dialog/Perse/Schizo_interrogative", heroOfPersia.NamePath, true));
            goalComb0191Dialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/14/3",
                "Dialog/Perse/Katherine_standard", "Scenarios/AdditionnalCharacters/PersianChick", false));
            goalComb0191Dialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/14/4",
                "Dialog/Perse/Schizo_interrogative", heroOfPersia.NamePath, true));
            goalComb0191Dialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/14/5",
                "Dialog/Perse/Katherine_standard", "Scenarios/AdditionnalCharacters/PersianChick", false));
            goalComb0191Dialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/14/6",
                "Dialog/Perse/Schizo_interrogative", heroOfPersia.NamePath, true));
            goalComb0191Dialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/14/7",
                "Dialog/Perse/Katherine_standard", "Scenarios/AdditionnalCharacters/PersianChick", false));
            goalComb0191Dialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/14/8",
                "Dialog/Perse/Schizo_interrogative", heroOfPersia.NamePath, true));
            goalComb0191Dialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/14/9",
                "Dialog/Perse/Katherine_standard", "Scenarios/AdditionnalCharacters/PersianChick", false));
            goalComb0191Dialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/14/10",
                "Dialog/Perse/Schizo_traitor", heroOfPersia.NamePath, true));

            List<DialogDefinition> goalComb0192Dialogs = new List<DialogDefinition>();
            goalComb0192Dialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/15/1",
                "Dialog/Perse/Katherine_standard", "Scenarios/AdditionnalCharacters/PersianChick", true));
            goalComb0192Dialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/15/2",
                "Dialog/Perse/Schizo_interrogative", heroOfPersia.NamePath, false));
            goalComb0192Dialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/15/3",
                "Dialog/Perse/Azar_happy", persianVDLM.NamePath, true));
            goalComb0192Dialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/15/4",
                "Dialog/Perse/Schizo_interrogative", heroOfPersia.NamePath, false));

            // fullDialog copies the ten definitions of goalComb0191Dialogs followed by the four of
            // goalComb0192Dialogs, 14 in all. goal023 uses the first list, goal025 the second, and
            // goal024 the combined list in that order.
            List<DialogDefinition> fullDialog = new List<DialogDefinition>();
            foreach (DialogDefinition def in goalComb0191Dialogs)
            {
                fullDialog.Add(def);
            }
            foreach (DialogDefinition def in goalComb0192Dialogs)
            {
                fullDialog.Add(def);
            }

            // goal021bis and goal022bis share this one list instance; goal021bis watches region 63
            // and goal022bis region 66. goal022bis carries the ID 3, which makes executeCallbacks
            // destroy the city at region 66.
            List<CivilizationType> targetsCiv3 = new List<CivilizationType>();
            targetsCiv3.Add(CivilizationType.Perse);
            TerritoryOwnershipTrigger goal021bis = new TerritoryOwnershipTrigger(targetsCiv3,
                                                    false, 63, true, true, null);
            step0.AddSingleGoal(goal021bis);
            TerritoryOwnershipTrigger goal022bis = new TerritoryOwnershipTrigger(targetsCiv3,
                                                    false, 66, true, true, null);
            goal022bis.SetParticularID(3);
            step0.AddSingleGoal(goal022bis);

            //Memphis désertée
            CombinativeAccomplishedGoalsTrigger goal023 = new CombinativeAccomplishedGoalsTrigger(goal021bis, true, goal022bis, false,
                false, true, true, goalComb0191Dialogs);
            // goal023 and goal024 swap the true and false flags between goal021bis and goal022bis.
            // goal025 wraps goal023 rather than goal021bis, so it depends on goal023 together with
            // goal022bis.
            step0.AddSingleGoal(goal023);

            //Memphis encore occupée mais Montezebius capturée, game over
            CombinativeAccomplishedGoalsTrigger goal024 = new CombinativeAccomplishedGoalsTrigger(goal021bis, false, goal022bis, true,
                                                                                            false, true, true, fullDialog);
            step0.AddSingleGoal(goal024);

            //Les deux sont désertés
            CombinativeAccomplishedGoalsTrigger goal025 = new CombinativeAccomplishedGoalsTrigger(goal023, true, goal022bis, true,
                                                                                            false, true, true, goalComb0192Dialogs);
            step0.AddSingleGoal(goal025);

            //battle diag 1
            List<DialogDefinition> goal100Dialogs = new List<DialogDefinition>();
            goal100Dialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/16/1",
                "Dialog/Egypte/Dhan_standard", heroOfEgypt.NamePath, true));
            goal100Dialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/16/2",
                "Dialog/Perse/Schizo_angry", heroOfPersia.NamePath, false));
            goal100Dialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/16/3",
                "Dialog/Egypte/Dhan_standard", heroOfEgypt.NamePath, true));
            goal100Dialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/16/4",
                "Dialog/Perse/Schizo_angry", heroOfPersia.NamePath, false));
            goal100Dialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/16/5",
                "Dialog/Egypte/Dhan_standard", heroOfEgypt.NamePath, true));
            goal100Dialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/16/6",
                "Dialog/Perse/Schizo_interrogative", heroOfPersia.NamePath, false));
            goal100Dialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/16/7",
                "Dialog/Egypte/Dhan_interrogative", heroOfEgypt.NamePath, true));
            goal100Dialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/16/8",
                "Dialog/Perse/Schizo_standard", heroOfPersia.NamePath, false));
            goal100Dialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/16/9",
                "Dialog/Egypte/Dhan_happy", heroOfEgypt.NamePath, true));
            goal100Dialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/16/10",
                "Dialog/Perse/Azar_angry", persianVDLM.NamePath, false));
            goal100Dialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/16/11",
                "Dialog/Perse/Schizo_traitor", heroOfPersia.NamePath, true));

            // This level trigger on region 66 passes true as its third argument, where the four
            // region-27 level triggers pass false.
            CityAtLevelTrigger goal101 = new CityAtLevelTrigger(66, 1, true, true, null);
            step0.AddSingleGoal(goal101);

            List<CivilizationType> targetsCiv5 = new List<CivilizationType>();
            targetsCiv5.Add(CivilizationType.Perse);
            // goal102 and goal108 are separate instances built with the same arguments; goal102
            // feeds goal105 and goal108 feeds goal110.
            TerritoryOwnershipTrigger goal102 = new TerritoryOwnershipTrigger(targetsCiv5,
                                                    false, 66, false, true, null);
            step0.AddSingleGoal(goal102);

            // goal103 watches for Egypt being wiped, and goal104 wraps it. The step's defeat
            // condition below uses the same trigger type for Persia with false in place of the
            // second true.
            CivilizationWipedTrigger goal103 = new CivilizationWipedTrigger(CivilizationType.Egypte, false, true, null);            
            step0.AddSingleGoal(goal103);
            ScenarioGoalAccomplishedTrigger goal104 = new ScenarioGoalAccomplishedTrigger(goal103, false, false, true);
            step0.AddSingleGoal(goal104);

            // goal105 joins the region-66 level and ownership goals with no dialog. goal106 adds
            // goal104 and carries the eleven-line exchange above.
            CombinativeAccomplishedGoalsTrigger goal105 = new CombinativeAccomplishedGoalsTrigger(goal101, true, goal102,
                                                                                                true, false, true, true);
            step0.AddSingleGoal(goal105);

            CombinativeAccomplishedGoalsTrigger goal106 = new CombinativeAccomplishedGoalsTrigger(goal105, true, goal104,
                                                                                                true, false, true, true,
                                                                                                goal100Dialogs);
            step0.AddSingleGoal(goal106);

            // goal107 wraps goal106 and carries the ID 5. In executeCallbacks, case 5 throws
            // unless Egypt is still a playing civilization, and otherwise gives region 19 to
            // Egypt.
            ScenarioGoalAccomplishedTrigger goal107 = new ScenarioGoalAccomplishedTrigger(goal106, true, true, true, null);
            goal107.SetParticularID(5);
            step0.AddSingleGoal(goal107);

            List<CivilizationType> targetsCiv6 = new List<CivilizationType>();
            targetsCiv6.Add(CivilizationType.Perse);
            TerritoryOwnershipTrigger goal108 = new TerritoryOwnershipTrigger(targetsCiv6,
                                                    false, 66, false, true, null);
            step0.AddSingleGoal(goal108);

            List<DialogDefinition> goal200Dialogs = new List<DialogDefinition>();
            goal200Dialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/17/1",
                "Dialog/Perse/Katherine_standard", "Scenarios/AdditionnalCharacters/Katherine", false));
            goal200Dialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/17/2",
                "Dialog/Perse/Schizo_standard", heroOfPersia.NamePath, true));

            // goal109 takes 2 as its second argument on region 66 and pairs with goal108 in
            // goal110, which carries the two-line list above.
            CityAtLevelTrigger goal109 = new CityAtLevelTrigger(66, 2, false, true, null);
            step0.AddSingleGoal(goal109);
            CombinativeAccomplishedGoalsTrigger goal110 = new CombinativeAccomplishedGoalsTrigger(goal109, true, goal108,
                                                                                        true, false, true, true,
                                                                                        goal200Dialogs);
            step0.AddSingleGoal(goal110);

            //dialog de contruction d'une defense - sidonia - lvl 1
            List<DialogDefinition> goal201Dialogs = new List<DialogDefinition>();
            goal201Dialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/18/1",
                "Dialog/Perse/Katherine_standard", "Scenarios/AdditionnalCharacters/Katherine", false));
            goal201Dialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/18/2",
                "Dialog/Perse/Schizo_standard", heroOfPersia.NamePath, true));
            // The four defense switches on region 66 take 3, 4, 5 and 6 as their third argument,
            // each with its own two-line list. The first three are added without a local.
            CityDefenseConstructionEvent goal201Event = new CityDefenseConstructionEvent(66, CivilizationType.Perse, 3);
            step0.AddSingleGoal(new ScenarioSwitch(goal201Event, true, goal201Dialogs));
            //dialog de contruction d'une defense - sidonia - lvl 2
            List<DialogDefinition> goal202Dialogs = new List<DialogDefinition>();
            goal202Dialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/19/1",
                "Dialog/Perse/Katherine_standard", "Scenarios/AdditionnalCharacters/Katherine", false));
            goal202Dialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/19/2",
                "Dialog/Perse/Schizo_standard", heroOfPersia.NamePath, true));
            CityDefenseConstructionEvent goal202Event = new CityDefenseConstructionEvent(66, CivilizationType.Perse, 4);
            step0.AddSingleGoal(new ScenarioSwitch(goal202Event, true, goal202Dialogs));
            //dialog de contruction d'une defense - sidonia - lvl 3
            List<DialogDefinition> goal203Dialogs = new List<DialogDefinition>();
            goal203Dialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/20/1",
                "Dialog/Perse/Katherine_standard", "Scenarios/AdditionnalCharacters/Katherine", false));
            goal203Dialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/20/2",
                "Dialog/Perse/Schizo_standard", heroOfPersia.NamePath, true));
            CityDefenseConstructionEvent goal203Event = new CityDefenseConstructionEvent(66, CivilizationType.Perse, 5);
            step0.AddSingleGoal(new ScenarioSwitch(goal203Event, true, goal203Dialogs));
            //dialog de contruction d'une defense - sidonia - lvl 4
            List<DialogDefinition> goal204Dialogs = new List<DialogDefinition>();
            goal204Dialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/21/1",
                "Dialog/Perse/Katherine_standard", "Scenarios/AdditionnalCharacters/Katherine", false));
            goal204Dialogs.Add(new DialogDefinition("Scenarios/Dialog/Perse/3/21/2",
                "Dialog/Perse/Schizo_standard", heroOfPersia.NamePath, true));
            CityDefenseConstructionEvent goal204Event = new CityDefenseConstructionEvent(66, CivilizationType.Perse, 6);
            ScenarioSwitch goal204 = new ScenarioSwitch(goal204Event, true, goal204Dialogs);
            // Only this last defense switch carries an ID; 6 makes executeCallbacks mark
            // AnnexGoals[1] with true.
            goal204.SetParticularID(6);
            step0.AddSingleGoal(goal204);

            //defeat condition
            step0.AddSingleDefeatCondition(new CivilizationWipedTrigger(CivilizationType.Perse, false, false, null));

            // restrictors
            step0.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(2)));
            // With the one added just above, the step carries four restrictors built on the values
            // 2, 16, 23 and 40.
            step0.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(16)));
            step0.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(23)));
            step0.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(40)));

            // step0 is the only step this scenario adds, registered after all its goals, its
            // defeat condition and its restrictors are attached.
            AddScenarioStep(step0);
        }

        /// <summary>
        /// Walks every ID in _accomplishedGoalsIDs on each call and acts on the values 1 to 6 set
        /// by SetParticularID in the constructor. Any other ID matches no case and is skipped,
        /// since the switch has no default.
        /// </summary>
        protected override void executeCallbacks(BoardRulesManager boardRulesManager)
        {

            foreach (int goalID in _accomplishedGoalsIDs)
            {
                switch (goalID)
                {
                    // Cases 1 and 2 act on the same annex goal, AnnexGoals[0], and differ only in
                    // the second argument to markGoalAsTerminated, false for ID 1 and true for ID
                    // 2.
                    case 1://schizo a découvert graecus
                        markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[0], false, boardRulesManager);
                        break;
                    case 2://vol du bouclier
                        markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[0], true, boardRulesManager);
                        break;
                    // ID 3 comes from goal022bis, the ownership trigger on region 66.
                    case 3: //destruction de sidonia
                        boardRulesManager.GetCityForRegion(66).Destroy();
                        break;
                    // ID 4 comes from goal002, the ownership trigger on region 27, the same region
                    // as the level, temple and composite goals of the first chain.
                    case 4://destruction de babylone
                        boardRulesManager.GetCityForRegion(27).Destroy();
                        break;
                    case 5:
                        // Egypt must still be a playing civilization when ID 5 is processed;
                        // otherwise a plain Exception stops the callback before the view moves or
                        // region 19 changes.
                        if (!boardRulesManager.BoardState.IsPlayingCivilization(CivilizationType.Egypte)) throw new Exception("[ScenarioPerse3_3]"
                            + " Egypt doesn't exist, but scenario goals just acted as if they do!");
                        // The view is centred on region 19, with 1 as the second argument, before
                        // that region changes hands.
                        boardRulesManager.SendRegionCentringCommandToVisual(19, 1);
                        // Any unit in region 19 is removed before the owner changes, so the region
                        // passes to Egypt empty. Region 19 is where tabberCommand was placed and
                        // was given to Persia at setup.
                        if (boardRulesManager.GetUnitForRegion(19) != null)
                        {
                            boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(19));
                        }
                        boardRulesManager.BoardState.UpdateOwner(19, CivilizationType.Egypte);
                        break;
                    // ID 6 comes from goal204, the last defense switch on region 66, and marks
                    // AnnexGoals[1] with true.
                    case 6://beating the scenario
                        markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[1], true, boardRulesManager);
                        break;
                }
            }
        }
    }
}

/*
 * These tests play whole board-game situations through the host's Game as a player would, then
 * check the rules state, the open windows and the log. Each test starts through FreeGame or Board.
 * They build a Game from the Empty scene plus all scenes, set the profile and locale, pass a
 * scenario to GameSingleton.StartScenario, and play frames until the first window of the game
 * shows. Input goes either as host commands through Run (mouse, click, drag, key, type, slide,
 * frames) or through Engine's pointer and button calls. Object names in those commands come from
 * Name, which numbers same-named GameObjects with the active ones first. Each test instance points
 * PRIREREN_DATA at its own temporary folder and deletes it in Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using PRIREREN.Enums;
using PRIREREN.Host;
using PRIREREN.Scenarii;
using UnityEngine;
using Xunit;

namespace PRIREREN.Tests
{
    /// <summary>
    /// The board screen (BoardGame): each job typed as a user would (mouse, drag on the objects the board creates, click on
    /// its windows). A game starts the way the Free game menu's Play or the tutorial offer start it: GameSingleton's
    /// CreateBoardRulesManager + StartScenario, which loads the BoardGame scene of the host.
    /// </summary>
    public class BoardTests : HostTest, IDisposable
    {
        /// <summary>
        /// A new GUID (32 hex digits, no hyphens) per instance, so each test's saves sit in a
        /// folder of their own under the temp path.
        /// </summary>
        private readonly string _data = Path.Combine(Path.GetTempPath(), "prireren-board-" + Guid.NewGuid().ToString("N"));

        public BoardTests()
        {
            // The variable is process-wide, so it is set first, ahead of ForgetSaves and of any
            // game start in the test.
            Environment.SetEnvironmentVariable("PRIREREN_DATA", _data);
            ProgramRun.ForgetSaves();
        }

        public void Dispose()
        {
            // leave the board as a level load does (OnDisable unsubscribes it from GameSingleton), then the data
            if (_game != null) Engine.LoadLevelNow("Empty", false);
            // The folder is removed after the level change above, recursively, and only when it
            // exists, since a test that never saved may not have created it.
            if (Directory.Exists(_data)) Directory.Delete(_data, true);
        }

        // ---------------------------------------------------------------- helpers

        /// <summary>
        /// A free game as the Free game menu's Play makes it (CarrouselSelectorGameManager: the human first, the others CPU; ScenarioTotale), with the setup
        /// applied before the board loads; played up to the human's first BeginTurnWindow, closed (or up to the strategic
        /// event or the end window that comes first).
        /// </summary>
        private void FreeGame(Action<BoardRulesManager> setup, params CivilizationType[] civs)
        {
            Board(rules =>
            {
                // The second Player argument is false only for a civilization equal to civs[0], so
                // the first one listed is the human; listing that civilization again would also
                // give false.
                foreach (CivilizationType civ in civs) rules.BoardState.AddPlayer(new Player(0, civ != civs[0], civ, string.Empty));
                Scenario scenario = new ScenarioTotale(Difficulty.Easy, rules);
                // setup runs after the scenario is built and before StartScenario, so its changes
                // to units, money or the current event are what the board loads with.
                if (setup != null) setup(rules);
                return scenario;
            });
            // Only a BeginTurnWindow is closed here; when an event preview, mission or end window
            // opened first, nothing is clicked. The assert then fails if another BeginTurnWindow
            // appeared after the click.
            if (Open<BeginTurnWindow>()) _game.Run("click <button>");
            Assert.False(Open<BeginTurnWindow>());
        }

        /// <summary>The host's game, then what the menus call to start a scenario: CreateBoardRulesManager, StartScenario.</summary>
        private void Board(Func<BoardRulesManager, Scenario> scenario, bool specialLocations = true)
        {
            // Empty is listed ahead of the game's scenes so Dispose can load it to leave the
            // board.
            _game = new Game(new[] { new SceneSpec("Empty") }.Concat(Scenes.All));
            _game.Start();
            // the logic tests' boards (LogicBoard.Plug) stay subscribed to the singleton
            typeof(GameSingleton).GetField("FightAutoSolved", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(GameSingleton.Instance, null);
            SaveManager.Instance.SetProfileName("Tester");
            GameSingleton.Instance.SetLocale(GameSingleton.Instance.GetDefaultLocale());
            GameSingleton.Instance.StartScenario(scenario(GameSingleton.Instance.CreateBoardRulesManager(specialLocations, Difficulty.Easy)));
            // Up to 200 frames for whichever comes first: turn start, strategic event preview,
            // mission intro or end window; one more frame is then played.
            Until(() => Open<BeginTurnWindow>() || Open<EventPreviewWindow>() || Open<EnteringMissionWindow>() || Open<EndWindow>(), 200);
            _game.Frames(1);
        }

        private string Run(params string[] commands)
        {
            // Only the last command's output is returned; with no commands it is the empty string.
            string output = "";
            foreach (string c in commands) output = _game.Run(c);
            return output;
        }

        private static string Text(LocalizationID id) { return LocalizationManager.Instance.GetString(id); }

        private static string Text(string key) { return LocalizationManager.Instance.GetString(key); }

        private bool Shows(string caption)
        {
            return _game.Controls.Any(c => c.Caption == caption);
        }

        /// <summary>The texture coordinate of the middle of the region's rectangle on the board (MapInfo's regions).</summary>
        private static Vector2 Point(int region)
        {
            // The region's pixel rectangle on a 1024 by 512 texture becomes a (u, v) centre, with
            // v flipped. Example: topLeft (100, 50) and bottomRight (199, 149) give u = (100 + 199
            // + 1) / 2 / 1024 ≈ 0.146 and v = 1 − (50 + 149 + 1) / 2 / 512 ≈ 0.805.
            MapInfo.Rect2D r = MapInfo.Instance.GetTextureRect(region);
            return new Vector2((r.topLeft.x + r.bottomRight.x + 1f) / 2f / 1024f, 1f - (r.topLeft.y + r.bottomRight.y + 1f) / 2f / 512f);
        }

        private static string UV(int region)
        {
            Vector2 p = Point(region);
            // The invariant culture keeps a dot as the decimal separator whatever the machine's
            // locale, so the drag and mouse commands receive the numbers in one fixed form.
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} {1}", p.x, p.y);
        }

        /// <summary>The host's name for the object of that visual: its GameObject's name, #k among those of that name.</summary>
        private string Name(Component visual)
        {
            string name = visual.gameObject.name;
            // Same-named objects are ordered active first, and the index is 1-based: the second
            // active object of a name gets #2. An object missing from the list would get #0.
            List<GameObject> same = Engine.GameObjects.Where(o => o.name == name).OrderBy(o => o.activeInHierarchy ? 0 : 1).ToList();
            return name + "#" + (same.IndexOf(visual.gameObject) + 1);
        }

        private string Name(Unit unit)
        {
            // When several visuals show the unit, the last one found is named; Last throws
            // InvalidOperationException when none does.
            return Name(UnityEngine.Object.FindObjectsOfType(typeof(UnitVisual)).Cast<UnitVisual>().Last(v => v.Unit == unit));
        }

        private string CityAt(int region)
        {
            // The city's visual is found the same way: the last CityVisual showing the city of
            // that region, and Last throws when there is none.
            City city = Rules.GetCityForRegion(region);
            return Name(UnityEngine.Object.FindObjectsOfType(typeof(CityVisual)).Cast<CityVisual>().Last(v => v.City == city));
        }

        /// <summary>The visual being placed (a split, recruit or bought general following the pointer).</summary>
        private string Moving()
        {
            // Only the visual with drop data set is following the pointer; between placements none
            // is, and Last throws.
            return Name(UnityEngine.Object.FindObjectsOfType(typeof(UnitVisual)).Cast<UnitVisual>().Last(v => v.CurrentDropData != null));
        }

        /// <summary>Plays frames while trophy windows show (each shows for 3 s, over the other windows).</summary>
        private void TrophiesShown()
        {
            // The window is matched by type name; the wait ends as soon as none is found, or fails
            // after 1000 frames.
            Until(() => !UnityEngine.Object.FindObjectsOfType(typeof(PRIRERENWindow)).Any(w => w.GetType().Name == "TrophyUnlockedWindow"), 1000);
        }

        // ---------------------------------------------------------------- jobs

        [Fact]
        public void AnArmyMovesWhereItCanReachSplitsMergesAndTheCameraFollows()
        {
            FreeGame(null, CivilizationType.Grece, CivilizationType.Rome);
            Unit hero = Rules.GetHeroUnitForPlayer(Rules.GetCurrentPlayer());
            // Greece's hero starts in region 41; the overlay and move checks below are relative to
            // it.
            Assert.Equal(41, Rules.GetRegionForUnit(hero));

            // while it is dragged over Egypt, its reachable regions show, Egypt as refused; dropped there, it goes back
            BoardGameManager board = UnityEngine.Object.FindObjectOfType(typeof(BoardGameManager)) as BoardGameManager;
            // The overlay is read by reflection from BoardVisual's private field, a map from
            // region number to the colour drawn on it.
            Dictionary<int, Color> overlay = (Dictionary<int, Color>)typeof(BoardVisual).GetField("_regionsToDraw", BindingFlags.NonPublic | BindingFlags.Instance)
                .GetValue(UnityEngine.Object.FindObjectOfType(typeof(BoardVisual)));
            // The press lands on the centre of the hero's object; the frame after it lets the
            // board start the drag before the pointer moves onto region 70.
            Engine.SetPointer(_game.Find(Name(hero)), new Vector2(0.5f, 0.5f));
            Engine.MouseDown();
            _game.Frames(1);
            Engine.SetPointer(_game.Find("Board"), Point(70));
            _game.Frames(2);
            // Region 41 is coloured as the source, the neighbour 7 as reachable and 70 as refused.
            Assert.Equal(board.SourceColor, overlay[41]);
            Assert.Equal(board.ValidDestinationColor, overlay[7]);
            Assert.Equal(board.InvalidDestinationColor, overlay[70]);
            Engine.MouseUp();
            _game.Frames(2);
            Assert.Equal(41, Rules.GetRegionForUnit(hero));
            // Dropped on a refused region, the hero stays in 41 and the log gives the reason.
            Assert.Contains("region 70 is not a neighbour of region 41", string.Join("\n", _game.Log));

            // the scout split from the bottom bar and dropped on Delphi (7); the hero moves to Epirus (10); the scout joins it
            Run("mouse " + Name(hero), "click [SubUnits/Portraits/Grece/Eclaireur]", "click <button>#2");
            // Moving() names the split-off scout that follows the pointer, which is then dropped
            // on Delphi.
            Run("drag " + Moving() + " Board " + UV(7), "frames 15");
            // After the split, Delphi's unit holds only the scout and the hero's army keeps only
            // the hero.
            Unit scout = Rules.GetUnitForRegion(7);
            Assert.IsType<SubUnits.Eclaireur>(Assert.Single(scout.SubUnits));
            Assert.IsType<SubUnits.Hero>(Assert.Single(hero.SubUnits));
            Run("drag " + Name(hero) + " Board " + UV(10), "frames 15");
            Assert.Equal(10, Rules.GetRegionForUnit(hero));
            Run("drag " + Name(scout) + " Board " + UV(10), "frames 15");
            Assert.Equal(2, hero.SubUnits.Count);
            // Once merged into the hero's army, the scout's old unit is no longer referenced by
            // the board.
            Assert.False(Rules.BoardState.IsReferencedUnit(scout));

            // a double click on the army recentres the camera on it; the arrow keys move it
            BoardCameraController camera = Camera.main.GetComponent<BoardCameraController>();
            Vector3 army = _game.Find(Name(hero)).transform.position;
            // Two mouse commands in a row make the double click; 60 frames let the camera settle
            // within 0.1 of the army.
            Run("mouse " + Name(hero), "mouse " + Name(hero), "frames 60");
            Assert.True((camera.RealLookAt - army).magnitude < 0.1f, camera.RealLookAt + " " + army);
            // Two left key presses should move the look-at point more than 0.2 toward lower x than
            // the army.
            Run("key left", "key left", "frames 30");
            Assert.True(camera.RealLookAt.x < army.x - 0.2f, camera.RealLookAt + " " + army);
            NoException();
        }

        /// <summary>Leaves a single priest in the barbarian army of that region (as ScenarioRome1_1 does at Alexandria).</summary>
        private static void OnePriestAt(BoardRulesManager rules, int region)
        {
            // Sub-units are removed from index 0 until none remain, then one barbarian priest is
            // added. The unit itself stays on the board, so tests can still compare against that
            // object.
            Unit barbarians = rules.GetUnitForRegion(region);
            while (barbarians.SubUnits.Count > 0) barbarians.RemoveSubUnit(barbarians.SubUnits[0]);
            barbarians.AddSubUnit(new SubUnits.Pretre(CivilizationType.Barbare));
        }

        [Fact]
        public void MovingOntoAnEnemyOffersEscapeOrAnAutoFightWhoseResultTheBoardApplies()
        {
            FreeGame(r => OnePriestAt(r, 26), CivilizationType.Grece, CivilizationType.Rome);
            Unit hero = Rules.GetHeroUnitForPlayer(Rules.GetCurrentPlayer());
            Unit barbarians = Rules.GetUnitForRegion(26);

            // Dropping on region 26, held by the lone priest, opens the pre-fight window; Escape
            // leaves both armies as they were.
            Run("drag " + Name(hero) + " Board " + UV(26), "frames 15");
            Assert.True(Open<BeforeFightingWindow>());
            Run("click <EscapeButton>", "frames 15");
            Assert.False(Open<BeforeFightingWindow>());
            Assert.Equal(41, Rules.GetRegionForUnit(hero));
            Assert.Same(barbarians, Rules.GetUnitForRegion(26));

            // Auto settles the fight at once. The priest's army leaves the board, the hero stands
            // in 26 and the region becomes Greek.
            Run("drag " + Name(hero) + " Board " + UV(26), "frames 15", "click <AutoButton>", "frames 15");
            Assert.True(Open<FightingResultWindow>());
            Assert.False(Rules.BoardState.IsReferencedUnit(barbarians));
            Assert.Equal(26, Rules.GetRegionForUnit(hero));
            Assert.Equal(CivilizationType.Grece, Rules.BoardState.OwnerForRegion(26).Civilization);
            Assert.True(Shows(Text(LocalizationID.FIGHTWINDOW_VICTORY)));
            TrophiesShown();
            Run("click <button>", "frames 30");
            Assert.False(Open<FightingResultWindow>(), _game.Print());
            Assert.Equal(0, (UnityEngine.Object.FindObjectOfType(typeof(BoardGameManager)) as BoardGameManager).PlayAuthorizations);
            NoException();
        }

        [Fact]
        public void AttackingStartsThePuzzleFightOfTheTwoArmies()
        {
            FreeGame(null, CivilizationType.Grece, CivilizationType.Rome);
            Unit hero = Rules.GetHeroUnitForPlayer(Rules.GetCurrentPlayer());
            Unit barbarians = Rules.GetUnitForRegion(26);

            // Attack leaves the board for the PuzzleGame scene, with the hero as attacker and the
            // barbarians as defender; the board manager goes with its scene.
            Run("drag " + Name(hero) + " Board " + UV(26), "click <AttackButton>");
            Assert.Equal("PuzzleGame", Application.loadedLevelName);
            RuleManagers.FightingRuleManager fight = Assert.IsType<RuleManagers.FightingRuleManager>(GameSingleton.Instance.PuzzleRuleManager);
            Assert.Same(hero, fight.Attacker);
            Assert.Same(barbarians, fight.Defender);
            Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(BoardGameManager)));
            NoException();
        }

        [Fact]
        public void YourCityUpgradesBuildsDefendsAndRecruitsWhatYouCanAfford()
        {
            // A free game's player starts with 280 here, so the extra 5000 gives the 5280
            // asserted.
            FreeGame(r => r.BoardState.Players[0].Finances.EarnMoneyFromEvent(5000), CivilizationType.Grece, CivilizationType.Rome);
            Player you = Rules.GetCurrentPlayer();
            City city = Rules.GetCityForRegion(41);
            Assert.Equal(5280, you.CurrentMoney);

            // Two upgrades take the city from level 1 to 3 for 3000 in all (5280 to 2280).
            Run("mouse " + CityAt(41), "click " + Text(LocalizationID.CityUpgradeButton), "click <BuyButton>", "frames 20");
            Run("mouse " + CityAt(41), "click " + Text(LocalizationID.CityUpgradeButton), "click <BuyButton>", "frames 20");
            Assert.Equal(3, city.Level);
            Assert.Equal(2280, you.CurrentMoney);
            Run("mouse " + CityAt(41), "click " + Text(LocalizationID.CityBuildings), "click <BuyButton>");
            TrophiesShown();
            Assert.True(city.GetBuildingPresence(BuildingType.Caserne));
            Run("click " + Text(LocalizationID.DefenseUpgradeButton), "click <BuyButton>", "frames 20");
            // The barracks and the first defence level together cost 1050 (2280 to 1230).
            Assert.Equal(1, city.DefenseLevel);
            Assert.Equal(1230, you.CurrentMoney);

            // one infantry recruited, dropped on Delphi
            Run("mouse " + CityAt(41), "click " + Text(LocalizationID.RecruitButton), "click [SubUnits/Portraits_thumbs/Grece/Infanterie]", "click <BuyButton>");
            Run("drag " + Moving() + " Board " + UV(7));
            TrophiesShown();
            Assert.IsType<SubUnits.Infanterie>(Assert.Single(Rules.GetUnitForRegion(7).SubUnits));
            // The recruited infantry cost 430 (1230 to 800).
            Assert.Equal(800, you.CurrentMoney);

            // the next building and the last level cost more than what is left: no buy button
            Run("mouse " + CityAt(41), "click " + Text(LocalizationID.CityBuildings));
            // With 800 left, neither window offers a buy button, since the next building and the
            // last level cost more.
            Assert.False(Shows("<BuyButton>"));
            Run("click " + Text(LocalizationID.CityUpgradeButton));
            Assert.False(Shows("<BuyButton>"));
            NoException();
        }

        [Fact]
        public void AnEmptyCitySiteWhereYourHeroStandsGetsACityFromItsRegionWindow()
        {
            FreeGame(r =>
            {
                // Region 26's barbarians are removed so the hero walks in without a fight, and 500
                // more pays for the city.
                r.BoardState.RemoveUnit(r.GetUnitForRegion(26));
                r.BoardState.Players[0].Finances.EarnMoneyFromEvent(500);
            }, CivilizationType.Grece, CivilizationType.Rome);
            Unit hero = Rules.GetHeroUnitForPlayer(Rules.GetCurrentPlayer());
            Run("drag " + Name(hero) + " Board " + UV(26), "frames 15");
            Assert.Equal(26, Rules.GetRegionForUnit(hero));
            Assert.Equal(0, Rules.GetCityForRegion(26).Level);

            Run("mouse Board " + UV(26));
            Assert.True(Open<RegionWindow>());
            Run("click <ConstructButton>", "frames 20");
            Assert.False(Open<RegionWindow>());
            Assert.Equal(1, Rules.GetCityForRegion(26).Level);
            // 280 + 500 − 500: building the city cost 500, and the site goes from level 0 to 1.
            Assert.Equal(280, Rules.GetCurrentPlayer().CurrentMoney);
            Assert.NotNull(_game.Find(CityAt(26)));
            NoException();
        }

        [Fact]
        public void YourVDLMSellsAGeneralPlacedWhereDroppedAndTradesItems()
        {
            FreeGame(r => r.BoardState.Players[0].Finances.EarnMoneyFromEvent(5000), CivilizationType.Grece, CivilizationType.Rome);
            Player you = Rules.GetCurrentPlayer();
            // The VDLM bought from is the one at region 6, and the bought general is placed on
            // region 6 too.
            VDLM vdlm = Rules.GetVDLMForRegion(6);
            SubUnits.Personnage hero = Rules.GetHeroForPlayer(you);

            // Grece's VDLM is the fourth visual (Rome, Carthage, Egypte, Grece, Perse); its first general goes to Argolis (6)
            Run("mouse VDLM3(Clone)");
            Assert.True(Open<VDLMWindow>());
            Run("click <BuyButton>");
            Run("drag " + Moving() + " Board " + UV(6), "frames 15");
            Assert.IsType<SubUnits.General0>(Assert.Single(Rules.GetUnitForRegion(6).SubUnits));
            // The general costs 1500, leaving 3780, the base of the item sums below.
            Assert.Equal(5280 - 1500, you.CurrentMoney);

            // the hero buys the last item of the shop, then sells it back
            Run("mouse VDLM3(Clone)", "click " + Text(LocalizationID.ID_VDLM_WINDOW_ITEMS_SECTION_BUTTON));
            // The shop's last item moves to the hero on buying and back to the shop on selling;
            // money falls by BuyCost and then rises by SellCost.
            Items.Item item = vdlm.Inventory.Last();
            Run("click [items/" + item.ItemID + "]", "click <BuyButton>");
            Assert.True(hero.HasItem(item));
            Assert.DoesNotContain(item, vdlm.Inventory);
            Assert.Equal(3780 - item.BuyCost, you.CurrentMoney);
            Run("click [items/" + item.ItemID + "]", "click <SellButton>");
            Assert.False(hero.HasItem(item));
            Assert.Contains(item, vdlm.Inventory);
            Assert.Equal(3780 - item.BuyCost + item.SellCost, you.CurrentMoney);
            NoException();
        }

        [Fact]
        public void SpecialLocationsFightTheirMonsterOrStartTheSearchPuzzleAndGiveTheReward()
        {
            // Rome plays first here; Latium's monster is left with 1 hit point so that Auto wins.
            FreeGame(r => r.GetUnitForRegion(23).SubUnits[0].HitPoints = 1, CivilizationType.Rome, CivilizationType.Grece);
            Player you = Rules.GetCurrentPlayer();
            Unit hero = Rules.GetHeroUnitForPlayer(you);

            // the scout, split off, discovers the search site of Gallia Cisalpina (13)
            Run("mouse " + Name(hero), "click [SubUnits/Portraits/Rome/Eclaireur]", "click <button>#2");
            // Dropping the split-off scout on region 13 discovers its search site; the button
            // click closes that window.
            Run("drag " + Moving() + " Board " + UV(13), "frames 15");
            Assert.True(Open<SpecialLocationWindow>());
            Run("click <button>");

            // the (wounded) monster of Latium (23): Auto, the fight result, the monster's gold and item won
            Run("drag " + Name(hero) + " Board " + UV(23), "frames 15");
            Assert.True(Open<SpecialLocationWindow>());
            Run("click <AutoButton>", "frames 15");
            Assert.True(Open<FightingResultWindow>());
            Assert.True(Shows(Text(LocalizationID.FIGHTWINDOW_VICTORY)));
            Assert.Equal(23, Rules.GetRegionForUnit(hero));
            Assert.True(hero.GetPersonnage().HasItemID(MapInfo.Instance.GetItemIDForSpecialLocation(23)));
            Assert.Equal(280 + MapInfo.Instance.GetMoneyForSpecialLocation(23), you.CurrentMoney);
            TrophiesShown();
            Run("click <button>", "frames 5");

            // back at the scout's site: Search starts the search puzzle; nine keys found there bring its gold
            Run("mouse Board " + UV(13), "click " + Text(LocalizationID.SupposedLocationLootButton));
            // Search from the site's window leaves the board for the PuzzleGame scene with a
            // search puzzle.
            Assert.Equal("PuzzleGame", Application.loadedLevelName);
            RuleManagers.SearchRuleManager search = Assert.IsType<RuleManagers.SearchRuleManager>(GameSingleton.Instance.PuzzleRuleManager);
            ((RuleManagers.SearchRuleManager.SearchPuzzleResult)search.Result).EarnedKeys = 9;
            // Nine keys are written into the result before EndPuzzle. The test then waits up to
            // 100 frames for the board and its special-location window to return.
            search.EndPuzzle();
            Until(() => Application.loadedLevelName == "BoardGame" && Open<SpecialLocationWindow>(), 100);
            // Money is 280 plus both sites' gold, and site 13 is left empty.
            Assert.Equal(280 + MapInfo.Instance.GetMoneyForSpecialLocation(23) + MapInfo.Instance.GetMoneyForSpecialLocation(13), you.CurrentMoney);
            Assert.True(Rules.BoardState.IsSpecialLocationEmpty(13));
            NoException();
        }

        [Fact]
        public void AStrategicEventShowsAtTurnStartItsPuzzleThenItsResultAndItsGold()
        {
            // the Economy event 34 pulled for this turn, as the scenarios' EventInsertionAtTurnVariator does
            FreeGame(r => r.CurrentEvent = StrategicEventInfo.Instance.GetEvent(34), CivilizationType.Grece, CivilizationType.Rome);
            Player you = Rules.GetCurrentPlayer();
            Assert.True(Open<EventPreviewWindow>());
            Assert.True(Shows(Text("Events/34/Name")));
            int money = you.CurrentMoney;

            Run("click " + Text(LocalizationID.DefiButton));
            Assert.Equal("PuzzleGame", Application.loadedLevelName);
            RuleManagers.EventRuleManager challenge = Assert.IsType<RuleManagers.EventRuleManager>(GameSingleton.Instance.PuzzleRuleManager);
            // The first two gauges of the challenge are filled to capacity, then the puzzle ends.
            // Money is read before the challenge, so the 1500 (500 × 3) asserted below is what the
            // event result added.
            foreach (RuleManagers.EventGauge gauge in challenge.GaugeContainer.Values.Take(2)) gauge.Fill(gauge.Capacity);
            challenge.EndPuzzle();
            Until(() => Application.loadedLevelName == "BoardGame" && Open<EventResultWindow>(), 200);
            Assert.Equal(money + 500 * 3, you.CurrentMoney);

            Run("click <button>");
            Until(Open<BeginTurnWindow>, 200);
            NoException();
        }

        [Fact]
        public void DoubleClicksShowTheHeroGeneralSubUnitShipAndItemValues()
        {
            FreeGame(r =>
            {
                // Before the board loads, item 37 goes into Greece's hero inventory, a general's
                // army goes to Delphi (7), and a ship with one infantry goes to region 50.
                r.BoardState.HeroesRefList[CivilizationType.Grece].InsertItemInInventory(ItemsInfo.Instance.GetItemFromID(37));
                Army general = new Army("general", CivilizationType.Grece);
                general.AddSubUnit(new SubUnits.General0(CivilizationType.Grece));
                r.BoardState.AddUnit(general, 7);
                Ship ship = new Ship("ship", CivilizationType.Grece);
                ship.AddSubUnit(new SubUnits.Infanterie(CivilizationType.Grece));
                r.BoardState.AddUnit(ship, 50);
            }, CivilizationType.Grece, CivilizationType.Rome);
            Unit army = Rules.GetHeroUnitForPlayer(Rules.GetCurrentPlayer());
            SubUnits.Hero hero = (SubUnits.Hero)army.GetPersonnage();
            Items.Item item = ItemsInfo.Instance.GetItemFromID(37);

            // the left bar's hero portrait, twice (the first click also shows the army in the bottom bar, drawn first)
            Run("click [SubUnits/Portraits/Grece/Hero]", "click [SubUnits/Portraits/Grece/Hero]#2");
            Assert.True(Open<HeroWindow>());
            Assert.True(Shows(hero.Name) && Shows(hero.RealMaxHitPoints.ToString()));
            // Two clicks on the same item portrait open its description; the two button clicks
            // close that window and then the hero window.
            Run("click [items/37]", "click [items/37]");
            Assert.True(Open<ItemDescriptionWindow>());
            Assert.True(Shows(item.ItemName) && Shows(item.ItemDescription));
            Run("click <button>", "click <button>");
            Assert.False(Open<ItemDescriptionWindow>() || Open<HeroWindow>());

            // the scout of the army shown in the bottom bar
            SubUnit scout = army.SubUnits.First(su => su is SubUnits.Eclaireur);
            // Two clicks on the scout's portrait in the bottom bar open its sub-unit window.
            Run("click [SubUnits/Portraits/Grece/Eclaireur]", "click [SubUnits/Portraits/Grece/Eclaireur]");
            Assert.True(Open<SubUnitWindow>());
            Assert.True(Shows(scout.Name) && Shows(scout.Description));
            Run("click <button>");

            SubUnits.General general0 = (SubUnits.General)Rules.GetUnitForRegion(7).SubUnits[0];
            Run("click [SubUnits/Portraits/Grece/General0]", "click [SubUnits/Portraits/Grece/General0]#2");
            Assert.True(Open<GeneralWindow>());
            Assert.True(Shows(general0.Name) && Shows(general0.RealMaxHitPoints.ToString()));
            Run("click <button>");

            Ship ship = (Ship)Rules.GetUnitForRegion(50);
            // The ship's portrait has a _grayscale name once its movement points are spent, so the
            // control clicked depends on MovementPoints.
            Run("mouse " + Name(ship), "click [SubUnits/Portraits/Grece/Bateau" + (ship.MovementPoints > 0 ? "]" : "_grayscale]"));
            Assert.True(Open<ShipWindow>());
            Assert.True(Shows(ship.Name) && Shows(ship.HitPoints.ToString()) && Shows(ship.MovementPoints + "/" + ship.MaxMovementPoints));
            NoException();
        }

        [Fact]
        public void EndingTheTurnPlaysTheCPUTurnThenShowsYourIncomesAndAutosaves()
        {
            // Random events are turned off so that no event window comes before the next
            // BeginTurnWindow.
            FreeGame(r => r.RandomEventsEnabled = false, CivilizationType.Grece, CivilizationType.Rome);
            // Log lines from before the turn ends are skipped, so only Rome's CPU turn and the new
            // turn are searched.
            int logged = _game.Log.Count;
            Run("click <button>");
            Assert.Equal(CivilizationType.Rome, Rules.GetCurrentPlayer().Civilization);
            // Up to 1500 frames for Rome's CPU turn and then Greece's turn-2 window.
            Until(Open<BeginTurnWindow>, 1500);
            Run("frames 2");
            Assert.Equal(CivilizationType.Grece, Rules.GetCurrentPlayer().Civilization);
            Assert.Equal(2, Rules.GetCurrentTurn());
            List<string> turn = _game.Log.Skip(logged).ToList();
            Assert.Contains("DoTurn , turn: 1 for Rome", turn);
            Assert.Contains("[BoardRulesManager] call to MoveUnit", turn);
            Assert.True(Shows(Text(LocalizationID.Turn) + " 2"));
            Assert.True(Shows(Rules.GetCurrentPlayer().Finances.Incomes.ToString()));
            // An autosave header must exist for turn 2 with Greece playing.
            Assert.Contains(SaveManager.Instance.GetAllID().Select(id => SaveManager.Instance.GetSaveHeaderFromIndex(id)),
                h => h.AutoSave && h.TurnNumber == 2 && h.PlayingCiv == CivilizationType.Grece);
            NoException();
        }

        [Fact]
        public void ACPUArmyAttackingYoursOpensTheFightWindowForYou()
        {
            FreeGame(r =>
            {
                Army legion = new Army("legion", CivilizationType.Rome);
                // Three Roman infantry are put at Delphi.
                for (int i = 0; i < 3; i++) legion.AddSubUnit(new SubUnits.Infanterie(CivilizationType.Rome));
                r.BoardState.AddUnit(legion, 7);
            }, CivilizationType.Grece, CivilizationType.Rome);
            Unit legion = Rules.GetUnitForRegion(7);
            Unit hero = Rules.GetHeroUnitForPlayer(Rules.GetCurrentPlayer());
            // Ending Greece's turn makes Rome current; the legion's move onto 41 is then made
            // directly through the rules.
            Run("click <button>");

            // Rome's move onto the hero's capital, as its TopCPUController makes it
            Assert.True(Rules.MoveUnit(legion, 41));
            Run("frames 5");
            Assert.True(Open<BeforeFightingWindow>());
            Run("frames 15", "click <AutoButton>", "frames 15");
            Assert.True(Open<FightingResultWindow>());
            // Whichever side wins, the legion, the hero and the legion standing in 41 cannot all
            // remain.
            Assert.False(Rules.BoardState.IsReferencedUnit(legion) && Rules.BoardState.IsReferencedUnit(hero) && Rules.GetRegionForUnit(legion) == 41);
            NoException();
        }

        [Fact]
        public void TheTutorialTalksRefusesWhatItDoesNotTeachYetWithAWarningAndPraisesTheLesson()
        {
            // what the first-play offer's Yes calls
            Board(rules => new ScenarioRome1_1(Difficulty.Easy, rules), false);
            // specialLocations is false for the tutorial, and its mission window opens first.
            Assert.True(Open<EnteringMissionWindow>());
            Assert.True(Shows(Text("Scenarios/Rome/1/Title")));
            Run("click <button>", "frames 5");
            Assert.Contains(Text("Scenarios/Dialog/Rome/1/1/1"), Dialogs());

            // the city is not the lesson yet: refused with Ploucus's warning, no city window
            Run("mouse " + CityAt(18));
            Assert.False(Open<CityWindow>());
            // The refusal ends with the lesson's goal text.
            Assert.Contains(Dialogs(), t => t.EndsWith(Text("Scenarios/Goal/Rome/1/1")));

            // selecting the army in Rome is
            Run("mouse " + Name(Rules.GetHeroUnitForPlayer(Rules.GetCurrentPlayer())));
            Assert.True(Open<DialogWindow>());
            Assert.True(Shows("[SubUnits/Portraits/Rome/Hero]"));
            Assert.Contains(Text("Scenarios/Dialog/Rome/1/2/1"), Dialogs());
            NoException();
        }

        [Fact]
        public void AScenarioNotifiesTheDispensableGoalYouReach()
        {
            // Greece 1: hiring Miltiades, the first general of the Greek VDLM, is its first optional goal
            Board(rules =>
            {
                Scenario scenario = new ScenarioGrece2_1(Difficulty.Easy, rules);
                // The 5000 is added after the scenario is built, on top of whatever money the
                // scenario gave Greece.
                rules.BoardState.PlayerForCivilization(CivilizationType.Grece).Finances.EarnMoneyFromEvent(5000);
                return scenario;
            });
            Run("click <button>", "frames 5");
            Dialogs();
            Run("mouse VDLM3(Clone)", "click <BuyButton>");
            Run("drag " + Moving() + " Board " + UV(6), "frames 30");
            Dialogs();
            Until(Open<DispensableGoalsNotificationWindow>, 30);
            Run("frames 2");
            Assert.True(Shows(Text(LocalizationID.PendingGoalCompleted)));
            Assert.True(ScenariiManager.Instance.Scenario.GetAnnexGoalsLabelForDisplay()[0].Key.Key);
            Until(() => !Open<DispensableGoalsNotificationWindow>(), 300);
            NoException();
        }

        [Fact]
        public void TakingTheLastRegionWinsAFreeGame()
        {
            FreeGame(r =>
            {
                // ToList takes a copy first, so removing units does not change the sequence being
                // walked.
                foreach (Unit unit in r.BoardState.Units.Where(u => u.Civilization == CivilizationType.Barbare || u is MonsterUnit).ToList()) r.BoardState.RemoveUnit(unit);
                // Every region but Rome's 18 goes to Greece; with that one left, no victory window
                // may show.
                for (int region = 1; region <= MapInfo.Instance.RegionCount; region++)
                    if (region != 18) r.BoardState.UpdateOwner(region, CivilizationType.Grece);
            }, CivilizationType.Grece, CivilizationType.Rome);
            Run("frames 10");
            Assert.False(Open<CapitalsVictoryWindow>());

            // Rome falls with its last army: its empire ends, then the game is won
            Rules.BoardState.RemoveUnit(Rules.GetUnitForRegion(18));
            // With its last army gone and its region 18 taken, Rome is the civilization whose end
            // is expected.
            Rules.BoardState.UpdateOwner(18, CivilizationType.Grece);
            // Rome's destruction window comes first; the victory window only follows once it is
            // closed.
            Until(Open<CivilizationDestructionWindow>, 10);
            TrophiesShown();
            Run("frames 2", "click <button>");
            Until(Open<CapitalsVictoryWindow>, 100);
            NoException();
        }

        [Fact]
        public void LosingYourCapitalWithoutAHeroEndsYourEmpireAndTheGame()
        {
            FreeGame(r =>
            {
                // Greece's hero army is removed, so Athens (41) has no defender when the legion
                // arrives.
                r.BoardState.RemoveUnit(r.GetHeroUnitForPlayer(r.BoardState.Players[0]));
                Army legion = new Army("legion", CivilizationType.Rome);
                legion.AddSubUnit(new SubUnits.Infanterie(CivilizationType.Rome));
                r.BoardState.AddUnit(legion, 7);
            }, CivilizationType.Grece, CivilizationType.Rome);
            Unit legion = Rules.GetUnitForRegion(7);
            // Ending the turn makes Rome current; the legion then takes the empty capital directly
            // through the rules.
            Run("click <button>");

            // Rome's move into the empty Athens, as its TopCPUController makes it
            Assert.True(Rules.MoveUnit(legion, 41));
            Until(Open<CivilizationDestructionWindow>, 100);
            // Greece counts as no longer playing before its defeat window is reached.
            Assert.False(Rules.BoardState.IsPlayingCivilization(CivilizationType.Grece));
            Run("frames 2", "click <button>");
            Until(Open<HumanPlayerDefeatWindow>, 100);
            NoException();
        }

        [Fact]
        public void TheInGameMenuSavesLoadsOpensTheOptionsAndGoesBackToTheTitle()
        {
            FreeGame(null, CivilizationType.Grece, CivilizationType.Rome);
            Unit hero = Rules.GetHeroUnitForPlayer(Rules.GetCurrentPlayer());

            // save into a new slot
            Run("click <Laurier>");
            Assert.True(Open<UserMenuWindow>());
            // Single requires exactly one save that is not an autosave, and that it was made with
            // Greece playing.
            Run("click <SaveButton>", "click <SaveButton>");
            SaveHeader saved = SaveManager.Instance.GetAllID().Select(id => SaveManager.Instance.GetSaveHeaderFromIndex(id)).Single(h => !h.AutoSave);
            Assert.Equal(CivilizationType.Grece, saved.PlayingCiv);

            // the hero moves; Escape, Load, that slot, Play: the board as saved
            Run("drag " + Name(hero) + " Board " + UV(7), "frames 15");
            Assert.Equal(7, Rules.GetRegionForUnit(hero));
            Run("key Escape", "click <ChargeButton>#2");
            Assert.True(Open<SaveLoadWindow>());
            Run("click <SaveClickableZone>#2", "click <SaveButton>", "frames 30");
            Unit loaded = Rules.GetHeroUnitForPlayer(Rules.GetCurrentPlayer());
            // Loading rebuilds the units, so the hero is a new object, back in 41 where it was
            // saved, with a visual the host can find.
            Assert.NotSame(hero, loaded);
            Assert.Equal(41, Rules.GetRegionForUnit(loaded));
            Assert.NotNull(_game.Find(Name(loaded)));

            // the options
            Run("click <Laurier>", "click <ChargeButton>");
            Assert.True(Open<ParametersWindow>());
            // Slider 0 set to 0.5 is read back as the music volume.
            Run("slide 0 0.5");
            Assert.Equal(0.5f, SaveManager.Instance.MusicVolume);
            Run("click <button>");
            Assert.False(Open<ParametersWindow>());

            // back to the title, once confirmed
            Run("click <Laurier>", "click <QuitButton>", "click " + Text(LocalizationID.yesAnswerMessage));
            // After the yes answer, the main menu scene is loaded and the board manager is gone.
            Assert.Equal(GameSingleton.Instance.MainMenuName, Application.loadedLevelName);
            Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(BoardGameManager)));
            NoException();
        }

        [Fact]
        public void CheatCodesTypedOnTheBoardDoWhatTheirBranchesDo()
        {
            FreeGame(null, CivilizationType.Grece, CivilizationType.Rome);
            Player you = Rules.GetCurrentPlayer();
            Func<int> owned = () => Rules.BoardState.RegionCountForPlayer(you);
            Func<List<SubUnit>> yours = () => Rules.BoardState.Units.Where(u => u.Civilization == CivilizationType.Grece).SelectMany(u => u.SubUnits).ToList();

            Run("type zeushelpme");
            // From the 280 a free game starts with, zeushelpme adds 5000.
            Assert.Equal(5280, you.CurrentMoney);

            Run("type givemefive");
            // givemefive adds five regions to the single one owned at the start.
            Assert.Equal(1 + 5, owned());

            Run("type fromhell", "frames 30");
            Assert.Contains(yours(), su => su is SubUnits.Mythique);

            int count = yours().Count;
            Run("type harvestfest", "frames 30");
            // harvestfest removes exactly one of your sub-units and leaves every remaining one
            // with at least one movement point.
            Assert.Equal(count - 1, yours().Count);
            Assert.All(yours(), su => Assert.True(su.MovementPoints >= 1));

            int capital = Rules.GetCapitalForCivilization(CivilizationType.Grece);
            Run("type totalrecall", "frames 30");
            // totalrecall gathers at most five of your sub-units in the capital: with 8 in all the
            // capital holds 5, and with 3 it holds 3.
            Assert.Equal(Math.Min(5, yours().Count), Rules.GetUnitForRegion(capital).SubUnits.Count);

            Run("type killthemall", "frames 30");
            Assert.DoesNotContain(Rules.BoardState.Units, u => u.Civilization == CivilizationType.Rome);

            // a game of life on the map: a land region with 3 owned neighbours is taken, one of yours with fewer than 2 or more
            // than 3 is lost (and your empire with it when that was your capital and your hero stood there)
            List<int> land = Enumerable.Range(1, MapInfo.Instance.RegionCount).Where(r => !MapInfo.Instance.IsSea(r)).ToList();
            // ownedAround counts neighbours with any owner, not only yours. Both lists are built
            // before lifegen is typed, so they describe the map as it was.
            Func<int, int> ownedAround = r => MapInfo.Instance.GetNeighbours(r).Count(n => Rules.BoardState.OwnerForRegion(n) != null);
            List<int> taken = land.Where(r => MapInfo.Instance.GetNeighbours(r).Count >= 2 && ownedAround(r) == 3 && Rules.BoardState.OwnerForRegion(r) == null).ToList();
            List<int> lost = land.Where(r => (MapInfo.Instance.GetNeighbours(r).Count < 2 || (ownedAround(r) != 2 && ownedAround(r) != 3)) && Rules.BoardState.OwnerForRegion(r) == you).ToList();
            Run("type lifegen", "frames 5");
            Assert.All(lost, r => Assert.Null(Rules.BoardState.OwnerForRegion(r)));
            // taken is checked only while Greece still plays, since losing the capital can end the
            // empire.
            if (Rules.BoardState.IsPlayingCivilization(CivilizationType.Grece))
                Assert.All(taken, r => Assert.Same(you, Rules.BoardState.OwnerForRegion(r)));

            BoardDualAudioPlayer music = UnityEngine.Object.FindObjectOfType(typeof(BoardDualAudioPlayer)) as BoardDualAudioPlayer;
            // The music is stopped first, so a playing ambiance afterwards can only come from
            // nostringforyou.
            music.StopPlaying();
            Run("type nostringforyou", "frames 2");
            Assert.True(music.OccidentalAmbiance.isPlaying || music.OrientalAmbiance.isPlaying);
            NoException();
        }
    }
}

/*
 * Drives the solo menus through the scripted host in _game, clicking controls by caption, and
 * checks the campaign and free-game flows from the solo submenu to the board and to the windows
 * that end a game. Each test gets its own temporary data folder: the constructor points
 * PRIREREN_DATA at it and forgets saves, and Dispose deletes it and forgets the menu, so no
 * profile or submenu carries over between tests. Every test calls SoloMenu first. It writes a
 * profile, starts on the main menu and reaches the solo submenu. Outcomes on the board are forced
 * by destroying civilizations through Rules, and CloseWindowsUntil clears windows until the
 * expected one opens.
 */
using System;
using System.IO;
using System.Linq;
using PRIREREN.Enums;
using PRIREREN.Host;
using PRIREREN.Scenarii;
using UnityEngine;
using Xunit;

namespace PRIREREN.Tests
{
    /// <summary>
    /// The campaign (Menu_Campaign) and the free game (Menu_Solo) from the solo submenu, typed as a user would, to the
    /// board, and the windows that end a game. The main menu starts as the intro leaves it: the locale set, a profile.
    /// The board is brought to a win or a loss by the game's own rule (BoardRulesManager.DestroyCivilization); the
    /// scenario's checks then fire on the board.
    /// </summary>
    public class CampaignTests : HostTest, IDisposable
    {
        /// <summary>
        /// A new Guid in "N" format (32 hex digits, no hyphens) gives each test instance its own
        /// folder, so saves written by one test are never read by another.
        /// </summary>
        private readonly string _data = Path.Combine(Path.GetTempPath(), "prireren-campaign-" + Guid.NewGuid().ToString("N"));

        public CampaignTests()
        {
            // The variable is set before saves are forgotten, so the next profile the test loads
            // comes from this empty folder.
            Environment.SetEnvironmentVariable("PRIREREN_DATA", _data);
            ProgramRun.ForgetSaves();
        }

        public void Dispose()
        {
            // The folder may not exist if the test never saved, hence the check; the delete is
            // recursive because the profile writes files into it.
            if (Directory.Exists(_data)) Directory.Delete(_data, true);
            // the menu keeps its submenu in a static, as a program run would not: the next test starts on the main menu
            ProgramRun.ForgetMenu();
        }

        // ---------------------------------------------------------------- helpers

        private static string T(string key) { return LocalizationManager.Instance.GetString(key); }

        /// <summary>The main menu of a profile past its tutorial offer, then its solo submenu.</summary>
        private void SoloMenu()
        {
            // Naming and saving the profile, and marking it as played once, puts the main menu
            // past the first-run tutorial offer.
            SaveManager.Instance.SetProfileName("Marcus");
            SaveManager.Instance.MarkAsFirstPlayed();
            SaveManager.Instance.SaveProfile();
            // The host game is stored in the inherited _game field, which every helper below
            // reads.
            _game = new Game();
            _game.Start(GameSingleton.Instance.MainMenuName);
            // The default locale is set as the intro would set it, so captions match the literal
            // English strings the tests compare against.
            GameSingleton.Instance.SetLocale(GameSingleton.Instance.GetDefaultLocale());
            // the menu comes back on the solo submenu once it was opened (MenuIntroGameManager keeps it)
            Until(() => Shows("Single player") || Shows("Campaign"), 200);
            // The click happens only when the submenu is not already shown, so the same helper
            // works on a fresh menu and on one that returns to the submenu.
            if (!Shows("Campaign")) _game.Run("click Single player");
            Until(() => Shows("Campaign"), 200);
        }

        private bool Shows(string caption, string kind = null)
        {
            // Only enabled controls count, which is how a locked mission title (drawn but
            // disabled) reads as not shown. A null kind matches controls of any kind.
            return _game.Controls.Any(c => c.Caption == caption && c.Enabled && (kind == null || c.Kind == kind));
        }

        /// <summary>Clicks the close button of the window on top (the last enabled button drawn in a window).</summary>
        private void CloseTopWindow()
        {
            // This relies on drawing order: the last enabled button inside any window belongs to
            // the top window. Enumerable.Last throws if no such button exists.
            _game.Run("click " + _game.Controls.Last(c => c.Kind == "Button" && c.Enabled && c.Window != null).Caption);
        }

        /// <summary>Closes the windows on the board (mission brief, dialogs, turn report...) until T opens (any: until none is left).</summary>
        private void CloseWindowsUntil<T>() where T : PRIRERENWindow
        {
            // Passing PRIRERENWindow itself means "close until none is left" rather than "until
            // this type opens".
            bool none = typeof(T) == typeof(PRIRERENWindow);
            Func<bool> done = () => none ? UnityEngine.Object.FindObjectsOfType(typeof(PRIRERENWindow)).Length == 0 : Open<T>();
            // The loop gives up after 300 rounds of 5 frames (1500 frames) and then lets the
            // assert below fail.
            for (int i = 0; i < 300 && !done(); i++)
            {
                _game.Frames(5);
                // The check runs again after the frames so the target window is not closed in the
                // same round it appears.
                if (!done() && _game.Controls.Any(c => c.Kind == "Button" && c.Enabled && c.Window != null)) CloseTopWindow();
            }
            // On failure the message is the host's printout of the current screen.
            Assert.True(done(), _game.Print());
        }

        /// <summary>Campaign, the empire's banner, the mission's toggle, Play.</summary>
        private void PlayMission(string empire, string mission)
        {
            _game.Run("click Campaign");
            // Two frames let the campaign scene load before its banners are clicked.
            _game.Run("frames 2");
            _game.Run("click " + empire);
            _game.Run("click " + mission);
            _game.Run("click Play");
            Assert.Equal("BoardGame", Application.loadedLevelName);
        }

        private void Destroy(CivilizationType civ)
        {
            // The player is looked up from the civilization, and the game's own rule is applied to
            // it, so the scenario's checks run as they would in play.
            Rules.DestroyCivilization(Rules.GetPlayerForCivilization(civ));
        }

        /// <summary>The count the free game screen shows beside "Players" (the opponents chosen).</summary>
        private string Opponents()
        {
            // Labels drawn before the "Players" caption are scanned, and the last of them is taken
            // as the count. This depends on the count label preceding "Players" in drawing order.
            return _game.Controls.TakeWhile(c => c.Caption != "Players").Last(c => c.Kind == "Label").Caption;
        }

        /// <summary>
        /// Empires and Civs are parallel: index i of one names the same empire as index i of the
        /// other. The enum uses other spellings (Grece, Perse, Egypte).
        /// </summary>
        private static readonly string[] Empires = { "Rome", "Greece", "Persia", "Egypt", "Carthage" };
        private static readonly CivilizationType[] Civs = { CivilizationType.Rome, CivilizationType.Grece, CivilizationType.Perse, CivilizationType.Egypte, CivilizationType.Carthage };

        // ---------------------------------------------------------------- campaign

        [Fact]
        public void CampaignListsTheUnlockedMissionsOfTheChosenEmpireAndPlayOpensTheMissionBrief()
        {
            SoloMenu();
            _game.Run("click Campaign");
            _game.Run("frames 2");
            Assert.Equal("Menu_Campaign", Application.loadedLevelName);
            // The five banners must appear in exactly this order.
            Assert.Equal(Empires, _game.Controls.Where(c => c.Kind == "Button" && Empires.Contains(c.Caption)).Select(c => c.Caption));
            // Rome's first mission is chosen; the others are locked: shown, not choosable
            Assert.Equal("on", _game.Controls.Single(c => c.Kind == "Toggle").Value);
            Assert.True(Shows("First Steps", "Toggle"));
            Assert.True(Shows(T("Scenarios/Rome/2/Title"), "Label"));
            // Clicking a locked title finds no enabled control, and the host's reply starts with
            // this text.
            Assert.StartsWith("(no enabled control", _game.Run("click " + T("Scenarios/Rome/2/Title")));
            // another banner lists that empire's missions
            _game.Run("click Greece");
            // Greece also offers only its first mission as a toggle, and missions 2 to 4 are shown
            // as labels.
            Assert.Equal(new[] { T("Scenarios/Grece/1/Title") }, _game.Controls.Where(c => c.Kind == "Toggle").Select(c => c.Caption));
            string[] locked = { T("Scenarios/Grece/2/Title"), T("Scenarios/Grece/3/Title"), T("Scenarios/Grece/4/Title") };
            Assert.Equal(locked, _game.Controls.Where(c => c.Kind == "Label" && locked.Contains(c.Caption)).Select(c => c.Caption));

            _game.Run("click Rome");
            // Rome is clicked again so Play starts Rome's first mission, which is still selected
            // there.
            _game.Run("click Play");
            Assert.Equal("BoardGame", Application.loadedLevelName);
            Assert.True(Open<EnteringMissionWindow>());
            string[] brief = { "First Steps", "Ploucus, the merchant of Provincia, offers to teach you the art of command. Follow his lessons to learn how to move, fight, build and recruit.",
                               "Main goal", "Follow Ploucus's lessons.", "Optional goals", "Extend your territory to Venetia." };
            Assert.Equal(brief, _game.Controls.Where(c => c.Kind == "Label" && brief.Contains(c.Caption)).Select(c => c.Caption));
            Scenario scenario = ScenariiManager.Instance.Scenario;
            // The first mission runs ScenarioRome1_1 on Easy, with special locations turned off on
            // the board.
            Assert.IsType<ScenarioRome1_1>(scenario);
            Assert.Equal(Difficulty.Easy, scenario.Difficulty);
            Assert.False(Rules.BoardState.SpecialLocationsEnabled);
            NoException();
        }

        [Fact]
        public void EachOfTheTwentyMissionsStartsOnTheBoardWithItsBriefOnceUnlocked()
        {
            SoloMenu();
            // The difficulty is per empire, indexed like keys and Empires: Rome and Greece Easy,
            // Persia and Egypt Medium, Carthage Hard.
            Difficulty[] difficulties = { Difficulty.Easy, Difficulty.Easy, Difficulty.Medium, Difficulty.Medium, Difficulty.Hard };
            string[] keys = { "Rome", "Grece", "Perse", "Egypte", "Carthage" };
            for (int id = 0; id < SaveManager.MISSION_COUNT; id++)
            {
                // Ids run four per empire. For example, id 9 gives civ 2 (Persia) and mission 2,
                // and the line below first marks id 8 as finished so that mission is unlocked. An
                // empire's first mission needs no unlock.
                int civ = id / 4, mission = id % 4 + 1;
                if (mission > 1) SaveManager.Instance.MarkMissionAsFinished(id - 1);   // as winning the one before does
                string title = T("Scenarios/" + keys[civ] + "/" + mission + "/Title");
                // Rome's first mission is clicked by its literal caption; every other mission is
                // clicked by its localized title.
                PlayMission(Empires[civ], id == 0 ? "First Steps" : title);

                Scenario scenario = ScenariiManager.Instance.Scenario;
                // For example, id 9 must build ScenarioPerse3_2.
                Assert.Equal("Scenario" + keys[civ] + (civ + 1) + "_" + mission, scenario.GetType().Name);
                Assert.Equal(Civs[civ], scenario.HumanCivilization);
                Assert.Equal(difficulties[civ], scenario.Difficulty);
                Assert.True(Open<EnteringMissionWindow>(), title);
                Assert.True(Shows(id == 0 ? "First Steps" : title, "Label"), _game.Print());
                Assert.True(Shows("Main goal", "Label"));
                // The main menu comes back on the solo submenu, so PlayMission can click Campaign
                // directly on the next pass.
                GameSingleton.Instance.GotoMainMenu();
                _game.Run("frames 2");
            }
            NoException();
        }

        [Fact]
        public void WinningAMissionShowsItsGoalsAndScoreThenTheCampaignWithTheNextMissionUnlocked()
        {
            SoloMenu();
            // Ten Hard Rome entries of 1000000 points are added first. Unlike the record test
            // below, this win's cleared window is expected to lead straight back to the campaign.
            for (int i = 0; i < 10; i++) SaveManager.Instance.HighScores.AddEntry("Julia", CivilizationType.Rome, Difficulty.Hard, "Scenarios/Rome/1/Title", 1000000);
            // Ids 4 and 5 are Greece's first two missions, so Greece's third (id 6) is playable.
            SaveManager.Instance.MarkMissionAsFinished(4);
            SaveManager.Instance.MarkMissionAsFinished(5);
            PlayMission("Greece", T("Scenarios/Grece/3/Title"));
            CloseWindowsUntil<PRIRERENWindow>();

            // a civilization wiped out: its window, then the scenario's goal (Rome and Egypt gone) is met
            Destroy(CivilizationType.Egypte);
            _game.Run("frames 2");
            Assert.True(Open<CivilizationDestructionWindow>());
            Assert.Equal(new[] { "History will remember", "the fall of", "Egypt", "Your armies have wiped the kingdom of the Pharaohs off the map." },
                _game.Controls.Where(c => c.Owner == "PRIRERENWindowZManager" && c.Kind == "Label").Select(c => c.Caption));
            CloseTopWindow();
            // With Egypt already gone, destroying Rome meets the scenario's goal.
            Destroy(CivilizationType.Rome);
            CloseWindowsUntil<MissionClearedWindow>();
            // The wait lasts until the caption is enabled, since other content drawn over the
            // window first leaves it disabled.
            Until(() => _game.Controls.Any(c => c.Caption == "Mission accomplished!" && c.Enabled), 1000);   // once the trophies shown over it are gone
            string score = GameSingleton.Instance.Score.ToString();
            string[] cleared = { "Mission accomplished!", T("Scenarios/Dialog/Grece/3/Victory"), "Main goals :", T("Scenarios/Grece/3/MainObjective"), score };
            Assert.Equal(cleared, _game.Controls.Where(c => c.Window != null && cleared.Contains(c.Caption)).Select(c => c.Caption));
            // Winning id 6 makes it Victorious and unlocks id 7, Greece's fourth mission.
            Assert.Equal(SaveManager.MissionState.Victorious, SaveManager.Instance.MissionStats[6]);
            Assert.Equal(SaveManager.MissionState.Unlock, SaveManager.Instance.MissionStats[7]);
            Assert.True(SaveManager.Instance.Trophies.IsUnlocked(33));

            CloseTopWindow();
            Assert.Equal("Menu_Campaign", Application.loadedLevelName);
            _game.Run("click Greece");
            // Three validate marks are expected, one for each finished Greek mission (ids 4 to 6).
            Assert.Equal(3, _game.Controls.Count(c => c.Caption == "[CampaignAssetHolder.Validate]"));
            Assert.True(Shows(T("Scenarios/Grece/4/Title"), "Toggle"));
            // kept in the profile
            ProgramRun.ForgetSaves();
            Assert.Equal(SaveManager.MissionState.Unlock, SaveManager.Instance.MissionStats[7]);
            NoException();
        }

        [Fact]
        public void TheTitanIsWonByTakingGaulFromRomeWithTheHeroThenCarryingTheTabletToSusa()
        {
            SoloMenu();
            // Ids 8 to 10 are Persia's first three missions, which unlocks its fourth (id 11).
            foreach (int id in new[] { 8, 9, 10 }) SaveManager.Instance.MarkMissionAsFinished(id);
            PlayMission("Persia", T("Scenarios/Perse/4/Title"));
            CloseWindowsUntil<PRIRERENWindow>();

            // the hero's army, its scout made four Mythiques, is set beside Gaul (39), still Rome's and guarded by one Mythique now; Rome stands
            Unit hero = Rules.GetHeroUnitForPlayer(Rules.GetCurrentPlayer());
            // The scout is swapped for four Mythiques, which strengthens the hero's army before
            // the fight.
            hero.RemoveSubUnit(hero.SubUnits.Find(s => s is SubUnits.Eclaireur));
            for (int i = 0; i < 4; i++) hero.AddSubUnit(new SubUnits.Mythique(CivilizationType.Perse));
            Unit guards = Rules.GetUnitForRegion(39);
            while (guards.SubUnits.Count > 1) guards.RemoveSubUnit(guards.SubUnits[0]);
            // Region 12 is emptied first so the hero can be placed there, next to region 39, and
            // then moved into it.
            if (Rules.GetUnitForRegion(12) != null) Rules.BoardState.RemoveUnit(Rules.GetUnitForRegion(12));
            Rules.BoardState.RemoveUnit(hero);
            Rules.BoardState.AddUnit(hero, 12);
            // MoveUnit must accept the move; the encounter then plays out over the next frames.
            Assert.True(Rules.MoveUnit(hero, 39));
            _game.Run("frames 15");
            // the guards' dialogs over the encounter window, then its Auto button
            Assert.Contains(T("Scenarios/Dialog/Perse/4/14/8"), Dialogs());
            // The Auto button resolves the fight without the manual battle screen.
            _game.Run("click <AutoButton>");
            CloseWindowsUntil<DialogWindow>();          // the fight's result, then the tablet's dialogs
            Assert.Contains(T("Scenarios/Dialog/Perse/4/15/4"), Dialogs());
            Assert.Equal(39, Rules.GetRegionForUnit(hero));
            // After the win the hero holds an item with ID 2 in its inventory.
            Assert.Contains(hero.GetPersonnage().ItemInventory, item => item != null && item.ItemID == 2);

            // the way home left out: the hero is set in Susa (56) with the tablet
            Rules.BoardState.RemoveUnit(hero);
            // Placing the hero in region 56 replaces walking it home; the scenario's check then
            // ends the mission.
            Rules.BoardState.AddUnit(hero, 56);
            CloseWindowsUntil<MissionClearedWindow>();
            Until(() => _game.Controls.Any(c => c.Caption == "Mission accomplished!" && c.Enabled), 1000);
            Assert.True(Shows(T("Scenarios/Perse/4/MainObjective"), "Label"));
            // Persia's fourth mission is id 11.
            Assert.Equal(SaveManager.MissionState.Victorious, SaveManager.Instance.MissionStats[11]);
            NoException();
        }

        [Fact]
        public void AMissionWonWithARecordScoreSaysSoThenOpensTheHighScores()
        {
            SoloMenu();
            // Finishing ids 0 to 2 unlocks Rome's fourth mission (id 3).
            foreach (int id in new[] { 0, 1, 2 }) SaveManager.Instance.MarkMissionAsFinished(id);
            PlayMission("Rome", T("Scenarios/Rome/4/Title"));
            CloseWindowsUntil<PRIRERENWindow>();
            Destroy(CivilizationType.Egypte);
            CloseWindowsUntil<MissionClearedWindow>();
            Until(() => _game.Controls.Any(c => c.Caption == "Mission accomplished!" && c.Enabled), 1000);
            CloseTopWindow();
            // After the cleared window closes, the record message shows the game's current score.
            Assert.True(Shows("Your score of " + GameSingleton.Instance.Score + " has been recorded.", "Label"), _game.Print());
            // Closing the record message opens the high-score scene.
            _game.Run("click Close");
            Assert.Equal("Menu_HighScores", Application.loadedLevelName);
            Assert.True(Shows(T("Scenarios/Rome/4/Title"), "Label"));
            Assert.Equal(SaveManager.MissionState.Victorious, SaveManager.Instance.MissionStats[3]);
        }

        [Fact]
        public void LosingShowsTheDefeatWindowThenTheCampaignOrTheFreeGameScreen()
        {
            SoloMenu();
            foreach (int id in new[] { 0, 1, 2 }) SaveManager.Instance.MarkMissionAsFinished(id);
            PlayMission("Rome", T("Scenarios/Rome/4/Title"));
            CloseWindowsUntil<PRIRERENWindow>();
            // Destroying the human player's own empire loses the mission.
            Destroy(CivilizationType.Rome);
            CloseWindowsUntil<HumanPlayerDefeatWindow>();
            // The defeat text is read from the scenario's mission definition and then localized,
            // rather than written out here.
            string failure = ScenariiManager.Instance.Scenario.CurrentEnteringWindowDefinition.MissionFailureDisplay;
            Assert.True(Shows("Defeat!", "Label"));
            Assert.True(Shows(LocalizationManager.Instance.GetString(failure), "Label"), _game.Print());
            CloseTopWindow();
            Assert.Equal("Menu_Campaign", Application.loadedLevelName);
            // A lost mission stays Unlock and does not become Victorious.
            Assert.Equal(SaveManager.MissionState.Unlock, SaveManager.Instance.MissionStats[3]);

            // a free game lost goes back to the free game screen
            GameSingleton.Instance.GotoMainMenu();
            _game.Run("frames 2");
            _game.Run("click Free game");
            _game.Run("frames 2");
            // Play is clicked with the free-game screen's defaults, with Rome as the human player.
            _game.Run("click Play");
            CloseWindowsUntil<PRIRERENWindow>();
            Destroy(CivilizationType.Rome);
            CloseWindowsUntil<HumanPlayerDefeatWindow>();
            CloseTopWindow();
            // A lost free game returns to Menu_Solo, not to the campaign.
            Assert.Equal("Menu_Solo", Application.loadedLevelName);
            NoException();
        }

        // ---------------------------------------------------------------- free game

        [Fact]
        public void FreeGameChoosesTheEmpireOpponentsDifficultyAndVictoryThenPlaysThatGame()
        {
            SoloMenu();
            _game.Run("click Free game");
            _game.Run("frames 2");
            Assert.Equal("Menu_Solo", Application.loadedLevelName);
            Assert.True(Shows("The Roman Republic", "Label"));

            // the carousel: dragged (from its right end to its left end), then turned by its right arrow
            _game.Run("move MenuCarrousel 0.95 0.5");
            _game.Run("drag MenuCarrousel 0.95 0.5 MenuCarrousel 0.05 0.5");
            _game.Run("frames 20");
            Assert.True(Shows("The Kingdom of the Pharaohs", "Label"), _game.Print());
            _game.Run("move MenuCarrousel 0.95 0.5");
            // A click at the right edge (the right arrow) turns it one step further, to Carthage.
            _game.Run("mouse MenuCarrousel 0.95 0.5");
            _game.Run("frames 20");
            Assert.True(Shows("The Punic Empire", "Label"), _game.Print());

            // opponents: the other four banners; the last one can't be dropped
            Assert.Equal("4", Opponents());
            _game.Run("click [AssetHolder.CivBannerTex[2]]");
            _game.Run("click [AssetHolder.CivBannerTex[3]]");
            _game.Run("click [AssetHolder.CivBannerTex[4]]");
            // Dropping three banners leaves one opponent.
            Assert.Equal("1", Opponents());
            _game.Run("click [AssetHolder.CivBannerTex[0]]");
            Assert.True(Shows("[AssetHolder.CivBannerTex[0]]", "Button"));
            // Clicking the last opponent's banner leaves it enabled and the count at 1.
            Assert.Equal("1", Opponents());
            // Clicking a disabled banner adds that empire back, so the count becomes 2.
            _game.Run("click [AssetHolder.CivDisabledBannerTex[3]]");
            Assert.Equal("2", Opponents());

            // This switches the difficulty from its default to Easy.
            _game.Run("click [AssetHolder.CarrouselEasyButtonDisabledTex]");
            Assert.True(Shows("Easy", "Label"));
            string[] modes = new string[6];
            for (int i = 0; i < 6; i++)
            {
                // The victory-mode caption is the play-mode label that does not read "Easy".
                modes[i] = _game.Controls.Single(c => c.Style == "BottomPlayModeLabel_D18" && c.Caption != "Easy").Caption;
                if (i < 5) _game.Run("click <InvisibleButton>");
            }
            // After five clicks the modes wrap around to the first one.
            Assert.Equal(new[] { "Total conquest", "Speed dating", "Megalopolis", "War treasure", "Capitals", "Total conquest" }, modes);
            // Four more clicks make nine in total, and nine mod five is four, which selects
            // Capitals.
            for (int i = 0; i < 4; i++) _game.Run("click <InvisibleButton>");
            _game.Run("click Play");

            Assert.Equal("BoardGame", Application.loadedLevelName);
            Assert.IsType<ScenarioCapitales>(ScenariiManager.Instance.Scenario);
            // The human player comes first and is not CPU-driven; the two opponents are.
            Assert.Equal(new[] { CivilizationType.Carthage, CivilizationType.Grece, CivilizationType.Rome }, Rules.BoardState.Players.Select(p => p.Civilization));
            Assert.Equal(new[] { false, true, true }, Rules.BoardState.Players.Select(p => p.CPUDriven));
            Assert.Equal(Difficulty.Easy, Rules.Difficulty);

            // each victory mode opens its game
            Type[] types = { typeof(ScenarioTotale), typeof(ScenarioSpeedDating), typeof(ScenarioMegalopolis), typeof(ScenarioTresorDeGuerre), typeof(ScenarioCapitales) };
            // Each pass opens a fresh free-game screen with the default empire and opponents. Mode
            // clicks pick the mode by index, so the defaults give five players on Medium.
            for (int mode = 0; mode < 5; mode++)
            {
                GameSingleton.Instance.GotoMainMenu();
                _game.Run("frames 2");
                _game.Run("click Free game");
                _game.Run("frames 2");
                for (int i = 0; i < mode; i++) _game.Run("click <InvisibleButton>");
                _game.Run("click Play");
                Assert.IsType(types[mode], ScenariiManager.Instance.Scenario);
                Assert.Equal(5, Rules.BoardState.Players.Count);
                Assert.Equal(Difficulty.Medium, Rules.Difficulty);
            }
            _game.Run("frames 30");
            NoException();
        }

        [Fact]
        public void TheCarouselKeepsItsEmpireWhenHiddenAndShownAgain()
        {
            SoloMenu();
            _game.Run("click Free game");
            _game.Run("frames 2");
            MenuCarrousel carrousel = (MenuCarrousel)UnityEngine.Object.FindObjectOfType(typeof(MenuCarrousel));
            // Each of four turns moves the carousel off Rome. Hiding and showing it must not reset
            // the selection.
            for (int turn = 1; turn <= 4; turn++)
            {
                _game.Run("move MenuCarrousel 0.95 0.5");
                _game.Run("mouse MenuCarrousel 0.95 0.5");
                _game.Run("frames 20");
                CivilizationType civ = carrousel.SelectedCiv;
                Assert.NotEqual(CivilizationType.Rome, civ);
                // as the multiplayer lobby hides and shows it
                carrousel.gameObject.SetActiveRecursively(false);
                carrousel.gameObject.SetActiveRecursively(true);
                _game.Run("frames 5");
                Assert.Equal(civ, carrousel.SelectedCiv);
            }
        }

        [Fact]
        public void WinningAFreeGameShowsTheVictoryWindowThenTheRecordAndTheHighScores()
        {
            SoloMenu();
            _game.Run("click Free game");
            _game.Run("frames 2");
            // Dropping banners 2, 3 and 4 leaves one opponent, and four mode clicks select
            // Capitals.
            foreach (int i in new[] { 2, 3, 4 }) _game.Run("click [AssetHolder.CivBannerTex[" + i + "]]");
            for (int i = 0; i < 4; i++) _game.Run("click <InvisibleButton>");
            _game.Run("click Play");
            CloseWindowsUntil<PRIRERENWindow>();

            // the last rival wiped out: every capital is Rome's
            Destroy(CivilizationType.Carthage);
            CloseWindowsUntil<CapitalsVictoryWindow>();
            Until(() => _game.Controls.Any(c => c.Caption == "Victory!" && c.Enabled), 1000);
            Assert.True(Shows(GameSingleton.Instance.Score.ToString(), "Label"));
            Assert.True(SaveManager.Instance.Trophies.IsUnlocked(36));
            // The single high-score entry for this game is keyed by the victory condition's
            // localization id, not by a mission title.
            Assert.Equal("VictoryCondition/4/Name", SaveManager.Instance.HighScores.MissionEntries.Single().MissionLocalizationID);
            CloseTopWindow();
            // Closing the victory window shows the new-record message with the game's score.
            Assert.True(Shows("New high score: " + GameSingleton.Instance.Score + "!", "Label"), _game.Print());
            _game.Run("click Close");
            Assert.Equal("Menu_HighScores", Application.loadedLevelName);
            NoException();
        }
    }
}

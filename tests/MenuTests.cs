/*
 * Drives the game's intro and menu screens through a Game host, with typed commands such as
 * "type", "click", "slide" and "frames". Each test checks the controls the last frame drew, the
 * loaded level or the save state. Boot and BootWithProfile bring a run to the main menu, and Has,
 * Control and Buttons filter game.Controls by kind and caption. A run's data folders go into the
 * shared folder list, and Dispose deletes them after each test. Some tests start a second run on
 * the same data folder to check what persists, and the last two call HighScores and SaveManager
 * directly.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using PRIREREN.Enums;
using PRIREREN.Host;
using UnityEngine;
using Xunit;

namespace PRIREREN.Tests
{
    /// <summary>The intro and the menu screens, from the program's start, as typed commands drive them.</summary>
    public class MenuTests : IDisposable
    {
        /// <summary>
        /// Static because the static helpers BootWithProfile and the tests all hand this one list
        /// to ProgramRun.New, whichever test instance xUnit has made.
        /// </summary>
        private static readonly System.Collections.Generic.List<string> _folders = new System.Collections.Generic.List<string>();

        /// <summary>
        /// xUnit calls this after each test on its own instance, so the folders a test's runs
        /// listed are removed before the next test starts.
        /// </summary>
        public void Dispose()
        {
            // The Exists check skips listed folders that are already gone, since Directory.Delete
            // throws on a missing path; true deletes their contents too.
            foreach (string folder in _folders) if (Directory.Exists(folder)) Directory.Delete(folder, true);
            // Clearing stops a later Dispose from trying the same folders again.
            _folders.Clear();
        }

        // ---------------------------------------------------------------- helpers

        /// <summary>Starts the game and plays the intro until the main menu draws its buttons.</summary>
        private static Game Boot()
        {
            ProgramRun.NameThisProcess("menus");
            Game game = new Game();
            game.Start();
            // Polls one frame at a time, capped at 900 frames so a screen that never shows Quit
            // cannot hang the test. Has is called with enabled left at true, so on a run with no
            // profile the loop stops only once a profile exists. The first test shows that without
            // one every main button is drawn disabled, so such a boot runs all 900 frames.
            for (int i = 0; i < 900 && !Has(game, "Button", "Quit"); i++) game.Frames(1);
            // The same two extra frames as the first test, run after the loop ends and before the
            // caller reads the controls.
            game.Frames(2);
            return game;
        }

        /// <summary>A first run up to the main menu with a profile of that name, its tutorial offer declined.</summary>
        private static Game BootWithProfile(string name)
        {
            // No data folder is passed, so this is a first run; the tests that need a second run
            // pass the earlier folder instead.
            ProgramRun.New(_folders);
            Game game = Boot();
            game.Run("type " + name);
            game.Run("click Create");
            // Declines the tutorial offer, which the first-play test shows leaves the player on
            // the main menu.
            game.Run("click No");
            return game;
        }

        /// <summary>
        /// With enabled true only enabled controls match; with false the test (c.Enabled ||
        /// !enabled) is true for every control, so a disabled one counts as well.
        /// </summary>
        private static bool Has(Game game, string kind, string caption, bool enabled = true)
        {
            return game.Controls.Any(c => c.Kind == kind && c.Caption == caption && (c.Enabled || !enabled));
        }

        /// <summary>
        /// Returns null when nothing matches, which tests use with Assert.Null to show that a
        /// control is not drawn.
        /// </summary>
        private static GuiControl Control(Game game, string kind, string caption)
        {
            return game.Controls.FirstOrDefault(c => c.Kind == kind && c.Caption == caption);
        }

        /// <summary>
        /// Written in draw order: Buttons keeps the order of game.Controls, so Assert.Equal also
        /// checks the buttons' order.
        /// </summary>
        private static readonly string[] MainButtons = { "Single player", "Profiles", "Multiplayer", "Trophies", "High scores", "Options", "Quit" };
        private static readonly string[] SoloButtons = { "Campaign", "Free game", "Quick battle", "Training", "Load", "Back" };

        private static string[] Buttons(Game game, string[] expected)
        {
            // Only captions in expected are kept, so other buttons on screen do not disturb the
            // comparison. A caption drawn twice would appear twice.
            return game.Controls.Where(c => c.Kind == "Button" && expected.Contains(c.Caption)).Select(c => c.Caption).ToArray();
        }

        // ---------------------------------------------------------------- the start

        [Fact]
        public void IntroShowsDisclaimerAndLoadingThenTheMainMenuWithTheProfileWindow()
        {
            // Boot is not used because this loop must read the screen after every frame.
            ProgramRun.New(_folders);
            ProgramRun.NameThisProcess("menus");
            Game game = new Game();
            game.Start();
            bool disclaimer = false, loading = false;
            // Called with enabled false because, with no profile yet, Quit is drawn disabled
            // behind the profile window and would never match otherwise.
            for (int i = 0; i < 900 && !Has(game, "Button", "Quit", false); i++)
            {
                game.Frames(1);
                string screen = game.Screen();
                // The |= keeps each flag once set, because the disclaimer and the loading text are
                // on screen for only part of the intro.
                disclaimer |= screen.Contains("GUIText     This game is a work of fiction freely inspired by Antiquity.");
                loading |= screen.Contains("GUIText     Loading...");
            }
            game.Frames(2);

            Assert.True(disclaimer);
            Assert.True(loading);
            Assert.Empty(game.Notes);
            Assert.Contains(GameSingleton.Instance.MainMenuName, new[] { "Menu", "MenuNight" });
            Assert.NotNull(UnityEngine.Object.FindObjectOfType(typeof(MenuIntroGameManager)));
            // The camera keeps no LogoFader once the menu has loaded.
            Assert.Null(game.Find("Main Camera").GetComponent<LogoFader>());
            // the main menu's buttons, behind the profile window that opens with no profile yet
            Assert.Equal(MainButtons, game.Controls.Where(c => c.Kind == "Button" && !c.Enabled && MainButtons.Contains(c.Caption)).Select(c => c.Caption).ToArray());
            Assert.True(Has(game, "Label", "New profile"));
            // Called with enabled false: Create stays disabled while the name field is empty, as
            // the empty-name test shows.
            Assert.True(Has(game, "Button", "Create", false));
        }

        // ---------------------------------------------------------------- the menu jobs

        [Fact]
        public void ProfilesAreCreatedSelectedDeletedAndKeptFromOneRunToTheNext()
        {
            // The returned data folder is kept so that the second run further down reopens the
            // same profiles.
            string data = ProgramRun.New(_folders);
            Game game = Boot();
            game.Run("type Marcus");
            game.Run("click Create");
            Assert.True(Has(game, "Label", "Hail, Marcus!"));
            game.Run("click No");
            Assert.Equal(MainButtons, Buttons(game, MainButtons));

            // the second button opens the profile window: a second profile
            game.Run("click Profiles");
            Assert.True(Has(game, "Label", "Current profile"));
            game.Run("click New");
            game.Run("type Julia");
            game.Run("click Create");
            Assert.True(Has(game, "Label", "Hail, Julia!"));
            game.Run("click No");

            // select the other one (the list shows one line at a time here: Marcus first)
            game.Run("click Profiles");
            // Julia is the current profile here, so Marcus's toggle reads off until it is clicked.
            Assert.Equal("off", Control(game, "Toggle", "Marcus").Value);
            game.Run("click Marcus");
            game.Run("click Choose");
            Assert.True(Has(game, "Label", "Hail, Marcus!"));
            // Choose closes the profile window, so its "Current profile" label is gone.
            Assert.False(Has(game, "Label", "Current profile"));

            // delete it: asked first, then Julia is the one left
            game.Run("click Profiles");
            game.Run("click Delete profile");
            Assert.True(Has(game, "Label", "Delete this profile and all of its saved games?"));
            // Marcus was current, so deleting him leaves Julia greeted as the current profile.
            game.Run("click Yes");
            Assert.True(Has(game, "Label", "Hail, Julia!"));
            game.Run("click Choose");

            // the next run greets Julia with no window, and Marcus is gone
            ProgramRun.New(_folders, data);
            game = Boot();
            Assert.True(Has(game, "Label", "Hail, Julia!"));
            Assert.Equal(MainButtons, Buttons(game, MainButtons));
            Assert.Equal(new[] { "Julia" }, SaveManager.Instance.GetAllProfileNames());
        }

        [Fact]
        public void TheProfileWindowRefusesAnEmptyNameAndBadCharacters()
        {
            ProgramRun.New(_folders);
            Game game = Boot();
            // Only the first line of the command's output is compared. Create is disabled while
            // the name is empty, so the click finds no enabled target.
            Assert.Equal("(no enabled control 'Create' in that frame)", game.Run("click Create").Split('\n')[0]);
            // Return with an empty name creates no profile either.
            game.Run("key Return");
            Assert.Null(SaveManager.Instance.GetProfileName());
            // The host types the text one key at a time, so only the "/" is dropped and the field
            // reads "Marcus".
            game.Run("type Mar/cus");   // key by key: the "/" alone is refused
            Assert.Equal("Marcus", Control(game, "TextField", "<DynamicText>").Value);
            // the window stays until a profile exists: no close button
            Assert.Null(Control(game, "Button", "<Close>"));
            // A name made only of spaces is refused by SaveManager itself, not just by the window.
            Assert.Throws<ArgumentException>(() => SaveManager.Instance.SetProfileName("   "));
        }

        [Fact]
        public void FirstPlayYesStartsTheTutorialOnTheBoard()
        {
            ProgramRun.New(_folders);
            Game game = Boot();
            game.Run("type Marcus");
            game.Run("click Create");
            Assert.True(Has(game, "Label", "Welcome, commander! Is this your first time? Would you like to play the tutorial?"));
            game.Run("click Yes");
            Assert.Equal("BoardGame", Application.loadedLevelName);
            Assert.NotNull(UnityEngine.Object.FindObjectOfType(typeof(BoardGameManager)));
            Assert.IsType<PRIREREN.Scenarii.ScenarioRome1_1>(PRIREREN.Scenarii.ScenariiManager.Instance.Scenario);
            // The tutorial's scenario is started on Easy.
            Assert.Equal(Difficulty.Easy, PRIREREN.Scenarii.ScenariiManager.Instance.Scenario.Difficulty);
        }

        [Fact]
        public void FirstPlayNoClosesTheOfferForGood()
        {
            Game game = BootWithProfile("Marcus");
            Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(MenuStartupPopup)));
            // Going to Trophies and back reloads the main menu scene, which must not offer the
            // tutorial again.
            game.Run("click Trophies");
            game.Run("click <BackButton>");
            game.Run("frames 5");
            Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(MenuStartupPopup)));

            // A second run on the folder named by PRIREREN_DATA, the variable Peer also sets for
            // its child's data folder. The declined offer must persist there.
            ProgramRun.New(_folders, Environment.GetEnvironmentVariable("PRIREREN_DATA"));
            game = Boot();
            game.Run("frames 5");
            Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(MenuStartupPopup)));
            Assert.Equal(MainButtons, Buttons(game, MainButtons));
        }

        [Fact]
        public void OptionsChangeVolumesResolutionCursorAndQualityAndKeepThem()
        {
            Game game = BootWithProfile("Marcus");
            game.Run("click Options");
            Assert.True(Has(game, "Label", "1920x1080"));
            // Sliders are addressed by index: 0 and 1 are the two volume sliders, which the next
            // run reads back as "0.25" and "0.5".
            game.Run("slide 0 0.25");
            game.Run("slide 1 0.5");
            game.Run("click <toggle>#2");
            game.Run("click <QualityHigh>");
            Assert.Equal(new[] { "off", "off", "on" }, new[] { "<QualityLow>", "<QualityMedium>", "<QualityHigh>" }.Select(s => Control(game, "Toggle", s).Value));

            // resolution 1024x768 windowed: the popup reverts it, then keeps it
            float width = float.Parse(game.Controls.Where(c => c.Kind == "Slider").ElementAt(2).Value, CultureInfo.InvariantCulture);
            // Slides to a quarter of that value, since 1.5 / 6 = 0.25: a value of 6 gives 1.5. The
            // test expects this to select 1024x768, and the invariant culture keeps a dot in the
            // command text.
            game.Run("slide 2 " + (width * 1.5f / 6f).ToString(CultureInfo.InvariantCulture));
            Assert.True(Has(game, "Label", "1024x768"));
            game.Run("click <toggle>");
            game.Run("click Apply");
            Assert.True(Has(game, "Label", "The screen resolution has been changed. Keep it?"));
            // The new resolution is applied before the player confirms it.
            Assert.Equal(1024, Screen.width);
            game.Run("key Escape");
            game.Run("frames 3");
            // Escape declines the popup, and three frames later the previous 1920x1080 is back.
            Assert.Equal(1920, Screen.width);
            Assert.True(Has(game, "Label", "1920x1080"));
            game.Run("slide 2 " + (width * 1.5f / 6f).ToString(CultureInfo.InvariantCulture));
            game.Run("click Apply");
            // This time OK keeps 1024x768; the click on <button> then closes the options window.
            game.Run("click OK");
            game.Run("click <button>");
            Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(ParametersWindow)));

            ProgramRun.New(_folders, Environment.GetEnvironmentVariable("PRIREREN_DATA"));
            game = Boot();
            Assert.Equal(new[] { 1024, 768 }, new[] { Screen.width, Screen.height });
            Assert.False(Screen.fullScreen);
            // The high quality toggle is expected to map to QualityLevel.Fantastic in the next
            // run.
            Assert.Equal(QualityLevel.Fantastic, QualitySettings.currentLevel);
            game.Run("click Options");
            Assert.Equal(new[] { "0.25", "0.5" }, game.Controls.Where(c => c.Kind == "Slider").Take(2).Select(c => c.Value));
            // The two toggles captioned <toggle>, clicked earlier, read back in the next run as
            // off then on.
            Assert.Equal(new[] { "off", "on" }, game.Controls.Where(c => c.Caption == "<toggle>").Select(c => c.Value));
            Assert.True(Has(game, "Label", "1024x768"));
        }

        [Fact]
        public void HelpTurnsItsPagesAndCreditsScrollThenClose()
        {
            Game game = BootWithProfile("Marcus");
            game.Run("click Options");
            game.Run("click Help");
            // A lambda rather than a value, so each call reads the help page currently shown.
            Func<string> page = () => game.Controls.First(c => c.Kind == "Texture" && c.Caption.StartsWith("[Locales/English/Help/")).Caption;
            Assert.Equal("[Locales/English/Help/1]", page());
            Assert.Null(Control(game, "Button", "<HelpLeftButton>"));
            // Eight clicks turn page 1 to page 9, the last, where the right button is no longer
            // drawn.
            for (int i = 0; i < 8; i++) game.Run("click <HelpRightButton>");
            Assert.Equal("[Locales/English/Help/9]", page());
            Assert.Null(Control(game, "Button", "<HelpRightButton>"));
            game.Run("click <HelpLeftButton>");
            Assert.Equal("[Locales/English/Help/8]", page());
            game.Run("click <HelpExitButton>");
            // The Help button is back, so closing help returned to the options window.
            Assert.True(Has(game, "Button", "Help"));

            game.Run("click <CreditsButton>");
            Assert.False(Has(game, "Button", "Help"));
            Func<float> y = () => ((CreditsManager)UnityEngine.Object.FindObjectOfType(typeof(CreditsManager))).GetComponent<GUITexture>().pixelInset.y;
            float y0 = y();
            game.Run("frames 30");
            // Thirty frames move the credits up 90 pixels, 3 per frame; precision 1 compares to
            // one decimal place.
            Assert.Equal(y0 + 90f, y(), 1);
            game.Run("frames 400");
            // After 400 more frames the credits have ended and removed themselves, and options is
            // shown again.
            Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(CreditsManager)));
            Assert.True(Has(game, "Button", "Help"));
            // a click closes them early
            game.Run("click <CreditsButton>");
            // A mouse click on the menu ends the credits early, within 20 frames.
            game.Run("mouse Menu");
            game.Run("frames 20");
            Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(CreditsManager)));
        }

        [Fact]
        public void TrophiesShowFiveTabsOfEightLockedOrUnlockedFromTheProfile()
        {
            Game game = BootWithProfile("Marcus");
            // A puzzle hit count of 3 unlocks "Chain reaction", Trophy9, shown in colour on the
            // Puzzle tab while the others stay grayscale.
            SaveManager.Instance.Trophies.HandlePuzzleHitCount(3);
            game.Run("click Trophies");
            game.Run("frames 1");
            Assert.Equal(new[] { "Battles", "Puzzle", "Cities", "Armies", "Glory" }, game.Controls.Where(c => c.Kind == "Toggle").Select(c => c.Caption));
            // The Battles tab shows trophies 1 to 8, all in grayscale, which is the locked look.
            Assert.Equal(Enumerable.Range(1, 8).Select(i => "[Trophies/Trophy" + i + "_Grayscale]"), game.Controls.Where(c => c.Caption.StartsWith("[Trophies/")).Select(c => c.Caption));
            Assert.False(Control(game, "Label", "First blood").Enabled);

            game.Run("click Puzzle");
            Assert.Equal("on", Control(game, "Toggle", "Puzzle").Value);
            Assert.Equal(new[] { "[Trophies/Trophy9]", "[Trophies/Trophy10_Grayscale]" }, game.Controls.Where(c => c.Caption.StartsWith("[Trophies/")).Take(2).Select(c => c.Caption));
            Assert.True(Control(game, "Label", "Chain reaction").Enabled);
            Assert.False(Control(game, "Label", "Avalanche").Enabled);
            game.Run("click Glory");
            // Five tabs of eight give 40 trophies, so Glory ends with Trophy40, still locked.
            Assert.Equal("[Trophies/Trophy40_Grayscale]", game.Controls.Last(c => c.Caption.StartsWith("[Trophies/")).Caption);

            game.Run("click <BackButton>");
            Assert.Equal(GameSingleton.Instance.MainMenuName, Application.loadedLevelName);
        }

        [Fact]
        public void HighScoresShowTheMissionAndFightTables()
        {
            Game game = BootWithProfile("Marcus");
            // as a won mission and a training fight write them
            SaveManager.Instance.HighScores.AddEntry("Marcus", CivilizationType.Rome, Difficulty.Easy, "Scenarios/Rome/1/Title", 4200);
            // Without a mission key the entry goes to the fight table, as the high-score table
            // test also shows.
            SaveManager.Instance.HighScores.AddEntry("Marcus", CivilizationType.Grece, Difficulty.Hard, 777);
            // Saved before the screen opens, so the table the screen reads holds both entries.
            SaveManager.Instance.SaveGlobal();
            game.Run("click High scores");
            game.Run("frames 1");
            Assert.Equal("on", Control(game, "Toggle", "Missions").Value);
            // Title-style labels and empty labels are filtered out, leaving the column headers
            // followed by the one row.
            Assert.Equal(new[] { "Player", "Empire", "Difficulty", "Mission", "Score", "Marcus", "First Steps", "4200" },
                game.Controls.Where(c => c.Kind == "Label" && c.Style != "LabelTitle_D56" && c.Text.Length > 0).Select(c => c.Text));

            game.Run("click Fights");
            Assert.Equal("on", Control(game, "Toggle", "Fights").Value);
            Assert.Equal(new[] { "Player", "Empire", "Difficulty", "Score", "Marcus", "777" },
                game.Controls.Where(c => c.Kind == "Label" && c.Style != "LabelTitle_D56" && c.Text.Length > 0).Select(c => c.Text));
            Assert.Contains(game.Controls, c => c.Caption == "[HighScoresAssetHolder.Money[2]]");

            game.Run("click <BackButton_D56>");
            Assert.Equal(GameSingleton.Instance.MainMenuName, Application.loadedLevelName);
        }

        [Fact]
        public void LoadListsTheSavesThenDeletesOneAndResumesAnother()
        {
            ProgramRun.New(_folders);
            Game game = Boot();
            game.Run("type Marcus");
            game.Run("click Create");
            // Yes starts the tutorial board, which gives the saves below a live game to write.
            game.Run("click Yes");
            game.Run("frames 10");
            // saved as the game's Save button and autosave do
            BoardRulesManager saved = GameSingleton.Instance.BoardRulesManager;
            GameSingleton.Instance.SaveState(new SaveHeader(false) { Comment = "Before the battle" });
            // An autosave: the list names it "Autosave" rather than by its comment.
            GameSingleton.Instance.SaveState(new SaveHeader(true) { Comment = "Turn" });
            GameSingleton.Instance.GotoMainMenu();
            // No ProgramRun.New here: the same run returns to the menu, with Marcus still the
            // current profile.
            game = Boot();

            game.Run("click Single player");
            Assert.Equal(SoloButtons, Buttons(game, SoloButtons));
            game.Run("click Load");
            Assert.True(Has(game, "Label", "Load a game"));
            Assert.Equal(new[] { "Before the battle", "Autosave" }, game.Controls.Where(c => c.Style == "SaveClickableZoneTitle").Select(c => c.Text));

            game.Run("click <SaveClickableZone>");
            string details = game.Controls.First(c => c.Style == "SaveDetailsLabel").Text;
            Assert.Contains("Profile: Marcus\nEmpire: Rome\nMission: First Steps\nTurn: 1\nScore:", details);
            // Deletes the manual save after a confirmation naming it, leaving one saved game.
            game.Run("click <DestroyButton>");
            Assert.Contains(game.Controls, c => c.Text == "Before the battle\n\nDelete this saved game?");
            game.Run("click Yes");
            Assert.Equal(new[] { "Autosave" }, game.Controls.Where(c => c.Style == "SaveClickableZoneTitle").Select(c => c.Text));
            Assert.Single(SaveManager.Instance.GetAllID());

            game.Run("click <SaveClickableZone>");
            // The test expects an autosave to show no delete button.
            Assert.Null(Control(game, "Button", "<DestroyButton>"));
            game.Run("click <SaveButton>");
            Assert.Equal("BoardGame", Application.loadedLevelName);
            Assert.NotNull(UnityEngine.Object.FindObjectOfType(typeof(BoardGameManager)));
            Assert.NotSame(saved, GameSingleton.Instance.BoardRulesManager);
            Assert.Equal(1, GameSingleton.Instance.BoardRulesManager.BoardState.CurrentTurn);
            Assert.Equal(saved.GetCurrentPlayer().Finances.CurrentMoney, GameSingleton.Instance.BoardRulesManager.GetCurrentPlayer().Finances.CurrentMoney);
            Assert.IsType<PRIREREN.Scenarii.ScenarioRome1_1>(PRIREREN.Scenarii.ScenariiManager.Instance.Scenario);
        }

        [Fact]
        public void BackLeavesTheSoloMenuAndQuitEndsTheProgram()
        {
            Game game = BootWithProfile("Marcus");
            game.Run("click Single player");
            // Forty frames let the solo menu finish appearing before its buttons are read.
            game.Run("frames 40");
            Assert.Equal(SoloButtons, Buttons(game, SoloButtons));
            game.Run("click Back");
            Assert.Equal(MainButtons, Buttons(game, MainButtons));
            Assert.False(game.Ended);
            // The Quit click's output reports the quit, and the game counts as ended.
            Assert.Contains("application quit", game.Run("click Quit"));
            Assert.True(game.Ended);
        }

        // ---------------------------------------------------------------- the persistence the menus rest on

        [Fact]
        public void HighScoreTablesKeepTheTenBestWithTiesBelow()
        {
            HighScores scores = new HighScores();
            // Fills the fight table with ten entries scoring 100 to 1000.
            for (int i = 1; i <= 10; i++) Assert.True(scores.AddEntry("P" + i, CivilizationType.Rome, Difficulty.Easy, i * 100));
            // The table is full and 100 does not beat its lowest score of 100, so the entry is
            // refused.
            Assert.False(scores.AddEntry("Low", CivilizationType.Rome, Difficulty.Easy, 100));
            // 500 ties P5 and goes below it, and P1 (100) drops out, keeping ten entries.
            Assert.True(scores.AddEntry("Tie", CivilizationType.Rome, Difficulty.Easy, 500));
            Assert.Equal(new[] { "P10", "P9", "P8", "P7", "P6", "P5", "Tie", "P4", "P3", "P2" }, scores.CombatEntries.Select(e => e.PlayerName));
            Assert.Empty(scores.MissionEntries);
        }

        [Fact]
        public void SavesBelongToTheirProfileAndAnAutosaveReplacesTheLastOne()
        {
            ProgramRun.New(_folders);
            SaveManager saves = SaveManager.Instance;
            saves.SetProfileName("Marcus");
            // Each save records the current profile's name and the content "game"; the flag marks
            // an autosave.
            Func<bool, SaveHeader> save = auto => saves.SaveWithIndex(new SaveHeader(auto) { ProfileName = saves.GetProfileName() }, "game");
            int first = save(false).ID;
            save(true);
            int auto2 = save(true).ID;
            // The first autosave was replaced by the second, so only the manual save and the
            // latest autosave remain.
            Assert.Equal(new[] { first, auto2 }, saves.GetAllID());
            Assert.Equal("game", saves.LoadFromID(first));

            saves.SetProfileName("Julia");
            // Saves are listed per profile, so Julia starts with none.
            Assert.Empty(saves.GetAllID());
            save(true);
            Assert.Single(saves.GetAllID());

            saves.DeleteProfileName("Marcus");
            // Deleting a profile that is not current leaves Julia current.
            Assert.Equal("Julia", saves.GetProfileName());
            // A profile that no longer exists cannot be deleted again.
            Assert.Throws<ArgumentException>(() => saves.DeleteProfileName("Marcus"));
            ProgramRun.New(_folders, Environment.GetEnvironmentVariable("PRIREREN_DATA"));
            Assert.Equal(new[] { "Julia" }, SaveManager.Instance.GetAllProfileNames());
            SaveManager.Instance.SetProfileName("Marcus");
            Assert.Empty(SaveManager.Instance.GetAllID());
            // A recreated Marcus has no saves and counts as a first play again.
            Assert.True(SaveManager.Instance.FirstPlay);
        }
    }
}

/*
 * Drives the two tool scenes through a Game host with text commands such as click, type, key,
 * mouse and drag, then checks the files they save by loading them into fresh SubUnitInfo and
 * MapInfo instances. The constructor points the working directory and PRIREREN_DATA at a new
 * temporary folder, and Dispose moves back, deletes it, restores the variable and reloads the
 * singletons from resources. Tool starts a scene, Run sends commands and rejects any that found no
 * target, Replace builds the keystrokes that overwrite one text field, and Fields reads every text
 * field's value.
 */
using System;
using System.IO;
using System.Linq;
using PRIREREN.Effects;
using PRIREREN.Enums;
using PRIREREN.Host;
using PRIREREN.RuleManagers;
using PRIREREN.SubUnits;
using UnityEngine;
using Xunit;

namespace PRIREREN.Tests
{
    /// <summary>
    /// The developer tools through the host: the unit tweaker (scene UnitTweaker) and the anchor editor (scene MapTools).
    /// Both read and write their files in the working directory: each test runs in a temporary one, and puts back the
    /// shipped specs, anchors and locale that the tools load into the game's singletons.
    /// </summary>
    public class ToolsTests : IDisposable
    {
        /// <summary>
        /// Captured before the constructor changes directory, so Dispose can return to it.
        /// </summary>
        private readonly string _cwd = Directory.GetCurrentDirectory();
        /// <summary>
        /// May be null when unset; passing null back in Dispose removes the variable again.
        /// </summary>
        private readonly string _data = Environment.GetEnvironmentVariable("PRIREREN_DATA");
        /// <summary>
        /// The "N" format gives 32 hex digits without hyphens, and each test instance gets its own
        /// folder.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "prireren-tools-" + Guid.NewGuid().ToString("N"));

        public ToolsTests()
        {
            Directory.CreateDirectory(_dir);
            Directory.SetCurrentDirectory(_dir);
            Environment.SetEnvironmentVariable("PRIREREN_DATA", Path.Combine(_dir, "data"));
            ProgramRun.ForgetSaves();
        }

        public void Dispose()
        {
            // The process leaves the folder before the recursive delete.
            Directory.SetCurrentDirectory(_cwd);
            Directory.Delete(_dir, true);
            Environment.SetEnvironmentVariable("PRIREREN_DATA", _data);
            ProgramRun.ForgetSaves();
            // Only Carthage's specs are reloaded, the civilization whose file the tweaker test
            // saves.
            SubUnitInfo.Instance.LoadCSV(CivilizationType.Carthage, Text("SubUnits/Specs/Carthage"));
            MapInfo.Instance.LoadAnchorCSV(Text("anchors"));
            LocalizationManager.Instance.ParseLocale(Text("Locales/English/static"), Text("Locales/English/dynamic"));
        }

        /// <summary>
        /// The path is relative to a Resources folder and has no extension.
        /// </summary>
        private static string Text(string path) { return ((TextAsset)Resources.Load(path)).text; }

        private static Game Tool(string scene)
        {
            Game game = new Game();
            game.Start(scene);
            // One frame lets the scene build; any note raised while starting fails the test.
            game.Frames(1);
            Assert.Empty(game.Notes);
            return game;
        }

        private static void Run(Game game, params string[] commands)
        {
            foreach (string command in commands)
            {
                string shown = game.Run(command);
                // Output containing "(no " counts as a command that matched nothing; the message
                // shows the command and the output.
                Assert.False(shown.Contains("(no "), command + "\n" + shown);
            }
        }

        private static string[] Replace(int field, int length, string text)
        {
            // Replace(1, 3, "150") gives "click <textfield>#1", three "key Backspace" and "type
            // 150"; the count must match the characters to remove.
            return new[] { "click <textfield>#" + field }.Concat(Enumerable.Repeat("key Backspace", length)).Concat(new[] { "type " + text }).ToArray();
        }

        private static string[] Fields(Game game)
        {
            return game.Controls.Where(c => c.Kind == "TextField").Select(c => c.Value).ToArray();
        }

        // ---------------------------------------------------------------- unit tweaker (J28)

        [Fact]
        public void TweakerSaveWritesTheCivilizationSpecsThatTheGameReadsBack()
        {
            Game game = Tool("UnitTweaker");
            // Carthage on the attacker's side, then "..." beside Cavalerie: its HP, power and two strike weights
            Run(game, "click >", "click ...#2");
            Assert.Contains(game.Controls, c => c.Kind == "Label" && c.Caption == "Numidian cavalry (Carthage)");
            // Five text fields in control order: hit points, power, two strike values and a fifth
            // field.
            Assert.Equal(new[] { "120", "60", "-27", "-18", "0" }, Fields(game));
            // "120" has three characters, so three backspaces clear it.
            Run(game, Replace(1, 3, "150"));
            Run(game, Replace(2, 2, "77"));
            // "-27" has three characters but only two are removed, so the minus stays and the
            // field reads "-20"; likewise "-18" becomes "-30".
            Run(game, Replace(3, 2, "20"));
            Run(game, Replace(4, 2, "30"));
            Run(game, "click Save");

            // A fresh instance, so the check reads only the saved file, not the values the tool
            // loaded.
            SubUnitInfo read = new SubUnitInfo();
            read.LoadCSV(CivilizationType.Carthage, File.ReadAllText("Carthage.txt"));
            Assert.Equal(150, read.MaxHitPoints(CivilizationType.Carthage, typeof(Cavalerie)));
            Assert.Equal(77, read.MaxPowerPoints(CivilizationType.Carthage, typeof(Cavalerie)));
            Assert.Equal(new[] { -20f, -30f }, read.StrikeEffects(CivilizationType.Carthage, typeof(Cavalerie)).Select(e => ((HealthVariationEffect)e).HealthVariationValue));
            Assert.Equal(new[] { 0, 1 }, read.StrikeEffects(CivilizationType.Carthage, typeof(Cavalerie)).Select(e => ((LineNumberSelector)e.UnitSelectors[0]).Line));
            // the other sub-units keep their values, generals their bonuses
            Assert.Equal(3, read.MaxMovementPoints(CivilizationType.Carthage, typeof(Cavalerie)));
            Assert.Equal(100, read.MaxHitPoints(CivilizationType.Carthage, typeof(Infanterie)));
            Assert.Equal(0.9f, read.DefenseBonus(CivilizationType.Carthage, typeof(General1)));
            Assert.Equal(new[] { "150", "77", "-20", "-30", "0" }, Fields(game));

            // a new start of the tweaker loads the local file, and the game's sub-units take its values
            game = Tool("UnitTweaker");
            Run(game, "click >", "click Cavalerie", "click ...#2");
            Assert.Equal(new[] { "150", "77", "-20", "-30", "0" }, Fields(game));
            // The hit-point label shows the saved maximum.
            Assert.Contains(game.Controls, c => c.Kind == "Label" && c.Caption == "150 / 150");
        }

        [Fact]
        public void TweakerFightPlaysTheCityFightInThePuzzleScreen()
        {
            Game game = Tool("UnitTweaker");
            // Fight! stays disabled until both sides and a battle kind are chosen.
            Assert.False(game.Controls.Single(c => c.Caption == "Fight!").Enabled);
            Run(game, "click >", "click Infanterie", "click Cavalerie#2", "click City battle");
            Assert.False(game.Controls.Single(c => c.Caption == "Naval battle").Enabled);
            // the defence is a whole percentage below 100
            Run(game, "click <textfield>", "key Backspace");
            Assert.False(game.Controls.Single(c => c.Caption == "Fight!").Enabled);
            Run(game, "type 100");
            Assert.False(game.Controls.Single(c => c.Caption == "Fight!").Enabled);
            // Three backspaces clear "100"; "20" then becomes a DefenseBonus of 0.2, compared to
            // three decimals.
            Run(game, "key Backspace", "key Backspace", "key Backspace", "type 20", "click Fight!");

            FightingRuleManager fight = (FightingRuleManager)GameSingleton.Instance.PuzzleRuleManager;
            Assert.Equal(0.2f, fight.DefenseBonus, 3);
            Assert.False(fight.AttackerIsCPU);
            Assert.True(fight.DefenderIsCPU);
            // A city battle puts the attacker in an Army; the naval test below expects Ship on
            // both sides.
            Assert.IsType<Army>(fight.Attacker);
            Assert.Equal(CivilizationType.Carthage, fight.Attacker.Civilization);
            Assert.IsType<Infanterie>(fight.Attacker.SubUnits.Single());
            Assert.IsType<Cavalerie>(fight.Defender.SubUnits.Single());
            Assert.Equal("PuzzleGame", game.Find("PuzzleGame").name);
            Assert.Contains(game.Controls, c => c.Kind == "Label" && c.Caption == "20%");
            Assert.Contains(game.Controls, c => c.Caption == "<AutoButton>");
            Assert.DoesNotContain(game.Controls, c => c.Caption == "Fight!");
        }

        [Fact]
        public void TweakerNavalFightPutsBothSidesOnShipsWithoutDefence()
        {
            Game game = Tool("UnitTweaker");
            Run(game, "click Infanterie", "click Tir#2", "click Naval battle");
            Assert.False(game.Controls.Single(c => c.Caption == "City battle").Enabled);
            Run(game, "click Fight!");

            FightingRuleManager fight = (FightingRuleManager)GameSingleton.Instance.PuzzleRuleManager;
            Assert.IsType<Ship>(fight.Attacker);
            Assert.IsType<Ship>(fight.Defender);
            // Naval battles carry a negative bonus, and no percentage label is shown.
            Assert.True(fight.DefenseBonus < 0);
            Assert.IsType<Tir>(fight.Defender.SubUnits.Single());
            Assert.DoesNotContain(game.Controls, c => c.Caption.EndsWith("%"));
        }

        // ---------------------------------------------------------------- map anchors (J29)

        [Fact]
        public void MapToolsSaveWritesTheMovedAnchorThatMapInfoReadsBack()
        {
            Game game = Tool("MapTools");
            // Rome, region 18: its rectangle is 288..351 x 160..223 of the 1024x512 map, its center (320, 192)
            Run(game, "mouse Board 0.3125 0.625");
            Assert.Contains(game.Controls, c => c.Kind == "Label" && c.Caption == "Rome 200 /tour");
            Run(game, "click City", "drag Cube Board 0.33 0.6", "click Save");

            // The anchors are saved in the working directory, not under Assets/Resources.
            Assert.False(File.Exists(Path.Combine("Assets", "Resources", "anchors.txt")));
            MapInfo read = new MapInfo();
            // Regions and territories come from resources; only the anchors come from the saved
            // file.
            read.LoadAllCSV(Text("regions"), File.ReadAllText("anchors.txt"), Text("territoires"));
            MapInfo.Point2D city = read.GetAnchorForType(typeof(City), 18);
            // The drop point 0.33 × 1024 = 337.92 and 512 − 0.6 × 512 = 204.8 is stored rounded as
            // 338 and 205.
            Assert.Equal(338f, city.x);
            Assert.Equal(205f, city.y);
            // Only the city anchor moved; the unit anchor of region 18 keeps the center x of 320.
            Assert.Equal(320f, read.GetAnchorForType(typeof(Unit), 18).x);
            // Other regions and anchor kinds are saved unchanged, equal to the shipped
            // singleton's.
            Assert.Equal(MapInfo.Instance.GetAnchorForType(typeof(City), 51).x, read.GetAnchorForType(typeof(City), 51).x);
            Assert.Equal(MapInfo.Instance.HasAnchorForType(typeof(VDLM), 1), read.HasAnchorForType(typeof(VDLM), 1));

            // the next start edits the saved anchors: the city anchor of region 18 stands where it was dropped
            game = Tool("MapTools");
            // BoardVisual turns the saved map point into the world position where the cube should
            // appear.
            Vector3 dropped = game.Find("Board").GetComponent<BoardVisual>().Point2WorldCoordinates(city);
            Run(game, "mouse Board 0.3125 0.625", "click City");
            Assert.Equal(dropped, game.Find("Cube").transform.position);
        }
    }
}

/*
 * Drives the puzzle, fight, training, search and event screens the way a player would, by sending
 * typed commands to a Game and stepping it frame by frame. Each test builds a fresh run in one of
 * three ways. Boot starts from program launch and creates a profile. Board sets up a
 * Rome-against-Carthage board game directly through GameSingleton. CpuFillsItsGauge lays out a
 * fixed fight grid. Until and Press poll the game a frame or a click at a time, so animations
 * never need exact timing. SwapOnScreen, Rotate and InLine choose moves by simulating the grid on
 * copies. Every run registers its temporary data folder in _folders, and Dispose deletes them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using PRIREREN.Enums;
using PRIREREN.Host;
using PRIREREN.RuleManagers;
using PRIREREN.Scenarii;
using PRIREREN.SubUnits;
using UnityEngine;
using Xunit;

namespace PRIREREN.Tests
{
    /// <summary>The puzzle screen (PuzzleGame) and the training screen, played through the host as typed commands drive them.</summary>
    public class PuzzleTests : IDisposable
    {
        /// <summary>
        /// Each ProgramRun.New call appends its new temporary data folder here, so Dispose can
        /// remove every save folder the test created.
        /// </summary>
        private readonly List<string> _folders = new List<string>();

        /// <summary>Removes the data folders; the menu forgets the submenu a fight came back to, as the next program start would.</summary>
        public void Dispose()
        {
            // Deletes recursively and skips folders that were never created or are already gone.
            foreach (string folder in _folders) if (Directory.Exists(folder)) Directory.Delete(folder, true);
            // Puts the menu's static submenu back to its first page, because a fight that returns
            // to the main menu would otherwise leave the next test's menu on a different page.
            ProgramRun.ForgetMenu();
        }

        // ---------------------------------------------------------------- helpers

        /// <summary>
        /// From the program's start (the menu's remembered submenu as a new program has it) to the main menu, with a new
        /// profile. LogoFader quits beside another process of the same name: this one gets a name of its own.
        /// </summary>
        private Game Boot()
        {
            // Must run before the Game starts: it points saves at a new empty folder and drops the
            // cached SaveManager, so the profile screen sees no existing profile.
            ProgramRun.New(_folders);
            ProgramRun.NameThisProcess("puzzle");
            Game game = new Game();
            game.Start();
            // The profile name field only appears after the start screens, so this waits up to 900
            // frames for it.
            Until(game, () => game.Controls.Any(c => c.Kind == "TextField"), 900);
            game.Run("type Tester");
            game.Run("click Create");
            game.Run("click No");
            // Reaching "Single player" shows that the profile was created and the main menu is
            // displayed.
            Assert.True(Has(game, "Button", "Single player"), game.Print());
            return game;
        }

        /// <summary>A free game on the board as the solo screen starts it: Rome (human) against Carthage; setup runs before the board shows.</summary>
        private Game Board(Action<BoardRulesManager> setup = null)
        {
            // Unlike Boot, this skips the menus: it sets the profile name and locale directly,
            // then builds the board state in code.
            ProgramRun.New(_folders);
            SaveManager.Instance.SetProfileName("Tester");
            GameSingleton.Instance.SetLocale(LocaleID.English);
            BoardRulesManager brm = GameSingleton.Instance.CreateBoardRulesManager(true, Difficulty.Medium);
            // The two players differ only in their second argument (false for Rome, true for
            // Carthage) and their civilization.
            brm.BoardState.AddPlayer(new Player(0, false, CivilizationType.Rome, string.Empty));
            brm.BoardState.AddPlayer(new Player(0, true, CivilizationType.Carthage, string.Empty));
            // The setup callback runs after both players exist but before the scenario starts, so
            // it can add units or set the current event in time for the first frame.
            if (setup != null) setup(brm);
            GameSingleton.Instance.StartScenario(new ScenarioTotale(Difficulty.Medium, brm));
            Game game = new Game();
            game.Start("BoardGame");
            // Gives the board 100 frames to load and draw its controls before the test inspects
            // them.
            game.Run("frames 100");
            return game;
        }

        /// <summary>
        /// A fight that Rome's CPU Infanterie starts (the attacker moves first) on a grid whose one line is its own: a swap at
        /// the top lines up five of its tokens in an L (no bomb), which fills its gauge from empty; nothing falls in line after.
        /// </summary>
        private Game CpuFillsItsGauge()
        {
            ProgramRun.New(_folders);
            SaveManager.Instance.SetProfileName("Tester");
            // Resets the singleton so no fight or board state from an earlier test leaks into this
            // one.
            GameSingleton.Instance.Reset();
            GameSingleton.Instance.SetLocale(LocaleID.English);
            // A fixed seed for PuzzleState makes the tokens that fall in after the CPU's swap the
            // same on every run.
            RandomGenerator.Instance.SetRandomSeed<PuzzleState>(1);
            Army cpu = new Army("cpu", CivilizationType.Rome), human = new Army("human", CivilizationType.Carthage);
            cpu.AddSubUnit(new Infanterie(CivilizationType.Rome));
            human.AddSubUnit(new Infanterie(CivilizationType.Carthage));
            // The first army is the attacker and is flagged true, the second false; the test
            // treats the first as the CPU side, so the CPU moves first.
            GameSingleton.Instance.InitPuzzleFight(Difficulty.Hard, cpu, true, human, false, -1f);
            PuzzleState s = GameSingleton.Instance.PuzzleRuleManager.State;
            TokenType[] others = { TokenType.Rapide, TokenType.Distance, TokenType.Mystique, TokenType.Tactique };
            // Cells 0, 1, 3, 11 and 20 hold CorpsACorps. Every other cell takes others[(row +
            // 2*column) % 4], so side-by-side fillers differ by 2 in the index and stacked ones
            // differ by 1. No two neighbouring fillers ever match: row 0 reads Rapide, Mystique,
            // Rapide… and the row below starts with Distance.
            for (int k = 0; k < s.Lines * s.Columns; k++)
                s.SetToken(k, new[] { 0, 1, 3, 11, 20 }.Contains(k) ? TokenType.CorpsACorps : others[(k / s.Columns + 2 * (k % s.Columns)) % 4]);
            Game game = new Game();
            // Starts straight on the PuzzleGame level, with the fight that InitPuzzleFight
            // prepared.
            game.Start("PuzzleGame");
            return game;
        }

        /// <summary>Frames a fight's turn may take: a side striking with five sub-units animates for up to a minute.</summary>
        private const int Turn = 3000;

        /// <summary>
        /// Read fresh on each use, because Board replaces the singleton's board rules manager on
        /// every run.
        /// </summary>
        private static BoardRulesManager Rules { get { return GameSingleton.Instance.BoardRulesManager; } }

        private static bool Has(Game game, string kind, string caption)
        {
            // Disabled controls do not count, so a button greyed out during an animation reads as
            // absent.
            return game.Controls.Any(c => c.Kind == kind && c.Caption == caption && c.Enabled);
        }

        /// <summary>Clicks the control as soon as a frame draws it enabled (an animation may hide it for a while).</summary>
        private static void Press(Game game, string name)
        {
            // The host answers "(no enabled control" while nothing clickable matches. Retrying up
            // to 300 times lets an animation finish before the click lands.
            for (int i = 0; i < 300; i++)
                if (!game.Run("click " + name).Contains("(no enabled control")) return;
            Assert.Fail("no " + name + " to click:\n" + game.Print());
        }

        private static void Until(Game game, Func<bool> done, int frames)
        {
            // Stops as soon as done is true. The check after the loop also accepts done becoming
            // true on the last frame, and prints the screen on failure.
            for (int i = 0; i < frames && !done(); i++) game.Frames(1);
            Assert.True(done(), "not reached in " + frames + " frames:\n" + game.Print());
        }

        /// <summary>
        /// Uses the invariant culture with up to four decimals, so 0.5 prints as "0.5" rather than
        /// "0,5" and 1/3 prints as "0.3333" in commands.
        /// </summary>
        private static string F(float x) { return x.ToString("0.####", CultureInfo.InvariantCulture); }

        private static TokenType[] Tokens(PuzzleState s)
        {
            // Row-major snapshot: cell (i, j) sits at i * Columns + j, the same indexing InLine
            // and Rotate use.
            return Enumerable.Range(0, s.Lines * s.Columns).Select(k => s.GetToken(k)).ToArray();
        }

        /// <summary>A swap read off the printed grid (a cell and its right or lower neighbour) that lines up three: "Grid u v Grid u v", or null.</summary>
        private static string SwapOnScreen(Game game)
        {
            // The header line lists one u coordinate per column. Substring(16) skips the two
            // spaces, "Grid", eight spaces and "u=".
            string[] lines = game.Screen().Split('\n'), us = lines.First(l => l.StartsWith("  Grid        u=")).Substring(16).Trim().Split(' ');
            // Each row line starts with "  Grid v=" (9 characters); its first field is that row's
            // v coordinate and the rest are the token names.
            string[][] rows = lines.Where(l => l.StartsWith("  Grid v=")).Select(l => l.Substring(9).Split(' ', StringSplitOptions.RemoveEmptyEntries)).ToArray();
            // Drops each row's v to leave only token names, in the same row-major order as the
            // cells.
            string[] t = rows.SelectMany(r => r.Skip(1)).ToArray();
            // The column count equals the number of u values in the header.
            int C = us.Length;
            for (int k = 0; k < t.Length; k++)
                foreach (int n in new[] { k % C < C - 1 ? k + 1 : -1, k + C }.Where(n => n >= 0 && n < t.Length))
                {
                    string[] s = (string[])t.Clone();
                    s[k] = t[n]; s[n] = t[k];
                    // Swaps on a copy and accepts a swap that makes a line through either moved
                    // cell. The first such swap in row-major order wins. The drag goes from the
                    // first cell's column u and row v to the second's.
                    if (InLine(s, C, k) || InLine(s, C, n)) return "Grid " + us[k % C] + " " + rows[k / C][0] + " Grid " + us[n % C] + " " + rows[n / C][0];
                }
            // Null tells the caller that no single swap makes a line on the printed grid.
            return null;
        }

        /// <summary>
        /// Clicks the 2x2 cursor where its rotation wipes the most tokens that weight values (the game's rotation, on a
        /// copy of the grid), again until the grid takes the click (it waits for the animations of the last move).
        /// </summary>
        private static void Rotate(Game game, PuzzleState s, Func<TokenType, int> weight)
        {
            int L = s.Lines, C = s.Columns, bestI = 0, bestJ = 1, best = int.MinValue;
            for (int I = 0; I < L - 1; I++)
                for (int J = 1; J < C; J++)
                {
                    TokenType[] t = Tokens(s);
                    int r = I * C + J;
                    TokenType tmp = t[r];
                    // With r the top-right cell, the block a b / c d becomes c a / d b: each token
                    // moves one step clockwise.
                    t[r] = t[r - 1]; t[r - 1] = t[r - 1 + C]; t[r - 1 + C] = t[r + C]; t[r + C] = tmp;
                    // Scores the whole grid after the rotation. A cell in both a row line and a
                    // column line counts once.
                    int score = Enumerable.Range(0, t.Length).Where(k => InLine(t, C, k)).Sum(k => weight(t[k]));
                    // The strict comparison keeps the earliest position in scan order when scores
                    // tie.
                    if (score > best) { best = score; bestI = I; bestJ = J; }
                }
            // With no rotation scoring above zero, a random cursor position shuffles the grid so
            // the next call has new tokens to work with.
            if (best <= 0) { bestI = _random.Next(L - 1); bestJ = 1 + _random.Next(C - 1); }   // no line anywhere: stir
            TokenType[] before = Tokens(s);
            // Repeats the click, 5 frames apart and at most 40 times, until the grid changes,
            // because clicks made while the last move still animates are ignored.
            for (int tries = 0; tries < 40 && before.SequenceEqual(Tokens(s)); tries++)
            {
                if (tries > 0) game.Frames(5);
                // Maps the cursor to the grid's texture coordinates. J from 1 to C-1 gives u from
                // 0 to 1. With 5 lines, I = 0 gives v = 1 and I = 3 gives v = 0, so the top rows
                // sit at high v.
                game.Run("mouse Grid " + F((bestJ - 1f) / (C - 2)) + " " + F((L - 2f - bestI) / (L - 2)));
            }
        }

        /// <summary>
        /// Unseeded, so the shuffle positions differ from run to run.
        /// </summary>
        private static readonly System.Random _random = new System.Random();

        private static bool InLine<T>(T[] t, int C, int k)
        {
            // Counts the run through cell k both ways along its row and its column, including k
            // itself. A A A gives h = 3 (true) and A A B gives h = 2 (false). Equals makes it work
            // for strings and token types alike.
            int L = t.Length / C, i = k / C, j = k % C, h = 1, v = 1;
            for (int x = j - 1; x >= 0 && Equals(t[i * C + x], t[k]); x--) h++;
            for (int x = j + 1; x < C && Equals(t[i * C + x], t[k]); x++) h++;
            for (int y = i - 1; y >= 0 && Equals(t[y * C + j], t[k]); y--) v++;
            for (int y = i + 1; y < L && Equals(t[y * C + j], t[k]); y++) v++;
            return h >= 3 || v >= 3;
        }

        /// <summary>
        /// The unit's remaining life, summed over all its sub-units' hit points.
        /// </summary>
        private static float Life(Unit unit) { return unit.SubUnits.Sum(su => su.HitPoints); }

        /// <summary>The human side may play: its turn, moves left, nothing animating (Auto is drawn), no window open.</summary>
        private static bool MayPlay(Game game, Unit human)
        {
            // All four conditions must hold. Checking for the Auto button also excludes frames
            // where an animation has hidden it.
            return ((FightingRuleManager)GameSingleton.Instance.PuzzleRuleManager).PlayingUnit == human && human.AvailableMovesForPuzzle > 0
                && Has(game, "Button", "<AutoButton>") && !game.Controls.Any(c => c.Kind == "Window");
        }

        /// <summary>Unless the fight is over, waits for the human's turn and clicks Auto; then waits for the result window.</summary>
        private static void AutoToResult(Game game)
        {
            FightingRuleManager fight = (FightingRuleManager)GameSingleton.Instance.PuzzleRuleManager;
            Func<bool> over = () => fight.Attacker.IsDeadUnit || fight.Defender.IsDeadUnit;
            // The human is whichever side is not the CPU. The wait also ends if the fight finishes
            // before the human's turn comes.
            Until(game, () => over() || MayPlay(game, fight.AttackerIsCPU ? fight.Defender : fight.Attacker), Turn);
            if (!over()) Press(game, "AutoButton");
            // Retreat counts as a result too, so this also serves fights ended by escaping.
            Until(game, () => Has(game, "Label", "Victory") || Has(game, "Label", "Defeat") || Has(game, "Label", "Retreat"), Turn);
        }

        // ---------------------------------------------------------------- jobs

        [Fact]
        public void QuickBattleIsPlayedBySwapsStrikesAndCpuTurnsThenAutoEndsItBackToTheMainMenu()
        {
            Game game = Boot();
            game.Run("click Single player");
            game.Run("click Quick battle");
            Assert.Equal("PuzzleGame", Application.loadedLevelName);
            Until(game, () => game.Screen().Contains("[PuzzleBackgrounds/Fight/Ground]"), 10);
            FightingRuleManager fight = (FightingRuleManager)GameSingleton.Instance.PuzzleRuleManager;
            // Quick battle picks which side the CPU plays, so the roles are read from the fight
            // rather than assumed.
            Unit human = fight.AttackerIsCPU ? fight.Defender : fight.Attacker, cpu = fight.AttackerIsCPU ? fight.Attacker : fight.Defender;
            // Exactly one side must be the CPU.
            Assert.NotEqual(fight.AttackerIsCPU, fight.DefenderIsCPU);

            int swaps = 0, strikes = 0, cpuTurns = 0;
            string swap;
            bool cpuPlaying = false;
            // The grid and the human's life as they were after the human's last action. They are
            // compared when the human's turn comes back, to prove the CPU did something.
            TokenType[] grid = null;
            float life = 0;
            // Stops once there has been at least one swap and two CPU turns, when either army
            // dies, or after 2000 steps of 5 frames.
            for (int step = 0; step < 2000 && (swaps == 0 || cpuTurns < 2) && !human.IsDeadUnit && !cpu.IsDeadUnit; step++)
            {
                game.Frames(5);
                // Latches true once the CPU's turn is seen after a snapshot exists, so a CPU turn
                // before the human's first move is not counted.
                cpuPlaying |= fight.PlayingUnit == cpu && grid != null;
                if (!MayPlay(game, human)) continue;
                if (cpuPlaying)
                {
                    // The CPU either changed some token or struck the human; a turn that did
                    // neither fails here.
                    Assert.True(!grid.SequenceEqual(Tokens(fight.State)) || Life(human) < life, "the CPU swapped or struck");
                    cpuTurns++;
                    cpuPlaying = false;
                }
                // The strike button only shows when it is available, and it is preferred over a
                // swap.
                if (Has(game, "Button", "<AttackButton>"))
                {
                    float enemy = Life(cpu);
                    Press(game, "AttackButton");
                    Assert.True(Life(cpu) < enemy, "the strike wounds the enemy");
                    strikes++;
                }
                else if ((swap = SwapOnScreen(game)) != null)   // read off the printed grid
                {
                    int score = fight.Result.Score;
                    game.Run("drag " + swap);
                    // The score may stay the same only when a trophy window opened and took the
                    // swap's input.
                    Assert.True(fight.Result.Score > score || game.Controls.Any(c => c.Kind == "Window"), "the swap is taken (unless a trophy window took the turn's input)");
                    swaps++;
                }
                // Snapshot taken after every human turn, including one with no swap or strike
                // available.
                grid = Tokens(fight.State);
                life = Life(human);
            }
            Assert.True(swaps > 0 && cpuTurns > 0, swaps + " swaps, " + strikes + " strikes, " + cpuTurns + " CPU turns");

            AutoToResult(game);
            Assert.True(human.IsDeadUnit || cpu.IsDeadUnit);
            Assert.True(Has(game, "Label", human.IsDeadUnit ? "Defeat" : "Victory"));
            // The result window's button returns a quick battle to the main menu, which greets the
            // profile.
            Press(game, "button");
            Assert.Equal(GameSingleton.Instance.MainMenuName, Application.loadedLevelName);
            Assert.True(Has(game, "Label", "Hail, Tester!"));
        }

        [Fact]
        public void TheCpuFillingItsGaugeLeavesTheSurgeOfPowerTrophyToThePlayersOwnMoves()
        {
            Game game = CpuFillsItsGauge();
            FightingRuleManager fight = (FightingRuleManager)GameSingleton.Instance.PuzzleRuleManager;
            SubUnit infantry = fight.Attacker.SubUnits[0];
            // Waits until the CPU's swap has put power into its infantry and the turn has passed
            // to the human defender.
            Until(game, () => infantry.CurrentPowerPoints > 0 && MayPlay(game, fight.Defender), Turn);
            game.Run("frames 30");   // past the check made 0.1 s after the CPU's power-ups land
            // The single L-shaped match filled the infantry's gauge from empty to its maximum.
            Assert.Equal(infantry.MaxPowerPoints, infantry.CurrentPowerPoints);
            // The gauge was filled by the CPU's move rather than the player's, so the trophy stays
            // locked.
            Assert.False(SaveManager.Instance.Trophies.IsUnlocked(15));
        }

        [Fact]
        public void APowerUpLandingSetsOffAnExplosionThatIsGoneAfterItsEnergy()
        {
            Game game = CpuFillsItsGauge();
            Until(game, () => game.Find("Explo0(Clone)") != null, Turn);
            GameObject explosion = game.Find("Explo0(Clone)");
            ParticleEmitter particles = explosion.GetComponent<ParticleEmitter>();
            // The emitter's energy in frames. For example, maxEnergy 1 s at deltaTime 1/60 s gives
            // 60 frames: run 58, check it is still there, then 4 more to pass the end.
            int life = Mathf.RoundToInt(particles.maxEnergy / Time.deltaTime);
            game.Frames(life - 2);
            Assert.True(explosion != null && particles.emit);   // Particle_killer set it off
            game.Frames(4);
            // Relies on a destroyed GameObject comparing equal to null under UnityEngine's
            // equality.
            Assert.True(explosion == null);
        }

        [Fact]
        public void StrikeWithAChargedItemShowsTheItemReleaseWindowAndItsDamage()
        {
            ProgramRun.New(_folders);
            SaveManager.Instance.SetProfileName("Tester");
            GameSingleton.Instance.Reset();
            GameSingleton.Instance.SetLocale(LocaleID.English);
            Army army = new Army("hero", CivilizationType.Rome);
            Hero hero = new Hero(CivilizationType.Rome);
            Items.Item javelins = ItemsInfo.Instance.GetItemFromID(44);
            hero.InsertItemInInventory(javelins);
            army.AddSubUnit(hero);
            Army enemy = new Army("enemy", CivilizationType.Carthage);
            enemy.AddSubUnit(new Infanterie(CivilizationType.Carthage));
            enemy.AddSubUnit(new Tir(CivilizationType.Carthage));
            // The hero's army attacks as the human side (false); the two-unit enemy is the CPU.
            GameSingleton.Instance.InitPuzzleFight(Difficulty.Easy, army, false, enemy, true, -1f);
            // Charged once the fight is set up and just before the screen starts, so the first
            // strike releases it.
            javelins.SetPowerPoints(javelins.MaxPowerPoints);
            Game game = new Game();
            game.Start("PuzzleGame");

            Until(game, () => Has(game, "Button", "<AttackButton>"), Turn);
            float front = enemy.SubUnits[0].HitPoints;
            Press(game, "AttackButton");
            Assert.True(Has(game, "Label", "You use an item!"));
            // Releasing the item empties its charge completely.
            Assert.Equal(0f, javelins.CurrentPowerPoints);
            // Compares the enemy's first sub-unit with its hit points before the strike.
            Assert.True(enemy.SubUnits[0].HitPoints <= front - 60, "the javelins hit the front line");
            game.Run("frames 60");
            // The item window closes by itself within 60 frames.
            Assert.False(Has(game, "Label", "You use an item!"));
            // Any exception logged while the item and its damage were shown would fail the test.
            Assert.DoesNotContain(game.Log, l => l.StartsWith("exception"));
        }

        [Fact]
        public void BoardAttackOnACityFightsThereAndTheAttackerRetreatsBackToTheBoard()
        {
            Game game = Board();
            // The unit in region 18 and the barbarian unit in region 31 are the opponents; the
            // move below sends the first against the second.
            Unit hero = Rules.BoardState.UnitForRegion(18), barbarians = Rules.BoardState.UnitForRegion(31);
            // Moving into an occupied region offers the attack instead of completing the move.
            Rules.MoveUnit(hero, 31);
            Until(game, () => Has(game, "Button", "<AttackButton>"), 300);
            Press(game, "AttackButton");
            Assert.Equal("PuzzleGame", Application.loadedLevelName);
            Assert.Contains("[PuzzleBackgrounds/Fight/City]", game.Screen());

            // Escape only shows once the fight lets the human act.
            Until(game, () => Has(game, "Button", "<EscapeButton>"), Turn);
            Press(game, "EscapeButton");
            Until(game, () => Has(game, "Label", "Retreat"), 300);
            Press(game, "button");
            Assert.Equal("BoardGame", Application.loadedLevelName);
            // After retreating, the attacker is back in its starting region and the defenders
            // still hold 31.
            Assert.Equal(18, Rules.BoardState.RegionForUnit(hero));
            Assert.Same(barbarians, Rules.BoardState.UnitForRegion(31));
        }

        [Fact]
        public void TrainingBuildsArmiesWithinTheBudgetFightsAndWritesTheFightsHighScore()
        {
            Game game = Boot();
            game.Run("click Single player");
            game.Run("click Training");
            Assert.Equal("Menu_Training", Application.loadedLevelName);
            // Clicking the greyed Hard button selects that difficulty, shown by the "Hard" label.
            game.Run("click AssetHolder.CarrouselHardButtonDisabledTex");
            Assert.True(Has(game, "Label", "Hard"));
            game.Run("click LeftCarrouselButton");      // attackers: Rome -> Persia
            game.Run("click RightCarrouselButton#2");   // defenders: Egypt -> Greece
            Assert.True(Has(game, "Label", "Persia") && Has(game, "Label", "Greece"));
            // Three steps right through the attacker carousel reach Artillerie, which costs 1000.
            for (int i = 0; i < 3; i++) game.Run("click RightCarrouselButton");   // Infanterie -> Artillerie (1000)

            const string portrait = "[SubUnits/Portraits/Perse/Artillerie]", thumb = "[SubUnits/Portraits_thumbs/Perse/Artillerie]";
            Func<int> army = () => game.Controls.Count(c => c.Caption == thumb);
            game.Run("click AssetHolder.IconUpkeepDisabled");   // budget 5000
            // Six clicks, but the army stops at five sub-units.
            for (int i = 0; i < 6; i++) game.Run("click " + portrait.Trim('[', ']'));
            Assert.Equal(5, army());                             // five at most
            Assert.False(Has(game, "Button", portrait));
            game.Run("click AssetHolder.IconMoneyDisabled");    // budget 3500: what exceeds it goes
            // Lowering the budget to 3500 drops the sub-units that no longer fit: 3 × 1000 = 3000,
            // leaving the 500 shown.
            Assert.Equal(3, army());
            Assert.True(Has(game, "Label", "500"));
            // A fourth Artillerie would cost 1000, more than the 500 left, so its portrait is
            // disabled.
            Assert.False(Has(game, "Button", portrait));         // a fourth is refused
            // Clicking a thumbnail takes that sub-unit out of the army and frees its cost,
            // enabling the portrait again.
            game.Run("click " + thumb.Trim('[', ']'));
            Assert.Equal(2, army());
            Assert.True(Has(game, "Button", portrait));

            game.Run("click DetailsButton_D14");
            Assert.Contains(game.Controls, c => c.Kind == "Window");
            Assert.True(Has(game, "Label", new Artillerie(CivilizationType.Perse).Name));
            game.Run("click button");
            Assert.DoesNotContain(game.Controls, c => c.Kind == "Window");

            game.Run("click Battle!");
            // Battle! does nothing while the defending army is empty.
            Assert.Equal("Menu_Training", Application.loadedLevelName);   // no defenders yet
            game.Run("click SubUnits/Portraits/Grece/Infanterie");
            game.Run("click Battle!");
            Assert.Equal("PuzzleGame", Application.loadedLevelName);
            FightingRuleManager fight = (FightingRuleManager)GameSingleton.Instance.PuzzleRuleManager;
            Assert.Equal(Difficulty.Hard, fight.Difficulty);
            Assert.Equal(2, fight.Attacker.SubUnits.Count);
            Assert.Equal(CivilizationType.Grece, fight.Defender.Civilization);

            AutoToResult(game);
            // The finished fight writes exactly one combat high score, with the profile, the
            // attackers' civilization, the difficulty and the fight's score.
            HighScores.ScoreEntry entry = Assert.Single(SaveManager.Instance.HighScores.CombatEntries);
            Assert.Equal("Tester", entry.PlayerName);
            Assert.Equal(CivilizationType.Perse, entry.Civilization);
            Assert.Equal(Difficulty.Hard, entry.Difficulty);
            Assert.Equal(fight.Result.Score, entry.Score);
            Press(game, "button");
            Assert.Equal(GameSingleton.Instance.MainMenuName, Application.loadedLevelName);
        }

        [Fact]
        public void SearchPuzzleCountdownRunsAndTheKeysFoundGiveTheLootToThePlayer()
        {
            Game game = Board();
            // Region 13 offers Search once the unit arrives there.
            Rules.MoveUnit(Rules.BoardState.UnitForRegion(18), 13);
            Until(game, () => Has(game, "Button", "Search"), 300);
            int gold = Rules.GetCurrentPlayer().Finances.CurrentMoney;
            game.Run("click Search");
            Assert.Equal("PuzzleGame", Application.loadedLevelName);
            SearchRuleManager search = (SearchRuleManager)GameSingleton.Instance.PuzzleRuleManager;
            SearchRuleManager.SearchPuzzleResult result = (SearchRuleManager.SearchPuzzleResult)search.Result;
            // "00:57" shows that the countdown is running before any move is made.
            Until(game, () => Has(game, "Label", "00:57"), 300);

            for (int moves = 0; moves < 300 && result.EarnedKeys < 3 && Application.loadedLevelName == "PuzzleGame"; moves++)
                Rotate(game, search.State, t => t == TokenType.Key ? 10 : t == TokenType.Monster ? -20 : 1);
            Assert.True(result.EarnedKeys >= 3, "keys found before the countdown ended");
            Assert.Equal("PuzzleGame", Application.loadedLevelName);

            // Up to 3600 frames, because cascades add time to the countdown.
            Until(game, () => Application.loadedLevelName == "BoardGame", 3600);   // cascades add time to the countdown
            game.Run("frames 30");
            int money = MapInfo.Instance.GetMoneyForSpecialLocation(13);
            // The loot tiers are 9 keys or more for all of the location's money, 6 for half,
            // otherwise a quarter. With 1000 and 7 keys that gives 500; 1000 and 3 keys gives 250,
            // with integer division.
            int loot = result.EarnedKeys >= 9 ? money : result.EarnedKeys >= 6 ? money / 2 : money / 4;
            Assert.Equal(gold + loot, Rules.GetCurrentPlayer().Finances.CurrentMoney);
            Assert.Contains(game.Controls, c => c.Kind == "Label" && c.Caption.Contains(result.EarnedKeys + " key"));
        }

        [Fact]
        public void EventPuzzleFillsGaugesUntilTheCountdownEndsAndTheEventAppliesWithThem()
        {
            // Setting the event in setup makes the board offer its challenge as soon as it shows.
            Game game = Board(brm => brm.CurrentEvent = StrategicEventInfo.Instance.GetEvent(StrategicEventInfo.IDs.GoldenAge));
            Until(game, () => Has(game, "Button", "Take the challenge"), 300);
            int gold = Rules.GetCurrentPlayer().Finances.CurrentMoney;
            game.Run("click Take the challenge");
            Assert.Equal("PuzzleGame", Application.loadedLevelName);
            Assert.True(Has(game, "Label", "Golden age"));
            EventRuleManager evt = (EventRuleManager)GameSingleton.Instance.PuzzleRuleManager;
            Assert.Equal(5, evt.State.Lines);

            for (int moves = 0; moves < 300 && Application.loadedLevelName == "PuzzleGame"; moves++)
                Rotate(game, evt.State, t => evt.GaugeContainer.ContainsKey(t) && !evt.GaugeContainer[t].IsFull ? 10 : 1);
            Assert.True(evt.GaugeContainer.Values.Any(g => g.Value > 0), "gauges were filled");

            game.Run("frames 30");
            int filled = ((EventRuleManager.EventPuzzleResult)evt.Result).FilledGauges;
            Assert.Equal(evt.GaugeContainer.Values.Count(g => g.IsFull), filled);
            // The gold gained is 500 for each full gauge plus 500: two full gauges give 1500.
            Assert.Equal(gold + 500 * (1 + filled), Rules.GetCurrentPlayer().Finances.CurrentMoney);
            Assert.Contains(game.Controls, c => c.Kind == "Label" && c.Caption.Contains("gold"));
        }

        [Fact]
        public void NavalFightShowsTheSeaAndEndsWithItsResultOnTheBoard()
        {
            Ship rome = new Ship("Roman fleet", CivilizationType.Rome), carthage = new Ship("Punic fleet", CivilizationType.Carthage);
            Game game = Board(brm =>
            {
                rome.AddSubUnit(new Infanterie(CivilizationType.Rome));
                carthage.AddSubUnit(new Tir(CivilizationType.Carthage));
                // Restores the fleet's movement points so the move below can still launch the
                // attack.
                rome.ResetMovementPoints();   // boarding took the turn before
                brm.BoardState.AddUnit(rome, 17);
                brm.BoardState.AddUnit(carthage, 14);
            });
            // The Roman fleet sails from 17 into the Punic fleet's region 14, which offers the
            // attack.
            Rules.MoveUnit(rome, 14);
            Until(game, () => Has(game, "Button", "<AttackButton>"), 300);
            Press(game, "AttackButton");
            Assert.Equal("PuzzleGame", Application.loadedLevelName);
            Assert.Contains("[PuzzleBackgrounds/Fight/Sea]", game.Screen());

            AutoToResult(game);
            Ship loser = rome.IsDeadUnit ? rome : carthage;
            Assert.True(loser.IsDeadUnit);
            Press(game, "button");
            Assert.Equal("BoardGame", Application.loadedLevelName);
            // The losing fleet is removed from the board's units after the result window closes.
            Assert.DoesNotContain(loser, Rules.BoardState.Units);
        }

        [Fact]
        public void MonsterFightShowsTheMonsterLairAndEndsWithItsResultOnTheBoard()
        {
            Game game = Board();
            Unit hero = Rules.BoardState.UnitForRegion(18), monster = Rules.BoardState.UnitForRegion(23);
            // Region 23 is guarded by a monster, and the fight background shows its lair.
            Assert.IsType<MonsterUnit>(monster);
            Rules.MoveUnit(hero, 23);
            Until(game, () => Has(game, "Button", "<AttackButton>"), 300);
            Press(game, "AttackButton");
            Assert.Equal("PuzzleGame", Application.loadedLevelName);
            Assert.Contains("[PuzzleBackgrounds/Fight/Monstres]", game.Screen());

            AutoToResult(game);   // after a monster fight the board shows the result
            // Unlike the other fights, the result is shown on the board itself, so no button is
            // pressed to leave.
            Assert.Equal("BoardGame", Application.loadedLevelName);
            Assert.True(Has(game, "Label", monster.IsDeadUnit ? "Victory" : "Defeat"));
            // The monster is off the board exactly when it died in the fight.
            Assert.Equal(monster.IsDeadUnit, !Rules.BoardState.Units.Contains(monster));
        }
    }
}

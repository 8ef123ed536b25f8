using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using PRIREREN.Enums;
using PRIREREN.Scenarii;
using PRIREREN.SubUnits;
using Xunit;

namespace PRIREREN.Tests
{
    /// <summary>The board that GameSingleton makes, and every scenario starting its first turn on it.</summary>
    public class LogicTests
    {
        /// <summary>
        /// Each civilization's capital region on the map.
        /// </summary>
        private static readonly (CivilizationType civ, int capital)[] Capitals =
            { (CivilizationType.Rome, 18), (CivilizationType.Grece, 41), (CivilizationType.Perse, 56), (CivilizationType.Egypte, 70), (CivilizationType.Carthage, 51) };

        /// <summary>
        /// Human first, then four CPU players, the order the skirmish menu adds them.
        /// </summary>
        private static readonly (CivilizationType civ, bool cpu)[] FivePlayers =
            { (CivilizationType.Rome, false), (CivilizationType.Carthage, true), (CivilizationType.Egypte, true), (CivilizationType.Grece, true), (CivilizationType.Perse, true) };

        [Fact]
        public void NewBoardHasTheCapitalsBarbariansAndMonsters()
        {
            // No players: the new board alone places units, and nothing is owned yet.
            LogicBoard b = LogicBoard.New(true, Difficulty.Medium);
            foreach (var c in Capitals)
            {
                Assert.Equal(c.capital, b.Rules.GetCapitalForCivilization(c.civ));
                Assert.Null(b.UnitAt(c.capital));
            }
            for (int i = 1; i <= MapInfo.Instance.RegionCount; i++)
            {
                Unit unit = b.UnitAt(i);
                // City sites that are not capitals hold attacking barbarians, monster regions a
                // single monster, and every other region, capitals included, stays empty.
                if (MapInfo.Instance.IsCitySite(i) && !b.Rules.IsCapital(i))
                {
                    Assert.Equal(CivilizationType.Barbare, unit.Civilization);
                    Assert.True(unit.ContainsAttackingUnits());
                }
                else if (MapInfo.Instance.IsMonsterRegion(i))
                {
                    Assert.IsType<Monster>(Assert.Single(Assert.IsType<MonsterUnit>(unit).SubUnits));
                }
                else
                    Assert.Null(unit);
                Assert.Null(b.OwnerOf(i));
            }

            // the players as the skirmish menu adds them; the mode builds their capitals
            b = LogicBoard.Start(typeof(ScenarioCapitales), Difficulty.Medium, true, FivePlayers);
            foreach (var c in Capitals)
            {
                Assert.Same(b.Player(c.civ), b.OwnerOf(c.capital));
                Assert.Equal(3, b.Rules.GetCityForRegion(c.capital).Level);
                Assert.NotNull(b.Rules.GetHeroUnitForPlayer(b.Player(c.civ)));
            }
        }

        /// <summary>
        /// Twenty campaign missions (five civilizations, four missions each) and six free modes; c
        /// + m &gt; 1 is false only for Rome1_1.
        /// </summary>
        public static IEnumerable<object[]> AllScenarios()
        {
            // CampaignGameManager.initCivilizationMission: Rome and Greece easy, Persia and Egypt medium, Carthage hard;
            // Rome's first mission without special locations
            string[] civs = { "Rome1_", "Grece2_", "Perse3_", "Egypte4_", "Carthage5_" };
            // Indexed like civs: the difficulty of each civilization's missions.
            Difficulty[] difficulties = { Difficulty.Easy, Difficulty.Easy, Difficulty.Medium, Difficulty.Medium, Difficulty.Hard };
            for (int c = 0; c < civs.Length; c++)
                for (int m = 1; m <= 4; m++)
                    yield return new object[] { "Scenario" + civs[c] + m, difficulties[c], c + m > 1 };
            foreach (string mode in new[] { "ScenarioTotale", "ScenarioSpeedDating", "ScenarioMegalopolis", "ScenarioTresorDeGuerre", "ScenarioCapitales", "ScenarioBigRip" })
                yield return new object[] { mode, Difficulty.Medium, true };
        }

        [Theory]
        [MemberData(nameof(AllScenarios))]
        public void EveryScenarioStartsItsFirstTurn(string name, Difficulty difficulty, bool specialLocations)
        {
            // The true argument makes a missing scenario type throw instead of returning null.
            System.Type type = typeof(Scenario).Assembly.GetType("PRIREREN.Scenarii." + name, true);
            LogicBoard b;
            // Only campaign mission names hold an underscore.
            if (name.Contains("_"))
                b = LogicBoard.Start(type, difficulty, specialLocations);                       // CampaignGameManager
            else if (name == "ScenarioBigRip")                                                   // BoardGameManager.Awake's fallback
            {
                // The board is built on Easy while the scenario gets the theory's difficulty; the
                // human starts with 10000, the CPU with 0.
                b = LogicBoard.New(true, Difficulty.Easy);
                b.Rules.BoardState.AddPlayer(new Player(10000, false, CivilizationType.Rome, "Human"));
                b.Rules.BoardState.AddPlayer(new Player(0, true, CivilizationType.Egypte, "CPU"));
                b.Begin(new ScenarioBigRip(difficulty, b.Rules));
            }
            else
                b = LogicBoard.Start(type, difficulty, specialLocations, FivePlayers);           // CarrouselSelectorGameManager

            Player human = b.Rules.GetCurrentPlayer();
            Assert.False(human.CPUDriven);
            Assert.Same(b.Player(b.Scenario.HumanCivilization), human);
            Assert.Contains(b.Rules.BoardState.Units, u => u.Civilization == human.Civilization);
            Assert.True(b.Rules.FirstTurnDone);
            // Runs the turn start only if no "turn" line was heard, so it is never run twice.
            if (!b.Heard.Contains("turn " + human.Civilization))
                b.Rules.DoTurn();                  // the campaign missions skip the first turn start (DisableFirstTurn); run it anyway
            Assert.Contains("turn " + human.Civilization, b.Heard);
            b.Frame();                                                                           // the screen's first Update
            b.Frame();
            // Two frames must leave the scenario inside its steps with nothing won or lost.
            Assert.True(b.StepIndex < b.StepCount);
            Assert.Equal(0, b.Won + b.Lost);
            Assert.Same(human, b.Rules.GetCurrentPlayer());
        }
    }

    /// <summary>
    /// What the menus and the board screen do around the logic, in their own steps: GameSingleton makes the board,
    /// the menu adds the players and starts the scenario, the board screen plugs its handlers (BoardGameManager.Start)
    /// and starts the first turn (manageBoardReturns). The handlers only record.
    /// </summary>
    internal sealed class LogicBoard
    {
        public BoardRulesManager Rules;
        public Scenario Scenario;
        public readonly List<string> Heard = new List<string>();
        public readonly List<Unit[]> Encounters = new List<Unit[]>();
        public readonly List<CivilizationType> Destroyed = new List<CivilizationType>();
        public readonly List<Scenario.RestrictorDialogDefinition> Warnings = new List<Scenario.RestrictorDialogDefinition>();
        public int Won, Lost, Goals;

        /// <summary>
        /// Runs once before LogicBoard is first used, so the data folder exists before any board is
        /// made; the process id keeps concurrent runs apart.
        /// </summary>
        static LogicBoard()
        {
            string data = Path.Combine(Path.GetTempPath(), "prireren-logic-tests-" + Environment.ProcessId);
            Directory.CreateDirectory(data);
            Environment.SetEnvironmentVariable("PRIREREN_DATA", data);
        }

        /// <summary>GameSingleton.CreateBoardRulesManager, then the players as the skirmish menu adds them (human first).</summary>
        public static LogicBoard New(bool specialLocations, Difficulty difficulty, params (CivilizationType civ, bool cpu)[] players)
        {
            UnityEngine.Engine.Reset();
            // the handler that an earlier board of these tests plugged (Plug) stays on the singleton
            clearEvent(GameSingleton.Instance, "FightAutoSolved");
            // Seeded before the board is made, so unit placement and later draws repeat from run
            // to run.
            Seed(1);
            LogicBoard b = new LogicBoard();
            b.Rules = GameSingleton.Instance.CreateBoardRulesManager(specialLocations, difficulty);
            foreach (var p in players)
                b.Rules.BoardState.AddPlayer(new Player(0, p.cpu, p.civ, string.Empty));
            return b;
        }

        private static void clearEvent(object owner, string name)
        {
            owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(owner, null);
        }

        /// <summary>Every random stream the logic draws from, fixed so that a run is the same each time.</summary>
        public static void Seed(int seed)
        {
            // Each type draws from its own stream, so each one is seeded separately.
            RandomGenerator.Instance.SetRandomSeed<RandomGenerator>(seed);
            RandomGenerator.Instance.SetRandomSeed<PuzzleState>(seed);
            RandomGenerator.Instance.SetRandomSeed<RuleManagers.FightingRuleManager>(seed);
            RandomGenerator.Instance.SetRandomSeed<StrategicEvent>(seed);
        }

        /// <summary>Free mode as the skirmish menu starts it, or a campaign mission as the campaign menu does (reflection ctor).</summary>
        public static LogicBoard Start(Type scenarioType, Difficulty difficulty, bool specialLocations = true, params (CivilizationType civ, bool cpu)[] players)
        {
            LogicBoard b = New(specialLocations, difficulty, players);
            // The scenario type needs a (Difficulty, BoardRulesManager) constructor; without one
            // GetConstructor returns null and this throws.
            Scenario s = scenarioType.GetConstructor(new Type[] { typeof(Difficulty), typeof(BoardRulesManager) })
                .Invoke(new object[] { difficulty, b.Rules }) as Scenario;
            b.Begin(s);
            return b;
        }

        /// <summary>GameSingleton.StartScenario, BoardGameManager.Awake/Start's subscriptions, then its manageBoardReturns.</summary>
        public void Begin(Scenario scenario)
        {
            GameSingleton.Instance.StartScenario(scenario);
            // The scenario is read back from ScenariiManager, the instance StartScenario
            // registered.
            Scenario = ScenariiManager.Instance.Scenario;
            Rules.BoardState.UpdateAllOwners();
            // Plug needs Scenario set, and it must come before DoTurn so the first turn start is
            // recorded in Heard.
            Plug();
            Scenario.ReceiveScenarioEvent(new BoardStartingEvent(false));
            // Campaign missions may already count the first turn as done; it is then not run here.
            if (!Rules.FirstTurnDone)
                Rules.DoTurn();
        }

        /// <summary>The subscriptions of BoardGameManager.Start: each handler records what the screen would show.</summary>
        public void Plug()
        {
            GameSingleton.Instance.FightAutoSolved += ReturnFromPuzzle;
            Rules.BoardState.SubUnitRemoved += u => { };
            Rules.UnitMoved += (u, from, to) => Heard.Add("moved " + from + ">" + to);
            Rules.UnitDropped += u => Heard.Add("dropped");
            // Returns true to the turn start after recording which player it is.
            Rules.TurnStarted += () => { Heard.Add("turn " + Rules.GetCurrentPlayer().Civilization); return true; };
            Rules.TurnEnded += () => { };
            Rules.HostileUnitEncountered += onHostileEncountered;
            Rules.MoneyAdded += (r, amount, m) => { };
            Rules.StrategicEventTriggered += e => { };
            Rules.SearchRegionSearched += (u, item, money) => Heard.Add("searched " + item + " " + money);
            Rules.MonsterResultApplied += (a, d, won, item, got) => Heard.Add("monster " + won + " " + got);
            Rules.FightResultApplied += (a, d, r) => Heard.Add("fight");
            Rules.CurrentEventApplied += e => Heard.Add("event " + e.ID);
            Rules.CivilizationDestroyed += c => Destroyed.Add(c);
            Rules.SubUnitExecuted += (su, r, d, s) => { };
            Rules.RegionCentredLocked += (r, d) => { };
            Rules.UnitDropSoundRequired += r => { };
            Scenario.ScenarioWon += (w, free) => Won++;
            Scenario.ScenarioLost += free => Lost++;
            Scenario.GoalAccomplishmentNotified += texts => Goals++;
            Scenario.ScenarioRestrictorFailed += w => Warnings.Add(w);
            Scenario.DispensableGoalUnlocked += t => { };
            Scenario.DispensableGoalTerminated += (t, ok) => { };
        }

        // BoardGameManager.onHostileEncountered: a human side gets BeforeFightingWindow (or SpecialLocationWindow), recorded here;
        // CPU against CPU is auto-resolved by GameSingleton.StartFight, which reports through FightAutoSolved
        private void onHostileEncountered(Unit attacker, Unit defender, int defenderRegion, int attackerRegion)
        {
            // Recorded when the current player or the defender is human; only CPU against CPU is
            // fought here.
            if (!Rules.GetCurrentPlayer().CPUDriven || !Rules.BoardState.IsCPUDrivenCivilization(defender.Civilization))
                Encounters.Add(new[] { attacker, defender });
            else
                GameSingleton.Instance.StartFight(Rules.Difficulty, attacker, defender, attackerRegion);
        }

        // BoardGameManager.onFightAutoSolved and manageBoardReturns: the outcome of the puzzle goes back to the board
        // (GameSingleton.PuzzleFinished is left out: without the board screen it takes the quick-fight path to its windows)
        public void ReturnFromPuzzle()
        {
            PuzzleRuleManager prm = GameSingleton.Instance.PuzzleRuleManager;
            // The board is told it is starting again before the result is applied.
            Scenario.ReceiveScenarioEvent(new BoardStartingEvent(true));
            // Dispatch by puzzle kind; any other rule manager leaves the board unchanged.
            if (prm is RuleManagers.FightingRuleManager frm)
                Rules.ApplyFightingResultFromFight(frm.Attacker, frm.Defender, frm.Result as RuleManagers.FightingRuleManager.FightingPuzzleResult, frm.AttackerRegion);
            else if (prm is RuleManagers.EventRuleManager)
                Rules.ApplyCurrentEvent((prm.Result as RuleManagers.EventRuleManager.EventPuzzleResult).FilledGauges);
            else if (prm is RuleManagers.SearchRuleManager)
                Rules.AddSearchRewardToPlayer(prm.Result as RuleManagers.SearchRuleManager.SearchPuzzleResult);
        }

        /// <summary>BoardGameManager.Update on CPU turns: TopCPUController.PlayNextMove each frame until a human plays.</summary>
        public int PlayCpuTurns(int maxFrames = 2000)
        {
            int frames = 0;
            // Bounded by maxFrames; when a CPU never hands over, the loop ends with frames at
            // maxFrames + 1.
            while (Rules.GetCurrentPlayer().CPUDriven && frames++ < maxFrames)
            {
                // The scenario pass runs before each CPU move, as on a frame.
                Frame();
                PRIREREN.IA.TopCPUController.Instance.PlayNextMove(Rules);
            }
            return frames;
        }

        /// <summary>BoardGameManager.Update's scenario pass, once a frame while no window is open.</summary>
        public void Frame()
        {
            Scenario.UpdateTriggersAndCallbacks(Rules, null);
        }

        /// <summary>The scenario's current step and its number of steps (Scenario keeps them private).</summary>
        public int StepIndex
        {
            // Reads private fields by name; renaming either field makes GetField return null and
            // these getters throw.
            get { return (int)typeof(Scenario).GetField("_currentObjectiveIndex", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Scenario); }
        }

        public int StepCount
        {
            get { return ((System.Collections.IList)typeof(Scenario).GetField("_objectives", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Scenario)).Count; }
        }

        /// <summary>How many of the scenario's labelled steps are done (QuestWindow's list).</summary>
        public int StepsDone()
        {
            // Counts the labels whose flag is true.
            return Scenario.GetStepLabelsForDisplay().FindAll(s => s.Key).Count;
        }

        // What the board screen and its windows send to the scenario: a window opening (PRIRERENWindow.OnEnable, refused by the
        // scenario's restrictors) and closing (closeWindow), a unit clicked (onUnitVisualClicked), a region clicked (onRegionClicked)
        public bool OpenWindow(string name)
        {
            WindowRelatedEvent e = new WindowRelatedEvent(new List<string> { name }, false);
            // A window refused by a restrictor is never reported as opened.
            if (!Scenario.CheckRestrictorsForAuthorization(e, true))
                return false;
            Scenario.ReceiveScenarioEvent(e);
            return true;
        }

        public void CloseWindow(string name)
        {
            Scenario.ReceiveScenarioEvent(new WindowRelatedEvent(new List<string> { name }, true));
        }

        public void ClickUnit(int region)
        {
            Scenario.ReceiveScenarioEvent(new UnitSelectionOnRegionEvent(region));
        }

        public bool ClickRegion(int region)
        {
            // Same order as OpenWindow: the check first, and the region event only when allowed.
            if (!Scenario.CheckRestrictorsForAuthorization(new RegionSelectionEvent(region), true))
                return false;
            Scenario.ReceiveScenarioEvent(new RegionSelectionEvent(region));
            return true;
        }

        public Player Player(CivilizationType civ) { return Rules.GetPlayerForCivilization(civ); }
        public Unit UnitAt(int region) { return Rules.GetUnitForRegion(region); }
        public Player OwnerOf(int region) { return Rules.BoardState.OwnerForRegion(region); }
    }
}

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using PRIREREN.Enums;
using PRIREREN.Host;
using PRIREREN.MasterServer;
using PRIREREN.RuleManagers;
using UnityEngine;
using Xunit;

namespace PRIREREN.Tests
{
    /// <summary>
    /// The multiplayer screen (Menu_Multi) on this machine: the master-server stand-in runs here on a free loopback port
    /// and the players reach it as the program does, through the default HTTP proxy (HTTP_PROXY for a program, the same
    /// setting set here for this process). One player runs in this process, the other (for a duel) is the built Host
    /// program started as a child under a name of its own and driven through its standard input.
    /// </summary>
    public class MultiTests : IDisposable
    {
        private readonly MasterServerStandIn _master = MasterServerStandIn.Start(0);
        private readonly IWebProxy _proxy = WebRequest.DefaultWebProxy;
        private readonly List<string> _folders = new List<string>();
        private Peer _peer;

        public MultiTests()
        {
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + _master.Port);
        }

        public void Dispose()
        {
            if (_peer != null) _peer.Dispose();
            Engine.Reset();
            _master.Stop();
            WebRequest.DefaultWebProxy = _proxy;
            MultiPlayer.Instance.IsRunning = false;
            MultiPlayer.Instance.PlayVSBot = false;
            MultiPlayer.Instance.TestRetreat = MultiPlayer.Instance.ValidRetreat = MultiPlayer.Instance.StopGame = false;
            MultiPlayer.Instance.ResetServerClientRegistrations();
            MultiPlayer.Instance.CurrentState = MultiPlayer.State.None;
            foreach (string folder in _folders) if (Directory.Exists(folder)) Directory.Delete(folder, true);
        }

        // ---------------------------------------------------------------- helpers

        private string NewFolder()
        {
            string data = Path.Combine(Path.GetTempPath(), "prireren-multi-" + Guid.NewGuid().ToString("N"));
            _folders.Add(data);
            return data;
        }

        /// <summary>
        /// From the program's start to Menu_Multi, with a new profile of that name (this process gets a name of its own
        /// for LogoFader's single-instance check).
        /// </summary>
        private Game Boot(string name)
        {
            ProgramRun.New(_folders);
            ProgramRun.NameThisProcess("multi");
            Game game = new Game();
            game.Start();
            for (int i = 0; i < 900 && !game.Controls.Any(c => c.Kind == "TextField"); i++) game.Frames(1);
            game.Run("type " + name);
            game.Run("click Create");
            game.Run("click No");
            game.Run("click Multiplayer");
            game.Run("frames 2");
            return game;
        }

        /// <summary>The other player: the built program, started under a name of its own, up to Menu_Multi.</summary>
        private Peer BootPeer(string name)
        {
            _peer = new Peer(NewFolder(), _master.Port);
            _peer.Run("frames 900");
            _peer.Run("type " + name);
            _peer.Run("click Create");
            _peer.Run("click No");
            _peer.Run("click Multiplayer");
            return _peer;
        }

        private static bool Has(Game game, string kind, string caption)
        {
            return game.Controls.Any(c => c.Kind == kind && c.Caption == caption && c.Enabled);
        }

        /// <summary>Whether a printed screen shows that control enabled.</summary>
        private static bool Shows(string screen, string kind, string caption)
        {
            return screen.Split('\n').Any(l => l.Trim() == kind.PadRight(12) + caption);
        }

        /// <summary>The power and life labels drawn after each sub-unit's detail button, in order, from lines "kind caption".</summary>
        private static string[] Armies(IEnumerable<string> controls)
        {
            string[] c = controls.Select(l => System.Text.RegularExpressions.Regex.Replace(l, " +", " ")).ToArray();
            return Enumerable.Range(0, c.Length).Where(i => c[i] == "Button <SubUnitDetailButton>" && i + 2 < c.Length)
                .SelectMany(i => new[] { c[i + 1], c[i + 2] }).ToArray();
        }

        private static string F(float x) { return x.ToString("0.####", CultureInfo.InvariantCulture); }

        /// <summary>The command that plays a move: a drag of a token onto its neighbour (the grid's texture coordinates), or Strike.</summary>
        private static string Command(PuzzleState s, PuzzleState.Move move)
        {
            if (move is PuzzleState.StrikeMove) return "click AttackButton";
            int i0, j0, i1, j1;
            s.MoveToIJ((PuzzleState.SwapMove)move, out i0, out j0, out i1, out j1);
            return "drag Grid " + F((j0 + .5f) / s.Columns) + " " + F(1 - (i0 + .5f) / s.Lines) + " Grid " + F((j1 + .5f) / s.Columns) + " " + F(1 - (i1 + .5f) / s.Lines);
        }

        /// <summary>
        /// Lets both players run a frame at a time until done: what one sends reaches the other in real time, not in
        /// frames (up to 10 s).
        /// </summary>
        private void Both(Game alice, Func<bool> done, string what)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done())
            {
                Assert.True(watch.ElapsedMilliseconds < 10000, what + " did not happen:\n" + alice.Print() + "\n" + _peer.Last);
                alice.Frames(1);
                _peer.Run("frames 1");
                System.Threading.Thread.Sleep(1);
            }
        }

        /// <summary>
        /// Alice (here) creates a game of budget 3500 and 10 s a move; Bob (the child) finds it with his filters, joins;
        /// in the lobby Alice takes a legionary, Bob a horseman, both press Play: the duel starts on both sides.
        /// </summary>
        private Game StartDuel()
        {
            Game alice = Boot("Alice");
            Peer bob = BootPeer("Bob");

            alice.Run("click Create a game");
            alice.Run("click <Money0>");
            alice.Run("click <Timer0>");
            alice.Run("click Create a game");
            alice.Run("frames 3");
            Assert.True(MultiPlayer.Instance.CurrentState == MultiPlayer.State.InLobby, alice.Print());

            Assert.True(Shows(bob.Run("click <Money1>"), "Toggle", "<Money1> = on"));
            string list = bob.Run("frames 100");
            Assert.False(Shows(list, "Button", "Alice"), list);      // 5000: not that game's budget
            list = bob.Run("click <Money0>");
            Assert.True(Shows(list, "Button", "Alice") && Shows(list, "Button", "3500") && Shows(list, "Button", "10 seconds"), list);
            Assert.False(Shows(bob.Run("click <Timer2>"), "Button", "Alice"));
            Assert.True(Shows(bob.Run("click <Timer0>"), "Button", "Alice"));
            bob.Run("click Alice");
            Assert.True(Shows(bob.Run("click Join a game"), "Label", "Connecting..."));
            Both(alice, () => MultiPlayer.Instance.HasClient && Shows(bob.Last, "Button", "Play"), "joining");
            Assert.True(Shows(bob.Last, "Label", "Time per move") && Shows(bob.Last, "Label", "10 seconds"), bob.Last);

            alice.Run("click [SubUnits/Portraits/Rome/Infanterie]");
            bob.Run("click <RightCarrouselButton>");
            Assert.True(Shows(bob.Run("click [SubUnits/Portraits/Rome/Cavalerie]"), "Label", "2700"));   // 3500 - 800 left
            for (int k = 0; k < 4; k++) bob.Run("click <RightCarrouselButton>");
            string lobby = bob.Run("click [SubUnits/Portraits/Rome/Mythique]");                              // 1500: 1200 left
            Assert.True(Shows(lobby, "Label", "1200") && Shows(lobby, "Label", "[SubUnits/Portraits/Rome/Mythique_grayscale]"), lobby);
            Assert.True(Shows(bob.Run("click [SubUnits/Portraits_thumbs/Rome/Mythique]"), "Label", "2700"));  // taken out again
            Assert.Contains("Waiting for an opponent...", bob.Run("click Play"));
            Both(alice, () => Has(alice, "Button", "Play"), "Bob's army reaching Alice");
            bob.Seen.Clear();
            alice.Run("click Play");
            FightingInteractionManager duel = (FightingInteractionManager)UnityEngine.Object.FindObjectOfType(typeof(FightingInteractionManager));
            Both(alice, () => !duel.WaitForNetwork && bob.Seen.ToString().Contains("Level is loaded - calling rpcNetworkReady"), "the duel's start");
            Assert.Equal(MultiPlayer.State.InGame, MultiPlayer.Instance.CurrentState);
            return alice;
        }

        // ---------------------------------------------------------------- J8: the duel between two programs

        [Fact]
        public void DuelBetweenTwoProgramsIsMirroredMoveByMoveUntilBothSeeTheResultAndReturnToTheMenu()
        {
            Game alice = StartDuel();
            FightingRuleManager fight = (FightingRuleManager)GameSingleton.Instance.PuzzleRuleManager;
            int moves = 0;
            fight.MoveDone += m => moves++;

            // Alice attacks first; her 10 s run out: the game plays for her, and Bob's side plays the same move
            for (int k = 0; k < 60; k++) { alice.Frames(1); _peer.Run("frames 1"); }
            Assert.Contains(alice.Controls, c => c.Kind == "Label" && (c.Caption == "9" || c.Caption == "8"));   // the turn's message (1 s), then her 10 s, a second on
            Assert.Equal(fight.Attacker, fight.PlayingUnit);
            _peer.Seen.Clear();
            Both(alice, () => moves == 1 && _peer.Seen.ToString().Contains("[RPC] moveDone"), "the move played when time ran out");

            // then each plays the best move it sees, on its own side, until one army is dead
            Func<bool> over = () => fight.Attacker.IsDeadUnit || fight.Defender.IsDeadUnit;
            for (int step = 0; step < 1000 && !over(); step++)
            {
                string command = Command(fight.State, fight.GetBestMove(Difficulty.Hard));
                int before = moves;
                if (fight.PlayingUnit == fight.Attacker) alice.Run(command);
                else _peer.Run(command);
                for (int k = 0; k < 10 && moves == before && !over(); k++)
                {
                    alice.Frames(6);
                    _peer.Run("frames 6");
                }
            }
            Assert.True(over(), "the duel did not end");
            bool won = fight.Defender.IsDeadUnit;
            Both(alice, () => Has(alice, "Label", won ? "Victory" : "Defeat") && Shows(_peer.Last, "Label", won ? "Defeat" : "Victory"), "the result");
            Assert.Equal(Armies(alice.Controls.Where(c => c.Kind != "Texture").Select(c => c.Kind + " " + c.Caption)), Armies(_peer.Last.Split('\n').Select(l => l.Trim())));

            alice.Run("click button");
            Assert.Equal("Menu_Multi", Application.loadedLevelName);
            Assert.True(Has(alice, "Button", "Create a game"));
            Both(alice, () => Shows(_peer.Last, "Label", "Your opponent has left the game."), "Bob's news");
            string bob = _peer.Run("click Close");
            Assert.True(Shows(bob, "Button", "Create a game") && bob.Contains("level Menu_Multi"), bob);
        }

        [Serializable]
        private class NotOfTheGame
        {
            public static bool Built;
            [OnDeserialized] private void Done(StreamingContext context) { Built = true; }
        }

        [Fact]
        public void AnArmyFromTheOtherPlayerIsBuiltOfTheGamesOwnTypesOnly()
        {
            Boot("Alice");
            MenuMultiManager menu = (MenuMultiManager)UnityEngine.Object.FindObjectOfType(typeof(MenuMultiManager));
            MemoryStream sent = new MemoryStream();
            new BinaryFormatter().Serialize(sent, new NotOfTheGame());
            MethodInfo rpc = typeof(MenuMultiManager).GetMethod("rpcAddEnemySubUnit", BindingFlags.NonPublic | BindingFlags.Instance);
            Assert.Throws<TargetInvocationException>(() => rpc.Invoke(menu, new object[] { Convert.ToBase64String(sent.ToArray()) }));
            Assert.False(NotOfTheGame.Built);
        }

        [Fact]
        public void RetreatAsksForConfirmationThenTheOtherSideIsToldItsOpponentLeft()
        {
            Game alice = StartDuel();

            alice.Run("click EscapeButton");
            Assert.True(Has(alice, "Label", "Retreat and leave the game?") && Has(alice, "Button", "Yes"), alice.Print());
            alice.Run("click No");
            Assert.DoesNotContain(alice.Controls, c => c.Kind == "Window");
            Assert.True(Network.isServer && Has(alice, "Button", "<EscapeButton>"));

            alice.Run("click EscapeButton");
            alice.Run("click Yes");
            Assert.False(Network.isServer);
            Both(alice, () => Has(alice, "Label", "Defeat") && Shows(_peer.Last, "Label", "Your opponent has left the game."), "the retreat");
            Assert.True(Shows(_peer.Run("click Close"), "Button", "Create a game"));
            alice.Run("click button");
            Assert.True(Has(alice, "Button", "Create a game") && Application.loadedLevelName == "Menu_Multi");
        }

        // ---------------------------------------------------------------- J8: the bot, and no master server

        [Fact]
        public void MarcellusTheBotHostIsPlayedWithoutASecondProgram()
        {
            Game game = Boot("Alice");
            Assert.True(Has(game, "Button", "Marcellus") && Has(game, "Button", "3500") && Has(game, "Button", "10 seconds"), game.Print());
            game.Run("click Marcellus");
            game.Run("click Join a game");
            Assert.True(MultiPlayer.Instance.PlayVSBot && MultiPlayer.Instance.CurrentState == MultiPlayer.State.InLobby);
            game.Run("click [SubUnits/Portraits/Rome/Infanterie]");
            game.Run("click Play");
            FightingRuleManager fight = (FightingRuleManager)GameSingleton.Instance.PuzzleRuleManager;
            Assert.True(fight.DefenderIsCPU && !fight.AttackerIsCPU && fight.Defender.SubUnits.Count > 1);
            Assert.False(Network.isServer || Network.isClient);

            Func<bool> over = () => fight.Attacker.IsDeadUnit || fight.Defender.IsDeadUnit;
            for (int step = 0; step < 3000 && !over(); step++)
            {
                if (fight.PlayingUnit == fight.Attacker) game.Run(Command(fight.State, fight.GetBestMove(Difficulty.Hard)));
                game.Frames(5);
            }
            for (int k = 0; k < 300 && !(Has(game, "Label", "Victory") || Has(game, "Label", "Defeat")); k++) game.Frames(5);
            Assert.True(Has(game, "Label", fight.Defender.IsDeadUnit ? "Victory" : "Defeat"), game.Print());
            game.Run("click button");
            Assert.True(Has(game, "Button", "Marcellus") && Application.loadedLevelName == "Menu_Multi", game.Print());
        }

        [Fact]
        public void WithNoMasterServerTheNetworkUnavailablePopupShows()
        {
            const string unavailable = "The game server cannot be reached.\nPlease try again later.";
            Game game = Boot("Alice");
            Assert.True(Has(game, "Button", "Create a game"));

            _master.Stop();   // gone after the address list came: the next refresh of the list fails
            game.Run("frames 100");
            Assert.True(Has(game, "Label", unavailable), game.Print());
            Assert.False(Has(game, "Button", "Create a game"));
            game.Run("click Cancel");
            Assert.True(Has(game, "Button", "Multiplayer"));

            game.Run("click Multiplayer");   // no answer at the address list's address either
            game.Run("frames 2");
            Assert.Equal(MultiPlayer.State.MasterError, MultiPlayer.Instance.CurrentState);
            Assert.True(Has(game, "Label", unavailable) && !Has(game, "Button", "Marcellus"), game.Print());
        }
    }

    /// <summary>
    /// The other player: the built Host program (next to this assembly) copied under a name of its own, so that neither
    /// program's single-instance check takes the other for itself, started with its own data folder and the master-server
    /// stand-in as its HTTP proxy, and driven through its standard input. Killed and removed on Dispose.
    /// </summary>
    internal sealed class Peer : IDisposable
    {
        private readonly Process _process;
        private readonly string _program;

        public Peer(string data, int masterPort)
        {
            _program = Path.Combine(AppContext.BaseDirectory, "peer" + Environment.ProcessId);
            File.Copy(Path.Combine(AppContext.BaseDirectory, "Host"), _program, true);
            ProcessStartInfo start = new ProcessStartInfo(_program) { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
            start.Environment["PRIREREN_DATA"] = data;
            start.Environment["HTTP_PROXY"] = start.Environment["http_proxy"] = "http://127.0.0.1:" + masterPort;
            start.Environment.Remove("NO_PROXY");
            start.Environment.Remove("no_proxy");
            _process = Process.Start(start);
            try { Read(); }
            catch (Exception) { Dispose(); throw; }
        }

        /// <summary>What the program printed after the last command.</summary>
        public string Last = "";

        /// <summary>What the program printed since this was last cleared.</summary>
        public readonly System.Text.StringBuilder Seen = new System.Text.StringBuilder();

        /// <summary>Runs a command and returns what the program printed after it.</summary>
        public string Run(string command)
        {
            _process.StandardInput.WriteLine(command);
            Last = Read();
            Seen.Append(Last);
            return Last;
        }

        /// <summary>What the program prints until it has answered a marker command.</summary>
        private string Read()
        {
            _process.StandardInput.WriteLine("sync");
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            while (true)
            {
                System.Threading.Tasks.Task<string> line = _process.StandardOutput.ReadLineAsync();
                if (!line.Wait(20000) || line.Result == null) throw new Exception("the other player stopped answering:\n" + sb);
                if (line.Result.StartsWith("unknown command 'sync'")) return sb.ToString();
                sb.AppendLine(line.Result);
            }
        }

        public void Dispose()
        {
            try { _process.Kill(true); _process.WaitForExit(5000); } catch (Exception) { }
            _process.Dispose();
            try { File.Delete(_program); } catch (Exception) { }
        }
    }
}

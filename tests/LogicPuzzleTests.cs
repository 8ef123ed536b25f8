/*
 * Drives the search and event puzzles to their end and hands each result back to a fresh skirmish
 * board, then checks the money, hero items, special locations and current event it leaves. The
 * search and event tests play a puzzle through RotatePuzzle, which listens to the puzzle rule
 * manager's events and plays rotate moves. Whenever a move ends the turn, RotatePuzzle calls
 * NextTurn before the next move. Results reach the board through LogicBoard.ReturnFromPuzzle or by
 * calling the board rules directly. Strategic events are either fetched by ID or drawn by playing
 * seeded turns.
 */
using System.Collections.Generic;
using System.Linq;
using PRIREREN.Enums;
using PRIREREN.RuleManagers;
using PRIREREN.Scenarii;
using PRIREREN.SubUnits;
using Xunit;

namespace PRIREREN.Tests
{
    /// <summary>Search and event puzzles, strategic events.</summary>
    public class LogicPuzzleTests
    {
        /// <summary>
        /// Rome is the human and Greece a CPU in the Totale mode, on easy with special locations.
        /// LogicBoard.Start reseeds every random stream, so draws and puzzle grids repeat from run
        /// to run.
        /// </summary>
        private static LogicBoard Skirmish()
        {
            return LogicBoard.Start(typeof(ScenarioTotale), Difficulty.Easy, true, (CivilizationType.Rome, false), (CivilizationType.Grece, true));
        }

        // What SearchInteractionManager / EventWindowV2 plug, and GridVisual's rotate cursor: the next turn after each turn end
        private sealed class RotatePuzzle
        {
            /// <summary>
            /// Set by PuzzleFinished. Rotate stops playing as soon as it turns true.
            /// </summary>
            public bool Finished;
            public int Moves;
            private readonly PuzzleRuleManager _rules;
            private readonly System.Action<PuzzleState.Move> _doMove;
            /// <summary>
            /// Set by TurnEnded and cleared in Rotate just before NextTurn, so a new turn starts
            /// only after the move that ended the previous one.
            /// </summary>
            private bool _turnEnded;

            public RotatePuzzle(PuzzleRuleManager rules, System.Action<PuzzleState.Move> doMove)
            {
                _rules = rules;
                _doMove = doMove;
                rules.PuzzleFinished += () => Finished = true;
                rules.MoveDone += m => Moves++;
                rules.ResultDone += (s, r) => { };
                rules.TurnEnded += () => _turnEnded = true;
            }

            // the cursor clicked over the 2x2 block whose top right token is (i, j), on every block in turn
            public void Rotate(int count)
            {
                PuzzleState state = _rules.State;
                for (int k = 0; k < count && !Finished; k++)
                {
                    // Walks the blocks row by row, with i from 0 to Lines-2 and j from 1 to
                    // Columns-1. On a 9x9 grid, k=0 gives (0,1), k=7 gives (7,1), k=8 gives (0,2)
                    // and k=63 gives (7,8). At k=64 the walk starts again at (0,1).
                    int i = k % (state.Lines - 1), j = 1 + (k / (state.Lines - 1)) % (state.Columns - 1);
                    _doMove(state.CreateRotateMove(i, j));
                    if (_turnEnded) { _turnEnded = false; _rules.NextTurn(); }
                }
            }
        }

        [Fact]
        public void SearchPuzzleOnASearchLocationRewardsTheSearcher()
        {
            LogicBoard b = Skirmish();
            Player rome = b.Player(CivilizationType.Rome);
            int discovered = 0;
            // Counts the SpecialLocationDiscovered events that the move into region 13 raises.
            b.Rules.BoardState.SpecialLocationDiscovered += u => discovered++;
            Unit army = b.UnitAt(18);
            Assert.True(b.Rules.MoveUnit(army, 13));
            Assert.Equal(1, discovered);                                 // SpecialLocationWindow opens
            Assert.True(b.Rules.IsSearchRegion(13));
            // Money before the reward, so the later check measures only what the search adds.
            int money = rome.CurrentMoney;

            // the window's Search button
            GameSingleton.Instance.StartPuzzle(new SearchRuleManager(
                new PuzzleState(9, 9, new[] { TokenType.Search0, TokenType.Search1, TokenType.Search2, TokenType.Search3, TokenType.Key, TokenType.Monster }, 6),
                b.Rules.Difficulty, army, 13));
            // StartPuzzle keeps the manager on the singleton; it is read back from there, as the
            // board screen would.
            SearchRuleManager search = GameSingleton.Instance.PuzzleRuleManager as SearchRuleManager;
            int started = 0;
            search.CountdownStarted += () => started++;
            search.CountdownBonus += d => { };
            RotatePuzzle puzzle = new RotatePuzzle(search, search.DoMove);
            // The countdown must start exactly once, on this first turn and not on the later turns
            // Rotate starts.
            search.NextTurn();                                           // GridVisual's first turn starts the countdown
            Assert.Equal(1, started);
            // 2000 is only an upper bound, because Rotate returns as soon as PuzzleFinished fires.
            puzzle.Rotate(2000);
            Assert.True(puzzle.Finished);                                // nine keys end it before the countdown
            SearchRuleManager.SearchPuzzleResult result = search.Result as SearchRuleManager.SearchPuzzleResult;
            Assert.Equal(9, result.EarnedKeys);
            Assert.True(result.Score > 0);

            // The manager is a SearchRuleManager, so this goes to AddSearchRewardToPlayer. Its
            // SearchRegionSearched event is recorded as "searched <item> <money>".
            b.ReturnFromPuzzle();
            Assert.Contains("searched True " + MapInfo.Instance.GetMoneyForSpecialLocation(13), b.Heard);
            Assert.Equal(money + MapInfo.Instance.GetMoneyForSpecialLocation(13), rome.CurrentMoney);
            Assert.Contains(army.GetHero().ItemInventory, i => i != null && i.ItemID == MapInfo.Instance.GetItemIDForSpecialLocation(13));
            Assert.True(b.Rules.BoardState.IsSpecialLocationEmpty(13));
        }

        [Fact]
        public void SearchRewardFollowsTheKeysFound()
        {
            LogicBoard b = Skirmish();
            Player rome = b.Player(CivilizationType.Rome);
            Unit army = b.UnitAt(18);
            Assert.True(b.Rules.MoveUnit(army, 13));
            int gold = MapInfo.Instance.GetMoneyForSpecialLocation(13);
            int money = rome.CurrentMoney;

            // A result built by hand for region 13, without playing the puzzle.
            SearchRuleManager.SearchPuzzleResult result = new SearchRuleManager.SearchPuzzleResult(13) { EarnedKeys = 2 };
            b.Rules.AddSearchRewardToPlayer(result);                     // the countdown ran out with two keys
            // With two keys, no gold is paid and the special location stays full.
            Assert.Equal(money, rome.CurrentMoney);
            Assert.False(b.Rules.BoardState.IsSpecialLocationEmpty(13));

            result.EarnedKeys = 7;
            b.Rules.AddSearchRewardToPlayer(result);
            // Seven keys pay half the location's gold, using integer division: 301 gold would pay
            // 150. The location is emptied but the hero receives no item.
            Assert.Equal(money + gold / 2, rome.CurrentMoney);
            Assert.True(b.Rules.BoardState.IsSpecialLocationEmpty(13));
            Assert.DoesNotContain(army.GetHero().ItemInventory, i => i != null);

            // Region 18 is used as a search region here. Assert.Throws needs the exact type
            // System.Exception, not a subclass.
            Assert.Throws<System.Exception>(() => b.Rules.AddSearchRewardToPlayer(new SearchRuleManager.SearchPuzzleResult(18)));
        }

        [Fact]
        public void PuzzleEventIsPlayedAndAppliedWithItsResults()
        {
            LogicBoard b = Skirmish();
            Player rome = b.Player(CivilizationType.Rome);
            // Event 34 is fetched by its ID instead of being drawn.
            StrategicEvent evt = StrategicEventInfo.Instance.GetEvent(34);  // drawn at the turn start (BoardRulesManager.DoTurn)
            Assert.True(evt.HasPuzzleGame);
            Assert.True(evt.ApplyIfPossible(b.Rules));
            // Set as a turn-start draw would set it; ApplyCurrentEvent reads it later and clears
            // it.
            b.Rules.CurrentEvent = evt;
            int money = rome.CurrentMoney;

            // EventPreviewWindow's challenge button
            EventRuleManager puzzleRules = evt.GetRuleManager(b.Rules.Difficulty) as EventRuleManager;
            GameSingleton.Instance.StartPuzzle(puzzleRules);
            // OrderBy sorts the gauge keys by enum value so they can be compared as a sequence.
            Assert.Equal(new[] { TokenType.Event0, TokenType.Event2, TokenType.Event3 }, puzzleRules.GaugeContainer.Keys.OrderBy(t => t));
            puzzleRules.CountdownStarted += () => { };
            RotatePuzzle puzzle = new RotatePuzzle(puzzleRules, puzzleRules.DoMove);
            puzzleRules.NextTurn();
            // Forty moves on a seeded grid fill at least one gauge but need not finish the puzzle.
            puzzle.Rotate(40);
            Assert.True(puzzle.Moves > 0);
            Assert.Contains(puzzleRules.GaugeContainer.Values, g => g.Value > 0);
            if (!puzzle.Finished)
                puzzleRules.EndPuzzle();                                   // the countdown ran out
            int filled = (puzzleRules.Result as EventRuleManager.EventPuzzleResult).FilledGauges;
            // FilledGauges counts exactly the gauges that are full.
            Assert.Equal(puzzleRules.GaugeContainer.Values.Count(g => g.IsFull), filled);

            b.ReturnFromPuzzle();
            Assert.Contains("event 34", b.Heard);
            Assert.Null(b.Rules.CurrentEvent);
            // The payout is 500 plus 500 for each filled gauge: 0 filled pays 500 and 2 filled
            // pays 1500.
            Assert.Equal(money + 500 * (1 + filled), rome.CurrentMoney);
        }

        [Fact]
        public void AngryGodsLostTakeOnlyTheMythicalCreatureFromItsArmy()
        {
            LogicBoard b = Skirmish();
            Unit army = b.UnitAt(18);
            int count = army.SubUnits.Count;
            Mythique creature = new Mythique(CivilizationType.Rome);
            // The count is taken before the creature joins, so getting the same count back means
            // only the creature was taken.
            army.AddSubUnit(creature);
            StrategicEvent evt = StrategicEventInfo.Instance.GetEvent(23);
            Assert.True(evt.ApplyIfPossible(b.Rules));
            b.Rules.CurrentEvent = evt;

            // Three filled gauges take the losing branch of event 23.
            b.Rules.ApplyCurrentEvent(3);                                  // fewer than four gauges filled
            Assert.Same(army, b.UnitAt(18));
            Assert.Equal(count, army.SubUnits.Count);
            Assert.DoesNotContain(creature, army.SubUnits);
        }

        [Fact]
        public void StrategicEventIsDrawnAtATurnStartAndApplied()
        {
            LogicBoard b = Skirmish();
            int round = 0;
            // Each round ends the human turn and plays the CPU turns, until an event is drawn or
            // 40 rounds have passed.
            while (b.Rules.CurrentEvent == null && round++ < 40)
            {
                b.Rules.NextTurn();
                b.PlayCpuTurns();
            }
            StrategicEvent evt = b.Rules.CurrentEvent;
            Assert.NotNull(evt);
            Assert.Equal(CivilizationType.Rome, b.Rules.GetCurrentPlayer().Civilization);    // drawn on the human's turn, from turn 2
            Assert.True(b.Rules.GetCurrentTurn() > 1);
            Assert.Equal(32, evt.ID);                                    // with these seeds: prices rise by 30% this turn
            Assert.False(evt.HasPuzzleGame);
            Assert.Equal(1.3f, b.Rules.RecruitPriceMultiplier);

            Player rome = b.Player(CivilizationType.Rome);
            // Extra funds make sure the purchase below can be afforded.
            rome.Finances.EarnMoneyFromEvent(5000);
            int money = rome.CurrentMoney;
            VDLM vdlm = b.Rules.GetVDLMForRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Rome));
            General general = vdlm.GeneralToSoldList[0];
            Army generalArmy = new Army(string.Empty, CivilizationType.Rome);
            generalArmy.AddSubUnit(general);
            b.Rules.BuyGeneralToVDLM(generalArmy, 1, 1);
            // Convert.ToInt32 rounds the raised price to the nearest integer, with ties going to
            // the even number: a cost of 250 comes to 325.
            Assert.Equal(money - System.Convert.ToInt32(general.Cost * 1.3f), rome.CurrentMoney);
        }
    }
}

/*
 * Board moves here lead into fights. A move onto an enemy or monster records an encounter in
 * `b.Encounters` and leaves the attacker on its region. GameSingleton then builds a
 * FightingRuleManager for the two units. Either FightAutoResolver settles that fight at once, or
 * PuzzleFight drives it turn by turn through NextTurn and DoMove while listening to its events.
 * `b.ReturnFromPuzzle()` then applies the result to the board: dead units go, the winner moves in
 * and the region changes owner. The checks cover region ownership, a civilization's destruction
 * and victory, casualties, deserters on retreat, naval tokens and a monster lair's rewards.
 */
using System.Collections.Generic;
using System.Linq;
using PRIREREN.Enums;
using PRIREREN.Items;
using PRIREREN.RuleManagers;
using PRIREREN.Scenarii;
using PRIREREN.SubUnits;
using Xunit;

namespace PRIREREN.Tests
{
    /// <summary>Fight jobs: auto-resolved fights on the board, a puzzle fight move by move, naval and monster fights.</summary>
    public class LogicFightTests
    {
        /// <summary>
        /// Builds a free-standing army of an optional Hero plus `mythics` Mythique sub-units. Tests
        /// either add its sub-units to an existing army or place it on the board themselves.
        /// </summary>
        private static Army Legion(CivilizationType civ, bool withHero, int mythics)
        {
            Army army = new Army("legion", civ);
            if (withHero) army.AddSubUnit(new Hero(civ));
            for (int i = 0; i < mythics; i++) army.AddSubUnit(new Mythique(civ));
            return army;
        }

        // BeforeFightingWindow's (or SpecialLocationWindow's) Auto button: InitFight, FightAutoResolver, then the board takes the result
        private static FightingRuleManager Auto(LogicBoard b, Unit attacker, Unit defender, int attackerRegion)
        {
            // The last argument is the region the attacker comes from, which is where it goes back
            // to if it does not win.
            GameSingleton.Instance.InitFight(b.Rules.Difficulty, attacker, defender, attackerRegion);
            // Only the constructor is called, and the result is read right after, so building the
            // resolver plays the whole fight.
            new FightAutoResolver(GameSingleton.Instance.PuzzleRuleManager, attacker);
            // Nothing on the board changes until this call applies the fight's result.
            b.ReturnFromPuzzle();
            // The `as` cast yields null if the current puzzle is not a FightingRuleManager.
            return GameSingleton.Instance.PuzzleRuleManager as FightingRuleManager;
        }

        [Fact]
        public void ArmyAttackingBarbariansIsAutoResolvedAndTakesTheRegion()
        {
            LogicBoard b = LogicBoard.Start(typeof(ScenarioTotale), Difficulty.Easy, true, (CivilizationType.Rome, false), (CivilizationType.Grece, true));
            Unit army = b.UnitAt(18);
            // The three extra mythics strengthen the starting army enough that the test expects it
            // to beat the barbarians.
            foreach (SubUnit su in Legion(CivilizationType.Rome, false, 3).SubUnits) army.AddSubUnit(su);
            Unit barbarians = b.UnitAt(15);
            int barbarianCount = barbarians.SubUnits.Count;

            Assert.True(b.Rules.MoveUnit(army, 15));
            // Encounters holds one entry per fight to be started, with the attacker in slot 0 (the
            // defender is in slot 1, as the monster test uses).
            Assert.Same(army, Assert.Single(b.Encounters)[0]);      // BeforeFightingWindow opens
            Assert.Same(army, b.UnitAt(18));                         // the attacker waits on its region
            FightingRuleManager fight = Auto(b, army, barbarians, 18);

            Assert.True(barbarians.IsDeadUnit);
            // The casualty count equals the barbarians' size before the fight, so every defending
            // sub-unit was lost.
            Assert.Equal(barbarianCount, (fight.Result as FightingRuleManager.FightingPuzzleResult).DefenderCasualties.Count);
            Assert.False(b.Rules.BoardState.IsReferencedUnit(barbarians));
            Assert.Same(army, b.UnitAt(15));
            Assert.Null(b.UnitAt(18));
            Assert.Same(b.Player(CivilizationType.Rome), b.OwnerOf(15));
            Assert.Contains("fight", b.Heard);
        }

        [Fact]
        public void TakingACapitalDestroysItsCivilization()
        {
            LogicBoard b = LogicBoard.Start(typeof(ScenarioCapitales), Difficulty.Easy, true, (CivilizationType.Rome, false), (CivilizationType.Grece, true));
            Army legion = Legion(CivilizationType.Rome, false, 5);
            // The five-mythic legion is placed on 7 to attack the Greek unit on 41, which this
            // test treats as the Greek capital.
            b.Rules.BoardState.AddUnit(legion, 7);
            Unit greeks = b.UnitAt(41);

            Assert.True(b.Rules.MoveUnit(legion, 41));
            Auto(b, legion, greeks, 7);

            Assert.True(greeks.IsDeadUnit);
            Assert.Same(legion, b.UnitAt(41));
            Assert.Same(b.Player(CivilizationType.Rome), b.OwnerOf(41));
            Assert.Equal(new[] { CivilizationType.Grece }, b.Destroyed);
            Assert.False(b.Rules.BoardState.IsPlayingCivilization(CivilizationType.Grece));
            Assert.DoesNotContain(b.Rules.BoardState.Units, u => u.Civilization == CivilizationType.Grece);
            // Won is only read after a frame has run, so the victory check happens during the
            // board's frame and not during the fight.
            b.Frame();
            Assert.Equal(1, b.Won);                                  // "Capitales": the human holds every capital
        }

        [Fact]
        public void PuzzleFightIsPlayedMoveByMoveToItsResult()
        {
            LogicBoard b = LogicBoard.Start(typeof(ScenarioTotale), Difficulty.Easy, true, (CivilizationType.Rome, false), (CivilizationType.Grece, true));
            Unit army = b.UnitAt(18);
            foreach (SubUnit su in Legion(CivilizationType.Rome, false, 3).SubUnits) army.AddSubUnit(su);
            Hero hero = army.GetHero();
            // The hero gets the item with ID 44, which is later expected to show up in the
            // used-items report when the hero strikes.
            Item javelins = ItemsInfo.Instance.GetItemFromID(44);
            hero.InsertItemInInventory(javelins);
            Unit barbarians = b.UnitAt(15);
            Assert.True(b.Rules.MoveUnit(army, 15));
            // StartFight (unlike InitFight) leaves the fight for turn-by-turn play. PuzzleFight
            // has to hook this new rule manager before any turn is started.
            GameSingleton.Instance.StartFight(b.Rules.Difficulty, army, barbarians, 18);   // BeforeFightingWindow's Attack
            PuzzleFight f = new PuzzleFight(GameSingleton.Instance.PuzzleRuleManager as FightingRuleManager);
            Assert.False(f.Rules.AttackerIsCPU);
            Assert.True(f.Rules.DefenderIsCPU);

            // The first turn is started by hand, because NextTurns only loops while TurnEnded is
            // already set.
            f.Rules.NextTurn();                                      // GridVisual's first turn: the attacker's first strike
            f.NextTurns();                                           // the defender's first strike
            Assert.True(f.Rules.FirstStrikeDone);
            Assert.Same(army, f.Rules.PlayingUnit);
            // The hint arrives through the HintMoveComputed handler and must be a swap.
            PuzzleState.SwapMove hint = Assert.IsType<PuzzleState.SwapMove>(f.Hint);   // GetBestMove(Hard) on cloned states

            TokenType[] before = f.Grid();
            f.Rules.DoMove(hint);                                    // a swap
            Assert.NotEqual(before, f.Grid());
            // Exactly one MoveDone was raised, and the army was the playing unit at that moment.
            Assert.Equal(new[] { army }, f.Movers);
            // Extra moves are used up with the first available swap until the rules raise
            // TurnEnded.
            while (!f.TurnEnded)                                     // a combo of four gives one more move
                f.Rules.DoMove(f.Rules.State.GetAllSwapMoves()[0]);

            float barbarianHP = barbarians.SubUnits.Sum(su => su.HitPoints);
            f.NextTurns();                                           // the CPU answers with GetBestMove
            Assert.Contains(barbarians, f.Movers);
            Assert.Same(army, f.Rules.PlayingUnit);
            // The power points are set by hand so that the strike below is sure to fire the item.
            javelins.SetPowerPoints(javelins.MaxPowerPoints);       // the Distance combos charged the javelins
            Assert.True(army.CanStrike());
            f.Rules.DoMove(new PuzzleState.StrikeMove());            // a strike, with the charged javelins
            // The item's ID is reported through UsedItemsTransmitted, and firing the item spends
            // all of its power points.
            Assert.Contains(44, f.Items);
            Assert.Equal(0, javelins.CurrentPowerPoints);
            // The strike either lowered the barbarians' total hit points or killed them outright.
            Assert.True(barbarians.SubUnits.Sum(su => su.HitPoints) < barbarianHP || barbarians.IsDeadUnit);

            f.PlayToTheEnd();
            Assert.True(f.Finished);
            Assert.True(barbarians.IsDeadUnit);
            b.ReturnFromPuzzle();
            Assert.Same(army, b.UnitAt(15));
            Assert.Same(b.Player(CivilizationType.Rome), b.OwnerOf(15));
        }

        [Fact]
        public void ChargedGorgonMaskHalvesTheEnemyPowerOnTheHerosStrike()
        {
            // No scenario is needed here: the strike is called directly on two free-standing
            // armies.
            LogicBoard.New(false, Difficulty.Easy);
            Army persians = Legion(CivilizationType.Perse, true, 0);
            Hero hero = persians.GetHero();
            Item mask = ItemsInfo.Instance.GetItemFromID(31);
            hero.InsertItemInInventory(mask);
            mask.SetPowerPoints(mask.MaxPowerPoints);
            Army romans = Legion(CivilizationType.Rome, false, 2);
            // Each Roman sub-unit starts at 40 power points, so halving should leave exactly 20f.
            foreach (SubUnit su in romans.SubUnits) su.SetPowerPoints(40);

            hero.PerformStrike(persians, romans);
            Assert.All(romans.SubUnits, su => Assert.Equal(20f, su.CurrentPowerPoints));
        }

        [Fact]
        public void RetreatCostsTheMostDesertingSubUnitAndKeepsTheRegion()
        {
            LogicBoard b = LogicBoard.Start(typeof(ScenarioTotale), Difficulty.Easy, true, (CivilizationType.Rome, false), (CivilizationType.Grece, true));
            Unit army = b.UnitAt(18);
            Unit barbarians = b.UnitAt(15);
            Assert.True(b.Rules.MoveUnit(army, 15));
            GameSingleton.Instance.StartFight(b.Rules.Difficulty, army, barbarians, 18);
            PuzzleFight f = new PuzzleFight(GameSingleton.Instance.PuzzleRuleManager as FightingRuleManager);
            f.Rules.NextTurn();
            f.NextTurns();
            // The retreat event passes the scenario's restrictors, so Escape is allowed in this
            // fight.
            Assert.True(b.Scenario.CheckRestrictorsForAuthorization(new FightingRetreatEvent()));
            f.Rules.Retreat(true);                                   // the Escape button

            Assert.True(f.Retreated);
            // The deserter is the sub-unit lost to the retreat, and the test expects the scout.
            SubUnit deserter = (f.Rules.Result as FightingRuleManager.FightingPuzzleResult).Deserter;
            Assert.IsType<Eclaireur>(deserter);
            b.ReturnFromPuzzle();
            Assert.Same(army, b.UnitAt(18));
            // After the retreat the army is back on 18, holding only the hero.
            Assert.IsType<Hero>(Assert.Single(army.SubUnits));
            Assert.Same(barbarians, b.UnitAt(15));
            // The barbarians keep region 15, and it stays unowned.
            Assert.Null(b.OwnerOf(15));
        }

        [Fact]
        public void NavalFightSinksTheLosingShip()
        {
            LogicBoard b = LogicBoard.Start(typeof(ScenarioTotale), Difficulty.Easy, true, (CivilizationType.Rome, false), (CivilizationType.Grece, true));
            Ship roman = new Ship("trireme", CivilizationType.Rome);
            for (int i = 0; i < 3; i++) roman.AddSubUnit(new Mythique(CivilizationType.Rome));
            Ship greek = new Ship("trireme", CivilizationType.Grece);
            greek.AddSubUnit(new Eclaireur(CivilizationType.Grece));
            b.Rules.BoardState.AddUnit(roman, 17);
            b.Rules.BoardState.AddUnit(greek, 14);

            // An army on 18 may not drop onto 14, where the Greek ship is.
            Assert.False(b.Rules.CanDropUnitToRegion(b.UnitAt(18), 14));   // an army can't board an enemy ship
            Assert.False(b.Rules.MoveUnit(roman, 14));                     // boarding used the ship's move
            // OnNextTurn restores the ship's movement so that the attack move is allowed.
            roman.OnNextTurn();
            Assert.True(b.Rules.MoveUnit(roman, 14));
            FightingRuleManager fight = Auto(b, roman, greek, 17);

            // A naval fight puts Bateau tokens in the grid.
            Assert.Contains(TokenType.Bateau, fight.State.TokenTypes);
            Assert.True(greek.IsDeadUnit);
            Assert.False(b.Rules.BoardState.IsReferencedUnit(greek));
            Assert.Same(roman, b.UnitAt(14));
            Assert.Null(b.UnitAt(17));
            Assert.Null(b.OwnerOf(14));                               // the sea is nobody's
        }

        [Fact]
        public void MonsterBeatenOnItsLairGivesItsGoldAndItem()
        {
            LogicBoard b = LogicBoard.Start(typeof(ScenarioTotale), Difficulty.Easy, true, (CivilizationType.Rome, false), (CivilizationType.Grece, true));
            Player rome = b.Player(CivilizationType.Rome);
            Unit army = b.UnitAt(18);
            foreach (SubUnit su in Legion(CivilizationType.Rome, false, 3).SubUnits) army.AddSubUnit(su);
            Unit monster = b.UnitAt(23);
            Assert.IsType<MonsterUnit>(monster);
            int money = rome.CurrentMoney;

            Assert.True(b.Rules.MoveUnit(army, 23));
            // The monster is the defender in slot 1 of the single encounter.
            Assert.Same(monster, Assert.Single(b.Encounters)[1]);   // SpecialLocationWindow opens
            FightingRuleManager fight = Auto(b, army, monster, 18);

            Assert.True(monster.IsDeadUnit);
            Assert.Same(army, b.UnitAt(23));
            // The sound recorded after the fight carries two True flags.
            Assert.Contains("monster True True", b.Heard);
            // Beating the monster pays the lair's money and gives the hero the lair's item, and
            // the lair is left empty.
            Assert.Equal(money + MapInfo.Instance.GetMoneyForSpecialLocation(23), rome.CurrentMoney);
            Assert.Contains(army.GetHero().ItemInventory, i => i != null && i.ItemID == MapInfo.Instance.GetItemIDForSpecialLocation(23));
            Assert.True(b.Rules.BoardState.IsSpecialLocationEmpty(23));
        }
    }

    /// <summary>What FightingInteractionManager and GridVisual plug on a FightingRuleManager: the next turn after each turn end.</summary>
    internal sealed class PuzzleFight
    {
        /// <summary>
        /// The fight being driven. Every handler below reads or records its events.
        /// </summary>
        public readonly FightingRuleManager Rules;
        /// <summary>
        /// Set by the event handlers. NextTurns clears TurnEnded, while Finished and Retreated are
        /// never cleared once set.
        /// </summary>
        public bool Finished, Retreated, TurnEnded;
        /// <summary>
        /// The unit that was playing when each MoveDone was raised, in order, so tests can tell
        /// whose moves were played.
        /// </summary>
        public readonly List<Unit> Movers = new List<Unit>();
        public PuzzleState.Move Hint;
        /// <summary>
        /// Item IDs from every UsedItemsTransmitted, whether the human or the CPU used them.
        /// </summary>
        public readonly List<int> Items = new List<int>();

        public PuzzleFight(FightingRuleManager rules)
        {
            Rules = rules;
            // Each handler only records what the event reports. The empty ones keep those events
            // subscribed without recording anything.
            rules.PuzzleFinished += () => Finished = true;
            rules.RetreatAmorced += () => Retreated = true;
            rules.UsedItemsTransmitted += (items, byCpu) => Items.AddRange(items);
            rules.MoveDone += m => Movers.Add(Rules.PlayingUnit);
            rules.ResultDone += (s, r) => { };
            rules.TokenMorphed += (i, t) => { };
            rules.HintMoveComputed += m => Hint = m;
            rules.TurnEnded += () => TurnEnded = true;
            rules.PuzzleShuffled += () => { };
        }

        public TokenType[] Grid()
        {
            // Reads every cell from index 0 to Lines × Columns − 1 into a new array, so a later
            // snapshot can be compared with this one element by element.
            return Enumerable.Range(0, Rules.State.Lines * Rules.State.Columns).Select(i => Rules.State.GetToken(i)).ToArray();
        }

        /// <summary>GridVisual.DoNextTurn after each TurnEnded, until the human has to play.</summary>
        public void NextTurns()
        {
            // TurnEnded is cleared before each NextTurn, so the loop runs again only if that turn
            // ends by itself (a CPU turn). It stops when a human move is awaited or the fight has
            // finished.
            while (TurnEnded && !Finished)
            {
                TurnEnded = false;
                Rules.NextTurn();
            }
        }

        /// <summary>The human strikes when it can, otherwise plays the hint; the CPU answers, down to the result.</summary>
        public void PlayToTheEnd()
        {
            // The guard caps the loop at 1000 rounds. If the fight has not finished by then, the
            // Finished assertion in the test fails.
            for (int guard = 0; !Finished && guard < 1000; guard++)
            {
                NextTurns();
                // Once NextTurns has finished the fight, no further move is sent.
                if (Finished) break;
                // The human's move is a strike when the playing unit can strike, otherwise the
                // rules' best move at Easy difficulty.
                Rules.DoMove(Rules.PlayingUnit.CanStrike() ? new PuzzleState.StrikeMove() : Rules.GetBestMove(Difficulty.Easy));
            }
        }
    }
}

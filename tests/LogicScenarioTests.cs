/*
 * Plays scenario goals on a seeded board and checks the Won, Lost, Goals and Warnings counts that
 * LogicBoard records from scenario events. The tutorial advances one step per expected action, and
 * its restrictors refuse the other actions. A campaign mission is won and then lost through
 * auto-resolved fights whose results go back through ReturnFromPuzzle. Each free mode is brought
 * to its win condition by editing the board state directly. Frame runs the scenario's trigger
 * pass, so a win or goal counts only after a Frame call.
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
    /// <summary>Scenario jobs: the tutorial's first goals and its restrictions, a campaign won and lost, the free modes won.</summary>
    public class LogicScenarioTests
    {
        /// <summary>
        /// An army named "legion" with the given number of mythical creatures and no hero.
        /// </summary>
        private static Army Legion(CivilizationType civ, int mythics)
        {
            Army army = new Army("legion", civ);
            for (int i = 0; i < mythics; i++) army.AddSubUnit(new Mythique(civ));
            return army;
        }

        [Fact]
        public void TutorialStepsThroughItsFirstGoalsAndRefusesWhatItDoesNotAsk()
        {
            // The tutorial starts without special locations, and no players are passed in.
            LogicBoard b = LogicBoard.Start(typeof(ScenarioRome1_1), Difficulty.Easy, false);   // MenuStartupPopup's tutorial offer
            Unit army = b.UnitAt(18);
            Assert.Equal(0, b.StepsDone());

            // The refused turn end adds a warning and leaves the turn number at 1.
            b.Rules.NextTurn();                                  // step 0 forbids ending the turn
            Assert.Single(b.Warnings);
            Assert.Equal(1, b.Rules.GetCurrentTurn());
            // The goal for step 1 is notified only when the scenario pass runs.
            b.Frame();                                           // the greeting dialog
            Assert.Equal(1, b.Goals);

            // The refused move adds a second warning and leaves the army at region 18.
            Assert.False(b.Rules.MoveUnit(army, 13));            // step 1 only asks to select the hero
            Assert.Equal(2, b.Warnings.Count);
            Assert.Same(army, b.UnitAt(18));
            Assert.False(b.OpenWindow("CityWindow"));
            b.ClickUnit(18);
            Assert.Equal(1, b.StepsDone());

            Assert.True(b.OpenWindow("SubUnitWindow"));
            b.CloseWindow("SubUnitWindow");
            Assert.Equal(2, b.StepsDone());
            Assert.True(b.OpenWindow("HeroWindow"));
            b.CloseWindow("HeroWindow");
            Assert.Equal(3, b.StepsDone());
            // Region 15 is refused and region 13 accepted; only the accepted click advances the
            // step.
            Assert.False(b.ClickRegion(15));
            Assert.True(b.ClickRegion(13));
            Assert.Equal(4, b.StepsDone());
            Assert.True(b.OpenWindow("RegionWindow"));
            b.CloseWindow("RegionWindow");
            Assert.Equal(5, b.StepsDone());

            Assert.False(b.Rules.MoveUnit(army, 15));            // not this way
            Assert.True(b.Rules.MoveUnit(army, 13));
            Assert.Equal(6, b.StepsDone());
            // Moving into region 13 also makes Rome its owner.
            Assert.Same(b.Player(CivilizationType.Rome), b.OwnerOf(13));
            b.Rules.NextTurn();                                  // now the turn may end
            Assert.Equal(2, b.Rules.GetCurrentTurn());
            Assert.Equal(7, b.StepsDone());
            Assert.Equal(0, b.Won + b.Lost);
        }

        [Fact]
        public void CampaignMissionIsWonWhenItsGoalIsReached()
        {
            LogicBoard b = LogicBoard.Start(typeof(ScenarioRome1_4), Difficulty.Easy);
            b.Frame();                                           // the prologue
            Army legion = Legion(CivilizationType.Rome, 5);
            // Five mythical creatures are placed at region 78, which the fight below uses as the
            // attacker region.
            b.Rules.BoardState.AddUnit(legion, 78);
            Unit egyptians = b.UnitAt(70);

            Assert.True(b.Rules.MoveUnit(legion, 70));           // the goal: destroy Egypt
            GameSingleton.Instance.InitFight(b.Rules.Difficulty, legion, egyptians, 78);
            // The fight is resolved with the legion passed to FightAutoResolver, and
            // ReturnFromPuzzle then applies the result to the board.
            new FightAutoResolver(GameSingleton.Instance.PuzzleRuleManager, legion);
            b.ReturnFromPuzzle();
            Assert.Same(b.Player(CivilizationType.Rome), b.OwnerOf(70));
            Assert.Equal(new[] { CivilizationType.Egypte }, b.Destroyed);
            b.Frame();

            Assert.Equal(1, b.Won);
            Assert.Equal(0, b.Lost);
            // Index 3 of MissionStats holds this fourth mission.
            Assert.Equal(SaveManager.MissionState.Victorious, SaveManager.Instance.MissionStats[3]);
        }

        [Fact]
        public void CampaignMissionIsLostWhenTheHumanIsWiped()
        {
            LogicBoard b = LogicBoard.Start(typeof(ScenarioRome1_4), Difficulty.Easy);
            b.Frame();
            // Removing the unit at region 22 leaves the army at region 18 as Rome's only unit.
            b.Rules.BoardState.RemoveUnit(b.UnitAt(22));         // the hero's ship is elsewhere
            Army legion = Legion(CivilizationType.Egypte, 5);
            b.Rules.BoardState.AddUnit(legion, 13);
            Unit romans = b.UnitAt(18);
            // Ending the human turn hands play to Egypt.
            b.Rules.NextTurn();
            Assert.Equal(CivilizationType.Egypte, b.Rules.GetCurrentPlayer().Civilization);

            Assert.True(b.Rules.MoveUnit(legion, 18));           // the CPU attacks Rome: the defender gets BeforeFightingWindow
            // The attacker is CPU-driven and the defender is human, so the encounter is recorded
            // and not auto-fought. Index 1 of the pair is the defender.
            Assert.Same(romans, Assert.Single(b.Encounters)[1]);
            GameSingleton.Instance.InitFight(b.Rules.Difficulty, legion, romans, 13);
            // This time the resolver is given the Roman army.
            new FightAutoResolver(GameSingleton.Instance.PuzzleRuleManager, romans);
            b.ReturnFromPuzzle();
            Assert.Equal(new[] { CivilizationType.Rome }, b.Destroyed);
            b.Frame();

            Assert.Equal(1, b.Lost);
            Assert.Equal(0, b.Won);
        }

        private static LogicBoard FreeMode(System.Type mode)
        {
            LogicBoard b = LogicBoard.Start(mode, Difficulty.Easy, true, (CivilizationType.Rome, false), (CivilizationType.Grece, true));
            // Random strategic events are turned off so they cannot change prices or armies during
            // the checks.
            b.Rules.RandomEventsEnabled = false;
            return b;
        }

        [Fact]
        public void TotaleIsWonWithTheLastLandRegion()
        {
            LogicBoard b = FreeMode(typeof(ScenarioTotale));
            // Every land region except 13 goes to Rome, so the move into region 13 completes the
            // conquest.
            for (int i = 1; i <= MapInfo.Instance.RegionCount; i++)
                if (!MapInfo.Instance.IsSea(i) && i != 13)
                    b.Rules.BoardState.UpdateOwner(i, CivilizationType.Rome);
            b.Frame();
            Assert.Equal(0, b.Won);
            Assert.True(b.Rules.MoveUnit(b.UnitAt(18), 13));
            b.Frame();
            Assert.Equal(1, b.Won);
        }

        [Fact]
        public void SpeedDatingIsWonByTheLeaderAtTurnFifteen()
        {
            LogicBoard b = FreeMode(typeof(ScenarioSpeedDating));
            // Thirteen regions make Rome the leader when turn 15 arrives.
            foreach (int i in new[] { 1, 2, 7, 8, 10, 12, 13, 15, 20, 23, 28, 31, 39 })
                b.Rules.BoardState.UpdateOwner(i, CivilizationType.Rome);
            while (b.Rules.GetCurrentTurn() < 14) b.Rules.BoardState.DebugAddTurn();
            b.Frame();
            Assert.Equal(0, b.Won);
            // One human turn plus the CPU turns brings the game to turn 15.
            b.Rules.NextTurn();
            b.PlayCpuTurns();
            Assert.Equal(15, b.Rules.GetCurrentTurn());
            b.Frame();
            Assert.Equal(1, b.Won);
            Assert.Equal(0, b.Lost);
        }

        [Fact]
        public void MegalopolisIsWonWithTheFifthCityAtLevelFour()
        {
            LogicBoard b = FreeMode(typeof(ScenarioMegalopolis));
            Player rome = b.Player(CivilizationType.Rome);
            // Each of the four cities is emptied, given to Rome and raised to level 4; the capital
            // at region 18 will be the fifth.
            foreach (int i in new[] { 15, 31, 12, 20 })
            {
                b.Rules.BoardState.RemoveUnit(b.UnitAt(i));
                b.Rules.BoardState.UpdateOwner(i, CivilizationType.Rome);
                City city = b.Rules.GetCityForRegion(i);
                while (city.Level < 4) city.Upgrade();
            }
            // Exactly the money needed for the upgrade to level 4.
            rome.Finances.EarnMoneyFromEvent(MapInfo.Instance.MoneyForCityUpgrade(4));
            b.Frame();
            Assert.Equal(0, b.Won);
            b.Rules.UpgradeCity(18);
            Assert.Equal(4, b.Rules.GetCityForRegion(18).Level);
            b.Frame();
            Assert.Equal(1, b.Won);
        }

        [Fact]
        public void TresorDeGuerreIsWonWithFiveSearchedItems()
        {
            LogicBoard b = FreeMode(typeof(ScenarioTresorDeGuerre));
            Unit army = b.UnitAt(18);
            int found = 0;
            // For each of the five regions, the army is moved there, any occupant is removed and a
            // nine-key search is applied. The win must appear only after the fifth search.
            foreach (int region in new[] { 13, 3, 5, 21, 32 })
            {
                b.Rules.BoardState.RemoveUnit(army);
                if (b.UnitAt(region) != null) b.Rules.BoardState.RemoveUnit(b.UnitAt(region));
                b.Rules.BoardState.AddUnit(army, region);
                b.Rules.AddSearchRewardToPlayer(new SearchRuleManager.SearchPuzzleResult(region) { EarnedKeys = 9 });   // a search won
                found++;
                b.Frame();
                Assert.Equal(found == 5 ? 1 : 0, b.Won);
            }
            // Each of the five searches left one item in the hero's inventory.
            Assert.Equal(5, army.GetHero().ItemInventory.Count(i => i != null));
        }
    }
}

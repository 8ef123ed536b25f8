/*
 * Each test starts a fresh LogicBoard from a scenario type, acts through its BoardRulesManager
 * (`b.Rules`) much as the board's buttons and windows would, and then checks where units stand,
 * who owns each region, money, city state and the sounds recorded in `b.Heard`. Money checks
 * follow one pattern: note `CurrentMoney`, apply the action, then subtract the prices that MapInfo
 * reports for that action. Turn tests end the human turn with `NextTurn` and let `PlayCpuTurns`
 * play every CPU player until play returns to the human, so that the start-of-turn bookkeeping can
 * be observed. Refusal tests check both the `Can...` predicate and that nothing on the board or in
 * the treasury changed.
 */
using System.Collections.Generic;
using System.Linq;
using PRIREREN.Enums;
using PRIREREN.Items;
using PRIREREN.Scenarii;
using PRIREREN.SubUnits;
using Xunit;

namespace PRIREREN.Tests
{
    /// <summary>Board jobs: moves, splits and merges, city, VDLM, turn passing, CPU turns.</summary>
    public class LogicBoardTests
    {
        // Skirmish in "Totale" as the quick-battle menu starts it: Rome human, Grece CPU.
        private static LogicBoard Skirmish()
        {
            return LogicBoard.Start(typeof(ScenarioTotale), Difficulty.Easy, true, (CivilizationType.Rome, false), (CivilizationType.Grece, true));
        }

        [Fact]
        public void ArmyMovesToANeighbourThenSplitsAndMerges()
        {
            LogicBoard b = Skirmish();
            Player rome = b.Player(CivilizationType.Rome);
            Unit army = b.UnitAt(18);
            // Army 18 can reach exactly these four regions. OrderBy sorts the result so the
            // comparison does not depend on the order in which the rules list them.
            Assert.Equal(new[] { 13, 15, 23, 31 }, b.Rules.GetUnitReachableRegions(army, 18).OrderBy(r => r));

            Assert.True(b.Rules.MoveUnit(army, 13));
            Assert.Same(army, b.UnitAt(13));
            Assert.Null(b.UnitAt(18));
            Assert.Same(rome, b.OwnerOf(13));
            // The region the army left stays Rome's, so a move claims regions without giving any
            // back.
            Assert.Same(rome, b.OwnerOf(18));
            Assert.Contains("moved 18>13", b.Heard);

            SubUnit scout = army.SubUnits.First(su => su is Eclaireur);
            // The split sends the scout alone to region 8, after the army has already moved once
            // this turn. The new unit gets region 8 and the scout leaves the old army's list.
            Assert.True(b.Rules.SplitUnit(army, new List<SubUnit> { scout }, 8));
            Assert.Equal(new[] { scout }, b.UnitAt(8).SubUnits);
            Assert.DoesNotContain(scout, army.SubUnits);
            Assert.Same(rome, b.OwnerOf(8));

            // Moving the split-off unit back onto 13 merges it into the army there, so region 8
            // empties. The army is back to its two sub-units (the hero and the scout), and region
            // 8 stays Rome's.
            Assert.True(b.Rules.MoveUnit(b.UnitAt(8), 13));
            Assert.Null(b.UnitAt(8));
            Assert.Equal(2, b.UnitAt(13).SubUnits.Count);
            Assert.Same(rome, b.OwnerOf(8));
        }

        [Fact]
        public void SplittingEverySubUnitAwayLeavesNoEmptyArmyBehind()
        {
            LogicBoard b = Skirmish();
            Unit army = b.UnitAt(18);
            // Moving every sub-unit away must remove the original army from 18 instead of leaving
            // an empty unit on the board.
            Assert.True(b.Rules.SplitUnit(army, army.SubUnits.ToList(), 13));     // onto an empty region
            Assert.Null(b.UnitAt(18));
            SubUnit scout = b.UnitAt(13).SubUnits.First(su => su is Eclaireur);
            Assert.True(b.Rules.SplitUnit(b.UnitAt(13), new List<SubUnit> { scout }, 8));
            Unit scouts = b.UnitAt(8);
            // Splitting the scout's only sub-unit back onto 13 empties the unit at 8. The test
            // then expects that unit to be dropped from BoardState entirely.
            Assert.True(b.Rules.SplitUnit(scouts, new List<SubUnit> { scout }, 13));   // back onto its own army
            Assert.Null(b.UnitAt(8));
            Assert.False(b.Rules.BoardState.IsReferencedUnit(scouts));
        }

        [Fact]
        public void MovesAreRefusedOutOfReachOrWithoutMovementPoints()
        {
            LogicBoard b = Skirmish();
            Unit army = b.UnitAt(18);
            Assert.False(b.Rules.MoveUnit(army, 56));   // not a neighbour
            Assert.False(b.Rules.MoveUnit(army, 17));   // an army can't stand on the sea
            Assert.Same(army, b.UnitAt(18));
            // A refused move changes nothing: the army stays put and the sea region stays unowned.
            Assert.Null(b.OwnerOf(17));

            Assert.True(b.Rules.MoveUnit(army, 13));
            Assert.True(b.Rules.MoveUnit(army, 8));     // the hero has 2 movement points
            // The third step is refused because both movement points were spent on 18>13 and 13>8.
            Assert.False(b.Rules.MoveUnit(army, 2));
            Assert.Same(army, b.UnitAt(8));
            // A split also needs movement, so it fails here too. The next line proves that no
            // extra Rome unit was created.
            Assert.False(b.Rules.SplitUnit(army, new List<SubUnit> { army.SubUnits[0] }, 10));
            Assert.Single(b.Rules.BoardState.Units, u => u.Civilization == CivilizationType.Rome);
        }

        [Fact]
        public void MergeIsRefusedOverFiveSubUnitsOrTwoPersonnages()
        {
            LogicBoard b = Skirmish();
            Unit army = b.UnitAt(18);
            Army full = new Army("full", CivilizationType.Rome);
            for (int i = 0; i < 4; i++) full.AddSubUnit(new Infanterie(CivilizationType.Rome));
            b.Rules.BoardState.AddUnit(full, 13);
            // The starting army has two sub-units, so merging it into the four infantry would make
            // 6. That is over the limit of five, so the move is refused.
            Assert.False(b.Rules.MoveUnit(army, 13));
            Army general = new Army("general", CivilizationType.Rome);
            general.AddSubUnit(new General0(CivilizationType.Rome));
            b.Rules.BoardState.AddUnit(general, 8);
            // The moving army already carries the hero, and the army on 8 holds a general, so
            // dropping onto 8 would put two personnages together.
            Assert.False(b.Rules.CanDropUnitToRegion(army, 8));
            Assert.Same(army, b.UnitAt(18));
        }

        [Fact]
        public void CityRecruitsBuysDefenceBuildingAndUpgrade()
        {
            LogicBoard b = Skirmish();
            Player rome = b.Player(CivilizationType.Rome);
            rome.Finances.EarnMoneyFromEvent(10000);
            int money = rome.CurrentMoney;
            City capital = b.Rules.GetCityForRegion(18);

            // The capital starts at level 1, so these two upgrades pay the level-2 and level-3
            // prices (the sum on the money line below).
            b.Rules.UpgradeCity(18);
            b.Rules.UpgradeCity(18);
            Assert.Equal(3, capital.Level);
            money -= MapInfo.Instance.MoneyForCityUpgrade(2) + MapInfo.Instance.MoneyForCityUpgrade(3);
            Assert.Equal(money, rome.CurrentMoney);

            Assert.True(b.Rules.CanBuyBuildingForCity(capital, BuildingType.Caserne));
            b.Rules.BuyBuildingAtCity(capital, BuildingType.Caserne);
            Assert.True(capital.GetBuildingPresence(BuildingType.Caserne));
            // A building can only be bought once per city, so a second Caserne is refused.
            Assert.False(b.Rules.CanBuyBuildingForCity(capital, BuildingType.Caserne));
            money -= MapInfo.Instance.GetBuildingPrice(BuildingType.Caserne);

            Assert.True(b.Rules.CanBuyDefensesForCity(capital, 2));
            // Defence level goes from 0 to 2 in one call and charges every level on the way, the
            // level-1 price plus the level-2 price.
            b.Rules.BuyDefensesForCity(capital, 2);
            Assert.Equal(2, capital.DefenseLevel);
            money -= MapInfo.Instance.GetCityDefensePrice(1) + MapInfo.Instance.GetCityDefensePrice(2);
            Assert.Equal(money, rome.CurrentMoney);

            Army recruit = new Army(string.Empty, CivilizationType.Rome);
            recruit.AddSubUnit(new Infanterie(CivilizationType.Rome));
            Assert.True(b.Rules.CanRecruitSubUnitSetToRegion(18, 13, recruit.SubUnits));
            // The new army is placed on 13, next to city 18. Its region becomes Rome's and its
            // `Cost` is taken from the treasury.
            b.Rules.RecruitUnit(recruit, 18, 13);
            Assert.Same(recruit, b.UnitAt(13));
            Assert.Same(rome, b.OwnerOf(13));
            money -= recruit.Cost;
            Assert.Equal(money, rome.CurrentMoney);
        }

        [Fact]
        public void CityActionsAreRefusedWithoutMoneyOrTheRightBuilding()
        {
            LogicBoard b = Skirmish();
            Player rome = b.Player(CivilizationType.Rome);
            // Spending exactly the current money leaves the treasury at 0, so every paid action
            // below lacks funds.
            rome.Finances.SpendMoneyInCity(rome.CurrentMoney);
            City capital = b.Rules.GetCityForRegion(18);
            Assert.False(b.Rules.CanUpgradeCity(18));
            Assert.False(b.Rules.CanBuyBuildingForCity(capital, BuildingType.Caserne));
            Assert.False(b.Rules.CanBuyDefensesForCity(capital, 1));
            // xUnit's Assert.Throws demands exactly System.Exception, not a subclass, so this pins
            // the exception type that UpgradeCity throws when the city cannot be upgraded.
            Assert.Throws<System.Exception>(() => b.Rules.UpgradeCity(18));

            // Raising the city to level 3 and granting the Caserne directly, without paying,
            // leaves only money, building kind and placement as reasons to refuse.
            capital.Upgrade();
            capital.Upgrade();
            capital.SetBuildingPresence(BuildingType.Caserne, true);
            List<SubUnit> infantry = new List<SubUnit> { new Infanterie(CivilizationType.Rome) };
            Assert.False(b.Rules.CanRecruitSubUnitSetToRegion(18, 13, infantry));   // no money
            rome.Finances.EarnMoneyFromEvent(5000);
            Assert.True(b.Rules.CanRecruitSubUnitSetToRegion(18, 13, infantry));
            Assert.False(b.Rules.CanRecruitSubUnitSetToRegion(18, 13, new List<SubUnit> { new Cavalerie(CivilizationType.Rome) }));   // no stable, level 3
            Assert.False(b.Rules.CanRecruitSubUnitSetToRegion(18, 56, infantry));   // not next to the city
            Assert.False(b.Rules.CanRecruitSubUnitSetToRegion(18, 17, infantry));   // an army on the sea
            Army army = new Army(string.Empty, CivilizationType.Rome);
            army.AddSubUnit(new Cavalerie(CivilizationType.Rome));
            // Recruiting cavalry without the needed building throws, and the assertions after it
            // check that nothing was placed and the 5000 are untouched.
            Assert.Throws<System.Exception>(() => b.Rules.RecruitUnit(army, 18, 13));
            Assert.Null(b.UnitAt(13));
            Assert.Equal(5000, rome.CurrentMoney);
        }

        [Fact]
        public void CityIsFoundedOnAnEmptySiteByAPersonnage()
        {
            LogicBoard b = Skirmish();
            Player rome = b.Player(CivilizationType.Rome);
            rome.Finances.EarnMoneyFromEvent(1000);
            // Region 15 is emptied first so that the army can walk onto the site without a fight.
            b.Rules.BoardState.RemoveUnit(b.UnitAt(15));
            Unit army = b.UnitAt(18);
            // A city site can only be founded while one of the player's units stands on it. Nobody
            // stands on 15 yet, so the answer is false.
            Assert.False(b.Rules.CanBuildCity(15));      // nobody there yet
            Assert.True(b.Rules.MoveUnit(army, 15));
            Assert.False(b.Rules.CanBuildCity(13));      // not a city site
            int money = rome.CurrentMoney;
            Assert.True(b.Rules.CanBuildCity(15));
            b.Rules.BuildCity(15);
            Assert.Equal(1, b.Rules.GetCityForRegion(15).Level);
            Assert.Same(rome, b.OwnerOf(15));
            // Founding charges the same price as reaching level 1 and leaves the new city at level
            // 1.
            Assert.Equal(money - MapInfo.Instance.MoneyForCityUpgrade(1), rome.CurrentMoney);
            Assert.False(b.Rules.CanBuildCity(15));      // already built
        }

        [Fact]
        public void VDLMSellsAGeneralAndTradesItems()
        {
            LogicBoard b = Skirmish();
            Player rome = b.Player(CivilizationType.Rome);
            rome.Finances.EarnMoneyFromEvent(10000);
            int vdlmRegion = MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Rome);
            VDLM vdlm = b.Rules.GetVDLMForRegion(vdlmRegion);
            // In a fresh skirmish the generals-for-sale list holds five entries (see the count
            // checked in the next test), and the first is bought.
            General general = vdlm.GeneralToSoldList[0];
            int money = rome.CurrentMoney;
            Assert.True(b.Rules.CanBuyGeneral(general, vdlm));
            Army generalArmy = new Army(string.Empty, vdlm.Civilization);
            generalArmy.AddSubUnit(general);
            Assert.True(b.Rules.CanRecruitSubUnitSetToRegion(vdlmRegion, 2, generalArmy.SubUnits));
            // Buying removes the general from the sale list, places its army on the VDLM region
            // itself and charges the general's `Cost`.
            b.Rules.BuyGeneralToVDLM(generalArmy, vdlmRegion, vdlmRegion);
            Assert.Same(generalArmy, b.UnitAt(vdlmRegion));
            Assert.DoesNotContain(general, vdlm.GeneralToSoldList);
            Assert.Equal(money - general.Cost, rome.CurrentMoney);

            Hero hero = b.Rules.GetHeroForPlayer(rome);
            Item item = vdlm.Inventory[0];
            money = rome.CurrentMoney;
            Assert.True(b.Rules.CanBuyItemToVDLM(hero, vdlm, item));
            b.Rules.BuyItemToVDLM(hero, vdlm, item);
            Assert.Contains(item, hero.ItemInventory);
            Assert.DoesNotContain(item, vdlm.Inventory);
            Assert.Equal(money - item.BuyCost, rome.CurrentMoney);
            b.Rules.SellItemToVDLM(hero, vdlm, item);
            Assert.DoesNotContain(item, hero.ItemInventory);
            Assert.Contains(item, vdlm.Inventory);
            // After buying and reselling the same item, the treasury nets `SellCost - BuyCost`,
            // and the item is back in the VDLM inventory.
            Assert.Equal(money - item.BuyCost + item.SellCost, rome.CurrentMoney);
        }

        [Fact]
        public void VDLMRefusesWithoutMoneyAndSellingWhatOneHasNot()
        {
            LogicBoard b = Skirmish();
            Player rome = b.Player(CivilizationType.Rome);
            rome.Finances.SpendMoneyInCity(rome.CurrentMoney);
            VDLM vdlm = b.Rules.GetVDLMForRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Rome));
            Hero hero = b.Rules.GetHeroForPlayer(rome);
            Assert.False(b.Rules.CanBuyGeneral(vdlm.GeneralToSoldList[0], vdlm));
            Assert.False(b.Rules.CanBuyItemToVDLM(hero, vdlm, vdlm.Inventory[0]));
            Assert.Throws<System.Exception>(() => b.Rules.BuyItemToVDLM(hero, vdlm, vdlm.Inventory[0]));
            Assert.Throws<System.Exception>(() => b.Rules.SellItemToVDLM(hero, vdlm, vdlm.Inventory[0]));
            Assert.Equal(0, rome.CurrentMoney);
            Assert.Equal(5, vdlm.GeneralToSoldList.Count);
        }

        [Fact]
        public void TurnStartPaysIncomesAndUpkeepAndHealsInCities()
        {
            LogicBoard b = Skirmish();
            // Random events are switched off so that start-of-turn money is only income minus
            // upkeep and can be predicted exactly.
            b.Rules.RandomEventsEnabled = false;
            Player rome = b.Player(CivilizationType.Rome);
            Hero hero = b.Rules.GetHeroForPlayer(rome);
            hero.HitPoints = 10;
            int money = rome.CurrentMoney;

            b.Rules.NextTurn();                 // the end-turn button
            Assert.Equal(CivilizationType.Grece, b.Rules.GetCurrentPlayer().Civilization);
            b.PlayCpuTurns();
            Assert.Same(rome, b.Rules.GetCurrentPlayer());
            Assert.Equal(2, b.Rules.GetCurrentTurn());
            // Income is the region's income scaled by the level-1 multiplier and rounded. For
            // instance, 1.5 × 7 = 10.5 becomes 10, because Math.Round rounds halves to even by
            // default.
            int income = (int)System.Math.Round(MapInfo.Instance.IncomeMultiplierForCityLevel(1) * MapInfo.Instance.GetRegionIncome(18));
            // Rome's only units stand on 18, so their summed upkeep is everything Rome pays this
            // turn.
            int upkeep = b.UnitAt(18).SubUnits.Sum(su => su.UpKeep);
            Assert.True(upkeep > 0);
            Assert.Equal(money + income - upkeep, rome.CurrentMoney);
            // The hero, left at 10 HP in its capital, is back to full hit points by Rome's next
            // turn.
            Assert.Equal(hero.RealMaxHitPoints, hero.HitPoints);
        }

        [Fact]
        public void UnpaidUpkeepMakesTheMostDesertingSubUnitsLeave()
        {
            LogicBoard b = Skirmish();
            b.Rules.RandomEventsEnabled = false;
            Player rome = b.Player(CivilizationType.Rome);
            rome.Finances.SpendMoneyInCity(rome.CurrentMoney);
            Army legion = new Army("legion", CivilizationType.Rome);
            for (int i = 0; i < 5; i++) legion.AddSubUnit(new Mythique(CivilizationType.Rome));
            b.Rules.BoardState.AddUnit(legion, 13);
            // The expected income counts region 13 too, since the legion placed there is expected
            // to make it Rome's.
            int income = (int)System.Math.Round(MapInfo.Instance.IncomeMultiplierForCityLevel(1) * MapInfo.Instance.GetRegionIncome(18)) + MapInfo.Instance.GetRegionIncome(13);
            // Upkeep must exceed the income so that the treasury, empty at the start, cannot pay
            // everyone on the next turn.
            Assert.True(legion.SubUnits.Sum(su => su.UpKeep) + 20 > income);

            b.Rules.NextTurn();
            b.PlayCpuTurns();
            Assert.Same(rome, b.Rules.GetCurrentPlayer());
            Assert.DoesNotContain(b.UnitAt(18).SubUnits, su => su is Eclaireur);   // desertion 6 leaves first
            // Only the hero is left in the capital army once the scout has deserted.
            Assert.IsType<Hero>(Assert.Single(b.UnitAt(18).SubUnits));
            // One of the five mythic sub-units also left the legion.
            Assert.Equal(4, legion.SubUnits.Count);
            // Rome ends with the income less the upkeep of the sub-units that stayed.
            Assert.Equal(income - legion.SubUnits.Sum(su => su.UpKeep), rome.CurrentMoney);
        }

        [Fact]
        public void CpuRecruitsMovesAndAttacksOnItsTurn()
        {
            LogicBoard b = LogicBoard.Start(typeof(ScenarioCapitales), Difficulty.Easy, true, (CivilizationType.Rome, false), (CivilizationType.Grece, true));
            Player grece = b.Player(CivilizationType.Grece);
            grece.Finances.EarnMoneyFromEvent(5000);
            int regions = b.Rules.GetOwnedRegionsNumberForPlayer(grece);
            int subUnits = b.Rules.GetOwnedSubUnitsNumber(CivilizationType.Grece);
            Unit barbarians = b.UnitAt(26);
            Assert.Equal(CivilizationType.Barbare, barbarians.Civilization);

            b.Rules.NextTurn();
            // Heard is cleared after the human ends the turn, so any "fight" found below was
            // produced during the CPU's own turn.
            b.Heard.Clear();
            b.PlayCpuTurns();                   // TopCPUController.PlayNextMove until it ends its turn

            Assert.Equal(CivilizationType.Rome, b.Rules.GetCurrentPlayer().Civilization);
            Assert.True(grece.CurrentMoney < 5000);                                       // it spent on recruits
            Assert.True(b.Rules.GetOwnedSubUnitsNumber(CivilizationType.Grece) > subUnits);
            Assert.Contains("fight", b.Heard);                                            // it attacked the barbarians next door
            Assert.Same(grece, b.OwnerOf(26));
            Assert.False(b.Rules.BoardState.IsReferencedUnit(barbarians));
            // Taking region 26 alone would add one region. More than that means the CPU also moved
            // into other regions.
            Assert.True(b.Rules.GetOwnedRegionsNumberForPlayer(grece) > regions + 1);      // and moved out
        }
    }
}

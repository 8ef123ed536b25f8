/*
 * Tracks the 40 trophy flags of a profile and the running counters behind them. Gameplay calls one
 * handler per event; each handler updates its counters and then calls check for the trophies it
 * governs. check unlocks and announces a trophy only the first time its condition holds, so
 * handlers may be called any number of times. The event is excluded from serialization, so
 * subscribers must be attached again after a profile is deserialized.
 */
namespace PRIREREN {
	using System;
	using System.Collections.Generic;
	using PRIREREN.Enums;

	// The 40 trophies of a profile (ids 1..40), in five themes of eight, and the counters that unlock them:
	// 1-8 battles, 9-16 puzzle, 17-24 cities, 25-32 armies and monsters, 33-40 glory
	[Serializable]
	public class Trophies {

		/// <summary>
		/// Trophy ids run from 1 to this value and map to array index id - 1.
		/// </summary>
		public const int TROPHY_COUNT = 40;

		public delegate void TrophyUnlockedHandler(int id);

		[field: NonSerialized]
		public event TrophyUnlockedHandler TrophyUnlocked;

		private bool[] _unlocked = new bool[TROPHY_COUNT];

		private int _enemyUnitsDefeated;
		private int _subUnitsKilled;
		private int _powerGaugesFilledInOneMove;
		private int _citiesBuiltOrUpgraded;
		private List<BuildingType> _builtBuildingTypes = new List<BuildingType>();
		private int _subUnitsRecruited;
		private int _monstersKilled;
		private List<int> _killedMonsterIDs = new List<int>();
		private int _freeMissionsWon;

		/// <summary>
		/// An id outside 1 to 40 throws IndexOutOfRangeException.
		/// </summary>
		public bool IsUnlocked(int id) {
			return _unlocked[id - 1];
		}

		/// <summary>
		/// The flag is set before the event fires, so a subscriber that calls IsUnlocked already
		/// sees true, and each id is logged and announced at most once.
		/// </summary>
		private void check(int id, bool condition) {
			if (condition && !_unlocked[id - 1]) {
				_unlocked[id - 1] = true;
				Logger.Log("[Trophies] trophy " + id + " unlocked");
				if (TrophyUnlocked != null) {
					TrophyUnlocked(id);
				}
			}
		}

		#region battles
		public void EnemyUnitDefeated(Unit winner, Unit loser) {
			_enemyUnitsDefeated++;
			check(1, _enemyUnitsDefeated >= 1);
			check(2, _enemyUnitsDefeated >= 10);
			check(3, _enemyUnitsDefeated >= 50);
			// Trophies 7 and 8 depend only on this fight's two units, not on the running counter.
			check(7, loser.SubUnits.Count > winner.SubUnits.Count);
			check(8, loser is Ship);
		}

		public void AddSubUnitsKill(int count) {
			_subUnitsKilled += count;
			check(4, _subUnitsKilled >= 50);
			check(5, _subUnitsKilled >= 200);
			check(6, _subUnitsKilled >= 500);
		}
		#endregion

		#region puzzle
		public void HandlePuzzleHitCount(int hitCount) {
			// Thresholds stack: a hit count of 5 unlocks 9, 10 and 11 in one call.
			check(9, hitCount >= 3);
			check(10, hitCount >= 4);
			check(11, hitCount >= 5);
			check(12, hitCount >= 6);
		}

		public void HandlePuzzleMaxAlignment(int maxAlignment) {
			check(13, maxAlignment >= 4);
			check(14, maxAlignment >= 5);
		}

		public void PowerGaugeFilledInOnMove() {
			_powerGaugesFilledInOneMove++;
			check(15, _powerGaugesFilledInOneMove >= 1);
			check(16, _powerGaugesFilledInOneMove >= 25);
		}
		#endregion

		#region cities
		public void CityBuiltOrUpgraded(int level) {
			_citiesBuiltOrUpgraded++;
			check(17, level >= 1);
			check(18, level >= 3);
			check(19, level >= City.MAX_LEVEL);
			check(20, _citiesBuiltOrUpgraded >= 15);
		}

		public void BuildingBuilt(BuildingType building) {
			// Each building type counts once; trophy 22 needs every value of BuildingType, so
			// adding a value to the enum raises the bar.
			if (!_builtBuildingTypes.Contains(building)) {
				_builtBuildingTypes.Add(building);
			}
			check(21, _builtBuildingTypes.Count >= 1);
			check(22, _builtBuildingTypes.Count >= Enum.GetValues(typeof(BuildingType)).Length);
		}

		public void DefenseBuilt(int level) {
			check(23, level >= 3);
			check(24, level >= City.MAX_DEFENSE_LEVEL);
		}
		#endregion

		#region armies and monsters
		public void UnitRecruited(Unit unit) {
			// Adds the whole unit's sub-units, so a unit of 4 moves the counter by 4.
			_subUnitsRecruited += unit.SubUnits.Count;
			check(25, _subUnitsRecruited >= 1);
			check(26, _subUnitsRecruited >= 100);
			check(27, unit.SubUnits.Count >= Unit.MAX_SUBUNITS);
			check(28, unit is Ship);
		}

		// subUnitCount: the sub-units that took part in the fight on the player's side
		public void AddMonsterKill(int monsterID, int subUnitCount) {
			_monstersKilled++;
			// Trophy 30 counts distinct monster IDs, while 29 and 31 count every kill, repeats
			// included.
			if (!_killedMonsterIDs.Contains(monsterID)) {
				_killedMonsterIDs.Add(monsterID);
			}
			check(29, _monstersKilled >= 1);
			check(30, _killedMonsterIDs.Count >= 4);
			check(31, _monstersKilled >= 15);
			check(32, subUnitCount == 1);
		}
		#endregion

		#region glory
		// called once the mission is marked as finished in the profile
		public void CampaignScenarioWon() {
			// Missions are read in groups of four per civilization at index civ * 4 + mission.
			// Example: 8 entries whose first five are Victorious give 5 victories, civilization 0
			// completed, and trophy 35 still locked because it needs all 8.
			SaveManager.MissionState[] missions = SaveManager.Instance.MissionStats;
			int victories = 0;
			bool civilizationCompleted = false;
			for (int civ = 0; civ * 4 < missions.Length; civ++) {
				int civVictories = 0;
				for (int mission = 0; mission < 4; mission++) {
					if (missions[civ * 4 + mission] == SaveManager.MissionState.Victorious) {
						civVictories++;
					}
				}
				victories += civVictories;
				civilizationCompleted |= civVictories == 4;
			}
			check(33, victories >= 1);
			check(34, civilizationCompleted);
			check(35, victories >= missions.Length);
		}

		public void FreeMissionWon(Difficulty difficulty) {
			_freeMissionsWon++;
			check(36, _freeMissionsWon >= 1);
			check(37, difficulty == Difficulty.Hard);
			check(38, _freeMissionsWon >= 10);
		}

		public void UpdateBoardTrophies(BoardRulesManager boardRulesManager) {
			// Uses the region count of whichever player is current at the time of the call.
			int regions = boardRulesManager.BoardState.RegionCountForPlayer(boardRulesManager.GetCurrentPlayer());
			check(39, regions >= 20);
			check(40, regions >= 40);
		}
		#endregion
	}
}

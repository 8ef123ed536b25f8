/*
 * Keeps two ranked tables of at most ten scores, one for missions and one for training fights;
 * each AddEntry inserts in rank order and reports whether the score made the table.
 */
namespace PRIREREN {
	using System;
	using System.Collections.Generic;
	using PRIREREN.Enums;

	// The two tables of best scores: won missions and training fights, best first
	[Serializable]
	public class HighScores {

		private const int _TABLE_SIZE = 10;

		[Serializable]
		public class ScoreEntry {
			public string PlayerName;
			public CivilizationType Civilization;
			public Difficulty Difficulty;
			public string MissionLocalizationID;
			public int Score;

			public ScoreEntry(string playerName, CivilizationType civilization, Difficulty difficulty, string missionLocalizationID, int score) {
				PlayerName = playerName;
				Civilization = civilization;
				Difficulty = difficulty;
				MissionLocalizationID = missionLocalizationID;
				Score = score;
			}
		}

		/// <summary>
		/// Both lists stay sorted by descending score; the properties hand out array copies, so
		/// callers cannot reorder them.
		/// </summary>
		private List<ScoreEntry> _missionEntries = new List<ScoreEntry>();
		private List<ScoreEntry> _combatEntries = new List<ScoreEntry>();

		public ScoreEntry[] MissionEntries {
			get { return _missionEntries.ToArray(); }
		}

		public ScoreEntry[] CombatEntries {
			get { return _combatEntries.ToArray(); }
		}

		public bool AddEntry(string playerName, CivilizationType civilization, Difficulty difficulty, string missionLocalizationID, int score) {
			return addEntry(_missionEntries, new ScoreEntry(playerName, civilization, difficulty, missionLocalizationID, score));
		}

		public bool AddEntry(string playerName, CivilizationType civilization, Difficulty difficulty, int score) {
			// Combat entries carry no mission key.
			return addEntry(_combatEntries, new ScoreEntry(playerName, civilization, difficulty, null, score));
		}

		// an entry goes below the entries of the same score; it enters when it ranks within the table
		private bool addEntry(List<ScoreEntry> entries, ScoreEntry entry) {
			// Example: with scores 90, 70, 70 a new 70 passes all three and lands at rank 3, below
			// the older equal scores; in a full table of ten scores all at or above it, rank
			// reaches 10 and nothing changes.
			int rank = 0;
			while (rank < entries.Count && entries[rank].Score >= entry.Score) {
				rank++;
			}
			if (rank >= _TABLE_SIZE) {
				return false;
			}
			entries.Insert(rank, entry);
			if (entries.Count > _TABLE_SIZE) {
				entries.RemoveAt(_TABLE_SIZE);
			}
			return true;
		}
	}
}

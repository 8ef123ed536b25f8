/*
 * Serializable summary of a saved game for the save list: whether it is an autosave and its
 * creation time are fixed at construction, while id, comment, profile, civilization, mission title
 * key, turn and score are set afterwards.
 */
namespace PRIREREN {
	using System;
	using PRIREREN.Enums;

	// What the save list shows of a saved game, stored apart from the game itself
	[Serializable]
	public class SaveHeader {

		/// <summary>
		/// Assigned by the save manager when the game is written; 0 until then.
		/// </summary>
		private int _id;
		private bool _autoSave;
		private string _comment = string.Empty;
		private DateTime _creationDate;
		private string _profileName;
		private CivilizationType _playingCiv;
		private string _missionNameIndex;
		private int _turnNumber;
		private int _score;

		public SaveHeader(bool autoSave) {
			_autoSave = autoSave;
			// Local clock time, not UTC.
			_creationDate = DateTime.Now;
		}

		public int ID {
			get { return _id; }
			set { _id = value; }
		}

		public bool AutoSave {
			get { return _autoSave; }
		}

		public string Comment {
			get { return _comment; }
			set { _comment = value; }
		}

		public DateTime CreationDate {
			get { return _creationDate; }
		}

		public string ProfileName {
			get { return _profileName; }
			set { _profileName = value; }
		}

		public CivilizationType PlayingCiv {
			get { return _playingCiv; }
			set { _playingCiv = value; }
		}

		// localization key of the mission title
		public string MissionNameIndex {
			get { return _missionNameIndex; }
			set { _missionNameIndex = value; }
		}

		public int TurnNumber {
			get { return _turnNumber; }
			set { _turnNumber = value; }
		}

		public int Score {
			get { return _score; }
			set { _score = value; }
		}
	}
}

namespace PRIREREN {
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Runtime.Serialization;
	using System.Runtime.Serialization.Formatters.Binary;
	using PRIREREN.Enums;

	// Everything kept on disk, under Application.persistentDataPath:
	//   global.sav               settings, profile list, selected profile, high scores
	//   Profiles/<name>.sav      first play flag, campaign missions, trophies of a profile
	//   Saves/<id>.header        the SaveHeader of a saved game (the save list reads only these)
	//   Saves/<id>.game          the saved game itself
	public class SaveManager {

		public enum MissionState {
			Locked,
			Unlock,
			Victorious
		}

		public const int MISSION_COUNT = 20;
		private const int _MISSIONS_PER_CIVILIZATION = 4;

		private const string _GLOBAL_FILE = "global.sav";
		private const string _PROFILES_FOLDER = "Profiles";
		private const string _PROFILE_EXTENSION = ".sav";
		private const string _SAVES_FOLDER = "Saves";
		private const string _HEADER_EXTENSION = ".header";
		private const string _GAME_EXTENSION = ".game";

		[Serializable]
		private class GlobalData {
			public float SoundVolume = 1f;
			public float MusicVolume = 1f;
			public LocaleID LocaleID = LocaleID.English;
			public int ScreenWidth = 1024;
			public int ScreenHeight = 768;
			public bool FullScreen = true;
			public GraphicsQuality GraphicsQuality = GraphicsQuality.Medium;
			public bool HardwareCursor = false;
			public List<string> ProfileNames = new List<string>();
			public string ProfileName;
			public HighScores HighScores = new HighScores();
		}

		[Serializable]
		private class ProfileData {
			public bool FirstPlay = true;
			public MissionState[] MissionStats = new MissionState[MISSION_COUNT];
			public Trophies Trophies = new Trophies();

			public ProfileData() {
				// Unlocks the first mission of each civilization: 0, 4, 8, 12 and 16.
				for (int i = 0; i < MISSION_COUNT; i += _MISSIONS_PER_CIVILIZATION) {
					MissionStats[i] = MissionState.Unlock;
				}
			}
		}

		private static SaveManager _instance;

		private GlobalData _global;
		private ProfileData _profile;

		public static SaveManager Instance {
			get {
				_instance = _instance == null ? new SaveManager() : _instance;
				return _instance;
			}
		}

		private SaveManager() {
			// A missing file falls back to defaults. A file that fails to deserialize throws out
			// of Instance.
			_global = File.Exists(globalPath()) ? (GlobalData)read(globalPath()) : new GlobalData();
			loadProfile();
		}

		#region settings
		public float SoundVolume {
			get { return _global.SoundVolume; }
			set { _global.SoundVolume = value; }
		}

		public float MusicVolume {
			get { return _global.MusicVolume; }
			set { _global.MusicVolume = value; }
		}

		public LocaleID LocaleID {
			get { return _global.LocaleID; }
			set { _global.LocaleID = value; }
		}

		public int ScreenWidth {
			get { return _global.ScreenWidth; }
			set { _global.ScreenWidth = value; }
		}

		public int ScreenHeight {
			get { return _global.ScreenHeight; }
			set { _global.ScreenHeight = value; }
		}

		public bool FullScreen {
			get { return _global.FullScreen; }
			set { _global.FullScreen = value; }
		}

		public GraphicsQuality GraphicsQuality {
			get { return _global.GraphicsQuality; }
			set { _global.GraphicsQuality = value; }
		}

		public bool HardwareCursor {
			get { return _global.HardwareCursor; }
			set { _global.HardwareCursor = value; }
		}

		public HighScores HighScores {
			get { return _global.HighScores; }
		}

		public void SaveGlobal() {
			write(globalPath(), _global);
		}
		#endregion

		#region profiles
		// null until a first profile is created
		public string GetProfileName() {
			return _global.ProfileName;
		}

		// selects the profile, creating it when it does not exist yet
		public void SetProfileName(string name) {
			// The name becomes a file name under Profiles, hence the character check. It is stored
			// as given, untrimmed.
			if (name == null || name.Trim().Length == 0 || name.IndexOfAny(Path.GetInvalidFileNameChars()) != -1) {
				throw new ArgumentException("Invalid profile name: " + name);
			}
			if (!_global.ProfileNames.Contains(name)) {
				_global.ProfileNames.Add(name);
			}
			_global.ProfileName = name;
			// The profile is loaded before it is written, so an existing profile keeps its data
			// and a new one gets its file at once.
			loadProfile();
			SaveProfile();
			SaveGlobal();
		}

		public IList<string> GetAllProfileNames() {
			return new List<string>(_global.ProfileNames);
		}

		// deletes the profile with its saved games; another profile (or none) gets selected
		public void DeleteProfileName(string name) {
			// Unknown names throw before any file is touched.
			if (!_global.ProfileNames.Remove(name)) {
				throw new ArgumentException("Unknown profile: " + name);
			}
			if (File.Exists(profilePath(name))) {
				File.Delete(profilePath(name));
			}
			foreach (int id in getSaveIDs(name)) {
				DeleteSaveFromIndex(id);
			}
			if (_global.ProfileName == name) {
				// Selection falls back to the first remaining profile, or to none.
				_global.ProfileName = _global.ProfileNames.Count > 0 ? _global.ProfileNames[0] : null;
				loadProfile();
			}
			SaveGlobal();
		}

		public void SaveProfile() {
			if (_global.ProfileName != null) {
				write(profilePath(_global.ProfileName), _profile);
			}
		}

		public bool FirstPlay {
			get { return _global.ProfileName != null && _profile.FirstPlay; }
		}

		/// <summary>
		/// Memory only: this is kept on disk only by the next SaveProfile. The same holds for
		/// MarkMissionAsFinished.
		/// </summary>
		public void MarkAsFirstPlayed() {
			_profile.FirstPlay = false;
		}

		public Trophies Trophies {
			get { return _profile.Trophies; }
		}

		// without a profile, a blank one lives in memory only
		private void loadProfile() {
			// Detach from the old profile first so its trophies no longer trigger saves of the new
			// profile.
			if (_profile != null) {
				_profile.Trophies.TrophyUnlocked -= onTrophyUnlocked;
			}
			string name = _global.ProfileName;
			_profile = (name != null && File.Exists(profilePath(name))) ? (ProfileData)read(profilePath(name)) : new ProfileData();
			_profile.Trophies.TrophyUnlocked += onTrophyUnlocked;
		}

		private void onTrophyUnlocked(int id) {
			SaveProfile();
		}
		#endregion

		#region campaign
		// indexed by scenario id: civilization index * 4 + mission, civilizations in campaign order
		// (Rome, Grece, Perse, Egypte, Carthage)
		public MissionState[] MissionStats {
			get { return _profile.MissionStats; }
		}

		// the first mission, in campaign order, that is unlocked and not won yet;
		// when all are won: MISSION_COUNT, or the first mission when wrapAround
		public int GetNextMission(bool wrapAround) {
			for (int i = 0; i < MISSION_COUNT; i++) {
				if (_profile.MissionStats[i] == MissionState.Unlock) {
					return i;
				}
			}
			// This is also reached when every mission not won is still Locked.
			return wrapAround ? 0 : MISSION_COUNT;
		}

		// the mission is won and the next mission of the same civilization unlocked
		public void MarkMissionAsFinished(int scenarioID) {
			_profile.MissionStats[scenarioID] = MissionState.Victorious;
			int next = scenarioID + 1;
			// This skips the last mission of a civilization. For example, 7 -> 8 is the next
			// civilization's first mission, already unlocked, and 19 -> 20 would be out of range.
			// Only Locked is upgraded, so a won mission stays Victorious.
			if (next % _MISSIONS_PER_CIVILIZATION != 0 && _profile.MissionStats[next] == MissionState.Locked) {
				_profile.MissionStats[next] = MissionState.Unlock;
			}
		}
		#endregion

		#region saved games
		// writes the game and its header under a new id; an autosave replaces the profile's previous autosave
		public SaveHeader SaveWithIndex(SaveHeader header, object game) {
			int id = 0;
			// The new id is the largest id on disk + 1, across all profiles and counting a deleted
			// autosave. For example, ids 1, 2 and 5 give 6; an empty folder gives 1.
			foreach (int savedID in getSaveIDs()) {
				if (header.AutoSave && GetSaveHeaderFromIndex(savedID).AutoSave && GetSaveHeaderFromIndex(savedID).ProfileName == header.ProfileName) {
					DeleteSaveFromIndex(savedID);
				}
				id = Math.Max(id, savedID);
			}
			header.ID = id + 1;
			// The game is written before its header, and saves are found only through header
			// files. This means a save is listed only once both are written.
			write(gamePath(header.ID), game);
			write(headerPath(header.ID), header);
			return header;
		}

		// ids of the current profile's saves, oldest first
		public IEnumerable<int> GetAllID() {
			return getSaveIDs(_global.ProfileName);
		}

		public SaveHeader GetSaveHeaderFromIndex(int id) {
			return (SaveHeader)read(headerPath(id));
		}

		public object LoadFromID(int id) {
			return read(gamePath(id));
		}

		public void DeleteSaveFromIndex(int id) {
			File.Delete(headerPath(id));
			File.Delete(gamePath(id));
		}

		private List<int> getSaveIDs() {
			List<int> ids = new List<int>();
			if (Directory.Exists(savesFolder())) {
				foreach (string file in Directory.GetFiles(savesFolder(), "*" + _HEADER_EXTENSION)) {
					int id;
					// Header files with non-numeric names are ignored.
					if (int.TryParse(Path.GetFileNameWithoutExtension(file), out id)) {
						ids.Add(id);
					}
				}
			}
			// Ids only grow, so sorting puts older saves first.
			ids.Sort();
			return ids;
		}

		private List<int> getSaveIDs(string profileName) {
			// This reads every header file in the folder.
			return getSaveIDs().FindAll(id => GetSaveHeaderFromIndex(id).ProfileName == profileName);
		}
		#endregion

		#region files
		private static string globalPath() {
			return Path.Combine(UnityEngine.Application.persistentDataPath, _GLOBAL_FILE);
		}

		private static string profilePath(string name) {
			return Path.Combine(Path.Combine(UnityEngine.Application.persistentDataPath, _PROFILES_FOLDER), name + _PROFILE_EXTENSION);
		}

		private static string savesFolder() {
			return Path.Combine(UnityEngine.Application.persistentDataPath, _SAVES_FOLDER);
		}

		private static string headerPath(int id) {
			return Path.Combine(savesFolder(), id + _HEADER_EXTENSION);
		}

		private static string gamePath(int id) {
			return Path.Combine(savesFolder(), id + _GAME_EXTENSION);
		}

		private static object read(string path) {
			using (FileStream stream = File.OpenRead(path)) {
				return formatter().Deserialize(stream);
			}
		}

		private static void write(string path, object data) {
			// Creates Profiles or Saves on the first write. File.Create then replaces any existing
			// file.
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			using (FileStream stream = File.Create(path)) {
				formatter().Serialize(stream, data);
			}
		}

		// the saved game holds System.Type values (unit types of goals and bonuses), which .NET can't serialize: they are saved by name
		private static BinaryFormatter formatter() {
			SurrogateSelector selector = new SurrogateSelector();
			// Surrogates match the exact runtime type, which is System.RuntimeType and not
			// System.Type, hence GetType() on typeof(Type).
			selector.AddSurrogate(typeof(Type).GetType(), new StreamingContext(StreamingContextStates.All), new TypeSurrogate());
			return new BinaryFormatter(selector, new StreamingContext(StreamingContextStates.All));
		}

		private class TypeSurrogate : ISerializationSurrogate {
			public void GetObjectData(object obj, SerializationInfo info, StreamingContext context) {
				// The stream records a TypeReference, so reading goes through
				// TypeReference.GetRealObject.
				info.SetType(typeof(TypeReference));
				// The assembly-qualified name lets Type.GetType find the type in any assembly. A
				// renamed type or assembly reads back as null.
				info.AddValue("name", ((Type)obj).AssemblyQualifiedName);
			}

			public object SetObjectData(object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector) {
				return Type.GetType(info.GetString("name"));
			}
		}

		// what a saved System.Type reads back as (System.RuntimeType itself can't be loaded by the reader)
		[Serializable]
		private class TypeReference : ISerializable, IObjectReference {
			private readonly string _name;

			/// <summary>
			/// Called by BinaryFormatter through ISerializable when reading.
			/// </summary>
			private TypeReference(SerializationInfo info, StreamingContext context) {
				_name = info.GetString("name");
			}

			public void GetObjectData(SerializationInfo info, StreamingContext context) {
				info.AddValue("name", _name);
			}

			public object GetRealObject(StreamingContext context) {
				return Type.GetType(_name);
			}
		}
		#endregion
	}
}

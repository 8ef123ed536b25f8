// Stand-in for Unity's Time, Screen, Application, Debug, Resources and QualitySettings (not Unity).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public sealed class Time
    {
        /// <summary>Seconds of frames played: the frame index times the fixed step.</summary>
        public static float time { get { return (float)Engine.Now; } }

        /// <summary>The fixed step of every frame, 1/30 s.</summary>
        public static float deltaTime { get { return Engine.DeltaTime; } }

        /// <summary>Same as time, so that runs repeat.</summary>
        public static float realtimeSinceStartup { get { return (float)Engine.Now; } }
    }

    public struct Resolution
    {
        public int width;
        public int height;
    }

    public sealed class Screen
    {
        private static int _width, _height;
        private static bool _fullScreen;
        private static bool _showCursor;

        static Screen() { Reset(); }

        internal static void Reset()
        {
            _width = 1024;
            _height = 768;
            _fullScreen = false;
            _showCursor = true;
        }

        public static int width { get { return _width; } }
        public static int height { get { return _height; } }
        public static bool fullScreen { get { return _fullScreen; } set { _fullScreen = value; } }
        public static bool showCursor { get { return _showCursor; } set { _showCursor = value; } }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            _width = width;
            _height = height;
            _fullScreen = fullscreen;
        }

        /// <summary>The modes the display offers, smallest first (4:3 and 16:9).</summary>
        public static Resolution[] resolutions
        {
            get
            {
                return new[]
                {
                    new Resolution { width = 800, height = 600 },
                    new Resolution { width = 1024, height = 768 },
                    new Resolution { width = 1280, height = 720 },
                    new Resolution { width = 1280, height = 960 },
                    new Resolution { width = 1600, height = 900 },
                    new Resolution { width = 1600, height = 1200 },
                    new Resolution { width = 1920, height = 1080 },
                };
            }
        }

        /// <summary>The desktop's mode: the largest of resolutions.</summary>
        public static Resolution currentResolution { get { return new Resolution { width = 1920, height = 1080 }; } }
    }

    public enum QualityLevel
    {
        Fastest = 0,
        Fast = 1,
        Simple = 2,
        Good = 3,
        Beautiful = 4,
        Fantastic = 5,
    }

    public sealed class QualitySettings
    {
        public static QualityLevel currentLevel = QualityLevel.Good;
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        LinuxPlayer = 13,
    }

    public enum SystemLanguage
    {
        English = 10,
        French = 14,
        German = 15,
    }

    public enum ThreadPriority
    {
        Low = 0,
        BelowNormal = 1,
        Normal = 2,
        High = 4,
    }

    public sealed class Application
    {
        public static bool isEditor { get { return false; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        public static ThreadPriority backgroundLoadingPriority = ThreadPriority.Normal;

        /// <summary>Build index of the last level loaded (not additively); -1 before any.</summary>
        public static int loadedLevel { get { return Engine.loadedLevel; } }
        public static string loadedLevelName { get { return Engine.loadedLevelName; } }

        /// <summary>$PRIREREN_DATA if set, else ~/.prireren; created on demand.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PRIREREN_DATA");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".prireren");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>At the end of the frame, destroys every object not kept by DontDestroyOnLoad and has the host build the level.</summary>
        public static void LoadLevel(string name) { Engine.RequestLoad(name, false, null); }

        public static void LoadLevel(int index)
        {
            if (index < 0 || index >= Engine.SceneNames.Count) Debug.LogError("Level index " + index + " is not in the build");
            else LoadLevel(Engine.SceneNames[index]);
        }

        /// <summary>At the end of the frame, has the host build the level beside the current objects.</summary>
        public static void LoadLevelAdditive(string name) { Engine.RequestLoad(name, true, null); }

        public static AsyncOperation LoadLevelAdditiveAsync(string name)
        {
            AsyncOperation op = new AsyncOperation();
            Engine.RequestLoad(name, true, op);
            return op;
        }

        /// <summary>Sends OnApplicationQuit; unless one of them calls CancelQuit, the host ends.</summary>
        public static void Quit()
        {
            Engine.cancelQuit = false;
            Engine.SendToAll("OnApplicationQuit");
            if (!Engine.cancelQuit) Engine.QuitRequested = true;
            Engine.cancelQuit = false;
        }

        public static void CancelQuit() { Engine.cancelQuit = true; }

        /// <summary>Records the URL (Engine.OpenedUrls); opens nothing.</summary>
        public static void OpenURL(string url) { Engine.OpenedUrls.Add(url); }
    }

    /// <summary>Logs go to Engine.Log, which the host prints.</summary>
    public sealed class Debug
    {
        public static void Log(object message) { Engine.Log.Add(message == null ? "Null" : message.ToString()); }
        public static void LogWarning(object message) { Engine.Log.Add("warning: " + message); }
        public static void LogError(object message) { Engine.Log.Add("error: " + message); }
    }

    public sealed class Resources
    {
        private static readonly Dictionary<string, Object> _placeholders = new Dictionary<string, Object>();
        private static Dictionary<string, string> _files;

        internal static void Reset() { _placeholders.Clear(); _files = null; }

        /// <summary>The text asset Resources/&lt;path&gt;.txt beside the program, else a blank 64x64 Texture2D named path.</summary>
        public static Object Load(string path) { return Load(path, typeof(Object)); }

        /// <summary>As Load(path); when no text asset answers, a blank placeholder of systemTypeInstance (Texture2D for textures).</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                string file = FindText(path);
                if (file != null) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            }
            Type type = systemTypeInstance.IsAssignableFrom(typeof(Texture2D)) ? typeof(Texture2D) : systemTypeInstance;
            string key = type.FullName + ":" + path.ToLowerInvariant();
            Object o;
            if (!_placeholders.TryGetValue(key, out o))
            {
                o = Engine.Placeholder(type, path);
                _placeholders[key] = o;
            }
            return o;
        }

        /// <summary>Every object of that type, active or not (not prefabs).</summary>
        public static Object[] FindObjectsOfTypeAll(Type type) { return Engine.FindObjects(type, true).ToArray(); }

        /// <summary>The Resources text file for path, matched without regard to case as Unity does.</summary>
        private static string FindText(string path)
        {
            string root = Path.Combine(AppContext.BaseDirectory, "Resources");
            string exact = Path.Combine(root, path + ".txt");
            if (File.Exists(exact)) return exact;
            if (_files == null)
            {
                _files = new Dictionary<string, string>();
                if (Directory.Exists(root))
                    foreach (string f in Directory.GetFiles(root, "*.txt", SearchOption.AllDirectories))
                        _files[Path.GetRelativePath(root, f).Replace('\\', '/').ToLowerInvariant()] = f;
            }
            string found;
            return _files.TryGetValue((path + ".txt").Replace('\\', '/').ToLowerInvariant(), out found) ? found : null;
        }
    }
}

// Stand-in for the Unity engine's device services (UnityEngine is not rebuilt here): the touch
// screen and keys that the start feeds, the 640 x 1136 screen, frame time, the application, the
// log and PlayerPrefs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Ended }

    public enum KeyCode { Escape }

    public enum RuntimePlatform { Android }

    public enum SystemLanguage { English, Japanese }

    public struct Touch
    {
        public TouchPhase phase { get; set; }
        public Vector2 position { get; set; }
    }

    public static class Input
    {
        /// <summary>What the screen and keys give this frame; the start sets them.</summary>
        public static List<Touch> touches = new List<Touch>();
        public static List<KeyCode> keys = new List<KeyCode>();

        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
    }

    public struct Resolution
    {
        public int width, height;
    }

    public static class Screen
    {
        public static int width { get { return 640; } }
        public static int height { get { return 1136; } }
        public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
    }

    public static class Time
    {
        public static float deltaTime { get { return 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60); } }
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
        /// <summary>Set by Quit: the start ends the run.</summary>
        public static bool quit;

        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        /// <summary>Japanese when the system's UI culture (or, without one, LANG) is Japanese.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                string culture = CultureInfo.CurrentUICulture.Name;
                if (culture == string.Empty) culture = Environment.GetEnvironmentVariable("LANG") ?? string.Empty;
                return culture.StartsWith("ja") ? SystemLanguage.Japanese : SystemLanguage.English;
            }
        }

        /// <summary>Ends the run; as in Unity, PlayerPrefs are written on the way out.</summary>
        public static void Quit()
        {
            quit = true;
            PlayerPrefs.Save();
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    /// <summary>
    /// Ints kept in a key=value text file: PLAYERPREFS_PATH, or playerprefs.txt in the working
    /// directory. Read when the world starts, written by Save.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values = new Dictionary<string, int>();

        static string path { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? "playerprefs.txt"; } }

        internal static void Load()
        {
            values.Clear();
            if (!File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path))
            {
                int eq = line.IndexOf('=');
                if (eq > 0) values[line.Substring(0, eq)] = int.Parse(line.Substring(eq + 1));
            }
        }

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value) { values[key] = value; }

        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, int> pair in values) lines.Add(pair.Key + "=" + pair.Value);
            File.WriteAllLines(path, lines);
        }
    }
}

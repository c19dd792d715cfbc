// Stand-in for Unity's Time, Screen, Debug, Application, Handheld, PlayerPrefs, SceneManager and
// the attributes the game's scripts carry.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        internal static bool inFixedStep;
        internal static float frameDeltaTime;
        public static float time { get; internal set; }
        /// <summary>Scaled; inside FixedUpdate it is the fixed step.</summary>
        public static float deltaTime => inFixedStep ? fixedDeltaTime : frameDeltaTime;
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1f;
    }

    public static class Screen
    {
        public static int width = 1080;
        public static int height = 1920;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Application
    {
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Engine.QuitRequested = true;
        }
    }

    public static class Handheld
    {
        public static void Vibrate() => Console.WriteLine("[buzz]");
    }

    /// <summary>Saved ints, kept in a file so that progress survives a restart.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, int> _values;
        private static string _fileName = "playerprefs.txt";

        /// <summary>The file the values live in; setting it reloads them from there.</summary>
        public static string FileName
        {
            get => _fileName;
            set { _fileName = value; _values = null; }
        }

        private static Dictionary<string, int> Values
        {
            get
            {
                if (_values != null) return _values;
                _values = new Dictionary<string, int>();
                if (File.Exists(_fileName))
                    foreach (string line in File.ReadAllLines(_fileName))
                    {
                        int tab = line.LastIndexOf('\t');
                        if (tab > 0) _values[line.Substring(0, tab)] = int.Parse(line.Substring(tab + 1));
                    }
                return _values;
            }
        }

        private static void Save()
        {
            var lines = new List<string>();
            foreach (KeyValuePair<string, int> pair in Values) lines.Add(pair.Key + "\t" + pair.Value);
            File.WriteAllLines(_fileName, lines);
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key) => Values.TryGetValue(key, out int v) ? v : 0;
        public static void SetInt(string key, int value) { Values[key] = value; Save(); }
        public static void DeleteKey(string key) { Values.Remove(key); Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
    }

    public class SerializeField : Attribute { }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName;
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type type;
        public RequireComponent(Type type) { this.type = type; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene changes at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Engine.PendingScene = sceneName;
    }
}

// Stand-in for Unity's services (Time, Debug, PlayerPrefs, Application, Input) and the inspector
// attributes, not Unity's code. Debug and Application write to standard output; PlayerPrefs keeps its
// values in PlayerPrefs.txt in the working folder, read back by the next run.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime, unscaledDeltaTime;
        public static float timeScale = 1;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class PlayerPrefs
    {
        const string file = "PlayerPrefs.txt";
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values => values ??= File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        /// <summary>
        /// One map holds ints and strings alike, so GetInt parses whatever text is stored under the
        /// key and throws when that text is not a whole number. Unity keeps a type for each key and
        /// returns defaultValue in that case.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out string v) ? int.Parse(v) : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value.ToString();
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out string v) ? v : defaultValue;
        public static void SetString(string key, string value) => Values[key] = value;
        public static void Save() => File.WriteAllLines(file, Values.Select(p => p.Key + "\t" + p.Value));

        public static void DeleteAll()
        {
            Values.Clear();
            File.Delete(file);
        }
    }

    public static class Application
    {
        public static void OpenURL(string url) => Console.WriteLine("Open URL: " + url);
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
    }

    public class SerializeField : Attribute { }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height = 8) { }
    }

    public class CreateAssetMenuAttribute : Attribute { }
}

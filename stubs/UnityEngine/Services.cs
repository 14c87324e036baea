// Stand-in for the Unity engine's services (Unity can't be had here): Time, Debug, Application, Input, PlayerPrefs
// (kept in a JSON file), JsonUtility (over System.Text.Json) and Resources (JSON assets beside the built code).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogException(Exception e) => Console.WriteLine("Exception: " + e);
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// Fixed in this stub; Unity returns the version set in the project's player settings.
        /// </summary>
        public static string version => "1.0";
    }

    public struct Touch
    {
        public int fingerId;
    }

    public static class Input
    {
        static bool mouseDown;
        public static Touch[] touches { get; private set; } = new Touch[0];
        /// <summary>
        /// Only the left button (0) can ever read true; Unity reports presses of the other buttons
        /// too.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;

        /// <summary>Stand-in for the player's hand: a press (and touches) for the next frame, over UI or not.</summary>
        public static void SetFrameInput(bool mouseButtonDown, bool overUI, params Touch[] frameTouches)
        {
            mouseDown = mouseButtonDown;
            touches = frameTouches;
            EventSystems.EventSystem.current.pointerOverUI = overUI;
        }

        internal static void EndFrame() => SetFrameInput(false, false);
    }

    /// <summary>Values live in the JSON file named by PLAYER_PREFS (else PlayerPrefs.json in the working folder):
    /// read at first use, written on Save.</summary>
    public static class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store;
        static string FilePath => Environment.GetEnvironmentVariable("PLAYER_PREFS") is string p && p != "" ? p : "PlayerPrefs.json";
        static Store Data => store ??= File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();

        public static int GetInt(string key, int defaultValue = 0) => Data.ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Data.floats.TryGetValue(key, out var v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Data.strings.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) { DeleteKey(key); Data.ints[key] = value; }
        public static void SetFloat(string key, float value) { DeleteKey(key); Data.floats[key] = value; }
        public static void SetString(string key, string value) { DeleteKey(key); Data.strings[key] = value; }
        public static bool HasKey(string key) => Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key) || Data.strings.ContainsKey(key);
        public static void DeleteKey(string key)
        {
            Data.ints.Remove(key);
            Data.floats.Remove(key);
            Data.strings.Remove(key);
        }
        public static void DeleteAll() => store = new Store();
        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            IgnoreReadOnlyProperties = true,
            Converters = { new JsonStringEnumConverter() },
        };

        /// <summary>
        /// Unlike Unity's JsonUtility, this writes enums as names rather than numbers, includes
        /// public properties that have setters, and leaves out private fields marked
        /// SerializeField.
        /// </summary>
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    public static class Resources
    {
        /// <summary>Reads Resources/&lt;path&gt;.json beside the built code into a new T; null when there is none.</summary>
        public static T Load<T>(string path) where T : Object
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file)) return null;
            // Unity's JsonUtility.FromJson rejects types derived from UnityEngine.Object, and
            // Unity's Resources.Load reads imported assets rather than JSON files.
            var asset = JsonUtility.FromJson<T>(File.ReadAllText(file));
            asset.name = Path.GetFileName(path);
            return asset;
        }
    }
}

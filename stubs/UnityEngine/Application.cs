// Part of a plain stand-in of the Unity engine for running the game's scripts here.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    /// <summary>
    /// Only a few languages, numbered from 0 in this order, so their int values differ from Unity's
    /// SystemLanguage.
    /// </summary>
    public enum SystemLanguage { Chinese, ChineseSimplified, ChineseTraditional, English, French, German, Japanese, Korean, Spanish, Russian, Portuguese, Italian, Unknown }

    public static class Application
    {
        /// <summary>
        /// Settable here, unlike Unity, where platform, internetReachability, systemLanguage and
        /// version are read-only.
        /// </summary>
        public static RuntimePlatform platform { get; set; }
        public static NetworkReachability internetReachability { get; set; }
        public static SystemLanguage systemLanguage { get; set; }
        public static string version { get; set; }
        public static int targetFrameRate { get; set; }
        public static string lastOpenedURL { get; private set; }
        public static string persistentDataPath => EngineHost.DataPath;

        static Application() => Reset();

        internal static void Reset()
        {
            platform = RuntimePlatform.LinuxPlayer;
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            var c = CultureInfo.CurrentUICulture;
            int i = Array.IndexOf(new[] { "fr", "de", "ja", "ko", "es", "ru", "pt", "it" }, c.TwoLetterISOLanguageName);
            bool hant = new[] { "Hant", "TW", "HK", "MO" }.Any(c.Name.Contains);
            systemLanguage = i >= 0 ? SystemLanguage.French + i : c.TwoLetterISOLanguageName != "zh" ? SystemLanguage.English
                : hant ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
            version = "1.0";
            targetFrameRate = -1;
            lastOpenedURL = null;
        }

        /// <summary>
        /// Only logs and records the URL, while Unity opens it in the system's browser.
        /// </summary>
        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
            lastOpenedURL = url;
        }

        public static void Quit()
        {
            foreach (var b in EngineHost.All().SelectMany(g => g.components).OfType<MonoBehaviour>().ToArray())
                EngineHost.Call(b, "OnApplicationQuit");
            PlayerPrefs.Save();
            EngineHost.HasQuit = true;
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> data;
        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        internal static void Unload() => data = null;

        static Dictionary<string, object> Data
        {
            get
            {
                if (data != null)
                    return data;
                data = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                {
                    foreach (var p in JsonDocument.Parse(File.ReadAllText(FilePath)).RootElement.EnumerateObject())
                        data[p.Name] = p.Value.ValueKind == JsonValueKind.Number ? (object)p.Value.GetInt32() : p.Value.GetString();
                }
                return data;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Data.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => Data[key] = value;
        public static string GetString(string key, string defaultValue = "") => Data.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => Data[key] = value ?? "";
        public static bool HasKey(string key) => Data.ContainsKey(key);

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
        }

        public static void DeleteAll()
        {
            data = new Dictionary<string, object>();
            if (File.Exists(FilePath))
                File.Delete(FilePath);
        }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    public static class Input
    {
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>(), pendingKeys = new HashSet<KeyCode>();
        internal static bool down, up, pendingDown, pendingUp;

        public static Vector3 mousePosition { get; internal set; }
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        /// <summary>
        /// Only button 0 ever reports a press or release here; Unity also tracks buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;

        internal static void Frame(bool begin)
        {
            keys = begin ? pendingKeys : new HashSet<KeyCode>();
            pendingKeys = begin ? new HashSet<KeyCode>() : pendingKeys;
            up = begin && pendingUp;
            pendingUp = begin ? pendingDown : pendingUp;
            down = begin && pendingDown;
            pendingDown &= !begin;
        }
    }
}

// Stand-in for the Unity engine (not Unity): saved preferences, application and device settings,
// the log, the keyboard and asset bundles read from plain files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>Ints and strings; Save writes them to a file that the first read of a later launch loads.</summary>
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Store Prefs => store ??= File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();

        public static int GetInt(string key) => Prefs.ints.GetValueOrDefault(key);

        public static string GetString(string key) => Prefs.strings.GetValueOrDefault(key, string.Empty);

        public static bool HasKey(string key) => Prefs.ints.ContainsKey(key) || Prefs.strings.ContainsKey(key);

        public static void SetInt(string key, int value)
        {
            DeleteKey(key);
            Prefs.ints[key] = value;
        }

        public static void SetString(string key, string value)
        {
            DeleteKey(key);
            Prefs.strings[key] = value;
        }

        public static void DeleteKey(string key)
        {
            Prefs.ints.Remove(key);
            Prefs.strings.Remove(key);
        }

        public static void DeleteAll() => store = new Store();

        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs));
    }

    public static class Application
    {
        public static int targetFrameRate;

        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        public static string persistentDataPath => AppContext.BaseDirectory;

        /// <summary>No browser or SMS app here: the URL goes to the log.</summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
    }

    public static class SystemInfo
    {
        public static string deviceName => Environment.MachineName;
    }

    public static class QualitySettings
    {
        static int level;

        public static int GetQualityLevel() => level;

        public static void SetQualityLevel(int index, bool applyExpensiveChanges) => level = index;
    }

    public static class Screen
    {
        public static int height => 1200;
    }

    public static class Debug
    {
        /// <summary>Stand-in's own record of the log, for hosts.</summary>
        public static readonly List<string> messages = new List<string>();

        public static void Log(object message)
        {
            messages.Add(message.ToString());
            Console.WriteLine(message);
        }

        public static void LogError(object message) => Log(message);
    }

    public static class Input
    {
        internal static readonly HashSet<string> keys = new HashSet<string>();

        /// <summary>Stand-in's own call for hosts: the key is down in the next frame.</summary>
        public static void PressKey(string name) => keys.Add(name);

        public static bool GetKeyDown(string name) => keys.Contains(name);
    }

    public static class Caching
    {
        public static bool ready => true;
    }

    /// <summary>Reads an asset bundle file at once: the stand-in's bundle file lists one asset name a line.</summary>
    public class WWW : IDisposable
    {
        public string error;
        public AssetBundle assetBundle;

        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            WWW www = new WWW();
            if (File.Exists(url))
            {
                www.assetBundle = new AssetBundle { names = File.ReadAllLines(url).ToList() };
            }
            else
            {
                www.error = "Cannot load " + url;
            }
            return www;
        }

        public static string EscapeURL(string s) => Uri.EscapeDataString(s);

        public void Dispose()
        {
        }
    }

    public class AssetBundle : Object
    {
        internal List<string> names;

        /// <summary>A blank asset of a listed name (a GameObject gets a Renderer), else null.</summary>
        public T LoadAsset<T>(string name) where T : Object
        {
            if (!names.Contains(name))
            {
                return null;
            }
            if (typeof(T) == typeof(GameObject))
            {
                GameObject asset = new GameObject(name).MakePrefab();
                asset.AddComponent<Renderer>();
                return asset as T;
            }
            T blank = Activator.CreateInstance<T>();
            blank.name = name;
            return blank;
        }

        public void Unload(bool unloadAllLoadedObjects) => names.Clear();
    }
}

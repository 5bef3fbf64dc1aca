// Stand-in for UnityEngine's Application, AsyncOperation and PlayerPrefs.
// dataPath: env UNITY_DATA_PATH, else the nearest "Assets" folder above the current directory or the program.
// persistentDataPath: env UNITY_PERSISTENT_DATA_PATH, else ~/.local/share/<repo folder>/Game.
// PlayerPrefs live in memory, read lazily from <persistentDataPath>/PlayerPrefs.json and written there by Save;
// they are read again whenever persistentDataPath changes.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        static string s_foundDataPath;

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            var handler = logMessageReceived;
            if (handler != null)
                handler(condition, stackTrace, type);
        }

        public static string dataPath
        {
            get
            {
                string env = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
                if (!string.IsNullOrEmpty(env))
                    return env;
                if (s_foundDataPath == null)
                    s_foundDataPath = FindAssets(Directory.GetCurrentDirectory()) ?? FindAssets(AppContext.BaseDirectory)
                        ?? Path.Combine(Directory.GetCurrentDirectory(), "Assets");
                return s_foundDataPath;
            }
        }

        static string FindAssets(string dir)
        {
            for (var d = new DirectoryInfo(dir); d != null; d = d.Parent)
            {
                string path = Path.Combine(d.FullName, "Assets");
                if (Directory.Exists(path))
                    return path;
            }
            return null;
        }

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    string repo = Path.GetFileName(Path.GetDirectoryName(dataPath.TrimEnd('/', '\\')));
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", repo, "Game");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void OpenURL(string url)
        {
            // This stub only writes the URL to the console, unlike Unity, which opens it.
            Console.WriteLine("OpenURL: " + url);
        }

        public static void Quit()
        {
            // Only a flag on Host is set here, whereas Unity shuts the player down.
            Host.quitRequested = true;
        }

        // There are no scene files: a level "loads" at once and leaves the objects as they are.
        public static void LoadLevel(string name)
        {
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            return new AsyncOperation();
        }
    }

    // A load that has finished: held at 0.9 while activation is held back, as Unity reports it.
    public class AsyncOperation : YieldInstruction
    {
        public bool allowSceneActivation = true;
        public bool isDone => allowSceneActivation;
        public float progress => allowSceneActivation ? 1f : 0.9f;
    }

    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        static Store s_store;
        static string s_file;

        static Store Prefs
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (s_store == null || file != s_file)
                {
                    s_file = file;
                    s_store = File.Exists(file) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(file)) ?? new Store() : new Store();
                }
                return s_store;
            }
        }

        public static void SetString(string key, string value) { Prefs.strings[key] = value; }
        public static bool HasKey(string key) => Prefs.strings.ContainsKey(key);

        public static string GetString(string key)
        {
            string value;
            return Prefs.strings.TryGetValue(key, out value) ? value : "";
        }

        public static void Save()
        {
            Store store = Prefs;
            File.WriteAllText(s_file, JsonConvert.SerializeObject(store));
        }
    }
}

// Stand-in for the engine's PlayerPrefs and Resources (UnityEngine): prefs in a JSON file under persistentDataPath; ScriptableObjects read from Resources/<path>.json, other assets registered by the host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    // Read from and written to <persistentDataPath>/playerprefs.json on every call.
    public static class PlayerPrefs
    {
        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); }
        }

        static Dictionary<string, string> Load()
        {
            string path = FilePath;
            if (!File.Exists(path)) return new Dictionary<string, string>();
            string text = File.ReadAllText(path);
            if (string.IsNullOrWhiteSpace(text)) return new Dictionary<string, string>();
            return JsonSerializer.Deserialize<Dictionary<string, string>>(text) ?? new Dictionary<string, string>();
        }

        public static bool HasKey(string key)
        {
            return Load().ContainsKey(key);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string value;
            return Load().TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Dictionary<string, string> prefs = Load();
            prefs[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(prefs));
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
        static readonly JsonSerializerOptions json = new JsonSerializerOptions { IncludeFields = true };

        // Host hook: the placeholder Load returns for a path.
        public static void Register(string path, Object obj)
        {
            registered[path] = obj;
        }

        internal static void Clear()
        {
            registered.Clear();
        }

        // A ScriptableObject type is read from <app dir>/Resources/<path>.json (null if missing);
        // anything else is the registered placeholder (a GameObject gives its component T), or null.
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(ScriptableObject).IsAssignableFrom(typeof(T)))
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
                if (!File.Exists(file)) return null;
                var asset = (T)JsonSerializer.Deserialize(File.ReadAllText(file), typeof(T), json);
                if (asset != null) asset.name = Path.GetFileName(path);
                return asset;
            }
            Object obj;
            if (!registered.TryGetValue(path, out obj) || obj == null) return null;
            if (obj is T found) return found;
            if (obj is GameObject go && typeof(Component).IsAssignableFrom(typeof(T))) return go.GetComponent<T>();
            if (obj is Component c && typeof(T) == typeof(GameObject)) return c.gameObject as T;
            return null;
        }
    }
}

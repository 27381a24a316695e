// Stand-in for UnityEngine.PlayerPrefs: keys and values kept in a JSON file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public class PlayerPrefs
    {
        static string s_FilePath = Path.Combine(Environment.CurrentDirectory, "playerprefs.json");
        static Dictionary<string, string> s_Strings;
        static Dictionary<string, int> s_Ints;
        static Dictionary<string, float> s_Floats;

        class Store
        {
            public Dictionary<string, string> Strings { get; set; }
            public Dictionary<string, int> Ints { get; set; }
            public Dictionary<string, float> Floats { get; set; }
        }

        // The file the preferences live in; setting it drops what was loaded, the next access reads the new file.
        public static string FilePath
        {
            get { return s_FilePath; }
            set
            {
                s_FilePath = value;
                s_Strings = null;
            }
        }

        static void Ensure()
        {
            if (s_Strings != null) return;
            s_Strings = new Dictionary<string, string>();
            s_Ints = new Dictionary<string, int>();
            s_Floats = new Dictionary<string, float>();
            if (!File.Exists(s_FilePath)) return;
            try
            {
                Store store = JsonSerializer.Deserialize<Store>(File.ReadAllText(s_FilePath));
                if (store == null) return;
                if (store.Strings != null) s_Strings = store.Strings;
                if (store.Ints != null) s_Ints = store.Ints;
                if (store.Floats != null) s_Floats = store.Floats;
            }
            catch (Exception e)
            {
                Debug.LogWarning("PlayerPrefs file " + s_FilePath + " could not be read: " + e.Message);
            }
        }

        static void Remove(string key)
        {
            s_Strings.Remove(key);
            s_Ints.Remove(key);
            s_Floats.Remove(key);
        }

        public static void SetString(string key, string value)
        {
            Ensure();
            Remove(key);
            s_Strings[key] = value ?? "";
        }

        public static string GetString(string key) { return GetString(key, ""); }

        public static string GetString(string key, string defaultValue)
        {
            Ensure();
            string v;
            return s_Strings.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Ensure();
            Remove(key);
            s_Ints[key] = value;
        }

        public static int GetInt(string key) { return GetInt(key, 0); }

        public static int GetInt(string key, int defaultValue)
        {
            Ensure();
            int v;
            return s_Ints.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            Ensure();
            Remove(key);
            s_Floats[key] = value;
        }

        public static float GetFloat(string key) { return GetFloat(key, 0f); }

        public static float GetFloat(string key, float defaultValue)
        {
            Ensure();
            float v;
            return s_Floats.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static bool HasKey(string key)
        {
            Ensure();
            return s_Strings.ContainsKey(key) || s_Ints.ContainsKey(key) || s_Floats.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Ensure();
            Remove(key);
        }

        public static void DeleteAll()
        {
            Ensure();
            s_Strings.Clear();
            s_Ints.Clear();
            s_Floats.Clear();
        }

        /// <summary>
        /// This class writes the file only when Save is called, while Unity also writes preferences
        /// when the application quits.
        /// </summary>
        public static void Save()
        {
            if (s_Strings == null) return;
            string dir = Path.GetDirectoryName(Path.GetFullPath(s_FilePath));
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            Store store = new Store { Strings = s_Strings, Ints = s_Ints, Floats = s_Floats };
            string tmp = s_FilePath + ".tmp";
            File.WriteAllText(tmp, JsonSerializer.Serialize(store));
            File.Move(tmp, s_FilePath, true);
        }
    }
}

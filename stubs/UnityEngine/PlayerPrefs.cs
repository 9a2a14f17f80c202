// Stand-in for UnityEngine.PlayerPrefs: int/float/string values by key, kept in a JSON file so they last
// from one run to the next (loaded on first use, written on every Set).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static string s_FilePath;
        private static string s_LoadedFrom;
        private static Dictionary<string, int> s_Ints;
        private static Dictionary<string, float> s_Floats;
        private static Dictionary<string, string> s_Strings;

        /// <summary>The file the values live in (default: PlayerPrefs.json beside the program).</summary>
        public static string FilePath
        {
            get { return s_FilePath ?? Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json"); }
            set { s_FilePath = value; }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            Load();
            int v;
            return s_Ints.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Load();
            RemoveKey(key);
            s_Ints[key] = value;
            Save();
        }

        public static void SetFloat(string key, float value)
        {
            Load();
            RemoveKey(key);
            s_Floats[key] = value;
            Save();
        }

        public static string GetString(string key, string defaultValue = "")
        {
            Load();
            string v;
            return s_Strings.TryGetValue(key, out v) ? v : defaultValue;
        }

        /// <summary>Writes the values to FilePath.</summary>
        public static void Save()
        {
            Load();
            using (MemoryStream ms = new MemoryStream())
            {
                using (Utf8JsonWriter w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = true }))
                {
                    w.WriteStartObject();
                    w.WriteStartObject("ints");
                    foreach (KeyValuePair<string, int> kv in s_Ints) w.WriteNumber(kv.Key, kv.Value);
                    w.WriteEndObject();
                    w.WriteStartObject("floats");
                    foreach (KeyValuePair<string, float> kv in s_Floats) w.WriteNumber(kv.Key, kv.Value);
                    w.WriteEndObject();
                    w.WriteStartObject("strings");
                    foreach (KeyValuePair<string, string> kv in s_Strings) w.WriteString(kv.Key, kv.Value);
                    w.WriteEndObject();
                    w.WriteEndObject();
                }
                string dir = Path.GetDirectoryName(Path.GetFullPath(FilePath));
                if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
                File.WriteAllBytes(FilePath, ms.ToArray());
            }
        }

        // Forgets the values in memory (they are read again from FilePath on next use).
        internal static void Unload()
        {
            s_LoadedFrom = null;
        }

        private static void RemoveKey(string key)
        {
            s_Ints.Remove(key);
            s_Floats.Remove(key);
            s_Strings.Remove(key);
        }

        private static void Load()
        {
            string path = FilePath;
            if (s_LoadedFrom == path && s_Ints != null) return;
            s_LoadedFrom = path;
            s_Ints = new Dictionary<string, int>();
            s_Floats = new Dictionary<string, float>();
            s_Strings = new Dictionary<string, string>();
            if (!File.Exists(path)) return;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
                {
                    JsonElement e;
                    if (doc.RootElement.TryGetProperty("ints", out e))
                    {
                        foreach (JsonProperty p in e.EnumerateObject()) s_Ints[p.Name] = p.Value.GetInt32();
                    }
                    if (doc.RootElement.TryGetProperty("floats", out e))
                    {
                        foreach (JsonProperty p in e.EnumerateObject()) s_Floats[p.Name] = p.Value.GetSingle();
                    }
                    if (doc.RootElement.TryGetProperty("strings", out e))
                    {
                        foreach (JsonProperty p in e.EnumerateObject()) s_Strings[p.Name] = p.Value.GetString();
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.LogWarning("PlayerPrefs: could not read " + path + ": " + ex.Message);
            }
        }
    }
}

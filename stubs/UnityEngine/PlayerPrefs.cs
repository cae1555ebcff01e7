// Stand-in for the Unity engine: PlayerPrefs kept in a file under the persistent data path,
// written on Save and at normal exit, read again when a run first asks for a key.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;
        static bool hooked;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, JsonElement>();
                    if (!hooked) { hooked = true; AppDomain.CurrentDomain.ProcessExit += (s, e) => Save(); }
                }
                return values;
            }
        }

        /// <summary>Drops what is in memory; the next read loads the file again.</summary>
        internal static void Forget() { values = null; }

        public static void Save()
        {
            if (values == null) return;
            // Written aside and moved in whole, so a run ended while saving leaves the last file as it was.
            string part = FilePath + "." + Guid.NewGuid().ToString("N");
            File.WriteAllText(part, JsonSerializer.Serialize(values));
            File.Move(part, FilePath, true);
        }

        static void Set<T>(string key, T v) { Values[key] = JsonSerializer.SerializeToElement(v); }
        static bool TryGet(string key, JsonValueKind kind, out JsonElement e) { return Values.TryGetValue(key, out e) && e.ValueKind == kind; }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); }
        public static void DeleteAll() { Values.Clear(); }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            return TryGet(key, JsonValueKind.Number, out var e) && e.TryGetInt32(out int v) ? v : defaultValue;
        }

        public static void SetFloat(string key, float value) { Set(key, (double)value); }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue)
        {
            return TryGet(key, JsonValueKind.Number, out var e) ? (float)e.GetDouble() : defaultValue;
        }

        public static void SetString(string key, string value) { Set(key, value); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            return TryGet(key, JsonValueKind.String, out var e) ? e.GetString() : defaultValue;
        }
    }
}

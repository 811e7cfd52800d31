// Stand-in for UnityEngine.PlayerPrefs: kept in a JSON file, at the path of the environment
// variable PLAYERPREFS_FILE when set, else PlayerPrefs.json beside the program.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static PlayerPrefs()
        {
            Engine.resetHooks.Add(() => values = null);
        }

        internal static string path => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");

        static Dictionary<string, object> data
        {
            get
            {
                if (values == null)
                    values = File.Exists(path) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(path)) : new Dictionary<string, object>();
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => data.TryGetValue(key, out var v) ? Convert.ToInt32(v) : defaultValue;
        public static string GetString(string key, string defaultValue = "") => data.TryGetValue(key, out var v) ? Convert.ToString(v) : defaultValue;
        /// <summary>
        /// Each set rewrites the whole file at once, unlike Unity, which keeps changes in memory
        /// until Save is called or the application quits.
        /// </summary>
        public static void SetInt(string key, int value) { data[key] = value; Save(); }
        public static void SetString(string key, string value) { data[key] = value; Save(); }
        public static void DeleteAll() { data.Clear(); Save(); }
        public static void Save() => File.WriteAllText(path, JsonConvert.SerializeObject(data, Formatting.Indented));
    }
}

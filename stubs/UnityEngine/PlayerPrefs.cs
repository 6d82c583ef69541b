// Stand-in for Unity's engine (UnityEngine): saved preferences, kept in a JSON file named by
// UNITY_PLAYERPREFS (default PlayerPrefs.json in the working folder), so a second start finds them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static string loadedPath;
        private static Dictionary<string, JsonElement> values;

        public static string GetString(string key, string defaultValue = "")
        {
            return Values().TryGetValue(key, out var value) ? value.ToString() : defaultValue;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values().TryGetValue(key, out var value) && value.ValueKind == JsonValueKind.Number && value.TryGetInt32(out var number) ? number : defaultValue;
        }

        public static bool HasKey(string key)
        {
            return Values().ContainsKey(key);
        }

        public static void SetString(string key, string value)
        {
            Set(key, JsonSerializer.SerializeToElement(value));
        }

        public static void SetInt(string key, int value)
        {
            Set(key, JsonSerializer.SerializeToElement(value));
        }

        private static void Set(string key, JsonElement value)
        {
            Values()[key] = value;
            File.WriteAllText(loadedPath, JsonSerializer.Serialize(values, new JsonSerializerOptions {WriteIndented = true}));
        }

        /// <summary>
        /// The values of the file UNITY_PLAYERPREFS names, read again when it names another file.
        /// </summary>
        private static Dictionary<string, JsonElement> Values()
        {
            var path = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") ?? "PlayerPrefs.json";
            if (path != loadedPath)
            {
                loadedPath = path;
                values = File.Exists(path)
                    ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path))
                    : new Dictionary<string, JsonElement>();
            }

            return values;
        }
    }
}

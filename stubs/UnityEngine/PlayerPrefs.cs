// Stand-in for UnityEngine.PlayerPrefs: key/value pairs kept in a file under persistentDataPath;
// a missing key reads as 0 or "".
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> values;

        private static string loadedFrom;

        private static string FileName
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (values == null || loadedFrom != FileName)
                {
                    loadedFrom = FileName;
                    values = File.Exists(FileName) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FileName)) : new Dictionary<string, object>();
                }

                return values;
            }
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            object v;

            return Values.TryGetValue(key, out v) && v is long ? (int)(long)v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = (long)value;
            // Every set rewrites the whole file at once, while Unity keeps changes in memory until
            // Save is called or the application quits.
            Save();
        }

        public static string GetString(string key)
        {
            return GetString(key, string.Empty);
        }

        public static string GetString(string key, string defaultValue)
        {
            object v;

            return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FileName, JsonConvert.SerializeObject(Values));
        }
    }
}

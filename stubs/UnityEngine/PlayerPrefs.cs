// Stand-in for Unity's PlayerPrefs (no real engine here): kept in a file in Folder, written on every change.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> FValues;
        private static string FFolder = Path.Combine(Path.GetTempPath(), "unity-prefs");

        /// Where the prefs file lives; set by the start program (--save) or a test.
        public static string Folder { set { FFolder = value; FValues = null; } }

        private static string FilePath { get { return Path.Combine(FFolder, "PlayerPrefs.json"); } }

        private static Dictionary<string, string> Values
        {
            get
            {
                if (FValues == null)
                {
                    FValues = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, string>();
                }
                return FValues;
            }
        }

        /// <summary>
        /// Each change writes the whole file at once; Unity keeps changes in memory and writes them
        /// on Save or when the application quits.
        /// </summary>
        private static void Set(string pKey, string pValue) { Values[pKey] = pValue; Save(); }
        private static string Get(string pKey) { return Values.TryGetValue(pKey, out string v) ? v : null; }

        public static void SetInt(string pKey, int pValue) { Set(pKey, pValue.ToString(CultureInfo.InvariantCulture)); }
        public static void SetString(string pKey, string pValue) { Set(pKey, pValue); }
        public static int GetInt(string pKey, int pDefault) { return int.TryParse(Get(pKey), NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : pDefault; }
        public static string GetString(string pKey) { return Get(pKey) ?? string.Empty; }
        public static bool HasKey(string pKey) { return Values.ContainsKey(pKey); }

        public static void Save()
        {
            Directory.CreateDirectory(FFolder);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }

        internal static void Reset() { FValues = null; }
    }
}

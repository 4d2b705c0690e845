// Stand-in for Unity's PlayerPrefs: typed int/float/string values kept in PlayerPrefs.txt in the
// working folder, so the next start restores them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Keeps typed int, float and string values in one dictionary, read lazily from a tab-separated
    /// file. Here every set, and every delete that removes something, rewrites the file at once,
    /// unlike Unity, which writes preferences to disk only on Save or when the application quits.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string file;

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                file = Path.Combine(Environment.CurrentDirectory, "PlayerPrefs.txt");
                values = new Dictionary<string, object>();
                if (File.Exists(file))
                    foreach (string line in File.ReadAllLines(file))
                    {
                        string[] p = line.Split('\t');
                        if (p.Length < 3) continue;
                        string key = Unescape(p[1]), text = Unescape(p[2]);
                        values[key] = p[0] == "i" ? int.Parse(text, CultureInfo.InvariantCulture)
                            : p[0] == "f" ? float.Parse(text, CultureInfo.InvariantCulture) : (object)text;
                    }
                return values;
            }
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unescape(string s) => System.Text.RegularExpressions.Regex.Replace(s, @"\\(.)",
            m => m.Groups[1].Value == "t" ? "\t" : m.Groups[1].Value == "n" ? "\n" : m.Groups[1].Value == "r" ? "\r" : m.Groups[1].Value);

        public static void Save()
        {
            File.WriteAllLines(file, Values.Select(kv =>
                (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + Escape(kv.Key) + "\t" +
                Escape(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));
        }

        static void Set(string key, object value) { Values[key] = value; Save(); }
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }

        /// <summary>Forgets what is loaded, so the next use reads the working folder's file again.</summary>
        internal static void Unload() { values = null; }
    }
}

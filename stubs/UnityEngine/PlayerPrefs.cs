// Stand-in for Unity's PlayerPrefs and RemoteSettings, both kept in plain key=value files (headless engine stand-in).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// PlayerPrefs and RemoteSettings read local key=value files instead of the platform store and
    /// a server. KeyValueFile splits each line at its first '=', so 'a=b=c' gives key a with value
    /// b=c, and lines without '=' or starting with '=' are dropped. PlayerPrefs.Save rewrites the
    /// whole table with keys in ordinal order.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedPath;

        /// <summary>
        /// Env UNITY_PREFS, or PlayerPrefs.txt beside the binaries.
        /// </summary>
        static string FilePath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PREFS");
                return string.IsNullOrEmpty(path) ? Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt") : path;
            }
        }

        // Read on first use, and again when UNITY_PREFS names another file.
        static Dictionary<string, string> Values
        {
            get
            {
                string path = FilePath;
                if (values == null || loadedPath != path)
                {
                    loadedPath = path;
                    values = KeyValueFile.Read(path);
                }
                return values;
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static int GetInt(string key, int defaultValue = 0) { return KeyValueFile.GetInt(Values, key, defaultValue); }
        public static void SetInt(string key, int value) { Values[key] = value.ToString(CultureInfo.InvariantCulture); }
        public static string GetString(string key, string defaultValue = "") { return Values.GetValueOrDefault(key, defaultValue); }
        public static void SetString(string key, string value) { Values[key] = value; }

        public static void Save() { KeyValueFile.Write(FilePath, Values); }
    }

    public static class RemoteSettings
    {
        public delegate void UpdatedEventHandler();

        public static event UpdatedEventHandler Updated;

        static Dictionary<string, string> values;
        static bool raised;

        static string FilePath { get { return Environment.GetEnvironmentVariable("UNITY_REMOTE_SETTINGS"); } }

        /// <summary>
        /// Env UNITY_REMOTE_SETTINGS names the file; without it there are no keys.
        /// </summary>
        static Dictionary<string, string> Values { get { return values ?? (values = KeyValueFile.Read(FilePath)); } }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static int GetInt(string key, int defaultValue = 0) { return KeyValueFile.GetInt(Values, key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Values.GetValueOrDefault(key, defaultValue); }

        /// <summary>
        /// The frame loop calls this in the first frame of the first scene: Updated fires once, when the settings file exists.
        /// </summary>
        internal static void RaiseUpdatedOnce()
        {
            if (raised) return;
            raised = true;
            if (!File.Exists(FilePath)) return;
            values = null;
            if (Updated == null) return;
            foreach (UpdatedEventHandler handler in Updated.GetInvocationList())
            {
                try
                {
                    handler();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }

    /// <summary>
    /// A file of key=value lines.
    /// </summary>
    static class KeyValueFile
    {
        public static Dictionary<string, string> Read(string path)
        {
            var values = new Dictionary<string, string>();
            if (!File.Exists(path)) return values;
            foreach (string line in File.ReadAllLines(path))
            {
                int eq = line.IndexOf('=');
                if (eq > 0)
                {
                    values[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
                }
            }
            return values;
        }

        public static void Write(string path, Dictionary<string, string> values)
        {
            File.WriteAllLines(path, values.OrderBy(kv => kv.Key, StringComparer.Ordinal).Select(kv => kv.Key + "=" + kv.Value));
        }

        public static int GetInt(Dictionary<string, string> values, string key, int defaultValue)
        {
            string text;
            int value;
            return values.TryGetValue(key, out text) && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }
    }
}

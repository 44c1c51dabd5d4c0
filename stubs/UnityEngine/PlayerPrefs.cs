// Stand-in for UnityEngine.PlayerPrefs (Unity engine, not available here): typed key/value store like
// Unity's (int, float and string kept with their type; reading a key as another type gives the
// default), saved by Save() as JSON to <Host.PersistentDataPath>/PlayerPrefs.json and loaded on first
// use (and again on Host.Reset).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly object gate = new object();
        static Dictionary<string, object> values;

        internal static string FilePath { get { return Path.Combine(Host.PersistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, object> Values()
        {
            if (values == null) Load();
            return values;
        }

        internal static void Load()
        {
            lock (gate)
            {
                values = new Dictionary<string, object>();
                string path = FilePath;
                if (!File.Exists(path)) return;
                try
                {
                    using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
                    {
                        foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                        {
                            string type = p.Value.GetProperty("type").GetString();
                            JsonElement v = p.Value.GetProperty("value");
                            if (type == "int") values[p.Name] = v.GetInt32();
                            else if (type == "float") values[p.Name] = float.Parse(v.GetString(), CultureInfo.InvariantCulture);
                            else values[p.Name] = v.GetString();
                        }
                    }
                }
                catch (Exception ex)
                {
                    Debug.LogWarning("PlayerPrefs: can't read " + path + ": " + ex.Message);
                }
            }
        }

        public static void Save()
        {
            lock (gate)
            {
                var dict = Values();
                string path = FilePath;
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                using (var stream = new MemoryStream())
                {
                    using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true }))
                    {
                        w.WriteStartObject();
                        foreach (var kv in dict)
                        {
                            w.WriteStartObject(kv.Key);
                            if (kv.Value is int) { w.WriteString("type", "int"); w.WriteNumber("value", (int)kv.Value); }
                            else if (kv.Value is float) { w.WriteString("type", "float"); w.WriteString("value", ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture)); }
                            else { w.WriteString("type", "string"); w.WriteString("value", (string)kv.Value); }
                            w.WriteEndObject();
                        }
                        w.WriteEndObject();
                    }
                    File.WriteAllBytes(path, stream.ToArray());
                }
            }
        }

        static void Set(string key, object value)
        {
            if (key == null) throw new ArgumentNullException("key");
            lock (gate) Values()[key] = value;
        }

        static T Get<T>(string key, T defaultValue)
        {
            if (key == null) return defaultValue;
            lock (gate)
            {
                object v;
                if (Values().TryGetValue(key, out v) && v is T) return (T)v;
                return defaultValue;
            }
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }

        public static int GetInt(string key) { return Get(key, 0); }
        public static float GetFloat(string key) { return Get(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
        public static string GetString(string key) { return Get(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }

        public static bool HasKey(string key)
        {
            if (key == null) return false;
            lock (gate) return Values().ContainsKey(key);
        }
    }
}

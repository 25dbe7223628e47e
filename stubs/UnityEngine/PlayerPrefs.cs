// Stand-in for Unity: PlayerPrefs, kept in a text file between runs as on a device. The file is
// named by the PLAYERPREFS_FILE setting (default: game.prefs in the current directory), read on
// first use and rewritten after every change, so a crash loses nothing. Each line holds one entry:
// type (int, float or string), key and value, separated by tabs, with \\, \t, \n and \r escaped.
// As in Unity, each key has one type: GetInt on a key stored as a float gives the default.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public sealed class PlayerPrefs
    {
        private enum Kind { Int, Float, String }

        private struct Entry
        {
            public Kind kind;
            public int i;
            public float f;
            public string s;
        }

        private static readonly object gate = new object();
        private static Dictionary<string, Entry> entries;
        private static string loadedFrom;

        /// <summary>The file the preferences are kept in.</summary>
        internal static string FilePath
        {
            get { return Engine.Setting("PLAYERPREFS_FILE", Path.Combine(Directory.GetCurrentDirectory(), "game.prefs")); }
        }

        // ---- reading ----

        public static int GetInt(string key) { return GetInt(key, 0); }

        public static int GetInt(string key, int defaultValue)
        {
            Entry e;
            return Find(key, Kind.Int, out e) ? e.i : defaultValue;
        }

        public static float GetFloat(string key) { return GetFloat(key, 0f); }

        public static float GetFloat(string key, float defaultValue)
        {
            Entry e;
            return Find(key, Kind.Float, out e) ? e.f : defaultValue;
        }

        public static string GetString(string key) { return GetString(key, ""); }

        public static string GetString(string key, string defaultValue)
        {
            Entry e;
            return Find(key, Kind.String, out e) ? e.s : defaultValue;
        }

        public static bool HasKey(string key)
        {
            lock (gate) return key != null && Load().ContainsKey(key);
        }

        private static bool Find(string key, Kind kind, out Entry entry)
        {
            lock (gate)
            {
                if (key != null && Load().TryGetValue(key, out entry) && entry.kind == kind) return true;
                entry = default(Entry);
                return false;
            }
        }

        // ---- writing ----

        public static void SetInt(string key, int value) { Put(key, new Entry { kind = Kind.Int, i = value }); }

        public static void SetFloat(string key, float value) { Put(key, new Entry { kind = Kind.Float, f = value }); }

        public static void SetString(string key, string value) { Put(key, new Entry { kind = Kind.String, s = value ?? "" }); }

        public static void DeleteKey(string key)
        {
            lock (gate)
            {
                if (key != null && Load().Remove(key)) Write();
            }
        }

        public static void DeleteAll()
        {
            lock (gate)
            {
                Load().Clear();
                Write();
            }
        }

        /// <summary>Every change is already on disk; this writes the file once more.</summary>
        public static void Save()
        {
            lock (gate)
            {
                Load();
                Write();
            }
        }

        private static void Put(string key, Entry entry)
        {
            if (key == null) throw new ArgumentNullException("key");
            lock (gate)
            {
                Load()[key] = entry;
                Write();
            }
        }

        // ---- for the host ----

        /// <summary>Forgets what was read and reads the file again on next use (e.g. after the setting changed).</summary>
        internal static void Reload()
        {
            lock (gate)
            {
                entries = null;
                loadedFrom = null;
            }
        }

        /// <summary>All entries as "key = value" lines, sorted by key.</summary>
        internal static IEnumerable<string> Dump()
        {
            lock (gate)
            {
                return Load().OrderBy(p => p.Key, StringComparer.Ordinal)
                    .Select(p => p.Key + " = " + Show(p.Value)).ToList();
            }
        }

        private static string Show(Entry e)
        {
            switch (e.kind)
            {
                case Kind.Int: return e.i.ToString(CultureInfo.InvariantCulture);
                case Kind.Float: return e.f.ToString("R", CultureInfo.InvariantCulture);
                default: return e.s;
            }
        }

        // ---- the file ----

        private static Dictionary<string, Entry> Load()
        {
            string path = FilePath;
            if (entries != null && loadedFrom == path) return entries;
            entries = new Dictionary<string, Entry>();
            loadedFrom = path;
            if (!File.Exists(path)) return entries;
            foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3) continue;
                string key = Unescape(parts[1]);
                string value = Unescape(parts[2]);
                int i;
                float f;
                switch (parts[0])
                {
                    case "int":
                        if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
                            entries[key] = new Entry { kind = Kind.Int, i = i };
                        break;
                    case "float":
                        if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
                            entries[key] = new Entry { kind = Kind.Float, f = f };
                        break;
                    case "string":
                        entries[key] = new Entry { kind = Kind.String, s = value };
                        break;
                }
            }
            return entries;
        }

        private static void Write()
        {
            string path = loadedFrom ?? FilePath;
            var text = new StringBuilder();
            foreach (var p in entries.OrderBy(p => p.Key, StringComparer.Ordinal))
            {
                string type = p.Value.kind == Kind.Int ? "int" : p.Value.kind == Kind.Float ? "float" : "string";
                text.Append(type).Append('\t').Append(Escape(p.Key)).Append('\t').Append(Escape(Show(p.Value))).Append('\n');
            }
            string dir = Path.GetDirectoryName(Path.GetFullPath(path));
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            // Written beside the file and moved over it, so the file is never half written.
            string temp = path + ".tmp";
            File.WriteAllText(temp, text.ToString(), new UTF8Encoding(false));
            File.Move(temp, path, true);
        }

        private static string Escape(string s)
        {
            var b = new StringBuilder(s.Length);
            foreach (char c in s)
            {
                switch (c)
                {
                    case '\\': b.Append("\\\\"); break;
                    case '\t': b.Append("\\t"); break;
                    case '\n': b.Append("\\n"); break;
                    case '\r': b.Append("\\r"); break;
                    default: b.Append(c); break;
                }
            }
            return b.ToString();
        }

        private static string Unescape(string s)
        {
            var b = new StringBuilder(s.Length);
            for (int k = 0; k < s.Length; k++)
            {
                char c = s[k];
                if (c != '\\' || k + 1 == s.Length) { b.Append(c); continue; }
                char n = s[++k];
                b.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
            }
            return b.ToString();
        }
    }
}

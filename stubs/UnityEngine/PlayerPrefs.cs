// Stand-in for the Unity engine: PlayerPrefs, kept in the file PlayerPrefs.txt of the persistent data folder
// (one "key<TAB>I|S<TAB>value" a line, tabs, line breaks and backslashes escaped), read on first use and
// written by Save.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public sealed class PlayerPrefs
    {
        static Dictionary<string, object> s_Values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values != null) return s_Values;
                s_Values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                {
                    foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
                    {
                        string[] w = line.Split('\t');
                        if (w.Length != 3) continue;
                        int v;
                        if (w[1] == "S") s_Values[Unescape(w[0])] = Unescape(w[2]);
                        else if (w[1] == "I" && int.TryParse(w[2], out v)) s_Values[Unescape(w[0])] = v;
                    }
                }
                return s_Values;
            }
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

        static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }

        public static int GetInt(string key, int defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static void SetInt(string key, int value) { Values[key] = value; }

        public static string GetString(string key, string defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static void SetString(string key, string value) { Values[key] = value ?? ""; }

        /// <summary>
        /// The file is written only when Save is called, unlike Unity, which also writes the
        /// preferences itself when the application quits.
        /// </summary>
        public static void Save()
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, object> p in Values)
            {
                sb.Append(Escape(p.Key)).Append('\t').Append(p.Value is int ? "I" : "S").Append('\t');
                sb.Append(p.Value is int ? p.Value.ToString() : Escape((string)p.Value)).Append('\n');
            }
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, sb.ToString(), Encoding.UTF8);
        }
    }
}

// Stand-in for the Unity engine: PlayerPrefs, kept in the file PlayerPrefs.txt of the persistent data folder
// (one "key<TAB>value" a line), read on first use and written by Save.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public sealed class PlayerPrefs
    {
        static Dictionary<string, int> s_Ints;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, int> Ints
        {
            get
            {
                if (s_Ints != null) return s_Ints;
                s_Ints = new Dictionary<string, int>();
                if (File.Exists(FilePath))
                {
                    foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
                    {
                        int tab = line.LastIndexOf('\t');
                        int v;
                        if (tab > 0 && int.TryParse(line.Substring(tab + 1), out v)) s_Ints[line.Substring(0, tab)] = v;
                    }
                }
                return s_Ints;
            }
        }

        public static int GetInt(string key, int defaultValue)
        {
            int v;
            return Ints.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value) { Ints[key] = value; }

        public static void Save()
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, int> p in Ints) sb.Append(p.Key).Append('\t').Append(p.Value).Append('\n');
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, sb.ToString(), Encoding.UTF8);
        }
    }
}

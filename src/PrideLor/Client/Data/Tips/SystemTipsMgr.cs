using System.Collections.Generic;
using System.IO;
using PrideLor.Client.Common;
using UnityEngine;

namespace PrideLor.Client.Data.Tips
{
    /// <summary>
    /// The table of texts the game shows, by key, from systemtip.txt: one Key=Text line each,
    /// '#' starting a comment line and "\n" in a text standing for a line break.
    /// </summary>
    public class SystemTipsMgr
    {
        private static Dictionary<string, string> s_Tips = new Dictionary<string, string>();

        /// <summary>
        /// Replaces the table with the file's lines; returns false when the file is missing.
        /// </summary>
        public static bool LoadSysTips(string strPath)
        {
            if (!File.Exists(strPath))
            {
                Debug.LogError("SystemTipsMgr: no tips file " + strPath);
                return false;
            }
            s_Tips.Clear();
            foreach (string line in File.ReadAllLines(strPath, CommonFunc.GetCharsetEncoding()))
            {
                int eq = line.IndexOf('=');
                if (line.Length == 0 || line[0] == '#' || eq <= 0)
                {
                    continue;
                }
                s_Tips[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Replace("\\n", "\n");
            }
            return true;
        }

        /// <summary>
        /// A key that is not in the table is logged and given back as its own text.
        /// </summary>
        public static string GetSysTip(string strKey)
        {
            string strTip;
            if (strKey != null && s_Tips.TryGetValue(strKey, out strTip))
            {
                return strTip;
            }
            Debug.LogWarning("SystemTipsMgr: no tip " + strKey);
            return strKey ?? string.Empty;
        }
    }
}

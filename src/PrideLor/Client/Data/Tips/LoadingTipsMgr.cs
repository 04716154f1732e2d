using System.Collections.Generic;
using System.IO;
using PrideLor.Client.Common;
using UnityEngine;

namespace PrideLor.Client.Data.Tips
{
    /// <summary>
    /// The hints shown while a stage loads, one per line of loadingtip.txt.
    /// </summary>
    public class LoadingTipsMgr
    {
        private static List<string> s_Tips = new List<string>();

        public static bool LoadTips(string strPath)
        {
            if (!File.Exists(strPath))
            {
                Debug.LogError("LoadingTipsMgr: no tips file " + strPath);
                return false;
            }
            s_Tips.Clear();
            foreach (string line in File.ReadAllLines(strPath, CommonFunc.GetCharsetEncoding()))
            {
                if (line.Trim().Length > 0 && line[0] != '#')
                {
                    s_Tips.Add(line.Trim());
                }
            }
            return true;
        }

        /// <summary>
        /// An empty string when there are no tips.
        /// </summary>
        public static string GetTipRandom()
        {
            if (s_Tips.Count == 0)
            {
                return string.Empty;
            }
            return s_Tips[Random.Range(0, s_Tips.Count)];
        }
    }
}

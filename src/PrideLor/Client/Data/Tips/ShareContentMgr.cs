/*
 * Parses a key=value text file into a map from share platform to text, and answers lookups for
 * missing platforms with an empty string.
 */
using System.Collections.Generic;
using System.IO;
using PrideLor.Client.Common;
using UnityEngine;

namespace PrideLor.Client.Data.Tips
{
    /// <summary>
    /// The text each share platform adds to a shared message, from share.txt: Platform=Text lines
    /// with the SharePlatform names.
    /// </summary>
    public class ShareContentMgr
    {
        private static Dictionary<SharePlatform, string> s_Contents = new Dictionary<SharePlatform, string>();

        public static bool LoadShareContent(string strPath)
        {
            // A missing file returns false and leaves the previous map untouched.
            if (!File.Exists(strPath))
            {
                Debug.LogError("ShareContentMgr: no share file " + strPath);
                return false;
            }
            s_Contents.Clear();
            foreach (string line in File.ReadAllLines(strPath, CommonFunc.GetCharsetEncoding()))
            {
                int eq = line.IndexOf('=');
                SharePlatform platform;
                // The key is trimmed and must parse as a SharePlatform. The text keeps everything
                // after the first '=', spaces included, so "Name = hi" stores " hi". Lines
                // starting with '#' are skipped, and a later line for the same platform overwrites
                // an earlier one.
                if (eq > 0 && line[0] != '#' && System.Enum.TryParse(line.Substring(0, eq).Trim(), out platform))
                {
                    s_Contents[platform] = line.Substring(eq + 1);
                }
                else if (line.Trim().Length > 0 && line[0] != '#')
                {
                    Debug.LogError("ShareContentMgr: bad line " + line);
                }
            }
            return true;
        }

        public static string GetContent(SharePlatform platform)
        {
            string content;
            return s_Contents.TryGetValue(platform, out content) ? content : string.Empty;
        }
    }
}

using System.Collections.Generic;
using System.IO;
using PrideLor.Client.Common;
using UnityEngine;

namespace PrideLor.Client.Data.Chat
{
    /// <summary>
    /// The words chat may not show, one per line of chatdeny.txt; each one found in a text is
    /// replaced by as many '*'.
    /// </summary>
    public class CChatDenyMgr
    {
        private static List<string> s_DenyWords = new List<string>();

        public static bool LoadChatDeny(string strPath)
        {
            if (!File.Exists(strPath))
            {
                Debug.LogError("CChatDenyMgr: no deny file " + strPath);
                return false;
            }
            s_DenyWords.Clear();
            foreach (string line in File.ReadAllLines(strPath, CommonFunc.GetCharsetEncoding()))
            {
                string word = line.Trim();
                if (word.Length > 0 && word[0] != '#')
                {
                    s_DenyWords.Add(word);
                }
            }
            // Longer words first, so a word that contains a shorter one is masked whole.
            s_DenyWords.Sort((a, b) => b.Length.CompareTo(a.Length));
            return true;
        }

        /// <summary>
        /// Matches without regard to case.
        /// </summary>
        public static string FilterChatDeny(string strText)
        {
            if (string.IsNullOrEmpty(strText))
            {
                return strText;
            }
            for (int i = 0; i < s_DenyWords.Count; ++i)
            {
                string word = s_DenyWords[i];
                int pos = strText.IndexOf(word, System.StringComparison.OrdinalIgnoreCase);
                while (pos >= 0)
                {
                    strText = strText.Substring(0, pos) + new string('*', word.Length) + strText.Substring(pos + word.Length);
                    pos = strText.IndexOf(word, pos + word.Length, System.StringComparison.OrdinalIgnoreCase);
                }
            }
            return strText;
        }
    }
}

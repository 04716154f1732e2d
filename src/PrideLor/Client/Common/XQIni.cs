/*
 * Holds an ini file in memory as a case-insensitive map of sections to case-insensitive key/value
 * maps. LoadIni fills the map from disk and remembers the path, and Save later writes the whole
 * map back to that path. The getters only read the map. The setters change it and, with auto-save
 * on, rewrite the file at once. Save does nothing until LoadIni has set a path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace PrideLor.Client.Common
{
    /// <summary>
    /// An ini file: [Section] lines and Key=Value lines, ';' or '#' starting a comment. Section and
    /// key names are matched without regard to case.
    /// </summary>
    public class XQIni
    {
        private Dictionary<string, Dictionary<string, string>> m_Sections =
            new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
        private string m_strPath = string.Empty;
        private bool m_bAutoSave = false;

        /// <summary>
        /// Reads the file. bCreate makes an empty file when there is none; bAutoSave writes the
        /// file back after each Set. Returns whether the file could be read.
        /// </summary>
        public bool LoadIni(string strPath, bool bCreate, bool bAutoSave)
        {
            // Earlier contents are discarded even when the file turns out to be missing.
            m_Sections.Clear();
            m_strPath = strPath;
            m_bAutoSave = bAutoSave;
            if (!File.Exists(strPath))
            {
                if (bCreate)
                {
                    // With no sections yet, this writes an empty file.
                    Save();
                }
                // Returns false even after creating the file.
                return false;
            }
            // Keys that come before any [Section] line go into the section whose name is the empty
            // string.
            Dictionary<string, string> section = GetSection(string.Empty);
            foreach (string rawLine in File.ReadAllLines(strPath, CommonFunc.GetCharsetEncoding()))
            {
                string line = rawLine.Trim();
                if (line.Length == 0 || line[0] == ';' || line[0] == '#')
                {
                    continue;
                }
                if (line[0] == '[' && line[line.Length - 1] == ']')
                {
                    // Repeated headers merge into one section, and "[ ]" trims to the unnamed
                    // section.
                    section = GetSection(line.Substring(1, line.Length - 2).Trim());
                    continue;
                }
                int eq = line.IndexOf('=');
                // A line with no '=', or one that starts with '=', is skipped. Only the first '='
                // splits, so "a=b=c" gives key "a" the value "b=c". A later duplicate key wins.
                if (eq > 0)
                {
                    // Text after ';' on a key line stays in the value, because only whole lines
                    // count as comments.
                    section[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
                }
            }
            return true;
        }

        private Dictionary<string, string> GetSection(string strSection)
        {
            Dictionary<string, string> section;
            if (!m_Sections.TryGetValue(strSection, out section))
            {
                section = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                m_Sections.Add(strSection, section);
            }
            return section;
        }

        public string GetString(string strSection, string strKey, string strDefault)
        {
            Dictionary<string, string> section;
            string value;
            if (m_Sections.TryGetValue(strSection, out section) && section.TryGetValue(strKey, out value))
            {
                return value;
            }
            return strDefault;
        }

        /// <summary>
        /// A missing or non-numeric value gives the default.
        /// </summary>
        public int GetInt(string strSection, string strKey, int nDefault)
        {
            int value;
            // GetString's null default makes TryParse fail, so a missing key falls back to
            // nDefault.
            return int.TryParse(GetString(strSection, strKey, null), out value) ? value : nDefault;
        }

        public void SetString(string strSection, string strKey, string strValue)
        {
            GetSection(strSection)[strKey] = strValue ?? string.Empty;
            if (m_bAutoSave)
            {
                // Every Set rewrites the whole file, so a run of Sets costs one full write each.
                Save();
            }
        }

        public void SetInt(string strSection, string strKey, int nValue)
        {
            SetString(strSection, strKey, nValue.ToString());
        }

        public void Save()
        {
            if (string.IsNullOrEmpty(m_strPath))
            {
                return;
            }
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, Dictionary<string, string>> section in m_Sections)
            {
                // The unnamed section is written without a header line.
                if (section.Key.Length > 0)
                {
                    sb.Append('[').Append(section.Key).Append("]\n");
                }
                foreach (KeyValuePair<string, string> pair in section.Value)
                {
                    sb.Append(pair.Key).Append('=').Append(pair.Value).Append('\n');
                }
            }
            // Uses the same encoding that LoadIni reads with.
            File.WriteAllText(m_strPath, sb.ToString(), CommonFunc.GetCharsetEncoding());
        }
    }
}

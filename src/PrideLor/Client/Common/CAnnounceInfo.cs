using System.Collections.Generic;

namespace PrideLor.Client.Common
{
    /// <summary>
    /// One announcement the server sends: its title, text, date, pictures and where its link
    /// leads; m_nIndex is its 1-based place in the list received.
    /// </summary>
    public class CAnnounceInfo
    {
        public byte m_nIndex;
        public byte m_nAnnounceType;
        public string m_strAnnounceTitle = string.Empty;
        public string m_strAnnounceContent = string.Empty;
        public string m_strDate = string.Empty;
        public bool m_bIsHot;
        public List<string> m_listIcon = new List<string>();
        public byte m_nHyperlinkType;
    }
}

using System.Collections.Generic;

namespace PrideLor.Client.Common
{
    /// <summary>
    /// What another player's model needs of a role: who it is, its look, group badge and medals.
    /// </summary>
    public class BriefAttr
    {
        public uint m_nRoleID;
        public string m_strRoleName = string.Empty;
        public bool m_bIsBoy;
        public byte m_nSkinColor;
        public string m_strDanceGroup = string.Empty;
        public byte m_nDanceGroupPos;
        public byte m_nBadgeId;
        public byte m_nEffectId;
        public bool m_bIsVIP;
        public ushort m_nVIPLevel;
        public ushort m_nTransformId;
        public Dictionary<byte, string> m_dicMedals = new Dictionary<byte, string>();
    }
}

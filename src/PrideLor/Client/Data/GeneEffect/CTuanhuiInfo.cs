using PrideLor.Client.Common;

namespace PrideLor.Client.Data.GeneEffect
{
    /// <summary>
    /// A dance group badge of EffectInfo.bytes; nParam4 to nParam6 are the attack, defence and
    /// constitution it adds to the group.
    /// </summary>
    public class CTuanhuiBadgeInfo : IStaticDataBase
    {
        public ushort m_nID;
        public string m_name = string.Empty;
        public string m_strAtlas = string.Empty;
        public string m_strIcon = string.Empty;
        public int nParam4;
        public int nParam5;
        public int nParam6;

        public uint ID
        {
            get { return m_nID; }
        }

        /// <summary>
        /// Layout: ushort id, name, atlas, icon, three ints.
        /// </summary>
        public bool Load(XQFileStream file)
        {
            m_nID = file.ReadUShort();
            m_name = file.ReadString();
            m_strAtlas = file.ReadString();
            m_strIcon = file.ReadString();
            nParam4 = file.ReadInt();
            nParam5 = file.ReadInt();
            nParam6 = file.ReadInt();
            return true;
        }
    }

    /// <summary>
    /// A dance group stage effect; m_name is the effect resource it shows, the params as a badge's.
    /// </summary>
    public class CTuanhuiEffectInfo : IStaticDataBase
    {
        public ushort m_nID;
        public string m_name = string.Empty;
        public string m_strAtlas = string.Empty;
        public string m_strIcon = string.Empty;
        public int nParam4;
        public int nParam5;
        public int nParam6;

        public uint ID
        {
            get { return m_nID; }
        }

        public bool Load(XQFileStream file)
        {
            m_nID = file.ReadUShort();
            m_name = file.ReadString();
            m_strAtlas = file.ReadString();
            m_strIcon = file.ReadString();
            nParam4 = file.ReadInt();
            nParam5 = file.ReadInt();
            nParam6 = file.ReadInt();
            return true;
        }
    }

    /// <summary>
    /// The effect a wedding ring item shows on its wearer.
    /// </summary>
    public class CWeddingRingEffectInfo : IStaticDataBase
    {
        public uint m_nItemID;
        public string m_RingEffectName = string.Empty;

        public uint ID
        {
            get { return m_nItemID; }
        }

        public bool Load(XQFileStream file)
        {
            m_nItemID = file.ReadUInt();
            m_RingEffectName = file.ReadString();
            return true;
        }
    }

    /// <summary>
    /// The effect a wedding scene shows once the guests' blessings reach m_nBlessValue.
    /// </summary>
    public class CWeddingSceneEffectInfo : IStaticDataBase
    {
        public uint m_nBlessValue;
        public string m_EffectName = string.Empty;

        public uint ID
        {
            get { return m_nBlessValue; }
        }

        public bool Load(XQFileStream file)
        {
            m_nBlessValue = file.ReadUInt();
            m_EffectName = file.ReadString();
            return true;
        }
    }
}

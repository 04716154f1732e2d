using PrideLor.Client.Common;

namespace PrideLor.Client.Data.Studio
{
    /// <summary>
    /// A photo studio theme (a StudioType): who may open it and what it costs.
    /// </summary>
    public class CStudioThemeInfo : IStaticDataBase
    {
        public byte m_nThemeID;
        public int m_RequiredLevel;
        public int m_MaxPlayerCount;
        // Studio cards to open and to renew the studio.
        public ushort m_nRequiredItemCount;
        public ushort m_nRenewRequirtedItemCount;

        public uint ID
        {
            get { return m_nThemeID; }
        }

        /// <summary>
        /// Layout: byte theme, int level, int players, ushort open cost, ushort renew cost.
        /// </summary>
        public bool Load(XQFileStream file)
        {
            m_nThemeID = file.ReadByte();
            m_RequiredLevel = file.ReadInt();
            m_MaxPlayerCount = file.ReadInt();
            m_nRequiredItemCount = file.ReadUShort();
            m_nRenewRequirtedItemCount = file.ReadUShort();
            return true;
        }
    }

    /// <summary>
    /// A backdrop (curtain) of a studio theme.
    /// </summary>
    public class CStudioBGInfo : IStaticDataBase
    {
        public ushort m_nBGID;
        public byte m_nThemeID;
        public string m_strTexture = string.Empty;

        public uint ID
        {
            get { return m_nBGID; }
        }

        public bool Load(XQFileStream file)
        {
            m_nBGID = file.ReadUShort();
            m_nThemeID = file.ReadByte();
            m_strTexture = file.ReadString();
            return true;
        }
    }

    /// <summary>
    /// A group pose of a studio theme: one animation for each of the four seats, and the studio
    /// cards it uses.
    /// </summary>
    public class CStudioGroupActionInfo : IStaticDataBase
    {
        public uint m_ID;
        public byte m_nThemeID;
        public string m_Icon = string.Empty;
        public string m_Pos1Ani = string.Empty;
        public string m_Pos2Ani = string.Empty;
        public string m_Pos3Ani = string.Empty;
        public string m_Pos4Ani = string.Empty;
        public ushort m_nConsumeItemCount;

        public uint ID
        {
            get { return m_ID; }
        }

        /// <summary>
        /// Layout: uint id, byte theme, icon, four seat animations, ushort cards.
        /// </summary>
        public bool Load(XQFileStream file)
        {
            m_ID = file.ReadUInt();
            m_nThemeID = file.ReadByte();
            m_Icon = file.ReadString();
            m_Pos1Ani = file.ReadString();
            m_Pos2Ani = file.ReadString();
            m_Pos3Ani = file.ReadString();
            m_Pos4Ani = file.ReadString();
            m_nConsumeItemCount = file.ReadUShort();
            return true;
        }

        /// <summary>
        /// The animation of a seat from 0 to 3; empty for any other.
        /// </summary>
        public string GetAniByPos(byte nPos)
        {
            switch (nPos)
            {
                case 0: return m_Pos1Ani;
                case 1: return m_Pos2Ani;
                case 2: return m_Pos3Ani;
                case 3: return m_Pos4Ani;
            }
            return string.Empty;
        }
    }
}

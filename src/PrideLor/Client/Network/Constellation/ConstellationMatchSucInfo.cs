/*
 * Describes the partner found by a constellation match: role ID, name, level, constellation, match
 * rate, wish words and scene ID, read and written in that order. GameMsg_S2C_ConstellationMatchSuc
 * reads it before its question list.
 */
namespace PrideLor.Client.Network.Constellation
{
    public class ConstellationMatchSucInfo
    {
        public uint m_nRoleID;
        public string m_strRoleName;
        public ushort m_nLevel;
        public byte m_nConstellation; //Logic.XinGuoDefine.ConstellationType
        /// <summary>
        /// One byte, so the rate as sent can only range from 0 to 255.
        /// </summary>
        public byte m_nMatchRate;// 配对值
        public string m_strWishWords;
        public ushort m_nSceneID;
        public ConstellationMatchSucInfo()
        {
        }

        public void DoDecode(NetReadBuffer DataIn)
        {
            m_nRoleID = DataIn.GetUInt();
            m_strRoleName = DataIn.GetPerfixString();
            m_nLevel = DataIn.GetUShort();
            m_nConstellation = DataIn.GetByte();
            m_nMatchRate = DataIn.GetByte();
            m_strWishWords = DataIn.GetPerfixString();
            // Read last, after the wish-words string, so its offset depends on the length of both
            // strings.
            m_nSceneID = DataIn.GetUShort();
        }
        public void DoEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nRoleID);
            DataOut.PutString(m_strRoleName);
            DataOut.PutUShort(m_nLevel);
            DataOut.PutByte(m_nConstellation);
            DataOut.PutByte(m_nMatchRate);
            DataOut.PutString(m_strWishWords);
            DataOut.PutUShort(m_nSceneID);
        }
    }
}

namespace PrideLor.Client.Network.Medal
{
    /// <summary>
    /// One medal as the server describes it (GameMsg_S2C_GetMedalInfo, kept by MedalData): id, the
    /// place it is worn in (its type), name and icon.
    /// </summary>
    public class MedalInfo
    {
        public int m_nMedalID;
        public byte m_nType;
        public string m_strName = string.Empty;
        public string m_strIcon = string.Empty;

        public void doDecode(NetReadBuffer DataIn)
        {
            m_nMedalID = DataIn.GetInt();
            m_nType = DataIn.GetByte();
            m_strName = DataIn.GetPerfixString();
            m_strIcon = DataIn.GetPerfixString();
        }

        public void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutInt(m_nMedalID);
            DataOut.PutByte(m_nType);
            DataOut.PutString(m_strName);
            DataOut.PutString(m_strIcon);
        }
    }
}

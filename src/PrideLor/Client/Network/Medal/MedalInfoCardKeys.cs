namespace PrideLor.Client.Network.Medal
{
    /// <summary>
    /// A medal as lists of medals send it: its id, its type (the slot it is worn in) and icon.
    /// </summary>
    public class MedalInfoCardKeys
    {
        public int m_nMedalId;
        public byte m_nType;
        public string m_strIcon = string.Empty;

        public void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutInt(m_nMedalId);
            DataOut.PutByte(m_nType);
            DataOut.PutString(m_strIcon);
        }

        public void doDecode(NetReadBuffer DataIn)
        {
            m_nMedalId = DataIn.GetInt();
            m_nType = DataIn.GetByte();
            m_strIcon = DataIn.GetPerfixString();
        }
    }
}

namespace PrideLor.Client.Network.VIP
{
    /// <summary>
    /// The role's own VIP state: whether it ever became a VIP, whether that VIP is still in force,
    /// and its level.
    /// </summary>
    public class CVIPInfo
    {
        public bool m_bIsVIP = false;
        public bool m_bValid = false;
        public ushort m_nLevel = 0;

        public void DoEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutBool(m_bIsVIP);
            DataOut.PutBool(m_bValid);
            DataOut.PutUShort(m_nLevel);
        }

        public void DoDecode(NetReadBuffer DataIn)
        {
            m_bIsVIP = DataIn.GetBool();
            m_bValid = DataIn.GetBool();
            m_nLevel = DataIn.GetUShort();
        }
    }
}

namespace PrideLor.Client.Network.Activity
{
    /// <summary>
    /// What every activity the server describes starts with: its type (ECumulativeActivityType).
    /// Each activity reads its own fields after this header, when the type is its own.
    /// </summary>
    public class CActivityCommonInfo
    {
        public byte m_ActivityType;

        public virtual void doDecode(NetReadBuffer DataIn)
        {
            m_ActivityType = DataIn.GetByte();
        }

        public virtual void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_ActivityType);
        }

        public virtual bool CheckSelfActivityType()
        {
            return false;
        }
    }
}

/*
 * Two small festival bless records, each writing its fields with PutString and PutByte and reading
 * them back in the same order.
 */
namespace PrideLor.Client.Network.Activity
{
    /// <summary>
    /// 一条收到的祝福：送祝福的人和祝福语的序号
    /// </summary>
    public class FestivalBlessItem
    {
        public string m_RoleName = string.Empty;
        /// <summary>
        /// A one-byte index, so at most 256 distinct values; the word text itself is not sent in
        /// this record.
        /// </summary>
        public byte m_BlessWord = 0;

        public void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_RoleName);
            DataOut.PutByte(m_BlessWord);
        }

        public void doDecode(NetReadBuffer DataIn)
        {
            m_RoleName = DataIn.GetPerfixString();
            m_BlessWord = DataIn.GetByte();
        }
    }

    /// <summary>
    /// 一条可选的祝福语
    /// </summary>
    public class FestivalBlessWord
    {
        public byte m_WordIndex = 0;
        public string m_WordContent = string.Empty;

        public void doEncode(NetWriteBuffer DataOut)
        {
            // The index comes before the text here, the reverse of FestivalBlessItem's field
            // order.
            DataOut.PutByte(m_WordIndex);
            DataOut.PutString(m_WordContent);
        }

        public void doDecode(NetReadBuffer DataIn)
        {
            m_WordIndex = DataIn.GetByte();
            m_WordContent = DataIn.GetPerfixString();
        }
    }
}

/*
 * One reward item entry that writes its item id as a uint, its count as a ushort and m_nMatune as
 * an int, then reads them back in that order. It adds no count or id prefix, so whatever encodes
 * it must place it exactly where the reader expects it.
 */
namespace PrideLor.Client.Network
{
    /// <summary>
    /// 一项奖励道具：道具、数量和有效期
    /// </summary>
    public class RewardItemElem
    {
        public uint m_nItemID = 0;
        public ushort m_nCount = 0;
        public int m_nMatune = 0;

        public void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nItemID);
            DataOut.PutUShort(m_nCount);
            DataOut.PutInt(m_nMatune);
        }

        public void doDecode(NetReadBuffer DataIn)
        {
            m_nItemID = DataIn.GetUInt();
            m_nCount = DataIn.GetUShort();
            m_nMatune = DataIn.GetInt();
        }
    }
}

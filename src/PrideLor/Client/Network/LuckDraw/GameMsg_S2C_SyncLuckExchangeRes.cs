/*
 * Server reply listing exchange offers: a 32-bit m_ExchangeId, a ushort count, then each
 * LuckExchangeItem as a reward element followed by a ushort coin value.
 */
using System.Collections.Generic;

namespace PrideLor.Client.Network.LuckDraw
{
    public class GameMsg_S2C_SyncLuckExchangeRes : GameMsgBase
    {
        public GameMsg_S2C_SyncLuckExchangeRes() : base((ushort)NetMsgType.ESyncLuckExchangeRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_ExchangeId = DataIn.GetUInt();
            ushort nCount = DataIn.GetUShort();
            for (int i = 0; i < nCount; ++i)
            {
                LuckExchangeItem item = new LuckExchangeItem();
                // m_ItemIndex is not on the wire; it records the entry's position in the message,
                // so the first item gets 0, the second 1.
                item.m_ItemIndex = i;
                item.doDecode(DataIn);
                m_LuckExchangeList.Add(item);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_SyncLuckExchangeRes();
        }

        public uint m_ExchangeId;
        public List<LuckExchangeItem> m_LuckExchangeList = new List<LuckExchangeItem>();

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_ExchangeId);
            int n = m_LuckExchangeList == null ? 0 : m_LuckExchangeList.Count;
            DataOut.PutUShort((ushort)n);
            // A null entry is replaced by a new LuckExchangeItem, whose default element and coin
            // value 0 are written so the count stays in step with the entries.
            for (int i = 0; i < n; ++i)
            {
                (m_LuckExchangeList[i] ?? new LuckExchangeItem()).doEncode(DataOut);
            }
            return true;
        }
    }
}

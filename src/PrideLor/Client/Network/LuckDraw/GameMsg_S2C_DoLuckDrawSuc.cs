/*
 * Server reply carrying m_FreeChance and a list of RewardItem entries: a byte, a signed 16-bit
 * count, then each item as a 32-bit index and an optional prize. RewardItem reads the prize
 * through LuckDrawPrizeFactory and writes it through LuckDrawPrizeBase.EncodeOptional, so both
 * sides agree on the bool flag, the prize type byte and the prize body.
 */
using System.Collections.Generic;
using PrideLor.Client.Common;

namespace PrideLor.Client.Network.LuckDraw
{
    public class GameMsg_S2C_DoLuckDrawSuc : GameMsgBase
    {
        public GameMsg_S2C_DoLuckDrawSuc() : base((ushort)NetMsgType.EDoLuckDrawSuc)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_FreeChance = DataIn.GetByte();
            // The count is signed, so zero or a negative value reads no items.
            short nCount = DataIn.GetShort();
            for (int i = 0; i < nCount; ++i)
            {
                RewardItem item =new RewardItem();
                item.doDecode(DataIn);
                m_listRewardItems.Add(item);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DoLuckDrawSuc();
        }

        public byte m_FreeChance;
        public List<RewardItem> m_listRewardItems = new List<RewardItem>();

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_FreeChance);
            int n = m_listRewardItems == null ? 0 : m_listRewardItems.Count;
            DataOut.PutShort((short)n);
            // A null entry is written as a fresh RewardItem, that is index 0 and a false flag with
            // no prize, so the count written still matches the entries that follow.
            for (int i = 0; i < n; ++i)
            {
                (m_listRewardItems[i] ?? new RewardItem()).doEncode(DataOut);
            }
            return true;
        }
    }

    public class RewardItem
    {
        public RewardItem()
        {
            
        }

        public void doDecode(NetReadBuffer DataIn)
        {
            m_RewardIndex = DataIn.GetInt();
            bool bHasObj = DataIn.GetBool();
            // The prize type byte follows only when the flag is true; otherwise m_PrizeBase stays
            // null.
            if (bHasObj)
            {
               LuckDrawPrizeFactory factory = new LuckDrawPrizeFactory();
               ELuckDrawPrizeType eType = (ELuckDrawPrizeType)DataIn.GetByte();
               m_PrizeBase = factory.Create(eType);
               m_PrizeBase.doDecode(DataIn);
            }
            
        }

        public int m_RewardIndex;
        public LuckDrawPrizeBase m_PrizeBase;

        public void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutInt(m_RewardIndex);
            LuckDrawPrizeBase.EncodeOptional(DataOut, m_PrizeBase);
        }
    }
}

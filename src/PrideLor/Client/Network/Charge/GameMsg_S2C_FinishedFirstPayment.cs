/*
 * Reports that the first payment finished: money and mcoin integers, then a ushort count and that
 * many RewardItemElem entries, each reading its own fields.
 */
using System.Collections.Generic;


namespace PrideLor.Client.Network.Charge
{
    public class GameMsg_S2C_FinishedFirstPayment : GameMsgBase
    {
        public GameMsg_S2C_FinishedFirstPayment()
            : base(Protocol.GAMEMSG_S2C_FINISHED_FIRST_PAYMENT)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_Money = DataIn.GetInt();
            m_Mcoin = DataIn.GetInt();
            // The list is cleared before reading, so decoding into a reused message replaces the
            // rewards instead of adding to them.
            m_listRewards.Clear();
            ushort rewardsCount = DataIn.GetUShort();
            for (int j = 0; j < rewardsCount; j++)
            {
                RewardItemElem item = new RewardItemElem();
                item.doDecode(DataIn);
                m_listRewards.Add(item);
            }            
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutInt(m_Money);
            DataOut.PutInt(m_Mcoin);
            // The count is cast to ushort, so the list has to stay at or below 65535 items for the
            // written count to equal its real length.
            DataOut.PutUShort((ushort)m_listRewards.Count);
            for (int i = 0; i < m_listRewards.Count; ++i)
            {
                m_listRewards[i].doEncode(DataOut);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_FinishedFirstPayment();
        }

        public int    m_Money;
        public int    m_Mcoin;
        public List<RewardItemElem> m_listRewards = new List<RewardItemElem>();
    }
}

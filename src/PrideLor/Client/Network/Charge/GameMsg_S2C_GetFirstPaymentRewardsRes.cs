/*
 * Answers the first-payment rewards request with two counted lists in a row: ChargeRuleMsg rules,
 * then RewardItemElem rewards. Each list is a ushort count followed by its entries. They must be
 * read in this order because the second count starts right where the last rule ends.
 */
using System.Collections.Generic;


namespace PrideLor.Client.Network.Charge
{
    public class GameMsg_S2C_GetFirstPaymentRewardsRes : GameMsgBase
    {
        public GameMsg_S2C_GetFirstPaymentRewardsRes()
            : base(Protocol.GAMEMSG_S2C_GET_FIRST_PAYMENT_REWARDS_RES)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Clearing each list before its loop makes a repeated decode replace the old entries;
            // with counts 2 and 0 the result is two rules and an empty reward list.
            m_RuleList.Clear();
            ushort ruleCount = DataIn.GetUShort();
            for (int i = 0; i < ruleCount; i++)
            {
                ChargeRuleMsg rule = new ChargeRuleMsg();
                rule.doDecode(DataIn);
                m_RuleList.Add(rule);
            }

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
            // The ushort casts limit each list to 65535 entries if the written count is to match.
            DataOut.PutUShort((ushort)m_RuleList.Count);
            for (int i = 0; i < m_RuleList.Count; ++i)
            {
                m_RuleList[i].doEncode(DataOut);
            }
            DataOut.PutUShort((ushort)m_listRewards.Count);
            for (int i = 0; i < m_listRewards.Count; ++i)
            {
                m_listRewards[i].doEncode(DataOut);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetFirstPaymentRewardsRes();
        }

        public List<ChargeRuleMsg> m_RuleList = new List<ChargeRuleMsg>();
        public List<RewardItemElem> m_listRewards = new List<RewardItemElem>();
    }
}

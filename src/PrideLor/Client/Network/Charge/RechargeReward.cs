/*
 * Defines the recharge-reward messages: an empty enable request and a success reply carrying one
 * bool flag. There is also an empty rules request and a reply carrying a counted list of
 * ChargeRuleMsg rules. Each server reply has a CreateMsg that returns a new instance.
 */
using System.Collections.Generic;

namespace PrideLor.Client.Network.Charge
{
    public class GameMsg_C2S_RechargeRewardEnable : GameMsgBase
    {
        /// <summary>
        /// No payload; the message ID alone is the request.
        /// </summary>
        public GameMsg_C2S_RechargeRewardEnable()
            : base(Protocol.GAMEMSG_C2S_RECHARGE_REWARD_ENABLE)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            return true;
        }
    }

    /// <summary>
    /// 充值送返利开关控制，1-废弃
    /// </summary>
    public class GameMsg_S2C_RechargeRewardsEnableSuc : GameMsgBase
    {
        public GameMsg_S2C_RechargeRewardsEnableSuc()
            : base(Protocol.GAMEMSG_S2C_RECHARGE_REWARDS_ENABLE_SUC)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // One bool is the whole payload in both directions.
            m_bRewardOpenFlag = DataIn.GetBool();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutBool(m_bRewardOpenFlag);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RechargeRewardsEnableSuc();
        }

        /// <summary>
        /// False on a fresh message until it is decoded.
        /// </summary>
        public bool m_bRewardOpenFlag;
    }

    /// <summary>
    /// 充值送返利规则，1-废弃
    /// </summary>
    public class GameMsg_C2S_GetRechargeRewardsRules : GameMsgBase
    {
        public GameMsg_C2S_GetRechargeRewardsRules()
            : base(Protocol.GAMEMSG_C2S_GET_RECHARGE_REWARDS_RULES)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            return true;
        }
    }

    /// <summary>
    /// 充值送返利规则，1-废弃
    /// </summary>
    public class GameMsg_S2C_GetRechargeRewardsRulesSuc : GameMsgBase
    {
        public GameMsg_S2C_GetRechargeRewardsRulesSuc()
            : base(Protocol.GAMEMSG_S2C_GET_RECHARGE_REWARDS_RULES_SUC)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Clearing first means a reused message holds only the rules from the latest payload;
            // a count of 0 leaves the list empty.
            m_RuleList.Clear();
            ushort ruleCount = DataIn.GetUShort();
            for (int i = 0; i < ruleCount; i++)
            {
                ChargeRuleMsg rule = new ChargeRuleMsg();
                rule.doDecode(DataIn);
                m_RuleList.Add(rule);
            }
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // The ushort cast caps the list at 65535 rules if the count is to match.
            DataOut.PutUShort((ushort)m_RuleList.Count);
            for (int i = 0; i < m_RuleList.Count; ++i)
            {
                m_RuleList[i].doEncode(DataOut);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetRechargeRewardsRulesSuc();
        }

        /// <summary>
        /// Each entry is a ChargeRuleMsg, the same six-integer rule that the first-payment reply
        /// uses.
        /// </summary>
        public List<ChargeRuleMsg> m_RuleList = new List<ChargeRuleMsg>();
    }
}

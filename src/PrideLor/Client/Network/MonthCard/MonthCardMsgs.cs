/*
 * Carries the server's month-card replies: failure codes and success results for opening, renewing
 * and claiming the daily reward, plus the full status reply. Every class passes its message id to
 * the GameMsgBase constructor. It writes its fields in doEncode and reads them back with the same
 * types and in the same order in doDecode, and both methods always return true. The static
 * CreateMsg returns a new, zero-filled instance typed as GameMsgBase, so a caller can make an
 * empty message and then run doDecode on it.
 */
namespace PrideLor.Client.Network.MonthCard
{
    /// <summary>
    /// 开通月卡失败
    /// </summary>
    public class GameMsg_S2C_DredgeMonthCardFail : GameMsgBase
    {
        /// <summary>
        /// A single-byte failure code. doDecode takes whatever byte arrives without checking its
        /// range, and a fresh instance holds 0 until doDecode runs.
        /// </summary>
        public byte m_errorTypes = 0;

        public GameMsg_S2C_DredgeMonthCardFail() : base((ushort)CMD.CMD_DREDGE_MONTH_CARD_FAIL)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_errorTypes);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_errorTypes = DataIn.GetByte();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DredgeMonthCardFail();
        }
    }

    /// <summary>
    /// 开通月卡成功：剩余天数
    /// </summary>
    public class GameMsg_S2C_DredgeMonthCardSuc : GameMsgBase
    {
        /// <summary>
        /// The remaining days after opening, sent as an unsigned int, so the value can't be
        /// negative; 0 is also what a new instance holds before any decode.
        /// </summary>
        public uint m_nRemainDays = 0;

        public GameMsg_S2C_DredgeMonthCardSuc() : base((ushort)CMD.CMD_DREDGE_MONTH_CARD_SUC)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nRemainDays);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nRemainDays = DataIn.GetUInt();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DredgeMonthCardSuc();
        }
    }

    /// <summary>
    /// Failure counterpart of GameMsg_S2C_DredgeMonthCardSuc's reward sibling,
    /// GameMsg_S2C_GetMonthCardRewardsSuc. Its body is one error byte, laid out like the other
    /// failure messages here; only the id differs.
    /// </summary>
    public class GameMsg_S2C_GetMonthCardRewardsFail : GameMsgBase
    {
        public byte m_errorTypes = 0;

        public GameMsg_S2C_GetMonthCardRewardsFail() : base((ushort)CMD.CMD_GET_REWARD_NOTIFY_MONTH_CARD_FAIL)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_errorTypes);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_errorTypes = DataIn.GetByte();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetMonthCardRewardsFail();
        }
    }

    /// <summary>
    /// 领取月卡每日奖励成功
    /// </summary>
    public class GameMsg_S2C_GetMonthCardRewardsSuc : GameMsgBase
    {
        /// <summary>
        /// This is the reply's only field, so the body is a single value written with PutBool and
        /// read with GetBool.
        /// </summary>
        public bool m_GetGift = false;

        public GameMsg_S2C_GetMonthCardRewardsSuc() : base((ushort)CMD.CMD_GET_REWARD_NOTIFY_MONTH_CARD_SUC)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutBool(m_GetGift);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_GetGift = DataIn.GetBool();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetMonthCardRewardsSuc();
        }
    }

    /// <summary>
    /// Failure counterpart of GameMsg_S2C_RenewMonthCardSuc. It has the same one-byte body as the
    /// open-card failure but its own id.
    /// </summary>
    public class GameMsg_S2C_RenewMonthCardFail : GameMsgBase
    {
        public byte m_errorTypes = 0;

        public GameMsg_S2C_RenewMonthCardFail() : base((ushort)CMD.CMD_RENEW_MONTH_CARD_FAIL)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_errorTypes);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_errorTypes = DataIn.GetByte();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RenewMonthCardFail();
        }
    }

    /// <summary>
    /// 续费月卡成功：剩余天数
    /// </summary>
    public class GameMsg_S2C_RenewMonthCardSuc : GameMsgBase
    {
        /// <summary>
        /// Same layout as the open-card success: one unsigned int and nothing else, so the two
        /// replies are told apart only by their id.
        /// </summary>
        public uint m_nRemainDays = 0;

        public GameMsg_S2C_RenewMonthCardSuc() : base((ushort)CMD.CMD_RENEW_MONTH_CARD_SUC)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nRemainDays);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nRemainDays = DataIn.GetUInt();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RenewMonthCardSuc();
        }
    }

    /// <summary>
    /// 月卡状态：是否开通、剩余天数、今天是否已领奖
    /// </summary>
    public class GameMsg_S2C_RequestMonthCardRes : GameMsgBase
    {
        public bool m_bOpen = false;
        public uint m_nRemainDays = 0;
        public bool m_GetGift = false;

        /// <summary>
        /// The id is given as a plain number rather than through CMD like the classes above;
        /// encoding and decoding do not depend on it.
        /// </summary>
        public GameMsg_S2C_RequestMonthCardRes() : base(8706)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // The order is bool, uint, bool. For example, an open card with 25 days left and
            // today's gift not yet taken is written as true, 25, false. doDecode must read the
            // same three values in that order, or every later field shifts.
            DataOut.PutBool(m_bOpen);
            DataOut.PutUInt(m_nRemainDays);
            DataOut.PutBool(m_GetGift);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_bOpen = DataIn.GetBool();
            m_nRemainDays = DataIn.GetUInt();
            m_GetGift = DataIn.GetBool();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RequestMonthCardRes();
        }
    }
}

/*
 * Failure replies for several activity requests, each carrying only an error text. Every class
 * writes m_strError with PutString and reads it with GetPerfixString, so the payload is that one
 * string and nothing else. The classes differ only in the value passed to the GameMsgBase
 * constructor, which comes from CMD, from GameMsgType or, in one case, from a plain number.
 * CreateMsg on each returns an empty instance typed as GameMsgBase for doDecode to fill.
 */
namespace PrideLor.Client.Network.Activity
{
    public class GameMsg_S2C_BindInvitationCodeFail : GameMsgBase
    {
        /// <summary>
        /// Starts empty rather than null, so encoding a message that never got a text still writes
        /// a string.
        /// </summary>
        public string m_strError = string.Empty;

        /// <summary>
        /// CMD values are cast to ushort before they reach the base constructor, because enums do
        /// not convert implicitly; the same holds for the GameMsgType values below.
        /// </summary>
        public GameMsg_S2C_BindInvitationCodeFail() : base((ushort)CMD.CMD_BIND_INVITATION_INFO_FAIL)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_strError);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Decoding replaces m_strError whole, so nothing from an earlier decode survives.
            m_strError = DataIn.GetPerfixString();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_BindInvitationCodeFail();
        }
    }

    public class GameMsg_S2C_ExchangeItemFail : GameMsgBase
    {
        public string m_strError = string.Empty;

        /// <summary>
        /// The invitation and recompense failures take their value from CMD, while this one and the
        /// two medal-reward failures take theirs from GameMsgType.
        /// </summary>
        public GameMsg_S2C_ExchangeItemFail() : base((ushort)GameMsgType.MSG_S2C_ExchangeItemFail)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_strError);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_strError = DataIn.GetPerfixString();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_ExchangeItemFail();
        }
    }

    public class GameMsg_S2C_GetCumulativeSpendForMedalRewardFail : GameMsgBase
    {
        public string m_strError = string.Empty;

        public GameMsg_S2C_GetCumulativeSpendForMedalRewardFail() : base((ushort)GameMsgType.MSG_S2C_GetCumulativeSpendForMedalRewardFail)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_strError);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_strError = DataIn.GetPerfixString();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetCumulativeSpendForMedalRewardFail();
        }
    }

    public class GameMsg_S2C_GetFresherRewardFail : GameMsgBase
    {
        public string m_strError = string.Empty;

        /// <summary>
        /// This is the only failure message in this group whose base value is a literal, so a
        /// search by enum name will not find it.
        /// </summary>
        public GameMsg_S2C_GetFresherRewardFail() : base(6727)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_strError);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_strError = DataIn.GetPerfixString();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetFresherRewardFail();
        }
    }

    public class GameMsg_S2C_GetInvitationInviterInfoFail : GameMsgBase
    {
        public string m_strError = string.Empty;

        /// <summary>
        /// Same layout as the other failures here: one string and nothing else.
        /// </summary>
        public GameMsg_S2C_GetInvitationInviterInfoFail() : base((ushort)CMD.CMD_GET_INVITATION_INFO_FAIL)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_strError);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_strError = DataIn.GetPerfixString();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetInvitationInviterInfoFail();
        }
    }

    public class GameMsg_S2C_GetInvitationInviterRewardFail : GameMsgBase
    {
        public string m_strError = string.Empty;

        public GameMsg_S2C_GetInvitationInviterRewardFail() : base((ushort)CMD.CMD_GET_INVITATION_REWARD_FAIL)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_strError);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_strError = DataIn.GetPerfixString();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetInvitationInviterRewardFail();
        }
    }

    public class GameMsg_S2C_GetRecompenstateFail : GameMsgBase
    {
        public string m_strError = string.Empty;

        /// <summary>
        /// Uses CMD like the invitation failures, and its payload layout is identical to theirs.
        /// </summary>
        public GameMsg_S2C_GetRecompenstateFail() : base((ushort)CMD.CMD_GET_RECOMPENSTATE_FAIL)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_strError);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_strError = DataIn.GetPerfixString();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetRecompenstateFail();
        }
    }

    public class GameMsg_S2C_RequestBuyItemGotMedalRewardFail : GameMsgBase
    {
        public string m_strError = string.Empty;

        public GameMsg_S2C_RequestBuyItemGotMedalRewardFail() : base((ushort)GameMsgType.MSG_S2C_RequestBuyItemGotMedalRewardFail)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_strError);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Reads with the same call as the other failures here, matching the PutString in
            // doEncode above.
            m_strError = DataIn.GetPerfixString();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RequestBuyItemGotMedalRewardFail();
        }
    }
}

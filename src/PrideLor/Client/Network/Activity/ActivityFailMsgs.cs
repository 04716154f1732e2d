namespace PrideLor.Client.Network.Activity
{
    public class GameMsg_S2C_BindInvitationCodeFail : GameMsgBase
    {
        public string m_strError = string.Empty;

        public GameMsg_S2C_BindInvitationCodeFail() : base(6718)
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
            return new GameMsg_S2C_BindInvitationCodeFail();
        }
    }

    public class GameMsg_S2C_ExchangeItemFail : GameMsgBase
    {
        public string m_strError = string.Empty;

        public GameMsg_S2C_ExchangeItemFail() : base(6692)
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

        public GameMsg_S2C_GetCumulativeSpendForMedalRewardFail() : base(6689)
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

        public GameMsg_S2C_GetInvitationInviterInfoFail() : base(6721)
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

        public GameMsg_S2C_GetInvitationInviterRewardFail() : base(6724)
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

        public GameMsg_S2C_GetRecompenstateFail() : base(6734)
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

        public GameMsg_S2C_RequestBuyItemGotMedalRewardFail() : base(6762)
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
            return new GameMsg_S2C_RequestBuyItemGotMedalRewardFail();
        }
    }
}

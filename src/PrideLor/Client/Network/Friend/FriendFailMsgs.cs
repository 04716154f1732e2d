namespace PrideLor.Client.Network.Friend
{
    public class GameMsg_S2C_AcceptApplicationFail : GameMsgBase
    {
        public string m_strError = string.Empty;

        public GameMsg_S2C_AcceptApplicationFail() : base(2321)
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
            return new GameMsg_S2C_AcceptApplicationFail();
        }
    }

    public class GameMsg_S2C_AddBlackFriendFail : GameMsgBase
    {
        public string m_strError = string.Empty;

        public GameMsg_S2C_AddBlackFriendFail() : base(2319)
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
            return new GameMsg_S2C_AddBlackFriendFail();
        }
    }

    public class GameMsg_S2C_AddBlackListFail : GameMsgBase
    {
        public string m_strError = string.Empty;

        public GameMsg_S2C_AddBlackListFail() : base(2328)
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
            return new GameMsg_S2C_AddBlackListFail();
        }
    }

    public class GameMsg_S2C_GetBlackOnlineInfoFai : GameMsgBase
    {
        public string m_strError = string.Empty;

        public GameMsg_S2C_GetBlackOnlineInfoFai() : base(2338)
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
            return new GameMsg_S2C_GetBlackOnlineInfoFai();
        }
    }

    public class GameMsg_S2C_RefuseApplicaionFail : GameMsgBase
    {
        public string m_strError = string.Empty;

        public GameMsg_S2C_RefuseApplicaionFail() : base(2323)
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
            return new GameMsg_S2C_RefuseApplicaionFail();
        }
    }

    public class GameMsg_S2C_RemoveBlackListFail : GameMsgBase
    {
        public string m_strError = string.Empty;

        public GameMsg_S2C_RemoveBlackListFail() : base(2330)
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
            return new GameMsg_S2C_RemoveBlackListFail();
        }
    }

    public class GameMsg_S2C_RemoveFriendFail : GameMsgBase
    {
        public string m_strError = string.Empty;

        public GameMsg_S2C_RemoveFriendFail() : base(2326)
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
            return new GameMsg_S2C_RemoveFriendFail();
        }
    }

    public class GameMsg_S2C_SendFriendApplyFail : GameMsgBase
    {
        public string m_strError = string.Empty;

        public GameMsg_S2C_SendFriendApplyFail() : base(2318)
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
            return new GameMsg_S2C_SendFriendApplyFail();
        }
    }
}

/*
 * Failure replies for friend and blacklist actions: accepting, refusing, applying, removing
 * friends, adding to or removing from the blacklist, and the blacklist online-info query. Each
 * class carries one error string, written with PutString and read with GetPerfixString, and its
 * static CreateMsg returns a new empty instance for decoding. The classes differ only in the id
 * given to GameMsgBase, which may be a CMD member, a GameMsgType member or a bare number. That id
 * is the only thing tying a payload to its class.
 */
namespace PrideLor.Client.Network.Friend
{
    public class GameMsg_S2C_AcceptApplicationFail : GameMsgBase
    {
        /// <summary>
        /// Starts as an empty string, so a message that is built but never decoded still holds
        /// non-null text.
        /// </summary>
        public string m_strError = string.Empty;

        public GameMsg_S2C_AcceptApplicationFail() : base((ushort)CMD.CMD_FRIEND_ACCEPT_FAIL)
        {
        }

        /// <summary>
        /// The body is the error string alone; encoding and decoding touch no other field.
        /// </summary>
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

        /// <summary>
        /// Returns a new instance each time, so decoding one failure never overwrites another one
        /// already handed out.
        /// </summary>
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_AcceptApplicationFail();
        }
    }

    public class GameMsg_S2C_AddBlackFriendFail : GameMsgBase
    {
        public string m_strError = string.Empty;

        /// <summary>
        /// The id is given as a number rather than through CMD, unlike its neighbours; only the
        /// wire value counts when matching a payload to this class.
        /// </summary>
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

        public GameMsg_S2C_AddBlackListFail() : base((ushort)CMD.CMD_BLACK_ADD_FAIL)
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

    /// <summary>
    /// The id comes from GameMsgType, not CMD; the payload is still the single error string.
    /// </summary>
    public class GameMsg_S2C_GetBlackOnlineInfoFai : GameMsgBase
    {
        public string m_strError = string.Empty;

        public GameMsg_S2C_GetBlackOnlineInfoFai() : base((ushort)GameMsgType.MSG_S2C_GetBlackListOnlineInfoFail)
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

    /// <summary>
    /// Same one-string layout as the other failures; only the CMD id differs.
    /// </summary>
    public class GameMsg_S2C_RefuseApplicaionFail : GameMsgBase
    {
        public string m_strError = string.Empty;

        public GameMsg_S2C_RefuseApplicaionFail() : base((ushort)CMD.CMD_FRIEND_REFUSE_FAIL)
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

        public GameMsg_S2C_RemoveBlackListFail() : base((ushort)CMD.CMD_BLACK_REMOVE_FAIL)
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

    /// <summary>
    /// Decoding replaces m_strError outright, so a reused instance shows only the latest text.
    /// </summary>
    public class GameMsg_S2C_RemoveFriendFail : GameMsgBase
    {
        public string m_strError = string.Empty;

        public GameMsg_S2C_RemoveFriendFail() : base((ushort)CMD.CMD_FRIEND_REMOVE_FAIL)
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

    /// <summary>
    /// Same one-string body, with the id taken from CMD.CMD_FRIEND_APPLY_FAIL.
    /// </summary>
    public class GameMsg_S2C_SendFriendApplyFail : GameMsgBase
    {
        public string m_strError = string.Empty;

        public GameMsg_S2C_SendFriendApplyFail() : base((ushort)CMD.CMD_FRIEND_APPLY_FAIL)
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

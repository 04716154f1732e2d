/*
 * Defines the server-to-client amusement room messages: one invitation notice carrying the inviter
 * and the room, and a set of failure replies that each carry a single error string. Every class
 * fixes its message id in the constructor, writes and reads its fields in the same order, and
 * offers a static CreateMsg that returns an empty instance for doDecode to fill. The failure
 * classes differ only in their id, so a new one can copy any of them and change the constructor
 * argument.
 */
namespace PrideLor.Client.Network.Amusement
{
    /// <summary>
    /// 被邀请进入娱乐房间
    /// </summary>
    public class GameMsg_S2C_AmusementInviteNotice : GameMsgBase
    {
        /// <summary>
        /// Zero ids and empty names are the values until doDecode fills them.
        /// </summary>
        public uint m_InviterID = 0;
        public string m_InviterName = string.Empty;
        public uint m_RoomID = 0;
        public string m_RoomName = string.Empty;

        /// <summary>
        /// Takes its id from CMD, cast to ushort for the base constructor.
        /// </summary>
        public GameMsg_S2C_AmusementInviteNotice() : base((ushort)CMD.CMD_BE_INVITED_AMUSEMENT)
        {
        }

        /// <summary>
        /// Order is inviter id, inviter name, room id, room name; doDecode reads the same order, so
        /// changing one side alone shifts every later field.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_InviterID);
            DataOut.PutString(m_InviterName);
            DataOut.PutUInt(m_RoomID);
            DataOut.PutString(m_RoomName);
            return true;
        }

        /// <summary>
        /// Each string written with PutString is read back with GetPerfixString; both methods
        /// return true unconditionally, with no check on the values.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_InviterID = DataIn.GetUInt();
            m_InviterName = DataIn.GetPerfixString();
            m_RoomID = DataIn.GetUInt();
            m_RoomName = DataIn.GetPerfixString();
            return true;
        }

        /// <summary>
        /// Returns a new instance typed as GameMsgBase, so callers holding the factory need not
        /// know the concrete class.
        /// </summary>
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_AmusementInviteNotice();
        }
    }

    /// <summary>
    /// Failure reply whose only payload is the error text.
    /// </summary>
    public class GameMsg_S2C_AmusementInviteResponseFail : GameMsgBase
    {
        public string m_strError = string.Empty;

        public GameMsg_S2C_AmusementInviteResponseFail() : base((ushort)CMD.CMD_RESPONSE_INVIT_FAIL)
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
            return new GameMsg_S2C_AmusementInviteResponseFail();
        }
    }

    public class GameMsg_S2C_ChangeAmusementRoomHostFail : GameMsgBase
    {
        public string m_strError = string.Empty;

        /// <summary>
        /// Here the id is a numeric literal where some neighbouring classes name a CMD member or
        /// GameMsgType value; it is the same constructor argument, so editing it changes the id
        /// this message is built with.
        /// </summary>
        public GameMsg_S2C_ChangeAmusementRoomHostFail() : base(7445)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_strError);
            return true;
        }

        /// <summary>
        /// Reads one prefixed string and nothing else, so any bytes after it are left unread by
        /// this method.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_strError = DataIn.GetPerfixString();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_ChangeAmusementRoomHostFail();
        }
    }

    public class GameMsg_S2C_ChangeAmusementRoomInfoFail : GameMsgBase
    {
        public string m_strError = string.Empty;

        public GameMsg_S2C_ChangeAmusementRoomInfoFail() : base(7439)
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
            return new GameMsg_S2C_ChangeAmusementRoomInfoFail();
        }
    }

    /// <summary>
    /// Action failure reply; the error text is whatever the server sends and is not interpreted
    /// here.
    /// </summary>
    public class GameMsg_S2C_DoAmusementActionFail : GameMsgBase
    {
        public string m_strError = string.Empty;

        public GameMsg_S2C_DoAmusementActionFail() : base(7455)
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
            return new GameMsg_S2C_DoAmusementActionFail();
        }
    }

    public class GameMsg_S2C_EnterAmusementRoomFail : GameMsgBase
    {
        public string m_strError = string.Empty;

        /// <summary>
        /// Uses a GameMsgType member rather than CMD for its id, cast to ushort like the others.
        /// </summary>
        public GameMsg_S2C_EnterAmusementRoomFail() : base((ushort)GameMsgType.MSG_S2C_EnterAmusementRoomFail)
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
            return new GameMsg_S2C_EnterAmusementRoomFail();
        }
    }

    public class GameMsg_S2C_InviteAmusementPlayerFail : GameMsgBase
    {
        public string m_strError = string.Empty;

        /// <summary>
        /// Same single-string layout as the other failure replies; only the id literal differs.
        /// </summary>
        public GameMsg_S2C_InviteAmusementPlayerFail() : base(7449)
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
            return new GameMsg_S2C_InviteAmusementPlayerFail();
        }
    }

    /// <summary>
    /// Kick failure reply; like its siblings, doDecode replaces m_strError outright rather than
    /// appending to it.
    /// </summary>
    public class GameMsg_S2C_KickAmusementPlayerFail : GameMsgBase
    {
        public string m_strError = string.Empty;

        public GameMsg_S2C_KickAmusementPlayerFail() : base(7441)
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
            return new GameMsg_S2C_KickAmusementPlayerFail();
        }
    }

    public class GameMsg_S2C_QuitAmusementRoomFail : GameMsgBase
    {
        public string m_strError = string.Empty;

        public GameMsg_S2C_QuitAmusementRoomFail() : base(7436)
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
            return new GameMsg_S2C_QuitAmusementRoomFail();
        }
    }

    public class GameMsg_S2C_RequestCreateAmusementRoomFail : GameMsgBase
    {
        public string m_strError = string.Empty;

        /// <summary>
        /// The last failure reply follows the identical pattern: one string out, one string in, and
        /// true returned either way.
        /// </summary>
        public GameMsg_S2C_RequestCreateAmusementRoomFail() : base(7429)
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
            return new GameMsg_S2C_RequestCreateAmusementRoomFail();
        }
    }
}

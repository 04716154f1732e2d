/*
 * Network message classes for the wedding room: start and quit results, start and preparation
 * notices, players entering and leaving, password and player-type changes, kicks and room state.
 * Each class derives from GameMsgBase and passes its message id to the base constructor, either as
 * a literal number or as a CMD constant. doDecode reads the fields from a NetReadBuffer and
 * doEncode writes them to a NetWriteBuffer in the same order. That order of Get and Put calls is
 * the wire layout and must match the peer. Every server-to-client class has a static CreateMsg,
 * and the client-to-server classes have none.
 */
using UnityEngine;
using PrideLor.Client.Network.Item;


namespace PrideLor.Client.Network.Wedding
{
    /// <summary>
    /// Failure answer to a wedding start request, carried under the literal id 5391.
    /// </summary>
    public class GameMsg_S2C_RequestStartWeddingFail : GameMsgBase
    {
        public byte m_ErrorType;
        /// <summary>
        /// Starts as an empty string, so it is non-null even before any message has been decoded.
        /// </summary>
        public string m_Error = string.Empty;

        public GameMsg_S2C_RequestStartWeddingFail()
            : base(5391)
        {

        }

        /// <summary>
        /// Reads the byte first and the string second, and returns true whatever was read.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_ErrorType = DataIn.GetByte();
            m_Error = DataIn.GetPerfixString();
            return true;
        }
        /// <summary>
        /// Writes the same two fields in the order that doDecode reads them. Strings go out through
        /// PutString, while decoding reads them with GetPerfixString.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_ErrorType);
            DataOut.PutString(m_Error);
            return true;
        }

        /// <summary>
        /// Static factory with the shape () returning GameMsgBase; each call returns a new
        /// instance.
        /// </summary>
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RequestStartWeddingFail();
        }
    }

    /// <summary>
    /// Same layout as GameMsg_S2C_RequestStartWeddingFail (a byte code, then a string), but under
    /// the id 5428.
    /// </summary>
    public class GameMsg_S2C_AutoStartWeddingFail : GameMsgBase
    {
        public byte m_ErrorType;
        public string m_Error = string.Empty;

        public GameMsg_S2C_AutoStartWeddingFail()
            : base(5428)
        {

        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_ErrorType = DataIn.GetByte();
            m_Error = DataIn.GetPerfixString();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_ErrorType);
            DataOut.PutString(m_Error);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_AutoStartWeddingFail();
        }
    }

    public class GameMsg_S2C_NotifyWeddingStart : GameMsgBase
    {
        public uint m_GroomId;
        public uint m_Brideid;
        public uint m_WeddingDate;
        public uint m_BlessValue;

        public GameMsg_S2C_NotifyWeddingStart()
            : base((ushort)CMD.CMD_START_WEDDING)
        {

        }

        /// <summary>
        /// The wire order is bless value, groom id, bride id, then date, which is not the order the
        /// fields are declared in. doEncode writes the same sequence, and reordering either method
        /// alone would swap every later field.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_BlessValue = DataIn.GetUInt();
            m_GroomId = DataIn.GetUInt();
            m_Brideid = DataIn.GetUInt();
            m_WeddingDate = DataIn.GetUInt();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_BlessValue);
            DataOut.PutUInt(m_GroomId);
            DataOut.PutUInt(m_Brideid);
            DataOut.PutUInt(m_WeddingDate);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_NotifyWeddingStart();
        }
    }

    public class GameMsg_S2C_NotifyWeddingPerpare : GameMsgBase
    {
        /// <summary>
        /// Signed int, unlike the uint ids elsewhere in this file.
        /// </summary>
        public int m_LineId;
        public string m_strLineName = string.Empty;
        public uint m_RoomId;
        public uint m_Time;

        public GameMsg_S2C_NotifyWeddingPerpare()
            : base((ushort)CMD.CMD_PERPARE_WEDDING_REMIND)
        {

        }

        /// <summary>
        /// Layout: an int line id, a string read with GetPerfixString, then the room id and the
        /// time as uints.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_LineId = DataIn.GetInt();
		    m_strLineName = DataIn.GetPerfixString();
		    m_RoomId = DataIn.GetUInt();
		    m_Time = DataIn.GetUInt();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutInt(m_LineId);
            DataOut.PutString(m_strLineName);
            DataOut.PutUInt(m_RoomId);
            DataOut.PutUInt(m_Time);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_NotifyWeddingPerpare();
        }
    }

    /// <summary>
    /// Request with an empty body. Both methods touch no data, so the id given to the base
    /// constructor is all that this class contributes.
    /// </summary>
    public class GameMsg_C2S_QuitWeddingRoom : GameMsgBase
    {
        public GameMsg_C2S_QuitWeddingRoom() : base(5415)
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
    /// Success answer with no payload; receiving it is the whole signal.
    /// </summary>
    public class GameMsg_S2C_QuitWeddingRoomSuc : GameMsgBase
    {
        public GameMsg_S2C_QuitWeddingRoomSuc()
            : base((ushort)CMD.CMD_QUIT_WEDDING_ROOM)
        {

        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_QuitWeddingRoomSuc();
        }
    }

    /// <summary>
    /// Failure answer for leaving the room: a byte code, then a string, as in the other failure
    /// messages that carry an error type.
    /// </summary>
    public class GameMsg_S2C_QuitWeddingRoomFail : GameMsgBase
    {
        public byte m_ErrorType;
        public string m_Error = string.Empty;

        public GameMsg_S2C_QuitWeddingRoomFail()
            : base(5417)
        {

        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_ErrorType = DataIn.GetByte();
            m_Error = DataIn.GetPerfixString();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_ErrorType);
            DataOut.PutString(m_Error);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_QuitWeddingRoomFail();
        }
    }

    public class GameMsg_S2C_EnterWeddingPlayer : GameMsgBase
    {
        /// <summary>
        /// Created up front so that doDecode can call DoDecode on it directly. The whole message
        /// body is this player record's encoding, so WeddingRoomPlayer sets its layout.
        /// </summary>
        public WeddingRoomPlayer m_PlayerInfo = new WeddingRoomPlayer();

        public GameMsg_S2C_EnterWeddingPlayer()
            : base((ushort)CMD.CMD_ENTER_WEDDING_PLAYER)
        {

        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Hands the buffer to the player record and returns true regardless of what that call
            // reads.
            m_PlayerInfo.DoDecode(DataIn);
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            m_PlayerInfo.DoEncode(DataOut);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_EnterWeddingPlayer();
        }
    }

    public class GameMsg_S2C_QuitWeddingPlayer : GameMsgBase
    {
        /// <summary>
        /// The one uint in the body: the id of the player who left.
        /// </summary>
        public uint m_QuitPlayerId;

        public GameMsg_S2C_QuitWeddingPlayer()
            : base((ushort)CMD.CMD_QUIT_WEDDING_PLAYER)
        {

        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_QuitPlayerId = DataIn.GetUInt();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_QuitPlayerId);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_QuitWeddingPlayer();
        }
    }

    /// <summary>
    /// Client request whose only field is the new password string.
    /// </summary>
    public class GameMsg_C2S_ChangeWeddingRoomPwd : GameMsgBase
    {
        public string m_NewPwd = string.Empty;

        public GameMsg_C2S_ChangeWeddingRoomPwd()
            : base(5420)
        {

        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_NewPwd);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_NewPwd = DataIn.GetPerfixString();
            return true;
        }
    }

    /// <summary>
    /// Success answer that carries a password string back.
    /// </summary>
    public class GameMsg_S2C_ChangeWeddingRoomPwdSuc : GameMsgBase
    {
        public string m_NewPwd = string.Empty;

        public GameMsg_S2C_ChangeWeddingRoomPwdSuc()
            : base((ushort)CMD.CMD_CHANGE_WEDDING_ROOM_PWD)
        {

        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_NewPwd = DataIn.GetPerfixString();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_NewPwd);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_ChangeWeddingRoomPwdSuc();
        }
    }

    public class GameMsg_S2C_ChangeWeddingRoomPwdFail : GameMsgBase
    {
        /// <summary>
        /// Unlike the failure messages with an error type, this body is only a string with no
        /// leading byte, so reading a byte first would misalign it.
        /// </summary>
        public string m_Error = string.Empty;

        public GameMsg_S2C_ChangeWeddingRoomPwdFail()
            : base(5422)
        {

        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_Error = DataIn.GetPerfixString();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_Error);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_ChangeWeddingRoomPwdFail();
        }
    }

    /// <summary>
    /// Request that pairs a uint role id with a player-type byte. The success answer and the change
    /// notice below use the same two fields in the same order.
    /// </summary>
    public class GameMsg_C2S_SetWeddingPlayerType : GameMsgBase
    {
        public uint m_RoleId;
        public byte m_PlayerType;

        public GameMsg_C2S_SetWeddingPlayerType()
            : base(5423)
        {

        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_RoleId);
            DataOut.PutByte(m_PlayerType);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_RoleId = DataIn.GetUInt();
            m_PlayerType = DataIn.GetByte();
            return true;
        }
    }

    public class GameMsg_S2C_SetWeddingPlayerTypeSuc : GameMsgBase
    {
        public uint m_RoleId;
        public byte m_PlayerType;

        public GameMsg_S2C_SetWeddingPlayerTypeSuc()
            : base((ushort)CMD.CMD_SET_WEDDING_PLAYER_TYPE)
        {

        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_RoleId = DataIn.GetUInt();
            m_PlayerType = DataIn.GetByte();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_RoleId);
            DataOut.PutByte(m_PlayerType);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_SetWeddingPlayerTypeSuc();
        }
    }

    public class GameMsg_S2C_SetWeddingPlayerTypeFail : GameMsgBase
    {
        /// <summary>
        /// Like the password failure, this body is only a string, with no error byte.
        /// </summary>
        public string m_Error = string.Empty;

        public GameMsg_S2C_SetWeddingPlayerTypeFail()
            : base(5425)
        {

        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_Error = DataIn.GetPerfixString();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_Error);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_SetWeddingPlayerTypeFail();
        }
    }

    /// <summary>
    /// Same uint-then-byte layout as the set request and its success answer.
    /// </summary>
    public class GameMsg_S2C_NotifyChangeWeddingPlayerType : GameMsgBase
    {
        public uint m_RoleId;
        public byte m_PlayerType;

        public GameMsg_S2C_NotifyChangeWeddingPlayerType()
            : base((ushort)CMD.CMD_CHANGE_WEDDING_PLAYER_TYPE)
        {

        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_RoleId = DataIn.GetUInt();
            m_PlayerType = DataIn.GetByte();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_RoleId);
            DataOut.PutByte(m_PlayerType);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_NotifyChangeWeddingPlayerType();
        }
    }

    public class GameMsg_C2S_KickWeddingPlayer : GameMsgBase
    {
        /// <summary>
        /// Names the player to kick by role id, the only field written.
        /// </summary>
        public uint m_RoleId;

        public GameMsg_C2S_KickWeddingPlayer()
            : base(5429)
        {

        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_RoleId);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_RoleId = DataIn.GetUInt();
            return true;
        }
    }

    public class GameMsg_S2C_KickWeddingPlayerSuc : GameMsgBase
    {
        /// <summary>
        /// Success answer that carries one uint role id.
        /// </summary>
        public uint m_RoleId;

        public GameMsg_S2C_KickWeddingPlayerSuc()
            : base((ushort)CMD.CMD_KICK_WEDDING_PLAYER_SUC)
        {

        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_RoleId = DataIn.GetUInt();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_RoleId);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_KickWeddingPlayerSuc();
        }
    }

    /// <summary>
    /// A byte code, then a string, like the other failure messages that carry an error type.
    /// </summary>
    public class GameMsg_S2C_KickWeddingPlayerFail : GameMsgBase
    {
        public byte m_ErrorType;
        public string m_Error = string.Empty;

        public GameMsg_S2C_KickWeddingPlayerFail()
            : base(5431)
        {

        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_ErrorType = DataIn.GetByte();
            m_Error = DataIn.GetPerfixString();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_ErrorType);
            DataOut.PutString(m_Error);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_KickWeddingPlayerFail();
        }
    }

    public class GameMsg_S2C_WeddingRoomStateChanged : GameMsgBase
    {
        /// <summary>
        /// A single flag; GetBool and PutBool are the only calls, so the body is just this value.
        /// </summary>
        public bool m_IsValid;

        public GameMsg_S2C_WeddingRoomStateChanged()
            : base((ushort)CMD.CMD_WEDDING_ROOM_STATE_CHANGE)
        {

        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_IsValid = DataIn.GetBool();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutBool(m_IsValid);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_WeddingRoomStateChanged();
        }
    }
}

/*
 * Defines the dance group ceremony messages, each a GameMsgBase subclass that passes its message
 * id to the base constructor. Where a message has a body, it overrides doEncode and doDecode to
 * write and read its fields in one fixed order. Server replies carry a static CreateMsg that
 * returns an empty instance for doDecode to fill; the two client requests at the end have no such
 * factory. Room replies delegate their body to CeremonyRoomInfo or CeremonyPlayerShowInfo, and the
 * start reply to a ushort-counted list of CeremonyRookieInfo. Several replies define no fields at
 * all, so their id alone tells them apart.
 */
using System.Collections.Generic;

namespace PrideLor.Client.Network.DanceGroupCeremony
{
    /// <summary>
    /// Declares no fields and no encode or decode override. It passes a literal id to the base
    /// instead of a CMD value, and that id is all that tells it apart.
    /// </summary>
    public class GameMsg_S2C_CancelCeremonyRookieRes : GameMsgBase
    {
        public GameMsg_S2C_CancelCeremonyRookieRes() : base(7023)
        {
        }

        /// <summary>
        /// Returns a new empty instance typed as GameMsgBase. Every CreateMsg in this file has this
        /// same shape, so all replies can be built one way and then filled by doDecode.
        /// </summary>
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_CancelCeremonyRookieRes();
        }
    }

    /// <summary>
    /// 进入入团仪式的结果和仪式房间
    /// </summary>
    public class GameMsg_S2C_EnterCeremonyRes : GameMsgBase
    {
        public byte m_nErrorType = 0;
        public CeremonyRoomInfo m_CeremonyRoomInfo = new CeremonyRoomInfo();

        public GameMsg_S2C_EnterCeremonyRes() : base((ushort)CMD.CMD_ENTER_CEREMONY_RES)
        {
        }

        /// <summary>
        /// The room block always follows the error byte, whatever the error value. doDecode
        /// therefore reads it every time, and the sender must always write one.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nErrorType);
            m_CeremonyRoomInfo.doEncode(DataOut);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nErrorType = DataIn.GetByte();
            m_CeremonyRoomInfo.doDecode(DataIn);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_EnterCeremonyRes();
        }
    }

    public class GameMsg_S2C_KickCeremonyPlayerRes : GameMsgBase
    {
        public GameMsg_S2C_KickCeremonyPlayerRes() : base(7026)
        {
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_KickCeremonyPlayerRes();
        }
    }

    /// <summary>
    /// 别的玩家进入仪式
    /// </summary>
    public class GameMsg_S2C_OtherPlayerEnterCeremony : GameMsgBase
    {
        /// <summary>
        /// Holds the entering player's full show data, decoded by CeremonyPlayerShowInfo. That
        /// includes item and gene blocks and the optional pet.
        /// </summary>
        public CeremonyPlayerShowInfo m_PlayerInfo = new CeremonyPlayerShowInfo();

        public GameMsg_S2C_OtherPlayerEnterCeremony() : base((ushort)CMD.CMD_NMSC_OTHER_PLAYER_ENTER_CEREMONY)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            m_PlayerInfo.doEncode(DataOut);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_PlayerInfo.doDecode(DataIn);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_OtherPlayerEnterCeremony();
        }
    }

    /// <summary>
    /// 别的玩家离开仪式
    /// </summary>
    public class GameMsg_S2C_OtherPlayerQuitCeremony : GameMsgBase
    {
        /// <summary>
        /// Only the leaving player's id travels. The message carries no other data about that
        /// player.
        /// </summary>
        public uint m_nPlayerID = 0;

        public GameMsg_S2C_OtherPlayerQuitCeremony() : base((ushort)CMD.CMD_NMSC_OTHER_PLAYER_QUIT_CEREMONY)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nPlayerID);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nPlayerID = DataIn.GetUInt();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_OtherPlayerQuitCeremony();
        }
    }

    /// <summary>
    /// 离开仪式的结果：离开方式和踢人者
    /// </summary>
    public class GameMsg_S2C_QuitCeremonyRes : GameMsgBase
    {
        public byte m_nErrorType = 0;
        public byte m_nQuitType = 0;
        /// <summary>
        /// Written and read on every quit, even when the quit type is not a kick, so the payload
        /// always has the same three fields in the same order.
        /// </summary>
        public uint m_nKickerID = 0;

        public GameMsg_S2C_QuitCeremonyRes() : base((ushort)CMD.CMD_QUIT_CEREMONY_RES)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nErrorType);
            DataOut.PutByte(m_nQuitType);
            DataOut.PutUInt(m_nKickerID);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nErrorType = DataIn.GetByte();
            m_nQuitType = DataIn.GetByte();
            m_nKickerID = DataIn.GetUInt();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_QuitCeremonyRes();
        }
    }

    /// <summary>
    /// 刷新仪式房间的结果
    /// </summary>
    public class GameMsg_S2C_RefreshCeremonyRes : GameMsgBase
    {
        /// <summary>
        /// Uses the same layout as the enter reply: an error byte, then a full CeremonyRoomInfo
        /// whose decode replaces its player list.
        /// </summary>
        public byte m_nErrorType = 0;
        public CeremonyRoomInfo m_CeremonyRoomInfo = new CeremonyRoomInfo();

        public GameMsg_S2C_RefreshCeremonyRes() : base((ushort)CMD.CMD_REFRESH_CEREMONY_RES)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nErrorType);
            m_CeremonyRoomInfo.doEncode(DataOut);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nErrorType = DataIn.GetByte();
            m_CeremonyRoomInfo.doDecode(DataIn);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RefreshCeremonyRes();
        }
    }

    /// <summary>
    /// Like the other id-only replies here, it has no body and passes a literal id to the base.
    /// </summary>
    public class GameMsg_S2C_RequestApplyCeremonyRes : GameMsgBase
    {
        public GameMsg_S2C_RequestApplyCeremonyRes() : base(7007)
        {
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RequestApplyCeremonyRes();
        }
    }

    public class GameMsg_S2C_RequestCeremonyPraiseRes : GameMsgBase
    {
        public GameMsg_S2C_RequestCeremonyPraiseRes() : base(7032)
        {
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RequestCeremonyPraiseRes();
        }
    }

    public class GameMsg_S2C_RequestCeremonyRecordRes : GameMsgBase
    {
        public GameMsg_S2C_RequestCeremonyRecordRes() : base(7030)
        {
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RequestCeremonyRecordRes();
        }
    }

    public class GameMsg_S2C_RequestPraiseRookieRes : GameMsgBase
    {
        public GameMsg_S2C_RequestPraiseRookieRes() : base(7034)
        {
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RequestPraiseRookieRes();
        }
    }

    public class GameMsg_S2C_SaveCeremonyIntruductionRes : GameMsgBase
    {
        public GameMsg_S2C_SaveCeremonyIntruductionRes() : base(7028)
        {
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_SaveCeremonyIntruductionRes();
        }
    }

    public class GameMsg_S2C_SetCeremonyRookieRes : GameMsgBase
    {
        public GameMsg_S2C_SetCeremonyRookieRes() : base(7021)
        {
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_SetCeremonyRookieRes();
        }
    }

    /// <summary>
    /// 开始仪式失败
    /// </summary>
    public class GameMsg_S2C_StartCeremonyFail : GameMsgBase
    {
        /// <summary>
        /// The whole body is this one error byte. Its values are not interpreted in this code.
        /// </summary>
        public byte m_nErrorType = 0;

        public GameMsg_S2C_StartCeremonyFail() : base((ushort)CMD.CMD_START_CEREMONY_FAIL)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nErrorType);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nErrorType = DataIn.GetByte();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_StartCeremonyFail();
        }
    }

    /// <summary>
    /// 开始仪式的结果和新人的点赞信息
    /// </summary>
    public class GameMsg_S2C_StartCeremonyRes : GameMsgBase
    {
        public byte m_nErrorType = 0;
        public List<CeremonyRookieInfo> m_ListRookieInfos = new List<CeremonyRookieInfo>();

        public GameMsg_S2C_StartCeremonyRes() : base((ushort)CMD.CMD_START_CEREMONY_RES)
        {
        }

        /// <summary>
        /// The layout is an error byte, a ushort count, then that many CeremonyRookieInfo entries.
        /// The list must stay under 65536 entries for the count to match.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nErrorType);
            DataOut.PutUShort((ushort)m_ListRookieInfos.Count);
            for (int i = 0; i < m_ListRookieInfos.Count; ++i)
            {
                m_ListRookieInfos[i].doEncode(DataOut);
            }
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nErrorType = DataIn.GetByte();
            ushort nListRookieInfosCount = DataIn.GetUShort();
            // Clearing before filling means a reused instance holds only this message's rookies. A
            // count of zero leaves the list empty.
            m_ListRookieInfos.Clear();
            for (int i = 0; i < nListRookieInfosCount; ++i)
            {
                CeremonyRookieInfo item = new CeremonyRookieInfo();
                item.doDecode(DataIn);
                m_ListRookieInfos.Add(item);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_StartCeremonyRes();
        }
    }

    /// <summary>
    /// 入团仪式的配置：免费次数、花费和点赞
    /// </summary>
    public class GameMsg_S2C_SyncCeremonyConfig : GameMsgBase
    {
        /// <summary>
        /// Wire order is the free ceremony count, then the ceremony money type and amount, then the
        /// same three values for praise, and last the praise duration as a float.
        /// </summary>
        public byte m_nFreeCeremonyCount = 0;
        public byte m_nCeremonyMoneyType = 0;
        public uint m_nCeremonyMoneyCount = 0;
        public byte m_nFreePraiseCount = 0;
        public byte m_nPraiseMoneyType = 0;
        public uint m_nPraiseMoneyCount = 0;
        public float m_nPraiseDuration = 0f;

        public GameMsg_S2C_SyncCeremonyConfig() : base((ushort)CMD.CMD_SYNC_CEREMONY_CONFIG)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nFreeCeremonyCount);
            DataOut.PutByte(m_nCeremonyMoneyType);
            DataOut.PutUInt(m_nCeremonyMoneyCount);
            DataOut.PutByte(m_nFreePraiseCount);
            DataOut.PutByte(m_nPraiseMoneyType);
            DataOut.PutUInt(m_nPraiseMoneyCount);
            DataOut.PutFloat(m_nPraiseDuration);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nFreeCeremonyCount = DataIn.GetByte();
            m_nCeremonyMoneyType = DataIn.GetByte();
            m_nCeremonyMoneyCount = DataIn.GetUInt();
            m_nFreePraiseCount = DataIn.GetByte();
            m_nPraiseMoneyType = DataIn.GetByte();
            m_nPraiseMoneyCount = DataIn.GetUInt();
            m_nPraiseDuration = DataIn.GetFloat();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_SyncCeremonyConfig();
        }
    }

    /// <summary>
    /// 某角色成为或不再是新人
    /// </summary>
    public class GameMsg_S2C_SyncCeremonyRookie : GameMsgBase
    {
        public uint m_nRoleId = 0;
        public bool m_bIsRookie = false;
        /// <summary>
        /// The full player block is written after the rookie flag even when m_bIsRookie is false.
        /// doDecode reads it in both cases, so the sender must always include one.
        /// </summary>
        public CeremonyPlayerShowInfo m_PlayerInfo = new CeremonyPlayerShowInfo();

        public GameMsg_S2C_SyncCeremonyRookie() : base((ushort)CMD.CMD_NMSC_SYNC_X_ROOKIE)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nRoleId);
            DataOut.PutBool(m_bIsRookie);
            m_PlayerInfo.doEncode(DataOut);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nRoleId = DataIn.GetUInt();
            m_bIsRookie = DataIn.GetBool();
            m_PlayerInfo.doDecode(DataIn);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_SyncCeremonyRookie();
        }
    }

    /// <summary>
    /// 本舞团的仪式状态和所在线路
    /// </summary>
    public class GameMsg_S2C_SyncCeremonyState : GameMsgBase
    {
        public byte m_nCeremonyState = 0;
        public int m_nLineID = 0;
        /// <summary>
        /// The line name is written with PutString and read back with GetPerfixString, after the
        /// int line id.
        /// </summary>
        public string m_strLineName = string.Empty;

        public GameMsg_S2C_SyncCeremonyState() : base((ushort)CMD.CMD_SYNC_CEREMONY_STATE)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nCeremonyState);
            DataOut.PutInt(m_nLineID);
            DataOut.PutString(m_strLineName);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nCeremonyState = DataIn.GetByte();
            m_nLineID = DataIn.GetInt();
            m_strLineName = DataIn.GetPerfixString();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_SyncCeremonyState();
        }
    }

    /// <summary>
    /// 本舞团的仪式申请次数
    /// </summary>
    public class GameMsg_S2C_SyncCermonyApplyTimes : GameMsgBase
    {
        /// <summary>
        /// The apply count is a signed int on the wire, unlike the byte-sized counts in the config
        /// message.
        /// </summary>
        public int m_nCeremonyApplyCount = 0;

        public GameMsg_S2C_SyncCermonyApplyTimes() : base((ushort)CMD.CMD_SYNC_CEREMONY_APPLY_COUNT)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutInt(m_nCeremonyApplyCount);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nCeremonyApplyCount = DataIn.GetInt();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_SyncCermonyApplyTimes();
        }
    }

    /// <summary>
    /// An id-only reply with no fields, built by CreateMsg like the others.
    /// </summary>
    public class GameMsg_S2C_SyncPraiseInfo : GameMsgBase
    {
        public GameMsg_S2C_SyncPraiseInfo() : base(7035)
        {
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_SyncPraiseInfo();
        }
    }

    /// <summary>
    /// 请求进入入团仪式
    /// </summary>
    public class GameMsg_C2S_RequestEnterCeremony : GameMsgBase
    {
        /// <summary>
        /// A request that sends nothing but its id. It has no doEncode override and no CreateMsg
        /// factory.
        /// </summary>
        public GameMsg_C2S_RequestEnterCeremony() : base(7009)
        {
        }
    }

    /// <summary>
    /// 保存入团仪式的介绍
    /// </summary>
    public class GameMsg_C2S_SaveCeremonyIntruduction : GameMsgBase
    {
        /// <summary>
        /// The introduction text is sent as one string and read back with GetPerfixString. It is
        /// the message's only field.
        /// </summary>
        public string m_strIntruduction = string.Empty;

        public GameMsg_C2S_SaveCeremonyIntruduction() : base(7027)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_strIntruduction);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_strIntruduction = DataIn.GetPerfixString();
            return true;
        }
    }
}

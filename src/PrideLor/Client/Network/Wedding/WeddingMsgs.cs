/*
 * Defines the wedding feature's network messages, each a GameMsgBase subclass that passes its
 * message id to the base constructor and maps its public fields to and from the wire.
 * Server-to-client messages also offer a static CreateMsg that returns a fresh, empty instance
 * typed as GameMsgBase; client-to-server messages have none. doEncode and doDecode walk the same
 * fields in the same order. Nested records such as WeddingRoomInfo and WeddingBlessingRankInfo are
 * written and read in place by their own doEncode and doDecode, so one field order serves both
 * directions. List fields go out as a ushort count followed by that many records, and decoding
 * clears the list first so a reused message holds only the latest payload.
 */
using System.Collections.Generic;
using PrideLor.Client.Network.Pet;

namespace PrideLor.Client.Network.Wedding
{
    /// <summary>
    /// 祝福出错：m_errorCode 是提示的键
    /// </summary>
    public class GameMsg_S2C_BlessingError : GameMsgBase
    {
        /// <summary>
        /// Filled by doDecode. It starts empty, so reading it before any decode gives an empty key
        /// rather than null.
        /// </summary>
        public string m_errorCode = string.Empty;

        public GameMsg_S2C_BlessingError() : base((ushort)GameMsgType.MSG_S2C_BlessingError)
        {
        }

        /// <summary>
        /// Writes the key alone. doDecode reads it back with GetPerfixString, and the two calls
        /// must stay paired or the string is misread.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_errorCode);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_errorCode = DataIn.GetPerfixString();
            return true;
        }

        /// <summary>
        /// Gives a new, empty instance typed as GameMsgBase; its fields are only filled once
        /// doDecode runs on it.
        /// </summary>
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_BlessingError();
        }
    }

    /// <summary>
    /// 好友婚礼开始的提醒：新人名字和所在线路
    /// </summary>
    public class GameMsg_S2C_BlessingNotify : GameMsgBase
    {
        /// <summary>
        /// The two names and the line number are the whole payload, in this order.
        /// </summary>
        public string m_FirstPeople = string.Empty;
        public string m_SecondPeople = string.Empty;
        public int m_line = 0;

        public GameMsg_S2C_BlessingNotify() : base((ushort)CMD.CMD_BLESSING_NOTIFY)
        {
        }

        /// <summary>
        /// Both names go out before m_line, and doDecode reads them in that same order.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_FirstPeople);
            DataOut.PutString(m_SecondPeople);
            DataOut.PutInt(m_line);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_FirstPeople = DataIn.GetPerfixString();
            m_SecondPeople = DataIn.GetPerfixString();
            // m_line is read last, after both names, so its position depends on reading the names
            // first.
            m_line = DataIn.GetInt();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_BlessingNotify();
        }
    }

    /// <summary>
    /// Declares no fields and overrides neither doEncode nor doDecode, so the message id alone
    /// carries its meaning; there is nothing to read from it.
    /// </summary>
    public class GameMsg_S2C_BlessingPairSuc : GameMsgBase
    {
        public GameMsg_S2C_BlessingPairSuc() : base(5443)
        {
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_BlessingPairSuc();
        }
    }

    /// <summary>
    /// Carries only an error text for a failed entry into a room. The string round-trips through
    /// PutString and GetPerfixString.
    /// </summary>
    public class GameMsg_S2C_EnterWeddingRoomFail : GameMsgBase
    {
        public string m_strError = string.Empty;

        public GameMsg_S2C_EnterWeddingRoomFail() : base(5412)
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
            return new GameMsg_S2C_EnterWeddingRoomFail();
        }
    }

    /// <summary>
    /// 进入婚礼房间成功
    /// </summary>
    public class GameMsg_S2C_EnterWeddingRoomSuc : GameMsgBase
    {
        /// <summary>
        /// Created up front so doDecode can fill it in place. The message never replaces this
        /// instance, so anyone holding it sees the new data after a decode.
        /// </summary>
        public WeddingRoomInfo m_RoomInfo = new WeddingRoomInfo();

        public GameMsg_S2C_EnterWeddingRoomSuc() : base((ushort)CMD.CMD_ENTER_WEDDING_ROOM)
        {
        }

        /// <summary>
        /// Delegates the whole payload to WeddingRoomInfo, so the room layout is defined there and
        /// nowhere else.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            m_RoomInfo.doEncode(DataOut);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_RoomInfo.doDecode(DataIn);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_EnterWeddingRoomSuc();
        }
    }

    /// <summary>
    /// 祝福值排行的一页
    /// </summary>
    public class GameMsg_S2C_GetBlessingRankListResult : GameMsgBase
    {
        /// <summary>
        /// Page and total are sent before the rows. m_nTotalCount is taken as received and is not
        /// checked against the number of rows in m_RankInfoList.
        /// </summary>
        public ushort m_pageIndex = 0;
        public ushort m_nTotalCount = 0;
        public List<WeddingBlessingRankInfo> m_RankInfoList = new List<WeddingBlessingRankInfo>();

        public GameMsg_S2C_GetBlessingRankListResult() : base((ushort)GameMsgType.MSG_S2C_GetBlessingRankListResult)
        {
        }

        /// <summary>
        /// Writes the page index, the total, then a ushort row count and the rows. Because the
        /// count is cast, the list must hold fewer than 65536 rows for the count to match: 65536
        /// rows would write a count of 0 followed by every row.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_pageIndex);
            DataOut.PutUShort(m_nTotalCount);
            DataOut.PutUShort((ushort)m_RankInfoList.Count);
            for (int i = 0; i < m_RankInfoList.Count; ++i)
            {
                m_RankInfoList[i].doEncode(DataOut);
            }
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_pageIndex = DataIn.GetUShort();
            m_nTotalCount = DataIn.GetUShort();
            // This count decides how many WeddingBlessingRankInfo records follow. A count of 0
            // leaves the list empty.
            ushort nRankInfoListCount = DataIn.GetUShort();
            // Clearing before the loop keeps rows from an earlier decode from piling up when the
            // same message object is reused.
            m_RankInfoList.Clear();
            for (int i = 0; i < nRankInfoListCount; ++i)
            {
                // A new record is made per row, so entries in the list never share an instance.
                WeddingBlessingRankInfo item = new WeddingBlessingRankInfo();
                item.doDecode(DataIn);
                m_RankInfoList.Add(item);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetBlessingRankListResult();
        }
    }

    /// <summary>
    /// 当前线路的祝福值
    /// </summary>
    public class GameMsg_S2C_GetBlessingValueResult : GameMsgBase
    {
        /// <summary>
        /// Line and value arrive as a signed int and an unsigned int. That int/uint pairing must
        /// stay the same in both methods, since doDecode reads exactly what doEncode writes.
        /// </summary>
        public int m_nCurrentLine = 0;
        public uint m_nBlessingValue = 0;

        public GameMsg_S2C_GetBlessingValueResult() : base((ushort)GameMsgType.MSG_S2C_GetBlessingValueResult)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutInt(m_nCurrentLine);
            DataOut.PutUInt(m_nBlessingValue);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nCurrentLine = DataIn.GetInt();
            m_nBlessingValue = DataIn.GetUInt();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetBlessingValueResult();
        }
    }

    /// <summary>
    /// 情侣的祝福卡
    /// </summary>
    public class GameMsg_S2C_GetCoupleInfoResult : GameMsgBase
    {
        /// <summary>
        /// Filled in place by doDecode, like the room info above; WeddingBlessCardInfo defines the
        /// field layout.
        /// </summary>
        public WeddingBlessCardInfo m_BlessCardInfo = new WeddingBlessCardInfo();

        public GameMsg_S2C_GetCoupleInfoResult() : base((ushort)GameMsgType.MSG_S2C_GetCoupleInfoResult)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            m_BlessCardInfo.doEncode(DataOut);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_BlessCardInfo.doDecode(DataIn);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetCoupleInfoResult();
        }
    }

    /// <summary>
    /// 情侣收到的红包礼物
    /// </summary>
    public class GameMsg_S2C_GetCoupleRedEnvelopeGiftInfoResult : GameMsgBase
    {
        /// <summary>
        /// The couple and the amount are both unsigned ints, in this order.
        /// GameMsg_C2S_MoneyBlessingPair sends the same pair in the same order.
        /// </summary>
        public uint m_nCoupleID = 0;
        public uint m_nRedEnvelopeValue = 0;

        public GameMsg_S2C_GetCoupleRedEnvelopeGiftInfoResult() : base(5450)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nCoupleID);
            DataOut.PutUInt(m_nRedEnvelopeValue);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nCoupleID = DataIn.GetUInt();
            m_nRedEnvelopeValue = DataIn.GetUInt();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetCoupleRedEnvelopeGiftInfoResult();
        }
    }

    /// <summary>
    /// 某角色的形象信息
    /// </summary>
    public class GameMsg_S2C_GetPersonInfoResult : GameMsgBase
    {
        /// <summary>
        /// Decoding fills this instance in place. While doing so, PersonInfo also builds read
        /// buffers over its item and gene bytes.
        /// </summary>
        public PersonInfo personInfo = new PersonInfo();

        public GameMsg_S2C_GetPersonInfoResult() : base((ushort)GameMsgType.MSG_S2C_GetPersonInfoResult)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            personInfo.doEncode(DataOut);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            personInfo.doDecode(DataIn);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetPersonInfoResult();
        }
    }

    /// <summary>
    /// 婚礼记录
    /// </summary>
    public class GameMsg_S2C_GetWeddingRecordListResult : GameMsgBase
    {
        /// <summary>
        /// A record list with no paging fields: only a ushort count and the records follow.
        /// </summary>
        public List<WeddingStatusItemInfo> m_WeddingInfoList = new List<WeddingStatusItemInfo>();

        public GameMsg_S2C_GetWeddingRecordListResult() : base((ushort)GameMsgType.MSG_S2C_GetWeddingRecordListResult)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // The count is cast to ushort, so at most 65535 records can be counted correctly.
            DataOut.PutUShort((ushort)m_WeddingInfoList.Count);
            for (int i = 0; i < m_WeddingInfoList.Count; ++i)
            {
                m_WeddingInfoList[i].doEncode(DataOut);
            }
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            ushort nWeddingInfoListCount = DataIn.GetUShort();
            // Cleared before refilling so a reused message holds only this decode's records.
            m_WeddingInfoList.Clear();
            for (int i = 0; i < nWeddingInfoListCount; ++i)
            {
                WeddingStatusItemInfo item = new WeddingStatusItemInfo();
                item.doDecode(DataIn);
                m_WeddingInfoList.Add(item);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetWeddingRecordListResult();
        }
    }

    /// <summary>
    /// Like GameMsg_S2C_BlessingPairSuc, it has no fields and no codec overrides, so receiving it
    /// is the whole message.
    /// </summary>
    public class GameMsg_S2C_MoneyBlessingPairSuc : GameMsgBase
    {
        public GameMsg_S2C_MoneyBlessingPairSuc() : base((ushort)GameMsgType.MSG_S2C_MoneyBlessingPairSuc)
        {
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_MoneyBlessingPairSuc();
        }
    }

    /// <summary>
    /// 创建婚礼房间失败：m_ErrorType 为 3 时还带所需道具数
    /// </summary>
    public class GameMsg_S2C_RequestCreateWeddingRoomFail : GameMsgBase
    {
        /// <summary>
        /// Error type, text and item count always travel together, in this order.
        /// </summary>
        public int m_ErrorType = 0;
        public string m_strError = string.Empty;
        public int m_ItemNum = 0;

        public GameMsg_S2C_RequestCreateWeddingRoomFail() : base((ushort)GameMsgType.MSG_S2C_RequestCreateWeddingRoomFail)
        {
        }

        /// <summary>
        /// m_ItemNum is written on every message, whatever m_ErrorType holds, so the layout never
        /// changes with the error type. A receiver has to look at m_ErrorType to know whether the
        /// number matters.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutInt(m_ErrorType);
            DataOut.PutString(m_strError);
            DataOut.PutInt(m_ItemNum);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_ErrorType = DataIn.GetInt();
            m_strError = DataIn.GetPerfixString();
            m_ItemNum = DataIn.GetInt();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RequestCreateWeddingRoomFail();
        }
    }

    /// <summary>
    /// Error text for a failed request to enter one's own room. It uses the same single-string
    /// layout as the other failure messages here.
    /// </summary>
    public class GameMsg_S2C_RequestEnterMyOwnWeddingRoomFail : GameMsgBase
    {
        public string m_strError = string.Empty;

        public GameMsg_S2C_RequestEnterMyOwnWeddingRoomFail() : base(5414)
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
            return new GameMsg_S2C_RequestEnterMyOwnWeddingRoomFail();
        }
    }

    /// <summary>
    /// 婚礼房间列表的一页
    /// </summary>
    public class GameMsg_S2C_RequestWeddingRoomListRes : GameMsgBase
    {
        /// <summary>
        /// Page and total come first, then a ushort room count and that many WeddingRoomBriefInfo
        /// records.
        /// </summary>
        public ushort m_nCurPage = 0;
        public ushort m_nTotalCount = 0;
        public List<WeddingRoomBriefInfo> m_RoomList = new List<WeddingRoomBriefInfo>();

        public GameMsg_S2C_RequestWeddingRoomListRes() : base(5405)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_nCurPage);
            DataOut.PutUShort(m_nTotalCount);
            // The room count is cast to ushort, so more than 65535 rooms would write a count that
            // does not match the records that follow.
            DataOut.PutUShort((ushort)m_RoomList.Count);
            for (int i = 0; i < m_RoomList.Count; ++i)
            {
                m_RoomList[i].doEncode(DataOut);
            }
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nCurPage = DataIn.GetUShort();
            m_nTotalCount = DataIn.GetUShort();
            ushort nRoomListCount = DataIn.GetUShort();
            // Cleared first so rooms from a previously decoded page do not remain.
            m_RoomList.Clear();
            for (int i = 0; i < nRoomListCount; ++i)
            {
                WeddingRoomBriefInfo item = new WeddingRoomBriefInfo();
                item.doDecode(DataIn);
                m_RoomList.Add(item);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RequestWeddingRoomListRes();
        }
    }

    /// <summary>
    /// Error text for a failed try to enter a room. The layout is one string.
    /// </summary>
    public class GameMsg_S2C_TryEnterWeddingRoomFail : GameMsgBase
    {
        public string m_strError = string.Empty;

        public GameMsg_S2C_TryEnterWeddingRoomFail() : base(5409)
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
            return new GameMsg_S2C_TryEnterWeddingRoomFail();
        }
    }

    /// <summary>
    /// 请求祝福值排行
    /// </summary>
    public class GameMsg_C2S_GetBlessingRankList : GameMsgBase
    {
        /// <summary>
        /// The page to fetch, sent as a ushort, the same type the rank-list result uses for its
        /// page index.
        /// </summary>
        public ushort m_pageIndex = 0;

        public GameMsg_C2S_GetBlessingRankList() : base(5434)
        {
        }

        /// <summary>
        /// Only the page index goes on the wire, and doDecode reads it back the same way.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_pageIndex);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_pageIndex = DataIn.GetUShort();
            return true;
        }
    }

    /// <summary>
    /// 请求婚礼记录
    /// </summary>
    public class GameMsg_C2S_GetWeddingRecordList : GameMsgBase
    {
        /// <summary>
        /// No fields and no codec overrides, so the request is just its id.
        /// </summary>
        public GameMsg_C2S_GetWeddingRecordList() : base(5436)
        {
        }
    }

    /// <summary>
    /// 请求情侣的祝福卡
    /// </summary>
    public class GameMsg_C2S_GetCoupleInfo : GameMsgBase
    {
        /// <summary>
        /// The couple whose bless card is asked for, sent as one uint.
        /// </summary>
        public uint coupleID = 0;

        public GameMsg_C2S_GetCoupleInfo() : base(5438)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(coupleID);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            coupleID = DataIn.GetUInt();
            return true;
        }
    }

    /// <summary>
    /// 请求某角色的形象信息
    /// </summary>
    public class GameMsg_C2S_GetPersonInfo : GameMsgBase
    {
        /// <summary>
        /// The role whose looks are asked for; this one uint is the whole payload.
        /// </summary>
        public uint m_RoleID = 0;

        public GameMsg_C2S_GetPersonInfo() : base(5447)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_RoleID);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_RoleID = DataIn.GetUInt();
            return true;
        }
    }

    /// <summary>
    /// 给情侣发红包
    /// </summary>
    public class GameMsg_C2S_MoneyBlessingPair : GameMsgBase
    {
        /// <summary>
        /// Couple and amount, in the same order that GameMsg_S2C_GetCoupleRedEnvelopeGiftInfoResult
        /// uses.
        /// </summary>
        public uint m_nCoupleID = 0;
        public uint m_nRedEnvelopeValue = 0;

        public GameMsg_C2S_MoneyBlessingPair() : base(5444)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nCoupleID);
            DataOut.PutUInt(m_nRedEnvelopeValue);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nCoupleID = DataIn.GetUInt();
            m_nRedEnvelopeValue = DataIn.GetUInt();
            return true;
        }
    }

    /// <summary>
    /// 婚礼房间：新人、状态和房间里的人
    /// </summary>
    public class WeddingRoomInfo
    {
        /// <summary>
        /// m_bHasPwd is sent on its own, separately from m_strRoomPwd, so the two fields are
        /// independent on the wire.
        /// </summary>
        public uint m_nRoomID = 0;
        public string m_strRoomName = string.Empty;
        public string m_strRoomPwd = string.Empty;
        public bool m_bHasPwd = false;
        public byte m_nRoomState = 0;
        public byte m_nWeddingType = 0;
        public byte m_nSelfPlayerType = 0;
        public uint m_nGroomID = 0;
        public string m_strGroomName = string.Empty;
        public uint m_nBrideID = 0;
        public string m_strBrideName = string.Empty;
        /// <summary>
        /// The players follow all the fixed fields, as a ushort count and then the records.
        /// </summary>
        public List<WeddingRoomPlayer> m_Players = new List<WeddingRoomPlayer>();

        /// <summary>
        /// The field order here is the room layout for GameMsg_S2C_EnterWeddingRoomSuc. Changing it
        /// means changing doDecode the same way.
        /// </summary>
        public void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nRoomID);
            DataOut.PutString(m_strRoomName);
            DataOut.PutString(m_strRoomPwd);
            DataOut.PutBool(m_bHasPwd);
            DataOut.PutByte(m_nRoomState);
            DataOut.PutByte(m_nWeddingType);
            DataOut.PutByte(m_nSelfPlayerType);
            DataOut.PutUInt(m_nGroomID);
            DataOut.PutString(m_strGroomName);
            DataOut.PutUInt(m_nBrideID);
            DataOut.PutString(m_strBrideName);
            // The count is cast to ushort, so the list must stay under 65536 players to be counted
            // correctly.
            DataOut.PutUShort((ushort)m_Players.Count);
            for (int i = 0; i < m_Players.Count; ++i)
            {
                // Players use DoEncode and DoDecode with a capital D, unlike this class's own
                // methods.
                m_Players[i].DoEncode(DataOut);
            }
        }

        public void doDecode(NetReadBuffer DataIn)
        {
            m_nRoomID = DataIn.GetUInt();
            m_strRoomName = DataIn.GetPerfixString();
            m_strRoomPwd = DataIn.GetPerfixString();
            m_bHasPwd = DataIn.GetBool();
            m_nRoomState = DataIn.GetByte();
            m_nWeddingType = DataIn.GetByte();
            m_nSelfPlayerType = DataIn.GetByte();
            m_nGroomID = DataIn.GetUInt();
            m_strGroomName = DataIn.GetPerfixString();
            m_nBrideID = DataIn.GetUInt();
            m_strBrideName = DataIn.GetPerfixString();
            ushort nPlayersCount = DataIn.GetUShort();
            // Cleared before filling so a decoded room never keeps players from an earlier decode.
            m_Players.Clear();
            for (int i = 0; i < nPlayersCount; ++i)
            {
                WeddingRoomPlayer item = new WeddingRoomPlayer();
                item.DoDecode(DataIn);
                m_Players.Add(item);
            }
        }
    }

    /// <summary>
    /// 祝福值排行中的一对情侣
    /// </summary>
    public class WeddingBlessingRankInfo
    {
        /// <summary>
        /// One rank row: rank, couple id, the two names, then the value. This order is the row
        /// layout inside the rank-list result.
        /// </summary>
        public ushort m_nRank = 0;
        public uint m_nCoupleID = 0;
        public string m_strMaleName = string.Empty;
        public string m_strFemaleName = string.Empty;
        public uint m_nBlessingValue = 0;

        public void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_nRank);
            DataOut.PutUInt(m_nCoupleID);
            DataOut.PutString(m_strMaleName);
            DataOut.PutString(m_strFemaleName);
            DataOut.PutUInt(m_nBlessingValue);
        }

        public void doDecode(NetReadBuffer DataIn)
        {
            m_nRank = DataIn.GetUShort();
            m_nCoupleID = DataIn.GetUInt();
            m_strMaleName = DataIn.GetPerfixString();
            m_strFemaleName = DataIn.GetPerfixString();
            m_nBlessingValue = DataIn.GetUInt();
        }
    }

    /// <summary>
    /// 请求婚礼房间列表的一页
    /// </summary>
    public class GameMsg_C2S_RequestWeddingRoomList : GameMsgBase
    {
        /// <summary>
        /// The page wanted, sent as one ushort.
        /// </summary>
        public ushort m_nPage = 0;

        public GameMsg_C2S_RequestWeddingRoomList() : base(5404)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_nPage);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nPage = DataIn.GetUShort();
            return true;
        }
    }

    /// <summary>
    /// 创建婚礼房间
    /// </summary>
    public class GameMsg_C2S_RequestCreateWeddingRoom : GameMsgBase
    {
        /// <summary>
        /// Name, password and wedding type are sent in this order; the wedding type is a single
        /// byte.
        /// </summary>
        public string m_strRoomName = string.Empty;
        public string m_strRoomPwd = string.Empty;
        public byte m_nWeddingType = 0;

        public GameMsg_C2S_RequestCreateWeddingRoom() : base(5406)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_strRoomName);
            DataOut.PutString(m_strRoomPwd);
            DataOut.PutByte(m_nWeddingType);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_strRoomName = DataIn.GetPerfixString();
            m_strRoomPwd = DataIn.GetPerfixString();
            m_nWeddingType = DataIn.GetByte();
            return true;
        }
    }

    /// <summary>
    /// 进入婚礼房间
    /// </summary>
    public class GameMsg_C2S_TryEnterWeddingRoom : GameMsgBase
    {
        /// <summary>
        /// The room id followed by the password text make up the whole entry request.
        /// </summary>
        public uint m_nRoomID = 0;
        public string m_strRoomPwd = string.Empty;

        public GameMsg_C2S_TryEnterWeddingRoom() : base(5408)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nRoomID);
            DataOut.PutString(m_strRoomPwd);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nRoomID = DataIn.GetUInt();
            m_strRoomPwd = DataIn.GetPerfixString();
            return true;
        }
    }

    /// <summary>
    /// 进入自己的婚礼房间
    /// </summary>
    public class GameMsg_C2S_RequestEnterMyOwnWeddingRoom : GameMsgBase
    {
        /// <summary>
        /// No payload, since asking to enter one's own room needs no id.
        /// </summary>
        public GameMsg_C2S_RequestEnterMyOwnWeddingRoom() : base(5413)
        {
        }
    }

    /// <summary>
    /// 祝福一对情侣
    /// </summary>
    public class GameMsg_C2S_BlessingPair : GameMsgBase
    {
        /// <summary>
        /// The couple to bless, sent as one uint.
        /// </summary>
        public uint m_nPairID = 0;

        public GameMsg_C2S_BlessingPair() : base(5442)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nPairID);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nPairID = DataIn.GetUInt();
            return true;
        }
    }

    /// <summary>
    /// 新人开始婚礼
    /// </summary>
    public class GameMsg_C2S_RequestStartWedding : GameMsgBase
    {
        /// <summary>
        /// No fields or codec overrides; the id alone makes the request.
        /// </summary>
        public GameMsg_C2S_RequestStartWedding() : base(5390)
        {
        }
    }
}

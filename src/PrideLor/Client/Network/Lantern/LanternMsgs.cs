/*
 * Client-side messages for lantern stages, crystals, star dust, rankings and story, and for
 * ordinary and live rooms, together with the RoomBriefInfo and RoomWholeInfo records they carry.
 * Every server message decodes its fields in the exact order doEncode writes them, and each static
 * CreateMsg returns a blank instance for the decoder to fill. Lists travel as a ushort count
 * followed by the elements. Nested records use their own doEncode/doDecode or DoEncode/DoDecode,
 * so a change to any record's layout shifts every field read after it. Decoding clears each list
 * before filling it, so a reused instance never mixes old and new entries.
 */
using System.Collections.Generic;
using PrideLor.Client.Network.Room;

namespace PrideLor.Client.Network.Lantern
{
    /// <summary>
    /// 回应星光邀请失败
    /// </summary>
    public class GameMsg_S2C_AnswerLanternRequestFail : GameMsgBase
    {
        /// <summary>
        /// Error text sent with a failed answer to a lantern invitation; empty until decoded.
        /// </summary>
        public string m_strError = string.Empty;

        public GameMsg_S2C_AnswerLanternRequestFail() : base((ushort)CMD.CMD_ANSWER_LANTERN_REQUEST_FAIL)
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
            return new GameMsg_S2C_AnswerLanternRequestFail();
        }
    }

    /// <summary>
    /// No payload and no overrides, so the message is recognised by its id alone.
    /// </summary>
    public class GameMsg_S2C_BuyCrystalFail : GameMsgBase
    {
        public GameMsg_S2C_BuyCrystalFail() : base(8218)
        {
        }

        public static GameMsgBase CreateMsg()
        {
            // Returns a blank instance; with no fields there is nothing for decoding to fill.
            return new GameMsg_S2C_BuyCrystalFail();
        }
    }

    /// <summary>
    /// 购买水晶成功：当前水晶数
    /// </summary>
    public class GameMsg_S2C_BuyCrystalSuc : GameMsgBase
    {
        /// <summary>
        /// Crystal count as a signed 16-bit value, matching the PutShort/GetShort pair below.
        /// </summary>
        public short m_CurCrystal = 0;

        public GameMsg_S2C_BuyCrystalSuc() : base((ushort)GameMsgType.MSG_S2C_BuyCrystalSuc)
        {
        }

        /// <summary>
        /// Writes exactly two bytes and doDecode reads the same two, so a field added on one side
        /// only would break the match.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutShort(m_CurCrystal);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_CurCrystal = DataIn.GetShort();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_BuyCrystalSuc();
        }
    }

    /// <summary>
    /// 直播间创建成功
    /// </summary>
    public class GameMsg_S2C_CreateLiveRoomSuc : GameMsgBase
    {
        /// <summary>
        /// Preallocated so doDecode can fill it in place; its layout is RoomWholeInfo's.
        /// </summary>
        public RoomWholeInfo m_RoomInfo = new RoomWholeInfo();

        public GameMsg_S2C_CreateLiveRoomSuc() : base((ushort)CMD.CMD_CREATE_LIVEROOM_SUCC)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            m_RoomInfo.doEncode(DataOut);
            return true;
        }

        /// <summary>
        /// The entire body is the room record, so any change to RoomWholeInfo's layout changes this
        /// message too.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_RoomInfo.doDecode(DataIn);
            return true;
        }

        /// <summary>
        /// Each call returns a new message with its own new RoomWholeInfo, so two decoded replies
        /// never share a room object.
        /// </summary>
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_CreateLiveRoomSuc();
        }
    }

    /// <summary>
    /// 创建房间失败
    /// </summary>
    public class GameMsg_S2C_CreateRoomFail : GameMsgBase
    {
        /// <summary>
        /// Error text; the id for this failure is given as a number.
        /// </summary>
        public string m_strError = string.Empty;

        public GameMsg_S2C_CreateRoomFail() : base(5127)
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
            return new GameMsg_S2C_CreateRoomFail();
        }
    }

    /// <summary>
    /// 创建房间成功
    /// </summary>
    public class GameMsg_S2C_CreateRoomSuc : GameMsgBase
    {
        /// <summary>
        /// Filled in place by RoomWholeInfo.doDecode; it is the same record the live-room and
        /// encounter success replies carry.
        /// </summary>
        public RoomWholeInfo m_RoomInfo = new RoomWholeInfo();

        public GameMsg_S2C_CreateRoomSuc() : base((ushort)CMD.CMD_CREATE_ROOM_SUCC)
        {
        }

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
            return new GameMsg_S2C_CreateRoomSuc();
        }
    }

    /// <summary>
    /// 水晶恢复：当前水晶数和下次恢复的倒计时（秒）
    /// </summary>
    public class GameMsg_S2C_CrystalRecover : GameMsgBase
    {
        /// <summary>
        /// Current crystal count, written as a short before the countdown.
        /// </summary>
        public short m_CurCrystal = 0;
        /// <summary>
        /// Seconds until the next recovery, as a four-byte float. For 3 crystals and 120.5 seconds
        /// the body is the short 3 followed by the float 120.5.
        /// </summary>
        public float m_Countdown = 0f;

        public GameMsg_S2C_CrystalRecover() : base((ushort)GameMsgType.MSG_S2C_CrystalRecover)
        {
        }

        /// <summary>
        /// Writes the count first and then the countdown; doDecode reads them in that same order.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutShort(m_CurCrystal);
            DataOut.PutFloat(m_Countdown);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_CurCrystal = DataIn.GetShort();
            m_Countdown = DataIn.GetFloat();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_CrystalRecover();
        }
    }

    /// <summary>
    /// 进入房间失败
    /// </summary>
    public class GameMsg_S2C_EnterRoomFail : GameMsgBase
    {
        /// <summary>
        /// Error text for a failed room entry.
        /// </summary>
        public string m_strError = string.Empty;

        public GameMsg_S2C_EnterRoomFail() : base(5131)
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
            return new GameMsg_S2C_EnterRoomFail();
        }
    }

    /// <summary>
    /// 进入关卡失败
    /// </summary>
    public class GameMsg_S2C_EnterStageFail : GameMsgBase
    {
        /// <summary>
        /// Error category sent before the text; its values are decided on the server side.
        /// </summary>
        public uint m_ErrorType = 0;
        public string m_strError = string.Empty;

        public GameMsg_S2C_EnterStageFail() : base((ushort)GameMsgType.MSG_S2C_EnterStageFail)
        {
        }

        /// <summary>
        /// Writes the uint category first and then the text, matching the read order in doDecode.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_ErrorType);
            DataOut.PutString(m_strError);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_ErrorType = DataIn.GetUInt();
            m_strError = DataIn.GetPerfixString();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_EnterStageFail();
        }
    }

    /// <summary>
    /// 进入关卡成功：水晶和星尘数，房间，校验串，关卡谱面
    /// </summary>
    public class GameMsg_S2C_EnterStageSuc : GameMsgBase
    {
        /// <summary>
        /// Crystal count comes first on the wire as a short, followed by the int star dust count.
        /// </summary>
        public short m_CurCrystalCount = 0;
        public int m_StarDustCount = 0;
        /// <summary>
        /// Lantern room record decoded in place. Its length depends on LanternRoomInfo's own
        /// layout, so m_strCheckKey starts wherever that record ends.
        /// </summary>
        public LanternRoomInfo m_RoomInfo = new LanternRoomInfo();
        public string m_strCheckKey = string.Empty;
        /// <summary>
        /// Stage bytes written with PutFixLenBytes and read back with GetFixLenBytes; null until
        /// decoded.
        /// </summary>
        public byte[] m_szStage = null;

        public GameMsg_S2C_EnterStageSuc() : base((ushort)GameMsgType.MSG_S2C_EnterStageSuc)
        {
        }

        /// <summary>
        /// Field order is short crystals, int star dust, room record, check string, then the stage
        /// bytes last.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutShort(m_CurCrystalCount);
            DataOut.PutInt(m_StarDustCount);
            m_RoomInfo.doEncode(DataOut);
            DataOut.PutString(m_strCheckKey);
            DataOut.PutFixLenBytes(m_szStage);
            return true;
        }

        /// <summary>
        /// Each read relies on the previous one having consumed the right number of bytes, so a
        /// room layout mismatch would misplace both the check key and the stage data.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_CurCrystalCount = DataIn.GetShort();
            m_StarDustCount = DataIn.GetInt();
            m_RoomInfo.doDecode(DataIn);
            m_strCheckKey = DataIn.GetPerfixString();
            m_szStage = DataIn.GetFixLenBytes();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_EnterStageSuc();
        }
    }

    /// <summary>
    /// 星光之旅基础信息
    /// </summary>
    public class GameMsg_S2C_GetLanternBaseInfoResult : GameMsgBase
    {
        /// <summary>
        /// Star total as a ushort, the first field of the message.
        /// </summary>
        public ushort m_StarCount = 0;
        public int m_StarDustCount = 0;
        public int m_StarDustDemanded = 0;
        public string m_StarDustName = string.Empty;
        /// <summary>
        /// Field names are used as they stand; all three star-dust texts are prefixed strings read
        /// in this order.
        /// </summary>
        public string m_StarDustStroy = string.Empty;
        public string m_StarDustGuide = string.Empty;
        /// <summary>
        /// Current and maximum crystal counts are both shorts, followed by the float countdown.
        /// </summary>
        public short m_CurCrystalCount = 0;
        public short m_MaxCrystalCount = 0;
        public float m_CrystalCountdown = 0f;
        public ushort m_MyRank = 0;
        /// <summary>
        /// Best zone and stage as single bytes, followed later by their display names as strings.
        /// </summary>
        public byte m_MyBestZone = 0;
        public byte m_MyBestStage = 0;
        public string m_MyBestZoneName = string.Empty;
        public string m_MyBestStageName = string.Empty;
        public bool m_HasNewMainStage = false;
        public bool m_HasNewThemedStage = false;
        public string m_strHelpTitle = string.Empty;
        public string m_strHelpContent = string.Empty;
        /// <summary>
        /// Item ids as uints, written as a ushort count followed by each id.
        /// </summary>
        public List<uint> m_StageHelpPropList = new List<uint>();
        public List<LanternStarRewardInfo> m_StarRewardList = new List<LanternStarRewardInfo>();
        public List<LanternPieceInfo> m_ListPiece = new List<LanternPieceInfo>();
        public List<LanternPictureInfo> m_ListTotlePicName = new List<LanternPictureInfo>();
        public List<LanternCrystalTradeInfo> m_CrystalTradeList = new List<LanternCrystalTradeInfo>();
        public List<LanternFriendRank> m_FriendRankList = new List<LanternFriendRank>();

        public GameMsg_S2C_GetLanternBaseInfoResult() : base((ushort)GameMsgType.MSG_S2C_GetLanternBaseInfoResult)
        {
        }

        /// <summary>
        /// Scalars go first in a fixed order, then six counted lists: help props, star rewards,
        /// pieces, pictures, crystal trades and friend ranks. Each list is a ushort count followed
        /// by its elements, and no list may exceed 65535 entries.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_StarCount);
            DataOut.PutInt(m_StarDustCount);
            DataOut.PutInt(m_StarDustDemanded);
            DataOut.PutString(m_StarDustName);
            DataOut.PutString(m_StarDustStroy);
            DataOut.PutString(m_StarDustGuide);
            DataOut.PutShort(m_CurCrystalCount);
            DataOut.PutShort(m_MaxCrystalCount);
            DataOut.PutFloat(m_CrystalCountdown);
            DataOut.PutUShort(m_MyRank);
            DataOut.PutByte(m_MyBestZone);
            DataOut.PutByte(m_MyBestStage);
            DataOut.PutString(m_MyBestZoneName);
            DataOut.PutString(m_MyBestStageName);
            DataOut.PutBool(m_HasNewMainStage);
            DataOut.PutBool(m_HasNewThemedStage);
            DataOut.PutString(m_strHelpTitle);
            DataOut.PutString(m_strHelpContent);
            // Start of the first list; the count cast to ushort has to equal the number of ids
            // written after it.
            DataOut.PutUShort((ushort)m_StageHelpPropList.Count);
            for (int i = 0; i < m_StageHelpPropList.Count; ++i)
            {
                DataOut.PutUInt(m_StageHelpPropList[i]);
            }
            DataOut.PutUShort((ushort)m_StarRewardList.Count);
            for (int i = 0; i < m_StarRewardList.Count; ++i)
            {
                m_StarRewardList[i].DoEncode(DataOut);
            }
            DataOut.PutUShort((ushort)m_ListPiece.Count);
            for (int i = 0; i < m_ListPiece.Count; ++i)
            {
                m_ListPiece[i].DoEncode(DataOut);
            }
            DataOut.PutUShort((ushort)m_ListTotlePicName.Count);
            for (int i = 0; i < m_ListTotlePicName.Count; ++i)
            {
                m_ListTotlePicName[i].DoEncode(DataOut);
            }
            DataOut.PutUShort((ushort)m_CrystalTradeList.Count);
            for (int i = 0; i < m_CrystalTradeList.Count; ++i)
            {
                m_CrystalTradeList[i].DoEncode(DataOut);
            }
            DataOut.PutUShort((ushort)m_FriendRankList.Count);
            for (int i = 0; i < m_FriendRankList.Count; ++i)
            {
                m_FriendRankList[i].DoEncode(DataOut);
            }
            return true;
        }

        /// <summary>
        /// Mirrors doEncode step by step, clearing every list and rebuilding it from its wire
        /// count. For counts 2, 0, 1, 0, 0, 3 the six lists end with 2, 0, 1, 0, 0 and 3 entries,
        /// in that order.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_StarCount = DataIn.GetUShort();
            m_StarDustCount = DataIn.GetInt();
            m_StarDustDemanded = DataIn.GetInt();
            m_StarDustName = DataIn.GetPerfixString();
            m_StarDustStroy = DataIn.GetPerfixString();
            m_StarDustGuide = DataIn.GetPerfixString();
            m_CurCrystalCount = DataIn.GetShort();
            m_MaxCrystalCount = DataIn.GetShort();
            m_CrystalCountdown = DataIn.GetFloat();
            m_MyRank = DataIn.GetUShort();
            m_MyBestZone = DataIn.GetByte();
            m_MyBestStage = DataIn.GetByte();
            m_MyBestZoneName = DataIn.GetPerfixString();
            m_MyBestStageName = DataIn.GetPerfixString();
            m_HasNewMainStage = DataIn.GetBool();
            m_HasNewThemedStage = DataIn.GetBool();
            m_strHelpTitle = DataIn.GetPerfixString();
            m_strHelpContent = DataIn.GetPerfixString();
            // A zero count leaves the list empty and moves straight on to the next count.
            ushort nStageHelpPropListCount = DataIn.GetUShort();
            m_StageHelpPropList.Clear();
            for (int i = 0; i < nStageHelpPropListCount; ++i)
            {
                m_StageHelpPropList.Add(DataIn.GetUInt());
            }
            ushort nStarRewardListCount = DataIn.GetUShort();
            m_StarRewardList.Clear();
            for (int i = 0; i < nStarRewardListCount; ++i)
            {
                // A new element is created for each entry, because each DoDecode fills the element
                // it is called on.
                LanternStarRewardInfo item = new LanternStarRewardInfo();
                item.DoDecode(DataIn);
                m_StarRewardList.Add(item);
            }
            ushort nListPieceCount = DataIn.GetUShort();
            m_ListPiece.Clear();
            for (int i = 0; i < nListPieceCount; ++i)
            {
                LanternPieceInfo item = new LanternPieceInfo();
                item.DoDecode(DataIn);
                m_ListPiece.Add(item);
            }
            ushort nListTotlePicNameCount = DataIn.GetUShort();
            m_ListTotlePicName.Clear();
            for (int i = 0; i < nListTotlePicNameCount; ++i)
            {
                LanternPictureInfo item = new LanternPictureInfo();
                item.DoDecode(DataIn);
                m_ListTotlePicName.Add(item);
            }
            ushort nCrystalTradeListCount = DataIn.GetUShort();
            m_CrystalTradeList.Clear();
            for (int i = 0; i < nCrystalTradeListCount; ++i)
            {
                LanternCrystalTradeInfo item = new LanternCrystalTradeInfo();
                item.DoDecode(DataIn);
                m_CrystalTradeList.Add(item);
            }
            ushort nFriendRankListCount = DataIn.GetUShort();
            m_FriendRankList.Clear();
            for (int i = 0; i < nFriendRankListCount; ++i)
            {
                LanternFriendRank item = new LanternFriendRank();
                item.DoDecode(DataIn);
                m_FriendRankList.Add(item);
            }
            return true;
        }

        /// <summary>
        /// Returns a message whose lists are all empty until doDecode runs.
        /// </summary>
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetLanternBaseInfoResult();
        }
    }

    /// <summary>
    /// 好友的星光邀请
    /// </summary>
    public class GameMsg_S2C_GetLanternRequest : GameMsgBase
    {
        /// <summary>
        /// Inviter's role id, the first field on the wire.
        /// </summary>
        public uint m_InviterId = 0;
        public string m_InviterName = string.Empty;
        public bool m_IsVIP = false;
        public ushort m_VIPLevel = 0;
        public string m_ZoneName = string.Empty;
        public bool m_IsMainStage = false;
        public byte m_ZoneIndex = 0;
        public byte m_StageIndex = 0;

        public GameMsg_S2C_GetLanternRequest() : base((ushort)CMD.CMD_GET_LANTERN_REQUEST)
        {
        }

        /// <summary>
        /// Order is uint id, name, bool VIP flag, ushort VIP level, zone name, bool main-stage
        /// flag, then the zone and stage indexes as single bytes.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_InviterId);
            DataOut.PutString(m_InviterName);
            DataOut.PutBool(m_IsVIP);
            DataOut.PutUShort(m_VIPLevel);
            DataOut.PutString(m_ZoneName);
            DataOut.PutBool(m_IsMainStage);
            DataOut.PutByte(m_ZoneIndex);
            DataOut.PutByte(m_StageIndex);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_InviterId = DataIn.GetUInt();
            m_InviterName = DataIn.GetPerfixString();
            m_IsVIP = DataIn.GetBool();
            m_VIPLevel = DataIn.GetUShort();
            m_ZoneName = DataIn.GetPerfixString();
            m_IsMainStage = DataIn.GetBool();
            m_ZoneIndex = DataIn.GetByte();
            m_StageIndex = DataIn.GetByte();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetLanternRequest();
        }
    }

    /// <summary>
    /// 房间列表的一页
    /// </summary>
    public class GameMsg_S2C_GetRoomListRes : GameMsgBase
    {
        /// <summary>
        /// Page number the server returned, read before the total.
        /// </summary>
        public ushort m_nCurPage = 0;
        /// <summary>
        /// Total count as the server reports it; the list below holds only this page's entries.
        /// </summary>
        public ushort m_nTotalCount = 0;
        public List<RoomBriefInfo> m_RoomInfoList = new List<RoomBriefInfo>();

        public GameMsg_S2C_GetRoomListRes() : base(5124)
        {
        }

        /// <summary>
        /// Writes page, total, then the list count and each RoomBriefInfo. For page 2 of 25 with 10
        /// rooms that is 2, 25, 10 and ten records.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_nCurPage);
            DataOut.PutUShort(m_nTotalCount);
            DataOut.PutUShort((ushort)m_RoomInfoList.Count);
            for (int i = 0; i < m_RoomInfoList.Count; ++i)
            {
                m_RoomInfoList[i].doEncode(DataOut);
            }
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nCurPage = DataIn.GetUShort();
            m_nTotalCount = DataIn.GetUShort();
            // Count of this page's entries only; the loop reads exactly that many RoomBriefInfo
            // records.
            ushort nRoomInfoListCount = DataIn.GetUShort();
            m_RoomInfoList.Clear();
            for (int i = 0; i < nRoomInfoListCount; ++i)
            {
                RoomBriefInfo item = new RoomBriefInfo();
                item.doDecode(DataIn);
                m_RoomInfoList.Add(item);
            }
            return true;
        }

        /// <summary>
        /// Returns an instance with an empty room list; decoding fills it.
        /// </summary>
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetRoomListRes();
        }
    }

    /// <summary>
    /// Single error string, with the id taken from GameMsgType.
    /// </summary>
    public class GameMsg_S2C_GetStarRewardFail : GameMsgBase
    {
        public string m_strError = string.Empty;

        public GameMsg_S2C_GetStarRewardFail() : base((ushort)GameMsgType.MSG_S2C_GetStarRewardFail)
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
            return new GameMsg_S2C_GetStarRewardFail();
        }
    }

    /// <summary>
    /// 领取星数宝箱成功
    /// </summary>
    public class GameMsg_S2C_GetStarRewardSuc : GameMsgBase
    {
        /// <summary>
        /// Reward slot index as one byte, sent first.
        /// </summary>
        public byte m_RewardIndex = 0;
        public int m_Money = 0;
        public List<RewardItemElem> m_RewardList = new List<RewardItemElem>();

        public GameMsg_S2C_GetStarRewardSuc() : base((ushort)GameMsgType.MSG_S2C_GetStarRewardSuc)
        {
        }

        /// <summary>
        /// Writes a byte index, an int money value, then a ushort-counted RewardItemElem list.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_RewardIndex);
            DataOut.PutInt(m_Money);
            DataOut.PutUShort((ushort)m_RewardList.Count);
            for (int i = 0; i < m_RewardList.Count; ++i)
            {
                m_RewardList[i].doEncode(DataOut);
            }
            return true;
        }

        /// <summary>
        /// Reads in the same order as doEncode, clearing the reward list before refilling it.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_RewardIndex = DataIn.GetByte();
            m_Money = DataIn.GetInt();
            ushort nRewardListCount = DataIn.GetUShort();
            m_RewardList.Clear();
            for (int i = 0; i < nRewardListCount; ++i)
            {
                RewardItemElem item = new RewardItemElem();
                item.doDecode(DataIn);
                m_RewardList.Add(item);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            // Fresh instance per call, so decoded reward lists are never shared.
            return new GameMsg_S2C_GetStarRewardSuc();
        }
    }

    /// <summary>
    /// 邀请失败
    /// </summary>
    public class GameMsg_S2C_InviteeFail : GameMsgBase
    {
        /// <summary>
        /// Error text for a failed invitation.
        /// </summary>
        public string m_strError = string.Empty;

        public GameMsg_S2C_InviteeFail() : base((ushort)CMD.CMD_INVITEE_FAIL)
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
            return new GameMsg_S2C_InviteeFail();
        }
    }

    /// <summary>
    /// 收到房间邀请
    /// </summary>
    public class GameMsg_S2C_InviteeNotice : GameMsgBase
    {
        /// <summary>
        /// Inviter role id, first on the wire.
        /// </summary>
        public uint m_nInviterId = 0;
        public string m_strInviterName = string.Empty;
        public bool m_bIsVIP = false;
        public ushort m_nVIPLevel = 0;
        /// <summary>
        /// Room id as a uint, sent after the VIP fields.
        /// </summary>
        public uint m_nRoomID = 0;
        public byte m_nSongMode = 0;

        public GameMsg_S2C_InviteeNotice() : base((ushort)CMD.CMD_INVITEE_NOTICE)
        {
        }

        /// <summary>
        /// Order is uint inviter, name, bool VIP flag, ushort VIP level, uint room id, then byte
        /// song mode.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nInviterId);
            DataOut.PutString(m_strInviterName);
            DataOut.PutBool(m_bIsVIP);
            DataOut.PutUShort(m_nVIPLevel);
            DataOut.PutUInt(m_nRoomID);
            DataOut.PutByte(m_nSongMode);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nInviterId = DataIn.GetUInt();
            m_strInviterName = DataIn.GetPerfixString();
            m_bIsVIP = DataIn.GetBool();
            m_nVIPLevel = DataIn.GetUShort();
            m_nRoomID = DataIn.GetUInt();
            m_nSongMode = DataIn.GetByte();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_InviteeNotice();
        }
    }

    /// <summary>
    /// 关卡结束：是否成功、得星、各玩家得分、奖励、目标和碎片
    /// </summary>
    public class GameMsg_S2C_LanternStageEnd : GameMsgBase
    {
        /// <summary>
        /// Pass flag. The star byte and all lists follow it whatever its value, since the layout
        /// never branches on it.
        /// </summary>
        public bool m_IsSuc = false;
        public byte m_Star = 0;
        public uint m_Exp = 0;
        public int m_Money = 0;
        public bool m_HasEndStroy = false;
        public List<LanternStageEndInfo> m_PlayerScore = new List<LanternStageEndInfo>();
        public List<RewardItemElem> m_RewardList = new List<RewardItemElem>();
        public List<LanternTargetInfo> m_TargetInfo = new List<LanternTargetInfo>();
        public List<LanternPieceRewardInfo> m_PieceRewardList = new List<LanternPieceRewardInfo>();

        public GameMsg_S2C_LanternStageEnd() : base((ushort)CMD.CMD_LANTERN_STAGE_END)
        {
        }

        /// <summary>
        /// Five scalars, then four counted lists in fixed order: player scores, rewards, targets
        /// and piece rewards. RewardItemElem uses doEncode while the lantern records use DoEncode.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutBool(m_IsSuc);
            DataOut.PutByte(m_Star);
            DataOut.PutUInt(m_Exp);
            DataOut.PutInt(m_Money);
            DataOut.PutBool(m_HasEndStroy);
            DataOut.PutUShort((ushort)m_PlayerScore.Count);
            for (int i = 0; i < m_PlayerScore.Count; ++i)
            {
                m_PlayerScore[i].DoEncode(DataOut);
            }
            DataOut.PutUShort((ushort)m_RewardList.Count);
            for (int i = 0; i < m_RewardList.Count; ++i)
            {
                m_RewardList[i].doEncode(DataOut);
            }
            DataOut.PutUShort((ushort)m_TargetInfo.Count);
            for (int i = 0; i < m_TargetInfo.Count; ++i)
            {
                m_TargetInfo[i].DoEncode(DataOut);
            }
            DataOut.PutUShort((ushort)m_PieceRewardList.Count);
            for (int i = 0; i < m_PieceRewardList.Count; ++i)
            {
                m_PieceRewardList[i].DoEncode(DataOut);
            }
            return true;
        }

        /// <summary>
        /// Reads the scalars first, then clears and rebuilds each list from its own count. An empty
        /// player list (count 0) still leaves the next three counts to be read.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_IsSuc = DataIn.GetBool();
            m_Star = DataIn.GetByte();
            m_Exp = DataIn.GetUInt();
            m_Money = DataIn.GetInt();
            m_HasEndStroy = DataIn.GetBool();
            // Count of the per-player score records that follow.
            ushort nPlayerScoreCount = DataIn.GetUShort();
            m_PlayerScore.Clear();
            for (int i = 0; i < nPlayerScoreCount; ++i)
            {
                LanternStageEndInfo item = new LanternStageEndInfo();
                item.DoDecode(DataIn);
                m_PlayerScore.Add(item);
            }
            ushort nRewardListCount = DataIn.GetUShort();
            m_RewardList.Clear();
            for (int i = 0; i < nRewardListCount; ++i)
            {
                RewardItemElem item = new RewardItemElem();
                item.doDecode(DataIn);
                m_RewardList.Add(item);
            }
            ushort nTargetInfoCount = DataIn.GetUShort();
            m_TargetInfo.Clear();
            for (int i = 0; i < nTargetInfoCount; ++i)
            {
                LanternTargetInfo item = new LanternTargetInfo();
                item.DoDecode(DataIn);
                m_TargetInfo.Add(item);
            }
            ushort nPieceRewardListCount = DataIn.GetUShort();
            m_PieceRewardList.Clear();
            for (int i = 0; i < nPieceRewardListCount; ++i)
            {
                LanternPieceRewardInfo item = new LanternPieceRewardInfo();
                item.DoDecode(DataIn);
                m_PieceRewardList.Add(item);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_LanternStageEnd();
        }
    }

    /// <summary>
    /// No fields and no overrides; only the id identifies this message.
    /// </summary>
    public class GameMsg_S2C_LiveRoomPrepareAudition : GameMsgBase
    {
        public GameMsg_S2C_LiveRoomPrepareAudition() : base(7724)
        {
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_LiveRoomPrepareAudition();
        }
    }

    /// <summary>
    /// 匹配成功，准备开始：房间、场景、歌曲、模式、难度、校验串和谱面
    /// </summary>
    public class GameMsg_S2C_PrepareMatch : GameMsgBase
    {
        /// <summary>
        /// Room record, first on the wire and decoded in place.
        /// </summary>
        public RoomWholeInfo m_RoomInfo = new RoomWholeInfo();
        public byte m_nPlayScene = 0;
        /// <summary>
        /// Music id as a signed short, unlike the byte-sized scene, mode and level.
        /// </summary>
        public short m_nPlayMusic = 0;
        public byte m_nPlayMode = 0;
        public byte m_nPlayLevel = 0;
        public string m_strCheckKey = string.Empty;
        public byte[] m_szStage = null;

        public GameMsg_S2C_PrepareMatch() : base(5134)
        {
        }

        /// <summary>
        /// Writes the room record, scene byte, music short, mode and level bytes, check string,
        /// then the stage bytes last.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            m_RoomInfo.doEncode(DataOut);
            DataOut.PutByte(m_nPlayScene);
            DataOut.PutShort(m_nPlayMusic);
            DataOut.PutByte(m_nPlayMode);
            DataOut.PutByte(m_nPlayLevel);
            DataOut.PutString(m_strCheckKey);
            DataOut.PutFixLenBytes(m_szStage);
            return true;
        }

        /// <summary>
        /// The fields after the room record can only be read correctly once RoomWholeInfo.doDecode
        /// has consumed exactly its own bytes.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_RoomInfo.doDecode(DataIn);
            m_nPlayScene = DataIn.GetByte();
            m_nPlayMusic = DataIn.GetShort();
            m_nPlayMode = DataIn.GetByte();
            m_nPlayLevel = DataIn.GetByte();
            m_strCheckKey = DataIn.GetPerfixString();
            m_szStage = DataIn.GetFixLenBytes();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            // New instance with its own empty room and a null stage array until decoding.
            return new GameMsg_S2C_PrepareMatch();
        }
    }

    /// <summary>
    /// 好友邀请信息：剩余邀请次数和不可邀请的好友
    /// </summary>
    public class GameMsg_S2C_RefreshFriendInviteInfo : GameMsgBase
    {
        /// <summary>
        /// Signed count of remaining invites, sent before the id list.
        /// </summary>
        public int m_nInviteCount = 0;
        /// <summary>
        /// Friend role ids as uints.
        /// </summary>
        public List<uint> m_ListInvalidFriendID = new List<uint>();

        public GameMsg_S2C_RefreshFriendInviteInfo() : base((ushort)CMD.CMD_GET_INVITE_PLAYER_LIST_SUC)
        {
        }

        /// <summary>
        /// Writes an int invite count, a ushort list length, then each id. For 3 invites and ids 10
        /// and 20 that is 3, 2, 10, 20.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutInt(m_nInviteCount);
            DataOut.PutUShort((ushort)m_ListInvalidFriendID.Count);
            for (int i = 0; i < m_ListInvalidFriendID.Count; ++i)
            {
                DataOut.PutUInt(m_ListInvalidFriendID[i]);
            }
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nInviteCount = DataIn.GetInt();
            ushort nListInvalidFriendIDCount = DataIn.GetUShort();
            m_ListInvalidFriendID.Clear();
            for (int i = 0; i < nListInvalidFriendIDCount; ++i)
            {
                m_ListInvalidFriendID.Add(DataIn.GetUInt());
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RefreshFriendInviteInfo();
        }
    }

    /// <summary>
    /// 我的星光排名
    /// </summary>
    public class GameMsg_S2C_RefreshMyLanternRank : GameMsgBase
    {
        /// <summary>
        /// Rank as a ushort, then best zone and stage as single bytes.
        /// </summary>
        public ushort m_MyRank = 0;
        public byte m_MyBestZone = 0;
        public byte m_MyBestStage = 0;

        public GameMsg_S2C_RefreshMyLanternRank() : base((ushort)CMD.CMD_REFRESH_MY_LANTERN_RANK)
        {
        }

        /// <summary>
        /// Four bytes in all: two for the rank and one each for zone and stage.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_MyRank);
            DataOut.PutByte(m_MyBestZone);
            DataOut.PutByte(m_MyBestStage);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_MyRank = DataIn.GetUShort();
            m_MyBestZone = DataIn.GetByte();
            m_MyBestStage = DataIn.GetByte();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RefreshMyLanternRank();
        }
    }

    /// <summary>
    /// 星光排行
    /// </summary>
    public class GameMsg_S2C_RequestLanternRankListRes : GameMsgBase
    {
        /// <summary>
        /// Same three leading fields as GameMsg_S2C_RefreshMyLanternRank, followed by two names and
        /// a friend list.
        /// </summary>
        public ushort m_MyRank = 0;
        public byte m_MyBestZone = 0;
        public byte m_MyBestStage = 0;
        public string m_MyBestZoneName = string.Empty;
        public string m_MyBestStageName = string.Empty;
        public List<LanternFriendRank> m_FriendRankList = new List<LanternFriendRank>();

        public GameMsg_S2C_RequestLanternRankListRes() : base(8214)
        {
        }

        /// <summary>
        /// Writes rank, zone, stage, two name strings, then a ushort count and each
        /// LanternFriendRank.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_MyRank);
            DataOut.PutByte(m_MyBestZone);
            DataOut.PutByte(m_MyBestStage);
            DataOut.PutString(m_MyBestZoneName);
            DataOut.PutString(m_MyBestStageName);
            DataOut.PutUShort((ushort)m_FriendRankList.Count);
            for (int i = 0; i < m_FriendRankList.Count; ++i)
            {
                m_FriendRankList[i].DoEncode(DataOut);
            }
            return true;
        }

        /// <summary>
        /// Reads the scalars, then clears and rebuilds the friend list from its wire count; zero
        /// leaves it empty.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_MyRank = DataIn.GetUShort();
            m_MyBestZone = DataIn.GetByte();
            m_MyBestStage = DataIn.GetByte();
            m_MyBestZoneName = DataIn.GetPerfixString();
            m_MyBestStageName = DataIn.GetPerfixString();
            ushort nFriendRankListCount = DataIn.GetUShort();
            m_FriendRankList.Clear();
            for (int i = 0; i < nFriendRankListCount; ++i)
            {
                LanternFriendRank item = new LanternFriendRank();
                item.DoDecode(DataIn);
                m_FriendRankList.Add(item);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RequestLanternRankListRes();
        }
    }

    /// <summary>
    /// 剧情请求失败
    /// </summary>
    public class GameMsg_S2C_RequestLanternStoryFail : GameMsgBase
    {
        /// <summary>
        /// Story type byte, sent before the error text.
        /// </summary>
        public byte m_StoryType = 0;
        public string m_strError = string.Empty;

        public GameMsg_S2C_RequestLanternStoryFail() : base((ushort)GameMsgType.MSG_S2C_RequestLanternStoryFail)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_StoryType);
            DataOut.PutString(m_strError);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_StoryType = DataIn.GetByte();
            m_strError = DataIn.GetPerfixString();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RequestLanternStoryFail();
        }
    }

    /// <summary>
    /// 剧情：类型、区域、关卡、出场 NPC 和台词
    /// </summary>
    public class GameMsg_S2C_RequestLanternStoryRes : GameMsgBase
    {
        /// <summary>
        /// Story type, zone id and stage id, one byte each.
        /// </summary>
        public byte m_StoryType = 0;
        public byte m_ZoneID = 0;
        public byte m_StageID = 0;
        /// <summary>
        /// NPC ids as single bytes, carried as a counted list.
        /// </summary>
        public List<byte> m_NpcList = new List<byte>();
        public List<LanternStroyInfo> m_LineList = new List<LanternStroyInfo>();

        public GameMsg_S2C_RequestLanternStoryRes() : base((ushort)GameMsgType.MSG_S2C_RequestLanternStoryRes)
        {
        }

        /// <summary>
        /// Writes three bytes, then the NPC list as a ushort count plus one byte each, then the
        /// line list of LanternStroyInfo records.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_StoryType);
            DataOut.PutByte(m_ZoneID);
            DataOut.PutByte(m_StageID);
            DataOut.PutUShort((ushort)m_NpcList.Count);
            for (int i = 0; i < m_NpcList.Count; ++i)
            {
                DataOut.PutByte(m_NpcList[i]);
            }
            DataOut.PutUShort((ushort)m_LineList.Count);
            for (int i = 0; i < m_LineList.Count; ++i)
            {
                m_LineList[i].DoEncode(DataOut);
            }
            return true;
        }

        /// <summary>
        /// For two NPCs and three lines the reads are three bytes, count 2, two bytes, count 3,
        /// then three records.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_StoryType = DataIn.GetByte();
            m_ZoneID = DataIn.GetByte();
            m_StageID = DataIn.GetByte();
            ushort nNpcListCount = DataIn.GetUShort();
            m_NpcList.Clear();
            for (int i = 0; i < nNpcListCount; ++i)
            {
                m_NpcList.Add(DataIn.GetByte());
            }
            ushort nLineListCount = DataIn.GetUShort();
            m_LineList.Clear();
            for (int i = 0; i < nLineListCount; ++i)
            {
                LanternStroyInfo item = new LanternStroyInfo();
                item.DoDecode(DataIn);
                m_LineList.Add(item);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            // Returns an instance with empty NPC and line lists.
            return new GameMsg_S2C_RequestLanternStoryRes();
        }
    }

    /// <summary>
    /// 主线区域列表
    /// </summary>
    public class GameMsg_S2C_RequestMainStageListRes : GameMsgBase
    {
        /// <summary>
        /// Picture records for the main zones, sent before the zone list.
        /// </summary>
        public List<LanternPictureInfo> m_MainPicNameList = new List<LanternPictureInfo>();
        public List<LanternInstanceZoneBriefInfo> m_MainStageList = new List<LanternInstanceZoneBriefInfo>();

        public GameMsg_S2C_RequestMainStageListRes() : base((ushort)GameMsgType.MSG_S2C_RequestMainStageListRes)
        {
        }

        /// <summary>
        /// Two counted lists back to back: pictures, then zone summaries.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort((ushort)m_MainPicNameList.Count);
            for (int i = 0; i < m_MainPicNameList.Count; ++i)
            {
                m_MainPicNameList[i].DoEncode(DataOut);
            }
            DataOut.PutUShort((ushort)m_MainStageList.Count);
            for (int i = 0; i < m_MainStageList.Count; ++i)
            {
                m_MainStageList[i].DoEncode(DataOut);
            }
            return true;
        }

        /// <summary>
        /// Clears and refills each list from its own count, in the same order as encoding.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            ushort nMainPicNameListCount = DataIn.GetUShort();
            m_MainPicNameList.Clear();
            for (int i = 0; i < nMainPicNameListCount; ++i)
            {
                LanternPictureInfo item = new LanternPictureInfo();
                item.DoDecode(DataIn);
                m_MainPicNameList.Add(item);
            }
            ushort nMainStageListCount = DataIn.GetUShort();
            m_MainStageList.Clear();
            for (int i = 0; i < nMainStageListCount; ++i)
            {
                LanternInstanceZoneBriefInfo item = new LanternInstanceZoneBriefInfo();
                item.DoDecode(DataIn);
                m_MainStageList.Add(item);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RequestMainStageListRes();
        }
    }

    /// <summary>
    /// 主题区域列表
    /// </summary>
    public class GameMsg_S2C_RequestThemedStageListRes : GameMsgBase
    {
        /// <summary>
        /// Picture records for themed zones, in the same shape as the main-stage reply.
        /// </summary>
        public List<LanternPictureInfo> m_ThemedPicNameList = new List<LanternPictureInfo>();
        public List<LanternInstanceZoneBriefInfo> m_ThemedStageList = new List<LanternInstanceZoneBriefInfo>();

        public GameMsg_S2C_RequestThemedStageListRes() : base((ushort)GameMsgType.MSG_S2C_RequestThemedStageListRes)
        {
        }

        /// <summary>
        /// Same layout as the main-stage list reply: the picture list, then the zone list.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort((ushort)m_ThemedPicNameList.Count);
            for (int i = 0; i < m_ThemedPicNameList.Count; ++i)
            {
                m_ThemedPicNameList[i].DoEncode(DataOut);
            }
            DataOut.PutUShort((ushort)m_ThemedStageList.Count);
            for (int i = 0; i < m_ThemedStageList.Count; ++i)
            {
                m_ThemedStageList[i].DoEncode(DataOut);
            }
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            ushort nThemedPicNameListCount = DataIn.GetUShort();
            m_ThemedPicNameList.Clear();
            for (int i = 0; i < nThemedPicNameListCount; ++i)
            {
                LanternPictureInfo item = new LanternPictureInfo();
                item.DoDecode(DataIn);
                m_ThemedPicNameList.Add(item);
            }
            ushort nThemedStageListCount = DataIn.GetUShort();
            m_ThemedStageList.Clear();
            for (int i = 0; i < nThemedStageListCount; ++i)
            {
                LanternInstanceZoneBriefInfo item = new LanternInstanceZoneBriefInfo();
                item.DoDecode(DataIn);
                m_ThemedStageList.Add(item);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RequestThemedStageListRes();
        }
    }

    /// <summary>
    /// 进入该房间需要密码
    /// </summary>
    public class GameMsg_S2C_RoomRequriePwd : GameMsgBase
    {
        /// <summary>
        /// Id of the room whose entry needs a password.
        /// </summary>
        public uint m_nRoomID = 0;

        public GameMsg_S2C_RoomRequriePwd() : base(5129)
        {
        }

        /// <summary>
        /// The body is just the uint room id, four bytes.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nRoomID);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nRoomID = DataIn.GetUInt();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RoomRequriePwd();
        }
    }

    public class GameMsg_S2C_RubLanternFail : GameMsgBase
    {
        /// <summary>
        /// Error text for a failed rub.
        /// </summary>
        public string m_strError = string.Empty;

        public GameMsg_S2C_RubLanternFail() : base((ushort)GameMsgType.MSG_S2C_RubLanternFail)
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
            return new GameMsg_S2C_RubLanternFail();
        }
    }

    /// <summary>
    /// 擦灯成功：剩余星尘和奖励
    /// </summary>
    public class GameMsg_S2C_RubLanternSuc : GameMsgBase
    {
        /// <summary>
        /// Star dust left after the rub, the first field on the wire.
        /// </summary>
        public int m_StarDustRemain = 0;
        public int m_Money = 0;
        public List<RewardItemElem> m_RewardList = new List<RewardItemElem>();

        public GameMsg_S2C_RubLanternSuc() : base((ushort)GameMsgType.MSG_S2C_RubLanternSuc)
        {
        }

        /// <summary>
        /// Writes two ints, then a counted RewardItemElem list. For 40 dust left, 100 money and one
        /// item that is 40, 100, 1 and one item record.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutInt(m_StarDustRemain);
            DataOut.PutInt(m_Money);
            DataOut.PutUShort((ushort)m_RewardList.Count);
            for (int i = 0; i < m_RewardList.Count; ++i)
            {
                m_RewardList[i].doEncode(DataOut);
            }
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_StarDustRemain = DataIn.GetInt();
            m_Money = DataIn.GetInt();
            ushort nRewardListCount = DataIn.GetUShort();
            m_RewardList.Clear();
            for (int i = 0; i < nRewardListCount; ++i)
            {
                RewardItemElem item = new RewardItemElem();
                item.doDecode(DataIn);
                m_RewardList.Add(item);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RubLanternSuc();
        }
    }

    /// <summary>
    /// 区域信息
    /// </summary>
    public class GameMsg_S2C_SendInstanceZoneInfo : GameMsgBase
    {
        /// <summary>
        /// Zone record decoded in place; the whole body is its layout.
        /// </summary>
        public LanternInstanceZoneCompleteInfo m_ZoneInfo = new LanternInstanceZoneCompleteInfo();

        public GameMsg_S2C_SendInstanceZoneInfo() : base((ushort)GameMsgType.MSG_S2C_SendInstanceZoneInfo)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            m_ZoneInfo.DoEncode(DataOut);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_ZoneInfo.DoDecode(DataIn);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_SendInstanceZoneInfo();
        }
    }

    public class GameMsg_S2C_SendInstanceZoneInfoFail : GameMsgBase
    {
        /// <summary>
        /// Error text.
        /// </summary>
        public string m_strError = string.Empty;

        public GameMsg_S2C_SendInstanceZoneInfoFail() : base((ushort)GameMsgType.MSG_S2C_SendInstanceZoneInfoFail)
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
            return new GameMsg_S2C_SendInstanceZoneInfoFail();
        }
    }

    /// <summary>
    /// 关卡信息
    /// </summary>
    public class GameMsg_S2C_SendZoneStageInfo : GameMsgBase
    {
        /// <summary>
        /// Stage record decoded in place; it makes up the whole body.
        /// </summary>
        public LanternZoneStageCompleteInfo m_StageInfo = new LanternZoneStageCompleteInfo();

        public GameMsg_S2C_SendZoneStageInfo() : base((ushort)GameMsgType.MSG_S2C_SendZoneStageInfo)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            m_StageInfo.DoEncode(DataOut);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_StageInfo.DoDecode(DataIn);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_SendZoneStageInfo();
        }
    }

    public class GameMsg_S2C_SendZoneStageInfoFail : GameMsgBase
    {
        /// <summary>
        /// Error text.
        /// </summary>
        public string m_strError = string.Empty;

        public GameMsg_S2C_SendZoneStageInfoFail() : base((ushort)GameMsgType.MSG_S2C_SendZoneStageInfoFail)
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
            return new GameMsg_S2C_SendZoneStageInfoFail();
        }
    }

    public class GameMsg_S2C_SkipStageFail : GameMsgBase
    {
        public string m_strError = string.Empty;

        /// <summary>
        /// The id comes from GameMsgType.MSG_S2C_UpLanternStageFail; decoding is tied to that id,
        /// not to the class name.
        /// </summary>
        public GameMsg_S2C_SkipStageFail() : base((ushort)GameMsgType.MSG_S2C_UpLanternStageFail)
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
            return new GameMsg_S2C_SkipStageFail();
        }
    }

    /// <summary>
    /// 一键过关成功：总星数、本关星数和新开启的区域与关卡
    /// </summary>
    public class GameMsg_S2C_SkipStageSuc : GameMsgBase
    {
        /// <summary>
        /// Total stars as a ushort, then stars for this stage and the newly opened zone and stage
        /// as single bytes.
        /// </summary>
        public ushort m_AllStar = 0;
        public byte m_CurStar = 0;
        public byte m_NewActivedZone = 0;
        public byte m_NewActivedStage = 0;

        public GameMsg_S2C_SkipStageSuc() : base((ushort)CMD.CMD_SKIP_STAGE_SUC)
        {
        }

        /// <summary>
        /// Five bytes in all: the ushort total, then three single bytes.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_AllStar);
            DataOut.PutByte(m_CurStar);
            DataOut.PutByte(m_NewActivedZone);
            DataOut.PutByte(m_NewActivedStage);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_AllStar = DataIn.GetUShort();
            m_CurStar = DataIn.GetByte();
            m_NewActivedZone = DataIn.GetByte();
            m_NewActivedStage = DataIn.GetByte();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            // New instance with all counts at zero until decoded.
            return new GameMsg_S2C_SkipStageSuc();
        }
    }

    /// <summary>
    /// 房间列表中的一个房间
    /// </summary>
    public class RoomBriefInfo
    {
        /// <summary>
        /// Room id, the first field of the record.
        /// </summary>
        public uint m_nRoomID = 0;
        public string m_strRoomName = string.Empty;
        public bool m_bHasPwd = false;
        public byte m_nRoomState = 0;
        public byte m_nRoomColor = 0;
        public byte m_nSceneID = 0;
        public short m_nMusicID = 0;
        public byte m_nMode = 0;
        public byte m_nLevel = 0;
        public byte m_nPlayerCount = 0;

        /// <summary>
        /// Writes ten fields in fixed order. The name string is the only variable-length part;
        /// RoomBriefInfo has no list of its own.
        /// </summary>
        public void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nRoomID);
            DataOut.PutString(m_strRoomName);
            DataOut.PutBool(m_bHasPwd);
            DataOut.PutByte(m_nRoomState);
            DataOut.PutByte(m_nRoomColor);
            DataOut.PutByte(m_nSceneID);
            DataOut.PutShort(m_nMusicID);
            DataOut.PutByte(m_nMode);
            DataOut.PutByte(m_nLevel);
            DataOut.PutByte(m_nPlayerCount);
        }

        /// <summary>
        /// Reads the fields in the order doEncode writes them; GameMsg_S2C_GetRoomListRes calls
        /// this once per listed room.
        /// </summary>
        public void doDecode(NetReadBuffer DataIn)
        {
            m_nRoomID = DataIn.GetUInt();
            m_strRoomName = DataIn.GetPerfixString();
            m_bHasPwd = DataIn.GetBool();
            m_nRoomState = DataIn.GetByte();
            m_nRoomColor = DataIn.GetByte();
            m_nSceneID = DataIn.GetByte();
            m_nMusicID = DataIn.GetShort();
            m_nMode = DataIn.GetByte();
            m_nLevel = DataIn.GetByte();
            m_nPlayerCount = DataIn.GetByte();
        }
    }

    /// <summary>
    /// 房间的全部信息：自己的位置、房间设置和房间里的舞者与观众
    /// </summary>
    public class RoomWholeInfo
    {
        public uint m_nRoomID = 0;
        public string m_strRoomName = string.Empty;
        /// <summary>
        /// Room password as a string, sent after the name and before the has-password flag.
        /// </summary>
        public string m_strRoomPwd = string.Empty;
        public bool m_bHasPwd = false;
        public byte m_nRoomType = 0;
        public byte m_nRoomColor = 0;
        public byte m_nSceneID = 0;
        public short m_nMusicID = 0;
        public byte m_nMode = 0;
        public byte m_nLevel = 0;
        public byte m_nTeamMode = 0;
        /// <summary>
        /// Own room type and position, followed by the host flag.
        /// </summary>
        public byte m_nSelfRoomType = 0;
        public byte m_nSelfRoomPos = 0;
        public bool m_bIsHost = false;
        /// <summary>
        /// One byte per dancer slot, carried as a counted list.
        /// </summary>
        public List<byte> m_DancerPosState = new List<byte>();
        public List<RoomPlayerInfo> m_Dancers = new List<RoomPlayerInfo>();
        public List<RoomPlayerInfo> m_Audiences = new List<RoomPlayerInfo>();

        /// <summary>
        /// Writes fourteen fixed fields, then three counted lists in order: slot states, dancers
        /// and audience. The lists are written independently, so their counts need not agree.
        /// </summary>
        public void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nRoomID);
            DataOut.PutString(m_strRoomName);
            DataOut.PutString(m_strRoomPwd);
            DataOut.PutBool(m_bHasPwd);
            DataOut.PutByte(m_nRoomType);
            DataOut.PutByte(m_nRoomColor);
            DataOut.PutByte(m_nSceneID);
            DataOut.PutShort(m_nMusicID);
            DataOut.PutByte(m_nMode);
            DataOut.PutByte(m_nLevel);
            DataOut.PutByte(m_nTeamMode);
            DataOut.PutByte(m_nSelfRoomType);
            DataOut.PutByte(m_nSelfRoomPos);
            DataOut.PutBool(m_bIsHost);
            // Slot-state count; like the other counts, it must not exceed 65535.
            DataOut.PutUShort((ushort)m_DancerPosState.Count);
            for (int i = 0; i < m_DancerPosState.Count; ++i)
            {
                DataOut.PutByte(m_DancerPosState[i]);
            }
            DataOut.PutUShort((ushort)m_Dancers.Count);
            for (int i = 0; i < m_Dancers.Count; ++i)
            {
                m_Dancers[i].doEncode(DataOut);
            }
            DataOut.PutUShort((ushort)m_Audiences.Count);
            for (int i = 0; i < m_Audiences.Count; ++i)
            {
                m_Audiences[i].doEncode(DataOut);
            }
        }

        /// <summary>
        /// Reads the scalars in encode order, then clears and rebuilds each list from its count.
        /// For counts 6, 2, 0 the room ends with six slot bytes, two dancers and no audience.
        /// </summary>
        public void doDecode(NetReadBuffer DataIn)
        {
            m_nRoomID = DataIn.GetUInt();
            m_strRoomName = DataIn.GetPerfixString();
            m_strRoomPwd = DataIn.GetPerfixString();
            m_bHasPwd = DataIn.GetBool();
            m_nRoomType = DataIn.GetByte();
            m_nRoomColor = DataIn.GetByte();
            m_nSceneID = DataIn.GetByte();
            m_nMusicID = DataIn.GetShort();
            m_nMode = DataIn.GetByte();
            m_nLevel = DataIn.GetByte();
            m_nTeamMode = DataIn.GetByte();
            m_nSelfRoomType = DataIn.GetByte();
            m_nSelfRoomPos = DataIn.GetByte();
            m_bIsHost = DataIn.GetBool();
            ushort nDancerPosStateCount = DataIn.GetUShort();
            m_DancerPosState.Clear();
            for (int i = 0; i < nDancerPosStateCount; ++i)
            {
                m_DancerPosState.Add(DataIn.GetByte());
            }
            ushort nDancersCount = DataIn.GetUShort();
            m_Dancers.Clear();
            for (int i = 0; i < nDancersCount; ++i)
            {
                // A new RoomPlayerInfo is created per entry, since each doDecode fills the object
                // it is called on.
                RoomPlayerInfo item = new RoomPlayerInfo();
                item.doDecode(DataIn);
                m_Dancers.Add(item);
            }
            ushort nAudiencesCount = DataIn.GetUShort();
            m_Audiences.Clear();
            for (int i = 0; i < nAudiencesCount; ++i)
            {
                // Audience entries use the same RoomPlayerInfo record as dancers.
                RoomPlayerInfo item = new RoomPlayerInfo();
                item.doDecode(DataIn);
                m_Audiences.Add(item);
            }
        }
    }
}

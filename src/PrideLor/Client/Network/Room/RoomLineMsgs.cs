/*
 * Defines the room and live-room network messages. Each class derives from GameMsgBase, passes its
 * id from Room_MsgType_Line to the base constructor, and reads or writes its fields in a fixed
 * order through NetReadBuffer and NetWriteBuffer. Every server-to-client class also has a static
 * CreateMsg that returns a new instance. List messages write a ushort count and then call the
 * element type's own doDecode or doEncode once per entry. Some decoders change what they read
 * (host flags cleared, role type 2 forced, a "GM:" prefix added, rows sorted by place), and some
 * encoders mirror those changes so the reader sees the same shape.
 */
using System;
using System.Collections.Generic;

namespace PrideLor.Client.Network.Room
{
    //VIP直播间排行榜信息
    public class LiveRoomScoreInfo
    {
        /// <summary>
        /// Read with GetPerfixString and written with PutString, so the name travels as a
        /// length-prefixed string in both directions.
        /// </summary>
        public string m_RoleName = string.Empty;
        /// <summary>
        /// GameMsg_S2C_GetLiveRoomScoreListRes orders rows by this byte. List.Sort there is not
        /// stable, so rows sharing a place may come out in either order.
        /// </summary>
        public byte m_Place = 0;        //排名，从1开始
        public byte m_Grade = 0;        //成绩等级(1-5)
        public uint m_Mark = 0;         //分数
        public uint m_Exp = 0;          //经验值
        public Int32 m_PerfectCount = 0;    //获得PERFECT个数
        public Int32 m_CoolCount = 0;       //获得Cool个数
        public Int32 m_GoodCount = 0;       //获得Good个数
        public Int32 m_Bad = 0;             //差个数
        public Int32 m_Miss = 0;            //MISS个数
        public Int32 m_Special = 0;         //特殊个数
        public LiveRoomScoreInfo()
        {
        }

        /// <summary>
        /// Reads one leaderboard row in wire order: name, place and grade as bytes, mark and exp as
        /// uints, then the six hit counts as ints. It always returns true, so the result says
        /// nothing about whether the buffer held enough data.
        /// </summary>
        public bool doDecode(NetReadBuffer DataIn)
        {
            m_RoleName = DataIn.GetPerfixString();
            m_Place = DataIn.GetByte();
            m_Grade = DataIn.GetByte();
            m_Mark = DataIn.GetUInt();
            m_Exp = DataIn.GetUInt();
            m_PerfectCount = DataIn.GetInt();
            m_CoolCount = DataIn.GetInt();
            m_GoodCount = DataIn.GetInt();
            m_Bad = DataIn.GetInt();
            m_Miss = DataIn.GetInt();
            m_Special = DataIn.GetInt();

            return true;
        }
        /// <summary>
        /// Writes in exactly the order doDecode reads. A field added to the row has to go into both
        /// methods at the same position, or every later field and every later row will be misread.
        /// </summary>
        public bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_RoleName);
            DataOut.PutByte(m_Place);
            DataOut.PutByte(m_Grade);
            DataOut.PutUInt(m_Mark);
            DataOut.PutUInt(m_Exp);
            DataOut.PutInt(m_PerfectCount);
            DataOut.PutInt(m_CoolCount);
            DataOut.PutInt(m_GoodCount);
            DataOut.PutInt(m_Bad);
            DataOut.PutInt(m_Miss);
            DataOut.PutInt(m_Special);
            return true;
        }
    }

    //进入直播间舞者
    public class GameMsg_S2C_LiveRoomEnterPlayer : GameMsgBase
    {
        /// <summary>
        /// Created up front so doDecode can fill this object in place.
        /// </summary>
        public RoomPlayerInfo m_PlayerInfo = new RoomPlayerInfo();

        public GameMsg_S2C_LiveRoomEnterPlayer()
            : base((ushort)Room_MsgType_Line.MSG_S2C_LIVEROOM_ENTERPLAYER)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Only role type 3 keeps the host flag it was decoded with and gets "GM:" in front of
            // its name. Every other role type has m_bIsHost forced to false. For example, a type-3
            // player sent as "abc" is stored as "GM:abc".
            m_PlayerInfo.doDecode(DataIn);
            if (m_PlayerInfo.m_nRoleType != 3)
            {
                m_PlayerInfo.m_bIsHost = false;
            }
            else
            {
                m_PlayerInfo.m_strRoleName = "GM:" + m_PlayerInfo.m_strRoleName;
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_LiveRoomEnterPlayer();
        }

        /// <summary>
        /// The player as the reader takes it: an operator's (role type 3) name goes out without the
        /// "GM:" the reader puts in front of it.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // A null m_PlayerInfo is written as a default RoomPlayerInfo instead of failing on the
            // null.
            RoomPlayerInfo info = m_PlayerInfo ?? new RoomPlayerInfo();
            string name = info.m_strRoleName;
            // The prefix is stripped only for role type 3 and only when it is actually there, so a
            // name the reader never prefixed is sent unchanged. For example, "GM:abc" goes out as
            // "abc", and decoding it again gives "GM:abc" back.
            if (info.m_nRoleType == 3 && name != null && name.StartsWith("GM:"))
            {
                // The shared object's name is swapped for the write and restored right after, so
                // callers holding m_PlayerInfo still see the prefixed name.
                info.m_strRoleName = name.Substring(3);
                info.doEncode(DataOut);
                info.m_strRoleName = name;
            }
            else
            {
                info.doEncode(DataOut);
            }
            return true;
        }
    };

    //观众进入直播间
    public class GameMsg_S2C_LiveRoomEnterAudience : GameMsgBase
    {
        /// <summary>
        /// doDecode replaces this object with the one returned by Clone; it does not fill it in
        /// place.
        /// </summary>
        public RoomPlayerInfo m_PlayerInfo = new RoomPlayerInfo();

        public GameMsg_S2C_LiveRoomEnterAudience() : base((ushort)Room_MsgType_Line.MSG_S2C_LIVEROOM_ENTERAUDIENCE)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // The payload uses the audience layout, not the full player layout. It is decoded into
            // RoomAudienceInfo, and Clone turns it into the RoomPlayerInfo that callers use.
            RoomAudienceInfo iAudience = new RoomAudienceInfo();
            iAudience.doDecode(DataIn);
            m_PlayerInfo = iAudience.Clone();
            m_PlayerInfo.m_bIsHost = false;
            // Role type 2 marks the entry as audience, and the host flag is always off.
            // GameMsg_S2C_UpdateLiveRoomDancerSuc applies the same two settings to its audience
            // entries.
            m_PlayerInfo.m_nRoleType = 2;
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_LiveRoomEnterAudience();
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // Goes through RoomAudienceInfo.EncodeFrom so the bytes follow the audience layout the
            // reader expects, not RoomPlayerInfo's own doEncode layout.
            RoomAudienceInfo.EncodeFrom(DataOut, m_PlayerInfo);
            return true;
        }
    };

    //玩家离开直播间操作
    public class GameMsg_C2S_QuitLiveRoom : GameMsgBase
    {
        public byte m_nQuitTo = 0;

        public GameMsg_C2S_QuitLiveRoom() : base((ushort)Room_MsgType_Line.MSG_C2S_LIVEROOM_QUIT)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // The quit target travels as a single byte; the default 0 is sent unless the caller
            // sets it.
            DataOut.PutByte(m_nQuitTo);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nQuitTo = DataIn.GetByte();
            return true;
        }
    };

    //离开直播间成功消息同步
    public class GameMsg_S2C_QuitLiveRoomSuc : GameMsgBase
    {
        /// <summary>
        /// Defaults come from the enums in PrideLor.Client.Common, cast to byte because each of
        /// these goes on the wire as one byte.
        /// </summary>
        public byte m_RoleRoomType = (byte)PrideLor.Client.Common.RoleRoomType.Dancer;
        public byte m_nRolePos = 0;
        public uint m_nRoleID = 0;
        public byte m_nQuitType = (byte)PrideLor.Client.Common.RoomQuitType.Active;
        public byte m_bQuitTo = (byte)PrideLor.Client.Common.RoomQuitTo.World;
        public uint m_nKickRoleID = 0;//该消息如果被用来表示真正的房主退出房间，则值为0，该协议还表示，被踢出房间的角色信息

        public GameMsg_S2C_QuitLiveRoomSuc() : base((ushort)Room_MsgType_Line.MSG_S2C_LIVEROOM_QUITSUC)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Wire order is role room type, position, role id, quit type, quit target, then the
            // kicked role id. doEncode writes the same six fields in the same order.
            m_RoleRoomType = DataIn.GetByte();
            m_nRolePos = DataIn.GetByte();
            m_nRoleID = DataIn.GetUInt();
            m_nQuitType = DataIn.GetByte();
            m_bQuitTo = DataIn.GetByte();
            m_nKickRoleID = DataIn.GetUInt();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_RoleRoomType);
            DataOut.PutByte(m_nRolePos);
            DataOut.PutUInt(m_nRoleID);
            DataOut.PutByte(m_nQuitType);
            DataOut.PutByte(m_bQuitTo);
            DataOut.PutUInt(m_nKickRoleID);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_QuitLiveRoomSuc();
        }
    };

    //关闭直播间
    public class GameMsg_C2S_CloseLiveRoom : GameMsgBase
    {

        /// <summary>
        /// The close request has no payload: both methods read and write nothing, so the message id
        /// alone carries the request.
        /// </summary>
        public GameMsg_C2S_CloseLiveRoom() : base((ushort)Room_MsgType_Line.MSG_C2S_LIVEROOM_CLOSE)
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
    };

    //通知客户端关闭直播间成功
    public class GameMsg_S2C_CloseLiveRoomSuc : GameMsgBase
    {
        /// <summary>
        /// Has no initializer, so it is 0 until doDecode or a caller sets it.
        /// </summary>
        public int m_nCountDownTime;    //倒计时，单位为秒

        public GameMsg_S2C_CloseLiveRoomSuc() : base((ushort)Room_MsgType_Line.MSG_S2C_LIVEROOM_CLOSESUC)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nCountDownTime = DataIn.GetInt();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutInt(m_nCountDownTime);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_CloseLiveRoomSuc();
        }
    };

    //设置使用默认服装标识
    public class GameMsg_C2S_SetDefaultClothState : GameMsgBase
    {
        public bool m_bUseDefaultCloth = false;

        public GameMsg_C2S_SetDefaultClothState() : base((ushort)Room_MsgType_Line.MSG_C2S_SETDEFAULTCLOTH)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // The flag goes out through PutBool, and the server's reply echoes it back in
            // GameMsg_S2C_SetDefaultClothStateRes.
            DataOut.PutBool(m_bUseDefaultCloth);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_bUseDefaultCloth = DataIn.GetBool();
            return true;
        }
    }

    //设置使用默认服装标识返回
    public class GameMsg_S2C_SetDefaultClothStateRes : GameMsgBase
    {
        public bool m_bUseDefaultCloth = false;
        public string m_strError = string.Empty;

        public GameMsg_S2C_SetDefaultClothStateRes() : base((ushort)Room_MsgType_Line.MSG_S2C_SETDEFAULTCLOTHRES)
        {
        }

        /// <summary>
        /// Reads the echoed flag first, then the length-prefixed error string. doEncode writes them
        /// in the same order.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_bUseDefaultCloth = DataIn.GetBool();
            m_strError = DataIn.GetPerfixString();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutBool(m_bUseDefaultCloth);
            DataOut.PutString(m_strError);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_SetDefaultClothStateRes();
        }
    };

    //获取VIP直播间排行榜列表
    public class GameMsg_C2S_GetLiveRoomScoreList : GameMsgBase
    {
        /// <summary>
        /// Page number as a UInt16, so only values 0 to 65535 can be requested.
        /// </summary>
        public UInt16 m_nPage = 0;

        public GameMsg_C2S_GetLiveRoomScoreList() : base((ushort)Room_MsgType_Line.MSG_C2S_LIVEROOM_GETSCORELIST)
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

    //返回客户端VIP直播间排行榜列表
    public class GameMsg_S2C_GetLiveRoomScoreListRes : GameMsgBase
    {
        public UInt16 m_nCurPage = 0;
        public UInt16 m_nTotalCount = 0;
        public List<LiveRoomScoreInfo> mLiveRoomScoreList = new List<LiveRoomScoreInfo>();

        public GameMsg_S2C_GetLiveRoomScoreListRes() : base((ushort)Room_MsgType_Line.MSG_S2C_LIVEROOM_GETSCORELIST_RES)
        {
        }

        /// <summary>
        /// Wire layout is current page, total count, the number of rows in this message, then the
        /// rows. m_nTotalCount is read separately and is not the number of rows decoded here.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nCurPage = DataIn.GetUShort();
            m_nTotalCount = DataIn.GetUShort();
            // Cleared first, so decoding into a reused instance replaces the old rows instead of
            // appending to them.
            mLiveRoomScoreList.Clear();
            ushort nScoreListCount = DataIn.GetUShort();
            for (int i = 0; i < nScoreListCount; i++)
            {
                LiveRoomScoreInfo iInfo = new LiveRoomScoreInfo();
                iInfo.doDecode(DataIn);
                mLiveRoomScoreList.Add(iInfo);
            }

            // Rows are put in ascending place order whatever order they arrived in. For example,
            // places 3, 1, 2 become 1, 2, 3.
            mLiveRoomScoreList.Sort(delegate(LiveRoomScoreInfo a, LiveRoomScoreInfo b)
            {
                return a.m_Place.CompareTo(b.m_Place);
            });

            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetLiveRoomScoreListRes();
        }

        /// <summary>
        /// Rows go out in place order (the order the reader sorts them into).
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_nCurPage);
            DataOut.PutUShort(m_nTotalCount);
            // Builds a new list, so the caller's mLiveRoomScoreList is never reordered. A null
            // entry becomes a default row with place 0, which sorts to the front.
            List<LiveRoomScoreInfo> rows = new List<LiveRoomScoreInfo>();
            if (mLiveRoomScoreList != null)
            {
                foreach (LiveRoomScoreInfo r in mLiveRoomScoreList)
                {
                    rows.Add(r ?? new LiveRoomScoreInfo());
                }
            }
            // Enumerable.OrderBy is stable, so rows sharing a place keep the order they had in the
            // caller's list.
            rows = System.Linq.Enumerable.ToList(System.Linq.Enumerable.OrderBy(rows, r => r.m_Place));
            // The count is cast to ushort to match the reader's GetUShort. It must stay at or
            // below 65535, or the count written will not match the number of rows that follow.
            DataOut.PutUShort((ushort)rows.Count);
            foreach (LiveRoomScoreInfo r in rows)
            {
                r.doEncode(DataOut);
            }
            return true;
        }
    };

    //请求更新VIP直播间舞者
    public class GameMsg_C2S_UpdateLiveRoomDancer : GameMsgBase
    {
        /// <summary>
        /// Four slots, all starting at 0.
        /// </summary>
        public uint[] mDancerRoldId = new uint[4] {0,0,0,0};

        public GameMsg_C2S_UpdateLiveRoomDancer() : base((ushort)Room_MsgType_Line.MSG_C2S_LIVEROOM_UPDATEDANCER)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // Always writes exactly four uints. A null or shorter array is padded with 0, and
            // entries past index 3 are not sent. For example, {7, 8} goes out as 7, 8, 0, 0.
            for (int i = 0; i < 4; i++)
            {
                DataOut.PutUInt(mDancerRoldId != null && i < mDancerRoldId.Length ? mDancerRoldId[i] : 0u);
            }
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // A new array is allocated on each decode, so an array a caller took earlier is not
            // overwritten.
            mDancerRoldId = new uint[4];
            for (int i = 0; i < 4; i++)
            {
                mDancerRoldId[i] = DataIn.GetUInt();
            }
            return true;
        }
    }

    //返回客户端更新VIP直播间结果
    public class GameMsg_S2C_UpdateLiveRoomDancerSuc : GameMsgBase
    {
        public byte mSelfRoomType = 0;
        public List<RoomPlayerInfo> mDancerList = new List<RoomPlayerInfo>();    //!四个舞者
        public bool mIsOperator = false;
        public List<RoomPlayerInfo> mAudienceList = new List<RoomPlayerInfo>();    //!足够多的观众

        public GameMsg_S2C_UpdateLiveRoomDancerSuc() : base((ushort)Room_MsgType_Line.MSG_S2C_LIVEROOM_UPDATEDANCER_RES)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Layout is the caller's own room type byte, the dancer count and dancer records, the
            // operator flag, and then, only when that flag is true, the audience count and
            // audience records.
            mSelfRoomType = DataIn.GetByte();

            mDancerList.Clear();
            ushort nDancerListCount = DataIn.GetUShort();
            for (int i = 0; i < nDancerListCount; i++)
            {
                RoomPlayerInfo iInfo = new RoomPlayerInfo();
                iInfo.doDecode(DataIn);
                // Every dancer has its host flag cleared, whatever was decoded.
                iInfo.m_bIsHost = false;
                mDancerList.Add(iInfo);
            }

            mIsOperator = DataIn.GetBool();
            
            // When the flag is false, no audience data follows and mAudienceList keeps whatever it
            // already held.
            if (mIsOperator)
            {
                mAudienceList.Clear();
                // The dancer-count variable is reused to hold the audience count.
                nDancerListCount = DataIn.GetUShort();
                for (int i = 0; i < nDancerListCount; i++)
                {
                    RoomAudienceInfo iAudience = new RoomAudienceInfo();
                    iAudience.doDecode(DataIn);
                    RoomPlayerInfo iInfo = new RoomPlayerInfo();
                    iInfo = iAudience.Clone();
                    iInfo.m_bIsHost = false;
                    // Audience entries are decoded in the audience layout, turned into
                    // RoomPlayerInfo by Clone, and marked as role type 2 with no host flag, the
                    // same as in GameMsg_S2C_LiveRoomEnterAudience.
                    iInfo.m_nRoleType = 2;
                    mAudienceList.Add(iInfo);
                }
            }

            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_UpdateLiveRoomDancerSuc();
        }

        /// <summary>
        /// The audience list goes out only for an operator, each as an audience entry.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(mSelfRoomType);
            // A null dancer list is written as zero dancers, and a null entry is written as a
            // default RoomPlayerInfo.
            int n = mDancerList == null ? 0 : mDancerList.Count;
            DataOut.PutUShort((ushort)n);
            for (int i = 0; i < n; i++)
            {
                (mDancerList[i] ?? new RoomPlayerInfo()).doEncode(DataOut);
            }
            DataOut.PutBool(mIsOperator);
            // The audience block is written only when mIsOperator is true, matching the condition
            // the reader checks. Each entry goes out in the audience layout through EncodeFrom.
            if (mIsOperator)
            {
                n = mAudienceList == null ? 0 : mAudienceList.Count;
                DataOut.PutUShort((ushort)n);
                for (int i = 0; i < n; i++)
                {
                    RoomAudienceInfo.EncodeFrom(DataOut, mAudienceList[i]);
                }
            }
            return true;
        }
    };

    //直播间设置选手为观众
    public class GameMsg_C2S_SetDancerToAudience : GameMsgBase
    {
        public uint mDancerRoldId = 0;

        public GameMsg_C2S_SetDancerToAudience() : base((ushort)Room_MsgType_Line.MSG_C2S_LIVEROOM_SETDANCER)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // Carries one role id, the dancer to move to the audience.
            DataOut.PutUInt(mDancerRoldId);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            mDancerRoldId = DataIn.GetUInt();
            return true;
        }
    }

    //客户端通知邀请人的打开授票的消息
    public class GameMsg_C2S_OpenVote : GameMsgBase
    {
        public bool m_OpenVote = false;

        public GameMsg_C2S_OpenVote() : base((ushort)Room_MsgType_Line.MSG_C2S_LIVEROOM_OPENVOTE)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // The flag goes out as a bool, and GameMsg_S2C_OpenVoteSuc carries the same flag back.
            DataOut.PutBool(m_OpenVote);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_OpenVote = DataIn.GetBool();
            return true;
        }
    }

    //打开授票的成功的消息
    public class GameMsg_S2C_OpenVoteSuc : GameMsgBase
    {
        public bool m_OpenVote = false;

        public GameMsg_S2C_OpenVoteSuc() : base((ushort)Room_MsgType_Line.MSG_S2C_LIVEROOM_OPENVOTESUCCESS)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_OpenVote = DataIn.GetBool();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutBool(m_OpenVote);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_OpenVoteSuc();
        }
    }

    //客户端发送请求为某个角色授票
    public class GameMsg_C2S_Vote : GameMsgBase
    {
        public uint m_RoleID = 0;       //投票者ID
        public uint m_VoteNum = 0;      //投票数量

        public GameMsg_C2S_Vote() : base((ushort)Room_MsgType_Line.MSG_C2S_LIVEROOM_VOTE)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // The role id comes first and the vote count second; the reader has to take them in
            // that order.
            DataOut.PutUInt(m_RoleID);
            DataOut.PutUInt(m_VoteNum);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_RoleID = DataIn.GetUInt();
            m_VoteNum = DataIn.GetUInt();
            return true;
        }
    };

    //服务器允许对某个角色授票
    public class GameMsg_S2C_VoteSuc : GameMsgBase
    {

        public GameMsg_S2C_VoteSuc() : base((ushort)Room_MsgType_Line.MSG_S2C_LIVEROOM_VOTE_SUCCESS)
        {
        }

        /// <summary>
        /// The success notice has no payload, so the message id alone carries the result.
        /// </summary>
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
            return new GameMsg_S2C_VoteSuc();
        }
    }

    //给观众发送自己本首歌单独的分数和总分数
    public class GameMsg_S2C_SyncMyAuditionScore : GameMsgBase
    {
        public int m_TotalScore = 0;        //总的评价分数
        public int m_PerScore = 0;          //专首歌的评价分数

        public GameMsg_S2C_SyncMyAuditionScore() : base((ushort)Room_MsgType_Line.MSG_S2C_LIVEROOM_SEND_AUDITIONSCORE)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Total score first, then the score for the single song; both are signed ints.
            m_TotalScore = DataIn.GetInt();
            m_PerScore = DataIn.GetInt();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutInt(m_TotalScore);
            DataOut.PutInt(m_PerScore);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_SyncMyAuditionScore();
        }
    }

    //舞者人气结构
    public class DancerHotInfo
    {
        public uint m_RoleId = 0;        //舞者id
        public int m_HotCount = 0;       //当前舞者得到票数
        public DancerHotInfo()
        {
        }

        /// <summary>
        /// Role id as a uint, then the vote count as a signed int. doEncode writes them in the same
        /// order.
        /// </summary>
        public void doDecode(NetReadBuffer DataIn)
        {
            m_RoleId = DataIn.GetUInt();
            m_HotCount = DataIn.GetInt();
        }
        public void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_RoleId);
            DataOut.PutInt(m_HotCount);
        }
    }

    //发送每个舞者的舞者投票信息
    public class GameMsg_S2C_DancerVoteInfo : GameMsgBase
    {
        public List<DancerHotInfo> m_ListPlayerHotInfo = new List<DancerHotInfo>();

        public GameMsg_S2C_DancerVoteInfo() : base((ushort)Room_MsgType_Line.MSG_S2C_LIVEROOM_DANCER_HOTSVALUE)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Cleared first, then a ushort count is read, followed by that many DancerHotInfo
            // records.
            m_ListPlayerHotInfo.Clear();
            UInt16 packetSize = DataIn.GetUShort();
            for (int i = 0; i < packetSize; i++)
            {
                DancerHotInfo iInfo = new DancerHotInfo();
                iInfo.doDecode(DataIn);
                m_ListPlayerHotInfo.Add(iInfo);
            }
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // The count goes out as a ushort, so the list must hold at most 65535 entries for the
            // count to match the records written.
            DataOut.PutUShort((ushort)m_ListPlayerHotInfo.Count);
            for (int i = 0; i < m_ListPlayerHotInfo.Count; ++i)
            {
                m_ListPlayerHotInfo[i].doEncode(DataOut);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DancerVoteInfo();
        }
    }

    //心动小队结构定义
    public class HeartBeatTeamInfo
    {
        public byte m_HeartBeatTeam = 0;
        public bool m_SelectEachOther = false;
        public List<uint> m_TeamMember = new List<uint>();

        /// <summary>
        /// Reads the team byte, the mutual-selection flag, a ushort member count, and that many
        /// role ids. Members are added to m_TeamMember without clearing it first, so each decode
        /// expects a fresh instance.
        /// </summary>
        public void doDecode(NetReadBuffer DataIn)
        {
            m_HeartBeatTeam = DataIn.GetByte();
            m_SelectEachOther = DataIn.GetBool();

            UInt16 nTeamMemberCnt = DataIn.GetUShort();
            for (int i = 0; i < nTeamMemberCnt; i++)
            {
                uint iRoleID = DataIn.GetUInt();
                m_TeamMember.Add(iRoleID);
            }
        }
        public void doEncode(NetWriteBuffer DataOut)
        {
            // Mirrors doDecode: team byte, flag, member count as a ushort, then each role id as a
            // uint.
            DataOut.PutByte(m_HeartBeatTeam);
            DataOut.PutBool(m_SelectEachOther);
            DataOut.PutUShort((ushort)m_TeamMember.Count);
            for (int i = 0; i < m_TeamMember.Count; ++i)
            {
                DataOut.PutUInt(m_TeamMember[i]);
            }
        }
    }

    //心动小队增益结构定义
    public class HeartBeatEffectInfo
    {
        public byte m_EffectLev = 0;
        public int m_HBPoint = 0;

        public void doDecode(NetReadBuffer DataIn)
        {
            // Effect level as a byte, then the point value as an int, in the same order doEncode
            // writes them.
            m_EffectLev = DataIn.GetByte();
            m_HBPoint = DataIn.GetInt();
        }
        public void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_EffectLev);
            DataOut.PutInt(m_HBPoint);
        }
    };

    //派对房间开始(可能完成这个协议的时候客户端已经开始了)
    public class GameMsg_C2S_StartRoom : GameMsgBase
    {
        public byte m_nRoomType =  (byte)PrideLor.Client.Common.CreateRoomType.Normal;

        public GameMsg_C2S_StartRoom() : base((ushort)Room_MsgType_Line.MSG_C2S_STARTROOM)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // The room type defaults to CreateRoomType.Normal and goes out as a single byte.
            // ReadyRoom and EndRoom use the same one-byte layout.
            DataOut.PutByte(m_nRoomType);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nRoomType = DataIn.GetByte();
            return true;
        }
    }

    //派对房间准备(可能完成这个协议的时候客户端还没有准备，此协议是告诉服务器，该玩家没有准备状态的)
    public class GameMsg_C2S_ReadyRoom : GameMsgBase
    {
        public byte m_nRoomType =  (byte)PrideLor.Client.Common.CreateRoomType.Normal;

        public GameMsg_C2S_ReadyRoom() : base((ushort)Room_MsgType_Line.MSG_C2S_READYROOM)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nRoomType);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nRoomType = DataIn.GetByte();
            return true;
        }
    }

    //房间准备， 进入PERPARE 状态，服务器告其他玩家进入PREPARE 状态
    public class GameMsg_S2C_PrepareRoom : GameMsgBase
    {
        public byte m_nScene;		//唱歌地图选择
        public Int16 m_nMusic;      //歌曲ID
        public byte m_nMode;		//舞蹈模式
        public byte m_nLevel;		//歌曲难度，1表示简单，2表示困难
        /// <summary>
        /// Has no initializer, so a newly built message holds null here until doDecode or a caller
        /// sets it.
        /// </summary>
        public byte[] m_szStage;	//选人信息，是个长度为 4【主机，客机1，客机2，客机3】
        public string m_strCheckKey = string.Empty;//!<服务器端传递backlist指针的CRC值，用于合同回导协议中关键对象回导的判断
        public UInt16 m_CountDownTime = 0;  //固定倒计时秒数

        public GameMsg_S2C_PrepareRoom() : base((ushort)Room_MsgType_Line.MSG_S2C_PREPAREROOM)
        {
        }

        /// <summary>
        /// Wire order differs from the order the fields are declared: scene, music as a signed
        /// short, mode, level, check key, stage bytes, then the countdown. doEncode writes them in
        /// this same order.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nScene = DataIn.GetByte();
            m_nMusic = DataIn.GetShort();
            m_nMode = DataIn.GetByte();
            m_nLevel = DataIn.GetByte();
            m_strCheckKey = DataIn.GetPerfixString();
            // Read with GetFixLenBytes and written back with PutFixLenBytes, so both sides go
            // through the same fixed-length byte call.
            m_szStage = DataIn.GetFixLenBytes();
            m_CountDownTime = DataIn.GetUShort();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nScene);
            DataOut.PutShort(m_nMusic);
            DataOut.PutByte(m_nMode);
            DataOut.PutByte(m_nLevel);
            DataOut.PutString(m_strCheckKey);
            DataOut.PutFixLenBytes(m_szStage);
            DataOut.PutUShort(m_CountDownTime);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_PrepareRoom();
        }
    }

    //派对房间结束
    public class GameMsg_C2S_EndRoom : GameMsgBase
    {
        public byte m_nRoomType = (byte)PrideLor.Client.Common.CreateRoomType.Normal;

        public GameMsg_C2S_EndRoom()
			: base((ushort)Room_MsgType_Line.MSG_C2S_ENDROOM)
		{
		}

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nRoomType);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nRoomType = DataIn.GetByte();
            return true;
        }
    }

    //派对房间退出
    public class GameMsg_C2S_QuitRoom : GameMsgBase
    {
        public byte m_nQuitTo = 0;

        public GameMsg_C2S_QuitRoom() : base((ushort)Room_MsgType_Line.MSG_C2S_QUITROOM)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nQuitTo);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nQuitTo = DataIn.GetByte();
            return true;
        }
    }

    //客户端退出房间成功后的奖励和消息同步
    public class GameMsg_S2C_QuitRoomSuc : GameMsgBase
    {
        /// <summary>
        /// Quit type defaults to RoomQuitType.Active; the quit target and kicked role id default to
        /// 0.
        /// </summary>
        public byte m_nQuitType = (byte)PrideLor.Client.Common.RoomQuitType.Active;
        public byte m_nQuitTo = 0;
        public uint m_nRoleIDKicked = 0;//该消息如果被用来表示真正的房主退出房间，则值为0，该协议还表示，被踢出房间的角色信息

        public GameMsg_S2C_QuitRoomSuc() : base((ushort)Room_MsgType_Line.MSG_S2C_QUITROOMSUC)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Wire order is quit type, quit target, then the kicked role id as a uint.
            m_nQuitType = DataIn.GetByte();
            m_nQuitTo = DataIn.GetByte();
            m_nRoleIDKicked = DataIn.GetUInt();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nQuitType);
            DataOut.PutByte(m_nQuitTo);
            DataOut.PutUInt(m_nRoleIDKicked);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_QuitRoomSuc();
        }
    }

    //玩家进入房间，没有错误报告，表示进入房间信息，服务器广播给相关的玩家
    public class GameMsg_S2C_EnterPlayer : GameMsgBase
    {
        public RoomPlayerInfo m_PlayerInfo = new RoomPlayerInfo();

        public GameMsg_S2C_EnterPlayer() : base((ushort)Room_MsgType_Line.MSG_S2C_ENTERPLAYER)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Decoded as sent. Unlike the live-room variant, the host flag is kept and no name
            // prefix is added.
            m_PlayerInfo.doDecode(DataIn);
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            m_PlayerInfo.doEncode(DataOut);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_EnterPlayer();
        }
    };

    //同步玩家退出消息
    public class GameMsg_S2C_QuitPlayer : GameMsgBase
    {
        public byte m_nQuitType = (byte)PrideLor.Client.Common.RoomQuitType.Active;  //退出类型
        public byte m_nRoleRoomType = 0;      //退出玩家房间类型
        public byte m_nRoleRoomPos = 0;       //退出玩家房间标号
        public byte m_nHostRoomType = 0;      //主机房间类型
        public byte m_nHostRoomPos = 0;
        public byte m_nHostRoomState = 0;         //主机房间状态
        public string m_strRoomPwd = string.Empty;  //!<房间密码，如果不为空表示，退出用户为房主

        public GameMsg_S2C_QuitPlayer() : base((ushort)Room_MsgType_Line.MSG_S2C_QUITPLAYER)
        {
        }

        /// <summary>
        /// Six single-byte fields come first, in declaration order, and the length-prefixed room
        /// password comes last. doEncode writes them the same way.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nQuitType = DataIn.GetByte();
            m_nRoleRoomType = DataIn.GetByte();
            m_nRoleRoomPos = DataIn.GetByte();
            m_nHostRoomType = DataIn.GetByte();
            m_nHostRoomPos = DataIn.GetByte();
            m_nHostRoomState = DataIn.GetByte();
            m_strRoomPwd = DataIn.GetPerfixString();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nQuitType);
            DataOut.PutByte(m_nRoleRoomType);
            DataOut.PutByte(m_nRoleRoomPos);
            DataOut.PutByte(m_nHostRoomType);
            DataOut.PutByte(m_nHostRoomPos);
            DataOut.PutByte(m_nHostRoomState);
            DataOut.PutString(m_strRoomPwd);
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_QuitPlayer();
        }
    }
}

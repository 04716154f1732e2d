/*
 * Room messages from the server: results of state, type, slot, music, info, colour and owner
 * changes, invitations, team joins and mode switches, loading progress, partner selection,
 * per-round and effect score updates, the match result, and many bare failure replies. Classes
 * with fields write them in doEncode and read them in doDecode in the same order. Failure classes
 * declare no fields and override neither method, so the message id alone tells the client what
 * failed. Every class offers a static CreateMsg that returns an empty instance for doDecode to
 * fill. RoleRoomTeamInfo and HeartBeatMarkInfo are embedded entries that their owners encode.
 */
using System.Collections.Generic;

namespace PrideLor.Client.Network.Room
{
    /// <summary>
    /// 房间里某个位置的角色状态改变
    /// </summary>
    public class GameMsg_S2C_ChangeRoleRoomStateSuc : GameMsgBase
    {
        /// <summary>
        /// Type, position and state are each one byte, so each is limited to 0 through 255.
        /// </summary>
        public byte m_nRoleRoomType = 0;
        public byte m_nRoleRoomPos = 0;
        public byte m_nRoleRoomState = 0;

        public GameMsg_S2C_ChangeRoleRoomStateSuc() : base((ushort)CMD.CMD_NOTIFY_CHANGE_STATE_SUCC)
        {
        }

        /// <summary>
        /// The order type, position, state must match doDecode below. Swapping any two would still
        /// decode without error, but the values would land in the wrong fields.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nRoleRoomType);
            DataOut.PutByte(m_nRoleRoomPos);
            DataOut.PutByte(m_nRoleRoomState);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nRoleRoomType = DataIn.GetByte();
            m_nRoleRoomPos = DataIn.GetByte();
            m_nRoleRoomState = DataIn.GetByte();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_ChangeRoleRoomStateSuc();
        }
    }

    /// <summary>
    /// Declares no fields and overrides neither doEncode nor doDecode. Like the other failure
    /// classes in this file, only its id distinguishes it.
    /// </summary>
    public class GameMsg_S2C_ChangeRoleRoomStateFail : GameMsgBase
    {
        public GameMsg_S2C_ChangeRoleRoomStateFail() : base(5175)
        {
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_ChangeRoleRoomStateFail();
        }
    }

    public class GameMsg_S2C_ChangeRoleRoomTypeFail : GameMsgBase
    {
        public GameMsg_S2C_ChangeRoleRoomTypeFail() : base(5172)
        {
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_ChangeRoleRoomTypeFail();
        }
    }

    public class GameMsg_S2C_ChangeMusicInfoFail : GameMsgBase
    {
        public GameMsg_S2C_ChangeMusicInfoFail() : base(5169)
        {
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_ChangeMusicInfoFail();
        }
    }

    /// <summary>
    /// 房间名和密码改变
    /// </summary>
    public class GameMsg_S2C_ChangeRoomInfoSuc : GameMsgBase
    {
        /// <summary>
        /// Name and password come as two strings, followed by m_bHasPwd as a separate flag. The
        /// code does not tie the flag to whether the password string is empty.
        /// </summary>
        public string m_strRoomName = string.Empty;
        public string m_strRoomPwd = string.Empty;
        public bool m_bHasPwd = false;

        public GameMsg_S2C_ChangeRoomInfoSuc() : base(5165)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // Both strings use PutString and are read back with GetPerfixString, in the same
            // name-then-password order.
            DataOut.PutString(m_strRoomName);
            DataOut.PutString(m_strRoomPwd);
            DataOut.PutBool(m_bHasPwd);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_strRoomName = DataIn.GetPerfixString();
            m_strRoomPwd = DataIn.GetPerfixString();
            m_bHasPwd = DataIn.GetBool();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_ChangeRoomInfoSuc();
        }
    }

    public class GameMsg_S2C_ChangeRoomInfoFail : GameMsgBase
    {
        public GameMsg_S2C_ChangeRoomInfoFail() : base(5166)
        {
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_ChangeRoomInfoFail();
        }
    }

    /// <summary>
    /// 房间某个位置开启或关闭
    /// </summary>
    public class GameMsg_S2C_ChangeRoomPosStateSuc : GameMsgBase
    {
        public byte m_nRoleRoomType = 0;
        public byte m_nRoleRoomPos = 0;
        /// <summary>
        /// Slot state byte. This message shares the three-byte type, position, state layout of
        /// GameMsg_S2C_ChangeRoleRoomStateSuc but stores the third byte under a different name.
        /// </summary>
        public byte m_nRoomPosState = 0;

        public GameMsg_S2C_ChangeRoomPosStateSuc() : base((ushort)CMD.CMD_NOTIFY_OPEN_CLOSE_SLOT_SUCC)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nRoleRoomType);
            DataOut.PutByte(m_nRoleRoomPos);
            DataOut.PutByte(m_nRoomPosState);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nRoleRoomType = DataIn.GetByte();
            m_nRoleRoomPos = DataIn.GetByte();
            m_nRoomPosState = DataIn.GetByte();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_ChangeRoomPosStateSuc();
        }
    }

    public class GameMsg_S2C_ChangeRoomPosStateFail : GameMsgBase
    {
        public GameMsg_S2C_ChangeRoomPosStateFail() : base(5163)
        {
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_ChangeRoomPosStateFail();
        }
    }

    /// <summary>
    /// 房间颜色改变
    /// </summary>
    public class GameMsg_S2C_ChangeRoomColor : GameMsgBase
    {
        /// <summary>
        /// Room colour as one byte. The code gives particular values no meaning.
        /// </summary>
        public byte m_nColor = 0;

        public GameMsg_S2C_ChangeRoomColor() : base((ushort)CMD.CMD_CHANGE_ROOM_COLOR_SUC)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nColor);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nColor = DataIn.GetByte();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_ChangeRoomColor();
        }
    }

    public class GameMsg_S2C_CloseLiveRoomFail : GameMsgBase
    {
        public GameMsg_S2C_CloseLiveRoomFail() : base(7698)
        {
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_CloseLiveRoomFail();
        }
    }

    /// <summary>
    /// 比赛结束：每个舞者位置的名次、评级、得分、经验和各判定次数，队伍得分，心动分
    /// </summary>
    public class GameMsg_S2C_EndRoomSuc : GameMsgBase
    {
        /// <summary>
        /// Results are held as parallel arrays, one per statistic. Each starts as an empty array,
        /// so encoding an unfilled instance writes eleven zero counts plus a zero heart-beat count
        /// instead of failing on null.
        /// </summary>
        public byte[] m_szDancerPlace = new byte[0];
        public byte[] m_szDancerGrade = new byte[0];
        public uint[] m_szDancerMark = new uint[0];
        public uint[] m_szDancerExp = new uint[0];
        public ushort[] m_szDancerPerfect = new ushort[0];
        public ushort[] m_szDancerCool = new ushort[0];
        public ushort[] m_szDancerGood = new ushort[0];
        public ushort[] m_szDancerBad = new ushort[0];
        public ushort[] m_szDancerMiss = new ushort[0];
        public ushort[] m_szDancerSpecial = new ushort[0];
        /// <summary>
        /// Team scores have their own length, which need not match the lengths of the dancer
        /// arrays.
        /// </summary>
        public uint[] m_szDanceTeamMark = new uint[0];
        /// <summary>
        /// Heart-beat entries, each a team byte and two unsigned scores, encoded by
        /// HeartBeatMarkInfo.
        /// </summary>
        public List<HeartBeatMarkInfo> m_HeartBeatMarkInfo = new List<HeartBeatMarkInfo>();

        public GameMsg_S2C_EndRoomSuc() : base((ushort)S2CRoomMsgId.RoomEnd)
        {
        }

        /// <summary>
        /// Writes each array as a ushort length followed by its elements, in a fixed order: place,
        /// grade, mark, exp, perfect, cool, good, bad, miss, special, team mark, then the
        /// heart-beat list. doDecode reads in the same order, so adding or moving one block needs
        /// the same change there.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // Array lengths are cast to ushort, so each array must hold at most 65535 items for
            // its count to match its elements.
            DataOut.PutUShort((ushort)m_szDancerPlace.Length);
            for (int i = 0; i < m_szDancerPlace.Length; ++i)
            {
                DataOut.PutByte(m_szDancerPlace[i]);
            }
            DataOut.PutUShort((ushort)m_szDancerGrade.Length);
            for (int i = 0; i < m_szDancerGrade.Length; ++i)
            {
                DataOut.PutByte(m_szDancerGrade[i]);
            }
            // Marks switch to unsigned ints after the byte-wide place and grade blocks. Element
            // width changes from block to block, so the reader must use the matching Get call for
            // each block.
            DataOut.PutUShort((ushort)m_szDancerMark.Length);
            for (int i = 0; i < m_szDancerMark.Length; ++i)
            {
                DataOut.PutUInt(m_szDancerMark[i]);
            }
            DataOut.PutUShort((ushort)m_szDancerExp.Length);
            for (int i = 0; i < m_szDancerExp.Length; ++i)
            {
                DataOut.PutUInt(m_szDancerExp[i]);
            }
            // The six hit-count arrays all use ushort elements, so one dancer's count for any
            // judgement tops out at 65535.
            DataOut.PutUShort((ushort)m_szDancerPerfect.Length);
            for (int i = 0; i < m_szDancerPerfect.Length; ++i)
            {
                DataOut.PutUShort(m_szDancerPerfect[i]);
            }
            DataOut.PutUShort((ushort)m_szDancerCool.Length);
            for (int i = 0; i < m_szDancerCool.Length; ++i)
            {
                DataOut.PutUShort(m_szDancerCool[i]);
            }
            DataOut.PutUShort((ushort)m_szDancerGood.Length);
            for (int i = 0; i < m_szDancerGood.Length; ++i)
            {
                DataOut.PutUShort(m_szDancerGood[i]);
            }
            DataOut.PutUShort((ushort)m_szDancerBad.Length);
            for (int i = 0; i < m_szDancerBad.Length; ++i)
            {
                DataOut.PutUShort(m_szDancerBad[i]);
            }
            DataOut.PutUShort((ushort)m_szDancerMiss.Length);
            for (int i = 0; i < m_szDancerMiss.Length; ++i)
            {
                DataOut.PutUShort(m_szDancerMiss[i]);
            }
            DataOut.PutUShort((ushort)m_szDancerSpecial.Length);
            for (int i = 0; i < m_szDancerSpecial.Length; ++i)
            {
                DataOut.PutUShort(m_szDancerSpecial[i]);
            }
            DataOut.PutUShort((ushort)m_szDanceTeamMark.Length);
            for (int i = 0; i < m_szDanceTeamMark.Length; ++i)
            {
                DataOut.PutUInt(m_szDanceTeamMark[i]);
            }
            // The heart-beat list ends the message, prefixed with its own ushort count.
            DataOut.PutUShort((ushort)m_HeartBeatMarkInfo.Count);
            for (int i = 0; i < m_HeartBeatMarkInfo.Count; ++i)
            {
                m_HeartBeatMarkInfo[i].doEncode(DataOut);
            }
            return true;
        }

        /// <summary>
        /// Each array is rebuilt with new at the length just read, so arrays from an earlier decode
        /// are dropped, and a length of 0 gives an empty array, never null. For example, with two
        /// dancers and one team the stream reads 2 and two place bytes, 2 and two grade bytes, 2
        /// and two marks, and so on through special, then 1 and one team mark, then the heart-beat
        /// count.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            ushort nszDancerPlaceCount = DataIn.GetUShort();
            m_szDancerPlace = new byte[nszDancerPlaceCount];
            for (int i = 0; i < nszDancerPlaceCount; ++i)
            {
                m_szDancerPlace[i] = DataIn.GetByte();
            }
            ushort nszDancerGradeCount = DataIn.GetUShort();
            m_szDancerGrade = new byte[nszDancerGradeCount];
            for (int i = 0; i < nszDancerGradeCount; ++i)
            {
                m_szDancerGrade[i] = DataIn.GetByte();
            }
            ushort nszDancerMarkCount = DataIn.GetUShort();
            m_szDancerMark = new uint[nszDancerMarkCount];
            for (int i = 0; i < nszDancerMarkCount; ++i)
            {
                m_szDancerMark[i] = DataIn.GetUInt();
            }
            ushort nszDancerExpCount = DataIn.GetUShort();
            m_szDancerExp = new uint[nszDancerExpCount];
            for (int i = 0; i < nszDancerExpCount; ++i)
            {
                m_szDancerExp[i] = DataIn.GetUInt();
            }
            ushort nszDancerPerfectCount = DataIn.GetUShort();
            m_szDancerPerfect = new ushort[nszDancerPerfectCount];
            for (int i = 0; i < nszDancerPerfectCount; ++i)
            {
                m_szDancerPerfect[i] = DataIn.GetUShort();
            }
            ushort nszDancerCoolCount = DataIn.GetUShort();
            m_szDancerCool = new ushort[nszDancerCoolCount];
            for (int i = 0; i < nszDancerCoolCount; ++i)
            {
                m_szDancerCool[i] = DataIn.GetUShort();
            }
            ushort nszDancerGoodCount = DataIn.GetUShort();
            m_szDancerGood = new ushort[nszDancerGoodCount];
            for (int i = 0; i < nszDancerGoodCount; ++i)
            {
                m_szDancerGood[i] = DataIn.GetUShort();
            }
            ushort nszDancerBadCount = DataIn.GetUShort();
            m_szDancerBad = new ushort[nszDancerBadCount];
            for (int i = 0; i < nszDancerBadCount; ++i)
            {
                m_szDancerBad[i] = DataIn.GetUShort();
            }
            ushort nszDancerMissCount = DataIn.GetUShort();
            m_szDancerMiss = new ushort[nszDancerMissCount];
            for (int i = 0; i < nszDancerMissCount; ++i)
            {
                m_szDancerMiss[i] = DataIn.GetUShort();
            }
            ushort nszDancerSpecialCount = DataIn.GetUShort();
            m_szDancerSpecial = new ushort[nszDancerSpecialCount];
            for (int i = 0; i < nszDancerSpecialCount; ++i)
            {
                m_szDancerSpecial[i] = DataIn.GetUShort();
            }
            ushort nszDanceTeamMarkCount = DataIn.GetUShort();
            m_szDanceTeamMark = new uint[nszDanceTeamMarkCount];
            for (int i = 0; i < nszDanceTeamMarkCount; ++i)
            {
                m_szDanceTeamMark[i] = DataIn.GetUInt();
            }
            ushort nHeartBeatMarkInfoCount = DataIn.GetUShort();
            // Unlike the arrays, the heart-beat list object is kept and cleared, so any reference
            // to it held elsewhere sees the newly decoded entries.
            m_HeartBeatMarkInfo.Clear();
            for (int i = 0; i < nHeartBeatMarkInfoCount; ++i)
            {
                HeartBeatMarkInfo item = new HeartBeatMarkInfo();
                item.doDecode(DataIn);
                m_HeartBeatMarkInfo.Add(item);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_EndRoomSuc();
        }
    }

    public class GameMsg_S2C_GetInviteeListFail : GameMsgBase
    {
        public GameMsg_S2C_GetInviteeListFail() : base(5152)
        {
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetInviteeListFail();
        }
    }

    public class GameMsg_S2C_InvitePlayerSuc : GameMsgBase
    {
        public GameMsg_S2C_InvitePlayerSuc() : base(5154)
        {
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_InvitePlayerSuc();
        }
    }

    public class GameMsg_S2C_InvitePlayerFail : GameMsgBase
    {
        public GameMsg_S2C_InvitePlayerFail() : base(5155)
        {
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_InvitePlayerFail();
        }
    }

    /// <summary>
    /// 加入队伍成功
    /// </summary>
    public class GameMsg_S2C_JoinRoomTeamSuc : GameMsgBase
    {
        /// <summary>
        /// Team type byte returned on a successful join. It has the same one-byte layout as the
        /// team mode switch reply.
        /// </summary>
        public byte m_TeamType = 0;

        public GameMsg_S2C_JoinRoomTeamSuc() : base((ushort)CMD.CMD_JOIN_ROOM_TEAM_RESULT)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_TeamType);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_TeamType = DataIn.GetByte();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_JoinRoomTeamSuc();
        }
    }

    public class GameMsg_S2C_JoinRoomTeamFail : GameMsgBase
    {
        public GameMsg_S2C_JoinRoomTeamFail() : base(5192)
        {
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_JoinRoomTeamFail();
        }
    }

    public class GameMsg_S2C_KickPlayerFail : GameMsgBase
    {
        public GameMsg_S2C_KickPlayerFail() : base(5146)
        {
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_KickPlayerFail();
        }
    }

    /// <summary>
    /// 房间里某个角色的加载进度
    /// </summary>
    public class GameMsg_S2C_LoadingStartRoomProgress : GameMsgBase
    {
        /// <summary>
        /// The role id as a uint is followed by a one-byte progress value, so progress fits 0
        /// through 255. The code does not clamp it to a narrower range.
        /// </summary>
        public uint m_nRoleID = 0;
        public byte m_nRate = 0;

        public GameMsg_S2C_LoadingStartRoomProgress() : base(5185)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nRoleID);
            DataOut.PutByte(m_nRate);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nRoleID = DataIn.GetUInt();
            m_nRate = DataIn.GetByte();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_LoadingStartRoomProgress();
        }
    }

    public class GameMsg_S2C_OpenVoteFail : GameMsgBase
    {
        public GameMsg_S2C_OpenVoteFail() : base(7710)
        {
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_OpenVoteFail();
        }
    }

    /// <summary>
    /// 房主转移：新房主和旧房主的位置与状态
    /// </summary>
    public class GameMsg_S2C_PromoteRoomOwnerSuc : GameMsgBase
    {
        /// <summary>
        /// The new owner's type, position and state come first, then the old owner's, each as a
        /// byte, and finally the room password string. Decoding reads six bytes before the string,
        /// so the two groups must stay in this order.
        /// </summary>
        public byte m_nNewHostType = 0;
        public byte m_nNewHostPos = 0;
        public byte m_nNewHostState = 0;
        public byte m_nOldHostType = 0;
        public byte m_nOldHostPos = 0;
        public byte m_nOldHostState = 0;
        public string m_strRoomPwd = string.Empty;

        public GameMsg_S2C_PromoteRoomOwnerSuc() : base((ushort)CMD.CMD_SET_HOST_SUCC)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nNewHostType);
            DataOut.PutByte(m_nNewHostPos);
            DataOut.PutByte(m_nNewHostState);
            DataOut.PutByte(m_nOldHostType);
            DataOut.PutByte(m_nOldHostPos);
            DataOut.PutByte(m_nOldHostState);
            DataOut.PutString(m_strRoomPwd);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nNewHostType = DataIn.GetByte();
            m_nNewHostPos = DataIn.GetByte();
            m_nNewHostState = DataIn.GetByte();
            m_nOldHostType = DataIn.GetByte();
            m_nOldHostPos = DataIn.GetByte();
            m_nOldHostState = DataIn.GetByte();
            m_strRoomPwd = DataIn.GetPerfixString();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_PromoteRoomOwnerSuc();
        }
    }

    public class GameMsg_S2C_PromoteRoomOwnerFail : GameMsgBase
    {
        public GameMsg_S2C_PromoteRoomOwnerFail() : base(5180)
        {
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_PromoteRoomOwnerFail();
        }
    }

    public class GameMsg_S2C_QuitLiveRoomFail : GameMsgBase
    {
        public GameMsg_S2C_QuitLiveRoomFail() : base(7695)
        {
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_QuitLiveRoomFail();
        }
    }

    public class GameMsg_S2C_QuitRoomFail : GameMsgBase
    {
        public GameMsg_S2C_QuitRoomFail() : base(5137)
        {
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_QuitRoomFail();
        }
    }

    /// <summary>
    /// 心动模式：某个角色选择了舞伴
    /// </summary>
    public class GameMsg_S2C_SelectPartner : GameMsgBase
    {
        /// <summary>
        /// Role ids of the selector and of the chosen partner, both unsigned, in that order on the
        /// wire.
        /// </summary>
        public uint m_SelectorID = 0;
        public uint m_PartnerID = 0;

        public GameMsg_S2C_SelectPartner() : base(5197)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_SelectorID);
            DataOut.PutUInt(m_PartnerID);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_SelectorID = DataIn.GetUInt();
            m_PartnerID = DataIn.GetUInt();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_SelectPartner();
        }
    }

    public class GameMsg_S2C_SelectPartnerFail : GameMsgBase
    {
        public GameMsg_S2C_SelectPartnerFail() : base(5198)
        {
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_SelectPartnerFail();
        }
    }

    /// <summary>
    /// Empty body, like the failure classes. The message id alone carries the event.
    /// </summary>
    public class GameMsg_S2C_BeginToSelectPartner : GameMsgBase
    {
        public GameMsg_S2C_BeginToSelectPartner() : base(5195)
        {
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_BeginToSelectPartner();
        }
    }

    public class GameMsg_S2C_SetDancerToAudienceFail : GameMsgBase
    {
        public GameMsg_S2C_SetDancerToAudienceFail() : base(7707)
        {
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_SetDancerToAudienceFail();
        }
    }

    /// <summary>
    /// Empty body, although its id comes from CMD rather than a numeric literal.
    /// </summary>
    public class GameMsg_S2C_StartRoomSuc : GameMsgBase
    {
        public GameMsg_S2C_StartRoomSuc() : base((ushort)CMD.CMD_NOTIFY_START_SUCC)
        {
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_StartRoomSuc();
        }
    }

    public class GameMsg_S2C_StartRoomFail : GameMsgBase
    {
        public GameMsg_S2C_StartRoomFail() : base(5142)
        {
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_StartRoomFail();
        }
    }

    /// <summary>
    /// 组队模式切换
    /// </summary>
    public class GameMsg_S2C_SwitchRoomTeamModeSuc : GameMsgBase
    {
        public byte m_TeamType = 0;

        public GameMsg_S2C_SwitchRoomTeamModeSuc() : base((ushort)CMD.CMD_SWITCH_ROOMTEAM_MODE_RES)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_TeamType);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_TeamType = DataIn.GetByte();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_SwitchRoomTeamModeSuc();
        }
    }

    public class GameMsg_S2C_SwitchRoomTeamModeFail : GameMsgBase
    {
        public GameMsg_S2C_SwitchRoomTeamModeFail() : base(5189)
        {
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_SwitchRoomTeamModeFail();
        }
    }

    /// <summary>
    /// 某个舞者本轮得分
    /// </summary>
    public class GameMsg_S2C_SyncRoundMark : GameMsgBase
    {
        /// <summary>
        /// Dancer position, round and rank are bytes, the mark is an unsigned int, and m_nSpecial
        /// is a signed int, so m_nSpecial can carry negative values where m_nMark cannot.
        /// </summary>
        public byte m_nDancerPos = 0;
        public byte m_nRound = 0;
        public byte m_nRank = 0;
        public uint m_nMark = 0;
        public int m_nSpecial = 0;

        public GameMsg_S2C_SyncRoundMark() : base((ushort)S2CRoomMsgId.SyncRoundMark)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nDancerPos);
            DataOut.PutByte(m_nRound);
            DataOut.PutByte(m_nRank);
            DataOut.PutUInt(m_nMark);
            DataOut.PutInt(m_nSpecial);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nDancerPos = DataIn.GetByte();
            m_nRound = DataIn.GetByte();
            m_nRank = DataIn.GetByte();
            m_nMark = DataIn.GetUInt();
            m_nSpecial = DataIn.GetInt();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_SyncRoundMark();
        }
    }

    /// <summary>
    /// 某个舞者的特效状态（连击）改变后的得分
    /// </summary>
    public class GameMsg_S2C_SyncEffectState : GameMsgBase
    {
        /// <summary>
        /// Same layout as GameMsg_S2C_SyncRoundMark without the rank byte: position, round, mark,
        /// special.
        /// </summary>
        public byte m_nDancerPos = 0;
        public byte m_nRound = 0;
        public uint m_nMark = 0;
        public int m_nSpecial = 0;

        public GameMsg_S2C_SyncEffectState() : base((ushort)S2CRoomMsgId.SyncEffectState)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nDancerPos);
            DataOut.PutByte(m_nRound);
            DataOut.PutUInt(m_nMark);
            DataOut.PutInt(m_nSpecial);
            return true;
        }

        /// <summary>
        /// Reading a rank byte here would shift mark and special by one byte, so the two score
        /// messages cannot share a decoder.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nDancerPos = DataIn.GetByte();
            m_nRound = DataIn.GetByte();
            m_nMark = DataIn.GetUInt();
            m_nSpecial = DataIn.GetInt();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_SyncEffectState();
        }
    }

    public class GameMsg_S2C_UpdateLiveRoomDancerFail : GameMsgBase
    {
        public GameMsg_S2C_UpdateLiveRoomDancerFail() : base(7705)
        {
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_UpdateLiveRoomDancerFail();
        }
    }

    /// <summary>
    /// 某个角色的队伍改变
    /// </summary>
    public class GameMsg_S2C_UpdateRoleRoomTeamInfo : GameMsgBase
    {
        /// <summary>
        /// Created up front and decoded in place, so each decode overwrites the same
        /// RoleRoomTeamInfo object rather than replacing it.
        /// </summary>
        public RoleRoomTeamInfo m_RoleTeamInfo = new RoleRoomTeamInfo();

        public GameMsg_S2C_UpdateRoleRoomTeamInfo() : base((ushort)CMD.CMD_NOTIFY_UPDATE_ROLE_ROOMTEAM_INFO)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // The whole body is the embedded team info, with no count or prefix added around it.
            m_RoleTeamInfo.doEncode(DataOut);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_RoleTeamInfo.doDecode(DataIn);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_UpdateRoleRoomTeamInfo();
        }
    }

    public class GameMsg_S2C_VoteFail : GameMsgBase
    {
        public GameMsg_S2C_VoteFail() : base(7717)
        {
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_VoteFail();
        }
    }

    /// <summary>
    /// 角色所在的队伍
    /// </summary>
    public class RoleRoomTeamInfo
    {
        /// <summary>
        /// Role id as a uint, then the team colour as a byte, in that order.
        /// </summary>
        public uint m_nRoleID = 0;
        public byte m_eRoomTeamColor = 0;

        public void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nRoleID);
            DataOut.PutByte(m_eRoomTeamColor);
        }

        public void doDecode(NetReadBuffer DataIn)
        {
            m_nRoleID = DataIn.GetUInt();
            m_eRoomTeamColor = DataIn.GetByte();
        }
    }

    /// <summary>
    /// 心动模式一支队伍的心动值和队伍得分
    /// </summary>
    public class HeartBeatMarkInfo
    {
        /// <summary>
        /// A team byte, then the heart-beat score and the team score as unsigned ints. Each entry
        /// in the end-of-match list has exactly this shape, with no per-entry prefix.
        /// </summary>
        public byte m_HeartBeatTeam = 0;
        public uint m_HeartBeatMark = 0;
        public uint m_HeartBeatTeamMark = 0;

        public void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_HeartBeatTeam);
            DataOut.PutUInt(m_HeartBeatMark);
            DataOut.PutUInt(m_HeartBeatTeamMark);
        }

        /// <summary>
        /// Must read team, heart-beat score and team score in the same order doEncode writes them.
        /// </summary>
        public void doDecode(NetReadBuffer DataIn)
        {
            m_HeartBeatTeam = DataIn.GetByte();
            m_HeartBeatMark = DataIn.GetUInt();
            m_HeartBeatTeamMark = DataIn.GetUInt();
        }
    }
}

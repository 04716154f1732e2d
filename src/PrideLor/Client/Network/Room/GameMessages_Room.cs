/*
 * Defines room and match messages as GameMsgBase subclasses, each passing its code to the base
 * constructor and pairing a doEncode with a doDecode that write and read the same fields in the
 * same order. Variable-length data goes out as a ushort count followed by that many entries, which
 * are single bytes, uints or nested items that encode and decode themselves from the same buffer.
 * Every server-to-client type adds a static CreateMsg that returns an empty instance for doDecode
 * to fill. The two score reports send an MD5 check code in place of their key: Sign builds it from
 * the key and the scored fields, and doDecode keeps the received code for comparison.
 */
using System.Collections.Generic;

namespace PrideLor.Client.Network.Room
{
    public class GameMsg_S2C_QuitMany : GameMsgBase
    {
        public byte m_nQuitType = 0;
        public byte m_nRoleRoomType = 0;
        public byte m_nHostRoomType = 0;
        public byte m_nHostRoomPos = 0;
        /// <summary>
        /// doDecode fills this by appending to the list made by the field initializer, so decoding
        /// the same instance a second time would add a second set of positions after the first.
        /// </summary>
        public List<byte> m_lstRoleRoomPos = new List<byte>();
        public byte m_nHostRoomState = 0;
        public string m_strRoomPwd = string.Empty;
        public GameMsg_S2C_QuitMany()
            : base(5149)
        { }
    
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nQuitType = DataIn.GetByte();
            m_nRoleRoomType = DataIn.GetByte();
            // The wire order is quit type, role room type, a ushort count with that many position
            // bytes, then host room type, host position, host state and the password. This differs
            // from the field declaration order, and doEncode has to mirror it byte for byte.
            ushort nCount = DataIn.GetUShort();
            for (ushort i = 0; i < nCount; ++i)
            {
                m_lstRoleRoomPos.Add(DataIn.GetByte());
            }
            m_nHostRoomType = DataIn.GetByte();
            m_nHostRoomPos = DataIn.GetByte();
            m_nHostRoomState = DataIn.GetByte();
            // The password is read with GetPerfixString while doEncode writes it with PutString;
            // it is the last field, so nothing is read after it.
            m_strRoomPwd = DataIn.GetPerfixString();

            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nQuitType);
            DataOut.PutByte(m_nRoleRoomType);
            // The count is cast to ushort, so the list has to hold at most 65535 entries for the
            // prefix to match the bytes the loop writes.
            DataOut.PutUShort((ushort)m_lstRoleRoomPos.Count);
            for (int i = 0; i < m_lstRoleRoomPos.Count; ++i)
            {
                DataOut.PutByte(m_lstRoleRoomPos[i]);
            }
            DataOut.PutByte(m_nHostRoomType);
            DataOut.PutByte(m_nHostRoomPos);
            DataOut.PutByte(m_nHostRoomState);
            DataOut.PutString(m_strRoomPwd);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_QuitMany();
        }
    }
    

    /// <summary>
    /// Request with an empty body: both methods leave the buffer untouched and return true.
    /// </summary>
    public class GameMsg_C2S_GetInviteeList : GameMsgBase
    {
        public GameMsg_C2S_GetInviteeList()
            : base(5150)
        { }
    
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            return true;
        }
    }


    public class GameMsg_S2C_GetInviteeListSuc : GameMsgBase
    {
        /// <summary>
        /// Private and set only by doDecode; doEncode recounts from the list instead of using this
        /// value.
        /// </summary>
        private ushort m_nPlayerCount;
        public List<InviteePlayerInfo> m_InviteeInfoList = new List<InviteePlayerInfo>();
        public GameMsg_S2C_GetInviteeListSuc()
            : base(5151)
        { }
    
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nPlayerCount = DataIn.GetUShort();
            // Each entry's doDecode consumes its own bytes from the shared buffer, so entries are
            // read strictly in order: for a count of 3 the body is the ushort 3 followed by three
            // entries back to back. They are appended to the initializer's list.
            for (int i = 0; i < m_nPlayerCount; ++i)
            {
                InviteePlayerInfo tmpInviteeInfo = new InviteePlayerInfo();
                tmpInviteeInfo.doDecode(DataIn);
                m_InviteeInfoList.Add(tmpInviteeInfo);
            }
            return true;
        }
    
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetInviteeListSuc();
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // A null list encodes as a count of 0 with no entries.
            int n = m_InviteeInfoList == null ? 0 : m_InviteeInfoList.Count;
            DataOut.PutUShort((ushort)n);
            // A null element is replaced by a freshly constructed InviteePlayerInfo, so the number
            // of entries encoded matches n even when the list holds nulls.
            for (int i = 0; i < n; ++i)
            {
                (m_InviteeInfoList[i] ?? new InviteePlayerInfo()).doEncode(DataOut);
            }
            return true;
        }
    }


    public class GameMsg_C2S_InvitePlayer : GameMsgBase
    {
        public byte mInviteType = 0;
        public List<uint> mInviteList = new List<uint>();
    
        public GameMsg_C2S_InvitePlayer():base(5153)
        { }
    
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(mInviteType);
            // Layout is the invite type byte, a ushort count, then each uint in list order;
            // doDecode reads the same sequence.
            DataOut.PutUShort((ushort)mInviteList.Count);
            for (int i = 0; i < mInviteList.Count; ++i)
            {
                DataOut.PutUInt(mInviteList[i]);
            }
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            mInviteType = DataIn.GetByte();
            ushort n = DataIn.GetUShort();
            // Decoding replaces the list with a new one presized to the count read, so any earlier
            // contents are discarded.
            mInviteList = new List<uint>(n);
            for (int i = 0; i < n; ++i)
            {
                mInviteList.Add(DataIn.GetUInt());
            }
            return true;
        }
    }
    /// <summary>
    /// The body is the single room type byte; OutEquip below has the identical layout under a
    /// different base code.
    /// </summary>
    public class GameMsg_C2S_InEquip : GameMsgBase
    {
        public byte m_nRoomType = 0;
        public GameMsg_C2S_InEquip()
            : base(5159)
        { }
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
    public class GameMsg_C2S_OutEquip : GameMsgBase
    {
        public byte m_nRoomType = 0;
        public GameMsg_C2S_OutEquip()
            : base(5160)
        { }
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
    public class GameMsg_C2S_ChangeMusicInfo : GameMsgBase
    {
        public byte m_nRoomType = 0;
        public byte m_nScene = 0;
        /// <summary>
        /// A signed 16-bit value, written with PutShort between the scene byte and the mode byte.
        /// </summary>
        public short m_nMusic = 0;
        public byte m_nMode = 0;
        public byte m_nLevel = 0;
        public GameMsg_C2S_ChangeMusicInfo()
            : base(5167)
        { }
    
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nRoomType);
            DataOut.PutByte(m_nScene);
            DataOut.PutShort(m_nMusic);
            DataOut.PutByte(m_nMode);
            DataOut.PutByte(m_nLevel);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nRoomType = DataIn.GetByte();
            m_nScene = DataIn.GetByte();
            m_nMusic = DataIn.GetShort();
            m_nMode = DataIn.GetByte();
            m_nLevel = DataIn.GetByte();
            return true;
        }
    }
    /// <summary>
    /// Same layout as the request above without the leading room type byte: scene, music, mode,
    /// level.
    /// </summary>
    public class GameMsg_S2C_ChangeMusicInfoSuc : GameMsgBase
    {
        public byte m_nScene = 0;
        public short m_nMusic = 0;
        public byte m_nMode = 0;
        public byte m_nLevel = 0;
        public GameMsg_S2C_ChangeMusicInfoSuc()
            : base((ushort)CMD.CMD_NOTIFY_MUSIC_INFOS_SUCC)
        { }
    
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nScene = DataIn.GetByte();
            m_nMusic = DataIn.GetShort();
            m_nMode = DataIn.GetByte();
            m_nLevel = DataIn.GetByte();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nScene);
            DataOut.PutShort(m_nMusic);
            DataOut.PutByte(m_nMode);
            DataOut.PutByte(m_nLevel);
            return true;
        }
    
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_ChangeMusicInfoSuc();
        }
    }
    
    public class GameMsg_C2S_ChangeRoleRoomType : GameMsgBase
    {
        public byte m_nRoleRoomType = 0;
        public GameMsg_C2S_ChangeRoleRoomType()
            : base(5170)
        { }
    
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nRoleRoomType);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nRoleRoomType = DataIn.GetByte();
            return true;
        }
    }
    
    public class GameMsg_S2C_ChangeRoleRoomTypeSuc : GameMsgBase
    {
        /// <summary>
        /// The source and destination pairs are each read as room type then position, source first,
        /// followed by state and team color.
        /// </summary>
        public byte m_nSrcRoleRoomType = 0;
        public byte m_nSrcRoleRoomPos = 0;
        public byte m_nDesRoleRoomType = 0;
        public byte m_nDesRoleRoomPos = 0;
        public byte m_nRoleRoomState = 0;
        /// <summary>
        /// Starts at 2 and keeps that value until doDecode overwrites it from the last field of the
        /// body.
        /// </summary>
        public byte m_nRoleTeamColor = 2;
        public GameMsg_S2C_ChangeRoleRoomTypeSuc()
            : base(5171)
        { }
    
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nSrcRoleRoomType = DataIn.GetByte();
            m_nSrcRoleRoomPos = DataIn.GetByte();
            m_nDesRoleRoomType = DataIn.GetByte();
            m_nDesRoleRoomPos = DataIn.GetByte();
            m_nRoleRoomState = DataIn.GetByte();
            m_nRoleTeamColor = DataIn.GetByte();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nSrcRoleRoomType);
            DataOut.PutByte(m_nSrcRoleRoomPos);
            DataOut.PutByte(m_nDesRoleRoomType);
            DataOut.PutByte(m_nDesRoleRoomPos);
            DataOut.PutByte(m_nRoleRoomState);
            DataOut.PutByte(m_nRoleTeamColor);
            return true;
        }
    
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_ChangeRoleRoomTypeSuc();
        }
    }
    
    public class GameMsg_C2S_ReportRoundMark : GameMsgBase
    {
        public byte m_nRound = 0;
        public byte m_nKeyRank = 0;
        public uint m_nMark = 0;
        public List<byte> m_lstRoundRank = new List<byte>();
        /// <summary>
        /// The key that Sign hashes; doEncode sends only the resulting code, never this string
        /// itself.
        /// </summary>
        public string m_strMD5Code = string.Empty;
        public byte m_nRoomType = 1;
        public GameMsg_C2S_ReportRoundMark()
            : base(5176)
        { }
    
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nRound);
            DataOut.PutByte(m_nKeyRank);
            DataOut.PutUInt(m_nMark);
            // As with the other lists, at most 65535 rank bytes keep this prefix in step with the
            // loop below.
            DataOut.PutUShort((ushort)m_lstRoundRank.Count);
            for (int i = 0; i < m_lstRoundRank.Count; ++i)
            {
                DataOut.PutByte(m_lstRoundRank[i]);
            }
            // The check code comes last, after every scored field.
            DataOut.PutString(Sign(m_strMD5Code));
            return true;
        }

        /// <summary>
        /// The check code: the MD5 (ASCII) of the key followed by the decimal text of round, key rank,
        /// mark and each rank byte, with no separators (key "k", round 1, key rank 2, mark 300, ranks
        /// [4, 5] hash "k1230045"). The reader computes the same with its own key.
        /// </summary>
        public string Sign(string key)
        {
            // Built by string concatenation, so each number is appended as its decimal text with
            // no padding or separator: a mark of 300 adds three characters and a mark of 5 adds
            // one.
            string strContext = key;
            strContext += m_nRound;
            strContext += m_nKeyRank;
            strContext += m_nMark;
            for (int i = 0; i < m_lstRoundRank.Count; ++i)
            {
                strContext += m_lstRoundRank[i];
            }
            // Encoding.ASCII turns any non-ASCII character in the key or text into '?' before
            // hashing, so such keys hash as their ASCII-replaced form.
            return PrideLor.Client.Common.XQMD5.GetByteMd5String(System.Text.Encoding.ASCII.GetBytes(strContext));
        }

        /// <summary>
        /// The check code doDecode read; the reader compares it with Sign(its key).
        /// </summary>
        public string m_strReceivedCode = string.Empty;

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nRound = DataIn.GetByte();
            m_nKeyRank = DataIn.GetByte();
            m_nMark = DataIn.GetUInt();
            ushort n = DataIn.GetUShort();
            // Replaces the list with one presized to the count, so a second decode does not
            // accumulate ranks.
            m_lstRoundRank = new List<byte>(n);
            for (int i = 0; i < n; ++i)
            {
                m_lstRoundRank.Add(DataIn.GetByte());
            }
            // doDecode never sets m_strMD5Code, so a decoded instance holds no key until the
            // reader passes its own to Sign.
            m_strReceivedCode = DataIn.GetPerfixString();
            return true;
        }
    }
    
    public class GameMsg_C2S_ReportEffectChange : GameMsgBase
    {
        public uint m_nMark;
        public int m_nSpecial;
        public byte m_nRound;
        public string m_strMD5Code = string.Empty;
        public byte m_nRoomType = 1;
        /// <summary>
        /// Sender constructor: stores the key with the three scored values; nothing is hashed until
        /// doEncode calls Sign.
        /// </summary>
        public GameMsg_C2S_ReportEffectChange(uint nMark,int nSpecial,byte nRound,string strMD5Code)
            : base(5182)
        {
            m_nMark = nMark;
            m_nSpecial = nSpecial;
            m_nRound = nRound;
            m_strMD5Code = strMD5Code;
        }
    
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // Body is the uint mark, the int special, the round byte, then the check code.
            DataOut.PutUInt(m_nMark);
            DataOut.PutInt(m_nSpecial);
            DataOut.PutByte(m_nRound);
            DataOut.PutString(Sign(m_strMD5Code));
            return true;
        }

        /// <summary>
        /// For the reader (MsgFactory.CreateClientMsg); doDecode fills the fields.
        /// </summary>
        public GameMsg_C2S_ReportEffectChange()
            : base(5182)
        {
        }

        /// <summary>
        /// The check code: the MD5 (ASCII) of the key followed by the decimal text of mark, special
        /// and round.
        /// </summary>
        public string Sign(string key)
        {
            // Same concatenation as the round report: key "k", mark 300, special 7, round 2 hash
            // "k30072".
            string strContext = key;
            strContext += m_nMark;
            strContext += m_nSpecial;
            strContext += m_nRound;
            return PrideLor.Client.Common.XQMD5.GetByteMd5String(System.Text.Encoding.ASCII.GetBytes(strContext));
        }

        /// <summary>
        /// The check code doDecode read; the reader compares it with Sign(its key).
        /// </summary>
        public string m_strReceivedCode = string.Empty;

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Fields are read in doEncode's order; m_strMD5Code is not set here.
            m_nMark = DataIn.GetUInt();
            m_nSpecial = DataIn.GetInt();
            m_nRound = DataIn.GetByte();
            m_strReceivedCode = DataIn.GetPerfixString();
            return true;
        }
    }

    
    /// <summary>
    /// Another empty body: both methods return true without touching the buffer.
    /// </summary>
    public class GameMsg_C2S_QuitMarkAward : GameMsgBase
    {
        public byte m_nRoomType = 1;
        public GameMsg_C2S_QuitMarkAward()
            : base(5178)
        { }
    
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            return true;
        }
    }
    
    
    public class GameMsg_C2S_LoadingStartRoomProgress : GameMsgBase
    {
        /// <summary>
        /// Sent as a raw byte with no range check here, so any value from 0 to 255 goes out
        /// unchanged.
        /// </summary>
        public byte m_nRate = 0;
        public GameMsg_C2S_LoadingStartRoomProgress()
            : base(5184)
        { }
    
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nRate);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nRate = DataIn.GetByte();
            return true;
        }
    }
    
    public class GameMsg_S2C_RoomReward : GameMsgBase
    {
        public List<RewardItemElem> m_RewardList = new List<RewardItemElem>();
    
        public GameMsg_S2C_RoomReward()
            : base((ushort)CMD.CMD_GET_ROOM_END_REWARD)
        {
                
        }
    
        public override bool doDecode(NetReadBuffer DataIn)
        {
            // A ushort count then that many RewardItemElem entries, each decoding its own bytes in
            // turn and appended to the initializer's list.
            ushort nInfoCount = DataIn.GetUShort();
            for(int i = 0;i < nInfoCount;++i)
            {
                RewardItemElem rewardItem = new RewardItemElem();
                rewardItem.doDecode(DataIn);
                m_RewardList.Add(rewardItem);
            }
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort((ushort)m_RewardList.Count);
            for (int i = 0; i < m_RewardList.Count; ++i)
            {
                m_RewardList[i].doEncode(DataOut);
            }
            return true;
        }
    
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RoomReward();
        }
    }

    public class GameMsg_C2S_JoinRoomTeam : GameMsgBase
    {
        public byte m_TeamType = 0;
    
        public GameMsg_C2S_JoinRoomTeam()
            : base(5190)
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
    }
    public class GameMsg_S2C_UpdateWholeRoomTeamInfo : GameMsgBase
    {
        public byte m_RoomDanceMode = 0;
        public List<RoleRoomTeamInfo> m_ListRoleRoomTeamInfo = new List<RoleRoomTeamInfo>();       //房间人员信息

        public GameMsg_S2C_UpdateWholeRoomTeamInfo()
            : base((ushort)CMD.CMD_NOTIFY_UPDATE_WHOLE_ROOMTEAM_INFO)
        {            
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // The dance mode byte precedes the count, so it has to be read before the team
            // entries; doEncode writes it first too.
            m_RoomDanceMode = DataIn.GetByte();
            ushort nInfoCount = DataIn.GetUShort();
            for(int i = 0;i < nInfoCount;++i)
            {
                RoleRoomTeamInfo roleInfo = new RoleRoomTeamInfo();
                roleInfo.doDecode(DataIn);
                m_ListRoleRoomTeamInfo.Add(roleInfo);
            }
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_RoomDanceMode);
            DataOut.PutUShort((ushort)m_ListRoleRoomTeamInfo.Count);
            for (int i = 0; i < m_ListRoleRoomTeamInfo.Count; ++i)
            {
                m_ListRoleRoomTeamInfo[i].doEncode(DataOut);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_UpdateWholeRoomTeamInfo();
        }
    }
    public class GameMsg_S2C_EndToSelectPartner : GameMsgBase
    {
        public List<HeartBeatTeamInfo> m_HBTeamInfo = new List<HeartBeatTeamInfo>();             // 心跳队伍信息列表

        public GameMsg_S2C_EndToSelectPartner()
            : base(5196)
        {
            
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // A ushort count then that many HeartBeatTeamInfo entries, appended to the list built
            // by the initializer.
            ushort nInfoCount = DataIn.GetUShort();
            for(int i = 0;i < nInfoCount;++i)
            {
                HeartBeatTeamInfo teamInfo = new HeartBeatTeamInfo();
                teamInfo.doDecode(DataIn);
                m_HBTeamInfo.Add(teamInfo);
            }
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort((ushort)m_HBTeamInfo.Count);
            for (int i = 0; i < m_HBTeamInfo.Count; ++i)
            {
                m_HBTeamInfo[i].doEncode(DataOut);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_EndToSelectPartner();
        }
    }
    public class GameMsg_C2S_SelectPartner : GameMsgBase
    {
        public uint m_PartnerID = 0;

        public GameMsg_C2S_SelectPartner()
            : base(5199)
        {            
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // The body is the partner's uint alone.
            DataOut.PutUInt(m_PartnerID);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_PartnerID = DataIn.GetUInt();
            return true;
        }
    }

    public class GameMsg_S2C_UpdateHeartBeatMark : GameMsgBase
    {
        public List<HeartBeatMarkInfo> m_HeartBeatMarkInfo = new List<HeartBeatMarkInfo>();

        public GameMsg_S2C_UpdateHeartBeatMark()
            : base((ushort)CMD.CMD_SET_HEARTBEAT_MARK)
        {            
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {   
            // A ushort count then that many HeartBeatMarkInfo entries, each decoding itself;
            // appended to the initializer's list, so one decode per instance.
            ushort nInfoCount = DataIn.GetUShort();
            for(int i = 0;i < nInfoCount;++i)
            {
                HeartBeatMarkInfo markInfo = new HeartBeatMarkInfo();
                markInfo.doDecode(DataIn);
                m_HeartBeatMarkInfo.Add(markInfo);
            }
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort((ushort)m_HeartBeatMarkInfo.Count);
            for (int i = 0; i < m_HeartBeatMarkInfo.Count; ++i)
            {
                m_HeartBeatMarkInfo[i].doEncode(DataOut);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_UpdateHeartBeatMark();
        }
    }
}

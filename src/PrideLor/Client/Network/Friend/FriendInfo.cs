/*
 * Holds the client's view of one friend-list entry and the wire records that fill it.
 * FriendMsgInfo, FriendMsgOnlineInfo, PlayerInfo and SearchItemInfo each read fields from a
 * NetReadBuffer in doDecode and write the same fields in the same order in doEncode, so the two
 * methods must change together. FriendInfo never touches a buffer. The SetFriendMsgInfo overloads
 * and SetPlayerInfo copy a decoded record into it, and CopyFrom duplicates another entry. Each
 * setter overwrites only the fields its source carries and leaves the rest as they were.
 */
using System;

namespace PrideLor.Client.Network.Friend
{
    /// <summary>
    /// A mutable entry with public fields. The setters copy into it rather than building new
    /// instances, so one object can be refreshed from several record kinds in turn.
    /// </summary>
    public class FriendInfo
    {
        public uint m_nRoleID = 0;
        public string m_strRoleName = null;
        public string m_strNotes = null;
        public ushort m_nLev = 0;
        public byte m_nSex = 0;

        /// <summary>
        /// Kept private so it is reached through Line and IsOnLine. With no initializer it starts
        /// at 0, which IsOnLine already counts as online.
        /// </summary>
        private int m_nLine;
        public string m_strLineName = System.String.Empty; // 线路名
        public int m_nRoomID;

        // 画面状态
        public byte m_State = 0;

        public bool IsOnLine
        {
            get { return m_nLine > -1; }
        }

        public int Line
        {
            get { return m_nLine; }
            set { m_nLine = value; }
        }

        /// <summary>
        /// Both SetFriendMsgInfo overloads fill this from the record's m_nRelationType;
        /// SetPlayerInfo leaves it untouched.
        /// </summary>
        public byte m_bRelationType;
        public byte m_bSenderCallBy = 0;
        public byte m_bSenderCallTo = 0;

        public bool m_bIsVIP = false;
        public ushort m_nVIPLevel = 0;
        /// <summary>
        /// Only CopyFrom assigns m_bPlaying; none of the setters here set it.
        /// </summary>
        public bool m_bPlaying = false;

        public byte m_nConstellation = 0; //星座

        public FriendInfo(){
        }

        /// <summary>
        /// Copies every field of info, including the private line, so the two entries then read the
        /// same; strings are shared as references. A null info throws NullReferenceException on the
        /// first access.
        /// </summary>
        public void CopyFrom(FriendInfo info)
        {
            m_nRoleID          = info.m_nRoleID;
            m_strRoleName      = info.m_strRoleName;
            m_strNotes         = info.m_strNotes;

            m_nLev             = info.m_nLev;
            m_nSex             = info.m_nSex;
            m_nLine            = info.m_nLine;
            m_strLineName      = info.m_strLineName;
            m_nRoomID          = info.m_nRoomID;
            m_State            = info.m_State;
            m_bRelationType    = info.m_bRelationType;
            m_bSenderCallBy    = info.m_bSenderCallBy;
            m_bSenderCallTo    = info.m_bSenderCallTo;
            m_bIsVIP           = info.m_bIsVIP;
            m_nVIPLevel        = info.m_nVIPLevel;
            m_bPlaying             = info.m_bPlaying;

            m_nConstellation = info.m_nConstellation;
        }

        public void SetFriendMsgInfo(FriendMsgInfo info)
        {
            m_nRoleID = info.m_nRoleID;
            m_strRoleName = info.m_strName;
            m_strNotes = info.m_strNotes;

            m_nLev = info.m_nLevel;
            m_nSex = info.m_nSex;
            m_bRelationType = info.m_nRelationType;
            m_bSenderCallBy = info.m_bCallBy;
            m_bSenderCallTo = info.m_bCallTo;

            m_bIsVIP = info.m_bIsVIP;
            m_nVIPLevel = info.m_nVIPLevel;
        }

        /// <summary>
        /// Fills the same fields as the FriendMsgInfo overload plus line, line name, room and
        /// state, so this is the overload that sets online status.
        /// </summary>
        public void SetFriendMsgInfo(FriendMsgOnlineInfo info)
        {
            m_nRoleID = info.m_nRoleID;
            m_strRoleName = info.m_strName;
            m_strNotes = info.m_strNotes;

            m_nLev = info.m_nLevel;
            m_nSex = info.m_nSex;

            m_nLine = info.m_nLine;
            m_strLineName = info.m_strLineName;

            // The room ID arrives as a uint. Above int.MaxValue, for example at 3000000000,
            // Convert.ToInt32 throws OverflowException instead of wrapping to a negative number.
            m_nRoomID = Convert.ToInt32(info.m_nRoomID);
            m_State = info.m_bState;
            m_bRelationType = info.m_nRelationType;

            m_bSenderCallBy = info.m_bCallBy;
            m_bSenderCallTo = info.m_bCallTo;

            m_bIsVIP = info.m_bIsVIP;
            m_nVIPLevel = info.m_nVIPLevel;
        }

        /// <summary>
        /// Copies the profile fields PlayerInfo carries; notes, relation, line and room stay as
        /// they were.
        /// </summary>
        public void SetPlayerInfo(PlayerInfo info)
        {
            m_nRoleID = info.m_nRoleID;
            m_strRoleName = info.m_strName;
            m_nLev = info.m_nLevel;
            m_nSex = info.m_nSex;
            
            m_nConstellation = info.m_nConstellation;

            // VIP status is derived, not sent: level 0 gives false, and any level from 1 up, say
            // 3, gives true.
            m_bIsVIP = info.m_nVIPLevel > 0 ? true : false;
            m_nVIPLevel = info.m_nVIPLevel;
        }
    }

    /// <summary>
    /// Wire record of a friend without online details. Field order is role ID, name, notes, sex,
    /// level, relation type, two call bytes, VIP flag and VIP level.
    /// </summary>
    public class FriendMsgInfo
    {
        public uint m_nRoleID = 0;
        public string m_strName = null;
        public string m_strNotes = null;
        public byte m_nSex = 0;
        public ushort m_nLevel = 0;

        public byte m_nRelationType;
        public byte m_bCallBy = 0;
        public byte m_bCallTo = 0;

        public bool m_bIsVIP = false;
        public ushort m_nVIPLevel = 0;

        public FriendMsgInfo()
        {
        }

        /// <summary>
        /// Reads in the exact order doEncode writes; reordering one side alone shifts every later
        /// field.
        /// </summary>
        public void doDecode(NetReadBuffer DataIn)
        {
            m_nRoleID = DataIn.GetUInt();
            m_strName = DataIn.GetPerfixString();
            m_strNotes = DataIn.GetPerfixString();

            m_nSex = DataIn.GetByte();
            m_nLevel = DataIn.GetUShort();

            m_nRelationType = DataIn.GetByte();
            m_bCallBy = DataIn.GetByte();
            m_bCallTo = DataIn.GetByte();

            m_bIsVIP = DataIn.GetBool();
            m_nVIPLevel = DataIn.GetUShort();
        }
        public void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nRoleID);
            DataOut.PutString(m_strName);
            DataOut.PutString(m_strNotes);
            DataOut.PutByte(m_nSex);
            DataOut.PutUShort(m_nLevel);
            DataOut.PutByte(m_nRelationType);
            DataOut.PutByte(m_bCallBy);
            DataOut.PutByte(m_bCallTo);
            DataOut.PutBool(m_bIsVIP);
            DataOut.PutUShort(m_nVIPLevel);
        }
    }
    /// <summary>
    /// S2C,得到在线玩家更详细信息
    /// </summary>
    public class FriendMsgOnlineInfo
    {
        public uint m_nRoleID;                 // 角色Id
        public string m_strName;                // 角色名
        public string m_strNotes;               // 备注名
        public byte m_nSex;                 // 性别
        public ushort m_nLevel;                  // 等级
        /// <summary>
        /// Signed, so a negative value can reach FriendInfo.Line, where any value below 0 reads as
        /// offline.
        /// </summary>
        public int m_nLine;                  // 线路
        public string m_strLineName;            // 线路名称
        public uint m_nRoomID;                // 房间ID
        public byte m_bState;                // 角色状态

        public byte m_nRelationType;                 // 关系类型
        public byte m_bCallBy = 0;                   // 称呼的我
        public byte m_bCallTo = 0;                   // 我称呼对方

        public bool m_bIsVIP = false;                // 是否VIP
        public ushort m_nVIPLevel = 0;               // VIP等级

        public FriendMsgOnlineInfo()
        {
        }

        /// <summary>
        /// Same layout as FriendMsgInfo, with line, line name, room ID and state inserted between
        /// level and relation type.
        /// </summary>
        public void doDecode(NetReadBuffer DataIn)
        {
            m_nRoleID = DataIn.GetUInt();
            m_strName = DataIn.GetPerfixString();
            m_strNotes = DataIn.GetPerfixString();
            m_nSex = DataIn.GetByte();
            m_nLevel = DataIn.GetUShort();
            m_nLine = DataIn.GetInt();
            m_strLineName = DataIn.GetPerfixString();
            m_nRoomID = DataIn.GetUInt();
            m_bState = DataIn.GetByte();
            m_nRelationType = DataIn.GetByte();

            m_bCallBy = DataIn.GetByte();
            m_bCallTo = DataIn.GetByte();

            m_bIsVIP = DataIn.GetBool();
            m_nVIPLevel = DataIn.GetUShort();
        }
        public void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nRoleID);
            DataOut.PutString(m_strName);
            DataOut.PutString(m_strNotes);
            DataOut.PutByte(m_nSex);
            DataOut.PutUShort(m_nLevel);
            DataOut.PutInt(m_nLine);
            DataOut.PutString(m_strLineName);
            DataOut.PutUInt(m_nRoomID);
            DataOut.PutByte(m_bState);
            DataOut.PutByte(m_nRelationType);
            DataOut.PutByte(m_bCallBy);
            DataOut.PutByte(m_bCallTo);
            DataOut.PutBool(m_bIsVIP);
            DataOut.PutUShort(m_nVIPLevel);
        }
    }

    /// <summary>
    /// Profile record. Unlike FriendMsgInfo it sends level before sex and carries no notes,
    /// relation or VIP flag.
    /// </summary>
    public class PlayerInfo
    {
        public uint m_nRoleID;              //角色id
        public string m_strName;             //角色名
        public ushort m_nLevel;               //等级
        public byte m_nSex;                  //性别
        public byte m_nConstellation;        //星座
        public ushort m_nVIPLevel;               //VIP等级

        public PlayerInfo()
        {

        }

        public void doDecode(NetReadBuffer DataIn)
        {
            m_nRoleID = DataIn.GetUInt();
            m_strName = DataIn.GetPerfixString();
            m_nLevel = DataIn.GetUShort();
            m_nSex = DataIn.GetByte();
            m_nConstellation = DataIn.GetByte();
            m_nVIPLevel = DataIn.GetUShort();
        }
        public void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nRoleID);
            DataOut.PutString(m_strName);
            DataOut.PutUShort(m_nLevel);
            DataOut.PutByte(m_nSex);
            DataOut.PutByte(m_nConstellation);
            DataOut.PutUShort(m_nVIPLevel);
        }
    }

    /// <summary>
    /// Pairs a byte index with a description string; encode and decode both keep the index first.
    /// </summary>
    public class SearchItemInfo
    {
        public byte m_nIndex;
        public string m_strDesc = System.String.Empty;
        public SearchItemInfo()
        {
        }
        public void doDecode(NetReadBuffer DataIn)
        {
            m_nIndex = DataIn.GetByte();
            m_strDesc = DataIn.GetPerfixString();
        }
        public void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nIndex);
            DataOut.PutString(m_strDesc);
        }
    }
}

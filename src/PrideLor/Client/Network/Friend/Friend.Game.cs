/*
 * Defines the friend messages: one the client sends to change the notes kept on a friend, and
 * several the server sends about player searches, a search failure and a HeartBeatMakeFriend
 * partner notice. In each type, doEncode and doDecode write and read the same fields in the same
 * order, so the two must be changed together or the stream falls out of step. Messages that carry
 * lists write a 16-bit count and then each entry through that entry type's own doEncode or
 * doDecode. Each server-to-client type in this file exposes CreateMsg, which returns a new, empty
 * instance typed as GameMsgBase.
 */
using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Common.Messenger;

namespace PrideLor.Client.Network.Friend
{
    /*******************      CS ********************/
    public class GameMsg_C2S_ReworkFriendNotes : GameMsgBase
    {
        public string m_strNotes;
        public uint m_nSelectRoleID;

        public GameMsg_C2S_ReworkFriendNotes()
            : base((ushort)MsgID.MSG_C2S_REWORK_FRIEND_NOTES)
        {
        }

        /// <summary>
        /// Writes the role ID before the notes text, and doDecode reads them back in that order;
        /// swapping either pair would read string bytes as the number.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(this.m_nSelectRoleID);
            DataOut.PutString(this.m_strNotes);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            this.m_nSelectRoleID = DataIn.GetUInt();
            // GetPerfixString is the read counterpart used throughout for text written with
            // PutString.
            this.m_strNotes = DataIn.GetPerfixString();
            return true;
        }
    }

    /*******************      SC ********************/
    /// <summary>
    /// 服务器返回查找结果
    /// </summary>
    public class GameMsg_S2C_FindPlayerResult : GameMsgBase
    {
        /// <summary>
        /// doDecode appends to this list without clearing it, so a reused instance would accumulate
        /// entries; CreateMsg hands out a fresh, empty one.
        /// </summary>
        public List<PlayerInfo> list = new List<PlayerInfo>();
        public GameMsg_S2C_FindPlayerResult()
            : base((ushort)MsgID.MSG_S2C_FIND_PLAYER_RESULT)
        { }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            // The 16-bit prefix limits the list to 65,535 entries; a count of zero leaves the list
            // empty and reads nothing more.
            ushort count = DataIn.GetUShort();

            for (int i = 0; i < count; i++)
            {
                PlayerInfo info = new PlayerInfo();
                info.doDecode(DataIn);
                list.Add(info);
            }
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // The prefix is the list's size cast to ushort, matching what doDecode reads.
            DataOut.PutUShort((ushort)list.Count);
            for (int i = 0; i < list.Count; ++i)
            {
                list[i].doEncode(DataOut);
            }
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_FindPlayerResult();
        }
    }

    public class GameMsg_S2C_FindPlayerFail : GameMsgBase
    {
        public string m_strError = string.Empty;
        public int m_coolTime = 0;
        public GameMsg_S2C_FindPlayerFail()
            : base((ushort)MsgID.MSG_S2C_FIND_PLAYER_FAIL)
        { }
        /// <summary>
        /// Reads the error text and then the int m_coolTime, the same order doEncode writes them.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            this.m_strError = DataIn.GetPerfixString();
            this.m_coolTime = DataIn.GetInt();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(this.m_strError);
            DataOut.PutInt(this.m_coolTime);
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_FindPlayerFail();
        }
    }

    public class GameMsg_S2C_HeartBeatMakeFriend : GameMsgBase
    {
        public uint m_PartnerID = 0;
        public string m_PartnerName = string.Empty;
        public byte m_PartnerSex = 0;
        public bool m_PartnerIsVIP = false;
        public ushort m_PartnerVIPLev;

        public GameMsg_S2C_HeartBeatMakeFriend()
            : base((ushort)MsgID.MSG_S2C_HEART_BEAT_MAKE_FRIEND)
        { }
        /// <summary>
        /// Fixed order of five fields: uint ID, string name, byte sex, bool VIP flag, ushort VIP
        /// level; doEncode mirrors it exactly.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            this.m_PartnerID = DataIn.GetUInt();
            this.m_PartnerName = DataIn.GetPerfixString();
            this.m_PartnerSex = DataIn.GetByte();
            this.m_PartnerIsVIP = DataIn.GetBool();
            this.m_PartnerVIPLev = DataIn.GetUShort();

            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(this.m_PartnerID);
            DataOut.PutString(this.m_PartnerName);
            DataOut.PutByte(this.m_PartnerSex);
            DataOut.PutBool(this.m_PartnerIsVIP);
            DataOut.PutUShort(this.m_PartnerVIPLev);
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_HeartBeatMakeFriend();
        }
    }

    public class GameMsg_S2C_FindPlayer : GameMsgBase
    {
        public List<SearchItemInfo> m_SearchFirst = new List<SearchItemInfo>();  //搜索结果。第一优先级

        /// <summary>
        /// Keyed by FindFriendNameType; after doDecode it holds exactly one list for each value
        /// below Max, some of which may be empty.
        /// </summary>
        public Dictionary<FindFriendNameType, List<SearchItemInfo>> m_DicSearchSecondLevel = new Dictionary<FindFriendNameType, List<SearchItemInfo>>();
        public GameMsg_S2C_FindPlayer()
            : base((ushort)MsgID.MSG_S2C_FIND_PLAYER)
        { }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Both collections are cleared first, so decoding into a reused instance does not make
            // Dictionary.Add throw on an existing key or keep old results.
            m_SearchFirst.Clear();
            m_DicSearchSecondLevel.Clear();

            ushort countFirstResult = DataIn.GetUShort();          // 第一优先级

            for (int i = 0; i < countFirstResult; i++)
            {
                SearchItemInfo itemInfo = new SearchItemInfo();
                itemInfo.doDecode(DataIn);
                m_SearchFirst.Add(itemInfo);
            }

            // One count-prefixed list is read for each FindFriendNameType value below Max, in
            // enum order. A type with no results still sends a zero count and gets an empty list.
            for (int i = 0; i < (int)FindFriendNameType.Max; i++)
            {
                List<SearchItemInfo> list = new List<SearchItemInfo>();

                ushort countSecond = DataIn.GetUShort();
                for (int j = 0; j < countSecond; j++)
                {
                    SearchItemInfo itemInfo = new SearchItemInfo();
                    itemInfo.doDecode(DataIn);
                    list.Add(itemInfo);
                }

                // Each key is added once per decode, because the dictionary was emptied at the
                // start.
                m_DicSearchSecondLevel.Add((FindFriendNameType)i, list);
            }
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_FindPlayer();
        }

        /// <summary>
        /// The first list, then one list per FindFriendNameType below Max (empty when absent).
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // A null first list is sent as count zero, and a null entry is written as a default
            // SearchItemInfo, so the entries written still match the count.
            int n = m_SearchFirst == null ? 0 : m_SearchFirst.Count;
            DataOut.PutUShort((ushort)n);
            for (int i = 0; i < n; i++)
            {
                (m_SearchFirst[i] ?? new SearchItemInfo()).doEncode(DataOut);
            }
            // A type missing from the dictionary writes count zero. For example, with Max at 3 and
            // only type 1 present holding two items, the counts written here are 0, 2, 0, with the
            // two items after the 2.
            for (int t = 0; t < (int)FindFriendNameType.Max; t++)
            {
                List<SearchItemInfo> list = null;
                if (m_DicSearchSecondLevel != null)
                {
                    m_DicSearchSecondLevel.TryGetValue((FindFriendNameType)t, out list);
                }
                n = list == null ? 0 : list.Count;
                DataOut.PutUShort((ushort)n);
                for (int i = 0; i < n; i++)
                {
                    (list[i] ?? new SearchItemInfo()).doEncode(DataOut);
                }
            }
            return true;
        }
    }
}

/*
 * Requests and receives system-recommended friends. The client sends a refresh type byte and an
 * int refresh count. The server replies with an error byte, a float cooldown, a ushort chance
 * count and a count-prefixed PlayerInfo list. Encode and decode in each type mirror each other
 * field by field.
 */
using System.Collections.Generic;
using PrideLor.Client.Common.Messenger;

namespace PrideLor.Client.Network.Friend
{
    /// <summary>
    /// 获取系统推荐好友请求
    /// </summary>
    public class GameMsg_C2S_GetRecommendFriends : GameMsgBase
    {
        /// <summary>
        /// Sent as a byte, followed by m_nRefreshCount as an int; doDecode reads both back with the
        /// same widths.
        /// </summary>
        public byte m_nRefreshType;
        public int m_nRefreshCount;

        public GameMsg_C2S_GetRecommendFriends()
            : base((ushort)MsgID.MSG_C2S_GET_RECOMMEND_FRIENDS) { }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(this.m_nRefreshType);
            DataOut.PutInt(this.m_nRefreshCount);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            this.m_nRefreshType = DataIn.GetByte();
            this.m_nRefreshCount = DataIn.GetInt();
            return true;
        }
    }

    /// <summary>
    /// 获取推荐好友返回
    /// </summary>
    public class GameMsg_S2C_GetRecommendFriendsResult : GameMsgBase
    {
        public byte m_nErrorType;
        public float m_nRefreshCDTime;
        public ushort m_nRefreshChance;
        public List<PlayerInfo> m_ListPlayerInfos = new List<PlayerInfo>();

        public GameMsg_S2C_GetRecommendFriendsResult()
            : base((ushort)MsgID.MSG_S2C_GET_RECOMMEND_FRIENDS_RESULT) { }

        /// <summary>
        /// The three scalar fields come before the list, so the count is read only after them.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nErrorType = DataIn.GetByte();
            m_nRefreshCDTime = DataIn.GetFloat();
            m_nRefreshChance = DataIn.GetUShort();

            ushort count = DataIn.GetUShort();
            // Entries are appended to m_ListPlayerInfos without clearing it first; an instance
            // from CreateMsg starts empty.
            for (int i = 0; i < count; i++)
            {
                PlayerInfo info = new PlayerInfo();
                info.doDecode(DataIn);
                m_ListPlayerInfos.Add(info);
            }
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nErrorType);
            DataOut.PutFloat(m_nRefreshCDTime);
            DataOut.PutUShort(m_nRefreshChance);
            // The prefix is the list's size cast to ushort, as doDecode expects.
            DataOut.PutUShort((ushort)m_ListPlayerInfos.Count);
            for (int i = 0; i < m_ListPlayerInfos.Count; ++i)
            {
                m_ListPlayerInfos[i].doEncode(DataOut);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetRecommendFriendsResult();
        }
    }
}

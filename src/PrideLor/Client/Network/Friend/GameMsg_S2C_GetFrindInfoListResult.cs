/*
 * Server reply with the friend list, sent as a UShort count followed by FriendMsgOnlineInfo
 * records, which are decoded into m_FriendList.
 */
using System;
using System.Collections.Generic;

namespace PrideLor.Client.Network.Friend
{
    /// <summary>
    /// LD_GetFrindInfoListResult
    /// </summary>
    public class GameMsg_S2C_GetFrindInfoListResult: GameMsgBase
    {
        //数量
        public UInt16 m_nFrindCount;
        //朋友列表
        public List<FriendMsgOnlineInfo> m_FriendList;

        public GameMsg_S2C_GetFrindInfoListResult()
            : base((ushort)PrideLor_MsgId.ID_LD_S2C_GET_FRIEND_INFO_LIST_SUC)
        {
            // The constructor creates the list and zeroes the count, so a fresh message from
            // CreateMsg starts empty.
            if (m_FriendList == null)
            {
                m_FriendList = new List<FriendMsgOnlineInfo>();
            }

            m_nFrindCount = 0;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetFrindInfoListResult();
        }

        public override bool doDecode(NetReadBuffer DataOut)
        {
            m_nFrindCount = DataOut.GetUShort();

            // Every record is decoded even when m_FriendList is null, so the stream position
            // advances the same either way; only the Add is skipped.
            for (uint i = 0; i < m_nFrindCount; i++)
            {
                FriendMsgOnlineInfo info = new FriendMsgOnlineInfo();
                info.doDecode(DataOut);
                if (m_FriendList != null)
                {
                    m_FriendList.Add(info);
                }
            }
            return true;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {

            // Sends the list's current size, not m_nFrindCount, so the two can differ after the
            // list is edited.
            int n = m_FriendList == null ? 0 : m_FriendList.Count;
            DataOut.PutUShort((UInt16)n);
            for (int i = 0; i < n; i++)
            {
                (m_FriendList[i] ?? new FriendMsgOnlineInfo()).doEncode(DataOut);
            }
            return true;
        }
    }
}

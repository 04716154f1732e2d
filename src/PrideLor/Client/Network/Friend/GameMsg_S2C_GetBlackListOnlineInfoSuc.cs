/*
 * Server reply with online details of black-listed players: a UShort count and that many
 * FriendMsgOnlineInfo records, collected in list.
 */
using System;
using System.Collections.Generic;

namespace PrideLor.Client.Network.Friend
{
    public class GameMsg_S2C_GetBlackListOnlineInfoSuc : GameMsgBase
    {
        public UInt16 m_Count;
        public List<FriendMsgOnlineInfo> list;

        public GameMsg_S2C_GetBlackListOnlineInfoSuc()
            : base((ushort)PrideLor_MsgId.ID_LD_S2C_GET_BLACKLIST_ONLINE_INFO_SUC)
        {
            // The list field has no initializer, so this check always creates it at construction.
            if (list == null)
            {
                list = new List<FriendMsgOnlineInfo>();
            }
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // m_Count keeps the received count; encode ignores it and sends list.Count instead.
            m_Count = DataIn.GetUShort();
            for (int i = 0; i < m_Count; i++)
            {
                FriendMsgOnlineInfo info = new FriendMsgOnlineInfo();
                info.doDecode(DataIn);
                list.Add(info);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetBlackListOnlineInfoSuc();
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {

            // A null list gives count 0, and null entries are written as default records, which
            // keeps the count and the records in step.
            int n = list == null ? 0 : list.Count;
            DataOut.PutUShort((UInt16)n);
            for (int i = 0; i < n; i++)
            {
                (list[i] ?? new FriendMsgOnlineInfo()).doEncode(DataOut);
            }
            return true;
        }
    }
}

/*
 * Server success reply for a temporary-list request: a list type byte, a UShort count, then that
 * many FriendMsgOnlineInfo records gathered in list.
 */
using System;
using System.Collections.Generic;

namespace PrideLor.Client.Network.Friend
{
    public class GameMsg_S2C_GetTempListPlayerOnlineInfoSuc : GameMsgBase
    {
        public byte m_nListType;
        public UInt16 m_Count;
        public List<FriendMsgOnlineInfo> list;

        public GameMsg_S2C_GetTempListPlayerOnlineInfoSuc()
            : base((ushort)PrideLor_MsgId.ID_LD_S2C_GET_TEMP_LIST_PLAYER_ONLINE_INFO_SUC)
        {
            // list has no initializer, so it is always created here before any decode.
            if (list == null)
            {
                list = new List<FriendMsgOnlineInfo>();
            }
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nListType = DataIn.GetByte();
            m_Count = DataIn.GetUShort();
            // Records are appended, so decoding twice into one message keeps both sets.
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
            return new GameMsg_S2C_GetTempListPlayerOnlineInfoSuc();
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // The list type goes first, then list.Count rather than m_Count; a null list sends 0.
            DataOut.PutByte(m_nListType);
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

/*
 * Server reply for a friend desire request carrying two uints, a role ID followed by an item ID;
 * both methods keep that order.
 */
using System;

namespace PrideLor.Client.Network.Friend
{
    public class GameMsg_S2C_SendFriendDesireSec : GameMsgBase
    {
        public UInt32 m_nRoleID;
        public UInt32 m_nItemID;
        public GameMsg_S2C_SendFriendDesireSec()
            : base((ushort)PrideLor_MsgId.ID_LD_S2C_SEND_FRIEND_DESIRE_SEC)
        {
        }

        public override bool doDecode(NetReadBuffer DataOut)
        {
            m_nRoleID = DataOut.GetUInt();
            m_nItemID = DataOut.GetUInt();

            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nRoleID);
            DataOut.PutUInt(m_nItemID);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_SendFriendDesireSec();
        }
    }
}

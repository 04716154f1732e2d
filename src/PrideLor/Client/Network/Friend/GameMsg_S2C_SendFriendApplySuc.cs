/*
 * Server confirmation that a friend application was sent, carrying only a name string. Decode
 * reads it with GetPerfixString and encode writes it with PutString.
 */
using System;

namespace PrideLor.Client.Network.Friend
{
    //发送好友申请成功
    public class GameMsg_S2C_SendFriendApplySuc : GameMsgBase
    {
        public String m_strName;

        public GameMsg_S2C_SendFriendApplySuc()
            : base((ushort)PrideLor_MsgId.ID_LD_S2C_SEND_FRIEND_APPLY_SUC)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_strName = DataIn.GetPerfixString();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_strName);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_SendFriendApplySuc();
        }
    }
}

/*
 * Server confirmation of a friend deletion whose body is the removed role ID as a single uint.
 * CreateMsg hands a new blank message to the receiver for decoding.
 */
using System;

namespace PrideLor.Client.Network.Friend
{
    /// <summary>
    /// 删除朋友成功
    /// </summary>
    public class GameMsg_S2C_RemoveFriendSuc : GameMsgBase
    {
        public UInt32 m_nRoleId;

        public GameMsg_S2C_RemoveFriendSuc() :
            base((ushort)PrideLor_MsgId.ID_LD_S2C_REMOVE_FRIEND_SUC)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nRoleId = DataIn.GetUInt();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nRoleId);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RemoveFriendSuc();
        }
    }
}

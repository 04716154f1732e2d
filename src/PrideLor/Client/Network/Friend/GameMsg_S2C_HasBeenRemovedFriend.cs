/*
 * Server notice that another player removed the friendship. The body is that player's role ID as
 * one uint, and CreateMsg returns an empty instance for decoding.
 */
using System;

namespace PrideLor.Client.Network.Friend
{
    /// <summary>
    /// S2C,对方把我移除通知我（友好关系解除)
    /// </summary>
    public class GameMsg_S2C_HasBeenRemovedFriend : GameMsgBase
    {
        public UInt32 m_nRoleId;
        public GameMsg_S2C_HasBeenRemovedFriend()
            : base((ushort)PrideLor_MsgId.ID_LD_S2C_HAS_BENN_REMOVED_FRIEND)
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
            return new GameMsg_S2C_HasBeenRemovedFriend();
        }
    }
}

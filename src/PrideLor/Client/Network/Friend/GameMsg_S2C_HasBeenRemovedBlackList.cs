/*
 * Server notice that the other side removed a black-list relation, identified by one uint role ID.
 * Decode and encode each handle only that field.
 */
using System;

namespace PrideLor.Client.Network.Friend
{
    /// <summary>
    /// S2C,黑名单关系通知对方玩家(对方黑名单关系解除)
    /// </summary>
    public class GameMsg_S2C_HasBeenRemovedBlackList : GameMsgBase
    {
        public UInt32 m_nRoleId;
        public GameMsg_S2C_HasBeenRemovedBlackList()
            : base((ushort)PrideLor_MsgId.ID_LD_S2C_HAS_BENN_REMOVED_BLACKLIST)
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
            return new GameMsg_S2C_HasBeenRemovedBlackList();
        }
    }
}

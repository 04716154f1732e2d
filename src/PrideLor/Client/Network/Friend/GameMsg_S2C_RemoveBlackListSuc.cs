/*
 * Server confirmation that a player left the black list. The only field is that role ID, written
 * and read as one uint, and CreateMsg supplies a blank instance.
 */
using System;

namespace PrideLor.Client.Network.Friend
{
    /// <summary>
    /// S2C 移出黑名单完毕
    /// </summary>
    public class GameMsg_S2C_RemoveBlackListSuc : GameMsgBase
    {
        public UInt32 m_nRoleId;
        public GameMsg_S2C_RemoveBlackListSuc()
            : base((ushort)PrideLor_MsgId.ID_LD_S2C_REMOVE_BLACKLIST_SUC)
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
            return new GameMsg_S2C_RemoveBlackListSuc();
        }
    }
}

/*
 * Client request to delete the friend m_nRoleId. The body is just this uint, written and read at
 * the same position.
 */
using System;

namespace PrideLor.Client.Network.Friend
{
    /// <summary>
    /// C2S,请求删除朋友
    /// </summary>
    public class GameMsg_C2S_RemoveFriend : GameMsgBase
    {
        public UInt32 m_nRoleId;

        public GameMsg_C2S_RemoveFriend()
            :base((ushort)PrideLor_MsgId.ID_LD_C2S_REMOVE_FRIEND)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nRoleId);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nRoleId = DataIn.GetUInt();
            return true;
        }
    }
}

/*
 * Client request to take m_nRoleId off the black list. The body is that one uint, and encode and
 * decode mirror each other.
 */
using System;

namespace PrideLor.Client.Network.Friend
{
    /// <summary>
    /// C2S 移出黑名单
    /// </summary>
    public class GameMsg_C2S_RemoveBlackList : GameMsgBase
    {
        public UInt32 m_nRoleId;
        public GameMsg_C2S_RemoveBlackList() 
            : base((ushort)PrideLor_MsgId.ID_LD_C2S_REMOVE_BLACKLIST)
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

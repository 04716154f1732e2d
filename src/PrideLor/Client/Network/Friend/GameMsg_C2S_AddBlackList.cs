/*
 * Client black-list request whose whole body is the target role ID as one uint. It is sent under
 * ID_LD_C2S_ADD_BLACKLIST rather than the black-friend ID.
 */
using System;

namespace PrideLor.Client.Network.Friend
{
    public class GameMsg_C2S_AddBlackList : GameMsgBase
    {
        public UInt32 m_nRoleId;
        public GameMsg_C2S_AddBlackList() 
            : base((ushort)PrideLor_MsgId.ID_LD_C2S_ADD_BLACKLIST)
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

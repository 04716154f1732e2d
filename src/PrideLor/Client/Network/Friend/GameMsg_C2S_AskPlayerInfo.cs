/*
 * Client request for player information. The body is one uint role ID, which the constructor sets
 * to 0, the value the field comment marks as oneself.
 */
using System;

namespace PrideLor.Client.Network.Friend
{
    public class GameMsg_C2S_AskPlayerInfo : GameMsgBase
    {
        public UInt32 m_nRoleID; //0,自己，> 0 别人的id

        public GameMsg_C2S_AskPlayerInfo()
            : base((ushort)PrideLor_MsgId.ID_LD_C2S_ASK_PLAYERINFORMATION)
        {
            m_nRoleID = 0;
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // A null buffer writes nothing but still reports success.
            if (DataOut != null)
            {
                DataOut.PutUInt(m_nRoleID);
            }

            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nRoleID = DataIn.GetUInt();
            return true;
        }
    }
}

/*
 * Server reply that carries the invitation-code binding activity. doDecode and doEncode pass the
 * whole buffer to one BindInvCodeActivityInfo, whose extra fields depend on its activity type
 * check.
 */
using System;

namespace PrideLor.Client.Network.Activity
{
    public class GameMsg_S2C_GetBindInfoSuc : GameMsgBase
    {
        public BindInvCodeActivityInfo m_BindInvitationCode = new BindInvCodeActivityInfo();

        public GameMsg_S2C_GetBindInfoSuc() : base((UInt16)EMsgTypeSvr2CWorld.EMTSvr2CWorld_BindInfoSuc)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_BindInvitationCode.doDecode(DataIn);
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            m_BindInvitationCode.doEncode(DataOut);
            return true;
        }

        new public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetBindInfoSuc();
        }
    }
}

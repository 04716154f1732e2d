/*
 * Bodiless client request for the binding activation information. Only its message type tells it
 * apart, and encode and decode write or read nothing.
 */
using System;

namespace PrideLor.Client.Network.Activity
{
    public class GameMsg_C2S_GetBindActivationInfo : GameMsgBase
    {
        public GameMsg_C2S_GetBindActivationInfo() : base((UInt16)EMsgTypeClient2SvrWorld.EMTC2SWorld_GetBindActivationInfo)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            return true;
        }
    }
}

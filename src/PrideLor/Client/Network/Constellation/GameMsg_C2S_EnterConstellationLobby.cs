/*
 * Asks to enter the constellation lobby with no payload. Both encode and decode return true
 * without touching the buffer, so only the message ID identifies the request.
 */
using System;

namespace PrideLor.Client.Network.Constellation
{
    public class GameMsg_C2S_EnterConstellationLobby : GameMsgBase
    {
        public GameMsg_C2S_EnterConstellationLobby()
            : base((Int32)Protocol.GAMEMSG_C2S_ENTERCONSTELLATIONLOBBY)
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

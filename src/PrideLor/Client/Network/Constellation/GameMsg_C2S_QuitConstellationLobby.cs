/*
 * Asks to leave the constellation lobby. Like the enter request it carries no payload, and both
 * encode and decode return true without touching the buffer.
 */
using System;

namespace PrideLor.Client.Network.Constellation
{
    public class GameMsg_C2S_QuitConstellationLobby : GameMsgBase
    {
        public GameMsg_C2S_QuitConstellationLobby()
            : base((Int32)Protocol.GAMEMSG_C2S_QUITCONSTELLATIONLOBBY)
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

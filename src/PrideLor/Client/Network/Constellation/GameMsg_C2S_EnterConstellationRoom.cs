/*
 * Asks to enter the constellation room. The message has no payload, so encode and decode leave the
 * buffer untouched and return true.
 */
using System;

namespace PrideLor.Client.Network.Constellation
{
    public class GameMsg_C2S_EnterConstellationRoom : GameMsgBase
    {
        public GameMsg_C2S_EnterConstellationRoom()
            : base((Int32)Protocol.GAMEMSG_C2S_ENTERCONSTELLATIONROOM)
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

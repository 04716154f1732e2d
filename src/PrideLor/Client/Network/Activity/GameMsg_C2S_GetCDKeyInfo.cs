/*
 * Bodiless client request for the CD-key activity information, sent under the
 * EMTC2SWorld_GetCDKeyCativitieInfo type. Encode and decode read and write nothing and return
 * true.
 */
using System;

namespace PrideLor.Client.Network.Activity
{
    public class GameMsg_C2S_GetCDKeyInfo : GameMsgBase
    {
        public GameMsg_C2S_GetCDKeyInfo() : base((UInt16)EMsgTypeClient2SvrWorld.EMTC2SWorld_GetCDKeyCativitieInfo)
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

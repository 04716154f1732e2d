/*
 * Bodiless client request for all activity information. Only the message type passed to the base
 * constructor sets it apart, and encode and decode just return true.
 */
using System;

namespace PrideLor.Client.Network.Activity
{
    public class GameMsg_C2S_GetAllActivitiesInfo : GameMsgBase
    {
        public GameMsg_C2S_GetAllActivitiesInfo() : base((UInt16)EMsgTypeClient2SvrWorld.EMTC2SWorld_GetAllActivitiesInfo)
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

/*
 * Bodiless client request for the proprietary reward. Besides the empty encode and decode, it
 * hides the base CreateMsg with a static factory that returns a new instance typed as GameMsgBase.
 */
using System;

namespace PrideLor.Client.Network.Activity
{
    public class GameMsg_C2S_GetProprietaryReward : GameMsgBase
    {
        public GameMsg_C2S_GetProprietaryReward() : base((UInt16)EMsgTypeClient2SvrWorld.EMTC2SWorld_GetProprietaryReward)
        {

        }

        override public bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            return true;
        }

        new public static GameMsgBase CreateMsg()
        {
            return new GameMsg_C2S_GetProprietaryReward();
        }
    }
}

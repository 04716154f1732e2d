/*
 * Server reply to the proprietary reward request, whose body is the single string strError, which
 * starts empty. Decode reads it with GetPerfixString, encode writes it with PutString, and
 * CreateMsg returns a new instance.
 */
using System;

namespace PrideLor.Client.Network.Activity
{
    public class GameMsg_S2C_GetProprietaryRewardResult : GameMsgBase
    {
        public String strError = String.Empty;

        public GameMsg_S2C_GetProprietaryRewardResult() : base((UInt16)EMsgTypeSvr2CWorld.EMTSvr2CWorld_GetProprietaryRewardrResult)
        {

        }

        override public bool doDecode(NetReadBuffer DataIn)
        {
            strError = DataIn.GetPerfixString();

            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(strError);
            return true;
        }

        new public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetProprietaryRewardResult();
        }
    }
}

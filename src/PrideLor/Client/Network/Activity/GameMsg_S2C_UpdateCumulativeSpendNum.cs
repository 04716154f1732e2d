/*
 * Server message that updates the spend count. The body is the single signed 32-bit value
 * n_nSpendCount, with no other fields, and CreateMsg returns a new instance.
 */
using System;

namespace PrideLor.Client.Network.Activity
{
    public class GameMsg_S2C_UpdateCumulativeSpendNum : GameMsgBase
    {
        public int n_nSpendCount;

        public GameMsg_S2C_UpdateCumulativeSpendNum() : base((UInt16)EMsgTypeSvr2CWorld.EMTSvr2CWorld_UpdateCumulativeSpendNum)
        {

        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            n_nSpendCount = DataIn.GetInt();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutInt(n_nSpendCount);
            return true;
        }

        new public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_UpdateCumulativeSpendNum();
        }
    }
}

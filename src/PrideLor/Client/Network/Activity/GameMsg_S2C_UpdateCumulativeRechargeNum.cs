/*
 * Server message that updates the recharge count. The body is the single signed 32-bit value
 * n_nRechargeCount, read and written with no other fields, and CreateMsg returns a new instance.
 */
using System;

namespace PrideLor.Client.Network.Activity
{
    public class GameMsg_S2C_UpdateCumulativeRechargeNum : GameMsgBase
    {
       public int n_nRechargeCount;

        public GameMsg_S2C_UpdateCumulativeRechargeNum() : base((UInt16)EMsgTypeSvr2CWorld.EMTSvr2CWorld_UpdateCumulativeRechargeNum)
        {

        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            n_nRechargeCount = DataIn.GetInt();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutInt(n_nRechargeCount);
            return true;
        }

        new public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_UpdateCumulativeRechargeNum();
        }
    }
}

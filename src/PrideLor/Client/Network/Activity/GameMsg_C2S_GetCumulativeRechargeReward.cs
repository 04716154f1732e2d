/*
 * Client request to claim a cumulative recharge reward for one level. The body is the single byte
 * m_nLevel, so levels range from 0 to 255, and decode reads back the same byte.
 */
using System;

namespace PrideLor.Client.Network.Activity
{
    public class GameMsg_C2S_GetCumulativeRechargeReward : GameMsgBase
    {
        public byte m_nLevel;

        public GameMsg_C2S_GetCumulativeRechargeReward() : base((UInt16)EMsgTypeClient2SvrWorld.EMTC2SWorld_GetCumulativeRechargeReward)
        {

        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nLevel);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nLevel = DataIn.GetByte();
            return true;
        }
    }
}

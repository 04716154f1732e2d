/*
 * Client request to claim a cumulative spend reward for one level. The whole body is the byte
 * m_nLevel, so the level is limited to 0 through 255.
 */
using System;

namespace PrideLor.Client.Network.Activity
{
    public class GameMsg_C2S_GetCumulativeSpendReward : GameMsgBase
    {
        public byte m_nLevel;

        public GameMsg_C2S_GetCumulativeSpendReward() : base((UInt16)EMsgTypeClient2SvrWorld.EMTC2SWorld_GetCumulativeSpendReward)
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

/*
 * Client request to claim a cumulative spend medal reward for one level. The body is the single
 * byte m_nLevel, which limits levels to 0 through 255.
 */
using System;

namespace PrideLor.Client.Network.Activity
{
    public class GameMsg_C2S_GetCumulativeSpendForMedalReward : GameMsgBase
    {
        public byte m_nLevel;

        public GameMsg_C2S_GetCumulativeSpendForMedalReward() : base((UInt16)EMsgTypeClient2SvrWorld.EMTC2SWorld_GetCumulativeSpendMedalReward)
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

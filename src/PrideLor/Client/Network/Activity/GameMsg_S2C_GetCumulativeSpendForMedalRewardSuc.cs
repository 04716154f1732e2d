/*
 * Server reply confirming a cumulative spend medal reward claim. The body is the single byte
 * n_nLevel, the same width as the m_nLevel sent in GameMsg_C2S_GetCumulativeSpendForMedalReward.
 */
using System;

namespace PrideLor.Client.Network.Activity
{
    public class GameMsg_S2C_GetCumulativeSpendForMedalRewardSuc : GameMsgBase
    {
        public byte n_nLevel;

        public GameMsg_S2C_GetCumulativeSpendForMedalRewardSuc() : base((UInt16)EMsgTypeSvr2CWorld.EMTSvr2CWorld_GetCumulativeSpendMedalRewardSuc)
        {

        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            n_nLevel = DataIn.GetByte();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(n_nLevel);
            return true;
        }

        new public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetCumulativeSpendForMedalRewardSuc();
        }
    }
}

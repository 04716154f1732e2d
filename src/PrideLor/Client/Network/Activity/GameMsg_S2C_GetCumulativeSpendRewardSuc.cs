/*
 * Server reply confirming a cumulative spend reward claim. The body is the single byte n_nLevel,
 * matching the byte width of m_nLevel in GameMsg_C2S_GetCumulativeSpendReward.
 */
using System;

namespace PrideLor.Client.Network.Activity
{
    public class GameMsg_S2C_GetCumulativeSpendRewardSuc : GameMsgBase
    {
        public byte n_nLevel;

        public GameMsg_S2C_GetCumulativeSpendRewardSuc() : base((UInt16)EMsgTypeSvr2CWorld.EMTSvr2CWorld_GetCumulativeSpendRewardSuc)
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
            return new GameMsg_S2C_GetCumulativeSpendRewardSuc();
        }
    }
}

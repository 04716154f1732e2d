/*
 * Client request to claim one activeness reward tier. The body is a single UInt16 Index, written
 * by doEncode and read back by doDecode. Its type matches ActivenessRewardInfo.Index and
 * GameMsg_S2C_GetActivenessRewardRes.Index.
 */
using PrideLor.Client.Network;
using System;

namespace PrideLor.Client.Network.Activity
{
    /// <summary>
    /// 领取活跃度奖励
    /// </summary>
    public class GameMsg_C2S_GetActivenessReward : GameMsgBase
    {
        public GameMsg_C2S_GetActivenessReward()
            : base((UInt16)EMsgTypeClient2SvrWorld.EMTC2SWorld_GetActivenessReward)
        {
        }

        /// <summary>
        /// 奖励索引
        /// </summary>
        public UInt16 Index { get; set; }

        /// <summary>
        /// 编码
        /// </summary>
        /// <param name="dataOut"></param>
        /// <returns></returns>
        public override bool doEncode(NetWriteBuffer dataOut)
        {
            dataOut.PutUShort(Index);
            return true;
        }

        public override bool doDecode(NetReadBuffer dataIn)
        {
            Index = dataIn.GetUShort();
            return true;
        }
    }
}

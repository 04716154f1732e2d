/*
 * Server reply to a reward claim, carrying the tier Index, a Result flag and an Error string, read
 * and written in that order. Index has the same UInt16 type as the index sent in
 * GameMsg_C2S_GetActivenessReward.
 */
using PrideLor.Client.Network;
using System;

namespace PrideLor.Client.Network.Activity
{
    /// <summary>
    /// 获取活跃度奖励回应
    /// </summary>
    public class GameMsg_S2C_GetActivenessRewardRes : GameMsgBase
    {
        /// <summary>
        /// 构造
        /// </summary>
        public GameMsg_S2C_GetActivenessRewardRes()
            : base((UInt16)EMsgTypeSvr2CWorld.EMTSvr2CWorld_GetActivenessRewardRes)
        {
        }

        /// <summary>
        /// 错误信息
        /// </summary>
        public String Error { get; private set; }

        /// <summary>
        /// 奖励索引
        /// </summary>
        public UInt16 Index { get; private set; }

        /// <summary>
        /// 结果
        /// </summary>
        public bool Result { get; private set; }

        /// <summary>
        /// 解码
        /// </summary>
        /// <param name="dataIn"></param>
        /// <returns></returns>
        public override bool doDecode(NetReadBuffer dataIn)
        {
            // The error string is read whatever Result holds, so it is part of every body this
            // method parses.
            Index = dataIn.GetUShort();
            Result = dataIn.GetBool();
            Error = dataIn.GetPerfixString();

            return true;
        }
        /// <summary>
        /// On a new instance Error is null, unlike the string fields of the other messages here,
        /// which start as String.Empty.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(Index);
            DataOut.PutBool(Result);
            DataOut.PutString(Error);
            return true;
        }

        /// <summary>
        /// 创建 GameMsg_S2C_GetActivenessRewardRes
        /// </summary>
        /// <returns></returns>
        public new static GameMsg_S2C_GetActivenessRewardRes CreateMsg()
        {
            return new GameMsg_S2C_GetActivenessRewardRes();
        }
    }
}

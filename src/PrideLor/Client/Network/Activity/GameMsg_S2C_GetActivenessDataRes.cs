/*
 * Server reply with the activeness state: a UInt16 daily total, then the reward tiers, then the
 * activeness entries. Each list is a UInt16 count followed by that many elements. Decoding builds
 * new ActivenessRewardInfo and ActivenessItemInfo objects and lets each read its own fields, so
 * the order here and inside those classes together fixes the layout. doEncode writes the same
 * sequence, turning a null list into a zero count.
 */
using PrideLor.Client.Network;
using System;
using System.Collections.Generic;

namespace PrideLor.Client.Network.Activity
{
    /// <summary>
    /// 获取活跃度网络消息
    /// </summary>
    public class GameMsg_S2C_GetActivenessDataRes : GameMsgBase
    {
        /// <summary>
        /// 构造
        /// </summary>
        public GameMsg_S2C_GetActivenessDataRes()
            : base((UInt16)EMsgTypeSvr2CWorld.EMTSvr2CWorld_GetActivenessDataRes)
        {
            // Both lists are created here because doDecode only appends to them and never assigns
            // new lists.
            ActivenessList = new List<ActivenessItemInfo>();
            RewardList = new List<ActivenessRewardInfo>();
        }

        /// <summary>
        /// 一天进行的总活跃度
        /// </summary>
        public UInt16 DayActiveness { get; private set; }

        /// <summary>
        /// 奖励列表
        /// </summary>
        public List<ActivenessRewardInfo> RewardList { get; private set; }

        /// <summary>
        /// 活跃度列表
        /// </summary>
        public List<ActivenessItemInfo> ActivenessList { get; private set; }
        
        /// <summary>
        /// 解码
        /// </summary>
        /// <param name="dataIn"></param>
        /// <returns></returns>
        public override bool doDecode(NetReadBuffer dataIn)
        {
            // The tiers must be read in full before the entry count, because each tier uses a
            // variable number of bytes for its own item list.
            DayActiveness = dataIn.GetUShort();
            // 奖励数目
            UInt16 rewardListLen = dataIn.GetUShort();
            // A count of zero skips this loop, and the entry count is read next.
            for (UInt16 rewardIdx = 0; rewardIdx < rewardListLen; ++rewardIdx)
            {
                ActivenessRewardInfo rewardInfo = new ActivenessRewardInfo();
                rewardInfo.doDecode(dataIn);
                RewardList.Add(rewardInfo);
            }

            // 活跃度数目
            UInt16 actItemListLen = dataIn.GetUShort();
            for (UInt16 actItemIdx = 0; actItemIdx < actItemListLen; ++actItemIdx)
            {
                ActivenessItemInfo actInfo = new ActivenessItemInfo();
                actInfo.doDecode(dataIn);
                ActivenessList.Add(actInfo);
            }

            return true;
        }
        
        /// <summary>
        /// 创建 GameMsg_S2C_GetActivenessDataRes
        /// </summary>
        /// <returns></returns>
        public new static GameMsg_S2C_GetActivenessDataRes CreateMsg()
        {
            return new GameMsg_S2C_GetActivenessDataRes();
        }

        public override bool doEncode(NetWriteBuffer dataOut)
        {
            dataOut.PutUShort(DayActiveness);
            // Null tiers are encoded as a default ActivenessRewardInfo, so the number of entries
            // written equals the count just sent.
            int n = RewardList == null ? 0 : RewardList.Count;
            dataOut.PutUShort((UInt16)n);
            for (int i = 0; i < n; ++i)
            {
                (RewardList[i] ?? new ActivenessRewardInfo()).doEncode(dataOut);
            }
            // The variable n is reused for the second list, so it must be reassigned before the
            // second count is written.
            n = ActivenessList == null ? 0 : ActivenessList.Count;
            dataOut.PutUShort((UInt16)n);
            for (int i = 0; i < n; ++i)
            {
                (ActivenessList[i] ?? new ActivenessItemInfo()).doEncode(dataOut);
            }
            return true;
        }
    }
}

/*
 * Describes one activeness reward tier: its index, the activeness needed to open it, whether it
 * was already taken, and the items, money and bound coin it gives. doDecode and doEncode walk the
 * same field order. The item list travels between the claimed flag and the money amounts, as a
 * UInt16 count followed by that many RewardItemElem entries.
 */
using System;
using System.Collections.Generic;

namespace PrideLor.Client.Network.Activity
{
    /// <summary>
    /// 活跃度奖励
    /// </summary>
    public class ActivenessRewardInfo
    {
        public ActivenessRewardInfo()
        {
            // Created empty here so that doDecode can append to it.
            RewardElemList = new List<RewardItemElem>();
        }

        /// <summary>
        /// 索引
        /// </summary>
        public UInt16 Index { get; private set; }

        /// <summary>
        /// 最小开启活跃度
        /// </summary>
        public UInt32 MinActiveness { get; private set; }

        /// <summary>
        /// 已领取
        /// </summary>
        public bool Recived { get; set; }

        /// <summary>
        /// 物体奖励列表
        /// </summary>
        public List<RewardItemElem> RewardElemList { get; private set; }

        /// <summary>
        /// 铜钱奖励数量
        /// </summary>
        public UInt32 Money { get; private set; }

        /// <summary>
        /// M币奖励数量
        /// </summary>
        public UInt32 BindMCoin { get; private set; }

        /// <summary>
        /// 解码
        /// </summary>
        /// <param name="dataIn"></param>
        public void doDecode(NetReadBuffer dataIn)
        {
            Index = dataIn.GetUShort();
            MinActiveness = dataIn.GetUInt();
            Recived = dataIn.GetBool();

            // Entries are appended to the existing list, which is not cleared first. A count of
            // zero leaves the list unchanged.
            UInt16 itemsLen = dataIn.GetUShort();
            for (UInt16 itemIdx = 0; itemIdx < itemsLen; ++itemIdx)
            {
                RewardItemElem itemInfo = new RewardItemElem();
                itemInfo.doDecode(dataIn);
                RewardElemList.Add(itemInfo);
            }

            Money = dataIn.GetUInt();
            BindMCoin = dataIn.GetUInt();
        }

        public void doEncode(NetWriteBuffer dataOut)
        {
            dataOut.PutUShort(Index);
            dataOut.PutUInt(MinActiveness);
            dataOut.PutBool(Recived);
            // A null list is sent as an empty one. A null entry is written as a default
            // RewardItemElem, so the number of entries written still equals the count sent.
            int n = RewardElemList == null ? 0 : RewardElemList.Count;
            dataOut.PutUShort((UInt16)n);
            for (int i = 0; i < n; ++i)
            {
                (RewardElemList[i] ?? new RewardItemElem()).doEncode(dataOut);
            }
            dataOut.PutUInt(Money);
            dataOut.PutUInt(BindMCoin);
        }
    }
}

using System;
using System.Collections.Generic;

namespace PrideLor.Client.Network
{
    /// <summary>
    /// Write-side helpers for the reward shapes many messages share: a ushort-counted list of
    /// RewardItemElem, a RewardItemAndMoney group (as its doDecode reads it), and the inverse of
    /// CommonFunc.GetDateTimeByInt32From1970.
    /// </summary>
    public static class RewardWire
    {
        public static void EncodeList(NetWriteBuffer DataOut, List<RewardItemElem> list)
        {
            int n = list == null ? 0 : list.Count;
            DataOut.PutUShort((ushort)n);
            for (int i = 0; i < n; i++)
            {
                (list[i] ?? new RewardItemElem()).doEncode(DataOut);
            }
        }

        public static List<RewardItemElem> DecodeList(NetReadBuffer DataIn)
        {
            ushort n = DataIn.GetUShort();
            List<RewardItemElem> list = new List<RewardItemElem>(n);
            for (int i = 0; i < n; i++)
            {
                RewardItemElem item = new RewardItemElem();
                item.doDecode(DataIn);
                list.Add(item);
            }
            return list;
        }

        /// <summary>
        /// Reward type byte, the item list, money (int), bind money (int).
        /// </summary>
        public static void EncodeItemAndMoney(NetWriteBuffer DataOut, RewardItemAndMoney reward)
        {
            if (reward == null)
            {
                reward = new RewardItemAndMoney();
            }
            DataOut.PutByte(reward.m_nRewardType);
            EncodeList(DataOut, reward.m_ListRewardItems);
            DataOut.PutInt(reward.m_nMoney);
            DataOut.PutInt(reward.m_nBindMoney);
        }

        /// <summary>
        /// The seconds-since-1970 value that CommonFunc.GetDateTimeByInt32From1970 turns into this
        /// time (that conversion adds seven hours).
        /// </summary>
        public static uint Seconds1970(DateTime time)
        {
            long seconds = (long)Math.Floor((time - new DateTime(1970, 1, 1, 0, 0, 0) - new TimeSpan(7, 0, 0)).TotalSeconds);
            return unchecked((uint)seconds);
        }
    }
}

/*
 * Carries the recharge reward activity. After the common activity fields it holds a start and end
 * time, a title, content, the recharge total and a list of reward tiers. Each ChargeRewardInfo
 * tier has an index, a target amount, items, money, bound coin and a claimed flag. The activity
 * fields are read or written only when CheckSelfActivityType matches the recharge type. The tier
 * list is a UInt16 count followed by that many tiers, each read by ChargeRewardInfo in the same
 * order its doEncode writes.
 */
using System;
using System.Collections.Generic;

namespace PrideLor.Client.Network.Activity
{
    /// <summary>
    /// 充值大放送活动信息
    /// </summary>
    public class ChargeRewardActivityInfo : CActivityCommonInfo
    {
        /// <summary>
        /// The start and end times are unsigned 32-bit values taken straight from the buffer; this
        /// class does not convert them.
        /// </summary>
        public uint m_nStartTime;
        public uint m_nEndTime;

        public string m_strTitle = string.Empty;
        public string m_strContent = string.Empty;

        public int m_nChargeGrandTotal;

        public List<ChargeRewardInfo> m_ListRewardInfo = new List<ChargeRewardInfo>();


        override public void doDecode(NetReadBuffer DataIn)
        {
            base.doDecode(DataIn);
            // With any other activity type the method stops after the base fields.
            if (CheckSelfActivityType())
            {
                this.m_nStartTime = DataIn.GetUInt();
                this.m_nEndTime = DataIn.GetUInt();
                this.m_strTitle = DataIn.GetPerfixString();
                this.m_strContent = DataIn.GetPerfixString();
                this.m_nChargeGrandTotal = DataIn.GetInt();
                // Cleared before refilling, so decoding again into the same instance replaces the
                // tiers rather than adding to them.
                this.m_ListRewardInfo.Clear();
                UInt16 nNum = DataIn.GetUShort();
                for (Int32 i = 0; i < nNum; i++)
                {
                    ChargeRewardInfo ItemInfo = new ChargeRewardInfo();
                    ItemInfo.doDecode(DataIn);
                    this.m_ListRewardInfo.Add(ItemInfo);
                }
            }
        }

        public override bool CheckSelfActivityType()
        {
            return this.m_ActivityType == (byte)ECumulativeActivityType.ECumulativeActivityType_RechargeReward;
        }


        public override void doEncode(NetWriteBuffer DataOut)
        {
            base.doEncode(DataOut);
            if (CheckSelfActivityType())
            {
                DataOut.PutUInt(this.m_nStartTime);
                DataOut.PutUInt(this.m_nEndTime);
                DataOut.PutString(this.m_strTitle);
                DataOut.PutString(this.m_strContent);
                DataOut.PutInt(this.m_nChargeGrandTotal);
                // A null list writes a count of zero. Null tiers are written as a default
                // ChargeRewardInfo, so the count and the entries stay aligned.
                int n = this.m_ListRewardInfo == null ? 0 : this.m_ListRewardInfo.Count;
                DataOut.PutUShort((UInt16)n);
                for (int i = 0; i < n; i++)
                {
                    (this.m_ListRewardInfo[i] ?? new ChargeRewardInfo()).doEncode(DataOut);
                }
            }
        }
    }

    public class ChargeRewardInfo
    {
        public byte m_nIndex;
        public int m_nTarget;
        public List<RewardItemElem> m_listItem = new List<RewardItemElem>();
        public int m_nMoney;
        public int m_nBindMCoin;
        public bool m_bAlreadyGet;
       /// <summary>
       /// Reads one tier. The items come between the target and the money amounts, and the claimed
       /// flag comes last; doEncode keeps the same layout.
       /// </summary>
       public void doDecode(NetReadBuffer DataIn)
        {
            this.m_nIndex = DataIn.GetByte();
            this.m_nTarget = DataIn.GetInt();
            this.m_listItem.Clear();
            UInt16 nNum = DataIn.GetUShort();
            for (Int32 i = 0; i < nNum; i++)
            {
                RewardItemElem ItemInfo = new RewardItemElem();
                ItemInfo.doDecode(DataIn);
                this.m_listItem.Add(ItemInfo);
            }
            this.m_nMoney = DataIn.GetInt();
            this.m_nBindMCoin = DataIn.GetInt();
            this.m_bAlreadyGet = DataIn.GetBool();
        }

        public void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(this.m_nIndex);
            DataOut.PutInt(this.m_nTarget);
            RewardWire.EncodeList(DataOut, this.m_listItem);
            DataOut.PutInt(this.m_nMoney);
            DataOut.PutInt(this.m_nBindMCoin);
            DataOut.PutBool(this.m_bAlreadyGet);
        }
    }

}

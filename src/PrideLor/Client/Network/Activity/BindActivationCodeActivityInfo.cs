/*
 * Carries the invitation-code binding activity and its per-level reward rows over the network.
 * BindInvCodeActivityInfo first lets the CActivityCommonInfo base read or write its own part. It
 * handles the title, content, item list and money only when CheckSelfActivityType accepts
 * m_ActivityType after that base step. BindInvCodeRewardInfo is a separate row type holding a
 * received flag, level, cumulative amount, money and items. In both types doDecode clears its list
 * and refills it from a UInt16 count, and doEncode writes the list through RewardWire.EncodeList
 * at the matching position.
 */
using System;
using System.Collections.Generic;

namespace PrideLor.Client.Network.Activity
{
    public class BindInvCodeRewardInfo
    {
        /// <summary>
        /// Holds the UnReward flag value until doDecode replaces it with the received byte.
        /// </summary>
        public byte m_nReceivedFlag = (byte)PrideLor.Client.Common.RecruitRewardFlag.UnReward;
        public byte m_nLevel;
        public int m_nCumulation;
        public int m_nMoney;
        public List<RewardItemElem> m_listItem = new List<RewardItemElem>();
        public void doDecode(NetReadBuffer DataIn)
        {
            this.m_nReceivedFlag = DataIn.GetByte();
            this.m_nLevel = DataIn.GetByte();
            this.m_nCumulation = DataIn.GetInt();
            this.m_nMoney = DataIn.GetInt();
            // Clearing first means that decoding into a reused instance replaces the items instead
            // of adding to them.
            this.m_listItem.Clear();
            UInt16 nNum = DataIn.GetUShort();
            for (Int32 i = 0; i < nNum; i++)
            {
                RewardItemElem ItemInfo = new RewardItemElem();
                ItemInfo.doDecode(DataIn);
                this.m_listItem.Add(ItemInfo);
            }
        }

        public void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(this.m_nReceivedFlag);
            DataOut.PutByte(this.m_nLevel);
            DataOut.PutInt(this.m_nCumulation);
            DataOut.PutInt(this.m_nMoney);
            RewardWire.EncodeList(DataOut, this.m_listItem);
        }
    }

    public class BindInvCodeActivityInfo : CActivityCommonInfo
    {
        public string m_Title = string.Empty;
        public string m_Content = string.Empty;
        public List<RewardItemElem> m_ListRewardInfo = new List<RewardItemElem>();
        public int m_nMoney;

        public override void doDecode(NetReadBuffer DataIn)
        {
            base.doDecode(DataIn);
            // When the type does not match, nothing after the base fields is read, and the buffer
            // is left at the start of whatever follows.
            if (CheckSelfActivityType())
            {
                this.m_Title = DataIn.GetPerfixString();
                this.m_Content = DataIn.GetPerfixString();
                this.m_ListRewardInfo.Clear();
                UInt16 nNum = DataIn.GetUShort();
                for (Int32 i = 0; i < nNum; i++)
                {
                    RewardItemElem ItemInfo = new RewardItemElem();
                    ItemInfo.doDecode(DataIn);
                    this.m_ListRewardInfo.Add(ItemInfo);
                }

                this.m_nMoney = DataIn.GetInt();
            }
        }

        /// <summary>
        /// Decides whether this instance owns the extra fields. It must give the same answer in
        /// doDecode and doEncode for the two methods to stay symmetric.
        /// </summary>
        public override bool CheckSelfActivityType()
        {
            return this.m_ActivityType == (byte)ECumulativeActivityType.ECumulativeActivityType_InvitationCodeReward;
        }

        public override void doEncode(NetWriteBuffer DataOut)
        {
            base.doEncode(DataOut);
            if (CheckSelfActivityType())
            {
                DataOut.PutString(this.m_Title);
                DataOut.PutString(this.m_Content);
                // The reward list sits between the content string and the money amount, the same
                // position from which doDecode reads it.
                RewardWire.EncodeList(DataOut, this.m_ListRewardInfo);
                DataOut.PutInt(this.m_nMoney);
            }
        }
    }
}

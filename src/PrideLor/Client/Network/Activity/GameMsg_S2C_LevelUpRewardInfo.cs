/*
 * Server message describing the level-up reward at the current level, with a normal part and a VIP
 * part. The body is the UInt16 level, then money, bound coin and an item list for the normal
 * reward, then money, bound coin and an item list for the VIP reward. Each list is a UInt16 count
 * followed by that many RewardItemElem entries, and doEncode writes the same sequence.
 */
using System;
using System.Collections.Generic;

namespace PrideLor.Client.Network.Activity
{
    public class GameMsg_S2C_LevelUpRewardInfo : GameMsgBase
    {
        //到本级的奖励
        public UInt16 m_nCurLevel;
        public Int32 m_nCurMoney;
        public Int32 m_nCurBindMCoin;
        public List<RewardItemElem> m_CurRewardList = new List<RewardItemElem>();
        public Int32 m_nCurVIPMoney;
        public Int32 m_nCurVIPBindMCoin;
        public List<RewardItemElem> m_CurVIPRewardList = new List<RewardItemElem>();

        public GameMsg_S2C_LevelUpRewardInfo() : base((UInt16)EMsgTypeSvr2CWorld.EMTSvr2CWorld_LevelUpRewardInfo)
        {
        }

        override public bool doDecode(NetReadBuffer DataIn)
        {
            m_nCurLevel = DataIn.GetUShort();
            m_nCurMoney = DataIn.GetInt();
            m_nCurBindMCoin = DataIn.GetInt();

            // Each list is cleared before refilling, so decoding into a reused instance replaces
            // both lists.
            this.m_CurRewardList.Clear();
            UInt16 nNum = DataIn.GetUShort();
            for (Int32 i = 0; i < nNum; i++)
            {
                RewardItemElem ItemInfo = new RewardItemElem();
                ItemInfo.doDecode(DataIn);
                this.m_CurRewardList.Add(ItemInfo);
            }

            m_nCurVIPMoney = DataIn.GetInt();
            m_nCurVIPBindMCoin = DataIn.GetInt();

            this.m_CurVIPRewardList.Clear();
            // nNum is reused for the VIP count. That count comes after the VIP money and bound
            // coin, which follow the last normal item, so these reads cannot be reordered.
            nNum = DataIn.GetUShort();
            for (Int32 i = 0; i < nNum; i++)
            {
                RewardItemElem ItemInfo = new RewardItemElem();
                ItemInfo.doDecode(DataIn);
                this.m_CurVIPRewardList.Add(ItemInfo);
            }

            return true;
        }

        new public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_LevelUpRewardInfo();
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_nCurLevel);
            DataOut.PutInt(m_nCurMoney);
            DataOut.PutInt(m_nCurBindMCoin);
            RewardWire.EncodeList(DataOut, m_CurRewardList);
            DataOut.PutInt(m_nCurVIPMoney);
            DataOut.PutInt(m_nCurVIPBindMCoin);
            RewardWire.EncodeList(DataOut, m_CurVIPRewardList);
            return true;
        }
    }
}

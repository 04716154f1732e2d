/*
 * Server message that updates one pending gift: an index, the gift ID, an unsigned expiry time, a
 * money amount and an item list. doDecode clears the list and rebuilds it from a UInt16 count
 * followed by RewardItemElem entries. doEncode writes the fields in the same order, using
 * RewardWire.EncodeList for the items.
 */
using System;
using System.Collections.Generic;

namespace PrideLor.Client.Network.Activity
{
    public class GameMsg_S2C_UpdateGiftInfo : GameMsgBase
    {
        public Int32 m_nIndexID;
        public Int32 m_nGiftID;
        public UInt32 m_nExpiredTime;
        public Int32 m_nRewardMoney;
        public List<RewardItemElem> m_RewardList = new List<RewardItemElem>();

        public GameMsg_S2C_UpdateGiftInfo() : base((UInt16)EMsgTypeSvr2CWorld.EMTSvr2CWorld_UpdateGiftInfo)
        {
        }

        override public bool doDecode(NetReadBuffer DataIn)
        {
            m_nIndexID = DataIn.GetInt();
            m_nGiftID = DataIn.GetInt();
            // The expiry is the only unsigned field here, and it is stored as read, with no
            // conversion to a date.
            m_nExpiredTime = DataIn.GetUInt();
            m_nRewardMoney = DataIn.GetInt();
            m_RewardList.Clear();
            UInt16 nNum = DataIn.GetUShort();
            for (Int32 i = 0; i < nNum; i++)
            {
                RewardItemElem ItemInfo = new RewardItemElem();
                ItemInfo.doDecode(DataIn);
                this.m_RewardList.Add(ItemInfo);
            }

            return true;
        }

        new public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_UpdateGiftInfo();
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutInt(m_nIndexID);
            DataOut.PutInt(m_nGiftID);
            DataOut.PutUInt(m_nExpiredTime);
            DataOut.PutInt(m_nRewardMoney);
            RewardWire.EncodeList(DataOut, m_RewardList);
            return true;
        }
    }
}

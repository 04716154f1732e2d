/*
 * Server message that delivers a gift: its ID, a money amount, a message string and a list of
 * reward items, read in that order. Each decode clears the item list and rebuilds it from a UInt16
 * count. doEncode writes the fields in the same order and passes the list to
 * RewardWire.EncodeList.
 */
using System;
using System.Collections.Generic;

namespace PrideLor.Client.Network.Activity
{
    public class GameMsg_S2C_SendGift : GameMsgBase
    {
        public int m_nGiftID;
        public int m_nRewardMoney;
        /// <summary>
        /// Starts empty and is replaced by the string read from the buffer.
        /// </summary>
        public String m_strMessage = String.Empty;
        public List<RewardItemElem> m_RewardList = new List<RewardItemElem>();

        public GameMsg_S2C_SendGift() : base((UInt16)EMsgTypeSvr2CWorld.EMTSvr2CWorld_SendGift)
        {
        }

        override public bool doDecode(NetReadBuffer DataIn)
        {
            m_nGiftID = DataIn.GetInt();
            m_nRewardMoney = DataIn.GetInt();
            m_strMessage = DataIn.GetPerfixString();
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
            return new GameMsg_S2C_SendGift();
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutInt(m_nGiftID);
            DataOut.PutInt(m_nRewardMoney);
            DataOut.PutString(m_strMessage);
            RewardWire.EncodeList(DataOut, m_RewardList);
            return true;
        }
    }
}

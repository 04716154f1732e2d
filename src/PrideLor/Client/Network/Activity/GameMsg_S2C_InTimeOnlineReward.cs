/*
 * Server message for a timed online reward. It carries an hour byte, a minute byte, a signed
 * 32-bit money amount and an item list given as a UInt16 count followed by RewardItemElem entries.
 * doEncode writes the same fields and hands the list to RewardWire.EncodeList.
 */
using System;
using System.Collections.Generic;

namespace PrideLor.Client.Network.Activity
{
    public class GameMsg_S2C_InTimeOnlineReward : GameMsgBase
    {
        public byte m_nRewardHour;
        public byte m_nRewardMinute;
        public Int32 m_nRewardMoney;
        public List<RewardItemElem> m_RewardItemList = new List<RewardItemElem>();

        public GameMsg_S2C_InTimeOnlineReward() : base((UInt16)EMsgTypeSvr2CWorld.EMTSvr2CWorld_InTimeOnlineReward)
        {
        }

        public override Boolean doDecode(NetReadBuffer DataIn)
        {
            this.m_nRewardHour = DataIn.GetByte();
            this.m_nRewardMinute = DataIn.GetByte();
            this.m_nRewardMoney = DataIn.GetInt();
            // Items are appended to m_RewardItemList, which is not cleared here, so a second
            // decode into the same instance keeps the earlier items.
            UInt16 nNum = DataIn.GetUShort();
            for (Int32 i = 0; i < nNum; ++i)
            {
                RewardItemElem ItemInfo = new RewardItemElem();
                ItemInfo.doDecode(DataIn);
                this.m_RewardItemList.Add(ItemInfo);
            }
            return true;
        }

        new public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_InTimeOnlineReward();
        }

        public override Boolean doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(this.m_nRewardHour);
            DataOut.PutByte(this.m_nRewardMinute);
            DataOut.PutInt(this.m_nRewardMoney);
            RewardWire.EncodeList(DataOut, this.m_RewardItemList);
            return true;
        }
    }
}

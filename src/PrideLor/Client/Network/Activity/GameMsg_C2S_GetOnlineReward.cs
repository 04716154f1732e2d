/*
 * Defines OnLineRewardInfo, an index and remaining-time pair reused by the online reward server
 * messages, together with the bodiless client request for the online reward. The pair is a UInt16
 * followed by a UInt32, written and read in that order. The request writes nothing.
 */
using System;

namespace PrideLor.Client.Network.Activity
{
    public class OnLineRewardInfo
    {
        public UInt16 m_nIndex;
        public UInt32 m_nRemainTime;
        public void doDecode(NetReadBuffer DataIn)
        {
            this.m_nIndex = DataIn.GetUShort();
            this.m_nRemainTime = DataIn.GetUInt();
        }
        public void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(this.m_nIndex);
            DataOut.PutUInt(this.m_nRemainTime);
        }
    }
    public class GameMsg_C2S_GetOnlineReward : GameMsgBase
    {
        public GameMsg_C2S_GetOnlineReward() : base((UInt16)EMsgTypeClient2SvrWorld.EMTC2SWorld_GetOnlineReward)
        {

        }

        override public Boolean doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            return true;
        }
    }
}

/*
 * Server message that replaces the online reward state. The body is one OnLineRewardInfo, a UInt16
 * index followed by a UInt32 remaining time, which the embedded object reads and writes itself.
 */
using System;

namespace PrideLor.Client.Network.Activity
{
    public class GameMsg_S2C_UpdateOnlineRewardInfo : GameMsgBase
    {
        public OnLineRewardInfo m_NewInfo = new OnLineRewardInfo();

        public GameMsg_S2C_UpdateOnlineRewardInfo() : base((UInt16)EMsgTypeSvr2CWorld.EMTSvr2CWorld_UpdateOnlineReward)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_NewInfo.doDecode(DataIn);
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            m_NewInfo.doEncode(DataOut);
            return true;
        }

        new public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_UpdateOnlineRewardInfo();
        }
    }
}

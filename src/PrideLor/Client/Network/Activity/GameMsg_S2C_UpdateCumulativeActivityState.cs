/*
 * Server message that pushes a fresh recharge reward activity state. The body is exactly one
 * ChargeRewardActivityInfo, whose activity fields are read only when its type check passes.
 */
using System;

namespace PrideLor.Client.Network.Activity
{
    public class GameMsg_S2C_UpdateCumulativeActivityState : GameMsgBase
    {
        public ChargeRewardActivityInfo m_ChargeReward = new ChargeRewardActivityInfo();

        public GameMsg_S2C_UpdateCumulativeActivityState() : base((UInt16)EMsgTypeSvr2CWorld.EMTSvr2CWorld_UpdateCumulativeActivityState)
        {

        }
	
	    public override bool doDecode(NetReadBuffer DataIn)
        {
            m_ChargeReward.doDecode(DataIn);
	        return true;
        }
	    public override bool doEncode(NetWriteBuffer DataOut)
	    {
	    	m_ChargeReward.doEncode(DataOut);
	    	return true;
	    }

        new public static GameMsgBase CreateMsg()
        {
	        return new GameMsg_S2C_UpdateCumulativeActivityState();
        }
    }
}

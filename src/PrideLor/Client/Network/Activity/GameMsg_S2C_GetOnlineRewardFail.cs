/*
 * Server reply when the online reward cannot be given. The body is the single error string
 * m_strErr, which starts empty and is the only field encoded or decoded.
 */
using System;

namespace PrideLor.Client.Network.Activity
{
    public class GameMsg_S2C_GetOnlineRewardFail : GameMsgBase
    {
        public String m_strErr = String.Empty;

        public GameMsg_S2C_GetOnlineRewardFail() : base((UInt16)EMsgTypeSvr2CWorld.EMTSvr2CWorld_GetOnlineRewardFail)
        {
        }

        public override Boolean doDecode(NetReadBuffer DataIn)
        {
            this.m_strErr = DataIn.GetPerfixString();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(this.m_strErr);
            return true;
        }

        new public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetOnlineRewardFail();
        }
    }
}

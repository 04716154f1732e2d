/*
 * Server reply after an online reward is given. It reads the UInt16 m_CurIndex and then lets
 * OnLineRewardInfo read the next index and remaining time. The body is therefore a UInt16, a
 * UInt16 and a UInt32, and doEncode writes them in the same order.
 */
using System;

namespace PrideLor.Client.Network.Activity
{
    public class GameMsg_S2C_GetOnlineRewardSuc : GameMsgBase
    {
        public UInt16 m_CurIndex;
        public OnLineRewardInfo m_NextInfo = new OnLineRewardInfo();

        public GameMsg_S2C_GetOnlineRewardSuc() : base((UInt16)EMsgTypeSvr2CWorld.EMTSvr2CWorld_GetOnlineRewardSuc)
        {
        }

        public override Boolean doDecode(NetReadBuffer DataIn)
        {
            m_CurIndex = DataIn.GetUShort();
            this.m_NextInfo.doDecode(DataIn);
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_CurIndex);
            this.m_NextInfo.doEncode(DataOut);
            return true;
        }

        new public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetOnlineRewardSuc();
        }
    }
}

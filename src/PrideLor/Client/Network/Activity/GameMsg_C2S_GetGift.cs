/*
 * Client request to claim the gift identified by m_nIndex, sent as one signed 32-bit value. This
 * is the same width as m_nIndexID in GameMsg_S2C_GetGiftResult and GameMsg_S2C_UpdateGiftInfo.
 */
using System;

namespace PrideLor.Client.Network.Activity
{
    public class GameMsg_C2S_GetGift : GameMsgBase
    {
        public Int32 m_nIndex;

        public GameMsg_C2S_GetGift() : base((UInt16)EMsgTypeClient2SvrWorld.EMTC2SWorld_GetGift)
        {
        }

        override public Boolean doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutInt(m_nIndex);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nIndex = DataIn.GetInt();
            return true;
        }
    }
}

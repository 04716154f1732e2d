/*
 * Client request that submits an award code string, which starts empty. The string is the whole
 * body: it is written with PutString and read back with GetPerfixString.
 */
using System;

namespace PrideLor.Client.Network.Activity
{
    public class GameMsg_C2S_ItemAward : GameMsgBase
    {
        public String m_strAwardCode = String.Empty;

        public GameMsg_C2S_ItemAward() : base((UInt16)EMsgTypeClient2SvrWorld.EMTC2SWorld_Award)
        {

        }

        override public bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_strAwardCode);

            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_strAwardCode = DataIn.GetPerfixString();
            return true;
        }
    };
}

/*
 * Server reply when an award code is rejected. The only field is the error string m_strError,
 * which starts empty and is what both encode and decode handle.
 */
using System;

namespace PrideLor.Client.Network.Activity
{
    public class GameMsg_S2C_ItemAwardFail : GameMsgBase
    {
        public String m_strError = String.Empty;

        public GameMsg_S2C_ItemAwardFail() : base((UInt16)EMsgTypeSvr2CWorld.EMTSvr2CWorld_AwardFail)
        {

        }

        override public bool doDecode(NetReadBuffer DataIn)
        {
            m_strError = DataIn.GetPerfixString();

            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_strError);
            return true;
        }

        public new static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_ItemAwardFail();
        }
    }
}

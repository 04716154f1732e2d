/*
 * Reports a failed constellation match with a single error string, read with GetPerfixString and
 * written with PutString.
 */
using System;

namespace PrideLor.Client.Network.Constellation
{
    public class GameMsg_S2C_ConstellationMatchFail : GameMsgBase
    {
        /// <summary>
        /// Null on a new message until decoded; nothing here gives it a default.
        /// </summary>
        public string m_strError;

        public GameMsg_S2C_ConstellationMatchFail()
            : base((Int32)Protocol.GAMEMSG_S2C_CONSTELLATIONMATCHFAIL)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_strError = DataIn.GetPerfixString();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_strError);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_ConstellationMatchFail();
        }
    }
}

/*
 * Asks the server for a constellation match, carrying only one ushort index in both directions.
 */
using System;

namespace PrideLor.Client.Network.Constellation
{
    public class GameMsg_C2S_ConstellationMatch : GameMsgBase
    {
        /// <summary>
        /// A ushort, so the index ranges from 0 to 65535 and is sent without any check.
        /// </summary>
        public UInt16 m_nIndex;

        public GameMsg_C2S_ConstellationMatch()
            :base((Int32)Protocol.GAMEMSG_C2S_CONSTELLATIONMATCH)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_nIndex);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nIndex = DataIn.GetUShort();
            return true;
        }
    }
}

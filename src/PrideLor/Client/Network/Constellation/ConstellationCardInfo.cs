/*
 * Holds one constellation card as an index ushort, a constellation byte and a cooldown int, read
 * and written in that order. GameMsg_S2C_EnterConstellationLobbySuc decodes a counted list of
 * these.
 */
using System;

namespace PrideLor.Client.Network.Constellation
{
    public class ConstellationCardInfo
    {
        public UInt16 m_nIndex;
        public byte   m_nConstellation;    //PrideLor.Logic.XinGuoDefines.ConstellationType
        /// <summary>
        /// A signed 32-bit value copied as sent, with no unit conversion here.
        /// </summary>
        public Int32  m_nCoolDownTime;

        public ConstellationCardInfo()
	    {
	    }

        public void DoDecode(NetReadBuffer DataIn)
        {
            m_nIndex = DataIn.GetUShort();
            m_nConstellation = DataIn.GetByte();
            m_nCoolDownTime = DataIn.GetInt();
        }
        public void DoEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_nIndex);
            DataOut.PutByte(m_nConstellation);
            DataOut.PutInt(m_nCoolDownTime);
        }
    }
}

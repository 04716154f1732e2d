/*
 * Reports why entering the constellation lobby failed: an error string, a ushort max use count and
 * an int open time, in that order.
 */
using System;

namespace PrideLor.Client.Network.Constellation
{
    public class GameMsg_S2C_EnterConstellationLobbyFail : GameMsgBase
    {
        public string   m_strError;
        public UInt16   m_nMaxUseCount;
        /// <summary>
        /// A signed int copied as sent; this message applies no unit or offset to it.
        /// </summary>
        public Int32    m_nWillOpenTime;

        public GameMsg_S2C_EnterConstellationLobbyFail()
            : base((Int32)Protocol.GAMEMSG_S2C_ENTERCONSTELLATIONLOBBYFAIL)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_strError = DataIn.GetPerfixString();
            // Read after the variable-length error string, so its position depends on that string.
            m_nMaxUseCount = DataIn.GetUShort();
            m_nWillOpenTime = DataIn.GetInt();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_strError);
            DataOut.PutUShort(m_nMaxUseCount);
            DataOut.PutInt(m_nWillOpenTime);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_EnterConstellationLobbyFail();
        }
    }
}

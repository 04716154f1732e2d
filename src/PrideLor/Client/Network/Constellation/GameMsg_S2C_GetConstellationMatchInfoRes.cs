/*
 * Tells the client about the constellation match feature: a minimum role level ushort, an open
 * flag and a left open time int, read and written in that order.
 */
using System;

namespace PrideLor.Client.Network.Constellation
{
    public class GameMsg_S2C_GetConstellationMatchInfoRes : GameMsgBase
    {
        public UInt16 m_nMinRoleLevel;
        public bool m_bIsOpen;
        /// <summary>
        /// A signed int copied as sent; no conversion is done here.
        /// </summary>
        public Int32 m_nLeftOpenTime;

        public GameMsg_S2C_GetConstellationMatchInfoRes()
            :base((Int32)Protocol.GAMEMSG_S2C_GETCONSTELLATIONMATCHINFORES)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nMinRoleLevel = DataIn.GetUShort();
            m_bIsOpen = DataIn.GetBool();
            m_nLeftOpenTime = DataIn.GetInt();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort(m_nMinRoleLevel);
            DataOut.PutBool(m_bIsOpen);
            DataOut.PutInt(m_nLeftOpenTime);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetConstellationMatchInfoRes();
        }
    }
}

/*
 * Confirms entry into the constellation lobby with a first-enter flag and tip, the max and left
 * use counts, a ushort count with that many ConstellationCardInfo cards, and a closing tip string.
 */
using System;
using System.Collections.Generic;

namespace PrideLor.Client.Network.Constellation
{
    public class GameMsg_S2C_EnterConstellationLobbySuc : GameMsgBase
    {
        public bool m_bFirstEnter;
        public string m_strFirstEnterTip;
        /// <summary>
        /// doDecode appends to this list without clearing it, so only decoding into a new instance
        /// from CreateMsg limits it to the cards just sent.
        /// </summary>
        public List<ConstellationCardInfo> m_listCard = new List<ConstellationCardInfo>();
        public UInt16 m_nMaxUseCount;
        public UInt16 m_nLeftUseCount;
        public string m_tip; 
        public GameMsg_S2C_EnterConstellationLobbySuc()
            : base((Int32)Protocol.GAMEMSG_S2C_ENTERCONSTELLATIONLOBBYSUC)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_bFirstEnter = DataIn.GetBool();
            m_strFirstEnterTip = DataIn.GetPerfixString();
            m_nMaxUseCount = DataIn.GetUShort();
            m_nLeftUseCount = DataIn.GetUShort();
            // The card count comes after both use counts, not right after the first tip, and m_tip
            // is read only once every card is done.
            UInt16 count = DataIn.GetUShort();
            for (UInt16 i = 0; i < count; i++)
            {
                ConstellationCardInfo info = new ConstellationCardInfo();
                info.DoDecode(DataIn);
                m_listCard.Add(info);
            }
            m_tip = DataIn.GetPerfixString();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutBool(m_bFirstEnter);
            DataOut.PutString(m_strFirstEnterTip);
            DataOut.PutUShort(m_nMaxUseCount);
            DataOut.PutUShort(m_nLeftUseCount);
            // Cast to ushort, so no more than 65535 cards can be written with a matching count.
            DataOut.PutUShort((ushort)m_listCard.Count);
            for (int i = 0; i < m_listCard.Count; ++i)
            {
                m_listCard[i].DoEncode(DataOut);
            }
            DataOut.PutString(m_tip);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_EnterConstellationLobbySuc();
        }
    }
}

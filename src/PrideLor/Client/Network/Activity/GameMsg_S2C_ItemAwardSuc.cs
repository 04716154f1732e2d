/*
 * Server reply after an award code succeeds, carrying the item ID and the item count as two signed
 * 32-bit integers, read and written in that order. CreateMsg returns a new instance of the reply.
 */
using System;

namespace PrideLor.Client.Network.Activity
{
    public class GameMsg_S2C_ItemAwardSuc : GameMsgBase
    {
        public int m_nItemID;
        public int m_nItemCount;

        public GameMsg_S2C_ItemAwardSuc() : base((UInt16)EMsgTypeSvr2CWorld.EMTSvr2CWorld_AwardSuc)
        {

        }

        override public bool doDecode(NetReadBuffer DataIn)
        {
            m_nItemID = DataIn.GetInt();
            m_nItemCount = DataIn.GetInt();

            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutInt(m_nItemID);
            DataOut.PutInt(m_nItemCount);
            return true;
        }

        public new static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_ItemAwardSuc();
        }
    }
}

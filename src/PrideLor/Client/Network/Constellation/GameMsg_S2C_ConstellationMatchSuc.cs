/*
 * Reports a successful constellation match: the partner's ConstellationMatchSucInfo first, then a
 * ushort count and that many ConstellationQuestionInfo entries.
 */
using System;
using System.Collections.Generic;

namespace PrideLor.Client.Network.Constellation
{
    public class GameMsg_S2C_ConstellationMatchSuc : GameMsgBase
    {
        /// <summary>
        /// doDecode does not clear this list, so each decode appends its questions; a new message
        /// from CreateMsg starts empty.
        /// </summary>
        public List<ConstellationQuestionInfo> questionInfos = new List<ConstellationQuestionInfo>();
        public ConstellationMatchSucInfo m_cMatchSucInfo = new ConstellationMatchSucInfo();
        public GameMsg_S2C_ConstellationMatchSuc()
            : base((Int32)Protocol.GAMEMSG_S2C_CONSTELLATIONMATCHSUC)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // The partner info must be read first because the question count starts where its
            // scene ID ends.
            m_cMatchSucInfo.DoDecode(DataIn);
            UInt16 count = DataIn.GetUShort();
            for (UInt16 i = 0; i < count; i++)
            {
                ConstellationQuestionInfo info = new ConstellationQuestionInfo();
                info.DoDecode(DataIn);
                questionInfos.Add(info);
            }             
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            m_cMatchSucInfo.DoEncode(DataOut);
            // The ushort cast limits the question list to 65535 entries if the count is to match.
            DataOut.PutUShort((ushort)questionInfos.Count);
            for (int i = 0; i < questionInfos.Count; ++i)
            {
                questionInfos[i].DoEncode(DataOut);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_ConstellationMatchSuc();
        }
    }
}

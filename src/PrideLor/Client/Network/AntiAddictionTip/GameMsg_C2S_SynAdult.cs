/*
 * Sends the player's adult status to the server as a single byte, which doDecode reads back the
 * same way.
 */
using System;

namespace PrideLor.Client.Network.AntiAddictionTip
{
    /// <summary>
    /// 同步成年与否，便于逻辑处理。0未成年 1 已成年 255未检测
    /// </summary>
    public class GameMsg_C2S_SynAdult : GameMsgBase
    {
        /// <summary>
        /// The byte is sent as it is; nothing here limits it to the values the summary lists.
        /// </summary>
        public byte m_nAdult;
        public GameMsg_C2S_SynAdult()
            : base((Int32)Protocol.GAMEMSG_C2S_SYN_ADULT)
        {            
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nAdult);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nAdult = DataIn.GetByte();
            return true;
        }
    }
}

/*
 * Receives an anti-addiction tip from the server as one string, read with GetPerfixString and
 * written with PutString. CreateMsg returns a new, empty instance.
 */
using System;

namespace PrideLor.Client.Network.AntiAddictionTip
{
    /// <summary>
    /// 防沉迷提示。
    /// </summary>
    public class GameMsg_S2C_AntiAddictionTip : GameMsgBase
    {
        /// <summary>
        /// Defaults to empty, so the tip is not null before a decode.
        /// </summary>
        public string m_strTipText = string.Empty;

        public GameMsg_S2C_AntiAddictionTip()
            : base((Int32)Protocol.GAMEMSG_S2C_ANTIADDICTION_TIP)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_strTipText = DataIn.GetPerfixString();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_strTipText);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_AntiAddictionTip();
        }
    }
}

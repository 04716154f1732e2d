/*
 * Reports a failed couple invitation or answer as an error type byte followed by an error text
 * string.
 */
using System;

namespace PrideLor.Client.Network.Couple
{
    /// <summary>
    /// 应答或者邀请错误。
    /// </summary>
    public class GameMsg_S2C_SendCoupleApplyFail : GameMsgBase
    {
        /// <summary>
        /// One byte with no range check here, so any value from 0 to 255 reaches the caller.
        /// </summary>
        public byte m_ErrorType;
        /// <summary>
        /// Starts empty, so a message built locally has text even before any decode.
        /// </summary>
        public string m_Error = string.Empty;

        public GameMsg_S2C_SendCoupleApplyFail()
            : base((Int32)Protocol.GAMEMSG_S2C_SEND_COUPLE_APPLY_FAIL)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_ErrorType = DataIn.GetByte();
            m_Error = DataIn.GetPerfixString();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_ErrorType);
            DataOut.PutString(m_Error);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_SendCoupleApplyFail();
        }
    }
}

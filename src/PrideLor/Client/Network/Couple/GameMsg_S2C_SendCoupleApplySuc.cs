/*
 * Signals that a couple invitation succeeded. It has no payload, so decode and encode return true
 * without touching the buffer, and only the message ID carries meaning.
 */
using System;

namespace PrideLor.Client.Network.Couple
{
    /// <summary>
    /// 情侣邀请成功，应答暂时没有用处。
    /// </summary>
    public class GameMsg_S2C_SendCoupleApplySuc : GameMsgBase
    {
        public GameMsg_S2C_SendCoupleApplySuc()
            : base((Int32)Protocol.GAMEMSG_S2C_SEND_COUPLE_APPLY_SUC)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_SendCoupleApplySuc();
        }
    }
}

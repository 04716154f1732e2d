/*
 * Carries one uint, the target role ID, in both encode and decode; no field tells an invitation
 * from a reply.
 */
using System;

namespace PrideLor.Client.Network.Couple
{
    /// <summary>
    /// 发送情侣邀请/应答。
    /// </summary>
    public class GameMsg_C2S_SendCoupleApply : GameMsgBase
    {
        /// <summary>
        /// Zero until the caller sets it.
        /// </summary>
        public uint m_TargetId;

        public GameMsg_C2S_SendCoupleApply()
            : base((Int32)Protocol.GAMEMSG_C2S_SEND_COUPLE_APPLY)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_TargetId);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_TargetId = DataIn.GetUInt();
            return true;
        }
    }
}

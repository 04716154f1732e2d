/*
 * Client reply rejecting a received friend application. It sends the applicant's role ID, then the
 * call-by byte, then the call-to byte, and decode reads them in that same order.
 */
using System;

namespace PrideLor.Client.Network.Friend
{
    /// <summary>
    /// C2S,请人添加好友后，对方收到信笺后删除取消
    /// </summary>
    public class GameMsg_C2S_RefuseApplication : GameMsgBase
    {
        public UInt32 m_nRoleId;
        public byte m_nCallBy; //称呼的我
        public byte m_nCallTo; //我称呼对方

        public GameMsg_C2S_RefuseApplication()
            : base((ushort)PrideLor_MsgId.ID_LD_C2S_REFUSE_APPLICATION)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nRoleId);
            DataOut.PutByte(m_nCallBy);
            DataOut.PutByte(m_nCallTo);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nRoleId = DataIn.GetUInt();
            m_nCallBy = DataIn.GetByte();
            m_nCallTo = DataIn.GetByte();
            return true;
        }
    }
}

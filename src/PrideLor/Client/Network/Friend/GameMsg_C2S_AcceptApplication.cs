/*
 * Client request accepting a pending friend application from m_nRoleID. It sends the role ID as a
 * uint, then the call-by byte, then the call-to byte, and doDecode reads the same three fields
 * back in that order.
 */
using System;

namespace PrideLor.Client.Network.Friend
{
    /// <summary>
    /// C2S接受插入信笺的请求
    /// </summary>
    public class GameMsg_C2S_AcceptApplication : GameMsgBase
    {
        public UInt32 m_nRoleID;
        public byte m_nCallBy; //称呼的我
        public byte m_nCallTo; //我称呼对方

        public GameMsg_C2S_AcceptApplication()
            : base((ushort)PrideLor_MsgId.ID_LD_C2S_ACCEPT_APPLICATION)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nRoleID);
            DataOut.PutByte(m_nCallBy);
            DataOut.PutByte(m_nCallTo);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nRoleID = DataIn.GetUInt();
            m_nCallBy = DataIn.GetByte();
            m_nCallTo = DataIn.GetByte();
            return true;
        }
    }
}

/*
 * Server confirmation that refusing an application succeeded, carrying the refused role ID as one
 * uint. CreateMsg returns a blank instance for the receiver to decode into.
 */
using System;

namespace PrideLor.Client.Network.Friend
{
    /// <summary>
    /// 拒绝申请加好友请求成功
    /// </summary>
    public class GameMsg_S2C_RefuseApplicaionSuc : GameMsgBase
    {
        public UInt32 m_nRoleID;
        public GameMsg_S2C_RefuseApplicaionSuc()
            : base((ushort)PrideLor_MsgId.ID_LD_S2C_REFUSE_APPLICATION_SUC)
        {
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nRoleID = DataIn.GetUInt();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nRoleID);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RefuseApplicaionSuc();
        }

    }
}

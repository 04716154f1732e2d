/*
 * Delivers a couple request from another role as a uint role ID followed by the role name string,
 * read and written in that order.
 */
using System;

namespace PrideLor.Client.Network.Couple
{
    /// <summary>
    /// 收到夫妻跳舞的申请。
    /// </summary>
    public class GameMsg_S2C_GetCoupleApply : GameMsgBase
    {
        public uint m_RoleId;
        /// <summary>
        /// Starts empty, so the name is not null on a new message from CreateMsg.
        /// </summary>
        public string m_RoleName = string.Empty;

        public GameMsg_S2C_GetCoupleApply()
            : base((Int32)Protocol.GAMEMSG_S2C_GET_COUPLE_APPLY)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_RoleId = DataIn.GetUInt();
            m_RoleName = DataIn.GetPerfixString();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_RoleId);
            DataOut.PutString(m_RoleName);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetCoupleApply();
        }
    }
}

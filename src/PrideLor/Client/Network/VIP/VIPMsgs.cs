/*
 * Defines VIP messages, each pairing a command id with a small fixed field layout. Each class
 * passes its command id to GameMsgBase in its constructor. It writes its fields in doEncode and
 * reads them back in the same order in doDecode. A static CreateMsg returns a new instance typed
 * as GameMsgBase. Both codec methods always return true, so a false result never comes from these
 * classes.
 */
namespace PrideLor.Client.Network.VIP
{
    /// <summary>
    /// 某角色的 VIP 状态改变
    /// </summary>
    public class GameMSG_S2C_NotifyRoleVIPInfoChanged : GameMsgBase
    {
        public uint m_nRoleID = 0;
        public bool m_bIsVIP = false;
        public ushort m_nVIPLevel = 0;

        public GameMSG_S2C_NotifyRoleVIPInfoChanged() : base((ushort)CMD.CMD_NOTIFY_ROLE_VIP_INFO_CHANGED)
        {
        }

        /// <summary>
        /// Order is role id, VIP flag, then VIP level; doDecode reads the same sequence.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nRoleID);
            DataOut.PutBool(m_bIsVIP);
            DataOut.PutUShort(m_nVIPLevel);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nRoleID = DataIn.GetUInt();
            m_bIsVIP = DataIn.GetBool();
            m_nVIPLevel = DataIn.GetUShort();
            return true;
        }

        /// <summary>
        /// Returns a new instance on every call, so no two messages built here share fields.
        /// </summary>
        public static GameMsgBase CreateMsg()
        {
            return new GameMSG_S2C_NotifyRoleVIPInfoChanged();
        }
    }

    /// <summary>
    /// 开通 VIP 的来源
    /// </summary>
    public class GameMsg_S2C_GetOpenVipFrom : GameMsgBase
    {
        public byte m_nFrom = 0;

        public GameMsg_S2C_GetOpenVipFrom() : base((ushort)CMD.NMSC_GET_OPEN_VIP_FROM)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nFrom);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nFrom = DataIn.GetByte();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetOpenVipFrom();
        }
    }

    /// <summary>
    /// 购买 VIP 的结果
    /// </summary>
    public class GameMsg_S2C_RequestBuyVipRes : GameMsgBase
    {
        public int m_nResult = 0;
        public string m_strError = string.Empty;

        /// <summary>
        /// Here the command id is passed as a literal number, while the other messages take a CMD
        /// value cast to ushort.
        /// </summary>
        public GameMsg_S2C_RequestBuyVipRes() : base(6161)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutInt(m_nResult);
            DataOut.PutString(m_strError);
            return true;
        }

        /// <summary>
        /// The result comes first, then the error string read with GetPerfixString, matching the
        /// order doEncode writes.
        /// </summary>
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nResult = DataIn.GetInt();
            m_strError = DataIn.GetPerfixString();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RequestBuyVipRes();
        }
    }
}

namespace PrideLor.Client.Network.Room
{
    /// <summary>
    /// A team's marks at the end of a team dance: the team colour (RoomTeamColor) and its marks.
    /// </summary>
    public class RoleTeamMarkInfo
    {
        public byte m_eRoomTeamColor;
        public uint m_TeamMark;

        public void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_eRoomTeamColor);
            DataOut.PutUInt(m_TeamMark);
        }

        public void doDecode(NetReadBuffer DataIn)
        {
            m_eRoomTeamColor = DataIn.GetByte();
            m_TeamMark = DataIn.GetUInt();
        }
    }

    /// <summary>
    /// A player the room can invite: who, level, sex and VIP state.
    /// </summary>
    public class InviteePlayerInfo
    {
        public uint m_nRoleID;
        public string m_strRoleName = string.Empty;
        public ushort m_nLevel;
        public byte m_nSex;
        public bool m_bIsVIP;
        public ushort m_nVIPLevel;

        public void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUInt(m_nRoleID);
            DataOut.PutString(m_strRoleName);
            DataOut.PutUShort(m_nLevel);
            DataOut.PutByte(m_nSex);
            DataOut.PutBool(m_bIsVIP);
            DataOut.PutUShort(m_nVIPLevel);
        }

        public void doDecode(NetReadBuffer DataIn)
        {
            m_nRoleID = DataIn.GetUInt();
            m_strRoleName = DataIn.GetPerfixString();
            m_nLevel = DataIn.GetUShort();
            m_nSex = DataIn.GetByte();
            m_bIsVIP = DataIn.GetBool();
            m_nVIPLevel = DataIn.GetUShort();
        }
    }
}

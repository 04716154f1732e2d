/*
 * Client search request: a type index, a role ID, a role name and four filter indices for level,
 * sex, age and constellation, sent in that order; decode reads them back the same way. The role ID
 * defaults to 0 and the name to an empty string, so fields a search leaves unset still go out with
 * those values.
 */
using System;
namespace PrideLor.Client.Network.Friend
{
    public class GameMsg_C2S_FindPlayer:GameMsgBase
    {
        public byte m_nFindFriendTypeIndex;
        public UInt32 m_nFindRoleID = 0;
        public String m_strFindRoleName = String.Empty;
        public byte m_nFindLevelIndex;
        public byte m_nFindSexIndex;
        public byte m_nFindAgeIndex;
        public byte m_nFindConstellationIndex;

        public GameMsg_C2S_FindPlayer() :
            base((ushort)PrideLor_MsgId.ID_LD_C2S_FIND_PLAYER)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nFindFriendTypeIndex);
            DataOut.PutUInt(m_nFindRoleID);
            DataOut.PutString(m_strFindRoleName);
            DataOut.PutByte(m_nFindLevelIndex);
            DataOut.PutByte(m_nFindSexIndex);
            DataOut.PutByte(m_nFindAgeIndex);
            DataOut.PutByte(m_nFindConstellationIndex);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nFindFriendTypeIndex = DataIn.GetByte();
            m_nFindRoleID = DataIn.GetUInt();
            m_strFindRoleName = DataIn.GetPerfixString();
            m_nFindLevelIndex = DataIn.GetByte();
            m_nFindSexIndex = DataIn.GetByte();
            m_nFindAgeIndex = DataIn.GetByte();
            m_nFindConstellationIndex = DataIn.GetByte();
            return true;
        }
    }
}

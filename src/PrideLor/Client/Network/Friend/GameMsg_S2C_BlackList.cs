/*
 * Server sync of the black list. doDecode reads a UShort count and that many FriendMsgInfo
 * records, turns each into a FriendInfo through SetFriendMsgInfo, and appends it to m_BlackList.
 * doEncode reverses this by copying each FriendInfo's matching fields into a fresh FriendMsgInfo
 * before encoding it.
 */
using System;
using System.Collections.Generic;

namespace PrideLor.Client.Network.Friend
{
    /// <summary>
    /// S2C,同步黑名单列表数据
    /// </summary>
    public class GameMsg_S2C_BlackList : GameMsgBase
    {
        public List<FriendInfo> m_BlackList = new List<FriendInfo>();

        public GameMsg_S2C_BlackList()
            : base((ushort)PrideLor_MsgId.ID_LD_S2C_BLACK_LIST)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // Counting down from the received count means a count of 0 reads no records.
            for (UInt16 nCount = DataIn.GetUShort(); nCount > 0; nCount--)
            {
                FriendMsgInfo msgInfo = new FriendMsgInfo();
                msgInfo.doDecode(DataIn);

                FriendInfo info = new FriendInfo();
                info.SetFriendMsgInfo(msgInfo);
                m_BlackList.Add(info);
            }
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_BlackList();
        }

        /// <summary>
        /// Each entry goes out in FriendMsgInfo's layout.
        /// </summary>
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // A null list sends count 0, and a null entry goes out as a default FriendInfo. Fields
            // FriendMsgInfo lacks, such as line and room, are not sent.
            int n = m_BlackList == null ? 0 : m_BlackList.Count;
            DataOut.PutUShort((UInt16)n);
            for (int i = 0; i < n; i++)
            {
                FriendInfo info = m_BlackList[i] ?? new FriendInfo();
                FriendMsgInfo msgInfo = new FriendMsgInfo();
                msgInfo.m_nRoleID = info.m_nRoleID;
                msgInfo.m_strName = info.m_strRoleName;
                msgInfo.m_strNotes = info.m_strNotes;
                msgInfo.m_nLevel = info.m_nLev;
                msgInfo.m_nSex = info.m_nSex;
                msgInfo.m_nRelationType = info.m_bRelationType;
                msgInfo.m_bCallBy = info.m_bSenderCallBy;
                msgInfo.m_bCallTo = info.m_bSenderCallTo;
                msgInfo.m_bIsVIP = info.m_bIsVIP;
                msgInfo.m_nVIPLevel = info.m_nVIPLevel;
                msgInfo.doEncode(DataOut);
            }
            return true;
        }
    }
}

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
    }
}

/*
 * Server confirmation of a black-list addition. It carries the listed player as one FriendMsgInfo
 * record in m_FriendInfo, and CreateMsg gives a new empty message ready for doDecode.
 */
namespace PrideLor.Client.Network.Friend
{
    public class GameMsg_S2C_AddBlackListSuc : GameMsgBase
    {
        public FriendMsgInfo m_FriendInfo = new FriendMsgInfo();

        public GameMsg_S2C_AddBlackListSuc()
            : base((ushort)PrideLor_MsgId.ID_LD_S2C_ADD_BLACKLIST_SUC)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_FriendInfo.doDecode(DataIn);
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            m_FriendInfo.doEncode(DataOut);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_AddBlackListSuc();
        }
    }
}

/*
 * Server update of one friend-list entry, sent as a full FriendMsgOnlineInfo record with line,
 * room and state, which m_FriendInfo holds after doDecode. It uses the online-record layout,
 * unlike the accept and black-list messages, which carry FriendMsgInfo.
 */
namespace PrideLor.Client.Network.Friend
{
    /// <summary>
    /// S2C 好友列表信息更新
    /// </summary>
    public class GameMsg_S2C_UpdateFriendInfo : GameMsgBase
    {
        public FriendMsgOnlineInfo m_FriendInfo = new FriendMsgOnlineInfo();

        public GameMsg_S2C_UpdateFriendInfo()
            : base((ushort)PrideLor_MsgId.ID_LD_S2C_UPDATE_FRIEND_INFO)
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
            return new GameMsg_S2C_UpdateFriendInfo();
        }
    }
}

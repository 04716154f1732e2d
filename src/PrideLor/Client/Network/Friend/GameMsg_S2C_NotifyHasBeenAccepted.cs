/*
 * Server notice to the player whose application was accepted, carrying the new friend as one
 * FriendMsgInfo record in m_FriendInfo. That record is created with the message, so doDecode can
 * fill it at once.
 */
namespace PrideLor.Client.Network.Friend
{
    /// <summary>
    /// 加对方为好友后，系统通知对方玩家成为好友
    /// </summary>
    public class GameMsg_S2C_NotifyHasBeenAccepted : GameMsgBase
    {
        public FriendMsgInfo m_FriendInfo = new FriendMsgInfo();

        public GameMsg_S2C_NotifyHasBeenAccepted()
            : base((ushort)PrideLor_MsgId.ID_LD_S2C_NOTIFY_HAS_BENN_ACCEPTED)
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
            return new GameMsg_S2C_NotifyHasBeenAccepted();
        }
    }
}

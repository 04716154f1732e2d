/*
 * Server confirmation that a friend application was accepted. The body is one FriendMsgInfo
 * record, decoded into and encoded from m_FriendInfo, and CreateMsg returns a fresh empty instance
 * for a receiver to fill.
 */
namespace PrideLor.Client.Network.Friend
{
    /// <summary>
    ///  接受加好友申请成功
    /// </summary>
    public class GameMsg_S2C_AcceptApplicationSuc : GameMsgBase
    {
        public FriendMsgInfo m_FriendInfo = new FriendMsgInfo();

        public GameMsg_S2C_AcceptApplicationSuc()
            : base((ushort)PrideLor_MsgId.ID_LD_S2C_ACCEPT_APPLICATION_SUC)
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
            return new GameMsg_S2C_AcceptApplicationSuc();
        }
    }
}

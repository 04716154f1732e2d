/*
 * Server notice of an incoming friend application: a FriendMsgInfo record for the applicant,
 * followed by the message-box flag. Encode and decode both handle the record before the flag, so
 * that order must hold on both sides.
 */
namespace PrideLor.Client.Network.Friend
{
    /// <summary>
    /// S2C,收到添加好友的请求
    /// </summary>
    public class GameMsg_S2C_FriendApplication : GameMsgBase
    {
        public bool m_bInsertMsgBox; //是否要插入到信笺中

        public FriendMsgInfo m_FriendInfo = new FriendMsgInfo();

        public GameMsg_S2C_FriendApplication()
            : base((ushort)PrideLor_MsgId.ID_LD_S2C_FRIEND_APPLICATION)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_FriendInfo.doDecode(DataIn);
            m_bInsertMsgBox = DataIn.GetBool();

            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            m_FriendInfo.doEncode(DataOut);
            DataOut.PutBool(m_bInsertMsgBox);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_FriendApplication();
        }
    }
}

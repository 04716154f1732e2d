/*
 * Server failure reply for a friend desire request. Its whole body is one error string, which
 * stays null until doDecode reads it.
 */
namespace PrideLor.Client.Network.Friend
{
    public class GameMsg_S2C_SendFriendDesireFail : GameMsgBase
    {
        public string m_strError;

        public GameMsg_S2C_SendFriendDesireFail()
            : base((ushort)PrideLor_MsgId.ID_LD_S2C_SEND_FRIEND_DESIRE_FAIL)
        {
        }

        public override bool doDecode(NetReadBuffer DataOut)
        {
            m_strError = DataOut.GetPerfixString();

            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_strError);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_SendFriendDesireFail();
        }
    }
}

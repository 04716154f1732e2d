/*
 * Server failure reply for a temporary-list request, carrying the list type byte and then an error
 * string. The string starts empty until doDecode replaces it, and encode writes the two fields in
 * the same order.
 */
namespace PrideLor.Client.Network.Friend
{
    public class GameMsg_S2C_GetTempListPlayerOnlineInfoFail : GameMsgBase
    {
        public byte m_nListType;
        public string m_strError = string.Empty;

        public GameMsg_S2C_GetTempListPlayerOnlineInfoFail()
            : base((ushort)PrideLor_MsgId.ID_LD_S2C_GET_TEMP_LIST_PLAYER_ONLINE_INFO_FAIL)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nListType = DataIn.GetByte();
            m_strError = DataIn.GetPerfixString();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nListType);
            DataOut.PutString(m_strError);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_GetTempListPlayerOnlineInfoFail();
        }
    }
}

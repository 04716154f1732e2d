/*
 * Client request for online details of one temporary list, chosen by the single byte m_nListType,
 * which is the whole body.
 */
namespace PrideLor.Client.Network.Friend
{
    public class GameMsg_C2S_GetTempListPlayerOnlineInfo : GameMsgBase
    {
        public byte m_nListType;
        public GameMsg_C2S_GetTempListPlayerOnlineInfo()
            : base((ushort)PrideLor_MsgId.ID_LD_C2S_GET_TEMP_LIST_PLAYER_ONLINE_INFO)
        {

        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_nListType);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nListType = DataIn.GetByte();
            return true;
        }
    }
}

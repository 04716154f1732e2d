/*
 * Client request for the black list's online details. It has no body, so encode and decode touch
 * no bytes and report success.
 */
namespace PrideLor.Client.Network.Friend
{
    /// <summary>
    /// C2S,得到黑名单信息
    /// </summary>
    public class GameMsg_C2S_GetBlackListOnlineInfo : GameMsgBase
    {
        public GameMsg_C2S_GetBlackListOnlineInfo()
            : base((ushort)PrideLor_MsgId.ID_LD_C2S_GET_BACKLIST_ONLINE_INFO)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            return true;
        }
    }
}

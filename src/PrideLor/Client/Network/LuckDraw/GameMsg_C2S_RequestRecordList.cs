/*
 * Client request with an empty body: only the message type is sent, and both encode and decode
 * succeed without touching the buffer.
 */
namespace PrideLor.Client.Network.LuckDraw
{
    public class GameMsg_C2S_RequestRecordList : GameMsgBase
    {
        public GameMsg_C2S_RequestRecordList()
            : base((ushort)NetMsgType.ERequestRecordList)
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

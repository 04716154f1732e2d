/*
 * Client request with no payload; the message type alone is sent, so doEncode and doDecode read
 * and write nothing.
 */
namespace PrideLor.Client.Network.LuckDraw
{
    public class GameMsg_C2S_SyncLuckDraw : GameMsgBase
    {
        public GameMsg_C2S_SyncLuckDraw()
            : base((ushort)NetMsgType.ESyncLuckDraw)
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

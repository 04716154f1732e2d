/*
 * Client request made of the message type only; both codec methods return true without reading or
 * writing any bytes.
 */
namespace PrideLor.Client.Network.LuckDraw
{
    public class GameMsg_C2S_SyncLuckExchange : GameMsgBase
    {
        public GameMsg_C2S_SyncLuckExchange()
            : base((ushort)NetMsgType.ESyncLuckExchange)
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

/*
 * Server acknowledgement with no body; the message type alone carries the outcome, and CreateMsg
 * returns a new instance whose doDecode reads nothing and returns true.
 */
using PrideLor.Client.Data.Item;

namespace PrideLor.Client.Network.LuckDraw
{
    public class GameMsg_S2C_DoLuckExchangeSuc : GameMsgBase
    {
        public GameMsg_S2C_DoLuckExchangeSuc()
            : base((ushort)NetMsgType.EDoLuckExchangeSuc)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DoLuckExchangeSuc();
        }
    }
}

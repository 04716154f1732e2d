/*
 * Client request whose body is a single 32-bit integer, m_Index, written by doEncode and read back
 * by doDecode.
 */
namespace PrideLor.Client.Network.LuckDraw
{
    public class GameMsg_C2S_DoLuckExchange : GameMsgBase
    {
        public GameMsg_C2S_DoLuckExchange() : base((ushort)NetMsgType.EDoLuckExchange)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutInt(m_Index);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_Index = DataIn.GetInt();
            return true;
        }

        /// <summary>
        /// The only field on the wire; set it before the message is encoded.
        /// </summary>
        public int m_Index;
    }
}

/*
 * Server reply that carries two bytes, m_FreeChance then m_ErrorType, in the same order for
 * decoding and encoding; CreateMsg returns an empty instance for doDecode to fill.
 */
namespace PrideLor.Client.Network.LuckDraw
{
    public class GameMsg_S2C_DoLuckDrawFail : GameMsgBase
    {
        public GameMsg_S2C_DoLuckDrawFail()
            : base((ushort)NetMsgType.EDoLuckDrawFail)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_FreeChance = DataIn.GetByte();
            m_ErrorType = DataIn.GetByte();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutByte(m_FreeChance);
            DataOut.PutByte(m_ErrorType);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DoLuckDrawFail();
        }

        /// <summary>
        /// Read as a raw byte, so its value runs from 0 to 255.
        /// </summary>
        public byte m_FreeChance;
        public byte m_ErrorType;
    }
}

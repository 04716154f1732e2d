/*
 * Client request holding two signed 16-bit values, m_CurVersion then m_LuckCounts, written and
 * read in that fixed order.
 */
namespace PrideLor.Client.Network.LuckDraw
{
    public class GameMsg_C2S_DoLuckDraw : GameMsgBase
    {
        public GameMsg_C2S_DoLuckDraw() : base((ushort)NetMsgType.EDoLuckDraw)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            // m_CurVersion goes first; swapping these two writes would make a reader that follows
            // doDecode put each value into the other field.
            DataOut.PutShort(m_CurVersion);
            DataOut.PutShort(m_LuckCounts);
            return true;
        }
        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_CurVersion = DataIn.GetShort();
            m_LuckCounts = DataIn.GetShort();
            return true;
        }

        public short m_CurVersion;
        public short m_LuckCounts;
    }
}

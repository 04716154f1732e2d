/*
 * A server failure reply for a luck exchange whose whole body is one error string, written with
 * PutString and read back with GetPerfixString. The static CreateMsg supplies a fresh instance to
 * decode into.
 */
namespace PrideLor.Client.Network.LuckDraw
{
    /// <summary>
    /// 兑换失败
    /// </summary>
    public class GameMsg_S2C_DoLuckExchangeFail : GameMsgBase
    {
        public string m_strError = string.Empty;

        public GameMsg_S2C_DoLuckExchangeFail() : base((ushort)GameMsgType.MSG_S2C_DoLuckExchangeFail)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_strError);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_strError = DataIn.GetPerfixString();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DoLuckExchangeFail();
        }
    }
}

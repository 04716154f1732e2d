/*
 * Carries a single event name from the server. doDecode reads it as a prefixed string, doEncode
 * writes it back, and CreateMsg hands the message system a fresh empty instance to decode into.
 */
namespace PrideLor.Client.Network.PlayMakerExtend
{
    /// <summary>
    /// 服务器广播给状态机的事件
    /// </summary>
    public class GameMsg_S2C_PlayMakerBroadcast : GameMsgBase
    {
        public string m_strEventName = string.Empty;

        public GameMsg_S2C_PlayMakerBroadcast() : base(7472)
        {
        }

        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutString(m_strEventName);
            return true;
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_strEventName = DataIn.GetPerfixString();
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_PlayMakerBroadcast();
        }
    }
}

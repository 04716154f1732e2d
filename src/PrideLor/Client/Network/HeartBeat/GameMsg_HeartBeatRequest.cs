/*
 * Server message with no payload fields. Only its id distinguishes it, and CreateMsg supplies the
 * blank instance the decoder needs.
 */
namespace PrideLor.Client.Network.HeartBeat
{
    /// <summary>
    /// 服务器的心跳请求，客户端回 GameMsg_HeartBeatResponse
    /// </summary>
    public class GameMsg_HeartBeatRequest : GameMsgBase
    {
        public GameMsg_HeartBeatRequest() : base((ushort)CMD.CMD_HEARTBEAT_REQUEST)
        {
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_HeartBeatRequest();
        }
    }
}

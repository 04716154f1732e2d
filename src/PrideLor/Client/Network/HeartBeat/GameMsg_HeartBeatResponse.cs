/*
 * Declares the heartbeat response, a body-less message: both codec methods return true without
 * touching the buffer, so only its message ID is conveyed.
 */
namespace PrideLor.Client.Network.HeartBeat
{
    public class GameMsg_HeartBeatResponse : GameMsgBase
    {
        public GameMsg_HeartBeatResponse()
            : base((ushort)MsgID.MSG_HEART_BEAT_RES)
        { }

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

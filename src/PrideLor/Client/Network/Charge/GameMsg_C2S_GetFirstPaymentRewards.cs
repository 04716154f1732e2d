/*
 * Asks the server for the first-payment rewards; the request is just its message ID, since both
 * encode and decode leave the buffer untouched.
 */
namespace PrideLor.Client.Network.Charge
{
    public class GameMsg_C2S_GetFirstPaymentRewards : GameMsgBase
    {
        public GameMsg_C2S_GetFirstPaymentRewards()
            : base(Protocol.GAMEMSG_C2S_GET_FIRST_PAYMENT_REWARDS)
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

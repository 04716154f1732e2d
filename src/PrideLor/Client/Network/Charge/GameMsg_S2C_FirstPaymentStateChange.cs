/*
 * Tells the client whether the first-payment rewards are open, carried as a single bool in both
 * directions; CreateMsg returns a new instance.
 */
namespace PrideLor.Client.Network.Charge
{
    public class GameMsg_S2C_FirstPaymentStateChange : GameMsgBase
    {
        public GameMsg_S2C_FirstPaymentStateChange()
            : base(Protocol.GAMEMSG_S2C_FIRST_PAYMENT_STATE_CHANGE)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_bFirstPaymentRewardsIsOpen = DataIn.GetBool();
            return true;
        }
        public override bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutBool(m_bFirstPaymentRewardsIsOpen);
            return true;
        }

        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_FirstPaymentStateChange();
        }

        /// <summary>
        /// False on a new message until doDecode sets it from the payload.
        /// </summary>
        public bool m_bFirstPaymentRewardsIsOpen;
    }
}

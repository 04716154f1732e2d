/*
 * Holds one charge rule as six integers: a charge range lower and upper bound, then a ratio and
 * quota pair for mcoin and another for money. They are read and written in exactly that order. The
 * class has no message ID of its own; the first-payment and recharge-rule replies decode a counted
 * list of these inline.
 */
namespace PrideLor.Client.Network.Charge
{
    public class ChargeRuleMsg
    {
        public int m_nChargeRangeLower;
        public int m_nChargeRangeUpper;
        public int m_nChargeMcoinRatio;
        public int m_nChargeMcoinQuota;
        public int m_nChargeMoneyRatio;
        public int m_nChargeMoneyQuota;

        public bool doDecode(NetReadBuffer dataIn)
        {
            m_nChargeRangeLower = dataIn.GetInt();
            m_nChargeRangeUpper = dataIn.GetInt();
            m_nChargeMcoinRatio = dataIn.GetInt();
            m_nChargeMcoinQuota = dataIn.GetInt();
            m_nChargeMoneyRatio = dataIn.GetInt();
            m_nChargeMoneyQuota = dataIn.GetInt();
            return true;
        }
        public bool doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutInt(m_nChargeRangeLower);
            DataOut.PutInt(m_nChargeRangeUpper);
            DataOut.PutInt(m_nChargeMcoinRatio);
            DataOut.PutInt(m_nChargeMcoinQuota);
            DataOut.PutInt(m_nChargeMoneyRatio);
            DataOut.PutInt(m_nChargeMoneyQuota);
            return true;
        }
    }
}

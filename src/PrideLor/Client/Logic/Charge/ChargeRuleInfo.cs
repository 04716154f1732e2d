/*
 * Plain holder for one charge reward rule: a lower and an upper charge bound, plus a ratio and a
 * quota for Mcoin and for money, all zero until ChargeData copies them from a message.
 */
using UnityEngine;

namespace PrideLor.Client.Logic.Charge
{
    public class ChargeRuleInfo
    {
        public int m_nChargeRangeLower = 0;
        public int m_nChargeRangeUpper = 0;
        public int m_nChargeMcoinRatio = 0;
        public int m_nChargeMcoinQuota = 0;
        public int m_nChargeMoneyRatio = 0;
        public int m_nChargeMoneyQuota = 0;

        public ChargeRuleInfo()
        { }
    }
}

/*
 * Holds the charge reward rules received from the server in static state. Two parallel caches,
 * normal and first-charge, are each rebuilt by their own Serialize method, which copies every
 * non-null message entry into a new ChargeRuleInfo and then raises an init flag. Readers can check
 * that flag to tell a loaded empty list from nothing loaded. The first-charge path also derives
 * two flags that tell whether any rule grants Mcoin or money. ClearChargeCache empties both caches
 * and the first-charge reward items, and resets the derived flags.
 */
using UnityEngine;
using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Charge;
using PrideLor.Client.Data.Item;


namespace PrideLor.Client.Logic.Charge
{
    public class ChargeData
    {
        public ChargeData()
        { }

        #region Charge Reward Rule
        /// <summary>
        /// Rebuilt only by SerializeChargeRewardRules; the property hands out this live list.
        /// </summary>
        static List<ChargeRuleInfo> m_ChargeRewardRuleList = new List<ChargeRuleInfo>();
        static bool m_bInitRewardRuleFlag = false;

        static public List<ChargeRuleInfo> ChargeRewardRuleList
        { get { return m_ChargeRewardRuleList; } }

        static public bool InitRewardRuleFlag
        { get { return m_bInitRewardRuleFlag; } }

        /// <summary>
        /// Set from outside the class and not touched by ClearChargeCache.
        /// </summary>
        static bool m_RechargeBlacklist = false;
        static public bool RechargeBlacklist
        {
            get { return m_RechargeBlacklist; }
            set { m_RechargeBlacklist = value; }
        }
        /// <summary>
        /// A null list throws at list.Count. Null entries are logged and skipped, so the result can
        /// be shorter than the input. An empty input leaves an empty list but still sets the init
        /// flag.
        /// </summary>
        static public void SerializeChargeRewardRules(List<ChargeRuleMsg> list)
        {
            m_ChargeRewardRuleList.Clear();

            int nCount = list.Count;

            for (int i = 0; i < nCount; ++i)
            {
                ChargeRuleMsg info = list[i];

                if (info != null)
                {
                    ChargeRuleInfo info1 = new ChargeRuleInfo();

                    info1.m_nChargeRangeLower = info.m_nChargeRangeLower;
                    info1.m_nChargeRangeUpper = info.m_nChargeRangeUpper;
                    info1.m_nChargeMcoinQuota = info.m_nChargeMcoinQuota;
                    info1.m_nChargeMcoinRatio = info.m_nChargeMcoinRatio;
                    info1.m_nChargeMoneyQuota = info.m_nChargeMoneyQuota;
                    info1.m_nChargeMoneyRatio = info.m_nChargeMoneyRatio;

                    m_ChargeRewardRuleList.Add(info1);
                }
                else
                {
                    Debug.LogError("Serialize charge Reward rule can not be null.");
                }
            }

            m_bInitRewardRuleFlag = true;
        }
        #endregion Charge Reward Rule

        #region First Charge Reward Rule
        static List<ChargeRuleInfo> m_FirstChargeRewardRuleList = new List<ChargeRuleInfo>();
        /// <summary>
        /// Nothing in this class adds to this list; it is supplied through the setter or by callers
        /// adding to the returned list.
        /// </summary>
        static List<RewardItemElem> m_FirstChargeRewardsList = new List<RewardItemElem>();
        static bool m_bInitFirstRewardRuleFlag = false;
        static bool m_bMcoinReward = false;             // 首冲是否有M币奖励
        static bool m_bMoneyReward = false;             // 首冲是否有金币奖励

        #region Attribute
        static public List<ChargeRuleInfo> FirstChargeRewardRuleList
        { get { return m_FirstChargeRewardRuleList; } }

        /// <summary>
        /// The setter swaps in the caller's list, and ClearChargeCache then empties whichever list
        /// is assigned at that time.
        /// </summary>
        static public List<RewardItemElem> FirstChargeRewardsList
        {
            get { return ChargeData.m_FirstChargeRewardsList; }
            set { ChargeData.m_FirstChargeRewardsList = value; }
        }

        static public bool InitFirstRewardRuleFlag
        { get { return m_bInitFirstRewardRuleFlag; } }

        static public bool McoinRewardFlag
        { get { return m_bMcoinReward; } }

        static public bool MoneyRewardFlag
        { get { return m_bMoneyReward; } }
        #endregion Attribute

        static public void SerializeFirstChargeRewardRules(List<ChargeRuleMsg> list)
        {
            m_FirstChargeRewardRuleList.Clear();

            int nCount = list.Count;

            for (int i = 0; i < nCount; ++i)
            {
                ChargeRuleMsg info = list[i];

                if (info != null)
                {
                    ChargeRuleInfo info1 = new ChargeRuleInfo();

                    info1.m_nChargeRangeLower = info.m_nChargeRangeLower;
                    info1.m_nChargeRangeUpper = info.m_nChargeRangeUpper;
                    info1.m_nChargeMcoinRatio = info.m_nChargeMcoinRatio;
                    info1.m_nChargeMcoinQuota = info.m_nChargeMcoinQuota;
                    info1.m_nChargeMoneyRatio = info.m_nChargeMoneyRatio;
                    info1.m_nChargeMoneyQuota = info.m_nChargeMoneyQuota;

                    // Each flag turns on when any rule has a non-zero ratio or quota; for example,
                    // a rule with ratio 0 and quota 5 sets the Mcoin flag. Only ClearChargeCache
                    // turns the flags off, so serializing again without a clear keeps earlier true
                    // values.
                    if( false == m_bMcoinReward )
                    {
                        if( 0 != info1.m_nChargeMcoinRatio || 0 != info1.m_nChargeMcoinQuota )
                        { m_bMcoinReward = true; }
                    }

                    if( false == m_bMoneyReward)
                    {
                        if (0 != info1.m_nChargeMoneyRatio || 0 != info1.m_nChargeMoneyQuota)
                        { m_bMoneyReward = true; }
                    }

                    m_FirstChargeRewardRuleList.Add(info1);
                }
                else
                {
                    Debug.LogError("Serialize first charge Reward rule can not be null.");
                }
            }

            m_bInitFirstRewardRuleFlag = true;
        }
        #endregion First Charge Reward Rule

        #region ClearCache
        /// <summary>
        /// Lists are cleared in place, so any reference a caller took from the properties also
        /// becomes empty.
        /// </summary>
        static public void ClearChargeCache()
        {
            m_bInitRewardRuleFlag = false;
            m_ChargeRewardRuleList.Clear();

            m_bInitFirstRewardRuleFlag = false;
            m_FirstChargeRewardRuleList.Clear();

            m_FirstChargeRewardsList.Clear();

            m_bMcoinReward = false;
            m_bMoneyReward = false;
        }
        #endregion ClearCache
    }
}

/*
 * Fills one row of the recharge reward rule table with its 1-based number, the recharge range, and
 * the bind coin and gold rewards, each built from tip templates.
 */
using UnityEngine;
using PrideLor.Client.Data.Tips;

public class ReChargeRewardUI_RuleItem : MonoBehaviour
{
    #region Filed
    [SerializeField]
    private UILabel m_IndexLabel = null;
    [SerializeField]
    private UILabel m_RangeDesLabel = null;
    [SerializeField]
    private UILabel m_RewardDesLabel = null;
    #endregion

    #region 

    public void InitRewardRuleItem(int index, int rangeLower, int rangeUpper, int mbRatio, int mbQuota, int coinRatio, int coinQuota)
    {
        // Index 0 is displayed as "1" followed by the All_DunHao tip.
        m_IndexLabel.text = (index + 1) + SystemTips.GetTipsContent("All_DunHao");
        m_RangeDesLabel.text = SystemTips.GetTipsContent("Recharge_Reward_Range"); 
        // An upper bound of -1 marks an open range, shown through the Recharge_RewardRuleRange
        // template with the lower bound; otherwise, 100 and 500 show as "100-500" plus the coin
        // tip.
        if (rangeUpper == -1)
        {
            m_RangeDesLabel.text += SystemTips.GetTipsContent("Recharge_RewardRuleRange", string.Empty, rangeLower.ToString() + SystemTips.GetTipsContent("Goods_Mcoin"));
        }
        else
        {
            m_RangeDesLabel.text += rangeLower + "-" + rangeUpper + SystemTips.GetTipsContent("Goods_Mcoin");
        }
        string mDesStr = ParseRewardString(mbRatio, mbQuota, SystemTips.GetTipsContent("Goods_MbindCoin"));
        string cDesStr = ParseRewardString(coinRatio, coinQuota, SystemTips.GetTipsContent("Goods_Gold"));
        // The spacing is inserted only when a bind coin reward text exists.
        m_RewardDesLabel.text = mDesStr + (string.IsNullOrEmpty(mDesStr) ? string.Empty : "   ")  + cDesStr;
    }

    private string ParseRewardString(int ratio, int quota, string type)
    {
        string tmpDes = string.Empty;
        
        // Ratio 10 with quota 50 gives 10, the percent tip and " + 50"; ratio 0 with quota 50
        // gives "50"; both at zero or below give an empty string with no prefix or unit.
        if (ratio > 0)
        {
            tmpDes += ratio + SystemTips.GetTipsContent("All_PercentSign");
            if (quota > 0)
            {
                tmpDes += " + " + quota;
            }
        }
        else if (quota > 0)
        {
            tmpDes += quota;
        }

        if (!string.IsNullOrEmpty(tmpDes))
        {
            tmpDes = SystemTips.GetTipsContent("Recharge_Reward_EWFH") + tmpDes + type;
        }

        return tmpDes;
    }
    #endregion
}

using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network.Activity;
using UnityEngine;

/// <summary>
/// Spending event page: dates, texts, the amount spent, and the first tier reached and not yet
/// claimed, with its rewards and the claim button.
/// </summary>
public class ActivityUI_SpendRewardControl : MonoBehaviour
{
	[SerializeField]
	private ActivityCenterUI_Control m_Control;//活动控制对象
	[SerializeField]
	private UILabel m_ActiveTime;//活动时间
	[SerializeField]
	private UILabel m_ActiveTitle;//活动标题
	[SerializeField]
	private UILabel m_ActiveContent;//活动内容
	[SerializeField]
	private UILabel m_MyGroundTotal;//我的累积消费总额
	[SerializeField]
	private RewardUI_RewardList m_RewardList;//当前阶梯奖励
	[SerializeField]
	private UIImageButton m_GetBtn;//领取按钮

	private SpendRewardInfo m_CurTier = null;

	public void InitSpendReward(bool reposition)
	{
		SpendRewardActivityInfo info = AllActivityData.m_SpendRewardInfo;
		m_ActiveTime.text = SystemTips.GetTipsContent("SpendReward_AcitveTime", null, CommonFunc.GetDateTimeByInt32From1970((int)info.m_nStartTime).ToString("yyyy-MM-dd"), CommonFunc.GetDateTimeByInt32From1970((int)info.m_nEndTime).ToString("yyyy-MM-dd"));
		m_ActiveTitle.text = info.m_strTitle;
		m_ActiveContent.text = info.m_strContent;
		m_MyGroundTotal.text = SystemTips.GetTipsContent("SpendReward_MyGroundTotal", null, info.m_nSpendGrandTotal.ToString());

		// The tier shown is the first one reached and unclaimed, else the first unclaimed one.
		m_CurTier = null;
		List<SpendRewardInfo> tiers = info.m_ListSpendInfo;
		for (int i = 0; i < tiers.Count && m_CurTier == null; i++)
		{
			if (!tiers[i].m_bAlreadyGet && info.m_nSpendGrandTotal >= tiers[i].m_nTarget)
			{
				m_CurTier = tiers[i];
			}
		}
		for (int i = 0; i < tiers.Count && m_CurTier == null; i++)
		{
			if (!tiers[i].m_bAlreadyGet)
			{
				m_CurTier = tiers[i];
			}
		}

		m_GetBtn.isEnabled = m_CurTier != null && !m_CurTier.m_bAlreadyGet && info.m_nSpendGrandTotal >= m_CurTier.m_nTarget;
		if (m_CurTier != null)
		{
			StartCoroutine(m_RewardList.InitItemList(m_CurTier.m_listItem, m_CurTier.m_nMoney, m_CurTier.m_nBindMCoin));
		}
	}

	private void OnClickGetReward()
	{
		if (m_CurTier != null)
		{
			m_Control.RequestGetSpendReward(m_CurTier.m_nIndex);
		}
	}
}

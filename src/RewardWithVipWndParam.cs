using System.Collections.Generic;
using PrideLor.Client.Network;

/// <summary>
/// What UI_RewardWithVip shows: a title, a tip text, the reserved type and the reward groups
/// (normal and VIP, told apart by RewardItemAndMoney.m_nRewardType).
/// </summary>
public class RewardWithVipWndParam
{
	public string m_strTitle = string.Empty;
	public string m_strTips = string.Empty;
	public byte m_nType = 0;
	public List<RewardItemAndMoney> m_ListReward = new List<RewardItemAndMoney>();

	public RewardWithVipWndParam(string title, string tips, byte type)
	{
		m_strTitle = title;
		m_strTips = tips;
		m_nType = type;
	}

	public void SetReward(List<RewardItemAndMoney> rewardList)
	{
		m_ListReward = rewardList != null ? rewardList : new List<RewardItemAndMoney>();
	}
}

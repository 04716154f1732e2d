using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Activity;
using UnityEngine;

/// <summary>
/// Online-time event page: the current tier's rewards, the time still to wait and the claim
/// button, which turns on when the wait is over.
/// </summary>
public class ActivityUI_OnLineTimeRewardControl : MonoBehaviour
{
	[SerializeField]
	private ActivityCenterUI_Control m_Control;//活动控制对象
	[SerializeField]
	private UILabel m_ActiveTitle;//活动标题
	[SerializeField]
	private UILabel m_ActiveContent;//活动内容
	[SerializeField]
	private UILabel m_RemainTime;//剩余时间
	[SerializeField]
	private RewardUI_RewardList m_RewardList;//当前阶梯奖励
	[SerializeField]
	private UIImageButton m_GetBtn;//领取按钮

	private float m_fRefresh = 0f;

	/// <summary>
	/// jump: opened from elsewhere to claim, so the claim is sent at once when it is due.
	/// </summary>
	public void InitOnLineReward(bool reposition, bool jump)
	{
		OnLineTimeRewardInfo info = AllActivityData.m_OnLineTimeInfo;
		m_ActiveTitle.text = info.m_strTitle;
		m_ActiveContent.text = info.m_strContent;

		int tier = info.m_CurIndex - 1;
		if (tier >= 0 && tier < info.m_ListReward.Count)
		{
			RewardItemAndMoney reward = info.m_ListReward[tier];
			StartCoroutine(m_RewardList.InitItemList(reward.m_ListRewardItems, reward.m_nMoney, reward.m_nBindMoney));
		}
		RefreshTime();

		if (jump && info.CanGetReward())
		{
			m_Control.RequestGetOnLineTimeReward();
		}
	}

	private void Update()
	{
		m_fRefresh -= Time.deltaTime;
		if (m_fRefresh <= 0f)
		{
			RefreshTime();
		}
	}

	private void RefreshTime()
	{
		m_fRefresh = 1f;
		OnLineTimeRewardInfo info = AllActivityData.m_OnLineTimeInfo;
		if (info.m_CurIndex == 0)
		{
			m_RemainTime.text = SystemTips.GetTipsContent("ChargeReward_AlreadyGet");
			m_GetBtn.isEnabled = false;
			return;
		}
		uint remain = info.GetRemainTime();
		m_RemainTime.text = (remain / 60).ToString("d2") + ":" + (remain % 60).ToString("d2");
		m_GetBtn.isEnabled = remain == 0;
	}

	private void OnClickGetReward()
	{
		if (AllActivityData.m_OnLineTimeInfo.CanGetReward())
		{
			m_Control.RequestGetOnLineTimeReward();
		}
	}
}

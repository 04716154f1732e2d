/*
 * Fills the reward popup's title and sub-title for either the accumulated or the cycle reward type
 * and passes the matching data from RecruitData to the item list. Refresh requests go straight to
 * the list, and the close button only hides the popup.
 */
using UnityEngine;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Tips;

public class RecruitUI_RewardCtrl : MonoBehaviour
{
	[SerializeField] UILabel m_TitleLabel;
	[SerializeField] UILabel m_SubTitleLabel;
	[SerializeField] GameObject m_SubTitleObejct;
	[SerializeField] RecruitUI_RewardItemList m_RewardItemList;

	public void InitRewards(RecruitRewardType rewardType)
	{
		if(rewardType == RecruitRewardType.Acclumulate)
		{
			m_TitleLabel.text = SystemTips.GetTipsContent("Recruit_AccumulateTitle");
			m_SubTitleObejct.SetActive(true);
			// The sub-title is shown only for accumulated rewards, with the current invite count
			// as its argument; the cycle branch hides it.
			m_SubTitleLabel.text = SystemTips.GetTipsContent("Recruit_AccumulateSubTitle", new string[]{string.Empty, RecruitData.m_nInvitePeopNum.ToString()});

			m_RewardItemList.InitRewardList(rewardType, RecruitData.m_AcculumateRewardDic);
		}
		else if(rewardType == RecruitRewardType.Cycle)
		{
			m_TitleLabel.text = SystemTips.GetTipsContent("Recruit_CycleTitle");
			m_SubTitleObejct.SetActive(false);

			m_RewardItemList.InitRewardList(rewardType, RecruitData.m_CycleRewardList);
		}
		else
		{
			Debug.LogWarning("Unknown recruit reward item.Please check it.");
		}
	}

	public void RefreshReward(RecruitRewardType recruitRewardType, byte level)
	{
		m_RewardItemList.RefreshRewardItem(recruitRewardType, level);
	}

	void OnClickCloseBtn()
	{
		gameObject.SetActive(false);
	}
}

/*
 * Shows the cumulative-spend medal event from AllActivityData: its title, its text, the open and
 * close dates, the amount spent so far, and the medal names of one chosen tier. The chosen tier is
 * the first one reached but not claimed; failing that, it is the first one not claimed yet. The
 * claim button is enabled only when the amount spent reaches that tier. A claim sends the tier's
 * level through the control, and the server's success message shows a tip and redraws the page.
 */
using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Activity;
using PrideLor.Client.Network.Medal;
using UnityEngine;

/// <summary>
/// Spend-for-medal event page: dates, texts, the amount spent, and the first tier reached and
/// not yet claimed, with the medals it gives and the claim button.
/// </summary>
public class ActivityUI_MedalUseMoney : NetMonoBehaviour
{
	[SerializeField]
	private ActivityCenterUI_Control m_Control;
	[SerializeField]
	private UILabel m_ActiveTitle;
	[SerializeField]
	private UILabel m_ActiveContent;
	[SerializeField]
	private UILabel m_ActiveTime;
	[SerializeField]
	private UILabel m_ActiveCurValue;
	[SerializeField]
	private UILabel m_RewardNames;
	[SerializeField]
	private UIImageButton m_GetBtn;

	/// <summary>
	/// Tier picked by the last InitMedalUseMoney. It is null when every tier is claimed, and a
	/// click then sends nothing.
	/// </summary>
	private CumulativeSpendForMedalRewardData m_CurTier = null;

	void Start()
	{
		NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_GetCumulativeSpendForMedalRewardSuc, OnMsg_GetRewardSuc);
	}

	void OnMsg_GetRewardSuc(GameMsgBase msg)
	{
		TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("Activity_GetMedalSuc"), null);
		// The page is redrawn only while its own object is active.
		if (gameObject.activeSelf)
		{
			InitMedalUseMoney();
		}
	}

	public void InitMedalUseMoney()
	{
		CumulativeSpendForMedalActivityData info = AllActivityData.m_MedalSpendActivitiInfo;
		m_ActiveTitle.text = info.m_strTitle;
		m_ActiveContent.text = info.m_strContent;
		string[] args = new string[3];
		// The time tip takes the open date as argument 1 and the close date as argument 2, both as
		// year-month-day.
		args[1] = CommonFunc.GetDateTimeByInt32From1970((int)info.m_nOpenTime).ToString("yyyy-MM-dd");
		args[2] = CommonFunc.GetDateTimeByInt32From1970((int)info.m_nCloseTime).ToString("yyyy-MM-dd");
		m_ActiveTime.text = SystemTips.GetTipsContent("SpendReward_AcitveTime", args);
		m_ActiveCurValue.text = info.m_nCumulativeAmount.ToString();

		m_CurTier = null;
		List<CumulativeSpendForMedalRewardData> tiers = info.m_listReward;
		// The loop condition ends each pass at its first match. Example: spent 500, tiers 100
		// (claimed), 300 and 800, so this pass picks 300. If 300 were claimed too, no tier is
		// reached, and the next pass picks 800, shown with a disabled button.
		for (int i = 0; i < tiers.Count && m_CurTier == null; i++)
		{
			if (!tiers[i].m_bHasReceived && info.m_nCumulativeAmount >= tiers[i].m_nRequiredNum)
			{
				m_CurTier = tiers[i];
			}
		}
		for (int i = 0; i < tiers.Count && m_CurTier == null; i++)
		{
			if (!tiers[i].m_bHasReceived)
			{
				m_CurTier = tiers[i];
			}
		}

		string names = string.Empty;
		if (m_CurTier != null)
		{
			for (int i = 0; i < m_CurTier.m_listReward.Count; i++)
			{
				MedalInfo medal = MedalData.GetMedalInfo(m_CurTier.m_listReward[i]);
				if (medal != null)
				{
					// Names are joined with commas; a medal id without info is skipped.
					names += (names.Length > 0 ? "," : string.Empty) + medal.m_strName;
				}
			}
		}
		m_RewardNames.text = names;
		m_GetBtn.isEnabled = m_CurTier != null && info.m_nCumulativeAmount >= m_CurTier.m_nRequiredNum;
	}

	private void OnClickGetReward()
	{
		if (m_CurTier != null)
		{
			m_Control.RequestGetSpendForMedalReward(m_CurTier.m_nLevel);
		}
	}
}

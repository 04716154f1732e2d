/*
 * Shows the rewards for the level just reached and, on confirm, hands over to the general reward
 * window for the next level. LevUpRewardParam carries the data for both levels. OnShowWnd stores
 * it, and InitInfo fills the labels and builds the grid from the current level's items, gold and
 * bound coins. Confirm opens UI_Reward with a LevelUp parameter built from the next-level fields,
 * or hides the window when there is no next level.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network;

/// <summary>
/// Plain data holder; its lists start empty rather than null, so the grid code can count them
/// directly.
/// </summary>
public class LevUpRewardParam
{
	public UInt16 m_ThisLev = 0;
	public int m_nUnLockFunID = 0;
	public int m_ThisLevMoney = 0;
	public int m_ThisLevBindMCoin = 0;
	public int m_ThisLevVIPMoney = 0;
	public int m_ThisLevVIPBindMCoin = 0;
	public List<RewardItemElem> m_ThisLevReward = new List<RewardItemElem>();
	public List<RewardItemElem> m_ThisLevVIPReward = new List<RewardItemElem>();

	/// <summary>
	/// A value of 0 means there is no next level; OnClickConfirmBtn then closes the window instead
	/// of opening the next one.
	/// </summary>
	public UInt16 m_NextLev = 0;
	public int m_NextLevMoney = 0;
	public int m_NextLevBindMCoin = 0;
	public int m_NextLevVIPMoney = 0;
	public int m_NextLevVIPBindMCoin = 0;
	public List<RewardItemElem> m_NextLevReward = new List<RewardItemElem>();
	public List<RewardItemElem> m_NextLevVIPReward = new List<RewardItemElem>();
}

public class RewardUI_ControlForLevUp : UIWnd
{
	

	[SerializeField]
	private UILabel m_Title;
	[SerializeField]
	private UILabel m_Content;
	[SerializeField]
	private UILabel m_Remind;
	[SerializeField]
	private RewardUI_RewardList m_RewardList;

	private LevUpRewardParam m_RewardParam;
	
    public override void OnShowWnd(WndData wndData)
    {
        if (wndData != null && wndData.ExData != null)
        {
            // The cast throws if ExData is not a LevUpRewardParam; without extra data, the labels
            // and grid keep their previous state.
            m_RewardParam = (LevUpRewardParam)wndData.ExData;

            InitInfo();
        }

        base.OnShowWnd(wndData);
    }
	
	private void InitInfo()
	{
		string[] extraInfos = new string[2] {string.Empty, m_RewardParam.m_ThisLev.ToString()};

		m_Title.text = SystemTips.GetTipsContent("Reward_LevelUp");
		m_Content.text = SystemTips.GetTipsContent("Reward_ThisLevelReward", extraInfos);
		m_Remind.text = SystemTips.GetTipsContent("Reward_Remind");
		
		StartCoroutine(InitRewardItemList(m_RewardParam.m_ThisLevReward, m_RewardParam.m_ThisLevMoney, m_RewardParam.m_ThisLevBindMCoin));
	}
	
	IEnumerator InitRewardItemList(List<RewardItemElem> rewardList, int money, int bindMCoin)
	{
		IEnumerator itor = m_RewardList.InitItemList(rewardList, money, bindMCoin);
		while (itor.MoveNext())
		{
			yield return null;
		}
	}

	private void OnClickConfirmBtn()
	{
		// E.g. with m_NextLev 13, the new window gets m_str "13", which its LevelUp branch feeds
		// to the "Reward_NextLevelReward" tip. Its grid shows the next-level items, gold and bound
		// coins.
		if (m_RewardParam.m_NextLev > 0)
		{	//Show next level's reward.
			RewardWndParam param = new RewardWndParam
			{
				m_type = RewardWndType.LevelUp,
				m_str = m_RewardParam.m_NextLev.ToString(),
				m_rewards = m_RewardParam.m_NextLevReward,
			};

			// The amounts must not be negative: the uint cast would turn -1 into 4294967295.
			param.AddMoney(PrideLor.Client.Common.Money_Type.GoldCoin, (uint)m_RewardParam.m_NextLevMoney);
			param.AddMoney(PrideLor.Client.Common.Money_Type.MBbind, (uint)m_RewardParam.m_NextLevBindMCoin);

			UIMgr.ShowUISync(UIFlag.UI_Reward, param, UIID);
		}
		else
		{
			UIMgr.HideUI(UIID);
		}
	}
}

/*
 * Runs the buy-items-for-medals activity page: fills the title, content and date range from
 * AllActivityData.m_MedalBuyItemActivitiInfo and delegates the reward list to
 * ActivityUI_MedalBuyPackageList. Network handlers registered in Start refresh that list when
 * medal info arrives or when a medal reward claim succeeds. A successful claim also shows a
 * confirmation box.
 */
using UnityEngine;
using PrideLor.Client.Common;
using PrideLor.Client.Data;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Activity;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Network.Medal;

public class ActivityUI_MedalBuyPackage : NetMonoBehaviour 
{
	[SerializeField]
	ActivityCenterUI_Control			m_Control;

	[SerializeField]
	UILabel								m_ActiveTitle;

	[SerializeField]
	UILabel								m_ActiveContent;

	[SerializeField]
	UILabel								m_ActiveTime;

	[SerializeField]
	UILabel								m_ActiveCurValue;

	[SerializeField]
	ActivityUI_MedalBuyPackageList		m_medalList;

	/// <summary>
	/// One page per reward tier in listReward.
	/// </summary>
	public int MaxPage 
	{
		get
		{ 
			return AllActivityData.m_MedalBuyItemActivitiInfo.m_listReward.Count;
		}
	}

	void Start()
	{
		// Both handlers are registered once, when this object starts.
		NetObserver.AddNetMsgProcessor((int)CMD.CMD_GET_MEDALINFO_PROTOCOL, OnMsg_GetMedalInfo);
		NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_RequestBuyItemGotMedalRewardSuc, OnMsg_BuyItemGotMedalRewardSuc);
	}

	void OnMsg_BuyItemGotMedalRewardSuc(GameMsgBase msg)
	{
		TipsBoxControl.ShowOKTipsBox(PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("Activity_GetMedalSuc"), null);
		// The box is shown before the list refresh, and the box's callback is null.
		m_medalList.RefreshActivityMedalUseMoneyList();
	}

	public void OnMsg_GetMedalInfo(GameMsgBase msg)
	{
		m_medalList.RefreshActivityMedalUseMoneyList();
	}

	public void InitMedalBuyPackage()
	{
		m_ActiveTitle.text = AllActivityData.m_MedalBuyItemActivitiInfo.m_strTitle;
		m_ActiveContent.text = AllActivityData.m_MedalBuyItemActivitiInfo.m_strContent;

		string[] args = new string[3];
		args[1] = CommonFunc.GetDateTimeByInt32From1970((int)AllActivityData.m_MedalBuyItemActivitiInfo.m_nOpenTime).ToString("yyyy-MM-dd");
		args[2] = CommonFunc.GetDateTimeByInt32From1970((int)AllActivityData.m_MedalBuyItemActivitiInfo.m_nCloseTime).ToString("yyyy-MM-dd");
		m_ActiveTime.text = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("SpendReward_AcitveTime", args);

		m_medalList.InitBuyPackageList();
	}

	public BuyItemGotMedalRewardData GetRewardData(int nPage)
	{
		// Out-of-range pages return null. A negative page passes this check, and the list indexer
		// then throws.
		if (nPage < AllActivityData.m_MedalBuyItemActivitiInfo.m_listReward.Count)
		{
			return AllActivityData.m_MedalBuyItemActivitiInfo.m_listReward[nPage];
		}

		return null;
	}
}

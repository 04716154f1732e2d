/*
 * Window controller for the fresher quests. Opening the window requests the quest list from the
 * server, and the reply rebuilds the rows. Selecting a row shows its target text, progress,
 * rewards and claim button. Claiming sends the quest ID: a success reply refreshes the rows and
 * opens the VIP reward window, and a failure shows an error box. m_CurQuestItem holds the selected
 * row, which the claim and success paths read.
 */
using UnityEngine;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Quest;
using PrideLor.Client.Data.Quest;
using PrideLor.Client.Data.Tips;

public class UIFresherQuest_Ctrl : UIWnd 
{
	[SerializeField]
	private FresherQuestItemList mFresherQuestList;
	
	[SerializeField]
	private FresherQuestUIStateBtn m_BtnGetReward;
	
	[SerializeField]
	private UILabel m_TargetTxtLabel;
	[SerializeField]
	private UILabel m_CompTxtLabel;

	/// <summary>
	/// Set by OnSelectItem. It stays null until a row is selected, and the claim button does
	/// nothing while it is null.
	/// </summary>
	[HideInInspector]
	public FresherQuestItem m_CurQuestItem;
	
	[SerializeField]
	private FresherQuestRewardItemList m_FresherQuestRewardItemList;
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start ()
	{		
		// These are the three server replies this window handles; the send-quest reply is the one
		// that builds the list.
		NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_GetFresherQuestRewardSuc,OnGetFresherQuestRewardSuc);
		NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_GetFresherQuestRewardFail,OnGetFresherQuestRewardFail);
		NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_SendFresherQuest,OnSendFresherQuest);
	}
	
	/// <summary>
	/// Shows the window.
	/// </summary>
	public override void OnShowWnd (WndData wndData)
	{
		GameMsg_C2S_SendFresherQuest msg = new GameMsg_C2S_SendFresherQuest ();
		MainLogic.SendMsg (msg);
		// Waiting starts on the quest list reply, which OnSendFresherQuest handles by building the
		// rows.
		MsgWaitControl.StartWaiting (GameMsgType.MSG_S2C_SendFresherQuest);
		
		base.OnShowWnd(wndData);
	}
	
	/// <summary>
	/// Hides the window.
	/// </summary>
	public override void OnHideWnd ()
	{
		base.OnHideWnd ();
	}

	/// <summary>
	/// 点击Item事件处理.
	/// </summary>
	/// <param name="freshQuestInfo">任务引用</param>
	public void OnSelectItem (FresherQuestItem freshQuestInfo)
	{
		m_CurQuestItem = freshQuestInfo;
		ShowQuestItem(freshQuestInfo.GetQuestItem);
	}
	
	/// <summary>
	/// Shows the quest item.
	/// </summary>
	private void ShowQuestItem (QuestItem qItem)
	{
		HideAll ();

		// Without a quest doc, validTime stays false and both labels stay hidden, but the rewards
		// and the button are still shown.
		CFresherQuestDoc  currDoc = FresherQuestData.GetQuestDocByID (qItem.m_nQuestID);
		bool validTime = false;
		if (currDoc != null)
		{
			string txtStr = string.Empty;
			// Progress comes from the first target only, shown as complete/require; 2 of 5 gives
			// "(2/5)".
			if(qItem.m_listTarget.Count > 0)
			{
				QuestTargetSend qTarget = qItem.m_listTarget[0];
				if (qTarget != null)
				{
					txtStr = "(" + qTarget.m_nCompleteCount.ToString() + "/" + qTarget.m_nRequireCount.ToString() + ")" ;
					m_TargetTxtLabel.text = currDoc.m_QuestDes;
					m_TargetTxtLabel.gameObject.SetActive (true);
					
					m_CompTxtLabel.text = txtStr;
					m_CompTxtLabel.gameObject.SetActive (true);
				}
			}
			
			validTime = currDoc.m_QuestID <= FresherQuestData.m_CurrentQuest ? true : false;
		}

		System.Collections.Generic.List<RewardItemAndMoney> rewardList = FresherQuestData.GetQuestRewards(qItem);
		// The reward list fills over several frames as a coroutine running on this window.
		StartCoroutine (m_FresherQuestRewardItemList.ShowItemList (rewardList));
		
		m_BtnGetReward.SetState ((QuestState)(int)qItem.m_nState,validTime);
		m_BtnGetReward.gameObject.SetActive (true);
	}

	/// <summary>
	/// Hides all.
	/// </summary>
	private void HideAll ()
	{
		m_BtnGetReward.gameObject.SetActive (false);
		m_TargetTxtLabel.gameObject.SetActive (false);
		m_CompTxtLabel.gameObject.SetActive (false);
	}
	
	/// <summary>
	/// Raises the get fresher quest reward suc event.
	/// </summary>
	/// <param name="msg">Message.</param>
	private void OnGetFresherQuestRewardSuc (GameMsgBase msg)
	{
		// Refreshing first sends the checked row's selection again, so the detail view shows the
		// updated state before the reward window opens.
		mFresherQuestList.RefreshItemList();
		ShowGetRewardWnd ();
	}

	/// <summary>
	/// 显示任务奖励UI.
	/// </summary>
	private void ShowGetRewardWnd () 
	{
		// 显示奖励.
		System.Collections.Generic.List<RewardItemAndMoney> rewardList = FresherQuestData.GetQuestRewards (m_CurQuestItem.GetQuestItem);
		string titleStr = SystemTips.GetTipsContent ("VipReward_Type_3");
		string tipsStr = SystemTips.GetTipsContent ("RewardWithVip_Content");
		byte rewardType = 3;
		RewardWithVipWndParam rewardWndParam = new RewardWithVipWndParam (titleStr, tipsStr, rewardType);
		rewardWndParam.SetReward (rewardList);
		UIMgr.ShowUISync (UIFlag.UI_RewardWithVip, rewardWndParam);
	}

	/// <summary>
	/// Raises the get fresher quest reward fail event.
	/// </summary>
	/// <param name="msg">Message.</param>
	private void OnGetFresherQuestRewardFail (GameMsgBase msg) 
	{
		GameMsg_S2C_GetFresherQuestRewardFail failMsg = msg as GameMsg_S2C_GetFresherQuestRewardFail;
		// The server's error string is used as a tips key.
		TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent (failMsg.m_strError),null);
	}

	/// <summary>
	/// Raises the send fresher quest event.
	/// </summary>
	/// <param name="msg">Message.</param>
	private void OnSendFresherQuest (GameMsgBase msg)
	{
		HideAll ();
		_InitWnd ();
	}

	/// <summary>
	/// Raises the click return event.
	/// </summary>
	private void OnClickReturn ()
	{
		UIMgr.HideUI (UIID);
	}
	
	/// <summary>
	/// Raises the state button click event event.
	/// </summary>
	private void OnStateBtnClickEvent () 
	{		
		// Sends the selected quest's ID, then waits for either the success reply or the failure
		// reply.
		if (null != m_CurQuestItem)
		{
			GameMsg_C2S_GetFresherQuestReward msg = new GameMsg_C2S_GetFresherQuestReward ();
			msg.m_nQuestID = m_CurQuestItem.GetQuestItem.m_nQuestID;
			
			MainLogic.SendMsg (msg);
			MsgWaitControl.StartWaiting (GameMsgType.MSG_S2C_GetFresherQuestRewardSuc,GameMsgType.MSG_S2C_GetFresherQuestRewardFail);
		}
	}
	
	/// <summary>
	/// 初始化界面.
	/// </summary>
	private void _InitWnd () 
	{
		mFresherQuestList.InitItemList ();
	}
}

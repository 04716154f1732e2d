/*
 * Fills in and shows a reward window from a RewardWndParam passed as the window's extra data.
 * OnShowWnd stores the parameter and runs PlayAnimation before InitInfo, since both read the
 * stored parameter and the animation choice depends on its type. InitInfo picks the title, content
 * and reminder texts for the reward type, then starts a coroutine that has the RewardUI_RewardList
 * build the item slots over several frames. While an animation plays, the animation camera is on
 * and the UI camera is off. FinishPlayAnimation switches them back; it is either called directly
 * or handed to the animation control as a callback. Hiding the window broadcasts a false value
 * under "ShowRewardViewInRanking".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PrideLor.Client.Common.Messenger;
using UnityEngine;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Lantern;
using PrideLor.Client.Common;

public class RewardUI_Control : UIWnd
{
	

	/// <summary>
	/// Camera that renders the normal window; it is disabled while an animation plays.
	/// </summary>
	[SerializeField]
	private Camera m_UICamera;
	/// <summary>
	/// Camera whose GameObject is active only while a reward animation runs.
	/// </summary>
	[SerializeField]
	private Camera m_AniCamera;
	[SerializeField]
	private UILabel m_Title;
	[SerializeField]
	private UILabel m_Content;
	[SerializeField]
	private UILabel m_Remind;
	[SerializeField]
	private RewardUI_RewardList m_RewardList;
	[SerializeField]
	private RewardUI_AnimationControl m_AnimationCon;

	/// <summary>
	/// Set in OnShowWnd and read by PlayAnimation, InitInfo and the item-list coroutine; it keeps
	/// the last parameter if a later showing brings no extra data.
	/// </summary>
	private RewardWndParam m_RewardParam;
	/// <summary>
	/// Copy of m_RewardParam.m_type taken when the window is shown; InitInfo branches on it.
	/// </summary>
	private RewardWndType m_RewardType;
	
    public override void OnShowWnd(WndData wndData)
    {
        // With no extra data nothing is refreshed: labels, items and cameras keep their state from
        // the previous showing, and only the base handler runs.
        if (wndData != null && wndData.ExData != null)
        {
            // The cast throws if ExData is any other type, so callers must pass a RewardWndParam
            // to this window.
            m_RewardParam = (RewardWndParam)wndData.ExData;
            m_RewardType = m_RewardParam.m_type;

			//Play animation.
			PlayAnimation(m_RewardParam.m_PlayAni);

            InitInfo();
        }

        base.OnShowWnd(wndData);
    }

    public override void OnHideWnd()
    {
		// Sends false to any "ShowRewardViewInRanking" listeners when the window closes; the mode
		// lets the broadcast go out even when nothing is subscribed.
		Messenger<bool>.Broadcast("ShowRewardViewInRanking", false, MessengerMode.DONT_REQUIRE_LISTENER);
        base.OnHideWnd();
    }

	
	/// <summary>
	/// Sets the three labels from SystemTips entries chosen by reward type, then starts filling the
	/// reward grid. Branches that pass extraInfos hand the caller's string to the content tip;
	/// branches that pass no array show fixed text. A type matched by no branch leaves all three
	/// labels as they were, but the item list is still rebuilt.
	/// </summary>
	private void InitInfo()
	{
		// Slot 0 is left empty and slot 1 carries the caller's string, e.g. the level number "12"
		// for LevelUp; the other arrays built below use the same layout.
		string[] extraInfos = new string[2] {string.Empty, m_RewardParam.m_str};

		if (m_RewardType == RewardWndType.OnlineTime_NotYetGet)
		{
			// The branches that clear the reminder (this one, PuzzleInfo and LanternStarReward)
			// set it to empty explicitly, so text from an earlier showing does not linger.
			m_Title.text = SystemTips.GetTipsContent("Rewaed_OnLineTime");
			m_Content.text = SystemTips.GetTipsContent("Rewaed_TimeNotCome", extraInfos);
			m_Remind.text = string.Empty;
		}
		else if (m_RewardType == RewardWndType.OnlineTime_AlreadyGet)
		{
			m_Title.text = SystemTips.GetTipsContent("Rewaed_OnLineTime");
			m_Content.text = SystemTips.GetTipsContent("Rewaed_TimeUp", extraInfos);
			m_Remind.text = SystemTips.GetTipsContent("Reward_Remind");
		}
		else if (m_RewardType == RewardWndType.HourlyBasis)
		{
			m_Title.text = SystemTips.GetTipsContent("Reward_HourlyBasis");
			m_Content.text = SystemTips.GetTipsContent("Reward_HBContent", extraInfos);
			m_Remind.text = SystemTips.GetTipsContent("Reward_Remind");
		}
		else if (m_RewardType == RewardWndType.LevelUp)
		{
			m_Title.text = SystemTips.GetTipsContent("Reward_LevelUp");
			m_Content.text = SystemTips.GetTipsContent("Reward_NextLevelReward", extraInfos);
			m_Remind.text = SystemTips.GetTipsContent("Reward_Remind");
		}
		else if (m_RewardType == RewardWndType.FirstRecharge)
		{
			m_Title.text = SystemTips.GetTipsContent("Reward_FirstRecharge");
			m_Content.text = SystemTips.GetTipsContent("Reward_FirstReward");
			m_Remind.text = SystemTips.GetTipsContent("Reward_Remind");
		}
		else if (m_RewardType == RewardWndType.SignInPackage)
		{
			m_Title.text = SystemTips.GetTipsContent("Signin_Package");
			m_Content.text = SystemTips.GetTipsContent("Signin_PackageReward", extraInfos);
			m_Remind.text = SystemTips.GetTipsContent("Reward_RemindBagFull");
		}
		else if (m_RewardType == RewardWndType.OpenBox)
		{
			m_Title.text = SystemTips.GetTipsContent("MsgBox_OpenBox_Title");
			m_Content.text = SystemTips.GetTipsContent("MsgBox_OpenBox_Content", extraInfos);
			m_Remind.text = SystemTips.GetTipsContent("Reward_Remind");
		}
		else if (m_RewardType == RewardWndType.OpenPackage)
		{
			m_Title.text = SystemTips.GetTipsContent("MsgBox_OpenPackage_Title");
			m_Content.text = SystemTips.GetTipsContent("MsgBox_OpenPackage_Content", extraInfos);
			m_Remind.text = SystemTips.GetTipsContent("Reward_Remind");
		}
		else if (m_RewardType == RewardWndType.VIPLevelUp)
		{
			m_Title.text = SystemTips.GetTipsContent("Reward_LevelUp");
			m_Content.text = SystemTips.GetTipsContent("MsgBox_VIPLevelUp_Content", extraInfos);
			m_Remind.text = SystemTips.GetTipsContent("Reward_Remind");
		}
		else if (m_RewardType == RewardWndType.RoomEndReward || 
			m_RewardType == RewardWndType.LanternEndStageReward)
		{
			m_Title.text = SystemTips.GetTipsContent("RoomEndReward_Title");
			m_Content.text = SystemTips.GetTipsContent("RoomEndReward_Conent");
			m_Remind.text = SystemTips.GetTipsContent("Reward_Remind");
		}
		else if (m_RewardType == RewardWndType.FestivalFreeGift)
		{
			m_Title.text = SystemTips.GetTipsContent("Festival_Title");
			m_Content.text = SystemTips.GetTipsContent("Festival_Content");
			m_Remind.text = SystemTips.GetTipsContent("Reward_Remind");
		}
		else if (m_RewardType == RewardWndType.FestivalWish)
		{
			m_Title.text = SystemTips.GetTipsContent("Festival_Wish_Title");
			m_Content.text = SystemTips.GetTipsContent("Festival_Content_1");
			m_Remind.text = SystemTips.GetTipsContent("Reward_Remind");
		}
		else if (m_RewardType == RewardWndType.BlessReward)
		{
			m_Title.text = SystemTips.GetTipsContent("Festival_BlessTitle");
			m_Content.text = SystemTips.GetTipsContent("Festival_BlessFriend_Suc");
			m_Remind.text = SystemTips.GetTipsContent("Reward_Remind");
		}
		else if (m_RewardType == RewardWndType.LuckDraw)
		{
			m_Title.text = SystemTips.GetTipsContent("LuckDraw_Title");
			m_Content.text = SystemTips.GetTipsContent("LuckDraw_Content");
			m_Remind.text = SystemTips.GetTipsContent("Reward_Remind");
		}
		else if(m_RewardType == RewardWndType.PuzzleInfo)
		{
			m_Title.text = SystemTips.GetTipsContent("Puzzle_Title");
			m_Content.text = SystemTips.GetTipsContent("Puzzle_Info", extraInfos);
			m_Remind.text = string.Empty;
		}
		else if(m_RewardType == RewardWndType.PuzzleReward)
		{
			m_Title.text = SystemTips.GetTipsContent("Puzzle_Title");
			m_Content.text = SystemTips.GetTipsContent("Puzzle_Reward", extraInfos);
			m_Remind.text = SystemTips.GetTipsContent("Reward_Remind");
		}
		else if(m_RewardType == RewardWndType.SecurityQuiz)
		{
			m_Title.text = SystemTips.GetTipsContent("Security_Title");
			m_Content.text = SystemTips.GetTipsContent("Security_Reward", extraInfos);
			m_Remind.text = SystemTips.GetTipsContent("Reward_Remind");
		}
		else if(m_RewardType == RewardWndType.FresherReward)
		{
			m_Title.text = SystemTips.GetTipsContent("FresherReward_Title");
			m_Content.text = SystemTips.GetTipsContent("FresherReward_Reward");
			m_Remind.text = SystemTips.GetTipsContent("Reward_Remind");
		}
		else if(m_RewardType == RewardWndType.UCVIPReward)
		{
			// The title and reminder are set before the reserved data is checked, so they update
			// even when the content does not.
			m_Title.text = SystemTips.GetTipsContent("UcVIPPricilegeTitle");
			m_Remind.text = SystemTips.GetTipsContent("Reward_Remind");
			if(m_RewardParam != null)
			{
				// The reserved data must be a string[], or the cast throws; a null or shorter
				// array leaves the content label with its old text.
				string[] extraStrs = (string[])m_RewardParam.m_ReservedData;
				if(extraStrs != null && extraStrs.Length >= 2)
				{
					string strContent = SystemTips.GetTipsContent("UcVIPDetailContent", new string[]{string.Empty, extraStrs[0], extraStrs[1]});
					m_Content.text = strContent;
				}
			}
		}
		else if (m_RewardType == RewardWndType.Recompenstate)
		{
			// Here the title and content come straight from the caller instead of SystemTips: slot
			// 0 is the title and slot 1 the content. With fewer than two strings, both labels keep
			// their old text, but the reminder is still set.
			string[] extraStrs = (string[])m_RewardParam.m_ReservedData;
			if(extraStrs != null && extraStrs.Length >= 2)
			{
				m_Title.text = extraStrs[0];
				m_Content.text = extraStrs[1];
			}
			m_Remind.text = SystemTips.GetTipsContent("Reward_Remind");
		}
		else if (m_RewardType == RewardWndType.DanceGroupActivityReward)
		{
			m_Title.text = SystemTips.GetTipsContent("DanceGroup_ActivityRewardTitle");
			m_Content.text = SystemTips.GetTipsContent("DanceGroup_ActivityRewardContent");
			m_Remind.text = SystemTips.GetTipsContent("Reward_Remind");
		}
		else if (m_RewardType == RewardWndType.DanceGroupActivityRewardGain)
		{
			m_Title.text = SystemTips.GetTipsContent("DanceGroup_ActivityRewardTitle");
			m_Content.text = SystemTips.GetTipsContent("DanceGroup_ActivityRewardGainContent");
			m_Remind.text = SystemTips.GetTipsContent("Reward_Remind");
		}
		else if (m_RewardType == RewardWndType.DanceGroupActivityRewardFirstLogin)
		{
			m_Title.text = SystemTips.GetTipsContent("DanceGroup_ActivityRewardTitle");
			m_Content.text = SystemTips.GetTipsContent("DanceGroup_ActivityRewardFirsLoginContent");
			m_Remind.text = SystemTips.GetTipsContent("Reward_Remind");
		}
		else if (m_RewardType == RewardWndType.LanternStarReward)
		{
			m_Title.text = SystemTips.GetTipsContent("LanternStar_RewardTitle");
			m_Content.text = SystemTips.GetTipsContent("LanternStar_RewardContent");
			m_Remind.text = string.Empty;
		}
		else if (m_RewardType == RewardWndType.LanternStarRewardGained)
		{
			m_Title.text = SystemTips.GetTipsContent("LanternStar_RewardTitle");
			m_Content.text = SystemTips.GetTipsContent("LanternStar_RewardGainedContent");
			m_Remind.text = SystemTips.GetTipsContent("Reward_Remind");
		}
		else if (m_RewardType == RewardWndType.LanternStarDustReward)
		{
			// The star dust name is read from LanternData, not from the parameter, and goes into
			// slot 1 of both the title tip and the content tip.
			m_Title.text = SystemTips.GetTipsContent("LanternDust_RewardTitle", new string[] { string.Empty, LanternData.m_StarDustName});
			m_Content.text = SystemTips.GetTipsContent("LanternDust_RewardContent", new string[] { string.Empty, LanternData.m_StarDustName});
			m_Remind.text = SystemTips.GetTipsContent("Reward_Remind");
		}
		else if (m_RewardType == RewardWndType.WeddingGiftReward)
		{
			m_Title.text = SystemTips.GetTipsContent("WeddingGift_RewardTitle");
			m_Content.text = SystemTips.GetTipsContent("WeddingGift_RewardContent");
			m_Remind.text = SystemTips.GetTipsContent("Reward_Remind");
		}
		else if (m_RewardType == RewardWndType.ShareReward)
		{
			m_Title.text = SystemTips.GetTipsContent("ShareStudio_RewardTitle");
			// ShareReward, OpenMutipleBox and OpenMutiplePackage show m_str as the content as it
			// is, without passing it through a tip.
			m_Content.text = m_RewardParam.m_str;
			m_Remind.text = SystemTips.GetTipsContent("Reward_Remind");
		}
		else if (m_RewardType == RewardWndType.DredgeMonthCardReward)
		{
			m_Title.text = SystemTips.GetTipsContent("MonthCard_RewardTitle");
			m_Content.text = SystemTips.GetTipsContent("MonthCard_OpenSuccess");
			m_Remind.text = SystemTips.GetTipsContent("Reward_Remind");
		}
		else if (m_RewardType == RewardWndType.RenewMonthCardReward)
		{
			m_Title.text = SystemTips.GetTipsContent("MonthCard_RewardTitle");
			m_Content.text = SystemTips.GetTipsContent("MonthCard_RenewSuccess");
			m_Remind.text = SystemTips.GetTipsContent("Reward_Remind");
		}
		else if (m_RewardType == RewardWndType.OpenMutipleBox)
		{
			m_Title.text = SystemTips.GetTipsContent("MsgBox_OpenBox_Title");
			m_Content.text = m_RewardParam.m_str;
			m_Remind.text = SystemTips.GetTipsContent("Reward_Remind");
		}
		else if (m_RewardType == RewardWndType.OpenMutiplePackage)
		{
			m_Title.text = SystemTips.GetTipsContent("MsgBox_OpenPackage_Title");
			m_Content.text = m_RewardParam.m_str;
			m_Remind.text = SystemTips.GetTipsContent("Reward_Remind");
		}
		else if (m_RewardType == RewardWndType.ActivenessRewardDetail)
		{
			m_Title.text = SystemTips.GetTipsContent("Activeness_RewardDetail_Title");
			// ToString turns any object into text, but m_ReservedData must not be null here, or
			// this line throws.
			string extraStr = m_RewardParam.m_ReservedData.ToString();
			m_Content.text = SystemTips.GetTipsContent("Activeness_RewardDetail_Content", new string[] { string.Empty, extraStr });
			m_Remind.text = SystemTips.GetTipsContent("Reward_RemindBagFull");
		}
		else if (m_RewardType == RewardWndType.ActivenessReceiveReward)
		{
			m_Title.text = SystemTips.GetTipsContent("Activeness_ReceiveReward_Title");
			m_Content.text = SystemTips.GetTipsContent("Activeness_ReceiveReward_Content");
			m_Remind.text = SystemTips.GetTipsContent("Reward_Remind");
		}

		// Runs after every branch, including an unmatched type, so the grid always reflects the
		// current parameter.
		StartCoroutine(InitRewardItemList(m_RewardParam));
	}
	
	/// <summary>
	/// Steps the list's iterator by hand and waits one frame after each step; whatever the inner
	/// step yields is discarded. The parameter shadows the field of the same name, and InitInfo
	/// passes that same field in.
	/// </summary>
	IEnumerator InitRewardItemList(RewardWndParam m_RewardParam)
	{
		IEnumerator itor = m_RewardList.InitItemList(m_RewardParam);
		while (itor.MoveNext())
		{
			yield return null;
		}
	}
	
	/// <summary>
	/// When isPlay is set, picks an animation by reward type. OpenBox, OpenPackage and
	/// LanternStarRewardGained play the box animation over the reward items. LanternStarDustReward
	/// plays the lantern animation. The two multiple-open types play the box animation with no item
	/// list. Any other type, or isPlay false, restores the cameras at once.
	/// </summary>
	private void PlayAnimation(bool isPlay)
	{
		try
		{
			if (isPlay)
			{
				// The cameras are swapped before any animation starts; FinishPlayAnimation
				// reverses both changes.
				m_AniCamera.gameObject.SetActive(true);
				m_UICamera.enabled = false;

				if (m_RewardParam.m_type == RewardWndType.OpenBox ||
					m_RewardParam.m_type == RewardWndType.OpenPackage ||
					m_RewardParam.m_type == RewardWndType.LanternStarRewardGained)
				{
					// The box animation runs as a coroutine on this window and receives
					// FinishPlayAnimation to call when it is done.
					StartCoroutine(m_AnimationCon.PlayBoxAnimation(m_RewardParam.m_rewards, 8, FinishPlayAnimation));
				}
				else if (m_RewardParam.m_type == RewardWndType.LanternStarDustReward)
				{
					m_AnimationCon.PlayLanternAnimation(FinishPlayAnimation);
				}
				else if (m_RewardParam.m_type == RewardWndType.OpenMutipleBox ||
					m_RewardParam.m_type == RewardWndType.OpenMutiplePackage)
				{
					StartCoroutine(m_AnimationCon.PlayBoxAnimation(null, 9, FinishPlayAnimation));
				}
				else
				{
					FinishPlayAnimation();
				}

			}
			else
			{
				FinishPlayAnimation();
			}
		}
		catch(Exception e)
		{
			// An exception while starting an animation restores the cameras first, so the UI
			// camera is not left disabled, and then the error is logged.
			FinishPlayAnimation();
			Debug.LogError("Play box animation error." + e);
		}
	}
	
	/// <summary>
	/// Only sets two fixed states, so calling it more than once gives the same result.
	/// </summary>
	private void FinishPlayAnimation()
	{
		m_AniCamera.gameObject.SetActive(false);
		m_UICamera.enabled = true;
	}


	/// <summary>
	/// Confirm and close have the same effect here: the window hides itself through UIMgr using its
	/// own UIID.
	/// </summary>
	private void OnClickConfirmBtn()
	{
		UIMgr.HideUI(UIID);
	}

	private void OnClickCloseBtn()
	{
		UIMgr.HideUI(UIID);
	}
}

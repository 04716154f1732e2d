/*
 * Displays one recruit reward tier: a title with its required count, a claim button whose text and
 * enabled state follow the tier's received flag, and a grid of pooled goods items for its items
 * and money. Clicking the button sends a claim request with the reward type and tier level.
 * RefreshItem re-reads the flag from the stored info object, so the button changes only if that
 * object's flag has been updated.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Network.Activity;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network;

public class RecruitUI_RewardItem : MonoBehaviour
{
	[SerializeField] UILabel m_ItemTitleLabel;
	[SerializeField] UILabel m_RewardBtnLabel;
	[SerializeField] UIImageButton m_RewardBtn;
	[SerializeField] UISimpleGrid m_ItemGrid;
	[SerializeField] GameObject m_ItemPrefab;

	List<GlobUI_GoodsItem> m_RewardList = new List<GlobUI_GoodsItem>();
	BindInvCodeRewardInfo m_CurrentInfo = null;
	RecruitRewardType m_CurrentRewardType;
	
	/// <summary>
	/// Number of pooled goods items in use; entries from this index on are hidden spares.
	/// </summary>
	int mOccupyCount = 0;

    /// <summary>
    /// The list uses this to match a server reply to an item by tier level.
    /// </summary>
    public BindInvCodeRewardInfo CurrentRewardInfo
    {
        get { return m_CurrentInfo; }
    }

	public void InitRecruitItem(BindInvCodeRewardInfo info, RecruitRewardType rewardType)
	{
		if(info != null)
		{
			m_CurrentRewardType = rewardType;
			m_CurrentInfo = info;

			// Reward types other than these two keep the previous title text.
			if(rewardType == RecruitRewardType.Acclumulate)
			{
				m_ItemTitleLabel.text = SystemTips.GetTipsContent("Recruit_AccumulateRewardTitle", new string[]{string.Empty, info.m_nCumulation.ToString()});
			}
			else if(rewardType == RecruitRewardType.Cycle)
			{
				m_ItemTitleLabel.text = SystemTips.GetTipsContent("Recruit_CycleRewardTitle", new string[]{string.Empty, info.m_nCumulation.ToString()});
			}

			SetRewardButton((RecruitRewardFlag)info.m_nReceivedFlag);

			// Goods setup runs as a coroutine on this item and carries on over later frames after
			// this method returns.
			StartCoroutine(InitItemList(info.m_listItem, info.m_nMoney));
		}
	}

	public void RefreshItem()
	{
		// Requires InitRecruitItem to have stored info first.
		SetRewardButton((RecruitRewardFlag)m_CurrentInfo.m_nReceivedFlag);
	}

	void SetRewardButton(RecruitRewardFlag flag)
	{
		// UnReward shows the claim text but disables the button, UnRecivied enables it, and
		// HaveReward shows the claimed text disabled; any other flag leaves the button unchanged.
		if(flag == RecruitRewardFlag.UnReward)
		{
			m_RewardBtnLabel.text = SystemTips.GetTipsContent("Recruit_Reward_Button_Reward");
			m_RewardBtn.isEnabled = false;
		}
		else if(flag == RecruitRewardFlag.UnRecivied)
		{
			m_RewardBtnLabel.text = SystemTips.GetTipsContent("Recruit_Reward_Button_Reward");
			m_RewardBtn.isEnabled = true;
		}
		else if(flag == RecruitRewardFlag.HaveReward)
		{
			m_RewardBtnLabel.text = SystemTips.GetTipsContent("Recruit_Reward_Button_HaveReward");
			m_RewardBtn.isEnabled = false;
		}
	}
	
	IEnumerator InitItemList(List<RewardItemElem> itemList, int money)
	{
		// Resetting the count before HideAllItem makes it hide every pooled item, and OccupyItem
		// then reactivates them in order.
		RecycleOccupyItem();
		HideAllItem();
		
		if(itemList != null)
		{
			GlobUI_GoodsItem globItem = null;
			for (int i = 0; i < itemList.Count; i++)
			{
				globItem = OccupyItem();
				
				if(globItem != null)
				{
					IEnumerator itor = globItem.InitGlobItem(itemList[i].m_nItemID, itemList[i].m_nCount, itemList[i].m_nMatune);
					// Waits for each goods item to finish setting up before occupying the next
					// one, so they appear one at a time.
					while(itor.MoveNext())
						yield return null; 
				}
			}
		}

		// Money takes one extra slot after the items, and only when it is non-zero.
		if(money != 0)
		{
			GlobUI_GoodsItem globItem = OccupyItem();
			
			if(globItem != null)
			{
				globItem.InitMoney(money);
			}
		}
	}
	
	GlobUI_GoodsItem OccupyItem()
	{
		GlobUI_GoodsItem rewardItem = null;
		if(mOccupyCount < m_RewardList.Count)
		{
			rewardItem = m_RewardList[mOccupyCount];
			rewardItem.gameObject.SetActive(true);
			mOccupyCount += 1;
		}
		else
		{
			// New items are added through the grid; a clone without GlobUI_GoodsItem is destroyed
			// and null is returned.
			GameObject go = (GameObject)Object.Instantiate(m_ItemPrefab, m_ItemPrefab.transform.position, m_ItemPrefab.transform.rotation);
			if(go != null)
			{
				rewardItem = go.GetComponent<GlobUI_GoodsItem>();
				if(rewardItem != null)
				{
					m_ItemGrid.AddItemToGrid(go);
					m_RewardList.Add(rewardItem);
					mOccupyCount += 1;
					GlobalFunc.SetFont(rewardItem.gameObject);
				}
				else
				{
					Object.Destroy(go);
				}
			}
		}
		return rewardItem;
	}

	void RecycleOccupyItem()
	{
		mOccupyCount = 0;
	}
	
	void HideAllItem()
	{
		for (int i = mOccupyCount; i < m_RewardList.Count; i++)
		{
			m_RewardList[i].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Does nothing until info is set; the level sent is what RefreshRewardItem later matches the
	/// server reply against.
	/// </summary>
	void OnRewardClickEvent()
	{
		if(m_CurrentInfo != null)
		{
			MainLogic.SendMsg(new GameMsg_C2S_GetInvitationInviterReward()
			{
				m_nType = (byte)m_CurrentRewardType,
				m_nLevel = m_CurrentInfo.m_nLevel
			});
		}
	}
}

/*
 * Builds the grid of reward tiers from a byte-keyed dictionary of tier info, reusing pooled tier
 * items, hiding unused ones and then repositioning the grid. RefreshRewardItem updates the buttons
 * of active items whose stored tier level matches a server reply.
 */
using UnityEngine;
using System.Collections.Generic;
using PrideLor.Client.Common;
using System.Linq;
using PrideLor.Client.Network.Activity;

public class RecruitUI_RewardItemList : MonoBehaviour
{
	[SerializeField] UIGrid m_RewardItemGrid;
	[SerializeField] GameObject m_RewardItemPrefab;

	List<RecruitUI_RewardItem> m_RewardList = new List<RecruitUI_RewardItem>();
	int mOccupyCount = 0;

	public void InitRewardList(RecruitRewardType rewardType, Dictionary<byte, BindInvCodeRewardInfo> rewardData)
	{
		RecycleOccupyItem();
		HideAllItem();

		// Walks the dictionary's values, so items are not sorted by key, and null entries take no
		// slot.
		foreach(BindInvCodeRewardInfo info in rewardData.Values)
		{
			if(info != null)
			{
				RecruitUI_RewardItem rewardItem = OccupyItem();
				if(rewardItem != null)
				{
					rewardItem.InitRecruitItem(info, rewardType);
				}
			}
		}

		// Runs after every item is placed so the grid lays out only the active children.
		m_RewardItemGrid.Reposition();
	}

    public void RefreshRewardItem(RecruitRewardType recruitRewardType, byte level)
    {
        int count = m_RewardList.Count;
        for (int i = 0;i < count; i++)
        {
            RecruitUI_RewardItem item = m_RewardList[i];
            if(item != null)
            {
                // Checks activeSelf so that hidden spares, which may still hold info from an
                // earlier and longer list, are not refreshed.
                if(item.CurrentRewardInfo != null && item.gameObject.activeSelf && item.CurrentRewardInfo.m_nLevel == level)
                {
                    item.RefreshItem();
                }
            }
            else
            {
                Debug.LogError("RecruitUI_RewardItemList RefreshRewardItem failed.RecruitUI_RewardItem can not be null.");
            }
        }
    }

	RecruitUI_RewardItem OccupyItem()
	{
		RecruitUI_RewardItem rewardItem = null;
		if(mOccupyCount < m_RewardList.Count)
		{
			rewardItem = m_RewardList[mOccupyCount];
			rewardItem.gameObject.SetActive(true);
			mOccupyCount += 1;
		}
		else
		{
			GameObject go = (GameObject)Object.Instantiate(m_RewardItemPrefab, m_RewardItemPrefab.transform.position, m_RewardItemPrefab.transform.rotation);
			if(go != null)
			{
				// Parented under the grid with an identity local transform so that Reposition
				// decides placement.
				go.transform.parent = m_RewardItemGrid.transform;
				go.transform.localScale = Vector3.one;
				go.transform.localRotation = Quaternion.identity;
				go.transform.localPosition = Vector3.zero;

				rewardItem = go.GetComponent<RecruitUI_RewardItem>();
				if(rewardItem != null)
				{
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
}

/*
 * Fills the reward slots for the selected fresher quest as a coroutine. ShowItemList hides all
 * pooled GlobUI_GoodsItem slots. It then fills one slot per reward item, plus one each for
 * positive money and positive bound coin. Pooled slots are reused before new ones are instantiated
 * from the prefab.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PrideLor.Client.Network;
using PrideLor.Client.Data.Quest;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network.Quest;

public class FresherQuestRewardItemList : MonoBehaviour 
{
	[SerializeField]
	private GameObject m_ItemPrefab;
	[SerializeField]
	private UISimpleGrid m_SelfGrid;
	[SerializeField]
	private UIDraggablePanel m_DraggablePanel;
	
	private int m_nOccupyCount = 0;
	
	private List<GlobUI_GoodsItem> m_ItemList = new List<GlobUI_GoodsItem> ();

	/// <summary>
	/// Each reward group fills slots in order. For example, two items with m_nMoney 100 and
	/// m_nBindMoney 0 take three slots. Null groups and null item entries are logged and skipped.
	/// </summary>
	public IEnumerator ShowItemList(List<RewardItemAndMoney> rewardItemAndMoneys)
	{
		RecycleOccupyItem();
		HideItem();
		
		int rewardInfoCount = rewardItemAndMoneys.Count;
		for (int i = 0; i < rewardInfoCount; ++i)
		{
			RewardItemAndMoney rewardItemAndMoney = rewardItemAndMoneys[i];
			if (rewardItemAndMoney != null)
			{
				bool isVipList = false;
				// Reward type 1 marks every slot of this group as a VIP reward.
				if (rewardItemAndMoney.m_nRewardType == 1)
				{
					isVipList = true;
				}
				
				List<RewardItemElem> rewardItems = rewardItemAndMoney.m_ListRewardItems;
				int rewardCount = rewardItems.Count;
				for (int j = 0; j < rewardCount; j++)
				{
					RewardItemElem rewardItem = rewardItems[j];
					if(null != rewardItem)
					{
						GlobUI_GoodsItem globGoodsItem = OccupyItem();
						if (null != globGoodsItem)
						{
							// The slot's init enumerator is stepped by hand, yielding one frame
							// per step, so item setup spreads over frames. SetActive(true) runs
							// only after it finishes.
							IEnumerator itor = globGoodsItem.InitGlobItem(rewardItem.m_nItemID,rewardItem.m_nCount,rewardItem.m_nMatune);
							globGoodsItem.IsVipReward = isVipList;
							while (itor.MoveNext())
							{
								yield return null;
							}
							globGoodsItem.gameObject.SetActive(true);
						}
					}
					else
					{
						Debug.LogError("FresherQuestRewardItemList ShowItemList failed.RewardItemElem can not be null.");
					}
				}
				
				int money = rewardItemAndMoney.m_nMoney;
				int bindMCoin = rewardItemAndMoney.m_nBindMoney;
				
				// Money and bound coin get a slot only when the amount is above zero; zero or
				// negative amounts add nothing.
				if (money > 0)
				{
					GlobUI_GoodsItem globGoodsItem = OccupyItem();
					if (null != globGoodsItem)
					{
						globGoodsItem.InitMoney(money);
						globGoodsItem.IsVipReward = isVipList;
						globGoodsItem.gameObject.SetActive(true);
					}
				}
				
				if (bindMCoin > 0)
				{
					GlobUI_GoodsItem globGoodsItem = OccupyItem();
					if (null != globGoodsItem)
					{
						globGoodsItem.InitMbindcoin(bindMCoin);
						globGoodsItem.IsVipReward = isVipList;
						globGoodsItem.gameObject.SetActive(true);
					}
				}
			}
			else
			{
				Debug.LogError("FresherQuestRewardItemList ShowItemList failed.RewardItemAndMoney can not be null.");
			}
		}
		
        // Runs only after every slot is filled, so the scroll position resets against the final
        // content.
        m_DraggablePanel.DisableSpring();
        m_DraggablePanel.RestrictWithinBounds(true);
		m_DraggablePanel.ResetPosition ();
	}
	
	/// <summary>
	/// Hides the item.
	/// </summary>
	private void HideItem ()
	{
		for (int i = m_nOccupyCount; i < m_ItemList.Count; i++) 
		{
			m_ItemList [i].gameObject.SetActive (false);
		}
	}
	
	/// <summary>
	/// Recycles the occupy item.
	/// </summary>
	private void RecycleOccupyItem ()
	{
		m_nOccupyCount = 0;
	}
	
	/// <summary>
	/// Occupies the item.
	/// </summary>
	/// <returns>The item.</returns>
	private GlobUI_GoodsItem OccupyItem () 
	{
		// Reuses the slot at the occupy count, or instantiates one, adds it to the grid and
		// applies the font. A copy without GlobUI_GoodsItem is destroyed and null is returned.
		GlobUI_GoodsItem item = null;
		if (m_nOccupyCount < m_ItemList.Count) 
		{
			item = m_ItemList [m_nOccupyCount];
			item.gameObject.SetActive (true);
			m_nOccupyCount++;
		} 
		else 
		{
			
			GameObject go = Instantiate(m_ItemPrefab, m_ItemPrefab.transform.position, m_ItemPrefab.transform.rotation) as GameObject;
			if (null != go) 
			{
				item = go.GetComponent<GlobUI_GoodsItem>();
				if(null != item)
				{
					m_SelfGrid.AddItemToGrid (go);
					m_ItemList.Add (item);
					
					m_nOccupyCount++;
					GlobalFunc.SetFont(item.gameObject);
				}
				else
				{
					Destroy(go);
				}
			}
		}
		return item;
	}
}

/*
 * Keeps a pool of reward slots inside a scrollable grid and fills them with items, currency
 * amounts and lantern pieces. Every fill first resets the occupied count and hides all pooled
 * slots. OccupyItem then hands out slots in order, reusing hidden ones before instantiating the
 * prefab. Filling runs as iterators, so each slot's own setup can spread over frames, and the
 * panel position is reset only after all slots are placed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Lantern;
using UnityEngine;

public class RewardUI_RewardList : MonoBehaviour
{
	[SerializeField]
	private UIDraggablePanel m_ParentPanel;
	[SerializeField]
	private UISimpleGrid m_RewardsGrid;
	[SerializeField]
	private GameObject m_Preb;
	
	/// <summary>
	/// Number of pooled slots handed out in the current fill; slots at this index and beyond are
	/// spare.
	/// </summary>
	int mOccupyCount;
	
	/// <summary>
	/// Only grows: when a fill needs fewer slots, the extra ones are hidden, not destroyed.
	/// </summary>
	List<GlobUI_GoodsItem> m_ItemList = new List<GlobUI_GoodsItem>();
	
	public IEnumerator InitItemList(List<RewardItemElem> itemList, int money)
	{
		IEnumerator itor = InitItemList(itemList, money, 0);
		while (itor.MoveNext())
		{
			yield return null;
		}
	}
	
	/// <summary>
	/// Adds item slots in list order, then one gold slot if money is non-zero and one bound-coin
	/// slot if bindMCoin is non-zero. itemList must not be null. A slot that cannot be created is
	/// skipped silently, so fewer slots can appear than were requested.
	/// </summary>
	public IEnumerator InitItemList(List<RewardItemElem> itemList, int money, int bindMCoin)
	{
		// Must run before HideAllItem: with the count at zero, the hide loop covers every pooled
		// slot, so leftovers from a longer previous list disappear.
		RecycleOccupyItem();
		HideAllItem();
		
		for (int i = 0 ; i < itemList.Count; i++)
		{
			GlobUI_GoodsItem item = OccupyItem();
			if (item != null)
			{
				IEnumerator itor = item.InitGlobItem(itemList[i].m_nItemID, itemList[i].m_nCount, itemList[i].m_nMatune);
				while (itor.MoveNext())
				{
					yield return null;
				}
			}
		}
		
		//Add money reward if has.
		if (money != 0)
		{
			GlobUI_GoodsItem item = OccupyItem();
			if (item != null)
			{
				item.InitMoney(money);
			}
		}
		
		//Add bindMCoin reward if has.
		if (bindMCoin != 0)
		{
			GlobUI_GoodsItem item = OccupyItem();
			if (item != null)
			{
				item.InitMbindcoin(bindMCoin);
			}
		}
		
		//Reset the panel position after the grid have been initialized.
		m_ParentPanel.ResetPosition();
	}
	
	/// <summary>
	/// Same layout as the overload above, but reads the items, money list and extra data from the
	/// parameter. Each money entry is cast to int, and entries with a zero amount take no slot.
	/// </summary>
	public IEnumerator InitItemList(RewardWndParam m_RewardParam)
	{
		List<RewardItemElem> itemList = m_RewardParam.m_rewards;
		RecycleOccupyItem();
		HideAllItem();
		
		IEnumerator itor = null;

		//Add item reward if has.
		for (int i = 0; i < itemList.Count; i++)
		{
			GlobUI_GoodsItem item = OccupyItem();
			if (item != null)
			{
				itor = item.InitGlobItem(itemList[i].m_nItemID, itemList[i].m_nCount, itemList[i].m_nMatune);
				while (itor.MoveNext())
				{
					yield return null;
				}
			}
		}
		
		//Add money reward if has.
		List<RewardMoneyElem> moneyRewards = m_RewardParam.MoneyRewardList;
		for(int i = 0; i < moneyRewards.Count; i++)
		{
			RewardMoneyElem elem = moneyRewards[i];
			int amcount = (int)elem.m_nAmount;
			if (amcount != 0)
			{
				// A currency type other than the three checked below still takes and activates a
				// slot, which no call here initializes.
				GlobUI_GoodsItem item = OccupyItem();
				if (item != null)
				{
					//moneyType check
					if (elem.m_nCurrencyType == Money_Type.GoldCoin)
					{
						item.InitMoney(amcount);
					}
					else if (elem.m_nCurrencyType == Money_Type.MB)
					{
						item.InitMcoin(amcount);
					}
					else if (elem.m_nCurrencyType == Money_Type.MBbind)
					{
						item.InitMbindcoin(amcount);
					}
				}
			}
		}
		
		//Add extra info if has.
		if(m_RewardParam.m_ExtraDataList.Count > 0)
		{
			// Only lantern end-stage rewards draw anything here; for other types the iterator
			// finishes without adding slots.
			itor = SetExtraInfoIcon(m_RewardParam.m_type, m_RewardParam.m_ExtraDataList);
			while(itor.MoveNext())
			{
				yield return null;
			}
		}
		
		//Reset the panel position after the grid have been initialized.
		m_ParentPanel.ResetPosition();
	}

	/// <summary>
	/// Each entry must be a LanternPieceRewardInfo or null, or the cast throws. Null entries, and
	/// piece indexes that LanternData cannot resolve, are skipped.
	/// </summary>
	IEnumerator SetExtraInfoIcon(RewardWndType rewardWndType, List<object> extraDataList)
	{
		IEnumerator itor = null;
		
		if(rewardWndType == RewardWndType.LanternEndStageReward)
		{
			LanternPieceRewardInfo tempPieceRewardInfo = null;
			for(int i = 0; i < extraDataList.Count; i++)
			{
				tempPieceRewardInfo = (LanternPieceRewardInfo)extraDataList[i];
				if(tempPieceRewardInfo != null)
				{
					LanternPieceInfo tempPieceInfo = LanternData.GetPieceInfoByIndex(tempPieceRewardInfo.m_PieceIndex);
					if(tempPieceInfo != null)
					{
						GlobUI_GoodsItem tempItem = OccupyItem();
						if (tempItem != null)
						{
							itor = tempItem.InitGlobItem(tempPieceInfo.m_PieceAtlasName, tempPieceInfo.m_PieceIconName, tempPieceInfo.m_PieceName, tempPieceRewardInfo.m_PieceCount);
							while (itor.MoveNext())
							{
								yield return null;
							}
						}
					}
				}
			}
		}
	}

	void RecycleOccupyItem()
	{
		mOccupyCount = 0;
	}
	
	/// <summary>
	/// Hides slots from mOccupyCount to the end; right after RecycleOccupyItem, that is all of
	/// them.
	/// </summary>
	void HideAllItem()
	{
		for(int i=mOccupyCount; i<m_ItemList.Count; ++i)
		{
			m_ItemList[i].gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Example: with 3 pooled slots and 5 rewards, the first 3 are reactivated. Two new ones are
	/// instantiated, added to the grid and drag panel, given the font and added to the pool, which
	/// then holds 5. Returns null only when the new object has no GlobUI_GoodsItem, after
	/// destroying it.
	/// </summary>
	GlobUI_GoodsItem OccupyItem()
	{
		GlobUI_GoodsItem item = null;
		if(mOccupyCount < m_ItemList.Count)
		{
			item = m_ItemList[mOccupyCount];
			item.gameObject.SetActive(true);
			++mOccupyCount;
		}
		else
		{
			GameObject go = (GameObject)Instantiate(m_Preb, m_Preb.transform.position, m_Preb.transform.rotation);
			if(go!=null)
			{
				item = go.GetComponent<GlobUI_GoodsItem>();
				if(item != null)
				{
					go.SetActive(true);
					m_RewardsGrid.AddItemToGrid(go);
					item.SetDragPanelContents(m_ParentPanel);
					m_ItemList.Add(item);
					++mOccupyCount;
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

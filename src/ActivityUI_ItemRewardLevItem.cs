/*
 * Shows one reward-level row of the item-reward page: a target, a claim button enabled once the
 * player's coins reach the target, a coin icon, and a grid of reward icons. SetRewardLevItem
 * reports the row's height to ActivityUI_ItemRewardControl before loading any icons. OnClickGetBtn
 * sends this row's index back through that control. The icon grid uses a counter-based pool: reset
 * the counter, hide the extras, then occupy slots in order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PrideLor.Client.Network.Activity;
using PrideLor.Client.Network;
using PrideLor.Client.Common;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Data;
using PrideLor.Client.Data.Item;

public class ActivityUI_ItemRewardLevItem : MonoBehaviour
{
	[SerializeField]
	UILabel 			m_RewardTarget;

	[SerializeField]
	UIImageButton		m_GetRewardBtn;

	[SerializeField]
	UILabel 			m_BtnWord;
	
	[SerializeField]
	UnityEngine.Color32	m_BtnColor;

	[SerializeField]
	UISimpleGrid		m_RewardsGrid;
	
	[SerializeField]
	GameObject			m_ItemPrefab;

	[SerializeField]
	GlobUI_GoodsItem	m_CoinItem;

	List<GlobUI_GoodsItem>	m_ItemList = new List<GlobUI_GoodsItem>();

	ActivityUI_ItemRewardControl	m_Control;

	/// <summary>
	/// Holds the index the click handler claims, so SetRewardLevItem must have run before any
	/// click.
	/// </summary>
	ItemRewardInfo		m_info;

	int 					mOccupyCount;

	//--------------------------------------------------------------
	public IEnumerator SetRewardLevItem(ItemRewardInfo info, ActivityUI_ItemRewardControl control)
	{
		m_Control = control;
		m_info = info;
		
		string[] args = new string[2];
		
		// Only slot 1 of args is filled, with the row index.
		args[1] = info.m_nIndex.ToString();
		
		m_RewardTarget.text = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("ItemReward_TargetLev", args);

		//setting get reward button
		if( AllActivityData.m_ItemRewardInfo.m_CoinCount >= info.m_nTarget )
		{
			// The check reads the global coin count as of this call. For example, 30 coins against
			// a target of 50 disables the button and turns its text white.
			m_GetRewardBtn.isEnabled = true;
			m_BtnWord.color = m_BtnColor;
		}
		else
		{
			m_GetRewardBtn.isEnabled = false;
			m_BtnWord.color = Color.white;
		}

		int itemCount = info.m_listItem.Count;
		if ( info.m_nMoney > 0 )
		{
			itemCount += 1;
		}
		int line = itemCount / m_RewardsGrid.MaxPerLine;
		if ( itemCount % m_RewardsGrid.MaxPerLine != 0 )
		{
			line += 1;
		}
		Vector3 offset = new Vector3(0.0f, line * m_RewardsGrid.CellHeight * 0.8f, 0.0f);
		// Six rewards at 4 per line with CellHeight 100 report 2*100*0.8+80 = 240, which the
		// control subtracts from the next row's y.
		offset.y += 80;
		m_Control.SetItemRewardPos(offset);

		IEnumerator itor;
		//set coin info
		itor = m_CoinItem.InitGlobItem(info.m_nItemType, (ushort)info.m_nTarget, 0);
		// The coin icon shows the row's item type with the target as its count. The ushort cast
		// keeps only the low 16 bits, so a target of 70000 would show as 4464.
		while ( itor.MoveNext() )
		{
			yield return null;
		}

		itor = InitItemList(info.m_listItem, info.m_nMoney);
		while ( itor.MoveNext() ) 
		{
			yield return null;
		}
	}

	//--------------------------------------------------------------
	void OnClickGetBtn()
	{
		// Sends the stored row index, not a position in any list, to the page control.
		m_Control.ClickGetReward(m_info.m_nIndex);
	}

	//--------------------------------------------------------------
	IEnumerator InitItemList(List<RewardItemElem> itemList, int money)
	{
		RecycleOccupyItem();
		HideAllItem();
		
		for ( int i=0; i<itemList.Count; i++ )
		{
			GlobUI_GoodsItem item = OccupyItem();
			if ( null != item )
			{
				IEnumerator itor = item.InitGlobItem(itemList[i].m_nItemID, itemList[i].m_nCount, itemList[i].m_nMatune);
				while ( itor.MoveNext() )
				{
					yield return null;
				}
			}
		}
		// Money is shown only when it is nonzero, in one slot after the items.
		if ( money != 0 )
		{
			GlobUI_GoodsItem item = OccupyItem();
			if ( null != item )
			{
				item.InitMoney(money);
			}
		}
	}
	
	void RecycleOccupyItem()
	{
		mOccupyCount = 0;
	}
	void HideAllItem()
	{
		for ( int i = mOccupyCount; i < m_ItemList.Count; i++ )
		{
			m_ItemList[i].gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// Reuses the next pooled icon or clones m_ItemPrefab into the grid with the font applied. If
	/// the component is missing, the clone is destroyed and null is returned.
	/// </summary>
	GlobUI_GoodsItem OccupyItem()
	{
		GlobUI_GoodsItem item = null;
		if (mOccupyCount < m_ItemList.Count)
		{
			item = m_ItemList[mOccupyCount];
			item.gameObject.SetActive(true);
			mOccupyCount++;
		}
		else
		{
			GameObject obItem = (GameObject)Instantiate(m_ItemPrefab, m_ItemPrefab.transform.position, m_ItemPrefab.transform.rotation);
			if ( null != obItem )
			{
				item = obItem.GetComponent<GlobUI_GoodsItem>();
				if ( null != item )
				{
					m_RewardsGrid.AddItemToGrid(obItem);
					m_ItemList.Add(item);
					mOccupyCount++;
					GlobalFunc.SetFont(item.gameObject);
				}
				else
				{
					Destroy(obItem);
				}
			}
		}
		return item;
	}
}

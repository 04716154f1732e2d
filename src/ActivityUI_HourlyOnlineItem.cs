/*
 * Shows one hourly-online reward entry: a date range label, a trigger time, and a grid of reward
 * icons. SetItemInfo fills the labels, tells the owning control how much vertical room the rewards
 * need, then drives InitItemList to refill the grid from a pool of GlobUI_GoodsItem objects. The
 * pool is m_ItemList together with mOccupyCount. RecycleOccupyItem and HideAllItem run before
 * OccupyItem hands out slots, so slots left over from a longer earlier list stay hidden.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Activity;
using PrideLor.Client.Common;

public class ActivityUI_HourlyOnlineItem : MonoBehaviour
{
	[SerializeField]
	UILabel				m_ActiveTime;

	[SerializeField]
	UILabel				m_ActiveTriggerTime;

	[SerializeField]
	UISimpleGrid		m_RewardsGrid;

	[SerializeField]
	GameObject			m_ItemPrefab;

	/// <summary>
	/// Pooled icon items; entries are reused across refills and the shown code only ever adds to
	/// the list.
	/// </summary>
	List<GlobUI_GoodsItem>	m_ItemList = new List<GlobUI_GoodsItem>();

	ActivityUI_HourlyOnlineControl	m_Control;

	/// <summary>
	/// Number of pooled entries handed out in the current fill; HideAllItem also starts hiding from
	/// this index.
	/// </summary>
	int 					mOccupyCount;

	//--------------------------------------------------------------
	public IEnumerator SetItemInfo(HourlyOnlineItem info, ActivityUI_HourlyOnlineControl control, bool bShowDateTime)
	{
		m_Control = control;
		string[] args = new string[3];
		
		args[1] = info.m_datetimeStart.ToString("yyyy-MM-dd");
		args[2] = info.m_datetimeEnd.ToString("yyyy-MM-dd");
		// Identical formatted dates mean a one-day activity, which uses the begin-only tip instead
		// of the range tip.
		if ( args[1].CompareTo(args[2]) == 0 )
		{
			m_ActiveTime.text = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("AcitveTime_BeginOnly", args);
		}
		else
		{
			m_ActiveTime.text = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("ChargeReward_AcitveTime", args);
		}
		m_ActiveTime.gameObject.SetActive(bShowDateTime);

		// The "d2" format pads each part to two digits, so hour 9 and minute 5 show as "09:05".
		m_ActiveTriggerTime.text = info.m_nTriggerHour.ToString("d2") + ":" + info.m_nTriggerMin.ToString("d2");

		int itemCount = info.m_listItem.Count;
		if ( info.m_nMoney > 0 )
		{
			itemCount += 1;
		}
		// Rows needed, rounded up: 5 rewards at 4 per line give 5/4 = 1, plus 1 for the remainder,
		// so 2 rows. With CellHeight 100 the offset is 2*100*0.8+20 = 180.
		int line = itemCount / m_RewardsGrid.MaxPerLine;
		if ( itemCount % m_RewardsGrid.MaxPerLine != 0 )
		{
			line += 1;
		}
		Vector3 offset = new Vector3(0.0f, line * m_RewardsGrid.CellHeight * 0.8f, 0.0f);
		offset.y += 20;
		m_Control.SetRewardPos(offset);

		IEnumerator itor;
		itor = InitItemList(info.m_listItem, info.m_nMoney);
		// Each step of the inner iterator becomes one null yield here, so the inner iterator's own
		// yielded values are dropped and the caller's coroutine sets the pace.
		while ( itor.MoveNext() ) 
		{
			yield return null;
		}
	}

	//--------------------------------------------------------------
	void OnClickGetBtn()
	{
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
		// Money takes one extra slot after all item icons.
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
	/// Returns the next pooled item and activates it, or clones m_ItemPrefab, adds the clone to the
	/// grid and the pool, and applies the font. If the prefab lacks the component, the clone is
	/// destroyed and null is returned.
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

/*
 * Fills the item-reward activity page with the date range, title, content, the player's coin
 * count, and a vertical list of reward-level rows. InitItemReward sets the labels from
 * AllActivityData.m_ItemRewardInfo, resets the running position m_ItemRewardPos to m_OrgPosition,
 * and starts the SetRewardLevInfo coroutine. That coroutine places each pooled
 * ActivityUI_ItemRewardLevItem at the current position and then lets the row fill itself. The row
 * calls SetItemRewardPos back, lowering the position so the next row sits below it. Reward clicks
 * from rows come back through ClickGetReward and go on to m_Control.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PrideLor.Client.Data;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Common;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Activity;

public class ActivityUI_ItemRewardControl : MonoBehaviour
{
	[SerializeField]
	ActivityCenterUI_Control	m_Control;
	
	[SerializeField]
	UILabel				m_ActiveTime;

	[SerializeField]
	UILabel				m_ActiveTitle;

	[SerializeField]
	UILabel				m_ActiveContent;

	[SerializeField]
	UILabel				m_MyCoinCount;

	//--------------------------------------------------------------
	[SerializeField]
	Transform			m_Parent;

	[SerializeField]
	Vector3				m_OrgPosition;
	
	[SerializeField]
	UIDraggablePanel	m_RewardPanel;
	
	[SerializeField]
	UISimpleGrid		m_RewardLevGrid;

	[SerializeField]
	GameObject			m_RewardLevTitle;
	
	[SerializeField]
	GameObject			m_RewardLevPrefab;
	
	/// <summary>
	/// Count of pooled rows in use during the current fill.
	/// </summary>
	int 					mOccupyCount;	

	/// <summary>
	/// Running local position for the next row; InitItemReward resets it and SetItemRewardPos moves
	/// it down after each row reports its height.
	/// </summary>
	public Vector3			m_ItemRewardPos = Vector3.zero;

	List<ActivityUI_ItemRewardLevItem>	m_RewardLevList = new List<ActivityUI_ItemRewardLevItem>();

	//--------------------------------------------------------------
	public void InitItemReward(bool reposition)
	{
		string[] args = new string[3];
		// Start and end times are cast to int before conversion; slots 1 and 2 of args carry the
		// formatted dates into the tip text.
		args[1] = CommonFunc.GetDateTimeByInt32From1970((int)AllActivityData.m_ItemRewardInfo.m_nStartTime).ToString("yyyy-MM-dd");
		args[2] = CommonFunc.GetDateTimeByInt32From1970((int)AllActivityData.m_ItemRewardInfo.m_nEndTime).ToString("yyyy-MM-dd");
		m_ActiveTime.text = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("ChargeReward_AcitveTime", args);

		m_ActiveTitle.text = AllActivityData.m_ItemRewardInfo.m_strTitle;
		m_ActiveContent.text = AllActivityData.m_ItemRewardInfo.m_strContent;
		
		string[] myCoinCountBtnArgs = new string[3];
		// If the item type has no entry, the name slot is set to an empty string so the tip still
		// formats.
		CItemInfo ac = PrideLor.Client.Data.StaticData.ItemDataMgr.GetByID(AllActivityData.m_ItemRewardInfo.m_ItemType);
		if( ac !=null)
		{
			myCoinCountBtnArgs[1] = ac.m_strName;
		}
		else
		{
			myCoinCountBtnArgs[1] = string.Empty;
		}
		myCoinCountBtnArgs[2] = AllActivityData.m_ItemRewardInfo.m_CoinCount.ToString();
		
		m_MyCoinCount.text = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("ItemReward_MyCoinCount", myCoinCountBtnArgs);
		
		// The title row is added to the grid again on every call.
		m_RewardLevGrid.AddItemToGrid(m_RewardLevTitle);
		m_RewardLevTitle.transform.localScale = new Vector3(1,1,1);

		// This reset makes a repeated init lay rows out from the start again instead of continuing
		// below the previous layout.
		m_ItemRewardPos = m_OrgPosition;

		StartCoroutine(SetRewardLevInfo(reposition));
	}

	public void SetItemRewardPos(Vector3 offset)
	{
		//--------------------------------------------------------------
		Vector3 v = m_ItemRewardPos;
		// Only y changes. Subtracting moves the next row down by the reported height, e.g. 180
		// taken from y = -50 gives -230.
		v.y -= offset.y;
		m_ItemRewardPos = v;
	}

	//--------------------------------------------------------------
	public void ClickGetReward(byte index)
	{
		m_Control.RequestGetItemReward(index);
	}

	//--------------------------------------------------------------
	IEnumerator SetRewardLevInfo(bool reposition)
	{	
		RecycleOccupyItem();
		HideAllItem();

		// Each row is positioned before SetRewardLevItem runs, because that call moves
		// m_ItemRewardPos on for the following row.
		for( int B = 0; B < AllActivityData.m_ItemRewardInfo.m_ListRewardInfo.Count; B++ )
		{
			ActivityUI_ItemRewardLevItem item = OccupyItem();
			if( item != null )
			{
				item.transform.parent = m_Parent;
				item.transform.localPosition = m_ItemRewardPos;
				item.transform.localScale = new Vector3(1,1,1);
				
				IEnumerator itor = item.SetRewardLevItem( AllActivityData.m_ItemRewardInfo.m_ListRewardInfo[B], this);
				while ( itor.MoveNext() ) 
				{
					yield return null;
				}
			}
		}
		// Scroll position is reset only after every row is laid out, and only when the caller asks
		// for it.
		if (reposition)
		{
			m_RewardPanel.ResetPosition();
		}
	}
	
	void RecycleOccupyItem()
	{
		mOccupyCount = 0;
	}
	
	/// <summary>
	/// Called right after RecycleOccupyItem, this hides every pooled row; OccupyItem then
	/// reactivates the rows that are needed.
	/// </summary>
	void HideAllItem()
	{
		for ( int i = mOccupyCount; i < m_RewardLevList.Count; i++ )
		{
			m_RewardLevList[i].gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Reuses the next pooled row or clones m_RewardLevPrefab into the grid. A clone without the
	/// row component is destroyed and null is returned, and the loop skips it.
	/// </summary>
	ActivityUI_ItemRewardLevItem OccupyItem()
	{
		ActivityUI_ItemRewardLevItem item = null;
		if (mOccupyCount < m_RewardLevList.Count)
		{
			item = m_RewardLevList[mOccupyCount];
			item.gameObject.SetActive(true);
			mOccupyCount++;
		}
		else
		{
			GameObject obItem = (GameObject)Instantiate(m_RewardLevPrefab, m_RewardLevPrefab.transform.position, m_RewardLevPrefab.transform.rotation);
			if ( null != obItem )
			{
				item = obItem.GetComponent<ActivityUI_ItemRewardLevItem>();
				if ( null != item )
				{
					m_RewardLevGrid.AddItemToGrid(obItem);
					m_RewardLevList.Add(item);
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

/*
 * Fills the mall-share activity page from AllActivityData.m_MallShareActivitiInfo and lists its
 * reward entries as ShareUI_MallRewardItem rows. InitChargeReward logs and stops if the data is
 * missing, sets the labels, estimates the height of the content text, and starts the rows below
 * it. SetRewardLevInfo runs synchronously, placing each pooled row at m_MallRewardPos and handing
 * it this control. SetMallRewardPos is the method that moves that position down. Rows are pooled
 * with a counter, hidden when unused, and cloned when the pool runs short.
 */
using UnityEngine;
using System.Collections.Generic;
using PrideLor.Client.Data;
using PrideLor.Client.Common;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Activity;

public class ActivityUI_MallShare : MonoBehaviour 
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
	UILabel				m_TitleReward;

	//----------------------------------------------------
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
	
	int 					mOccupyCount;	

	/// <summary>
	/// Running local position for the next reward row, recomputed on each init.
	/// </summary>
	public Vector3			m_MallRewardPos = Vector3.zero;

	List<ShareUI_MallRewardItem>	m_RewardLevList = new List<ShareUI_MallRewardItem>();
	
	//--------------------------------------------------------------
	public void InitChargeReward(bool reposition)
	{
		CMallShareActivityInfo activityInfo = AllActivityData.m_MallShareActivitiInfo;
		if (null == activityInfo)
		{
			Debug.LogError("Init mall share ui failed.No data can be used.");
			return;
		}

		string[] args = new string[3];
		args[1] = CommonFunc.GetDateTimeByInt32From1970((int)activityInfo.m_MallShareInfo.m_nStartTime).ToString("yyyy-MM-dd");
		args[2] = CommonFunc.GetDateTimeByInt32From1970((int)activityInfo.m_MallShareInfo.m_nEndTime).ToString("yyyy-MM-dd");
		m_ActiveTime.text = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("ChargeReward_AcitveTime", args);
		
		m_ActiveTitle.text = activityInfo.m_MallShareInfo.m_strTitle;

		m_ActiveContent.text = activityInfo.m_MallShareInfo.m_strContent;
				
		m_RewardLevGrid.AddItemToGrid(m_RewardLevTitle);
		m_RewardLevTitle.transform.localScale = new Vector3(1,1,1);


		// Rough height of the content text. The printed width is multiplied by the x scale and
		// rounded up, integer-divided by the line width to get a line count, then multiplied by
		// the integer y scale. For example, width 150 at scale 20 is 3000; 3000/800 = 3 lines;
		// 3*20 = 60.
		int lineCount = Mathf.CeilToInt(GlobalValue.s_UIFont.CalculatePrintedSize(m_ActiveContent.text, false, UIFont.SymbolStyle.None).x * m_ActiveContent.transform.localScale.x) / m_ActiveContent.lineWidth * (int)m_ActiveContent.transform.localScale.y;

		// The serialized field m_OrgPosition itself is overwritten here, so rows start at y =
		// -lineCount on every init.
		m_OrgPosition.y = -lineCount;
		m_MallRewardPos = m_OrgPosition;
		// The reward title keeps its x, takes the start's z, and sits 0.6 of its own y scale below
		// the rows' start.
		m_TitleReward.transform.localPosition = new Vector3(m_TitleReward.transform.localPosition.x, m_MallRewardPos.y - m_TitleReward.transform.localScale.y * 0.6f, m_MallRewardPos.z);
		SetRewardLevInfo(reposition);
	}

	public void SetMallRewardPos(Vector3 offset)
	{
		Vector3 v = m_MallRewardPos;
		// Subtracting offset.y moves later rows further down.
		v.y -= offset.y;
		m_MallRewardPos = v;
	}

	void SetRewardLevInfo(bool reposition)
	{
		RecycleOccupyItem();
		HideAllItem();
		
		// The data is read again and null-checked on its own here, not taken from
		// InitChargeReward.
		CMallShareActivityInfo activityInfo = AllActivityData.m_MallShareActivitiInfo;
		if (null != activityInfo)
		{
			for ( int B = 0; B < activityInfo.m_MallShareInfo.m_RewordList.Count; B++ )
			{
				ShareUI_MallRewardItem item = OccupyItem();
				if( item != null )
				{
					item.transform.parent = m_Parent;
					item.transform.localPosition = m_MallRewardPos;
					item.transform.localScale = new Vector3(1,1,1);
					
					// The cast throws InvalidCastException if an element is not a RewardItemMall.
					item.SetRewardLevItem( (RewardItemMall)activityInfo.m_MallShareInfo.m_RewordList[B], this);
				}
			}
			if (reposition)
			{
				m_RewardPanel.ResetPosition();
			}
		}
		else
		{
			Debug.LogError("Init mall share reward failed.No data can be used.");
		}
	}
	
	void RecycleOccupyItem()
	{
		mOccupyCount = 0;
	}
	
	/// <summary>
	/// Called right after RecycleOccupyItem, this hides every pooled row until OccupyItem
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
	/// row component is destroyed and null is returned.
	/// </summary>
	ShareUI_MallRewardItem OccupyItem()
	{
		ShareUI_MallRewardItem item = null;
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
				item = obItem.GetComponent<ShareUI_MallRewardItem>();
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

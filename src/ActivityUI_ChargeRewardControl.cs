/*
 * Shows the cumulative charge reward activity from AllActivityData.m_ChargeRewardInfo: active
 * dates, title, content and the player's grand total, then one pooled tier row per reward entry.
 * Rows are stacked with a shared cursor, m_ChargeRewardPos. Each init resets it to m_OrgPosition,
 * each row is placed at the cursor, and the row then calls SetChargeRewardPos with its own height
 * so the next row lands lower. A row's claim click comes back through ClickGetReward to
 * ActivityCenterUI_Control.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using PrideLor.Client.Common;
using PrideLor.Client.Data.Tips;

public class ActivityUI_ChargeRewardControl : MonoBehaviour
{
	[SerializeField]
	private ActivityCenterUI_Control m_Control;//活动控制对象
	[SerializeField]
	private UILabel m_ActiveTime;//活动时间
	[SerializeField]
	private UILabel m_ActiveTitle;//活动标题
	[SerializeField]
	private UILabel m_ActiveContent;//活动内容
	[SerializeField]
	private UILabel m_MyGroundTotal;//我的累积游戏币总额
	[SerializeField]
	private Transform m_Parent;//父物体
	[SerializeField]
	private Vector3 m_OrgPosition;//初始坐标
	[SerializeField]
	private UIDraggablePanel m_RewardPanel;//奖励面板
	[SerializeField]
    private UISimpleGrid m_RewardLevGrid;//奖励阶梯滚动格子
	[SerializeField]
	private GameObject m_RewardLevTitle;//奖励阶梯标题
	[SerializeField]
	private GameObject m_RewardLevPrefab;//奖励阶梯预制
	
	private List<ActivityUI_ChargeRewardLevItem> m_RewardLevList = new List<ActivityUI_ChargeRewardLevItem>();//奖励阶梯栈
	private int mOccupyCount = 0;//被占用的奖励阶梯
	public Vector3 m_ChargeRewardPos = Vector3.zero;//要运行到的坐标
	
	/// <summary>
	/// 根据数据初始化奖励状态
	/// </summary>
	public void InitChargeReward(bool reposition)
	{
		// Start and end values are cast to int, converted by CommonFunc and formatted as
		// year-month-day before filling the tip.
		m_ActiveTime.text = SystemTips.GetTipsContent("ChargeReward_AcitveTime", null, CommonFunc.GetDateTimeByInt32From1970((int)AllActivityData.m_ChargeRewardInfo.m_nStartTime).ToString("yyyy-MM-dd"), CommonFunc.GetDateTimeByInt32From1970((int)AllActivityData.m_ChargeRewardInfo.m_nEndTime).ToString("yyyy-MM-dd"));
		m_ActiveTitle.text = AllActivityData.m_ChargeRewardInfo.m_strTitle;
		m_ActiveContent.text = AllActivityData.m_ChargeRewardInfo.m_strContent;
		m_MyGroundTotal.text = SystemTips.GetTipsContent("ChargeReward_MyGroundTotal", null, AllActivityData.m_ChargeRewardInfo.m_nChargeGrandTotal.ToString());
		
		m_RewardLevGrid.AddItemToGrid(m_RewardLevTitle);
		m_RewardLevTitle.transform.localScale = new Vector3(1f, 1f, 1f);
		m_ChargeRewardPos = m_OrgPosition;
		// Rows are filled by a coroutine, so they are not ready when this method returns.
		StartCoroutine(SetRewardLevInfo(reposition));
	}

	/// <summary>
	/// 设置位置偏移量
	/// </summary>
	/// <param name="offset">Offset.</param>
	public void SetChargeRewardPos(Vector3 offset)
	{
		Vector3 pos = m_ChargeRewardPos;
		// Subtracting moves the cursor down: from y 0, an offset with y 240 leaves the cursor at
		// -240.
		pos.y -= offset.y;
		m_ChargeRewardPos = pos;
	}

	
	public void ClickGetReward(byte index)
	{
		m_Control.RequestGetChargeReward(index);
	}

	private IEnumerator SetRewardLevInfo(bool reposition)
	{
		RecycleOccupyItem();
		// With the count reset, every pooled row is hidden first, and only as many as there are
		// reward entries are shown again.
		HideAllItem();
		for (int i = 0; i < AllActivityData.m_ChargeRewardInfo.m_ListRewardInfo.Count; i++)
		{
			ActivityUI_ChargeRewardLevItem item = OccupyItem();
			if (item != null)
			{
				// Each row, reused ones included, is reparented and placed at the cursor before
				// being filled.
				item.transform.parent = m_Parent;
				item.transform.localPosition = m_ChargeRewardPos;
				item.transform.localScale = new Vector3(1f, 1f, 1f);
				
				// The row moves the cursor during its first MoveNext, before it first yields, so
				// the cursor is already past it when the next row is placed.
				IEnumerator itor = item.SetRewardLevItem(AllActivityData.m_ChargeRewardInfo.m_ListRewardInfo[i], this);
				while (itor.MoveNext())
				{
					yield return null;
				}
			}
		}
		if(reposition)
		{
			m_RewardPanel.ResetPosition();
		}
	}
	
	/// <summary>
	/// 回收占用奖励对象
	/// </summary>
	private void RecycleOccupyItem()
	{
		mOccupyCount = 0;
	}

	/// <summary>
	/// 隐藏所有未被占用的奖励对象
	/// </summary>
	private void HideAllItem()
	{
		for (int i = mOccupyCount; i < m_RewardLevList.Count; i++)
		{
			m_RewardLevList[i].gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// 占用一个新的奖励对象，如果没有闲置的了，就Instantiate一个出来。
	/// </summary>
	/// <returns>The item.</returns>
	private ActivityUI_ChargeRewardLevItem OccupyItem()
	{
		ActivityUI_ChargeRewardLevItem rewardItem = null;
		//可用的条目数量足够
		if (mOccupyCount < m_RewardLevList.Count)
		{
			rewardItem = m_RewardLevList[mOccupyCount];
			rewardItem.gameObject.SetActive(true);
			mOccupyCount++;
		}
		else
		{
			GameObject go = Instantiate(m_RewardLevPrefab, m_RewardLevPrefab.transform.position, m_RewardLevPrefab.transform.rotation) as GameObject;
			if (go != null)
			{
				rewardItem = go.GetComponent<ActivityUI_ChargeRewardLevItem>();
				if (rewardItem != null)
				{
					m_RewardLevGrid.AddItemToGrid(go);
					m_RewardLevList.Add(rewardItem);
					mOccupyCount++;
					GlobalFunc.SetFont(rewardItem.gameObject);
				}
				else
				{
					Destroy(go);
				}
			}
		}
		return rewardItem;
	}
}

/*
 * Shows the hourly online reward activity from AllActivityData.m_HourlyOnlineInfo: title and
 * content, then one pooled row per entry. Rows are stacked with the shared cursor m_RewardPos,
 * which each init resets to m_OrgPosition and SetRewardPos moves down. Rows are filled by a
 * coroutine, one inner step per yield. Each row is told whether to show its time range, which is
 * hidden when it repeats the previous row's start and end.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using PrideLor.Client.Network.Activity;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network;
public class ActivityUI_HourlyOnlineControl : MonoBehaviour
{

	[SerializeField]
	private UILabel m_ActiveTitle;//活动标题
	[SerializeField]
	private UILabel m_ActiveContent;//活动内容
	[SerializeField]
	private Transform m_Parent;//父物体
	[SerializeField]
	private UIDraggablePanel m_RewardPanel;//奖励面板
	[SerializeField]
    private UISimpleGrid m_RewardGrid;//奖励阶梯滚动格子
	[SerializeField]
	private GameObject m_ActivityTitle;//活动标题
	[SerializeField]
	private GameObject m_PrefabItem;//活动预制
    /// <summary>
    /// Not serialized and not assigned anywhere else in this class, so every init restarts the
    /// cursor at the origin.
    /// </summary>
    private Vector3 m_OrgPosition = new Vector3(0, 0, 0);//初始坐标
    public Vector3 m_RewardPos = Vector3.zero;//要运行到的坐标
	private List<ActivityUI_HourlyOnlineItem> m_listHourlyOnline = new List<ActivityUI_HourlyOnlineItem>();//栈
	private int mOccupyCount = 0;//被占用的
	
	/// <summary>
	/// 根据数据初始化奖励状态
	/// </summary>
	public void InitHourlyOnline(bool reposition)
	{
        //创建要出现的物品
        m_ActiveTitle.text = AllActivityData.m_HourlyOnlineInfo.m_strTitle;
        m_ActiveContent.text = AllActivityData.m_HourlyOnlineInfo.m_strContent;
        // The title object goes into the grid again on each init call.
        m_RewardGrid.AddItemToGrid(m_ActivityTitle);
        m_ActivityTitle.transform.localScale = new Vector3(1f, 1f, 1f);
        m_RewardPos = m_OrgPosition;
        StartCoroutine(SetRewardInfo(reposition));
	}

	/// <summary>
	/// 设置位置偏移量
	/// </summary>
	/// <param name="offset">Offset.</param>
	public void SetRewardPos(Vector3 offset)
	{
		Vector3 pos = m_RewardPos;
		// Subtracting moves the cursor down: from y -100, an offset with y 150 gives -250.
		pos.y -= offset.y;
		m_RewardPos = pos;
	}
	
	private IEnumerator SetRewardInfo(bool reposition)
	{
        RecycleOccupyItem();
        // With the count reset, every pooled row is hidden before the needed ones are shown again.
        HideAllItem();

        // Both start as default DateTime values, so the first row shows its time range unless its
        // own start and end are both that default.
        DateTime dtStart = new DateTime();
        DateTime dtEnd = new DateTime();
        for (int i = 0; i < AllActivityData.m_HourlyOnlineInfo.m_ListHourlyOnlineInfo.Count; i++)
		{           
            ActivityUI_HourlyOnlineItem item = OccupyItem();
			if (item != null)
			{
				item.transform.parent = m_Parent;
				item.transform.localPosition = m_RewardPos;
				item.transform.localScale = new Vector3(1f, 1f, 1f);

                bool bShowDatetime = true;
                HourlyOnlineItem itemInfo = AllActivityData.m_HourlyOnlineInfo.m_ListHourlyOnlineInfo[i];
                // For rows with ranges A, A, B, only the second hides its range, since it repeats
                // the first.
                if (dtStart == itemInfo.m_datetimeStart && dtEnd == itemInfo.m_datetimeEnd)
                {
                    bShowDatetime = false;
                }
                // The previous range is updated only for rows that got a pooled object.
                dtStart = itemInfo.m_datetimeStart;
                dtEnd = itemInfo.m_datetimeEnd;

				IEnumerator itor = item.SetItemInfo(itemInfo, this, bShowDatetime);
				while (itor.MoveNext())
				{
					yield return null;
				}
			}
		}
        // The panel is reset only after every row has been filled.
        if(reposition)
		{
			m_RewardPanel.ResetPosition();
		}
	}
	
	/// <summary>
	/// 回收占用对象
	/// </summary>
	private void RecycleOccupyItem()
	{
		mOccupyCount = 0;
	}

	/// <summary>
	/// 隐藏所有未被占用的对象
	/// </summary>
	private void HideAllItem()
	{
		for (int i = mOccupyCount; i < m_listHourlyOnline.Count; i++)
		{
			m_listHourlyOnline[i].gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// 占用一个新的对象，如果没有闲置的了，就Instantiate一个出来。
	/// </summary>
	/// <returns>The item.</returns>
	private ActivityUI_HourlyOnlineItem OccupyItem()
	{
		ActivityUI_HourlyOnlineItem activeItem = null;
		//可用的条目数量足够
		if (mOccupyCount < m_listHourlyOnline.Count)
		{
			activeItem = m_listHourlyOnline[mOccupyCount];
			activeItem.gameObject.SetActive(true);
			mOccupyCount++;
		}
		else
		{
			GameObject go = Instantiate(m_PrefabItem, m_PrefabItem.transform.position, m_PrefabItem.transform.rotation) as GameObject;
			if (go != null)
			{
				activeItem = go.GetComponent<ActivityUI_HourlyOnlineItem>();
				if (activeItem != null)
				{
					m_RewardGrid.AddItemToGrid(go);
					m_listHourlyOnline.Add(activeItem);
					mOccupyCount++;
					GlobalFunc.SetFont(activeItem.gameObject);
				}
				else
				{
					Destroy(go);
				}
			}
		}
		return activeItem;
	}
}

/*
 * Fills the activity list from AllActivityData.m_AllActList using a pool of ActivityItem entries.
 * It marks and triggers the entry whose type matches the requested one, then scrolls the draggable
 * panel so that entry sits at the dock. m_ActList keeps every entry ever made, and mOccupyCount
 * counts how many at its front are in use. A rebuild resets the count, hides the pool, and
 * occupies entries again in data order, creating new ones only when the pool runs short.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using PrideLor.Client.Data;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network.Activity;
public class ActivityItemListInit : MonoBehaviour
{
	[SerializeField]
	private ActivityCenterUI_Control m_Control;//活动控制器
	[SerializeField]
	private UIDraggablePanel m_DragPanel;//活动列表框
	[SerializeField]
    private UISimpleGrid m_ActGrid;//活动格子
	[SerializeField]
	private GameObject m_Preb;//预制条目
	[SerializeField]
	private Transform m_Dock;//活动置顶位置
	private List<ActivityItem> m_ActList = new List<ActivityItem>();//活动条目栈
	private int mOccupyCount = 0;//占用的启用的列表中的条目数量
	/// <summary>
	/// 初始化活动列表，并置顶特定类型的活动条目。
	/// </summary>
	/// <param name="type">Type.</param>
	public void InitActivityItemList(byte type)
	{
		// With the count reset to zero, HideAct hides every pooled entry. The needed entries are
		// re-enabled one by one, so entries left over from a longer earlier list stay hidden.
		RecycleOccupyAct();
		HideAct();
		Vector3 targetPos = Vector3.zero;
		for (int i = 0; i < AllActivityData.m_AllActList.Count; i++)
		{
			ActivityItem item = OccupyActItem();
			if (item != null)
			{
				item.SetActItem(AllActivityData.m_AllActList[i]);
				// When several entries match, each is checked and messaged, and the last one sets
				// the scroll target. When none match, targetPos stays at the world origin.
				if (AllActivityData.m_AllActList[i].m_ActivityType == type)
				{
					item.AnnounceRadio.CheckedInstantly = true;
					UIButtonMessage btnMsg = item.AnnounceButton;
					btnMsg.target.SendMessage(btnMsg.functionName, btnMsg.gameObject, SendMessageOptions.DontRequireReceiver);
					targetPos = item.transform.position;
				}
			}
		}
		//调整置顶位置
		Vector3 localPosition = m_DragPanel.transform.InverseTransformPoint(targetPos);
		Vector3 localDockPos = m_DragPanel.transform.InverseTransformPoint(m_Dock.position);
		// Only the vertical gap is applied: an entry at local y -120 with the dock at local y 40
		// gives a shift of 160.
		Vector3 shiftingVec = new Vector3(0, localDockPos.y - localPosition.y, 0);
		m_DragPanel.DisableSpring();
		m_DragPanel.MoveRelative(shiftingVec, true);
		m_DragPanel.RestrictWithinBounds(true);
	}
	
	/// <summary>
	/// 刷新活动列表
	/// </summary>
	public void RefreshActivityItemList()
	{
		// Only occupied entries are rebound, and no more than m_AllActList holds.
		for (int i = 0; i < mOccupyCount && i < AllActivityData.m_AllActList.Count; i++)
		{
			m_ActList[i].SetActItem(AllActivityData.m_AllActList[i]);
		}
	}
	
	/// <summary>
	/// 隐藏空闲条目
	/// </summary>
	private void HideAct()
	{
		for (int i = mOccupyCount; i < m_ActList.Count; i++)
		{
			m_ActList[i].gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// 回收占用的条目
	/// </summary>
	private void RecycleOccupyAct()
	{
		mOccupyCount = 0;
	}
	
	/// <summary>
	/// 占用一个活动条目，如果全部占用完了就Instantiate一个出来。
	/// </summary>
	/// <returns>条目实例</returns>
	private ActivityItem OccupyActItem()
	{
		ActivityItem actItem = null;
		//条目数量满足需求
		if (mOccupyCount < m_ActList.Count)
		{
			actItem = m_ActList[mOccupyCount];
			actItem.gameObject.SetActive(true);
			mOccupyCount++;
		}
		else
		{
			//创建新的条目
			GameObject go = Instantiate(m_Preb, m_Preb.transform.position, m_Preb.transform.rotation) as GameObject;
			if (go != null)
			{
				actItem = go.GetComponent<ActivityItem>();
				if (actItem != null)
				{
					//添加到显示格子队列
					m_ActGrid.AddItemToGrid(go);
					//调整选中属性
					actItem.AnnounceRadio.startsChecked = false;
					actItem.AnnounceRadio.radioButtonRoot = transform;
					//因为事件要调用到一个脚本，但是脚本实际情况中应该是载入在根活动分页上的
					actItem.AnnounceButton.target = m_Control.gameObject;
					//添加到条目列表
					m_ActList.Add(actItem);
					mOccupyCount++;
					GlobalFunc.SetFont(actItem.gameObject);
				}
				else
				{
					Destroy(go);
				}
			}
		}
		return actItem;
	}
}

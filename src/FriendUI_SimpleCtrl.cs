/*
 * Compact friend picker: a pooled column of FriendUI_SimpleItem rows listing FriendData's friends,
 * online ones first. Start creates twenty hidden rows. Show splits the friend list and calls Init,
 * which deactivates every row, then reuses pooled rows in order and adds new ones when more are
 * needed. Each row keeps links to this control and the target object, and SelectedItem marks a row
 * by role ID and scrolls it into view.
 */
using UnityEngine;
using System.Collections.Generic;
using PrideLor.Client.Network.Friend;
using PrideLor.Client.Common;
using PrideLor.Client.Network;

/// <summary>
/// 好友简易界面，用于好友查找。
/// </summary>
public class FriendUI_SimpleCtrl : MonoBehaviour
{ 
	[SerializeField]
	private UISimpleGrid record;
	[SerializeField]
	private UIDraggablePanel recordDraggablePanel;
	[SerializeField]
	private UIPanel recordPanel;
	[SerializeField]
	private GameObject simpleItemPrefab;

	private int m_OccupyCount;
	/// <summary>
	/// Size of the pool made in Start; Init grows m_Items past it when a list is longer.
	/// </summary>
	private int m_InitCount = 20;
	private float m_OrgClipRangeY;
	private List<FriendUI_SimpleItem> m_Items = new List<FriendUI_SimpleItem>();

	void Start()
	{
		GlobalFunc.SetFont(gameObject);
		// Clip y before any scrolling, so SelectedItem can tell how far the panel has already
		// moved.
		m_OrgClipRangeY = recordPanel.clipRange.y;
		for (int i = 0; i < m_InitCount; i++)
		{
			GameObject tmpInsta = NGUITools.AddChild(record.gameObject, simpleItemPrefab);
			FriendUI_SimpleItem tmpCtrl = tmpInsta.GetComponent<FriendUI_SimpleItem>();
			tmpInsta.SetActive(false);
			m_Items.Add(tmpCtrl);
		}
	}
	/// <summary>
	/// 初始化simpleCtrl.
	/// </summary>
	public static FriendUI_SimpleCtrl Instatiate(Vector3 pos,int cameraDepth,GameObject mParent, GameObject prefab)
	{
		GameObject tmpInsta = NGUITools.AddChild(mParent, prefab);
		FriendUI_SimpleCtrl tmpCtrl = tmpInsta.GetComponent<FriendUI_SimpleCtrl>();
		// The prefab must hold a Camera among its children; its depth sets where this picker draws
		// relative to other cameras.
		Camera cam = tmpCtrl.GetComponentInChildren<Camera>();
		Transform tmpTran = tmpInsta.transform;
		tmpTran.localPosition = pos;
		cam.depth = cameraDepth;

		return tmpCtrl;
	}

	/// <summary>
	/// 初始化数据信息。
	/// </summary>
	public void Init(List<FriendInfo> list, GameObject target)
	{
		DisableList();	// 先回收所有的。
		// Rows stack downward 45 units apart: the first at 0, the second at -45, the eighth at
		// -315.
		int tmpPosY = 0;
		int tmpResourcesCount = m_Items.Count;

		int count = list.Count;
		for (int i = 0; i < count; ++i)
		{
			FriendInfo info = list[i];
			// A null entry is logged and takes no row, so the rows after it close the gap.
			if (info != null)
			{
				FriendUI_SimpleItem tmpCtrl = null;
				// m_OccupyCount counts the rows used in this pass, so pooled rows are taken by
				// index. Past the pool a new row is created, appended to m_Items and kept for
				// later calls.
				if (tmpResourcesCount > 0 && m_OccupyCount < tmpResourcesCount)
				{
					tmpCtrl = m_Items[m_OccupyCount];
					m_OccupyCount++;
					tmpCtrl.gameObject.SetActive(true);
				}
				else
				{
					GameObject tmpInsta = NGUITools.AddChild(record.gameObject, simpleItemPrefab);
					tmpCtrl = tmpInsta.GetComponent<FriendUI_SimpleItem>();
					m_Items.Add(tmpCtrl);
					m_OccupyCount++;
				}
				tmpCtrl.transform.localPosition = Vector3.up * tmpPosY;
				tmpPosY -= 45;
				tmpCtrl.m_FriendInfo = info;
				tmpCtrl.m_RootTarget = target;
				tmpCtrl.m_FriendSimpleCtrl = this;

				bool isOnLine = info.IsOnLine;
				tmpCtrl.SetName(info.m_strRoleName, true);
				if (info.m_nSex == 1)
				{
					tmpCtrl.SetSex(Sex_Type.Male, isOnLine);
				}
				else
				{
					tmpCtrl.SetSex(Sex_Type.Female, isOnLine);
				}
				// false gives the unselected look; SelectedItem later sets true on the chosen row.
				tmpCtrl.SetState(isOnLine,false);
			}
			else
			{
				Debug.LogError("FriendUI_SimpleCtrl Init failed.FriendInfo can not be null.");
			}
		}
	}

	/// <summary>
	/// 迭代所有的在线的朋友。
	/// </summary>
	public void Show(GameObject target)
	{
		gameObject.SetActive(true);	// 先显示整个列表。

		List<FriendInfo> onlineList = new List<FriendInfo>();
		List<FriendInfo> offlineList = new List<FriendInfo>();
		List<FriendInfo> fullList = FriendData.m_FriendList;
		int fullCount = fullList.Count;
		for (int i = 0; i < fullCount; ++i)
		{
			FriendInfo info = fullList[i];
			// Null entries are logged and dropped, so neither split list holds null.
			if (info != null)
			{
				if (info.IsOnLine)
				{
					onlineList.Add(info);
				}
				else
				{
					offlineList.Add(info);
				}
			}
			else
			{
				Debug.LogError("FriendUI_SimpleCtrl Show failed.FriendInfo can not be null.");
			}
		}
		//先连接在线列表，再连接离线列表。
		onlineList.AddRange(offlineList);

		if (onlineList.Count > 0)
		{
			Init(onlineList, target);
		}
	}

	/// <summary>
	/// 列表中的元素被选中。
	/// </summary>
	public FriendInfo SelectedItem(uint roleId)
	{
		// The friend must exist in FriendData and also have a row; a miss on either logs and
		// returns null.
		FriendInfo info = FriendData.GetFriend(roleId);
		if(info == null){
			Debug.LogError("Can not find this player,roleId=" + roleId);
			return null;
		}
		FriendUI_SimpleItem tmpCtrl = GetItem(roleId);
		if(tmpCtrl == null){
			Debug.LogError("FriendUI_SimpleItem can not be null");
			return null;
		}
		tmpCtrl.SetState(info.IsOnLine,true);
		Transform itemTran = tmpCtrl.transform;
		// 强制将显示滑到指定位置。
		if(itemTran.localPosition.y <= -300)
		{
			// Rows at -300 or lower are scrolled up. offsetY is how far the clip has moved since
			// Start, and gap is how far the row lies past -300. With the clip unmoved, a row at
			// -315 moves the panel up 15, then RestrictWithinBounds pulls it back inside the
			// content.
			float offsetY = recordPanel.clipRange.y - m_OrgClipRangeY;
			float gap = Mathf.Abs(itemTran.localPosition.y + 300f);
			recordDraggablePanel.MoveRelative(Vector3.up * (offsetY + gap));
			recordDraggablePanel.RestrictWithinBounds(true);
		}
		return info;
	}

	private FriendUI_SimpleItem GetItem(uint roleId)
	{
		int count = m_Items.Count;
		for (int i = 0; i < count; ++i)
		{
			FriendUI_SimpleItem item = m_Items[i];
			if(item != null){
				// Searches every row, active or not, and returns the first whose friend has this
				// role ID.
				if (item.m_FriendInfo.m_nRoleID == roleId)
				{
					return item;
				}
			}else{
				Debug.LogError("FriendUI_SimpleCtrl GetItem failed.FriendUI_SimpleItem can not be null.");
			}
		}
		return null;
	}

	/// <summary>
	/// 回收所有的所有元素。
	/// </summary>
	private void DisableList()
	{
		Transform tran = record.transform;
		int count = tran.childCount;
		// Deactivates every child of the grid, not only the counted rows, and resets the count so
		// that Init starts again from the first pooled row.
		for (int i = count - 1; i >= 0; i--)
		{
			tran.GetChild(i).gameObject.SetActive(false);
		}

		m_OccupyCount = 0;
	}

	public void OnBlockClickEvent()
	{
		gameObject.SetActive(false);
	}
}

using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Item;

/// <summary>
/// The window listing the buffs on the role (UI_PlayerBuff, from the personal board): it asks the
/// server for them when shown and lists one PlayerBuffUI_Item each; an item's button takes a
/// removable buff off (RequestUnApply), after which the list is asked for again.
/// </summary>
public class PlayerBuffUI_Ctrl : UIWnd
{
	[SerializeField]
	private UIGrid m_Grid = null;
	[SerializeField]
	private UIDraggablePanel m_DragPanel = null;
	[SerializeField]
	private PlayerBuffUI_Item m_ItemPrefab = null;
	[SerializeField]
	private GameObject m_EmptyTips = null;

	private List<PlayerBuffUI_Item> m_Items = new List<PlayerBuffUI_Item>();

	void Start()
	{
		NetObserver.AddNetMsgProcessor(CMD.CMD_GET_ALL_BUFF, OnGetAllBuff);
		NetObserver.AddNetMsgProcessor(CMD.CMD_UN_APPLY_BUFF, OnUnApplyBuff);
	}

	public override void OnShowWnd(WndData wndData)
	{
		base.OnShowWnd(wndData);
		RefreshList();
		MainLogic.SendMsg(new GameMsg_C2S_GetAllBuff());
	}

	public void RequestUnApply(BuffInfo info)
	{
		if (info == null || !info.m_bCanRemove)
		{
			return;
		}
		GameMsg_C2S_UnApplyBuff msg = new GameMsg_C2S_UnApplyBuff();
		msg.m_GeneId = info.m_nGeneID;
		MainLogic.SendMsg(msg);
	}

	/// <summary>
	/// One item a buff of PlayerBuffData, made from m_ItemPrefab as needed; spare items hide.
	/// </summary>
	public void RefreshList()
	{
		List<BuffInfo> buffs = PlayerBuffData.m_ListBuffData;
		int count = buffs != null ? buffs.Count : 0;
		for (int i = 0; i < count; i++)
		{
			PlayerBuffUI_Item item = GetItem(i);
			if (item == null)
			{
				break;
			}
			item.gameObject.SetActive(true);
			item.InitInfo(buffs[i]);
		}
		for (int i = count; i < m_Items.Count; i++)
		{
			m_Items[i].gameObject.SetActive(false);
		}
		if (m_EmptyTips != null)
		{
			m_EmptyTips.SetActive(count == 0);
		}
		if (m_Grid != null)
		{
			m_Grid.Reposition();
		}
	}

	private PlayerBuffUI_Item GetItem(int index)
	{
		if (index < m_Items.Count)
		{
			return m_Items[index];
		}
		if (m_ItemPrefab == null)
		{
			return null;
		}
		GameObject go = Instantiate(m_ItemPrefab.gameObject) as GameObject;
		if (m_Grid != null)
		{
			go.transform.parent = m_Grid.transform;
		}
		go.transform.localScale = Vector3.one;
		PlayerBuffUI_Item item = go.GetComponent<PlayerBuffUI_Item>();
		item.SetBuffCtrl(this);
		if (m_DragPanel != null)
		{
			item.SetDragPanelContents(m_DragPanel);
		}
		m_Items.Add(item);
		return item;
	}

	void OnClickCloseBtn()
	{
		UIMgr.HideUI(UIID);
	}

	void OnGetAllBuff(GameMsgBase msg)
	{
		if (gameObject.activeSelf)
		{
			RefreshList();
		}
	}

	void OnUnApplyBuff(GameMsgBase msg)
	{
		GameMsg_S2C_UnApplyBuff res = (GameMsg_S2C_UnApplyBuff)msg;
		if (!string.IsNullOrEmpty(res.m_strError))
		{
			TipsBoxControl.ShowOKTipsBox(res.m_strError);
		}
		else if (gameObject.activeSelf)
		{
			// Asked again: the rows' times left are the server's as it answers, not those of the first list.
			MainLogic.SendMsg(new GameMsg_C2S_GetAllBuff());
		}
	}
}

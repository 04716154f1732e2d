using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Medal;

/// <summary>
/// The medal window (UI_Medal, from the personal board): every medal the server told of
/// (MedalData), each with its condition, the role's progress and whether it has or wears it; it
/// follows the medals' news while open.
/// </summary>
public class MedalUI_Control : UIWnd
{
	[SerializeField]
	private UIGrid m_MedalGrid;
	[SerializeField]
	private GameObject m_ItemPreb;

	private List<GameObject> m_Items = new List<GameObject>();

	void Start()
	{
		NetObserver.AddNetMsgProcessor((int)CMD.CMD_GET_MEDAL_CONDITION_PROTOCOL, OnMedalsChanged);
		NetObserver.AddNetMsgProcessor((int)CMD.CMD_RET_MEDALCOMMON_PROTOCOL_GET, OnMedalsChanged);
		NetObserver.AddNetMsgProcessor((int)CMD.CMD_GET_MEDALCOMMON_PROTOCOL_EQUIP, OnMedalsChanged);
	}

	public override void OnShowWnd(WndData wndData)
	{
		m_ItemPreb.SetActive(false);
		ShowMedals();
		base.OnShowWnd(wndData);
	}

	private void ShowMedals()
	{
		// The old rows go at the frame's end; out of sight at once, so the new ones are the rows shown.
		for (int i = 0; i < m_Items.Count; i++)
		{
			m_Items[i].SetActive(false);
			Destroy(m_Items[i]);
		}
		m_Items.Clear();
		List<MedalInfo> medals = MedalData.GetMedalInfos();
		for (int i = 0; i < medals.Count; i++)
		{
			GameObject item = NGUITools.AddChild(m_MedalGrid.gameObject, m_ItemPreb);
			item.name = "m_Medal" + i;
			item.SetActive(true);
			item.GetComponent<MedalUI_Item>().SetInfo(medals[i]);
			m_Items.Add(item);
		}
		m_MedalGrid.repositionNow = true;
	}

	void OnMedalsChanged(GameMsgBase msg)
	{
		if (gameObject.activeSelf)
		{
			ShowMedals();
		}
	}

	void OnClickCloseBtn()
	{
		UIMgr.HideUI(UIID);
	}
}

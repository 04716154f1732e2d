using UnityEngine;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Lantern;

/// <summary>
/// Window of the dancers' hot ranking (the live lobby opens it for the whole server): a page of
/// places (one LiveRoomDancerHotItem a row; the server sends as many), its number out of the
/// pages, and the buttons to the page before and after.
/// </summary>
public class LiveRoomDancerHotUI_Ctrl : UIWnd
{
	[SerializeField]
	LiveRoomDancerHotItem[] m_Items = null;
	[SerializeField]
	UILabel m_PageLabel = null;

	HotType m_HotType = HotType.AllServer;
	int m_CurPage = 0;
	int m_PageTotal = 1;

	void Start()
	{
		NetObserver.AddNetMsgProcessor(7712, OnGetHotList);
	}

	public override void OnShowWnd(WndData wndData)
	{
		m_HotType = wndData != null && wndData.ExData is HotType ? (HotType)wndData.ExData : HotType.AllServer;
		RequestPage(0);
		base.OnShowWnd(wndData);
	}

	void RequestPage(int nPage)
	{
		MainLogic.SendMsg(new GameMsg_C2S_GetLiveRoomHotList { m_HotType = m_HotType, m_nPage = (ushort)nPage });
	}

	/// <summary>
	/// The total counts the places; the rows of a page are as many as the window's, a row with no place hidden.
	/// </summary>
	void OnGetHotList(GameMsgBase msg)
	{
		GameMsg_S2C_GetLiveRoomHotListRes res = (GameMsg_S2C_GetLiveRoomHotListRes)msg;
		m_CurPage = res.m_nCurPage;
		m_PageTotal = Mathf.Max(1, (res.m_nTotalCount + m_Items.Length - 1) / m_Items.Length);
		for (int i = 0; i < m_Items.Length; i++)
		{
			m_Items[i].gameObject.SetActive(i < res.mLiveRoomHotList.Count);
			if (i < res.mLiveRoomHotList.Count)
			{
				m_Items[i].UpdateData(res.mLiveRoomHotList[i]);
			}
			else
			{
				m_Items[i].ClearData();
			}
		}
		m_PageLabel.text = SystemTips.GetTipsContent("Lobby_Page", new string[] { string.Empty, (m_CurPage + 1).ToString(), m_PageTotal.ToString() });
	}

	void OnClickPrevPage()
	{
		if (m_CurPage > 0)
		{
			RequestPage(m_CurPage - 1);
		}
	}

	void OnClickNextPage()
	{
		if (m_CurPage + 1 < m_PageTotal)
		{
			RequestPage(m_CurPage + 1);
		}
	}

	void OnClickClose()
	{
		UIMgr.HideUI(UIID);
	}
}

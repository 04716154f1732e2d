using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Network;
using PrideLor.Client.Network.SwitchLine;

/// <summary>
/// Window of the lines (the game servers of the list; the live lobby opens it when an audition is
/// joined off the audition line): each line's name, its roles out of its limit, and marks for the
/// player's own line and the audition line, asked anew on every show. A tap on a line moves the
/// player there (the server answers with the switch's result and, on a move, the role's login on
/// the new line).
/// </summary>
public class SwitchLineUI_Ctrl : UIWnd
{
	[SerializeField]
	UIGrid m_Grid = null;
	[SerializeField]
	SwitchLineUI_Item m_ItemPrefab = null;

	readonly List<SwitchLineUI_Item> m_Items = new List<SwitchLineUI_Item>();

	void Start()
	{
		NetObserver.AddNetMsgProcessor((ushort)GameMsgI.Account_S2C_GetGameServersInfoRes, OnGetLines);
	}

	public override void OnShowWnd(WndData wndData)
	{
		MainLogic.SendMsg(new GameMsg_Account_C2S_GetGameServersInfo());
		base.OnShowWnd(wndData);
	}

	void OnGetLines(GameMsgBase msg)
	{
		GameMsg_Account_S2C_GetGameServersInfoRes res = (GameMsg_Account_S2C_GetGameServersInfoRes)msg;
		foreach (SwitchLineUI_Item old in m_Items)
		{
			old.gameObject.SetActive(false);
			Destroy(old.gameObject);
		}
		m_Items.Clear();
		foreach (CGameServerInfo info in res.m_listGameServersInfo)
		{
			GameObject go = NGUITools.AddChild(m_Grid.gameObject, m_ItemPrefab.gameObject);
			go.SetActive(true);
			SwitchLineUI_Item item = go.GetComponent<SwitchLineUI_Item>();
			item.Init(this, info, info.m_nLineId == res.m_nCurLine);
			m_Items.Add(item);
		}
		m_Grid.repositionNow = true;
	}

	/// <summary>
	/// Asks to move to that line (the answer ends the wait).
	/// </summary>
	public void OnChooseLine(CGameServerInfo info)
	{
		MainLogic.SendMsg(new GameMsg_C2S_SwitchLine { m_LineId = info.m_nLineId });
		MsgWaitControl.StartWaiting(new GameMsgType[] { GameMsgType.MSG_S2C_SwitchLineRes, GameMsgType.MSG_S2C_CreateRoleSuc });
		UIMgr.HideUI(UIID);
	}

	void OnClickClose()
	{
		UIMgr.HideUI(UIID);
	}
}

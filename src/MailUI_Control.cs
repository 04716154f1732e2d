/*
 * Works with the server by request and reply: RequestPage stores the page and asks for it, and the
 * handlers that Start registers act on the answers. OnMailBox rebuilds the rows, and a tapped row
 * asks for its mail, which OnMailInfo opens in the panel and writes back to its row. m_OpenMail is
 * the mail shown in the panel; taking items and deleting work on it and do nothing while it is
 * null. Taking items asks for the mail again, deleting closes the panel and reloads the page, and
 * new mail reloads the page while the window is active.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Mail;

/// <summary>
/// The mailbox (UI_Mail): the mails a page at a time, newest first; a tap on one reads it (its text,
/// items and money), whose items are taken or which is deleted from the open mail. A page the server
/// answers empty sends the window back to the page before.
/// </summary>
public class MailUI_Control : UIWnd
{
	[SerializeField]
	private UIGrid m_MailGrid;
	[SerializeField]
	private GameObject m_ItemPreb;
	[SerializeField]
	private UILabel m_PageLabel;
	[SerializeField]
	private GameObject m_MailPanel;
	[SerializeField]
	private UILabel m_MailTitle;
	[SerializeField]
	private UILabel m_MailSender;
	[SerializeField]
	private UILabel m_MailContent;
	[SerializeField]
	private UILabel m_MailItems;
	[SerializeField]
	private GameObject m_GetItemBtn;

	private ushort m_nPage = 0;
	private MailInfo m_OpenMail = null;
	private List<GameObject> m_Items = new List<GameObject>();

	void Start()
	{
		NetObserver.AddNetMsgProcessor((int)NetMsgType.EGetMailBoxAck, OnMailBox);
		NetObserver.AddNetMsgProcessor((int)NetMsgType.EGetMailInfoAck, OnMailInfo);
		NetObserver.AddNetMsgProcessor((int)NetMsgType.EGetMailItemRes, OnGetMailItem);
		NetObserver.AddNetMsgProcessor((int)NetMsgType.EDeleteMailRes, OnDeleteMail);
		NetObserver.AddNetMsgProcessor((int)NetMsgType.EReceiveMailFromServer, OnReceiveMail);
	}

	public override void OnShowWnd(WndData wndData)
	{
		// The template stays hidden; the rows are copies of it, each made active in turn.
		m_ItemPreb.SetActive(false);
		m_MailPanel.SetActive(false);
		m_OpenMail = null;
		RequestPage(0);
		base.OnShowWnd(wndData);
	}

	private void RequestPage(ushort page)
	{
		m_nPage = page;
		GameMsg_C2S_GetMailBox msg = new GameMsg_C2S_GetMailBox();
		msg.nPage = page;
		MainLogic.SendMsg(msg);
	}

	#region replies
	void OnMailBox(GameMsgBase msg)
	{
		GameMsg_S2C_GetMailBox box = (GameMsg_S2C_GetMailBox)msg;
		if (box.aMailMap.Count == 0 && m_nPage > 0)
		{
			// Steps back one page at a time: an empty page 2 asks for page 1, then page 0 if that
			// is empty too; page 0 is shown even when it is empty.
			RequestPage((ushort)(m_nPage - 1));
			return;
		}
		List<MailBaseInfo> mails = new List<MailBaseInfo>();
		foreach (object value in box.aMailMap.Values)
		{
			mails.Add((MailBaseInfo)value);
		}
		// Mails are sorted by id, descending: ids 5, 9 and 7 are listed as 9, 7 and 5.
		mails.Sort((a, b) => b.m_nMailID.CompareTo(a.m_nMailID));
		// The old rows go at the frame's end; out of sight at once, so the new ones are the rows shown.
		for (int i = 0; i < m_Items.Count; i++)
		{
			m_Items[i].SetActive(false);
			Destroy(m_Items[i]);
		}
		m_Items.Clear();
		for (int i = 0; i < mails.Count; i++)
		{
			GameObject item = NGUITools.AddChild(m_MailGrid.gameObject, m_ItemPreb);
			item.name = "m_Mail" + i;
			item.SetActive(true);
			item.GetComponent<MailUI_Item>().SetInfo(mails[i]);
			m_Items.Add(item);
		}
		// UIGrid lays the new rows out on its next update.
		m_MailGrid.repositionNow = true;
		// Pages are shown counting from 1, so page 0 reads 1.
		m_PageLabel.text = (m_nPage + 1).ToString();
	}

	void OnMailInfo(GameMsgBase msg)
	{
		GameMsg_S2C_GetMailInfo info = (GameMsg_S2C_GetMailInfo)msg;
		if (info.nResult != 0)
		{
			TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("Mail_NoMail"));
			// The mail could not be read, so the page is loaded again.
			RequestPage(m_nPage);
			return;
		}
		ShowMail(info.aMailInfo);
		foreach (GameObject item in m_Items)
		{
			MailUI_Item mail = item.GetComponent<MailUI_Item>();
			if (mail.MailInfo.m_nMailID == info.aMailInfo.m_nMailID)
			{
				mail.SetInfo(info.aMailInfo);
			}
		}
	}

	private void ShowMail(MailInfo mail)
	{
		m_OpenMail = mail;
		m_MailPanel.SetActive(true);
		m_MailTitle.text = mail.m_strTitle;
		m_MailSender.text = mail.m_strSenderName;
		m_MailContent.text = mail.m_strContent;
		StringBuilder items = new StringBuilder();
		foreach (object value in mail.m_mapItems.Values)
		{
			MailItem item = (MailItem)value;
			CItemInfo itemInfo = ItemDataMgr.GetByID(item.m_nType);
			// An item type with no data shows its number instead; each entry is written as the
			// name, then x and the count.
			items.Append(itemInfo != null ? itemInfo.m_strName : item.m_nType.ToString());
			items.Append(" x").Append(item.m_nCount).Append("  ");
		}
		if (mail.m_nMoney > 0)
		{
			items.Append(SystemTips.GetTipsContent("Mail_Money", string.Empty, mail.m_nMoney.ToString()));
		}
		// Trim drops the spaces after the last entry.
		m_MailItems.text = items.ToString().Trim();
		m_GetItemBtn.SetActive(mail.m_nHasItem > 0 || mail.m_nMoney > 0);
	}

	void OnGetMailItem(GameMsgBase msg)
	{
		GameMsg_S2C_GetMailItem res = (GameMsg_S2C_GetMailItem)msg;
		if (res.nResult != 0)
		{
			// The server's error text is used as the tip key.
			TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent(res.strErr));
			return;
		}
		TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("Mail_GetItemSuc"));
		if (m_OpenMail != null)
		{
			// The mail as it is now: its items sent.
			GameMsg_C2S_GetMailInfo ask = new GameMsg_C2S_GetMailInfo();
			ask.nMailID = m_OpenMail.m_nMailID;
			MainLogic.SendMsg(ask);
		}
	}

	void OnDeleteMail(GameMsgBase msg)
	{
		GameMsg_S2C_DeleteMail res = (GameMsg_S2C_DeleteMail)msg;
		// Whether or not the delete worked, the panel closes and the page reloads.
		if (res.nResult != 0)
		{
			TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("Mail_NoMail"));
		}
		m_MailPanel.SetActive(false);
		m_OpenMail = null;
		RequestPage(m_nPage);
	}

	void OnReceiveMail(GameMsgBase msg)
	{
		// While the window is hidden nothing is requested; the next OnShowWnd loads page 0 anyway.
		if (gameObject.activeSelf)
		{
			RequestPage(m_nPage);
		}
	}
	#endregion

	#region buttons
	void OnClickMailItem(GameObject go)
	{
		// The tapped object may be a child of the row, so the search goes up to the row's
		// MailUI_Item.
		MailUI_Item item = NGUITools.FindInParents<MailUI_Item>(go);
		if (item != null)
		{
			GameMsg_C2S_GetMailInfo msg = new GameMsg_C2S_GetMailInfo();
			msg.nMailID = item.MailInfo.m_nMailID;
			MainLogic.SendMsg(msg);
		}
	}

	void OnClickGetItemBtn()
	{
		if (m_OpenMail != null)
		{
			GameMsg_C2S_GetMailItem msg = new GameMsg_C2S_GetMailItem();
			msg.nMailID = m_OpenMail.m_nMailID;
			MainLogic.SendMsg(msg);
		}
	}

	void OnClickDeleteBtn()
	{
		if (m_OpenMail != null)
		{
			TipsBoxControl.ShowYesNoTipsBox(SystemTips.GetTipsContent("Mail_DeleteConfirm"), DoDeleteMail);
		}
	}

	void DoDeleteMail()
	{
		// m_OpenMail is checked again, since the panel may have been closed while the question was
		// open.
		if (m_OpenMail != null)
		{
			GameMsg_C2S_DeleteMail msg = new GameMsg_C2S_DeleteMail();
			msg.aListMailID = new List<long>();
			msg.aListMailID.Add(m_OpenMail.m_nMailID);
			MainLogic.SendMsg(msg);
		}
	}

	void OnClickCloseMail()
	{
		m_MailPanel.SetActive(false);
		m_OpenMail = null;
	}

	void OnClickPrevPage()
	{
		if (m_nPage > 0)
		{
			RequestPage((ushort)(m_nPage - 1));
		}
	}

	void OnClickNextPage()
	{
		// There is no upper bound here; a page that comes back empty is stepped back from in
		// OnMailBox.
		RequestPage((ushort)(m_nPage + 1));
	}

	void OnClickCloseBtn()
	{
		UIMgr.HideUI(UIID);
	}
	#endregion
}

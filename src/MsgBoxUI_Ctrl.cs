/*
 * Shows one of three pages under its matching lit tab, and always opens on the messages page. Each
 * tab click switches the page and then asks that page to initialise itself. Hiding the window
 * clears the messages page.
 */
using UnityEngine;

/// <summary>
/// Message box window: the messages page, the news page and the social page, one shown at a
/// time under its lit tab.
/// </summary>
public class MsgBoxUI_Ctrl : UIWnd
{
	[SerializeField]
	private MsgBoxUI_Normal m_Normal;
	[SerializeField]
	private MsgBoxUI_News m_News;
	[SerializeField]
	private MsgBoxUI_Sns m_Sns;
	[SerializeField]
	private MsgBoxUI_TabItem m_NormalTab;
	[SerializeField]
	private MsgBoxUI_TabItem m_NewsTab;
	[SerializeField]
	private MsgBoxUI_TabItem m_SnsTab;

	public override void OnShowWnd(WndData wndData)
	{
		base.OnShowWnd(wndData);
		// Every show starts on the messages page, whichever tab was open last.
		OnClickNormalTab();
	}

	public override void OnHideWnd()
	{
		m_Normal.ClearNormal();
		base.OnHideWnd();
	}

	private void ShowPage(GameObject page, MsgBoxUI_TabItem tab)
	{
		// Activates only the page equal to page and lights only tab, so exactly one page and tab
		// pair is shown when both belong to the three.
		m_Normal.gameObject.SetActive(m_Normal.gameObject == page);
		m_News.gameObject.SetActive(m_News.gameObject == page);
		m_Sns.gameObject.SetActive(m_Sns.gameObject == page);
		m_NormalTab.EnableLight(tab == m_NormalTab);
		m_NewsTab.EnableLight(tab == m_NewsTab);
		m_SnsTab.EnableLight(tab == m_SnsTab);
	}

	void OnClickNormalTab()
	{
		ShowPage(m_Normal.gameObject, m_NormalTab);
		m_Normal.InitNormal();
	}

	void OnClickNewsTab()
	{
		ShowPage(m_News.gameObject, m_NewsTab);
		m_News.InitNews();
	}

	void OnClickSnsTab()
	{
		ShowPage(m_Sns.gameObject, m_SnsTab);
		m_Sns.InitSns();
	}

	void OnClickCloseBtn()
	{
		UIMgr.HideUI(UIID);
	}
}

using UnityEngine;
using PrideLor.Client.Network.Mail;

/// <summary>
/// One mail of the mailbox's list: its sender, title, whether it was read and holds items. A tap
/// tells the mail window (the row's button), which opens the mail.
/// </summary>
public class MailUI_Item : MonoBehaviour
{
	[SerializeField]
	private UILabel m_SenderName;
	[SerializeField]
	private UILabel m_Title;
	[SerializeField]
	private GameObject m_UnreadIcon;
	[SerializeField]
	private GameObject m_ItemIcon;

	private MailBaseInfo m_MailInfo;

	public MailBaseInfo MailInfo
	{
		get { return m_MailInfo; }
	}

	public void SetInfo(MailBaseInfo info)
	{
		m_MailInfo = info;
		m_SenderName.text = info.m_strSenderName;
		m_Title.text = info.m_strTitle;
		m_UnreadIcon.SetActive(info.m_bRead == 0);
		m_ItemIcon.SetActive(info.m_nHasItem > 0 || info.m_nMoney > 0);
	}
}

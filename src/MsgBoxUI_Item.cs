using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One message of the message box list: its text and time, shown grey once read. A tap opens the
/// open/ignore options beside it.
/// </summary>
public class MsgBoxUI_Item : MonoBehaviour
{
	[SerializeField]
	private UILabel m_txtContent;
	[SerializeField]
	private UILabel m_txtTime;
	[SerializeField]
	private GameObject m_objUnread;

	private MsgBoxUI_OptionList m_OptionList;
	private MsgBoxInfo m_CurMsgBoxInfo;

	public MsgBoxInfo CurMsgBoxInfo
	{
		get { return m_CurMsgBoxInfo; }
	}

	void OnCellCreate(List<object> attachData)
	{
		m_OptionList = (MsgBoxUI_OptionList)attachData[0];
	}

	void OnCellAdd()
	{
		GlobalFunc.SetFont(gameObject);
	}

	void OnCellShow(object refreshData)
	{
		m_CurMsgBoxInfo = (MsgBoxInfo)refreshData;
		m_txtContent.text = m_CurMsgBoxInfo.m_strTxt;
		m_txtTime.text = m_CurMsgBoxInfo.m_fRevTime.ToString("MM-dd HH:mm");
		m_objUnread.SetActive(!m_CurMsgBoxInfo.m_bRead);
	}

	void OnClick()
	{
		if (m_OptionList != null && m_CurMsgBoxInfo != null)
		{
			m_OptionList.Refresh(transform, this);
		}
	}
}

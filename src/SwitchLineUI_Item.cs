using UnityEngine;
using PrideLor.Client.Network.SwitchLine;

/// <summary>
/// One line of the switch-line window: its name, its roles out of its limit, a mark for the
/// player's own line and one for the audition line; a tap chooses it.
/// </summary>
public class SwitchLineUI_Item : MonoBehaviour
{
	[SerializeField]
	UILabel m_LineName = null;
	[SerializeField]
	UILabel m_LineCount = null;
	[SerializeField]
	GameObject m_CurLineMark = null;
	[SerializeField]
	GameObject m_AuditionMark = null;

	SwitchLineUI_Ctrl m_Ctrl = null;
	CGameServerInfo m_Info = null;

	public void Init(SwitchLineUI_Ctrl ctrl, CGameServerInfo info, bool bCurLine)
	{
		m_Ctrl = ctrl;
		m_Info = info;
		m_LineName.text = info.m_strServerName;
		m_LineCount.text = info.m_nOnlinePlayersNum + "/" + info.m_nLimitNum;
		m_CurLineMark.SetActive(bCurLine);
		m_AuditionMark.SetActive(info.m_bIsAuditionLine);
	}

	void OnClick()
	{
		if (m_Ctrl != null && m_Info != null)
		{
			m_Ctrl.OnChooseLine(m_Info);
		}
	}
}

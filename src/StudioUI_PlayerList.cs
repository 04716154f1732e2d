using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The players of a group photo studio, by stand position (StudioData.GetStudioGuestsPos): one
/// name label a position, the host marked. InitSutdioPlayer fills it when the group forms or a
/// player leaves; RefreshStudioPlayer when one comes in.
/// </summary>
public class StudioUI_PlayerList : MonoBehaviour
{
	[SerializeField]
	private UILabel[] m_PlayerNames = null;
	[SerializeField]
	private GameObject[] m_HostMarks = null;

	public void InitSutdioPlayer()
	{
		RefreshStudioPlayer();
	}

	public void RefreshStudioPlayer()
	{
		int count = m_PlayerNames != null ? m_PlayerNames.Length : 0;
		List<StudioPlayerInfo> players = new List<StudioPlayerInfo>(StudioData.GetStudioGuestsPos().Values);
		for (int i = 0; i < count; i++)
		{
			StudioPlayerInfo info = i < players.Count ? players[i] : null;
			if (m_PlayerNames[i] != null)
			{
				m_PlayerNames[i].text = info != null ? info.m_strRoleName : string.Empty;
			}
			if (m_HostMarks != null && i < m_HostMarks.Length && m_HostMarks[i] != null)
			{
				m_HostMarks[i].SetActive(info != null && info.m_bHost);
			}
		}
	}
}

using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Network.Room;

/// <summary>
/// The two teams' heart values and marks in a heart beat match, once the partners are chosen:
/// InitHeartBeatMark shows them from zero, SetHeartBeatMark from what the server last sent
/// (RoomData.GetHeartBeatMarkList). Labels are by team: index 0 the left team, 1 the right.
/// </summary>
public class HeartBeatMark : MonoBehaviour
{
	[SerializeField]
	private UILabel[] m_TeamHeartLabels = null;
	[SerializeField]
	private UILabel[] m_TeamMarkLabels = null;

	public void InitHeartBeatMark()
	{
		gameObject.SetActive(true);
		for (int team = 0; team < 2; team++)
		{
			SetLabel(m_TeamHeartLabels, team, 0);
			SetLabel(m_TeamMarkLabels, team, 0);
		}
	}

	public void SetHeartBeatMark()
	{
		List<HeartBeatMarkInfo> marks = RoomData.GetHeartBeatMarkList();
		if (marks == null)
		{
			return;
		}
		foreach (HeartBeatMarkInfo info in marks)
		{
			// HeartBeatTeam LEFT is 1, RIGHT is 2.
			int team = info.m_HeartBeatTeam - (int)HeartBeatTeam.LEFT;
			SetLabel(m_TeamHeartLabels, team, info.m_HeartBeatMark);
			SetLabel(m_TeamMarkLabels, team, info.m_HeartBeatTeamMark);
		}
	}

	private static void SetLabel(UILabel[] labels, int team, uint value)
	{
		if (labels != null && team >= 0 && team < labels.Length && labels[team] != null)
		{
			labels[team].text = value.ToString();
		}
	}
}

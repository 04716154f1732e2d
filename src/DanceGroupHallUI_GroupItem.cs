using UnityEngine;
using PrideLor.Client.Network.DanceGroup;

/// <summary>
/// One group of the group hall's list: its name, level, members and leader, with apply or cancel as
/// the player has applied to it or not. Its buttons and the row itself tell the hall.
/// </summary>
public class DanceGroupHallUI_GroupItem : MonoBehaviour
{
	[SerializeField]
	private UILabel m_GroupName;
	[SerializeField]
	private UILabel m_GroupLevel;
	[SerializeField]
	private UILabel m_MemberCount;
	[SerializeField]
	private UILabel m_LeaderName;
	[SerializeField]
	private GameObject m_ApplyBtn;
	[SerializeField]
	private GameObject m_CancelBtn;

	private DanceGroupInfo m_GroupInfo;

	public DanceGroupInfo GroupInfo
	{
		get { return m_GroupInfo; }
	}

	/// <summary>
	/// A member of a group applies to none: it sees neither button.
	/// </summary>
	public void SetInfo(DanceGroupInfo info)
	{
		m_GroupInfo = info;
		m_GroupName.text = info.m_strGroupName;
		m_GroupLevel.text = "Lv " + info.m_nGroupLevel.ToString();
		m_MemberCount.text = info.m_nMemberCount.ToString() + "/" + info.m_nMaxMemberCount.ToString();
		m_LeaderName.text = info.m_strLeaderRoleName;
		m_LeaderName.color = VIPData.GetVIPNameColor(info.m_bLeaderIsVIP ? info.m_nLeaderVIPLevel : (ushort)0);
		bool canApply = !MyDanceGroupData.HasDanceGroup;
		m_ApplyBtn.SetActive(canApply && !info.m_bHaveRequest);
		m_CancelBtn.SetActive(canApply && info.m_bHaveRequest);
	}
}

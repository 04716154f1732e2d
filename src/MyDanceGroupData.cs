using System.Collections.Generic;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network.DanceGroup;
using UnityEngine;

/// <summary>
/// The player's own dance group as the server last sent it: the group, its members and
/// applicants, the player's position and contribution, and the three days of records.
/// </summary>
public static class MyDanceGroupData
{
	public static uint m_MyGroupId = 0;
	public static MyDanceGroupInfo m_MyGroupInfo = new MyDanceGroupInfo();
	public static List<DanceGroupMember> m_DanceGroupMemberList = new List<DanceGroupMember>();
	public static List<ApplyMemberInfo> m_ApplyMemberList = new List<ApplyMemberInfo>();
	public static ushort m_MyPosition = 0;
	public static uint m_MyContribution = 0;
	public static Dictionary<uint, DanceGroupRecordInfo> m_firstDayRecords = new Dictionary<uint, DanceGroupRecordInfo>();
	public static Dictionary<uint, DanceGroupRecordInfo> m_secondDayRecords = new Dictionary<uint, DanceGroupRecordInfo>();
	public static Dictionary<uint, DanceGroupRecordInfo> m_thirdDayRecords = new Dictionary<uint, DanceGroupRecordInfo>();

	/// <summary>
	/// Counts the full group infos received since the player joined; 0 means none yet.
	/// </summary>
	public static int LoadOverMyDanceInfo = 0;

	public static bool HasDanceGroup
	{
		get { return m_MyGroupId != 0; }
	}

	public static void UpdateGroupAllInfo(MyDanceGroupInfo info)
	{
		m_MyGroupInfo = info;
		m_MyGroupId = info.m_nGroupID;
		m_DanceGroupMemberList.Clear();
		m_ApplyMemberList.Clear();
		LoadOverMyDanceInfo++;
	}

	public static void UpdateGroupDataInfo(MyDanceGroupInfo info)
	{
		m_MyGroupInfo = info;
		m_MyGroupId = info.m_nGroupID;
	}

	public static void UpdateGroupAnnouncement(string announcement)
	{
		m_MyGroupInfo.m_strAnnouncement = announcement;
	}

	public static void UpdateGroupProfile(string profile)
	{
		m_MyGroupInfo.m_strProfile = profile;
	}

	public static void ChangeGroupName(string name)
	{
		m_MyGroupInfo.m_strGroupName = name;
	}

	public static void UpgradeGroupLevel(ushort level, uint maxResA, uint maxResB, uint maxResC)
	{
		m_MyGroupInfo.m_nLevel = level;
		m_MyGroupInfo.m_nResAMax = maxResA;
		m_MyGroupInfo.m_nResBMax = maxResB;
		m_MyGroupInfo.m_nResCMax = maxResC;
	}

	/// <summary>
	/// Adds the member or replaces the entry with its role id; the main player's own entry sets
	/// the position and contribution.
	/// </summary>
	public static void UpdateMemberInfo(DanceGroupMember member)
	{
		int index = m_DanceGroupMemberList.FindIndex(m => m.m_nRoleId == member.m_nRoleId);
		if (index >= 0)
		{
			m_DanceGroupMemberList[index] = member;
		}
		else
		{
			m_DanceGroupMemberList.Add(member);
		}

		if (NewPlayer.MainPlayer != null && member.m_nRoleId == NewPlayer.MainPlayer.RoleAttr.RoleID)
		{
			m_MyPosition = member.m_nPosition;
			m_MyContribution = member.m_nContribution;
		}
	}

	public static void RemoveMemberInfo(uint roleId)
	{
		m_DanceGroupMemberList.RemoveAll(m => m.m_nRoleId == roleId);
	}

	public static void UpdateApplyInfo(ApplyMemberInfo apply)
	{
		int index = m_ApplyMemberList.FindIndex(a => a.m_nRoleID == apply.m_nRoleID);
		if (index >= 0)
		{
			m_ApplyMemberList[index] = apply;
		}
		else
		{
			m_ApplyMemberList.Add(apply);
		}
	}

	public static void RemoveApplyInfo(uint roleId)
	{
		m_ApplyMemberList.RemoveAll(a => a.m_nRoleID == roleId);
	}

	public static string GetMemberNameById(uint roleId)
	{
		DanceGroupMember member = m_DanceGroupMemberList.Find(m => m.m_nRoleId == roleId);
		return member != null ? member.m_strRoleName : string.Empty;
	}

	/// <summary>
	/// Leaves the group: everything kept about it is dropped.
	/// </summary>
	public static void RemoveGroupInfo()
	{
		m_MyGroupId = 0;
		m_MyGroupInfo = new MyDanceGroupInfo();
		m_DanceGroupMemberList.Clear();
		m_ApplyMemberList.Clear();
		m_MyPosition = 0;
		m_MyContribution = 0;
		m_firstDayRecords.Clear();
		m_secondDayRecords.Clear();
		m_thirdDayRecords.Clear();
		LoadOverMyDanceInfo = 0;
	}

	/// <summary>
	/// The group's own name for a position (PositionLev), or the default one when it set none.
	/// </summary>
	public static string GetPositionTitle(int position)
	{
		string title = string.Empty;
		switch (position)
		{
			case (int)PositionLev.JuniorMem: title = m_MyGroupInfo.m_nTitleName1; break;
			case (int)PositionLev.SeniorMem: title = m_MyGroupInfo.m_nTitleName2; break;
			case (int)PositionLev.Operater: title = m_MyGroupInfo.m_nTitleName3; break;
			case (int)PositionLev.ViceLeader: title = m_MyGroupInfo.m_nTitleName4; break;
			case (int)PositionLev.Leader: title = m_MyGroupInfo.m_nTitleName5; break;
		}
		if (string.IsNullOrEmpty(title))
		{
			title = SystemTips.GetTipsContent("DanceGroup_Position" + position.ToString());
		}
		return title;
	}

	/// <summary>
	/// What the player's position may do: the leader everything, the vice leader all but
	/// handing over and dismissing, an operator the member matters, members only the records.
	/// </summary>
	public static bool HasPower(AuthorityType type)
	{
		switch ((PositionLev)m_MyPosition)
		{
			case PositionLev.Leader:
				return true;
			case PositionLev.ViceLeader:
				return type != AuthorityType.Auth_ChangeLeader && type != AuthorityType.Auth_Dismiss;
			case PositionLev.Operater:
				return type == AuthorityType.Auth_Briefing || type == AuthorityType.Auth_MemberControl
					|| type == AuthorityType.Auth_Application || type == AuthorityType.Auth_Records;
			default:
				return type == AuthorityType.Auth_Records;
		}
	}

	/// <summary>
	/// Sorts records by their day (1 today, 2 yesterday, 3 the day before).
	/// </summary>
	public static void SetRecords(List<DanceGroupRecordInfo> records)
	{
		m_firstDayRecords.Clear();
		m_secondDayRecords.Clear();
		m_thirdDayRecords.Clear();
		for (int i = 0; i < records.Count; i++)
		{
			AddRecord(records[i]);
		}
	}

	public static void AddRecord(DanceGroupRecordInfo record)
	{
		Dictionary<uint, DanceGroupRecordInfo> day = null;
		switch (record.m_nDay)
		{
			case 1: day = m_firstDayRecords; break;
			case 2: day = m_secondDayRecords; break;
			case 3: day = m_thirdDayRecords; break;
		}
		if (day != null)
		{
			// Keyed by arrival order within the day.
			day[(uint)day.Count] = record;
		}
	}

	/// <summary>
	/// Advances the dismiss and cancel-dismiss clocks, which count seconds since those clicks.
	/// </summary>
	public static void TickDismissTime(float deltaTime)
	{
		m_MyGroupInfo.m_nLastDismissTime += deltaTime;
		m_MyGroupInfo.m_nLastCancelDismissTime += deltaTime;
	}
}

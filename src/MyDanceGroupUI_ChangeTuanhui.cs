using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Badge and effect chooser of the group: the badge and effect chosen, which of the two its grid lists (the tab
/// shown) and which of them the group has unlocked (as the server's select replies list them, by id order from 1).
/// </summary>
public class MyDanceGroupUI_ChangeTuanhui : MonoBehaviour
{
	public ushort m_selectBadgeId = 0;
	public ushort m_selectEffectId = 0;
	/// <summary>
	/// 1 badges, 2 effects: the type the select reply gives the states of and an unlock asks for.
	/// </summary>
	public ushort m_nType = 1;

	private List<bool> m_BadgeStates = new List<bool>();
	private List<bool> m_EffectStates = new List<bool>();

	void OnEnable()
	{
		m_selectBadgeId = MyDanceGroupData.m_MyGroupInfo.m_nBadge;
		m_selectEffectId = MyDanceGroupData.m_MyGroupInfo.m_nEffect;
		m_nType = 1;
	}

	public void SetUnlockStates(List<bool> states)
	{
		if (m_nType == 2)
		{
			m_EffectStates = states;
		}
		else
		{
			m_BadgeStates = states;
		}
	}

	public void SelectBadge(ushort badgeId)
	{
		m_selectBadgeId = badgeId;
	}

	public void SelectEffect(ushort effectId)
	{
		m_selectEffectId = effectId;
	}

	/// <summary>
	/// True when the chosen badge and effect are both the group's own or unlocked.
	/// </summary>
	public bool CheckBadgeLockState()
	{
		return IsUnlocked(1, m_selectBadgeId) && IsUnlocked(2, m_selectEffectId);
	}

	public bool IsUnlocked(ushort type, ushort id)
	{
		ushort current = type == 2 ? MyDanceGroupData.m_MyGroupInfo.m_nEffect : MyDanceGroupData.m_MyGroupInfo.m_nBadge;
		List<bool> states = type == 2 ? m_EffectStates : m_BadgeStates;
		if (id == current || id == 0)
		{
			return true;
		}
		int index = id - 1;
		return index < states.Count && states[index];
	}

	void OnClickBadgeTab()
	{
		m_nType = 1;
	}

	void OnClickEffectTab()
	{
		m_nType = 2;
		NGUITools.FindInParents<MyDanceGroupUI_Control>(gameObject).RequestSelectDanceGroupTuanhui(2);
	}

	void OnClickCloseBtn()
	{
		gameObject.SetActive(false);
	}
}

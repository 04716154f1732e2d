using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Badge and effect chooser of the group: the badge and effect chosen and which of them the
/// group has unlocked (as the server's select reply lists them, by id order from 1).
/// </summary>
public class MyDanceGroupUI_ChangeTuanhui : MonoBehaviour
{
	public ushort m_selectBadgeId = 0;
	public ushort m_selectEffectId = 0;

	private List<bool> m_UnlockStates = new List<bool>();

	void OnEnable()
	{
		m_selectBadgeId = MyDanceGroupData.m_MyGroupInfo.m_nBadge;
		m_selectEffectId = MyDanceGroupData.m_MyGroupInfo.m_nEffect;
	}

	public void SetUnlockStates(List<bool> states)
	{
		m_UnlockStates = states;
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
		return IsUnlocked(m_selectBadgeId, MyDanceGroupData.m_MyGroupInfo.m_nBadge)
			&& IsUnlocked(m_selectEffectId, MyDanceGroupData.m_MyGroupInfo.m_nEffect);
	}

	private bool IsUnlocked(ushort id, ushort current)
	{
		if (id == current || id == 0)
		{
			return true;
		}
		int index = id - 1;
		return index < m_UnlockStates.Count && m_UnlockStates[index];
	}

	void OnClickCloseBtn()
	{
		gameObject.SetActive(false);
	}
}

using System.Collections.Generic;
using System.Text;
using UnityEngine;
using PrideLor.Client.Logic.ClothEffect;

/// <summary>
/// The combined cloth effect groups the worn clothes belong to (ClothEffect_GroupCtrl): one entry a
/// group, made from m_EntryPrefab as needed, reading "title complete/total" and then one line a
/// member cloth with its level, or nothing when no group is touched (m_EmptyTips).
/// </summary>
public class ClothEffect_GroupList : MonoBehaviour
{
	[SerializeField]
	private UIGrid m_Grid = null;
	[SerializeField]
	private UIDraggablePanel m_DraggablePanel = null;
	[SerializeField]
	private UILabel m_EntryPrefab = null;
	[SerializeField]
	private GameObject m_EmptyTips = null;

	private List<UILabel> m_Entries = new List<UILabel>();

	public void Init(List<ClothEffect_GroupUIInfo> groups)
	{
		int count = groups != null ? groups.Count : 0;
		for (int i = 0; i < count; i++)
		{
			UILabel entry = GetEntry(i);
			if (entry == null)
			{
				break;
			}
			entry.gameObject.SetActive(true);
			entry.text = GroupText(groups[i]);
		}
		for (int i = count; i < m_Entries.Count; i++)
		{
			m_Entries[i].gameObject.SetActive(false);
		}
		if (m_EmptyTips != null)
		{
			m_EmptyTips.SetActive(count == 0);
		}
		if (m_Grid != null)
		{
			m_Grid.Reposition();
		}
		if (m_DraggablePanel != null)
		{
			m_DraggablePanel.ResetPosition();
		}
	}

	private static string GroupText(ClothEffect_GroupUIInfo group)
	{
		StringBuilder text = new StringBuilder();
		text.Append(group.m_Title).Append(' ').Append(group.m_CompleteNum).Append('/').Append(group.m_TotalCount);
		foreach (ClothEffect_GroupItemUIInfo item in group.m_ListItemInfo)
		{
			text.Append('\n').Append(item.m_EffectName).Append(' ');
			text.Append(item.m_bEquip ? item.m_CurLevel : 0).Append('/').Append(item.m_MaxLevel);
		}
		return text.ToString();
	}

	private UILabel GetEntry(int index)
	{
		if (index < m_Entries.Count)
		{
			return m_Entries[index];
		}
		if (m_EntryPrefab == null)
		{
			return null;
		}
		GameObject go = Instantiate(m_EntryPrefab.gameObject) as GameObject;
		if (m_Grid != null)
		{
			go.transform.parent = m_Grid.transform;
		}
		go.transform.localScale = Vector3.one;
		UILabel entry = go.GetComponent<UILabel>();
		m_Entries.Add(entry);
		return entry;
	}
}

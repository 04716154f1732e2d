using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Network.DanceGroupCeremony;

/// <summary>
/// The entry ceremony in the hall (UI_DanceGroupCeremony, shown by MainLogic.SwitchToCeremonyInRoom):
/// the group's name and its rookies, each with its number and the praise it got
/// (DanceGroupCeremonyData.m_ListRookiePraiseInfos). The server ends the ceremony and sends everyone
/// back to the world.
/// </summary>
public class DanceGroupCeremonyUI_Control : UIWnd
{
	[SerializeField]
	private UILabel m_GroupName;
	[SerializeField]
	private UIGrid m_RookieGrid;
	[SerializeField]
	private GameObject m_ItemPreb;

	private List<GameObject> m_Items = new List<GameObject>();

	public override void OnShowWnd(WndData wndData)
	{
		m_ItemPreb.SetActive(false);
		m_GroupName.text = MyDanceGroupData.m_MyGroupInfo.m_strGroupName;
		// The old rows go at the frame's end; out of sight at once, so the new ones are the rows shown.
		for (int i = 0; i < m_Items.Count; i++)
		{
			m_Items[i].SetActive(false);
			Destroy(m_Items[i]);
		}
		m_Items.Clear();
		List<CeremonyRookieInfo> rookies = DanceGroupCeremonyData.m_ListRookiePraiseInfos;
		for (int i = 0; i < rookies.Count; i++)
		{
			GameObject item = NGUITools.AddChild(m_RookieGrid.gameObject, m_ItemPreb);
			item.name = "m_Rookie" + i;
			item.SetActive(true);
			item.transform.Find("m_RookieName").GetComponent<UILabel>().text = rookies[i].m_strRoleName;
			item.transform.Find("m_PraiseCount").GetComponent<UILabel>().text = rookies[i].m_nPraiseCount.ToString();
			m_Items.Add(item);
		}
		m_RookieGrid.repositionNow = true;
		base.OnShowWnd(wndData);
	}
}

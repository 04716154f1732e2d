using System.Collections.Generic;
using PrideLor.Client.Network.TimeEgg;
using UnityEngine;

/// <summary>
/// The role's time eggs on the world panel: one egg button (TimeEggBtn_Ctrl) per egg, each
/// counting down to its opening.
/// </summary>
public class TimeEggUI_EggList : MonoBehaviour
{
	[SerializeField]
	private UISimpleGrid m_Grid;
	[SerializeField]
	private GameObject m_EggPrefab;

	private List<TimeEggBtn_Ctrl> m_Eggs = new List<TimeEggBtn_Ctrl>();

	public void InitEggList(List<TimeEggInfo> eggList)
	{
		for (int i = 0; i < eggList.Count; i++)
		{
			TimeEggBtn_Ctrl egg;
			if (i < m_Eggs.Count)
			{
				egg = m_Eggs[i];
			}
			else
			{
				GameObject go = (GameObject)Instantiate(m_EggPrefab, m_EggPrefab.transform.position, m_EggPrefab.transform.rotation);
				m_Grid.AddItemToGrid(go);
				GlobalFunc.SetFont(go);
				egg = go.GetComponent<TimeEggBtn_Ctrl>();
				m_Eggs.Add(egg);
			}
			egg.gameObject.SetActive(true);
			egg.InitEggInfo(eggList[i]);
		}
		for (int i = eggList.Count; i < m_Eggs.Count; i++)
		{
			m_Eggs[i].gameObject.SetActive(false);
		}
	}
}

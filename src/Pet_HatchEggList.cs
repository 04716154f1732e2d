/*
 * Pages the bag's egg list into pooled egg icons. InitEggList and the scroll handlers set the
 * page, and RefreshCurrent restarts ShowPage, which fills the icons, hides the rest, applies the
 * selection again and asks the hatch controller to refresh its page display.
 */
using System.Collections;
using System.Collections.Generic;
using PrideLor.Client.Network.Item;
using UnityEngine;

/// <summary>
/// The eggs in the player's bag on the hatch window, a page of m_HatchCtrl.ItemCount at a time;
/// the scroll buttons page it. A tap on an egg goes to Pet_HatchCtrl.OnClick_ClickEggList.
/// </summary>
public class Pet_HatchEggList : MonoBehaviour
{
	[SerializeField]
	private Pet_HatchCtrl m_HatchCtrl;
	[SerializeField]
	private UISimpleGrid m_Grid;
	[SerializeField]
	private GameObject m_EggPrefab;

	private List<PetEggGlobItem> m_Eggs = new List<PetEggGlobItem>();
	private int m_nCurPage = 0;
	/// <summary>
	/// Holds a bag index, not a position on the page, so the mark follows the egg across pages; -1
	/// means none.
	/// </summary>
	private short m_nSelectIndex = -1;

	public int CurPage
	{
		get { return m_nCurPage; }
	}

	public void InitEggList()
	{
		m_nCurPage = 0;
		m_nSelectIndex = -1;
		RefreshCurrent();
	}

	public void RefreshCurrent()
	{
		// Stopping by name cancels a page that is still loading, so a quick second scroll cannot
		// leave two fills running at once.
		StopCoroutine("ShowPage");
		StartCoroutine("ShowPage");
	}

	/// <summary>
	/// Marks the egg whose bag index is `index`; -1 marks none.
	/// </summary>
	public void SelectItem(short index)
	{
		m_nSelectIndex = index;
		for (int i = 0; i < m_Eggs.Count; i++)
		{
			m_Eggs[i].SetSelected(m_Eggs[i].CurItemBase != null && m_Eggs[i].CurItemBase.m_nIndex == index);
		}
	}

	private IEnumerator ShowPage()
	{
		List<CItemBase> eggs = PetData.GetPetEggList();
		int perPage = Mathf.Max(1, m_HatchCtrl.ItemCount);
		// Rounds up: 13 eggs at 6 per page give 3 pages. A page past the end is pulled back to the
		// last one, and with no eggs the page is 0 and the count is 0.
		int maxPage = (eggs.Count + perPage - 1) / perPage;
		if (m_nCurPage >= maxPage)
		{
			m_nCurPage = Mathf.Max(0, maxPage - 1);
		}
		int start = m_nCurPage * perPage;
		int count = Mathf.Min(perPage, eggs.Count - start);
		for (int i = 0; i < count; i++)
		{
			PetEggGlobItem egg = GetEgg(i);
			IEnumerator itor = egg.InitEgg(eggs[start + i]);
			while (itor.MoveNext())
			{
				yield return null;
			}
		}
		for (int i = Mathf.Max(0, count); i < m_Eggs.Count; i++)
		{
			m_Eggs[i].gameObject.SetActive(false);
		}
		// Icons are reused for new eggs, so the selection mark is worked out again from the stored
		// bag index.
		SelectItem(m_nSelectIndex);
		m_HatchCtrl.RefreshPage();
	}

	private PetEggGlobItem GetEgg(int index)
	{
		if (index < m_Eggs.Count)
		{
			m_Eggs[index].gameObject.SetActive(true);
			return m_Eggs[index];
		}
		GameObject go = (GameObject)Instantiate(m_EggPrefab, m_EggPrefab.transform.position, m_EggPrefab.transform.rotation);
		go.SetActive(true);
		m_Grid.AddItemToGrid(go);
		GlobalFunc.SetFont(go);
		UIButtonMessage btn = go.AddComponent<UIButtonMessage>();
		btn.target = m_HatchCtrl.gameObject;
		btn.functionName = "OnClick_ClickEggList";
		PetEggGlobItem egg = go.GetComponent<PetEggGlobItem>();
		m_Eggs.Add(egg);
		return egg;
	}

	void OnClickScrollLeft()
	{
		if (m_nCurPage > 0)
		{
			m_nCurPage--;
			RefreshCurrent();
		}
	}

	void OnClickScrollRight()
	{
		if (m_nCurPage < m_HatchCtrl.MaxPage - 1)
		{
			m_nCurPage++;
			RefreshCurrent();
		}
	}
}

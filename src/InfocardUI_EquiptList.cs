/*
 * Keeps a reusable pool of equipment entries in a grid. InitEquiptItemList resets the occupied
 * count and hides the pool. It then claims one entry per item ID, reusing pooled entries before
 * instantiating m_Preb, and fills each entry in turn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InfocardUI_EquiptList : MonoBehaviour 
{
	[SerializeField]
	private InfocardUI_Control m_Control;
	[SerializeField]
	private UIPanel m_Panel;	
	[SerializeField]
	private UIDraggablePanel m_ParentPanel;
	[SerializeField]
	private UISimpleGrid m_EquiptGrid;
	[SerializeField]
	private Transform m_Dock;
	[SerializeField]
	private GameObject m_Preb;
	
	private List<InfocardUI_EquiptItem> m_EquiptList = new List<InfocardUI_EquiptItem>();

	private int mOccupyCount = 0;
	
	#region PublicMethod	

	public IEnumerator InitEquiptItemList(List<uint> equiptList)
	{
		// The count is reset first so HideAllEquiptItem hides the whole pool; the entries that are
		// needed are activated again as they are claimed.
		RecycleOccupyEquipt();
        HideAllEquiptItem();

        for (int i = 0; i < equiptList.Count; ++i)
		{
			InfocardUI_EquiptItem item = OccupyEquiptItem();
			if (item != null)
			{
				IEnumerator itor = item.SetEquiptItemInfo(equiptList[i]);
				while(itor.MoveNext()) yield return null;
			}
		}
	}
	
	#endregion 

	private void RecycleOccupyEquipt()
	{
		mOccupyCount = 0;
	}
	
	private void HideAllEquiptItem()
	{
		for (int i = mOccupyCount; i < m_EquiptList.Count; ++i)
		{
			m_EquiptList[i].gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Returns null and destroys the copy if the prefab has no InfocardUI_EquiptItem, so that ID is
	/// skipped. For example, a pool of 2 and a list of 3 reuse entries 0 and 1 and instantiate a
	/// third, which is added to the grid and wired to m_Control.
	/// </summary>
	private InfocardUI_EquiptItem OccupyEquiptItem()
	{
		InfocardUI_EquiptItem item = null;

		if (mOccupyCount < m_EquiptList.Count)
		{
			item = m_EquiptList[mOccupyCount];
			item.gameObject.SetActive(true);
			++mOccupyCount;
		}
		else
		{
			GameObject go = (GameObject)Object.Instantiate(m_Preb, m_Preb.transform.position, m_Preb.transform.rotation);
			if (go != null)
			{
				item = go.GetComponent<InfocardUI_EquiptItem>();
				if (item != null)
				{
					m_EquiptGrid.AddItemToGrid(go);
					item.m_EventReciv = m_Control;

					m_EquiptList.Add(item);
					++mOccupyCount;
					
					GlobalFunc.SetFont(item.gameObject);
				}
				else
				{
					Object.Destroy(go);
				}
			}
		}
		
		return item;
	}
	
	private void RefreshPanel(bool state)
	{
		m_Panel.enabled = state;
	}
}

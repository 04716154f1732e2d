/*
 * Pools skill item objects in m_ListSkillItems, with m_nOccupyCount marking how many at the front
 * are in use. InitSkillList resets that count and clears and hides every pooled item. It then
 * takes one item per skill, reusing pooled items before instantiating new ones into the grid, and
 * loads each item in turn before resetting the scroll position.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using PrideLor.Client.Network.Pet;

public class Pet_InfomationSkillList : MonoBehaviour
{
	#region VAR
	[SerializeField]
	private UIDraggablePanel	m_DragPanel;
	[SerializeField]
	private UISimpleGrid		m_SimpleGrid;
	[SerializeField]
	private GameObject			m_GoSkillPrefab;

	List<Pet_InfomationSkillItem> m_ListSkillItems = new List<Pet_InfomationSkillItem>();
	/// <summary>
	/// Items at indexes below this count are in use; the rest are hidden spares.
	/// </summary>
	int m_nOccupyCount = 0;
	#endregion


	#region init
	public IEnumerator InitSkillList(List<PetSkillInfo> skillList)
	{
		RecycleOccupyItem();
		HideAllItem();

		// skillList must not be null; an empty list leaves every item hidden.
		int length = skillList.Count;
		for(int i=0; i<length; i++)
		{
			Pet_InfomationSkillItem skillItem = OccupyItem();
			if(skillItem != null)
			{
				IEnumerator itor = skillItem.InitSkillItem(skillList[i]);
				while(itor.MoveNext())
				{
					yield return null;
				}
			}
		}
		// The scroll position is reset only after every item has loaded.
		m_DragPanel.ResetPosition();
	}
	
	public void ClearAllItem()
	{
		RecycleOccupyItem();
		HideAllItem();
	}


	private void RecycleOccupyItem()
	{
		m_nOccupyCount = 0;
	}
	
	private void HideAllItem()
	{
		// Starts at m_nOccupyCount, so right after RecycleOccupyItem it clears and hides the whole
		// pool.
		for(int i=m_nOccupyCount; i<m_ListSkillItems.Count; i++)
		{
			m_ListSkillItems[i].ClearSkillItem();
			m_ListSkillItems[i].gameObject.SetActive(false);
		}		
	}
	#endregion
	

	#region OccupyItem
	/// <summary>
	/// Reuses the next pooled item if there is one; otherwise it instantiates the prefab and adds
	/// it to both the grid and the pool. If the prefab lacks the item component, the copy is
	/// destroyed and null is returned, and InitSkillList skips that skill.
	/// </summary>
	private Pet_InfomationSkillItem OccupyItem()
	{
		Pet_InfomationSkillItem retItem = null;
		if(m_nOccupyCount < m_ListSkillItems.Count)
		{
			retItem = m_ListSkillItems[m_nOccupyCount];
			retItem.gameObject.SetActive(true);
			
			m_nOccupyCount ++;
		}
		else
		{
			GameObject tempGo = (GameObject)Instantiate(m_GoSkillPrefab, m_GoSkillPrefab.transform.position, m_GoSkillPrefab.transform.rotation);
			if(tempGo != null)
			{
				retItem = tempGo.GetComponent<Pet_InfomationSkillItem>();
				
				if(retItem != null)
				{					
					m_SimpleGrid.AddItemToGrid(tempGo);
					m_ListSkillItems.Add(retItem);
					
					m_nOccupyCount ++;

					GlobalFunc.SetFont(retItem.gameObject);
				}
				else
				{
					Destroy(tempGo);
				}
			}
		}

		return retItem;
	}
	#endregion
	

	#region ClickBtn
	private void OnClickLeftBtn()
	{
		// Sets the wheel factor to 1 before scrolling by a fixed 0.3 to the left; the right button
		// mirrors this.
		m_DragPanel.scrollWheelFactor = 1f;
		m_DragPanel.Scroll(-0.3f);
	}
	
	private void OnClickRightBtn()
	{
		m_DragPanel.scrollWheelFactor = 1f;
		m_DragPanel.Scroll(0.3f);
	}
	#endregion
	
}

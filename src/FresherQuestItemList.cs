/*
 * Builds and refreshes the scrolling list of fresher quest rows from FresherQuestData, reusing a
 * pool of instantiated rows. m_nOccupyCount counts the pooled rows in use. InitItemList resets
 * that count, hides every row, then reactivates or creates one row per quest in order, so quest i
 * sits in m_ItemList[i]. RefreshItemList updates the same rows in place after a reward is claimed.
 */
using UnityEngine;
using System.Collections.Generic;
using PrideLor.Client.Data.Quest;
using PrideLor.Client.Network.Quest;
using PrideLor.Client.Data.Tips;

public class FresherQuestItemList : MonoBehaviour 
{
	[SerializeField]
	private GameObject m_ItemPrefab;
	[SerializeField]
	private UISimpleGrid m_SelfGrid;
	[SerializeField]
	private UIFresherQuest_Ctrl m_FresherQuestUICtrl;
	[SerializeField]
	private UIPanel m_Panel;
	[SerializeField]
	private UIDraggablePanel m_DraggablePanel;
	
	private int m_nOccupyCount = 0;
	
	private List<FresherQuestItem> m_ItemList = new List<FresherQuestItem> ();

	/// <summary>
	/// Inits the item list.
	/// </summary>
	public void InitItemList ()
	{
		// Resetting the count first makes HideItem start at index 0, so every pooled row is hidden
		// before rows are occupied again.
		RecycleOccupyItem ();
		HideItem ();
		
		List<QuestItem> list = FresherQuestData.GetQuests();
		if (list.Count > 0) 
		{
			for (int i = 0; i < list.Count; i++) 
			{
				FresherQuestItem askCommonQuestItem = OccupyItem ();
				if (askCommonQuestItem != null) 
				{
					QuestItem questItem = list [i];
					
					CFresherQuestDoc questDoc = FresherQuestData.GetQuestDocByID (questItem.m_nQuestID);
					if (questDoc != null) 
					{
						askCommonQuestItem.Init (questItem);
						// For the current quest, a row whose checkbox is already checked gets
						// OnClickEvent called directly so the controller shows its details; the
						// checkbox is then set to checked.
						if (list [i].m_nQuestID == FresherQuestData.m_CurrentQuest)
						{
							if (m_ItemList[i].GetCheckBox().isChecked)
							{
								m_ItemList[i].OnClickEvent(true);
							}
							m_ItemList[i].GetCheckBox().CheckedInstantly = true;
						}
						
						// A quest is within time when its ID is at or below the current quest.
						// With current quest 3, IDs 1 to 3 give true and 4 gives false.
						bool validTime = FresherQuestData.GetQuests()[i].m_nQuestID <= FresherQuestData.m_CurrentQuest ? true : false;
						askCommonQuestItem.SetState((QuestState)questItem.m_nState,validTime);

						string strDay = SystemTips.GetTipsContent("SevenDay_Day", new string[]{string.Empty, questDoc.m_nDay.ToString()});
						askCommonQuestItem.SetTitle (strDay);
					}
				}
			}				
		}

        // Once the rows are laid out, the panel's spring is turned off, the panel is kept within
        // bounds and it is scrolled back to its start.
        m_DraggablePanel.DisableSpring();
        m_DraggablePanel.RestrictWithinBounds(true);
		m_DraggablePanel.ResetPosition ();
	}

	/// <summary>
	/// Pairs every pooled row, hidden ones included, with quest i by index and applies its state
	/// again. The checked row sends its selection again so the detail view shows the new state.
	/// </summary>
	public void RefreshItemList ()
	{
		for (int i = 0; i < m_ItemList.Count; i++)
		{
			m_ItemList[i].Init(FresherQuestData.GetQuests()[i]);

			CFresherQuestDoc questDoc = FresherQuestData.GetQuestDocByID (m_ItemList[i].GetQuestItem.m_nQuestID);
			if (questDoc != null) 
			{
				bool validTime = FresherQuestData.GetQuests()[i].m_nQuestID <= FresherQuestData.m_CurrentQuest ? true : false;
				m_ItemList[i].SetState((QuestState)FresherQuestData.GetQuests()[i].m_nState,validTime);
			}
			
			if (m_ItemList[i].GetCheckBox().isChecked)
			{
				m_ItemList[i].OnClickEvent(true);
			}
		}
	}

	/// <summary>
	/// Hides the item.
	/// </summary>
	private void HideItem ()
	{
		for (int i = m_nOccupyCount; i < m_ItemList.Count; i++) 
		{
			m_ItemList [i].gameObject.SetActive (false);
		}
	}
	
	/// <summary>
	/// Recycles the occupy item.
	/// </summary>
	private void RecycleOccupyItem ()
	{
		m_nOccupyCount = 0;
	}
	
	/// <summary>
	/// Occupies the item.
	/// </summary>
	/// <returns>The item.</returns>
	private FresherQuestItem OccupyItem () 
	{
		// Reuses the pooled row at the occupy count and activates it. Otherwise it instantiates a
		// row from the prefab, adds it to the grid and binds it to this list and the controller. A
		// copy without FresherQuestItem is destroyed and null is returned.
		FresherQuestItem item = null;
		if (m_nOccupyCount < m_ItemList.Count) 
		{
			item = m_ItemList [m_nOccupyCount];
			item.gameObject.SetActive (true);
			m_nOccupyCount++;
		} 
		else 
		{
			
			GameObject go = Instantiate(m_ItemPrefab, m_ItemPrefab.transform.position, m_ItemPrefab.transform.rotation) as GameObject;
			if (null != go) 
			{
				item = go.GetComponent<FresherQuestItem>();
				if(null != item)
				{
					m_SelfGrid.AddItemToGrid (go);
					m_ItemList.Add (item);
					item.SetRadioRoot(transform,m_FresherQuestUICtrl);
					
					m_nOccupyCount++;
					GlobalFunc.SetFont(item.gameObject);
				}
				else
				{
					Destroy(go);
				}
			}
		}
		return item;
	}
}

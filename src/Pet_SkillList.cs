/*
 * Keeps a pool of skill slot objects in a scrollable grid and fills them from a skill list. Slots
 * are reused from the front of the pool, and new ones are created from a prefab only when the pool
 * runs short. m_nOccupyCount marks how many pooled slots are in use; slots past it are cleared and
 * hidden. All slots share this transform as their radio group root. A click on a slot goes to the
 * training or the reset control, depending on the configured list type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Pet;

public class Pet_SkillList : MonoBehaviour
{
    enum SkillListType
    {
        SkillTraining,
        SkillReset,
    }

    [SerializeField] Pet_SkillTrainingControl m_SkillTraining;
    [SerializeField] Pet_SkillResetControl m_SkillReset;
    [SerializeField] UIDraggablePanel m_DragPanel;
    [SerializeField] UISimpleGrid m_SimpleGrid;
    [SerializeField] GameObject m_GoSkillPrefab;
    [SerializeField] SkillListType m_SkillListType;
    
    private List<Pet_SkillItem> m_ListSkillItems = new List<Pet_SkillItem>();
    /// <summary>
    /// Slots with an index below this count are in use; the rest of the pool is idle.
    /// </summary>
    private int m_nOccupyCount = 0;
    
    public IEnumerator InitSkillList(List<PetSkillInfo> skillList)
    {
        // Resetting the count before hiding makes HideAllItem clear and hide the whole pool, and
        // the loop then reactivates slots as it occupies them. For example, a pool of 2 with 4
        // skills reuses both and instantiates 2 more, leaving a pool of 4.
        RecycleOccupyItem();
        HideAllItem();

        for (int i = 0; i < skillList.Count; ++i)
        {
            Pet_SkillItem tempItem = OccupyItem();
            if (tempItem != null)
            {
                // Each slot finishes loading its icon before the next slot is filled.
                IEnumerator itor = tempItem.InitSkillItem(skillList[i], this);
                while (itor.MoveNext())
                {
                    yield return null;
                }

                if (tempItem.SkillCheckbox != null)
                {
                    // The radio root is cleared while the slot is unchecked and then set back to
                    // this transform, so every slot of this list belongs to one radio group.
                    tempItem.SkillCheckbox.radioButtonRoot = null;
                    tempItem.SkillCheckbox.CheckedInstantly = false;
                    tempItem.SkillCheckbox.radioButtonRoot = transform;
                }

                tempItem.SkillLock = false;
            }
        }

        // Resetting after all slots are filled starts the panel at its first item.
        m_DragPanel.ResetPosition();
    }

    /// <summary>
    /// Refreshs the skill info.
    /// </summary>
    public void RefreshSkillInfo(PetSkillInfo skillInfo)
    {
        // Every pooled slot receives the info, hidden ones included. A slot ignores it unless it
        // holds the same skill ID, and cleared slots hold none.
        for (int i = 0, iMax = m_ListSkillItems.Count; i < iMax; ++i)
        {
            Pet_SkillItem skillItem = m_ListSkillItems[i];
            if (skillItem != null)
            {
                skillItem.RefreshSkillInfo(skillInfo);
            }
            else
            {
                Debug.LogError("Pet_SkillList RefreshSkillInfo failed.Pet_SkillItem can not be null.");
            }
        }
    }

    /// <summary>
    /// Raises the click skill call back.
    /// </summary>
    public void OnClickSkillCallBack(Pet_SkillItem skillItem, PetSkillInfo skillInfo)
    {
        // The reset control also gets the slot and asks for the lock prompt; the training control
        // gets only the skill.
        if (m_SkillListType == SkillListType.SkillTraining)
        {
            if (m_SkillTraining != null) m_SkillTraining.ChooseSkill(skillInfo);
        }
        else if (m_SkillListType == SkillListType.SkillReset)
        {
            if (m_SkillReset != null) m_SkillReset.ChooseSkill(skillItem, skillInfo, true);
        }
    }

    /// <summary>
    /// Gets the first skill item.
    /// </summary>
    public Pet_SkillItem GetFirstSkillItem()
    {
        Pet_SkillItem result = null;

        // Reads pool slot 0, which is the first occupied slot once InitSkillList has filled at
        // least one. Returns null only when the pool is empty.
        if (m_ListSkillItems.Count > 0 && m_ListSkillItems[0] != null)
        {
            result = m_ListSkillItems[0];
        }

        return result;
    }

    /// <summary>
    /// Clears all item.
    /// </summary>
    public void ClearAllItem()
    {
        RecycleOccupyItem();
        HideAllItem();
    }

    //回收再利用的item
    private void RecycleOccupyItem()
    {
        m_nOccupyCount = 0;
    }

    //隐藏所有的item
    private void HideAllItem()
    {
        // Starts at m_nOccupyCount, so only idle slots are touched; callers reset the count first
        // to hide the whole pool.
        for (int i = m_nOccupyCount; i < m_ListSkillItems.Count; ++i)
        {
            m_ListSkillItems[i].ClearSkillItem();
            if (m_ListSkillItems[i].SkillCheckbox != null)
            {
                m_ListSkillItems[i].SkillCheckbox.radioButtonRoot = null;
                m_ListSkillItems[i].SkillCheckbox.CheckedInstantly = false;
                m_ListSkillItems[i].SkillCheckbox.radioButtonRoot = transform;
            }
            m_ListSkillItems[i].SkillLock = false;
            m_ListSkillItems[i].gameObject.SetActive(false);
        }
    }

    private Pet_SkillItem OccupyItem()
    {
        Pet_SkillItem result = null;

        if (m_nOccupyCount < m_ListSkillItems.Count)
        {
            result = m_ListSkillItems[m_nOccupyCount];
            result.gameObject.SetActive(true);
            m_nOccupyCount++;
        }
        else
        {
            // A new slot is created at the prefab's own position and rotation before the grid
            // takes it. It is kept and counted only if it carries a Pet_SkillItem. Otherwise the
            // object is destroyed and null is returned, which InitSkillList skips.
            GameObject goPerSkillItem = (GameObject)Instantiate(m_GoSkillPrefab, m_GoSkillPrefab.transform.position, m_GoSkillPrefab.transform.rotation);
            if (goPerSkillItem != null)
            {
                result = goPerSkillItem.GetComponent<Pet_SkillItem>();
                if (result != null)
                {
                    m_SimpleGrid.AddItemToGrid(goPerSkillItem);
                    m_ListSkillItems.Add(result);
                    m_nOccupyCount++;
                    GlobalFunc.SetFont(result.gameObject);
                }
                else
                {
                    Destroy(goPerSkillItem);
                }
            }
        }

        return result;
    }

    private void OnClickLeftBtn()
    {
        // NGUI scales the Scroll delta by scrollWheelFactor, so fixing the factor at 1 keeps each
        // button step at 0.3.
        m_DragPanel.scrollWheelFactor = 1.0f;
        m_DragPanel.Scroll(-0.3f);
    }

    private void OnClickRightBtn()
    {
        m_DragPanel.scrollWheelFactor = 1.0f;
        m_DragPanel.Scroll(0.3f);
    }
}

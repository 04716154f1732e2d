/*
 * Lists first recharge rewards in a grid, reusing pooled item views cloned from a prefab.
 * InitRewardItemList frees the pool and hides every view. It then takes one view per reward in
 * order, loading each to completion before the next, and resets the scroll position at the end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PrideLor.Client.Network;


public class FirstReChargeUI_ItemList : MonoBehaviour
{
    #region public varables

    [SerializeField]
    private UIDraggablePanel m_ParentPanel = null;
    [SerializeField]
    private UISimpleGrid m_SimpleGrid = null;
    /// <summary>
    /// Offset passed to the grid along with each newly created view.
    /// </summary>
    [SerializeField]
    private Vector3 m_VectOffset;
    [SerializeField]
    private GameObject m_GoPrefab = null;


    //显示个数
    private int m_nOccupyCount = 0;

    private List<FirstReChargeUI_Item> m_ListRewardItem = new List<FirstReChargeUI_Item>();
    #endregion


    #region OpcRewardItemd functions

    public IEnumerator InitRewardItemList(List<RewardItemElem> rewardList)
    {
        RecycleOccupyItem();
        // Hides the whole pool, because the count was just reset to zero; views taken below become
        // active again.
        HideAllItem();

        for (int i = 0; i < rewardList.Count; ++i)
        {
            FirstReChargeUI_Item tempItem = OccupyItem();
            if (tempItem != null)
            {
                IEnumerator itor = tempItem.InitRewardItem(rewardList[i]);
                while (itor.MoveNext()) { yield return null; }
            }
        }

        m_ParentPanel.ResetPosition();
    }

    void RecycleOccupyItem()
    {
        m_nOccupyCount = 0;
    }

    void HideAllItem()
    {
        for (int i = m_nOccupyCount; i < m_ListRewardItem.Count; ++i)
        {
            m_ListRewardItem[i].gameObject.SetActive(false);
        }
    }

    FirstReChargeUI_Item OccupyItem()
    {
        FirstReChargeUI_Item result = null;
        // Reuses the next pooled view, or else clones the prefab into the grid and pool; for
        // example, 3 pooled views and 4 rewards create one new view.
        if (m_nOccupyCount < m_ListRewardItem.Count)
        {
            result = m_ListRewardItem[m_nOccupyCount];
            result.gameObject.SetActive(true);
            ++m_nOccupyCount;
        }
        else
        {
            GameObject go = (GameObject)Instantiate(m_GoPrefab, m_GoPrefab.transform.position, m_GoPrefab.transform.rotation);
            if (go != null)
            {
                result = go.GetComponent<FirstReChargeUI_Item>();
                if (result != null)
                {
                    m_SimpleGrid.AddItemToGrid(go,m_VectOffset);
                    m_ListRewardItem.Add(result);
                    ++m_nOccupyCount;
                    GlobalFunc.SetFont(result.gameObject);
                }
                else
                {
                    // A clone without FirstReChargeUI_Item is destroyed and null is returned,
                    // leaving the count unchanged; the caller skips it.
                    Destroy(go);
                }
            }
        }
        return result;
    }
    #endregion
}

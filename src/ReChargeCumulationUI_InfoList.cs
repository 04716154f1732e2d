/*
 * Fills a draggable grid with the reward slots for one tier, reusing GlobUI_GoodsItem instances
 * from a pool that only grows. InitItemList resets the pool cursor m_OccupyCount, hides every
 * pooled slot, then claims slots in order through OccupyItem: one per non-null reward item, then
 * one for money and one for bound coin when those are non-zero. OccupyItem reactivates the next
 * pooled slot, or instantiates m_ItemPrefab into the UISimpleGrid once the pool is used up.
 */
using System.Collections;
using System.Collections.Generic;
using PrideLor.Client.Network;
using UnityEngine;
public class ReChargeCumulationUI_InfoList : MonoBehaviour
{   
    #region ----成员变量书写
    /// <summary>
    /// 已经做好的预设
    /// </summary>
    [SerializeField]
    private GameObject m_ItemPrefab;
    /// <summary>
    /// 所有物品用来包裹的板
    /// </summary>
    [SerializeField]
    private UIDraggablePanel m_ParentPanel;
    
    /// <summary>
    /// 已占用的物品数量
    /// </summary>
    private int m_OccupyCount;
    /// <summary>
    /// 生成的物品对象绑定的GlobUI_GoodsItem组件
    /// </summary>
    private List<GlobUI_GoodsItem> m_ItemList= new List<GlobUI_GoodsItem>();
    #endregion
    #region ----为了方便逻辑增加的方法
    /// <summary>
    /// 初始化物品列表
    /// </summary>
    /// <param name="itemList">物品列表</param>
    /// <param name="money">奖励的金币数</param>
    /// <param name="bindMCoin">奖励的绑定米币数</param>
    /// <returns></returns>
    public IEnumerator InitItemList(List<RewardItemElem> itemList, int money, int bindMCoin)
    {
        // The cursor reset must come before HideAllItem, whose loop starts at m_OccupyCount, so
        // with the cursor at 0 every pooled slot is hidden. For example, with a pool of 5, a tier
        // with 2 items and money 100 reuses slots 0–2 and leaves slots 3–4 hidden.
        RecycleOccupyItem();
        HideAllItem();
        if (itemList != null)
        {
            RewardItemElem elem = null;
            for (int i = 0; i < itemList.Count; i++)
            {
                elem = itemList[i];
                if (elem != null)
                {
                    GlobUI_GoodsItem item = OccupyItem();
                    if (item != null)
                    {
                        // Each item's set-up runs inside this coroutine one frame per step, so the
                        // items are filled in list order.
                        IEnumerator itor = item.InitGlobItem(elem.m_nItemID, elem.m_nCount, elem.m_nMatune);
                        while (itor.MoveNext())
                        {
                            yield return null;
                        }
                    }
                    else
                    {
                        Debug.LogError("InfoList in ReChargeCumulation, InitItemList, OccupyItem fail, please check method OccupyItem()");
                    }
                }
                else
                {
                    Debug.LogError("InfoList in ReChargeCumulation, InitItemList, elem in itemList can not be not, please check index:" + i); ;
                }
            }

        }
        // Money and bound coin get their slots after all the items, and only when non-zero.
        if (money != 0)
        {
            GlobUI_GoodsItem item = OccupyItem();
            if (item != null)
            {
                item.InitMoney(money);
            }
            else
            {
                Debug.LogError("InfoList in ReChargeCumulation, InitItemList, OccupyItem fail, please check method OccupyItem()");
            }
        }
        if (bindMCoin != 0)
        {
            GlobUI_GoodsItem item = OccupyItem();
            if (item != null)
            {
                item.InitMbindcoin(bindMCoin);
            }
            else
            {
                Debug.LogError("InfoList in ReChargeCumulation, InitItemList, OccupyItem fail, please check method OccupyItem()");
            }
        }
        // Resets the panel's scroll position after the grid is refilled.
        m_ParentPanel.ResetPosition();
    }
    /// <summary>
    /// 回收节点个数
    /// </summary>
    private void RecycleOccupyItem()
    {
        m_OccupyCount = 0;
    }
    /// <summary>
    /// 隐藏所有物品
    /// </summary>
    private void HideAllItem()
    {
        GlobUI_GoodsItem item = null;
        // The loop starts at the cursor, so only slots not yet claimed in the current pass are
        // hidden.
        for (int i = m_OccupyCount; i < m_ItemList.Count; i++)
        {
            item = m_ItemList[i];
            if (item != null)
            {
                item.gameObject.SetActive(false);
            }
            else
            {
                Debug.LogError("InfoList in ReChargeCumulation, HideAllItem, item in m_ItemList can not be null, please check index:" + i);
            }
        }
    }
    /// <summary>
    /// 占用下一个物品，不够用时添加物品
    /// </summary>
    /// <returns></returns>
    private GlobUI_GoodsItem OccupyItem()
    {
        GlobUI_GoodsItem item = null;
        // A pooled slot is reused and the cursor advances even if that entry is null, which keeps
        // the cursor aligned with the list indices.
        if (m_OccupyCount < m_ItemList.Count)
        {
            item = m_ItemList[m_OccupyCount];
            if (item != null)
            {
                item.gameObject.SetActive(true);
            }else
            {
                Debug.LogError("InfoList in ReChargeCumulation, OccupyItem, item in m_ItemList can not be null, please check index:" + m_OccupyCount);
            }
            m_OccupyCount++;
        }else
        {
            // When the pool is used up, a new copy of the prefab is created at the prefab's own
            // position and rotation.
            GameObject itemObj = (GameObject)Instantiate(m_ItemPrefab,m_ItemPrefab.transform.position,m_ItemPrefab.transform.rotation);
            
            if (itemObj != null)
            {
                item = itemObj.GetComponent<GlobUI_GoodsItem>();
                if (item != null)
                {
                    // Only copies that carry GlobUI_GoodsItem join the grid and the pool.
                    // Otherwise the copy is destroyed, the cursor stays where it is and null is
                    // returned, which the caller logs.
                    gameObject.GetComponent<UISimpleGrid>().AddItemToGrid(itemObj);
                    m_ItemList.Add(item);      
                    m_OccupyCount ++;
                    GlobalFunc.SetFont(item.gameObject);
                }
                else
                {
                    Destroy(itemObj);
                }
            }
        }
        return item;
    }
    #endregion
}

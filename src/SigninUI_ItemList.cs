/*
 * Keeps a pool of day cells under a grid and fills it from the award and state lists. m_DayItems
 * holds every cell created so far, and mOccupyCount counts the cells in use from the front.
 * RecycleOccupyItem sets that count to zero and HideAllItem hides every cell from the count
 * onward, so calling them in that order hides the whole pool. InitItemList then claims cells in
 * order through OccupyItem, fills each cell's goods display and hands the cell its day data.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PrideLor.Client.Network;
using PrideLor.Client.Network.SignIn;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Data.Item;

public class SigninUI_ItemList : MonoBehaviour
{
    [SerializeField]
    SigninUI_Control m_UIControl;

    [SerializeField]
    UISimpleGrid m_ItemsGrid;

    [SerializeField]
    GameObject m_Preb;

    List<SigninUI_DayItem> m_DayItems = new List<SigninUI_DayItem>();

    int mOccupyCount = 0;

    /// <summary>
    /// Returns an enumerator for the caller to step; clothing and prop setup is itself stepped
    /// here, one yield per step.
    /// </summary>
    public IEnumerator InitItemList(List<SigninParam> dailyAward, List<SigninState> dailyState)
    {
        RecycleOccupyItem();

        HideAllItem();
        SigninParam param = null;
        IEnumerator itor = null;
        SigninRewardType type = SigninRewardType.None;
        SigninState state = SigninState.None;
        for(int i = 0; i < dailyAward.Count; i++)
        {
            param = dailyAward[i];
           
            // An award that is null or has no item is logged and skipped without claiming a cell.
            if (param != null && param.m_Item != null)
            {
               type = SigninUI_DayItem.GetRewardType(param);
               // If dailyState is shorter than dailyAward, state keeps the previous award's value,
               // or None for the first award.
               if (i < dailyState.Count)
               {
                   state = dailyState[i];
               }
               else
               {
                    Debug.LogError("Index of Signin Daily State is out of Range, Index : " + i + ", Count : " + dailyState.Count);
               }

               GlobUI_GoodsItem item = OccupyItem();
               if (type == SigninRewardType.Cloth)
               {
                   itor = item.InitGlobItem(param.m_Item.m_nItemID, param.m_Item.m_nCount, param.m_Item.m_nMatune);
                   while (itor.MoveNext())
                   {
                       yield return null;
                   }
               }
               else if (type == SigninRewardType.Prop)
               {
                    itor = item.InitGlobItem(param.m_Item.m_nItemID, param.m_Item.m_nCount, param.m_Item.m_nMatune);
                   while (itor.MoveNext())
                   {
                       yield return null;
                   }
               }
               else if (type == SigninRewardType.Money)
               {
                   // Currency cells are filled at once, with no yield.
                   item.InitMoney((int) param.m_nMoney);
               }
               else if (type == SigninRewardType.BindCoin)
               {
                   item.InitMbindcoin((int) param.m_nBindCoin);
               }
               else if (type == SigninRewardType.None)
               {
                   Debug.LogError("ID;" + i + ",reward is empty, please check server.");
               }
               else if (type == SigninRewardType.Error)
               {
                   Debug.LogError("ID;" + i + ",reward type more than one kind, please check server.");
               }
               else
               {
                   Debug.LogError("ID;" + i + ",reward type is error, please check server.");
               }

               // The day component on the same object gets the award's list index i, which
               // RequestSign later uses to index the SigninData lists.
               SigninUI_DayItem dayItem = item.gameObject.GetComponent<SigninUI_DayItem>();
                if (dayItem != null)
                {
                    dayItem.InitItem(i,state, param,m_UIControl);
                }
            }
            else
            {
                Debug.LogError("Award is null, please check Sign ID" + i);
            }
        }
    }

    public void UpdateItemById(int itemId, SigninState state)
    {
        // Rejects negative and too-large ids with a log instead of an exception.
        if (itemId < m_DayItems.Count && itemId >= 0)
        {
            m_DayItems[itemId].UpdateTags(state);
        }
        else
        {
            Debug.LogError("Index of Signin Item is out of range. Id:" + itemId + ", Count:" + m_DayItems.Count);
        }
    }

    public void DestroyAllItem()
    {
        RecycleOccupyItem();
        HideAllItem();
    }

    void RecycleOccupyItem()
    {
        mOccupyCount = 0;
    }

    void HideAllItem()
    {
        // Starts at mOccupyCount, so cells already claimed stay visible.
        for (int i = mOccupyCount; i < m_DayItems.Count; i++)
        {
            m_DayItems[i].gameObject.SetActive(false);
        }
    }

    GlobUI_GoodsItem OccupyItem()
    {
        GlobUI_GoodsItem retInfo = null;
        SigninUI_DayItem itemRet = null;

        if (mOccupyCount < m_DayItems.Count)
        {
            // Reuse path: the next hidden cell is shown and counted.
            itemRet = m_DayItems[mOccupyCount];
            retInfo = itemRet.gameObject.GetComponent<GlobUI_GoodsItem>();

            itemRet.gameObject.SetActive(true);
            ++mOccupyCount;
        }
        else
        {
            // New cells copy the prefab's position and rotation, join the grid and the pool, and
            // get the font applied; a cell without a GlobUI_GoodsItem is destroyed, is not
            // counted, and null is returned.
            GameObject newItem = (GameObject)GameObject.Instantiate(m_Preb, m_Preb.transform.position, m_Preb.transform.rotation);
            if (newItem != null)
            {
                itemRet = newItem.GetComponent<SigninUI_DayItem>();
                retInfo = itemRet.gameObject.GetComponent<GlobUI_GoodsItem>();
                if (retInfo != null)
                {
                    newItem.SetActive(true);
                    m_ItemsGrid.AddItemToGrid(newItem);
                    m_DayItems.Add(itemRet);
                    ++mOccupyCount;

                    GlobalFunc.SetFont(retInfo.gameObject);
                }
                else
                {
                    GameObject.Destroy(newItem);
                }
            }
        }

        return retInfo;
    }
}

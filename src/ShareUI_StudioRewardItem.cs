/*
 * One reward tier row in the studio share panel. SetRewardLevItem fills the tier label and counts
 * the icons the tier will show: its items plus one per money kind. It turns that count into grid
 * lines and a vertical offset, reports the offset to ShareUI_StudioRewordControl, and then builds
 * the icons. Icons are GlobUI_GoodsItem objects pooled in m_ItemList. Each build resets the occupy
 * counter, hands out pooled items in order and instantiates new ones from m_ItemPrefab when the
 * pool runs out. The work runs as coroutines that yield while item icons load.
 */
using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Common;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Activity;

public class ShareUI_StudioRewardItem : MonoBehaviour
{
    [SerializeField]
    UILabel m_RewardTarget;

    [SerializeField]
    Color32 m_BtnColor;

    [SerializeField]
    UISimpleGrid m_RewardsGrid;

    [SerializeField]
    GameObject m_ItemPrefab;
    [SerializeField]
    UISprite m_BackGround;
   
    ShareUI_StudioRewordControl m_Control;
    /// <summary>
    /// Number of pooled icons handed out in the current build; entries at or beyond this index are
    /// spare and hidden.
    /// </summary>
    int mOccupyCount;
    List<GlobUI_GoodsItem> m_ItemList = new List<GlobUI_GoodsItem>();
    [SerializeField]
    int m_OffectY = 80;

    public System.Collections.IEnumerator SetRewardLevItem(RewardItemStudio info,ShareUI_StudioRewordControl control)
    {
        m_Control = control;
        // When the description is empty, the background is hidden once and the grid moves up by
        // the background's y scale; the enabled check stops a reused row from moving twice.
        if (info.m_nRewardDescription != string.Empty || info.m_nRewardDescription.Length>1)
        {
            m_RewardTarget.text = info.m_nRewardDescription;
        }
        else if (m_BackGround.enabled)
        {
            m_RewardTarget.text = info.m_nRewardDescription;
            m_BackGround.enabled = false;
            m_RewardsGrid.transform.localPosition = new Vector3(m_RewardsGrid.transform.localPosition.x, m_RewardsGrid.transform.localPosition.y + m_BackGround.transform.localScale.y, m_RewardsGrid.transform.localPosition.z);
        }

        m_RewardTarget.text = info.m_nRewardDescription;
        int itemCount = GetRewardItemCount(info.m_ListStudioReward);
        // Ceiling division: 7 icons with MaxPerLine 3 give 2 and then 3 lines, so the offset is 3
        // × CellHeight × 0.8 + 80. MaxPerLine must not be zero.
        int line = itemCount / m_RewardsGrid.MaxPerLine;
        if (itemCount % m_RewardsGrid.MaxPerLine != 0)
        {
            line++;
        }
        Vector3 offset = new Vector3(0, line * m_RewardsGrid.CellHeight * 0.8f,0);
        offset.y += m_OffectY;
        // The control lowers its next-row position by offset.y, so the following tier is placed
        // below this one.
        m_Control.SetStudioRewardPos(offset);
        System.Collections.IEnumerator itor = InitItemList(info.m_ListStudioReward);
        while (itor.MoveNext())
        {
            yield return null;
        }
        
    }

    /// <summary>
    /// Counts every reward item, plus one icon for money above 0 and one for bind money above 0; an
    /// empty list gives 0 lines.
    /// </summary>
    int GetRewardItemCount(List<RewardItemAndMoney> rewardList)
    {
        int itemCount = 0;
        for (int i = 0; i < rewardList.Count; i++)
        {
            itemCount += rewardList[i].m_ListRewardItems.Count;
            if (rewardList[i].m_nMoney > 0)
            {
                itemCount++;
            }
            if (rewardList[i].m_nBindMoney > 0)
            {
                itemCount++;
            }
        }
        return itemCount;
    }

    System.Collections.IEnumerator InitItemList(List<RewardItemAndMoney> rewardList)
    {
        RecycleOccupyItem();
        // Must follow RecycleOccupyItem: with the counter at 0, every pooled icon is hidden, and
        // OccupyItem then reactivates only those it hands out.
        HideAllItem();
        for (int i = 0; i < rewardList.Count; i++)
        {
            for (int j = 0; j < rewardList[i].m_ListRewardItems.Count; j++)
            {
                GlobUI_GoodsItem item = OccupyItem();
                if (item != null)
                {
                    System.Collections.IEnumerator itor = item.InitGlobItem(rewardList[i].m_ListRewardItems[j].m_nItemID, rewardList[i].m_ListRewardItems[j].m_nCount, rewardList[i].m_ListRewardItems[j].m_nMatune);
                    while (itor.MoveNext())
                    {
                        yield return null;
                    }
                    // A reward type above 0 marks the icon as a VIP reward; otherwise the flag is
                    // cleared, because a pooled icon may still hold the flag from an earlier
                    // build.
                    if (rewardList[i].m_nRewardType > 0)
                    {
                        item.IsVipReward = true;
                    }
                    else
                    {
                        item.IsVipReward = false;
                    }
                }
            }
            if (rewardList[i].m_nMoney > 0)
            {
                GlobUI_GoodsItem item = OccupyItem();
                if (item != null)
                {
                    item.InitMoney(rewardList[i].m_nMoney);
                    if (rewardList[i].m_nRewardType > 0)
                    {
                        item.IsVipReward = true;
                    }
                    else
                    {
                        item.IsVipReward = false;
                    }
                }
            }

            if (rewardList[i].m_nBindMoney != 0)
            {
                GlobUI_GoodsItem item = OccupyItem();
                if (item != null)
                {
                    item.InitMbindcoin(rewardList[i].m_nBindMoney);
                    if (rewardList[i].m_nRewardType > 0)
                    {
                        item.IsVipReward = true;
                    }
                    else
                    {
                        item.IsVipReward = false;
                    }
                }
            }
        }
    }

    void RecycleOccupyItem()
    {        
        mOccupyCount = 0;
    }

    void HideAllItem()
    {
        for (int i = mOccupyCount; i < m_ItemList.Count; i++)
        {
            m_ItemList[i].gameObject.SetActive(false);
        }        
    }

    /// <summary>
    /// Reuses the next pooled icon, or instantiates one from the prefab. If the prefab has no
    /// GlobUI_GoodsItem, the new object is destroyed and null is returned, and callers skip that
    /// slot.
    /// </summary>
    GlobUI_GoodsItem OccupyItem()
    {
        GlobUI_GoodsItem item = null;
        if (mOccupyCount < m_ItemList.Count)
        {
            item = m_ItemList[mOccupyCount];
            item.gameObject.SetActive(true);
            mOccupyCount++;
        }
        else
        {
            GameObject newItem = Instantiate(m_ItemPrefab, m_ItemPrefab.transform.position, m_ItemPrefab.transform.rotation) as GameObject;
            if (newItem != null)
            {
                item = newItem.GetComponent<GlobUI_GoodsItem>();
                if (item != null)
                {
                    m_RewardsGrid.AddItemToGrid(newItem);
                    m_ItemList.Add(item);
                    mOccupyCount++;
                    // Only newly created icons are added to the grid and given the global font;
                    // reused icons already have both.
                    GlobalFunc.SetFont(item.gameObject);
                }
                else
                {
                    Destroy(newItem);
                }
            }
        }
       
        return item;
    }
}

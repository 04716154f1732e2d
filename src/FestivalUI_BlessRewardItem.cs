/*
 * Fills one reward tier row with its target text, a claim button state and a pooled grid of reward
 * goods. SetRewardItem chooses the button state from the claimed flag and the player's blessed
 * count. It reports the row's height to the parent list through SetChargeRewardPos, then runs
 * InitItemList, which yields a frame for each step of each goods item's setup. The claim button
 * sends this tier's m_Index through the parent to the festival control.
 */
using System.Collections;
using System.Collections.Generic;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Activity;
using UnityEngine;

public class FestivalUI_BlessRewardItem : MonoBehaviour
{
    [SerializeField]
    private UILabel m_RewardTarget;
    [SerializeField]
    private UIImageButton m_GetRewardBtn;
    [SerializeField]
    private UILabel m_BtnWord;

    [SerializeField]
    private UISimpleGrid m_RewardsGrid;
    [SerializeField]
    private GameObject m_ItemPrefab;

    private FestivalUI_BlessReward m_Control;
    private FestivalBlessGiftItem m_info;

    private List<GlobUI_GoodsItem> m_ItemList = new List<GlobUI_GoodsItem>(); 
    private int mOccupyCount = 0;

    public IEnumerator SetRewardItem(FestivalBlessGiftItem info, FestivalUI_BlessReward control)
    {
        m_Control = control;
        m_info = info;

        m_RewardTarget.text = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("Festival_BlessReward",
           new string[] { null, info.m_Index.ToString(), info.m_BeBlessed.ToString() });

        // A claimed tier shows the already-got text with a disabled button. Otherwise the button
        // is enabled only when the overall blessed count has reached this tier's m_BeBlessed, and
        // both unclaimed cases show the get-reward text.
        if (info.m_AlreadyGet)
        {
            m_GetRewardBtn.isEnabled = false;
            m_BtnWord.text = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("ChargeReward_AlreadyGet");
        }
        else if (AllActivityData.m_BlessInfo.m_BeBlessed >= info.m_BeBlessed)
        {
            m_GetRewardBtn.isEnabled = true;
            m_BtnWord.text = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("ChargeReward_GetReward");
        }
        else
        {
            m_GetRewardBtn.isEnabled = false;
            m_BtnWord.text = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("ChargeReward_GetReward");
        }

        // Counts the goods cells, adding one for the money cell, then rounds the rows up. For
        // example, 4 gifts plus money with MaxPerLine 4 gives 5 cells and 2 rows, and with
        // CellHeight 100 the offset is 2*100*0.8+80 = 240.
        int itemCount = info.m_GiftList.Count;
        if (info.m_Money > 0)
        {
            itemCount += 1;
        }
        int line = itemCount / m_RewardsGrid.MaxPerLine;
        if (itemCount % m_RewardsGrid.MaxPerLine != 0) { line += 1; }
        Vector3 offset = new Vector3(0, line * m_RewardsGrid.CellHeight * 0.8f, 0);
        offset.y += 80f;
        // Called before the goods are built; the parent has already placed this row and uses the
        // offset to place the next one.
        m_Control.SetChargeRewardPos(offset);

        IEnumerator itor = InitItemList(info.m_GiftList, info.m_Money);
        while (itor.MoveNext())
        {
            yield return null;
        }
    }

    private IEnumerator InitItemList(List<PrideLor.Client.Network.RewardItemElem> itemList, int money)
    {
        // Resetting the count before hiding hides every pooled cell, and only the cells taken
        // again below are shown.
        RecycleOccupyItem();
        HideAllItem();

        for (int i = 0; i < itemList.Count; i++)
        {
            GlobUI_GoodsItem item = OccupyItem();
            if (item != null)
            {
                IEnumerator itor = item.InitGlobItem(itemList[i].m_nItemID, itemList[i].m_nCount, itemList[i].m_nMatune);
                while (itor.MoveNext())
                {
                    yield return null;
                }
            }
        }

        // The money cell goes after every gift cell and, unlike the gifts, is set up without
        // yielding.
        if (money != 0)
        {
            GlobUI_GoodsItem item = OccupyItem();
            if (item != null)
            {
                item.InitMoney(money);
            }
        }
    }

    private void RecycleOccupyItem()
    {
        mOccupyCount = 0;
    }
    private void HideAllItem()
    {
        for (int i = mOccupyCount; i < m_ItemList.Count; ++i)
        {
            m_ItemList[i].gameObject.SetActive(false);
        }
    }

    private GlobUI_GoodsItem OccupyItem()
    {
        GlobUI_GoodsItem item = null;

        if (mOccupyCount < m_ItemList.Count)
        {
            item = m_ItemList[mOccupyCount];
            item.gameObject.SetActive(true);

            ++mOccupyCount;
        }
        else
        {
            GameObject prefab = (GameObject)GameObject.Instantiate(
                            m_ItemPrefab, m_ItemPrefab.transform.position, m_ItemPrefab.transform.rotation);
            if (prefab != null)
            {
                item = prefab.GetComponent<GlobUI_GoodsItem>();
                if (item != null)
                {
                    m_RewardsGrid.AddItemToGrid(prefab);
                    m_ItemList.Add(item);
                    ++mOccupyCount;

                    GlobalFunc.SetFont(item.gameObject);
                }
                else
                {
                    GameObject.Destroy(prefab);
                }
            }
        }
        return item;
    }

    void OnClickGetBtn()
    {
        m_Control.ClickGetReward(m_info.m_Index);
    }
}

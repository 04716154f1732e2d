/*
 * Builds the page for one VIP level: a daily-reward text with its item grid, a numbered privilege
 * list, and a grid of reward items plus money. It then stacks these areas vertically from the
 * measured heights of their labels. The builders are iterators that drive nested iterators with
 * MoveNext and yield null per step, so an outer coroutine spreads item setup over frames, and any
 * value an inner step yields is dropped. Daily-reward items are created fresh on every build and
 * cleared through the daily grid, while reward items are pooled in m_ItemList and reused through
 * mOccupyCount.
 */
using System;
using System.Collections;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network;
using PrideLor.Client.Network.VIP;

public class VIPUI_InfoItem : MonoBehaviour
{
    #region 成员数据
    [SerializeField] GameObject m_RewardArea = null;
    [SerializeField] UILabel m_lblPrivilegeTitle = null;
    [SerializeField] UILabel m_lblPrivilege = null;
    [SerializeField] UISimpleGrid m_RewardsGrid = null;
    [SerializeField] GameObject m_ItemPrefab = null;
    [SerializeField] Transform m_PrivilegeArea = null;
    [SerializeField] Transform m_DailyReward = null;
    [SerializeField] UILabel m_DailyRewardTitle = null;
    [SerializeField] UILabel m_DailyRewardContent = null;
    [SerializeField] UISimpleGrid m_DailyRewardGrid = null;
    [SerializeField] float m_SpaceHeight = 10f;
    [SerializeField] Vector3 m_DailyGridOffset = new Vector3(0, -75);
    private List<GlobUI_GoodsItem> m_ItemList = new List<GlobUI_GoodsItem>();
    /// <summary>
    /// Number of pooled reward items handed out in the current build; items at or above this index
    /// are spare.
    /// </summary>
    private int mOccupyCount = 0;
    #endregion

    public IEnumerator InitVipPrivilegeInfo(CVIPPrivilegeInfo info)
    {
        // The daily grid is emptied first because SetVipDailyReward creates new items on every
        // call and never reuses them.
        ClearData();
        if (info != null)
        {
            // The daily reward runs before the privilege list, and positioning runs last because
            // SetRewardYPosition measures the label texts that both builders set.
            IEnumerator itor = SetVipDailyReward(info);
            while (itor.MoveNext())
                yield return null;

            itor = SetVIPPrivilegeInfo(info);
            while (itor.MoveNext())
                yield return null;

            // With no daily reward list, the areas keep their previous positions.
            if(info.m_DailyRewards != null)
                SetRewardYPosition(info.m_DailyRewards.Count);
        }
        else
        {
            Debug.LogError("function InitVipPrivilegeInfo's parameter is null.");
        }
    }

    public void ClearData()
    {
        if (m_DailyRewardGrid != null)
            m_DailyRewardGrid.DestoryItems();
    }

    IEnumerator SetVIPPrivilegeInfo(CVIPPrivilegeInfo info)
    {
        m_lblPrivilegeTitle.text = SystemTips.GetTipsContent("VIP_Privilege_Title", String.Empty, info.m_nLevel.ToString());
        string strDetail = String.Empty;
        string strTemp = String.Empty;
        // nIndex numbers the privilege lines in order. Example: with the speaker effect on and no
        // exp bonus, the VIP symbol line is 1, the speaker effect is 2 and the name colour is 3,
        // since the symbol and name-colour lines are always added.
        int nIndex = 1;
        strTemp = SystemTips.GetTipsContent("VIP_Symbol", String.Empty, info.m_nLevel.ToString());
        strDetail += SystemTips.GetTipsContent("VIP_Privilege", String.Empty, nIndex.ToString(), strTemp);
        strDetail += "\n";
        if (info.m_bSpeakerFontEffe)
        {
            nIndex++;
            strTemp = SystemTips.GetTipsContent("VIP_Speaker_Effect");
            strDetail += SystemTips.GetTipsContent("VIP_Privilege", String.Empty, nIndex.ToString(), strTemp);
            strDetail += "\n";
        }
        if (info.m_nExpRateBonus > 0)
        {
            nIndex++;
            strTemp = SystemTips.GetTipsContent("VIP_Exp_Bonus", String.Empty, info.m_nExpRateBonus.ToString());
            strDetail += SystemTips.GetTipsContent("VIP_Privilege", String.Empty, nIndex.ToString(), strTemp);
            strDetail += "\n";
        }
        nIndex++;
        strTemp = SystemTips.GetTipsContent("VIP_Role_Name_Color", String.Empty, info.m_nExpRateBonus.ToString());
        strDetail += SystemTips.GetTipsContent("VIP_Privilege", String.Empty, nIndex.ToString(), strTemp);
        strDetail += "\n";
        if (info.m_bCanKickRoomPlayer)
        {
            nIndex++;
            strTemp = SystemTips.GetTipsContent("VIP_Can_Kick");
            strDetail += SystemTips.GetTipsContent("VIP_Privilege", string.Empty, nIndex.ToString(), strTemp);
            strDetail += "\n";
        }
        if (info.m_bExclusiveRoomAction)
        {
            nIndex++;
            strTemp = SystemTips.GetTipsContent("VIP_Room_Action");
            strDetail += SystemTips.GetTipsContent("VIP_Privilege", String.Empty, nIndex.ToString(), strTemp);
            strDetail += "\n";
        }
        if (info.m_bEnterRoomSoundEffe)
        {
            nIndex++;
            strTemp = SystemTips.GetTipsContent("VIP_Room_Sound");
            strDetail += SystemTips.GetTipsContent("VIP_Privilege", String.Empty, nIndex.ToString(), strTemp);
            strDetail += "\n";
        }
        if (!string.IsNullOrEmpty(info.m_strEnterRoomViewEffe))
        {
            nIndex++;
            strTemp = SystemTips.GetTipsContent("VIP_Room_View");
            strDetail += SystemTips.GetTipsContent("VIP_Privilege", String.Empty, nIndex.ToString(), strTemp);
            strDetail += "\n";
        }
        if (info.m_bExclusiveSelfInfoBoard)
        {
            nIndex++;
            strTemp = SystemTips.GetTipsContent("VIP_Self_Info_Board");
            strDetail += SystemTips.GetTipsContent("VIP_Privilege", String.Empty, nIndex.ToString(), strTemp);
            strDetail += "\n";
        }
        if (info.m_bVIPOnlineAnnounce)
        {
            nIndex++;
            strTemp = SystemTips.GetTipsContent("VIP_Online_Announce");
            strDetail += SystemTips.GetTipsContent("VIP_Privilege", String.Empty, nIndex.ToString(), strTemp);
            strDetail += "\n";
        }
        if (info.m_nMaxFriendCount > 0)
        {
            nIndex++;
            strTemp = SystemTips.GetTipsContent("VIP_Friend_Maxcount", String.Empty, info.m_nMaxFriendCount.ToString());
            strDetail += SystemTips.GetTipsContent("VIP_Privilege", String.Empty, nIndex.ToString(), strTemp);
            strDetail += "\n";
        }
        m_lblPrivilege.text = strDetail;

        // m_listItem must not be null, and money takes one extra cell. Example: 2 items and money
        // 50 make 3 cells. With no items and no money, the reward area is hidden.
        int itemCount = info.m_listItem.Count;
        if (info.m_nMoney > 0)
            itemCount++;
        if (itemCount > 0)
        {
            m_RewardArea.SetActive(true);
            IEnumerator itor = InitItemList(info.m_listItem, info.m_nMoney);
            while (itor.MoveNext())
                yield return null;
        }
        else
        {
            m_RewardArea.SetActive(false);
        }
    }

    /// <summary>
    /// Estimates the label's bottom y from its text. Each newline-separated segment is measured,
    /// scaled by localScale.x and divided by lineWidth to count wrapped lines, rounding up unless
    /// the width divides exactly, and each line is taken as localScale.y tall. Example: scaled
    /// widths 450 and 400 with lineWidth 200 give 3 and 2 lines, so with localScale.y 20 and label
    /// y 0 the bottom is -100. An empty segment gets width 1 and counts as one line when
    /// localScale.x is not above lineWidth. lineWidth must be above 0.
    /// </summary>
    static float CalcPosYOfLabelBottom(UILabel lblContent)
    {
        int totalHeight = 0;
        string strNickName = lblContent.text;
        string[] strNames = strNickName.Split('\n');
        foreach (string str in strNames)
        {
            Vector2 realSize = Vector2.zero;
            if (!string.IsNullOrEmpty(str))
                realSize = lblContent.font.CalculatePrintedSize(str, lblContent.supportEncoding, lblContent.symbolStyle);
            else
                realSize = Vector2.one;

            int height = (int)(realSize.x * lblContent.cachedTransform.localScale.x % lblContent.lineWidth == 0f ? realSize.x * lblContent.cachedTransform.localScale.x / lblContent.lineWidth : realSize.x * lblContent.cachedTransform.localScale.x / lblContent.lineWidth + 1);
            totalHeight += height;
        }

        return lblContent.gameObject.transform.localPosition.y - totalHeight * lblContent.cachedTransform.localScale.y;
    }

    IEnumerator InitItemList(List<RewardItemElem> itemList, int money)
    {
        // Resetting the counter before hiding makes HideAllItem hide every pooled item. OccupyItem
        // then reactivates only the ones this list needs.
        RecycleOccupyItem();
        HideAllItem();
        for (int i = 0; i < itemList.Count; i++)
        {
            GlobUI_GoodsItem item = OccupyItem();
            if (item != null)
            {
                IEnumerator itor = item.InitGlobItem(itemList[i].m_nItemID, itemList[i].m_nCount, itemList[i].m_nMatune);
                while (itor.MoveNext())
                    yield return null;
            }
        }

        // Money, when nonzero, fills the cell after the last item.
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
        // Reuses pooled items in order. Once the pool is used up, a clone of m_ItemPrefab is added
        // to the rewards grid and to the pool. A clone without GlobUI_GoodsItem is destroyed and
        // null is returned.
        if (mOccupyCount < m_ItemList.Count)
        {
            item = m_ItemList[mOccupyCount];
            item.gameObject.SetActive(true);
            mOccupyCount++;
        }
        else
        {
            GameObject itemobj = (GameObject)Instantiate(m_ItemPrefab, m_ItemPrefab.transform.position, m_ItemPrefab.transform.rotation);
            if (itemobj != null)
            {
                item = itemobj.GetComponent<GlobUI_GoodsItem>();
                if (item != null)
                {
                    m_RewardsGrid.AddItemToGrid(itemobj);
                    m_ItemList.Add(item);
                    mOccupyCount++;
                    GlobalFunc.SetFont(item.gameObject);
                }
                else
                {
                    Destroy(itemobj);
                }
            }
        }
        return item;
    }

    private float CalcGridHeight(UISimpleGrid grid, int itemCount)
    {
        // Rounds the row count up. Example: 7 items at 3 per line give 2 full rows plus 1 partial,
        // so 3 rows times CellHeight, and 0 items give 0. MaxPerLine must be nonzero, because
        // integer division by zero throws.
        int maxLineCount = (itemCount % grid.MaxPerLine == 0 ? 0 : 1) + (itemCount / grid.MaxPerLine);
        return maxLineCount * grid.CellHeight;
    }

    private void SetRewardYPosition(int dailyRewardsCount)
    {
        Transform transGrid = m_DailyRewardGrid.transform;
        Vector3 posGrid = transGrid.localPosition;
        // The daily grid sits m_SpaceHeight below the bottom of the daily reward text.
        posGrid.y = CalcPosYOfLabelBottom(m_DailyRewardContent) - m_SpaceHeight;
        transGrid.localPosition = posGrid;
        float height = CalcGridHeight(m_DailyRewardGrid, dailyRewardsCount);

        Vector3 posPrivilegeArea = posGrid;
        if (m_PrivilegeArea != null)
        {
            posPrivilegeArea = m_PrivilegeArea.localPosition;
            // With grid rows present, the grid's bottom is turned into a point in m_DailyReward's
            // space and then into the privilege area's parent space. This assumes the grid's local
            // position is relative to m_DailyReward. Without rows, the privilege area goes
            // directly under the daily text.
            if (height > 0.1f)
            {
                Vector3 pos = transGrid.localPosition;
                pos.y -= height;
                pos = m_DailyReward.TransformPoint(pos);
                pos = m_PrivilegeArea.parent.InverseTransformPoint(pos);
                posPrivilegeArea.y = pos.y - m_SpaceHeight;
            }
            else
            {
                posPrivilegeArea.y = CalcPosYOfLabelBottom(m_DailyRewardContent) - m_SpaceHeight;
            }
            m_PrivilegeArea.localPosition = posPrivilegeArea;
        }

        // If m_PrivilegeArea is missing, posPrivilegeArea still holds the grid position, so the
        // reward area is placed from the grid's y.
        if (m_RewardArea != null)
        {
            float privilegeAreaPosY = posPrivilegeArea.y;
            Vector3 posReward = m_RewardArea.transform.localPosition;
            // The privilege label's bottom, measured in its own parent's space, is added to the
            // privilege area's y and then moved down by m_SpaceHeight.
            posReward.y = privilegeAreaPosY + CalcPosYOfLabelBottom(m_lblPrivilege) - m_SpaceHeight;
            m_RewardArea.transform.localPosition = posReward;
        }
    }

    IEnumerator SetVipDailyReward(CVIPPrivilegeInfo info)
    {
        if (info != null)
        {
            m_DailyRewardTitle.text = SystemTips.GetTipsContent("VIP_DailyRewardTitle", String.Empty, info.m_nLevel.ToString());

            if (m_DailyRewardContent != null)
            {
                // The first daily line is always present. The bind line follows only for a
                // positive m_nBindMB, and the item header only when daily items exist.
                StringBuilder rewardContent = new StringBuilder(SystemTips.GetTipsContent("VIP_FirstDailyReward"));
                if (info.m_nBindMB > 0)
                {
                    rewardContent.Append('\n');
                    rewardContent.Append(SystemTips.GetTipsContent("VIP_SecondDailyReward", String.Empty, info.m_nBindMB.ToString()));
                }
                if (info.m_DailyRewards != null && info.m_DailyRewards.Count > 0)
                {
                    rewardContent.Append('\n');
                    rewardContent.Append(SystemTips.GetTipsContent("VIP_ItemReward"));
                    m_DailyRewardContent.text = rewardContent.ToString();

                    if (m_DailyRewardGrid != null)
                    {
                        GameObject go = null;
                        List<RewardItemElem> rewardList = info.m_DailyRewards;
                        int rewardCount = rewardList.Count;
                        for (int i = 0; i < rewardCount; ++i)
                        {
                            RewardItemElem ele = rewardList[i];
                            // Null entries are logged and skipped, and every other entry gets its
                            // own new clone placed with m_DailyGridOffset.
                            if (ele != null)
                            {
                                go = (GameObject)Instantiate(m_ItemPrefab, m_ItemPrefab.transform.position, m_ItemPrefab.transform.rotation);
                                if (go != null)
                                {
                                    GlobUI_GoodsItem item = go.GetComponent<GlobUI_GoodsItem>();
                                    if (item != null)
                                    {
                                        m_DailyRewardGrid.AddItemToGrid(go, m_DailyGridOffset);
                                        GlobalFunc.SetFont(item.gameObject);
                                        // Each setup step of an item yields once, so a list of
                                        // items builds across several steps of the outer
                                        // coroutine.
                                        IEnumerator itor = item.InitGlobItem(ele.m_nItemID, ele.m_nCount, ele.m_nMatune);
                                        while (itor.MoveNext())
                                            yield return null;
                                    }
                                    else
                                    {
                                        Destroy(go);
                                    }
                                }
                            }
                            else
                            {
                                Debug.LogError("VIPUI_InfoItem SetVipDailyReward failed.RewardItemElem can not be null.");
                            }
                        }
                        // The grid is shown only after every item has been added.
                        m_DailyRewardGrid.gameObject.SetActive(true);
                    }
                }
                else
                {
                    // Without daily items, a trailing newline is added, which
                    // CalcPosYOfLabelBottom counts as one extra line, and the grid is hidden.
                    rewardContent.Append('\n');
                    m_DailyRewardContent.text = rewardContent.ToString();
                    if (m_DailyRewardGrid != null)
                    {
                        m_DailyRewardGrid.gameObject.SetActive(false);
                    }
                }
            }
        }
        else
        {
            Debug.LogError("function SetVipDailyReward's parameter is null.");
        }
    }
}

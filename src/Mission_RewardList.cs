/*
 * Pooled horizontal list of reward icons. Rewards are added either as items through the
 * Create_Item coroutine, which waits on each icon's own initialisation before showing it, or as
 * typed values through Create_Value. GetEmptyItemNode reuses pooled icons before instantiating new
 * hidden ones styled with the configured name colours. Each frame, Update shows the left and right
 * scroll buttons only while the panel can scroll horizontally and is not already at that end.
 * FreeEmptyItemNode hides spare icons and rewinds the cursor, and FreeAll destroys the pooled
 * icons and clears the grid.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using PrideLor.Client.Data.Quest;
using PrideLor.Client.Logic.Quest;

public class Mission_RewardList : MonoBehaviour
{
    [SerializeField]
    private UIScrollBar         m_ScrollBar;
    [SerializeField]
    private GameObject          m_BtnScrollLeft;
    [SerializeField]
    private GameObject          m_BtnScrollRight;
    [SerializeField]
    private GlobUI_GoodsItem    m_preItem;
    [SerializeField]
    private UISimpleGrid        m_selfGrid;
    [SerializeField]
    private UIDraggablePanel    m_DragPanel;
    [SerializeField]
    private Color               m_IconNameColor;
    [SerializeField]
    private Color               m_IconNameShadowColor;

    /// <summary>
    /// Pool cursor: the index of the next icon GetEmptyItemNode returns.
    /// </summary>
    private int                 m_nUsePos = 0;
    private List<GlobUI_GoodsItem> m_listNodeVector 
        = new List<GlobUI_GoodsItem>();

    private void Update()
    {
        RefresScrollBtnState();
    }

    public void ScrollLeft()
    {
        m_DragPanel.Scroll(-0.2f);
    }

    public void ScrollRight()
    {
        m_DragPanel.Scroll(0.2f);
    }

    private void RefresScrollBtnState()
    {
        // A scroll value of 0 is the left end and 1 is the right end, so each button hides exactly
        // when that end is reached.
        if (m_DragPanel.shouldMoveHorizontally)
        {
            m_BtnScrollLeft.SetActive(m_ScrollBar.scrollValue != 0.0f);
            m_BtnScrollRight.SetActive(m_ScrollBar.scrollValue != 1.0f);
        }
        else
        {
            m_BtnScrollLeft.SetActive(false);
            m_BtnScrollRight.SetActive(false);
        }
    }

    private GlobUI_GoodsItem GetEmptyItemNode()
    {
        GlobUI_GoodsItem pResult = null;
        if (m_listNodeVector.Count <= m_nUsePos)
        {
            GameObject objNew = (GameObject)Instantiate(m_preItem.gameObject);
            // New icons start hidden, and the Add methods activate them once they are filled.
            objNew.SetActive(false);
            objNew.transform.localScale = m_preItem.transform.localScale;
            pResult = objNew.GetComponent<GlobUI_GoodsItem>();
            pResult.SetNameTextColor(m_IconNameColor);
            pResult.SetNameShadowStyle(m_IconNameShadowColor, UILabel.Effect.None);
            m_selfGrid.AddItemToGrid(objNew);
            m_listNodeVector.Add(pResult);
        }
        else
        {
            pResult = m_listNodeVector[m_nUsePos];
        }
        ++m_nUsePos;
        return pResult;
    }

    public void FreeAll()
    {
        for (int nIndex = 0; nIndex < m_listNodeVector.Count; ++nIndex)
        {
            Destroy(m_listNodeVector[nIndex].gameObject);
        }
        m_listNodeVector.Clear();
        m_nUsePos = 0;
        m_selfGrid.DestoryItems();
    }

    public void FreeEmptyItemNode(int nPos)
    {
        if (nPos >= m_listNodeVector.Count)
        {
            return;
        }
        for (int nIndex = nPos; nIndex < m_listNodeVector.Count; ++nIndex)
        {
            m_listNodeVector[nIndex].gameObject.SetActive(false);
        }
        // The cursor rewinds to 0 even though only icons from nPos are hidden, so the next Create
        // refills from the first icon.
        m_nUsePos = 0;
    }

    /// <summary>
    /// Steps each item's coroutine by hand and yields one frame per step, so callers run this with
    /// StartCoroutine. Icons are appended after the current cursor.
    /// </summary>
    public IEnumerator Create_Item(List<CQuestItem> listInfos, bool isVip)
    {
        for (int nIndex = 0; nIndex < listInfos.Count; ++nIndex)
        {
            IEnumerator itor = AddRewardItem(listInfos[nIndex].ItemID, listInfos[nIndex].QuantityRequired, 
                                              listInfos[nIndex].ValidTime, isVip);
            while (itor.MoveNext())
            {
                yield return null;
            }
        }
    }

    public void Create_Value(List<int> listValues, List<Quest_Reward_Type> listTypes)
    {
        // An empty list returns before the count check, so an empty values list paired with a
        // non-empty types list logs nothing.
        int nCount = listValues.Count;
        if (nCount == 0)
        {
            return;
        }
        if (nCount != listTypes.Count)
        {
            Debug.LogError("[Error]Create Reward Value Count Err : " 
                                + listValues.Count + "  " + listTypes.Count);
            return;
        }
        for (int nIndex = 0; nIndex < nCount; ++nIndex)
        {
            AddRewardValue(listValues[nIndex], listTypes[nIndex]);
        }
    }

    /// <summary>
    /// Sets the wheel factor to 1 and applies a large negative step, the same sign ScrollLeft uses,
    /// toward the left end.
    /// </summary>
    public void AndRewardBegin()
    {
        if (m_DragPanel != null)
        {
            m_DragPanel.scrollWheelFactor = 1;
            m_DragPanel.Scroll(-1.5f);
        }
    }
    
    private IEnumerator AddRewardItem(uint itemId, UInt16 itemCount, int validTime, bool isVip)
    {
        GlobUI_GoodsItem globGoodsItem = GetEmptyItemNode();
        IEnumerator itor = globGoodsItem.InitGlobItem(itemId, itemCount, validTime);
        // The VIP flag is set before the icon's initialisation steps run.
        globGoodsItem.IsVipReward = isVip;
        while (itor.MoveNext())
        {
            yield return null;
        }
        globGoodsItem.gameObject.SetActive(true);
    }

    private void AddRewardValue(int nValue, Quest_Reward_Type rewardType)
    {
        GlobUI_GoodsItem itemNode = GetEmptyItemNode();
        itemNode.InitGlobItem(QuestData.GetItemTypeFromRewardType(rewardType), nValue, CommonUI.AtlasCommonUIPic);
        // The VIP flag follows enum order. Types from Quest_VipReward_Exp through
        // Quest_VipReward_BindMCoin count as VIP and Quest_Reward_Exp through Quest_Reward_BindMCoin do not. A type outside both keeps the pooled
        // node's previous flag. Reordering Quest_Reward_Type changes this.
        if ((int)rewardType >= (int)Quest_Reward_Type.Quest_VipReward_Exp
            && (int)rewardType <= (int)Quest_Reward_Type.Quest_VipReward_BindMCoin)
        {
            itemNode.IsVipReward = true;
        }
        else if ((int)rewardType >= (int)Quest_Reward_Type.Quest_Reward_Exp
            && (int)rewardType <= (int)Quest_Reward_Type.Quest_Reward_BindMCoin)
        {
            itemNode.IsVipReward = false;
        }
        itemNode.gameObject.SetActive(true);
    }

}

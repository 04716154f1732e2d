/*
 * Builds the star-point reward list from LanternData.m_StarRewardList and scrolls the draggable
 * panel so that a chosen reward sits at the dock transform. Start fills the grid with reward items
 * placed between two block objects. It takes the first built item's reward index as the docked
 * one, then calls MoveToScene. InitRewardList may come before or after Start: after Start it
 * scrolls at once; before Start it stores the index and sets m_bNeedIgnore, so Start keeps that
 * index instead of the first item's. RefreshRewardList re-initializes the one item whose
 * RewardIndex matches.
 */
using UnityEngine;
using System.Collections.Generic;

using PrideLor.Client.Network;
using PrideLor.Client.Common;
using PrideLor.Client.Network.Lantern;

/// <summary>
/// Desc: 星点奖励列表控制脚本
/// </summary>
public class LanternStarRewardList : MonoBehaviour
{
    #region Members
    [SerializeField]
    UIDraggablePanel m_DragPanel = null;
    [SerializeField]
    UISimpleGrid m_SimpleGrid = null;
    [SerializeField]
    Transform m_TransDock = null;
    [SerializeField]
    GameObject m_GoRewardPrefab = null;
    [SerializeField]
    GameObject m_GoBlockLeft = null;
    [SerializeField]
    GameObject m_GoBlockRight = null;
    /// <summary>
    /// Set at the top of Start, even when nothing is built. InitRewardList reads it to decide
    /// whether to scroll now or defer the request to Start.
    /// </summary>
    bool m_bHasStart = false;
    //需要忽略下一次InitRewardList触发的中央页面丢失情况
    bool m_bNeedIgnore = false;
    /// <summary>
    /// Holds only instances that carried a LanternStarRewardItem, in data order. RefreshRewardList
    /// searches it.
    /// </summary>
    List<LanternStarRewardItem> m_ListRewardItems = new List<LanternStarRewardItem>();
    /// <summary>
    /// The reward the list was last asked to show. Start passes it to MoveToScene.
    /// </summary>
    byte m_nCurRewardIndex = 0;
    /// <summary>
    /// The reward taken to be at the dock now. MoveToScene skips the scroll when asked for this
    /// index again.
    /// </summary>
    byte m_nDockRewardIndex = 0;
    #endregion

    #region Methods
    public byte CurRewardIndex
    { get { return m_nCurRewardIndex; } }
    public byte DockRewardIndex
    {
        get { return m_nDockRewardIndex; }
        set { m_nDockRewardIndex = value; }
    }
    public void InitRewardList(byte rewardIndex)
    {
        if (m_bHasStart)
        {
            MoveToScene(rewardIndex);
        }
        else
        {
            m_bNeedIgnore = true;
            m_nCurRewardIndex = rewardIndex;
        }
    }
    /// <summary>
    /// Linear search that stops at the first matching RewardIndex. When no item matches, nothing
    /// changes. Null entries are logged and skipped.
    /// </summary>
    public void RefreshRewardList(byte rewardIndex, LanternStarRewardInfo rewardInfo)
    {
        for (int i = 0, count = m_ListRewardItems.Count; i < count; i++ )
        {
            LanternStarRewardItem rewardItem = m_ListRewardItems[i];
            if (rewardItem != null)
            {
                if (rewardItem.RewardIndex == rewardIndex)
                {
                    rewardItem.InitRewardItem(rewardInfo);
                    break;
                }
            }
            else
            {
                Debug.LogError("LanternStarRewardList RefreshRewardList failed.LanternStarRewardItem can not be null.");
            }
        }
    }
    /// <summary>
    /// Searches the grid's items, skipping any without a LanternStarRewardItem, and moves the panel
    /// by the gap between the item and the dock. Both points are converted into the panel's local
    /// space first. For example, an item at local x 300 and the dock at x 0 give an offset of -300.
    /// RestrictWithinBounds then keeps the content inside the panel, which may stop an item near
    /// either end short of the dock.
    /// </summary>
    public void MoveToScene(byte rewardIndex)
    {
        if (m_nDockRewardIndex != rewardIndex)
        {
            List<GameObject> listGridItems = m_SimpleGrid.GridItems;
            for (int i = 0, count = listGridItems.Count; i < count; i++)
            {
                GameObject goRewardItem = listGridItems[i];
                if (goRewardItem != null)
                {
                    LanternStarRewardItem rewardItem = goRewardItem.GetComponent<LanternStarRewardItem>();
                    if (rewardItem != null && rewardItem.RewardIndex == rewardIndex)
                    {
                        Vector3 localSrc = m_DragPanel.transform.InverseTransformPoint(goRewardItem.transform.position);
                        Vector3 localDst = m_DragPanel.transform.InverseTransformPoint(m_TransDock.position);
                        Vector3 localOffset = localDst - localSrc;
                        m_DragPanel.MoveRelative(localOffset);
                        m_DragPanel.RestrictWithinBounds(true);
                        // Both indices are updated together, so a repeat call for the same reward
                        // does nothing.
                        m_nDockRewardIndex = rewardIndex;
                        m_nCurRewardIndex = m_nDockRewardIndex;
                        break;
                    }
                }
                else
                {
                    Debug.LogError("LanternStarRewardList MoveToScene failed.LanternStarRewardItem can not be null.");
                }
            }
        }
    }
    void Start()
    {
        m_bHasStart = true;
        if (m_GoRewardPrefab != null && m_SimpleGrid != null)
        {
            bool bInitDockRewardIndex = true;
            var starRewardList = LanternData.m_StarRewardList;
            // The left block goes in before any reward and the right block after all of them, so
            // the rewards always sit between the two.
            m_SimpleGrid.AddItemToGrid(m_GoBlockLeft);
            m_GoBlockLeft.transform.localScale = Vector3.one;//UISimpleGrid会将item的scale全部调整为属性值
            for (int i = 0, count = starRewardList.Count; i < count; i++)
            {
                //根据注册过的Prefab创建奖励项
                GameObject goRewardItem = (GameObject)GameObject.Instantiate(m_GoRewardPrefab, m_GoRewardPrefab.transform.position, m_GoRewardPrefab.transform.rotation);
                if (goRewardItem != null)
                {
                    LanternStarRewardItem rewardItem = goRewardItem.GetComponent<LanternStarRewardItem>();
                    if (rewardItem != null)
                    {
                        m_SimpleGrid.AddItemToGrid(goRewardItem);
                        rewardItem.InitRewardItem(starRewardList[i]);
                        m_ListRewardItems.Add(rewardItem);
                        // Only the first item that was built successfully sets the dock index,
                        // which assumes the grid starts with that item at the dock.
                        if (bInitDockRewardIndex)
                        {
                            bInitDockRewardIndex = false;
                            m_nDockRewardIndex = rewardItem.RewardIndex;
                            // When InitRewardList ran before Start, the index it stored is kept
                            // here.
                            if(!m_bNeedIgnore)
                            {
                                m_nCurRewardIndex = m_nDockRewardIndex;
                            }
                        }
                        GlobalFunc.SetFont(rewardItem.gameObject);
                    }
                    else
                    {
                        // An instance without the component is destroyed, so it never enters the
                        // grid or m_ListRewardItems.
                        GameObject.Destroy(goRewardItem);
                    }
                }
            }
            m_SimpleGrid.AddItemToGrid(m_GoBlockRight);
            m_GoBlockRight.transform.localScale = Vector3.one;//UISimpleGrid会将item的scale全部调整为属性值
            // If the current index equals the first item's, MoveToScene returns at once and the
            // panel stays where the grid laid it out.
            MoveToScene(m_nCurRewardIndex);
        }
    }
    #endregion
}

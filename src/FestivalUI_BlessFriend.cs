/*
 * Shows the player's friends as a pooled list of rows and passes a bless click on any row on to
 * the festival control. SetFriendInfo sets the reminder text, recycles the pool, then takes one
 * row for each entry of FriendData.m_FriendList and binds it to that friend and to this panel.
 * Each row calls back ClickBlessFriend with its role id, which then goes to
 * m_Control.RequestShowBlessWord.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FestivalUI_BlessFriend : MonoBehaviour
{
    [SerializeField]
    private FestivalUI_Control m_Control;
    [SerializeField]
    private UILabel m_Remind;
    [SerializeField]
    private UIDraggablePanel m_FriendPanel;
    [SerializeField]
    private UISimpleGrid m_FriendGrid;
    [SerializeField]
    private GameObject m_FriendPrefab;
    /// <summary>
    /// Number of pooled rows handed out in the current fill; rows at this index and above are
    /// spare.
    /// </summary>
    private int mOccupyCount;

    private List<FestivalUI_BlessFriendItem> m_FriendList = new List<FestivalUI_BlessFriendItem>();

    public void SetFriendInfo()
    {
        m_Remind.text = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("Festival_BlessCard", new string[]
        {
            string.Empty, "1"
        });
        // Resetting the count before HideAllItem makes it hide every pooled row from index 0, and
        // the loop below shows again only as many rows as there are friends. For 5 pooled rows and
        // 3 friends, rows 0-2 are reused and rows 3-4 stay hidden.
        RecycleOccupyItem();
        HideAllItem();
        for (int i = 0; i < FriendData.m_FriendList.Count; i++)
        {
            FestivalUI_BlessFriendItem item = OccupyItem();
            if (item != null)
            {
                item.SetRewardItem(FriendData.m_FriendList[i], this);
            }
        }
        m_FriendPanel.ResetPosition();
    }

    public void ClickBlessFriend(UInt32 roleId)
    {
        m_Control.RequestShowBlessWord(roleId);
    }

    void OnClickCloseBtn()
    {
        this.gameObject.SetActive(false);
    }

    private void RecycleOccupyItem()
    {
        mOccupyCount = 0;
    }
    private void HideAllItem()
    {
        for (int i = mOccupyCount; i < m_FriendList.Count; ++i)
        {
            m_FriendList[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Returns the next pooled row, activated, or a new copy of m_FriendPrefab added to the grid
    /// and the pool. If the copy has no FestivalUI_BlessFriendItem, it is destroyed, null is
    /// returned and the count stays the same.
    /// </summary>
    private FestivalUI_BlessFriendItem OccupyItem()
    {
        FestivalUI_BlessFriendItem item = null;

        if (mOccupyCount < m_FriendList.Count)
        {
            item = m_FriendList[mOccupyCount];
            item.gameObject.SetActive(true);

            ++mOccupyCount;
        }
        else
        {
            GameObject prefab = (GameObject)GameObject.Instantiate(
                            m_FriendPrefab, m_FriendPrefab.transform.position, m_FriendPrefab.transform.rotation);
            if (prefab != null)
            {
                item = prefab.GetComponent<FestivalUI_BlessFriendItem>();
                if (item != null)
                {
                    m_FriendGrid.AddItemToGrid(prefab);
                    m_FriendList.Add(item);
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
}

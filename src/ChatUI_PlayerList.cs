/*
 * Lays out one row per friend entry for a chosen friend category, stacking the rows 45 units apart
 * downward from y = 0 under this object. Rows are pooled: DisableList hides every child and resets
 * the occupied counter, then InitList walks the list from GetPlayers and reuses pooled rows in
 * order before instantiating new ones from the prefab. Each row receives its display data plus the
 * shared option list, the category and the entry itself.
 */
using UnityEngine;
using System.Collections.Generic;
using PrideLor.Client.Network.Friend;

public class ChatUI_PlayerList : MonoBehaviour {

    [SerializeField]
    ChatUI_Ctrl chatUI_Ctrl;
    [SerializeField]
    GameObject playerPreb;
    [SerializeField]
    FriendUI_OptionList friendOptionList;

    /// <summary>
    /// Every row ever created; the first m_OccupyCount entries are in use for the current fill, and
    /// the rest stay hidden until a longer list needs them.
    /// </summary>
    List<ChatUI_PlayerItem> m_ItemList = new List<ChatUI_PlayerItem>();
    int m_OccupyCount;

    public void InitList(FriendType sType)
    {
        // Hiding first keeps rows left over from a longer previous list invisible, and the counter
        // restarts at 0 so reuse begins with the first pooled row.
        DisableList();
        List<FriendInfo> m_PlayerList = GetPlayers(sType);

        float m_PosY = 0;
        for (int i = 0, imax = m_PlayerList.Count; i < imax; i++)
        {
            FriendInfo curTemp = m_PlayerList[i];
            if (curTemp != null)
            {
                ChatUI_PlayerItem item = null;
                if(m_OccupyCount < m_ItemList.Count && m_OccupyCount < m_ItemList.Count)
                {
                    item = m_ItemList[m_OccupyCount];
                    item.gameObject.SetActive(true);
                    m_OccupyCount++;
                }
                else
                {
                    GameObject chatListItem = NGUITools.AddChild(this.gameObject, playerPreb);
                    item = chatListItem.GetComponent<ChatUI_PlayerItem>();
                    m_ItemList.Add(item);
                    m_OccupyCount++;
                }
                // Row n sits at y = -45n, e.g. the third row (n = 2) at -90.
                item.transform.localPosition = Vector3.up * m_PosY;
                m_PosY -= 45;

                if (item != null)
                {
                    item.SetName(FriendData.GetFriendDisplayName(curTemp));
                    item.SetLevel(curTemp.m_nLev + string.Empty);
                    item.SetSex(curTemp.m_nSex);
                    item.SetOnlineState(curTemp.IsOnLine);
                    item.m_OptionList = friendOptionList;
                    item.m_CurFriendType = sType;
                    item.m_CurFriendInfo = curTemp;

                    item.UpdatePlayerVIPNameColor();
                }
            }
            else
            {
                Debug.LogError("ChatUI_PlayerList InitList failed.FriendInfo can not be null.");
            }
        }
    }

    /// <summary>
    /// Deactivates every child of this object, not only pooled rows.
    /// </summary>
    void DisableList()
    {
        Transform trans = this.transform;
        int count = trans.childCount;
        for (int i = count - 1; i >= 0; i--)
        {
            trans.GetChild(i).gameObject.SetActive(false);
        }
        m_OccupyCount = 0;
    }

    List<FriendInfo> GetPlayers(FriendType sType)
    {
        switch (sType)
        {
            case FriendType.ChatFriend:
                {
                    return FriendData.m_ChatMateList;
                }
            case FriendType.FriendList:
                {
                    // Online friends come first, then offline ones, each group keeping its order
                    // from FriendData.m_FriendList; the source list is only read, and null entries
                    // are logged and skipped.
                    List<FriendInfo> temp = FriendData.m_FriendList;

                    List<FriendInfo> onlineList = new List<FriendInfo>();
                    List<FriendInfo> offlineList = new List<FriendInfo>();
                    for (int i = 0, imax = temp.Count; i < imax; i++)
                    {
                        FriendInfo curTemp = temp[i];
                        if (curTemp != null)
                        {
                            if (curTemp.IsOnLine)
                            {
                                onlineList.Add(curTemp);
                            }
                            else
                            {
                                offlineList.Add(curTemp);
                            }
                        }
                        else
                        {
                            Debug.LogError("ChatUI_PlayerList GetPlayers failed.FriendInfo can not be null.");
                        }
                    }
                    onlineList.AddRange(offlineList);

                    return onlineList;
                }
            case FriendType.PlayerMate:
                {
                    return FriendData.m_PlayMateList;
                }
        }

        // Any other category yields null.
        return null;
    }

}

/*
 * Builds the wedding hall's paged room browser and the wedding status list.
 * WeddingHallUI_WeddingRoomUnit is one page cell of an overlapped grid. Selecting or refreshing it
 * turns on the loading cover in WeddingHallUI_WeddingRoomList and asks WeddingHallUI_Wedding for a
 * search. InitRooms then fills pooled WeddingHallUI_WeddingRoomItem entries with the returned
 * rooms and reports the page count back to the grid. The room list refreshes the current page
 * again 30 seconds after each load ends, and WeddingHallUI_WeddingStatusList keeps a similar pool
 * of status rows.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PrideLor.Client.Network.Wedding;


/// <summary>
/// One room entry: shows its number, names, password lock and a guest icon per seat, and sends its
/// button message to the wedding control.
/// </summary>
public class WeddingHallUI_WeddingRoomItem : MonoBehaviour
{
    [SerializeField]
    UILabel m_RoomId = null;
    [SerializeField]
    UILabel m_RoomName = null;
    [SerializeField]
    UILabel m_GroomName = null;
    [SerializeField]
    UILabel m_BrideName = null;
    [SerializeField]
    UISprite m_LockSprite = null;
    [SerializeField]
    UISprite[] m_GuestSprite = null;
    [SerializeField]
    UISprite m_BackGround = null;
    [SerializeField]
    UIButtonMessage m_Button = null;
    
    bool m_bHasLock = false;
    public UInt32 m_nRoomID = 0;
    
    /// <summary>
    /// A null roomInfo leaves the entry unchanged. m_GuestSprite needs at least as many entries as
    /// roomInfo.m_szPlayerSex, since both loops index it by seat.
    /// </summary>
    public void UpdateRoom(WeddingRoomBriefInfo roomInfo)
    {
        if (roomInfo != null)
        {
            m_bHasLock = roomInfo.m_bHasPwd;
            m_LockSprite.gameObject.SetActive(m_bHasLock);
            m_nRoomID = roomInfo.m_nRoomID;//	房间ID
            // Zero-padded to three digits, so room 7 shows as 007.
            m_RoomId.text = roomInfo.m_nRoomID.ToString("D3");
            m_RoomName.text = roomInfo.m_strRoomName;
            m_GroomName.text = roomInfo.m_strGroomName;
            m_BrideName.text = roomInfo.m_strBrideName;
            
            // count tallies the seats coded 1 or 2, which get the male or female icon.
            int count = 0;
            for (int i = 0; i < roomInfo.m_szPlayerSex.Length; i++)
            {
                if (roomInfo.m_szPlayerSex[i] == 1)
                {
                    m_GuestSprite[i].gameObject.SetActive(true);
                    m_GuestSprite[i].spriteName = "dating_nan";
                    // The scale comes from GlobalFunc.SpriteScale for the newly set sprite name,
                    // so it follows each icon change.
                    m_GuestSprite[i].transform.localScale = GlobalFunc.SpriteScale(m_GuestSprite[i].atlas, m_GuestSprite[i].spriteName);
                    count++;
                }
                else if (roomInfo.m_szPlayerSex[i] == 2)
                {
                    m_GuestSprite[i].gameObject.SetActive(true);
                    m_GuestSprite[i].spriteName = "dating_nv";
                    m_GuestSprite[i].transform.localScale = GlobalFunc.SpriteScale(m_GuestSprite[i].atlas, m_GuestSprite[i].spriteName);
                    count++;
                }
            }
            // Seats from count to the end get the grey icon. For example, sexes {1, 2, 0, 0} give
            // count 2, so seats 0 and 1 show male and female and seats 2 and 3 show grey.
            for (int i = count; i < roomInfo.m_szPlayerSex.Length; i++)
            {
                m_GuestSprite[i].gameObject.SetActive(true);
                m_GuestSprite[i].spriteName = "dating_huiren";
                m_GuestSprite[i].transform.localScale = GlobalFunc.SpriteScale(m_GuestSprite[i].atlas, m_GuestSprite[i].spriteName);
            }
        }
    }

    /// <summary>
    /// Blanks the texts and hides the lock and every guest icon. A null icon slot is logged and
    /// skipped rather than stopping the loop.
    /// </summary>
    public void ClearRoom()
    {
        m_bHasLock = false;
        m_nRoomID = 0;
        m_RoomId.text = string.Empty;
        m_RoomName.text = string.Empty;
        m_GroomName.text = string.Empty;
        m_BrideName.text = string.Empty;
        m_LockSprite.gameObject.SetActive(false);

        int guestCount = m_GuestSprite.Length;
        for (int i = 0; i < guestCount; ++i)
        {
            UISprite guestSprite = m_GuestSprite[i];
            if(guestSprite != null)
                guestSprite.gameObject.SetActive(false);
            else
            {
                Debug.LogError("WeddingHallUI_WeddingRoomItem ClearRoom failed.UISprite can not be null.");
            }
        }
    }

    /// <summary>
    /// Points the entry's button message at the wedding control's object, so clicks are handled
    /// there.
    /// </summary>
    public void SetButtonTarget(WeddingHallUI_Wedding control)
    {
        m_Button.target = control.gameObject;
    }

    /// <summary>
    /// Mirrors the background by turning it 180 degrees about the vertical axis.
    /// </summary>
    public void SetBackgroundToRight()
    {
        m_BackGround.transform.localRotation = Quaternion.Euler(Vector3.up * 180.0f);
    }

    void Start()
    {
        GlobalFunc.SetFont(gameObject);
    }
}

/// <summary>
/// Owns the room grid and the loading cover, and requests the current page again on a timer.
/// </summary>
public class WeddingHallUI_WeddingRoomList : MonoBehaviour
{
    [SerializeField]
    UIOverlappedGrid m_RoomGrid = null;
    [SerializeField]
    UISprite m_LoadingAni = null;
    [SerializeField]
    BoxCollider m_LoadingBlock = null;

    bool m_HasInit = false;
    public bool HasInit
    {
        get { return m_HasInit; }
        set { m_HasInit = value; }
    }
    
    bool m_Loading = false;
    /// <summary>
    /// Setting true shows the spinner and a blocking collider over the list. Setting false hides
    /// them and arms a 30-second countdown for the next automatic refresh.
    /// </summary>
    public bool Loading
    {
        set 
        { 
            m_Loading = value;
            if (!m_Loading)
                m_RefreshTime = 30.0f;
            
            m_LoadingAni.gameObject.SetActive(m_Loading);
            m_LoadingBlock.gameObject.SetActive(m_Loading);
        }
    }

    float m_RefreshTime = 0.0f;
    
    void Update()
    {
        // Counts down only while the timer is positive. When it crosses zero, it refreshes once
        // and stays idle until Loading is set false again, for example when InitRooms delivers the
        // page.
        if (m_RefreshTime > 0.0f)
        {
            m_RefreshTime -= Time.deltaTime;
            if (m_RefreshTime <= 0.0f)
            {
                RefreshCurrent();
            }
        }
    }
    
    public void ReinitList(int nPage)
    {
        // Marks the list as initialised before the grid is rebuilt.
        m_HasInit = true;
        m_RoomGrid.InitGrid(nPage);
    }

    public void ShowList()
    {
        m_RoomGrid.ShowGrid();
    }

    public void RefreshCurrent()
    {
        // Asks the grid to refresh its current cell; this is what the 30-second timer triggers.
        m_RoomGrid.RefreshCell();
    }
}

/// <summary>
/// One page of rooms inside the overlapped grid; mCellIndex holds the page number the cell
/// currently shows.
/// </summary>
public class WeddingHallUI_WeddingRoomUnit : UIOverlappedCell
{
    /// <summary>
    /// Rooms per page; Awake raises any value below 1 to 1.
    /// </summary>
    [SerializeField]
    int m_RoomCount=6;
    [SerializeField]
    Vector3 m_Shifting = Vector3.zero;
    [SerializeField]
    UISimpleGrid m_SimpleGrid = null;

    public int RoomPage
    {
        get { return mCellIndex; }
    }
    public int RoomCount
    {
  		get { return m_RoomCount; }
    }
    [SerializeField]
    GameObject m_LeftRoomPrefab = null;
    [SerializeField]
    GameObject m_RightRoomPrefab = null;

    /// <summary>
    /// Pool of room entries. The first m_OccupyCount are in use for the current page, and the rest
    /// are hidden.
    /// </summary>
    List<WeddingHallUI_WeddingRoomItem> m_Rooms = new List<WeddingHallUI_WeddingRoomItem>();
	
    /// <summary>
    /// Starts on page 0 and caches the wedding control and room list found among the parents.
    /// Either may be null, and later calls check before using them.
    /// </summary>
    public override void OnCellCreate ( UIOverlappedGrid parent, int nCellIndex )
    {
        mParentGrid = parent;
        mCellIndex = 0;
        m_Wedding = NGUITools.FindInParents<WeddingHallUI_Wedding>(gameObject);
        m_RoomList = NGUITools.FindInParents<WeddingHallUI_WeddingRoomList>(gameObject);
    }

    public override void OnCellSelect ( int nCellIndex )
    {
        // Acts only when asked about the page this cell holds and otherwise logs an error. A match
        // shows the loading cover and asks the wedding control to search for this cell.
        if (mCellIndex == nCellIndex)
        {
            if (m_RoomList != null)
            {
                m_RoomList.Loading = true;
            }
            RequestInit();
        }
        else
        {
            Debug.LogError("Overlapped cell select error!");
        }
    }

    public override void OnCellRefresh ( int nCellIndex )
    {
        // Clears the shown count before requesting again, with the same page check as
        // OnCellSelect.
        m_ShowCount = 0;
        if (mCellIndex == nCellIndex)
        {
            if (m_RoomList != null)
            {
                m_RoomList.Loading = true;
            }
            RequestInit();
        }
        else
        {
            Debug.LogError("Overlapped cell refresh error!");
        }
    }

    public override void OnCellShow ( int nCellIndex )
    {
        // Adopts the page index and drops the loading cover.
        mCellIndex = nCellIndex;
        if (m_RoomList != null)
        {
            m_RoomList.Loading = false;
        }
    }

    public override void OnCellHide (  )
    {
        // Resets to page 0, cancels any search the wedding control holds for this cell, and clears
        // and hides every pooled room.
        mCellIndex = 0;
        m_ShowCount = 0;
        if (m_Wedding != null)
        {
            m_Wedding.DestorySearch(this);
        }
        RecycleOccupy();
        HideAllRoom();
    }

    /// <summary>
    /// Fills this cell with one page of search results, then tells the parent grid the current page
    /// and the total page count.
    /// </summary>
    public void InitRooms( int nCurPage,int nTotalCount, List<WeddingRoomBriefInfo> roomList)
    {
        if (m_RoomList != null)
        {
            m_RoomList.Loading = false;
        }
        // Occupancy must be reset before HideAllRoom, which hides from m_OccupyCount onward, so
        // that every pooled entry is cleared.
        RecycleOccupy();
        HideAllRoom();
        
        // Shows at most m_RoomCount rooms; extra entries in roomList are ignored.
        m_ShowCount = m_RoomCount > roomList.Count ? roomList.Count : m_RoomCount;
        for (int i = 0; i < m_ShowCount; ++i)
        {
            // Even positions use the left prefab and odd positions the right one; the pool is
            // filled and reused in index order.
            WeddingHallUI_WeddingRoomItem temp = OccupyRoom(i % 2 == 0 ? m_LeftRoomPrefab : m_RightRoomPrefab);
            if (temp != null)
            {
                temp.UpdateRoom(roomList[i]);
            }
        }

        mCellIndex = nCurPage;
        // The page count is the ceiling of nTotalCount / m_RoomCount. For example, 13 rooms at 6
        // per page gives 2 remainder 1, so 3 pages; 12 gives exactly 2, and 0 gives 0.
        int count = nTotalCount % m_RoomCount == 0 ? nTotalCount / m_RoomCount : nTotalCount / m_RoomCount + 1;
        if (mParentGrid != null)
        {
            mParentGrid.SyncCell(nCurPage, count);
        }
    }

    void Awake ()
    {
        // Keeps the division and modulo in InitRooms from dividing by zero.
        if (m_RoomCount < 1)
        {
            m_RoomCount = 1;
        }
    }

    void OnDestory ()
    {
        if (m_Wedding != null)
        {
            m_Wedding.DestorySearch(this);
        }
    }

    void RequestInit ()
    {
        if (m_Wedding != null)
        {
            m_Wedding.RequestSearch(this);
        }
    }

    void HideAllRoom ()
    {
        // Clears and hides entries from m_OccupyCount onward, leaving the occupied ones untouched.
        for (int i = m_OccupyCount; i < m_Rooms.Count; ++i)
        {
            m_Rooms[i].ClearRoom();
            m_Rooms[i].gameObject.SetActive(false);
        }
    }

    void RecycleOccupy ()
    {
        m_OccupyCount = 0;
    }
	
    /// <summary>
    /// Hands out the next pooled entry and creates one when the pool is used up. A null prefab, or
    /// a clone without WeddingHallUI_WeddingRoomItem, returns null without using a slot.
    /// </summary>
    WeddingHallUI_WeddingRoomItem OccupyRoom ( GameObject m_RoomPrefab )
    {
        if(m_RoomPrefab == null)
        {
            Debug.LogError("prefab for wedding room can not be null");
            return null;
        }

        WeddingHallUI_WeddingRoomItem ret = null;
        if (m_OccupyCount < m_Rooms.Count)
        {
            ret = m_Rooms[m_OccupyCount];
            ret.gameObject.SetActive(true);
            m_OccupyCount++;
        }
        else
        {
            GameObject clone = (GameObject)Instantiate(m_RoomPrefab, m_RoomPrefab.transform.position, m_RoomPrefab.transform.rotation);
            if (clone != null)
            {
                ret = clone.GetComponent<WeddingHallUI_WeddingRoomItem>();
                if (ret != null)
                {
                    // A new entry is placed in the simple grid with the m_Shifting offset and
                    // wired to the wedding control before it joins the pool.
                    m_SimpleGrid.AddItemToGrid(clone, m_Shifting);
                    ret.SetButtonTarget(m_Wedding);
                    m_Rooms.Add(ret);
                    m_OccupyCount++;
                }
                else
                {
                    Destroy(clone);
                }
            }
        }
        return ret;
    }

    WeddingHallUI_Wedding m_Wedding = null;
    WeddingHallUI_WeddingRoomList m_RoomList = null;
    int m_ShowCount = 0;
    int m_OccupyCount = 0;
}

/// <summary>
/// One row of the wedding status list: groom, bride and a running or finished note, all tinted by
/// state.
/// </summary>
public class WeddingHallUI_WeddingStatusItem : MonoBehaviour
{

    [SerializeField]
    private UnityEngine.Color m_FinishWeddingColor;

    [SerializeField]
    private UnityEngine.Color m_StartWeddingColor;

    [SerializeField]
    private UILabel m_LabGroom;

    [SerializeField]
    private UILabel m_LabBride;

    [SerializeField]
    private UILabel m_LabEnd;

    [SerializeField]
    private UILabel m_LabAnd;

    private WeddingStatusItemInfo m_reocrdItem;

    private WeddingHallUI_WeddingOptionList m_optionList;

	// Use this for initialization
	void Start () {
        GlobalFunc.SetFont(this.gameObject);
	}

    /// <summary>
    /// Keeps the record and the option list for OnClickShowOption. Running weddings get the
    /// StartWedding tip and m_StartWeddingColor, and others get FinishWedding and
    /// m_FinishWeddingColor, applied to all four labels including m_LabAnd.
    /// </summary>
    public void SetRankInfo(WeddingStatusItemInfo itemInfo, WeddingHallUI_WeddingOptionList m_optionList)
    {
        m_reocrdItem = itemInfo;
        this.m_optionList = m_optionList;
        m_LabGroom.text = itemInfo.m_strGroomName;
        m_LabBride.text = itemInfo.m_strBrideName;
        if (itemInfo.m_bIsRunning)
        {
            m_LabEnd.text = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("StartWedding");
            SetLabelColor(m_StartWeddingColor);
        }
        else
        {
            m_LabEnd.text = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("FinishWedding");
            SetLabelColor(m_FinishWeddingColor);
        }
    }

    private void SetLabelColor(UnityEngine.Color color)
    {
        m_LabGroom.color = color;
        m_LabBride.color = color;
        m_LabEnd.color = color;
        m_LabAnd.color = color;
    }

    /// <summary>
    /// Opens the option list next to this row for its stored record. It does nothing until
    /// SetRankInfo has set the list.
    /// </summary>
    private void OnClickShowOption()
    {
        if (m_optionList != null)
        {
            m_optionList.ShowOption(this.transform, m_reocrdItem);
        }
    }
}

/// <summary>
/// Pool of status rows under a draggable panel. Start creates 18 hidden rows up front, and more are
/// added when a list is longer.
/// </summary>
public class WeddingHallUI_WeddingStatusList : MonoBehaviour
{
    [SerializeField]
    private WeddingHallUI_Control m_Control = null;

    [SerializeField]
    private UIDraggablePanel m_ParentPanel;

    [SerializeField]
    private UISimpleGrid m_simpleGrid;

    [SerializeField]
    private GameObject m_itemPreb;

    [SerializeField]
    private WeddingHallUI_WeddingOptionList m_optionList;

    private int mOccupyCount;

    private int m_InitCount = 18;

    private List<WeddingHallUI_WeddingStatusItem> m_WeddingStatusList = new List<WeddingHallUI_WeddingStatusItem>();

	// Use this for initialization
	void Start () {
        for (int i = 0; i < m_InitCount; ++i)
        {
            GameObject itemRoot = UnityEngine.Object.Instantiate(m_itemPreb) as GameObject;
            m_simpleGrid.AddItemToGrid(itemRoot);
            itemRoot.SetActive(false);
            WeddingHallUI_WeddingStatusItem itemScript = itemRoot.GetComponent<WeddingHallUI_WeddingStatusItem>();
            m_WeddingStatusList.Add(itemScript);
        }
	}

    /// <summary>
    /// Hides every row first, since occupancy is 0, then fills one row per record in order and
    /// resets the panel's scroll position. An empty list leaves all rows hidden.
    /// </summary>
    public void InitLineList(List<WeddingStatusItemInfo> rankItems)
    {
        mOccupyCount = 0;
        HideAllRankItem();
        for (int i = 0; i < rankItems.Count; i++)
        {
            WeddingHallUI_WeddingStatusItem temp = OccupyRankItem();
            if (temp != null)
            {
                temp.SetRankInfo(rankItems[i], m_optionList);
                temp.gameObject.SetActive(true);
            }
        }
        m_ParentPanel.ResetPosition();
    }

    private void HideAllRankItem()
    {
        for (int i = mOccupyCount; i < m_WeddingStatusList.Count; ++i)
        {
            m_WeddingStatusList[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Reuses the next row or clones the prefab. A clone without the row component is destroyed and
    /// null is returned, so that record gets no row.
    /// </summary>
    private WeddingHallUI_WeddingStatusItem OccupyRankItem()
    {
        WeddingHallUI_WeddingStatusItem ret = null;
        if (mOccupyCount < m_WeddingStatusList.Count)
        {
            ret = m_WeddingStatusList[mOccupyCount];
            mOccupyCount++;
        }
        else
        {
            GameObject clone = (GameObject)Instantiate(m_itemPreb, m_itemPreb.transform.position, m_itemPreb.transform.rotation);
            if (clone != null)
            {
                ret = clone.GetComponent<WeddingHallUI_WeddingStatusItem>();
                if (ret != null)
                {
                    m_simpleGrid.AddItemToGrid(clone);
                    m_WeddingStatusList.Add(ret);
                    mOccupyCount++;
                }
                else
                {
                    Destroy(clone);
                }
            }
        }
        return ret;
    }
}

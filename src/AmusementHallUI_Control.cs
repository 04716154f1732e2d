/*
 * Hall window that lists the park's rooms one page at a time. OnShowWnd hides the create and
 * password panels and requests page 0. Each list reply rewrites the page label and the room cells,
 * reusing cells from m_Rooms by position and hiding any extras. Tapping a cell sends a try-enter
 * for the room at the same position in m_RoomList; if the server asks for a password, the password
 * panel collects it and sends an enter request for the room id the server named. The create, quick
 * join, paging, refresh and back buttons each send one message or call, and failures show the
 * server's error as a tip.
 */
using System.Collections.Generic;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Amusement;
using UnityEngine;

/// <summary>
/// The amusement park's hall (UI_AmusementHall, the world's park building): the park's rooms page
/// by page; a room tapped is entered (its password asked when it has one), a new room is created
/// with a name and a password, or the first open room is joined. The room itself opens when the
/// server lets the player in (MainLogic's amusement room entry).
/// </summary>
public class AmusementHallUI_Control : UIWnd
{
    // The park's scene and the title its rooms are created with.
    private const byte c_SceneID = 1;
    private const byte c_TitleID = 1;

    [SerializeField]
    private UISimpleGrid m_RoomGrid;
    // A room of the list (a template): its m_LabelRoomID, m_LabelRoomName, m_LabelCount and m_SpriteLock; a tap on it tells the window.
    [SerializeField]
    private GameObject m_RoomPrefab;
    [SerializeField]
    private UILabel m_LabelPage;
    [SerializeField]
    private GameObject m_CreatePanel;
    [SerializeField]
    private UIInput m_InputName;
    [SerializeField]
    private UIInput m_InputPwd;
    [SerializeField]
    private GameObject m_PwdPanel;
    [SerializeField]
    private UIInput m_InputRoomPwd;

    /// <summary>
    /// Cell i shows room i of m_RoomList.
    /// </summary>
    private List<GameObject> m_Rooms = new List<GameObject>();
    private List<AmusementRoomBrief> m_RoomList = new List<AmusementRoomBrief>();
    private ushort m_CurPage = 0;
    private ushort m_PageCount = 1;
    /// <summary>
    /// Page size, taken from the count of rooms on page 0.
    /// </summary>
    private int m_PerPage = 0;
    private uint m_PwdRoomID = 0;

    void Start()
    {
        NetObserver.AddNetMsgProcessor(Game_ProtocolID.CL_RequestAmusementRoomListRes, OnGetRoomList);
        NetObserver.AddNetMsgProcessor(Game_ProtocolID.CJ_RequestAmusementRoomPwd, OnRequestRoomPwd);
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_EnterAmusementRoomFail, OnEnterRoomFail);
        NetObserver.AddNetMsgProcessor(7429, OnCreateRoomFail);
    }

    public override void OnShowWnd(WndData wndData)
    {
        base.OnShowWnd(wndData);

        m_CreatePanel.SetActive(false);
        m_PwdPanel.SetActive(false);
        RequestRoomList(0);
    }

    void RequestRoomList(ushort page)
    {
        GameMsg_C2S_RequestAmusementRoomList msg = new GameMsg_C2S_RequestAmusementRoomList();
        msg.m_RequestPage = page;
        MainLogic.SendMsg(msg);
    }

    void OnGetRoomList(GameMsgBase msg)
    {
        GameMsg_S2C_RequestAmusementRoomListRes res = (GameMsg_S2C_RequestAmusementRoomListRes)msg;
        m_RoomList = res.m_RoomInfoList;
        m_CurPage = res.m_nCurPage;
        // The total is the count of rooms; a page holds as many as the first page.
        if (m_CurPage == 0)
        {
            m_PerPage = m_RoomList.Count;
        }
        // Example: 8 rooms on page 0 and 21 in total give (21+7)/8 = 3 pages. A total of 0 gives
        // 0, which is set back to 1. If page 0 was empty, m_PerPage is 0 and one page is assumed.
        m_PageCount = (ushort)((m_PerPage > 0) ? (res.m_nTotalCount + m_PerPage - 1) / m_PerPage : 1);
        if (m_PageCount == 0)
        {
            m_PageCount = 1;
        }
        m_LabelPage.text = (m_CurPage + 1).ToString() + "/" + m_PageCount.ToString();

        for (int i = 0; i < m_RoomList.Count; i++)
        {
            GameObject go;
            if (i < m_Rooms.Count)
            {
                go = m_Rooms[i];
            }
            else
            {
                go = (GameObject)Instantiate(m_RoomPrefab);
                m_RoomGrid.AddItemToGrid(go);
                m_Rooms.Add(go);
            }
            go.SetActive(true);
            AmusementRoomBrief room = m_RoomList[i];
            int nPlayers = 0;
            // Players are the nonzero entries of m_PlayerSex, and its length is shown as the
            // room's size. For example, {1,0,2,0} shows "2/4".
            foreach (byte sex in room.m_PlayerSex)
            {
                if (sex != 0)
                {
                    nPlayers++;
                }
            }
            // Room ids are padded to three digits, so 7 shows as "007".
            go.transform.Find("m_LabelRoomID").GetComponent<UILabel>().text = room.m_RoomID.ToString("D3");
            go.transform.Find("m_LabelRoomName").GetComponent<UILabel>().text = room.m_RoomName;
            go.transform.Find("m_LabelCount").GetComponent<UILabel>().text = nPlayers.ToString() + "/" + room.m_PlayerSex.Length.ToString();
            go.transform.Find("m_SpriteLock").gameObject.SetActive(room.m_HasPwd);
        }
        for (int i = m_RoomList.Count; i < m_Rooms.Count; i++)
        {
            m_Rooms[i].SetActive(false);
        }
    }

    void OnClickRoom(GameObject go)
    {
        // A cell's position picks the room, and a cell beyond the current list is ignored.
        int index = m_Rooms.IndexOf(go);
        if (index >= 0 && index < m_RoomList.Count)
        {
            GameMsg_C2S_TryEnterAmusementRoom msg = new GameMsg_C2S_TryEnterAmusementRoom();
            msg.m_RoomId = m_RoomList[index].m_RoomID;
            MainLogic.SendMsg(msg);
        }
    }

    void OnRequestRoomPwd(GameMsgBase msg)
    {
        // The room id comes from the server's request, not from the cell tapped.
        m_PwdRoomID = ((GameMsg_S2C_RequestAmusementRoomPwd)msg).m_RoomId;
        m_InputRoomPwd.text = string.Empty;
        m_PwdPanel.SetActive(true);
    }

    void OnClickPwdOkBtn()
    {
        GameMsg_C2S_RequestEnterAmusementRoom msg = new GameMsg_C2S_RequestEnterAmusementRoom();
        msg.m_RoomId = m_PwdRoomID;
        msg.m_RoomPwd = m_InputRoomPwd.text;
        MainLogic.SendMsg(msg);
        m_PwdPanel.SetActive(false);
    }

    void OnClickPwdCloseBtn()
    {
        m_PwdPanel.SetActive(false);
    }

    void OnClickCreateBtn()
    {
        m_InputName.text = SystemTips.GetTipsContent("CreateRoom_DefaultName");
        m_InputPwd.text = string.Empty;
        m_CreatePanel.SetActive(true);
    }

    void OnClickCreateOkBtn()
    {
        GameMsg_C2S_RequestCreateAmusementRoom msg = new GameMsg_C2S_RequestCreateAmusementRoom();
        msg.m_RoomName = m_InputName.text;
        msg.m_Password = m_InputPwd.text;
        msg.m_TitleID = c_TitleID;
        msg.m_SceneID = c_SceneID;
        MainLogic.SendMsg(msg);
    }

    void OnClickCreateCloseBtn()
    {
        m_CreatePanel.SetActive(false);
    }

    void OnClickQuickBtn()
    {
        GameMsg_C2S_AmuseApplyMatch msg = new GameMsg_C2S_AmuseApplyMatch();
        // Quick join sends create as false, with the default room name and the park's scene and
        // title.
        msg.m_bCreate = false;
        msg.m_strRoomName = SystemTips.GetTipsContent("CreateRoom_DefaultName");
        msg.m_intTitleID = c_TitleID;
        msg.m_intSceneID = c_SceneID;
        MainLogic.SendMsg(msg);
    }

    void OnClickPrevBtn()
    {
        // Paging stays within 0 to m_PageCount - 1, so no request is sent past either end.
        if (m_CurPage > 0)
        {
            RequestRoomList((ushort)(m_CurPage - 1));
        }
    }

    void OnClickNextBtn()
    {
        if (m_CurPage + 1 < m_PageCount)
        {
            RequestRoomList((ushort)(m_CurPage + 1));
        }
    }

    void OnClickRefreshBtn()
    {
        RequestRoomList(m_CurPage);
    }

    void OnClickBackBtn()
    {
        if (CSceneBehaviour.Current != null)
        {
            WorldScene world = CSceneBehaviour.Current.gameObject.GetComponent<WorldScene>();
            if (world != null)
            {
                // The window closes by leaving the building through the world scene, only when the
                // current scene has a WorldScene.
                world.LeaveBuilding(UIID);
            }
        }
    }

    /// <summary>
    /// The server's error is the tip's key.
    /// </summary>
    void OnEnterRoomFail(GameMsgBase msg)
    {
        // The server's error string is used as the tip key.
        TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent(((GameMsg_S2C_EnterAmusementRoomFail)msg).m_strError));
    }

    void OnCreateRoomFail(GameMsgBase msg)
    {
        TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent(((GameMsg_S2C_RequestCreateAmusementRoomFail)msg).m_strError));
    }
}

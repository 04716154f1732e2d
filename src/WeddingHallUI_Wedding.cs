using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Wedding;
using UnityEngine;

/// <summary>
/// The wedding rooms of the hall: a paged list of the rooms open now. A room is entered by tap
/// (with its password when locked); a couple enters their own room from here too.
/// </summary>
public class WeddingHallUI_Wedding : NetMonoBehaviour
{
    [SerializeField]
    WeddingHallUI_WeddingRoomList m_RoomList = null;
    [SerializeField]
    GameObject m_PwdPanel = null;
    [SerializeField]
    UIInput m_PwdInput = null;
    [SerializeField]
    int m_PageCount = 2;

    WeddingHallUI_WeddingRoomUnit m_RoomUnit = null;
    uint m_nPwdRoomID = 0;

    void Start()
    {
        NetObserver.AddNetMsgProcessor(5405, OnRoomListRes);
        NetObserver.AddNetMsgProcessor(5409, OnTryEnterFail);
        NetObserver.AddNetMsgProcessor(5414, OnMyRoomFail);
    }

    public void Init()
    {
        m_PwdPanel.SetActive(false);
        if (m_RoomList.HasInit)
        {
            m_RoomList.RefreshCurrent();
        }
        else
        {
            m_RoomList.ReinitList(m_PageCount);
        }
    }

    public void DestorySearch(WeddingHallUI_WeddingRoomUnit roomUnit)
    {
        m_RoomUnit = null;
    }

    public void RequestSearch(WeddingHallUI_WeddingRoomUnit roomUnit)
    {
        m_RoomUnit = roomUnit;
        GameMsg_C2S_RequestWeddingRoomList msg = new GameMsg_C2S_RequestWeddingRoomList();
        msg.m_nPage = (ushort)roomUnit.RoomPage;
        MainLogic.SendMsg(msg);
    }

    void OnRoomListRes(GameMsgBase msg)
    {
        GameMsg_S2C_RequestWeddingRoomListRes res = (GameMsg_S2C_RequestWeddingRoomListRes)msg;
        if (m_RoomUnit != null)
        {
            m_RoomUnit.InitRooms(res.m_nCurPage, res.m_nTotalCount, res.m_RoomList);
        }
    }

    public void RequestTryEnterRoom(uint roomId, string pwd)
    {
        GameMsg_C2S_TryEnterWeddingRoom msg = new GameMsg_C2S_TryEnterWeddingRoom();
        msg.m_nRoomID = roomId;
        msg.m_strRoomPwd = pwd;
        MainLogic.SendMsg(msg);
    }

    /// <summary>
    /// A room button of the list (WeddingHallUI_WeddingRoomItem) was tapped.
    /// </summary>
    void OnRoomClick(GameObject go)
    {
        WeddingHallUI_WeddingRoomItem item = go.GetComponent<WeddingHallUI_WeddingRoomItem>();
        if (item == null)
        {
            item = NGUITools.FindInParents<WeddingHallUI_WeddingRoomItem>(go);
        }
        if (item != null && item.m_nRoomID != 0)
        {
            m_nPwdRoomID = item.m_nRoomID;
            RequestTryEnterRoom(item.m_nRoomID, string.Empty);
        }
    }

    /// <summary>
    /// The room was not entered (a locked room without or with a wrong password, a full room):
    /// the reason is shown, and the password box stays open for another try at a room tapped.
    /// </summary>
    void OnTryEnterFail(GameMsgBase msg)
    {
        GameMsg_S2C_TryEnterWeddingRoomFail fail = (GameMsg_S2C_TryEnterWeddingRoomFail)msg;
        TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent(fail.m_strError), null);
        if (m_nPwdRoomID != 0)
        {
            m_PwdInput.text = string.Empty;
            m_PwdPanel.SetActive(true);
        }
    }

    void OnPwdConfirmClick()
    {
        m_PwdPanel.SetActive(false);
        RequestTryEnterRoom(m_nPwdRoomID, m_PwdInput.text);
    }

    void OnPwdCancelClick()
    {
        m_nPwdRoomID = 0;
        m_PwdPanel.SetActive(false);
    }

    void OnClickMyRoomBtn()
    {
        MainLogic.SendMsg(new GameMsg_C2S_RequestEnterMyOwnWeddingRoom());
    }

    void OnMyRoomFail(GameMsgBase msg)
    {
        TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent(((GameMsg_S2C_RequestEnterMyOwnWeddingRoomFail)msg).m_strError), null);
    }

    void OnClickCloseBtn()
    {
        gameObject.SetActive(false);
    }
}

using PrideLor.Client.Network;
using PrideLor.Client.Network.TimeEgg;
using UnityEngine;

/// <summary>
/// The time egg's state (UI_TimeEggState), opened from an egg button with where the button stands:
/// in a park room the scene's egg (none, sealed with its time, or ready to open), in the world the
/// role's eggs. An egg ready to open gives its reward from here (the server's
/// GameMsg_S2C_QueryTimeEggReward opens the reward window).
/// </summary>
public class TimeEggStateUI_Ctrl : UIWnd
{
    [SerializeField]
    private UILabel m_LabelTitle;
    [SerializeField]
    private UILabel m_LabelContent;
    [SerializeField]
    private TimeEggStateRoom_Ctrl m_RoomState;
    [SerializeField]
    private TimeEggStateWorld_Ctrl m_WorldState;

    private TimeEggData.TimeEggLocation m_Location = TimeEggData.TimeEggLocation.Scene;

    void Start()
    {
        NetObserver.AddNetMsgProcessor(CMD.CMD_SYNC_ROLE_TIME_EGG_INFO, OnSyncRoleTimeEggInfo);
    }

    public override void OnShowWnd(WndData wndData)
    {
        base.OnShowWnd(wndData);

        if (wndData != null && wndData.ExData is TimeEggData.TimeEggLocation)
        {
            m_Location = (TimeEggData.TimeEggLocation)wndData.ExData;
        }
        InitState();
    }

    void InitState()
    {
        m_LabelTitle.text = TimeEggData.m_strEggTitle;
        m_LabelContent.text = TimeEggData.m_strEggContent;

        bool inScene = (m_Location == TimeEggData.TimeEggLocation.Scene);
        m_RoomState.gameObject.SetActive(inScene);
        m_WorldState.gameObject.SetActive(!inScene);
        if (inScene)
        {
            m_RoomState.Init(TimeEggData.GetTimeEggByID(AmusementData.m_SceneId));
        }
        else
        {
            m_WorldState.Init(TimeEggData.GetTimeEggList());
        }
    }

    void OnClickOpenBtn()
    {
        MainLogic.SendMsg(new GameMsg_C2S_QueryTimeEggReward());
    }

    void OnClickCloseBtn()
    {
        UIMgr.HideUI(UIID);
    }

    void OnSyncRoleTimeEggInfo(GameMsgBase msg)
    {
        if (gameObject.activeSelf)
        {
            InitState();
        }
    }
}

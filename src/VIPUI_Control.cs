using UnityEngine;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network;
using PrideLor.Client.Network.VIP;

/// <summary>
/// The VIP window (UI_VIP): the role's VIP level and each level's privileges as the login sent them
/// (VIPUI_InfoList pages through the levels), and the day's VIP reward, asked for with
/// GameMsg_C2S_GetDailyVIPReward and told by GameMsg_S2C_GetDailyVIPRewardResult.
/// </summary>
public class VIPUI_Control : UIWnd
{
    [SerializeField]
    private UILabel m_LabelLevel;
    [SerializeField]
    private VIPUI_InfoList m_InfoList;

    void Start()
    {
        NetObserver.AddNetMsgProcessor(GameMsgI.S2C_GetDailyVIPRewardResult, OnGetDailyRewardResult);
    }

    public override void OnShowWnd(WndData wndData)
    {
        CVIPInfo vipInfo = VIPData.Instance.VIPInfo;
        // A lapsed VIP shows no level.
        ushort nLevel = vipInfo.m_bValid ? vipInfo.m_nLevel : (ushort)0;
        m_LabelLevel.text = SystemTips.GetTipsContent("VIP_Symbol", string.Empty, nLevel.ToString());
        base.OnShowWnd(wndData);
        StartCoroutine(m_InfoList.InitVIPInfoList());
    }

    public override void OnHideWnd()
    {
        m_InfoList.ClearData();
        base.OnHideWnd();
    }

    void OnClickDailyRewardBtn()
    {
        MainLogic.SendMsg(new GameMsg_C2S_GetDailyVIPReward());
    }

    // 0 is the reward taken; 1 not a VIP or taken today; 2 and 3 the server's failures.
    void OnGetDailyRewardResult(GameMsgBase msg)
    {
        GameMsg_S2C_GetDailyVIPRewardResult res = (GameMsg_S2C_GetDailyVIPRewardResult)msg;
        TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("VIP_DailyRewardResult_" + res.m_nResult));
    }

    void OnClickCloseBtn()
    {
        UIMgr.HideUI(UIID);
    }
}

/*
 * Drives the lantern zone window. When it is shown with a LanternZoneWndParam, it fills in the
 * zone name and builds the stage pages through LanternZone_StagePageList. It then either plays the
 * star and advance effect or requests the chosen stage at once. RequestStageInfo asks the server
 * for the stage-start story when the stage has one, and for the stage info otherwise. The handlers
 * registered in Start open LanternZone_StageInfo on success or show tips on failure. Shared state
 * sits in the static LanternData fields (chosen stage, current zone, current stage info), which
 * the page list and the stage panel also read and write.
 */
using System.Collections;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Loader;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Lantern;
using UnityEngine;

public class LanternZoneUI_Control : UIWnd
{
    [SerializeField]
    private UILabel m_ZoneName;
    [SerializeField]
    private LanternZone_StageInfo m_StageInfo;
    [SerializeField]
    private LanternZone_StagePageList m_StagePageList;

    //传递参数
    private LanternZoneWndParam m_WndParam = null;

    public override void OnShowWnd(WndData wndData)
    {
        // The stage detail panel is hidden each time the window opens and shown again only when
        // OnGetZoneStageInfo runs.
        m_StageInfo.gameObject.SetActive(false);
        // Without parameters no pages are built and InitZoneInfo, the only place that sets
        // ReadyShow here, never runs.
        if(wndData != null && wndData.ExData != null)
        {
            m_WndParam = (LanternZoneWndParam)wndData.ExData;

            // Page building yields across frames, so it runs as a coroutine rather than inline.
            StartCoroutine(InitZoneInfo());
        }
    }

    public override void OnHideWnd()
    {
        base.OnHideWnd();
    }

    void Start()
    {
        // Server replies are routed by message type to these handlers, and each handler casts the
        // message to its specific type.
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_SendZoneStageInfo, OnGetZoneStageInfo);
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_SendZoneStageInfoFail, OnGetZoneStageInfoFail);
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_RequestLanternStoryFail, OnGetLanternStoryFail);
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_EnterStageFail, OnEnterStageFail);
    }
    //请求stage信息
    public void RequestStageInfo()
    {
        // Reads LanternData.m_ChoosedStage, which ClickStageItem or SetCurStagePoint set, and
        // sends nothing when no brief info exists for it.
        LanternZoneStageBriefInfo info = LanternData.GetStageBriefInfoByIndex(LanternData.m_ChoosedStage);
        if (info != null)
        {
            if (info.m_HasStory)
            {
                // Stages with a story ask for the STAGE_START story first; if that fails,
                // OnGetLanternStoryFail falls back to the same stage-info request as the else
                // branch.
                GameMsg_C2S_RequestLanternStory msgstory = new GameMsg_C2S_RequestLanternStory();
                msgstory.m_StoryType = (byte)LanternStoryType.STAGE_START;
                msgstory.m_IsMainStage = LanternData.m_IsChooseMainPlot;
                // The zone index is filled only when a current zone exists; otherwise the message
                // keeps its default value.
                if (LanternData.m_CurZoneInfo != null)
                {
                    msgstory.m_ZoneID = LanternData.m_CurZoneInfo.m_ZoneIndex;
                }
                msgstory.m_StageID = LanternData.m_ChoosedStage;
                MainLogic.SendMsg(msgstory);

                // Waits for either the story result or its failure message.
                MsgWaitControl.StartWaiting(GameMsgType.MSG_S2C_RequestLanternStoryRes, GameMsgType.MSG_S2C_RequestLanternStoryFail);
            }
            else
            {
                GameMsg_C2S_RequestZoneStageInfo msg = new GameMsg_C2S_RequestZoneStageInfo();
                msg.m_IsMainStage = LanternData.m_IsChooseMainPlot;
                if (LanternData.m_CurZoneInfo != null)
                {
                    msg.m_ZoneIndex = LanternData.m_CurZoneInfo.m_ZoneIndex;
                }
                msg.m_StageIndex = LanternData.m_ChoosedStage;
                MainLogic.SendMsg(msg);

                MsgWaitControl.StartWaiting(GameMsgType.MSG_S2C_SendZoneStageInfo, GameMsgType.MSG_S2C_SendZoneStageInfoFail);
            }
        }
    }

    IEnumerator InitZoneInfo()
    {
        // Expects LanternData.m_CurZoneInfo to be set before the window is shown.
        m_ZoneName.text = LanternData.m_CurZoneInfo.m_ZoneName;

        IEnumerator itor = m_StagePageList.InitStagePageList(m_WndParam.m_CurStage,m_WndParam);
        // Drains the page-list coroutine by hand, yielding one frame per step, so everything below
        // runs only after all pages exist.
        while(itor.MoveNext())
        {
            yield return null;
        }

        //1.en from mainui play good effect,2.en from story to next stage
        if(m_WndParam.m_EnterZoneType == 1 || m_WndParam.m_EnterZoneType == 2)
        {
            // Types 1 and 2 animate the stars on the current stage, then move the marker to the
            // next stage and optionally auto-start it.
            m_StagePageList.ShowStageEffect(m_WndParam.m_StarCount,m_WndParam.m_CurStage,m_WndParam.m_NextStage,m_WndParam.m_AutoStart);
        }
        else if(m_WndParam.m_EnterZoneType == 3)
        {
            // Type 3 selects the current stage directly and requests its info with no animation.
            LanternData.m_ChoosedStage = m_WndParam.m_CurStage;
            
            RequestStageInfo();
        }

        // Set only after the pages are built and the entry action has been started.
        ReadyShow = true;
    }

    void OnClickReturnBtn()
    {
        // Clears the shared zone and stage info before hiding, so the next opening does not show
        // stale data.
        LanternData.m_CurStageInfo = null;
        LanternData.m_CurZoneInfo = null;

        UIMgr.HideUI(UIID);
    }

    void OnGetZoneStageInfo(GameMsgBase msg)
    {
        // InitStageInfo reads LanternData.m_CurStageInfo, not msg.
        m_StageInfo.gameObject.SetActive(true);
        m_StageInfo.InitStageInfo();
    }

    void OnGetZoneStageInfoFail(GameMsgBase msg)
    {
        // The error key carried by the message is turned into display text through SystemTips.
        GameMsg_S2C_SendZoneStageInfoFail errorMsg = (GameMsg_S2C_SendZoneStageInfoFail)msg;
        string tips = SystemTips.GetTipsContent(errorMsg.m_strError);
        TipsBoxControl.ShowOKTipsBox(tips, null);
    }

    void OnGetLanternStoryFail(GameMsgBase msg)
    {
        GameMsg_S2C_RequestLanternStoryFail failMsg = (GameMsg_S2C_RequestLanternStoryFail)msg;

        // Only a failed stage-start story triggers the fallback stage-info request; other story
        // types are ignored here.
        if (failMsg.m_StoryType == (byte)LanternStoryType.STAGE_START)
        {
            GameMsg_C2S_RequestZoneStageInfo msg2 = new GameMsg_C2S_RequestZoneStageInfo();
            msg2.m_IsMainStage = LanternData.m_IsChooseMainPlot;
            if (LanternData.m_CurZoneInfo != null)
            {
                msg2.m_ZoneIndex = LanternData.m_CurZoneInfo.m_ZoneIndex;
            }
            msg2.m_StageIndex = LanternData.m_ChoosedStage;
            MainLogic.SendMsg(msg2);

            MsgWaitControl.StartWaiting(GameMsgType.MSG_S2C_SendZoneStageInfo, GameMsgType.MSG_S2C_SendZoneStageInfoFail);
        }
    }

    void OnEnterStageFail(GameMsgBase msg)
    {
        GameMsg_S2C_EnterStageFail failMsg = (GameMsg_S2C_EnterStageFail)msg;

        // Every other error type is shown in an OK tip box.
        if(failMsg.m_ErrorType != (int)LanternErrorType.CRYSTAL_NOT_ENOUGH)//跳之前已经做过该提示了
        {
            string tips = SystemTips.GetTipsContent(failMsg.m_strError);
            TipsBoxControl.ShowOKTipsBox(tips, null);
        }
    }
}

/*
 * Runs one heart-beat dance match on the client. When the match is prepared, SetMatchEvent turns
 * the stage's round data into a timeline of named events. The class then reacts as each event
 * fires and as server messages arrive. The Add* helpers queue events whose function names match
 * the On* handlers below. Those handlers switch the phase flags (select, tradition, taigu, show)
 * and the operator cameras, and broadcast to the players in seats 0 to 3 by SendMessage. Scores
 * flow two ways: the public Handle* methods report this client's marks to the server, while
 * OnSyncRoundMark and OnEffectState apply marks the server pushes; both pick the scoreboard mode
 * from m_bAfterSelect.
 */
using System.Collections.Generic;
using UnityEngine;

public class CHeartBeatMatch : CMatchBase {

    [SerializeField]
    private HeartBeatUI_Control m_Control;

    [SerializeField]
    private HeartBeatSelectControl m_SelectControl;

    [SerializeField]
    private HeartBeatEffectControl m_EffectControl;

    [SerializeField]
    private CHeartBeatTraAni m_TraAni;

    [SerializeField]
    private CHeartBeatTGAni m_TGAni;

    [SerializeField]
    private Camera m_TraOperatorCam;

    [SerializeField]
    private Camera m_TGOperatorCam;

    [SerializeField]
    private Camera m_SelectHideCam;

    [SerializeField]
    private CMatchMarkBoard m_MarkBoard;

    [SerializeField]
    private HeartBeatMark m_HeartBeatMark;

    [SerializeField]
    private Animation m_ReadyAni;

    [SerializeField]
    private Animation m_GoAni;

    [SerializeField]
    private CShowTimeFx m_ShowTimeFx;

    [SerializeField]
    private GameObject m_SelectEffectPrefab;

    [SerializeField]
    private Transform m_TGBeginPos;

    [SerializeField]
    private Transform m_TGCheckPos;

    [SerializeField]
    private Transform m_TGCheckEdgeRight;


    [SerializeField]
    private Transform m_TraTimeLine;

    [SerializeField]
    private Transform m_TraTimeLineShow;

    [SerializeField]
    private Transform m_TraTimeLineBegin;

    [SerializeField]
    private Transform m_TraTimeLineEnd;

    [SerializeField]
    private Transform m_TraCheckLine;

    [SerializeField]
    private Transform m_TraCheckEdgeRight;
    
    [SerializeField]
    private GameObject m_btnQuitRoom;

    /// <summary>
    /// True when this client dances rather than watches. It is set in OnMatchPrepare before
    /// SetMatchEvent, which schedules the bar, ball and round events only for dancers. It also
    /// decides whether the operator cameras turn on and whether the end-room request is sent.
    /// </summary>
    private bool mIsDancer = false;
    /// <summary>
    /// Set in OnMatchBegin and cleared by OnMatchEnd or OnRoomEnd; both check it first, so music
    /// clearing and the close-down happen once.
    /// </summary>
    private bool mMatchOpen = false;
	
	/// <summary>
	/// Becomes true when the server ends partner selection. From then on every mark refresh and
	/// every top/last check uses the board's heart-beat scoring instead of the plain one.
	/// </summary>
	private bool m_bAfterSelect = false;
    /// <summary>
    /// Set by the server's start-select message and cleared by its end-select message. The select
    /// buttons show only while this flag and m_bIsSelectTime are both true, so whichever of the two
    /// arrives second opens them.
    /// </summary>
    private bool m_bIsStartSelect = false;
    /// <summary>
    /// Timeline flag for the select window, set by OnSelectTimeBegin and cleared by
    /// OnSelectTimeEnd; OnSelectPartner ignores picks outside it.
    /// </summary>
    private bool m_bIsSelectTime = false;

    /// <summary>
    /// The taigu and tradition flags choose the bonus rule in OnSyncRoundMark. Exactly one of them
    /// must be true for any bonus; otherwise the bonus stays None.
    /// </summary>
    private bool m_bIsTaiguTime = false;
    private bool m_bIsTranditionTime = false;
    /// <summary>
    /// Set in OnRoomEnd when the main role's team won; reset in OnMatchPrepare.
    /// </summary>
    private bool m_bIsShowWinner = false;

    /// <summary>
    /// Last bonus tier shown on the main player; HandleBeatMark reports and redisplays only when a
    /// new tier differs from it.
    /// </summary>
    private ContinuousBeatBonus m_OldBeatBonus;

    /// <summary>
    /// Tier earned by the last tradition round, set in HandleRoundMarkTra. HandleBeatMark keeps it
    /// as a floor while the combo is nonzero, and clears it once the shown tier changes.
    /// </summary>
    private ContinuousBeatBonus m_TraBeatBonus;

    /// <summary>
    /// Timing values and round lists read by SetMatchEvent. StageInfo and StageDatail both return
    /// this same instance, one through the base type and one through the concrete type.
    /// </summary>
    private CHeartBeatStageInfo mStageInfo = new CHeartBeatStageInfo();

    /// <summary>
    /// Places the dancer figures. It is initialised in OnMatchBegin, advanced every frame while the
    /// match runs, and regrouped by team after selection.
    /// </summary>
    private HeartBeatDancerPos m_HeartBeatDancerPos = new HeartBeatDancerPos();

    //间隔回合数抛出一个小动物表情
    private int m_nIntervalRound = 4;
    //本舞台人的个数
    private int m_nPlayernCount;
    //本舞台观众的个数
    private int m_nAudienceCount;
    //当前正经历的回合数
    private int m_nValidRound;
    public override CMatchStageInfo StageInfo
    {
        get
        {
            return mStageInfo;
        }
    }

    public CHeartBeatStageInfo StageDatail
    {
        get
        {
            return mStageInfo;
        }
    }

    public bool IsDancer
    {
        get
        {
            return mIsDancer;
        }
    }

    public bool MatchOpen
    {
        get
        {
            return mMatchOpen;
        }
    }

    public bool IsSelectTime
    {
        get
        {
            return m_bIsSelectTime;
        }
    }

    public bool IsShowWinner
    {
        get
        {
            return m_bIsShowWinner;
        }
    }

    /// <summary>
    /// The network handlers are registered once on wake, after the base setup.
    /// </summary>
    public override void OnAwake()
    {

        base.OnAwake();

        RegistHeartBeatModelMsg();
    }

    /// <summary>
    /// The two animators and the dancer positions advance only while the match has started; the
    /// base update runs after them either way.
    /// </summary>
    public override void OnUpdate()
    {
        if(IsStart)
        {
            m_TraAni.OnUpdate();
            m_TGAni.OnUpdate();
            m_HeartBeatDancerPos.OnUpdate(DeltaTime);
        }

        base.OnUpdate();
    }

    /// <summary>
    /// Binds server message ids to the handlers below. The raw ids 5195 to 5197 feed
    /// OnStartSelectTime, OnEndSelectTime and OnSelectPartner.
    /// </summary>
    private void RegistHeartBeatModelMsg()
    {
        NetObserver.AddNetMsgProcessor((int)PrideLor.Client.Network.S2CRoomMsgId.SyncRoundMark, OnSyncRoundMark);
        NetObserver.AddNetMsgProcessor((int)PrideLor.Client.Network.S2CRoomMsgId.RoomEnd, OnRoomEnd);
        NetObserver.AddNetMsgProcessor((int)PrideLor.Client.Network.S2CRoomMsgId.SyncEffectState, OnEffectState);
        NetObserver.AddNetMsgProcessor(5195, OnStartSelectTime);
        NetObserver.AddNetMsgProcessor(5196, OnEndSelectTime);
        NetObserver.AddNetMsgProcessor(5197, OnSelectPartner);
        NetObserver.AddNetMsgProcessor((int)PrideLor.Client.Network.CMD.CMD_SET_HEARTBEAT_MARK, OnRefreshHeartBeatMark);

        NetObserver.AddNetMsgProcessor((int)PrideLor.Client.Network.S2CPetMsgId.SyncPetDanceEmotion, OnSyncPetEmotion);
    }

    /// <summary>
    /// Builds the whole match timeline from the stage info, with all times in seconds. One round
    /// lasts fLoopTime. Round n (counted from 1) starts at fOffset + fLoopTime * (n - 1), after
    /// fOffset has been pushed forward by the time the bar needs to reach the check line. Watchers
    /// get only the countdown, dance, end and phase events. Dancers also get the bar speed changes
    /// and every tradition round, taigu bar and ball.
    /// </summary>
    private void SetMatchEvent()
    {
       float fLoopTime = mStageInfo.RoundTime;
	   float fOffset = mStageInfo.mOffset;
	   // An early time adjustment one round before the offset, at the same moment as the Ready
	   // countdown.
	   AddAdjustTime(fOffset - fLoopTime);

       //调整时间条起始格的位置，使凝聚时头和时间条长度匹配
       if(!Mathf.Approximately(mStageInfo.mKSpeed, 1))
       {
            // Scales the bar's length from its end by mKSpeed. With the end at x 10, the begin at
            // x 0 and mKSpeed 0.5, the begin moves to x 5, which halves the length.
            Vector3 pos = m_TraTimeLineBegin.position;
            pos.x = m_TraTimeLineEnd.position.x - (m_TraTimeLineEnd.position.x - m_TraTimeLineBegin.position.x) * mStageInfo.mKSpeed;
            m_TraTimeLineBegin.position = pos;
       }


       // Full bar length. fTotalDis / fLoopTime is the steady bar speed, so any distance d along
       // the bar takes d * fLoopTime / fTotalDis seconds.
       float fTotalDis = m_TraTimeLineEnd.position.x - m_TraTimeLineBegin.position.x;

       // Distance still to cover before the first beat reaches the check line: from the check line
       // to the bar end, plus from the bar begin to the visible start.
       float fDis2 = m_TraTimeLineEnd.position.x - m_TraCheckLine.position.x + (m_TraTimeLineShow.position.x - m_TraTimeLineBegin.position.x);

       // count and fTime2 split the offset so that, for a non-negative offset, fTime2 lies in
       // [fLoopTime, 2 * fLoopTime). With fLoopTime 2 and fOffset 9, count is 4 - 1 = 3 and fTime2
       // is 9 - 6 = 3.
       int count = (int)(fOffset / fLoopTime) - 1;
       float fTime2 = fOffset - fLoopTime * count;
	   
       
	   //倒数3 2 1
       AddCountDown(fOffset - fLoopTime, MatchCountDown.Ready);
       
	   //凝聚耳语
	   float fBeginTime = fLoopTime * 4;
       // Prepare-dance fires four rounds before the offset when there is room for it: offset 9
       // with rounds of 2 gives time 1. Otherwise it falls back to fTime2, so offset 5 gives 3.
       if(fOffset >= fBeginTime)
       {
           AddPrepareDance(fOffset - fBeginTime);
       }
       else
       {
           AddPrepareDance(fTime2);
       }


       // Pushes fOffset forward by the time needed to cover fDis2 at steady speed: fDis2 5,
       // fLoopTime 2 and fTotalDis 10 add 1 second. Go and every later round and phase time are
       // measured from this shifted value, while Ready and prepare-dance used the unshifted one.
       fOffset += (fDis2) * fLoopTime / fTotalDis;
	   //GO
	   AddCountDown(fOffset - 0.3f, MatchCountDown.Go);
	   
	   //开始跳舞
	   AddStartDance(mStageInfo.mDanceTime);
	   //结束舞蹈
	   AddMatchEnd(mStageInfo.mMatchTime);
       
        // Passes the dance start time and the ratio of the song BPM to the default BPM to the
        // queued-state setup.
        OnQueueState(mStageInfo.mDanceTime, RoomData.PlaySongBPM / PlayerStageStyle.DefaultBpm);
        

        // Only dancers see and play the scrolling bar and the taigu balls, so those timing events
        // are queued for them alone.
        if(mIsDancer)
        {
		    //设置时间条速度
		    float speed = fTotalDis/ fTime2;
            // The bar first runs at fTotalDis / fTime2 so it spans its length during the lead-in:
            // 10 / 3 ≈ 3.33 units per second. At fTime2 it switches to the steady speed of one
            // length per round: 10 / 2 = 5.
            m_TraAni.TimeLineSpeed = speed;
			
			//调整时间条数度
		    speed = fTotalDis / fLoopTime;
            AddAdjustSpeed(fTime2, speed);

            // Running end time of the last placed round. It feeds AddRoundOver, so it stays 0 if
            // no round is placed.
            float fRoundEndOffsetTime = 0;

            //凝聚结束后显示器到达屏幕右侧的时间
            float fRoundTranTime1 = (m_TraCheckEdgeRight.position.x - m_TraTimeLineShow.position.x) * fLoopTime / fTotalDis;
            // fRoundTranTime1 turns the distance from the visible start to the right edge into
            // seconds by the steady-speed rule. A taigu ball crosses from the begin position to
            // the check position in fLoopTime / mKSpeed seconds: distance 8, fLoopTime 2 and
            // mKSpeed 0.5 give 4 seconds and a ball speed of 2.
            float distance = Mathf.Abs(m_TGCheckPos.position.x - m_TGBeginPos.position.x);
            float fRoundTime = fLoopTime / mStageInfo.mKSpeed;
            float fSpeed = distance / fRoundTime;
            m_TGAni.BallSpeed = fSpeed;

            //TG回合时间偏移
            float fShowEndOffset2 = mStageInfo.mOffset_2 - fRoundTime;

            // fShowEndOffset2 works as a cursor for taigu rounds. Lead-in bars are placed one
            // round apart going backwards while the time stays above one round. With mOffset_2 12,
            // fRoundTime 4 and fLoopTime 2, the cursor starts at 8 and bars go at 6 and 4.
            for (float time = fShowEndOffset2 - fLoopTime; time > fLoopTime; time -= fLoopTime)
            {
                AddRoundBar(time);
            }
            
            //TG回合挡板提前放下时间
            float askBarTime = 0.1f;
         
            //break时，有几个miss
            int miss = 0;
            
            // Walks the rounds by key, which is the round number counted from 1. Type 2 queues a
            // round begin/end pair; type 1 places a taigu bar and its balls. Taigu times build on
            // the cursor as each round is placed, so they come out right only if entries arrive in
            // round order.
            foreach (var it in mStageInfo.RoundInfoMap)
            {
                if (it.Value.m_RoundType == 2)
                {
                    //拉锯回合
                    fRoundEndOffsetTime = fOffset + fLoopTime * (it.Key - 1);
                    // The end of the pair comes fRoundTranTime1 after the begin, once the bar has
                    // covered the distance to the right edge.
                    AddRound(fRoundEndOffsetTime, fRoundEndOffsetTime + fRoundTranTime1, it.Key);
                    // 凝聚挡板时间
                    fShowEndOffset2 = mStageInfo.mOffset_2 + fLoopTime * (it.Key - 1);
                    // Re-anchors the taigu cursor on this round's slot from mOffset_2 and clears
                    // the miss count, so a run of empty taigu rounds is counted only from here.
                    miss = 0;
                }
                else if (it.Value.m_RoundType == 1)
                {
                    //TG回合
                    if (it.Value.m_TaiguInfo.m_bAllEmpty)
                    {
                        // An all-empty taigu round places nothing, but it still takes one round of
                        // time and lengthens the miss run.
                        fShowEndOffset2 += fLoopTime;
                        ++miss;
                    }
                    else
                    {
                        //break
                        if (miss >= SystemSetting.AdjustRound)
                        {
                            // After at least SystemSetting.AdjustRound empty rounds, the rounds
                            // beyond that count are hidden and time is resynced. Example:
                            // AdjustRound 2, fLoopTime 2, and 5 misses ending at cursor 30. Then
                            // miss2 is 3, the UI hides from 24.1 to 29.9, and the adjustment lands
                            // at 29.5.
                            int miss2 = miss - SystemSetting.AdjustRound;
                            float fTempTime = fShowEndOffset2 - miss2 * fLoopTime;

                            AddHideUIBegin(fTempTime + askBarTime);
                            AddHideUIEnd(fShowEndOffset2 - askBarTime);

                            AddAdjustTime(fShowEndOffset2 - 0.5f);
                        }
                        // Resets the miss run; the round bar then goes at the cursor, which is the
                        // start of this round.
                        miss = 0;

                        // 添加回合挡板
                        AddRoundBar(fShowEndOffset2);



                        // 添加回合小球
                        if (it.Value.m_TaiguInfo != null && it.Value.m_TaiguInfo.BallList.Count > 0)
                        {
                            // 重点球放在一个回合的最后
                            int index = 0;
                            // The first pass counts the real balls, those strictly between Empty
                            // and Max, so that the last real ball in the list can be flagged as
                            // the key ball.
                            foreach(var ballType in it.Value.m_TaiguInfo.BallList)
                            {
                                if(ballType > TaiguBallType.Empty && ballType < TaiguBallType.Max)
                                {
                                    ++index;
                                }
                            }

                            // Each list slot, empty or not, takes fLoopTime / count, so the cursor
                            // advances by exactly one round. With fLoopTime 2 and slots [Empty, A,
                            // Empty, B] from cursor t, A lands at t + 0.5 and B, the key ball, at
                            // t + 1.5; the cursor ends at t + 2.
                            int callIndex = 0;
                            float fTime1 = fLoopTime / it.Value.m_TaiguInfo.BallList.Count;
                            foreach (var ballType in it.Value.m_TaiguInfo.BallList)
                            {
                                if (ballType > TaiguBallType.Empty && ballType < TaiguBallType.Max)
                                {
                                    ++callIndex;
                                    bool bKeyBall = false;
                                    if(callIndex == index)
                                    {
                                        bKeyBall = true;
                                    }
                                    // The ball event carries its type, its key flag and its round
                                    // number.
                                    AddRoundBall(fShowEndOffset2, ballType, bKeyBall, it.Key);


                                }
                                fShowEndOffset2 += fTime1;
                            }

                        }

                        // The round's end, meaning the cursor after its last slot, becomes the
                        // last-round time. Whichever branch set it last decides when round-over
                        // fires: fRoundTranTime1 + 0.5 seconds later.
                        fRoundEndOffsetTime = fShowEndOffset2;
                    }
                }
            }


            
            //凝聚最后一个回合结束模拟》》》》

            float totalTime = fRoundEndOffsetTime + fRoundTranTime1 + 0.5f;

            // 回合结束
            AddRoundOver(totalTime);
        }

        // 添加SelectTime开始、结束事件
        foreach(var it in mStageInfo.SelectTimeList)
        {
            // Round numbers become times from the shifted offset. The stop-miss mark sits one
            // round before the select window and is clamped to round 0. With fOffset 10, fLoopTime
            // 2, BeginTime 5 and EndTime 8, stop-miss is at 16, begin at 18 and end at 24. With
            // BeginTime 1, stop-miss clamps to 10.
            int beginTime = it.BeginTime - 2;
            if(beginTime < 0)
            {
                beginTime = 0;
            }

            AddStopMissForSelectTime(fOffset + fLoopTime * beginTime);
            AddSelectTimeBegin(fOffset + fLoopTime * (it.BeginTime - 1));
            AddSelectTimeEnd(fOffset + fLoopTime * (it.EndTime - 1));
        }

        // 添加凝聚开始、结束事件
        foreach(var it in mStageInfo.TranditionalTimeList)
        {
            // Tradition windows start at their first round and end after their last one (EndTime
            // rounds, not EndTime - 1), so they cover the whole last round.
            AddTranditionalTimeBegin(fOffset + fLoopTime * (it.BeginTime - 1));
            AddTranditionalTimeEnd(fOffset + fLoopTime * (it.EndTime));
        }

        // 添加TG开始、结束事件
        foreach(var it in mStageInfo.TaiguTimeList)
        {
            // Taigu windows open one round before their first round, at BeginTime - 2, and close
            // after their last round.
            AddTaiguTimeBegin(fOffset + fLoopTime * (it.BeginTime - 2));
            AddTaiguTimeEnd(fOffset + fLoopTime * (it.EndTime));
        }

        // 添加ShowTime开始、结束事件
        foreach(var it in mStageInfo.ShowTimeList)
        {
            // Same layout as the select window: stop-miss one round ahead and clamped at 0, then
            // begin and end at BeginTime - 1 and EndTime - 1 rounds.
            int showTimeBeginIndex = it.BeginTime - 2;
            if(showTimeBeginIndex < 0)
            {
                showTimeBeginIndex = 0;
            }

            AddStopMissForShowTime(fOffset + fLoopTime * showTimeBeginIndex);
            AddShowTimeBegin(fOffset + fLoopTime * (it.BeginTime - 1));
            AddShowTimeEnd(fOffset + fLoopTime * (it.EndTime - 1));
        }

    }

    /// <summary>
    /// Each Add* helper queues one timeline element whose function name is the handler of the same
    /// name in this class, so the string and the method must be renamed together.
    /// </summary>
    private void AddStopMissForShowTime(float ftime)
    {
        TimeLineElement tle = new TimeLineElement();
        tle.m_functionName = "OnStopMissForShowTime";
        tle.m_Time = ftime;
        AddEvent(tle);
    }

    private void AddStopMissForSelectTime(float ftime)
    {
        TimeLineElement tle = new TimeLineElement();
        tle.m_functionName = "OnStopMissForSelectTime";
        tle.m_Time = ftime;
        AddEvent(tle);
    }

    private void AddSelectTimeBegin(float fbegin)
    {
        TimeLineElement tle = new TimeLineElement();
        tle.m_functionName = "OnSelectTimeBegin";
        tle.m_Time = fbegin;
        AddEvent(tle);
    }

    private void AddSelectTimeEnd(float fbegin)
    {
        TimeLineElement tle = new TimeLineElement();
        tle.m_functionName = "OnSelectTimeEnd";
        tle.m_Time = fbegin;
        AddEvent(tle);
    }

    private void AddTranditionalTimeBegin(float fbegin)
    {
        TimeLineElement tle = new TimeLineElement();
        tle.m_functionName = "OnTranditionalTimeBegin";
        tle.m_Time = fbegin;
        AddEvent(tle);
    }

    private void AddTranditionalTimeEnd(float fbegin)
    {
        TimeLineElement tle = new TimeLineElement();
        tle.m_functionName = "OnTranditionalTimeEnd";
        tle.m_Time = fbegin;
        AddEvent(tle);
    }

    private void AddTaiguTimeBegin(float fbegin)
    {
        TimeLineElement tle = new TimeLineElement();
        tle.m_functionName = "OnTaiguTimeBegin";
        tle.m_Time = fbegin;
        AddEvent(tle);
    }

    private void AddTaiguTimeEnd(float fbegin)
    {
        TimeLineElement tle = new TimeLineElement();
        tle.m_functionName = "OnTaiguTimeEnd";
        tle.m_Time = fbegin;
        AddEvent(tle);
    }

    private void AddHideUIBegin(float ftime)
    {
        TimeLineElement tle = new TimeLineElement();
        tle.m_functionName = "OnHideUIBegin";
        tle.m_Time = ftime;
        AddEvent(tle);
    }

    private void AddHideUIEnd(float ftime)
    {
        TimeLineElement tle = new TimeLineElement();
        tle.m_functionName = "OnHideUIEnd";
        tle.m_Time = ftime;
        AddEvent(tle);
    }

    /// <summary>
    /// Parameters are pushed in the order type, key flag, round number, so anything reading them by
    /// index must use that order.
    /// </summary>
    private void AddRoundBall(float ftime, TaiguBallType ballType, bool keyBall, int index)
    {
        TimeLineElement tle = new TimeLineElement();
        tle.m_functionName = "OnRoundBall";
        tle.m_Time = ftime;
        tle.pushParam(ballType);
        tle.pushParam(keyBall);
        tle.pushParam(index);
        AddEvent(tle);
    }

    private void AddRoundBar(float ftime)
    {
        TimeLineElement tle = new TimeLineElement();
        tle.m_functionName = "OnRoundBar";
        tle.m_Time = ftime;
        AddEvent(tle);
    }

    private void AddAdjustSpeed(float ftime, float speed)
    {
        TimeLineElement tle = new TimeLineElement();
        tle.m_functionName = "OnAdjustSpeed";
        tle.m_Time = ftime;
        tle.pushParam(speed);
        AddEvent(tle);
    }

    /// <summary>
    /// Queues two elements: OnRoundBegin at fbegin, carrying the round number, and OnRoundEnd at
    /// fend with no parameter.
    /// </summary>
    private void AddRound(float fbegin, float fend, int index)
    {
        TimeLineElement tle = new TimeLineElement();
        tle.m_functionName = "OnRoundBegin";
        tle.m_Time = fbegin;
        tle.pushParam(index);

        AddEvent(tle);

        tle = new TimeLineElement();
        tle.m_functionName = "OnRoundEnd";
        tle.m_Time = fend;
        AddEvent(tle);
    }

    /// <summary>
    /// Fired after the last round; switches off both operator cameras.
    /// </summary>
    private void OnRoundOver()
    {
        m_TraOperatorCam.enabled = false;
        m_TGOperatorCam.enabled = false;
    }

    /// <summary>
    /// Resets the per-match state, then builds the timeline. mIsDancer must be set first because
    /// SetMatchEvent branches on it. Only watchers get the quit button.
    /// </summary>
    private void OnMatchPrepare(bool isDancer)
    {
        mIsDancer = isDancer;
        m_MarkBoard.InitBoard();

        //初始化游戏
        m_bAfterSelect = false;
        m_bIsStartSelect = false;
        m_bIsShowWinner = false;

        //初始化摄像机
        m_TraOperatorCam.enabled = mIsDancer;
        m_TGOperatorCam.enabled = false;

        //打开退出房间按钮
        m_btnQuitRoom.SetActive(!mIsDancer);

        //预处理BPM相关的TIMELINE
        SetMatchEvent();
    }

    /// <summary>
    /// Caches the dancer and audience counts that HandleBeatMark uses to decide whether to report
    /// effect changes, then opens the match.
    /// </summary>
    private void OnMatchBegin()
    {
        m_nPlayernCount = RoomData.DancerCount();
        m_nAudienceCount = RoomData.AudienceCount();

        mMatchOpen = true;

        //初始化小人的位置
        m_HeartBeatDancerPos.InitDancerPos();
    }

    /// <summary>
    /// The mMatchOpen guard makes this run once. A player who already quit goes straight back to
    /// the lobby. Otherwise a dancer asks the server to end the room, and then the settlement is
    /// shown.
    /// </summary>
    private void OnMatchEnd(TimeLineElement tle)
    {
        if(mMatchOpen)
        {
            mMatchOpen = false;
            ClearMusic();

            if(RoomData.HasQuit)
            {
                BackToLobby();
                return;
            }

            //服务器结束房间
            if (mIsDancer)
            {
                PrideLor.Client.Network.Room.GameMsg_C2S_EndRoom endRoomMsg = new PrideLor.Client.Network.Room.GameMsg_C2S_EndRoom();
                MainLogic.SendMsg(endRoomMsg);
            }

            ShowSettleDown(true);
        }

    }

    /// <summary>
    /// The countdown kind is parameter 0, stored as an int and cast back to the enum. Go hides the
    /// Ready animation before playing its own.
    /// </summary>
    private void OnStartCountDown(TimeLineElement tle)
    {
        MatchCountDown type = (MatchCountDown)(int)tle.GetParamByIndex(0);
        if (type == MatchCountDown.Ready)
        {
            m_ReadyAni.gameObject.SetActive(true);
            m_ReadyAni.Play();
        }
        else if (type == MatchCountDown.Go)
        {
            m_ReadyAni.gameObject.SetActive(false);
            m_GoAni.gameObject.SetActive(true);
            m_GoAni.Play();
        }
    }

    /// <summary>
    /// Seats 0 to 3 are polled and empty ones skipped. DontRequireReceiver lets player objects
    /// without a matching method ignore the message. The other seat broadcasts below follow the
    /// same pattern.
    /// </summary>
    private void OnPrepareDance(TimeLineElement tle)
    {
        for(int i = 0; i < 4; ++i)
        {
            NewPlayer pPlayer = RoomData.GetRoomPlayerByPos(i);
            if (pPlayer != null)
            {
                pPlayer.gameObject.SendMessage("OnPrepareDance", null, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    private void OnStartDance(TimeLineElement tle)
    {
        for (int i = 0; i < 4; ++i)
        {
            NewPlayer pPlayer = RoomData.GetRoomPlayerByPos(i);
            if (pPlayer != null)
            {
                pPlayer.gameObject.SendMessage("OnStartDance", null, SendMessageOptions.DontRequireReceiver);
            }
        }
    }



    private void OnStopMissForSelectTime(TimeLineElement tle)
    {
    }

    /// <summary>
    /// Clears the taigu and tradition flags, so marks synced during selection get no combo bonus,
    /// and turns off both operator cameras. Every seat's rank action is reset to None. The scene
    /// camera is fixed only when the player setting does not already fix it, and OnSelectTimeEnd
    /// undoes this under the same test. The buttons appear here only if the server's start-select
    /// message came first.
    /// </summary>
    private void OnSelectTimeBegin(TimeLineElement tle)
    {
        m_bIsSelectTime = true;
        m_bIsTaiguTime = false;
        m_bIsTranditionTime = false;

        //关闭摄像机
        m_TGOperatorCam.enabled = false;
        m_TraOperatorCam.enabled = false;

        //打开选人中的摄像机
        m_SelectHideCam.enabled = false;

        //选人开始播放贝壳特效
        m_EffectControl.OnSelectTimeBegin();

        for (int i = 0; i < 4; ++i)
        {
            NewPlayer pPlayer = RoomData.GetRoomPlayerByPos(i);
            if (pPlayer != null)
            {
                pPlayer.gameObject.SendMessage("OnRankAction", BeatResultRank.None, SendMessageOptions.DontRequireReceiver);
                pPlayer.gameObject.SendMessage("OnSelectTimeBegin", SendMessageOptions.DontRequireReceiver);
            }
        }

        //摄像机固定
        if (!PrideLor.Client.Data.Setting.PlayerSetting.FixedCamera)
        {
            CSceneBehaviour.Current.CameraFixed(true);
        }
        
        ShowSelectBtn();
    }

    /// <summary>
    /// Ends the select window. It releases the camera under the same setting test used at begin,
    /// drops any focus through SetCamera(null), and hides the buttons.
    /// </summary>
    private void OnSelectTimeEnd(TimeLineElement tle)
    {
        m_bIsSelectTime = false;
        //打开选人中的摄像机
        m_SelectHideCam.enabled = true;

        //选人结束播放倒计时特效
        m_EffectControl.OnSelectTimeEnd();

        for (int i = 0; i < 4; ++i)
        {
            NewPlayer pPlayer = RoomData.GetRoomPlayerByPos(i);
            if (pPlayer != null)
            {

                pPlayer.gameObject.SendMessage("OnSelectTimeEnd", SendMessageOptions.DontRequireReceiver);
            }
        }

        //摄像机镜头取消固定
        if (!PrideLor.Client.Data.Setting.PlayerSetting.FixedCamera)
        {
            CSceneBehaviour.Current.CameraFixed(false);
        }

        SetCamera(null);

        HideSelectBtn();
    }

    private void OnStopMissForShowTime(TimeLineElement tle)
    {
    }

    /// <summary>
    /// Clears the phase flags as select begin does. The effect variant is 1 when heart-beat team 1
    /// won and 2 otherwise. Each seat is told whether it holds a top mark before its rank action is
    /// reset, and then the scene is notified.
    /// </summary>
    private void OnShowTimeBegin(TimeLineElement tle)
    {
        m_bIsTaiguTime = false;
        m_bIsTranditionTime = false;

        //关闭摄像机
        m_TGOperatorCam.enabled = false;
        m_TraOperatorCam.enabled = false;

        //展示时间开始播放筛子动画
        if (m_ShowTimeFx != null)
        {
            m_ShowTimeFx.Play();
        }
        //展示时间播放心型/碎裂效果
        if(RoomData.IsHeartBeatWinner(1))
        {
            m_EffectControl.OnShowTimeBegin(1);
        }
        else
        {
            m_EffectControl.OnShowTimeBegin(2);
        }

        for (int i = 0; i < 4; ++i)
        {
            NewPlayer pPlayer = RoomData.GetRoomPlayerByPos(i);
            if (pPlayer != null)
            {
                pPlayer.gameObject.SendMessage("OnShowTimeBegin", m_MarkBoard.IsTopMark(i), SendMessageOptions.DontRequireReceiver);
                pPlayer.gameObject.SendMessage("OnRankAction", BeatResultRank.None, SendMessageOptions.DontRequireReceiver);
            }
        }

        CSceneBehaviour.Current.SendMessage("OnBeginShowTime");
    }

    /// <summary>
    /// Ends show time for the effect control, each seated player and the scene.
    /// </summary>
    private void OnShowTimeEnd(TimeLineElement tle)
    {
        //展示时间播放鸟叫
        m_EffectControl.OnShowTimeEnd();

        for (int i = 0; i < 4; ++i)
        {
            NewPlayer pPlayer = RoomData.GetRoomPlayerByPos(i);
            if (pPlayer != null)
            {
                pPlayer.gameObject.SendMessage("OnEndShowTime",  SendMessageOptions.RequireReceiver);
            }
        }

        CSceneBehaviour.Current.SendMessage("OnEndShowTime");
    }


    /// <summary>
    /// Tradition and taigu windows each set their flag and turn on their operator camera only for
    /// dancers; their end handlers switch both off.
    /// </summary>
    private void OnTranditionalTimeBegin(TimeLineElement tle)
    {
        m_bIsTranditionTime = true;
        m_TraOperatorCam.enabled = mIsDancer;
    }

    private void OnTranditionalTimeEnd(TimeLineElement tle)
    {
        m_bIsTranditionTime = false;
        m_TraOperatorCam.enabled = false;
    }

    private void OnTaiguTimeBegin(TimeLineElement tle)
    {
        m_bIsTaiguTime = true;
        m_TGOperatorCam.enabled = mIsDancer;
    }

    private void OnTaiguTimeEnd(TimeLineElement tle)
    {
        m_bIsTaiguTime = false;
        m_TGOperatorCam.enabled = false;
    }

    /// <summary>
    /// The animation broadcasts pass the timeline element itself to each seated player.
    /// </summary>
    private void OnPlayAnimation(TimeLineElement tle)
    {
        for (int i = 0; i < 4; ++i)
        {
            NewPlayer pPlayer = RoomData.GetRoomPlayerByPos(i);
            if (pPlayer != null)
            {
                pPlayer.gameObject.SendMessage("OnPlayAnimation", tle, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    private void OnBlendAnimation(TimeLineElement tle)
    {
        for (int i = 0; i < 4; ++i)
        {
            NewPlayer pPlayer = RoomData.GetRoomPlayerByPos(i);
            if (pPlayer != null)
            {
                pPlayer.gameObject.SendMessage("OnBlendAnimation", tle, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    private void OnRemoveAnimation(TimeLineElement tle)
    {
        for (int i = 0; i < 4; ++i)
        {
            NewPlayer pPlayer = RoomData.GetRoomPlayerByPos(i);
            if (pPlayer != null)
            {
                pPlayer.gameObject.SendMessage("OnRemoveAnimation", tle, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    /// <summary>
    /// Spawns the select effect at the chooser and sends it toward the chosen partner.
    /// HideAndDontSave keeps the instance out of the hierarchy and out of saved scenes. If the
    /// instance lacks HeartBeatSelectEffect, it is destroyed at once.
    /// </summary>
    private void ShowSelectEffect(Transform fromTrans, Transform toTrans)
    {
        GameObject newGameObject = Instantiate(m_SelectEffectPrefab, fromTrans.position, Quaternion.identity) as GameObject;
        if (newGameObject != null)
        {
            newGameObject.hideFlags = HideFlags.HideAndDontSave;
            HeartBeatSelectEffect v_SelectEffect = newGameObject.GetComponent<HeartBeatSelectEffect>();
            if (v_SelectEffect != null)
            {
                v_SelectEffect.StartSpringPos(toTrans);
            }
            else
            {
                Destroy(newGameObject);
            }
        }
    }

    //显示UI上的选人按钮
    private void ShowSelectBtn()
    {
        // Needs both the timeline window and the server's start message. Both sides call it, so
        // the later of the two shows the buttons.
        if(m_bIsSelectTime && m_bIsStartSelect)
        {
            m_SelectControl.ShowSelectItem();
        }
    }
    //隐藏UI上的选人按钮
    private void HideSelectBtn()
    {
        m_SelectControl.HideSelectItem();
    }
    //显示选人结束贝壳特效
    private void ShowSelectEndEffect()
    {
        m_SelectControl.ShowSelectEffect();
    }
    /// <summary>
    /// A transform focuses the scene camera on it and null removes focus; nothing happens when
    /// there is no current scene behaviour.
    /// </summary>
    private void SetCamera(Transform trans)
    {
        if(CSceneBehaviour.Current != null)
        {
            if(trans != null)
            {
                CSceneBehaviour.Current.CameraInFocus(trans);
            }
            else
            {
                CSceneBehaviour.Current.CameraNoFocus();
            }
        }

    }
    //同步宠物状态
    private void OnSyncPetEmotion(PrideLor.Client.Network.GameMsgBase msgbase)
    {
        // Applies a server-sent pet emotion only when the role is a dancer in this room and its
        // equipped pet is in stage style.
        PrideLor.Client.Network.Pet.GameMsg_S2C_SyncPetDanceEmotion v_Msg = (PrideLor.Client.Network.Pet.GameMsg_S2C_SyncPetDanceEmotion)msgbase;
        RoomPlayer v_PlayerInfo = RoomData.GetPlayerInfoByID(PrideLor.Client.Common.RoleRoomType.Dancer, v_Msg.m_nRoleID);
        if (v_PlayerInfo != null)
        {
            Pet v_Pet = PetData.GetPlayerEquipedPet(v_Msg.m_nRoleID);
            if (v_Pet != null && v_Pet.CurrentStyle == PlayerStyleType.Stage)
            {
                PetStageStyle v_PetStyle = v_Pet.GetComponent<PetStageStyle>();
                if (v_PetStyle != null)
                {
                    v_PetStyle.SetPetEmotion((PetDanceEmotion)v_Msg.m_nPetEmotionType, false, false);
                }
            }
        }
    }
    /// <summary>
    /// Applies another dancer's round mark from the server. It stores the mark, refreshes that
    /// dancer's board entry in the current scoring mode, then drives the bonus effect and pet
    /// emotions for that dancer's figure. The top/last checks run after the refresh, so they see
    /// the new mark.
    /// </summary>
    private void OnSyncRoundMark(PrideLor.Client.Network.GameMsgBase msgbase)
    {
        PrideLor.Client.Network.Room.GameMsg_S2C_SyncRoundMark v_Msg_Round = (PrideLor.Client.Network.Room.GameMsg_S2C_SyncRoundMark)msgbase;
        RoomData.ChangeMark(PrideLor.Client.Common.RoleRoomType.Dancer, v_Msg_Round.m_nDancerPos, v_Msg_Round.m_nRound, v_Msg_Round.m_nMark);

        if (m_bAfterSelect)
        {
            m_MarkBoard.RefreshHeartBeatMark(v_Msg_Round.m_nDancerPos);
        }
        else
        {
            m_MarkBoard.RefreshMark(v_Msg_Round.m_nDancerPos);
        }

        bool bTop = m_MarkBoard.IsTopMark_HeartBeat(v_Msg_Round.m_nDancerPos, m_bAfterSelect);
        bool bLast = m_MarkBoard.IsLastMark_HeartBeat(v_Msg_Round.m_nDancerPos, m_bAfterSelect);

        NewPlayer v_Player = RoomData.GetRoomPlayerByPos(v_Msg_Round.m_nDancerPos);
        if (v_Player != null)
        {

            //增加连击条效果和值
            ContinuousBeatBonus con = ContinuousBeatBonus.None;
            // Taigu time maps m_nSpecial through the combo thresholds, and tradition time through
            // the perfect-bonus rule.
            if (m_bIsTaiguTime && !m_bIsTranditionTime)
            {
                con = CalcuTaiguComboBonus(v_Msg_Round.m_nSpecial);
            }
            else if (m_bIsTranditionTime && !m_bIsTaiguTime)
            {
                con = GlobalFunc.CalcuPerfectBonus(v_Msg_Round.m_nSpecial);
            }

            v_Player.gameObject.SendMessage("OnBonusEffect", con, SendMessageOptions.DontRequireReceiver);
            
            if (v_Player.RoleAttr != null)
            {
                Pet v_Pet = PetData.GetPlayerEquipedPet(v_Player.RoleAttr.RoleID);
                if (v_Pet != null && v_Pet.CurrentStyle == PlayerStyleType.Stage)
                {
                    PetStageStyle v_PetStyle = v_Pet.GetComponent<PetStageStyle>();
                    if (v_PetStyle != null)
                    {
                        

                        // m_nValidRound is this client's own round count, raised only by the
                        // Handle* methods. These emotions therefore follow the local round
                        // cadence: every fourth local round with an interval of 4.
                        if(m_nValidRound % m_nIntervalRound == 0)
                        {
                            if (bTop)
                            {
                                v_PetStyle.SetPetMood(PetDanceMood.Happy);
                                v_PetStyle.SetPetEmotion(PetDanceEmotion.Celebrate, false, false);
                            }
                            else if (bLast)
                            {
                                v_PetStyle.SetPetMood(PetDanceMood.Upset);
                                v_PetStyle.SetPetEmotion(PetDanceEmotion.Cry, false, false);
                            }
                            else
                            {
                                v_PetStyle.SetPetEmotion(PetDanceEmotion.Upset, false, false);
                            }
                        }

                        

                        // Rank 1 adds the Upset emotion with the third flag set.
                        if (v_Msg_Round.m_nRank == 1)
                        {
                            v_PetStyle.SetPetEmotion(PetDanceEmotion.Upset, false, true);
                        }

                        // During tradition time, a nonzero m_nSpecial that is a multiple of 5 wins
                        // over a multiple of 3: 15 gives BeProud, 9 gives PlayCute and 7 gives
                        // nothing.
                        if(m_bIsTranditionTime && !m_bIsTaiguTime && v_Msg_Round.m_nSpecial != 0)
                        {
                            if (v_Msg_Round.m_nSpecial % 5 == 0)
                            {
                                v_PetStyle.SetPetEmotion(PetDanceEmotion.BeProud, false, false);
                            }
                            else if (v_Msg_Round.m_nSpecial % 3 == 0)
                            {
                                v_PetStyle.SetPetEmotion(PetDanceEmotion.PlayCute, false, false);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Watchers close the match here, since only dancers send the end-room request. A dancer's
    /// mMatchOpen was already cleared by OnMatchEnd; if it is still open, the settlement below is
    /// skipped.
    /// </summary>
    private void OnRoomEnd(PrideLor.Client.Network.GameMsgBase msgbase)
    {
        if (!mIsDancer && mMatchOpen)
        {
            mMatchOpen = false;
            ClearMusic();
        }

        if(RoomData.HasQuit)
        {
            BackToLobby();
            return;
        }

        if (!mMatchOpen)
        {
            // Each seated dancer is checked against the heart-beat winner. winTeam keeps the team
            // of the last winning seat found and stays NONE if nobody won. The main role's figure
            // cheers with the win or lose clip and sets m_bIsShowWinner on a win.
            HeartBeatTeam winTeam = HeartBeatTeam.NONE;
            for (int i = 0; i < 4; ++i)
            {
                NewPlayer v_Player = RoomData.GetRoomPlayerByPos(i);
                if (v_Player != null)
                {
                    bool bWinner = false;
                    RoomPlayer v_Data = RoomData.GetPlayerInfoByPos(PrideLor.Client.Common.RoleRoomType.Dancer, i);
                    if (RoomData.IsHeartBeatWinner((byte)v_Data.HBTeam))
                    {
                        bWinner = true;
                        winTeam = v_Data.HBTeam;
                    }
                    ShowSettleDown(false);
                    v_Player.gameObject.SendMessage("OnEndAction", bWinner, SendMessageOptions.DontRequireReceiver);

                    Pet v_Pet = PetData.GetPlayerEquipedPet(v_Player.RoleAttr.RoleID);
                    if (v_Pet != null && v_Pet.CurrentStyle == PlayerStyleType.Stage)
                    {
                        PetStageStyle v_PetStyle = v_Pet.GetComponent<PetStageStyle>();
                        if (v_PetStyle != null)
                        {
                            if (bWinner)
                            {
                                v_PetStyle.SetPetMood(PetDanceMood.Happy);
                            }
                            else
                            {
                                v_PetStyle.SetPetMood(PetDanceMood.Upset);
                            }
                        }
                    }


                    if (v_Player.IsMainRole)
                    {
                        AudioClip v_Clip = bWinner ? WinClip : LoseClip;
                        v_Player.gameObject.SendMessage("OnEndCheer", v_Clip, SendMessageOptions.DontRequireReceiver);

                        if (bWinner)
                        {
                            m_bIsShowWinner = true;
                        }
                    }
                }
            }


            // The heart-beat UI is hidden before the winner effect plays for winTeam.
            UIMgr.HideUI(UIFlag.UI_HeartBeat);
            //播放赢家心型闪烁特效
            m_EffectControl.ShowWinnerEffect((int)winTeam);
        }
    }

    /// <summary>
    /// Works like OnSyncRoundMark, but the bonus always uses the taigu combo thresholds whatever
    /// phase flags are set, and no pet emotions are changed.
    /// </summary>
    private void OnEffectState(PrideLor.Client.Network.GameMsgBase msgbase)
    {
        PrideLor.Client.Network.Room.GameMsg_S2C_SyncEffectState v_Msg_Round = (PrideLor.Client.Network.Room.GameMsg_S2C_SyncEffectState)msgbase;
        RoomData.ChangeMark(PrideLor.Client.Common.RoleRoomType.Dancer, v_Msg_Round.m_nDancerPos, v_Msg_Round.m_nRound, v_Msg_Round.m_nMark);

        if (m_bAfterSelect)
        {
            m_MarkBoard.RefreshHeartBeatMark(v_Msg_Round.m_nDancerPos);
        }
        else
        {
            m_MarkBoard.RefreshMark(v_Msg_Round.m_nDancerPos);
        }

        

        NewPlayer v_Player = RoomData.GetRoomPlayerByPos(v_Msg_Round.m_nDancerPos);
        if (v_Player != null)
        {

            //增加连击条效果和值
            ContinuousBeatBonus con = CalcuTaiguComboBonus(v_Msg_Round.m_nSpecial);

            v_Player.gameObject.SendMessage("OnBonusEffect", con, SendMessageOptions.DontRequireReceiver);
                
        }
    }

    //开始选人
    private void OnStartSelectTime(PrideLor.Client.Network.GameMsgBase msgbase)
    {
        // Server side of the select gate; the buttons appear now only if the timeline window is
        // already open.
        m_bIsStartSelect = true;
        ShowSelectBtn();
    }

    //结束选人
    private void OnEndSelectTime(PrideLor.Client.Network.GameMsgBase msgbase)
    {
        // Stores the teams, closes selection and switches all later scoring to heart-beat mode.
        // The marks and the board are re-initialised for that mode. Once the dancers reach their
        // team positions, the select-end effect plays as the callback.
        RoomData.SetHeartBeatTeams(((PrideLor.Client.Network.Room.GameMsg_S2C_EndToSelectPartner)msgbase).m_HBTeamInfo);
        m_bIsStartSelect = false;
        m_bAfterSelect = true;
        HideSelectBtn();

        for (int i = 0; i < 4; ++i)
        {
            NewPlayer v_Player = RoomData.GetRoomPlayerByPos(i);
            if (v_Player != null)
            {
                v_Player.gameObject.SendMessage("OnSelectTimeEndMsg", SendMessageOptions.DontRequireReceiver);
            }
        }

        //记录分数
        m_HeartBeatMark.InitHeartBeatMark();
        m_MarkBoard.InitHeartBeatMarkBoard();
        m_HeartBeatDancerPos.HeartBeatTeamPos(new HeartBeatDancerPos.OnFinished(ShowSelectEndEffect));
    }

    private void OnSelectPartner(PrideLor.Client.Network.GameMsgBase msgbase)
    {
        // Picks are shown only during an open selection, and only when both ids resolve to players
        // in the room.
        if (m_bIsStartSelect && m_bIsSelectTime)
        {
            PrideLor.Client.Network.Room.GameMsg_S2C_SelectPartner v_Msg = (PrideLor.Client.Network.Room.GameMsg_S2C_SelectPartner)msgbase;
            NewPlayer v_Selector = RoomData.GetRoomPlayerByID(v_Msg.m_SelectorID);
            NewPlayer v_SelectedPartner = RoomData.GetRoomPlayerByID(v_Msg.m_PartnerID);
            if (v_Selector != null && v_SelectedPartner != null)
            {
                ShowSelectEffect(v_Selector.transform, v_SelectedPartner.transform);
            }
        }
    }

    /// <summary>
    /// Refreshes the heart-beat mark display; the message content is not read.
    /// </summary>
    private void OnRefreshHeartBeatMark(PrideLor.Client.Network.GameMsgBase msgbase)
    {
        m_HeartBeatMark.SetHeartBeatMark();
    }

    //凝聚--单人有最高分的概念
    public void HandleBeatMark(int round, WrappedInt beatMark,WrappedInt comboCount)
    {
        // Called per beat with the running combo. It adds the mark to the local player's record,
        // refreshes the board in the current mode and lets the pet react. Combo multiples of 50
        // are checked before multiples of 30, so 150 gives BeProud and 60 gives PlayCute.
        if(RoomData.Me != null)
        {
            RoomData.Me.MarkInfo.ObtainMark(round, (uint)beatMark.Value);

            //单人TG模式大挡板上面实时刷新玩家的积分数值和排名数值
            if (m_bAfterSelect)
            {
                m_MarkBoard.RefreshHeartBeatMark(RoomData.Me.RolePos);
            }
            else
            {
                m_MarkBoard.RefreshMark(RoomData.Me.RolePos);
            }

            Pet v_Pet = PetData.GetPlayerEquipedPet(RoomData.Me.RoleID);
            if (v_Pet != null && v_Pet.CurrentStyle == PlayerStyleType.Stage)
            {
                PetStageStyle v_PetStyle = v_Pet.GetComponent<PetStageStyle>();
                if (v_PetStyle != null)
                {
                    if(comboCount.Value != 0)
                    {
                        if (comboCount.Value % 50 == 0)
                        {
                            v_PetStyle.SetPetEmotion(PetDanceEmotion.BeProud, true, false);
                        }
                        else if (comboCount.Value % 30 == 0)
                        {
                            v_PetStyle.SetPetEmotion(PetDanceEmotion.PlayCute, true, false);
                        }
                    }
                }
            }
        }

        //增加连击条效果和值
        ContinuousBeatBonus con = CalcuTaiguComboBonus(comboCount.Value);
        //取经历过的最高分连击效果
        if (comboCount.Value != 0 && con < m_TraBeatBonus)
        {
            // The comparison uses the enum's underlying values, which the code treats as rising
            // from None to Lv5. With m_TraBeatBonus at Lv3 and a combo of 12 (Lv2), Lv3 is kept.
            con = m_TraBeatBonus;
        }
        
        // Only a change of tier is acted on. The tradition floor is dropped, the new tier
        // recorded, the server told when anyone else is present (more than one dancer or any
        // audience), and the main player's effect updated. A combo of 0 gives None and skips the
        // floor, so a broken combo clears the shown tier.
        if (m_OldBeatBonus != con)
        {
            m_TraBeatBonus = ContinuousBeatBonus.None;
            m_OldBeatBonus = con;
            if (m_nPlayernCount > 1 || m_nAudienceCount > 0)
            {
                PrideLor.Client.Network.Room.GameMsg_C2S_ReportEffectChange v_Msg = new PrideLor.Client.Network.Room.GameMsg_C2S_ReportEffectChange(RoomData.Me.MarkInfo.Mark, comboCount.Value, (byte)round, RoomData.CheckKey);
                MainLogic.SendMsg(v_Msg);
            }
            NewPlayer.MainPlayer.gameObject.SendMessage("OnBonusEffect", con, SendMessageOptions.DontRequireReceiver);
        }
    }

    //凝聚--单人有最高分的概念
    public void HandleRoundMarkTG(int round, WrappedInt roundMark, WrappedInt keyRank, List<WrappedInt> roundRank)
    {
        // Counts a taigu round and lets the pet react every m_nIntervalRound rounds by top/last
        // standing. It reports the round mark with the key rank and one rank byte per roundRank
        // entry. Unlike HandleRoundMarkTra, it does not add the mark to the local record.
        m_nValidRound++;


        if (RoomData.Me != null)
        {
            bool bTop = m_MarkBoard.IsTopMark_HeartBeat(RoomData.Me.RolePos, m_bAfterSelect);
            bool bLast = m_MarkBoard.IsLastMark_HeartBeat(RoomData.Me.RolePos, m_bAfterSelect);

            Pet v_Pet = PetData.GetPlayerEquipedPet(RoomData.Me.RoleID);
            if (v_Pet != null && v_Pet.CurrentStyle == PlayerStyleType.Stage)
            {
                PetStageStyle v_PetStyle = v_Pet.GetComponent<PetStageStyle>();
                if (v_PetStyle != null)
                {
                    if (m_nValidRound % m_nIntervalRound == 0)
                    {
                        if (bTop)
                        {
                            v_PetStyle.SetPetMood(PetDanceMood.Happy);
                            v_PetStyle.SetPetEmotion(PetDanceEmotion.Celebrate, false, false);
                        }
                        else if (bLast)
                        {
                            v_PetStyle.SetPetMood(PetDanceMood.Upset);
                            v_PetStyle.SetPetEmotion(PetDanceEmotion.Cry, false, false);
                        }
                        else
                        {
                            v_PetStyle.SetPetEmotion(PetDanceEmotion.Upset, false, false);
                        }
                    }

                    if (keyRank.Value == 1)
                    {
                        v_PetStyle.SetPetEmotion(PetDanceEmotion.Upset, false, true);
                    }
                }
            }
        }


        // Round, ranks and mark are narrowed to byte and uint, and the check key from RoomData
        // goes with the report.
        PrideLor.Client.Network.Room.GameMsg_C2S_ReportRoundMark v_Msg = new PrideLor.Client.Network.Room.GameMsg_C2S_ReportRoundMark();
        v_Msg.m_nRound = (byte)round;
        v_Msg.m_nKeyRank = (byte)keyRank.Value;
        v_Msg.m_nMark = (uint)roundMark.Value;
        
        foreach (var rankItem in roundRank)
        {
            v_Msg.m_lstRoundRank.Add((byte)rankItem.Value);
        }
        v_Msg.m_strMD5Code = RoomData.CheckKey;
        MainLogic.SendMsg(v_Msg);
    }

    //拉锯--单人没有最高分的概念
    public void HandleRoundMarkTra(int round, WrappedInt roundMark, WrappedInt rank, int nContinuousPCount)
    {
        // Counts a tradition round, stores its mark locally and refreshes the board before reading
        // top/last, so the pet reacts to the updated standing.
        m_nValidRound++;

        if (RoomData.Me != null)
        {
            RoomData.Me.MarkInfo.ObtainMark(round, (uint)roundMark.Value);
            //单人TG模式大挡板上面实时刷新玩家的积分数值和排名数值
            if (m_bAfterSelect)
            {
                m_MarkBoard.RefreshHeartBeatMark(RoomData.Me.RolePos);
            }
            else
            {
                m_MarkBoard.RefreshMark(RoomData.Me.RolePos);
            }

            bool bTop = m_MarkBoard.IsTopMark_HeartBeat(RoomData.Me.RolePos, m_bAfterSelect);
            bool bLast = m_MarkBoard.IsLastMark_HeartBeat(RoomData.Me.RolePos, m_bAfterSelect);

            Pet v_Pet = PetData.GetPlayerEquipedPet(RoomData.Me.RoleID);
            if (v_Pet != null && v_Pet.CurrentStyle == PlayerStyleType.Stage)
            {
                PetStageStyle v_PetStyle = v_Pet.GetComponent<PetStageStyle>();
                if (v_PetStyle != null)
                {
                    if (m_nValidRound % m_nIntervalRound == 0)
                    {
                        if (bTop)
                        {
                            v_PetStyle.SetPetMood(PetDanceMood.Happy);
                            v_PetStyle.SetPetEmotion(PetDanceEmotion.Celebrate, false, false);
                        }
                        else if (bLast)
                        {
                            v_PetStyle.SetPetMood(PetDanceMood.Upset);
                            v_PetStyle.SetPetEmotion(PetDanceEmotion.Cry, false, false);
                        }
                        else
                        {
                            v_PetStyle.SetPetEmotion(PetDanceEmotion.Upset, false, false);
                        }
                    }

                    if (rank.Value == 1)
                    {
                        v_PetStyle.SetPetEmotion(PetDanceEmotion.Upset, false, true);
                    }

                    // Continuous perfect counts check multiples of 5 before multiples of 3, so 15
                    // gives BeProud and 6 gives PlayCute.
                    if(nContinuousPCount != 0)
                    {
                        if (nContinuousPCount % 5 == 0)
                        {
                            v_PetStyle.SetPetEmotion(PetDanceEmotion.BeProud, false, false);
                        }
                        else if (nContinuousPCount % 3 == 0)
                        {
                            v_PetStyle.SetPetEmotion(PetDanceEmotion.PlayCute, false, false);
                        }
                    }
                }
            }
        }

        PrideLor.Client.Network.Room.GameMsg_C2S_ReportRoundMark v_Msg = new PrideLor.Client.Network.Room.GameMsg_C2S_ReportRoundMark();
        v_Msg.m_nRound = (byte)round;
        v_Msg.m_nKeyRank = (byte)rank.Value;
        v_Msg.m_nMark = (uint)roundMark.Value;
        // A tradition round has a single rank, sent both as the key rank and as the only list
        // entry.
        v_Msg.m_lstRoundRank.Add((byte)rank.Value);
        v_Msg.m_strMD5Code = RoomData.CheckKey;
        MainLogic.SendMsg(v_Msg);

        //增加连击条效果和值
        ContinuousBeatBonus con = GlobalFunc.CalcuPerfectBonus(nContinuousPCount);
        // Sets both bonus fields, so the next HandleBeatMark sees no change for this tier and
        // keeps it as the floor.
        m_TraBeatBonus = con;
        m_OldBeatBonus = con;
        NewPlayer.MainPlayer.gameObject.SendMessage("OnBonusEffect", con, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Matches exact combo counts only, so a tier is named just on the beat that reaches it: 30
    /// gives Lv3, 31 gives None.
    /// </summary>
    public static ContinuousBeatBonus CalcuTaiguComboStep(int comboCount)
    {
        ContinuousBeatBonus con = ContinuousBeatBonus.None;

        if(comboCount == 80)
        {
            con = ContinuousBeatBonus.Lv5;
        }
        else if(comboCount == 50)
        {
            con = ContinuousBeatBonus.Lv4;
        }
        else if(comboCount == 30)
        {
            con = ContinuousBeatBonus.Lv3;
        }
        else if(comboCount == 10)
        {
            con = ContinuousBeatBonus.Lv2;
        }
        else if(comboCount == 5)
        {
            con = ContinuousBeatBonus.Lv1;
        }

        return con;
    }

    /// <summary>
    /// Maps a running combo to its tier by threshold: 31 gives Lv3, 80 or more gives Lv5, and
    /// anything below 5, including zero and negatives, gives None.
    /// </summary>
    public static ContinuousBeatBonus CalcuTaiguComboBonus(int comboCount)
    {
        ContinuousBeatBonus con = ContinuousBeatBonus.None;
        if(comboCount >= 80)
        {
            con = ContinuousBeatBonus.Lv5;
        }
        else if(comboCount >= 50)
        {
            con = ContinuousBeatBonus.Lv4;
        }
        else if(comboCount >= 30)
        {
            con = ContinuousBeatBonus.Lv3;
        }
        else if(comboCount >= 10)
        {
            con = ContinuousBeatBonus.Lv2;
        }
        else if(comboCount >= 5)
        {
            con = ContinuousBeatBonus.Lv1;
        }
        return con;
    }

    /// <summary>
    /// The drum (HeartBeatDrumBeat) tells the match it was struck: its classic rounds take the beat.
    /// </summary>
    private void OnDrumBeat()
    {
        // Forwards the beat to the tradition animator, with no error if it has no receiver.
        m_TraAni.SendMessage("OnDrumBeat", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Button hook that leaves the room through OnQuitRoom.
    /// </summary>
    private void OnClick_QuitRoom()
    {
        OnQuitRoom();
    }
}

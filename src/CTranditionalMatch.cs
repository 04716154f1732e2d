/*
 * Runs the client side of a classic dance match. OnMatchPrepare records whether this client dances
 * and then builds the timeline in SetMatchEvent: countdowns, prepare and start dance, rounds, show
 * times and match end. Each scheduled element carries a method name, a time and optional
 * parameters. Server messages update marks, the leader and pet emotions. OnRoomEnd settles the
 * results, and HandleRoundMark scores and reports the local player's rounds. The flags are shared
 * across these calls: mMatchOpen lasts from OnMatchBegin until the first close, and mIsShowTime
 * with bStopMissForShowTime mute rank animations around show times.
 */
using UnityEngine;
using System.Collections.Generic;
using PrideLor.Client.Network;
using PrideLor.Client.Common;
using PrideLor.Client.Network.Pet;
using PrideLor.Client.Network.Room;

public class CTranditionalMatch : CMatchBase
{
    /// <summary>
    /// Parsed stage data, returned by both StageInfo and StageDatail as the same instance.
    /// </summary>
    private CTranditionalStageInfo mStageInfo = new CTranditionalStageInfo();

    /// <summary>
    /// Set in OnMatchPrepare before SetMatchEvent reads it. Only when it is true are the speed
    /// change, rounds and round-over scheduled and EndRoom sent.
    /// </summary>
    private bool mIsDancer = false; 
    /// <summary>
    /// Guards the close-down so that ClearMusic and the end logic run once: OnMatchEnd closes the
    /// match for dancers and OnRoomEnd closes it for non-dancers.
    /// </summary>
    private bool mMatchOpen = false;
    private bool mIsShowTime = false;
    /// <summary>
    /// Raised one loop before each show time begins and cleared together with mIsShowTime at
    /// OnShowTimeEnd. Either flag suppresses OnRankAction.
    /// </summary>
    private bool bStopMissForShowTime = false;

    /// <summary>
    /// Seconds ShowResult waits before it opens the score UI.
    /// </summary>
    private float mShowResultDelayTime = 0;

    /// <summary>
    /// Counts local rounds handled by HandleRoundMark. Only this local count gates the periodic pet
    /// mood, for remote dancers in OnSyncRoundMark as well.
    /// </summary>
    private int m_nValidRound = 0;

    [SerializeField] 
    private CTranditionalAnimation m_Ani = null;
    [SerializeField] 
    private CMatchMarkBoard m_MarkBoard = null;    
    [SerializeField] 
    private Camera m_OperatorCam = null;
    [SerializeField] 
    private Transform m_TimeLine = null;
    [SerializeField] 
    private Transform m_TimeLineShow = null;
    [SerializeField] 
    private Transform m_TimeLineBegin = null;
    [SerializeField] 
    private Transform m_TimeLineEnd = null;
    [SerializeField] 
    private Transform m_CheckLine = null;
    [SerializeField] 
    private Transform m_CheckEdgeRight = null;
    [SerializeField]
    private GameObject m_btnQuitRoom = null;

    CMatchLeadDance mLeadDance = new CMatchLeadDance();

    /// <summary>
    /// Used twice: as the round interval for pet moods and as the number of loops of lead-in that
    /// SetMatchEvent compares with the ready time.
    /// </summary>
    private int m_nIntervalRound = 4;
    
    public override CMatchStageInfo StageInfo
    {
        get
        {
            return mStageInfo;
        }
    }
    
    public CTranditionalStageInfo StageDatail
    {
        get
        {
            return mStageInfo;
        }
    }

    public override void OnAwake()
    {
        base.OnAwake();

        RegistTranditionalMsg();
    }

    public override void OnUpdate()
    {
        // The animation and lead dance tick only once the match has started. The base update
        // always runs after them.
        if (IsStart)
        {
            m_Ani.OnUpdate();
            
            mLeadDance.OnUpdate(DeltaTime);
        }

        base.OnUpdate();
    }

    public override void SetShowResultDelayTime(float delayTime)
    {
        mShowResultDelayTime = delayTime;
    }

    private void RegistTranditionalMsg()
    {
        NetObserver.AddNetMsgProcessor((int)S2CRoomMsgId.SyncRoundMark, OnSyncRoundMark);
        // A normal room end and a lantern stage end both go to OnRoomEnd.
        NetObserver.AddNetMsgProcessor((int)S2CRoomMsgId.RoomEnd, OnRoomEnd);
        NetObserver.AddNetMsgProcessor((int)CMD.CMD_LANTERN_STAGE_END, OnRoomEnd);
        NetObserver.AddNetMsgProcessor((int)S2CPetMsgId.SyncPetDanceEmotion, OnSyncPetEmotion);
    }

    /// <summary>
    /// Converts stage timings in seconds into timeline events. readyTime is first the music lead-in
    /// and is then pushed back by the time a note needs to travel the visible part of the track.
    /// Each round and show time is placed at whole loops after that shifted time.
    /// </summary>
    private void SetMatchEvent()
    {
        float oneLoopTime = mStageInfo.RoundTime;		// 一个循环所需时间（秒）
		float readyTime =  mStageInfo.mOffset;			// 舞台音乐开始准备的时间（秒）

        // Scales the track around its end point by mKSpeed and moves the begin marker in place, so
        // trackLen below already reflects the scale. Example: end at 10, begin at 0, mKSpeed 0.5
        // gives a new begin at 5.
        if (!Mathf.Approximately(mStageInfo.mKSpeed, 1.0f))
        {
            Vector3 pos = m_TimeLineBegin.position;
            pos.x = m_TimeLineEnd.position.x - (m_TimeLineEnd.position.x - m_TimeLineBegin.position.x) * mStageInfo.mKSpeed;
            m_TimeLineBegin.position = pos;
        }

        float trackLen = (m_TimeLineEnd.position.x - m_TimeLineBegin.position.x);	// 舞台路线的长度
        // The part of the track a note crosses before it counts: from the check line to the end,
        // plus from the begin marker to the show marker.
        float trackLen_real = (m_TimeLineEnd.position.x - m_CheckLine.position.x) + (m_TimeLineShow.position.x - m_TimeLineBegin.position.x);

        // residueTime is readyTime modulo the loop, plus one loop, so it lies in [loop, 2·loop).
        // Example: loop 2, readyTime 9 gives an index of 4−1=3 and a residue of 9−6=3.
        int nRoundBeginIndex = (int)(readyTime / oneLoopTime) - 1;
        float residueTime = readyTime - (oneLoopTime * nRoundBeginIndex);

        // The Ready cue comes one loop before the music lead-in ends. With loop 2 and readyTime 9
        // it fires at 7.
        AddCountDown(readyTime - oneLoopTime, MatchCountDown.Ready);
        float musicReadyTime = oneLoopTime * m_nIntervalRound; 
        // With 4 loops of 2 s the music needs 8 s. A readyTime of 9 starts the prepare dance at 1.
        // A readyTime of 6 is shorter, so the dance starts at its residue of 6−4=2.
        if (readyTime >= musicReadyTime)
        {
            AddPrepareDance(readyTime - musicReadyTime);
        }
        else
        {
            AddPrepareDance(residueTime);
        }

		// Adds trackLen_real at one loop per trackLen. Example: track 10, real 4, loop 2 adds 0.8
		// s, so 9 becomes 9.8 and Go fires at 9.5.
		readyTime += (trackLen_real * oneLoopTime / trackLen);
        AddCountDown(readyTime - 0.3f, MatchCountDown.Go);

        AddStartDance(mStageInfo.mDanceTime);
        AddMatchEnd(mStageInfo.mMatchTime);

        OnQueueState(mStageInfo.mDanceTime, RoomData.PlaySongBPM / PlayerStageStyle.DefaultBpm);

        if (mIsDancer)
        {
            // The timeline first crosses the whole track in residueTime and is then switched to
            // one track per loop. Example: track 10, residue 3 gives 3.33, and after 3 s the speed
            // becomes 10/2=5.
            float scale = trackLen / residueTime;
            m_Ani.TimeLineSpeed = scale;

            scale = trackLen / oneLoopTime;
            AddAdjustSpeed(residueTime, scale);
            
            float beginTime = 0f;
            // Time at the steady speed from the show marker to the right check edge. This is the
            // length of each round window.
            float rightLen = (m_CheckEdgeRight.position.x - m_TimeLineShow.position.x) * oneLoopTime / trackLen;

            foreach (var item in mStageInfo.RoundInfoMap)
            {
                // Round k opens at readyTime + loop·(k−1). With readyTime 9.8 and loop 2, round 3
                // opens at 13.8 and closes rightLen later.
                beginTime = readyTime + oneLoopTime * (item.Key - 1);
                AddRound(beginTime, beginTime + rightLen, item.Key);
            }

            // beginTime holds the start of the round enumerated last. With no rounds it stays 0,
            // so round-over falls at rightLen + 0.5.
            float fRoundOverTime = beginTime + rightLen + 0.5f;
            AddRoundOver(fRoundOverTime);
        }
		
		foreach (var item in mStageInfo.ShowTimeList) 
		{
            // The stop-miss flag goes up one loop before the show time begins. Because the parser
            // requires BeginTime ≥ 1, BeginTime 1 clamps to index 0, and the flag and the begin
            // then coincide at readyTime.
            int offsetIndex = item.BeginTime - 2;
            if (offsetIndex < 0)
            {
                offsetIndex = 0;
            }

            AddStopMissForShowTime(readyTime + oneLoopTime * (offsetIndex));

			AddShowTimeBegin(readyTime +  oneLoopTime * (item.BeginTime - 1));
			// The show time ends at the start of loop EndTime, counted in the same way as the
			// begin. Example: BeginTime 3, EndTime 5 with loop 2 runs from readyTime+4 to
			// readyTime+8.
			AddShowTimeEnd(readyTime +  oneLoopTime * (item.EndTime - 1));
		}
    }

    private void AddAdjustSpeed(float ftime, float speed)
    {
        // Schedules OnAdjustSpeed at ftime, with the new speed as its only parameter.
        TimeLineElement element = new TimeLineElement();

        element.m_functionName = "OnAdjustSpeed";
        element.m_Time = ftime;
        element.pushParam(speed);

        AddEvent(element);
    }

    private void AddStopMissForShowTime(float ftime)
    {
        // Schedules OnStopMissForShowTime, which takes no parameters.
        TimeLineElement element = new TimeLineElement();
        
        element.m_functionName = "OnStopMissForShowTime";
        element.m_Time = ftime;
        
        AddEvent(element);
    }

    /// <summary>
    /// Schedules a round as two elements. Only OnRoundBegin carries the round index; OnRoundEnd
    /// carries nothing.
    /// </summary>
    private void AddRound(float fbegin, float fend, int index)
    {
        TimeLineElement element = new TimeLineElement();
        
        element.m_functionName = "OnRoundBegin";
        element.m_Time = fbegin;
        element.pushParam(index);
        
        AddEvent(element);
        
        element = new TimeLineElement();
        element.m_functionName = "OnRoundEnd";
        element.m_Time = fend;

        AddEvent(element);
    }

    private void OnRoundOver()
    {
        // Hides the operator camera, which OnMatchPrepare showed only to dancers.
        m_OperatorCam.gameObject.SetActive(false);
    }

    void OnMatchPrepare(bool isDancer)
    {
        // Must be set before SetMatchEvent, which reads it to decide whether to schedule rounds.
        mIsDancer = isDancer;

        m_MarkBoard.InitBoard();
        m_OperatorCam.gameObject.SetActive(isDancer);

        // Only non-dancers get the quit button.
        m_btnQuitRoom.SetActive(!mIsDancer);

        SetMatchEvent();
    }

    void OnMatchBegin()
    {
        mMatchOpen = true;

        mLeadDance.InitLead();
    }

    void OnMatchEnd(TimeLineElement tle)
    {
        // Runs only while the match is open, so a second end does nothing. A room the player has
        // quit goes straight to the lobby. Otherwise each dancer sends EndRoom with its room type,
        // and the settle-down is then shown.
        if (mMatchOpen)
        {
            mMatchOpen = false;
            ClearMusic();
            if (RoomData.HasQuit)
            {
                BackToLobby();
            }
            else
            {
                if (mIsDancer)
                {
                    GameMsg_C2S_EndRoom _msg = new GameMsg_C2S_EndRoom();
                    _msg.m_nRoomType = (byte)RoomData.RoomType;

                    MainLogic.SendMsg(_msg);
                }

                ShowSettleDown(true);
            }
        }
    }

    void OnSyncPetEmotion(GameMsgBase msgbase)
    {
        GameMsg_S2C_SyncPetDanceEmotion _msg = (GameMsg_S2C_SyncPetDanceEmotion)msgbase;

        // Applies only to a role that is a dancer in this room and whose equipped pet is in its
        // stage style.
        RoomPlayer player = RoomData.GetPlayerInfoByID(RoleRoomType.Dancer, _msg.m_nRoleID);
        if (player != null)
        {
            Pet pet = PetData.GetPlayerEquipedPet(_msg.m_nRoleID);
            if (pet != null && pet.CurrentStyle == PlayerStyleType.Stage)
            {
                PetStageStyle petStageStyle = pet.GetComponent<PetStageStyle>();
                if (petStageStyle != null)
                {
                    petStageStyle.SetPetEmotion((PetDanceEmotion)_msg.m_nPetEmotionType, false, false);
                }
            }
        }
    }

    void OnSyncRoundMark(GameMsgBase msgbase)
    {
        // Handles a mark for any dancer position: it stores the mark, refreshes the board and
        // hands the lead to that position if it now tops the board.
        GameMsg_S2C_SyncRoundMark _msg = (GameMsg_S2C_SyncRoundMark)msgbase;

        RoomData.ChangeMark(RoleRoomType.Dancer, _msg.m_nDancerPos, _msg.m_nRound, _msg.m_nMark);
        m_MarkBoard.RefreshMark(_msg.m_nDancerPos);

        bool isTopMark = m_MarkBoard.IsTopMark(_msg.m_nDancerPos);
        bool isLastMark = m_MarkBoard.IsLastMark(_msg.m_nDancerPos);

        if (isTopMark)
        {
            mLeadDance.UpdateLead(_msg.m_nDancerPos);
        }
		
        NewPlayer player = RoomData.GetRoomPlayerByPos(_msg.m_nDancerPos);
        if (player != null)
        {
            ContinuousBeatBonus bonus = GlobalFunc.CalcuPerfectBonus(_msg.m_nSpecial);
            // Rank animations stay off from one loop before a show time until it ends. The bonus
            // effect still plays.
            if ( !mIsShowTime && !bStopMissForShowTime )
            {
                player.gameObject.SendMessage("OnRankAction", (BeatResultRank)_msg.m_nRank, SendMessageOptions.DontRequireReceiver);
            }
            player.gameObject.SendMessage("OnBonusEffect", bonus, SendMessageOptions.DontRequireReceiver);

            // 宠物表情
            if (player.RoleAttr != null)
            {
                Pet pet = PetData.GetPlayerEquipedPet(player.RoleAttr.RoleID);
                if (pet != null && pet.CurrentStyle == PlayerStyleType.Stage)
                {
                    PetStageStyle petStageStyle = pet.GetComponent<PetStageStyle>();
                    if (petStageStyle != null)
                    {
                        // Uses the local round count, so remote pets change mood when it is 0, 4,
                        // 8 and so on, including before any local round.
                        if (m_nValidRound % m_nIntervalRound == 0)
                        {
                            if (isTopMark)
                            {
                                petStageStyle.SetPetMood(PetDanceMood.Happy);
                                petStageStyle.SetPetEmotion(PetDanceEmotion.Celebrate, false, false);
                            }
                            else if (isLastMark)
                            {
                                petStageStyle.SetPetMood(PetDanceMood.Upset);
                                petStageStyle.SetPetEmotion(PetDanceEmotion.Cry, false, false);
                            }
                            else
                            {
                                petStageStyle.SetPetEmotion(PetDanceEmotion.Upset, false, false);
                            }
                        }

                        // Rank 1 is the miss rank. It shows an Upset emotion and passes true as
                        // the third argument, unlike the mood branch.
                        if (_msg.m_nRank == 1)
                        {
                            // miss
                            petStageStyle.SetPetEmotion(PetDanceEmotion.Upset, false, true);
                        }

                        // m_nSpecial acts as the combo count, and multiples of 5 take precedence:
                        // 10 or 15 gives BeProud, 9 gives PlayCute, and 7 gives no emotion.
                        if (_msg.m_nSpecial != 0)
                        {
                            // 连击
                            if (_msg.m_nSpecial % 5 == 0)
                            {
                                petStageStyle.SetPetEmotion(PetDanceEmotion.BeProud, false, false);
                            }
                            else if (_msg.m_nSpecial % 3 == 0)
                            {
                                petStageStyle.SetPetEmotion(PetDanceEmotion.PlayCute, false, false);
                            }
                        }
                    }
                }
            }
        }
    }

    void OnRoomEnd(GameMsgBase msgbase)
    {
        // Closes the match here only for non-dancers; dancers close it in OnMatchEnd. If a
        // dancer's OnMatchEnd has not yet run, mMatchOpen is still true and no results are shown.
        if (!mIsDancer && mMatchOpen)
        {
            mMatchOpen = false;
            ClearMusic();
        }
        
        if (RoomData.HasQuit)
        {
            BackToLobby();
        }
        else
        {
            if (!mMatchOpen)
            {
                // Settles the four dancer positions 0 to 3 and skips empty ones.
                for (int i = 0; i < 4; ++i)
                {
                    NewPlayer player = RoomData.GetRoomPlayerByPos(i);
                    if (player != null)
                    {
                        bool bWin = false;
                        RoomPlayer RoomInfo = RoomData.GetPlayerInfoByPos(RoleRoomType.Dancer, i);
                        RoomDanceMode dance_mode = RoomData.DanceMode;
                        // In single mode only first place wins. In other modes the player wins
                        // when the team does.
                        if (dance_mode == RoomDanceMode.SINGLE)
                        {
                            if (RoomInfo != null && RoomInfo.MarkInfo.Place == 1)
                            {
                                bWin = true;
                            }
                        }
                        else
                        {
                            if (RoomInfo != null)
                            {
                                bWin = RoomData.IsWinnerTeam(RoomInfo);
                            }
                        }
                        
                        // 灯笼之王胜利规则：灯笼之王可获胜、狼人玩家不可获胜
                        if (RoomInfo != null && !RoomInfo.IsBoss && LanternData.m_IsSuc)
                        {
                            bWin = true;
                        }
                        
                        // 灯笼之王失败规则：狼人玩家可获胜、灯笼之王不可获胜
                        if (RoomInfo != null && RoomInfo.IsBoss && !LanternData.m_IsSuc)
                        {
                            bWin = true;
                        }
                        
                        // 和格子关卡共同使用的UI，这里需要多传一个参数
                        ShowSettleDown(false);
                        // RequireReceiver makes Unity report an error if nothing on the player
                        // handles OnEndAction.
                        player.gameObject.SendMessage("OnEndAction", bWin, SendMessageOptions.RequireReceiver);

                        // 宠物表情
                        Pet pet = PetData.GetPlayerEquipedPet(player.RoleAttr.RoleID);
                        if (pet != null && pet.CurrentStyle == PlayerStyleType.Stage)
                        {
                            PetStageStyle petStageStyle = pet.GetComponent<PetStageStyle>();
                            if (petStageStyle != null)
                            {
                                if (bWin)
                                {
                                    petStageStyle.SetPetMood(PetDanceMood.Happy);
                                }
                                else
                                {
                                    petStageStyle.SetPetMood(PetDanceMood.Upset);
                                }
                            }
                        }

                        // Only the main role plays the win or lose cheer clip.
                        if (player.IsMainRole)
                        {
                            AudioClip winlossclip = bWin ? WinClip : LoseClip;
                            player.gameObject.SendMessage("OnEndCheer", winlossclip, SendMessageOptions.DontRequireReceiver);
                        }
                    }
                }
                
                // Lantern rooms show the lantern score UI and return, so ShowResult is not
                // started.
                if (RoomData.RoomType == CreateRoomType.Lantern)
                {
					UIMgr.ShowUISync(UIFlag.UI_LanternStageScore, null, UIFlag.UI_Tranditional);
                    return;
                }
                
                // The coroutine runs on MainGame.maingame rather than on this component.
                MainGame.maingame.StartCoroutine( ShowResult() );
            }
        }
    }
    
    /// <summary>
    /// Collects positions 0 to 3 that have a positive place, before the delay. The score UI then
    /// shows that list even if data changes during the wait.
    /// </summary>
    System.Collections.IEnumerator ShowResult()
    {
        List<RoomPlayer> players = new List<RoomPlayer>();
        
        int pos = 0;
        while (pos < 4)
        {
            RoomPlayer playerInfo = RoomData.GetPlayerInfoByPos(RoleRoomType.Dancer, pos);
            if (playerInfo != null && playerInfo.MarkInfo.Place > 0)
            {
                players.Add(playerInfo);
            }
            ++pos;
        }
        
        yield return new WaitForSeconds(mShowResultDelayTime);

        UIMgr.ShowUISync(UIFlag.UI_Score, players, UIFlag.UI_Tranditional);
    }

    public void HandleRoundMark(int round, WrappedInt roundMark, WrappedInt rank, int nContinuousPCount)
    {
        // Incremented first, so the first call sees 1 and the pet mood fires on the 4th, 8th and
        // later local rounds.
        ++m_nValidRound;
        // Records the mark locally before the report is sent, so the board and the lead update at
        // once.
        RoomData.Me.MarkInfo.ObtainMark(round, (uint)roundMark.Value);
        m_MarkBoard.RefreshMark(RoomData.Me.RolePos);
        
        bool isTopMark = m_MarkBoard.IsTopMark(RoomData.Me.RolePos);
        bool isLastMark = m_MarkBoard.IsLastMark(RoomData.Me.RolePos);
        if (isTopMark)
        {
            mLeadDance.UpdateLead(RoomData.Me.RolePos);
        }

        // 宠物表情
        if (RoomData.Me != null)
        {
            Pet pet = PetData.GetPlayerEquipedPet(RoomData.Me.RoleID);
            if (pet != null && pet.CurrentStyle == PlayerStyleType.Stage)
            {
                PetStageStyle petStageStyle = pet.GetComponent<PetStageStyle>();
                if (petStageStyle != null)
                {
                    if (m_nValidRound % m_nIntervalRound == 0)
                    {
                        if (isTopMark)
                        {
                            petStageStyle.SetPetMood(PetDanceMood.Happy);
                            petStageStyle.SetPetEmotion(PetDanceEmotion.Celebrate, false, false);
                        }
                        else if (isLastMark)
                        {
                            petStageStyle.SetPetMood(PetDanceMood.Upset);
                            petStageStyle.SetPetEmotion(PetDanceEmotion.Cry, false, false);
                        }
                        else
                        {
                            petStageStyle.SetPetEmotion(PetDanceEmotion.Upset, false, false);
                        }
                    }

                    if (rank.Value == 1)
                    {
                        // miss
                        petStageStyle.SetPetEmotion(PetDanceEmotion.Upset, false, true);
                    }

                    if (nContinuousPCount != 0)
                    {
                        // 连击
                        if (nContinuousPCount % 5 == 0)
                        {
                            petStageStyle.SetPetEmotion(PetDanceEmotion.BeProud, false, false);
                        }
                        else if (nContinuousPCount % 3 == 0)
                        {
                            petStageStyle.SetPetEmotion(PetDanceEmotion.PlayCute, false, false);
                        }
                    }
                }
            }
        }

        GameMsg_C2S_ReportRoundMark _msg = new GameMsg_C2S_ReportRoundMark();

        // Round and rank are cast to byte, so values above 255 wrap.
        _msg.m_nRound = (byte)round;
        _msg.m_nKeyRank = (byte)rank.Value;
        _msg.m_nMark = (uint)roundMark.Value;

        // The round-rank list holds the single key rank.
        _msg.m_lstRoundRank.Add((byte)rank.Value);
        // The room's check key goes out with every report.
        _msg.m_strMD5Code = RoomData.CheckKey;
        _msg.m_nRoomType = (byte)RoomData.RoomType;
            
        MainLogic.SendMsg(_msg);
        
        // logic
        if ( !mIsShowTime && !bStopMissForShowTime )
        {
            NewPlayer.MainPlayer.gameObject.SendMessage("OnRankAction", (BeatResultRank)rank.Value, SendMessageOptions.DontRequireReceiver);
        }
        
        // Bonus is derived from the local count of continuous perfect beats.
        ContinuousBeatBonus bonus = GlobalFunc.CalcuPerfectBonus(nContinuousPCount);
            
        NewPlayer.MainPlayer.gameObject.SendMessage("OnBonusEffect", bonus, SendMessageOptions.DontRequireReceiver);
    }

    private void OnStopMissForShowTime(TimeLineElement tle)
    {
        // Remains set until OnShowTimeEnd clears it.
        bStopMissForShowTime = true;
    }

    private void OnShowTimeBegin( TimeLineElement tle )
	{
        // Set before the players are notified, so marks arriving during show time are already
        // muted.
        mIsShowTime = true;
        
        // logic
        for (int hitPos = 0; hitPos < 4; ++hitPos)
        {
            NewPlayer hitPlayer = RoomData.GetRoomPlayerByPos(hitPos);
            if (hitPlayer != null)
            {
                // Each present player is told whether it currently tops the board.
                hitPlayer.gameObject.SendMessage("OnShowTimeBegin", m_MarkBoard.IsTopMark(hitPos), SendMessageOptions.DontRequireReceiver);
            }
        }
	}
	
	private void OnShowTimeEnd( TimeLineElement tle )
	{
        for (int hitPos = 0; hitPos < 4; ++hitPos)
        {
            NewPlayer hitPlayer = RoomData.GetRoomPlayerByPos(hitPos);
            if (hitPlayer != null)
            {
                // Every present player must handle OnEndShowTime, or Unity reports an error.
                hitPlayer.gameObject.SendMessage("OnEndShowTime", SendMessageOptions.RequireReceiver);
            }
        }

        // Both flags clear only after all players have been notified.
        mIsShowTime = false;
        bStopMissForShowTime = false;
	}

    void OnClick_QuitRoom()
    {
        // The button's handler, visible only to non-dancers, leaves the room through OnQuitRoom.
        OnQuitRoom();
    }
}

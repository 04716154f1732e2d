/*
 * Runs an audition dance match on top of CMatchBase. On awake it registers handlers for server
 * round marks, room end and pet emotions. OnMatchPrepare then turns the stage info into
 * TimeLineElement events, each a handler name plus a time, for countdowns, dancing, rounds, ball
 * speed and show time. HandleRoundMark scores the local player's round and reports it to the
 * server, and OnSyncRoundMark applies marks the server sends per dancer position; both drive rank,
 * bonus and pet reactions. Show-time flags set by timeline events hold back rank actions, and
 * m_bMatchOpen lets OnMatchEnd or OnRoomEnd close the match only once.
 */
using PrideLor.Client.Common;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Pet;
using PrideLor.Client.Network.Room;
using System.Collections.Generic;
using UnityEngine;


public class AuditionMatch : CMatchBase
{
    [SerializeField]
    private AuditionAnimation m_Animation;
    [SerializeField]
    private CMatchMarkBoard m_MarkBoard;
    [SerializeField]
    private Camera m_OperatorCam;

    [SerializeField]
    private Transform m_TimeLineBegin;
    [SerializeField]
    private Transform m_TimeLineEnd;

    [SerializeField]
    private Transform m_CheckLine;
    [SerializeField]
    private Transform m_CheckEdgeRight;
    [SerializeField]
    private GameObject m_btnQuitRoom;

    /// <summary>
    /// Set in OnMatchPrepare. It decides whether ball-speed and round events are scheduled, whether
    /// the operator camera and quit button show, and whether the end-room message is sent.
    /// </summary>
    private bool m_bIsDancer;
    private AuditionStageInfo mStageInfo = new AuditionStageInfo();

    // 是否不再 MISS（SHOWTIME 开始阶段已过不再 MISS）
    private bool m_bStopMissForShowTime;
    // 是否是 SHOWTIME
    private bool m_bIsShowTime;

    /// <summary>
    /// True from OnMatchBegin until OnMatchEnd or OnRoomEnd clears it. Both check it first, so
    /// ClearMusic runs at most once per match.
    /// </summary>
    private bool m_bMatchOpen;
    /// <summary>
    /// Seconds ShowResult waits before it opens the score UI, set through SetShowResultDelayTime.
    /// </summary>
    private float mShowResultDelayTime;
    /// <summary>
    /// Only HandleRoundMark increments this, but OnSyncRoundMark reads it too, so every dancer's
    /// pet reaction timing follows the local round count.
    /// </summary>
    private int m_nValidRound; // 超级漂浮驱动器的随机Pet有效回合
    private CMatchLeadDance mLeadDance = new CMatchLeadDance();

    /// <summary>
    /// With 4, the mood reaction fires when m_nValidRound is 0, 4, 8 and so on, because the check
    /// is m_nValidRound % m_nIntervalRound == 0.
    /// </summary>
    private int m_nIntervalRound = 4; // 随机模式下，多少个round进行一次情感表达


    public override CMatchStageInfo StageInfo
    {
        get { return mStageInfo; }
    }

    /// <summary>
    /// Returns the same object as StageInfo, typed as AuditionStageInfo so callers can reach
    /// RoundInfoMap and ShowTimeList.
    /// </summary>
    public AuditionStageInfo StageDatail
    {
        get { return mStageInfo; }
    }

    public bool IsDancer
    {
        get { return m_bIsDancer; }
    }

    public override void OnAwake()
    {
        base.OnAwake();
        // Registered once on awake. Normal room end and team room end share the OnRoomEnd handler.
        RegistAuditionMsg();
    }

    private void RegistAuditionMsg()
    {
        NetObserver.AddNetMsgProcessor((int)PrideLor.Client.Network.Room.MSG_ID.FROMSERVER_SYNCROUNDMARK, new NetMsgProcessor(OnSyncRoundMark));
        NetObserver.AddNetMsgProcessor((int)PrideLor.Client.Network.Room.MSG_ID.FROMSERVER_ROOMEND, new NetMsgProcessor(OnRoomEnd));
        NetObserver.AddNetMsgProcessor((int)PrideLor.Client.Network.Room.MSG_ID.FROMSERVER_TEAMROOMEND, new NetMsgProcessor(OnRoomEnd));
        NetObserver.AddNetMsgProcessor((int)PrideLor.Client.Network.Pet.MSG_ID.FROMSERVER_SYNCDANCEEMOTION, new NetMsgProcessor(OnSyncPetEmotion));
    }

    /// <summary>
    /// Plays a server-chosen emotion on a dancer's pet. Nothing happens unless the role is a dancer
    /// in the room and its equipped pet is in Stage style.
    /// </summary>
    private void OnSyncPetEmotion(GameMsgBase msgbase)
    {
        GameMsg_S2C_SyncPetDanceEmotion emotion = (GameMsg_S2C_SyncPetDanceEmotion)msgbase;
        // Looking the role up among dancers only drops emotions for spectators or unknown roles.
        RoomPlayer player = RoomData.GetPlayerInfoByID(RoleRoomType.Dancer, emotion.m_nRoleID);
        if (player != null)
        {
            Pet mPet = PetData.GetPlayerEquipedPet(emotion.m_nRoleID);
            if (mPet != null && mPet.CurrentStyle == PlayerStyleType.Stage)
            {
                PetStageStyle petStageStyle = mPet.GetComponent<PetStageStyle>();
                if (petStageStyle != null)
                {
                    // The message carries the emotion as a number, which is cast straight to
                    // PetDanceEmotion.
                    petStageStyle.SetPetEmotion((PetDanceEmotion)emotion.m_nPetEmotionType, false, false);
                }
            }
        }
    }

    /// <summary>
    /// Stores a server round mark for one dancer position, refreshes the board and the lead, then
    /// plays rank, bonus and pet reactions on that dancer's object, like HandleRoundMark does for
    /// the local player.
    /// </summary>
    private void OnSyncRoundMark(GameMsgBase msg)
    {
        GameMsg_S2C_SyncRoundMark syncMark = msg as GameMsg_S2C_SyncRoundMark;
        RoomData.ChangeMark(RoleRoomType.Dancer, syncMark.m_nDancerPos, syncMark.m_nRound, syncMark.m_nMark);
        m_MarkBoard.RefreshMark(syncMark.m_nDancerPos);

        // Both checks run after RefreshMark, so they already reflect this round's mark.
        bool isTopMark = m_MarkBoard.IsTopMark(syncMark.m_nDancerPos);
        bool isLastMark = m_MarkBoard.IsLastMark(syncMark.m_nDancerPos);

        if (isTopMark)
        {
            mLeadDance.UpdateLead(syncMark.m_nDancerPos);
        }

        NewPlayer dancer = RoomData.GetRoomPlayerByPos(syncMark.m_nDancerPos);
        if (dancer != null)
        {
            // m_nSpecial is used here the way HandleRoundMark uses nContinuousPCount, as the
            // perfect-streak count.
            ContinuousBeatBonus bonus = GlobalFunc.CalcuPerfectBonus(syncMark.m_nSpecial);
            // The rank action is held back from the stop-miss event before show time until show
            // time ends.
            if (!m_bIsShowTime && !m_bStopMissForShowTime)
            {
                dancer.gameObject.SendMessage("OnRankAction", (BeatResultRank)syncMark.m_nRank,
                    SendMessageOptions.DontRequireReceiver);
            }
            dancer.gameObject.SendMessage("OnBonusEffect", bonus, SendMessageOptions.DontRequireReceiver);

            if (dancer.RoleAttr != null)
            {
                Pet mPet = PetData.GetPlayerEquipedPet(dancer.RoleAttr.RoleID);
                if (mPet != null && mPet.CurrentStyle == PlayerStyleType.Stage)
                {
                    PetStageStyle petStageStyle = mPet.GetComponent<PetStageStyle>();
                    if (petStageStyle != null)
                    {
                        // 超级漂浮驱动器--随机type的情感表达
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
                        
                        if (syncMark.m_nRank == 1)
                        {
                            petStageStyle.SetPetEmotion(PetDanceEmotion.Upset, false, true);
                        }

                        // 5 is tested before 3, so m_nSpecial 15 gives BeProud, 9 gives PlayCute,
                        // and 7 gives neither.
                        if (syncMark.m_nSpecial != 0)
                        {
                            if (syncMark.m_nSpecial % 5 == 0)
                            {
                                petStageStyle.SetPetEmotion(PetDanceEmotion.BeProud, false, false);
                            }
                            else if (syncMark.m_nSpecial % 3 == 0)
                            {
                                petStageStyle.SetPetEmotion(PetDanceEmotion.PlayCute, false, false);
                            }
                        }

                    }
                }
            }
        }
    }

    /// <summary>
    /// A spectator closes the match here if it is still open. A player who has quit returns to the
    /// lobby. Otherwise, once the match is closed, end actions play for each seat and results are
    /// shown. For a dancer whose match is still open, nothing runs beyond the quit check.
    /// </summary>
    private void OnRoomEnd(GameMsgBase msg)
    {
        if (!m_bIsDancer)
        {
            if (m_bMatchOpen)
            {
                m_bMatchOpen = false;
                ClearMusic();
            }
        }

        if (RoomData.HasQuit)
        {
            BackToLobby();
        }
        else
        {
            if (!m_bMatchOpen)
            {
                // Seats are positions 0 through 3. Empty seats are skipped.
                for (int pos = 0; pos < 4; pos++)
                {
                    NewPlayer player = RoomData.GetRoomPlayerByPos(pos);
                    if (player != null)
                    {
                        bool isWinner = false;
                        RoomPlayer roomPlayer = RoomData.GetPlayerInfoByPos(RoleRoomType.Dancer, pos);
                        RoomDanceMode danceMode = RoomData.DanceMode;
                        // In single mode only first place wins. Other modes ask RoomData whether
                        // the player's team won.
                        switch (danceMode)
                        {
                            case RoomDanceMode.SINGLE:
                                if (roomPlayer != null && roomPlayer.MarkInfo.Place == 1)
                                {
                                    isWinner = true;
                                }
                                break;
                            default:
                                if (roomPlayer != null)
                                {
                                    isWinner = RoomData.IsWinnerTeam(roomPlayer);
                                }
                                break;
                        }

                        // 法宝PK 
                        if (roomPlayer != null && !roomPlayer.IsBoss && LanternData.m_IsSuc)
                        {
                            // These two overrides come after the mode result and replace it. When
                            // LanternData.m_IsSuc is true every non-boss dancer wins, and when it
                            // is false the boss wins.
                            isWinner = true;
                        }

                        // 法宝PK失败
                        if (roomPlayer != null && roomPlayer.IsBoss && !LanternData.m_IsSuc)
                        {
                            isWinner = true;
                        }

                        ShowSettleDown(false);
                        // RequireReceiver makes Unity log an error if no component on the player
                        // handles OnEndAction.
                        player.gameObject.SendMessage("OnEndAction", isWinner, SendMessageOptions.RequireReceiver);

                        Pet mPet = PetData.GetPlayerEquipedPet(player.RoleAttr.RoleID);
                        if (mPet != null && mPet.CurrentStyle == PlayerStyleType.Stage)
                        {
                            PetStageStyle petStageStyle = mPet.GetComponent<PetStageStyle>();
                            if (petStageStyle != null)
                            {
                                if (isWinner)
                                {
                                    petStageStyle.SetPetMood(PetDanceMood.Happy);
                                }
                                else
                                {
                                    petStageStyle.SetPetMood(PetDanceMood.Upset);
                                }
                            }
                        }

                        if (player.IsMainRole)
                        {
                            // Only the main role gets a cheer clip. It picks WinClip or LoseClip
                            // from the base class.
                            AudioClip c = isWinner ? WinClip : LoseClip;
                            player.gameObject.SendMessage("OnEndCheer", c, SendMessageOptions.DontRequireReceiver);
                        }
                    }
                }

                // Lantern rooms open their own score UI at once. Other rooms show the score screen
                // after mShowResultDelayTime through the ShowResult coroutine.
                if (RoomData.RoomType == CreateRoomType.Lantern)
                {
                    // 即看比赛的场景又看座位的场景=> ui9
                    UIMgr.ShowUISync(UIFlag.UI_LanternStageScore, null, UIFlag.UI_Audition);
                }
                else
                {
                    MainGame.maingame.StartCoroutine(ShowResult());
                }
            }
        }
    }

    private System.Collections.IEnumerator ShowResult()
    {
        // NOTE: 不要用roomData里的玩家，因为如果有人退出，roomDat就没这个玩家了
        List<RoomPlayer> players = new List<RoomPlayer>();
        // Only seats whose place is above 0 are collected, so a dancer whose place is still 0 is
        // left off the score screen.
        for (int pos = 0; pos < 4; ++pos)
        {
            RoomPlayer playerInfo = RoomData.GetPlayerInfoByPos(RoleRoomType.Dancer, pos);
            if (playerInfo != null && playerInfo.MarkInfo.Place > 0)
            {
                players.Add(playerInfo);    // 保证所有人都已经发完结算消息
            }
        }

        yield return new WaitForSeconds(mShowResultDelayTime); // 最后一个Round的连击球闪光时间
        UIMgr.ShowUISync(UIFlag.UI_Score, players, UIFlag.UI_Audition);
    }

    public override void OnUpdate()
    {
        // The animation and lead dance advance only while IsStart is true. The base update runs
        // every frame regardless.
        if (IsStart)
        {
            m_Animation.OnUpdate();
            if (mLeadDance != null)
            {
                mLeadDance.OnUpdate(DeltaTime);
            }
        }

        base.OnUpdate();
    }

    public override void SetShowResultDelayTime(float delayTime)
    {
        mShowResultDelayTime = delayTime;
    }

    /// <summary>
    /// Worked example: RoundTime 2, mOffset 9, track length 10, check-to-end length 2. loopCount is
    /// 3 and fStartDanceTime is 3. Ready sounds at 7 and prepare dance starts at 1. beginOffset
    /// becomes 9.4, Go is at 9.1, and round k begins at 9.4 + 2*(k-1).
    /// </summary>
    private void SetMatchEvent()
    {
        float fRoundTime = mStageInfo.RoundTime;

        float beginOffset = mStageInfo.mOffset;
        // Keeps the end marker fixed and stretches the track by mKSpeed. For example, begin 0, end
        // 10 and mKSpeed 1.5 move begin to -5. The transform itself is moved, so every call scales
        // the current length again.
        if (!Mathf.Approximately(mStageInfo.mKSpeed, 1.0f))
        {
            Vector3 pos = m_TimeLineBegin.position; 
            pos.x = m_TimeLineEnd.position.x - (m_TimeLineEnd.position.x - m_TimeLineBegin.position.x) * mStageInfo.mKSpeed;
            m_TimeLineBegin.position = pos;
        }
        float allTimeLength = m_TimeLineEnd.position.x - m_TimeLineBegin.position.x;
        float checkTimeLength = m_TimeLineEnd.position.x - m_CheckLine.position.x;
        // The start time is the offset minus whole rounds, with one round left over. For offset 9
        // and round 2, this gives 3, which lies between one and two rounds.
        int loopCount = (int)(beginOffset / fRoundTime) - 1;
        float fStartDanceTime = beginOffset - fRoundTime * loopCount;

        // 设置倒计时
        AddCountDown(beginOffset - fRoundTime, MatchCountDown.Ready);
        // The prepare dance starts four rounds before the offset when the offset is long enough.
        // Otherwise it starts at fStartDanceTime.
        float fPrepareTime = fRoundTime * 4;
        if (beginOffset >= fPrepareTime)
        {
            AddPrepareDance(beginOffset - fPrepareTime);
        }
        else
        {
            AddPrepareDance(fStartDanceTime);
        }
        // Adds the share of one round that matches the distance from the check line to the track
        // end. For example, 2 of 10 units with a 2 second round adds 0.4 seconds.
        beginOffset += checkTimeLength * (fRoundTime) / allTimeLength;
        // 倒计时
        
        AddCountDown(beginOffset - 0.3f, MatchCountDown.Go);
        AddStartDance(mStageInfo.mDanceTime);
        AddMatchEnd(mStageInfo.mMatchTime);

        OnQueueState(mStageInfo.mDanceTime, RoomData.PlaySongBPM / PlayerStageStyle.DefaultBpm);

        if (m_bIsDancer)
        {
            // 调整光球速度
            float originSpeed = allTimeLength / fStartDanceTime;
            m_Animation.TimeLineSpeed = originSpeed;
            originSpeed = allTimeLength / fRoundTime;
            AddAdjustSpeed(fStartDanceTime, originSpeed);

            float curtime = 0.0f;
            // Each round ends this many seconds after it begins. It is the begin-to-right-edge
            // span as a share of one round.
            float offset = (m_CheckEdgeRight.position.x - m_TimeLineBegin.position.x) * fRoundTime / allTimeLength;
            foreach (var rin in mStageInfo.RoundInfoMap)
            {
                curtime = beginOffset + fRoundTime * (rin.Key - 1);
                AddRound(curtime, curtime + offset, rin.Key);
            }

            // Uses curtime from the last entry enumerated. With an empty map it is offset + 0.5
            // after time 0.
            float fOverTime = curtime + offset + 0.5f;
            AddRoundOver(fOverTime);
        }

        foreach (var show in mStageInfo.ShowTimeList)
        {
            // BeginTime and EndTime count rounds here, since each is scaled by fRoundTime.
            // Clamping keeps the stop-miss time from going earlier than beginOffset.
            int loopPreparePhase = show.BeginTime - 2;  // 秒单位
            if (loopPreparePhase < 0)
            {
                loopPreparePhase = 0;
            }

            // Stop-miss starts one round before the show. For BeginTime 5 it is at round 4's
            // start, and show time is at round 5's start.
            AddStopMissForShowTime(beginOffset + fRoundTime * loopPreparePhase);
            AddShowTimeBegin(beginOffset + fRoundTime * (show.BeginTime - 1));
            AddShowTimeEnd(beginOffset + fRoundTime * (show.EndTime - 1));
        }
    }

    private void AddStopMissForShowTime(float ftime)
    {
        TimeLineElement tle = new TimeLineElement();
        tle.m_functionName = "OnStopMissForShowTime";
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
    /// Each round yields two events: OnRoundBegin carrying the round number at fbegin, and
    /// OnRoundEnd with no parameter at fend.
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

    private void OnMatchPrepare(bool isDancer)
    {
        // Set before SetMatchEvent runs, because SetMatchEvent reads m_bIsDancer to decide on
        // round and speed events.
        m_bIsDancer = isDancer;
        m_MarkBoard.InitBoard();

        m_OperatorCam.gameObject.SetActive(isDancer);
        // The quit button appears only for spectators.
        m_btnQuitRoom.SetActive(!m_bIsDancer);
        SetMatchEvent();
    }

    private void OnMatchBegin()
    {
        m_bMatchOpen = true;
        if (mLeadDance != null)
        {
            mLeadDance.InitLead();
        }
    }

    /// <summary>
    /// Only dancers send the end-room message to the server. Everyone who has not quit sees the
    /// settle-down screen.
    /// </summary>
    private void OnMatchEnd( TimeLineElement tle )
    {
        if (m_bMatchOpen)
        {
            m_bMatchOpen = false;
            ClearMusic();

            if (RoomData.HasQuit)
            {
                BackToLobby();
            }
            else
            {
                if (m_bIsDancer)
                {
                    MainLogic.SendMsg(new GameMsg_C2S_EndRoom()
                    {
                        m_nRoomType = (byte)RoomData.RoomType
                    });
                }

                ShowSettleDown(true);
            }
        }
    }

    private void OnRoundOver()
    {
        // Runs from the round-over event, 0.5 seconds after the last round ends, and hides the
        // dancer's operator camera.
        m_OperatorCam.gameObject.SetActive(false);
    }

    private void OnStopMissForShowTime(TimeLineElement tle)
    {
        m_bStopMissForShowTime = true;
    }

    private void OnShowTimeBegin( TimeLineElement tle )
    {
        m_bIsShowTime = true;
        // Each occupied seat is told whether it currently holds the top mark.
        for ( int pos = 0; pos < 4; pos++ )
        {
            NewPlayer player = RoomData.GetRoomPlayerByPos( pos );
            if ( player != null )
            {
                player.gameObject.SendMessage( "OnShowTimeBegin", m_MarkBoard.IsTopMark(pos), SendMessageOptions.DontRequireReceiver );
            }
        }
    }

    private void OnShowTimeEnd( TimeLineElement tle )
    {
        for ( int pos = 0; pos < 4; pos++ )
        {
            NewPlayer player = RoomData.GetRoomPlayerByPos( pos );
            if ( player != null )
            {
                player.gameObject.SendMessage( "OnEndShowTime", SendMessageOptions.RequireReceiver );
            }
        }
        // Clearing both flags lets rank actions play again after show time.
        m_bIsShowTime = false;
        m_bStopMissForShowTime = false;
    }

    /// <summary>
    /// Counts a round for the local player and adds its mark to the player's MarkInfo. It refreshes
    /// the board and lead, plays pet reactions by the same rules as OnSyncRoundMark, reports the
    /// mark to the server, and plays the player's own rank and bonus effects.
    /// </summary>
    public void HandleRoundMark( int round, WrappedInt roundMark, WrappedInt rank, int nContinuousPCount)
    {
        m_nValidRound++; // 超级漂浮驱动器的随机Pet有效回合 计数

        RoomData.Me.MarkInfo.ObtainMark( round, (uint)roundMark.Value );
        m_MarkBoard.RefreshMark( RoomData.Me.RolePos);
        bool isTopMark = m_MarkBoard.IsTopMark(RoomData.Me.RolePos);
		bool isLastMark = m_MarkBoard.IsLastMark(RoomData.Me.RolePos);

        if (isTopMark)
        {
            mLeadDance.UpdateLead(RoomData.Me.RolePos);
        }

		if (RoomData.Me != null)
		{
			Pet mPet = PetData.GetPlayerEquipedPet(RoomData.Me.RoleID);
			if (mPet != null && mPet.CurrentStyle == PlayerStyleType.Stage)
			{
				PetStageStyle petStageStyle = mPet.GetComponent<PetStageStyle>();
				if (petStageStyle != null)
				{
					// 超级漂浮驱动器--随机type的情感表达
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
						petStageStyle.SetPetEmotion(PetDanceEmotion.Upset, false, true);
					}

					if (nContinuousPCount != 0)
					{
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

        // 同步分数
        GameMsg_C2S_ReportRoundMark reportMark = new GameMsg_C2S_ReportRoundMark();
        // Round and rank are sent as bytes. Casting to byte keeps only the low 8 bits, so values
        // above 255 wrap around.
        reportMark.m_nRound = (byte)round;
        reportMark.m_nKeyRank = (byte)rank.Value;
        reportMark.m_nMark = (uint)roundMark.Value;
        reportMark.m_lstRoundRank.Add((byte)rank.Value);
        reportMark.m_strMD5Code = RoomData.CheckKey;
        reportMark.m_nRoomType = (byte)RoomData.RoomType;
        MainLogic.SendMsg( reportMark );
        // Same hold-back of rank actions during the stop-miss and show-time window as for synced
        // dancers.
        if ( !m_bIsShowTime&&!m_bStopMissForShowTime )
        {
            NewPlayer.MainPlayer.gameObject.SendMessage( "OnRankAction", (BeatResultRank)rank.Value, SendMessageOptions.DontRequireReceiver );
        }
        ContinuousBeatBonus bonus = GlobalFunc.CalcuPerfectBonus( nContinuousPCount );
        NewPlayer.MainPlayer.gameObject.SendMessage( "OnBonusEffect", bonus, SendMessageOptions.DontRequireReceiver );
    }


    private void OnClick_QuitRoom()
    {
        // Passes the button click on to the base class OnQuitRoom.
        OnQuitRoom();
    }
}

/*
 * Runs one rhythm-mode match on the client. On awake it registers handlers for server messages:
 * round marks, effect states, room end and pet emotions. OnMatchPrepare records whether the local
 * player dances, then SetMatchEvent turns the stage info into timed events for countdowns, dance
 * start, match end, ball spawns and show-time windows. The local dancer's results arrive through
 * HandleBeatMark and HandleRoundMark, which update the mark board and pet and report to the
 * server, while other dancers' results come through OnSyncRoundMark and OnEffectState. The
 * show-time flags decide whether rank actions play, and m_bMatchOpen decides whether OnMatchEnd or
 * OnRoomEnd closes the match and shows results.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Common;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Room;
using PrideLor.Client.Data.Setting;

public class CRhythmMatch : CMatchBase
{
        public CRhythmMatch() : base()
        {
        }

        public override CMatchStageInfo StageInfo { get { return mStageInfo; } }
        /// <summary>
        /// Returns the same object as StageInfo, typed as CRhythmStageInfo so callers need no cast.
        /// </summary>
        public CRhythmStageInfo StageDatail { get { return mStageInfo; } }

        [SerializeField]
        RhythmAnimation m_Animation;
        [SerializeField]
        CMatchMarkBoard m_MarkBoard;
        [SerializeField]
        Camera m_OperatorCam;

        [SerializeField]
        GameObject m_btnQuitRoom;
        [SerializeField]
        GameObject m_RankEffect;
        [SerializeField]
        GameObject m_EffectNormal;

        /// <summary>
        /// SetMatchEvent reads RoundTime, mOffset, mKSpeed, mDanceTime, mMatchTime, RoundInfoList
        /// and ShowTimeList from this object.
        /// </summary>
        CRhythmStageInfo mStageInfo = new CRhythmStageInfo();
        CMatchLeadDance mLeadDance = new CMatchLeadDance();

        /// <summary>
        /// Pet mood reactions fire on rounds where round % 4 == 0, so rounds 0, 4, 8 and so on.
        /// </summary>
        int m_nIntervalRound = 4;


        /// <summary>
        /// Set in OnMatchPrepare before SetMatchEvent runs, because SetMatchEvent only builds balls
        /// and the round-over event for dancers.
        /// </summary>
        bool m_bIsDancer = false;
        /// <summary>
        /// True from OnMatchBegin until OnMatchEnd, or OnRoomEnd for a non-dancer, sets it back to
        /// false; either close path checks it first, so the close steps run once.
        /// </summary>
        bool m_bMatchOpen = false;
        public bool MatchOpen { get { return m_bMatchOpen; } }
        public bool IsDancer { get { return m_bIsDancer; } }

        /// <summary>
        /// While either flag is true, OnRankAction is not sent to dancers; OnShowTimeEnd clears
        /// both.
        /// </summary>
        bool m_bIsShowTime = false;
        bool m_bStopMissForShowTime = false;
        /// <summary>
        /// Last combo tier seen; HandleBeatMark reports to the server and replays the bonus effect
        /// only when the tier changes.
        /// </summary>
        ContinuousBeatBonus m_OldBeatBonus = ContinuousBeatBonus.None;
        /// <summary>
        /// Snapshots taken in OnMatchBegin; HandleBeatMark skips the effect report when there is at
        /// most one dancer and no audience.
        /// </summary>
        int m_nPlayernCount = 0;
        int m_nAudienceCount = 0;

        public override void OnAwake()
        {
            base.OnAwake();
            // Handlers are registered after base.OnAwake, once per awake; nothing in this class
            // removes them.
            RegistRhythmMsg();
        }

        public override void OnUpdate()
        {
            // The animation and lead dance only tick once the match has started; base.OnUpdate
            // runs on every frame either way.
            if (IsStart)
            {
                m_Animation.OnUpdate();
                mLeadDance.OnUpdate(DeltaTime);
            }

            base.OnUpdate();
        }
        //--------------------------------------------
        // 通知消息处理
       
        void RegistRhythmMsg()
        {
            NetObserver.AddNetMsgProcessor(S2CRoomMsgId.SyncRoundMark, OnSyncRoundMark);
            NetObserver.AddNetMsgProcessor(S2CRoomMsgId.RoomEnd, OnRoomEnd);
            NetObserver.AddNetMsgProcessor(S2CRoomMsgId.SyncEffectState, OnEffectState);
            // The lantern variant of room end shares the normal room-end handler.
            NetObserver.AddNetMsgProcessor(S2CRoomMsgId.RoomEnd_Lantern, OnRoomEnd);
            NetObserver.AddNetMsgProcessor(S2CPetMsgId.SyncPetDanceEmotion, OnSyncPetEmotion);
        }

        void OnSyncPetEmotion(GameMsgBase msgbase)
        {
            PrideLor.Client.Network.Pet.GameMsg_S2C_SyncPetDanceEmotion msg = (PrideLor.Client.Network.Pet.GameMsg_S2C_SyncPetDanceEmotion)msgbase;
            // The pet only reacts if the role id belongs to a dancer in this room.
            RoomPlayer rPlayer = RoomData.GetPlayerInfoByID(RoleRoomType.Dancer, msg.m_nRoleID);

            if (rPlayer != null)
            {
                Pet pet = PetData.GetPlayerEquipedPet(msg.m_nRoleID);

                // Pets react only in the Stage style and only if they carry a PetStageStyle
                // component; the raw emotion number is cast straight to PetDanceEmotion.
                if (pet != null && pet.CurrentStyle == PlayerStyleType.Stage)
                {
                    PetStageStyle petstyle = pet.GetComponent<PetStageStyle>();
                    if (petstyle != null)
                    {
                        petstyle.SetPetEmotion((PetDanceEmotion)msg.m_nPetEmotionType, false, false);
                    }
                }

            }
        }

        void OnSyncRoundMark(GameMsgBase msgbase)
        {
            GameMsg_S2C_SyncRoundMark msg = (GameMsg_S2C_SyncRoundMark)msgbase;
            // The mark is stored and the board refreshed before IsTopMark and IsLastMark are
            // asked, so the top and last checks already count this round.
            RoomData.ChangeMark(RoleRoomType.Dancer, msg.m_nDancerPos, msg.m_nRound, msg.m_nMark);
            m_MarkBoard.RefreshMark(msg.m_nDancerPos);

            bool bTopMark = m_MarkBoard.IsTopMark(msg.m_nDancerPos);
            bool bLastMark = m_MarkBoard.IsLastMark(msg.m_nDancerPos);            
            if (bTopMark)
            {
                mLeadDance.UpdateLead(msg.m_nDancerPos);
            }

            NewPlayer np = RoomData.GetRoomPlayerByPos(msg.m_nDancerPos);
            if (np != null)
            {
                // m_nSpecial is read as a combo count, for example 35 gives Lv3.
                ContinuousBeatBonus comboBonus = CalcComboBonus_RhythmMode(msg.m_nSpecial);
                if (!m_bIsShowTime && !m_bStopMissForShowTime)
                {
                    // The rank action is suppressed during show time and during the lead-in window
                    // set by OnStopMissForShowTime, but the bonus effect below still plays.
                    np.gameObject.SendMessage("OnRankAction", (BeatResultRank)msg.m_nRank, SendMessageOptions.DontRequireReceiver);
                }
                np.gameObject.SendMessage("OnBonusEffect", comboBonus, SendMessageOptions.DontRequireReceiver);

                if (np.RoleAttr != null)
                {
                    Pet pet = PetData.GetPlayerEquipedPet(np.RoleAttr.RoleID);
                    if (pet != null && pet.CurrentStyle == PlayerStyleType.Stage)
                    {
                        PetStageStyle petstyle = pet.GetComponent<PetStageStyle>();
                        if (petstyle != null)
                        {
                            // Every fourth round the top dancer's pet becomes Happy and
                            // celebrates, the last dancer's pet becomes Upset and cries, and any
                            // other pet only shows the Upset emotion without a mood change.
                            if (msg.m_nRound % m_nIntervalRound == 0)
                            {
                                if (bTopMark)
                                {
                                    petstyle.SetPetMood(PetDanceMood.Happy);
                                    petstyle.SetPetEmotion(PetDanceEmotion.Celebrate, false, false);
                                }
                                else if (bLastMark)
                                {
                                    petstyle.SetPetMood(PetDanceMood.Upset);
                                    petstyle.SetPetEmotion(PetDanceEmotion.Cry, false, false);
                                }
                                else
                                {
                                    petstyle.SetPetEmotion(PetDanceEmotion.Upset, false, false);
                                }
                            }
                            // Independent of the round interval, a rank value of 1 also plays the
                            // Upset emotion, with the third argument true.
                            if (msg.m_nRank == 1)
                            {
                                petstyle.SetPetEmotion(PetDanceEmotion.Upset, false, true);
                            }
                        }
                    }
                }
            }

        }

        void OnRoomEnd(GameMsgBase msgbase)
        {
            // Only a spectator closes the match here. A dancer's flag is cleared only by
            // OnMatchEnd, so if this message arrives while a dancer's match is still open, the
            // result block below is skipped.
            if (!m_bIsDancer && m_bMatchOpen)
            {
                m_bMatchOpen = false;
                ClearMusic();
            }

            // If the player has already quit, they return to the lobby and no result is shown.
            if (RoomData.HasQuit)
            {
                BackToLobby();
                return;
            }

            if (!m_bMatchOpen)
            {
                // Checks dancer positions 0 to 3 and skips empty seats.
                for (int i = 0; i < 4; i++)
                {
                    NewPlayer np = RoomData.GetRoomPlayerByPos(i);
                    
                    if (np != null)
                    {
                        bool bWinner = false;
                        RoomPlayer rp = RoomData.GetPlayerInfoByPos(RoleRoomType.Dancer, i);
                        RoomDanceMode crdMode = RoomData.DanceMode;
                        // In single mode only place 1 wins; other modes ask RoomData whether the
                        // player's team won.
                        if (crdMode == RoomDanceMode.SINGLE)
                        {
                            // 单人只要玩家得第一名，就是胜利者
                            if (rp != null && rp.MarkInfo.Place == 1)
                            {
                                bWinner = true;
                            }
                        }
                        else
                        {
                            if (rp != null)
                            {
                                bWinner = RoomData.IsWinnerTeam(rp);
                            }
                        }

                        // These two checks apply in every room type and can only turn bWinner on.
                        // A non-boss wins whenever LanternData.m_IsSuc is true, a boss wins
                        // whenever it is false, and this overrides a lost placing.
                        if (rp != null && !rp.IsBoss && LanternData.m_IsSuc)
                        {
                            bWinner = true;
                        }
                        if (rp != null && rp.IsBoss && !LanternData.m_IsSuc)
                        {
                            bWinner = true;
                        }
                        // This is called once for each occupied seat with false; OnMatchEnd calls
                        // it with true.
                        ShowSettleDown(false); //弹出“结算中”
                        // RequireReceiver makes Unity log an error if the player object has no
                        // OnEndAction handler.
                        np.gameObject.SendMessage("OnEndAction", bWinner, SendMessageOptions.RequireReceiver);

                        Pet pet = PetData.GetPlayerEquipedPet(np.RoleAttr.RoleID);
                        if (pet != null && pet.CurrentStyle == PlayerStyleType.Stage)
                        {
                            PetStageStyle petstyle = pet.GetComponent<PetStageStyle>();
                            if (petstyle != null)
                            {
                                if(bWinner)
                                {
                                    petstyle.SetPetMood(PetDanceMood.Happy);
                                }
                                else
                                {
                                    petstyle.SetPetMood(PetDanceMood.Upset);
                                }                                
                            }
                        }

                        if (np.IsMainRole)
                        {
                            // Only the main role plays the win or lose cheer clip.
                            AudioClip clip = bWinner ? WinClip : LoseClip;
                            np.gameObject.SendMessage("OnEndCheer", clip, SendMessageOptions.DontRequireReceiver);
                        }

                    }
                }
                // Lantern rooms open their stage score view at once; other rooms run ShowResult as
                // a coroutine on MainGame.maingame.
                if (RoomData.RoomType == CreateRoomType.Lantern)//灯笼打开赛况代替全排的界面
                {
                    UIMgr.ShowUISync(UIFlag.UI_LanternStageScore, null, UIFlag.UI_Rhythm);
                }
                else
                {
                    MainGame.maingame.StartCoroutine(ShowResult());
                }


            }
        }


        /// <summary>
        /// Gathers the dancers at positions 0 to 3 that have a place above 0, waits the delay set
        /// by SetShowResultDelayTime (default 0), then opens the score UI with that list.
        /// </summary>
        IEnumerator ShowResult()
        {
            List<RoomPlayer> players = new List<RoomPlayer>();
            for (int pos = 0; pos < 4; pos++)
            {
                RoomPlayer rp = RoomData.GetPlayerInfoByPos(RoleRoomType.Dancer, pos);
                if (rp != null && rp.MarkInfo.Place > 0)
                    players.Add(rp);
            }
            // 用于等待最后一个舞者的进度条动画播放完成
            yield return new WaitForSeconds(mShowResultDelayTime);
            UIMgr.ShowUISync(UIFlag.UI_Score, players, UIFlag.UI_Rhythm);
        }

        float mShowResultDelayTime = 0.0f;
        public override void SetShowResultDelayTime(float delayTime)
        {
           mShowResultDelayTime = delayTime;
        }
        //--------------------------------------------
        // 游戏本身的流程
        void OnMatchPrepare(bool isDancer)
        {
            m_bIsDancer = isDancer;

            // Dancers get the operator camera and hit effects, and spectators get the quit button
            // instead. The flag is stored first because SetMatchEvent branches on it.
            m_MarkBoard.InitBoard();
            m_OperatorCam.gameObject.SetActive(isDancer);
            m_RankEffect.SetActive(isDancer);
            m_EffectNormal.SetActive(isDancer);
            m_btnQuitRoom.SetActive(!m_bIsDancer);

            SetMatchEvent();
        }

        void OnMatchBegin()
        {
            // Counts are read once here, so dancers or spectators who join or leave later do not
            // change HandleBeatMark's reporting decision.
            m_nPlayernCount = RoomData.DancerCount();
            m_nAudienceCount = RoomData.AudienceCount();

            m_bMatchOpen = true;

            mLeadDance.InitLead();
        }

        void OnMatchEnd(TimeLineElement tle)
        {
            // This guard makes a second call, or a call after OnRoomEnd already closed a
            // spectator's match, do nothing.
            if (m_bMatchOpen)
            {
                m_bMatchOpen = false;               
                ClearMusic();

                if (RoomData.HasQuit)
                {
                    BackToLobby();
                    return;
                }

                if (m_bIsDancer)
                {
                    // Only a dancer tells the server the room has ended, sending the room type as
                    // a byte.
                    MainLogic.SendMsg(new GameMsg_C2S_EndRoom() { m_nRoomType = (byte)RoomData.RoomType });
                }

                ShowSettleDown(true); //弹出“结算中”
                m_Animation.OnMatchEnd();
            }
        }

        void SetMatchEvent()
        {
            // Ready and the first adjust come one round before the offset, and Go comes 0.3 s
            // before it. For example, with RoundTime 2 and offset 10, Ready is at 8 and Go at 9.7.
            float fRoundTime = mStageInfo.RoundTime;
            float fOffset = mStageInfo.mOffset;
            AddCountDown(fOffset - fRoundTime, MatchCountDown.Ready);
            AddAdjustTime(fOffset - fRoundTime);
            AddCountDown(fOffset - 0.3f, MatchCountDown.Go);

            // Prepare-dance starts four rounds early when the offset allows it, otherwise one
            // round early. With RoundTime 2 and offset 10 it is at 2; with offset 6 (less than 8)
            // it is at 4.
            float fBeginTime = fRoundTime * 4;
            if (fOffset >= fBeginTime)
                AddPrepareDance(fOffset - fBeginTime);
            else
                AddPrepareDance(fOffset - fRoundTime);

            AddStartDance(mStageInfo.mDanceTime);
            AddMatchEnd(mStageInfo.mMatchTime);

            // Passes the dance start time and the song BPM divided by PlayerStageStyle.DefaultBpm.
            OnQueueState(mStageInfo.mDanceTime, RoomData.PlaySongBPM / PlayerStageStyle.DefaultBpm);

            // 以下事件需要根据球轨位置缩放速度
            if (m_bIsDancer)
            {
                float fBallTime = m_Animation.TrackLength;
                // A ball crosses the whole track in RoundTime / mKSpeed seconds. For example, with
                // TrackLength 10, RoundTime 2 and mKSpeed 2, the move time is 1 s and the speed is
                // 10 units per second.
                float fMoveTime = fRoundTime / mStageInfo.mKSpeed;
                float fSV = fBallTime / fMoveTime;
                m_Animation.BallSpeed = fSV;

                // Spawn times start one move time before the offset, so the first ball has covered
                // the full track length at the offset.
                float fLogicTime = fOffset - fMoveTime;

                float fBallDistance = 0.5f;    // 每个球间的X间距，如:单个击打球长度为0.5
                // Counts consecutive all-empty rounds; a long enough run adds an adjust event
                // before the next round that has balls.
                int nContinueEmptyCount = 0;
                bool bBallAdded = false;
                // A valid ball is held here and emitted only later, because its width depends on
                // the NoBeatBall and End entries that follow it.
                float ballTime = fLogicTime;   // 最先开始的球，触发时间

                RhythmBallType ballType = RhythmBallType.Begin;
                bool bKeyBall = false;
                // This counter is not reset at round boundaries, so a held ball can stretch across
                // rounds; the width uses the blockWidth of the round where it ends.
                int nContinueNoBeatBallCount = 0; //连续空球个数（包括不完整的击打球）
                float blockWidth = 0.0f; //轨道分块后，每一块的长度
                foreach (CRhythmRoundInfo rri in mStageInfo.RoundInfoList)
                {
                    // An all-empty round advances time by a full round and emits nothing.
                    if (rri.m_bAllEmpty)
                    {
                        fLogicTime += fRoundTime;
                        nContinueEmptyCount++;
                        continue;
                    }
                    // After at least PlayerSetting.RhythmMode_AdjustRound empty rounds, an adjust
                    // event goes 0.5 s before this round's first block.
                    if (nContinueEmptyCount >= PlayerSetting.RhythmMode_AdjustRound)
                    {
                        AddAdjustTime(fLogicTime - fBallDistance);
                    }
                    nContinueEmptyCount = 0;

                    if (
                        rri != null && rri.BallList.Count > 0
                      )
                    {
                        // Counts valid balls so the last valid ball in the round can be flagged as
                        // the key ball.
                        int nValidCount = 0;
                        foreach (RhythmBallType t in rri.BallList)
                        {
                            if (CRhythmBallType.IsValid(t))
                                nValidCount++;
                        }

                        int index = 0;
                        // Each entry in the round gets an equal time slice, for example RoundTime
                        // 2 with 8 entries gives 0.25 s.
                        blockWidth = fRoundTime / rri.BallList.Count;
                        foreach (RhythmBallType t in rri.BallList)
                        {

                            if (CRhythmBallType.IsValid(t))
                            {
                                nContinueNoBeatBallCount = 0;

                                // 如果有已经生成好的击打球，则先生成它
                                if (bBallAdded)
                                {
                                    bBallAdded = false;
                                    AddRoundBall(ballTime, ballType, 0, bKeyBall, 0);
                                }

                                index++;
                                bBallAdded = true;
                                ballTime = fLogicTime;
                                ballType = t;
                                bKeyBall = (index == nValidCount) ? true : false;
                            }
                            else if (t == RhythmBallType.NoBeatBall) //轨道分块中，是空球的情况
                            {
                                nContinueNoBeatBallCount = nContinueNoBeatBallCount + 1;
                            }
                            else if (t == RhythmBallType.End) //出现不完整的击打球情况
                            {
                                // Trace with blockWidth 0.25 and fSV 10: valid, NoBeatBall,
                                // NoBeatBall, End brings the count to 3 here, so the held ball
                                // gets width 3 × 0.25 × 10 = 7.5.
                                nContinueNoBeatBallCount = nContinueNoBeatBallCount + 1;
                                // 如果有已经生成好的击打球，则先生成它
                                if (bBallAdded)
                                {
                                    bBallAdded = false;
                                    AddRoundBall(ballTime, ballType, nContinueNoBeatBallCount * blockWidth * fSV, bKeyBall, nContinueNoBeatBallCount);
                                }

                                nContinueNoBeatBallCount = 0;
                            }

                            // Every entry advances time by one block, whether or not it spawns a
                            // ball.
                            fLogicTime += blockWidth;
                        }
                    }
                }

                // 生成完最后一个
                if (bBallAdded)
                {
                    bBallAdded = false;
                    AddRoundBall(ballTime, ballType, nContinueNoBeatBallCount * blockWidth * fSV, bKeyBall, nContinueNoBeatBallCount);
                }

                // 添加轮次结束
                float fRoundOverTime = fLogicTime + fMoveTime + 0.5f;
                AddRoundOver(fRoundOverTime);
            }

            // 秀场时间
            foreach (CRhythmShowTime rst in mStageInfo.ShowTimeList)
            {
                // Show-time rounds map to offset + RoundTime × (n − 1). With RoundTime 2, offset
                // 10, BeginTime 5 and EndTime 8, stop-miss is at 16 (two rounds early, never below
                // round 0), begin at 18 and end at 24.
                int nTmpRound = rst.BeginTime - 2;
                if (nTmpRound < 0) nTmpRound = 0;
                AddStopMissForShowTime(fOffset + fRoundTime * nTmpRound);
                AddShowTimeBegin(fOffset + fRoundTime * (rst.BeginTime - 1));
                AddShowTimeEnd(fOffset + fRoundTime * (rst.EndTime - 1));
            }
        }

        /// <summary>
        /// Builds a timeline event named OnAddRoundBall carrying ball type, width, key flag and
        /// block count, pushed in that order, so whatever reads it must use the same order.
        /// </summary>
        void AddRoundBall(float ftime, RhythmBallType ballType, float fBallWidth, bool bkeyBall, int ballCount)
        {
            TimeLineElement tle = new TimeLineElement();
            tle.m_functionName = "OnAddRoundBall";
            tle.m_Time = ftime;
            tle.pushParam(ballType);
            tle.pushParam(fBallWidth);
            tle.pushParam(bkeyBall);
            tle.pushParam(ballCount);
            AddEvent(tle);
        }
        void AddStopMissForShowTime(float ftime)
        {
            TimeLineElement tle = new TimeLineElement();
            tle.m_functionName = "OnStopMissForShowTime";
            tle.m_Time = ftime;
            AddEvent(tle);
        }
        void OnStopMissForShowTime(TimeLineElement tle)
        {
            // Rank actions stop from here until OnShowTimeEnd clears the flag.
            m_bStopMissForShowTime = true;
        }


        /// <summary>
        /// Hides the dancer-only camera and effects that OnMatchPrepare turned on.
        /// </summary>
        void OnRoundOver()
        {
            m_OperatorCam.gameObject.SetActive(false);
            m_RankEffect.SetActive(false);
            m_EffectNormal.SetActive(false);
        }

        void OnShowTimeBegin(TimeLineElement tle)
        {
            m_bIsShowTime = true;

            for (int i = 0; i < 4; i++)
            {
                NewPlayer np = RoomData.GetRoomPlayerByPos(i);
                if (np != null)
                {
                    // Each seated dancer is told whether they currently hold the top mark.
                    np.gameObject.SendMessage("OnShowTimeBegin", m_MarkBoard.IsTopMark(i), SendMessageOptions.DontRequireReceiver);
                }
            }
        }



        void OnShowTimeEnd(TimeLineElement tle)
        {
            for (int i = 0; i < 4; i++)
            {
                NewPlayer np = RoomData.GetRoomPlayerByPos(i);
                if (np != null)
                {
                    // RequireReceiver makes Unity log an error for any player object that has no
                    // OnEndShowTime handler.
                    np.gameObject.SendMessage("OnEndShowTime", SendMessageOptions.RequireReceiver);
                }
            }
            // Clearing both flags here lets rank actions play again after show time.
            m_bIsShowTime = false;
            m_bStopMissForShowTime = false;
        }
        //--------------------------------------------
        // 当前玩家的表现同步给服务器
        public void HandleBeatMark(int round, WrappedInt beatMark, WrappedInt comboCount)
        {
            if (RoomData.Me != null)
            {
                // Records the beat mark for the local player and refreshes only their row on the
                // board.
                RoomData.Me.MarkInfo.ObtainMark(round, (uint)beatMark.Value);
                m_MarkBoard.RefreshMark(RoomData.Me.RolePos);

                Pet pet = PetData.GetPlayerEquipedPet(RoomData.Me.RoleID);

                if (pet != null && pet.CurrentStyle == PlayerStyleType.Stage && comboCount.Value != 0)
                {
                    PetStageStyle petstyle = pet.GetComponent<PetStageStyle>();
                    if (petstyle != null)
                    {
                        // 50 is checked before 30, so a combo of 150 gives BeProud, 60 or 90 gives
                        // PlayCute, and a combo of 0 does nothing.
                        if (comboCount.Value % 50 == 0)
                        {
                            petstyle.SetPetEmotion(PetDanceEmotion.BeProud, true, false);
                        }
                        else if (comboCount.Value % 30 == 0)
                        {
                            petstyle.SetPetEmotion(PetDanceEmotion.PlayCute, true, false);
                        }  
                    }
                } 
            }

            // Runs even if RoomData.Me is null; tiers are compared by value, so staying at Lv2
            // from 10 to 29 sends nothing.
            ContinuousBeatBonus comboBonus = CalcComboBonus_RhythmMode(comboCount.Value);
            if (m_OldBeatBonus != comboBonus)
            {
                m_OldBeatBonus = comboBonus;

                //发现包数与人数不符，所以改成根据实时人数发送
                if ((m_nPlayernCount > 1) || (m_nAudienceCount > 0))
                {
                    MainLogic.SendMsg(new GameMsg_C2S_ReportEffectChange(RoomData.Me.MarkInfo.Mark, comboCount.Value, (byte)round, RoomData.CheckKey) { m_nRoomType = (byte)RoomData.RoomType });
                }
                NewPlayer.MainPlayer.gameObject.SendMessage("OnBonusEffect", comboBonus, SendMessageOptions.DontRequireReceiver);
            }
        }

        public void HandleRoundMark(int round, WrappedInt roundMark, WrappedInt keyRank, List<WrappedInt> roundRank)
        {
            if (RoomData.Me != null)
            {
                // Reads the board as it was last refreshed, for example by HandleBeatMark, without
                // refreshing it here.
                bool bTopMark = m_MarkBoard.IsTopMark(RoomData.Me.RolePos);
                bool bLastMark = m_MarkBoard.IsLastMark(RoomData.Me.RolePos);
                if (bTopMark)
                {
                    mLeadDance.UpdateLead(RoomData.Me.RolePos);
                }

                Pet pet = PetData.GetPlayerEquipedPet(RoomData.Me.RoleID);

                if (pet != null && pet.CurrentStyle == PlayerStyleType.Stage)
                {
                    PetStageStyle petstyle = pet.GetComponent<PetStageStyle>();
                    if (petstyle != null)
                    {
                        if (round % m_nIntervalRound == 0)
                        {
                            if (bTopMark)
                            {
                                petstyle.SetPetMood(PetDanceMood.Happy);
                                petstyle.SetPetEmotion(PetDanceEmotion.Celebrate, false, false);  
                            }
                            else if (bLastMark)
                            {
                                petstyle.SetPetMood(PetDanceMood.Upset);
                                petstyle.SetPetEmotion(PetDanceEmotion.Cry, false, false);  
                            }
                            else
                            {
                                petstyle.SetPetEmotion(PetDanceEmotion.Upset, false, false);  
                            }
                        }
                        // A key rank of 1 plays the Upset emotion with the third argument true, on
                        // top of any interval reaction.
                        if (keyRank.Value == 1)
                        {
                            petstyle.SetPetEmotion(PetDanceEmotion.Upset, false, true);
                        }

                    }
                }  

            }

            // 同步各轮的积分
            GameMsg_C2S_ReportRoundMark msgReportRoundMark = new GameMsg_C2S_ReportRoundMark();
            // Round and key rank are narrowed to bytes, the mark to uint, and each roundRank value
            // to a byte; RoomData.CheckKey goes into the MD5 code field.
            msgReportRoundMark.m_nRound = (byte)round;
            msgReportRoundMark.m_nKeyRank = (byte)keyRank.Value;
            msgReportRoundMark.m_nMark = (uint)roundMark.Value;
            msgReportRoundMark.m_nRoomType = (byte)RoomData.RoomType;

            foreach (WrappedInt t in roundRank)
            {
                msgReportRoundMark.m_lstRoundRank.Add((byte)t.Value);
            }
            msgReportRoundMark.m_strMD5Code = RoomData.CheckKey;
            MainLogic.SendMsg(msgReportRoundMark);

            // Like OnSyncRoundMark, the local rank action is held back during show time and its
            // lead-in.
            if (!m_bIsShowTime && !m_bStopMissForShowTime)
            {
                NewPlayer.MainPlayer.gameObject.SendMessage("OnRankAction", (BeatResultRank)keyRank.Value, SendMessageOptions.DontRequireReceiver);
            }

        }

        /// <summary>
        /// Combo tiers: below 5 (negatives included) gives None, 5–9 Lv1, 10–29 Lv2, 30–49 Lv3,
        /// 50–79 Lv4, 80 and above Lv5.
        /// </summary>
        public static ContinuousBeatBonus CalcComboBonus_RhythmMode(int comboCount)
        {
            ContinuousBeatBonus nComboBonus = ContinuousBeatBonus.None;
            if (comboCount >= 80)
            {
                nComboBonus = ContinuousBeatBonus.Lv5;
            }
            else if (comboCount >= 50)
            {
                nComboBonus = ContinuousBeatBonus.Lv4;
            }
            else if (comboCount >= 30)
            {
                nComboBonus = ContinuousBeatBonus.Lv3;
            }
            else if (comboCount >= 10)
            {
                nComboBonus = ContinuousBeatBonus.Lv2;
            }
            else if (comboCount >= 5)
            {
                nComboBonus = ContinuousBeatBonus.Lv1;
            }

            return nComboBonus;
        }

        /// <summary>
        /// Handles another dancer's mark update like OnSyncRoundMark, but only plays the bonus
        /// effect, with no rank action and no pet reaction.
        /// </summary>
        void OnEffectState(GameMsgBase msgbase)
        {
            GameMsg_S2C_SyncEffectState msg = (GameMsg_S2C_SyncEffectState)msgbase;
            RoomData.ChangeMark(RoleRoomType.Dancer, msg.m_nDancerPos, msg.m_nRound, msg.m_nMark);
            m_MarkBoard.RefreshMark(msg.m_nDancerPos);

            if (m_MarkBoard.IsTopMark(msg.m_nDancerPos))
            {
                mLeadDance.UpdateLead(msg.m_nDancerPos);
            }

            NewPlayer np = RoomData.GetRoomPlayerByPos(msg.m_nDancerPos);
            if (np != null)
            {
                ContinuousBeatBonus comboBonus = CalcComboBonus_RhythmMode(msg.m_nSpecial);
                np.gameObject.SendMessage("OnBonusEffect", comboBonus, SendMessageOptions.DontRequireReceiver);
            }
        }



        void OnClick_QuitRoom()
        {
            OnQuitRoom();
        }
}

/// <summary>
/// Fields start with finger id −1, no valid release or drag, and a check offset of 0.
/// </summary>
public class CRhythmBallInfo
{
    public int m_nFingerID = -1;
    public bool m_bValidUp = false;
    public bool m_bValidDrag = false;
    public float m_fCheckOffset = 0;

}


public class CRhythmBeatInfo
{
    public int m_nFingerID = -1;

    public float m_fTime = 0.0f;
    public float m_fBeatOffset = 0.0f;
    public Vector2 m_posBeat = new Vector2();
    public TouchPhase m_Phase = TouchPhase.Began;

    /// <summary>
    /// Copies the finger id, position and phase out of the Touch, along with the given time and
    /// beat offset.
    /// </summary>
    public CRhythmBeatInfo(Touch toughInput, float fTime, float fOffset)
    {
        m_nFingerID = toughInput.fingerId;
        m_posBeat = toughInput.position;
        m_Phase = toughInput.phase;

        m_fTime = fTime;
        m_fBeatOffset = fOffset;
    }

    /// <summary>
    /// True only for TouchPhase.Ended, so Canceled does not count as released.
    /// </summary>
    public bool IsRealesed() { return TouchPhase.Ended == m_Phase; }

    /// <summary>
    /// True only for TouchPhase.Moved, so a stationary touch is not a drag.
    /// </summary>
    public bool IsDragged() { return TouchPhase.Moved == m_Phase; }
}
public class CRhythmOverInfo
{
    public bool m_bKillBall = false;

    public bool m_bBeatValid = false;

    public bool m_bKeyOperator = false;

    public int m_nScore = 0;

    public int m_nBonus = 0;

    /// <summary>
    /// Results start as a Miss with zero score and bonus until they are filled in.
    /// </summary>
    public BeatResultRank m_ResultRank = BeatResultRank.Miss;


}

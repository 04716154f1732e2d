/*
 * Runs the client side of a super osu match. OnAwake registers server message handlers.
 * OnMatchPrepare records whether the local player dances and, through SetMatchEvent, turns the
 * loaded CSuperOsuStageInfo into timeline events, so that info must already be loaded.
 * OnMatchBegin opens the match and captures the dancer and audience counts that HandleBeatMark
 * reads later. Local hits arrive through HandleBeatMark and HandleRoundMark, which update the mark
 * board, the local pet and the server, while the sync handlers apply other dancers' marks.
 * mMatchOpen, shared by OnMatchEnd and OnRoomEnd, decides when results are shown.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using PrideLor.Client.Network.Room;
using PrideLor.Client.Network;
using PrideLor.Client.Common;
using PrideLor.Client.Network.Pet;

public class CSuperOsuMatch : CMatchBase
{
    /// <summary>
    /// Size of the chart coordinate space. CSuperOsuOperator.InitGameObject divides a note's x by
    /// sXMax and its y by sYMax to get its fraction of sAvaiableRect.
    /// </summary>
    public const float sXMax = 512.0f;
    public const float sYMax = 384.0f;
    [SerializeField]
    CSuperOsuAnimation m_Ani;
    [SerializeField]
    CMatchMarkBoard m_MarkBoard;
    [SerializeField]
    private Camera m_OperatorCam;
    [SerializeField]
    private Transform m_AvaiableRectTL;
    [SerializeField]
    private Transform m_AvaiableRectRB;
    [SerializeField]
    private GameObject m_btnQuitRoom;
    /// <summary>
    /// Combo thresholds read by CalcuOsuComboBonus. There is one row per song level, at row
    /// ChoosedSongLevel - 1, so the level must be 1 to 3. There is one column per bonus level, Lv1
    /// to Lv5.
    /// </summary>
    static public int[,] s_bComboBonus = new int[,]{{5,10,25,30,40},{5,10,30,40,50},{5,10,30,40,50}};
    /// <summary>
    /// Set by OnMatchBegin and cleared by whichever of OnMatchEnd or OnRoomEnd closes the match
    /// first; OnRoomEnd settles and shows results only while it is false.
    /// </summary>
    bool mMatchOpen = false;
    bool mIsDancer = false;
    /// <summary>
    /// World-space area the notes are placed in, with x and y taken from the top-left marker.
    /// SetMatchEvent writes it and CSuperOsuOperator.InitGameObject reads it statically, so it must
    /// be set before operator objects are placed.
    /// </summary>
    static public Rect sAvaiableRect = new Rect(0, 0, 0, 0);
    CSuperOsuStageInfo mStageInfo = new CSuperOsuStageInfo();
    public override CMatchStageInfo StageInfo
    {
        get { return mStageInfo; }
    }
    public CSuperOsuStageInfo OsuStageInfo
    {
        get { return mStageInfo; }
    }
    /// <summary>
    /// Last bonus level seen by HandleBeatMark, so the report and the bonus effect fire only when
    /// the level changes, not on every hit.
    /// </summary>
    ContinuousBeatBonus m_OldBeatBonus = ContinuousBeatBonus.None;
    /// <summary>
    /// Dancer and audience counts captured in OnMatchBegin. HandleBeatMark skips the network report
    /// when there is at most one dancer and no audience.
    /// </summary>
    int m_nPlayernCount = 0;
    int m_nAudienceCount = 0;
    public override void OnAwake()
    {
        base.OnAwake();
        RegistOsuMsg();
    }

    CMatchLeadDance mLeadDance = new CMatchLeadDance();
    /// <summary>
    /// The lead dance advances only after the match has started; base.OnUpdate runs afterwards in
    /// every case.
    /// </summary>
    public override void OnUpdate()
    {
        if (IsStart)
        {
            mLeadDance.OnUpdate(DeltaTime);
        }
        base.OnUpdate();
    }

    /// <summary>
    /// Seconds that ShowResult waits before opening the score UI.
    /// </summary>
    float mShowResultDelayTime = 0.0f;
    public override void SetShowResultDelayTime(float delayTime)
    {
        mShowResultDelayTime = delayTime;
    }

    /// <summary>
    /// Changes only the local player's pet, and only when that pet is in its stage style and has a
    /// PetStageStyle component.
    /// </summary>
    public void PlayPetUpsetEmotion()
    {
        //宠物表情切换
        if (null != RoomData.Me)
        {
            Pet o_MailPet = PetData.GetPlayerEquipedPet(RoomData.Me.RoleID);
            if (null != o_MailPet && o_MailPet.CurrentStyle == PlayerStyleType.Stage)
            {
                PetStageStyle o_PetSStyle = o_MailPet.GetComponent<PetStageStyle>();
                if (null != o_PetSStyle)
                {
                    o_PetSStyle.SetPetEmotion(PetDanceEmotion.Upset, true);
                }
            }
        }

    }

    /// <summary>
    /// Called for each judged hit of the local player. It adds nbeatMark to this round's mark,
    /// refreshes that position on the board, switches the pet emotion on combo milestones, then
    /// reports bonus-level changes.
    /// </summary>
    public void HandleBeatMark(int round,int nbeatMark, int comboCount)
    {
        if (null != RoomData.Me)
        {
            RoomData.Me.MarkInfo.ObtainMark(round, (uint)nbeatMark);
            m_MarkBoard.RefreshMark(RoomData.Me.RolePos);

            Pet o_MailPet = PetData.GetPlayerEquipedPet(RoomData.Me.RoleID);
            if (null != o_MailPet && o_MailPet.CurrentStyle == PlayerStyleType.Stage)
            {
                PetStageStyle o_PetSStyle = o_MailPet.GetComponent<PetStageStyle>();
                if (null != o_PetSStyle )
                {
                    // 连击的时候，宠物表情变化
                    if (0 != comboCount)
                    {
                        // The 50 check comes first, so combos divisible by both, such as 150 or
                        // 300, make the pet proud, while 60 or 90 make it play cute; a combo of 0
                        // is skipped above.
                        if (0 == comboCount % 50)
                        {
                            o_PetSStyle.SetPetEmotion(PetDanceEmotion.BeProud, true, false);
                        }
                        else if (0 == comboCount % 30)
                        {
                            o_PetSStyle.SetPetEmotion(PetDanceEmotion.PlayCute, true, false);
                        }
                    }
                }
            }
        }

        ContinuousBeatBonus o_BeatBonus = CalcuOsuComboBonus(comboCount);
        // A combo that falls back below the Lv1 threshold turns the level into None, which also
        // counts as a change and is reported.
        if (m_OldBeatBonus != o_BeatBonus)
        {
            m_OldBeatBonus = o_BeatBonus;
            // Sent only when someone else can see it: more than one dancer, or any audience.
            if (m_nPlayernCount > 1 || m_nAudienceCount > 0)
            {
                GameMsg_C2S_ReportEffectChange msg = new GameMsg_C2S_ReportEffectChange(RoomData.Me.MarkInfo.Mark, comboCount, (byte)round, RoomData.CheckKey);
                msg.m_nRoomType = (byte)RoomData.RoomType;
                MainLogic.SendMsg(msg);
            }
            // The main player's object receives OnBonusEffect with the new level;
            // DontRequireReceiver means no error if nothing handles it.
            NewPlayer.MainPlayer.gameObject.SendMessage("OnBonusEffect", o_BeatBonus, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Called at the end of a local round. It sets the pet's mood from where the local player
    /// stands on the mark board, then sends the server the round mark, the key-ball rank and every
    /// per-beat rank, each cast to a byte.
    /// </summary>
    public void HandleRoundMark(int round, int roundMark,int keyRank,List<WrappedInt> roundRank)
    {
        if (null != RoomData.Me)
        {
            bool toMark = m_MarkBoard.IsTopMark(RoomData.Me.RolePos);
            bool lastMark = m_MarkBoard.IsLastMark(RoomData.Me.RolePos);
            // Reaching the top of the board makes the local player the lead dancer.
            if (toMark)
            {
                mLeadDance.UpdateLead(RoomData.Me.RolePos);
            }

            //宠物表情切换
            Pet o_MailPet = PetData.GetPlayerEquipedPet(RoomData.Me.RoleID);
            if (null != o_MailPet && o_MailPet.CurrentStyle == PlayerStyleType.Stage)
            {
                PetStageStyle o_PetSStyle = o_MailPet.GetComponent<PetStageStyle>();
                if (null != o_PetSStyle)
                {
                    if (toMark)
                    {
                        o_PetSStyle.SetPetMood(PetDanceMood.Happy);
                        o_PetSStyle.SetPetEmotion(PetDanceEmotion.Celebrate, false, false);
                    }
                    else if (lastMark)
                    {
                        o_PetSStyle.SetPetMood(PetDanceMood.Upset);
                        o_PetSStyle.SetPetEmotion(PetDanceEmotion.Cry, false, false);
                    }
                    else
                    {
                        o_PetSStyle.SetPetEmotion(PetDanceEmotion.Upset, false, false);
                    }

                    // A key rank of 1 replaces the emotion chosen above with Celebrate but leaves
                    // the mood as it was set.
                    if (1 == keyRank)
                    {
                        o_PetSStyle.SetPetEmotion(PetDanceEmotion.Celebrate, false, false);
                    }
                }
            }
        }

        GameMsg_C2S_ReportRoundMark msg = new GameMsg_C2S_ReportRoundMark();
        msg.m_nRound = (byte)round;
        msg.m_nKeyRank = (byte)keyRank;
        msg.m_nMark = (uint)roundMark;
        msg.m_nRoomType = (byte)RoomData.RoomType;
        foreach (WrappedInt value in roundRank)
        {
            msg.m_lstRoundRank.Add((byte)value.Value);
        }
        msg.m_strMD5Code = RoomData.CheckKey;
        MainLogic.SendMsg(msg);
    }
    /// <summary>
    /// Checks the thresholds from highest to lowest and returns the first level reached. Example:
    /// song level 2 uses row {5,10,30,40,50}; a combo of 35 fails 50 and 40 but passes 30, giving
    /// Lv3, and a combo of 4 gives None.
    /// </summary>
    private ContinuousBeatBonus CalcuOsuComboBonus(int comboCount)
    {
        int grade = (int)RoomData.ChoosedSongLevel - 1;
        ContinuousBeatBonus eType = ContinuousBeatBonus.None;
        if (comboCount >= s_bComboBonus[grade, 4])
        {
            eType = ContinuousBeatBonus.Lv5;
        }
        else if (comboCount >= s_bComboBonus[grade, 3])
        {
            eType = ContinuousBeatBonus.Lv4;
        }
        else if (comboCount >= s_bComboBonus[grade, 2])
        {
            eType = ContinuousBeatBonus.Lv3;
        }
        else if (comboCount >= s_bComboBonus[grade, 1])
        {
            eType = ContinuousBeatBonus.Lv2;
        }
        else if (comboCount >= s_bComboBonus[grade, 0])
        {
            eType = ContinuousBeatBonus.Lv1;
        }

        return eType;
    }
    /// <summary>
    /// Captures the room's dancer and audience counts for the rest of the match, opens the match
    /// and resets the lead dance.
    /// </summary>
    private void OnMatchBegin()
    {
        m_nPlayernCount = RoomData.DancerCount();
        m_nAudienceCount = RoomData.AudienceCount();
        mMatchOpen = true;
        mLeadDance.InitLead();
    }
    /// <summary>
    /// Only non-dancers get the quit button. mIsDancer must be set before SetMatchEvent, which uses
    /// it to decide which events are scheduled.
    /// </summary>
    private void OnMatchPrepare(bool isDancer)
    {
        mIsDancer = isDancer;
        m_MarkBoard.InitBoard();
        m_btnQuitRoom.SetActive(mIsDancer == false);
        SetMatchEvent();

    }
    /// <summary>
    /// Derives the match timeline from mOffset, the chart time of the first operator; oper_time is
    /// GetRingTime before it. Example: mOffset 5, ring time 1 and RoundTime 0.5 give oper_time 4,
    /// so Ready and the adjust time fall at 3.5 and Go at 3.7. Four RoundTimes (2) fit in 4, so the
    /// prepare dance starts at 3 and the dance at 5.
    /// </summary>
    private void SetMatchEvent()
    {
        float ball_run_Time = mStageInfo.RoundTime;
        float oper_time = mStageInfo.mOffset - CSuperOsuOpBaseMono.GetRingTime();
        AddCountDown(oper_time-ball_run_Time, MatchCountDown.Ready);
        AddAdjustTime(oper_time - ball_run_Time);
        AddCountDown(oper_time - 0.3f, MatchCountDown.Go);

        float prepare_dance_time = ball_run_Time * 4;
        // When the lead-in is shorter than four RoundTime lengths, the prepare dance starts only
        // one RoundTime before mOffset.
        if (oper_time >= prepare_dance_time)
        {
            AddPrepareDance(mStageInfo.mOffset - prepare_dance_time);
        }
        else
        {
            AddPrepareDance(mStageInfo.mOffset - ball_run_Time);
        }
        AddStartDance(mStageInfo.mOffset);
        AddMatchEnd(mStageInfo.mMatchTime);

        OnQueueState(mStageInfo.mOffset, RoomData.PlaySongBPM / PlayerStageStyle.DefaultBpm);


        // Width and height use absolute differences, so they stay positive whichever way the
        // markers lie. y keeps the top-left marker's y, and InitGameObject subtracts downward from
        // it.
        sAvaiableRect.Set(m_AvaiableRectTL.position.x, m_AvaiableRectTL.position.y, Mathf.Abs(m_AvaiableRectRB.position.x - m_AvaiableRectTL.position.x), Mathf.Abs(m_AvaiableRectTL.position.y - m_AvaiableRectRB.position.y));

        const float sRoundAlert = 4.5f;
        // nIndex is 1-based, so the nIndex < Count test below is false only for the last operator
        // in the list.
        int nIndex = 0;
        foreach (CSuperOsuOperator oper in mStageInfo.OperatorList)
        {
            ++nIndex;
            // Notes and sliders are scheduled only for dancers, each GetRingTime before its
            // BeginTime; an audience member gets no operator events.
            if (ESUPEROSU_OPERATOR_TYPE.ROUNDTAG != oper.OpType)
            {
                if (true == mIsDancer)
                {
                    if (ESUPEROSU_OPERATOR_TYPE.BROKENSLIDE == oper.OpType)
                    {
                        // A broken slider is scheduled a further GetBrokenSpreadTime earlier to
                        // cover its spread phase.
                        AddOperator(oper.BeginTime - CSuperOsuOpBaseMono.GetRingTime() - OsuStageInfo.GetBrokenSpreadTime(), oper);
                    }
                    else
                    {
                        AddOperator(oper.BeginTime - CSuperOsuOpBaseMono.GetRingTime(), oper);
                    }
                }
                continue;
            }

            CSuperOsuOperatorRoundTag tag = (CSuperOsuOperatorRoundTag)oper;
            // For a round tag that is not the final operator, dancers get three events: a
            // countdown of sRoundAlert seconds ending at the tag's end, an adjust time when that
            // countdown starts, and a round begin at the end. Example: BeginTime 30 and m_Duration
            // 10 give the countdown at 35.5 and the round begin at 40.
            if (true == mIsDancer)
            {
                if (nIndex < mStageInfo.OperatorList.Count)
                {
                    AddOsuRoundCount(tag.BeginTime + tag.m_Duration, sRoundAlert, tag.Round);
                    AddAdjustTime(tag.BeginTime + tag.m_Duration - sRoundAlert);
                    AddOsuRoundBegin(tag.BeginTime + tag.m_Duration);
                }
            }

            // Show time applies to dancers and audience alike and ends sRoundAlert seconds before
            // the tag ends, at 35.5 in the example above.
            if (true == tag.m_bShowTime)
            {
                AddShowTimeBegin(tag.BeginTime);
                AddShowTimeEnd(tag.BeginTime + tag.m_Duration - sRoundAlert);
            }
        }
    }

    /// <summary>
    /// Queues a timeline event named OnOperator at fbegin, carrying the operator as its only
    /// parameter.
    /// </summary>
    private void AddOperator(float fbegin, CSuperOsuOperator coo)
    {
        TimeLineElement tle = new TimeLineElement();
        tle.m_functionName = "OnOperator";
        tle.m_Time = fbegin;
        tle.pushParam(coo);
        AddEvent(tle);
    }
    private void AddOsuRoundBegin(float fbegin)
    {
        TimeLineElement tle = new TimeLineElement();
        tle.m_functionName = "OnOsuRoundBegin";
        tle.m_Time = fbegin;
        AddEvent(tle);
    }
    /// <summary>
    /// The event time is fDruation seconds before fbegin, so the countdown ends exactly at fbegin;
    /// the duration is pushed first, then the round.
    /// </summary>
    private void AddOsuRoundCount(float fbegin, float fDruation,int round)
    {
        TimeLineElement tle = new TimeLineElement();
        tle.m_functionName = "OnOsuRoundBeginCount";
        tle.m_Time = fbegin - fDruation;
        tle.pushParam(fDruation);
        tle.pushParam(round);
        AddEvent(tle);
    }
    /// <summary>
    /// Hides the camera that renders the operators.
    /// </summary>
    private void OnRoundOver()
    {
        m_OperatorCam.gameObject.SetActive(false);
    }


    /// <summary>
    /// The normal room end and the lantern room finish both go through OnRoomEnd.
    /// </summary>
    private void RegistOsuMsg()
    {
        NetObserver.AddNetMsgProcessor((uint)PrideLorMsgID.MsgID_S2C_SyncRoundMark, OnSyncRoundMark);
        NetObserver.AddNetMsgProcessor((uint)PrideLorMsgID.MsgID_S2C_EndRoom, OnRoomEnd);
        NetObserver.AddNetMsgProcessor((uint)PrideLorMsgID.MsgID_S2C_SyncEffectState, OnEffectState);
        NetObserver.AddNetMsgProcessor((uint)PrideLorMsgID.MsgID_S2C_CreateLanternRoomOver, OnRoomEnd);
        NetObserver.AddNetMsgProcessor((uint)PrideLorMsgID.MsgID_S2C_SyncPetDanceEmotion, OnSyncPetEmotion);
    }

    /// <summary>
    /// Handles the server's room end. For a spectator, an open match is closed here without waiting
    /// for OnMatchEnd. If the player has quit, it returns to the lobby. Otherwise, once the match
    /// is closed, it settles each of the four positions and then opens the lantern score or the
    /// normal result. While a dancer's match is still open, nothing is shown.
    /// </summary>
    private void OnRoomEnd(GameMsgBase msgbase)
    {
        if (false == mIsDancer && true == mMatchOpen)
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
            if (false == mMatchOpen)
            {
                for (int i = 0; i < 4; ++i)
                {
                    NewPlayer player = RoomData.GetRoomPlayerByPos(i);
                    if (null == player)
                    {
                        continue;
                    }

                    bool win = false;
                    RoomPlayer rInfo = RoomData.GetPlayerInfoByPos(RoleRoomType.Dancer, i);
                    RoomDanceMode eDanceMode = RoomData.DanceMode;
                    // In single mode only first place wins; team modes ask RoomData whether the
                    // player's team won.
                    if (RoomDanceMode.SINGLE == eDanceMode)
                    {
                        if (null != rInfo && 1 == rInfo.MarkInfo.Place)
                        {
                            win = true;
                        }
                    }
                    else
                    {
                        if (null != rInfo)
                        {
                            win = RoomData.IsWinnerTeam(rInfo);
                        }
                    }

                    // This LanternData check runs in every room type. A non-boss dancer wins
                    // whenever m_IsSuc is true and a boss whenever it is false; otherwise the mode
                    // result above stands.
                    if (null != rInfo && false == rInfo.IsBoss && true == LanternData.m_IsSuc)
                    {
                        win = true;
                    }
                    else if (null != rInfo)
                    {
                        if (true == rInfo.IsBoss && false == LanternData.m_IsSuc)
                        {
                            win = true;
                        }
                    }
                    #region Superosu-Score
                    ShowSettleDown(false);
                    #endregion Superosu-Score

                    player.gameObject.SendMessage("OnEndAction", win);

                    // 设置舞台宠物表情
                    Pet o_Pet = PetData.GetPlayerEquipedPet(player.RoleAttr.RoleID);
                    if (null != o_Pet && o_Pet.CurrentStyle == PlayerStyleType.Stage)
                    {
                        PetStageStyle o_StageStyle = o_Pet.GetComponent<PetStageStyle>();
                        if (null != o_StageStyle)
                        {
                            if (true == win)
                            {
                                o_StageStyle.SetPetMood(PetDanceMood.Happy);
                            }
                            else
                            {
                                o_StageStyle.SetPetMood(PetDanceMood.Upset);
                            }
                        }
                    }

                    // Only the local player hears the win or lose cheer.
                    if (player.IsMainRole)
                    {
                        AudioClip c = win ? WinClip : LoseClip;
                        player.gameObject.SendMessage("OnEndCheer", c, SendMessageOptions.DontRequireReceiver);
                    }
                    
                }

                // Lantern rooms show their own score UI at once. Other rooms show results through
                // ShowResult, run as a coroutine on MainGame.maingame.
                if (RoomData.RoomType == CreateRoomType.Lantern)
                {
                    UIMgr.ShowUISync(UIFlag.UI_LanternStageScore, null, UIFlag.UI_SuperOsu);
                }
                else
                {
                    MainGame.maingame.StartCoroutine(ShowResult());
                }

            }
        }
    }
    /// <summary>
    /// Collects the dancers with a positive place before waiting, then opens the score UI with that
    /// list after mShowResultDelayTime seconds.
    /// </summary>
    private IEnumerator ShowResult()
    {
        List<RoomPlayer> players = new List<RoomPlayer>();
        for (int i = 0; i < 4; ++i)
        {
            RoomPlayer rInfo = RoomData.GetPlayerInfoByPos(RoleRoomType.Dancer, i);
            if (null != rInfo && 0 < rInfo.MarkInfo.Place)
            {
                players.Add(rInfo);
            }
        }

        yield return new WaitForSeconds(mShowResultDelayTime);


        #region Superosu-Score
        UIMgr.ShowUISync(UIFlag.UI_Score, players, UIFlag.UI_SuperOsu);
        #endregion Superosu-Score
    }

    /// <summary>
    /// Applies another dancer's pet emotion sent by the server; role IDs not found among the
    /// dancers are ignored.
    /// </summary>
    private void OnSyncPetEmotion(GameMsgBase msgbase)
    {
        GameMsg_S2C_SyncPetDanceEmotion msg = (GameMsg_S2C_SyncPetDanceEmotion)msgbase;


        RoomPlayer info = RoomData.GetPlayerInfoByID(RoleRoomType.Dancer, msg.m_nRoleID);
        if (null != info)
        {
            Pet o_CurPet = PetData.GetPlayerEquipedPet(msg.m_nRoleID);
            if (null != o_CurPet && o_CurPet.CurrentStyle == PlayerStyleType.Stage)
            {
                PetStageStyle o_PetStageStyle = o_CurPet.GetComponent<PetStageStyle>();
                if (null != o_PetStageStyle)
                {
                    o_PetStageStyle.SetPetEmotion((PetDanceEmotion)msg.m_nPetEmotionType);
                }
            }
        }
        
    }
    /// <summary>
    /// Applies a dancer's round mark from the server: it updates RoomData and the board, then gives
    /// the lead to a top scorer. A rank above 1 plays the all-combo animation at that position and
    /// finishes with the Celebrate emotion, which overrides the mood-based one.
    /// </summary>
    private void OnSyncRoundMark(GameMsgBase msgbase)
    {
        GameMsg_S2C_SyncRoundMark msg = (GameMsg_S2C_SyncRoundMark)msgbase;
        RoomData.ChangeMark(RoleRoomType.Dancer, msg.m_nDancerPos, msg.m_nRound, msg.m_nMark);
        m_MarkBoard.RefreshMark(msg.m_nDancerPos);

        bool toMark = m_MarkBoard.IsTopMark(msg.m_nDancerPos);
        bool lastMark = m_MarkBoard.IsLastMark(msg.m_nDancerPos);
        
        if (toMark)
        {
            mLeadDance.UpdateLead(msg.m_nDancerPos);
        }

        if (msg.m_nRank > 1)
        {
            m_Ani.PlayAllCombo(msg.m_nDancerPos);
        }

        // 设置舞台宠物表情
        NewPlayer player = RoomData.GetRoomPlayerByPos(msg.m_nDancerPos);
        // RoleAttr is checked here because its RoleID selects the pet.
        if (null != player && player.RoleAttr != null)
        {
            Pet o_Pet = PetData.GetPlayerEquipedPet(player.RoleAttr.RoleID);
            if (null != o_Pet && o_Pet.CurrentStyle == PlayerStyleType.Stage)
            {
                PetStageStyle o_StageStyle = o_Pet.GetComponent<PetStageStyle>();
                if (null != o_StageStyle)
                {
                    if (true == toMark)
                    {
                        o_StageStyle.SetPetMood(PetDanceMood.Happy);
                        o_StageStyle.SetPetEmotion(PetDanceEmotion.Celebrate, false, false);
                    }
                    else if (true == lastMark)
                    {
                        o_StageStyle.SetPetMood(PetDanceMood.Upset);
                        o_StageStyle.SetPetEmotion(PetDanceEmotion.Cry, false, false);
                    }
                    else
                    {
                        o_StageStyle.SetPetEmotion(PetDanceEmotion.Upset, false, false);
                    }

                    if (1 < msg.m_nRank)
                    {
                        o_StageStyle.SetPetEmotion(PetDanceEmotion.Celebrate, false, false);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Syncs another dancer's mark and bonus effect. m_nSpecial is passed through
    /// CalcuOsuComboBonus like a combo, so its thresholds follow the local song level.
    /// </summary>
    private void OnEffectState(GameMsgBase msgbase)
    {
        GameMsg_S2C_SyncEffectState msg = (GameMsg_S2C_SyncEffectState)msgbase;
        RoomData.ChangeMark(RoleRoomType.Dancer, msg.m_nDancerPos, msg.m_nRound, msg.m_nMark);
        m_MarkBoard.RefreshMark(msg.m_nDancerPos);
        
        if (m_MarkBoard.IsTopMark(msg.m_nDancerPos))
        {
            mLeadDance.UpdateLead(msg.m_nDancerPos);
        }

        NewPlayer player = RoomData.GetRoomPlayerByPos(msg.m_nDancerPos);
        if (null != player)
        {
            ContinuousBeatBonus o_BeatBonus = CalcuOsuComboBonus(msg.m_nSpecial);
            player.gameObject.SendMessage("OnBonusEffect", o_BeatBonus, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Timeline end of the match. The mMatchOpen guard makes it run once and skips it when
    /// OnRoomEnd has already closed a spectator's match. Dancers ask the server to end the room;
    /// when S2C_EndRoom arrives, OnRoomEnd finds mMatchOpen false and shows the results.
    /// </summary>
    private void OnMatchEnd(TimeLineElement tle)
    {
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
                    GameMsg_C2S_EndRoom msg = new GameMsg_C2S_EndRoom();
                    msg.m_nRoomType = (byte)(int)RoomData.RoomType;
                    MainLogic.SendMsg(msg);
                }
                ShowSettleDown(true);
            }
        }
    }

    /// <summary>
    /// Tells each present player whether its position currently leads the board.
    /// </summary>
    private void OnShowTimeBegin(TimeLineElement tle)
    {
        for (int i = 0; i < 4; ++i)
        {
            NewPlayer player = RoomData.GetRoomPlayerByPos(i);
            if (null != player)
            {                
                player.gameObject.SendMessage("OnShowTimeBegin", m_MarkBoard.IsTopMark(i), SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    private void OnShowTimeEnd(TimeLineElement tle)
    {
        for (int i = 0; i < 4; ++i)
        {
            NewPlayer player = RoomData.GetRoomPlayerByPos(i);
            if (null != player)
            {
                // Unlike the other broadcasts, this uses RequireReceiver, so Unity logs an error
                // for a player object with no OnEndShowTime handler.
                player.gameObject.SendMessage("OnEndShowTime", SendMessageOptions.RequireReceiver);
            }
        }
    }

    void OnClick_QuitRoom()
    {
        OnQuitRoom();
    }
}

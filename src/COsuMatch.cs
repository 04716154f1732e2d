/*
 * Runs one tap-rhythm match on the client. OnMatchPrepare records whether the local player dances,
 * resets the mark board and schedules timeline events: countdowns, dance start, round counts,
 * show-time windows, operator spawns and match end. During play, HandleBeatMark and
 * HandleRoundMark report the local player's marks and combo-bonus changes to the server. The
 * network handlers registered in OnAwake apply other dancers' marks, effects and pet emotions to
 * the board and the lead dancer. mMatchOpen is shared by OnMatchEnd and OnRoomEnd so that
 * ClearMusic runs at most once each time a match opens. OnRoomEnd then plays win or lose actions
 * and opens the score UI.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using PrideLor.Client.Network.Room;
using PrideLor.Client.Network;
using PrideLor.Client.Common;
using PrideLor.Client.Network.Pet;

/// <summary>
///  Osu模式具体Match
/// </summary>
public class COsuMatch : CMatchBase
{
    /// <summary>
    /// Bounds of the coordinate space that operator positions use. COsuOperator.InitGameObject
    /// divides by the same 512 and 384 as literals, so both places must change together.
    /// </summary>
    public const float sXMax = 512f;
    public const float sYMax = 384f;

    [SerializeField]
    private COsuAnimation m_Ani;
    [SerializeField]
    private CMatchMarkBoard m_MarkBoard;//< 得分板
    [SerializeField]
    private Camera m_OperatorCam;
    /// <summary>
    /// The world positions of these two anchors become sAvaiableRect in SetMatchEvent, with this
    /// one as the top-left corner.
    /// </summary>
    [SerializeField]
    private Transform m_AvaiableRectTL;
    [SerializeField]
    private Transform m_AvaiableRectRB;
    [SerializeField]
    private GameObject m_btnQuitRoom;

    /// <summary>
    /// Set in SetMatchEvent and read by COsuOperator.InitGameObject, so operators must not be
    /// placed before it runs. Its y is the top edge, and height extends downward because
    /// InitGameObject subtracts from y.
    /// </summary>
    public static Rect sAvaiableRect;

    /// 阶段信息
    private COsuStageInfo mStageInfo = new COsuStageInfo();

    /// 阶段信息
    public override CMatchStageInfo StageInfo { get { return mStageInfo; } }
    /// 阶段信息
    public COsuStageInfo OsuStageInfo { get { return mStageInfo; } }

    /// 是否开始
    private bool mMatchOpen = false;
    /// 是否跳舞者
    private bool mIsDancer = false;

    /// <summary>
    /// The last bonus level shown for the local player. HandleBeatMark reports and displays a bonus
    /// only when the new level differs from this one.
    /// </summary>
    private ContinuousBeatBonus m_OldBeatBonus = ContinuousBeatBonus.None;
    /// <summary>
    /// Captured in OnMatchBegin. HandleBeatMark uses the two counts to skip the effect report when
    /// a single dancer plays with no audience.
    /// </summary>
    private int m_nPlayernCount = 0;
    private int m_nAudienceCount = 0;

    /// <summary>
    /// Rows are song level minus one; columns are the minimum combo for Lv1 through Lv5. For
    /// example, with row 0, a combo of 27 reaches 25 but not 30, so it gives Lv3.
    /// </summary>
    public static int[,] s_bComboBonus = new int[3, 5]
    {
        {5, 10, 25, 30, 40},
        {5, 10, 30, 40, 50},
        {5, 10, 30, 40, 50}
    };

    /// <summary>
    /// Ticked only while IsStart. It is reset in OnMatchBegin and moved to whichever position tops
    /// the mark board after a score update.
    /// </summary>
    private CMatchLeadDance mLeadDance = new CMatchLeadDance();

    /// <summary>
    /// Seconds that ShowResult waits before it opens the score UI.
    /// </summary>
    float mShowResultDelayTime = 0;

    public override void OnAwake()
    {
        base.OnAwake();
        // Network handlers are registered once, when the component wakes, so they exist before any
        // match messages arrive.
        RegistOsuMsg();
    }

    public override void OnUpdate()
    {
        if (IsStart)
        {
            // The lead dancer advances before the base update, and only after the match has
            // started.
            mLeadDance.OnUpdate(DeltaTime);
        }
        base.OnUpdate();
    }

    public override void SetShowResultDelayTime(float delayTime)
    {
        mShowResultDelayTime = delayTime;
    }

    private void OnMatchBegin()
    {
        // Headcounts are taken once at match begin; players joining or leaving later do not change
        // the effect-report rule.
        m_nPlayernCount = RoomData.DancerCount();
        m_nAudienceCount = RoomData.AudienceCount();

        mMatchOpen = true;
        mLeadDance.InitLead();
    }

    private void OnMatchEnd(TimeLineElement tle)
    {
        // Only the first end call while the match is open does anything; later calls are ignored.
        if (mMatchOpen)
        {
            mMatchOpen = false;
            ClearMusic();

            // A player who already quit goes straight back to the lobby, with no settlement and no
            // end-room message.
            if (RoomData.HasQuit)
            {
                BackToLobby();
            }
            else
            {
                // Only dancers tell the server the room ended. Spectators wait for the server's
                // room-end message, handled in OnRoomEnd.
                if(mIsDancer)
                {
                    GameMsg_C2S_EndRoom endRoom = new GameMsg_C2S_EndRoom();
                    endRoom.m_nRoomType = (byte)RoomData.RoomType;
                    MainLogic.SendMsg(endRoom);
                }

                // 显示结算数据
                ShowSettleDown();
            }
        }
    }

    private void OnMatchPrepare(bool isDancer)
    {
        mIsDancer = isDancer;

        m_MarkBoard.InitBoard();
        // The quit button is offered only to spectators.
        m_btnQuitRoom.SetActive(!mIsDancer);
        // Events are scheduled after the board reset, because show-time events read the board
        // later.
        SetMatchEvent();
    }

    private void SetMatchEvent()
    {
        float fround = mStageInfo.RoundTime;
        // Events are shifted back by the ring shrink time so a ring closes on the music offset.
        // For example, with mOffset 10, ring 0.75 and RoundTime 2, foffset is 9.25: Ready fires at
        // 7.25 and Go at 8.95.
        float foffset = mStageInfo.mOffset - COsuOpBaseMono.GetRingTime();

        // 添加事件
        AddCountDown(foffset - fround, MatchCountDown.Ready);
        AddAdjustTime(foffset - fround);
        AddCountDown(foffset - 0.3f, MatchCountDown.Go);

        // 对第一个大圈的处理。可以把第一个大圈的出现时间跟音乐同步
       
        float length = fround * 4.0f;
        // With enough lead time for four RoundTime spans, the prepare dance starts four spans
        // before the music offset; otherwise it starts one span before. In the example above, 9.25
        // ≥ 8, so it starts at 2.
        if ( foffset >= length )
            AddPrepareDance(this.mStageInfo.mOffset - length);
        else
            AddPrepareDance(this.mStageInfo.mOffset - fround);

        // Dancing starts exactly at the music offset; the operators' ring times are already
        // subtracted separately.
        AddStartDance(mStageInfo.mOffset);

        // 比赛时间
        AddMatchEnd(mStageInfo.mMatchTime);

        // 设置开始状态
        OnQueueState(mStageInfo.mOffset, RoomData.PlaySongBPM / PlayerStageStyle.DefaultBpm);

        // Abs makes width and height positive whichever way the anchors are placed, while x and y
        // always come from the TL anchor.
        sAvaiableRect = new Rect(
            m_AvaiableRectTL.position.x,
            m_AvaiableRectTL.position.y,
            Mathf.Abs(m_AvaiableRectRB.position.x - m_AvaiableRectTL.position.x),
            Mathf.Abs(m_AvaiableRectTL.position.y - m_AvaiableRectRB.position.y)
            );

        //轨迹操作
        float flastTime = 4.5f;
        // nIndex is 1-based, so the check below is false only for the final list entry. A round
        // tag in last place gets no count or round-begin events.
        int nIndex = 0;
        foreach (COsuOperator op in mStageInfo.OperatorList)
        {
            nIndex++;
            // Round tags only schedule timing events and are never spawned; every other operator
            // becomes a spawn event.
            if (op.OpType == EOSU_OPERATOR_TYPE.EOSU_OPERATOR_TYPE_ROUNDTAG)
            {
                COsuOperatorRoundTag tag = (COsuOperatorRoundTag)op;

                if (mIsDancer)
                {
                    // 计时动画
                    if (nIndex < mStageInfo.OperatorList.Count)
                    {
                        // AddOsuRoundCount subtracts the 4.5 s duration, so the count ends as the
                        // next round begins. For example, BeginTime 30 with Duration 10 starts the
                        // count at 35.5 and round begin at 40.
                        AddOsuRoundCount(tag.BeginTime + tag.m_Duration, flastTime, tag.Round);
                        AddAdjustTime(tag.BeginTime + tag.m_Duration - flastTime); // 计时动画先开始，明星再说话时可调节降低音乐音量
                        AddOsuRoundBegin(tag.BeginTime + tag.m_Duration);
                    }
                }

                // 打标记时间
                if (tag.m_bShowTime)
                {
                    // The show-time window closes 4.5 s before the tag ends, the same moment the
                    // round count starts for dancers.
                    AddShowTimeBegin(tag.BeginTime);
                    AddShowTimeEnd(tag.BeginTime + tag.m_Duration - flastTime);
                }
            }
            else
            {
                // 添加操作对象
                if (mIsDancer)
                {
                    // The spawn is moved earlier by the ring time so the ring closes on the
                    // operator's BeginTime. Spectators get no operators.
                    AddOperator(op.BeginTime - COsuOpBaseMono.GetRingTime(), op);
                }
            }
        }
    }

    /// <summary>
    /// The handler receives the operator object as the event's single parameter. m_functionName
    /// must keep matching the handler method's name.
    /// </summary>
    private void AddOperator(float fbegin, COsuOperator coo)
    {
        TimeLineElement tle = new TimeLineElement();
        tle.m_functionName = "OnOperator";
        tle.m_Time = fbegin;
        tle.pushParam(coo);
        AddEvent(tle);
    }

    /// <summary>
    /// fbegin is when the count finishes, not when it starts. Parameters are pushed as duration
    /// then round, and the handler must read them in that order.
    /// </summary>
    private void AddOsuRoundCount(float fbegin, float fDruation, int round)
    {
        TimeLineElement tle = new TimeLineElement();
        tle.m_functionName = "OnOsuRoundBeginCount";
        tle.m_Time = fbegin - fDruation;
        tle.pushParam(fDruation);
        tle.pushParam(round);
        AddEvent(tle);
    }

    private void AddOsuRoundBegin(float fbegin)
    {
        TimeLineElement tle = new TimeLineElement();
        tle.m_functionName = "OnOsuRoundBegin";
        tle.m_Time = fbegin;
        AddEvent(tle);
    }

    public void PlayPetUpsetEmotion()
    {
        if (RoomData.Me != null)
        {
            // The emotion applies only when the local player's equipped pet is in stage style and
            // has a PetStageStyle component.
            Pet pet = PetData.GetPlayerEquipedPet(RoomData.Me.RoleID);
            if (pet != null && pet.CurrentStyle == PlayerStyleType.Stage)
            {
                PetStageStyle pss = pet.GetComponent<PetStageStyle>();
                if (pss != null)
                {
                    pss.SetPetEmotion(PetDanceEmotion.Upset, true, true);
                }
            }
        }
    }

    /// 处理节拍标记
    public void HandleBeatMark(int round, int nbeatMark, int comboCount)
    {
        // 记录播报
        if (RoomData.Me != null)
        {
            // The beat mark is added to the local player's round total first, so the board refresh
            // shows the new value.
            RoomData.Me.MarkInfo.ObtainMark(round, (uint)nbeatMark);
            m_MarkBoard.RefreshMark(RoomData.Me.RolePos);

            Pet pet = PetData.GetPlayerEquipedPet(RoomData.Me.RoleID);
            if (pet != null && pet.CurrentStyle == PlayerStyleType.Stage)
            {
                PetStageStyle pss = pet.GetComponent<PetStageStyle>();
                if (pss != null)
                {
                    // Combo 0 is skipped, because 0 would pass both modulo tests. Multiples of 50
                    // win over multiples of 30: combo 150 gives BeProud and 60 gives PlayCute.
                    if (comboCount != 0)
                    {
                        if (comboCount % 50 == 0)
                        {
                            pss.SetPetEmotion(PetDanceEmotion.BeProud, true, false);
                        }
                        else if (comboCount % 30 == 0)
                        {
                            pss.SetPetEmotion(PetDanceEmotion.PlayCute, true, false);
                        }
                    }
                }
            }
        }

        // 发送结果
        ContinuousBeatBonus nBonus = CalcuOsuComboBonus(comboCount);

        // Server report and bonus display happen only when the bonus level changes, not on every
        // beat.
        if (m_OldBeatBonus != nBonus)
        {
            m_OldBeatBonus = nBonus;
            // The report is sent only when there are other dancers or an audience to see the
            // effect.
            if (m_nPlayernCount > 1 || m_nAudienceCount > 0)
            {
                // 通知有连击效果改变
                MainLogic.SendMsg(new GameMsg_C2S_ReportEffectChange(
                    RoomData.Me.MarkInfo.Mark,
                    comboCount,
                    (byte)round,
                    RoomData.CheckKey
                    ) { m_nRoomType = (byte)RoomData.RoomType });
        	}
            
            // 显示连击效果
            NewPlayer.MainPlayer.gameObject.SendMessage("OnBonusEffect", nBonus, SendMessageOptions.DontRequireReceiver);
        }
    }

    // 处理轮结果
    public void HandleRoundMark(int round, int roundMark, int keyRank, List<WrappedInt> roundRank)
    {
        bool isTopMark = false;
        bool isLastMark = false;
        if (RoomData.Me != null)
        {
            // Top and last rank come from the board as it stands, which HandleBeatMark has
            // refreshed.
            isTopMark = m_MarkBoard.IsTopMark(RoomData.Me.RolePos);
            isLastMark = m_MarkBoard.IsLastMark(RoomData.Me.RolePos);
            if (isTopMark)
            {
                mLeadDance.UpdateLead(RoomData.Me.RolePos);
            }

            Pet pet = PetData.GetPlayerEquipedPet(RoomData.Me.RoleID);
            if (null != pet && pet.CurrentStyle == PlayerStyleType.Stage)
            {
                PetStageStyle pss = pet.GetComponent<PetStageStyle>();
                if (pss != null)
                {
                    if (isTopMark)
                    {
                        pss.SetPetMood(PetDanceMood.Happy);
                        pss.SetPetEmotion(PetDanceEmotion.Celebrate, false);
                    }
                    else if (isLastMark)
                    {
                        pss.SetPetMood(PetDanceMood.Upset);
                        pss.SetPetEmotion(PetDanceEmotion.Cry, false);
                    }
                    else
                    {
                        pss.SetPetEmotion(PetDanceEmotion.Upset, false);
                    }

                    // A key rank of 1 follows the mood-based emotion with Celebrate, so it
                    // overrides Cry or Upset.
                    if (keyRank == 1)
                    {
                        pss.SetPetEmotion(PetDanceEmotion.Celebrate, false);
                    }
                }
            }

        }

        // 发送记录
        GameMsg_C2S_ReportRoundMark msg = new GameMsg_C2S_ReportRoundMark();
        // Round and key rank are narrowed to byte, so values above 255 wrap in this unchecked
        // cast.
        msg.m_nRound = (byte)round;
        msg.m_nKeyRank = (byte)keyRank;
        msg.m_nMark = (uint)roundMark;
        msg.m_nRoomType = (byte)RoomData.RoomType;
        foreach (WrappedInt t in roundRank)
        {
            // Each per-key rank is also truncated to a byte, keeping roundRank's order.
            msg.m_lstRoundRank.Add((byte)t.Value);
        }
        msg.m_strMD5Code = RoomData.CheckKey;

        MainLogic.SendMsg(msg);
    }

    void OnRoundOver()
    {
        // Hiding the operator camera at round end stops operators from rendering between rounds.
        m_OperatorCam.gameObject.SetActive(false);
    }

    ///<注册OSU消息
    private void RegistOsuMsg()
    {
        NetObserver.AddNetMsgProcessor(GameMsgS2C.MSG_NOTIFY_ALLPLAYERREPORTROUNDMARK, OnSyncRoundMark);
        // The room-end message and the lantern game result both go to OnRoomEnd.
        NetObserver.AddNetMsgProcessor(GameMsgS2C.MSG_C2S_ROOMEND, OnRoomEnd);
        NetObserver.AddNetMsgProcessor(GameMsgS2C.MSG_S2C_LANTERNGAMERESULT, OnRoomEnd);
        NetObserver.AddNetMsgProcessor(GameMsgS2C.MSG_NOTIFY_ALLPLAYEREFFECTSTATE, OnEffectState);
        NetObserver.AddNetMsgProcessor(GameMsgS2C.MSG_SERVER_NOTIFY_PET_DANCE_EMOTION_CHANGE, OnSyncPetEmotion);
    }

    void OnRoomEnd(GameMsgBase msgbase)
    {
        // Spectators close the match and clear music here. A dancer's open match is left for
        // OnMatchEnd to close.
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
            // End actions run only when the match is already closed. A dancer whose OnMatchEnd has
            // not run yet skips them but still reaches the result UI below.
            if (!mMatchOpen)
            {
                for (int i = 0; i < (int)RoleRoomPos.RoleRoomPos_Max; i++)
                {
                    NewPlayer player = RoomData.GetRoomPlayerByPos(i);
                    if (player != null)
                    {
                        // 等待结果的动作
                        bool bWiner = false;
                        RoomPlayer dancerData = RoomData.GetPlayerInfoByPos(RoleRoomType.Dancer, i);

                        RoomDanceMode mode = RoomData.DanceMode;
                        // In single mode only first place wins; in team mode the winning team
                        // decides.
                        if (mode == RoomDanceMode.SINGLE)
                        {
                            if(dancerData != null && dancerData.MarkInfo.Place == 1 )
                            {
                                bWiner = true;
                            }
                        }
                        else // 团队模式
                        {
                            if (dancerData != null)
                            {
                                bWiner = RoomData.IsWinnerTeam(dancerData);
                            }
                        }

                        // Lantern outcomes can only set a win, never clear one: non-bosses win
                        // when the lantern succeeded, and the boss wins when it failed.
                        if (dancerData != null && !dancerData.IsBoss && LanternData.m_IsSuc)
                            bWiner = true;

                        if (dancerData != null &&  dancerData.IsBoss && !LanternData.m_IsSuc)
                            bWiner = true;

                        // 通知动作
                        ShowSettleDown(false);
                        // RequireReceiver means every player object must implement OnEndAction, or
                        // Unity logs an error.
                        player.gameObject.SendMessage("OnEndAction", bWiner, SendMessageOptions.RequireReceiver);

                        // pet playing stage  | Victory OR LoseMatch
                        Pet pet = PetData.GetPlayerEquipedPet(player.RoleAttr.RoleID);
                        if (pet != null && pet.CurrentStyle == PlayerStyleType.Stage)
                        {
                            PetStageStyle pss = pet.GetComponent<PetStageStyle>();
                            if (pss != null)
                            {
                                if (bWiner)
                                {
                                    pss.SetPetMood(PetDanceMood.Happy);
                                }
                                else
                                {
                                    pss.SetPetMood(PetDanceMood.Upset);
                                }
                            }
                        }

                        // 获胜的人鼓掌
                        if (player.IsMainRole)
                        {
                            // Only the local player's cheer plays, with the win or lose clip for
                            // that player.
                            AudioClip nClip = bWiner ? WinClip : LoseClip;
                            player.gameObject.SendMessage("OnEndCheer", nClip, SendMessageOptions.DontRequireReceiver);
                        }

                    }
                }
            }

            // Lantern rooms show their own score UI at once. Other rooms open the score UI through
            // ShowResult, which runs on MainGame.maingame rather than on this component.
            if (RoomData.RoomType == CreateRoomType.Lantern)
            {
                UIMgr.ShowUISync(UIFlag.UI_LanternStageScore, null, UIFlag.UI_Osu);
            }
            else
            {
                MainGame.maingame.StartCoroutine(ShowResult());
            }
        }
    }

    private IEnumerator ShowResult()
    {
        // Players with place 0 are left out, and the rest are listed in position order. The list
        // is built before the delay, so it reflects the data at room end.
        List<RoomPlayer> players = new List<RoomPlayer>();
        int pos = 0;
        while(pos < (int)RoleRoomPos.RoleRoomPos_Max)
        {
            RoomPlayer playerInfo = RoomData.GetPlayerInfoByPos(RoleRoomType.Dancer, pos);
            if(playerInfo != null && playerInfo.MarkInfo.Place > 0)
            {
                players.Add(playerInfo);
            }
            pos++;
        }

        yield return new WaitForSeconds(mShowResultDelayTime);
        UIMgr.ShowUISync(UIFlag.UI_Score, players, UIFlag.UI_Osu);
    }

    // 同步宠物表情
    private void OnSyncPetEmotion(GameMsgBase msgbase)
    {
        GameMsg_S2C_SyncPetDanceEmotion msg = (GameMsg_S2C_SyncPetDanceEmotion)msgbase;
        RoomPlayer player = RoomData.GetPlayerInfoByID(RoleRoomType.Dancer, msg.m_nRoleID);
        // Emotion sync applies only to players found as dancers; other role IDs are ignored.
        if (player != null)
        {
            Pet pet = PetData.GetPlayerEquipedPet(msg.m_nRoleID);
            if (null != pet && PlayerStyleType.Stage == pet.CurrentStyle)
            {
                PetStageStyle pss = pet.GetComponent<PetStageStyle>();

                if (null != pss)
                {
                    // The message's integer is cast straight to PetDanceEmotion, so both sides
                    // must share the enum values.
                    pss.SetPetEmotion((PetDanceEmotion)msg.m_nPetEmotionType, false);
                }
            }
        }
    }
    
    // 同步轮成绩
    private void OnSyncRoundMark(GameMsgBase msgbase)
    {
        GameMsg_S2C_SyncRoundMark msg = (GameMsg_S2C_SyncRoundMark)msgbase;
        // The stored mark changes first, so the board refresh and the top and last checks see the
        // new score.
        RoomData.ChangeMark(RoleRoomType.Dancer, msg.m_nDancerPos, msg.m_nRound, msg.m_nMark);

        m_MarkBoard.RefreshMark(msg.m_nDancerPos);
        bool isTopMark = m_MarkBoard.IsTopMark(msg.m_nDancerPos);
        bool isLastMark = m_MarkBoard.IsLastMark(msg.m_nDancerPos);
        if (isTopMark)
        {
            mLeadDance.UpdateLead(msg.m_nDancerPos);
        }

        // A rank above 1 counts as an all-combo round: it plays the animation here and Celebrate
        // below.
        if (msg.m_nRank > 1)
        {
            m_Ani.PlayAllCombo(msg.m_nDancerPos);
        }

        NewPlayer player = RoomData.GetRoomPlayerByPos(msg.m_nDancerPos);
        if (null != player && null != player.RoleAttr)
        {
            Pet pet = PetData.GetPlayerEquipedPet(player.RoleAttr.RoleID);
            if (null != pet && pet.CurrentStyle == PlayerStyleType.Stage)
            {
                PetStageStyle pss = pet.GetComponent<PetStageStyle>();
                if (pss != null)
                {
                    if (isTopMark)
                    {
                        pss.SetPetMood(PetDanceMood.Happy);
                        pss.SetPetEmotion(PetDanceEmotion.Celebrate, false);
                    }
                    else if (isLastMark)
                    {
                        pss.SetPetMood(PetDanceMood.Upset);
                        pss.SetPetEmotion(PetDanceEmotion.Cry, false);
                    }
                    else
                    {
                        pss.SetPetEmotion(PetDanceEmotion.Upset, false);
                    }
                    
                    if (msg.m_nRank > 1)
                    {
                        pss.SetPetEmotion(PetDanceEmotion.Celebrate, false);
                    }
                }
            }
        }
    }

    /// 处理其他玩家连击效果改变
    private void OnEffectState(GameMsgBase msgbase)
    {
        GameMsg_S2C_SyncEffectState msg = (GameMsg_S2C_SyncEffectState)msgbase;
        // An effect update also carries the dancer's current mark, so the board and lead dancer
        // are refreshed here too.
        RoomData.ChangeMark(RoleRoomType.Dancer, msg.m_nDancerPos, msg.m_nRound, msg.m_nMark);

        m_MarkBoard.RefreshMark(msg.m_nDancerPos);
        if (m_MarkBoard.IsTopMark(msg.m_nDancerPos))
        {
            mLeadDance.UpdateLead(msg.m_nDancerPos);
        }

        NewPlayer player = RoomData.GetRoomPlayerByPos(msg.m_nDancerPos);
        if (player != null)
        {
            /// 在这里处理收到连击奖励消息
            ContinuousBeatBonus nBonus = CalcuOsuComboBonus(msg.m_nSpecial);
            player.gameObject.SendMessage("OnBonusEffect", nBonus, SendMessageOptions.DontRequireReceiver);
        }
    }

    // 计算连击效果
    public ContinuousBeatBonus CalcuOsuComboBonus(int comboCount)
    {
        // The song level must be 1 to 3; any other value indexes outside s_bComboBonus and throws.
        int nSongLevel = (int)RoomData.ChoosedSongLevel - 1;
        ContinuousBeatBonus nBonus = ContinuousBeatBonus.None;
        // Thresholds are checked from highest to lowest, so the first match is the best level. For
        // example, at level 2, combo 45 gives Lv4, and combo 4 gives None.
        if (comboCount >= s_bComboBonus[nSongLevel, 4])
        {
            nBonus = ContinuousBeatBonus.Lv5;
        }
        else if (comboCount >= s_bComboBonus[nSongLevel, 3])
        {
            nBonus = ContinuousBeatBonus.Lv4;
        }
        else if (comboCount >= s_bComboBonus[nSongLevel, 2])
        {
            nBonus = ContinuousBeatBonus.Lv3;
        }
        else if (comboCount >= s_bComboBonus[nSongLevel, 1])
        {
            nBonus = ContinuousBeatBonus.Lv2;
        }
        else if (comboCount >= s_bComboBonus[nSongLevel, 0])
        {
            nBonus = ContinuousBeatBonus.Lv1;
        }
        return nBonus;
    }

    private void OnShowTimeBegin(TimeLineElement tle)
    {
        for (int i = 0; i < (int)RoleRoomPos.RoleRoomPos_Max; ++i)
        {
            NewPlayer player = RoomData.GetRoomPlayerByPos(i);
            if (player != null)
            {
                // Each player is told whether it currently tops the board, so only the leader can
                // act differently.
                player.gameObject.SendMessage("OnShowTimeBegin", m_MarkBoard.IsTopMark(i), SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    private void OnShowTimeEnd(TimeLineElement tle)
    {
        for (int i = 0; i < (int)RoleRoomPos.RoleRoomPos_Max; ++i)
        {
            NewPlayer player = RoomData.GetRoomPlayerByPos(i);
            if (player != null)
            {
                // RequireReceiver: every player object must handle OnEndShowTime.
                player.gameObject.SendMessage("OnEndShowTime", SendMessageOptions.RequireReceiver);
            }
        }
    }

    // 退出游戏
    void OnClick_QuitRoom()
    {
        // Delegates the quit to the base match.
        OnQuitRoom();
    }
}

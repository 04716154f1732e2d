/*
 * Runs the on-screen side of a tap-along round. A marker slides along a timeline, a 6-by-2 grid of
 * balls and connecting lines shows the notes, and a drum tap ends the round. OnMatchPrepare builds
 * the grid once. OnRoundBegin turns each note group of the round into an operator and enables only
 * the first one. Each operator reports back through OpStepOver, which enables the next one or
 * flags that all are done. A drum tap or OnRoundEnd then calls CloseRound, which scores the
 * marker's offset from the check line, reports it to the match and recycles the pooled lines.
 */
using UnityEngine;
using System.Collections.Generic;

public class CHeartBeatTraAni : MonoBehaviour
{
    /// <summary>
    /// Number of ball columns. mBallArr holds two balls per column, one top and one bottom, so it
    /// has 12 slots.
    /// </summary>
    private const int MaxBallNum = 6;
    [SerializeField]
    private Camera Opeartor;
    [SerializeField]
    private CHeartBeatMatch m_Match;
    [SerializeField]
    private CHeartBeatSound m_Sound;
    [SerializeField]
    private GameObject m_BallCaptain;
    [SerializeField]
    private Transform m_BallPosLT; 
    [SerializeField]
    private Transform m_BallPosRB; 
    [SerializeField]
    private Transform m_BallRotT2B; 
    [SerializeField]
    private Transform m_BallRotB2T; 
    [SerializeField]
    private Transform m_BallRotT2T; 
    [SerializeField]
    private GameObject m_BallPreb;
    [SerializeField]
    private GameObject m_LinePreb;
    [SerializeField]
    private GameObject m_TimeLine;

    [SerializeField]
    private GameObject m_TimeLineSharp; 
    [SerializeField]
    private PlayMakerFSM m_TimeLineEffect;

    [SerializeField]
    private Transform m_TimeLineBegin;
    [SerializeField]
    private Transform m_TimeLineEnd;
    [SerializeField]
    private Transform m_CheckLine;
    [SerializeField]
    private Transform m_CheckEdgeRight; 
    [SerializeField]
    private HeartBeatDrumBeat m_DrumBeatBtn;
    [SerializeField]
    private TranditionalContinuousP m_BeatContinuousP;
    [SerializeField]
    private Animation[] m_RoundRankAni;
    [SerializeField]
    private GameObject m_Panel;
    [SerializeField]
    private ParticleSystem m_EndSuccessPS; 
    [SerializeField]
    private ParticleSystem m_EndFailurePS;

    /// <summary>
    /// Collects each round's mark and rank and the running count of consecutive P results, which
    /// CalculateMark reads right after adding a round.
    /// </summary>
    private TranditionalResult mResult = new TranditionalResult();

    /// <summary>
    /// Set only while a round has operators to play. CloseRound clears it, so a round is scored
    /// once, by whichever of the drum tap or OnRoundEnd comes first.
    /// </summary>
    private bool mRoundOpen = false;
    /// <summary>
    /// Set by OpStepOver when the last operator of the round reports done. A round scores as a
    /// check, not a miss, only when both this flag and mBeatValid are set.
    /// </summary>
    private bool mOpFinish = false;
    private bool mBeatValid = false;
    private int mRoundIndex = 0;
    /// <summary>
    /// Counts each double ball twice, so a round with one double single-note and a three-ball chain
    /// counts 5.
    /// </summary>
    private int mRoundBallCount = 0; // 一个round中有多少ball
    /// <summary>
    /// World units the timeline marker moves per unit of m_Match.DeltaTime. It is set by
    /// OnAdjustSpeed from a timeline element or through the TimeLineSpeed setter.
    /// </summary>
    private float mTimeLineSpeed = 0;

    // 回合结算得分及播放动作
    private Animation mPlayingRankAni = null;
    /// <summary>
    /// Indexed as column*2 + row: even slots are the top row and odd slots the bottom row. Null
    /// until OnMatchPrepare runs.
    /// </summary>
    private TranditionalBall[] mBallArr = null;
    /// <summary>
    /// Line pool. ObtainLine moves lines from the unused list to the using list or creates new
    /// ones, and CloseRound hands every using line back at the end of each round.
    /// </summary>
    private List<TranditionalLine> mUnuselines = new List<TranditionalLine>();
    private List<TranditionalLine> mUsinglines = new List<TranditionalLine>();
    /// <summary>
    /// Particle pools for the end effects. Obtain* moves items into the using lists, and
    /// OnRoundBegin returns them all to the unused lists, so an effect can be reused only after the
    /// next round starts.
    /// </summary>
    private List<ParticleSystem> mUnusedEndFailure = new List<ParticleSystem>(); 
    private List<ParticleSystem> mUsingEndFailure = new List<ParticleSystem>(); 
    private List<ParticleSystem> mUnusedEndSuccess = new List<ParticleSystem>(); 
    private List<ParticleSystem> mUsingEndSuccess = new List<ParticleSystem>(); 

    /// <summary>
    /// Operators for the current round in play order. Each one's OpStep equals its index in this
    /// list.
    /// </summary>
    private List<TranditionalOperator> mRoundOperators = new List<TranditionalOperator>();
    public float TimeLineSpeed { set { mTimeLineSpeed = value; } }

    void Start()
    {
        // 修正双人摄像机的显示
        UpdataOpeartorSize();
    }
    /// <summary>
    /// Scales the camera so an 800x480 layout keeps its proportions. The size is
    /// (800/width)/(480/height): 1600x960 gives 0.5/0.5 = 1, while 1920x1080 gives 0.4167/0.4444 ≈
    /// 0.94.
    /// </summary>
    void UpdataOpeartorSize()
    {
        if(Opeartor != null)
        {
            float screen_w = 800;
            float screen_h =480;
            float w = screen_w / Screen.width;
            float h = screen_h / Screen.height; 
            Opeartor.orthographicSize = 1f * w / h;
        }
    }
    /// <summary>
    /// Advances the marker by DeltaTime*speed each frame. This is public and is expected to be
    /// called by the owning match rather than by Unity.
    /// </summary>
    public void OnUpdate()
    {
        float realdeltatime = m_Match.DeltaTime * mTimeLineSpeed;
        Vector3 timelineposition = m_TimeLine.transform.position;
        timelineposition.x = m_TimeLine.transform.position.x + realdeltatime;
        // Past the end, the marker wraps by its overshoot. With begin at -5, end at 5 and x at
        // 5.3, the marker restarts at -4.7. It is then hidden until the next OnRoundBegin shows
        // it, and the match is asked to resync its clock to the audio on the next frame.
        if (timelineposition.x > m_TimeLineEnd.position.x)
        {
            timelineposition.x = timelineposition.x - m_TimeLineEnd.position.x;
            timelineposition.x = timelineposition.x + m_TimeLineBegin.position.x;
            m_TimeLine.SetActive(false);
            m_Match.AdjustTimeFromAudioSourceTimeNextFrame();
        }
        m_TimeLine.transform.position = timelineposition;
    }
    /// <summary>
    /// Reuses the oldest released line if there is one, otherwise creates a new one on layer 31
    /// under the ball parent. New lines start inactive, and the result is tracked as in use either
    /// way.
    /// </summary>
    TranditionalLine ObtainLine()
    {
        TranditionalLine obj = null;
        if (mUnuselines.Count > 0)
        {
            obj = mUnuselines[0];
            mUnuselines.RemoveAt(0);
            mUsinglines.Add(obj);
        }
        else
        {
            GameObject clone = (GameObject)Instantiate(m_LinePreb);
            clone.name = "Line";
            clone.transform.parent = m_BallCaptain.transform;
            clone.transform.localScale = Vector3.one;
            clone.layer = 31;
            clone.SetActive(false);
            obj = clone.GetComponent<TranditionalLine>();
            mUsinglines.Add(obj);
        }
        return obj;
    }

    /// <summary>
    /// Same pooling as ObtainLine, for the success particle. New copies are stopped right away so
    /// they only play when PlayEndSuccess asks.
    /// </summary>
    ParticleSystem ObtainEndSuccess()
    {
        ParticleSystem obj = null;
        if (mUnusedEndSuccess.Count > 0)
        {
            obj = mUnusedEndSuccess[0];
            mUnusedEndSuccess.RemoveAt(0);
            mUsingEndSuccess.Add(obj);
        }
        else
        {
            ParticleSystem clone = (ParticleSystem)Instantiate(m_EndSuccessPS);
            clone.name = "EndSuccess";
            clone.transform.parent = m_BallCaptain.transform;
            clone.transform.localScale = Vector3.one;
            clone.Stop();
            obj = clone;
            mUsingEndSuccess.Add(obj);
        }
        return obj;
    }
    ParticleSystem ObtainEndFailure()
    {
        ParticleSystem obj = null;
        if (mUnusedEndFailure.Count > 0)
        {
            obj = mUnusedEndFailure[0];
            mUnusedEndFailure.RemoveAt(0);
            mUsingEndFailure.Add(obj);
        }
        else
        {
            ParticleSystem clone = (ParticleSystem)Instantiate(m_EndFailurePS);
            clone.name = "EndFailure";
            clone.transform.parent = m_BallCaptain.transform;
            clone.transform.localScale = Vector3.one;
            clone.Stop();
            obj = clone;
            mUsingEndFailure.Add(obj);
        }
        return obj;
    }
    /// <summary>
    /// Moves a pooled failure effect to the given world position and plays it. Presumably operators
    /// call this, since they receive this object as Ani_HB.
    /// </summary>
    public void PlayEndFailure(Vector3 pos)
    {
        ParticleSystem obj = ObtainEndFailure();
        obj.transform.position = pos;

        obj.Play();
    }
    public void PlayEndSuccess(Vector3 pos)
    {
        ParticleSystem obj = ObtainEndSuccess();
        obj.transform.position = pos;

        obj.Play();
    }
    /// <summary>
    /// The signed x offset of the marker from the check line is scored only if every operator
    /// finished and the player tapped the drum. Otherwise the whole ball count is recorded as
    /// missed.
    /// </summary>
    void CalculateMark()
    {

        if (mOpFinish && mBeatValid)
        {
            float distance = m_TimeLine.transform.position.x - m_CheckLine.position.x;
            mResult.AddRoundCheck(distance, mRoundBallCount);
        }
        else
        {
            mResult.AddRoundMiss(mRoundBallCount);
        }
        // This reads the round just added to mResult, so it must come after AddRoundCheck or
        // AddRoundMiss.
        m_Match.HandleRoundMarkTra(mRoundIndex, mResult.LatestRoundMark, mResult.LatestRoundRank,mResult.ContinuousPCount.Value);

        // SendMessage reaches every component on this GameObject, this one included. A nonzero
        // consecutive-P count shows the streak display, and a zero count shows the rank animation.
        if(mResult.ContinuousPCount.Value > 0)
        {
            SendMessage("OnBeatContinuousP", mResult.ContinuousPCount.Value, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            SendMessage("OnBeatResultTra", (BeatResultRank)mResult.LatestRoundRank.Value, SendMessageOptions.DontRequireReceiver);
        }
        
        
    }

    /// <summary>
    /// Tags the operator with its position in the round before adding it, so OpStepOver can find
    /// the one that follows. Null operators are skipped and take no step number.
    /// </summary>
    void AddRoundOperator(TranditionalOperator op)
    {
        if (op != null)
        {
            op.OpStep = mRoundOperators.Count;
            op.Prepare();
            mRoundOperators.Add(op);
        }
    }
    /// <summary>
    /// Hands the round's rank to every operator and then empties the list. OpStepOver calls made
    /// after this see an empty list and do nothing.
    /// </summary>
    void ClearRoundOperator(BeatResultRank rank)
    {
        foreach (TranditionalOperator op in mRoundOperators)
        {
            op.Finish(rank);
        }
        mRoundOperators.Clear();
    }

    // 每小节的流程
    void CloseRound()
    {
        // The drum is disabled first so that no second tap can reach OnDrumBeat while this round
        // is closing.
        if (m_DrumBeatBtn != null)
        {
            m_DrumBeatBtn.EnableClick = false;
        }

        // Scoring must come before ClearRoundOperator, because the rank passed to the operators is
        // the one CalculateMark just stored.
        CalculateMark();
        ClearRoundOperator((BeatResultRank)mResult.LatestRoundRank.Value);
        mRoundOpen = false;
        mOpFinish = false;
        mBeatValid = false;
        mRoundBallCount = 0;
        // Returns every line used this round to the pool. They stay parented under the ball
        // parent.
        mUnuselines.AddRange(mUsinglines);
        mUsinglines.Clear();
    }
    void OnAdjustSpeed(TimeLineElement tle)
    {
        mTimeLineSpeed = (float)tle.GetParamByIndex(0);
    }
    /// <summary>
    /// Runs once before play. It sets up the result with the check window width, hides the
    /// timeline, disables the drum and builds the ball grid.
    /// </summary>
    void OnMatchPrepare(bool isDancer)
    {
        // init ball
        // init result

        float interval = Mathf.Abs(m_CheckEdgeRight.position.x - m_CheckLine.position.x);
        mResult.InitResult(interval);

        m_TimeLine.SetActive(false);
        m_TimeLineSharp.SetActive(false);
        m_DrumBeatBtn.EnableClick = false;
        mBallArr = new TranditionalBall[MaxBallNum * 2];
        // position
        float delt = (m_BallPosRB.position.x - m_BallPosLT.position.x) / 5f;
        for (int i = 0; i < MaxBallNum; ++i)
        {
            Vector3 pos = m_BallPosLT.position;
            pos.z = -0.5f;
            int index = i*2;
            pos.x = pos.x + delt*i;
            GameObject up = new GameObject();
            up.name = "Up" + i.ToString();
            up.transform.parent = m_BallCaptain.transform;
            up.transform.position = pos;
            up.transform.localScale = Vector3.one;
            up.layer = 31;
            GameObject clone = (GameObject)Instantiate(m_BallPreb);
            clone.name = "Ball";
            clone.transform.parent = up.transform;
            clone.transform.localPosition = Vector3.zero;
            clone.transform.localScale = Vector3.one;
            clone.layer = 31;
            clone.SetActive(false);
            TranditionalBall ball = clone.GetComponent<TranditionalBall>();
            mBallArr[index] = ball;
            // Offsets each ball's local z by twice its slot index, so slot 4 sits at z 8 and slot
            // 5 at z 10, which staggers the depth of every ball.
            mBallArr[index].transform.localPosition = new Vector3(0,0, index*2);
            

            index = i * 2 + 1;
            pos.y = m_BallPosRB.position.y;
            GameObject down = new GameObject();
            down.name = "Down" + i.ToString();
            down.transform.parent = m_BallCaptain.transform;
            down.transform.position = pos;
            down.transform.localScale = Vector3.one;
            down.layer = 31;
            clone = (GameObject)Instantiate(m_BallPreb);
            clone.name = "Ball";
            clone.transform.parent = down.transform;
            clone.transform.localPosition = Vector3.zero;
            clone.transform.localScale = Vector3.one;
            clone.layer = 31;
            clone.SetActive(false);
            ball = clone.GetComponent<TranditionalBall>();
            mBallArr[index] = ball;
            mBallArr[index].transform.localPosition = new Vector3(0, 0, index * 2);

        }
    }
    /// <summary>
    /// Forwards the match start to the player object at each of the four room positions, skipping
    /// empty positions.
    /// </summary>
    void OnMatchBegin()
    {
        for (int i = 0; i < 4; ++i)
        {
            NewPlayer player = RoomData.GetRoomPlayerByPos(i);
            if(player != null)
            {
                player.gameObject.SendMessage("OnMatchBegin", SendMessageOptions.DontRequireReceiver);
            }
        }
    }
    /// <summary>
    /// Builds the round's operators from the stage data. This only happens for the traditional
    /// round type; for any round, the marker is shown again and the particle pools are recycled.
    /// </summary>
    void OnRoundBegin(TimeLineElement tle)
    {
        int roundIndex = (int)tle.GetParamByIndex(0);
        HeartBeatRoundInfo info = m_Match.StageDatail.GetRoundInfoByIndex(roundIndex);
        if (info != null)
        {
            if (info.m_RoundType == enCHeartBeatType.enTranditional)
            {
                int ballcount = 0;
                mRoundIndex = roundIndex;
                foreach (TranditionalSubNote[] list in info.m_TranditionalInfo.BallList)
                {
                    // A single note becomes one operator on one ball. A double note sets its
                    // ClickCount to 2 and adds two to the ball count. Notes outside the 0..5 range
                    // are dropped and get no operator.
                    if (list.Length == 1)
                    {
                        TranditionalSingleOp op = new TranditionalSingleOp();
                        if (list[0].Position[0] < 6 && list[0].Position[0] >=0 
                            && list[0].Position[1] < 6 && list[0].Position[1] >= 0)
                        {
                            int pos = list[0].Position[0] * 2 + list[0].Position[1];
                            if (list[0].Double == true)
                            {
                                mBallArr[pos].ClickCount = 2;
                                ++ballcount;
                            }
                            else
                            {
                                mBallArr[pos].ClickCount = 1;
                            }
                            ++ballcount;
                            op.Ani_HB = this;
                            op.Sound_HB = m_Sound;
                            op.OpElement = mBallArr[pos];
                            AddRoundOperator(op);
                        }
                    }
                    else if (list.Length > 1)
                    {
                        // A multi-note chain becomes one operator. Its elements are the first ball
                        // followed by one line per consecutive pair of balls, and every ball in
                        // the chain takes a single click.
                        TranditionalMultiOp op = new TranditionalMultiOp();
                        TranditionalBall ballObj = null; TranditionalBall preBallObj = null;
                        int listIndex = 0;
                        foreach (TranditionalSubNote node in list)
                        {
                            if (node.Position[0] < 6 && node.Position[0] >= 0
                            && node.Position[1] < 6 && node.Position[1] >= 0) 
                            {
                                int pos = node.Position[0] * 2 + node.Position[1];
                                ballObj = mBallArr[pos];
                                ballObj.ClickCount = 1;
                                ++ballcount;
                            }

                            // 连线ball
                            if (preBallObj != null && ballObj != null)
                            {
                                Vector3 nextpos = ballObj.transform.position;
                                Vector3 prepos = preBallObj.transform.position;
                                TranditionalLine line = ObtainLine();
                                if (line != null)
                                {
                                    Quaternion q = line.transform.rotation;
                                    // The line starts at the earlier ball. Its rotation is taken
                                    // from one of three reference transforms: equal y values use
                                    // T2T, a move down uses T2B, and a move up uses B2T.
                                    if (Mathf.Approximately(prepos.y, nextpos.y))
                                    {
                                        q = m_BallRotT2T.rotation;
                                    }
                                    else if (prepos.y > nextpos.y)
                                    {
                                        q = m_BallRotT2B.rotation;
                                    }
                                    else
                                    {
                                        q = m_BallRotB2T.rotation;
                                    }

                                    line.transform.position = prepos;
                                    line.transform.rotation = q;

                                    op.AddElement(line);
                                }
                            }

                            if (listIndex == 0)
                            {
                                op.AddElement(ballObj);
                            }

                            preBallObj = ballObj;
                            ++listIndex;
                        } // end foreach
                        op.Ani_HB = this;
                        op.Sound_HB = m_Sound;
                        AddRoundOperator(op);
                    }
                }// end foreach
                // Only the first operator is enabled here. Later ones are enabled one at a time
                // through OpStepOver, each picking up the match's current guide setting.
                if (mRoundOperators.Count > 0)
                {
                    // open round
                    mRoundOpen = true; 
                    mOpFinish = false;
                    mBeatValid = false;
                    mRoundBallCount = ballcount;
                    // begin guide
                    m_TimeLineSharp.SetActive(true);
                    mRoundOperators[0].HasGuide = m_Match.HasGuide;
                    mRoundOperators[0].Enable();
                    if (m_DrumBeatBtn != null)
                    {
                        m_DrumBeatBtn.EnableClick = true;
                    }
                }
                else
                {
                    m_TimeLineSharp.SetActive(false);
                }
            }
        }
        m_TimeLine.SetActive(true);

        mUnusedEndFailure.AddRange(mUsingEndFailure);
        mUsingEndFailure.Clear();
        mUnusedEndSuccess.AddRange(mUsingEndSuccess);
        mUsingEndSuccess.Clear();
    }
    /// <summary>
    /// Fires when the round's time runs out. If the player never tapped, the round is still open,
    /// and closing it records a miss because mBeatValid is false.
    /// </summary>
    void OnRoundEnd(TimeLineElement tle)
    {
        if(mRoundOpen)
        {
            CloseRound();
        }
    }
    void OnShowTimeBegin(TimeLineElement tle)
    {
        _HidePlayingRankAni();
        _HideHitAni();
    }
    void OnSelectTimeBegin(TimeLineElement tle)
    {
        _HidePlayingRankAni();
        _HideHitAni();
    }
    /// <summary>
    /// A drum tap always hides the marker. Only an open round is scored, and it is scored at the
    /// marker's current x, so the tap time decides the offset.
    /// </summary>
    void OnDrumBeat()
    {
        m_TimeLine.SetActive(false);

        if (mRoundOpen)
        {
            mBeatValid = true;
            if(m_DrumBeatBtn != null)
            {
                m_DrumBeatBtn.PlayDrumBeating();
            }
            if(m_TimeLineEffect != null)
            {
                // Moves the tap effect to the marker's x, keeping the effect's own y and z, before
                // it fires the click event.
                Vector3 pos = m_TimeLineEffect.gameObject.transform.position;
                pos.x = m_TimeLine.transform.position.x;
                m_TimeLineEffect.gameObject.transform.position = pos;
                m_TimeLineEffect.gameObject.SetActive(true);
                m_TimeLineEffect.SendEvent("clickeffect");
            }
            CloseRound();
        }
    }
    // 显示节拍结算
    void OnBeatResultTra(BeatResultRank rank)
    {
        m_BeatContinuousP.StopEffect();
        m_BeatContinuousP.gameObject.SetActive(false);

        // Ranks start at 1, so rank 1 plays the first animation. Ranks beyond the array are
        // ignored. Any animation still playing is stopped before the new one starts.
        int index = (int)rank - 1;
        if (index < m_RoundRankAni.Length)
        {
            if (mPlayingRankAni != null)
            {
                mPlayingRankAni.Stop();
                mPlayingRankAni.gameObject.SetActive(false);
            }
            mPlayingRankAni = m_RoundRankAni[index];
            mPlayingRankAni.gameObject.SetActive(true);
            mPlayingRankAni.Play();
        }
    }

    void OnBeatContinuousP(int continuousPCount)
    {
        if (mPlayingRankAni != null)
        {
            mPlayingRankAni.Stop();
            mPlayingRankAni.gameObject.SetActive(false);
        }
        // A streak longer than 1 shows the counter. A count of exactly 1 hides the counter and
        // instead plays the animation in slot 4 of the rank array.
        if (continuousPCount > 1)
        {
            m_BeatContinuousP.gameObject.SetActive(true);
            m_BeatContinuousP.ChangeCount(continuousPCount);
            m_BeatContinuousP.PlayEffect();
        }
        else
        {
            m_BeatContinuousP.StopEffect();
            m_BeatContinuousP.gameObject.SetActive(false);

            int index = 4;
            mPlayingRankAni = m_RoundRankAni[index];
            mPlayingRankAni.gameObject.SetActive(true);
            mPlayingRankAni.Play();
        }
    }

    /// <summary>
    /// Called back with the step number of a finished operator. The last step marks the round ready
    /// for scoring, any other step enables the next operator, and out-of-range steps are ignored.
    /// </summary>
    public void OpStepOver(int opStep)
    {
        if (opStep >= 0 && opStep < mRoundOperators.Count)
        {
            if (opStep == mRoundOperators.Count - 1)
            {
                mOpFinish = true;
            }
            else
            {
                mRoundOperators[opStep + 1].HasGuide = m_Match.HasGuide;
                mRoundOperators[opStep + 1].Enable();
            }
        }
    }

    private void _HidePlayingRankAni()
    {
        if (mPlayingRankAni != null)
        {
            mPlayingRankAni.Stop();
            mPlayingRankAni.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Stops and clears every pooled particle, both in use and unused, along with the streak
    /// display.
    /// </summary>
    private void _HideHitAni()
    {
        if (m_BeatContinuousP != null)
        {
            m_BeatContinuousP.StopEffect();
            m_BeatContinuousP.gameObject.SetActive(false);
        }

        foreach (ParticleSystem item in mUsingEndFailure)
        {
            item.Stop();
            item.Clear();
        }
        foreach (ParticleSystem item in mUsingEndSuccess)
        {
            item.Stop();
            item.Clear();
        }
        foreach (ParticleSystem item in mUnusedEndFailure)
        {
            item.Stop();
            item.Clear();
        }
        foreach (ParticleSystem item in mUnusedEndSuccess)
        {
            item.Stop();
            item.Clear();
        }
    }
}

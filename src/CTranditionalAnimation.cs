/*
 * Runs the classic mode's play field. OnMatchPrepare builds a fixed grid of six columns by two
 * rows of balls. Each OnRoundBegin turns the round's notes into operators that are enabled one at
 * a time: each OpStepOver enables the next, and the last one sets mOpFinish. The round closes on a
 * drum tap, on OnRoundEnd, or when the next round begins while it is still open. CloseRound scores
 * the round, reports it to the match, broadcasts either a continuous-perfect count or a rank, and
 * finishes every operator. Lines and particle effects are pooled in pairs of unused and using
 * lists.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The classic mode's round: the bar sweeps the track once a loop; a round's notes light up and are
/// tapped in order, then the drum beat is rated by the bar's distance from the check line. A round
/// whose notes are not all done, or whose drum is not hit before the round closes, is a Miss.
/// </summary>
public class CTranditionalAnimation : MonoBehaviour
{
    /// <summary>
    /// Columns per row. mBallArr holds two balls per column, 12 in all.
    /// </summary>
    private const int MaxBallNum = 6;

    [SerializeField]
    private Camera m_Opeartor = null;
    [SerializeField]
    private CTranditionalMatch m_Match = null;
    [SerializeField]
    private CTranditionalSound m_Sound = null;
    [SerializeField]
    private GameObject m_BallCaptain = null;
    /// <summary>
    /// Top-left and bottom-right ball marks. Columns are spread evenly between their x values, the
    /// top row takes LT's y and the bottom row takes RB's y.
    /// </summary>
    [SerializeField]
    private Transform m_BallPosLT = null;
    [SerializeField]
    private Transform m_BallPosRB = null;
    /// <summary>
    /// LinkLine picks one of these rotations for a line: top to bottom, bottom to top, or level.
    /// </summary>
    [SerializeField]
    private Transform m_BallRotT2B = null;
    [SerializeField]
    private Transform m_BallRotB2T = null;
    [SerializeField]
    private Transform m_BallRotT2T = null;
    [SerializeField]
    private GameObject m_BallPreb = null;
    [SerializeField]
    private GameObject m_LinePreb = null;
    /// <summary>
    /// The moving bar. At the drum tap, its x against m_CheckLine gives the beat's offset.
    /// </summary>
    [SerializeField]
    private GameObject m_TimeLine = null;
    /// <summary>
    /// Shown only while a round with operators is open.
    /// </summary>
    [SerializeField]
    private GameObject m_TimeLineSharp = null;
    [SerializeField]
    private PlayMakerFSM m_TimeLineEffect = null;
    [SerializeField]
    private Transform m_TimeLineBegin = null;
    [SerializeField]
    private Transform m_TimeLineEnd = null;
    /// <summary>
    /// The distance between this and m_CheckLine's x values is given to the result as the check
    /// range.
    /// </summary>
    [SerializeField]
    private Transform m_CheckLine = null;
    [SerializeField]
    private Transform m_CheckEdgeRight = null;
    // The drum: a tap on it sends OnDrumBeat here.
    [SerializeField]
    private UIButtonMessage m_DrumBeatBtn = null;
    [SerializeField]
    private TranditionalContinuousP m_BeatContinuousP = null;
    [SerializeField]
    private Animation m_RoundReadyAni = null;
    [SerializeField]
    private Animation m_RoundGoAni = null;
    /// <summary>
    /// Indexed by the rank's value minus one, as PlayRankAni is called.
    /// </summary>
    [SerializeField]
    private Animation[] m_RoundRankAni = new Animation[5];
    [SerializeField]
    private ParticleSystem m_EndSuccessPS = null;
    [SerializeField]
    private ParticleSystem m_EndFailurePS = null;

    private TranditionalResult mResult = new TranditionalResult();

    /// <summary>
    /// True from an OnRoundBegin that has at least one operator until CloseRound runs.
    /// </summary>
    private bool mRoundOpen = false;
    /// <summary>
    /// Set when the last operator reports its step.
    /// </summary>
    private bool mOpFinish = false;
    /// <summary>
    /// Set only by a drum tap in an open round. A round is scored by distance only when both this
    /// and mOpFinish are set.
    /// </summary>
    private bool mBeatValid = false;
    private int mRoundIndex = 0;
    /// <summary>
    /// Taps the round asks for: 2 for a double ball and 1 for each ball of a chain. Passed to the
    /// result on both check and miss.
    /// </summary>
    private int mRoundBallCount = 0;
    /// <summary>
    /// Bar movement in x per unit of m_Match.DeltaTime, set by OnAdjustSpeed or by the
    /// TimeLineSpeed setter.
    /// </summary>
    private float mTimeLineSpeed = 0f;

    private Animation mPlayingRankAni = null;
    private TranditionalBall[] mBallArr = null;
    /// <summary>
    /// Each pool is a pair of lists. Items move to the using list one at a time as they are handed
    /// out, and move back in bulk: lines in CloseRound and effects at the next OnRoundBegin.
    /// </summary>
    private List<TranditionalLine> mUnuselines = new List<TranditionalLine>();
    private List<TranditionalLine> mUsinglines = new List<TranditionalLine>();
    private List<ParticleSystem> mUnusedEndFailure = new List<ParticleSystem>();
    private List<ParticleSystem> mUsingEndFailure = new List<ParticleSystem>();
    private List<ParticleSystem> mUnusedEndSuccess = new List<ParticleSystem>();
    private List<ParticleSystem> mUsingEndSuccess = new List<ParticleSystem>();
    /// <summary>
    /// The open round's operators in order, each with OpStep equal to its index here.
    /// </summary>
    private List<TranditionalOperator> mRoundOperators = new List<TranditionalOperator>();

    public float TimeLineSpeed { set { mTimeLineSpeed = value; } }

    public bool RoundOpen
    {
        get { return mRoundOpen; }
    }

    void Awake()
    {
        if (m_DrumBeatBtn != null)
        {
            m_DrumBeatBtn.target = gameObject;
            // The drum button calls by method name, so OnDrumBeat has to keep that name.
            m_DrumBeatBtn.functionName = "OnDrumBeat";
        }
    }

    void Start()
    {
        // 800x480 is the layout the operator camera was made for.
        if (m_Opeartor != null)
        {
            // Example: at 800x480 the size is 1, at 1600x480 it is 0.5, and at 800x960 it is 2.
            m_Opeartor.orthographicSize = 1f * (800f / Screen.width) / (480f / Screen.height);
        }
    }

    /// <summary>
    /// The bar moves by the match's clock; past the end it starts again at the begin mark.
    /// </summary>
    public void OnUpdate()
    {
        Vector3 pos = m_TimeLine.transform.position;
        // Example: with begin 0 and end 10, a bar at 9.8 moving 0.5 reaches 10.3 and wraps to 0.3,
        // keeping the overshoot.
        pos.x += m_Match.DeltaTime * mTimeLineSpeed;
        if (pos.x > m_TimeLineEnd.position.x)
        {
            pos.x = pos.x - m_TimeLineEnd.position.x + m_TimeLineBegin.position.x;
            // On each wrap the bar hides until the next round shows it, and the match resyncs its
            // clock to the audio on the next frame.
            m_TimeLine.SetActive(false);
            m_Match.AdjustTimeFromAudioSourceTimeNextFrame();
        }
        m_TimeLine.transform.position = pos;
    }

    void OnMatchPrepare(bool isDancer)
    {
        // The check range is the check line's distance to its right edge, made non-negative by
        // Abs.
        mResult.InitResult(Mathf.Abs(m_CheckEdgeRight.position.x - m_CheckLine.position.x));

        // The bar waits at the check line; the match's timing counts from there.
        Vector3 begin = m_TimeLine.transform.position;
        begin.x = m_CheckLine.position.x;
        m_TimeLine.transform.position = begin;
        m_TimeLine.SetActive(false);
        m_TimeLineSharp.SetActive(false);

        // Index is column * 2 + row, with row 0 at the top and 1 at the bottom, the same scheme
        // GetBall reads. For example, column 2 in the bottom row is index 5.
        mBallArr = new TranditionalBall[MaxBallNum * 2];
        // Example: LT at x 0 and RB at x 10 place the columns 2 apart, at 0, 2, 4, 6, 8 and 10.
        float delt = (m_BallPosRB.position.x - m_BallPosLT.position.x) / (MaxBallNum - 1);
        for (int i = 0; i < MaxBallNum; ++i)
        {
            Vector3 pos = m_BallPosLT.position;
            pos.z = -0.5f;
            pos.x += delt * i;
            mBallArr[i * 2] = CreateBall("Up" + i, pos, i * 2);
            pos.y = m_BallPosRB.position.y;
            mBallArr[i * 2 + 1] = CreateBall("Down" + i, pos, i * 2 + 1);
        }
    }

    private TranditionalBall CreateBall(string name, Vector3 pos, int index)
    {
        GameObject holder = new GameObject(name);
        holder.transform.parent = m_BallCaptain.transform;
        holder.transform.position = pos;
        holder.transform.localScale = Vector3.one;
        holder.layer = 31;

        GameObject clone = (GameObject)Instantiate(m_BallPreb);
        clone.name = "Ball";
        clone.transform.parent = holder.transform;
        // Each ball gets its own local z, index * 2, so the twelve never share a depth.
        clone.transform.localPosition = new Vector3(0, 0, index * 2);
        clone.transform.localScale = Vector3.one;
        clone.layer = 31;
        // Balls start hidden; the round's operators decide when they show.
        clone.SetActive(false);
        return clone.GetComponent<TranditionalBall>();
    }

    private TranditionalLine ObtainLine()
    {
        TranditionalLine line = null;
        if (mUnuselines.Count > 0)
        {
            // Lines are reused oldest first and moved to the using list, so CloseRound can return
            // every line of the round at once.
            line = mUnuselines[0];
            mUnuselines.RemoveAt(0);
        }
        else
        {
            GameObject clone = (GameObject)Instantiate(m_LinePreb);
            clone.name = "Line";
            clone.transform.parent = m_BallCaptain.transform;
            clone.transform.localScale = Vector3.one;
            clone.layer = 31;
            clone.SetActive(false);
            line = clone.GetComponent<TranditionalLine>();
        }
        mUsinglines.Add(line);
        return line;
    }

    private ParticleSystem ObtainEffect(List<ParticleSystem> unused, List<ParticleSystem> using_, ParticleSystem prefab, string name)
    {
        ParticleSystem ps = null;
        if (unused.Count > 0)
        {
            ps = unused[0];
            unused.RemoveAt(0);
        }
        else
        {
            ps = (ParticleSystem)Instantiate(prefab);
            ps.name = name;
            ps.transform.parent = m_BallCaptain.transform;
            ps.transform.localScale = Vector3.one;
            // A new effect is stopped at once so it starts only when the caller plays it.
            ps.Stop();
        }
        using_.Add(ps);
        return ps;
    }

    public void PlayEndSuccess(Vector3 pos)
    {
        ParticleSystem ps = ObtainEffect(mUnusedEndSuccess, mUsingEndSuccess, m_EndSuccessPS, "EndSuccess");
        ps.transform.position = pos;
        ps.Play();
    }

    public void PlayEndFailure(Vector3 pos)
    {
        ParticleSystem ps = ObtainEffect(mUnusedEndFailure, mUsingEndFailure, m_EndFailurePS, "EndFailure");
        ps.transform.position = pos;
        ps.Play();
    }

    void OnAdjustSpeed(TimeLineElement tle)
    {
        // Later bar movement uses the new speed; the bar's current position is kept.
        mTimeLineSpeed = (float)tle.GetParamByIndex(0);
    }

    void OnStartCountDown(TimeLineElement tle)
    {
        MatchCountDown countDown = (MatchCountDown)tle.GetParamByIndex(0);
        // Only Ready and Go act; other countdown values change nothing.
        if (countDown == MatchCountDown.Ready)
        {
            m_RoundReadyAni.gameObject.SetActive(true);
            m_RoundReadyAni.Play();
        }
        else if (countDown == MatchCountDown.Go)
        {
            m_RoundReadyAni.gameObject.SetActive(false);
            m_RoundGoAni.gameObject.SetActive(true);
            m_RoundGoAni.Play();
        }
    }

    void OnMatchBegin()
    {
        SendToDancers("OnMatchBegin", null);
    }

    void OnPrepareDance(TimeLineElement tle)
    {
        SendToDancers("OnPrepareDance", null);
    }

    void OnStartDance(TimeLineElement tle)
    {
        SendToDancers("OnStartDance", null);
    }

    void OnPlayAnimation(TimeLineElement tle)
    {
        SendToDancers("OnPlayAnimation", tle);
    }

    private void SendToDancers(string message, object param)
    {
        for (int i = 0; i < 4; ++i)
        {
            NewPlayer player = RoomData.GetRoomPlayerByPos(i);
            if (player != null)
            {
                player.gameObject.SendMessage(message, param, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    /// <summary>
    /// Lights the round's notes: a note of one ball is a tap (two for a double ball), a note of
    /// several is a chain from its first ball along the lines to the others.
    /// </summary>
    void OnRoundBegin(TimeLineElement tle)
    {
        int roundIndex = (int)tle.GetParamByIndex(0);
        TranditionalRoundInfo info = m_Match.StageDatail.GetRoundInfoByIndex(roundIndex);
        // A round still open here never had its drum hit, since a tap closes the round at once, so
        // CloseRound scores it as a Miss.
        if (mRoundOpen)
        {
            CloseRound();
        }

        // Effects handed out in the previous round become reusable only here, so none is taken
        // back while its round is still open.
        mUnusedEndFailure.AddRange(mUsingEndFailure);
        mUsingEndFailure.Clear();
        mUnusedEndSuccess.AddRange(mUsingEndSuccess);
        mUsingEndSuccess.Clear();

        int ballCount = 0;
        mRoundIndex = roundIndex;
        // Without round info the bar still shows, but no round opens.
        if (info != null)
        {
            foreach (TranditionalSubNote[] note in info.BallList)
            {
                if (note.Length == 1)
                {
                    TranditionalBall ball = GetBall(note[0]);
                    if (ball != null)
                    {
                        TranditionalSingleOp op = new TranditionalSingleOp();
                        // Example: a double single note asks for two taps and adds 2 to ballCount.
                        int clickCount = note[0].Double ? 2 : 1;
                        ball.ClickCount = clickCount;
                        op.ClickCount = clickCount;
                        ballCount += clickCount;
                        op.Ani = this;
                        op.Sound = m_Sound;
                        op.OpElement = ball;
                        AddRoundOperator(op);
                    }
                }
                else if (note.Length > 1)
                {
                    TranditionalMultiOp op = new TranditionalMultiOp();
                    TranditionalBall preBall = null;
                    foreach (TranditionalSubNote sub in note)
                    {
                        TranditionalBall ball = GetBall(sub);
                        // Balls outside the grid are skipped, so a chain whose first listed ball
                        // is off the grid starts at the next valid one.
                        if (ball == null)
                        {
                            continue;
                        }
                        ball.ClickCount = 1;
                        ++ballCount;
                        if (preBall == null)
                        {
                            op.AddElement(ball);
                        }
                        else
                        {
                            // After the first ball, each ball adds the line from the previous ball
                            // as the operator's next element. A chain of three valid balls
                            // therefore builds ball, line, line.
                            op.AddElement(LinkLine(preBall, ball));
                        }
                        preBall = ball;
                    }
                    op.Ani = this;
                    op.Sound = m_Sound;
                    AddRoundOperator(op);
                }
            }
        }

        m_TimeLine.SetActive(true);
        // A round without any valid note leaves mRoundOpen false, so a drum tap or OnRoundEnd
        // during it scores nothing.
        if (mRoundOperators.Count > 0)
        {
            mRoundOpen = true;
            mOpFinish = false;
            mBeatValid = false;
            mRoundBallCount = ballCount;
            m_TimeLineSharp.SetActive(true);
            // Only the first operator is enabled here; OpStepOver enables each next one.
            mRoundOperators[0].HasGuide = m_Match.HasGuide;
            mRoundOperators[0].Enable();
        }
        else
        {
            m_TimeLineSharp.SetActive(false);
        }
    }

    private TranditionalBall GetBall(TranditionalSubNote note)
    {
        // Position is [column, row], with column 0 to 5 and row 0 or 1. Any other value yields no
        // ball.
        if (note.Position[0] < 0 || note.Position[0] >= MaxBallNum || note.Position[1] < 0 || note.Position[1] > 1)
        {
            return null;
        }
        return mBallArr[note.Position[0] * 2 + note.Position[1]];
    }

    private TranditionalLine LinkLine(TranditionalBall from, TranditionalBall to)
    {
        TranditionalLine line = ObtainLine();
        Vector3 prepos = from.transform.position;
        Vector3 nextpos = to.transform.position;
        Quaternion q = m_BallRotB2T.rotation;
        // Bottom to top is the default. Equal heights, compared with Approximately, take the level
        // rotation, and a higher start takes top to bottom. The line sits at the start ball.
        if (Mathf.Approximately(prepos.y, nextpos.y))
        {
            q = m_BallRotT2T.rotation;
        }
        else if (prepos.y > nextpos.y)
        {
            q = m_BallRotT2B.rotation;
        }
        line.transform.position = prepos;
        line.transform.rotation = q;
        return line;
    }

    private void AddRoundOperator(TranditionalOperator op)
    {
        // OpStep is set before Prepare runs, and it is the index OpStepOver expects for this
        // operator.
        op.OpStep = mRoundOperators.Count;
        op.Prepare();
        mRoundOperators.Add(op);
    }

    void OnRoundEnd(TimeLineElement tle)
    {
        if (mRoundOpen)
        {
            CloseRound();
        }
    }

    /// <summary>
    /// The drum beat closes the open round; it counts only once every note is done.
    /// </summary>
    public void OnDrumBeat()
    {
        // The bar hides on every tap, even outside a round.
        m_TimeLine.SetActive(false);
        if (!mRoundOpen)
        {
            return;
        }
        // Marks the tap as valid before closing the round. Without finished notes, the round still
        // counts as a Miss.
        mBeatValid = true;
        if (m_TimeLineEffect != null)
        {
            Vector3 pos = m_TimeLineEffect.transform.position;
            // The click effect jumps to the bar's x, keeping its own y and z.
            pos.x = m_TimeLine.transform.position.x;
            m_TimeLineEffect.transform.position = pos;
            m_TimeLineEffect.gameObject.SetActive(true);
            m_TimeLineEffect.SendEvent("clickeffect");
        }
        CloseRound();
    }

    public void OpStepOver(int opStep)
    {
        // Steps out of range are ignored, including any reported after the round was closed and
        // its list cleared.
        if (opStep < 0 || opStep >= mRoundOperators.Count)
        {
            return;
        }
        if (opStep == mRoundOperators.Count - 1)
        {
            // The last step only marks the notes done; the round still waits for the drum.
            mOpFinish = true;
        }
        else
        {
            mRoundOperators[opStep + 1].HasGuide = m_Match.HasGuide;
            mRoundOperators[opStep + 1].Enable();
        }
    }

    private void CloseRound()
    {
        if (mOpFinish && mBeatValid)
        {
            // Signed offset of the bar from the check line: positive to its right, negative to its
            // left.
            mResult.AddRoundCheck(m_TimeLine.transform.position.x - m_CheckLine.position.x, mRoundBallCount);
        }
        else
        {
            mResult.AddRoundMiss(mRoundBallCount);
        }
        mRoundOpen = false;

        // Read after AddRoundCheck or AddRoundMiss, so this is the rank of the round being closed.
        BeatResultRank rank = (BeatResultRank)mResult.LatestRoundRank.Value;
        m_Match.HandleRoundMark(mRoundIndex, mResult.LatestRoundMark, mResult.LatestRoundRank, mResult.ContinuousPCount.Value);
        // A count above zero replaces the rank message. OnBeatContinuousP then shows the counter
        // only from 2 upward, and plays the Perfect animation for a count of 1.
        if (mResult.ContinuousPCount.Value > 0)
        {
            gameObject.BroadcastMessage("OnBeatContinuousP", mResult.ContinuousPCount.Value, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            gameObject.BroadcastMessage("OnBeatResult", rank, SendMessageOptions.DontRequireReceiver);
        }

        // Every operator receives the round's rank, finished or not, before the list is cleared.
        foreach (TranditionalOperator op in mRoundOperators)
        {
            op.Finish(rank);
        }
        mRoundOperators.Clear();
        mOpFinish = false;
        mBeatValid = false;
        mRoundBallCount = 0;
        // Lines return to their pool here, while effects wait for the next round.
        mUnuselines.AddRange(mUsinglines);
        mUsinglines.Clear();
        m_TimeLineSharp.SetActive(false);
    }

    void OnBeatResult(BeatResultRank rank)
    {
        m_BeatContinuousP.StopEffect();
        m_BeatContinuousP.gameObject.SetActive(false);
        // The animation index is the rank's value minus one. A value of 0, or one past the array,
        // shows no animation.
        PlayRankAni((int)rank - 1);
    }

    void OnBeatContinuousP(int continuousPCount)
    {
        if (continuousPCount > 1)
        {
            // The counter takes the place of any rank animation still playing.
            HideRankAni();
            m_BeatContinuousP.gameObject.SetActive(true);
            m_BeatContinuousP.ChangeCount(continuousPCount);
            m_BeatContinuousP.PlayEffect();
        }
        else
        {
            m_BeatContinuousP.StopEffect();
            m_BeatContinuousP.gameObject.SetActive(false);
            PlayRankAni((int)BeatResultRank.Perfect - 1);
        }
    }

    private void PlayRankAni(int index)
    {
        HideRankAni();
        // Out-of-range or unassigned entries show nothing, after the previous animation has
        // already been hidden.
        if (index >= 0 && index < m_RoundRankAni.Length && m_RoundRankAni[index] != null)
        {
            mPlayingRankAni = m_RoundRankAni[index];
            mPlayingRankAni.gameObject.SetActive(true);
            mPlayingRankAni.Play();
        }
    }

    private void HideRankAni()
    {
        // Only the last played animation is tracked, so at most one is shown at a time.
        if (mPlayingRankAni != null)
        {
            mPlayingRankAni.Stop();
            mPlayingRankAni.gameObject.SetActive(false);
            mPlayingRankAni = null;
        }
    }

    void OnShowTimeBegin(TimeLineElement tle)
    {
        // Clears both the rank animation and the continuous counter when the show time starts.
        HideRankAni();
        if (m_BeatContinuousP != null)
        {
            m_BeatContinuousP.StopEffect();
            m_BeatContinuousP.gameObject.SetActive(false);
        }
    }

    void OnRoundOver()
    {
        // Hides the bar and its round marker; round state is not touched.
        m_TimeLine.SetActive(false);
        m_TimeLineSharp.SetActive(false);
    }
}

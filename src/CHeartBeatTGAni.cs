/*
 * Plays the drum rounds for whichever match it sits under, a heart beat match or a taigu match,
 * found by searching up the parents in Awake. Each timeline ball event adds a ball, and OnUpdate
 * places every live ball from the match clock and its spawn time, missing any ball that has gone
 * past the check area. Drum buttons call OnTaiguBeat, which checks only the oldest ball; Judge
 * then scores it, returns its object to a pool and reports the beat mark, and on a key ball the
 * round mark, to the match it found.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The drum (taigu) rounds of the heart beat match and of the taigu match, whichever it is part
/// of: each ball comes from the begin point to the check point at the
/// ball speed; a red ball wants the left drum, a blue one the right, a mixed one both. A ball is
/// rated when its drums are hit, by its distance from the check point; a wrong drum, or a ball that
/// passes the check area, is a Miss. The round's key ball closes the round.
/// </summary>
public class CHeartBeatTGAni : MonoBehaviour
{
    private class TaiguBall
    {
        public GameObject m_Object;
        public TaiguBallType m_Type;
        /// <summary>
        /// Bits of the drums already hit for this ball; the ball is rated when they equal its
        /// type's bits.
        /// </summary>
        public int m_Hit;
        public bool m_bKey;
        public int m_nRound;
        /// <summary>
        /// The timeline time the ball was due to appear, so its position depends only on the clock
        /// and not on when the event was handled.
        /// </summary>
        public float m_fSpawnTime;
    }

    private CHeartBeatMatch m_Match = null;
    private CTaiguMatch m_TaiguMatch = null;
    [SerializeField]
    private CHeartBeatSound m_Sound = null;
    [SerializeField]
    private Transform m_BeginPos = null;
    [SerializeField]
    private Transform m_CheckPos = null;
    [SerializeField]
    private Transform m_CheckEdgeRight = null;
    [SerializeField]
    private GameObject m_BallParent = null;
    [SerializeField]
    private GameObject m_BallPrefab = null;
    [SerializeField]
    private GameObject m_RoundBar = null;
    [SerializeField]
    private GameObject m_OperatorUI = null;
    // Left, right
    [SerializeField]
    private UIButtonMessage[] m_BeatBtn = new UIButtonMessage[2];
    [SerializeField]
    private UILabel m_ComboLabel = null;
    [SerializeField]
    private Animation[] m_RoundRankAni = new Animation[5];

    private static readonly string[] s_BeatFunction = new string[] { "OnBeatLeft", "OnBeatRight" };

    private RainbowResult mResult = new RainbowResult();
    private float mBallSpeed = 0f;
    /// <summary>
    /// Width of the check area, used as the hit window before and past the check point and as the
    /// scale for the rank bands.
    /// </summary>
    private float mRange = 1f;
    /// <summary>
    /// Live balls in spawn order, so index 0 is always the oldest one still on screen.
    /// </summary>
    private List<TaiguBall> mBalls = new List<TaiguBall>();
    private Queue<GameObject> mPool = new Queue<GameObject>();
    private Animation mPlayingRankAni = null;

    public float BallSpeed
    {
        set { mBallSpeed = value; }
    }

    void Awake()
    {
        // Searches from this object up through its parents; the nearest match of each kind is
        // kept.
        for (Transform t = transform; t != null; t = t.parent)
        {
            // The components the objects hold (GetComponent would answer a blank on a stand-in object).
            if (m_Match == null && t.GetComponents<CHeartBeatMatch>().Length > 0)
            {
                m_Match = t.GetComponents<CHeartBeatMatch>()[0];
            }
            if (m_TaiguMatch == null && t.GetComponents<CTaiguMatch>().Length > 0)
            {
                m_TaiguMatch = t.GetComponents<CTaiguMatch>()[0];
            }
        }
        // Wires each drum button to call OnBeatLeft or OnBeatRight on this object.
        for (int i = 0; i < m_BeatBtn.Length && i < s_BeatFunction.Length; ++i)
        {
            if (m_BeatBtn[i] != null)
            {
                m_BeatBtn[i].target = gameObject;
                m_BeatBtn[i].functionName = s_BeatFunction[i];
            }
        }
    }

    void OnMatchPrepare(bool isDancer)
    {
        mResult.InitResult();
        // The floor keeps the range positive even when the edge sits on the check point.
        mRange = Mathf.Max(0.0001f, Mathf.Abs(m_CheckEdgeRight.position.x - m_CheckPos.position.x));
        m_OperatorUI.SetActive(isDancer);
    }

    /// <summary>
    /// Balls move by the song's clock; one past the check area is missed.
    /// </summary>
    public void OnUpdate()
    {
        float travel = Mathf.Abs(m_CheckPos.position.x - m_BeginPos.position.x);
        for (int i = 0; i < mBalls.Count; ++i)
        {
            TaiguBall ball = mBalls[i];
            // Position is worked out again each frame from elapsed song time rather than added up,
            // so a slow frame does not leave the ball behind.
            float moved = mBallSpeed * (CurrentTime - ball.m_fSpawnTime);
            Vector3 pos = m_BeginPos.position;
            // The sign lets the begin point lie on either side of the check point.
            pos.x += Mathf.Sign(m_CheckPos.position.x - m_BeginPos.position.x) * moved;
            ball.m_Object.transform.position = pos;
            // A ball is missed once it is more than mRange past the check point. With a travel of
            // 10, a range of 1.3 and a speed of 5, that happens when more than 2.26 s have passed
            // since it spawned.
            if (moved - travel > mRange)
            {
                Judge(ball, BeatResultRank.Miss);
                // Judge removes the ball from mBalls, so the index steps back to avoid skipping
                // the ball after it.
                --i;
            }
        }
    }

    private float CurrentTime
    {
        // Uses the heart beat match when one was found, and otherwise the taigu match.
        get { return m_Match != null ? m_Match.CurrentTime : m_TaiguMatch.CurrentTime; }
    }

    private bool CanBeat
    {
        get { return m_Match != null ? (m_Match.IsDancer && m_Match.MatchOpen) : (m_TaiguMatch.IsDancer && m_TaiguMatch.MatchOpen); }
    }

    private float Offset(TaiguBall ball)
    {
        float travel = Mathf.Abs(m_CheckPos.position.x - m_BeginPos.position.x);
        // Positive while the ball is still coming and negative once it has passed. With a travel
        // of 10, a speed of 5 and 1.8 s elapsed, the offset is 1.0.
        return travel - mBallSpeed * (CurrentTime - ball.m_fSpawnTime);
    }

    void OnRoundBall(TimeLineElement tle)
    {
        TaiguBall ball = new TaiguBall();
        // Element parameters are the type, then whether this is the round's key ball, then the
        // round number.
        ball.m_Type = (TaiguBallType)tle.GetParamByIndex(0);
        ball.m_bKey = (bool)tle.GetParamByIndex(1);
        ball.m_nRound = (int)tle.GetParamByIndex(2);
        ball.m_fSpawnTime = tle.m_Time;
        ball.m_Hit = 0;
        // Takes an object from the pool of judged balls before making a new one.
        ball.m_Object = (mPool.Count > 0) ? mPool.Dequeue() : CreateBall();
        ball.m_Object.name = ball.m_Type.ToString();
        ball.m_Object.transform.position = m_BeginPos.position;
        ball.m_Object.SetActive(true);
        UISprite sprite = ball.m_Object.GetComponent<UISprite>();
        if (sprite != null)
        {
            sprite.spriteName = "taigu_" + ball.m_Type.ToString();
        }
        mBalls.Add(ball);
    }

    private GameObject CreateBall()
    {
        GameObject go = (GameObject)Instantiate(m_BallPrefab);
        go.transform.parent = m_BallParent.transform;
        go.transform.localScale = Vector3.one;
        return go;
    }

    void OnRoundBar(TimeLineElement tle)
    {
        if (m_RoundBar != null)
        {
            // Turning the bar off and on again restarts whatever it plays when enabled.
            m_RoundBar.SetActive(false);
            m_RoundBar.SetActive(true);
        }
    }

    void OnHideUIBegin(TimeLineElement tle)
    {
        m_OperatorUI.SetActive(false);
    }

    void OnHideUIEnd(TimeLineElement tle)
    {
        // The controls come back only for a dancer while the match is open.
        m_OperatorUI.SetActive(CanBeat);
    }

    public void OnBeatLeft()
    {
        OnTaiguBeat(TaiguBeatType.Left);
    }

    public void OnBeatRight()
    {
        OnTaiguBeat(TaiguBeatType.Right);
    }

    /// <summary>
    /// A drum hit goes to the first ball that has come into the check area.
    /// </summary>
    public void OnTaiguBeat(TaiguBeatType beat)
    {
        if (!CanBeat || mBalls.Count == 0)
        {
            return;
        }
        TaiguBall ball = mBalls[0];
        float offset = Offset(ball);
        // A hit while the oldest ball is still further out than the check area is ignored and does
        // not count as a Miss.
        if (offset > mRange)
        {
            return;
        }
        // Red is the left drum (1), blue the right (2), mixed both (3).
        int bit = (beat == TaiguBeatType.Left) ? 1 : (beat == TaiguBeatType.Right ? 2 : 3);
        // A drum the ball does not take is a Miss. A mixed ball takes either drum, and a second
        // hit on the same drum sets no new bit.
        if ((bit & (int)ball.m_Type) != bit)
        {
            Judge(ball, BeatResultRank.Miss);
            return;
        }
        ball.m_Hit |= bit;
        // A mixed ball waits for its second drum and is rated by the offset at that later hit.
        if (ball.m_Hit == (int)ball.m_Type)
        {
            Judge(ball, CalcRank(offset));
        }
    }

    /// <summary>
    /// Perfect within 3/13 of the check area, Cool 7/13, Good 11/13, Bad inside it.
    /// </summary>
    private BeatResultRank CalcRank(float offset)
    {
        float d = Mathf.Abs(offset);
        // With a range of 1.3 the bands are 0.3, 0.7, 1.1 and 1.3, so an offset of 1.0 is Good.
        if (d <= mRange * 3f / 13f) return BeatResultRank.Perfect;
        if (d <= mRange * 7f / 13f) return BeatResultRank.Cool;
        if (d <= mRange * 11f / 13f) return BeatResultRank.Good;
        if (d <= mRange) return BeatResultRank.Bad;
        return BeatResultRank.Miss;
    }

    private void Judge(TaiguBall ball, BeatResultRank rank)
    {
        mBalls.Remove(ball);
        ball.m_Object.SetActive(false);
        // The object stays under m_BallParent and is reused by the next OnRoundBall.
        mPool.Enqueue(ball.m_Object);

        mResult.AddBeat(rank);
        if (m_Match != null)
        {
            m_Match.HandleBeatMark(ball.m_nRound, mResult.LatestBeatMark, mResult.ComboCount);
        }
        else
        {
            m_TaiguMatch.HandleBeatMark(ball.m_nRound, mResult.LatestBeatMark, mResult.ComboCount);
        }
        if (ball.m_bKey)
        {
            if (m_Match != null)
            {
                m_Match.HandleRoundMarkTG(ball.m_nRound, mResult.LatestRoundMark, mResult.LatestBeatRank, mResult.LatestRoundRank);
            }
            else
            {
                m_TaiguMatch.HandleRoundMark(ball.m_nRound, mResult.LatestRoundMark, mResult.LatestBeatRank, mResult.LatestRoundRank);
            }
            // The key ball's round mark is reported first; after that the result starts counting a
            // new round.
            mResult.StartNewRound();
        }

        gameObject.BroadcastMessage("OnBeatResultTG", rank, SendMessageOptions.DontRequireReceiver);
        gameObject.BroadcastMessage("OnBeatCombo", mResult.ComboCount.Value, SendMessageOptions.DontRequireReceiver);
        m_ComboLabel.text = mResult.ComboCount.Value.ToString();
        // Rank value minus one picks the animation slot; ranks without a filled slot only stop the
        // previous animation.
        PlayRankAni((int)rank - 1);
    }

    private void PlayRankAni(int index)
    {
        if (mPlayingRankAni != null)
        {
            mPlayingRankAni.Stop();
            mPlayingRankAni.gameObject.SetActive(false);
            mPlayingRankAni = null;
        }
        if (index >= 0 && index < m_RoundRankAni.Length && m_RoundRankAni[index] != null)
        {
            mPlayingRankAni = m_RoundRankAni[index];
            mPlayingRankAni.gameObject.SetActive(true);
            mPlayingRankAni.Play();
        }
    }

    void OnShowTimeBegin(TimeLineElement tle)
    {
        // An index of -1 matches no slot, so this only stops and hides the rank animation that is
        // playing.
        PlayRankAni(-1);
    }
}

/*
 * Drives the rainbow dance round on screen and scores the local dancer's pad hits. Timeline events
 * spawn balls through OnRoundBall and relay dance cues to the room's players. OnUpdate is called
 * from outside each frame; it places every live ball from the match clock and misses those past
 * the check area. The pad buttons route through OnBeatDown, which scores only the oldest ball.
 * Judge is the one exit for a ball: it removes the ball, pools its object, records the rank in
 * RainbowResult, reports to RainbowMatch and, for a key ball, closes the round. OnMatchPrepare
 * must run first so the result, round index and check range are set.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The rainbow balls: each comes from the begin point to the check point at the ball speed; the
/// player hits its colours on the red, yellow and blue pads (two or three together for a mixed
/// ball). A ball is rated when all its colours are hit, by its distance from the check point;
/// a colour it does not have, or a ball that passes the check area, is a Miss. The round's key
/// ball closes the round.
/// </summary>
public class RainbowAnimation : MonoBehaviour
{
    /// <summary>
    /// One live ball. m_Hit gathers the pad colours pressed so far as flags, and m_fSpawnTime is
    /// the timeline time its travel is measured from.
    /// </summary>
    private class RainbowBall
    {
        public GameObject m_Object;
        public RainbowBallType m_Type;
        public RainbowBeatType m_Hit;
        public bool m_bKey;
        public float m_fSpawnTime;
    }

    [SerializeField]
    private RainbowMatch m_Match = null;
    [SerializeField]
    private RainbowSound m_Sound = null;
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
    // Red, yellow, blue
    [SerializeField]
    private UIButtonMessage[] m_BeatBtn = new UIButtonMessage[3];
    [SerializeField]
    private UILabel m_ComboLabel = null;
    [SerializeField]
    private Animation m_RoundReadyAni = null;
    [SerializeField]
    private Animation m_RoundGoAni = null;
    [SerializeField]
    private Animation[] m_RoundRankAni = new Animation[5];

    /// <summary>
    /// Indexed like m_BeatBtn, so button 0 calls OnBeatRed, button 1 OnBeatYellow and button 2
    /// OnBeatBlue.
    /// </summary>
    private static readonly string[] s_BeatFunction = new string[] { "OnBeatRed", "OnBeatYellow", "OnBeatBlue" };

    private RainbowResult mResult = new RainbowResult();
    private float mBallSpeed = 0f;
    /// <summary>
    /// Half-width of the check area along world x, recomputed in OnMatchPrepare.
    /// </summary>
    private float mRange = 1f;
    private int mRoundIndex = 1;
    /// <summary>
    /// Live balls in spawn order, so index 0 is always the oldest and, since all balls share one
    /// speed, the nearest to the check point.
    /// </summary>
    private List<RainbowBall> mBalls = new List<RainbowBall>();
    /// <summary>
    /// Inactive ball objects waiting for reuse. Judge fills the pool, and OnRoundBall takes from it
    /// before instantiating a new ball.
    /// </summary>
    private Queue<GameObject> mPool = new Queue<GameObject>();
    private Animation mPlayingRankAni = null;

    public float BallSpeed
    {
        set { mBallSpeed = value; }
    }

    void Awake()
    {
        // Points each pad button at this object's matching OnBeat method, so a click sends that
        // message here. Null slots are skipped.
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
        mRoundIndex = 1;
        // The distance from the check point to its right edge. The 0.0001 floor keeps the range
        // above zero so the rank thresholds never collapse to zero.
        mRange = Mathf.Max(0.0001f, Mathf.Abs(m_CheckEdgeRight.position.x - m_CheckPos.position.x));
        m_OperatorUI.SetActive(isDancer);
    }

    /// <summary>
    /// Balls move by the song's clock; one past the check area is missed.
    /// </summary>
    public void OnUpdate()
    {
        // The distance from the begin point to the check point; a ball whose moved distance equals
        // it sits exactly on the check point.
        float travel = Mathf.Abs(m_CheckPos.position.x - m_BeginPos.position.x);
        for (int i = 0; i < mBalls.Count; ++i)
        {
            RainbowBall ball = mBalls[i];
            // Position comes from elapsed song time multiplied by speed, not from frame deltas, so
            // frame rate does not change where a ball is. For example, speed 200 and 1.5 s since
            // spawn give a moved distance of 300.
            float moved = mBallSpeed * (m_Match.CurrentTime - ball.m_fSpawnTime);
            Vector3 pos = m_BeginPos.position;
            // Sign moves the ball toward the check point whether that point lies left or right of
            // the begin point.
            pos.x += Mathf.Sign(m_CheckPos.position.x - m_BeginPos.position.x) * moved;
            ball.m_Object.transform.position = pos;
            // A ball more than mRange past the check point is missed. With travel 300 and range
            // 20, that happens once it has moved more than 320.
            if (moved - travel > mRange)
            {
                Judge(ball, BeatResultRank.Miss);
                // Judge removes the ball from mBalls, so stepping i back keeps the next ball from
                // being skipped.
                --i;
            }
        }
    }

    /// <summary>
    /// The distance still left to the check point: positive before it, negative past it. For
    /// example, travel 300 and moved 290 give 10.
    /// </summary>
    private float Offset(RainbowBall ball)
    {
        float travel = Mathf.Abs(m_CheckPos.position.x - m_BeginPos.position.x);
        return travel - mBallSpeed * (m_Match.CurrentTime - ball.m_fSpawnTime);
    }

    void OnStartCountDown(TimeLineElement tle)
    {
        MatchCountDown countDown = (MatchCountDown)tle.GetParamByIndex(0);
        if (countDown == MatchCountDown.Ready)
        {
            m_RoundReadyAni.gameObject.SetActive(true);
            m_RoundReadyAni.Play();
        }
        else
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
        // Tries room positions 0 to 3 and skips empty seats. Receivers without the method are
        // ignored.
        for (int i = 0; i < 4; ++i)
        {
            NewPlayer player = RoomData.GetRoomPlayerByPos(i);
            if (player != null)
            {
                player.gameObject.SendMessage(message, param, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    void OnRoundBall(TimeLineElement tle)
    {
        RainbowBall ball = new RainbowBall();
        ball.m_Type = (RainbowBallType)tle.GetParamByIndex(0);
        ball.m_bKey = (bool)tle.GetParamByIndex(1);
        // Travel is timed from the element's scheduled time, so a ball spawned late is placed
        // where it should already be.
        ball.m_fSpawnTime = tle.m_Time;
        ball.m_Hit = RainbowBeatType.None;
        // Reuses a pooled object when one exists; its name and sprite are reset below for the new
        // type.
        ball.m_Object = (mPool.Count > 0) ? mPool.Dequeue() : CreateBall();
        ball.m_Object.name = ball.m_Type.ToString();
        ball.m_Object.transform.position = m_BeginPos.position;
        ball.m_Object.SetActive(true);
        UISprite sprite = ball.m_Object.GetComponent<UISprite>();
        if (sprite != null)
        {
            sprite.spriteName = "rainbow_" + ball.m_Type.ToString();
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
            // Turning it off and on again re-runs its enable handling, restarting whatever it
            // plays on enable.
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
        // The UI comes back only if this client dances and the match is still open.
        m_OperatorUI.SetActive(m_Match.IsDancer && m_Match.MatchOpen);
    }

    public void OnBeatRed()
    {
        OnBeatDown(RainbowBeatType.Red);
    }

    public void OnBeatYellow()
    {
        OnBeatDown(RainbowBeatType.Yellow);
    }

    public void OnBeatBlue()
    {
        OnBeatDown(RainbowBeatType.Blue);
    }

    /// <summary>
    /// A pad hit goes to the first ball that has come into the check area.
    /// </summary>
    public void OnBeatDown(RainbowBeatType beat)
    {
        // Ignored for non-dancers, when the match is closed, or when no ball is on screen.
        if (!m_Match.IsDancer || !m_Match.MatchOpen || mBalls.Count == 0)
        {
            return;
        }
        RainbowBall ball = mBalls[0];
        float offset = Offset(ball);
        // The oldest ball has not reached the check area yet, so the press is dropped without
        // counting as a Miss.
        if (offset > mRange)
        {
            return;
        }
        // Types and beats are tested as bit flags. Pressing a colour the ball lacks misses it at
        // once, even if its other colours were already hit.
        if (((int)beat & (int)ball.m_Type) == 0)
        {
            Judge(ball, BeatResultRank.Miss);
            return;
        }
        // Colours add up across presses. A mixed ball is judged when the gathered flags equal its
        // type, e.g. red then yellow for a red-and-yellow ball, and it is rated by the offset at
        // the last press.
        ball.m_Hit |= beat;
        if ((int)ball.m_Hit == (int)ball.m_Type)
        {
            Judge(ball, CalcRank(offset));
        }
    }

    /// <summary>
    /// Perfect within 3/13 of the check area, Cool 7/13, Good 11/13, Bad inside it.
    /// </summary>
    private BeatResultRank CalcRank(float offset)
    {
        // Example with mRange 13: distance 2 is Perfect, 5 is Cool, 10 is Good, 12 is Bad and 14
        // is Miss.
        float d = Mathf.Abs(offset);
        if (d <= mRange * 3f / 13f) return BeatResultRank.Perfect;
        if (d <= mRange * 7f / 13f) return BeatResultRank.Cool;
        if (d <= mRange * 11f / 13f) return BeatResultRank.Good;
        if (d <= mRange) return BeatResultRank.Bad;
        return BeatResultRank.Miss;
    }

    private void Judge(RainbowBall ball, BeatResultRank rank)
    {
        // The ball leaves the list and returns to the pool before scoring, so nothing else sees it
        // again.
        mBalls.Remove(ball);
        ball.m_Object.SetActive(false);
        mPool.Enqueue(ball.m_Object);

        mResult.AddBeat(rank);
        m_Match.HandleBeatMark(mRoundIndex, mResult.LatestBeatMark, mResult.ComboCount);
        // The key ball's own beat is added before the round mark is sent, so it counts in that
        // round. Then the round index moves on and the result starts a new round.
        if (ball.m_bKey)
        {
            m_Match.HandleRoundMark(mRoundIndex, mResult.LatestRoundMark, mResult.LatestBeatRank, mResult.LatestRoundRank);
            ++mRoundIndex;
            mResult.StartNewRound();
        }

        m_Sound.OnBeatResult(rank, ball.m_Type);
        gameObject.BroadcastMessage("OnBeatCombo", mResult.ComboCount.Value, SendMessageOptions.DontRequireReceiver);
        m_ComboLabel.text = mResult.ComboCount.Value.ToString();
        // The rank's integer minus one picks the rank animation. An index outside the array only
        // stops the animation already playing.
        PlayRankAni((int)rank - 1);
    }

    private void PlayRankAni(int index)
    {
        // Only one rank animation shows at a time, so the previous one is stopped and hidden
        // first.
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

    void OnRoundOver()
    {
        m_OperatorUI.SetActive(false);
    }
}

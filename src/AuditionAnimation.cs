/*
 * Runs the audition round on screen. Timeline callbacks open and close rounds, show the arrow row
 * and play the count-down and rank animations, while OnDrumDown walks the row one pad at a time.
 * The match calls OnUpdate each frame to move the bar by its clock and wrap it from end back to
 * begin. A round's state (the filtered arrows, the cursor into them and whether Space came) lives
 * in fields shared by OnRoundBegin, OnDrumDown and CloseRound. CloseRound scores the round into
 * the AuditionResult, reports it to the match and broadcasts the outcome, which this component
 * itself answers with the rank or continuous-P display. Dance events from the timeline are passed
 * on to the players in the room.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The audition round: a row of arrows lights up; the player presses the pads in the arrows' order
/// (a reversed arrow wants the opposite pad), then hits Space while the bar crosses the check line.
/// A wrong pad starts the row again; a round whose row is not done when Space is hit, or that is not
/// hit before it closes, is a Miss.
/// </summary>
public class AuditionAnimation : MonoBehaviour
{
    [SerializeField]
    private AuditionMatch m_Match = null;
    [SerializeField]
    private AuditionSound m_Sound = null;
    [SerializeField]
    private GameObject m_TimeLine = null;
    [SerializeField]
    private Transform m_TimeLineBegin = null;
    [SerializeField]
    private Transform m_TimeLineEnd = null;
    [SerializeField]
    private Transform m_CheckLine = null;
    [SerializeField]
    private Transform m_CheckEdgeRight = null;
    // Where the row of arrows stands, first to last.
    [SerializeField]
    private Transform m_BallPosBegin = null;
    [SerializeField]
    private Transform m_BallPosEnd = null;
    [SerializeField]
    private GameObject m_BallCaptain = null;
    [SerializeField]
    private GameObject m_BallPreb = null;
    // Up, Down, Left, Right, Space
    [SerializeField]
    private AuditionDrumBeat[] m_DrumBeat = new AuditionDrumBeat[5];
    [SerializeField]
    private TranditionalContinuousP m_BeatContinuousP = null;
    [SerializeField]
    private Animation m_RoundReadyAni = null;
    [SerializeField]
    private Animation m_RoundGoAni = null;
    [SerializeField]
    private Animation[] m_RoundRankAni = new Animation[5];

    /// <summary>
    /// Keeps the round marks, ranks and continuous-P count for the whole match; it is set up once
    /// in OnMatchPrepare with the width of the check area.
    /// </summary>
    private AuditionResult mResult = new AuditionResult();
    private float mTimeLineSpeed = 0f;
    /// <summary>
    /// True only between a round that has arrows opening and CloseRound; while false, pad presses
    /// are ignored.
    /// </summary>
    private bool mRoundOpen = false;
    /// <summary>
    /// Set only by a Space press and cleared in CloseRound, so a round that closes any other way is
    /// scored as a Miss.
    /// </summary>
    private bool mBeatValid = false;
    private int mRoundIndex = 0;
    /// <summary>
    /// Index of the next arrow to press in mRoundBalls; equal to its count once the whole row is
    /// done.
    /// </summary>
    private int mCursor = 0;
    private Animation mPlayingRankAni = null;

    private List<AuditionBallInfo> mRoundBalls = new List<AuditionBallInfo>();
    /// <summary>
    /// Reused sprite pool, grown in ShowBalls and never shrunk; only the first mRoundBalls.Count
    /// entries show during a round.
    /// </summary>
    private List<UISprite> mBallSprites = new List<UISprite>();

    public float TimeLineSpeed { set { mTimeLineSpeed = value; } }

    public void OnUpdate()
    {
        Vector3 pos = m_TimeLine.transform.position;
        // Distance comes from the match's frame time times the speed set by the timeline. For
        // example, 0.02 s at speed 100 moves the bar 2 units.
        pos.x += m_Match.DeltaTime * mTimeLineSpeed;
        if (pos.x > m_TimeLineEnd.position.x)
        {
            // Wraps the bar and keeps the overshoot. With begin at -5, end at 5 and pos.x at 5.2,
            // the bar goes to -4.8.
            pos.x = pos.x - m_TimeLineEnd.position.x + m_TimeLineBegin.position.x;
            // Each wrap asks the match to resync its clock to the audio on the next frame, so
            // drift does not build up over many passes.
            m_Match.AdjustTimeFromAudioSourceTimeNextFrame();
        }
        m_TimeLine.transform.position = pos;
    }

    void OnMatchPrepare(bool isDancer)
    {
        // The check area's half-width on the right is what the result uses to rate how far the bar
        // was from the check line.
        mResult.InitResult(Mathf.Abs(m_CheckEdgeRight.position.x - m_CheckLine.position.x));
        // The bar waits at the check line; the match's timing counts from there.
        Vector3 pos = m_TimeLine.transform.position;
        pos.x = m_CheckLine.position.x;
        m_TimeLine.transform.position = pos;
        // Only a dancer sees the bar; it is still placed for everyone else.
        m_TimeLine.SetActive(isDancer);
    }

    void OnAdjustSpeed(TimeLineElement tle)
    {
        mTimeLineSpeed = (float)tle.GetParamByIndex(0);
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
            // Any value other than Ready is taken as Go, so the ready animation is hidden before
            // the go animation plays.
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
        // Goes through room positions 0 to 3 and skips empty ones; players with no handler for the
        // message are passed over without error.
        for (int i = 0; i < 4; ++i)
        {
            NewPlayer player = RoomData.GetRoomPlayerByPos(i);
            if (player != null)
            {
                player.gameObject.SendMessage(message, param, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    void OnRoundBegin(TimeLineElement tle)
    {
        // A round still open here never got Space, so closing it now scores it as a Miss before
        // the next round replaces its arrows.
        if (mRoundOpen)
        {
            CloseRound();
        }
        mRoundIndex = (int)tle.GetParamByIndex(0);
        mRoundBalls.Clear();
        AuditionRoundInfo info = m_Match.StageDatail.GetRoundInfoByIndex(mRoundIndex);
        // An empty or missing round leaves mRoundOpen false, so presses are ignored until the next
        // round begins.
        if (info == null || info.m_bAllEmpty)
        {
            return;
        }
        foreach (AuditionBallInfo ball in info.BallList)
        {
            // Only ball types that CAuditionBallType accepts enter the row; the rest are dropped
            // and neither shown nor counted.
            if (CAuditionBallType.IsValid(ball.m_BallType))
            {
                mRoundBalls.Add(ball);
            }
        }
        mCursor = 0;
        mBeatValid = false;
        mRoundOpen = true;
        ShowBalls();
    }

    void OnRoundEnd(TimeLineElement tle)
    {
        // Reaching the round's end with the round still open means Space was never hit, which
        // gives a Miss.
        if (mRoundOpen)
        {
            CloseRound();
        }
    }

    /// <summary>
    /// A pad press: the next arrow of the row, or Space to end the round.
    /// </summary>
    public void OnDrumDown(AuditionBeatType beatType)
    {
        if (!mRoundOpen)
        {
            return;
        }

        int pad = (int)beatType;
        // The pad's effect plays for any press in an open round, right or wrong, before the press
        // is checked.
        if (pad >= 0 && pad < m_DrumBeat.Length && m_DrumBeat[pad] != null)
        {
            m_DrumBeat[pad].ShowEffect();
        }

        // Space ends the round at once, whether or not the row is done; CloseRound decides between
        // a rated check and a Miss.
        if (beatType == AuditionBeatType.Space)
        {
            mBeatValid = true;
            CloseRound();
            return;
        }
        // Arrow presses after the row is done change nothing; only Space matters then.
        if (mCursor >= mRoundBalls.Count)
        {
            return;
        }

        bool bValid = (beatType == WantedBeat(mRoundBalls[mCursor]));
        m_Sound.OnBeatDown(bValid);
        if (bValid)
        {
            mBallSprites[mCursor].gameObject.SetActive(false);
            ++mCursor;
        }
        else
        {
            // A wrong pad starts the row over and shows every arrow again, including the ones
            // already pressed.
            mCursor = 0;
            ShowBalls();
        }
    }

    /// <summary>
    /// The pad an arrow wants: its own direction, or the opposite one when reversed.
    /// </summary>
    public static AuditionBeatType WantedBeat(AuditionBallInfo ball)
    {
        // Shifts the ball type so the arrow types from Up onward line up with the beat types,
        // which start at 0 in the order Up, Down, Left, Right.
        AuditionBeatType beat = (AuditionBeatType)((int)ball.m_BallType - (int)AuditionBallType.Up);
        if (ball.m_bIsReverse)
        {
            switch (beat)
            {
                case AuditionBeatType.Up: return AuditionBeatType.Down;
                case AuditionBeatType.Down: return AuditionBeatType.Up;
                case AuditionBeatType.Left: return AuditionBeatType.Right;
                case AuditionBeatType.Right: return AuditionBeatType.Left;
            }
        }
        return beat;
    }

    private void ShowBalls()
    {
        // Makes enough sprites for this row under the captain object, naming them by their index
        // in the pool.
        while (mBallSprites.Count < mRoundBalls.Count)
        {
            GameObject clone = (GameObject)Instantiate(m_BallPreb);
            clone.name = "Ball" + mBallSprites.Count;
            clone.transform.parent = m_BallCaptain.transform;
            clone.transform.localScale = Vector3.one;
            UISprite sprite = clone.GetComponent<UISprite>();
            if (sprite == null)
            {
                sprite = clone.AddComponent<UISprite>();
            }
            mBallSprites.Add(sprite);
        }
        for (int i = 0; i < mBallSprites.Count; ++i)
        {
            bool bShow = i < mRoundBalls.Count;
            mBallSprites[i].gameObject.SetActive(bShow);
            if (bShow)
            {
                // Spreads the arrows evenly from the begin point to the end point. Five arrows get
                // t = 0, 0.25, 0.5, 0.75 and 1, and a single arrow sits at the begin point.
                float t = mRoundBalls.Count > 1 ? (float)i / (mRoundBalls.Count - 1) : 0f;
                mBallSprites[i].transform.position = Vector3.Lerp(m_BallPosBegin.position, m_BallPosEnd.position, t);
                // The sprite name is the ball type's name, with "_r" added for a reversed arrow.
                mBallSprites[i].spriteName = mRoundBalls[i].m_BallType.ToString() + (mRoundBalls[i].m_bIsReverse ? "_r" : "");
            }
        }
    }

    private void CloseRound()
    {
        mRoundOpen = false;
        // A round earns a rating only when Space came and every arrow was pressed. The rating uses
        // the bar's signed distance from the check line at that moment.
        if (mBeatValid && mCursor >= mRoundBalls.Count)
        {
            mResult.AddRoundCheck(m_TimeLine.transform.position.x - m_CheckLine.position.x, mRoundBalls.Count);
        }
        else
        {
            mResult.AddRoundMiss(mRoundBalls.Count);
        }
        for (int i = 0; i < mBallSprites.Count; ++i)
        {
            mBallSprites[i].gameObject.SetActive(false);
        }

        // The match gets the round's mark and rank together with the running continuous-P count.
        m_Match.HandleRoundMark(mRoundIndex, mResult.LatestRoundMark, mResult.LatestRoundRank, mResult.ContinuousPCount.Value);
        if (mResult.ContinuousPCount.Value > 0)
        {
            // BroadcastMessage reaches this object too, so OnBeatContinuousP or OnBeatResult below
            // shows the outcome.
            gameObject.BroadcastMessage("OnBeatContinuousP", mResult.ContinuousPCount.Value, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            gameObject.BroadcastMessage("OnBeatResult", (BeatResultRank)mResult.LatestRoundRank.Value, SendMessageOptions.DontRequireReceiver);
        }
        mBeatValid = false;
    }

    void OnBeatResult(BeatResultRank rank)
    {
        m_BeatContinuousP.gameObject.SetActive(false);
        // The rank's value minus one picks the animation slot; any rank whose slot is outside the
        // array or empty plays nothing.
        PlayRankAni((int)rank - 1);
    }

    void OnBeatContinuousP(int continuousPCount)
    {
        // A streak longer than one shows the counter in place of a rank; a single P shows the
        // Perfect animation instead.
        if (continuousPCount > 1)
        {
            HideRankAni();
            m_BeatContinuousP.gameObject.SetActive(true);
            m_BeatContinuousP.ChangeCount(continuousPCount);
            m_BeatContinuousP.PlayEffect();
        }
        else
        {
            m_BeatContinuousP.gameObject.SetActive(false);
            PlayRankAni((int)BeatResultRank.Perfect - 1);
        }
    }

    private void PlayRankAni(int index)
    {
        HideRankAni();
        // Only one rank animation plays at a time; the previous one is stopped and hidden first.
        if (index >= 0 && index < m_RoundRankAni.Length && m_RoundRankAni[index] != null)
        {
            mPlayingRankAni = m_RoundRankAni[index];
            mPlayingRankAni.gameObject.SetActive(true);
            mPlayingRankAni.Play();
        }
    }

    private void HideRankAni()
    {
        if (mPlayingRankAni != null)
        {
            mPlayingRankAni.Stop();
            mPlayingRankAni.gameObject.SetActive(false);
            mPlayingRankAni = null;
        }
    }

    void OnShowTimeBegin(TimeLineElement tle)
    {
        HideRankAni();
        foreach (AuditionDrumBeat drum in m_DrumBeat)
        {
            if (drum != null)
            {
                drum.OnShowTimeHide();
            }
        }
    }
}

using UnityEngine;

/// <summary>
/// How a rhythm ball is played. The offset is the ball's distance right of the check point (it
/// falls as the ball comes in); a beat is rated by it: Perfect within 0.3 of a ball's diameter,
/// Cool 0.6, Good 0.9, Bad inside the check area, Miss beyond. The ball is over once rated; one
/// that passes the check area unplayed is a Miss.
/// </summary>
public abstract class CRhythmOperator
{
    public delegate void OperatorOver(CRhythmOverInfo overInfo);
    public OperatorOver callBackOperatorOver = null;

    private static int[] s_RankScore = new int[] { 0, 0, 50, 100, 150, 200 };
    private const int ComboBonus = 20;

    protected RhythmBall m_Ball = null;
    protected float m_fBallWidth = 0f;
    protected bool m_bOver = false;
    protected int m_nPressCount = 0;
    protected bool m_bPressing = false;
    protected Vector2 m_PressPos = Vector2.zero;
    protected BeatResultRank m_PressRank = BeatResultRank.None;

    public CRhythmOperator(RhythmBall ball)
    {
        m_Ball = ball;
    }

    public virtual void InitData()
    {
        m_bOver = false;
        m_nPressCount = 0;
        m_bPressing = false;
        m_PressRank = BeatResultRank.None;
    }

    public void SetBallWidth(float fBallWidth)
    {
        m_fBallWidth = fBallWidth;
    }

    public static BeatResultRank CalcRank(float fOffset)
    {
        float d = Mathf.Abs(fOffset);
        if (d <= CRhythmMode.BallDiameter * 0.3f) return BeatResultRank.Perfect;
        if (d <= CRhythmMode.BallDiameter * 0.6f) return BeatResultRank.Cool;
        if (d <= CRhythmMode.BallDiameter * 0.9f) return BeatResultRank.Good;
        if (fOffset <= CRhythmMode.CheckAreaRight && fOffset >= -CRhythmMode.CheckAreaLeft) return BeatResultRank.Bad;
        return BeatResultRank.Miss;
    }

    /// <summary>
    /// Called each frame for the first ball: past the check area it is missed.
    /// </summary>
    public virtual void CheckBallMiss(float fOffset)
    {
        if (!m_bOver && fOffset < -CRhythmMode.CheckAreaLeft - m_fBallWidth)
        {
            Over(BeatResultRank.Miss);
        }
    }

    public void DoOperator(RhythmOperatorType opType, Touch touchInput, float fTime, float fOffset, RhythmBall ball)
    {
        if (m_bOver)
        {
            return;
        }
        switch (opType)
        {
            case RhythmOperatorType.Press:
                ++m_nPressCount;
                m_bPressing = true;
                m_PressPos = touchInput.position;
                OnPress(fOffset);
                break;
            case RhythmOperatorType.Drag:
                OnDrag(touchInput.position - m_PressPos, fOffset);
                break;
            case RhythmOperatorType.Release:
                m_nPressCount = Mathf.Max(0, m_nPressCount - 1);
                m_bPressing = m_nPressCount > 0;
                OnRelease(fOffset);
                break;
        }
    }

    protected abstract void OnPress(float fOffset);

    protected virtual void OnDrag(Vector2 move, float fOffset)
    {
    }

    protected virtual void OnRelease(float fOffset)
    {
    }

    public virtual Vector3 GetShowEffectPos()
    {
        return m_Ball.BeatPos;
    }

    public virtual bool NeedShowEffect()
    {
        return true;
    }

    /// <summary>
    /// A drag counts in a direction when it is at least half a ball long and within the angle.
    /// </summary>
    protected static bool IsDirection(Vector2 move, Vector2 dir, float fAngle)
    {
        return move.magnitude >= CRhythmMode.BallDiameter * 0.5f && Vector2.Angle(move, dir) <= fAngle;
    }

    protected void Over(BeatResultRank rank)
    {
        m_bOver = true;
        m_Ball.SaveBeatDownPos();
        CRhythmOverInfo info = new CRhythmOverInfo();
        info.m_bKillBall = true;
        info.m_bBeatValid = rank != BeatResultRank.Miss;
        info.m_bKeyOperator = m_Ball.IsKeyBall;
        info.m_ResultRank = rank;
        info.m_nScore = s_RankScore[(int)rank];
        info.m_nBonus = ComboBonus;
        if (callBackOperatorOver != null)
        {
            callBackOperatorOver(info);
        }
    }
}

/// <summary>
/// One tap.
/// </summary>
public class CRhythmOperatorClick : CRhythmOperator
{
    public CRhythmOperatorClick(RhythmBall ball) : base(ball) { }

    protected override void OnPress(float fOffset)
    {
        Over(CalcRank(fOffset));
    }
}

/// <summary>
/// Two fingers, or two taps, on the one ball; rated by the second.
/// </summary>
public class CRhythmOperatorDoubleClick : CRhythmOperator
{
    private int m_nTap = 0;

    public CRhythmOperatorDoubleClick(RhythmBall ball) : base(ball) { }

    public override void InitData()
    {
        base.InitData();
        m_nTap = 0;
    }

    protected override void OnPress(float fOffset)
    {
        if (++m_nTap >= 2)
        {
            Over(CalcRank(fOffset));
        }
    }
}

/// <summary>
/// Press and swipe up-right (down-left for BevelBL).
/// </summary>
public class CRhythmOperatorBevelTR : CRhythmOperator
{
    protected Vector2 m_Dir = new Vector2(1f, 1f);

    public CRhythmOperatorBevelTR(RhythmBall ball) : base(ball) { }

    protected override void OnPress(float fOffset)
    {
        m_PressRank = CalcRank(fOffset);
    }

    protected override void OnDrag(Vector2 move, float fOffset)
    {
        if (m_PressRank != BeatResultRank.None && IsDirection(move, m_Dir, CRhythmMode.SlantDirection_OffsetRadian))
        {
            Over(m_PressRank);
        }
    }

    protected override void OnRelease(float fOffset)
    {
        if (m_PressRank != BeatResultRank.None)
        {
            Over(BeatResultRank.Miss);
        }
    }
}

public class CRhythmOperatorBevelBL : CRhythmOperatorBevelTR
{
    public CRhythmOperatorBevelBL(RhythmBall ball) : base(ball)
    {
        m_Dir = new Vector2(-1f, -1f);
    }
}

/// <summary>
/// Press at the head, hold until the tail reaches the check point: rated by the head. Letting go
/// before is a Miss. The double one needs two fingers held.
/// </summary>
public class CRhythmOperatorLongPress : CRhythmOperator
{
    protected int m_nFinger = 1;

    public CRhythmOperatorLongPress(RhythmBall ball) : base(ball) { }

    protected override void OnPress(float fOffset)
    {
        if (m_nPressCount >= m_nFinger && m_PressRank == BeatResultRank.None)
        {
            m_PressRank = CalcRank(fOffset);
            if (m_PressRank == BeatResultRank.Miss)
            {
                Over(m_PressRank);
            }
        }
    }

    protected override void OnRelease(float fOffset)
    {
        if (m_PressRank != BeatResultRank.None && m_nPressCount < m_nFinger)
        {
            Over(fOffset <= -m_fBallWidth + CRhythmMode.CheckAreaRight ? m_PressRank : BeatResultRank.Miss);
        }
    }

    public override void CheckBallMiss(float fOffset)
    {
        if (m_bOver)
        {
            return;
        }
        if (m_PressRank != BeatResultRank.None)
        {
            if (fOffset <= -m_fBallWidth)
            {
                Over(m_PressRank);
            }
        }
        else if (fOffset < -CRhythmMode.CheckAreaLeft)
        {
            Over(BeatResultRank.Miss);
        }
    }
}

public class CRhythmOperatorDoubleLongPress : CRhythmOperatorLongPress
{
    public CRhythmOperatorDoubleLongPress(RhythmBall ball) : base(ball)
    {
        m_nFinger = 2;
    }
}

/// <summary>
/// Press and swipe down along the arc.
/// </summary>
public class CRhythmOperatorSlideByArc : CRhythmOperatorBevelTR
{
    public CRhythmOperatorSlideByArc(RhythmBall ball) : base(ball)
    {
        m_Dir = new Vector2(0f, -1f);
    }

    protected override void OnDrag(Vector2 move, float fOffset)
    {
        if (m_PressRank != BeatResultRank.None && IsDirection(move, m_Dir, CRhythmMode.DownDirection_OffsetRadian))
        {
            Over(m_PressRank);
        }
    }
}

/// <summary>
/// Tap as often as the ball has beats while it passes; rated by how many were tapped.
/// </summary>
public class CRhythmOperatorBatter : CRhythmOperator
{
    private int m_nTap = 0;

    public CRhythmOperatorBatter(RhythmBall ball) : base(ball) { }

    public override void InitData()
    {
        base.InitData();
        m_nTap = 0;
    }

    protected override void OnPress(float fOffset)
    {
        if (fOffset <= CRhythmMode.CheckAreaRight)
        {
            ++m_nTap;
        }
    }

    public override void CheckBallMiss(float fOffset)
    {
        if (m_bOver || fOffset > -m_fBallWidth - CRhythmMode.CheckAreaLeft)
        {
            return;
        }
        int need = Mathf.Max(1, m_Ball.BallCount);
        BeatResultRank rank = BeatResultRank.Miss;
        if (m_nTap >= need) rank = BeatResultRank.Perfect;
        else if (m_nTap * 4 >= need * 3) rank = BeatResultRank.Cool;
        else if (m_nTap * 2 >= need) rank = BeatResultRank.Good;
        else if (m_nTap > 0) rank = BeatResultRank.Bad;
        Over(rank);
    }

    public override bool NeedShowEffect()
    {
        return m_nTap > 0;
    }
}

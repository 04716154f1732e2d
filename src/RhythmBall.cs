/*
 * Represents one note on the track. It holds its serialized type, a visual component, a key-ball
 * flag and a count, plus the operator that judges input for it. CreateOperator picks the operator
 * class from the type, and ResetData clears per-use state when the ball is reused from a pool.
 * After SaveBeatDownPos, BeatPos and BeatParentLocalPos report the stored positions instead of the
 * moving ones, until ResetData clears the flag.
 */
using UnityEngine;
/// <summary>
/// 音珠对象
/// </summary>
public class RhythmBall : MonoBehaviour
{
    [SerializeField]
    RhythmBallType m_BallType;      // 音珠类型

    /// <summary>
    /// Visual component; receives width changes, animation resets and the highlight animation.
    /// </summary>
    [SerializeField]
    RhythmBallBase m_Ball;

    bool mKeyBall = false;
    int mBallCount = 0;

    private Vector3 m_BeatPosition = Vector3.zero;
    private Vector3 m_BeatParentLocalPos = Vector3.zero;

    /// <summary>
    /// Set by SaveBeatDownPos and cleared by ResetData; while set, the two positions below are
    /// frozen.
    /// </summary>
    private bool mHasCheckPos = false;

    public RhythmBallType BallType
    {
        get { return m_BallType; }
    }

    public bool IsKeyBall
    {
        get { return mKeyBall; }
        set{ mKeyBall = value;}
    }

    public bool IsValidBall()
    {
        return CRhythmBallType.IsValid(m_BallType);
    }

    public int BallCount
    {
        get { return mBallCount; }
    }

    CRhythmOperator m_Operator;     // 音珠操作者

	public CRhythmOperator BallOperator
	{
		get { return m_Operator; }
	}

    public Vector3 BeatPos
    {
        get
        {
            if (mHasCheckPos)
            {
                return m_BeatPosition;
            }
            return transform.position;
        }
    }

    public Vector3 BeatParentLocalPos
    {
        get
        {
            if (mHasCheckPos)
            {
                return m_BeatParentLocalPos;
            }
            // Falls back to the parent's local position, not the ball's own.
            return transform.parent.localPosition;
        }
    }


    /// <summary>
    /// 重置部分数据.
    /// </summary>
    public void ResetData( )
    {
        mKeyBall = false;
        mHasCheckPos = false;

        if ( m_Operator != null )
        {
            m_Operator.InitData ( );
        }
        if (m_Ball != null)
        {
            m_Ball.OnResetAnimation();
        }
    }

	/// <summary>
	/// 创建音珠操作者.
	/// </summary>
	/// <returns><c>true</c>, if operator was created, <c>false</c> otherwise.</returns>
	public bool CreateOperator()
    {
		m_Operator = CreateOperatorByBallType ( this );
		return (m_Operator != null);
    }

    /// <summary>
    /// 根据节拍类型生成不同的操作者（节拍为GameObject基类）
    /// </summary>
    /// <param name="ball">节拍</param>
    /// <returns>节拍操作者</returns>
    public static CRhythmOperator CreateOperatorByBallType( RhythmBall ball )
    {
        if ( null == ball )
        {
            Debug.LogError( "CreateOperatorByBallType error : ball is null." );
            return null;
        }
        RhythmBallType type = ball.BallType;
        if (!CRhythmBallType.IsValid(type))
        {
            Debug.LogError("CreateOperatorByBallType error : Invalid type of ball." + type.ToString());
            return null;
        }

        CRhythmOperator op = null;
        switch (type)
        {
            case RhythmBallType.Click:
                op = new CRhythmOperatorClick(ball);
                break;

            case RhythmBallType.DoubleClick:
                op = new CRhythmOperatorDoubleClick(ball);
                break;

            case RhythmBallType.BevelTR:
                op = new CRhythmOperatorBevelTR(ball);
                break;

            case RhythmBallType.BevelBL:
                op = new CRhythmOperatorBevelBL(ball);
                break;

            case RhythmBallType.LongPress:
                op = new CRhythmOperatorLongPress(ball);
                break;

            case RhythmBallType.DoubleLongPress:
                op = new CRhythmOperatorDoubleLongPress(ball);
                break;

            case RhythmBallType.SlideByArc:
                op = new CRhythmOperatorSlideByArc(ball);
                break;

            case RhythmBallType.Batter:
                op = new CRhythmOperatorBatter(ball);
                break;

            default:
                Debug.LogError("CreateOperatorByBallType error : no create type of ball." + type.ToString());
                break;
        }
        return op;
    }

    /// <summary>
    /// 设置轨迹宽度.
    /// </summary>
    /// <param name="fBallWidth">宽度.</param>
    public void ChangeBallWidth(float fBallWidth)
    {
        if (m_Ball != null)
        {
            m_Ball.OnChangeBallWidth(fBallWidth);
        }

        if (BallOperator != null)
        {
            BallOperator.SetBallWidth(fBallWidth);
        }
    }

    /// <summary>
    /// 设置节拍个数
    /// </summary>
    /// <param name="ballCount"></param>
    public void SetBallCount(int ballCount)
    {
        mBallCount = ballCount;
    }

    /// <summary>
    /// Clears the operator's callback entirely, which also removes the subscription made at
    /// creation.
    /// </summary>
    void OnDestroy()
    {
        if (m_Operator != null)
        {
            m_Operator.callBackOperatorOver = null;
        }
        m_Operator = null;
    }

    /// <summary>
    /// Records the world position and the parent's local position at the moment of the beat.
    /// </summary>
    public void SaveBeatDownPos()
    {
        mHasCheckPos = true;
        m_BeatPosition = transform.position;
        m_BeatParentLocalPos = transform.parent.transform.localPosition;
    }

    public void OnPlayHighLightAni()
    {
        if (m_Ball != null)
        {
            m_Ball.OnPlayHighLightAni();
        }
    }
}

/*
 * Runs one timed beat marker in a rhythm game. The base MonoBehaviour adds frame time to an
 * elapsed-time counter, shows an approach ring and an optional guide, and grades a hit by how far
 * that counter lies from the ideal hit moment. On end it hides its other children, plays the
 * effects for the rank and hands the object back to the animation manager for release. Start fixes
 * the ring and wait times from static difficulty indices, and ReInitOsuOp re-arms a pooled
 * instance. A slider subclass grades swipes by direction, ring classes drive the approach visuals,
 * and a finger-info class places the press, hold and trail effects for one touch.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Text.RegularExpressions;


/// <summary>
/// m_nFactor holds the elapsed seconds of the current cycle: ReInitOsuOp sets it from the offset
/// and Update advances it. It is compared with RingTime for grading and with Duration for the
/// automatic miss.
/// </summary>
public class CSuperOsuOpBaseMono : MonoBehaviour
{
	[SerializeField]
	protected CSuperOsuRing m_Ring;
	[SerializeField]
	protected CSuperOsuGuide m_Guide;
	[SerializeField]
	private GameObject m_Ball;
	[SerializeField]
	protected GameObject m_BallEffect;
	public CSuperOsuAnimation m_MatchAni = null;                       // FVR的管理类
	public CSuperOsuEffectBase[] m_OsuEffectArray = null;              // FVR的特效
	private float m_WaitTime = 0.0f;                            // 等待接收信号时长
	private CSuperOsuOperator m_Operator = null;                    // 谱面配置
	private float m_nFactor = 0.0f;                             // 同步当前时间
	private bool m_bEnd = true;                                 // 是否结束
	private bool m_HasGuide = false;							//	有没有出现指示器
	public bool BeginGuide { get { return m_bBeginGuide; } set { m_bBeginGuide = value; } }
	private bool m_bBeginGuide = false;							//	指示器开始出现
	public bool HasGuide { get { return m_HasGuide; } }

	public float Factor
	{
		get { return m_nFactor; }
		set { m_nFactor = value; }
	}
	public float RingTime
	{
		get { return m_RingTime; }
		set { m_RingTime = value; }
	}

	/// <summary>
	/// Ring time plus the Bad window computed in Start, so a beat not hit by the end of the Bad
	/// window is ended as Miss by OnUpdate.
	/// </summary>
	public float Duration
	{
		get { return m_RingTime + m_WaitTime; }
	}
	public bool IsEnd { get { return m_bEnd; } set { m_bEnd = value; } }
	public CSuperOsuOperator Operator { get { return m_Operator; } set { m_Operator = value; } }

	/// <summary>
	/// Used as a row index into OverallDifficulty with no range check, so it must stay within
	/// 0..10.
	/// </summary>
	public static int s_nDifficultyLevel = 0;    // 游戏难度等级
	public static int s_nApproachRate = 0;//	波纹靠近速率

	/// <summary>
	/// One row per difficulty level 0..10, holding the largest absolute timing error in seconds for
	/// each rank. For example, at level 5 an error of 0.12 s is over Cool (0.1) but within Good
	/// (0.15), so it grades Good.
	/// </summary>
	protected float[,] OverallDifficulty = new float[,]
	{
		//Perfect，Cool，Good，Bad
		{0.08f, 0.14f, 0.2f, 0.3f},
		{0.074f, 0.132f, 0.19f, 0.285f},
		{0.068f, 0.124f, 0.18f, 0.27f},
		{0.062f, 0.116f, 0.17f, 0.255f},
		{0.056f, 0.108f, 0.16f, 0.24f},
		{0.05f, 0.1f, 0.15f, 0.225f},
		{0.044f, 0.092f, 0.14f, 0.21f},
		{0.038f, 0.084f, 0.13f, 0.195f},
		{0.032f, 0.076f, 0.12f, 0.18f},
		{0.026f, 0.068f, 0.11f, 0.165f},
		{0.02f, 0.06f, 0.1f, 0.15f}
	};



	/// <summary>
	/// Ring approach time in seconds for each approach rate 0..10; a higher rate gives a shorter
	/// approach.
	/// </summary>
	private static float[] ApproachRate = new float[]
	{
		0.82f, 0.78f, 0.74f, 0.70f, 0.67f, 0.63f, 0.59f, 0.55f, 0.51f, 0.47f, 0.43f
	};

	private float m_RingTime = 0.75f;												// 波纹时常
	/// <summary>
	/// Runs once per instance, so later changes to the static levels reach an existing instance
	/// only if RingTime is set again.
	/// </summary>
	void Start()
	{
		RingTime = GetRingTime();
		m_WaitTime = CalutWaitTime();
		if (m_Ring != null) 
		{
			m_Ring.InitRingTime(RingTime);
		}
	}


	/// <summary>
	/// Recursive, so every descendant is re-enabled, including the direct children that OnEnd
	/// switched off.
	/// </summary>
	void SetAllChildActive(GameObject go,bool bActive)
	{
		foreach (Transform child in go.transform) {
			child.gameObject.SetActive(bActive);
			SetAllChildActive (child.gameObject, bActive);
		}
	}

	/// <summary>
	/// foffset lets a beat start partway through its cycle: the ring plays from that offset and the
	/// elapsed time starts there too.
	/// </summary>
	public virtual void ReInitOsuOp(bool HasGuide, float foffset)
	{
		gameObject.SetActive(true);
		m_bEnd = false;
		m_nFactor = foffset;
		m_HasGuide = HasGuide;

		// Children hidden by a previous OnEnd come back first, then the guide is hidden again
		// until OnUpdate reaches GuideBeginTime.
		SetAllChildActive (gameObject,true);
		if (m_Guide != null)
			m_Guide.gameObject.SetActive (false);
		
		//效果节点隐藏
		m_BallEffect.SetActive(false);

		//指示器
		m_bBeginGuide = false;

		//波纹节点
		m_Ring.Play(foffset);

		//实际的小球播放波纹消失动画
		m_Ball.transform.localScale = new Vector3(10,10,1f);

		Hashtable ball_params = new Hashtable ();
		ball_params.Add ("scale", new Vector3(85f,85f,1f) );
		ball_params.Add ("time", 0.5f);
		ball_params.Add ("delay", 0.0f);
		ball_params.Add ("easetype", iTween.EaseType.easeOutBounce);
		// iTween calls the method by this name on oncompletetarget, so the string must match
		// OnTweenBallEnd.
		ball_params.Add ("oncomplete", "OnTweenBallEnd");
		ball_params.Add ("oncompletetarget",gameObject);
		iTween.ScaleTo (m_Ball, ball_params );
	}

	void OnTweenBallEnd()
	{
		m_BallEffect.SetActive(true);
	}


	public void OnFailed()
	{
		if (!m_bEnd)
		{
			OnEnd(BeatResultRank.Miss);
		}
	}

	void Update()
	{
		m_nFactor += Time.deltaTime;
		OnUpdate();
	}

	/// <summary>
	/// Example: ring 0.7 s, perfect offset 0, guide offset 0.3, level 5 Bad 0.225 gives 0.7 - 0.3 -
	/// 0.225 = 0.175 s after the ring starts.
	/// </summary>
	public float GuideBeginTime
	{
		get
		{
			if (m_Guide != null)
				return m_RingTime + SystemSetting.Model3PerfectOffset() - m_Guide.GuideOffsetTime - OverallDifficulty[s_nDifficultyLevel, 3];
			return 0;
		}
	}
	
	/// <summary>
	/// The timeout check runs before the guide check, and m_bBeginGuide lets the guide start at
	/// most once per cycle.
	/// </summary>
	public virtual void OnUpdate()
	{
		if (!m_bEnd)
		{
			if (m_nFactor >= Duration)
			{
				OnFailed();
			}
			else if ( m_HasGuide && 
				!m_bBeginGuide && 
				m_nFactor >= GuideBeginTime )
			{
				m_bBeginGuide = true;
				if (m_Guide != null)
					m_Guide.BeginGuide();
			}
		}
	}
	/// <summary>
	/// The IsEnd guard means a drag and a timeout landing in the same cycle still produce only one
	/// result.
	/// </summary>
	public virtual void OnEnd(BeatResultRank nRank)
	{
		if(IsEnd)
		{
			return;
		}

		m_bEnd = true;
		bool bInArray = false;
		CSuperOsuEffectBase[] pBeatArray = this.GetEffectByRank(nRank);
		// Only direct children are checked; those that are effect objects for this rank stay
		// visible and everything else is hidden.
		foreach (Transform tran in gameObject.transform)
		{
			bInArray = false;
			for (int i = 0; i < pBeatArray.Length; ++i)
			{
				if (tran == pBeatArray[i].GetGameObject().transform)
				{
					bInArray = true;
				}
			}
			if (!bInArray)
			{
				tran.gameObject.SetActive(false);
			}
		}
		if (m_MatchAni != null && nRank != BeatResultRank.None)
		{
			//播放FVR特效
			m_MatchAni.OnOperatorEnd(this.gameObject, m_Operator, nRank, true);
		}
		// Hits that have effects are released after the longest effect plus 0.1 s. Miss, None or
		// an empty effect list is released at once when a manager is set.
		if (nRank != BeatResultRank.Miss && nRank != BeatResultRank.None && pBeatArray.Length > 0)
		{
			for (int i = 0; i < pBeatArray.Length; ++i)
			{
				pBeatArray[i].Play();
			}
			this.StartCoroutine(this.Recover(this.GetMaxDuration(pBeatArray) + 0.1f));
		}
		else if (m_MatchAni != null)
		{
			//没有特效，立即释放
			m_MatchAni.ReleaseOperator(this.gameObject);
		}

		m_Ring.OnReset();

		//大波纹节点回到最上层
		Vector3 vpos = gameObject.transform.position;
		// Moves the marker to z = -0.5 for the rest of its end sequence.
		vpos.z = -0.5f;
		gameObject.transform.position = vpos;
	}

	/// <summary>
	/// Subclasses can pick effects per rank; the base ignores the rank.
	/// </summary>
	protected virtual CSuperOsuEffectBase[] GetEffectByRank(BeatResultRank rank)
	{
		return this.m_OsuEffectArray;
	}


	protected virtual IEnumerator Recover(float waitetime)
	{
		yield return new WaitForSeconds(waitetime);
		if (m_MatchAni != null)
	   {
			m_MatchAni.ReleaseOperator(this.gameObject);
		}

	}

	/// <summary>
	/// Bad window plus the perfect offset, floored at 0. For example, Bad 0.225 with an offset of
	/// -0.3 gives 0.
	/// </summary>
	public float CalutWaitTime()
	{
		float fOffset = OverallDifficulty[s_nDifficultyLevel, 3] + SystemSetting.Model3PerfectOffset();
		if (fOffset < 0)
		{
			fOffset = 0;
		}

		return fOffset;
	}

	/// <summary>
	/// Measures the distance from the elapsed time to the ideal moment RingTime plus the perfect
	/// offset. Example: ring 0.63, offset 0, elapsed 0.70 gives 0.07, which at level 5 is over
	/// Perfect (0.05) but within Cool (0.1), so it grades Cool.
	/// </summary>
	protected virtual BeatResultRank CalutRank()
	{
		BeatResultRank nRank = BeatResultRank.None;
		float fOffset =Mathf.Abs(m_RingTime + SystemSetting.Model3PerfectOffset() - m_nFactor);
		if( fOffset < 0 )
		{
			fOffset = 0;
		}

		if (fOffset <= OverallDifficulty[s_nDifficultyLevel, 0])    // Perfect
		{
			nRank = BeatResultRank.Perfect;
		}
		else if (fOffset <= OverallDifficulty[s_nDifficultyLevel, 1]) // Cool
		{
			nRank = BeatResultRank.Cool;
		}
		else if (fOffset <= OverallDifficulty[s_nDifficultyLevel, 2]) // Good
		{
			nRank = BeatResultRank.Good;
		}
		else if (fOffset <= OverallDifficulty[s_nDifficultyLevel, 3]) // Bad
		{
			nRank = BeatResultRank.Bad;
		}
		else
		{
			nRank = BeatResultRank.Miss;
		}
		return nRank;
	}

	/// <summary>
	/// Returns 0 for an empty array.
	/// </summary>
	float GetMaxDuration(CSuperOsuEffectBase[] effectArray)
	{
		float fDuration = 0.0f;
		for (int i = 0; i < effectArray.Length; ++i)
		{
			if (effectArray[i].Duration() > fDuration)
			{
				fDuration = effectArray[i].Duration();

			}
		}
		return fDuration;
	}

	/// <summary>
	/// An approach rate outside 0..10 falls back to index 0, the slowest at 0.82 s.
	/// </summary>
	public static float GetRingTime()
	{
		if (s_nApproachRate >= 0 && s_nApproachRate <= 10)
		{
			return ApproachRate[s_nApproachRate];
		}

		return ApproachRate[0];
	}

}


//6.滑动小节拍类 - short_slider
public class CSuperOsuShortSliderMono : CSuperOsuOpBaseMono
{
	/// <summary>
	/// Anchor point that the rank effects are moved to on each reuse.
	/// </summary>
	[SerializeField]
	private Transform m_EffectTrans;
	public GameObject ArrownObj = null;                  // 手指方向提示箭头
	private Vector2 m_PressPosition;					// 触摸位置
	
	public override void ReInitOsuOp(bool bCrazy, float foffset)
	{
		base.ReInitOsuOp(bCrazy, foffset);
		
		for( int i=0; i<m_OsuEffectArray.Length; i++)
		{
			m_OsuEffectArray[i].transform.position = m_EffectTrans.position;
		}
	}

	#region NGUI触摸事件
	// 手指按下和抬起
	private void OnPress(bool isPressed)
	{
		// NGUI calls this on press; the start of the swipe is recorded only while the beat is
		// active.
		if (!IsEnd && isPressed)
		{
			m_PressPosition = UICamera.currentTouch.pos;
		}
	}
	public void OnDrag()
	{
		if( !IsEnd)
		{
			// Runs on every drag event, using the direction from the press point to the current
			// touch. A drag that does not match leaves the beat running, so it can still time out.
			SUPEROSU_DIRECTION nDir = CSuperOsuStageInfo.CalDirection(m_PressPosition, UICamera.currentTouch.pos, false);
			// The cast requires Operator to be a CSuperOsuOperatorShortSlide.
			CSuperOsuOperatorShortSlide opShortSlide = (CSuperOsuOperatorShortSlide)Operator;
			if (IsSuc(nDir, opShortSlide.Direction))
			{
				OnEnd(CalutRank());
			}
		}
	}
	#endregion

	public override void OnEnd(BeatResultRank nRank)
	{
		base.OnEnd(nRank);
	}

	/// <summary>
	/// Accepts the target direction or a neighbour of it. UP and LEFTUP list their neighbours
	/// explicitly; any other target accepts the enum values one below and one above it.
	/// </summary>
	bool IsSuc( SUPEROSU_DIRECTION nDir, SUPEROSU_DIRECTION nDesDir )
	{
		if( SUPEROSU_DIRECTION.UP == nDesDir )
		{
			if( SUPEROSU_DIRECTION.UP == nDir ||
				SUPEROSU_DIRECTION.RIGHTUP == nDir||
				SUPEROSU_DIRECTION.LEFTUP == nDir )
			{
				return true;
			}
		}
		else if( SUPEROSU_DIRECTION.LEFTUP == nDesDir )
		{
			if( SUPEROSU_DIRECTION.UP == nDir ||
				SUPEROSU_DIRECTION.LEFTUP == nDir||
				SUPEROSU_DIRECTION.LEFT == nDir )
			{
				return true;
			}
		}
		else
		{
			if( nDir == nDesDir ||
				nDir == nDesDir - 1 ||
				nDir == nDesDir + 1 )
			{
				return true;
			}
		}

		return false;
	}
}

#region Ring
public class CSuperOsuRing : MonoBehaviour
{
	public virtual void InitRingTime(float ringTime)
	{
	}
	public virtual void Play(float offset)
	{
	}
	public virtual void OnReset()
	{
	}
}
public class CSuperOsuRingParticle : CSuperOsuRing
{
	[SerializeField]
	private Animation[] m_AniArray = null;
	 
	/// <summary>
	/// Scales playback so the clip fits the ring time; for example, a 1.0 s clip with a 0.5 s ring
	/// plays at double speed. It multiplies the current speed, so repeated calls compound.
	/// </summary>
	public override void InitRingTime(float ringTime)
	{
		for (int i = 0; i < m_AniArray.Length; ++i)
		{
			AnimationClip aniClip = m_AniArray[i].clip;
			AnimationState aniState = m_AniArray[i][aniClip.name];
			aniState.speed *= aniClip.length/ringTime;
		}
	}

	/// <summary>
	/// The offset is not used here; the animations start from their beginning.
	/// </summary>
	public override void Play(float offset)
	{
		gameObject.SetActive(true);
		for (int i = 0; i < m_AniArray.Length; ++i)
		{
			m_AniArray[i].Play();
		}
	}

	public override void OnReset()
	{
		gameObject.SetActive(false);
		for (int i = 0; i < m_AniArray.Length; ++i)
		{
			m_AniArray[i].Stop();
		}
	}
}

public class CSuperOsuRingSprite : CSuperOsuRing
{
	[SerializeField]
	private TweenScale m_TweenScale = null;

	public override void InitRingTime(float ringTime)
	{
		m_TweenScale.duration = ringTime;
	}

	public override void Play(float offset)
	{
		gameObject.SetActive(true);
		m_TweenScale.Play(true, offset);
	}

	public override void OnReset()
	{
		gameObject.SetActive(false);
		m_TweenScale.Reset();
	}
}

#endregion


//新玩法3下落节拍类型
public class CRhythmBallType
{
	public static UInt32 Count							{ get{ return 8;}}
	/// <summary>
	/// Both bounds are exclusive, so None and Max are invalid.
	/// </summary>
	public static Boolean IsValid(RhythmBallType nBallType)    { return ((nBallType > RhythmBallType.None) && (nBallType < RhythmBallType.Max));}
}


public class CRhythmMode
{
	
	public static float BallShowScale = 1f;                             //下落节拍资源放大倍数
	/// <summary>
	/// The derived areas below are computed once from this value: 70.2 right, 64.8 left and 108 for
	/// the miss range.
	/// </summary>
	public static float BallDiameter = 54f ;                          //按节拍的直径

	public static float CheckAreaRight = BallDiameter * 1.3f;           //有效判定范围:以节拍中心点为圆心，按节拍直径为直径画的右侧最大范围
	public static float CheckAreaLeft = BallDiameter * 1.2f;            //有效判定范围:以节拍中心点为圆心，按节拍直径为直径画的左侧最大范围
	public static float MissAreaRight  = BallDiameter * 2f;            //Miss判定范围:以节拍中心点为圆心，按节拍直径为直径画的右侧最大范围

	public static int BeatCountMax = 16;                                 //可见节拍数量最大值
	public static int OperatorFingerMax = 2;                               //有效触碰手指数量

    public static float DownDirection_OffsetRadian = 45;			//下落节拍偏离角度  多少角度作为下划
    public static float SlantDirection_OffsetRadian = 30;		//下落节拍偏离角度  多少角度作为斜划
}


/// <summary>
/// Tracks one finger slot; m_nTouchID of -1 marks the slot as free.
/// </summary>
public class CRhythmFingerInfo
{
	//记录一次按压相关信息
	public float m_fPressTime = 0;				//按压的时间
	public int m_nTouchID = -1;					//手指ID
	public Vector3 m_posTouch = Vector3.zero;				//手指第一次按压的位置
	private RhythmAnimation m_Animation = null;
    
    //点击特效组件
    private GameObject [] m_arrClickEffect = new GameObject[3];

	#region 功能接口
	/// <summary>
	/// Builds the three click effects once through the animation, so ani must not be null.
	/// </summary>
	public CRhythmFingerInfo(RhythmAnimation ani)
	{
		m_Animation = ani;
		InitData();
        
    }
    public Boolean IsTouching()
    {
        return (m_nTouchID >= 0);
    }

    void InitData()
    {
        for (int i = 0; i < 3; ++i)
        {
            m_arrClickEffect[i] = m_Animation.CreateClickEffect((RhythmClickEffect)i);
        }
    }

	public void ClearData()
	{
		m_nTouchID = -1;
		m_fPressTime = 0;
	    m_posTouch = Vector3.zero;
        HideClickEffectAll();
    }

	/// <summary>
	/// Once a touch has been held 0.5 s, the Circle effect is shown again on every update at the
	/// latest touch position.
	/// </summary>
	public void OnUpdate()
	{
		//首先判断是否生成Circle特效
		if( IsTouching() )
		{
			float nTimeOffset =  m_Animation.Match.CurrentTime - m_fPressTime;
			if (nTimeOffset >= 0.5f)
			{
                PlayClickEffect(RhythmClickEffect.Circle, m_posTouch);
            }
		}
	}
    
    /// <summary>
    /// nTouchIndex indexes this frame's Input touches; the stored fingerId identifies the finger
    /// across frames.
    /// </summary>
    public void OnPress(int nTouchIndex)
    {
		Touch touch = Input.GetTouch(nTouchIndex);
		m_nTouchID = touch.fingerId;
		m_fPressTime = m_Animation.Match.CurrentTime;
		m_posTouch.x = touch.position.x;
		m_posTouch.y = touch.position.y;
		m_posTouch.z = 0;

        // Switching the Begin effect off first means a repeat press re-enables it rather than
        // leaving it already active.
        HideClickEffect(RhythmClickEffect.Begin);

        //显示触屏点按压的特效
        PlayClickEffect(RhythmClickEffect.Begin, m_posTouch);
    }

    public void OnRelease(int nTouchIndex)
    {
        ClearData();

    }

    /// <summary>
    /// m_fPressTime is not updated here, so after 0.5 s OnUpdate shows the Circle again on the next
    /// update, this time at the dragged position.
    /// </summary>
    public void OnDrag(int nTouchIndex)
    {
        Touch touch = Input.GetTouch(nTouchIndex);


		HideClickEffect(RhythmClickEffect.Circle);

		m_posTouch.x = touch.position.x;
		m_posTouch.y = touch.position.y;
		m_posTouch.z = 0;

		//显示拖滑轨迹特效
		PlayClickEffect( RhythmClickEffect.Trail, m_posTouch );

    }

    /// <summary>
    /// 显示点击游戏区域特效
    /// </summary>
    void PlayClickEffect(RhythmClickEffect effect, Vector3 pos)
    {
        // This range check keeps the enum cast a valid index into m_arrClickEffect.
        if (effect < 0 || effect >= RhythmClickEffect.Max)
        {
            Debug.LogError("PlayClickEffect error: Invalid type of click effect. " + effect.ToString());
            return;
        }

        pos = m_Animation.ConvertOperatorToUI(pos);
        m_arrClickEffect[(int)effect].transform.position = pos;
        m_arrClickEffect[(int)effect].SetActive(true);
    }

    void HideClickEffect(RhythmClickEffect effect)
    {
        if (effect < 0 || effect >= RhythmClickEffect.Max)
        {
            Debug.LogError("PlayClickEffect error: Invalid type of click effect. " + effect.ToString());
            return;
        }

        m_arrClickEffect[(int)effect].SetActive(false);
    }

    void HideClickEffectAll()
    {
 
        // Hides every effect value from Circle up to, but not including, Max.
        for (RhythmClickEffect i = RhythmClickEffect.Circle; i < RhythmClickEffect.Max; ++i)
        {
            HideClickEffect(i);
        }
    }
    #endregion
}

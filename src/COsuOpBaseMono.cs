/*
 * A single hit ring that shrinks over RingTime and waits m_WiatTime more before counting as a
 * miss. Start takes RingTime from the shared approach-rate index and the wait from the shared
 * difficulty index. ReInitOsuOp restarts the ring with an elapsed offset, and each frame Update
 * advances m_nFactor. OnUpdate fails the ring after Duration or starts the guide at
 * GuideBeginTime. CalutRank grades the distance from the perfect moment. OnEnd, guarded by m_bEnd
 * so it acts once per run, hides the ring, reports the rank to COsuAnimation and releases the
 * object, delayed by particle playback on a hit.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class COsuOpBaseMono : MonoBehaviour
{
    [SerializeField]
    TweenScale m_ringScale; // 圆圈动效
    [SerializeField]
    UISprite m_addSpecial; // 星星
    [SerializeField]
    COsuGuide m_GuideFSM;

    /// 难度设定
    public static int s_nDifficultyLevel = 0;
    /// <summary>
    /// Index into ApproachRate. GetRingTime uses row 0 for any value outside 0 to 10.
    /// </summary>
    public static int s_nApproachRate = 0;

    public COsuAnimation m_MatchAni; // effect 管理
    public ParticleSystem m_particle; // 粒子效果
    /// <summary>
    /// Extra time after the ring closes before the ring counts as missed.
    /// </summary>
    float m_WiatTime = 0.0f; // 提前偏移时间
    COsuOperator m_Operator; // 操作信息
    /// <summary>
    /// Seconds elapsed since the ring started, seeded by ReInitOsuOp's offset and advanced every
    /// frame.
    /// </summary>
    float m_nFactor = 0.0f; // 偏移系数
    bool m_HasGuide;
    bool m_bEndGuide;

    // 根据解锁表
    float[,] OverallDifficulty = new float[,]{
        {0.08f,0.14f, 0.2f, 0.3f},
        {0.074f,0.132f, 0.19f, 0.285f},
        {0.068f,0.124f, 0.18f, 0.27f},
        {0.062f,0.116f, 0.17f, 0.255f},
        {0.056f,0.108f, 0.16f, 0.24f},
        {0.05f,0.1f, 0.15f, 0.225f},
        {0.044f,0.092f, 0.14f, 0.21f},
        {0.038f,0.084f, 0.13f, 0.195f},
        {0.032f,0.076f, 0.12f, 0.18f},
        {0.026f,0.068f, 0.11f, 0.165f},
        {0.02f, 0.06f,0.1f, 0.15f}
    };

    /// <summary>
    /// Ring shrink time in seconds for each approach rate: 0.82 at index 0 down to 0.43 at index
    /// 10, so higher rates close faster.
    /// </summary>
    static float[] ApproachRate = new float[11]
    {
        0.82f, 0.78f, 0.74f, 0.7f, 0.67f, 0.63f, 0.59f, 0.55f, 0.51f, 0.47f, 0.43f
    };

    public TweenScale RingScale { get { return m_ringScale; } }
    public bool HasGuide { get { return m_HasGuide; } }
    public float Factor { get { return m_nFactor; } }

    /// <summary>
    /// Starts true, so a ring does nothing until ReInitOsuOp arms it.
    /// </summary>
    bool m_bEnd = true;
    float m_RingTime = 0.75f;

    public float RingTime
    {
        get { return m_RingTime; }
        set { m_RingTime = value; }
    }

    public float Duration
    {
        // The whole life of the ring; once m_nFactor reaches it, OnUpdate counts a miss.
        get{ return m_RingTime + m_WiatTime; }
    }

    public bool IsEnd
    {
        get { return m_bEnd; }
        set { m_bEnd = value; }
    }

    public COsuOperator Operator
    {
        get { return m_Operator; }
        set { m_Operator = value; }
    }

    // 初始化物理尺寸
    void Start()
    {
        if (m_ringScale != null)
        {
            // The ring starts larger than its target by the device's maximum ring-size factor and
            // shrinks to `to`.
            m_ringScale.from = m_ringScale.to * SystemSetting.Model3MaxRingSize();
        }

        // 设置子组件状态，前面用 隐藏mono控件的方法，会导致无法push事件。改用隐藏子组件的方法
        m_ringScale.gameObject.SetActive(true);

        // 设置操作开始，方便时间同步
        RingTime = GetRingTime();
        // The tween takes as long as RingTime, so the visible closing matches the timing math.
        m_ringScale.duration = m_RingTime;

        m_WiatTime = CalutWaitTime();
    }

    void SetAllChildActive(GameObject go, bool bActive)
    {
        foreach (Transform child in go.transform)
        {
            child.gameObject.SetActive(bActive);
            SetAllChildActive(child.gameObject, bActive);
        }
    }

    // 重初始化
    public virtual void ReInitOsuOp(bool HasGuide, float foffset)
    {
        // Arming the ring and seeding the factor with foffset lets a late spawn start partway
        // through; the tween uses the same offset.
        m_bEnd = false;
        m_nFactor = foffset;
        m_HasGuide = HasGuide;
        SetAllChildActive(gameObject, true);
        // The guide stays hidden until OnUpdate calls BeginGuide.
        m_GuideFSM.gameObject.SetActive(false);


        if (m_addSpecial != null)
        {
            Color nColor = m_addSpecial.color;
            if (HasGuide)
            {
                nColor.a = 1.0f;
            }
            else
            {
                nColor.a = 1.0f;
            }
            m_addSpecial.color = nColor;
        }


        m_ringScale.Play(true, foffset);
        m_bEndGuide = false;
    }

    // 操作失败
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

    float GuideBeginTime
    {
        // The guide begins before the perfect moment by its own offset plus the widest hit window,
        // in seconds.
        get{ return m_RingTime + SystemSetting.Model3PerfectOffset() - m_GuideFSM.GuideOffsetTime - OverallDifficulty[s_nDifficultyLevel, 3]; } // #NOTE 守护状态需要提前时间，这里是程序上的处理
    }

    // 操作进行
    public virtual void OnUpdate()
    {

        if (!m_bEnd)
        {
            // A timed-out ring fails before any guide check, and m_bEndGuide starts the guide only
            // once.
            if (m_nFactor >= Duration)
            {
                OnFailed();
            }
            else if (m_HasGuide && !m_bEndGuide && m_nFactor >= GuideBeginTime)
            {
                m_bEndGuide = true;
                m_GuideFSM.BeginGuide();
            }
        }
    }

    // 操作结束
    public virtual void OnEnd(BeatResultRank nRank)
    {
        // Only the first end takes effect, whether it is a hit, a miss or a failure.
        if (IsEnd)
        {
            return;
        }
        m_bEnd = true;
        m_ringScale.Reset();

        //关闭除了特效（特效版需要持续一段时间，所以在协程的ReleaseOperator的时候关）的所有子物体
        foreach (Transform child in gameObject.transform)
        {
            // The particle child stays active so its effect can finish after the ring is hidden.
            if (m_particle != null && child != m_particle.transform)
            {
                child.gameObject.SetActive(false);
            }
        }

        // effect 管理器
        if (m_MatchAni != null && nRank != BeatResultRank.None)
        {
            // A None rank is not reported to the effect manager, but the object is still released
            // below.
            m_MatchAni.OnOperatorEnd(gameObject, m_Operator, nRank);
        }
        
        //如果不是miss 有特效就播放特效, 如果miss 要关闭特效
        if (nRank != BeatResultRank.Miss && nRank != BeatResultRank.None)
        {
            if (m_particle != null)
            {
                m_particle.Play();
                // On a hit with a particle, release waits for the particle duration plus 0.1 s;
                // otherwise release happens at once.
                StartCoroutine(Recover(m_particle.duration + 0.1f));
            }
            else
            {
                m_MatchAni.ReleaseOperator(gameObject);
            }
        }
        else
        {
            m_MatchAni.ReleaseOperator(gameObject);
        }

        // 物体移动到 z=-0.5
        Vector3 nPos = gameObject.transform.position;
        // After it ends, the object moves to z = -0.5.
        nPos.z = -0.5f;
        gameObject.transform.position = nPos;
    }

    private IEnumerator Recover(float waitetime)
    {
        yield return new WaitForSeconds(waitetime);
        m_MatchAni.ReleaseOperator(gameObject);
    }

    public static float GetRingTime()
    {
        if (s_nApproachRate >= 0 && s_nApproachRate <= 10)
        {
            return ApproachRate[s_nApproachRate];
        }
        return ApproachRate[0];
    }

    // 计算等待时间
    public float CalutWaitTime()
    {
        // The wait is the widest (Bad) window plus the device perfect offset, floored at 0. For
        // example, at difficulty 5 with offset 0, the wait is 0.225, and Duration with ring 0.82
        // is 1.045.
        float nTime = OverallDifficulty[s_nDifficultyLevel, 3] + SystemSetting.Model3PerfectOffset(); // #NOTE 曲子基准精准度 + 机型延迟补偿
        if (nTime < 0)
        {
            nTime = 0;
        }
        return nTime;

    }

    public BeatResultRank CalutRank()
    {
        BeatResultRank nRank = BeatResultRank.None;
        // The perfect moment is RingTime plus the device offset. For example, at difficulty 0 with
        // ring 0.75, offset 0 and factor 0.85, the distance is 0.1: over 0.08 but within 0.14, so
        // Cool.
        float fOffsetTime = Mathf.Abs(m_RingTime + SystemSetting.Model3PerfectOffset() - m_nFactor); // #NOTE m_result的时间必须为 圈+机型延迟
        if (fOffsetTime < 0)
        {
            fOffsetTime = 0;
        }
        // Windows are checked from tightest to widest. Anything beyond the fourth column is a
        // Miss.
        if (fOffsetTime <= OverallDifficulty[s_nDifficultyLevel, 0])
        {
            nRank = BeatResultRank.Perfect;
        }
        else if (fOffsetTime <= OverallDifficulty[s_nDifficultyLevel, 1])
        {
            nRank = BeatResultRank.Cool;
        }
        else if (fOffsetTime <= OverallDifficulty[s_nDifficultyLevel, 2])
        {
            nRank = BeatResultRank.Good;
        }
        else if (fOffsetTime <= OverallDifficulty[s_nDifficultyLevel, 3])
        {
            nRank = BeatResultRank.Bad;
        }
        else
        {
            nRank = BeatResultRank.Miss;
        }
        return nRank;
    }


}

/*
 * Runs a multi-segment slider operator in two phases. PrepareGameObject turns a list of 2D points
 * into link points (the last one is the tail) and stretched links. It queues each of them twice:
 * once for the opening spread animation and once for ball movement. ReInitOsuOp resets state and
 * starts the spread, and OnUpdate then grows the links one by one. A press, or reaching Duration
 * without one, starts the ball: MoveBall shrinks the current link as the head travels, samples the
 * gap to the dragged touch marker, and has CalcSliderRank score each finished segment. A Miss or a
 * timeout grays everything out through FailAndGray.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CSuperOsuBrokenSliderMono : CSuperOsuOpBaseMono
{
    /// <summary>
    /// Spread-animation record for one link: m_Length is the full x scale the link grows to, and
    /// the two point transforms bound where it sits while growing.
    /// </summary>
    private class OsuLink
    {
        public float m_Length;
        public Vector3 m_Pos;
        public Transform m_Trans;

        public Transform m_PrePoint;
        public Transform m_NextPoint;

        public OsuLink(){}
        /// <summary>
        /// Collapses the link back to the given x scale; the spread animation starts every link
        /// from m_AddLinkLength.
        /// </summary>
        public void Init(float initLength)
        {
            Vector3 tmpScale = m_Trans.localScale;
            tmpScale.x = initLength;
            m_Trans.localScale = tmpScale;
        }
    }

    [SerializeField]
    Transform   m_Head;
    [SerializeField]
    GameObject  m_Tail;
    [SerializeField]
    GameObject  m_LinkPrefab;
    [SerializeField]
    GameObject  m_LinkPointPrefab;
    [SerializeField]
    Transform   m_TouchGo;
    [SerializeField]
    UISprite    m_SpriteHead = null;
    [SerializeField]
    UISprite    m_SpriteTail = null;
    [SerializeField]
    GameObject m_EffectPoint = null;
    [SerializeField]
    GameObject m_EffectLastPoint = null;
    [SerializeField]
    GameObject m_EffectTail = null;

    /// <summary>
    /// Consumed in order by MoveBall, which dequeues a link and its end point together for each
    /// finished segment, so both queues keep the same length.
    /// </summary>
    Queue<GameObject> m_LinkQueue = new Queue<GameObject>();
    Queue<GameObject> m_LinkPointQueue = new Queue<GameObject>();

    /// <summary>
    /// Same objects as above, but drained separately by SpreadBall during the opening animation.
    /// </summary>
    Queue<OsuLink> m_SpreadLinkQueue = new Queue<OsuLink>();
    Queue<GameObject> m_SpreadLinkPointQueue = new Queue<GameObject>();
    /// <summary>
    /// Local position of the last point reached; it starts at zero, matching the zero start of the
    /// first link built in PrepareGameObject.
    /// </summary>
    Vector3 m_PreLinkPointPos = Vector3.zero;
    Vector3 m_RootScale = Vector3.zero;
    Vector3 m_CurDir = Vector3.zero;
    Vector3 m_CurLinkScale = Vector3.one;

    Vector3 m_TouchGoPos = Vector3.zero;
    /// <summary>
    /// Minimum x scale of a link: links are built this much longer than their segment and never
    /// shrink below it, so reaching it marks a segment as done.
    /// </summary>
    float m_AddLinkLength = 25;
    float m_MoveSpeed = 350;
    float m_UIRootScale = 1;

    bool    m_bPress = false;
    bool    m_HasDrag = false;

    Transform m_CurLink = null;
    Transform m_CurLinkPoint = null;

    float   m_Distance = 0;
    /// <summary>
    /// Factor from which the ring plays and the timing checks apply; it is float.MaxValue until
    /// ReInitOsuOp sets it, so none of them fire before that.
    /// </summary>
    float   m_OffsetTime = float.MaxValue;

    bool m_InBeginAni = false;
    OsuLink m_CurSpreadLink = null;

    List<float> m_DragDistanceList = new List<float>();
    float m_SpreadSpeed = 0;
    bool m_PlayRing = false;
    float m_SpreadTime = 0.0f;

    float m_MoveRound = 0;
    float m_IngoreDragTime = 0.0f;
    bool m_IngoreDrag = false;

    bool m_bStartMoveBall = false;

    bool m_bHasFail = false;
    bool m_bHasRelease = false;
    public override void ReInitOsuOp(bool HasGuide, float foffset)
    {
        base.ReInitOsuOp(HasGuide, foffset);
        m_Ring.OnReset();
        m_OffsetTime = foffset;
        // Shifts Factor back by the spread duration, giving the spread animation that much time
        // before the Factor-based checks in OnUpdate.
        Factor -= m_SpreadTime;
        gameObject.SetActive(true);
        m_bPress = false;
        m_bStartMoveBall = false;
        m_EffectPoint.SetActive(false);
        m_EffectLastPoint.SetActive(false);
        m_EffectTail.SetActive(false);
        m_PlayRing = false;
        m_bHasRelease = false;
        PlayBeginAni();
    }

    public override void OnUpdate()
    {
        if (m_InBeginAni)
        {
            SpreadBall(m_SpreadSpeed * Time.deltaTime);
        }

        if (Factor >= m_OffsetTime)
        {
            if(!m_PlayRing)
            {
                m_Ring.Play(Factor);
                m_PlayRing = true;
            }

            // Timeout: with no press by Duration, the ball is started anyway so the slider plays
            // out, and the operator is failed at once.
            if(Factor >= Duration && !m_bPress &&!IsEnd)
            {
                SetDir();
                m_bStartMoveBall = true;
                FailAndGray();
            }
            if (HasGuide)
            {
                if (!BeginGuide && Factor >= GuideBeginTime)
                {
                    BeginGuide = true;
                    if (m_Guide != null)
                    {
                        m_Guide.BeginGuide();
                    }
                }
            }

            if (m_bHasFail 
                 && m_LinkPointQueue.Count==0)
            {
                m_MatchAni.ReleaseOperator(gameObject);
                gameObject.SetActive(false);
            }
        }

        // Movement continues after IsEnd, so a failed slider still animates to its end; MoveBall
        // skips only scoring and sampling then.
        if (m_bStartMoveBall)
        {
            MoveBall(m_MoveSpeed * Time.deltaTime);
        }
    }

    /// <summary>
    /// Builds the slider from the points in vec. Each point gets a link point and a link stretched
    /// from the previous point, and the segment lengths are summed into addLen. The speeds come
    /// from that total: 450 units with spreadTime 1 gives a spread speed of 500 per second, and
    /// moveTime 1.5 gives a move speed of 300.
    /// </summary>
    public void PrepareGameObject(List<Vector2> vec, float uiRootScale, float moveTime, float spreadTime)
    {
        m_UIRootScale = uiRootScale;
        m_RootScale = GlobalFunc.GetRootScale(gameObject);
        m_SpreadTime = spreadTime;

        int nCount = vec.Count;
        if (nCount == 0)
        {
            Debug.LogError("COsuBrokenSliderMono can not less one note");
            return;
        }

        if (CSuperOsuMatch.sAvaiableRect.width == 0 || CSuperOsuMatch.sAvaiableRect.height == 0)
        {
            Debug.LogError("CSuperOsuMatch.sAvaiableRect.width or CSuperOsuMatch.sAvaiableRect.height is zero!");
            return;
        }

        Vector3 preVec = Vector3.zero;
        Vector3 curScale = Vector3.zero;
        Vector3 curVec = Vector3.zero;

        Transform preLinkPointTrans = m_TouchGo.transform;

        float addLen = 0.0f;

        for (int i = 0; i < nCount; ++i)
        {
            GameObject go = null;
            if (i == nCount - 1)
            {
                go = m_Tail;
            }
            else
            {
                go = Instantiate(m_LinkPointPrefab, m_LinkPointPrefab.transform.position, m_LinkPointPrefab.transform.rotation) as GameObject;
                GlobalFunc.SetLayer(go, GameLayer.UI, true, GameLayer.NONE);
                go.transform.parent = transform;
            }
            go.transform.localPosition = GetReseptPos(vec[i], m_RootScale);
            m_LinkPointQueue.Enqueue(go);

            m_SpreadLinkPointQueue.Enqueue(go);

            OsuLink spreadLink = new OsuLink();
            curVec = GetReseptPos(vec[i], m_RootScale);
            float dis = Vector3.Distance(curVec, preVec);
            GameObject linkObj = Instantiate(m_LinkPrefab, m_LinkPrefab.transform.position, m_LinkPrefab.transform.rotation) as GameObject;
            GlobalFunc.SetLayer(linkObj, GameLayer.UI, true, GameLayer.NONE);
            linkObj.transform.parent = transform;
            curScale = linkObj.transform.localScale;
            // The extra m_AddLinkLength lets the link later shrink by exactly dis before it hits
            // its floor.
            curScale.x = (dis + m_AddLinkLength);
            linkObj.transform.localScale = curScale;
            linkObj.transform.localPosition = curVec;
            Vector3 vecDir = new Vector3(curVec.x - preVec.x, curVec.y - preVec.y, 0);
            linkObj.transform.localRotation = Quaternion.FromToRotation(Vector3.right, vecDir);
            Vector3 curEular = linkObj.transform.localEulerAngles;
            // A rotation reported about Y is moved onto Z, so the link turns only within the XY
            // plane.
            if (curEular.y != 0)
            {
                curEular.z = curEular.y;
                curEular.y = 0;
            }
            linkObj.transform.localEulerAngles = curEular;

            spreadLink.m_Length = curScale.x;
            spreadLink.m_Pos = curVec;
            spreadLink.m_Trans = linkObj.transform;

            spreadLink.m_PrePoint = preLinkPointTrans;
            spreadLink.m_NextPoint = go.transform;
            preVec = curVec;

            m_LinkQueue.Enqueue(linkObj);
            m_SpreadLinkQueue.Enqueue(spreadLink);

            preLinkPointTrans = go.transform;

            addLen += dis;
        }

        // Each link grows by exactly its dis, so the total growth equals addLen; dividing by 90%
        // of spreadTime lets the spread finish inside the spread window.
        m_SpreadSpeed = addLen / (spreadTime * 0.9f);
        m_MoveSpeed = addLen / moveTime;
    }

    /// <summary>
    /// Maps a point to local space by scaling x by 800 and y by 480 over the rect size times the
    /// root scale. For example, width 400 and rootScale.x 1 turn x = 100 into 200. It returns zero
    /// when the rect has no area.
    /// </summary>
    Vector3 GetReseptPos(Vector2 pos, Vector3 rootScale)
    {
        Vector3 ret = Vector3.zero;
        if (CSuperOsuMatch.sAvaiableRect.width != 0 && CSuperOsuMatch.sAvaiableRect.height != 0)
        {
            ret.x = pos.x * (800f / (CSuperOsuMatch.sAvaiableRect.width * rootScale.x));
            ret.y = pos.y * (480f / (CSuperOsuMatch.sAvaiableRect.height * rootScale.y));
        }

        return ret;
    }

    void PlayBeginAni()
    {
        // Resets every link to its short length and hides all links and points, so the spread
        // reveals them one at a time.
        foreach(var curLink in m_SpreadLinkQueue)
        {
            curLink.Init(m_AddLinkLength);
            curLink.m_Trans.gameObject.SetActive(false);
        }
        foreach(var curLinkPoint in m_SpreadLinkPointQueue)
        {
            curLinkPoint.SetActive(false);
        }
        m_InBeginAni = true;
        // Peek throws on an empty queue, so PrepareGameObject must have run before ReInitOsuOp.
        m_CurSpreadLink = m_SpreadLinkQueue.Peek();
        m_CurSpreadLink.m_Trans.gameObject.SetActive(true);
    }

    void SpreadBall(float delta)
    {
        if(m_SpreadLinkQueue.Count == 0)
        {
            return;
        }
        
        m_CurLinkScale = m_CurSpreadLink.m_Trans.localScale;
        m_CurLinkScale.x += delta;
        // Clamping to m_Length lets the Approximately check below match once the link is full.
        m_CurLinkScale.x = Mathf.Clamp(m_CurLinkScale.x, m_AddLinkLength, m_CurSpreadLink.m_Length);
        m_CurSpreadLink.m_Trans.localScale = m_CurLinkScale;

        // Slides the link from its start point toward its end point in step with its growth ratio.
        m_CurSpreadLink.m_Trans.localPosition = Vector3.Lerp(m_CurSpreadLink.m_PrePoint.localPosition, m_CurSpreadLink.m_NextPoint.localPosition, m_CurLinkScale.x / m_CurSpreadLink.m_Length);

        if(Mathf.Approximately(m_CurLinkScale.x, m_CurSpreadLink.m_Length))
        {
            m_SpreadLinkQueue.Dequeue();

            GameObject pointGO = m_SpreadLinkPointQueue.Dequeue();
            pointGO.SetActive(true);
            pointGO = null;

            if(m_SpreadLinkQueue.Count == 0)
            {
                m_InBeginAni = false;
            }
            else
            {
                m_CurSpreadLink = m_SpreadLinkQueue.Peek();
                m_CurSpreadLink.m_Trans.gameObject.SetActive(true);
            }
        }
    }

    void SetDir()
    {
        if(m_LinkQueue.Count == 0)
        {
            return;
        }

        m_CurLink = m_LinkQueue.Peek().transform;
        m_CurLinkPoint = m_LinkPointQueue.Peek().transform;

        // Unit direction of travel from the last reached point to the current target point.
        m_CurDir = m_CurLinkPoint.localPosition - m_PreLinkPointPos;
        m_CurDir = m_CurDir.normalized;

        m_MoveRound++;
        // Each segment is scored on its own samples, and a drag during it must set m_HasDrag
        // again, or it ranks Miss.
        m_DragDistanceList.Clear();
        m_HasDrag = false;
    }

    #region --Event--
    public void OnPress(bool isPress)
    {
        // Presses are ignored until the spread animation has finished.
        if (m_InBeginAni)
        {
            return;
        }
        if (!IsEnd)
        {
            if (isPress)
            {
                SetDir();
                m_bPress = true;
                m_bStartMoveBall = true;
                m_EffectTail.SetActive(true);
                m_Ring.gameObject.SetActive(false);
                // Half the first segment's length divided by the move speed is the time the ball
                // needs to cover that half. Drag samples in that span are skipped, but only while
                // m_MoveRound is 1. For example, 200 units at 400 per second skips samples until
                // 0.25 past the press Factor.
                float dis = Vector3.Distance(m_CurLinkPoint.localPosition, m_PreLinkPointPos);
                dis = dis * 0.5f;
                m_IngoreDragTime = Factor + dis / m_MoveSpeed;         
            }
            else
            {
                if (m_bStartMoveBall)
                {
                    // After a release the ball keeps moving, but MoveBall records no more samples.
                    m_bHasRelease = true;
                }
            }
        }
    }

    public void OnDrag(Vector2 delta)
    {
        if (!IsEnd)
        {
            OnDragBall(delta);
        }
    }
    #endregion

    void MoveBall(float delta)
    {
        if (m_LinkQueue.Count == 0)
        {
            return;
        }

        // Shrinks the link by delta while the head moves along m_CurDir, so the visible link
        // tracks the remaining distance.
        m_CurLinkScale = m_CurLink.localScale;
        m_CurLinkScale.x -= delta;
        m_CurLinkScale.x = Mathf.Clamp(m_CurLinkScale.x, m_AddLinkLength, float.MaxValue);
        m_CurLink.localScale = m_CurLinkScale;
        m_Head.Translate(m_CurDir * delta / m_RootScale.x, Space.World);


        if (!IsEnd)
        {
            m_IngoreDrag = false;
            // Gap between the player's touch marker and the ball head, sampled each frame for
            // ranking.
            m_Distance = Vector3.Distance(m_TouchGo.localPosition, m_Head.localPosition);
            if (1.0f == m_MoveRound)
            {
                if (Factor <= m_IngoreDragTime)
                {
                    m_IngoreDrag = true;
                }
            }

            if (!m_IngoreDrag&&!m_bHasRelease)
            {
                m_DragDistanceList.Add(m_Distance);
            }
        }

        if(Mathf.Approximately(m_CurLinkScale.x, m_AddLinkLength))
        {
            if (!IsEnd)
            {
                // Runs while m_LinkQueue still holds the finished link, so OnCalcResult sees a
                // count of 1 on the final segment.
                OnCalcResult();
            }
            m_CurLink.gameObject.SetActive(false);
            m_PreLinkPointPos = m_CurLinkPoint.localPosition;

            m_LinkQueue.Dequeue();
            GameObject curPoint = m_LinkPointQueue.Dequeue();
            curPoint.SetActive(false);
            curPoint = null;
            SetDir();
        } 

        // After the final segment the head and touch marker are hidden and movement stops.
        if(m_LinkQueue.Count == 0 )
        {
            m_Head.gameObject.SetActive(false);
            m_TouchGo.gameObject.SetActive(false);
            m_bStartMoveBall = false;
        }
    }

    void OnCalcResult()
    {
        BeatResultRank rank = CalcSliderRank();
        if (m_MatchAni != null)
        {
            if (rank != BeatResultRank.Miss)
            {
                m_EffectLastPoint.SetActive(false);
                // Turning the effect off before on restarts it at the newly reached point.
                m_EffectLastPoint.SetActive(true);
                m_EffectPoint.SetActive(false);
                m_Ring.gameObject.SetActive(false);
                m_EffectLastPoint.transform.localPosition = m_CurLinkPoint.localPosition;
                // The last argument is true when the finished segment is the final one.
                m_MatchAni.OnOperatorEnd(m_CurLink.gameObject, Operator, rank, m_LinkQueue.Count == 1);
            }
            else
            {
                FailAndGray();
            }
        }
    }

    void OnDragBall(Vector2 delta)
    {
        m_HasDrag = true;
        m_TouchGoPos = m_TouchGo.localPosition;
        m_TouchGoPos.x += delta.x * m_UIRootScale;
        m_TouchGoPos.y += delta.y * m_UIRootScale;
        m_TouchGo.localPosition = m_TouchGoPos;
    }

    /// <summary>
    /// Averages the samples and divides by 80: below 1 is Perfect, below 1.3 Cool, below 1.6 Good,
    /// below 2 Bad, otherwise Miss. For example, an average gap of 100 gives 1.25, which is Cool.
    /// With no drag in the segment the result is Miss; with a drag but no samples the average is
    /// NaN, which fails every comparison and also gives Miss.
    /// </summary>
    BeatResultRank CalcSliderRank()
    {
        BeatResultRank rank = BeatResultRank.Miss;
        float tmpDis = 0.0f;
        if (m_HasDrag)
        {
            for (int i = 0; i != m_DragDistanceList.Count; ++i)
            {
                tmpDis += m_DragDistanceList[i];
            }
            m_Distance = tmpDis / m_DragDistanceList.Count;

            float diff = m_Distance / 80;
            if (diff < 1.0f)
            {
                rank = BeatResultRank.Perfect;
            }
            else if (diff < 1.3f)
            {
                rank = BeatResultRank.Cool;
            }
            else if (diff < 1.6f)
            {
                rank = BeatResultRank.Good;
            }
            else if (diff < 2.0f)
            {
                rank = BeatResultRank.Bad;
            }
        }
                    

        return rank;
    }

    void FailAndGray()
    {
        // IsEnd makes this run once, so the Miss is reported only once.
        if (IsEnd)
        {
            return;
        }
        IsEnd = true;
        if (m_MatchAni != null)
        {
            m_MatchAni.OnOperatorEnd(gameObject, Operator, BeatResultRank.Miss, true);
        }
        // Remaining points and links switch to their alternate sprites; the ones already passed
        // were hidden in MoveBall.
        foreach(GameObject go in m_LinkPointQueue)
        {
            UISprite sprite = go.GetComponent<UISprite>();
            if (sprite != null)
            {
                sprite.spriteName = "ltap_3_a";
            }
        }
        foreach (GameObject go in m_LinkQueue)
        {
            UISprite sprite = go.GetComponent<UISprite>();
            if (sprite != null)
            {
                sprite.spriteName = "ltap_4_a";
            }
        }
        m_SpriteHead.spriteName = "ltap_a";
        m_SpriteTail.spriteName = "ltap_2_a";
        m_TouchGo.gameObject.SetActive(false);
        m_BallEffect.SetActive(false);
        m_Ring.gameObject.SetActive(false);
    }
}

/*
 * Drives the super osu mode's note layer from timeline elements and from callbacks made by each
 * note's component. OnOperator takes an idle or new object for the operator's type, lets the
 * operator initialise it, and starts the note by however late the element fired. OnOperatorEnd
 * records each rank in CSuperOsuResult and passes the mark and combo to the match. ReleaseOperator
 * parks the object in its type's pool and, on the key ball, EndRound reports the round and opens
 * the next. The result must be opened by OnMatchPrepare before the first note.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The super osu mode's notes: each operator of the stage is shown one ring time before its beat, rated
/// when it ends (CSuperOsuResult), and reported beat by beat; the round's key ball ends the round and
/// reports it.
/// </summary>
public class CSuperOsuAnimation : MonoBehaviour
{
    [SerializeField]
    private CSuperOsuMatch m_Match = null;
    [SerializeField]
    private GameObject m_OperatorParent = null;
    [SerializeField]
    private GameObject m_ClickPreb = null;
    [SerializeField]
    private GameObject m_ShortSlidePreb = null;
    [SerializeField]
    private GameObject m_LongPressPreb = null;
    [SerializeField]
    private GameObject m_BrokenSlidePreb = null;
    /// <summary>
    /// Effects by rank. Only the first entry whose ResultRank equals the incoming rank is played.
    /// </summary>
    [SerializeField]
    private CSuperOsuRankFx[] m_RankFx = new CSuperOsuRankFx[5];
    [SerializeField]
    private CSuperOsuRoundInfo m_RoundInfo = null;
    [SerializeField]
    private UILabel m_RoundCountLabel = null;
    [SerializeField]
    private UILabel m_ComboLabel = null;
    [SerializeField]
    private Animation m_RoundReadyAni = null;
    [SerializeField]
    private Animation m_RoundGoAni = null;
    // By dancer position.
    [SerializeField]
    private PlayMakerFSM[] m_AllComboFx = new PlayMakerFSM[4];

    /// <summary>
    /// Accumulates ranks. Its latest beat, combo and round values are read right after AddRank and
    /// before StartNewRound.
    /// </summary>
    private CSuperOsuResult mResult = new CSuperOsuResult();
    /// <summary>
    /// Objects waiting for reuse, one queue per operator type. Only ReleaseOperator adds to them.
    /// </summary>
    private Dictionary<ESUPEROSU_OPERATOR_TYPE, Queue<GameObject>> mPool = new Dictionary<ESUPEROSU_OPERATOR_TYPE, Queue<GameObject>>();
    /// <summary>
    /// Countdown end on the match clock. A negative value means none is shown.
    /// </summary>
    private float mRoundCountEnd = -1f;

    void OnMatchPrepare(bool isDancer)
    {
        mResult.InitOsuResult();
        // The result is opened on a round here so that the first rank of the match has a round to
        // count in.
        mResult.StartNewRound();
        m_RoundInfo.Init(m_Match.OsuStageInfo.RoundCount);
        m_RoundCountLabel.gameObject.SetActive(false);
        // Only a dancer sees the notes; for others the parent stays inactive.
        m_OperatorParent.SetActive(isDancer);
    }

    void Update()
    {
        if (mRoundCountEnd >= 0f)
        {
            // Example: with 0.4 left the label shows 1. At 0 or below the label hides and the end
            // is reset to -1.
            float left = mRoundCountEnd - m_Match.CurrentTime;
            if (left <= 0f)
            {
                mRoundCountEnd = -1f;
                m_RoundCountLabel.gameObject.SetActive(false);
            }
            else
            {
                m_RoundCountLabel.text = Mathf.CeilToInt(left).ToString();
            }
        }
    }

    void OnStartCountDown(TimeLineElement tle)
    {
        MatchCountDown countDown = (MatchCountDown)tle.GetParamByIndex(0);
        // Any value but Ready plays the Go animation.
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
        // Covers dancer positions 0 to 3 and skips empty seats.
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
    /// Shows an operator; one that comes late starts part-way through its ring.
    /// </summary>
    void OnOperator(TimeLineElement tle)
    {
        CSuperOsuOperator op = tle.GetParamByIndex(0) as CSuperOsuOperator;
        if (op == null)
        {
            return;
        }
        GameObject go = ObtainOperator(op.OpType);
        // No object when the type has no prefab, so the operator is skipped.
        if (go == null)
        {
            return;
        }
        CSuperOsuOpBaseMono mono = go.GetComponent<CSuperOsuOpBaseMono>();
        mono.m_MatchAni = this;
        mono.Operator = op;
        // Here InitGameObject comes first, and the broken slider then lays itself out using the x
        // component of GlobalFunc.GetRootScale for the object.
        op.InitGameObject(go);
        CSuperOsuOperatorBrokenSlider broken = op as CSuperOsuOperatorBrokenSlider;
        if (broken != null)
        {
            broken.PrepareGameObject(go, GlobalFunc.GetRootScale(go).x);
        }
        go.SetActive(true);
        // Example: an element at 20.0 handled at clock 20.1 starts the note 0.1 in. If the clock
        // is behind the element, the start is 0.
        mono.ReInitOsuOp(m_Match.HasGuide, Mathf.Max(0f, m_Match.CurrentTime - tle.m_Time));
    }

    private GameObject ObtainOperator(ESUPEROSU_OPERATOR_TYPE type)
    {
        Queue<GameObject> pool = null;
        if (mPool.TryGetValue(type, out pool) && pool.Count > 0)
        {
            // An object from the pool is already inactive, parented and carrying its component.
            return pool.Dequeue();
        }

        GameObject prefab = null;
        System.Type monoType = null;
        switch (type)
        {
            case ESUPEROSU_OPERATOR_TYPE.CLICK: prefab = m_ClickPreb; monoType = typeof(CSuperOsuClickMono); break;
            case ESUPEROSU_OPERATOR_TYPE.SHORTSLIDE: prefab = m_ShortSlidePreb; monoType = typeof(CSuperOsuShortSliderMono); break;
            case ESUPEROSU_OPERATOR_TYPE.LONGPRESS: prefab = m_LongPressPreb; monoType = typeof(CSuperOsuLongPressMono); break;
            case ESUPEROSU_OPERATOR_TYPE.BROKENSLIDE: prefab = m_BrokenSlidePreb; monoType = typeof(CSuperOsuBrokenSliderMono); break;
        }
        if (prefab == null)
        {
            return null;
        }

        GameObject go = (GameObject)Instantiate(prefab);
        go.name = type.ToString();
        go.transform.parent = m_OperatorParent.transform;
        go.transform.localScale = Vector3.one;
        // Only adds the type's component when the prefab lacks it.
        if (go.GetComponent(monoType) == null)
        {
            go.AddComponent(monoType);
        }
        // Handed back inactive so that OnOperator can set it up before it shows.
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// An operator (or a broken slider's segment) ended with a rank: the beat is rated and reported,
    /// its rank shown where it was.
    /// </summary>
    public void OnOperatorEnd(GameObject go, CSuperOsuOperator op, BeatResultRank rank, bool bLast)
    {
        // Ranks are added before they are reported, so the mark and combo sent to the match
        // already count this beat.
        mResult.AddRank(rank);
        m_Match.HandleBeatMark(op.Round, mResult.LatestBeatMark.Value, mResult.ComboCount.Value);
        if (rank == BeatResultRank.Miss)
        {
            // A Miss also upsets the pet.
            m_Match.PlayPetUpsetEmotion();
        }
        if (m_ComboLabel != null)
        {
            m_ComboLabel.text = mResult.ComboCount.Value.ToString();
        }

        foreach (CSuperOsuRankFx fx in m_RankFx)
        {
            // The rank effect is moved to the note's position and stopped by a coroutine after its
            // Duration.
            if (fx != null && fx.ResultRank == rank)
            {
                fx.PlayInPostion(go.transform.position);
                StartCoroutine(StopRankFx(fx));
                break;
            }
        }
        // Every component on this object or its children with an OnBeatResult handler receives the
        // rank.
        gameObject.BroadcastMessage("OnBeatResult", rank, SendMessageOptions.DontRequireReceiver);
    }

    private IEnumerator StopRankFx(CSuperOsuRankFx fx)
    {
        yield return new WaitForSeconds(fx.Duration);
        fx.Stop();
    }

    /// <summary>
    /// The operator is done with; the round's key ball closes the round.
    /// </summary>
    public void ReleaseOperator(GameObject go)
    {
        CSuperOsuOpBaseMono mono = go.GetComponent<CSuperOsuOpBaseMono>();
        // A second release finds Operator already cleared, so the object is hidden but neither
        // queued again nor able to end the round twice.
        CSuperOsuOperator op = (mono != null) ? mono.Operator : null;
        go.SetActive(false);
        if (op != null)
        {
            Queue<GameObject> pool = null;
            if (!mPool.TryGetValue(op.OpType, out pool))
            {
                pool = new Queue<GameObject>();
                mPool.Add(op.OpType, pool);
            }
            // The Contains check keeps one queue entry per object.
            if (!pool.Contains(go))
            {
                pool.Enqueue(go);
            }
            mono.Operator = null;
            // The round ends on the key ball's release, taking the latest beat rank as the key
            // rank, so OnOperatorEnd must already have run for it.
            if (op.IsKeyBall)
            {
                EndRound(op.Round);
            }
        }
    }

    private void EndRound(int round)
    {
        int keyRank = mResult.LatestBeatRank.Value;
        m_Match.HandleRoundMark(round, mResult.LatestRoundMark.Value, keyRank, mResult.LatestRoundRank);
        // Counts an all combo only when the round had operators and all were in the combo, e.g. 5
        // of 5. The effect is played for the local player's seat.
        if (mResult.LatestRoundOperatorCount.Value > 0 && mResult.LatestRoundComboCount.Value == mResult.LatestRoundOperatorCount.Value)
        {
            mResult.AllComboCombo.Value += 1;
            if (RoomData.Me != null)
            {
                PlayAllCombo(RoomData.Me.RolePos);
            }
        }
        // Fresh round counters after the round is reported.
        mResult.StartNewRound();
    }

    public void PlayAllCombo(int pos)
    {
        // Out-of-range or empty seats do nothing.
        if (pos >= 0 && pos < m_AllComboFx.Length && m_AllComboFx[pos] != null)
        {
            m_AllComboFx[pos].SendEvent("effectin");
        }
    }

    /// <summary>
    /// The next round's countdown: fDruation seconds to round nRound + 1.
    /// </summary>
    void OnOsuRoundBeginCount(TimeLineElement tle)
    {
        float fDuration = (float)tle.GetParamByIndex(0);
        int round = (int)tle.GetParamByIndex(1);
        // The end comes from the element's time plus the duration, so a delayed call does not
        // lengthen the countdown.
        mRoundCountEnd = tle.m_Time + fDuration;
        m_RoundCountLabel.gameObject.SetActive(true);
        // Shows the round after the one in the element.
        m_RoundInfo.ShowRoundInfo(round + 1);
    }

    void OnOsuRoundBegin(TimeLineElement tle)
    {
        m_RoundInfo.HideRoundInfo();
    }

    void OnShowTimeBegin(TimeLineElement tle)
    {
        // Stops every rank effect as the show time starts.
        foreach (CSuperOsuRankFx fx in m_RankFx)
        {
            if (fx != null)
            {
                fx.Stop();
            }
        }
    }
}

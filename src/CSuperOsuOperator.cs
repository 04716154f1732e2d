/*
 * Models the operators of a super osu chart. CSuperOsuStageInfo creates one subclass per note kind
 * and fills in its chart position, begin time, round and index; CSuperOsuMatch then schedules it.
 * InitGameObject maps the chart position into CSuperOsuMatch.sAvaiableRect, and subclasses also
 * set up their own component. The broken slider keeps its object and hands its points to
 * CSuperOsuBrokenSliderMono.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum ESUPEROSU_OPERATOR_TYPE
{
    CLICK,
    SHORTSLIDE,
    ROUNDTAG,
    LONGPRESS,
    BROKENSLIDE,
}

/// <summary>
/// Round starts at 1 and Index at 0; CSuperOsuStageInfo.AddOperator overwrites both as it reads
/// each note.
/// </summary>
public class CSuperOsuOperator
{
    private ESUPEROSU_OPERATOR_TYPE m_OpType;
    private bool m_IsKeyBall = false;
    private Vector2 m_Position;
    private float m_BeginTime;
    private int m_nIndex;
    private int m_Round = 1;
    public CSuperOsuOperator(ESUPEROSU_OPERATOR_TYPE type)
    {
        m_OpType = type;
    }

    public ESUPEROSU_OPERATOR_TYPE OpType
    {
        get { return m_OpType; }
    }
    public Vector2 Position
    {
        get { return m_Position; }
        set { m_Position = value; }
    }
    public float BeginTime
    {
        get { return m_BeginTime; }
        set { m_BeginTime = value; }
    }
    public int Index
    {
        get { return m_nIndex; }
        set { m_nIndex = value; }
    }
    public bool IsKeyBall
    {
        get { return m_IsKeyBall; }
        set { m_IsKeyBall = value; }
    }
    public int Round
    {
        get { return m_Round; }
        set { m_Round = value; }
    }

    /// <summary>
    /// Maps chart coordinates into the available rect, with y subtracted from the rect's top edge.
    /// Example: Position (256,192) with rect x -2, y 1.5, width 4 and height 3 lands at (0,0). z is
    /// -18 + 0.1 × Index, so each operator in a round gets its own depth.
    /// </summary>
    public virtual void InitGameObject(GameObject go)
    {
        Vector3 v3 = new Vector3(0, 0, -18+m_nIndex*0.1f);
        v3.x = Position.x / CSuperOsuMatch.sXMax * CSuperOsuMatch.sAvaiableRect.width + CSuperOsuMatch.sAvaiableRect.x;
        v3.y = CSuperOsuMatch.sAvaiableRect.y - Position.y / CSuperOsuMatch.sYMax * CSuperOsuMatch.sAvaiableRect.height;
        go.transform.position = v3;
        go.transform.localScale = Vector3.one;
    }
}

public class CSuperOsuOperatorClick : CSuperOsuOperator
{
    public CSuperOsuOperatorClick() : base(ESUPEROSU_OPERATOR_TYPE.CLICK)
    {
    }
}

public class CSuperOsuOperatorShortSlide : CSuperOsuOperator
{
    private SUPEROSU_DIRECTION m_Dir;

    public CSuperOsuOperatorShortSlide() : base(ESUPEROSU_OPERATOR_TYPE.SHORTSLIDE)
    {
    }
    public SUPEROSU_DIRECTION Direction 
    {
        get { return m_Dir; }
        set { m_Dir = value; }
    }

    /// <summary>
    /// Requires a CSuperOsuShortSliderMono on the object. The arrow's z angle is 90 - 45 ×
    /// Direction, so direction value 0 gives 90 degrees and each step subtracts 45.
    /// </summary>
    public override void InitGameObject(GameObject go)
    {
        base.InitGameObject(go);

        CSuperOsuShortSliderMono slider = go.GetComponent<CSuperOsuShortSliderMono>();
        Quaternion quat = slider.ArrownObj.transform.rotation;
        Vector3 vector = Vector3.one;
        vector.z = 90-(int)Direction*45;
        quat.eulerAngles = vector;
        slider.ArrownObj.transform.rotation = quat;
    }
}

public class CSuperOsuOperatorRoundTag : CSuperOsuOperator
{
    /// <summary>
    /// Seconds between the tag's start and the end time in its chart line. CSuperOsuMatch places
    /// the next round's countdown from BeginTime + m_Duration.
    /// </summary>
    public float m_Duration = 0;
    public int m_nRound = 0;
    /// <summary>
    /// True when this round number appears in the chart's show-time list.
    /// </summary>
    public bool m_bShowTime = false;
    public CSuperOsuOperatorRoundTag() : base(ESUPEROSU_OPERATOR_TYPE.ROUNDTAG)
    {
    }
}

public class CSuperOsuOperatorLongPress : CSuperOsuOperator
{
    private float m_fIntervalTime;
    private float m_fCountDownTime;

    public CSuperOsuOperatorLongPress() : base(ESUPEROSU_OPERATOR_TYPE.LONGPRESS)
    {

    }
    public float IntervalTime
    {
        get { return m_fIntervalTime; }
        set { m_fIntervalTime = value; }
    }
    public float CountDownTime
    {
        get { return m_fCountDownTime; }
        set { m_fCountDownTime = value; }
    }

    /// <summary>
    /// Requires a CSuperOsuLongPressMono on the object, which receives the countdown time.
    /// </summary>
    public override void InitGameObject(GameObject go)
    {
        base.InitGameObject(go);

        CSuperOsuLongPressMono longpress = go.GetComponent<CSuperOsuLongPressMono>();
        longpress.CountDownTime = CountDownTime;
    }
}

public class CSuperOsuOperatorBrokenSlider : CSuperOsuOperator
{
    private GameObject m_go;
    private float m_Length;
    private float m_MoveTime;
    private float m_SpreadTime;
    List<Vector2> m_noteList = new List<Vector2>();

    public CSuperOsuOperatorBrokenSlider()
        : base(ESUPEROSU_OPERATOR_TYPE.BROKENSLIDE)
    {

    }
    public float Length
    {
        get { return m_Length; }
        set { m_Length = value; }
    }
    public float MoveTime
    {
        get { return m_MoveTime; }
        set { m_MoveTime = value; }
    }
    public float SpreadTime
    {
        get { return m_SpreadTime; }
        set { m_SpreadTime = value; }
    }

    public GameObject gameObject
    {
        get { return m_go; }
        set { m_go = value; }
    }

    /// <summary>
    /// Points are kept in insertion order, and an exact repeat of an earlier x and y is dropped.
    /// </summary>
    public void AddNote(Vector2 v)
    {
        if (ExistNote(v) == false)
        {
            m_noteList.Add(v);
        }
    }
    private bool ExistNote(Vector2 v)
    {
        for (int i = 0; i < m_noteList.Count; ++i)
        {
            if (m_noteList[i].x == v.x)
            {
                if (m_noteList[i].y == v.y)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Keeps the object, lets its CSuperOsuBrokenSliderMono lay out the points with the given
    /// scale, move time and spread time, then hides it. Without that component only an error is
    /// logged, and the object is stored but stays active.
    /// </summary>
    public void PrepareGameObject(GameObject go, float uiRootScale)
    {
        m_go = go;

        CSuperOsuBrokenSliderMono brokenSlider = go.GetComponent<CSuperOsuBrokenSliderMono>();
        if (null != brokenSlider)
        {
            brokenSlider.PrepareGameObject(m_noteList, uiRootScale, m_MoveTime, m_SpreadTime);
            m_go.SetActive(false);
        }
        else
        {
            Debug.LogError("CSuperOsuOperatorBrokenSlider PrepareGameObject Failed, Component CSuperOsuBrokenSliderMono is loss!");
        }
    }
}

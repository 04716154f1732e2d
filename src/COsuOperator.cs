/*
 * Describes chart entries: the base class holds type, position in the 512×384 chart space, begin
 * time, index, round and key-ball flag. Subclasses add a direction, a press length or round-tag
 * timing. InitGameObject maps an entry onto COsuMatch.sAvaiableRect, so COsuMatch must set that
 * rect before any entry is placed.
 */
using System;
using UnityEngine;

/// <summary>
/// OSU操作对象抽象类 
/// </summary>
public class COsuOperator
{
    private EOSU_OPERATOR_TYPE m_OpType;
    private Vector2 m_Position;
    private bool m_IsKeyBall;
    private float m_BeginTime;
    private int m_nIndex;
    /// <summary>
    /// Round starts at 1 unless the loader sets it.
    /// </summary>
    private int m_Round = 1;

    public COsuOperator(EOSU_OPERATOR_TYPE type)
    {
        m_OpType = type;
    }

    public EOSU_OPERATOR_TYPE OpType { get { return m_OpType; } }

    public Vector2 Position { get { return m_Position; } set { m_Position = value; } }

    public bool IsKeyBall { get { return m_IsKeyBall; } set { m_IsKeyBall = value; } }

    public int Round { get { return m_Round; } set { m_Round = value; } }

    public float BeginTime { get { return m_BeginTime; } set { m_BeginTime = value; } }

    public int Index { get { return m_nIndex; } set { m_nIndex = value; } }

    public virtual void InitGameObject(GameObject go)
    {
        // Each index gets its own depth: index 5 gives z = -17.5.
        Vector3 nPos = new Vector3(0, 0, -18 + m_nIndex *0.1f);
        // X maps left to right across the rect. The y axis is flipped: chart y = 0 is the rect's
        // top, and 384 is top minus height. For example, (256, 192) lands at the rect's centre.
        nPos.x = Position.x / 512.0f * COsuMatch.sAvaiableRect.width + COsuMatch.sAvaiableRect.x;
        nPos.y = COsuMatch.sAvaiableRect.y - Position.y / 384.0f * COsuMatch.sAvaiableRect.height;
        go.transform.position = nPos;
        go.transform.localScale = Vector3.one;
    }
}

/// <summary>
/// 点击操作，主要动画放在embed对象里
/// </summary>
public class COsuOperatorClick : COsuOperator
{
    public COsuOperatorClick()
        : base(EOSU_OPERATOR_TYPE.EOSU_OPERATOR_TYPE_CLICK)
    {
    }
}

//短滑动
public class COsuOperatorShortSlide : COsuOperator
{
    /// <summary>
    /// Direction steps are 45° each; the rotation below turns the arrow by that step.
    /// </summary>
    private OUS_DIRECTION m_Dir;

    public COsuOperatorShortSlide()
        : base(EOSU_OPERATOR_TYPE.EOSU_OPERATOR_TYPE_SHORTSLIDE)
    {
    }

    public OUS_DIRECTION Direction { get { return m_Dir; } set { m_Dir = value; } }

    public override void InitGameObject(GameObject go)
    {
        base.InitGameObject(go);

        //旋转箭头
        COsuShortSliderMono mono = go.GetComponent<COsuShortSliderMono>();
        Quaternion rotation = mono.ArrownObj.transform.rotation;
        
        Vector3 rota = Vector3.one;
        // Each direction step turns the arrow 45° clockwise from 90°: direction 0 gives 90°, and 2
        // gives 0°.
        rota.z = 90 - (int)Direction * 45;
        rotation.eulerAngles = rota;
        mono.ArrownObj.transform.rotation = rotation;
    }
}

//按压
public class COsuOperatorPressOn : COsuOperator
{
    private OUS_DIRECTION m_Dir;
    private int m_Time;
    private float m_fIntervalTime;

    public COsuOperatorPressOn()
        : base(EOSU_OPERATOR_TYPE.EOSU_OPERATOR_TYPE_PRESSON)
    {
    }

    public OUS_DIRECTION Direction { get { return m_Dir; } set { m_Dir = value; } }

    public int time { get { return m_Time; } set { m_Time = value; } }

    public float IntervalTime { get { return m_fIntervalTime; } set { m_fIntervalTime = value; } }

    public override void InitGameObject(GameObject go)
    {
        base.InitGameObject(go);

        //旋转箭头
        Quaternion rotation = go.transform.rotation;
        Vector3 rota = Vector3.one;
        rota.z = 90 - (int)Direction * 45;
        rotation.eulerAngles = rota;
        go.transform.rotation = rotation;

        COsuPressOnMono mono = go.GetComponent<COsuPressOnMono>();
        // The press lasts time ticks of IntervalTime, plus 0.01 s: 4 ticks of 0.25 give 1.01. The
        // bar length grows by MinLength per tick.
        mono.PressTime = time * IntervalTime + 0.01f;
        mono.RankInterval = IntervalTime;
        mono.Length = COsuPressOnMono.MinLength * time;
    }
}

//轮标示
public class COsuOperatorRoundTag : COsuOperator
{
    /// <summary>
    /// COsuMatch uses BeginTime + m_Duration as the round end and places the round count and
    /// show-time end 4.5 s before it.
    /// </summary>
    public float m_Duration = 0.0f;
    public int m_nRound = 0;
    /// <summary>
    /// When set, COsuMatch opens a show-time window for this round.
    /// </summary>
    public bool m_bShowTime;

    public COsuOperatorRoundTag()
        : base(EOSU_OPERATOR_TYPE.EOSU_OPERATOR_TYPE_ROUNDTAG)
    { }
}

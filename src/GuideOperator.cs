using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One note of a guide round, played as a classic note is (see TranditionalOperator).
/// </summary>
public abstract class GuideOperator
{
    public int OpStep = 0;
    public bool HasGuide = false;

    public GuideAnimation Ani = null;
    public GuideSound Sound = null;

    protected List<GuideElement> m_Elements = new List<GuideElement>();
    protected bool m_bEnable = false;
    protected bool m_bFinish = false;

    public bool IsFinish
    {
        get { return m_bFinish; }
    }

    public virtual void Prepare()
    {
        for (int i = 0; i < m_Elements.Count; ++i)
        {
            m_Elements[i].ElementIndex = i;
            m_Elements[i].ElementOp = this;
            m_Elements[i].Begin();
        }
    }

    public virtual void Enable()
    {
        m_bEnable = true;
        if (m_Elements.Count > 0)
        {
            m_Elements[0].Enable();
        }
    }

    /// <summary>
    /// The round is closed: each element shows the round's rank where it stands.
    /// </summary>
    public void Finish(BeatResultRank rank)
    {
        bool bSuccess = m_bFinish && rank != BeatResultRank.Miss;
        foreach (GuideElement elem in m_Elements)
        {
            if (elem == null)
            {
                continue;
            }
            Vector3 pos = elem.transform.position;
            if (bSuccess)
            {
                if (Ani != null) Ani.PlayEndSuccess(pos);
            }
            else
            {
                if (Ani != null) Ani.PlayEndFailure(pos);
            }
            elem.End(rank);
        }
        m_Elements.Clear();
        m_bEnable = false;
    }

    public abstract void OnElementPress(GuideElement elem, bool bPress);

    public virtual void OnElementDrag()
    {
    }

    public virtual void OnUpdate()
    {
    }

    protected void PlayHit()
    {
        if (Sound != null) Sound.OnBallHit();
    }

    /// <summary>
    /// This note is done; the animation enables the next one.
    /// </summary>
    protected void StepOver()
    {
        if (m_bFinish)
        {
            return;
        }
        m_bFinish = true;
        m_bEnable = false;
        if (Ani != null) Ani.OpStepOver(OpStep);
    }
}

/// <summary>
/// A single ball: one tap, or two for a double ball.
/// </summary>
public class GuideSingleOp : GuideOperator
{
    private int m_nClickCount = 1;
    private int m_nPressCount = 0;

    public int ClickCount
    {
        set { m_nClickCount = value; }
    }

    public GuideElement OpElement
    {
        get { return m_Elements.Count > 0 ? m_Elements[0] : null; }
        set
        {
            m_Elements.Clear();
            m_Elements.Add(value);
        }
    }

    /// <summary>
    /// Only a press on the enabled ball counts; a ball tapped out of turn stays as it is.
    /// </summary>
    public override void OnElementPress(GuideElement elem, bool bPress)
    {
        if (!bPress || !m_bEnable || m_bFinish || elem != OpElement)
        {
            return;
        }
        ++m_nPressCount;
        PlayHit();
        if (elem.IsComplete || m_nPressCount >= m_nClickCount)
        {
            StepOver();
        }
    }
}

/// <summary>
/// A chain: press its first ball and drag through each of its lines in turn before letting go.
/// Letting go early leaves the chain to be done again from its first ball.
/// </summary>
public class GuideMultiOp : GuideOperator
{
    private bool m_bPressing = false;
    private int m_nLineDone = 0;

    public void AddElement(GuideElement elem)
    {
        if (elem != null)
        {
            m_Elements.Add(elem);
        }
    }

    public override void Prepare()
    {
        base.Prepare();
        GuideBall ball = (m_Elements.Count > 0) ? m_Elements[0] as GuideBall : null;
        if (ball != null)
        {
            ball.BInGroup = true;
        }
    }

    private int LineCount
    {
        get { return m_Elements.Count - 1; }
    }

    public override void OnElementPress(GuideElement elem, bool bPress)
    {
        if (!m_bEnable || m_bFinish || m_Elements.Count == 0)
        {
            return;
        }
        if (bPress)
        {
            if (elem == m_Elements[0])
            {
                m_bPressing = true;
                m_nLineDone = 0;
                PlayHit();
                if (LineCount <= 0)
                {
                    StepOver();
                }
                else
                {
                    m_Elements[1].Enable();
                }
            }
        }
        else if (m_bPressing)
        {
            m_bPressing = false;
            if (m_nLineDone < LineCount)
            {
                for (int i = 1; i < m_Elements.Count; ++i)
                {
                    m_Elements[i].Reset();
                }
                m_nLineDone = 0;
            }
        }
    }

    /// <summary>
    /// Each drag of the held chain takes it across its next line.
    /// </summary>
    public override void OnElementDrag()
    {
        if (!m_bPressing || m_bFinish || m_nLineDone >= LineCount)
        {
            return;
        }
        ++m_nLineDone;
        GuideLine line = m_Elements[m_nLineDone] as GuideLine;
        if (line != null)
        {
            line.Accomplish();
        }
        PlayHit();
        if (m_nLineDone >= LineCount)
        {
            m_bPressing = false;
            StepOver();
        }
        else
        {
            m_Elements[m_nLineDone + 1].Enable();
        }
    }
}

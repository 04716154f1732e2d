using UnityEngine;

/// <summary>
/// A ball or a line of a classic round. Its operator takes its presses and drags.
/// </summary>
public class TranditionalElement : MonoBehaviour
{
    public enum ElemType
    {
        Ball,
        Line,
    }

    public virtual ElemType Type
    {
        get { return ElemType.Ball; }
    }

    private int mElemIndex;
    public int ElementIndex { get { return mElemIndex; } set { mElemIndex = value; } }

    private TranditionalOperator mElemOp;
    public TranditionalOperator ElementOp { get { return mElemOp; } set { mElemOp = value; } }

    public virtual void Begin()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Clears the index and operator, then hides the element.
    /// </summary>
    public virtual void End(BeatResultRank rank)
    {
        mElemIndex = 0;
        mElemOp = null;
        gameObject.SetActive(false);
    }

    public virtual void Enable()
    {
    }

    public virtual bool IsComplete { get { return false; } }

    public virtual void Reset()
    {
    }
}

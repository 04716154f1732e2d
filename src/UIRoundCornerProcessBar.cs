/*
 * Progress bar built from a start cap, a stretched middle sprite and an end cap, laid out along
 * one axis. Init, run from Start, measures the start cap to place the middle sprite and takes the
 * gap to the end cap's placed position as the full length, then applies the serialized value.
 * Setting CurValue clamps it to 0.02..1, scales the middle sprite to that fraction of the full
 * length and moves the end cap to follow.
 */
using UnityEngine;

public class UIRoundCornerProcessBar : MonoBehaviour
{
    public enum Direction
    {
        Horizontal,
        Vertical,
    }

    [SerializeField]
    private Direction   m_Direction;
    [SerializeField]
    private UISprite    m_picBegin;
    [SerializeField]
    private UISprite    m_picTarget;
    [SerializeField]
    private UISprite    m_picEnd;

    [SerializeField]
    private float       m_nValue;

    private float       m_nHeadLen = 0.0f;
    private float       m_nMaxLen  = 0.0f;
	    
	public float CurValue
    {
        get
        {
            return m_nValue;
        }
        set
        {
            m_nValue = SetValue(value);
        }
    }

    /// <summary>
    /// For example, a horizontal bar with start cap width 10 and end cap at x 210 gives head 10 and
    /// max 200. A value of 0.5 scales the middle to 100 and puts the end cap at 10 + 100 - 1 = 109.
    /// Values below 0.02, including 0 and negatives, clamp to 0.02.
    /// </summary>
    private float SetValue(float nValue)
    {
        if (nValue < 0.02f)
        {
            nValue = 0.02f;
        }
        else 
        if (nValue > 1.0f)
        {
            nValue = 1.0f;
        }
        float nCurLen = nValue * m_nMaxLen;

        Vector3 vecCurScale = m_picTarget.transform.localScale;
        float nValueLen = nCurLen;
        switch (m_Direction)
        {
            case Direction.Horizontal:
                vecCurScale = new Vector3(nValueLen, vecCurScale.y, vecCurScale.z);
                break;
            case Direction.Vertical:
                vecCurScale = new Vector3(vecCurScale.x, nValueLen, vecCurScale.z);
                break;
        }
        m_picTarget.transform.localScale = vecCurScale;

        MakeEndPicPos(nValueLen);
        return nValue;
    }

    private void MakeEndPicPos(float nLen)
    {
        switch (m_Direction)
        {
            case Direction.Horizontal:
                m_picEnd.transform.localPosition = new Vector3(m_nHeadLen + nLen - 1.0f, 0.0f, 0.0f);
                break;
            case Direction.Vertical:
                // Vertical bars grow downward: the head sits at negative y, and the end cap moves
                // further down by the length.
                m_picEnd.transform.localPosition = new Vector3(0.0f, m_nHeadLen - nLen + 1.0f, 0.0f);
                break;
        }
    }

    private void Init()
    {
        switch (m_Direction)
        {
            case Direction.Horizontal:
                m_nHeadLen += m_picBegin.transform.localScale.x;
                m_picTarget.transform.localPosition = new Vector3(m_nHeadLen, 0.0f, 0.0f);
                m_nMaxLen = m_picEnd.transform.localPosition.x - m_nHeadLen;
                break;
            case Direction.Vertical:
                // The vertical head is negative, the start cap's height below the origin, hence
                // the Abs when the length is taken.
                m_nHeadLen -= m_picBegin.transform.localScale.y;
                m_picTarget.transform.localPosition = new Vector3(0.0f, m_nHeadLen, 0.0f);
                m_nMaxLen = Mathf.Abs( m_picEnd.transform.localPosition.y - m_nHeadLen);
                break;
        }
        CurValue = m_nValue;
    }

	private void Start () 
    {
        Init();
	}

}

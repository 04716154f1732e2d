using UnityEngine;

/// <summary>
/// One dancer's line on the mark board: name and mark, at its place in the ranking.
/// </summary>
public class CMatchMarkElem : MonoBehaviour
{
    [SerializeField]
    private UILabel m_NameLabel = null;
    [SerializeField]
    private UILabel m_MarkLabel = null;
    [SerializeField]
    private UILabel m_RankLabel = null;

    private uint m_nMark = 0;
    private int m_nPos = 0;
    private int m_nDancerPos = -1;

    public uint Mark
    {
        get { return m_nMark; }
    }

    /// <summary>
    /// Index in the ranking it stands in.
    /// </summary>
    public int Pos
    {
        get { return m_nPos; }
    }

    public int DancerPos
    {
        get { return m_nDancerPos; }
    }

    public void Init(int dancerPos, string roleName)
    {
        m_nDancerPos = dancerPos;
        if (m_NameLabel != null)
        {
            m_NameLabel.text = roleName;
        }
        UpdateMark(0);
        gameObject.SetActive(true);
    }

    public void UpdateMark(uint mark)
    {
        m_nMark = mark;
        if (m_MarkLabel != null)
        {
            m_MarkLabel.text = mark.ToString();
        }
    }

    public void UpdatePos(int pos)
    {
        m_nPos = pos;
        if (m_RankLabel != null)
        {
            m_RankLabel.text = (pos + 1).ToString();
        }
    }
}

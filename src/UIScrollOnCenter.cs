/*
 * Snaps a clipped scroll list to whole-item steps. Each item's UIScrollViewContents calls Regist
 * at Start to grow the item count. MathElememtCount divides the panel's clip height by the grid
 * cell height to get how many items fit, and the rest count as hidden. ScrollLeft, ScrollRight and
 * a released drag pick an index from 0 up to the hidden count, and iTween then animates the scroll
 * bar there through AnimationUpdate.
 */
using UnityEngine;
using System.Collections;

public class UIScrollOnCenter : MonoBehaviour
{
    [SerializeField]
    private UIPanel m_Panel;
    [SerializeField]
    private UIGrid m_UIGrid;
    [SerializeField]
    private UISimpleGrid m_SpUIGrid;

    [SerializeField]
    private UIScrollBar m_ScrollBar;

    [SerializeField]
    private GameObject m_BtnLast;
    [SerializeField]
    private GameObject m_BtnNext;

    [SerializeField]
    private GameObject m_WhenDragMsgObj;
    [SerializeField]
    private string m_WhenDragMsgMethod;

    private int m_nItemCount    = 0;
    private int m_nHideCount    = 0;
    private int m_nMaxCount     = 0;

    private int m_nCurIndex     = 0;

    public int ActiveCount
    {
        get { return m_nMaxCount - m_nHideCount; }
    }

    public int CurIndex
    {
        get { return m_nCurIndex; }
    }

    public void Regist()
    {
        m_nItemCount++;
        MathElememtCount();
    }

    public void ScrollLeft()
    {
        m_nCurIndex--;
        if (m_nCurIndex < 0)
        {
            m_nCurIndex = 0;
        }
        ScrollToIndex(m_nCurIndex);
    }

    public void ScrollRight()
    {
        m_nCurIndex++;
        if (m_nCurIndex > m_nHideCount)
        {
            m_nCurIndex = Mathf.Max(m_nHideCount, 0);
        }
        ScrollToIndex(m_nCurIndex);
    }


    private void ScrollToIndex(int nIndex)
    {
        // Each step is 1/hidden of the scroll range, so 4 hidden items step by 0.25 and index 3
        // targets 0.75. Values are scaled by 1000 for the tween and divided back in
        // AnimationUpdate.
        float nMoveValue = m_nHideCount > 0 ? 1.0f / m_nHideCount : 0.0f;

        m_BtnNext.SetActive(nIndex != m_nHideCount);
        m_BtnLast.SetActive(nIndex != 0);

        Hashtable ht = new Hashtable();
        ht["time"] = 0.5f;
        ht["easetype"] = iTween.EaseType.easeOutCubic;
        ht["onupdate"] = "AnimationUpdate";
        ht["onupdatetarget"] = gameObject;
        ht["from"] = m_ScrollBar.scrollValue * 1000;
        ht["to"] = nIndex * nMoveValue * 1000;

        iTween.ValueTo(gameObject, ht);
    }

    public void MathElememtCount()
    {
        float nThisElementSpace = 0;
        if (m_UIGrid != null)
        {
            nThisElementSpace = m_UIGrid.cellHeight;
        }
        else if (m_SpUIGrid != null)
        {
            nThisElementSpace = m_SpUIGrid.CellHeight;
        }

        // For example, a clip height of 300 and a cell height of 100 fit 3 items, so with 5 items,
        // 2 are hidden.
        m_nMaxCount = (int)(m_Panel.clipRange.w / nThisElementSpace);
        m_nHideCount = m_nItemCount - m_nMaxCount;
    }

    public void MathScrollPos(bool isPress)
    {
        if (isPress)
        {
            return;
        }

        float nMoveValue = 1.0f / m_nHideCount;
        if (m_nHideCount <= 0)
        { 
            return;
        }

        // Rounds to the nearest step. A value of 0.6 with 4 hidden gives 2.4, whose fraction is
        // under 0.5, so the index is 2; 0.65 gives 2.6 and index 3.
        float nIndex = m_ScrollBar.scrollValue / nMoveValue;

        m_nCurIndex = ((nIndex * 10) - ((int)nIndex) * 10 < 5) ? (int)nIndex : ((int)nIndex) + 1;

        ScrollToIndex(m_nCurIndex);

        if (m_WhenDragMsgObj != null && !string.IsNullOrEmpty(m_WhenDragMsgMethod))
        {
            m_WhenDragMsgObj.SendMessage(m_WhenDragMsgMethod, m_nCurIndex, SendMessageOptions.DontRequireReceiver);
        }
    }

    public void AnimationUpdate(float nKey)
    {
        m_ScrollBar.scrollValue = nKey / 1000;
    }

    public void ResetPos()
    {
        m_ScrollBar.scrollValue = 0.0f;
        m_nCurIndex = 0;
        m_BtnNext.SetActive(m_nCurIndex != m_nHideCount);
        m_BtnLast.SetActive(m_nCurIndex != 0);
    }

    private void Awake()
    {
        m_BtnNext.SetActive(true);
        m_BtnLast.SetActive(false);
        MathElememtCount();
    }
}

using UnityEngine;

public class MsgBoxUI_News : MonoBehaviour
{
    [SerializeField]
    private MsgBoxUI_Ctrl m_MainCtrl;              // Msg box main control.
    [SerializeField]
    private MsgBoxUI_NewsList m_NewsList;           // Msg box News list page.
    [SerializeField]
    private int m_nItemCount;                   // Unit count.

    private int m_nMaxCount;                    // Max page.

    public int ItemCount { get { return m_nItemCount; } }

    public int MaxCount { get { return m_nMaxCount; } }

    /// <summary>
    /// Init news page.
    /// </summary>
    public void InitNews()
    {
        // Page count is rounded up. For example, 23 news at 10 per page gives (23 + 9) / 10 = 3
        // pages. An ItemCount of 0 gives 0 pages instead of dividing by zero.
        if (ItemCount == 0)
            m_nMaxCount = 0;
        else
            m_nMaxCount = (MsgBoxData.NewsCount + ItemCount - 1) / ItemCount;
        // Paging always starts again at page 0.
        m_NewsList.InitNewsList(0);
    }

    /// <summary>
    /// Refresh news list.
    /// </summary>
    public void RefreshNews()
    {
        m_NewsList.RefreshNewsList();
    }
}

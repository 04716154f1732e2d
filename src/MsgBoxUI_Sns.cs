using UnityEngine;

public class MsgBoxUI_Sns : MonoBehaviour
{
    [SerializeField]
    private MsgBoxUI_Ctrl m_MainCtrl;              // Msg box main control.
    [SerializeField]
    private MsgBoxUI_SnsList m_SnsList;            // Msg box sns list page.
    [SerializeField]
    private int m_nItemCount;                   // Unit count.

    private int m_nMaxCount;                    // Max page.

    public int ItemCount { get { return m_nItemCount; } }

    public int MaxCount { get { return m_nMaxCount; } }

    /// <summary>
    /// Init sns page.
    /// </summary>
    public void InitSns()
    {
        // Page count is rounded up. For example, 7 entries at 3 per page gives (7 + 2) / 3 = 3
        // pages. An ItemCount of 0 gives 0 pages instead of dividing by zero.
        if (ItemCount == 0)
            m_nMaxCount = 0;
        else
            m_nMaxCount = (MsgBoxData.SnsCount + ItemCount - 1) / ItemCount;
        // Paging always starts again at page 0.
        m_SnsList.InitSnsList(0);
    }

    /// <summary>
    /// Refresh sns list.
    /// </summary>
    public void RefreshSns()
    {
        m_SnsList.RefreshSnsList();
    }
}

/// <summary>
/// The pages of the dance group's applications (MyDanceGroupData.m_ApplyMemberList) for the
/// application grid: how many rows a page holds, the page shown (from 1) and the page count.
/// </summary>
public class DividePagUseCases
{
    private int m_nPageItemsMaxNum = 1;
    private int m_nCurPageNumber = 1;
    private int m_nPageCount = 0;

    public void SetPageItemsMaxNum(int nMaxNum)
    {
        m_nPageItemsMaxNum = nMaxNum < 1 ? 1 : nMaxNum;
        GetPageCount();
    }

    public int CurPageNumber
    {
        get { return m_nCurPageNumber; }
        set { m_nCurPageNumber = value; }
    }

    /// <summary>
    /// The page count as last counted by GetPageCount.
    /// </summary>
    public int PageCount
    {
        get { return m_nPageCount; }
    }

    /// <summary>
    /// Counts the pages the applications fill now: 12 rows at 5 a page make 3, none make 0.
    /// </summary>
    public int GetPageCount()
    {
        int nCount = MyDanceGroupData.m_ApplyMemberList.Count;
        m_nPageCount = (nCount + m_nPageItemsMaxNum - 1) / m_nPageItemsMaxNum;
        return m_nPageCount;
    }
}

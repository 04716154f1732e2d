/// <summary>
/// 商城-大分类
/// </summary>
public enum SortType 
{
    SortType_Begin = 0,
    /// <summary>
    /// Shares 0 with SortType_Begin, and SortType_End = 3 is one past the last sort.
    /// </summary>
    SortType_Default = 0,
    // 从便宜到贵
    SortType_Price_UP = 1,
    // 从贵到便宜
    SortType_Price_Down = 2,
    SortType_End = 3,
}

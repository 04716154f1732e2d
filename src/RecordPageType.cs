/// <summary>
/// Pages numbered 1 to 3 after None at zero; Max equals 4.
/// </summary>
public enum RecordPageType
{
    RecordPageType_None = 0,
    RecordPageType_Tod = 1,     // 今天
    RecordPageType_Yes = 2,     // 昨天
    RecordPageType_BefYe = 3,   // 前天
    Max,
}

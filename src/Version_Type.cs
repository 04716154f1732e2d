public enum Version_Type
{
    Free = 0,   // 免费版
    /// <summary>
    /// Charge follows Free = 0 and so has the value 1.
    /// </summary>
    Charge,     // 充值版
};

namespace PrideLor.Client.Common
{
    public enum StudioType
    {
        None = 0,    // 无
        Single = 1,  // 单人
        Multiple = 2,// 多人
        Lover = 3,   // 情侣
        Star = 4,    //明星

        /// <summary>
        /// Max counts None as well; the non-None types are 1 to 4.
        /// </summary>
        Max = 5,     // 总共5种
    }
}

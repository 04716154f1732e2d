public enum Version_IOS_Type
{
    Official = 0, // 官服（需要过审）
    /// <summary>
    /// Escape follows Official = 0 and so has the value 1.
    /// </summary>
    Escape, // 逃生通道
};

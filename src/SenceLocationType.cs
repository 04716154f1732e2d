/// <summary>
/// Location kinds; eSenceLocationType_Unknown at zero is the default value.
/// </summary>
public enum SenceLocationType
{
    eSenceLocationType_Unknown = 0,
    eSenceLocationType_AmuseRoom = 1,   //放置家具
    eSenceLocationType_WeddingRoom = 2, ///婚礼预定相关界面
}

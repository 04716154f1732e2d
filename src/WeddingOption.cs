public enum WeddingOption
{
    /// <summary>
    /// Values run 0 to 7 without gaps, and each one is set explicitly.
    /// </summary>
    Minister = 0,           // 主持神父
    BestMan = 1,            // 新郎伴郎
    BridesMaid = 2,         // 新郎伴娘
    ViewCard = 3,           // 查看名片
    AddFriend = 4,          // 加为好友
    AddCouple = 5,          // 加为情侣
    Chat = 6,               // 聊天
    Kick = 7,               // 踢出婚礼舞厅
}

public enum TipMsgType
{
    /// <summary>
    /// Values are implicit from 0, so CeremonyNotice is 4.
    /// </summary>
    SelfWeddingAlert = 0,   //本人参加婚礼
    FriendWeddingAlert, //好友参加婚礼
    AuctionBidNotice, //拍卖结束
    DanceGroupInvitationAlert, // 	舞团邀请提示
    CeremonyNotice,     // 舞团婚礼开始
};

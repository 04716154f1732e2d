/*
 * Gives the mall message ids fixed names, with client requests and server replies side by side, so
 * senders and handlers refer to them by name rather than by number.
 */
namespace PrideLor.Client.Network.Mall
{
    /// <summary>
    /// Message ids under the names its users give them; a name that stands for the same message
    /// as a name in another table has the same value.
    /// </summary>
    public enum MessageID
    {
        MSG_C2S_MallGetGoodsInfo = 4865,
        MSG_C2S_MallGetSomeGoods = 4866,
        MSG_C2S_MallBuy = 4867,
        MSG_C2S_MallSend = 4868,
        MSG_C2S_MallAskFor = 4869,
        MSG_C2S_MallDesire = 4870,
        MSG_S2C_RemoveDesireItemFail = 4872,
        MSG_C2S_MallRenewItem = 4873,
        MSG_S2C_MallGetGoodsInfoResult = 4875,
        MSG_S2C_MallGetSomeGoodsResult = 4876,
        MSG_S2C_MallMallBuyResult = 4877,
        MSG_S2C_MallMallSendResult = 4878,
        MSG_S2C_MallMallAskForResult = 4879,
        MSG_S2C_MallDesireResult = 4880,
        MSG_S2C_MallMallBeAskedFor = 4881,
        MSG_S2C_MallRenewResult = 4882,
        MSG_C2S_MALL_BEASKED_SEND = 4885,
        MSG_S2C_MALL_BEASKED_SENDRESULT = 4886,
        MSG_S2C_CheckEnterMallRes = 4888,
        MSG_S2C_AllMallGoodsInfo = 4889,
        MSG_S2C_RequestSpecialMallStateRes = 4892,
        MSG_S2C_RequestGroupBuyingListRes = 4894,
        MSG_S2C_RequestGroupBuyingBuyItemRes = 4896,
        MSG_S2C_RequestLimitedEditionListRes = 4898,
        MSG_S2C_RequestLimitedEditionBuyItemRes = 4900,
        MSG_S2C_RequestAuctionListRes = 4902,
        MSG_S2C_RequestAuctionBidRes = 4904,
        MSG_S2C_NoticeAuctionBidSurpassed = 4905,
        MSG_S2C_NoticeAuctionBidSuccess = 4906,
        /// <summary>
        /// From here on, client requests use a separate run starting at 10051 instead of the 48xx
        /// numbers of the other mall messages.
        /// </summary>
        MSG_C2S_EnterMall = 10051,
        MSG_C2S_MALLAction_EnterMall = 10052,
        MSG_C2S_RemoveDesireItem = 10053,
        MSG_C2S_RequestAuctionBid = 10054,
        MSG_C2S_RequestAuctionList = 10055,
        MSG_C2S_RequestGroupBuyingBuyItem = 10056,
        MSG_C2S_RequestGroupBuyingList = 10057,
        MSG_C2S_RequestLimitedEditionBuyItem = 10058,
        MSG_C2S_RequestLimitedEditionList = 10059,
        MSG_C2S_RequestSpecialMallState = 10060,
    }
}

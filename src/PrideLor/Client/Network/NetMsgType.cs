/*
 * Holds numeric message ids under enum names, and every entry has an explicit value. Reordering
 * the entries changes nothing, but renaming or renumbering one changes which id the code that uses
 * that name refers to. The names mix an E prefix and a MSG_S2C_ style as given; the prefix has no
 * effect on the value.
 */
namespace PrideLor.Client.Network
{
    /// <summary>
    /// Message ids under the names its users give them; a name that stands for the same message
    /// as a name in another table has the same value.
    /// </summary>
    public enum NetMsgType
    {
        ERequireCreateRole = 1348,
        ESyncLuckDrawRes = 1386,
        EDoLuckDrawSuc = 1388,
        EDoLuckDrawFail = 1389,
        ERequestRecordListRes = 1391,
        ESyncLuckExchangeRes = 1393,
        EDoLuckExchangeSuc = 1395,
        MSG_S2C_NearbyPlayers = 1422,
        MSG_S2C_RequestAsFriendOK = 2317,
        MSG_S2C_GetListPlayerInfoSuc = 2324,
        MSG_S2C_DelFriendSucc = 2325,
        MSG_S2C_PulledintoBlackSucc = 2327,
        MSG_S2C_RemoveFromBlackSucc = 2329,
        MSG_S2C_ChangeFriendRelationSuc = 2331,
        MSG_S2C_GetTempListPlayerInfoSuc = 2335,
        MSG_S2C_GetTempListPlayerInfoFail = 2336,
        MSG_S2C_GetBlackListOnlineInfoSuc = 2337,
        MSG_S2C_FindPlayerResult = 2340,
        MSG_S2C_FindPlayerFail = 2341,
        EGetMailBox = 4609,
        EGetMailBody = 4610,
        ESendMailToServer = 4611,
        EDeleteMailFromServer = 4612,
        EGetMailItemFromServer = 4613,
        EGetMailBoxAck = 4614,
        EGetMailInfoAck = 4615,
        ESendMailToServerRes = 4616,
        EDeleteMailRes = 4617,
        EGetMailItemRes = 4618,
        EReceiveMailFromServer = 4619,
        EUnReadMail = 4620,
        /// <summary>
        /// The values from here on are larger than the mail ids above. Because every value is
        /// explicit, an entry's position in the list doesn't matter, only its number.
        /// </summary>
        EDoLuckDraw = 10087,
        EDoLuckExchange = 10088,
        EPlayerLogout = 10089,
        ERequestRecordList = 10090,
        ESyncLuckDraw = 10091,
        ESyncLuckExchange = 10092,
        MSG_S2C_AddTempListPlayerSuc = 10093,
        MSG_S2C_DeleteAllTempListPlayerSuc = 10094,
        MSG_S2C_DeleteTempListPlayerSuc = 10095,
    }
}

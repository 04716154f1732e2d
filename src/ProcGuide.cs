// 新手引导步骤
public enum ProcGuide
{
    /// <summary>
    /// None and Finish take 0 and 1; the guide steps then run 2 to 15 in the order listed.
    /// </summary>
    None = 0,
    Finish = 1,
    World_ToEnterLobby = 2,
    Lobby_ToCreateRoom = 3,
    Lobby_ToConfirmRoom = 4,
    Room_ToEnterMall = 5,
    Mall_ToUseFilter = 6,
    Mall_ToFilterCoat = 7,
    Mall_ToBuyCoat = 8,
    Mall_ToSaveRole = 9,
    Cart_ToPayGoods = 10,
    Cart_ToReturnRoom = 11,
    Room_ToStartDance = 12,
    World_ToPressBoard = 13,
    World_ToPressQuest = 14,
    World_ToCompleteQuest = 15,
}

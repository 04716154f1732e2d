/*
 * Enumerations for amusement devices and rooms: how a player leaves, which device is used, the
 * room kind, per-player menu options, the partner kind and an action state.
 */
using PrideLor.Client.Network;


public enum AmusementQuitType
{
    Active = 0,
    HostKick,
    Destroy,
    Logout,
    KickedByVIP,
}

public enum AmusementDevice
{
    None = 0,
    MuMa,
    DengZi,
    ChangYi,
    FanMaiJi,
    QiuQian,
    TuiQiuQian,
    XiaoXiong,
    QianShuiTing,
    ShiGuangDan,//时光蛋
    LandBoat,
    /// <summary>
    /// Alias that shares QianShuiTing's value, so the two names compare equal.
    /// </summary>
    UnderseaBoat = QianShuiTing,
    
}

public enum AmusementRoomType
{
    AmusementRoom = 1,
    ConstellationRoom = 2,
}

public enum AmusementOption
{
    ViewCard = 0,
    AddFriend,
    AddCouple,
    AddBlack,
    Chat,
    SetHost,
	Kick,
    AddToDanceGroup,
}

public enum AmusePartnerType
{
    None = 0,
    Lover = 1,
    Couple = 2,
}

public enum AmuseActionState
{
    Normal = 0,
    Create,
    Open,
}

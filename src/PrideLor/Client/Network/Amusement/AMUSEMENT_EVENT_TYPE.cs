namespace PrideLor.Client.Network.Amusement
{
    /// <summary>
    /// The event ids of GameMsg_S2C_AmusementEventNotic.m_EventID (and of the events in a room's
    /// AmusementRoomInfo): the first four are PrideLor.Client.Common.AmusementEvent's values; a
    /// game start (a device's game begins, its item may now be taken) carries no param.
    /// </summary>
    public enum AMUSEMENT_EVENT_TYPE : byte
    {
        AET_NONE = 0,
        AET_MERRY_GO_ROUND = (byte)PrideLor.Client.Common.AmusementEvent.MerryGoRound,
        AET_EXTRA_EXP = (byte)PrideLor.Client.Common.AmusementEvent.ExtraExp,
        AET_PUSH_SWING = (byte)PrideLor.Client.Common.AmusementEvent.PushSwing,
        AET_UNDERSEA_BOAT = (byte)PrideLor.Client.Common.AmusementEvent.UnderseaBoat,
        AET_GAME_START = 5,
    }
}

namespace PrideLor.Client.Network.Amusement
{
    /// <summary>
    /// Message ids under the names its users give them; a name that stands for the same message
    /// as a name in another table has the same value.
    /// </summary>
    public static class Game_ProtocolID
    {
        public const ushort CL_RequestAmusementRoomListRes = 7426;
        public const ushort CL_RequestCrateAmusementRoomSuc = 7428;
        public const ushort CJ_RequestAmusementRoomPwd = 7431;
        public const ushort CL_QuitAmusementRoomSuc = 7435;
        public const ushort CL_ChangeAmusementRoomInfoSuc = 7438;
        public const ushort CL_AmusementPlayerEnter = 7442;
        public const ushort CL_AmusementPlayerQuit = 7443;
        public const ushort CL_ChangeAmusementRoomHostSuc = 7446;
        public const ushort CL_InviteAmusementPlayerSuc = 7448;
        public const ushort JC_TryEnterAmusementRoom = 10031;
        public const ushort LC_AmusementInviteResponse = 10032;
        public const ushort LC_ChangeAmusementRoomHost = 10033;
        public const ushort LC_ChangeAmusementRoomInfo = 10034;
        public const ushort LC_DoAmusementAction = 10035;
        public const ushort LC_InviteAmusementPlayer = 10036;
        public const ushort LC_KickAmusementPlayer = 10037;
        public const ushort LC_QuitAmusementRoom = 10038;
        public const ushort LC_RequestAmusementRoomList = 10039;
        public const ushort LC_RequestCreateAmusementRoom = 10040;
        public const ushort LC_RequestEnterAmusementRoom = 10041;
    }
}

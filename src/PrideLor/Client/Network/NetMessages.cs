namespace PrideLor.Client.Network
{
    /// <summary>
    /// Message ids under the names its users give them; a name that stands for the same message
    /// as a name in another table has the same value.
    /// </summary>
    public enum NetMessages
    {
        NM_PLAYER_REFRESH_EXP_COMPLETED = 1318,
        NM_PLAYER_REFRESH_LEVEL_COMPLETED = 1319,
        NM_PLAYER_CHANGE_NAME = 1350,
        NM_PLAYER_CHANGE_SIGNATURE = 1352,
        NM_PLAYER_REFRESH_HOT_COMPLETED = 1353,
        MSG_PLAYER_MOTION_RESULT = 1381,
        NM_CHANGE_CONSTELLATION_NOTIFY = 1429,
        NM_VIP_NOTIFY_ROLE_VIP_INFO_CHANGED = 6159,
        NM_CHANGE_DANCE_GROUP_NAME = 6970,
        NM_CHANGE_DANCE_MEMBER_INFO = 6971,
        MSG_SAVE_DANCEGROUP_TUANHUI_RESULT = 6976,
    }
}

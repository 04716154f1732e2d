/*
 * Team colours: NONE 0, RED 1, BLUE 2, and MAX 3.
 */
using UnityEngine;

namespace PrideLor.Client.Common
{
    /// <summary>
    /// 队伍颜色
    /// </summary>
    public enum RoomTeamColor
    {
        NONE,
        RED,
        BLUE,

        MAX,
    }
}

/*
 * Reasons for leaving a room, explicitly numbered 0 to 10, with None at zero and several kick
 * causes.
 */
using UnityEngine;

namespace PrideLor.Client.Common
{
	public enum RoomQuitType
	{
        None = 0,
        Active = 1,
        NoRoom = 2,
        HostKick = 3,
        StartKick = 4,
        EndKick = 5,
        ProcKick = 6,
        Logout = 7,
        KickedByVIP = 8,
        KickedByGM = 9,
        NoMusic = 10,//没有歌曲时使用模式退出
	};
}

/*
 * Numbering starts at 1, so World is 1, ConstellationHall 3; zero is unnamed.
 */
namespace PrideLor.Client.Common
{
    /// <summary>
    /// 其它游戏中无房间时退出后回到的场景
    /// </summary>
    public enum RoomQuitToOther
    {
        World = 1,
        AmusementHall,
        ConstellationHall,
    }
}

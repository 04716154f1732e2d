/*
 * Room states numbered 0 to 7 in order from None to End.
 */
namespace PrideLor.Client.Common
{
    public enum RoleRoomState
    {
        None = 0,
        Wait = 1,
        Equip = 2,
        Ready = 3,
        ToStart = 4,
        Start = 5,
        ToEnd = 6,
        End = 7,
    }
}

/*
 * Seat states: Open is zero and so the default, Close 1.
 */
namespace PrideLor.Client.Common
{
    public enum RoomPosState
    {
        Open = 0,
        Close = 1,
    }
}

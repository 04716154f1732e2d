/*
 * Two dance modes with explicit values, SINGLE 0 and TEAM 1.
 */
namespace PrideLor.Client.Common
{
    public enum RoomDanceMode
    {
        SINGLE = 0,
        TEAM = 1,
    }
}

/*
 * Live room phases numbered 0 to 5, Idle at zero being the default.
 */
namespace PrideLor.Client.Common
{
    public enum LiveRoomStatus
    {
        Idle = 0,
        Preparing,
        Waiting,
        Playing,
        Ending,
        End,
    }
}

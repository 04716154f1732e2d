/*
 * Values count from 0 in order: NoChange, then Up, then Down.
 */
using PrideLor.Client.Network;

namespace PrideLor.Client.Network.Lantern
{
    //主播的房间评分趋势
    public enum LiveRoomAuditionScoreTide
    {
        NoChange,
        Up,
        Down,
    }
}

/*
 * Room creation kinds numbered from zero, where Unknown is the default value.
 */
using UnityEngine;

namespace PrideLor.Client.Common
{
    public enum CreateRoomType
    {
        Unknown,
        Normal,
        ProcGuide,
        Personal,
        DanceGroup,
        Other,
        Audition,
        Lantern,
    }
}

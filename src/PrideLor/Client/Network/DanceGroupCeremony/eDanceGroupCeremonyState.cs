namespace PrideLor.Client.Network.DanceGroupCeremony
{
    /// <summary>
    /// A dance group's ceremony: none, applied for, running, over; the first three as
    /// PrideLor.Client.Common.CeremonyState numbers them (None, Prepare, Start).
    /// </summary>
    public enum eDanceGroupCeremonyState
    {
        DCS_NONE = 0,
        DCS_BEGIN = 1,
        DCS_START = 2,
        DCS_OVER = 3,
    }
}

/*
 * Amusement event kinds, explicitly numbered 0 to 4, with None as default.
 */
namespace PrideLor.Client.Common
{
    public enum AmusementEvent
    {
        None = 0,
        MerryGoRound = 1,
        ExtraExp = 2,
        PushSwing = 3,
        UnderseaBoat = 4,
    }
}

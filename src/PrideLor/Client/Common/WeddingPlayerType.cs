/*
 * Wedding roles numbered from Groom 1 to Guest 6, None zero.
 */
using PrideLor;

namespace PrideLor.Client.Common
{
    public enum WeddingPlayerType
    {
        None = 0,
        Groom = 1,
        Bride,
        BestMan,
        BridesMaid,
        Minister,
        Guest,
    }
}

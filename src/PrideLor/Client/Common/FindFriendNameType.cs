/*
 * Four search criteria numbered 0 to 3; Max equals 4, their count.
 */
namespace PrideLor.Client.Common
{
    public enum FindFriendNameType
    {
        Level = 0,
        Sex,
        Age,
        Constellation,
        Max,
    }
}

/*
 * Five grades numbered 0 to 4; Max equals 5, their count.
 */
namespace PrideLor.Client.Common
{
    public enum ELuckDrawItemType
    {
        White,
        Green,
        Blue,
        Purple,
        Orange,

        Max,
    }
}

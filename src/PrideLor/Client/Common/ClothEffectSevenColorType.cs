/*
 * Begin takes zero, so the seven colours run from 1 to 7.
 */
namespace PrideLor.Client.Common
{
    public enum ClothEffectSevenColorType
    {
        Begin,
        Red,
        Orange,
        Yellow,
        Green,
        Cyanogen,
        Blue,
        Purple,
    }
}

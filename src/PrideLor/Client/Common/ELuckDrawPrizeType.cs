/*
 * Two prize kinds, Item 0 and Money 1; Max equals 2.
 */
namespace PrideLor.Client.Common
{
    public enum ELuckDrawPrizeType
    {
        Item,
        Money,
        Max,
    }
}

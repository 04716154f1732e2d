/*
 * Enum of clothing categories, Hair through Seal, numbered 0 to 5 in order.
 */
using PrideLor.Client.Data;
using PrideLor.Client.Common.Messenger;
using PrideLor.Client.Common;

namespace PrideLor.Client.Logic.ClothEffect
{
    public enum ClothEffectFilter
    {
        Hair,
        Coat,
        Pant,
        Shoes,
        Suit,
        Seal,
    }
}

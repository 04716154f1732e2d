using System.Collections.Generic;
using PrideLor.Client.Network.Mall;

/// <summary>
/// The mall's shopping cart: the goods put in it, by item type, as the mall listed them then.
/// </summary>
public class MallCartData
{
    private static Dictionary<uint, MallGood> s_Data = new Dictionary<uint, MallGood>();

    public static Dictionary<uint, MallGood> Data
    {
        get { return s_Data; }
    }

    public static int Count
    {
        get { return s_Data.Count; }
    }

    /// <summary>
    /// Empties the cart before a batch of goods is put in it.
    /// </summary>
    public static void Prepare()
    {
        s_Data.Clear();
    }

    /// <summary>
    /// Goods the mall does not sell are not taken.
    /// </summary>
    public static void Add(uint itemType)
    {
        MallGood good = MallGoodsData.GetMallGoods(itemType);
        if (good != null)
        {
            s_Data[itemType] = good;
        }
    }

    public static void Remove(uint itemType)
    {
        s_Data.Remove(itemType);
    }

    public static bool ContainsKey(uint itemType)
    {
        return s_Data.ContainsKey(itemType);
    }

    public static void Clear()
    {
        s_Data.Clear();
    }
}

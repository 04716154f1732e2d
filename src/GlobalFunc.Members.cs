using UnityEngine;

// GlobalFunc's members that its callers use and GlobalFunc.cs lacks.
public partial class GlobalFunc
{
    /// <summary>
    /// Moves the object and its children to the layer, whatever layer they were on.
    /// </summary>
    public static void SetLayer(GameObject target, GameLayer layer)
    {
        SetLayer(target, layer, true);
    }

    public static void SetLayer(GameObject target, GameLayer layer, bool bRecursive)
    {
        SetLayer(target, layer, bRecursive, GameLayer.NONE);
    }
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Places for the models that windows show apart from the scene: each shown model takes a free
/// place along x, away from the others and from the scene, and gives it back when it goes.
/// </summary>
public class ObjectPositionData
{
    public static readonly Vector3 DefaultPositon = Vector3.zero;

    private const float c_fStartX = 1000f;
    private const float c_fSpace = 100f;
    private static List<bool> s_Used = new List<bool>();

    public static void InitObjectPosition()
    {
        s_Used.Clear();
    }

    public static Vector3 RegistModelPosition()
    {
        int index = s_Used.IndexOf(false);
        if (index < 0)
        {
            index = s_Used.Count;
            s_Used.Add(true);
        }
        else
        {
            s_Used[index] = true;
        }
        return new Vector3(c_fStartX + index * c_fSpace, 0f, 0f);
    }

    /// <summary>
    /// Frees the place and answers the default one.
    /// </summary>
    public static Vector3 UnRegistModelPosition(Vector3 pos)
    {
        int index = Mathf.RoundToInt((pos.x - c_fStartX) / c_fSpace);
        if (pos != DefaultPositon && index >= 0 && index < s_Used.Count)
        {
            s_Used[index] = false;
        }
        return DefaultPositon;
    }
}

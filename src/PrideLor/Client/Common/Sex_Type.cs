/*
 * Sexes: None at zero is the default, Male 1, Female 2.
 */
using UnityEngine;

namespace PrideLor.Client.Common
{
    public enum Sex_Type
    {
        None = 0,
        Male = 1,       // 男性
        Female = 2,     // 女性
    }
}

/*
 * Item classes numbered 0 to 3; ItemClassType_MaxNumber is fixed at 4, one past the last.
 */
using UnityEngine;

namespace PrideLor.Client.Common
{
    public enum ItemClass_Type
    {
        ItemClassType_None = 0,
        ItemClassType_Equip = 1,
        ItemClassType_Expendable = 2,
        ItemClassType_Numerical = 3,

        ItemClassType_MaxNumber = 4,
    }
}

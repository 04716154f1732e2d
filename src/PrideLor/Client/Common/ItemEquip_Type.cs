/*
 * Equip kinds 0 to 2; ItemEquipType_MaxNumber is 3, one past Badge.
 */
using UnityEngine;

namespace PrideLor.Client.Common
{
    public enum ItemEquip_Type
    {
        ItemEquipType_None = 0,
        ItemEquipType_Cloth = 1,
        ItemEquipType_Badge = 2,//勋章

        ItemEquipType_MaxNumber = 3,
    }
}

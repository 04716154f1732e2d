/*
 * Item storage columns: values 0 to 3 are bag columns and 4 to 8 are player columns, bracketed by
 * ItemColumn_Begin at -1 and ItemColumn_MaxNumber at 9, one past the last column.
 */
namespace PrideLor.Client.Common
{
    public enum Item_Column
    {
        ItemColumn_Begin = -1,
        ItemBagColumn_ClothCapsule = 0,             // 染色体背包
        ItemBagColumn_Expandable = 1,               // 消耗物背包
        ItemBagColumn_Badge = 2,                    // 徽章背包
        ItemBagColumn_Desire = 3,                   // 烦恼背包
        ItemPlayerColumn_Badge = 4,                 // 佩戴徽章柱
        ItemPlayerColumn_ClothCapsule = 5,          // 染色体柱
        ItemPlayerColumn_DefaultCloth = 6,          // 默认服饰柱

        ItemPlayerColumn_ClothTransform = 7,        // 抽奖报纸(整装、裸体、变身所在柱)
        ItemPlayerColumn_WeddingRing = 8,           // 婚戒

        ItemColumn_MaxNumber,
    }
}

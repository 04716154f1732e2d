/*
 * Mall goods categories 0 to 4, bracketed by GOODS_TYPE_BEGIN at -1 and GOODS_TYPE_MAX at 5.
 */
namespace PrideLor.Client.Common
{
    public enum MALL_GOODS_TOTAL_TYPE
    {
        GOODS_TYPE_BEGIN = -1,
        GOODS_TYPE_ALL = 0,
        GOODS_TYPE_HOT = 1,
        GOODS_TYPE_CLOTH = 2,       // 服饰
        GOODS_TYPE_EXPENDABLE = 3,  // 消耗品
        GOODS_TYPE_BADGE = 4,       // 徽章    
        GOODS_TYPE_MAX = 5,
    }
}

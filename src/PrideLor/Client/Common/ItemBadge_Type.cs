/*
 * Badge item kinds numbered from 1, so zero has no named value; Max follows CardDesign and equals
 * 7.
 */
namespace PrideLor.Client.Common
{
    public enum ItemBadge_Type
    {
        ItemBadge_Type_WeddingRing = 1,  //婚戒
        ItemBadge_Type_SpecialRing = 2, //特殊戒指
        ItemBadge_Type_VIPBadge = 3,     //vip徽章
        ItemBadge_Type_ShowEffect = 4,   //秀效果
        ItemBadge_Type_ExpEffect = 5,    //经验效果
        ItemBadge_Type_CardDesign = 6,   //名片装饰

        Max,
    };
}

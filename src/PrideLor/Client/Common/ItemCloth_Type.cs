namespace PrideLor.Client.Common
{
    /// <summary>
    /// The body slot a cloth item is worn in; the same slot numbers as PetCloth_Type, from Hair (0)
    /// to Suit (17).
    /// </summary>
    public enum ItemCloth_Type
    {
        ItemCloth_Type_Begin = -1,
        ItemCloth_Type_Hair = 0,            // 发型
        ItemCloth_Type_HAIR = ItemCloth_Type_Hair,
        ItemCloth_Type_Face = 1,            // 面具
        ItemCloth_Type_Body = 2,            // 衣服
        ItemCloth_Type_Gloves = 3,          // 手套
        ItemCloth_Type_Leg = 4,             // 裤子
        ItemCloth_Type_Cap = 5,             // 帽子
        ItemCloth_Type_Facial_Content = 6,  // 面饰
        ItemCloth_Type_Shoulders = 7,       // 肩部
        ItemCloth_Type_Wing = 8,            // 背饰
        ItemCloth_Type_LeftHand = 9,        // 左手持
        ItemCloth_Type_RightHand = 10,      // 右手持
        ItemCloth_Type_Wrist = 11,          // 腕饰
        ItemCloth_Type_Hip = 12,            // 腿饰
        ItemCloth_Type_Socks = 13,          // 袜子
        ItemCloth_Type_Feet = 14,           // 鞋
        ItemCloth_Type_Skin = 15,           // 皮肤
        ItemCloth_Type_Transform = 16,      // 整装
        ItemCloth_Type_Suit = 17,           // 套装
        ItemCloth_Type_MaxCount = 18,
    }
}

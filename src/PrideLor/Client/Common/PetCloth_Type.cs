namespace PrideLor.Client.Common
{
    /// <summary>
    /// 宠物的服饰类型
    /// </summary>
    public enum PetCloth_Type
    {
        /// <summary>
        /// Begin (-1) and MaxNumber (21) bracket the 21 slots numbered 0 to 20 with no gaps, so
        /// MaxNumber can serve as a slot count.
        /// </summary>
        Begin = -1,
        Hair = 0,                       // 发型
        Face = 1,                       // 面具
        Body = 2,                       // 衣服
        Gloves = 3,                     // 手套
        Leg = 4,                        // 裤子、裙子（不含连体物）
        Cap = 5,                        // 帽子（头饰）
        Facial_Content = 6,             // 面具装饰（面饰）
        Shoulders = 7,                  // 肩部
        Wing = 8,                       // 翅膀（背饰）

        LeftHand = 9,                   // 左手持
        RightHand = 10,                 // 右手持
        Wrist = 11,                     // 腕饰
        Hip = 12,                       // 腿饰（腿边）
        Socks = 13,                     // 袜子
        Feet = 14,                      // 脚饰（鞋）
        Skin = 15,                      // 皮肤（眉毛、眼睫毛等）
        /// <summary>
        /// Transform and Suit sit among the body slots, so MaxNumber counts them too.
        /// </summary>
        Transform = 16,                 // 整装（连体物）
        Suit = 17,                      // 套装
        DefaultBody = 18,               // 默认身体
        LeftEar = 19,                   // 左耳
        RightEar = 20,                  // 右耳
        MaxNumber = 21,
    }
}

namespace PrideLor.Client.Common
{
    public enum FunctionSwitch
    {
        /// <summary>
        /// Numbering starts at 1, so the default value 0 matches no switch.
        /// </summary>
        LBS = 1,  //附近的人功能开关
        Transfrom = 2,//裸体变身功能开关
        BuffBar = 3,//BUFF状态栏
        HideForIos = 4,     //IOS版本所有功能隐藏开关
        Recharge = 5,//充值功能开关
        WeddingHall = 6,//婚礼功能开关

        LuckyDraw = 7,       //幸运抽奖开关
        MagicLamp = 8,       //神灯功能开关
        Voice     = 9,       //语音功能开关
        Share     = 10,      //分享功能开关

        SpecialMall = 11,    //商城特惠提示功能开关
        NewDivorce  = 12,    //新离婚功能开关
        Homosexual  = 13,    //同性结婚功能开关
        Ranking     = 14,    //排行榜功能开关
        RankShowGay = 15,    //排行榜是否显示关系功能开关
        PetSystem = 16,    //宠物系统功能开关
        ClothEffect = 17,   //七彩服饰开关
        Medal = 18,//勋章功能开关

        DanceGroupCeremony = 19, // 舞团婚礼开关
        /// <summary>
        /// Max follows DanceGroupCeremony = 19, so it is 20.
        /// </summary>
        Max,
    }
}

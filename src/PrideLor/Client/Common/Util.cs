using PrideLor.Client.Data;
using PrideLor.Client.Data.Quest;
using PrideLor.Client.Logic.Announcement;
using PrideLor.Client.Logic.ClothEffect;
using PrideLor.Client.Logic.LuckDraw;
using PrideLor.Client.Common.Json;
using PrideLor.Client.Logic.MonthCard;
using PrideLor.Client.Logic.NewGuide;


namespace PrideLor.Client.Common
{
    /// <summary>
    /// Values run 0 to 11 starting from Aquarius, so the numeric value is also an index into a
    /// twelve-entry table.
    /// </summary>
    public enum eConstellation
    {
        Aquarius = 0,        //水瓶
        Pisces = 1,        //双鱼
        Aries = 2,        //白羊
        Taurus = 3,        //金牛
        Gemini = 4,        // 双子
        Cancer = 5,        //巨蟹
        Leo = 6,         //狮子
        virgo = 7,        //处女
        libra = 8,        //天秤
        Scorpio = 9,        //天蝎
        Sagittarius = 10,       //射手
        Capricornus = 11,       // 摩羯
    }

    /// <summary>
    /// Members after None take consecutive values, so Badge is 1 and Effect is 2.
    /// </summary>
    public enum eTuanhuiItemType
    {
        ETuanhuiItem_None = 0,	//无
        ETuanhuiItem_Badge,			//勋章
        ETuanhuiItem_Effect,		//舞美特效
    };

    /// <summary>
    /// 聊天文本字符格式
    /// </summary>
    public enum eChatTextColor
    {
        None = 0,		// 不改变现有格式

        ChatColor_Purple,		//浅紫色
        ChatColor_SkyBlue,      //天蓝色
        ChatColor_Blue,         //深蓝色
        ChatColor_Yellow,       //金黄色
        ChatColor_DarkYellow,   //大地色
        ChatColor_LightColor,   //咖啡色
        ChatColor_White,        //雪白色
        ChatColor_Green,        //淡绿色
        ChatColor_BrightGreen,	//金绿色
        ChatColor_Red,			//大红色
        ChatColor_Orange,		//橘黄色
        ChatColor_SilverWhite,  //银白色
        ChatColor_Pink1,        //粉红色

        /// <summary>
        /// Takes the value that follows Pink1, so it stays distinct from SkyBlue despite the shared
        /// description.
        /// </summary>
        ChatColor_Blue1,		//天蓝色
        ChatColor_Gree1,		//深绿色
    };
}

/// <summary>
/// Numbers skip 35, 37, 38, 44, 55 and 56. Every entry is explicit, so a new channel needs a number
/// not already used.
/// </summary>
public enum Platform_Type
{
    None = 0,
    Internal = 1, /// 核心 
    DownJoy = 2,
    UCWeb = 3, /// UCWeb
    Tencent = 4,
    WL91 = 5, /// 91网
    MIUI = 6, ///米聊
    IOS = 7,
    QH360 = 8, /// 360渠道
    BAIDU = 9, /// 百度
    KUWO = 10, /// 酷我
    I4399 = 11, /// 4399
    PPHelp = 12, /// PP助手
    TTDT = 13, /// 天天动听
    KINGSOFT = 14, /// 金山游戏
    Efunfun = 15, /// 乐逗游戏
    GAMECENTER = 16, /// gc
    YUENAN = 17, /// 越南
    DDL = 18, /// 当当网
    OPPO = 19, /// OPPO
    WDJ = 20, /// 豌豆荚
    KUAIYONG = 21, /// 快用
    TONGBUTUI = 22, /// 同步推
    ANZHI = 23, /// 安卓安智市场
    LENOVO = 24, /// 联想
    ALIBABA = 25, /// 阿里
    YINGYONGHUI = 26, /// 应用汇
    SGMY = 27, /// 搜狗
    VIVO = 28, /// VIVO
    XUNLEI = 29, /// 迅雷
    SY37 = 30, /// 37网
    ENG_DDL = 31, /// 当当网国际版
    HUAWEI = 32, /// 华为
    THAILAND = 33, /// 泰国
    INDONESIA = 34, /// 印尼
    MUMAYI = 36, /// 木蚂蚁
    KUGOU = 39, /// 酷狗
    AMIGO = 40, /// 安米格
    PPW = 41, /// PPW.cn
    AISI = 42, /// 爱思
    YYGAME = 43, /// 游戏谷
    ITOOLS = 45, /// iTools
    BRAZIL = 46, /// 巴西
    PPS = 47, /// PPS
    DOUDOU = 48, /// 豆豆
    YOUYOU = 49, ///优优
    KOREA = 50,  ///韩国
    JIEJI = 51,  ///捷机
    DIANXIN = 52, ///电信
    YOUKU = 53, /// 优酷
    KUPAI = 54, /// 酷派
    XY = 57, /// 锋行科技
 
    KY7659 = 58,/// 锋行科技 // 二级包 // 7659_gdx_2.0.2.apk

    /// <summary>
    /// Max follows KY7659 = 58, so it is 59.
    /// </summary>
    Max,
};

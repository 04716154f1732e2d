/*
 * UI window identifiers with hand-picked hexadecimal values, mostly spaced 0x10 apart so a group
 * can hold a few follow-on members. A member without an initializer takes the previous member's
 * value plus one, so declaration order matters within each group, even though the groups
 * themselves are not declared in numeric order.
 */
using UnityEngine;

// UI标志：Update时向UIMgr添加或删除引用,其子类OnCreate和OnDestory时会加载和卸载自己的资源
[System.Serializable]
public enum UIFlag
{
    /// <summary>
    /// None has no initializer and, being first, takes zero.
    /// </summary>
    None,
    UI_OwnLogin = 0x10,
    /// <summary>
    /// Implicit, so 0x11; UI_CreateRole follows as 0x12.
    /// </summary>
    UI_ThirdLogin,
    UI_CreateRole,
    UI_World = 0x20,
    UI_Room = 0x40,
    UI_MusicChoose = 0x50,
    UI_InfoCard = 0x60,
    UI_Signin = 0x90,
    UI_Lobby = 0x30,
    UI_Chat = 0x70,
    UI_Friend = 0x80,
    UI_Friend_Apply = 0xA0,
    UI_Friend_Accept = 0xB0,
    UI_ItemBag = 0x110,
    /// <summary>
    /// UI_MallCart takes 0x121, one past UI_Mall.
    /// </summary>
    UI_Mall = 0x120, UI_MallCart,
    UI_Activity = 0x130,
    UI_Desire = 0x140,
    UI_Mail = 0x150, UI_MailWriter,
    UI_AskForBy = 0x160,
    /// <summary>
    /// Both values are explicit, so declaring UI_Invitee after UI_Quest changes neither.
    /// </summary>
    UI_Quest = 0x180, UI_Invitee = 0x170,
    UI_MyWish = 0x190,
    UI_SwitchLine = 0x1A0,
    UI_Score = 0x1B0,
    UI_TaiGu = 0x1C0,
    UI_Tranditional = 0x1D0,
    UI_Osu = 0x1E0,
    UI_SuperOsu = 0x1E1,//超级osu
    UI_Audition = 0x1F0,
    UI_Rainbow  = 0x1F1, 
    /// <summary>
    /// The two follow-on members become 0x201 and 0x202.
    /// </summary>
    UI_Reward = 0x200, UI_RewardLevUp, UI_RewardWithVip,
    UI_FirstRecharge = 0x210, UI_ReCharge, UI_ReChargeCumulation,
    UI_MsgBox = 0x220,
    UI_Rhythm = 0x230,
    UI_Guide = 0x240,
    UI_CommunitySharing = 0x250, //手机分享
    //舞团
    UI_MyDanceGroup	=	0x260,//我的舞团
    UI_DanceGroupInfo=	0x270,//舞团信息
    UI_DanceGroupHall=	0x280,//舞团大厅
    //情侣
    UI_Couple_Apply = 0x290, UI_Couple_Accept = 0x2A0, UI_Couple_AppRes = 0x2B0, UI_Couple_Separate = 0x2C0, UI_Couple_Info = 0x2D0, UI_Couple_Remind,
    //婚礼大厅
    UI_WeddingHall = 0x2e0, UI_WeddingBlessCard,
    //婚礼舞厅
    UI_WeddingRoom = 0x300, UI_WeddingStart = 0x310, UI_RoomKick = 0x2F0,
    UI_VIP = 0x320,
    /// <summary>
    /// UI_Activeness is implicit at 0x322, below UI_Welfare at 0x325.
    /// </summary>
    UI_MonthCard = 0x321, UI_Activeness,
    UI_Welfare = 0x325,
    UI_InviteCode = 0x326,
    UI_AllGameSetting = 0x327,
    UI_PhotoUpload = 0x330,
    UI_PhotoScan = 0x340,
    UI_Festival = 0x350,
    UI_ActivityCenter = 0x360,
    UI_LuckDraw = 0x370,
    UI_Studio_Create = 0x380, UI_Studio_Interior, UI_Studio_Invitee,
    //拼图
    UI_Puzzle = 0x390,
    UI_AmusementRoom = 0x3A0,
    UI_AmusementHall = 0x3B0,
    UI_AmusementInvite = 0x3C0,
    UI_AmusementInviteDevice = 0x3D0,
    UI_Recruit = 0x3E0,
    UI_SecurityQuiz = 0x3E2,
    UI_HeartBeat = 0x3F0,
    UI_HeartBeatMakeFriend = 0x3F1,
    UI_FresherReward = 0x400,
    UI_ActivityXuliang = 0x410,//续量彩虹活动
    //直播
    UI_LiveLobby = 0x420,
    UI_LiveRoom = 0x430,
    UI_LiveRoomScore = 0x440,
    UI_LiveRoomCountDown = 0x450,
    UI_LiveRoomDancerHot,
    UI_LiveRoomAuditionScore,
    //UCVIP
    UI_UCVIPReward = 0x460,
    //新手任务
    UI_FresherQuest = 0x470,
    UI_ConstellationLobby = 0x480,
    //限时彩蛋
    UI_TimeEggState = 0x500,
    UI_TimeEggReward,
    UI_TimeEggSetting,
    UI_TimeEggMessage,
    //邂逅活动
    UI_EncounterReward,
    UI_EncounterStart,
    /// <summary>
    /// Ends the implicit run from 0x500 at 0x506, below the 0x510 group that follows.
    /// </summary>
    UI_NoviceTeaching,
    //灯会
    UI_LanternWorld = 0x510,
    UI_LanternCrystalTrade,
    UI_LanternZone,
    UI_LanternHelpProp,
    UI_LanternStageScore,
    /// <summary>
    /// Explicit 0x516 skips 0x515; UI_LanternInvite then takes 0x517.
    /// </summary>
    UI_LanternStory = 0x516,
    UI_LanternInvite,
    //离婚
    UI_Divorce = 0x520,
    UI_DivorceAnimation,
    UI_PlayerBuff = 0x600,
    UI_GuideRhythm = 0x610,
    UI_GuideAudition,
    UI_GuideRainbow,
    UI_GuideSuperOsu,
    UI_ChangeConstellation = 0x710,

    /// <summary>
    /// 0x2E2 sits one past UI_WeddingBlessCard at 0x2E1, though declared far below it.
    /// </summary>
    UI_SendRedEnvelope = 0x2E2, //派发红包界面
    // 商城-特惠提示
    UI_SpecialMall = 0x720,
    // 排行榜
    UI_Ranking = 0x730,
    //三期引导
    UI_GuideOsu = 0x740,
    /// <summary>
    /// Implicit, so 0x741 after UI_GuideOsu.
    /// </summary>
    UI_FriendRecommend,//好友推荐 
    // 宠物系统
    UI_PetSystem = 0x800,
    UI_PetInfomation = 0x810,
    UI_PetHatchEgg = 0x830,
    UI_PetImproveQuality = 0x840,
    UI_PetUpgrade = 0x850,
    UI_PetFeeding = 0x860,
    UI_PetSkillTraining = 0x870,
    UI_PetMall = 0x880,

    UI_PetRoom = 0x900,
    UI_PetGuide = 0x910,

    /// <summary>
    /// Declared before the 0x920 to 0x940 members; with explicit values, declaration order does not
    /// affect any of them.
    /// </summary>
    UI_GuideDialog = 0x1000,
    UI_DanceGroupCeremonyRoom = 0x920, // 舞团结婚舞厅
    UI_DanceGroupCeremony = 0x930, // 结婚预约
    UI_DanceGroupCeremonyRecord = 0x940, // 结婚记录
    UI_ClothEffect = 0x10100,//七彩换装
    UI_ClothEffectSuc = 0x10101,//七彩换装成功界面
    UI_Medal = 0x1100, //勋章界面
};

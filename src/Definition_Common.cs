/*
 * Shared enumerations, interfaces and callback delegates used across the client: beat and ball
 * types for the rhythm modes, chat channels, friend relations, mall goods categories, layer
 * indices, platform ids and the error codes of studio requests. Most enums start at 0 and count up
 * by one. Several pin explicit values, skip numbers or end in a Max or COUNT member placed after
 * the last real value, so code that indexes arrays or loops over a range by value has to respect
 * those gaps. None of the types holds state; the interfaces only fix the members that implementing
 * classes must supply.
 */
using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Network.Item;


public enum AniMoveState
{
    Stand = 0,
    Move,
}

public enum AuditionBallRange
{
    /// <summary>
    /// Signed around Range at 0: Right is -1 and Left is +1, so the two sides are negatives of each
    /// other.
    /// </summary>
    Right = -1,
    Range = 0,
    Left = 1,
}

public enum AuditionBallType
{
    None = 0,
    Up,
    Down,
    Left,
    Right,
    End,
}

public enum AuditionBeatType
{
    Up = 0,
    Down,
    Left,
    Right,
    Space,
}

public enum AuthorityType
{
    None = 0,
    Auth_Briefing,
    Auth_ChangeInfo,
    Auth_MemberControl,
    Auth_Application,
    Auth_ChangeLeader,
    Auth_Dismiss,
    Auth_Upgrade,
    Auth_Records,
}

public enum AutoSpeechState
{
    Stop = 0,
    Speeching,
    Pause,
}

public enum BeatResultRank
{
    None = 0,
    Miss,
    Bad,
    Good,
    Cool,
    Perfect,
    /// <summary>
    /// Max is 6, one past Perfect at 5; values rise in the listed order from Miss at 1, with None
    /// at 0.
    /// </summary>
    Max,
}

public enum BehaviourID
{
    None = 0,
    PlayerMoveAndAnimation,
    PlayerOneShotAnimation,
    PlayerExpressLoveOnDevice,
    PlayerTimeEgg,
    PlayerCoupleBehaviour,
    PlayerOneShotBehaviour,
    PlayerNoCoupleBehaviour,
    PlayerLoverBehaviour,
}

public enum BehaviourUIType
{
    None = 0,
    OnDeviceUI,
    OneShotAniUI,
}

public enum BubblePos
{
    TL = 0,
    TR,
    BL,
    BR,
}

public enum BuffSrcType
{
    None = 0,
    Gene,
    VIP,
    Activity,
}

public enum BuffType
{
    None = 0,
    Exp,
    Transform,
    Other,
}

public enum CeremoonyOption
{
    ViewCard = 0,
    SetRookie,
    CancelRookie,
    AddFriend,
    Chat,
    Kick,
}

/// <summary>
/// Declared without an access modifier, so it is internal to the assembly, like the other studio
/// error enums here; in each of them Success is 0 and every failure is non-zero.
/// </summary>
enum ChangeStudioActionError
{
    Success = 0,
    NotInPhotoRoom,
    NotHost,
    RoomNotStarted,
    NotSuchAction,
    RoomNotSupport,
    NotEnoughItemCount,
    InvalidData,
    Unkonwn,
}

enum ChangeStudioBGError
{
    Success = 0,
    NotInPhotoRoom,
    NotHost,
    RoomStarted,
    NotSuchBG,
    RoomNotSupport,
    NotEnoughtItemCount,
    InvidData,
    Unknown,
}

enum ChangeStudioStateError
{
    Success = 0,
    NotInPhotoRoom,
    NotHost,
    NotAllPlayerReady,
    RoomStateNotExist,
    NotChange,
    InvalidData,
}

public enum ChatChannel
{
    None = 0,
    Private,
    Current,
    Global,
    World,
    DanceGroup,
    System,
    Admin,
    /// <summary>
    /// Max is 8, one past Admin at 7, so a loop from 1 while below Max visits every channel after
    /// None.
    /// </summary>
    Max,
}

public enum ChatDanceType
{
    Default = 0,
    Announcement,
}

public enum ChatType
{
    Up = 0,
    Down,
}

enum CloseStudioError
{
    Success = 0,
    NotInRoom,
    NotHost,
}

public enum ClothEffectSucType
{
    LevelUp = 0,
    Replace,
}

public enum ContinuousBeatBonus
{
    None = 0,
    Lv1,
    Lv2,
    Lv3,
    Lv4,
    Lv5,
    /// <summary>
    /// LvMax is 6 and follows Lv5; None at 0 sits below Lv1.
    /// </summary>
    LvMax,
}

enum CreateStudioError
{
    Success = 0,
    RoomTypeError,
    LevelNotEnough,
    NotHasRequireItem,
    AlreadyHasOwnRoomCurLine,
    InPhotoRoom,
    InDanceRoom,
    InWeddingRoom,
    InLobby,
    RoomsLimited,
    Unkonwn,
    /// <summary>
    /// NotOpen is 11 and comes after Unkonwn at 10, so Unkonwn is not the last code and a test such
    /// as value &gt;= Unkonwn would also match NotOpen.
    /// </summary>
    NotOpen,
}

public enum DanceGroupColor
{
    None = 0,
    Red,
    Green,
    Blue,
}

public enum DescripIndex
{
    NpcShowDance = 1,
    NpcShowEnd = 2,
    /// <summary>
    /// Values 3 to 5 are unused. NpcShowEnd is 2, this member jumps to 6 and the rest count up from
    /// it, e.g. ShowSingleBall 7, FirstStep 11, ThirdStepFail 21 and GuideComplete 23.
    /// </summary>
    ShowMusicSheet = 6,
    ShowSingleBall,
    ShowDoubleBall,
    ShowLineBall,
    ShowFinish,
    FirstStep,
    FirstStepSuc,
    FirstStepFail,
    ShowCheckBox,
    ShowTimeLine,
    SecondStep,
    SecondStepSuc,
    SecondStepFail,
    ThirdStep,
    ThirdStepSuc,
    ThirdStepFail,
    StepEnd,
    GuideComplete,
}

public enum DeviceInviteType
{
    None = 0,
    All,
    SameSex,
    DiffSex,
}

public enum DragSettingItems
{
    FixedCamera = 0,
    EmptyScene,
    MoneyFirst,
    AcceptInviteRoom,
    ClothEffectControl,
    WorldMapEffect,
    ShareLocation,
}

public enum EDanceGroupBadgeResult
{
    EDanceGroupBadgeResult_Success = 0,
    EDanceGroupBadgeResult_NoInDG,
    EDanceGroupBadgeResult_DGNotExist,
    EDanceGroupBadgeResult_NoPrivilege,
    EDanceGroupBadgeResult_NotExistBadgeOrEffect,
    EDanceGroupBadgeResult_NoEnoughRes,
    EDanceGroupBadgeResult_BadgeLock,
    EDanceGroupBadgeResult_EffectLock,
    EDanceGroupBadgeResult_EffectHasUnlock,
    EDanceGroupBadgeResult_Notify,
}

public enum EJoinDanceRoomTeamRes
{
    Suc = 0,
    NotInRoom,
    InvailColorTeam,
    NotChange,
    NotDancer,
    InReadyState,
}

public enum EOSU_OPERATOR_TYPE
{
    EOSU_OPERATOR_TYPE_CLICK = 0,
    EOSU_OPERATOR_TYPE_SHORTSLIDE,
    EOSU_OPERATOR_TYPE_PRESSON,
    EOSU_OPERATOR_TYPE_SLIDE,
    EOSU_OPERATOR_TYPE_ROUNDTAG,
}

/// <summary>
/// Backed by byte rather than int, so each value fits in one byte; values run from 0 to 2.
/// </summary>
public enum ERankingDetailType : byte
{
    CurrentWeek = 0,
    LastWeek,
    Active,
}

public enum ESwitchDanceRoomTeamModeRes
{
    Suc = 0,
    NotInRoom,
    NotRoomHost,
    InvalidTeamMode,
    InvalidTeamColor,
    TeamModeNotChange,
}

public enum EWelfareType
{
    None = 0,
    Checkin,
    ReChargeCumulation,
    CDkey,
    InviteCode,
    SevenDaysGifts,
    SevenDaysGole,
    PlatformPrivileges,
    VIP,
    MonthCard,
    InvitationCode,
    Activeness,
    /// <summary>
    /// Max is 12, one past Activeness at 11.
    /// </summary>
    Max,
}

public enum EWorldSceneZone
{
    Zone_Main = 0,
    Zone_Square,
    Zone_Activity,
}

public enum EffectPart
{
    None = 0,
    HeadLeft,
    HeadRight,
    Hand,
    Foot,
    Max,
}

public enum FindFriendType
{
    ID = 0,
    Name,
    Max,
}

public enum FriendRecommendOptionType
{
    ViewCard = 0,
    AddFriend,
    AddBlack,
}

public enum FriendRelation
{
    None = 0,
    Friend,
    BrotherAndBrother,
    BrotherAndSister,
    SisterAndBrother,
    SisterAndSister,
    Faction,
    MasterAndApprentice,
    HostAndServant,
    LdolAndFans,
    /// <summary>
    /// Max is 10, one past LdolAndFans at 9.
    /// </summary>
    Max,
}

public enum FriendRelationName
{
    /// <summary>
    /// Starts at 1, so 0 has no name; values run up to Fans at 13.
    /// </summary>
    Friend = 1,
    BrotherOld,
    BrotherYoung,
    SisterOld,
    SisterYong,
    FactionBoss,
    FactionBrother,
    Master,
    Apprentice,
    Host,
    Servant,
    Ldol,
    Fans,
}

public enum FriendRoomState
{
    FriendRoomState_Free = 0,
    FriendRoomState_Waiting,
    FriendRoomState_Watching,
    FriendRoomState_Dancing,
}

public enum FriendTempType
{
    PlayMate = 0,
    ChatMate,
}

public enum FriendType
{
    FriendList = 0,
    BlackList,
    PlayerMate,
    ChatFriend,
    ChatContent,
    FindPlayer,
    NearPlayerList,
}

public enum GameLayer
{
    /// <summary>
    /// Layer indices with gaps: 1 to 7, 13 to 19 and 25 to 30 are unused. Members after Player at 8
    /// and Scene at 20 count up from those values, e.g. Pet is 24. NONE at -1 lies outside the 0 to
    /// 31 range that the other members use.
    /// </summary>
    NONE = -1,
    Default = 0,
    Player = 8,
    Player_Title,
    Player_UI,
    StudioPlayer,
    StudioPlayer_Title,
    Scene = 20,
    Scene_UI,
    Player_Multi,
    Player_UI_Secnod,
    Pet,
    UI = 31,
}

public enum GameSettingType
{
    None = 0,
    AcceptInviteRoom,
    LBS,
}

public enum Gene_Type
{
    None = 0,
    Duration,
    Matchs,
    InRole,
    Equip,
    OneTime,
}

public enum GetRewardFrom
{
    None = 0,
    StudioReward,
    FresherReward,
    FresherQuest,
    VipReplacement,
    LevelUpReward,
    MissionReward,
}

public enum GoodsCoinCategory
{
    None = 0,
    ALL,
    MB,
    GlodCoin,
}

public enum GoodsType
{
    /// <summary>
    /// NONE at -1 lies below HOT, the first category, at 0.
    /// </summary>
    NONE = -1,
    HOT = 0,
    REBATE,
    NEW,
    RECOMMEND,
    HAIRSTYLE,
    JACKET,
    TROUSERS,
    SHOES,
    PROPS,
    BADGE,
    HANDWING,
    OTHER,
    PRECIOUS,
    WEDDINGRING,
    PET_EGG,
    PET_ITEM,
    /// <summary>
    /// COUNT is 16, the number of categories from HOT at 0 to PET_ITEM at 15. GoodsType_All below
    /// shares 0 with HOT, so the two compare equal.
    /// </summary>
    COUNT,
    // The mall request for the whole catalogue; its answer comes back as good type 0.
    GoodsType_All = 0,
}

public enum GuideArrowDir
{
    L2R = 0,
    R2L,
    T2B,
    B2T,
    /// <summary>
    /// None is 4, after the four directions, rather than 0 as in most enums here, so a
    /// default-initialised field of this type holds L2R.
    /// </summary>
    None,
}

public enum GuideOsuDescripIndex
{
    NpcShowDance = 1,
    NpcShowEnd = 2,
    /// <summary>
    /// Values 3 and 4 are unused. Counting resumes from 5, which gives FirstRound 7, GuideEnd 12
    /// and GuideComplete 14.
    /// </summary>
    ShowClickBubble = 5,
    ShowClickOperator,
    FirstRound,
    FirstRoundEnd,
    ShowSlideBubble,
    SecondRound,
    SecondRoundEnd,
    GuideEnd,
    GuideClickSetting,
    GuideComplete,
}

public enum HeartBeatRoundType
{
    None = 0,
    HB_Tranditional,
    HB_Taigu,
}

public enum HeartBeatTeam
{
    /// <summary>
    /// NONE is 0, LEFT 1 and RIGHT 2; MAX at 3 follows the two sides.
    /// </summary>
    NONE = 0,
    LEFT,
    RIGHT,
    MAX,
}

/// <summary>
/// Callback that receives the chosen item type as a uint.
/// </summary>
public interface IClothEffectPickItemListener
{
    void OnChooseItem(uint itemType);
}

/// <summary>
/// Supplies item lists: cloth effects, all cloth, cloth filtered by ItemCloth_Type, and seals.
/// </summary>
public interface IClothEffectSeed
{
    List<CItemBase> GetClothEffectList();
    List<CItemBase> GetClothList();
    List<CItemBase> GetClothListByType(ItemCloth_Type type);
    List<CItemBase> GetSealList();
}

/// <summary>
/// A button built from mail text. Init receives the content and the tag content, Title and Content
/// expose text, and OnClick performs the button's action.
/// </summary>
public interface IMailContentBtn
{
    string Title { get; }
    string Content { get; }
    void Init(string content, string tagContent);
    void OnClick();
}

/// <summary>
/// Pairs a Tag and a MailContentBtnType with a method that returns an IMailContentBtn.
/// </summary>
public interface IMailContentBtnFactory
{
    string Tag { get; }
    MailContentBtnType BtnType { get; }
    IMailContentBtn CreateMailContentBtn();
}

/// <summary>
/// Carries the next UIFlag together with an untyped extra payload, which the receiver has to cast.
/// </summary>
public interface ISecondFlagToWorld
{
    UIFlag NextUIFlag { get; }
    object ExData { get; }
}

public interface IShareContent
{
    string GetContent();
    bool CanShare();
}

public interface IWelfare
{
    void OnClickBtn();
    bool IsOpening();
    string GetSpritName();
    bool GetState();
}

enum InviteStudioError
{
    Success = 0,
    NotInRoom,
    RoomNotSupport,
    NotHost,
    NotCouple,
    TooMany,
    TooFrequent,
    InOtherPlace,
    InviteSelf,
    InvalidData,
    AlreadyInPhotoRoom,
}

public enum InviteeType
{
    Room = 0,
    Studio,
}

public enum ItemBagFilter
{
    ALL = 0,
    HAIR,
    JACKET,
    PANT,
    SHOES,
    PROPS,
    BADGE,
    HANDWING,
    WEDDINGRING,
    OTHER,
}

enum KickStudioPlayerError
{
    Success = 0,
    NotHost,
    NotInRoom,
    BeKickedPlayerNotInRoom,
    KickSelf,
    UnKnown,
}

public enum LBSGetInfoType
{
    WorldUI_EnterMap = 0,
    FriendUI_GetNearby,
}

public enum LanternEnterZoneType
{
    Normal = 0,
    StageWin,
    StageLose,
    AfterStory,
}

public enum LanternStroyType
{
    None = 0,
    StarDust,
    ZoneEnter,
    StageStart,
    StageEnd,
}

public enum LanternTweenAlphaType
{
    None = 0,
    PictureUI,
    PictureList,
    MainCoverUI,
    SectionUI,
    SectionList,
}

public enum LiveRoomOption
{
    ViewCard = 0,
    Vote,
    Kick,
}

public enum MALL_GOODS_BUYFROM_TYPE
{
    /// <summary>
    /// BEGIN at -1 and MAX at 4 bracket the valid values 0 to 3, so a value v is in range when
    /// BEGIN &lt; v &lt; MAX.
    /// </summary>
    GOODS_BUYFROM_TYPE_BEGIN = -1,
    GOODS_BUYFROM_TYPE_SHOPCART = 0,
    GOODS_BUYFROM_TYPE_SAVEMOULD,
    GOODS_BUYFROM_TYPE_QUICKBILL,
    GOODS_BUYFROM_TYPE_QUICKBILLANDUSED,
    GOODS_BUYFROM_TYPE_MAX,
}

public enum MALL_GOODS_TOTAL_MIN_TYPE
{
    /// <summary>
    /// Same bracket layout: the valid values 0 to 3 lie between BEGIN at -1 and MAX at 4.
    /// </summary>
    GOODS_MIN_TYPE_BEGIN = -1,
    GOODS_MIN_TYPE_0 = 0,
    GOODS_MIN_TYPE_1,
    GOODS_MIN_TYPE_2,
    GOODS_MIN_TYPE_3,
    GOODS_MIN_TYPE_MAX,
}

public enum MailContentBtnType
{
    OpenURL = 0,
    Copy,
}

public enum MallSpecialSearchType
{
    None = 0,
    GroupBuying,
    LimitedEdition,
    Auction,
}

public enum MallSpecialState
{
    None = 0,
    ComingSoon,
    OnSale,
    Finished,
}

public enum MatchCountDown
{
    Ready = 0,
    Go,
}

public enum MedalConditionType
{
    Level = 0,
    VIPLevel,
    BuyItem,
    UseMoney,
    Rank,
    ClothEffect,
    MAX,
}

public enum MedalKindEnum
{
    /// <summary>
    /// Starts at 1; MAX is 10, one past Special at 9.
    /// </summary>
    VIP = 1,
    Loveliness,
    Mood,
    Version,
    Fashion,
    Other,
    Honour,
    Privilege,
    Special,
    MAX,
}

public enum MsgBoxInfoType
{
    None = 0,
    Message,
    Function,
}

public enum OUS_DIRECTION
{
    /// <summary>
    /// Eight directions in clockwise order, from up at 0 to LEFTUP at 7.
    /// </summary>
    eOUS_DIRECTION_UP = 0,
    eOUS_DIRECTION_RIGHTUP,
    eOUS_DIRECTION_RIGHT,
    eOUS_DIRECTION_RIGHTDOWN,
    eOUS_DIRECTION_DOWN,
    eOUS_DIRECTION_DOWNLEFT,
    eOUS_DIRECTION_LEFT,
    eOUS_DIRECTION_LEFTUP,
}

public enum OpenEggType
{
    None = 0,
    Together,
    OpenAlone,
    BeOpen,
    System,
}

public enum OptionListType
{
    DanceGroupHallOption = 0,
    ManageDanceGroupMember,
    ManageApplication,
}

public enum OptionType
{
    Scan = 0,
    Add,
    Forbid,
    Private,
    Delete,
    ReworkNotes,
}

/// <summary>
/// Void callback delegates that take zero to three arguments; the generic forms fix the argument
/// types where they are used.
/// </summary>
public delegate void PCallback();
public delegate void PCallback<T>(T arg1);
public delegate void PCallback<T, U>(T arg1, U arg2);
public delegate void PCallback<T, U, V>(T arg1, U arg2, V arg3);

public enum PEventMessage
{
    /// <summary>
    /// Starts at 1, so 0 is not a named event; values run up to UploadPhotoNotice at 16.
    /// </summary>
    Login = 1,
    Payment,
    UserCenter,
    LoginOut,
    BindAccount,
    SwitchAccount,
    InviteFriend,
    EnterWorld,
    ExitWorld,
    ContactUs,
    Match,
    Announcement,
    IntegralWall,
    AntiAddiction,
    VIP,
    UploadPhotoNotice,
}

public enum PID
{
    None = 0,
    Internal,
    DownJoy,
    UCWeb,
    Tencent,
    WL91,
    MIUI,
    IOS,
    QH360,
    BAIDU,
    KUWO,
    I4399,
    PPHelp,
    TTDT,
    KINGSOFT,
    Efunfun,
    GAMECENTER,
    YUENAN,
    DDL,
    OPPO,
    WDJ,
    KUAIYONG,
    TONGBUTUI,
    ANZHI,
    LENOVO,
    ALIBABA,
    YINGYONGHUI,
    SGMY,
    VIVO,
    XUNLEI,
    SY37,
    ENG_DDL,
    HUAWEI,
    THAILAND,
    INDONESIA,
    /// <summary>
    /// Explicit values begin here. 35 is skipped, the next jump skips 37 and 38, and the one after
    /// skips 44. Max is therefore 55 while there are 51 real members, so Max is not a member count.
    /// </summary>
    MUMAYI = 36,
    KUGOU = 39,
    AMIGO,
    PPW,
    AISI,
    YYGAME,
    ITOOLS = 45,
    BRAZIL,
    PPS,
    DOUDOU,
    YOUYOU,
    KOREA,
    JIEJI,
    DIANXIN,
    YOUKU,
    KUPAI,
    Max,
}

public enum Package_Type
{
    Invalid = 0,
    New,
    All,
}

public enum Pay_Type
{
    None = 0,
    MB,
    MBbindAndGlodCoinPencent,
    GlodCoin,
    MBbind,
}

public enum PetDanceEmotion
{
    None = 0,
    Celebrate,
    BeProud,
    PlayCute,
    Upset,
    Cry,
}

public enum PetDanceMood
{
    None = 0,
    Happy,
    Upset,
}

public enum PetInfoType
{
    FromMyPet = 0,
    FromFriendPet,
}

public enum PetListType
{
    FromMyPet = 0,
    FromImproveQuality,
    FromUpgrade,
    FromFeeding,
    FromSkillTraining,
}

public enum PhysicsType
{
    Player = 0,
    NPCMinister,
    NPCGuide,
    NPCDancePartner,
    NPCLantern,
}

/// <summary>
/// Internal like the studio error enums, with Cloth at 0 and Seal at 1.
/// </summary>
enum PickType
{
    Cloth = 0,
    Seal,
}

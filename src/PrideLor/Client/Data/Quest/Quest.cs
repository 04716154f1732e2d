using PrideLor.Client.Common;
using PrideLor.Client.Logic;
using PrideLor.Client.Common.Messenger;
using PrideLor.Client.Data;
using UnityEngine;

namespace PrideLor.Client.Data.Quest
{
    /// <summary>
    /// Model, scene and music IDs all start at 1, so 0 can stand for no ID.
    /// </summary>
    public enum GAME_CONST
    {
        MIN_MODEL_ID		= 1,        // 最小模型ID
        MIN_SCENE_ID		= 1,        // 最小场景ID
        MIN_MUSIC_ID		= 1,        // 最小乐曲ID
    };

	// 任务开启类型
    public enum QUESTSTARTTYPE
    {
        QST_BYNONE		= 0,      //无限制
        QST_BYSYS_SEND	        = 1,      //系统发放
        QST_BYSELF_ACEPT        = 2,      //玩家主动接取
    };

    // 任务类型
    public enum QUEST_CATEGORY
    {
        QT_INVALID = 0,           // 无效任务
    };

    // 任务奖励类型
    public enum Quest_Reward_Type
    {
        Quest_Reward_None = 0,           // 无
        Quest_Reward_Exp = 1,            // 经验
        Quest_Reward_Money = 2,          // 金钱
        Quest_Reward_Honor = 3,          // 荣誉
        Quest_Reward_Contribution = 4,   // 舞团贡献
        Quest_Reward_VipValue = 5,       // VIP经验
        Quest_Reward_Intimacy = 6,       // 亲密度
        Quest_Reward_Item = 7,           // 物品
        Quest_Reward_BindMCoin = 8,      // 绑定M币
        Quest_VipReward_Exp = 9,            // Vip额外经验
        Quest_VipReward_Money = 10,          // Vip额外金钱
        Quest_VipReward_Honor = 11,          // Vip额外荣誉
        Quest_VipReward_Contribution = 12,   // Vip额外舞团贡献
        Quest_VipReward_VipValue = 13,       // Vip额外VIP经验
        Quest_VipReward_Intimacy = 14,       // Vip额外亲密度
        Quest_VipReward_Item = 15,           // Vip额外物品
        Quest_VipReward_BindMCoin = 16,      // Vip额外绑定M币
        /// <summary>
        /// Quest_Reward_MAX is one past the last valid value, so it can serve as a loop bound or
        /// array size of 17.
        /// </summary>
        Quest_Reward_MAX = 17,               // 任务奖励类型最大值
    };

    // 任务失败原因
    public enum QUEST_FAIL_REASON
    {
        QFR_Unknown = 0,          // 未知
        QFR_WrongRoleID = 1,          // 角色ID错误
        QFR_WrongQuestID = 2,          // 任务ID错误
        QFR_HasAccepted = 3,          // 已接取此任务
        QFR_HasDone = 4,          // 已完成此任务
        QFR_NoStartItem = 5,          // 没有开始任务的物品
        QFR_BagFull = 6,          // 领取任务时，背包满
        QFR_LevelWrong = 7,          // 等级不符
        QFR_TeammateLevelWrong = 8,          // 队友等级不符
        QFR_HonorNotEnough = 9,          // 荣誉不够
    };

    // 任务类型
    public enum eQuestGroupType
    {
        GROW = 1,          // 成长
        DALIY = 2,          // 日常
		ACTIVITY=5,			// 活动
		GUIDE=6,			//新手引导
		NORMAL=8,			//普通
		DANCE_GROUP=9,		//舞团
		MARRIAGE=10,		//婚姻
    }

    public enum eQuestTypeNew
    {
        eQuestTypeNew_Invalid=0,        //无效
        eQuestTypeNew_Grow,             //成长类
        eQuestTypeNew_Daily,            //日常
        eQuestTypeNew_Activity,         //活动
        eQuestTypeNew_Guide,            //新手引导
        eQuestTypeNew_Custom,           //日程任务
    };

    //商城新手引导完成类型，需要和服务端枚举保持一致
    public enum CompleteUseFunction
    {
        UF_None = 0,
        UF_ChangeName = 1,              //改名
        UF_ChangeDescribe = 2,          //介绍
        UF_ChangeTitle = 3,             //称号
        UF_ChangeSpecialTitle = 4,      //特殊称号
        UF_BuyItem = 5,                 //购买物品
        UF_UseLucky = 6,                //使用幸运符
        UF_ChargeTurntable = 7,         //充值抽奖
        UF_TenLucky = 8,                //直接十连抽
        UF_SaveImage = 9,               //保存截图
        UF_ReceiveVIP = 10,             //领取VIP奖励
        UF_CreateRoom = 11,             //创建房间
        UF_PhotographSingle = 12,       //单人拍照
        UF_PhotographLover = 13,        //情侣拍照
        UF_PhotographMuti = 14,         //多人拍照
        UF_SharePhoto = 15,             //分享照片
        UF_PhotographSuccess = 16,      //拍照引发成功
        UF_UploadPhotograph = 17,       //上传照片
        UF_SendDanceRequire = 18,       //发起腾讯微博
        UF_RewardSevenDay = 19,         //七日大奖
        UF_RewardCheckIn = 20,          //签到奖励
        UF_RewardReCheckIn = 21,        //补签
        UF_OpenMall = 22,               //打开商城
        UF_AddFriend = 23,              //添加好友
		/// <summary>
		/// Tutorial values 24 to 29 continue the explicit numbering, so a new member takes 30.
		/// </summary>
		UF_WatchGuideTradition=24,		//观看新手教程--传统
		UF_WatchGuideOsu=25,			//观看新手教程--OSU
		UF_WatchGuideRhythm=26,			//观看新手教程--节奏跑
		UF_WatchGuideADB=27,			//观看新手教程--飞机头
		UF_WatchGuideRainBow=28,		//观看新手教程--彩虹跑
		UF_WatchGuideSuperOsu=29,		//观看新手教程--急速OSU
    };

    // 任务出错原因
    public enum QUEST_ERROR_REASON
    {
        QER_Faild = 1,          // 失败
        QER_NoTask = 2,          // 没有任务
        QER_CantTalkToNPC = 3,          // 不能和NPC说话
        QER_CantKillMonster = 4,          // 不能杀怪
        QER_CantGetItem = 5,          // 不能获取物品
        QER_NotAccept = 6,          // 未接任务
        QER_Doing = 7,          // 任务中
        QER_Completed = 8,          // 任务完成
        QER_NotComplete = 9,          // 任务未完成
        QER_AlreadyAccepted = 10,         // 已接任务
        QER_AlreadyCompleted = 11,         // 已完成任务
        QER_NotFound = 12,         // 无任务表项
        QER_BagNotAbleToEnoughSpace = 13,         // 背包空间不足
        QER_MinLevelNotReach = 14,         // 等级不够
        QER_PreQuestNotDone = 15,         // 未完成前置任务
        QER_NeedItemNotEnough = 16,         // 需要物品不足
        QER_NotReceive = 17,         // 未领取任务
        QER_TimeLimitNotReach = 18,         //时间不到
        QER_PreLastDayQuestNotDone = 19,         //前日任务没有完成
        QER_LastDayQuestNotComplete = 20,   //昨日任务没有完成
        QER_NotEnoughVipRank = 21,          // vip等级不够
        QER_MustNotOwnMode = 22,            // 不能拥有舞步
        QER_MustOwnMode = 23,               // 必须拥有舞步
        QER_MustNotOwnScene = 24,           // 不能拥有场景
        QER_MustOwnScene = 25,              // 必须拥有场景
        QER_MustNotOwnMusic = 26,           // 不能拥有音乐
        QER_MustOwnMusic = 27,              // 必须拥有音乐
        QER_MustNoFriend = 28,              // 必须没有好友
        QER_NotEnoughFriend = 29,           // 没有足够的好友
        QER_MustNoLover = 30,            // 必须没有情侣
        QER_MustNoHusband = 31,            // 必须没有丈夫
        QER_MustNotInGroup = 32,            // 必须不在舞团里
        QER_MustFemale = 33,                // 必须是女生
        QER_MustMale = 34,                // 必须是男生
        QER_WrongToObtainItem = 35,       //领取时不应当使用ObtainItem
        QER_MustInGroup = 36,                // 必须在舞团中
    }


    /// <summary>
    /// Implicit values 0 to 5 follow the order of a quest's progress, from unread to reward
    /// claimed.
    /// </summary>
    public enum QuestState
    {
        None,       // 未知
        UnRead,     // 未读
        HaveRead,   // 已读
        Doing,      // 进行中
        UnAward,    // 未领取
        HaveAward,  // 已领取
    }

    /// <summary>
    /// /活动类型
    /// </summary>
    public enum eQuestRoundType
    {
        NONE = 0,            // 无限制
        NO_WAIT_TIME = 1,            // 活动开始后固定时间内不可用
        HAS_WAIT_TIME = 2
    }
    /// <summary>
    /// 任务目标类型
    /// </summary>

    public enum QuestTargetType
    {
        MUSIC=0,//无乐曲限制
        ITEM_USE=1,//道具使用
        ITEM_COLLECTION=2,//收集道具
        LEVEL =3,//达到舞者等级
        HOTVALUE=4,//达到指定的魅力值
        FRIEND_COUNT=5,//好友数量大于X
        MARRIAGE_LEVEL=6,//情侣亲密度大于X
        GROUP_LEVEL=7,//舞团等级大于X
        SCHOOL=8,//学员  已经进入了舞校
        MUSICGRADE=9,//获得特定乐曲评价
        BUYITEMCOUNT=10,//用m币购买指定金额的商品
		DANCEGROUPCOUNT=11,//参与舞团的次数
		COUPLECOUNT=12,//参与情侣活动的次数
    }

    // 任务完成条件
    public enum Quest_Complete_Type
    {
        Quest_Complete_None = 0,          // 无
        Quest_Complete_Level = 1,          // 等级
        Quest_Complete_FriendCount = 2,          // 好友数量
        Quest_Complete_VipLevel = 3,          // Vip等级
        Quest_Complete_HasLover = 4,          // 异性好友
        Quest_Complete_HasMarried = 5,          // 已结婚
        Quest_Complete_Intimacy = 6,          // 亲密度
        Quest_Complete_HasDanceGroup = 7,          // 已参加舞团
        Quest_Complete_DanceGroupContribution = 8,          // 已有舞团贡献
        Quest_Complete_DanceGroupTotalContribution = 9,          // 舞团总贡献
        Quest_Complete_DanceGroupTotalHonor = 10,        // 舞团总荣誉
        Quest_Complete_UseCloth = 11,        // 使用服饰
        Quest_Complete_UseItem = 12,        // 使用道具
        Quest_Complete_ObtainItem = 13,        // 获取物品
        Quest_Complete_OpenWeb = 14,        // 打开网页
        Quest_Complete_UseFunction = 15,        // 查看游戏功能--见Enum_CustomFunc
        Quest_Complete_UseMusic = 16,        // 使用乐曲
        Quest_Complete_Item = 17,        // 物品
        Quest_Complete_OpenComponent = 18,        // 打开组件 
        Quest_Complete_MatchMusicEnd = 19,        // 玩摇摆结束 
        /// <summary>
        /// CommonMax marks the end of the general range, and new general conditions must stay below
        /// 50.
        /// </summary>
        Quest_Complete_CommonMax = 20,        // 通用最大值

        Music_Complete_None = 50,        // 无
        Music_Complete_Scene = 51,        // 场景
        Music_Complete_Diff = 52,        // 难度
        Music_Complete_SceneHuman = 53,        // 和玩家一起跳舞
        Music_Complete_SceneFriend = 54,        // 和好友一起跳舞
        Music_Complete_HasLover = 55,        // 和异性好友一起跳舞
        Music_Complete_DanceGroup = 56,        // 舞团舞曲
        Music_Complete_Rank = 57,        // 排名
        Music_Complete_EvalLevel = 58,        // 评分等级
        Music_Complete_Free = 59,        // 休闲舞曲
        Music_Complete_Team = 60,        // 组队舞曲
        Music_Complete_Score = 61,        // 分值
        Music_Complete_Perfect = 62,        // 最高perfect数
        Music_Complete_ConPerfect = 63,        // 最大连续perfect数
        Music_Complete_Combo = 64,        // 最大连击数
        Music_Complete_MissMax = 65,        // 允许miss数
        Music_Complete_Model = 66,        // 舞蹈
        /// <summary>
        /// MusicMax marks the end of the music range.
        /// </summary>
        Music_Complete_MusicMax = 67,        // 音乐最大值
    };

    // 任务条件类型
    public enum Quest_Condition_Type
    {
        Quest_Condition_None = 0,        // 无
        Quest_Condition_LevelMin = 1,        // 最低等级
        Quest_Condition_VipLevel = 2,        // Vip等级
        Quest_Condition_Sex = 3,        // 性别
        Quest_Condition_XingZuo = 4,        // 星座
        Quest_Condition_HasLover = 5,        // 必须有异性好友
        Quest_Condition_HasMarried = 6,        // 必须已结婚
        Quest_Condition_Intimacy = 7,        // 亲密度
        Quest_Condition_PreQuest = 8,        // 前置任务
        Quest_Condition_ObtainItem = 9,        // 获取物品
        Quest_Condition_UseItem = 10,       // 使用物品
        Quest_Condition_HasDanceGroup = 11,       // 必须已加入舞团
        Quest_Condition_DanceGroupContribution = 12,       // 已有舞团贡献
        Quest_Condition_DanceGroupLevel = 13,       // 舞团等级
        Quest_Condition_Item = 14,       // 物品
        Quest_Condition_ChargeVersion = 15,       // 版本条件
    };

    // 任务毁灭类型
    public enum Quest_Destroy_Type
    {
        Quest_Destroy_None = 0,       // 无
        Quest_Destroy_Level = 1,       // 等级
        Quest_Destroy_Divorce = 2,       // 离婚
        Quest_Destroy_LeaveDanceGroup = 3,       // 脱离舞团
    };
}

using UnityEngine;
using System;

using PrideLor.Client.Common;

/// <summary>
/// 全局变量
/// </summary>
public class GlobalValue
{
    #region 内部数据
    // 启动DLL
    public static IntPtr s_DBitmapClazz;
    // 游戏内部目录
    public static string s_ResDir = AppDir + "res/";
    /// <summary>
    /// Same value as s_ResDir; every s_In path below derives from this field and every s_ path from
    /// s_ResDir, so the two trees differ only if one of them changes.
    /// </summary>
    public static string s_InResDir = AppDir + "res/";
    #endregion

    #region 配置目录
    // 游戏配置文件目录
    public static string s_ConfDir = AppDir + "config/";
    // 游戏日志目录
    public static string s_LogDir = AppDir + "Logs/";
    #endregion

    #region 资源目录
    // 游戏静态数据资源目录
    public static string s_StaDataDir = s_ResDir + "StaticData/";
    /// <summary>
    /// Each folder appears twice, s_X under s_ResDir and s_InX under s_InResDir, both ending with a
    /// slash.
    /// </summary>
    public static string s_InStaDataDir = s_InResDir + "StaticData/";
    // 游戏音乐资源目录
    public static string s_MusicDir = s_ResDir + "Music/";
    public static string s_InMusicDir = s_InResDir + "Music/";
    // 游戏Shader目录
    public static string s_ShaderDir = s_ResDir;
    /// <summary>
    /// Shader and bone folders are res/ itself; only pet bones get a subfolder.
    /// </summary>
    public static string s_InShaderDir = s_InResDir;
    // 游戏动作目录
    public static string s_BoneDir = s_ResDir;
    public static string s_BonePetDir = s_ResDir + "PetBones/";
    public static string s_InBoneDir = s_InResDir;
    public static string s_InBonePetDir = s_InResDir + "PetBones/";
    // 游戏动画目录
    public static string s_AniDir = s_ResDir + "Animations/";
    public static string s_InAniDir = s_InResDir + "Animations/";
    // 游戏材质目录
    public static string s_MaterialDir = s_ResDir + "Materials/";
    public static string s_InMaterialDir = s_InResDir + "Materials/";
    // 游戏特效目录
    public static string s_EffectDir = s_ResDir + "Effect/";
    public static string s_InEffectDir = s_InResDir + "Effect/";
    // 游戏场景目录
    public static string s_StageDir = s_ResDir + "Scenes/";
    public static string s_InStageDir = s_InResDir + "Scenes/";
    // 游戏UI目录
    public static string s_UITextureDir = s_ResDir + "UI/Texture/";
    public static string s_InUITextureDir = s_InResDir + "UI/Texture/";
    public static string s_UIAtlasDir = s_ResDir + "UI/Atlas/";
    public static string s_InUIAtlasDir = s_InResDir + "UI/Atlas/";
    // 游戏图片目录
    public static string s_ImageDir = AppDir + "picture/";
    //游戏UI目录
    public static string s_UIDir = s_ResDir + "UI/";
    public static string s_InUIDir = s_InResDir + "UI/";

    /// <summary>
    /// 宠物子目录前缀
    /// </summary>
    public static string s_PetChildDir = "Pets/";

    /// <summary>
    /// 强化特效目录
    /// </summary>
    public static string s_EnchantEffectDir = "EnchantEffect/";

    /// <summary>
    /// 强化光效目录
    /// </summary>
    public static string s_EnchantLightDir = "EnchantEffect/LightMaterial/";
    // 着色器目录
    public static string s_ShaderExtendDir = s_ResDir + "ShaderExtend/";
    public static string s_InShaderExtendDir = s_InResDir + "ShaderExtend/";
    #endregion

    #region 资源WWW目录
    // 游戏静态数据资源目录
    public static string s_StaDataWWWDir = "file://" + s_StaDataDir;
    /// <summary>
    /// Each WWW path copies the finished string at initialization, so a later assignment to
    /// s_ResDir or a folder field does not change it.
    /// </summary>
    public static string s_InStaDataWWWDir = "file://" + s_InStaDataDir;
    // 游戏音乐资源目录
    public static string s_MusicWWWDir = "file://" + s_MusicDir;
    public static string s_InMusicWWWDir = "file://" + s_InMusicDir;
    // 游戏Shader目录
    public static string s_ShaderWWWDir = "file://" + s_ShaderDir;
    public static string s_InShaderWWWDir = "file://" + s_InShaderDir;
    // 游戏动作目录
    public static string s_BoneWWWDir = "file://" + s_BoneDir;
    public static string s_BonePetWWWDir = "file://" + s_BonePetDir;
    public static string s_InBoneWWWDir = "file://" + s_InBoneDir;
    public static string s_InBonePetWWWDir = "file://" + s_InBonePetDir;
    // 游戏动画目录
    public static string s_AniWWWDir = "file://" + s_AniDir;
    public static string s_InAniWWWDir = "file://" + s_InAniDir;
    // 游戏材质目录
    public static string s_MaterialWWWDir = "file://" + s_MaterialDir;
    public static string s_InMaterialWWWDir = "file://" + s_InMaterialDir;
    // 游戏特效目录
    public static string s_EffectWWWDir = "file://" + s_EffectDir;
    public static string s_InEffectWWWDir = "file://" + s_InEffectDir;
    // 游戏场景目录
    public static string s_StageWWWDir = "file://" + s_StageDir;
    public static string s_InStageWWWDir = "file://" + s_InStageDir;
    // 游戏UI目录
    public static string s_UITextureWWWDir = "file://" + s_UITextureDir;
    public static string s_InUITextureWWWDir = "file://" + s_InUITextureDir;
    public static string s_UIAtlasWWWDir = "file://" + s_UIAtlasDir;
    public static string s_InUIAtlasWWWDir = "file://" + s_InUIAtlasDir;
    // 游戏头像目录
    public static string s_ImageWWWDir = "file://" + s_ImageDir;
    //游戏UI目录
    public static string s_UIWWWDir = "file://" + s_UIDir;
    public static string s_InUIWWWDir = "file://" + s_InUIDir;
    // 着色器扩展目录
    public static string s_ShaderExtendWWWDir = "file://" + s_ShaderExtendDir;
    public static string s_InShaderExtendWWWDir = "file://" + s_InShaderExtendDir;
    #endregion

    #region 静态数据
    // UI字体
    public static UIFont s_UIFont = null;
    // Player称号模板
    public static PlayerTitle s_PlayerTitle = null;
    // 宠物称号模板
    public static PetTitle s_PetTitle = null;
    // Player喊话模板
    public static ChatBubble s_ChatBubble = null;
    // 宠物喊话
    public static PetChatBubble s_PetChatBubble = null;
    // 垂直同步
    public static int s_IdleVSync = 2;
    public static int s_PlayVSync = 0;
    #endregion

    #region 静态数据文件
    // 静态道具数据
    public static string s_SDItemInfo = "iteminfo.bytes";
    // 静态音乐数据
    public static string s_SDMusicInfo = "musicinfo.bytes";
    // 静态特效数据
    public static string s_SDEffectInfo = "EffectInfo.bytes";
    // 等级经验
    public static string s_SDLevExpInfo = "LevExp.bytes";
    // 成就数据
    public static string s_SDAchieveInfo = "achievement.bytes";
    // 聊天动作数据
    public static string s_SDChatMotion = "chatmotion.bytes";
    // 聊天敏感词过滤数据
    public static string s_SDChatDeny = "chatdeny.txt"; 
    // Loading提示
    public static string s_SDLoadingTip = "loadingtip.txt";

	// 系统提示
	public static string s_SDSystemTip = "systemtip.txt";
    // 分享提示
    public static string s_SDShareTip = "share.txt";
	// 情侣亲密度数据
    public static string s_SDCoupleIntimacyInfo = "CoupleIntumacy.bytes";
	// 婚庆数据
    public static string s_SDWeddingRoomInfo = "WeddingInfo.bytes";
	// 摄影工作室数据
    public static string s_SDStudioInfo = "PhotoStudioInfo.bytes";
	// 游艺机
    public static string s_SDAmusementInfo = "Amusement.bytes";
	// 魔法灯
    public static string s_SDLanternInfo = "MagicLamp.bytes"; 
	// 转职动画
	public static string s_SDTransAni = "TransformAni.bytes";
    //随机玩家的名字
    public static string s_SDRoleName = "RandomRoleName.bytes"; 
    // 宠物蛋
    public static string s_SDPetEggInfo = "PetEgg.bytes";
    // 宠物
    public static string s_SDPetInfo = "PetDisplay.bytes";

    #endregion

    #region 外部数据
    // 外部缓存目录
    private static string s_AppDir = null;
    /// <summary>
    /// Resolved through GlobalFunc.GetAppDir and cached. The first read happens while s_ResDir
    /// initializes. The s_AppDir = null initializer comes after s_ResDir in textual order, so it
    /// clears that cache, and the next read resolves the path again.
    /// </summary>
    public static string AppDir
    {
        get
        {
            if (s_AppDir == null)
            {
                s_AppDir = GlobalFunc.GetAppDir();
            }
            return s_AppDir;
        }
    }
    // sd卡存储目录
    private static string s_StorageDir = null;
    /// <summary>
    /// Cached after the first non-null lookup. On Android, GetAppDir reads it during static
    /// initialization, and its own null initializer later clears that value, just as with s_AppDir.
    /// </summary>
    public static string StorageDir
    {
        get
        {
            if (s_StorageDir == null)
            {
                s_StorageDir = GlobalFunc.GetStorageDir();
            }
            return s_StorageDir;
        }
    }
    // sd卡根目录
    private static string s_StorageRootDir = null;
    public static string StorageRootDir
    {
        get
        {
            if (s_StorageRootDir == null)
            {
                s_StorageRootDir = GlobalFunc.GetStorageRootDir();
            }
            return s_StorageRootDir;
        }
    }
    // 分包大小
    private static string s_PackageSize = null;
    /// <summary>
    /// A null result from GlobalFunc.GetPackageSize is not cached, so each read asks again until a
    /// value arrives.
    /// </summary>
    public static string PackageSize
    {
        get
        {
            if (s_PackageSize == null)
            {
                s_PackageSize = GlobalFunc.GetPackageSize();
            }
            return s_PackageSize;
        }
    }
    //分包类型
    private static Package_Type sPackageType = Package_Type.Invalid;
    /// <summary>
    /// Invalid marks an unresolved type: the first read asks GlobalFunc.IsNewPackage and stores New
    /// or All. The setter overrides that value, and setting Invalid makes the next read resolve
    /// again.
    /// </summary>
    public static Package_Type s_PackageType
    {
        get
        {
            if (sPackageType == Package_Type.Invalid)
            {
                sPackageType = GlobalFunc.IsNewPackage() ? Package_Type.New : Package_Type.All;
            }
            return sPackageType;
        }
        set
        {
            sPackageType = value;
        }
    }
    // 平台类型
    public static Platform_Type s_Platform
    {
        // Always YUENAN; the Internal value is replaced before return.
        get
        {
            Platform_Type ret = Platform_Type.Internal;
            ret = Platform_Type.YUENAN;
            return ret;
        }
    }
    // 版本类型
    public static Version_Type s_Version
    {
        get
        {
            return Version_Type.Free;
        }
    }
    // 模拟运行
    public static bool SimulateInEditor
    {
        get
        {
            return false;
        }
    }
    #endregion
}

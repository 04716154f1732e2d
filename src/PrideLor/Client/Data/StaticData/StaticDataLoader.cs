/*
 * Opens each static data file under a directory and passes the open stream to one or more manager
 * load methods, folding their results into one success flag per group. Each group runs at most
 * once per process: its nullable flag stays null until the first run finishes, and after that the
 * stored result is returned and the directory argument ignored. Text files go to their managers by
 * path. Binary tables go through LoadTable, which opens the stream, logs failures and closes it.
 */
using System;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Chat;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network.Music;
using UnityEngine;

namespace PrideLor.Client.Data.StaticData
{
    /// <summary>
    /// Loads the static data folder (GlobalValue.s_StaDataDir) into the managers: the texts the
    /// login screens need first, then the game's tables. Each file that fails is logged. The
    /// managers are filled once (some add to what they hold); a later call answers the first
    /// call's result.
    /// </summary>
    public static partial class StaticDataLoader
    {
        /// <summary>
        /// Null means not yet attempted. A failed run is stored as false and never retried.
        /// </summary>
        private static bool? s_bRequiredLoaded = null;
        private static bool? s_bClientLoaded = null;

        // The files GlobalValue names, and the dance mode table.
        public const string s_SDItemInfo = "iteminfo.bytes";
        public const string s_SDMusicInfo = "musicinfo.bytes";
        public const string s_SDEffectInfo = "EffectInfo.bytes";
        public const string s_SDLevExpInfo = "LevExp.bytes";
        public const string s_SDChatMotion = "chatmotion.bytes";
        public const string s_SDChatDeny = "chatdeny.txt";
        public const string s_SDLoadingTip = "loadingtip.txt";
        public const string s_SDSystemTip = "systemtip.txt";
        public const string s_SDShareTip = "share.txt";
        public const string s_SDCoupleIntimacyInfo = "CoupleIntumacy.bytes";
        public const string s_SDWeddingRoomInfo = "WeddingInfo.bytes";
        public const string s_SDStudioInfo = "PhotoStudioInfo.bytes";
        public const string s_SDAmusementInfo = "Amusement.bytes";
        public const string s_SDLanternInfo = "MagicLamp.bytes";
        public const string s_SDRoleName = "RandomRoleName.bytes";
        public const string s_SDPetEggInfo = "PetEgg.bytes";
        public const string s_SDPetInfo = "PetDisplay.bytes";
        public const string s_SDModelInfo = "ModelInfo.bytes";
        public const string s_SDTransAni = "TransformAni.bytes";

        /// <summary>
        /// The texts and names the login and create-role screens use.
        /// </summary>
        public static bool LoadRequiredData(string strDir)
        {
            if (s_bRequiredLoaded.HasValue)
            {
                return s_bRequiredLoaded.Value;
            }
            // Uses &= rather than && so every file is still attempted and logged after an earlier
            // failure.
            bool bRet = SystemTipsMgr.LoadSysTips(strDir + s_SDSystemTip);
            bRet &= LoadingTipsMgr.LoadTips(strDir + s_SDLoadingTip);
            bRet &= ShareContentMgr.LoadShareContent(strDir + s_SDShareTip);
            bRet &= CChatDenyMgr.LoadChatDeny(strDir + s_SDChatDeny);
            bRet &= LoadTable(strDir, s_SDRoleName, RoleNameMgr.LoadRoleName);
            s_bRequiredLoaded = bRet;
            return bRet;
        }

        /// <summary>
        /// The game's tables.
        /// </summary>
        public static bool LoadClientData(string strDir)
        {
            if (s_bClientLoaded.HasValue)
            {
                return s_bClientLoaded.Value;
            }
            bool bRet = LoadTable(strDir, s_SDItemInfo, ItemDataMgr.LoadItemInfo);
            // Music and scene data share one file, with the scene table following the music table
            // in the stream. The order of these two calls must not change, and the scene load is
            // skipped if the music load fails.
            bRet &= LoadTable(strDir, s_SDMusicInfo, file => CMusicInfoManager.MusicDataMgr.LoadMusicInfo(file) && SceneDataMgr.LoadSceneInfo(file));
            bRet &= LoadTable(strDir, s_SDModelInfo, ModelDataMgr.LoadModelInfo);
            bRet &= LoadTable(strDir, s_SDEffectInfo, EffectInfoMgr.LoadEffectInfo);
            bRet &= LoadTable(strDir, s_SDLevExpInfo, ExpDataMgr.LoadLevExp);
            bRet &= LoadTable(strDir, s_SDChatMotion, ChatMotionMgr.LoadChatMotion);
            bRet &= LoadTable(strDir, s_SDCoupleIntimacyInfo, CoupleIntiMgr.LoadCoupleIntimacy);
            // The same rule holds here: couple animations follow the wedding room data in one
            // stream and are skipped if that load fails.
            bRet &= LoadTable(strDir, s_SDWeddingRoomInfo, file => WeddingRoomMgr.LoadWeddingRoomInfo(file) && CoupleAnimationMgr.LoadCoupleAnimation(file));
            bRet &= LoadTable(strDir, s_SDStudioInfo, StudioInfoMgr.LoadStudioInfo);
            bRet &= LoadTable(strDir, s_SDAmusementInfo, AmusementMgr.LoadAmusementInfo);
            bRet &= LoadTable(strDir, s_SDLanternInfo, LanternMgr.LoadLanternInfo);
            bRet &= LoadTable(strDir, s_SDPetEggInfo, PetMgr.LoadPetEggConfig);
            bRet &= LoadTable(strDir, s_SDPetInfo, PetMgr.LoadPetConfig);
            bRet &= LoadTable(strDir, s_SDTransAni, TransformAniDataMgr.LoadTransformAni);
            s_bClientLoaded = bRet;
            return bRet;
        }

        /// <summary>
        /// Builds the path by plain concatenation, so strDir must end with a separator. A file that
        /// cannot be opened is logged and counted as failed without calling load.
        /// </summary>
        private static bool LoadTable(string strDir, string strFile, Func<XQFileStream, bool> load)
        {
            XQFileStream file = new XQFileStream();
            if (!file.Open(strDir + strFile))
            {
                Debug.LogError("StaticDataLoader: cannot open " + strDir + strFile);
                return false;
            }
            bool bRet = load(file);
            if (!bRet)
            {
                Debug.LogError("StaticDataLoader: " + strFile + " failed to load");
            }
            // Closed after load returns, whether it succeeded or not.
            file.Close();
            return bRet;
        }
    }
}

/*
 * Wraps one lazily created AssetLoader for animation bundles, loading clips by name as coroutine
 * steps and releasing them by name. A scene load records each clip name in that scene's list
 * before loading it, so repeating a scene load skips names already present. The matching Clear
 * call releases every recorded name once and empties the list, and the Exist properties report
 * whether a scene's list is non-empty. Single loads are recorded in no list, so each
 * LoadSingleAnimation needs its own ReleaseSignleAnimation.
 */
using System.Collections;
using System.Collections.Generic;
using PrideLor.Client.Common;
using UnityEngine;

namespace PrideLor.Client.Loader
{
    /// <summary>
    /// Loads the players' animation clips (one clip a bundle in res/Animations/), singly or as the
    /// set a scene needs, counting the users of each clip.
    /// </summary>
    public class AnimationLoader
    {
        public const string HelloBoy = "Boy_Hello";
        public const string HelloGirl = "Girl_Hello";
        public const string WalkBoy = "Boy_Walk";
        public const string WalkGirl = "Girl_Walk";
        public const string StandRoomBoy_A = "Boy_Stand_A";
        public const string StandRoomBoy_B = "Boy_Stand_B";
        public const string StandRoomBoy_C = "Boy_Stand_C";
        public const string StandRoomBoy_D = "Boy_Stand_D";
        public const string StandRoomGirl_A = "Girl_Stand_A";
        public const string StandRoomGirl_B = "Girl_Stand_B";
        public const string StandRoomGirl_C = "Girl_Stand_C";
        public const string StandRoomGirl_D = "Girl_Stand_D";
        public const string VIP_STAND_BOY_01 = "Boy_VIP_Stand_01";
        public const string VIP_STAND_BOY_02 = "Boy_VIP_Stand_02";
        public const string VIP_STAND_BOY_03 = "Boy_VIP_Stand_03";
        public const string VIP_STAND_GIRL_01 = "Girl_VIP_Stand_01";
        public const string VIP_STAND_GIRL_02 = "Girl_VIP_Stand_02";
        public const string VIP_STAND_GIRL_03 = "Girl_VIP_Stand_03";
        public const string StudioSingleBoy = "Boy_Studio_Single_";
        public const string StudioSingleGirl = "Girl_Studio_Single_";
        public const string StudioMultiBoy = "Boy_Studio_Multi_";
        public const string StudioMultiGirl = "Girl_Studio_Multi_";

        /// <summary>
        /// Both sexes' greeting, walk, four room stands and three VIP stands, loaded together for
        /// the room scene.
        /// </summary>
        private static readonly string[] s_RoomAnimations = { HelloBoy, HelloGirl, WalkBoy, WalkGirl,
            StandRoomBoy_A, StandRoomBoy_B, StandRoomBoy_C, StandRoomBoy_D,
            StandRoomGirl_A, StandRoomGirl_B, StandRoomGirl_C, StandRoomGirl_D,
            VIP_STAND_BOY_01, VIP_STAND_BOY_02, VIP_STAND_BOY_03, VIP_STAND_GIRL_01, VIP_STAND_GIRL_02, VIP_STAND_GIRL_03 };
        /// <summary>
        /// Used by the ceremony-out load. Role creation swaps the walks for the greetings.
        /// </summary>
        private static readonly string[] s_WalkAnimations = { WalkBoy, WalkGirl, StandRoomBoy_A, StandRoomGirl_A };
        private static readonly string[] s_RoleCreateAnimations = { HelloBoy, HelloGirl, StandRoomBoy_A, StandRoomGirl_A };

        private static AssetLoader s_AssetLoader = null;

        // The clips each scene loaded, released together when the scene clears them.
        private static List<string> s_RoomSceneAnis = new List<string>();
        private static List<string> s_StageSceneAnis = new List<string>();
        private static List<string> s_StudioSceneAnis = new List<string>();
        private static List<string> s_WeddingOutSceneAnis = new List<string>();
        private static List<string> s_CeremonyOutSceneAnis = new List<string>();
        private static List<string> s_GuideSceneAnis = new List<string>();
        private static List<string> s_RoleCreateAnis = new List<string>();

        /// <summary>
        /// Built on first use with the animation directories and the extension ".animation", taken
        /// from the bundle type's lowercased name.
        /// </summary>
        private static AssetLoader assetLoader
        {
            get
            {
                if (s_AssetLoader == null)
                {
                    s_AssetLoader = new AssetLoader();
                    s_AssetLoader.InitLoader(GlobalValue.s_AniWWWDir, GlobalValue.s_AniDir, GlobalValue.s_InAniWWWDir, GlobalValue.s_InAniDir, "." + AssetBundleType.Animation.ToString().ToLower());
                }
                return s_AssetLoader;
            }
        }

        public static bool RoomAniExist
        {
            get { return s_RoomSceneAnis.Count > 0; }
        }

        public static bool StudioAniExist
        {
            get { return s_StudioSceneAnis.Count > 0; }
        }

        public static bool WeddingAniExist
        {
            get { return s_WeddingOutSceneAnis.Count > 0; }
        }

        public static bool CeremonyAniExist
        {
            get { return s_CeremonyOutSceneAnis.Count > 0; }
        }

        public static AnimationClip GetAnimationClip(string aniName)
        {
            // Returns null if the asset is missing or is not an AnimationClip.
            return assetLoader.GetAsset(aniName, typeof(AnimationClip)) as AnimationClip;
        }

        public static IEnumerator LoadSingleAnimation(string aniName)
        {
            // Steps the loader's enumerator and yields null per step. The caller's coroutine waits
            // a frame each time, and the values the inner enumerator yields are dropped.
            IEnumerator itor = assetLoader.LoadAsset(aniName, false);
            while (itor.MoveNext())
            {
                yield return null;
            }
        }

        public static void ReleaseSignleAnimation(string aniName)
        {
            assetLoader.ReleaseAsset(aniName);
        }

        public static IEnumerator LoadRoomSceneAnimation()
        {
            return LoadSceneAnimation(s_RoomSceneAnis, s_RoomAnimations);
        }

        public static IEnumerator LoadCeremonyOutSceneAnimation()
        {
            return LoadSceneAnimation(s_CeremonyOutSceneAnis, s_WalkAnimations);
        }

        public static IEnumerator LoadRoleCreateAnimation()
        {
            return LoadSceneAnimation(s_RoleCreateAnis, s_RoleCreateAnimations);
        }

        /// <summary>
        /// The studio's single dances of the player's sex, one clip per action.
        /// </summary>
        public static IEnumerator LoadStudioSceneSingleAnimation(List<string> actions, bool bIsBoy)
        {
            List<string> aniNames = new List<string>();
            foreach (string action in actions)
            {
                // Puts the prefix for the player's sex before each action, so action "03" for a
                // boy becomes "Boy_Studio_Single_03".
                aniNames.Add((bIsBoy ? StudioSingleBoy : StudioSingleGirl) + action);
            }
            // Single and group studio loads share s_StudioSceneAnis, so ClearStudioSceneAnimation
            // releases both kinds at once.
            return LoadSceneAnimation(s_StudioSceneAnis, aniNames);
        }

        public static IEnumerator LoadStudioSceneGroupAnimation(List<string> aniNames)
        {
            return LoadSceneAnimation(s_StudioSceneAnis, aniNames);
        }

        public static void ClearRoomSceneAnimation() { ClearSceneAnimation(s_RoomSceneAnis); }

        public static void ClearStageSceneAnimation() { ClearSceneAnimation(s_StageSceneAnis); }

        public static void ClearStudioSceneAnimation() { ClearSceneAnimation(s_StudioSceneAnis); }

        public static void ClearWeddingOutSceneAnimation() { ClearSceneAnimation(s_WeddingOutSceneAnis); }

        public static void ClearCeremonyOutSceneAnimation() { ClearSceneAnimation(s_CeremonyOutSceneAnis); }

        public static void ClearGuideSceneAnimation() { ClearSceneAnimation(s_GuideSceneAnis); }

        public static void ClearRoleCreateAnimation() { ClearSceneAnimation(s_RoleCreateAnis); }

        private static IEnumerator LoadSceneAnimation(List<string> loaded, IEnumerable<string> aniNames)
        {
            foreach (string aniName in aniNames)
            {
                if (loaded.Contains(aniName))
                {
                    continue;
                }
                // Added before loading finishes, so a second scene load started meanwhile skips
                // this name instead of loading it twice.
                loaded.Add(aniName);
                IEnumerator itor = assetLoader.LoadAsset(aniName, false);
                while (itor.MoveNext())
                {
                    yield return null;
                }
            }
        }

        private static void ClearSceneAnimation(List<string> loaded)
        {
            // Releases each name once, matching the single load per name that the Contains check
            // allowed.
            foreach (string aniName in loaded)
            {
                assetLoader.ReleaseAsset(aniName);
            }
            loaded.Clear();
        }
    }
}

/*
 * Keeps two AssetLoaders, one for player skeletons and one for pet skeletons, inside a lazily
 * created instance, and exposes static load, get and release calls on them. Player skeletons are
 * loaded with the flag set to true and have no release call here. Pet skeletons are loaded with
 * false and released by name. Both get calls return the bundle's main asset as a GameObject.
 */
using System.Collections;
using PrideLor.Client.Common;
using UnityEngine;

namespace PrideLor.Client.Loader
{
    /// <summary>
    /// Loads the skeletons that bodies are built on: the players' in res/, the pets' in
    /// res/PetBones/, each a prefab bundle.
    /// </summary>
    public class BoneLoader
    {
        private AssetLoader m_PlayerBoneLoader = new AssetLoader();
        private AssetLoader m_PetBoneLoader = new AssetLoader();

        private static BoneLoader s_BoneLoader = null;

        private static BoneLoader boneloader
        {
            get
            {
                if (s_BoneLoader == null)
                {
                    // Both loaders use the ".prefab" extension but read from separate player and
                    // pet directories.
                    string ext = "." + AssetBundleType.Prefab.ToString().ToLower();
                    s_BoneLoader = new BoneLoader();
                    s_BoneLoader.m_PlayerBoneLoader.InitLoader(GlobalValue.s_BoneWWWDir, GlobalValue.s_BoneDir, GlobalValue.s_InBoneWWWDir, GlobalValue.s_InBoneDir, ext);
                    s_BoneLoader.m_PetBoneLoader.InitLoader(GlobalValue.s_BonePetWWWDir, GlobalValue.s_BonePetDir, GlobalValue.s_InBonePetWWWDir, GlobalValue.s_InBonePetDir, ext);
                }
                return s_BoneLoader;
            }
        }

        public static string GetPlayerBoneName(bool bIsBoy)
        {
            // The only two player skeleton names, used as keys by LoadPlayerBone and
            // GetPlayerBone.
            return bIsBoy ? "boy_bone" : "girl_bone";
        }

        /// <summary>
        /// A player skeleton stays loaded: every player body is built on one of the two.
        /// </summary>
        public static IEnumerator LoadPlayerBone(string boneName)
        {
            IEnumerator itor = boneloader.m_PlayerBoneLoader.LoadAsset(boneName, true);
            while (itor.MoveNext())
            {
                yield return null;
            }
        }

        public static GameObject GetPlayerBone(string boneName)
        {
            // The as cast gives null when the main asset is missing or is not a GameObject.
            return boneloader.m_PlayerBoneLoader.GetMainAsset(boneName) as GameObject;
        }

        public static IEnumerator LoadPetBone(string boneName)
        {
            // Unlike the player call, passes false.
            IEnumerator itor = boneloader.m_PetBoneLoader.LoadAsset(boneName, false);
            while (itor.MoveNext())
            {
                yield return null;
            }
        }

        public static GameObject GetPetBone(string boneName)
        {
            return boneloader.m_PetBoneLoader.GetMainAsset(boneName) as GameObject;
        }

        public static void ReleasePetBone(string boneName)
        {
            boneloader.m_PetBoneLoader.ReleaseAsset(boneName);
        }
    }
}

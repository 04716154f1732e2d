/*
 * Loads, hands out and frees effect prefabs stored in asset bundles, using one AssetLoader held by
 * a lazily created shared instance. InitEffectLoader must run first to give that loader its
 * directories and the ".pre" extension. A caller then runs LoadEffectAsync or
 * LoadDefaultEffectAsysnc as a coroutine, reads the prefab with GetEffectSource or
 * DefaultFootEffect, and frees it with ReleaseEffect. Each public static member forwards to the
 * shared instance.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 通用特效加载器
/// </summary>
namespace PrideLor.Client.Loader
{
    public class EffectLoader
    {
        /// <summary>
        /// The single AssetLoader behind every static call, so the same effect name must be used to
        /// load, get and release.
        /// </summary>
        AssetLoader m_EffectLoader = new AssetLoader();

        static EffectLoader s_EffectLoader = null;

        /// <summary>
        /// LoadDefaultEffectAsysnc and DefaultFootEffect both use this bundle name, so the default
        /// effect is loaded and read under the same key.
        /// </summary>
        static string DefaultFootEffectName
        {
            get
            {
                return "foot00";
            }
        }
        static EffectLoader effectloader
        {
            get
            {
                if (s_EffectLoader == null)
                {
                    s_EffectLoader = new EffectLoader();
                }

                return s_EffectLoader;
            }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="assetDir"></param>
        /// <param name="assetWWWDir"></param>
        public static void InitEffectLoader(string assetDir,string assetWWWDir, string inAssetDir, string inAssetWWWDir)
        {
            // The parameters are reordered here: InitLoader takes the WWW directory before the
            // local one, for both the outer and the inner pair.
            effectloader.m_EffectLoader.InitLoader(assetWWWDir, assetDir, inAssetWWWDir, inAssetDir, ".pre");
        }

        /// <summary>
        /// 异步加载特效资源
        /// </summary>
        /// <param name="effectName">特效文件名</param>
        /// <returns></returns>
        public static IEnumerator LoadEffectAsync(string effectName)
        {
            // Each step of the inner iterator becomes one yield of null, so the caller waits one
            // frame per step and never sees what the inner iterator yields.
            IEnumerator itor = effectloader.LoadEffectAsset(effectName);
            while (itor.MoveNext())
                yield return null;
        }

        /// <summary>
        /// 异步加载默认踩踏特效
        /// </summary>
        /// <returns></returns>
        public static IEnumerator LoadDefaultEffectAsysnc()
        {
            // Unlike LoadEffectAsset, this passes true as the second LoadAsset argument.
            IEnumerator itor = effectloader.m_EffectLoader.LoadAsset(DefaultFootEffectName, true);
            while (itor.MoveNext())
                yield return null;
        }

        /// <summary>
        /// 获取默认踩踏特效
        /// </summary>
        public static GameObject DefaultFootEffect
        {
            get
            {
                return GetEffectSource(DefaultFootEffectName);
            }
        }

        /// <summary>
        /// 释放特效资源
        /// </summary>
        /// <param name="effectName">特效文件名</param>
        public static void ReleaseEffect(string effectName)
        {
            effectloader.ReleaseEffectAsset(effectName);
        }

        /// <summary>
        /// 获取特效资源
        /// </summary>
        /// <param name="effectName">特效名称, 不含拓展名</param>
        /// <returns></returns>
        public static GameObject GetEffectSource(string effectName)
        {
            return effectloader.GetEffectAsset(effectName);
        }

        // 加载的特效AB资源
        private IEnumerator LoadEffectAsset(string effectName)
        {
            IEnumerator itor = m_EffectLoader.LoadAsset(effectName, false);
            while (itor.MoveNext())
                yield return null;
        }

        // 释放AB资源
        private void ReleaseEffectAsset(string effectName)
        {
            m_EffectLoader.ReleaseAsset(effectName);
        }

        // 得到已加载的AB文件中的资源
        private GameObject GetEffectAsset(string effectName)
        {
            // This is a hard cast: a null main asset gives null, and a main asset that is not a
            // GameObject throws InvalidCastException.
            return (GameObject)m_EffectLoader.GetMainAsset(effectName);
        }
    }
}

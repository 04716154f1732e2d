/*
 * Loads, returns and frees two kinds of textures from asset bundles, posters and loading
 * backgrounds, through a lazily created shared instance. InitExtraLoader must run first; it gives
 * both AssetLoaders the same four directories and an extension made of "." plus the lowercased
 * Texture type name. Each kind then follows its own cycle of a Load coroutine, a Get and a
 * Release, always through its own AssetLoader. A texture should therefore be read and released
 * through the same kind it was loaded with.
 */
using System.Collections;
using PrideLor.Client.Common;
using UnityEngine;

namespace PrideLor.Client.Loader
{
    /// <summary>
    /// 附加资源加载器 包括海报、游戏加载背景
    /// </summary>
    public class ExtraLoader
    {
        /// <summary>
        /// Separate loaders for posters and loading backgrounds; each public group of methods
        /// touches only one of them.
        /// </summary>
        AssetLoader m_PosterTexLoader = new AssetLoader();
        AssetLoader m_LoadingTexLoader = new AssetLoader();

        static ExtraLoader s_ExtraLoader = null;

        static ExtraLoader extraloader
        {
            get
            {
                if (s_ExtraLoader == null)
                {
                    s_ExtraLoader = new ExtraLoader();
                }

                return s_ExtraLoader;
            }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="assetDir"></param>
        /// <param name="assetWWWDir"></param>
        public static void InitExtraLoader(string assetDir, string assetWWWDir, string inAssetDir, string inAssetWWWDir)
        {
            // Both loaders get identical settings. The InitLoader argument order puts each WWW
            // directory before its local one, which reverses this method's parameter order.
            extraloader.m_PosterTexLoader.InitLoader(assetWWWDir, assetDir, inAssetWWWDir, inAssetDir, "." + AssetBundleType.Texture.ToString().ToLower());
            extraloader.m_LoadingTexLoader.InitLoader(assetWWWDir, assetDir, inAssetWWWDir, inAssetDir, "." + AssetBundleType.Texture.ToString().ToLower());
        }

        /// <summary>
        /// 得到海报贴图资源
        /// </summary>
        /// <param name="textureName">贴图名称, 不含拓展名</param>
        /// <returns></returns>
        public static Texture GetPosterTexture(string textureName)
        {
            // Returns the main asset of a bundle, so read it after LoadPosterTexture has finished
            // for the same name.
            return extraloader.GetPosterTextureAsset(textureName);
        }

        /// <summary>
        ///  异步加载海报贴图资源
        /// </summary>
        /// <param name="textureName"></param>
        /// <returns></returns>
        public static IEnumerator LoadPosterTexture(string textureName)
        {
            IEnumerator itor = extraloader.LoadPosterTextureAsset(textureName);
            // Each inner step becomes one yield of null, so the caller waits one frame per step.
            while (itor.MoveNext())
                yield return null;
        }

        /// <summary>
        /// 释放海报贴图资源
        /// </summary>
        /// <param name="textureName"></param>
        public static void ReleasePosterTexture(string textureName)
        {
            // Frees through the poster loader only, so pass the name that was used with
            // LoadPosterTexture.
            extraloader.ReleasePosterTextureAsset(textureName);
        }

        /// <summary>
        /// 得到游戏加载背景贴图资源
        /// </summary>
        /// <param name="textureName"></param>
        /// <returns></returns>
        public static Texture GetLoadingTexture(string textureName)
        {
            return extraloader.GetLoadingTextureAsset(textureName);
        }

        /// <summary>
        ///  异步加载游戏加载背景贴图资源
        /// </summary>
        /// <param name="textureName"></param>
        /// <returns></returns>
        public static IEnumerator LoadLoadingTexture(string textureName)
        {
            IEnumerator itor = extraloader.LoadLoadingTextureAsset(textureName);
            while (itor.MoveNext())
                yield return null;
        }

        /// <summary>
        ///  释放游戏加载背景贴图资源
        /// </summary>
        /// <param name="textureName"></param>
        public static void ReleaseLoadingTexture(string textureName)
        {
            extraloader.ReleaseLoadingTextureAsset(textureName);
        }

        // 得到已加载的AB文件中的资源
        private Texture GetPosterTextureAsset(string textureName)
        {
            // A null main asset gives null, while any main asset that is not a Texture throws
            // InvalidCastException.
            return (Texture)m_PosterTexLoader.GetMainAsset(textureName);
        }

        // 加载的海报贴图AB资源，按照名称保存AB文件
        private IEnumerator LoadPosterTextureAsset(string textureName)
        {
            // Passes false as the second LoadAsset argument, the same as the loading-background
            // path.
            IEnumerator itor = m_PosterTexLoader.LoadAsset(textureName, false);
            while (itor.MoveNext())
                yield return null;
        }

        private void ReleasePosterTextureAsset(string textureName)
        {
            m_PosterTexLoader.ReleaseAsset(textureName);
        }

        // 得到已加载的AB文件中的资源
        private Texture GetLoadingTextureAsset(string textureName)
        {
            // Reads from the loading-background loader, not from the poster loader.
            return (Texture)m_LoadingTexLoader.GetMainAsset(textureName);
        }

        // 加载的游戏加载背景贴图AB资源，按照名称保存AB文件
        private IEnumerator LoadLoadingTextureAsset(string textureName)
        {
            IEnumerator itor = m_LoadingTexLoader.LoadAsset(textureName, false);
            while (itor.MoveNext())
                yield return null;
        }

        private void ReleaseLoadingTextureAsset(string textureName)
        {
            // Frees through the loading-background loader, matching LoadLoadingTexture.
            m_LoadingTexLoader.ReleaseAsset(textureName);
        }
    }
}

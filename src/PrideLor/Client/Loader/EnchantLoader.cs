/*
 * Loads an enchant effect bundle together with the dependency bundles listed in its config file,
 * and releases them again. A shared instance, set up by InitEnchantLoader, owns one AssetLoader
 * per AssetBundleType plus one effect loader. GetEnchantLoader makes a separate instance for each
 * asset, which keeps only the asset name and its parsed config and does all loading through the
 * shared instance's loaders. The expected order is InitEnchantLoader, then GetEnchantLoader, then
 * Load run as a coroutine, then GetMainGameObject, and finally Release.
 */
using System.Collections.Generic;
using System.Collections;
using PrideLor.Client.Common;
using UnityEngine;

namespace PrideLor.Client.Loader
{
    public class EnchantLoader
    {
        AssetLoader m_EffectLoader = new AssetLoader();
        AssetBundleConfig m_ABConfig = new AssetBundleConfig();

        string m_AssetName = string.Empty;

        static EnchantLoader s_EnchantLoader;
        Dictionary<AssetBundleType, AssetLoader> m_AssetLoaderMap = new Dictionary<AssetBundleType, AssetLoader>();

        /// <summary>
        /// These directory roots are kept from InitEnchantLoader. InitLoader and Load build config
        /// and bundle paths from them, so they must be set before either runs.
        /// </summary>
        static string mAssetWWWDir = string.Empty;
        static string mAssetDir = string.Empty;
        static string mInAssetWWWDir = string.Empty;
        static string mInAssetDir = string.Empty;
        static string mAssetChildDir = string.Empty;

        private static EnchantLoader enchantLoader
        {
            get
            {
                if (s_EnchantLoader == null)
                {
                    s_EnchantLoader = new EnchantLoader();
                }

                return s_EnchantLoader;
            }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="assetDir"></param>
        /// <param name="assetWWWDir"></param>
        public static void InitEnchantLoader(string assetDir, string assetWWWDir, string inAssetDir, string inAssetWWWDir, string childDir)
        {
            mAssetDir = assetDir;
            mAssetWWWDir = assetWWWDir;
            mInAssetDir = inAssetDir;
            mInAssetWWWDir = inAssetWWWDir;
            mAssetChildDir = childDir;

            // Builds one loader for each integer from Texture's value up to 10. For the Texture
            // entry, the local directory becomes mAssetDir + mAssetChildDir + "Texture/" and the
            // extension becomes ".texture". Because Dictionary.Add rejects duplicate keys, a
            // second call throws ArgumentException.
            for(AssetBundleType i = AssetBundleType.Texture; (int)i < 11; ++i)
            {
                AssetLoader loader = new AssetLoader();
                loader.InitLoader(mAssetWWWDir + mAssetChildDir + i + "/", mAssetDir + mAssetChildDir + i + "/", mInAssetWWWDir + mAssetChildDir + i + "/", mInAssetDir + mAssetChildDir + i + "/", "." + i.ToString().ToLower());
                enchantLoader.m_AssetLoaderMap.Add(i, loader);
            }
        }

        /// <summary>
        /// 得到强化特效加载器
        /// </summary>
        /// <param name="assetName"></param>
        /// <returns></returns>
        public static EnchantLoader GetEnchantLoader(string assetName)
        {
            // Each call makes a new instance and reads its config, but the loaders it uses still
            // come from the shared instance.
            EnchantLoader loader = new EnchantLoader();
            loader.InitLoader(assetName);
            return loader;
        }

        /// <summary>
        /// 释放
        /// </summary>
        public void Release()
        {
            // Dependencies are released in the same ascending key order that Load used, and the
            // effect bundle is released last.
            SortedDictionary<int, List<DependencyAsset>> map = GetDependencyAsset();
            foreach (KeyValuePair<int, List<DependencyAsset>> kvp in map)
            {
                foreach (DependencyAsset dasset in kvp.Value)
                {
                    // Shaders go to ShaderExtendLoader, so here they need no entry in the loader
                    // map.
                    if (dasset.AssetType == AssetBundleType.Shader)
                    {
                        ShaderExtendLoader.UnLoad(dasset.AssetName);
                    }
                    else if (enchantLoader.m_AssetLoaderMap.ContainsKey(dasset.AssetType))
                    {
                        enchantLoader.m_AssetLoaderMap[dasset.AssetType].ReleaseAsset(dasset.AssetName);
                    }
                }
            }

            enchantLoader.m_EffectLoader.ReleaseAsset(m_AssetName);
        }

        /// <summary>
        /// 得到主体游戏对象
        /// </summary>
        public GameObject GetMainGameObject()
        {
            // Reads from the shared effect loader by this instance's asset name, so Load must have
            // finished first. The as cast yields null when the main asset is not a GameObject.
            if (enchantLoader.m_EffectLoader != null)
            {
                return enchantLoader.m_EffectLoader.GetMainAsset(m_AssetName) as GameObject;
            }

            return null;
        }

        /// <summary>
        /// 从AB文件中加载model、texture、animation、audio文件
        /// </summary>
        public IEnumerator Load()
        {
            IEnumerator itor = null;

            // SortedDictionary enumerates keys in ascending order. Every dependency under a lower
            // key therefore finishes loading before any dependency under a higher key starts.
            SortedDictionary<int, List<DependencyAsset>> map = GetDependencyAsset();
            foreach (KeyValuePair<int, List<DependencyAsset>> kvp in map)
            {
                foreach (DependencyAsset dasset in kvp.Value)
                {
                    // In this method a dependency type without a map entry is skipped, and the
                    // Shader branch below is reached only if Shader has an entry.
                    if (enchantLoader.m_AssetLoaderMap.ContainsKey(dasset.AssetType))
                    {
                        AssetLoader assetLoader = enchantLoader.m_AssetLoaderMap[dasset.AssetType];
                        if (dasset.AssetType == AssetBundleType.Shader)
                        {
                            itor = ShaderExtendLoader.LoadShader(dasset.AssetName);
                            while (itor.MoveNext())
                                yield return null;
                        }
                        else
                        {
                            itor = assetLoader.LoadAsset(dasset.AssetName, false);
                            while (itor.MoveNext())
                                yield return null;
                        }
                    }
                }
            }

            // 加载特效
            enchantLoader.m_EffectLoader.InitLoader(mAssetWWWDir + mAssetChildDir + m_AssetName + "/", mAssetDir + mAssetChildDir + m_AssetName + "/", mInAssetWWWDir + mAssetChildDir + m_AssetName + "/", mInAssetDir + mAssetChildDir + m_AssetName + "/", ".enceff");
            // The shared effect loader has just been pointed at directories named after this
            // asset. For asset "x" that is mAssetDir + mAssetChildDir + "x/", with extension
            // ".enceff", so the loader now serves whichever enchant loader ran Load last.
            itor = enchantLoader.m_EffectLoader.LoadAsset(m_AssetName, false);
            while (itor.MoveNext())
                yield return null;
        }

        internal void InitLoader(string assetName)
        {
            m_AssetName = assetName;
            // For asset name n, the config path is mAssetDir + mAssetChildDir + "n/n.txt", and the
            // inner-directory path is built the same way.
            string cfgPath = mAssetDir + mAssetChildDir + GetConfigPath(assetName);
            string cfgInPath = mInAssetDir + mAssetChildDir + GetConfigPath(assetName);
            m_ABConfig = new AssetBundleConfig();
            m_ABConfig.LoadConfig(cfgPath, cfgInPath);
        }

        private string GetConfigPath(string assetName)
        {
            return string.Format("{0}/{1}.txt", assetName, assetName);
        }

        internal SortedDictionary<int, List<DependencyAsset>> GetDependencyAsset()
        {
            if (m_ABConfig != null)
            {
                // Looks up this asset's dependency lists, grouped under int keys; the method
                // returns null only when m_ABConfig is null.
                return m_ABConfig.GetConfig(m_AssetName);
            }

            return null;
        }
    }
}

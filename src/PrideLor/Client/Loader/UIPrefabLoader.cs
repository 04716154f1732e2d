/*
 * Loads UI prefabs from asset bundles through a lazily created singleton, with static methods as
 * the only public entry points. It reads a dependency table from a config file and keeps one
 * AssetLoader per bundle type. Loading walks the prefab's listed dependencies, loads each through
 * the loader for its type, and then loads the prefab itself through the Prefab loader. Releasing
 * undoes the same steps type by type, and GetPrefab reads the prefab back from the Prefab loader.
 * InitUIPrefabLoader has to run first: until then the loader map is empty, so loads do nothing and
 * GetPrefab logs an error and returns null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Common;
using PrideLor.Client.Loader;

namespace PrideLor.Client.Loader
{
    public class UIPrefabLoader
    {
        /// <summary>
        /// Dependency table for each prefab name, read from uiprefabconfig.txt. Each entry holds
        /// lists of dependency assets grouped under int keys.
        /// </summary>
        private AssetBundleConfig m_PrefabConfig = new AssetBundleConfig();
        /// <summary>
        /// Filled only by InitUIPrefabLoader. Every lookup checks ContainsKey, so a type without a
        /// loader is skipped rather than throwing.
        /// </summary>
        private Dictionary<AssetBundleType, AssetLoader> m_PrefabLoaderMap = new Dictionary<AssetBundleType, AssetLoader>();

        private static UIPrefabLoader s_UIPrefabLoader = null;
        /// <summary>
        /// Creates the instance the first time any static method runs.
        /// </summary>
        private static UIPrefabLoader uiprefabLoader
        {
            get
            {
                if (s_UIPrefabLoader == null)
                {
                    s_UIPrefabLoader = new UIPrefabLoader();
                }
                return s_UIPrefabLoader;
            }
        }
        public static void InitUIPrefabLoader(string assetDir, string assetWWWDir, string inAssetDir, string inAssetWWWDir)
        {
            // Both paths end in "Unity/uiprefabconfig.txt", one under assetDir and one under
            // inAssetDir.
            uiprefabLoader.m_PrefabConfig.LoadConfig(assetDir + AssetBundleType.Unity + "/" + "uiprefabconfig.txt", inAssetDir + AssetBundleType.Unity + "/" + "uiprefabconfig.txt");
            // Every type from Texture up to but not including Max gets its own loader. Each
            // reads from "<dir><type>/" with the lowercased type name as extension, so Texture
            // uses "Texture/" and ".texture". Calling this twice throws, because Dictionary.Add
            // rejects the duplicate keys.
            for (AssetBundleType type = AssetBundleType.Texture; type < AssetBundleType.Max; type++)
            {
                AssetLoader loader = new AssetLoader();
                loader.InitLoader(assetWWWDir + type + "/", assetDir + type + "/", inAssetWWWDir + type + "/", inAssetDir + type + "/", "." + type.ToString().ToLower());
                uiprefabLoader.m_PrefabLoaderMap.Add(type, loader);
            }
        }
        /// <summary>
        /// Steps the inner iterator to its end and yields null after each step, so a coroutine
        /// spreads the load over frames. Loads requested here always pass false for bResident.
        /// </summary>
        public static IEnumerator LoadPrefabAsync(string prefabName)
        {
            IEnumerator itor = uiprefabLoader.LoadPrefabAsync(prefabName, false);
            while (itor.MoveNext())
            {
                yield return null;
            }
        }
        public static void ReleasePrefab(string prefabName)
        {
            uiprefabLoader.ReleasePrefabAsset(prefabName);
        }
        public static void ReleaseAllPrefab()
        {
            uiprefabLoader.ReleaseAllPrefabAsset();
        }
        public static UnityEngine.Object GetPrefab(string prefabName)
        {
            return uiprefabLoader.GetPrefabAsset(prefabName);
        }

        /// <summary>
        /// All dependencies finish loading before the prefab's own load starts.
        /// </summary>
        private IEnumerator LoadPrefabAsync(string prefabName, bool bResident)
        {
            IEnumerator itor = LoadPrefabAsset(prefabName, bResident);
            while (itor.MoveNext())
            {
                yield return null;
            }
            if (m_PrefabLoaderMap.ContainsKey(AssetBundleType.Prefab))
            {
                itor = m_PrefabLoaderMap[AssetBundleType.Prefab].LoadAsset(prefabName, bResident);
                while (itor.MoveNext())
                {
                    yield return null;
                }
            }
        }

        private IEnumerator LoadPrefabAsset(string prefabName, bool bResident)
        {
            IEnumerator itor = null;
            // A SortedDictionary enumerates in ascending key order, so the group under key 0 loads
            // before the group under key 1. If there is no entry for the name, only the prefab
            // itself is loaded.
            SortedDictionary<int, List<DependencyAsset>> prefabData = m_PrefabConfig.GetConfig(prefabName);
            if (prefabData != null)
                foreach (KeyValuePair<int, List<DependencyAsset>> kvp in prefabData)
                    foreach (DependencyAsset dasset in kvp.Value)
                        if (m_PrefabLoaderMap.ContainsKey(dasset.AssetType))
                        {
                            itor = m_PrefabLoaderMap[dasset.AssetType].LoadAsset(dasset.AssetName, bResident);
                            while (itor.MoveNext())
                                yield return null;
                        }
        }
        
        /// <summary>
        /// Uses the per-type GetConfig overload, so each loader releases only the dependency names
        /// recorded for its own type. The prefab is released last.
        /// </summary>
        private void ReleasePrefabAsset(string prefabName)
        {
            for (AssetBundleType type = AssetBundleType.Texture; type < AssetBundleType.Max; type++)
            {
                SortedDictionary<int, List<DependencyAsset>> assets = m_PrefabConfig.GetConfig(prefabName, type);
                if (assets != null && m_PrefabLoaderMap.ContainsKey(type))
                {
                    foreach (List<DependencyAsset> dasset in assets.Values)
                        foreach (DependencyAsset asset in dasset)
                            m_PrefabLoaderMap[type].ReleaseAsset(asset.AssetName);
                }
            }
            if (m_PrefabLoaderMap.ContainsKey(AssetBundleType.Prefab))
            {
                m_PrefabLoaderMap[AssetBundleType.Prefab].ReleaseAsset(prefabName);
            }
        }
        /// <summary>
        /// Clears every loader, which includes dependencies shared with prefabs that are still in
        /// use.
        /// </summary>
        private void ReleaseAllPrefabAsset()
        {
            foreach (AssetLoader loader in m_PrefabLoaderMap.Values)
                loader.ReleaseAllAsset();
        }
        /// <summary>
        /// Returns the Prefab loader's main asset for the name. The prefab should already be loaded
        /// through LoadPrefabAsync.
        /// </summary>
        private UnityEngine.Object GetPrefabAsset(string prefabName)
        {
            if (m_PrefabLoaderMap.ContainsKey(AssetBundleType.Prefab))
            {
                return m_PrefabLoaderMap[AssetBundleType.Prefab].GetMainAsset(prefabName);
            }
            Debug.LogError("Get ui prefab asset failed. can not find prefab," + prefabName);
            return null;
        }
    }
}

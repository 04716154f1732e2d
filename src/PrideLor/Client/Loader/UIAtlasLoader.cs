/*
 * Loads atlas prefab bundles by name through a lazily created AssetLoader, set up with the atlas
 * directories and ".prefab", and returns the UIAtlas component on the loaded prefab. Load, get and
 * release all use the same name key.
 */
using System.Collections;
using PrideLor.Client.Common;
using UnityEngine;

namespace PrideLor.Client.Loader
{
    /// <summary>
    /// Loads the atlases that lists and items show (an atlas prefab in res/UI/Atlas/), counting
    /// their users through one AssetLoader.
    /// </summary>
    public class UIAtlasLoader
    {
        private AssetLoader m_AtlasLoader = new AssetLoader();

        private static UIAtlasLoader s_UIAtlasLoader = null;

        private static UIAtlasLoader atlasloader
        {
            get
            {
                if (s_UIAtlasLoader == null)
                {
                    s_UIAtlasLoader = new UIAtlasLoader();
                    s_UIAtlasLoader.m_AtlasLoader.InitLoader(GlobalValue.s_UIAtlasWWWDir, GlobalValue.s_UIAtlasDir, GlobalValue.s_InUIAtlasWWWDir, GlobalValue.s_InUIAtlasDir, "." + AssetBundleType.Prefab.ToString().ToLower());
                }
                return s_UIAtlasLoader;
            }
        }

        public static IEnumerator LoadUIAtlasAsync(string atlasName)
        {
            // Drives the loader's enumerator, yielding null each step, so callers can wait on it
            // inside a coroutine.
            IEnumerator itor = atlasloader.m_AtlasLoader.LoadAsset(atlasName, false);
            while (itor.MoveNext())
            {
                yield return null;
            }
        }

        public static UIAtlas GetUIAtlas(string atlasName)
        {
            GameObject go = atlasloader.m_AtlasLoader.GetMainAsset(atlasName) as GameObject;
            // Null when the prefab is absent or not a GameObject. Otherwise it is the GetComponent
            // result, which is itself null if the prefab has no UIAtlas.
            return go != null ? go.GetComponent<UIAtlas>() : null;
        }

        public static void ReleaseUIAtlas(string atlasName)
        {
            atlasloader.m_AtlasLoader.ReleaseAsset(atlasName);
        }
    }
}

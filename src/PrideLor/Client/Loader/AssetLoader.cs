using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace PrideLor.Client.Loader
{
    /// <summary>
    /// Loads asset bundles of one folder and extension, counting the users of each: a bundle is
    /// unloaded when its last user releases it, unless it was loaded as resident. The outside folder
    /// is read first, the one inside the package when the file is not outside.
    /// </summary>
    public class AssetLoader
    {
        private class AssetItem
        {
            public AssetBundle m_Bundle;
            public int m_nRefCount;
            public bool m_bResident;
            // The bundle's request while it loads.
            public WWW m_WWW;
        }

        private string m_strWWWDir = string.Empty;
        private string m_strDir = string.Empty;
        private string m_strInWWWDir = string.Empty;
        private string m_strInDir = string.Empty;
        private string m_strExtension = string.Empty;

        private Dictionary<string, AssetItem> m_Assets = new Dictionary<string, AssetItem>();

        public void InitLoader(string wwwDir, string dir, string inWWWDir, string inDir, string extension)
        {
            m_strWWWDir = wwwDir;
            m_strDir = dir;
            m_strInWWWDir = inWWWDir;
            m_strInDir = inDir;
            m_strExtension = extension;
        }

        public IEnumerator LoadAsset(string assetName, bool bResident)
        {
            AssetItem item;
            if (m_Assets.TryGetValue(assetName, out item))
            {
                item.m_nRefCount++;
                item.m_bResident |= bResident;
            }
            else
            {
                item = new AssetItem();
                item.m_nRefCount = 1;
                item.m_bResident = bResident;
                m_Assets.Add(assetName, item);

                string fileName = assetName + m_strExtension;
                string url = File.Exists(m_strDir + fileName) || !File.Exists(m_strInDir + fileName) ? m_strWWWDir + fileName : m_strInWWWDir + fileName;
                item.m_WWW = new WWW(url);
            }

            // Any load of the bundle that waits takes it from the request once done: the coroutine that started
            // it may have been stopped meanwhile (a pet's swap stops the swap before it).
            while (item.m_WWW != null)
            {
                WWW www = item.m_WWW;
                if (www.isDone)
                {
                    item.m_WWW = null;
                    item.m_Bundle = www.assetBundle;
                    if (item.m_Bundle == null)
                    {
                        Debug.LogError("Load asset bundle failed, " + www.url + " " + www.error);
                    }
                    www.Dispose();
                    break;
                }
                yield return null;
            }
        }

        public Object GetMainAsset(string assetName)
        {
            AssetItem item;
            if (m_Assets.TryGetValue(assetName, out item) && item.m_Bundle != null)
            {
                return item.m_Bundle.mainAsset;
            }
            return null;
        }

        /// <summary>
        /// The bundle's asset of the given name and type.
        /// </summary>
        public Object GetAsset(string assetName, System.Type type)
        {
            AssetItem item;
            if (m_Assets.TryGetValue(assetName, out item) && item.m_Bundle != null)
            {
                return item.m_Bundle.Load(assetName, type);
            }
            return null;
        }

        public void ReleaseAsset(string assetName)
        {
            AssetItem item;
            if (m_Assets.TryGetValue(assetName, out item))
            {
                item.m_nRefCount--;
                if (item.m_nRefCount <= 0 && !item.m_bResident)
                {
                    Unload(assetName, item);
                }
            }
        }

        public void ReleaseAllAsset()
        {
            foreach (KeyValuePair<string, AssetItem> kvp in new List<KeyValuePair<string, AssetItem>>(m_Assets))
            {
                if (!kvp.Value.m_bResident)
                {
                    Unload(kvp.Key, kvp.Value);
                }
            }
        }

        private void Unload(string assetName, AssetItem item)
        {
            m_Assets.Remove(assetName);
            if (item.m_Bundle != null)
            {
                item.m_Bundle.Unload(false);
            }
        }
    }
}

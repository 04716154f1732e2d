using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PrideLor.Client.Loader
{
    /// <summary>
    /// Loads a body part's bundle (res/&lt;child path&gt;&lt;name&gt;) and makes its skinned meshes.
    /// CheckReady moves the load on each time it is asked, so a caller polls it each frame.
    /// </summary>
    public class SkinnLoader
    {
        private static Dictionary<string, AssetLoader> s_Loaders = new Dictionary<string, AssetLoader>();

        private string m_strName;
        private AssetLoader m_Loader;
        private IEnumerator m_Loading;
        private bool m_bReady = false;
        private bool m_bReleased = false;
        private object[] m_MainGameObject = null;

        private SkinnLoader(string strName, string childPath)
        {
            m_strName = strName;
            m_Loader = GetAssetLoader(childPath);
            m_Loading = m_Loader.LoadAsset(strName, false);
        }

        /// <summary>
        /// One loader of bundles for each folder under res/, shared by the body part loaders.
        /// </summary>
        public static AssetLoader GetAssetLoader(string childPath)
        {
            AssetLoader loader;
            if (!s_Loaders.TryGetValue(childPath, out loader))
            {
                loader = new AssetLoader();
                loader.InitLoader("file://" + GlobalValue.s_ResDir + childPath, GlobalValue.s_ResDir + childPath, "file://" + GlobalValue.s_InResDir + childPath, GlobalValue.s_InResDir + childPath, string.Empty);
                s_Loaders.Add(childPath, loader);
            }
            return loader;
        }

        public static SkinnLoader GetkinnedMeshRendererLoader(string strName, string childPath)
        {
            return new SkinnLoader(strName, childPath);
        }

        public bool CheckReady()
        {
            if (!m_bReady && !m_bReleased && !m_Loading.MoveNext())
            {
                m_bReady = true;
            }
            return m_bReady;
        }

        /// <summary>
        /// The meshes made from the bundle ([0], a list of objects) and their particle systems with
        /// their frame rates ([1]).
        /// </summary>
        public object[] GetMainGameObject
        {
            get
            {
                if (m_MainGameObject == null)
                {
                    List<GameObject> meshes = new List<GameObject>();
                    GameObject src = m_Loader.GetMainAsset(m_strName) as GameObject;
                    if (src != null)
                    {
                        GameObject mesh = (GameObject)Object.Instantiate(src);
                        mesh.name = m_strName;
                        // What this loader makes draws with a skinned mesh renderer.
                        if (mesh.GetComponent<SkinnedMeshRenderer>() == null) mesh.AddComponent<SkinnedMeshRenderer>();
                        meshes.Add(mesh);
                    }
                    m_MainGameObject = new object[] { meshes, new Dictionary<ParticleSystem, float>() };
                }
                return m_MainGameObject;
            }
        }

        public List<object> BoneNames
        {
            get { return new List<object>(); }
        }

        public void Release()
        {
            if (!m_bReleased)
            {
                m_bReleased = true;
                m_Loader.ReleaseAsset(m_strName);
            }
        }
    }
}

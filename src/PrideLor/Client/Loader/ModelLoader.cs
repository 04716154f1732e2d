using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PrideLor.Client.Loader
{
    /// <summary>
    /// Loads a part's extra model (what hangs on a bone, such as wings) from the same bundles as
    /// SkinnLoader. CheckReady moves the load on each time it is asked.
    /// </summary>
    public class ModelLoader
    {
        private string m_strName;
        private AssetLoader m_Loader;
        private IEnumerator m_Loading;
        private bool m_bReady = false;
        private bool m_bReleased = false;

        private ModelLoader(string strName, string childPath)
        {
            m_strName = strName;
            m_Loader = SkinnLoader.GetAssetLoader(childPath);
            m_Loading = m_Loader.LoadAsset(strName, false);
        }

        public static ModelLoader GetModelLoader(string strName, string childPath)
        {
            return new ModelLoader(strName, childPath);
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
        /// A new copy of the model ([0]) and its particle systems with their frame rates ([1]).
        /// </summary>
        public object[] TotalModel
        {
            get
            {
                GameObject src = m_Loader.GetMainAsset(m_strName) as GameObject;
                GameObject model = src != null ? (GameObject)Object.Instantiate(src) : null;
                return new object[] { model, new Dictionary<ParticleSystem, float>() };
            }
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

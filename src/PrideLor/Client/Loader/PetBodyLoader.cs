/*
 * Assembles a pet's body part from a skinned-mesh loader and an extra-model loader, both created
 * on demand for the same resource name and child path. A caller gets an instance from
 * GetPetBodyLoader and polls CheckReady until it returns true. It then reads GetMainGameObject and
 * GetExtraGameObject, which also fill the two particle dictionaries. For Suit, Leg and Feet, the
 * shared material arrays of the skin objects are saved on the first read and put back in Release
 * before the objects are destroyed.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using PrideLor.Client.Common;

namespace PrideLor.Client.Loader
{
    /*Pet场景主体资源模型加载器*/
    public class PetBodyLoader
    {
        /// <summary>
        /// Filled from the skin loader's first result on the first GetMainGameObject read after
        /// CheckReady, then cached.
        /// </summary>
        private List<GameObject> m_SMRs;                                    // 模型的精灵
        /// <summary>
        /// Filled only for Suit, Leg and Feet, with one entry for each skin object that has a
        /// renderer.
        /// </summary>
        private List<Material[]> m_materials;
        private Dictionary<ParticleSystem, float> m_clothParticleEffect;     // 发光模型并且挂有粒子：粒子系统跟每秒帧数
        private Dictionary<ParticleSystem, float> m_extraParticleEffect;     // 发光模型并且挂有粒子：粒子系统跟每秒帧数

        private SkinnLoader m_SkinLoader = null;                               // Skin加载器
        private ModelLoader m_ModelLoader = null;

        private string m_ResuceName;                                        // 资源名称
        private PetCloth_Type m_ColthType = PetCloth_Type.Begin;
        private PetCloth_Type[] m_ExcludeTypes;
        private string m_ChildPath = string.Empty;

        /// <summary>
        /// 资源加载
        /// </summary>
        private PetBodyLoader(string strFileName, PetCloth_Type Type, PetCloth_Type[] excludeTypes, string childPath)
        {
            m_ResuceName = strFileName;
            m_ColthType = Type;
            m_ExcludeTypes = excludeTypes;
            m_ChildPath = childPath;
        }

        public PetCloth_Type[] ExcludeTypes { get { return m_ExcludeTypes; } }

        public string ResuceName { get { return m_ResuceName; } }

        /// <summary>
        /// Release chooses its branch from the current value, so changing it after the skins are
        /// read changes how they are torn down.
        /// </summary>
        public PetCloth_Type ClothType { get { return m_ColthType; } set { m_ColthType = value; } }

        public static PetBodyLoader GetPetBodyLoader(string strFileName, PetCloth_Type Type, PetCloth_Type[] excludeTypes, string childPath)
        {
            return new PetBodyLoader(strFileName, Type, excludeTypes, childPath);
        }

        /// <summary>
        /// 检查是否加载完成
        /// </summary>
        /// <returns></returns>
        public bool CheckReady()
        {
            // The first call creates both loaders and later calls only poll them.
            // GetExtraGameObject dereferences m_ModelLoader, so it needs at least one CheckReady
            // call first.
            if (m_SkinLoader == null)
            {
                m_SkinLoader = SkinnLoader.GetkinnedMeshRendererLoader(m_ResuceName, m_ChildPath);
            }

            if (m_ModelLoader == null)
            {
                m_ModelLoader = ModelLoader.GetModelLoader(m_ResuceName, m_ChildPath);
            }

            return m_SkinLoader.CheckReady() && m_ModelLoader.CheckReady();
        }

        /// <summary>
        /// 得到皮肤
        /// </summary> 
        public List<GameObject> GetMainGameObject
        {
            get
            {
                // Reads the skin loader only once. It returns null until CheckReady has been
                // called and the cached list after that.
                if (m_SMRs == null && m_SkinLoader != null)
                {
                    // Element 0 holds the skin objects, and element 1 holds the cloth particle
                    // systems with their frames-per-second values.
                    object[] arrRet = m_SkinLoader.GetMainGameObject;
                    m_SMRs = (List<GameObject>)arrRet[0];
                    if (m_ColthType == PetCloth_Type.Suit || m_ColthType == PetCloth_Type.Leg || m_ColthType == PetCloth_Type.Feet)
                    {
                        m_materials = new List<Material[]>();
                        for (int i = 0; i < m_SMRs.Count; i++)
                        {
                            if (m_SMRs[i].renderer != null)
                            {
                                m_materials.Add(m_SMRs[i].renderer.sharedMaterials);
                            }
                        }
                    }

                    m_clothParticleEffect = (Dictionary<ParticleSystem, float>)arrRet[1];
                }

                return m_SMRs;
            }
        }

        /// <summary>
        /// 得到衣服的粒子效果
        /// </summary>
        public Dictionary<ParticleSystem, float> GetClothParticleEffect
        {
            get { return m_clothParticleEffect; }
        }

        /// <summary>
        /// 得到SkinnedMeshRender的骨骼名称，即绑定骨骼
        /// </summary>
        public List<object> GetBoneNames
        {
            get
            {
                // Null before the first CheckReady and after Release.
                if (m_SkinLoader != null && m_SkinLoader != null)
                {
                    return m_SkinLoader.BoneNames;
                }

                return null;
            }
        }

        /// <summary> 
        /// 得到一些模型
        /// </summary>
        public GameObject GetExtraGameObject
        {
            get
            {
                // Not cached: every read fetches TotalModel again and replaces
                // m_extraParticleEffect with its element 1.
                object[] arrRet = m_ModelLoader.TotalModel;
                GameObject component = (GameObject)arrRet[0];
                m_extraParticleEffect = (Dictionary<ParticleSystem, float>)arrRet[1];

                return component;
            }
        }

        /// <summary>
        ///  得到附加模型的粒子效果
        /// </summary>
        public Dictionary<ParticleSystem, float> GetExtraParticleEffect
        {
            get { return m_extraParticleEffect; }
        }

        /// <summary>
        /// 释放，销毁gameobject
        /// </summary>
        public void Release()
        {
            // Dropping the dictionaries makes both particle getters return null after this.
            m_clothParticleEffect = null;
            m_extraParticleEffect = null;

            if (m_SMRs != null)
            {
                if (m_ColthType == PetCloth_Type.Suit || m_ColthType == PetCloth_Type.Leg || m_ColthType == PetCloth_Type.Feet)
                {
                    for (int i = 0; i < m_SMRs.Count; i++)
                    {
                        if (m_SMRs[i].renderer != null)
                        {
                            // Puts back the material array captured for this index before the
                            // object is destroyed. GameObject.Destroy takes effect at the end of
                            // the frame.
                            m_SMRs[i].renderer.sharedMaterials = m_materials[i];
                        }

                        GameObject.Destroy(m_SMRs[i]);
                    }
                }
                else
                {
                    foreach (GameObject go in m_SMRs)
                    {
                        GameObject.Destroy(go);
                    }
                }

                // The list is emptied but kept, so a later GetMainGameObject returns this empty
                // list instead of reading the skin loader again.
                m_SMRs.Clear();
                if (m_materials != null)
                {
                    m_materials.Clear();
                }
            }

            if (m_SkinLoader != null)
            {
                // Releasing and nulling the loaders lets a later CheckReady create fresh ones.
                m_SkinLoader.Release();
                m_SkinLoader = null;
            }

            if (m_ModelLoader != null)
            {
                m_ModelLoader.Release();
                m_ModelLoader = null;
            }
        }
    }
}

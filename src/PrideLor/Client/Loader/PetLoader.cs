/*
 * Loads pet materials and textures through two separate AssetLoaders held by a lazily created
 * singleton. InitPetLoader only stores four root directories and a child folder in static fields.
 * Each load call then builds a per-model subfolder from them and initializes the matching loader
 * before loading, so InitPetLoader must run first. The getters and release methods then act on
 * whichever loader handles that asset type.
 */
using UnityEngine;
using System.Collections;
using PrideLor.Client.Loader;
using PrideLor.Client.Common;

namespace PrideLor.Client.Loader
{
    public class PetLoader
    {
        private static PetLoader s_PetLoader = null;

        private        AssetLoader  m_MatAssetLoader        = new AssetLoader       ();
        private        AssetLoader  m_TextureAssetLoader    = new AssetLoader       ();

        private static string       mAssetWWWDir            = string.Empty;
        private static string       mAssetDir               = string.Empty;
        private static string       mInAssetWWWDir          = string.Empty;
        private static string       mInAssetDir             = string.Empty;
        private static string       mChildDir               = string.Empty;

        private static PetLoader petloader
        {
            get { 
                if(s_PetLoader==null)
                {
                    s_PetLoader = new PetLoader();
                }
                return s_PetLoader; }  
        }

        /// <summary>
        /// Only records the paths and configures no loader, so new values take effect at the next
        /// load call.
        /// </summary>
        public static void InitPetLoader(string assetDir,string assetWWWDir,string inAssetDir,string inAssetWWWDir,string childDir)
        {
            mAssetDir           = assetDir;
            mAssetWWWDir        = assetWWWDir;
            mInAssetDir         = inAssetDir;
            mInAssetWWWDir      = inAssetWWWDir;
            mChildDir           = childDir;
        }

        public static IEnumerator   LoadAssetMaterial   (string modelName, string assetName,bool bResident)
        {
            // For example, with mChildDir "pets/" and modelName "cat" the subfolder is
            // "pets/cat/Material/", because the enum concatenates as its member name; the
            // extension below becomes ".material".
            string matChildPath = mChildDir + modelName + "/" + AssetBundleType.Material + "/";

            // InitLoader runs again on every call with this model's paths, so the shared material
            // loader is last configured for the model of the most recent LoadAssetMaterial call.
            petloader.m_MatAssetLoader.InitLoader(mAssetWWWDir+matChildPath,mAssetDir+matChildPath,mInAssetWWWDir + matChildPath,mInAssetDir + matChildPath,"."+AssetBundleType.Material.ToString().ToLower());

            IEnumerator itor = petloader.m_MatAssetLoader.LoadAsset(assetName,bResident);

            // Drives the inner load one step per frame and passes up only null, not what the inner
            // enumerator yields.
            while (itor.MoveNext())
            {
                yield return null;
            }
        }

        public static IEnumerator   LoadAssetTexture   (string modelName,string assetName,bool bResident)
        {
            // Same layout as the material path, under a Texture folder with a ".texture"
            // extension.
            string tChildPath   = mChildDir + modelName +"/" + AssetBundleType.Texture + "/";

            petloader.m_TextureAssetLoader.InitLoader(mAssetWWWDir+tChildPath,mAssetDir+tChildPath,mInAssetWWWDir+tChildPath,mInAssetDir+tChildPath,"."+AssetBundleType.Texture.ToString().ToLower());

            IEnumerator itor = petloader.m_TextureAssetLoader.LoadAsset(assetName,bResident);

            while (itor.MoveNext())
            {
                yield return null;
            }
        }
        /// <summary>
        /// The as cast gives null when the object is not a Material, and also when GetMainAsset
        /// returns null.
        /// </summary>
        public static Material      GetMainAssetMaterial(string assetName)
        {
            return petloader.m_MatAssetLoader.GetMainAsset(assetName) as Material;
        }

        /// <summary>
        /// Same as the material getter: null unless the object is a Texture.
        /// </summary>
        public static Texture       GetMainAssetTexture (string assetName)
        {
            return petloader.m_TextureAssetLoader.GetMainAsset(assetName) as Texture;
        }


        public static void          ReleaseMaterialAsset    (string assetName)
        {
            petloader.m_MatAssetLoader.ReleaseAsset(assetName);
        }

        public static void          ReleaseTextureAsset    (string assetName)
        {
            petloader.m_TextureAssetLoader.ReleaseAsset(assetName);
        }

        /// <summary>
        /// Clears both loaders, textures first.
        /// </summary>
        public static void          ReleaseAllAsset         ()
        {
            petloader.m_TextureAssetLoader.ReleaseAllAsset  ();
            petloader.m_MatAssetLoader.ReleaseAllAsset    ();
        }

       
    }
}

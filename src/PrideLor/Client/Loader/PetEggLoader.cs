/*
 * Exposes one lazily created AssetLoader through static methods, so callers can initialize, load,
 * fetch and release pet egg assets without holding an instance. InitPetEggLoader configures the
 * loader that every later call goes through.
 */
using UnityEngine;
using System.Collections;
using PrideLor.Client.Loader;

namespace PrideLor.Client.Loader
{
    public class PetEggLoader
    {
        private AssetLoader m_ModelLoader                           = new AssetLoader       ();

        static PetEggLoader mPetEggLoader                           = null;

        /// <summary>
        /// Creates the single instance on first access, so every static method shares one
        /// AssetLoader.
        /// </summary>
        static PetEggLoader petEggLoader
        {
            get { 
                if(mPetEggLoader==null)
                {
                    mPetEggLoader = new PetEggLoader();
                }
                return mPetEggLoader; }  
        }

        public static void InitPetEggLoader(string assetDir,string assetWWWDir,string inAssetDir,string inAssetWWWDir)
        {
            // The WWW directories are passed before the plain ones, and every asset uses the fixed
            // ".clh" extension.
            petEggLoader.m_ModelLoader.InitLoader       (assetWWWDir,assetDir,inAssetWWWDir,inAssetDir,".clh");
        }
        
        public static IEnumerator   LoadAsset           (string assetName,bool bResident)
        {
            // Advances the inner load one step per frame; values the inner enumerator yields are
            // not forwarded, only null.
            IEnumerator itor = petEggLoader.m_ModelLoader.LoadAsset(assetName,bResident);
            while (itor.MoveNext())
            {
                yield return null;
            }
        }

        public static Object        GetMainAsset        (string assetName)
        {
            return petEggLoader.m_ModelLoader.      GetMainAsset(assetName);
        }


        public static void          ReleaseAsset        (string assetName)
        {
            petEggLoader.m_ModelLoader.             ReleaseAsset(assetName);
        }

        public static void          ReleaseAllAsset()
        {
            petEggLoader.m_ModelLoader.ReleaseAllAsset();
        }
    }

}

/*
 * Loads texture bundles by name through one lazily created AssetLoader, set up with the texture
 * directories and the ".texture" extension, and hands back the Texture asset.
 */
using System.Collections;
using PrideLor.Client.Common;
using UnityEngine;

namespace PrideLor.Client.Loader
{
    /// <summary>
    /// Loads the big textures that windows show (res/UI/Texture/), counting their users through one
    /// AssetLoader.
    /// </summary>
    public class UIWndLoader
    {
        private AssetLoader m_TextureLoader = new AssetLoader();

        private static UIWndLoader s_UIWndLoader = null;

        private static UIWndLoader wndloader
        {
            get
            {
                if (s_UIWndLoader == null)
                {
                    s_UIWndLoader = new UIWndLoader();
                    s_UIWndLoader.m_TextureLoader.InitLoader(GlobalValue.s_UITextureWWWDir, GlobalValue.s_UITextureDir, GlobalValue.s_InUITextureWWWDir, GlobalValue.s_InUITextureDir, "." + AssetBundleType.Texture.ToString().ToLower());
                }
                return s_UIWndLoader;
            }
        }

        public static IEnumerator LoadTexture(string textureName)
        {
            IEnumerator itor = wndloader.m_TextureLoader.LoadAsset(textureName, false);
            while (itor.MoveNext())
            {
                yield return null;
            }
        }

        public static Texture GetTexture(string textureName)
        {
            // Asks for the asset as a Texture. The as cast gives null when it is absent.
            return wndloader.m_TextureLoader.GetAsset(textureName, typeof(Texture)) as Texture;
        }

        public static void ReleaseTexture(string textureName)
        {
            // Uses the same name key as LoadTexture and GetTexture.
            wndloader.m_TextureLoader.ReleaseAsset(textureName);
        }
    }
}

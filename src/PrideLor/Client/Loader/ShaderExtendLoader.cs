/*
 * Loads and releases shader asset bundles through one static AssetLoader that is set up for the
 * shader bundle extension. InitShaderExtendLoader must run first so that the loader knows its
 * directories.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using PrideLor.Client.Common;

namespace PrideLor.Client.Loader
{
    public class ShaderExtendLoader
    {
        private static AssetLoader m_AssetLoader = new AssetLoader();

        public static void InitShaderExtendLoader(string assetDir, string assetWWWDir, string inAssetDir, string inAssetWWWDir)
        {
            // The extension is "." plus the lowercased enum name, for example ".shader".
            m_AssetLoader.InitLoader(assetWWWDir, assetDir, inAssetWWWDir, inAssetDir, "." + AssetBundleType.Shader.ToString().ToLower());
        }

        public static IEnumerator LoadShader(string shaderName)
        {
            IEnumerator itor = m_AssetLoader.LoadAsset(shaderName, false);
            // Runs the loader's enumerator to completion and yields null once per step, so a
            // coroutine caller spreads the load over frames; the inner yielded values are
            // discarded.
            while (itor.MoveNext())
            {
                yield return null;
            }
        }

        public static void UnLoad(string shaderName)
        {
            m_AssetLoader.ReleaseAsset(shaderName);
        }
    }
}

// AssetBundle类型
namespace PrideLor.Client.Common
{
    public enum AssetBundleType
    {
        Texture,
        Sound,
        Prefab,
        Material,
        Animation,
        Shader,
        FBX,
        Unity, //.unity
        Script, //.cs文件
        ScriptDLL, //.dll文件
        Asset,
        /// <summary>
        /// Max takes 11, one past Asset, equal to the number of kinds before it.
        /// </summary>
        Max
    };
}

using PrideLor.Client.Common;

namespace PrideLor.Client.Loader
{
    /// <summary>
    /// One asset bundle that another one needs loaded first: its type and its name.
    /// </summary>
    public class DependencyAsset
    {
        public AssetBundleType AssetType;
        public string AssetName;
    }
}

using UnityEngine;

namespace PrideLor.Client.Loader
{
    /// <summary>
    /// A role's photo loaded from the local photo folder: its texture, the file's bytes (to see
    /// whether the file changed) and how many users hold it.
    /// </summary>
    public class PhotoInfo
    {
        public Texture2D m_Texture;
        public byte[] m_Bytes;
        public int m_AssetRefer;
    }
}

/*
 * Shows one picture cell of a recycled list. The list sends OnCellAdd when a cell is created and
 * OnCellShow with a LanternPictureInfo whenever the cell shows data. The cell keeps the atlas it
 * holds, loads a new one asynchronously only when the picture changes, and releases the old atlas
 * first and again on destroy.
 */
using UnityEngine;
using System.Collections;
using PrideLor.Client.Loader;
using PrideLor.Client.Network.Lantern;

public class LanternPictureItem : MonoBehaviour
{
	#region inspector params		
    [SerializeField] private UISprite m_Sprite;
	#endregion

    /// <summary>
    /// Name of the atlas this cell holds; empty means nothing to release. It is set only when a
    /// load coroutine finishes.
    /// </summary>
    private string m_strAtlasName = string.Empty;
    private string m_strPictureName = string.Empty;
	 			
	#region private func	
    /// <summary>
    /// Uses the cached atlas if the loader already has it, otherwise steps the async load one item
    /// per frame and fetches it again afterwards.
    /// </summary>
    private IEnumerator SetLanternPicture(LanternPictureInfo picInfo)
    {        
        IEnumerator itor = null;
        UIAtlas tempAtlas = UIAtlasLoader.GetUIAtlas(picInfo.m_PictureAtlasName);
        if (null == tempAtlas)
        {
            itor = UIAtlasLoader.LoadUIAtlasAsync(picInfo.m_PictureAtlasName);
            while (itor.MoveNext())
            {
                yield return null;
            }

            tempAtlas = UIAtlasLoader.GetUIAtlas(picInfo.m_PictureAtlasName);
            if (null != tempAtlas)
            {
                m_Sprite.atlas = tempAtlas;
            }
        }
        else
        {
            m_Sprite.atlas = tempAtlas;
        }

        m_Sprite.spriteName = picInfo.m_PictureSpriteName;
        m_strAtlasName = picInfo.m_PictureAtlasName;
        m_strPictureName = picInfo.m_PictureSpriteName;
    }
	#endregion	

	 			
	#region net msg callback	
    private void OnCellAdd()
    {
        GlobalFunc.SetFont(gameObject);
        gameObject.transform.localRotation = Quaternion.identity;
    }

    private void OnCellShow(object refreshData)
    {
        LanternPictureInfo picInfo = (LanternPictureInfo)refreshData;
        // Reloads when nothing is held, the atlas or sprite name differs, or the sprite has lost
        // its atlas; the same picture shown again costs nothing.
        if (string.IsNullOrEmpty(m_strAtlasName) || !m_strAtlasName.Equals(picInfo.m_PictureAtlasName) || 
            !m_strPictureName.Equals(picInfo.m_PictureSpriteName) || null == m_Sprite.atlas)
        {
            if (!string.IsNullOrEmpty(m_strAtlasName))
            {
                // The name is copied before the fields are cleared so the release still gets it.
                string strAtlasName = m_strAtlasName;
                this.m_Sprite.atlas = null;
                m_strAtlasName = string.Empty;
                m_strPictureName = string.Empty;
                UIAtlasLoader.ReleaseUIAtlas(strAtlasName);
            }
                
            // Both calls use the method name, because StopCoroutine with a string stops only
            // coroutines that were started by name; this cancels any earlier load still running on
            // this cell.
            this.StopCoroutine("SetLanternPicture");
            this.StartCoroutine("SetLanternPicture", picInfo);
        }
    }

    /// <summary>
    /// Releases the held atlas so the loader can free it when the cell is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        if (!string.IsNullOrEmpty(m_strAtlasName))
        {
            string strAtlasName = m_strAtlasName;
            this.m_Sprite.atlas = null;
            m_strAtlasName = string.Empty;
            m_strPictureName = string.Empty;
            UIAtlasLoader.ReleaseUIAtlas(strAtlasName);
        }
    }
    #endregion
}

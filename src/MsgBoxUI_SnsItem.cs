using UnityEngine;

public class MsgBoxUI_SnsItem : MonoBehaviour
{
    [SerializeField]
    private UISprite m_picIcon;                      // Icon pic.
    [SerializeField]
    private UISprite m_PicNew;                      // New pic.
    [SerializeField]
    private UILabel m_txtData;                      // Main data.
    [SerializeField]
    private GameObject m_BtnObj;                    // Link button.
    [SerializeField]
    private UIAtlas m_AtlasDefault;                 // UIRoot default atlas.

    private string m_strLinkUrl = string.Empty;     // Link URL.

    private void Start()
    {
        // Font is applied once, when the item first starts.
        GlobalFunc.SetFont(gameObject);
    }

    /// <summary>
    /// Initialize this item.
    /// </summary>
    /// <param name="snsInfo">推送 info.</param>
    /// <param name="hasRead"> Whether has read.</param>
    public void InitSnsItem(MsgSnsInfo snsInfo, bool hasRead)
    {
        // Items are pooled and reused, so every field is set again here, link included. A stale
        // URL never survives.
        SetIcon(m_AtlasDefault, snsInfo.m_StrIcon);
        RefreshNew(hasRead);
        m_txtData.text = snsInfo.m_strData;
        // The link button appears only when the entry says it has a link.
        m_BtnObj.SetActive(snsInfo.m_hasLink);
        m_strLinkUrl = snsInfo.m_strLink;
    }

    /// <summary>
    /// Set icon.
    /// </summary>
    /// <param name="newAtlas"> New icon atlas. </param>
    /// <param name="spriteName"> Icon name.</param>
    private void SetIcon(UIAtlas newAtlas, string spriteName)
    {
        // With no icon sprite assigned this does nothing. The scale comes from the atlas, so the
        // icon takes the sprite's own size.
        if (m_picIcon != null)
        {
            m_picIcon.atlas = newAtlas;
            m_picIcon.spriteName = spriteName;
            Vector3 v3TargetScale = GlobalFunc.SpriteScale(newAtlas, spriteName);
            m_picIcon.transform.localScale = v3TargetScale;
        }
    }

    #region NGUI CallBacks
    /// <summary>
    /// On click link.
    /// </summary>
    public void OnClick_Link()
    {
        // A null or empty link opens nothing.
        if(!string.IsNullOrEmpty(m_strLinkUrl))
            Application.OpenURL(m_strLinkUrl);
    }
    #endregion NGUI CallBacks

    #region Refresh infos
    /// <summary>
    /// Refresh this item new state.
    /// </summary>
    /// <param name="hasRead"> Whether has read. </param>
    private void RefreshNew(bool hasRead)
    {
        // The marker is visible exactly when the argument is true. The caller passes whether the
        // entry is new.
        m_PicNew.gameObject.SetActive(hasRead);
    }
    #endregion Refresh infos

}

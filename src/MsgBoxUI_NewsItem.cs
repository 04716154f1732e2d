using UnityEngine;

public class MsgBoxUI_NewsItem : MonoBehaviour
{
    [SerializeField]
    private UISprite m_picIcon;                      // Icon pic.
    [SerializeField]
    private UISprite m_PicNew;                      // New pic.
    [SerializeField]
    private UILabel m_txtTitle;                     // Title.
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
    /// <param name="newsInfo"> News info. </param>
    /// <param name="hasRead"> Whether has read.</param>
    public void InitNewsItem(MsgNewsInfo newsInfo, bool hasRead)
    {
        // Items are pooled and reused, so every field is set again here, link included. A stale
        // URL from an earlier news never survives.
        SetIcon(m_AtlasDefault, newsInfo.m_StrIcon);
        RefreshNew(hasRead);
        m_txtTitle.text = newsInfo.m_strTitle;
        m_txtData.text = newsInfo.m_strData;
        // The link button appears only when the news says it has a link.
        m_BtnObj.SetActive(newsInfo.m_hasLink);
        m_strLinkUrl = newsInfo.m_strLink;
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
        if (!string.IsNullOrEmpty(m_strLinkUrl))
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
        // news is new.
        m_PicNew.gameObject.SetActive(hasRead);
    }
    #endregion Refresh infos

}

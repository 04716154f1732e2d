/*
 * Represents one announcement list entry: it shows the title and a hot marker and keeps the
 * CAnnounceInfo so that a click can hand it to the receiver object through a ShowAnnounce message.
 */
using PrideLor.Client.Common;
using UnityEngine;
using PrideLor.Client.Network;
using PrideLor.Client.Loader;
using PrideLor.Client.Data;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Logic.Announcement;

public class AnnounItem : MonoBehaviour
{
    #region
    //广告标题
    [SerializeField]
    UILabel m_Title;
    //热销标试
    [SerializeField]
    UISprite m_HotIcon;
    //按扭
    [SerializeField]
    UIButtonMessage m_AnnounceButton;
    //广告
    [SerializeField]
    UICheckboxExtern m_AnnounceRadio;
    #endregion

    //和父对象的交互对象
    public GameObject m_ControlReciv;
    /// <summary>
    /// A null argument to SetItemInfo leaves this unchanged, so a later click sends the previous
    /// announcement, or null if none was ever set.
    /// </summary>
    private CAnnounceInfo m_AnnounceInfo = null;
    #region 公开函数

    public UIButtonMessage AnnounceButton { get { return m_AnnounceButton; } }
    public UICheckboxExtern AnnounceRadio { get { return m_AnnounceRadio; } }
    //初始化本身数据
    public void SetItemInfo(CAnnounceInfo pInfo)
    {
        if (pInfo != null)
        {
            this.m_AnnounceInfo = pInfo;
            m_Title.text = pInfo.m_strAnnounceTitle;
            if (pInfo.m_bIsHot)
            {
                m_HotIcon.gameObject.SetActive(true);
            }
            else
            {
                m_HotIcon.gameObject.SetActive(false);
            }
        }
    }

    #endregion

    #region 响应事件
    //按扭，返回点击广告，按广告ID
    public void OnItemClick(GameObject go)
    {
        // With no receiver assigned, the click has no effect.
        if (m_ControlReciv != null)
        {
            m_ControlReciv.SendMessage("ShowAnnounce", this.m_AnnounceInfo, SendMessageOptions.DontRequireReceiver);
        }
    }
    #endregion

}

/*
 * A single puzzle piece cover that shows a pulsing "can press" effect and fades out once opened.
 */
using System;
using UnityEngine;

public class PuzzleUI_Piece : MonoBehaviour
{
    [SerializeField]
    int m_index = 0;

    [SerializeField]
    UISprite m_Background;

    [SerializeField]
    TweenAlpha m_CanPress;

    bool m_Disappear = false;

    #region 属性
    public int Index
    {
        get
        {
            return m_index;
        }
    }
    #endregion

    #region 公开方法
    /// <summary>
    /// Also stops any fade in progress and restores full opacity, so a reused piece starts fully
    /// visible.
    /// </summary>
    public void InitPiece(bool show)
    {
        m_Disappear = false;
        Color col = m_Background.color;
        col.a = 1;
        m_Background.color = col;
        this.gameObject.SetActive(show);
    }

    public void SetPressEffect(bool show)
    {
        // Ignored while fading, so a refresh cannot bring the effect back on a piece being opened.
        if(!m_Disappear)
        {
            m_CanPress.enabled = show;
            m_CanPress.gameObject.SetActive(show);
        }
    }

    public void OpenPiece()
    {
        m_Disappear = true;
        m_CanPress.enabled = false;
        m_CanPress.gameObject.SetActive(false);
    }
    #endregion

    #region 响应工程
    /// <summary>
    /// Lowers alpha by the frame time, so a fully opaque piece takes about one second to fade. At
    /// zero it stops fading and deactivates the piece.
    /// </summary>
    void Update()
    {
        if(m_Disappear)
        {
            bool needHide = false;
            Color col    = m_Background.color;
            col.a -= Time.deltaTime;
            if(col.a <= 0)
            {
                col.a = 0;
                needHide = true;
                m_Disappear = false;
            }

            m_Background.color = col;

            if(needHide)
            {
                this.gameObject.SetActive(false);
            }
        }
    }
    #endregion
}

/*
 * Shows a pet's name label with an optional VIP icon beside it. The icon's x position is
 * recomputed from the printed width of the text each time the name is set.
 */
using UnityEngine;
using System;
using PrideLor.Client.Common;
using PrideLor.Client.Data.StaticData;

public class PetTitle : MonoBehaviour
{
    [SerializeField]
    private GameObject m_goRoleNameArea = null;
    [SerializeField]
    private UILabel m_NameLabel = null;
    [SerializeField]
    private GameObject m_goVIPIcon = null;
    [SerializeField]
    private UISprite m_spriteVIP = null;
    [HideInInspector]
    public Pet m_OwnPet = null;

    private Vector3 m_VIPIconInitPos = Vector3.zero;

    private void Awake()
    {
        // Baseline for RefreshPos_VIPIcon. Every refresh offsets from this value, so repeated
        // calls do not accumulate.
        m_VIPIconInitPos = m_goVIPIcon.transform.localPosition;
    }

    private void Start()
    {
        m_NameLabel.font = GlobalValue.s_UIFont;
    }

    /// <summary>
    /// 设置角色名.
    /// </summary>
    /// <param name="name">Name.</param>
    /// <param name="bMain"></param>
    public void SetPlayerName(string name, bool bMain)
    {
        // The font is set here as well as in Start, so it is in place before the width is measured
        // below, even if this runs before Start.
        m_NameLabel.font = GlobalValue.s_UIFont;
        m_NameLabel.text = name;
        if (bMain)
        {
            m_NameLabel.color = Color.yellow;
        }
        else
        {
            m_NameLabel.color = Color.white;
        }

        RefreshPos_VIPIcon();
    }

    /// <summary>
    /// 设置VIP图标的位置
    /// 由于引入了VIP 需要 根据标题长短 动态调节VIP图标的位置.
    /// </summary>
    private void RefreshPos_VIPIcon()
    {
        if (m_NameLabel.font != null)
        {
            Vector3 offset = m_VIPIconInitPos;
            Vector2 scale = m_NameLabel.font.CalculatePrintedSize(m_NameLabel.text, m_NameLabel.supportEncoding, m_NameLabel.symbolStyle);
            // Adds half the printed width times the label's x scale. For example, text 6 units
            // wide at scale 20 moves the icon 60 to the right of its baseline.
            offset.x += scale.x * m_NameLabel.cachedTransform.localScale.x / 2f;
            m_goVIPIcon.transform.localPosition = offset;
        }
    }

    /// <summary>
    /// 设置VIP图标信息.
    /// </summary>
    /// <param name="bValid">是否显示VIP图标.</param>
    /// <param name="nLevel">VIP等级.</param>
    public void SetVIPIcon(bool bValid, UInt16 nLevel)
    {
        // Hiding the icon leaves its sprite name and scale as they were.
        m_goVIPIcon.SetActive(bValid);
        if (bValid)
        {
            m_spriteVIP.spriteName = VIPData.GetVIPSpriteName(bValid, nLevel);
            Vector3 spriteScale = GlobalFunc.SpriteScale(m_spriteVIP.atlas, m_spriteVIP.spriteName);
            m_spriteVIP.transform.localScale = spriteScale;
        }
    }
}

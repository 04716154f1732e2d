/*
 * Shows one prize slot in the draw panel, filling its icon and background from prize data and
 * showing a VIP mark when LuckDrawData says the prize's draw item type calls for one.
 */
using UnityEngine;
using System.Collections;

using PrideLor.Client.Network.LuckDraw;
using PrideLor.Client.Logic.LuckDraw;

public class LuckDrawUI_Item : MonoBehaviour
{
    [SerializeField]
    private UICheckboxExtern m_CheckBox;
    [SerializeField]
    private GlobUI_GoodsItem m_ItemIcon;
    [SerializeField]
    private UIImageButton m_SpriteBg;
    [SerializeField]
    private UISprite m_SpriteVip;

    public UICheckboxExtern LuckDrawCheckBox {
        get { return m_CheckBox; }
    }

    /// <summary>
    /// For a null prize the icon is left as it is and the VIP mark is hidden; otherwise the mark is
    /// set only after the icon coroutine finishes.
    /// </summary>
    public IEnumerator SetLuckDrawItem(LuckDrawPrizeBase info) {
        bool show = false;
        if (info != null)
        {
            show = LuckDrawData.ShowVip(info.m_DrawItemType);
            LuckDrawItemUtility itemUtility = new LuckDrawItemUtility();
            IEnumerator itor = itemUtility.Init(m_SpriteBg, m_ItemIcon, info);
            while (itor.MoveNext()) {
                yield return null;
            }
        }
        SetVipStatus(show);
    }

    private void SetVipStatus(bool show) {
        m_SpriteVip.gameObject.SetActive(show);
    }
}

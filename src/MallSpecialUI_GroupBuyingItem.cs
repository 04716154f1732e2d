/*
 * Shows one group-buying offer inside a page cell: the goods icon, original and sale price with a
 * currency sprite for each, the buyer count, a buy button and an optional cloth-effect badge.
 * UpdateItem fills the view and remembers the offer and the panel controller, so a buy click can
 * pass the offer's index, item, count, sale price and sale pay type to RequestBuyItem. ClearItem
 * forgets both, after which clicks do nothing.
 */
using UnityEngine;
using System.Collections;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Data.ClothEffect;
using PrideLor.Client.Network.Mall;
using PrideLor.Client.Logic.ClothEffect;
using PrideLor.Client.Data.Tips;

public class MallSpecialUI_GroupBuyingItem : MonoBehaviour
{
    [SerializeField]
    private GlobUI_GoodsItem m_Item;

    [SerializeField]
    private UISprite m_OrgPayType;
    [SerializeField]
    private UISprite m_SalePayType;
    [SerializeField]
    private UILabel m_OrgPrice;
    [SerializeField]
    private UILabel m_SalePrice;

    [SerializeField]
    private UILabel m_CustomCount;
    [SerializeField]
    private UIImageButton m_BtnBuy;
    [SerializeField]
    private UILabel m_BtnWord;

    [SerializeField]
    private GameObject m_EffectGo;
    [SerializeField]
    private UISprite m_SpriteEffectType;
    [SerializeField]
    private UISprite m_SpriteEffectLevel;

    private GroupBuyingItem m_ItemInfo;
    private MallSpecialUI_GroupBuying m_Control;

    /// <summary>
    /// The icon's own coroutine is stepped one frame at a time before the rest is filled in. With a
    /// null offer nothing is filled and the stored offer is kept, but the effect badge is still
    /// refreshed, which hides it.
    /// </summary>
    public IEnumerator UpdateItem(GroupBuyingItem itemInfo, MallSpecialUI_GroupBuying control)
    {
        if(null != itemInfo)
        {
            var itor = m_Item.InitGlobItem(itemInfo.m_Item.m_nItemID, itemInfo.m_Item.m_nCount, itemInfo.m_Item.m_nMatune);
            while(itor.MoveNext())
            {
                yield return null;
            }

            m_OrgPrice.text = itemInfo.m_OrgPrice.ToString();
            m_SalePrice.text = itemInfo.m_SalePrice.ToString();
            m_CustomCount.text = SystemTips.GetTipsContent("SpecialMall_GroupBuyingCustomCount", string.Empty, itemInfo.m_CustomCount.ToString());
            // An unknown pay type leaves the sprite from the previous use of this view.
            if(itemInfo.m_OrgPayType == (byte)GBPayType.PayType_M)
            {
                m_OrgPayType.spriteName = "shangcheng_M";
            }
            else if(itemInfo.m_OrgPayType == (byte)GBPayType.PayType_MB)
            {
                m_OrgPayType.spriteName = "shangcheng_M_bd";
            }
            else if(itemInfo.m_OrgPayType == (byte)GBPayType.PayType_Glod)
            {
                m_OrgPayType.spriteName = "shangcheng_quan";
            }
            if(itemInfo.m_SalePayType == (byte)GBPayType.PayType_M)
            {
                m_SalePayType.spriteName = "shangcheng_M";
            }
            else if(itemInfo.m_SalePayType == (byte)GBPayType.PayType_MB)
            {
                m_SalePayType.spriteName = "shangcheng_M_bd";
            }
            else if(itemInfo.m_SalePayType == (byte)GBPayType.PayType_Glod)
            {
                m_SalePayType.spriteName = "shangcheng_quan";
            }

            // Positioned after the price text is set, since the sprite's x depends on that text's
            // printed width.
            SetSpritePos(m_OrgPayType, m_OrgPrice);
            SetSpritePos(m_SalePayType, m_SalePrice);

            // Bought offers are always disabled; others are enabled only while the sale is in the
            // on-sale state.
            if(itemInfo.m_AlreadyBuy)
            {
                m_BtnBuy.isEnabled = false;
                m_BtnWord.text = SystemTips.GetTipsContent("SpecialMall_AlreadyBuy");
            }
            else
            {
                m_BtnBuy.isEnabled = (MallSpecialData.m_GroupBuyingState == (byte)GroupBuyingState.OnSale) ? true : false;
                m_BtnWord.text = SystemTips.GetTipsContent("SpecialMall_NotYetBuy");
            }

            m_ItemInfo = itemInfo;
            m_Control = control;
        }

        RefreshClothEffect(itemInfo);
    }

    public void ClearItem()
    {
        m_OrgPrice.text = string.Empty;
        m_SalePrice.text = string.Empty;
        m_CustomCount.text = string.Empty;
        m_BtnWord.text = string.Empty;
        // Re-enabled so a pooled view does not carry over a bought offer's disabled button.
        m_BtnBuy.isEnabled = true;
        m_ItemInfo = null;
        m_Control = null;
    }

    private void OnClickBuyBtn()
    {
        if(m_Control != null && m_ItemInfo != null)
        {
            m_Control.RequestBuyItem(m_ItemInfo.m_Index, m_ItemInfo.m_Item.m_nItemID, m_ItemInfo.m_Item.m_nCount, m_ItemInfo.m_Item.m_nMatune, m_ItemInfo.m_SalePrice, m_ItemInfo.m_SalePayType);
        }
    }

    /// <summary>
    /// Sets the sprite's x to the label's x plus 1 plus half the label's scaled printed width; y
    /// and z are kept. E.g. label x 100, printed width 40, scale 0.5: 100 + 1 + 40 * 0.5 / 2 = 111.
    /// </summary>
    private void SetSpritePos(UISprite sp, UILabel lab)
    {
        Vector3 pos = sp.transform.localPosition;
        float priceLabLength = GlobalValue.s_UIFont.CalculatePrintedSize(lab.text, lab.supportEncoding, lab.symbolStyle).x;
        pos.x = lab.transform.localPosition.x + 1f + (((priceLabLength) * lab.cachedTransform.localScale.x) / 2f);
        sp.transform.localPosition = pos;
    }

    private void Start()
    {
        GlobalFunc.SetFont(gameObject);
    }

    /// <summary>
    /// Cloth items look the effect up by the item's effect id and use a fixed type sprite;
    /// expandable seal items look it up by item type and take the sprite from the effect's cloth
    /// type. Any other item, a missing item or a missing effect leaves the level at 0, which hides
    /// the badge.
    /// </summary>
    private void RefreshClothEffect(GroupBuyingItem groupBuyingItem)
    {
        ushort nEffectLevel = 0;
        string stSpriteName = string.Empty;

        ClothEffectInfo clothEffectInfo = null;
        if(groupBuyingItem != null)
        {
            CItemInfo itemInfo = ItemDataMgr.GetByID(groupBuyingItem.m_Item.m_nItemID);
            if(itemInfo != null)
            {
                if(itemInfo.IsCloth())
                {
                    clothEffectInfo = EffectInfoMgr.m_ClothEffectStaticDataMgr.GetClothEffectInfoByEffectId(itemInfo.m_nClothEffect);
                    if(clothEffectInfo != null)
                    {
                        nEffectLevel = clothEffectInfo.m_Level;
                    }

                    stSpriteName = "dengji_xing";
                }
                else if(itemInfo.IsEffectSealExpandable())
                {
                    clothEffectInfo = EffectInfoMgr.m_ClothEffectStaticDataMgr.GetClothEffectInfoByItemId(itemInfo.m_nType);
                    if(clothEffectInfo != null)
                    {
                        nEffectLevel = clothEffectInfo.m_Level;
                        stSpriteName = ClothEffectData.GetSealPartSpriteName((ItemCloth_Type)clothEffectInfo.m_ItemClothType);
                    }
                }
            }
        }

        if(m_EffectGo != null)
        {
            m_EffectGo.SetActive(nEffectLevel != 0);
        }
        if(nEffectLevel != 0)
        {
            if(m_SpriteEffectLevel != null)
            {
                // Level 3, for example, selects the sprite named fys_3; each sprite's scale is
                // recomputed for the new sprite.
                string stSpriteName_Level = string.Format("fys_{0}", nEffectLevel);
                m_SpriteEffectLevel.spriteName = stSpriteName_Level;
                m_SpriteEffectLevel.transform.localScale = GlobalFunc.SpriteScale(m_SpriteEffectLevel.atlas, stSpriteName_Level);
            }

            if(m_SpriteEffectType != null)
            {
                m_SpriteEffectType.spriteName = stSpriteName;
                m_SpriteEffectType.transform.localScale = GlobalFunc.SpriteScale(m_SpriteEffectType.atlas, stSpriteName);
            }
        }
    }
}

/*
 * One entry of the wish list. SetWishItemInfo is a coroutine the list steps through: when the id
 * differs from the cached one, it looks up the static item data, loads the item's atlas
 * asynchronously, and shows the name and icon, falling back to a default sprite. It marks clothing
 * whose resources are missing from a new-package install and refreshes the cloth effect badge.
 * OnDisable releases the atlas it loaded. The buy and delete buttons report to the control, and
 * clicking an item without local resources offers a package download.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Loader;
using PrideLor.Client.Data;
using PrideLor.Client.Common;
using PrideLor.Client.Data.ClothEffect;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Logic.ClothEffect;

public class MyWishUI_WishItem : MonoBehaviour
{
    [SerializeField]
    protected UILabel m_ItemName;
    [SerializeField]
	protected UISprite m_ItemIcon;
    [SerializeField]
    protected GameObject m_BuyBtn;
    [SerializeField]
    protected UIAtlas m_DefaultAtlas;
    [SerializeField]
    protected GameObject m_NoneRes;
    [SerializeField]
    protected GameObject m_EffectGo;
    [SerializeField]
    protected UISprite m_SpriteEffectType;
    [SerializeField]
    protected UISprite m_SpriteEffectLevel;

    /// <summary>
    /// Set by MyWishUI_WishList when the entry is created; buy and delete do nothing while it is
    /// null.
    /// </summary>
    public MyWishUI_Control m_EventReciv;
    /// <summary>
    /// 0 means no item has been loaded yet.
    /// </summary>
    uint m_ItemID = 0;
    CItemInfo m_ItemInfo;
    /// <summary>
    /// Name of the atlas whose load was started, kept so OnDisable can release it even if the item
    /// info was never stored.
    /// </summary>
    string mLoadedItemName;

    public IEnumerator SetWishItemInfo(uint itemID)
    {
		// Becomes false only for clothing not marked new while the package type is New.
		bool hasRes = true;
        // Showing the buy button on every call undoes the hide done by OnClickBuyBtn.
        m_BuyBtn.SetActive(true);
        // Reloading is skipped when the same id is set twice on an entry that already holds its
        // info.
        if ((m_ItemInfo == null)
            || (m_ItemID == 0) || (m_ItemID != itemID))
        {
            CItemInfo itemInfo = ItemDataMgr.GetByID(itemID);
            // An unknown id leaves the previous name, icon and m_ItemID in place.
            if (itemInfo != null)
            {
                m_ItemID = itemID;
                m_ItemName.text = itemInfo.m_strName;

                System.Collections.IEnumerator itor = UIAtlasLoader.LoadUIAtlasAsync(itemInfo.m_strAtlas);
                // The name is recorded before the load yields, so a disable during loading still
                // releases it.
                mLoadedItemName = itemInfo.m_strAtlas;
                while (itor.MoveNext())
                {
                    yield return null;
                }

                // If the atlas is still missing after the load, the default icon is shown and the
                // name is only logged.
                UIAtlas itemAtlas = UIAtlasLoader.GetUIAtlas(itemInfo.m_strAtlas);
                if (itemAtlas != null)
                {
                    m_ItemIcon.atlas = itemAtlas;
                    m_ItemIcon.spriteName = itemInfo.m_strIcon;
                    Vector3 spriteScale = GlobalFunc.SpriteScale(m_ItemIcon.atlas, m_ItemIcon.spriteName);
                    m_ItemIcon.transform.localScale = spriteScale;
                }
                else
                {
                    SetToDefaultWishIcon();
                    Debug.Log("Atlas: " + itemInfo.m_strAtlas + " not exist");
                }

                // The info is stored even when the atlas failed, so OnDisable releases that atlas
                // name as well.
                m_ItemInfo = itemInfo;

                if (GlobalValue.s_PackageType == Package_Type.New && !m_ItemInfo.m_bIsNew)
                {
                    if (m_ItemInfo.IsCloth())
                    {
                        hasRes = false;
                    }
                }
            }
        }

        if (m_NoneRes != null)
        {
            m_NoneRes.SetActive(!hasRes);
        }

        // The badge is refreshed on every call, including when the item was not reloaded.
        RefreshClothEffect(itemID);
    }

    void OnDisable()
    {
        if (m_ItemInfo != null)
        {
            // The icon is reset to the default atlas before its own atlas is released.
            SetToDefaultWishIcon();
            UIAtlasLoader.ReleaseUIAtlas(m_ItemInfo.m_strAtlas);
            // Clearing the info forces the next SetWishItemInfo to reload, even for the same id.
            m_ItemInfo = null;
            mLoadedItemName = null;
        }
        else if (mLoadedItemName != null)
        {
            UIAtlasLoader.ReleaseUIAtlas(mLoadedItemName);
            mLoadedItemName = null;
        }
    }

    void OnClickBuyBtn()
    {
        if (m_EventReciv != null)
        {
           m_EventReciv.RequestBuyItem(m_ItemID);
        }
        // The buy button is hidden after one click, whether or not a receiver is set, until the item is set again.
        m_BuyBtn.SetActive(false);
    }

    void OnClickDeleteBtn()
    {
        // Deletion is requested only after the player confirms with yes; choosing no does nothing.
        TipsBoxControl.ShowYesNoTipsBox(SystemTips.GetTipsContent("MyWish_ConfirmDelete"),DeleteWishYesCallBack, null);
    }

    void DeleteWishYesCallBack()
    {
        if (m_EventReciv != null)
        {
            m_EventReciv.RequestDeleteItem(m_ItemID);
        }
    }

    void OnClick()
	{
        // Same test as the missing-resource marker except for the clothing check, so any item not
        // marked new in a New package offers the download.
        if (m_ItemInfo != null && !m_ItemInfo.m_bIsNew && GlobalValue.s_PackageType == Package_Type.New)
        {
            TipsBoxControl.ShowYesNoTipsBox(SystemTips.GetTipsContent("UpdateResource_DownTips", string.Empty, GlobalValue.PackageSize), OnDownPackageCallBk, null);
        }
	}

    void OnDownPackageCallBk()
    {
		GlobalFunc.ShowDownloadPackage();
    }
	
	protected void SetToDefaultWishIcon()
    {
        m_ItemIcon.atlas = m_DefaultAtlas;
        m_ItemIcon.spriteName = "wenhao";
        m_ItemIcon.transform.localScale = GlobalFunc.SpriteScale(m_DefaultAtlas, m_ItemIcon.spriteName);
    }

    private void RefreshClothEffect(uint itemId)
    {
        // A level of 0 means no badge is shown.
        ushort level = 0;
        string spriteName = string.Empty;
        ClothEffectInfo clothEffect = null;
        CItemInfo itemInfo = ItemDataMgr.GetByID(itemId);
        if (itemInfo != null)
        {
            if (itemInfo.IsCloth())
            {
                clothEffect = EffectInfoMgr.m_ClothEffectStaticDataMgr.GetClothEffectInfoByEffectId(itemInfo.m_nClothEffect);
                if (clothEffect != null)
                {
                    level = clothEffect.m_Level;
                }
                // Clothing gets its sprite even without an effect, but the level stays 0, so the
                // badge stays hidden.
                spriteName = "dengji_xing";
            }
            else if (itemInfo.IsEffectSealExpandable())
            {
                clothEffect = EffectInfoMgr.m_ClothEffectStaticDataMgr.GetClothEffectInfoByItemId(itemInfo.m_nType);
                if (clothEffect != null)
                {
                    level = clothEffect.m_Level;
                    // For expandable seals, the type sprite depends on the cloth part of the
                    // effect.
                    spriteName = ClothEffectData.GetSealPartSpriteName((ItemCloth_Type)clothEffect.m_ItemClothType);
                }
            }
        }

        if (m_EffectGo != null)
        {
            m_EffectGo.SetActive(level != 0);
        }

        if (level != 0)
        {
            if (m_SpriteEffectLevel != null)
            {
                // The level sprite is named by the level; level 2 gives "fys_2".
                string effectStr = "fys_" + level;
                m_SpriteEffectLevel.spriteName = effectStr;
                m_SpriteEffectLevel.transform.localScale = GlobalFunc.SpriteScale(m_SpriteEffectLevel.atlas, effectStr);
            }

            if (m_SpriteEffectType != null)
            {
                m_SpriteEffectType.spriteName = spriteName;
                m_SpriteEffectType.transform.localScale = GlobalFunc.SpriteScale(m_SpriteEffectType.atlas, spriteName);
            }
        }
    }
}

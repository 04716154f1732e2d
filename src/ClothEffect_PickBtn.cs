/*
 * Fills a single pick button with an item: it loads the item's icon atlas, shows the item's name
 * or a tips object when the button is empty, and marks cloth-effect seals and coloured clothes
 * with an effect badge. It is a serializable plain class rather than a component, so its owner
 * must run the InitIcon enumerator, for example by stepping it or starting it as a coroutine.
 * InitIcon sets the icon, then calls Init and InitEffectLevel with the new item. It keeps that
 * item in m_ItemInfo as the one whose atlas is held until the button is refilled or DestroyItem
 * releases it.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using PrideLor.Client.Common;
using PrideLor.Client.Loader;
using PrideLor.Client.Network.Item;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Logic.ClothEffect;

[System.Serializable]
class ClothEffect_PickBtn
{
    [SerializeField]
    UISprite m_SpriteIcon;

    [SerializeField]
    UIAtlas m_IconDefaultAtlas;

    [SerializeField]
    UILabel m_LabelName;

    [SerializeField]
    GameObject m_Tips;

    [SerializeField]
    GameObject m_EffectGo;
    
    [SerializeField]
    UISprite m_SpriteLevel;

    [SerializeField]
    UISprite m_SpriteClothColor;
    

    /// <summary>
    /// Item currently shown; its atlas is the one released when the button is refilled or
    /// destroyed.
    /// </summary>
    CItemInfo m_ItemInfo;

    /// <summary>
    /// Yields once per step of the async atlas load. A null item, or an unassigned icon sprite,
    /// falls back to the placeholder icon but still runs Init and InitEffectLevel with that item.
    /// </summary>
    public IEnumerator InitIcon(CItemInfo itemInfo)
    {
        if (null != m_SpriteIcon && itemInfo != null)
        {
            // 刷新物品的Icon
            if (null != m_SpriteIcon)
            {
                IEnumerator itor = UIAtlasLoader.LoadUIAtlasAsync(itemInfo.m_strAtlas);
                while (itor.MoveNext())
                {
                    yield return null;
                }

                // The atlas can still be absent after loading; then the placeholder icon is shown
                // and the atlas name is only logged.
                UIAtlas goodAtlas = UIAtlasLoader.GetUIAtlas(itemInfo.m_strAtlas);
                if (null != goodAtlas)
                {
                    m_SpriteIcon.atlas = goodAtlas;
                    m_SpriteIcon.spriteName = itemInfo.m_strIcon;

                    Vector3 spriteScale = GlobalFunc.SpriteScale(m_SpriteIcon.atlas, m_SpriteIcon.spriteName);
                    m_SpriteIcon.transform.localScale = spriteScale;
                }
                else
                {
                    SetToDefaultItem();
                    Debug.Log("Atlas: " + itemInfo.m_strAtlas + " not exist");
                }
            }         
        }
        else
        {
            SetToDefaultItem();
        }

        // 释放前一个物品图集
        if (m_ItemInfo != null)
        {
            UIAtlasLoader.ReleaseUIAtlas(m_ItemInfo.m_strAtlas);
        }

        m_ItemInfo = itemInfo;
        Init(m_ItemInfo);

        InitEffectLevel(m_ItemInfo);
    }

    /// <summary>
    /// Resets the icon and releases the atlas only when an item is held; the label, tips and badge
    /// are left as they are.
    /// </summary>
    public void DestroyItem()
    {
        if (m_ItemInfo != null)
        {
            SetToDefaultItem();          

            UIAtlasLoader.ReleaseUIAtlas(m_ItemInfo.m_strAtlas);
        }

        m_ItemInfo = null;
    }

    void SetToDefaultItem()
    {
        if (null != m_SpriteIcon)
        {
            m_SpriteIcon.atlas = m_IconDefaultAtlas;
            m_SpriteIcon.spriteName = "wenhao";
            m_SpriteIcon.transform.localScale = GlobalFunc.SpriteScale(m_IconDefaultAtlas, m_SpriteIcon.spriteName);
        }
    }

    /// <summary>
    /// Tips show only for an empty button and the icon only for a filled one, so exactly one of
    /// them is visible when both are assigned.
    /// </summary>
    void Init(CItemInfo itemInfo)
    {
        if (null != m_Tips)
        {
            m_Tips.SetActive(itemInfo == null);
        }

        if (null != m_SpriteIcon)
        {
            m_SpriteIcon.gameObject.SetActive(itemInfo != null);
        }

        if (null != m_LabelName)
        {
            string lableNane = string.Empty;
            if (null != itemInfo)
            {
                lableNane = itemInfo.m_strName;
            }

            m_LabelName.text = lableNane;
        }
    }

    /// <summary>
    /// Seal items are checked first, and their level and body-part sprite come from static cloth
    /// effect info looked up by item type id. Coloured clothes show the badge with a colour sprite
    /// but keep level 0, so their level sprite is hidden.
    /// </summary>
    void InitEffectLevel(CItemInfo itemInfo)
    {
        if (null != m_EffectGo && null != m_SpriteLevel)
        {
            ushort level = 0;
            string spriteClothColorName = string.Empty;
            bool isShowEffect = false;
            if (null != itemInfo)
            {
                if (itemInfo.IsEffectSealExpandable())
                {
 				    var clothEffectInfo = StaticData.EffectInfoMgr.m_ClothEffectStaticDataMgr.GetClothEffectInfoByItemId(itemInfo.m_nType);
					if (null != clothEffectInfo)
					{
					    level = clothEffectInfo.m_Level;
					    isShowEffect = true;
                        spriteClothColorName = ClothEffectData.GetSealPartSpriteName((ItemCloth_Type)clothEffectInfo.m_ItemClothType);
					}
                }
                else if (itemInfo.IsCloth())
                {
                    if (itemInfo.m_ClothColor > 0)
                    {
                        isShowEffect = true;
                        spriteClothColorName = ClothEffectData.GetClothColorSpriteName((ClothEffectSevenColorType)itemInfo.m_ClothColor);
                    }
                }
            }

            m_EffectGo.SetActive(isShowEffect);
            if (isShowEffect)
            {
                m_SpriteLevel.gameObject.SetActive(!(0 == level));
                if (0 != level)
                {
                    // For example, level 3 gives the sprite name "fys_3", rescaled to that
                    // sprite's own size.
                    string levelSpriteName = "fys_" + level;
                    m_SpriteLevel.spriteName = levelSpriteName;
                    m_SpriteLevel.transform.localScale = GlobalFunc.SpriteScale(m_SpriteLevel.atlas, levelSpriteName);
                }

                if (null != m_SpriteClothColor)
                {
                    m_SpriteClothColor.spriteName = spriteClothColorName;
                    m_SpriteClothColor.transform.localScale = GlobalFunc.SpriteScale(m_SpriteClothColor.atlas, spriteClothColorName);
                }
            }
        }
    }
}

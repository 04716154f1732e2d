/*
 * Displays one goods entry in the pick grid: its icon from the item's own atlas, its name, a tick
 * when the pick controller reports it chosen, and an effect badge with level and type sprites.
 * InitGoodItem loads a new item, DestroyGoodItem returns the view to the placeholder icon and
 * releases the atlas, and RefreshItem only updates the tick. Clicks go to the controller set by
 * SetControl; until that is set, ticks and clicks have no effect.
 */
using System.Collections;
using UnityEngine;
using PrideLor.Client.Loader;
using PrideLor.Client.Network.Item;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Data.ClothEffect;
using PrideLor.Client.Logic.ClothEffect;

public class ClothEffect_PickItem : MonoBehaviour
{
    #region UI引用
    [SerializeField]
    UILabel m_ItemName;

    [SerializeField]
    UILabel m_ValidTime;

    [SerializeField]
    UISprite m_iconGoods;

    [SerializeField]
    UIAtlas m_DefaultAtlas;

    [SerializeField]
    GameObject m_Tick;

    [SerializeField]
    GameObject m_EffectGo;
    
    [SerializeField]
    UISprite m_SpriteLevel;

    [SerializeField]
    UISprite m_SpriteEffectType;
    #endregion

    #region 成员变量
    /// <summary>
    /// Item shown here; its atlas stays held until the view is refilled, cleared or destroyed.
    /// </summary>
    CItemBase m_ItemBase = null;
    ClothEffect_PickCtrl m_PickCtrl;

    /// <summary>
    /// Item type id of the shown item, or 0 when the view is empty; the controller's choice check
    /// is keyed by this value.
    /// </summary>
    public uint ItemType
    {
        get
        {
            uint retType = 0;
            if (null != m_ItemBase)
            {
                retType = m_ItemBase.ItemInfo.m_nType;
            }

            return retType;
        }
    }
    #endregion

    #region 功能函数
    public void SetControl(ClothEffect_PickCtrl ctrl)
    {
        m_PickCtrl = ctrl;
    }

    /// <summary>
    /// Reloads only when the item differs by reference from the one shown, so refreshing the same
    /// page does not reload its atlas; a null item clears the view.
    /// </summary>
    public IEnumerator InitGoodItem(CItemBase refreshData)
    {
        if (null != refreshData)
        {
            if (null == m_ItemBase || m_ItemBase != refreshData)
            {
                IEnumerator itor = InitGoodItemSelf(refreshData);
                while (itor.MoveNext())
                {
                    yield return null;
                }
            }
        }
        else
        {
            DestroyGoodItem();
        }
    }

    IEnumerator InitGoodItemSelf(CItemBase itemBase)
    {
        // 刷新物品的Icon
        if (null != m_iconGoods)
        {
            // Steps the async atlas load and yields once per step, so the load is spread over
            // frames.
            IEnumerator itor = UIAtlasLoader.LoadUIAtlasAsync(itemBase.m_ItemInfo.m_strAtlas);
            while (itor.MoveNext())
            {
                yield return null;
            }

            UIAtlas goodAtlas = UIAtlasLoader.GetUIAtlas(itemBase.m_ItemInfo.m_strAtlas);
            if (null != goodAtlas)
            {
                m_iconGoods.atlas = goodAtlas;
                m_iconGoods.spriteName = itemBase.m_ItemInfo.m_strIcon;
                Vector3 spriteScale = GlobalFunc.SpriteScale(m_iconGoods.atlas, m_iconGoods.spriteName);
                m_iconGoods.transform.localScale = spriteScale;
            }
            else
            {
                SetToDefaultItem();
                Debug.Log("Atlas: " + itemBase.m_ItemInfo.m_strAtlas + " not exist");
            }
        }        
        
		// 释放前一个物品图集
        if (m_ItemBase != null)
        {
            UIAtlasLoader.ReleaseUIAtlas(m_ItemBase.m_ItemInfo.m_strAtlas);
        }        

        m_ItemBase = itemBase;

        _RefreshItemState();
        _RefreshLabel();
        _RefershEffectLevel();
    }

    /// <summary>
    /// Does nothing when the view is empty, so repeated calls, including the one from OnDestroy,
    /// release an atlas only once.
    /// </summary>
    public void DestroyGoodItem()
    {
        if (m_ItemBase != null)
        {                        
            SetToDefaultItem();

            UIAtlasLoader.ReleaseUIAtlas(m_ItemBase.ItemInfo.m_strAtlas);
            m_ItemBase = null;
        }
    }

    public void RefreshItem()
    {
        _RefreshItemState();
    }
    #endregion 功能函数

    #region 内部函数
    void _RefreshLabel()
    {
        if (m_ItemBase != null)
        {
            m_ItemName.text = m_ItemBase.ItemInfo.m_strName;
        }
    }

    void _RefreshItemState()
    {
        if (null != m_PickCtrl)
        {
            bool bChoosen = m_PickCtrl.IsChooseGoods(ItemType);
            m_Tick.SetActive(bChoosen);
        }
    }

    /// <summary>
    /// For clothes, the badge shows when the equip item's effect id maps to static effect info or
    /// when the cloth colour is above 0, and the type sprite is always the colour sprite. Seal
    /// items take their level and body-part sprite from effect info found by item type id.
    /// </summary>
    void _RefershEffectLevel()
    {
        ushort level = 0;
        string effectTypeSpriteName = string.Empty;
        bool isShowEffect = false;
        ClothEffectInfo m_ClothEffectInfo = null;
        if (null != m_ItemBase)
        {
            if (m_ItemBase.ItemInfo.IsCloth())
            {
                CEquipItem equipItem = m_ItemBase as CEquipItem;
                if (null != equipItem)
                {
                    m_ClothEffectInfo = StaticData.EffectInfoMgr.m_ClothEffectStaticDataMgr.GetClothEffectInfoByEffectId(equipItem.m_EffectId);
                    if (null != m_ClothEffectInfo)
                    {
                        level = m_ClothEffectInfo.m_Level;
                        isShowEffect = true;
                    }

                    if (m_ItemBase.ItemInfo.m_ClothColor > 0)
                    {
                        isShowEffect = true;
                    }
                    // Set for every equip cloth item, including colour 0, but displayed only when
                    // the badge is shown.
                    effectTypeSpriteName = ClothEffectData.GetClothColorSpriteName((ClothEffectSevenColorType)m_ItemBase.ItemInfo.m_ClothColor);
                }
            }
            else if (m_ItemBase.ItemInfo.IsEffectSealExpandable())
            {
                m_ClothEffectInfo = StaticData.EffectInfoMgr.m_ClothEffectStaticDataMgr.GetClothEffectInfoByItemId(m_ItemBase.ItemInfo.m_nType);
				if (null != m_ClothEffectInfo)
				{
				    level = m_ClothEffectInfo.m_Level;
				    isShowEffect = true;
                    effectTypeSpriteName = ClothEffectData.GetSealPartSpriteName((ItemCloth_Type)m_ClothEffectInfo.m_ItemClothType);
				}
            }
        }

        m_EffectGo.SetActive(isShowEffect);
        if (isShowEffect)
        {
            m_SpriteLevel.gameObject.SetActive(!(0 == level));
            if (0 != level)
            {
                // Level 2, for example, selects the sprite "fys_2".
                string levelSpriteName = "fys_" + level;
                m_SpriteLevel.spriteName = levelSpriteName;
                m_SpriteLevel.transform.localScale = GlobalFunc.SpriteScale(m_SpriteLevel.atlas, levelSpriteName);
            }

            m_SpriteEffectType.spriteName = effectTypeSpriteName;
            m_SpriteEffectType.transform.localScale = GlobalFunc.SpriteScale(m_SpriteEffectType.atlas, effectTypeSpriteName);
        }
    }

    void Start()
    {
        GlobalFunc.SetFont(gameObject);
    }

    void OnDestroy()
    {
        DestroyGoodItem();
    }

    void SetToDefaultItem()
    {
        m_iconGoods.atlas = m_DefaultAtlas;
        m_iconGoods.spriteName = "wenhao";
        m_iconGoods.transform.localScale = GlobalFunc.SpriteScale(m_DefaultAtlas, m_iconGoods.spriteName);
    }
    #endregion 内部函数

    /// <summary>
    /// Without a controller the click is ignored.
    /// </summary>
    void OnClick()
    {
        if (null != m_PickCtrl)
        {
            m_PickCtrl.OnChoose(this);
        }
    }
}

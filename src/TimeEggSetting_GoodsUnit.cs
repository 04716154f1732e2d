/*
 * Shows one gift good in the picker grid: its icon, name, prices and cloth effect badge, with
 * m_btnBuy shown when the good is the chosen one. The grid drives the cell through OnCellCreate,
 * OnCellAdd and OnCellShow. A new good starts the InitGoodUnit coroutine, which loads the item's
 * atlas asynchronously and then sets the icon, the no-resource mask, the price layout and the
 * effect badge. m_AssetName records the atlas, so it is released when the cell shows another good
 * or is disabled. Clicks are forwarded to the gift controller.
 */
using UnityEngine;
using System.Collections;

using PrideLor.Client.Data;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Data.ClothEffect;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Loader;
using PrideLor.Client.Network.Mall;
using PrideLor.Client.Logic.ClothEffect;

public class TimeEggSetting_GoodsUnit : MonoBehaviour {
    [SerializeField]
    private UILabel m_labelTitle;

    [SerializeField]
    private UISprite m_iconGoods;

    [SerializeField]
    private UIDragPanelContents m_DragPanel;

    [SerializeField]
    private GameObject m_btnBuy;

    [SerializeField]
    UIAtlas m_DefaultAtlas;

    [SerializeField]
    //打折图标
    private GameObject m_iconRebate;
    [SerializeField]
    //左侧价格
    private GameObject m_price1;
    [SerializeField]
    //左侧密钻
    private GameObject m_iconMCoin1;
    [SerializeField]
    //左侧元宝
    private GameObject m_iconMoney1;
    [SerializeField]
    //左侧价格文本
    private UILabel m_labelValue1;
    //右侧价格
    [SerializeField]
    private GameObject m_price2;
    //右侧密钻
    [SerializeField]
    private GameObject m_iconMCoin2;
    //右侧元宝
    [SerializeField]
    private GameObject m_iconMoney2;
    //右侧价格文本
    [SerializeField]
    private UILabel m_labelValue2;

    [SerializeField]
    private GameObject m_NoRes;

    [SerializeField]
    private GameObject m_EffectGo;

    [SerializeField]
    private UISprite m_SpriteEffectType;

    [SerializeField]
    private UISprite m_SpriteEffectLevel;

    /// <summary>
    /// Set by OnCellCreate and null until then. Before the grid attaches it, clicks do nothing and
    /// no good counts as chosen.
    /// </summary>
    TimeEggSettingGift_Ctrl m_GiftCtrl;

    MallGood m_mallGood;

    /// <summary>
    /// These properties dereference m_mallGood, which is null until InitGoodUnit finishes and again
    /// after OnDisable.
    /// </summary>
    public CItemInfo ItemInfo { get { return m_mallGood.m_ItemInfo; } }
    public MallGood GoodsData { get { return m_mallGood; } }
    public uint GoodsPrice { get { return m_mallGood.ShowPrice; } }
    /// <summary>
    /// Atlas name of the latest load that was started. It is nulled after each release, so one load
    /// is never released twice.
    /// </summary>
    private string m_AssetName;

    private bool m_isCoroutineDone = true;

    /// <summary>
    /// The two price icon slots. Their midpoint, (-32, 0, -1), is used when only one icon shows.
    /// </summary>
    private Vector3 PricePosition1 = new Vector3(-42, 0, -1);
    private Vector3 PricePosition2 = new Vector3(-22, 0, -1);

    void OnClick()
    {
        if (m_GiftCtrl != null)
        {
            m_GiftCtrl.OnChooseGift(this);
        }
    }

    void OnCellCreate(System.Collections.Generic.List<object> attachData)
    {
        // Indexes 0 and 1 follow the order in which TimeEggSetting_GoodsGrid attaches them in its
        // Awake.
        m_GiftCtrl = (TimeEggSettingGift_Ctrl)attachData[0];
        UIDraggablePanel panel = (UIDraggablePanel)attachData[1];
        m_DragPanel.draggablePanel = panel;
    }

    void OnCellAdd()
    {
        GlobalFunc.SetFont(this.gameObject);
    }

    void OnCellShow(object refreshData)
    {
        MallGood mg = (MallGood)refreshData;
        if (mg != null)
        {
            // For the same good, only the chosen marker is refreshed, with no reload. m_mallGood
            // is set only at the end of InitGoodUnit, so showing the same good again while its
            // atlas is still loading counts as a new good and restarts the load.
            if (m_mallGood != mg)
            {
                // Stopping by name works because the coroutine is started with the same string
                // overload.
                StopCoroutine("InitGoodUnit");
                // The atlas of the old goods is released here, whether it finished loading or its
                // coroutine was still in flight and will never finish.
                if (m_AssetName != null) 
                {
                    SetToDefaultTimeEggGoodIcon();
                    UIAtlasLoader.ReleaseUIAtlas(m_AssetName);
                    m_AssetName = null;
                }
                StartCoroutine("InitGoodUnit", mg);
            }
            else
            {
                RefreshItemState(mg);
            }
        }
    }

    IEnumerator InitGoodUnit(MallGood mg)
    {
        if (null != m_iconGoods)
        {
            // The atlas name is stored before the wait, so a stop midway still leaves a name to
            // release.
            m_isCoroutineDone = false;
            System.Collections.IEnumerator itor = UIAtlasLoader.LoadUIAtlasAsync(mg.m_ItemInfo.m_strAtlas);
            m_AssetName = mg.m_ItemInfo.m_strAtlas;
            // The load iterator is stepped once per frame until it ends, and then the atlas is
            // looked up by name. If the atlas is absent, the default icon is used instead.
            while (itor.MoveNext())
            {
                yield return null;
            }
            m_isCoroutineDone = true;
            UIAtlas goodAtlas = UIAtlasLoader.GetUIAtlas(mg.m_ItemInfo.m_strAtlas);
            if (null != goodAtlas)
            {
                m_iconGoods.atlas = goodAtlas;
                m_iconGoods.spriteName = mg.m_ItemInfo.m_strIcon;
                Vector3 spriteScale = GlobalFunc.SpriteScale(m_iconGoods.atlas, m_iconGoods.spriteName);
                m_iconGoods.transform.localScale = spriteScale;
            }
            else
            {
                SetToDefaultTimeEggGoodIcon();
                Debug.Log("Atlas: " + mg.m_ItemInfo.m_strAtlas + " not exist");
            }

			//半透黑罩
            bool hasRes = true;
            // The half-transparent mask shows only for cloth goods not marked new, and only when
            // the package type is New.
            if (mg != null && mg.m_ItemInfo != null &&
                mg.m_ItemInfo.IsCloth() && 
                GlobalValue.s_PackageType == Package_Type.New && 
                !mg.m_ItemInfo.m_bIsNew)
            {
                hasRes = false;
            }

            if (m_NoRes != null)
            {
                m_NoRes.SetActive(!hasRes);
            }
        }
        // Stored only after loading, and then the marker, the prices and the effect badge are
        // drawn from it.
        m_mallGood = mg;
        RefreshItemState(m_mallGood);
        InitCoinLabel();

        RefreshClothEffect(mg);
    }

    //到格子消失的时候
    void OnDisable()
    {
        // The icon is cleared and the atlas of the last load started, finished or not, is
        // released. The fields are nulled, so the next OnCellShow always reloads.
        SetToDefaultTimeEggGoodIcon();
        if (m_AssetName != null)
        {
            UIAtlasLoader.ReleaseUIAtlas(m_AssetName);
        }
        m_mallGood = null;
        m_AssetName = null;
    }

    void RefreshItemState(MallGood goodsData)
    {
        bool isChoose = false;
        if (goodsData != null && m_GiftCtrl != null)
        {
            isChoose = m_GiftCtrl.IsChooseGoods(goodsData.m_nType);
        }

        m_btnBuy.SetActive(isChoose);
    }

    //显示商品的价格图标
    void InitCoinLabel()
    {
        if(m_mallGood == null)
        {
            return;
        }
        //名字
        m_labelTitle.text = ItemInfo.m_strName;

        //当前价格
        Vector3 inTheMiddle = (PricePosition1 + PricePosition2) / 2;

        // Precious goods show only the right slot, with one centred icon and "--" as the price.
        if(m_mallGood.IsPrecious)
        {
            m_price1.SetActive(false);
            m_price2.SetActive(true);
            m_iconMCoin2.SetActive(true);
            m_iconMoney2.SetActive(false);
            m_iconRebate.SetActive(false);

            m_iconMCoin2.transform.localPosition = inTheMiddle;
            m_labelValue2.text = "--";
        }
        else if (m_mallGood.m_nPayType == 1 ||
           m_mallGood.m_nPayType == 3)
        {
            // Pay types 1 and 3 both show the first coin icon. Type 1 centres it alone, and type 3
            // puts it beside the second icon.
            m_iconMCoin1.SetActive(true);
            m_iconMCoin2.SetActive(true);

            // 因为左右隐藏是置灰，位置要置成中间
            if (m_mallGood.m_nPayType == 1)
            {
                m_iconMoney1.SetActive(false);
                m_iconMoney2.SetActive(false);

                m_iconMCoin1.transform.localPosition = inTheMiddle;
                m_iconMCoin2.transform.localPosition = inTheMiddle;
            }
            else
            {
                m_iconMoney1.SetActive(true);
                m_iconMoney2.SetActive(true);

                m_iconMCoin1.transform.localPosition = PricePosition1;
                m_iconMoney1.transform.localPosition = PricePosition2;
                m_iconMCoin2.transform.localPosition = PricePosition1;
                m_iconMoney2.transform.localPosition = PricePosition2;
            }


            //商品有固定的原价和折扣价
            if (MallUtil.IsRebate(m_mallGood))
            {
                // With a rebate, the left slot shows the base price and the right the discounted
                // one, using integer math. For example, a price of 200 with m_nDiscount 85 gives
                // 200*85/100 = 170. Without a rebate, only the right slot shows, with the base
                // price.
                m_iconRebate.SetActive(true);
                m_price1.SetActive(true);
                m_price2.SetActive(true);
                m_labelValue1.text = GoodsPrice.ToString();
                m_labelValue2.text = (GoodsPrice * m_mallGood.m_nDiscount / 100).ToString();
            }
            //商品没有折扣
            else
            {
                m_iconRebate.SetActive(false);
                m_price1.SetActive(false);
                m_price2.SetActive(true);
                m_labelValue1.text = GoodsPrice.ToString();
                m_labelValue2.text = GoodsPrice.ToString();
            }
        }
        else if (m_mallGood.m_nPayType == 2)
        {
            // Pay type 2 shows a percentage on the left and the price on the right, each with one
            // centred icon.
            m_iconMCoin1.SetActive(false);
            m_iconMCoin2.SetActive(true);
            m_iconMoney1.SetActive(true);
            m_iconMoney2.SetActive(false);
            m_iconRebate.SetActive(false);

            m_iconMoney1.transform.localPosition = inTheMiddle;
            m_iconMCoin2.transform.localPosition = inTheMiddle;

            m_price1.SetActive(true);
            m_price2.SetActive(true);

            m_labelValue1.text = m_mallGood.m_nUseChangePercent + "%";
            m_labelValue2.text = GoodsPrice.ToString();
        }
        else
        {
            // Any other pay type logs an error and leaves the price objects as they were.
            Debug.LogError("Invalid pay type of mall good. ID = " + ItemInfo.m_nType);
        }
    }

    void OnClickDetail()
    {
        TipsBoxControl.ShowOKTipsBox(ItemInfo.m_strIntro, null);
    }

    void SetToDefaultTimeEggGoodIcon()
    {
        m_iconGoods.atlas = m_DefaultAtlas;
        m_iconGoods.spriteName = "wenhao";
        // Resets the icon to the "wenhao" sprite of the default atlas, scaled by
        // GlobalFunc.SpriteScale.
        m_iconGoods.transform.localScale = GlobalFunc.SpriteScale(m_DefaultAtlas, m_iconGoods.spriteName);
    }

    private void RefreshClothEffect(MallGood mallGood)
    {
        // A level of 0 hides the effect badge. Cloth goods take their level from the item's effect
        // ID and always use the "dengji_xing" type sprite. Seal items look up the effect by item
        // ID and use the sprite for their clothing part.
        ushort level = 0;
        string spriteName_Type = string.Empty;
        ClothEffectInfo info = null; 
        if (mallGood != null)
        {
            if (mallGood.m_ItemInfo.IsCloth())
            {
                info = PrideLor.Client.Data.StaticData.EffectInfoMgr.m_ClothEffectStaticDataMgr.
                    GetClothEffectInfoByEffectId(mallGood.m_ItemInfo.m_nClothEffect);
                if (info != null)
                {
                    level = info.m_Level;
                }
                spriteName_Type = "dengji_xing";
            }
            else if (mallGood.m_ItemInfo.IsEffectSealExpandable())
            {
                info = PrideLor.Client.Data.StaticData.EffectInfoMgr.m_ClothEffectStaticDataMgr.GetClothEffectInfoByItemId(mallGood.m_ItemInfo.m_nType);
                if (info != null)
                {
                    level = info.m_Level;
                    spriteName_Type = ClothEffectData.GetSealPartSpriteName((ItemCloth_Type)info.m_ItemClothType);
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
                // For example, level 3 selects the sprite "fys_3".
                string spriteName_Level = "fys_" + level;
                m_SpriteEffectLevel.spriteName = spriteName_Level;
                m_SpriteEffectLevel.transform.localScale = GlobalFunc.SpriteScale(m_SpriteEffectLevel.atlas, spriteName_Level);
            }

            if (m_SpriteEffectType != null)
            {
                m_SpriteEffectType.spriteName = spriteName_Type;
                m_SpriteEffectType.transform.localScale = GlobalFunc.SpriteScale(m_SpriteEffectType.atlas, spriteName_Type);
            }
        }
    }
}

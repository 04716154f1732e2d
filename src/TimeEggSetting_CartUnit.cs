/*
 * Shows one MallGood in a time egg cart slot, with duration options, price, icon and effect badge.
 * OnInit with a different good stops any running Init, releases the previous atlas and starts
 * Init, while a null good resets the slot. Init builds the options through CheckLabels, which
 * checks the last one and prices it. It then loads the atlas asynchronously, sets the icon or a
 * fallback, and shows the no-resource marker and the effect badge. Price changes reach
 * m_EggSettingCtrl.Calculate. Delete and OnDisable release the atlas and reset the slot.
 */
using System.Collections;
using System.Collections.Generic;
using PrideLor.Client.Common;
using PrideLor.Client.Data.ClothEffect;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Loader;
using PrideLor.Client.Logic.ClothEffect;
using PrideLor.Client.Network.Mall;
using UnityEngine;


public class TimeEggSetting_CartUnit : MonoBehaviour 
{
    [SerializeField]
    TimeEggSetting_Ctrl m_EggSettingCtrl;

    [SerializeField]
    UISprite goodsIcon;

    [SerializeField]
    UISprite tagIcon;

    [SerializeField]
    UILabel goodsName;

    [SerializeField]
    UICheckbox sevenDays;

    [SerializeField]
    UICheckbox thirtyDays;

    [SerializeField]
    UICheckbox forever;

    [SerializeField]
    UILabel sevenLabel;

    [SerializeField]
    UILabel thirtyLabel;

    [SerializeField]
    UILabel foreverLabel;

    [SerializeField]
    UILabel sevenLabelChoosed;

    [SerializeField]
    UILabel thirtyLabelChoosed;

    [SerializeField]
    UILabel foreverLabelChoosed;

    [SerializeField]
    UILabel actualPrice;

    [SerializeField]
    UILabel rebate;

    [SerializeField]
    GameObject m_NoneRes;

    [SerializeField]
    UIAtlas m_DefaultAtlas;

    [SerializeField]
    GameObject m_DeleteBtn;

    [SerializeField]
    GameObject m_EffectGo;

    [SerializeField]
    UISprite m_SpriteEffectType;

    [SerializeField]
    UISprite m_SpriteEffectLevel;

    /// <summary>
    /// Null marks an empty slot.
    /// </summary>
    MallGood m_mallGoods;

    List<UICheckbox> checkboxes = new List<UICheckbox>();
    List<UILabel> labels = new List<UILabel>();
    List<UILabel> labelsChoosed = new List<UILabel>();
    /// <summary>
    /// Maps price index 0 to 3 onto the nonzero price for that index.
    /// </summary>
    Dictionary<uint, uint> prices = new Dictionary<uint, uint>();
    /// <summary>
    /// Holds the price indexes with nonzero prices in ascending order, so list[i] is the price
    /// index behind visible option i.
    /// </summary>
    List<uint> list = new List<uint>();
    int actualCount;
    uint nActualPrice;
    /// <summary>
    /// Caps the visible duration options at three.
    /// </summary>
    int labelCount = 3;
    uint nOriginPrice;
    List<string> numbersLabel = new List<string>();
    CartUnit.GoodsPrice actualGP = new CartUnit.GoodsPrice();
    CartUnit.GoodsPrice originGP = new CartUnit.GoodsPrice();
    string m_AssetName;
    /// <summary>
    /// False only while Init waits on the atlas load.
    /// </summary>
    bool m_isCoroutineDone = true;

    void Start()
    {
        GlobalFunc.SetFont(gameObject);
    }

    #region Common Properties
    public MallGood MallGoods
    {
        get
        {
            return m_mallGoods;
        }
    }

    private uint Rebate
    {
        get
        {
            return m_mallGoods.m_nDiscount;
        }
    }

    private uint CouponRate
    {
        get
        {
            return m_mallGoods.m_nUseChangePercent;
        }
    }

    public CartUnit.GoodsPrice OriginGoodsPrice
    {
        get { return originGP; }
    }

    public CartUnit.GoodsPrice ActualGoodsPrice
    {
        get { return actualGP; }
    }

    private CItemInfo itemInfo
    {
        get 
        { 
            return m_mallGoods.m_ItemInfo; 
        }
    }
    #endregion

    public void OnInit(MallGood mallGoods)
    {
        if (mallGoods != null)
        {
            // Passing the same good again does nothing.
            if (m_mallGoods != mallGoods)
            {
                // Init is started by name so this string overload can stop it. The previous atlas,
                // whether loaded or still loading, is released here.
                StopCoroutine("Init");
                if (m_AssetName != null)
                    UIAtlasLoader.ReleaseUIAtlas(m_AssetName);
                StartCoroutine("Init", mallGoods);
            }
        }
        else
        {
            InitDefault();
        }
    }

    IEnumerator Init(MallGood mallGoods)
    {
        bool hasRes = true;

        // Hides the options and the delete button before refilling them.
        Clear();

        m_DeleteBtn.SetActive(true);
        m_mallGoods = mallGoods;
        // Coupon use is turned off for every good placed here.
        m_mallGoods.m_bUseCoupon = false;
        goodsName.text = itemInfo.m_strName;

        CheckLabels();

        MallUtil.SetTagIconForGoods(m_mallGoods, tagIcon, false);
        // The tag sprite is configured but kept hidden.
        tagIcon.gameObject.SetActive(false);

        m_isCoroutineDone = false;
        var itor = UIAtlasLoader.LoadUIAtlasAsync(itemInfo.m_strAtlas);
        // Recorded right after the load starts, so OnInit or InitDefault can release the atlas
        // even if Init stops mid-load.
        m_AssetName = itemInfo.m_strAtlas;
        while (itor.MoveNext())
        {
            yield return null;
        }
        m_isCoroutineDone = true;

        UIAtlas goodAtlas = UIAtlasLoader.GetUIAtlas(itemInfo.m_strAtlas);
        if (goodAtlas != null)
        {
            goodsIcon.atlas = goodAtlas;
            goodsIcon.spriteName = itemInfo.m_strIcon;
            Vector3 actorScale = GlobalFunc.SpriteScale(goodsIcon.atlas, goodsIcon.spriteName);
            goodsIcon.transform.localScale = actorScale;
        }
        else
        {
            SetToDefaultTimeEggCartIcon();
            Debug.Log("Atlas: " + itemInfo.m_strAtlas + " not exist");
        }
        // In a New package, a cloth item not flagged m_bIsNew counts as lacking resources and
        // shows m_NoneRes.
        if (GlobalValue.s_PackageType == Package_Type.New)
        {
            if (itemInfo.IsCloth() && !itemInfo.m_bIsNew)
            {
                hasRes = false;
            }
        }

        if (m_NoneRes != null)
            m_NoneRes.SetActive(!hasRes);

        RefreshClothEffect(mallGoods);
    }

    void Clear()
    {
        goodsName.text = string.Empty;
        actualPrice.text = string.Empty;
        rebate.text = string.Empty;
        sevenDays.gameObject.SetActive(false);
        thirtyDays.gameObject.SetActive(false);
        forever.gameObject.SetActive(false);
        m_DeleteBtn.SetActive(false);
        tagIcon.gameObject.SetActive(false);
    }

    void CheckLabels()
    {
        ConfigNumbersLabel();

        checkboxes.Add(sevenDays);
        checkboxes.Add(thirtyDays);
        checkboxes.Add(forever);
        labels.Add(sevenLabel);
        labels.Add(thirtyLabel);
        labels.Add(foreverLabel);
        labelsChoosed.Add(sevenLabelChoosed);
        labelsChoosed.Add(thirtyLabelChoosed);
        labelsChoosed.Add(foreverLabelChoosed);

        prices = new Dictionary<uint, uint>();
        list = new List<uint>();
        // Example: with m_nPrice 0 and prices 100, 300 and 900, list becomes [1,2,3] and there are
        // three options. With four nonzero prices, actualCount is capped at 3 and index 3 is not
        // shown.
        if (m_mallGoods.m_nPrice > 0)
        {
            prices[0] = m_mallGoods.m_nPrice;
            list.Add(0);
        }
        if (m_mallGoods.m_nPrice1 > 0)
        {
            prices[1] = m_mallGoods.m_nPrice1;
            list.Add(1);
        }
        if (m_mallGoods.m_nPrice2 > 0)
        {
            prices[2] = m_mallGoods.m_nPrice2;
            list.Add(2);
        }
        if (m_mallGoods.m_nPrice3 > 0)
        {
            prices[3] = m_mallGoods.m_nPrice3;
            list.Add(3);
        }

        actualCount = prices.Count;

        if (actualCount > 3)
        {
            actualCount = labelCount;
        }
        for (int i = 0; i < actualCount; i++)
        {
            checkboxes[i].gameObject.SetActive(true);

            // numbersLabel is indexed by price index, so it needs an entry for every index used.
            labels[i].text = numbersLabel[(int)list[i]];
            labelsChoosed[i].text = numbersLabel[(int)list[i]];
        }
        // Needs at least one nonzero price. The last visible option starts checked, so the longest
        // shown duration is priced first.
        checkboxes[actualCount - 1].isChecked = true;
        OnActivate(true);
    }

    void CalculatePrice()
    {
        // The checked option shows its chosen label, is priced, and has its price index stored in
        // m_nIndexInMap.
        for (int i = 0; i < actualCount; i++)
        {
            if(checkboxes[i].isChecked)
            {
                labels[i].gameObject.SetActive(false);
                labelsChoosed[i].gameObject.SetActive(true);
                CalculatePrice(prices[list[i]]);
                m_mallGoods.m_nIndexInMap = (byte)list[i];
            }
            else
            {
                labels[i].gameObject.SetActive(true);
                labelsChoosed[i].gameObject.SetActive(false);
            }
        }
    }

    void CalculatePrice(uint priceM)
    {
        nActualPrice = priceM;
        nOriginPrice = priceM;
        uint rebatePercent = TimeEggData.GiftRebate;

        //能打折
        if (MallUtil.IsRebate(m_mallGoods))
        {
            // Example: GiftRebate 80 and discount 50 give 40, so price 900 becomes 360 with origin
            // 900. Without a rebate, 900 * 80 / 100 gives 720 with origin 0. The division
            // truncates.
            rebatePercent = (uint)((float)rebatePercent * Rebate / 100.0f);
            nActualPrice = (uint)((nActualPrice * rebatePercent) / 100.0f);
            actualGP = new CartUnit.GoodsPrice(nActualPrice, 0, 0, true);
            originGP = new CartUnit.GoodsPrice(nOriginPrice, 0, 0, true);
        }
        else
        {
            nActualPrice = (uint)((nActualPrice * rebatePercent) / 100.0f);
            actualGP = new CartUnit.GoodsPrice(nActualPrice, 0, 0);
            originGP = new CartUnit.GoodsPrice(0, 0, 0);
        }

        uint nRealyShowActualPrice = actualGP.PriceM;
        actualPrice.text = nRealyShowActualPrice + SystemTips.GetTipsContent("All_MCoin");

        // The rebate text shows only below 100, so 40 shows and 100 stays blank.
        if (rebatePercent < 100)
        {
            rebate.text = SystemTips.GetTipsContent("TimeEgg_Rebate", new string[] { string.Empty, rebatePercent.ToString()});
        }
        else
        {
            rebate.text = string.Empty;
        }
    }

    /// <summary>
    /// Recomputes only when an option turns on, but notifies the settings controller either way.
    /// </summary>
    void OnActivate(bool activatied)
    {
        if (activatied)
        {
            CalculatePrice();
        }

        NoticeCalculate();
    }

    void ConfigNumbersLabel()
    {
        numbersLabel = MallUtil.GetNumsLabel(m_mallGoods);
    }

    void OnClickDelete()
    {
        if (m_EggSettingCtrl != null)
        {
            // Tells the controller the gift is cleared (0) before resetting the slot.
            m_EggSettingCtrl.OnChooseGiftEnd(0);
        }
        InitDefault();
        NoticeCalculate();
    }

    void InitDefault()
    {
        SetToDefaultTimeEggCartIcon();
        // Releases by the good's atlas name when a good is set, and otherwise by the recorded
        // name.
        if (m_mallGoods != null)
            UIAtlasLoader.ReleaseUIAtlas(m_mallGoods.m_ItemInfo.m_strAtlas);
        else if (m_AssetName != null)
            UIAtlasLoader.ReleaseUIAtlas(m_AssetName);
        m_mallGoods = null;
        m_AssetName = null;
        Clear();
    }

    void OnDisable()
    {
        InitDefault();
    }

    void NoticeCalculate()
    {
        if(m_EggSettingCtrl != null)
        {
            m_EggSettingCtrl.Calculate();
        }
    }

    void SetToDefaultTimeEggCartIcon()
    {
        goodsIcon.atlas = m_DefaultAtlas;
        goodsIcon.spriteName = "wenhao";
        // The fallback icon uses the default atlas, scaled like loaded icons.
        goodsIcon.transform.localScale = GlobalFunc.SpriteScale(m_DefaultAtlas, goodsIcon.spriteName);
    }

    void RefreshClothEffect(MallGood mallGood)
    {
        // A level of 0 hides the effect badge. Cloth looks up the effect by m_nClothEffect and
        // always gets the star sprite. Seal-expandable items look it up by item type.
        ushort level = 0;
        string spriteName = string.Empty;
        ClothEffectInfo effectInfo = null;
        if (mallGood != null)
        {
            if (mallGood.m_ItemInfo.IsCloth())
            {
                effectInfo = EffectInfoMgr.m_ClothEffectStaticDataMgr.GetClothEffectInfoByEffectId(mallGood.m_ItemInfo.m_nClothEffect);
                if (effectInfo != null)
                {
                    level = effectInfo.m_Level;
                }
                spriteName = "dengji_xing";
            }
            else if (mallGood.m_ItemInfo.IsEffectSealExpandable())
            {
                effectInfo = EffectInfoMgr.m_ClothEffectStaticDataMgr.GetClothEffectInfoByItemId(mallGood.m_ItemInfo.m_nType);
                if (effectInfo != null)
                {
                    level = effectInfo.m_Level;
                    spriteName = ClothEffectData.GetSealPartSpriteName((ItemCloth_Type)effectInfo.m_ItemClothType);
                }
            }
        }

        if (m_EffectGo != null)
            m_EffectGo.SetActive(level != 0);
        if (level != 0)
        {
            if (m_SpriteEffectLevel != null)
            {
                // The level sprite is "fys_" plus the level, so level 3 gives "fys_3".
                string countSprite = "fys_" + level;
                m_SpriteEffectLevel.spriteName = countSprite;
                m_SpriteEffectLevel.transform.localScale = GlobalFunc.SpriteScale(m_SpriteEffectLevel.atlas, countSprite);
            }
            if (m_SpriteEffectType != null)
            {
                m_SpriteEffectType.spriteName = spriteName;
                m_SpriteEffectType.transform.localScale = GlobalFunc.SpriteScale(m_SpriteEffectType.atlas, spriteName);
            }
        }
    }
}

/*
 * Shows one mall good inside a page cell. It loads the good's icon atlas asynchronously, lays out
 * price labels and currency icons according to the pay type, shows cloth-effect badges, and
 * switches the buy, wish, precious-info, undress and detail buttons on or off. InitGoodItem is
 * meant to be drained as a nested enumerator by its owning page cell. SetMallControl must run
 * before it, because the button refresh and the guide checks read m_UIMallCtrl. The atlas of the
 * current good is held while it is shown. It is released when a different good replaces it or when
 * DestroyGoodItem runs. Focus comes from the controller's ClickedGoods, compared by item type.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PrideLor.Client.Loader;
using PrideLor.Client.Network.SystemSetting;
using PrideLor.Client.Network.Mall;
using PrideLor.Client.Logic.ClothEffect;
using PrideLor.Client.Logic.NewGuide;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Common;
using PrideLor.Client.Data.ClothEffect;

/// <summary>
/// 商城物品单项。
/// </summary>
public class MallGoodsItem : MonoBehaviour
{
	public CItemInfo ItemInfo
	{
		get { return m_mallGood.m_ItemInfo; }
	}
	public MallGood GoodsData
	{
		get { return m_mallGood; }
	}

	[SerializeField]
	private UILabel m_labelTitle;
	[SerializeField]
	private UISprite m_iconGoods;
	[SerializeField]
	private UISprite m_iconTag;
	[SerializeField]
	private GameObject m_iconRebate;
	[SerializeField]
	private GameObject m_iconMB;
	[SerializeField]
	private GameObject m_iconGlodCoin;
	[SerializeField]
	private GameObject m_iconMBind;
	[SerializeField]
	private UILabel m_labelValue1;
	[SerializeField]
	private UILabel m_labelValue2;
	[SerializeField]
	private GameObject m_btnUndress;
	[SerializeField]
	private GameObject m_btnDetail;
	[SerializeField]
	private PlayMakerFSM m_FSMPopGroup;
	[SerializeField]
	private PlayMakerFSM m_FSMGoodsUnit;
	[SerializeField]
	private GameObject m_btnBuy;
	[SerializeField]
	private GameObject m_btnDesire;
	[SerializeField]
	private GameObject m_btnPreciousInfo;
	[SerializeField]
	private UIAtlas m_DefaultAtlas;

    [SerializeField]
    private GameObject m_NoRes;

    [SerializeField]
    private Transform m_NewGuideItemDock;
    [SerializeField]
    private Transform m_NewGuideBuyDock;

    #region ******************************Effect
    [SerializeField]
    private GameObject m_EffectGo;
    [SerializeField]
    private UISprite m_SpriteEffectType;
    [SerializeField]
    private UISprite m_SpriteEffectLevel;
    #endregion

	// 物品数据
	private MallGood m_mallGood;
	
	// 商城系统
	private UIMallControl m_UIMallCtrl;
	/// <summary>
	/// Local positions from the prefab, captured in Awake. InitCoinLabel puts the icons and the
	/// price label back here before each layout, so y offsets written for one pay type do not carry
	/// over to the next good shown in this reused item.
	/// </summary>
	private Vector3 mOriLabelVal2Pos = Vector3.zero;
	private Vector3 mOriIconMBPos = Vector3.zero;
	private Vector3 mOriIconMBbindPos = Vector3.zero;
	private Vector3 mOriIconGlodCoinPos = Vector3.zero;
	
	private void Awake ()
	{
		mOriLabelVal2Pos = m_labelValue2.transform.localPosition;
		mOriIconMBPos = m_iconMB.transform.localPosition;
		mOriIconMBbindPos = m_iconMBind.transform.localPosition;
		mOriIconGlodCoinPos = m_iconGlodCoin.transform.localPosition;
	}
    // Use this for initialization
    void Start()
    {
		GlobalFunc.SetFont(gameObject);
    }
    // 当游戏退出或场景转换时，删除商城商品。
    void OnDestroy()
    {
        // Releases any atlas still held when the object is destroyed. DestroyGoodItem's own null
        // guard makes this a no-op if OnCellHide already cleared the item.
        DestroyGoodItem();
    }

	/// <summary>
	/// 设置物品控制器。
	/// </summary>
	/// <param name="mallCtrl">供查找</param>
	public void SetMallControl(UIMallControl mallCtrl)
	{
		m_UIMallCtrl = mallCtrl;
	}

    /// <summary>
    /// 初始化商城物品。
    /// </summary>
    /// <param name="refreshData">商城物品数据。</param>
    public IEnumerator InitGoodItem(MallGood refreshData)
    {
		// A null good changes nothing, so the previous display stays. If the same MallGood
		// reference is passed again, only the buttons are refreshed and the atlas is not reloaded.
		if (refreshData != null)
		{
			if (m_mallGood != null && m_mallGood == refreshData)
			{
				_RefreshAllButton();
			}
			else
			{
				// Drains the inner enumerator by hand and yields null for each step. Whatever the
				// atlas loader yields is discarded, so each inner step costs exactly one frame to
				// the caller.
				IEnumerator itor = InitGoodItemSelf(refreshData);
				while (itor.MoveNext())
				{
					yield return null;
				}
			}
		}
    }

	/// <summary>
	/// 删除商城物品，恢复默认图标并释放图集。
	/// </summary>
	public void DestroyGoodItem()
	{
		// The guard on m_mallGood means repeated calls, such as OnCellHide followed by OnDestroy,
		// release the atlas only once.
		if (m_mallGood != null)
		{
			SetToDefaultMallItem();
			UIAtlasLoader.ReleaseUIAtlas(m_mallGood.m_ItemInfo.m_strAtlas);
			m_mallGood = null;
		}
	}

	/// <summary>
	/// 刷新商城物品按钮。
	/// </summary>
	public void RefreshGoodItem()
	{
		_RefreshAllButton();
	}

	private IEnumerator InitGoodItemSelf(MallGood mg)
	{
		if (null != m_iconGoods)
		{			
			// The new atlas is loaded and applied first. m_mallGood still points to the previous
			// good until the assignment further down, which is what lets the release below target
			// the old atlas name rather than the new one.
			IEnumerator itor = UIAtlasLoader.LoadUIAtlasAsync(mg.m_ItemInfo.m_strAtlas);
			while (itor.MoveNext())
			{
				yield return null;
			}
					
			UIAtlas goodAtlas = UIAtlasLoader.GetUIAtlas(mg.m_ItemInfo.m_strAtlas);
			if (goodAtlas != null)
			{
				m_iconGoods.atlas = goodAtlas;
				m_iconGoods.spriteName = mg.m_ItemInfo.m_strIcon;
				Vector3 spriteScale = GlobalFunc.SpriteScale(m_iconGoods.atlas, m_iconGoods.spriteName);
				m_iconGoods.transform.localScale = spriteScale;
			}
			else
			{
				SetToDefaultMallItem();
				Debug.Log("Atlas: "+mg.m_ItemInfo.m_strAtlas+" not exist");
			}
            //先判断有无衣服
            bool hasRes = true;
            // The no-resource marker applies only to cloth items when the package type is New.
            // Such a cloth is flagged when m_bIsNew is false, and every other good keeps the
            // marker hidden.
            if (mg != null && mg.m_ItemInfo != null && mg.m_ItemInfo.IsCloth() && GlobalValue.s_PackageType == Package_Type.New)
            {//只判断衣服
                if (!mg.m_ItemInfo.m_bIsNew)
                {//没有新衣服
                    hasRes = false;
                }
            }
            if (m_NoRes != null)
            {
                m_NoRes.SetActive(!hasRes);
            }
        }

		// 商品已经显示，先remove　refreshmallgoods
		// 刚初始化，还没显示，直接remove
		if(m_mallGood != null)
		{
			UIAtlasLoader.ReleaseUIAtlas(m_mallGood.m_ItemInfo.m_strAtlas);
		}

		if (null != m_iconTag)
		{
			MallUtil.SetTagIconForGoods(mg, m_iconTag, true);
		}

		// Must come after the old atlas release and before InitCoinLabel, _InitPopButton,
		// RefreshClothEffect and _RefreshAllButton, since all of those read m_mallGood or
		// ItemInfo.
		m_mallGood = mg;
		
		InitCoinLabel();
		_InitPopButton();

        //衣服特效
        this.RefreshClothEffect(m_mallGood);

		// 根据MallGoods之间的关系刷新按钮
		_RefreshAllButton();
        UIOverlappedContents tempContents = gameObject.GetComponent<UIOverlappedContents>();
        // The guide arrow is attached only while the controller is in guide mode, the step is
        // GuideMall, and this good's item type equals the guide quest parameter. In every other
        // case the component is switched back on, because this item object is reused for other
        // goods.
        if (m_UIMallCtrl.InGuide && NewGuideData.m_CurrentGuideStep == NewGuideStep.GuideMall
            && m_mallGood.m_ItemInfo.m_nType == (int)NewGuideData.m_GuideQuestParam)
        {//在引导中，且找到生成的商品
            if (tempContents != null)
			{//隐藏seamlessOverlap,避免遮挡箭头
                tempContents.enabled = false;
			}
            m_UIMallCtrl.ShowNewGuideArrow(transform, m_NewGuideItemDock, GuideArrowDir.T2B);
        }
        else
        {
            if (tempContents != null)
            {
                tempContents.enabled = true;
            }
        }
	}
	private void _InitPopButton()
	{
		// Precious goods show only the info button, and all others show buy and wish. When the
		// HideForIos switch is on, the wish button is hidden in either case.
		m_btnBuy.SetActive(!m_mallGood.IsPrecious);
		m_btnDesire.SetActive(!m_mallGood.IsPrecious);
		m_btnPreciousInfo.SetActive(m_mallGood.IsPrecious);
        if (SystemManager.SysMgr.GetFunctionState(FunctionSwitch.HideForIos) == true)
        {
            m_btnDesire.SetActive(false);
        }
	}
	private void _RefreshAllButton()
	{
		// The item is focused when the controller's clicked item has the same m_nType. A null
		// ClickedGoods leaves every item unfocused, which hides the pop group and both small
		// buttons.
		bool bIsFocus = false;
		if(m_UIMallCtrl.ClickedGoods != null)
			bIsFocus = (ItemInfo.m_nType == m_UIMallCtrl.ClickedGoods.m_nType);

		ShowPopGroup(bIsFocus);

		if (bIsFocus)
		{
			ShowSmallIcon();
		}
		else
		{
			HideSmallIcon();
		}
	}
	#region PopButton
	public bool CanBeUndress
	{
		get
		{
			bool bRet = false;
			// Undress is allowed for equip items that are cloth, or for badges whose m_anType[2]
			// is 1 or 2. A null ItemInfo or a non-equip item returns false.
			if (ItemInfo != null && ItemInfo.IsEquip())
			{
				if (ItemInfo.IsCloth())
				{
					bRet = true;
				}
				else if (ItemInfo.IsBadge()
						&& (ItemInfo.m_anType[2] == 1
							|| ItemInfo.m_anType[2] == 2))
				{
					bRet = true;
				}
			}
			return bRet;
		}
	}
	public uint GoodsPrice
	{
		get
		{
			return m_mallGood.ShowPrice;
		}
	}
	public void ShowSmallIcon()
	{
		// The undress button takes precedence. The detail button appears only when
		// ShowSmallIcon_Undress reports that undress is not shown.
		if (!ShowSmallIcon_Undress())
		{
			ShowSmallIcon_Detail();
		}
	}
	private bool ShowSmallIcon_Undress()
	{
		bool bShowBtn = false;
		// Undress appears when the fitting currently wears this item, unless
		// CurrentPlayerHasCurrentEquip is true for its cloth slot and type.
		if (CanBeUndress && m_UIMallCtrl.Fitting.IsCurrentFittingEquip(ItemInfo))
		{
			bShowBtn = true;
			if (m_UIMallCtrl.Fitting.CurrentPlayerHasCurrentEquip((ItemCloth_Type)ItemInfo.GetClothPos(), ItemInfo.m_nType))
				bShowBtn = false;
		}
		if (null != m_btnUndress)
		{
			m_btnUndress.SetActive(bShowBtn);
            // For the guide target item, the undress button is hidden but bShowBtn is still
            // returned. If undress would otherwise show, the detail button therefore stays hidden
            // as well.
            if (m_mallGood.m_ItemInfo.m_nType == (int)NewGuideData.m_GuideQuestParam)
            {
                m_btnUndress.SetActive(false);
            }
		}
		return bShowBtn;
	}

	private void ShowSmallIcon_Detail()
	{
		if (null != m_btnDetail)
		{
			m_btnDetail.SetActive(true);
		}
	}

	public void HideSmallIcon()
	{
		m_btnUndress.SetActive(false);
		m_btnDetail.SetActive(false);
	}

	#endregion

	// 根据ItemGoods的属性，调整ItemGoodsUnit显示的图片内容
	// 与ItemGoods中的xxxIcon属性的设置和使用统一
	private void InitCoinLabel()
	{
		if(m_mallGood == null)
		{
            return;
        }
		// Every currency icon, the rebate mark and both labels are first hidden and moved back to
		// their Awake positions. Each branch below then enables only what its layout needs.
		m_iconMB.SetActive(false);
		m_iconMB.transform.localPosition = mOriIconMBPos;
		m_iconMBind.SetActive(false);
		m_iconMBind.transform.localPosition = mOriIconMBbindPos;
		m_iconGlodCoin.SetActive(false);
		m_iconGlodCoin.transform.localPosition = mOriIconGlodCoinPos;
		m_iconRebate.SetActive(false);

		m_labelValue1.gameObject.SetActive(false);

		m_labelValue2.gameObject.SetActive(true);
		m_labelValue2.transform.localPosition = mOriLabelVal2Pos;
		m_labelValue2.gameObject.SetActive(false);
		// 所有物品
		m_labelTitle.text = ItemInfo.m_strName;

		// 显示文本内容
		if (m_mallGood.IsPrecious)
		{
			// A precious good shows the MB icon with "--" as its price. The label is moved to the
			// y of the MB icon's parent so it sits level with the icon row.
			m_iconMB.SetActive(true);
			// 稀有装配的未分享时
			m_labelValue2.gameObject.SetActive(true);
			m_labelValue2.text = "--";
			Vector3 tmpPos = mOriLabelVal2Pos;
			tmpPos.y = m_iconMB.transform.parent.localPosition.y;
			m_labelValue2.transform.localPosition = tmpPos;
		}
		else if (m_mallGood.m_nPayType == 2)	// 选择使用金币的类型
		{
			// 一定有金币，可选MB和MBind

			m_iconGlodCoin.SetActive(true);
			// The gold coin's y is set to half its own y scale, and MBind is mirrored below it.
			// For example, a y scale of 30 places the gold coin at y 15 and MBind at y -15. Label
			// 1 then shows m_nUseChangePercent followed by "%", and label 2 shows ShowPrice.
			Vector3 goldPos = m_iconGlodCoin.transform.localPosition;
			goldPos.y = m_iconGlodCoin.transform.localScale.y / 2;
			m_iconGlodCoin.transform.localPosition = goldPos;

			// 这是个绝对坐标
			m_iconMBind.SetActive(true);
			Vector3 mbindPos = m_iconMBind.transform.localPosition;
			mbindPos.y = -goldPos.y;
			m_iconMBind.transform.localPosition = mbindPos;

			m_labelValue1.gameObject.SetActive(true);
			m_labelValue1.text = m_mallGood.m_nUseChangePercent+"%";
			
			m_labelValue2.gameObject.SetActive(true);
			m_labelValue2.text = GoodsPrice.ToString();
		}
		else	// 其他任意两种金钱类型
		{    
			// Pay types 1, 3 and 4 select MB, gold coin and MBind. Any other value logs an error
			// but still shows the price, with no currency icon.
			if (m_mallGood.m_nPayType == 1)
			{
				m_iconMB.SetActive(true);
			}
			else if (m_mallGood.m_nPayType == 3)
			{
				m_iconGlodCoin.SetActive(true);
			}
			else if (m_mallGood.m_nPayType == 4)
			{
				m_iconMBind.SetActive(true);
			}
			else
			{
				Debug.LogError ("Invalid pay type of mall good. ID = " + ItemInfo.m_nType);
			}
			// 折扣物品显示 原价  折后价
			//    物品         物品 
			if (MallUtil.IsRebate(m_mallGood))
			{
				m_iconRebate.SetActive(true);

				m_labelValue1.gameObject.SetActive(true);
				m_labelValue1.text = GoodsPrice.ToString();

				m_labelValue2.gameObject.SetActive(true);
				// The discounted price uses integer arithmetic and truncates. For example, a price
				// of 199 at a discount of 85 gives 16915 / 100 = 169. Label 1 keeps the
				// undiscounted price.
				m_labelValue2.text = (GoodsPrice * m_mallGood.m_nDiscount / 100).ToString();
			}
			else
			{	
				m_labelValue2.gameObject.SetActive(true);
				m_labelValue2.text = GoodsPrice.ToString();
				// Without a rebate only label 2 is shown, so it is moved to the icon row's y, the
				// same alignment as the precious case.
				Vector3 tmpPos = mOriLabelVal2Pos;
				tmpPos.y = m_iconMB.transform.parent.localPosition.y;
				m_labelValue2.transform.localPosition = tmpPos;
			}
		}
	}
	#region OnClick
	#region MallGoodsUnit
	void OnClickGoods()
	{
		// After dressing, the guide target item at quest state below 4 hides its wish button and
		// points the arrow at the buy dock. Any other item restores the wish button using the same
		// rules as _InitPopButton.
		m_UIMallCtrl.DressGoodsUnit(this);
        if (NewGuideData.m_GuideQuestState < 4 
            && NewGuideData.m_CurrentGuideStep == NewGuideStep.GuideMall 
            && m_mallGood.m_ItemInfo.m_nType == (int)NewGuideData.m_GuideQuestParam)
        {//在改变衣服后
            //隐藏心愿按钮
            m_btnDesire.SetActive(false);
            //三角提示点击‘购买’，显示在‘购买’按钮上面
            m_UIMallCtrl.ShowNewGuideArrow(transform, m_NewGuideBuyDock, GuideArrowDir.B2T);
        }
        else
        {
            m_btnDesire.SetActive(!m_mallGood.IsPrecious);
            if (SystemManager.SysMgr.GetFunctionState(FunctionSwitch.HideForIos) == true)
            {
                m_btnDesire.SetActive(false);
            }
        }
	}
	#endregion
	#region ButtonInGoods
	void OnClickUndress()
	{
		m_UIMallCtrl.UndressGoodsUnit(this);
	}
	void OnClickDetail()
	{
        TipsBoxControl.ShowOKTipsBox(ItemInfo.m_strIntro, null);
	}
	/// <summary>
	/// Buy and wish refuse precious goods. They collapse the pop group and the small buttons before
	/// handing this item to the controller.
	/// </summary>
	void OnClickBuy()
	{
		if (m_mallGood.IsPrecious)
			return;
		ShowPopGroup(false);
		HideSmallIcon();
		m_UIMallCtrl.BuyMallGoods(this);
	}
	void OnClickDesire()
	{
		if (m_mallGood.IsPrecious)
			return;
		ShowPopGroup(false);
		HideSmallIcon();
		m_UIMallCtrl.DesireMallGoods(this);
	}
	void OnClick_PreciousInfo()
	{
		// The precious info button reuses the detail tip box, which shows the item's intro text.
		if (!m_mallGood.IsPrecious)
			return;
		OnClickDetail();
	}

	private bool IsAlive()
	{
		// Unity overloads equality for components, so this is true once the component has been
		// destroyed, even though the C# reference still exists.
		if (null == this)
		{
			Debug.LogWarning("The Goods unit is not alive now.");
			return false;
		}

		return true;
	}
	#endregion
	#endregion
	#region PopGroup
	/// <summary>
	/// Drives the PlayMaker FSM with the events "ShowPopGroup" or "Hide_Other". It does nothing if
	/// no FSM is assigned.
	/// </summary>
	public void ShowPopGroup(bool bActive)
	{
		if (null != m_FSMPopGroup)
		{
			if (bActive)
				m_FSMPopGroup.SendEvent("ShowPopGroup");
			else
				m_FSMPopGroup.SendEvent("Hide_Other");
		}
	}
	#endregion

	private void SetToDefaultMallItem()
	{
		// The fallback icon from m_DefaultAtlas. It is used when the good's atlas cannot be found
		// and when the item is cleared.
		m_iconGoods.atlas = m_DefaultAtlas;
		m_iconGoods.spriteName = "wenhao";
		Vector3 spriteScale = GlobalFunc.SpriteScale(m_DefaultAtlas, m_iconGoods.spriteName);
		m_iconGoods.transform.localScale = spriteScale;
		return;
	}

    #region ******************************Effect

    /// <summary>
    /// Chooses between two badge sources. New-effect cloth takes its level from the effect id and
    /// shows the badge if that info exists or the cloth colour is above zero. Sealable items take
    /// the level and the slot sprite from info found by item id. A null good or any other item
    /// hides m_EffectGo.
    /// </summary>
    private void RefreshClothEffect(MallGood mallGood)
    {
        ushort effectLevel = 0;
        string effectType = string.Empty;
        bool isShowEffect = false;
        ClothEffectInfo infoData = null;
        if (mallGood != null)
        {
            if (mallGood.m_ItemInfo.IsCloth()
                && mallGood.m_ItemInfo.m_bIsOldEffectCloth == false
                )
            {//新特效
                infoData = EffectInfoMgr.m_ClothEffectStaticDataMgr.GetClothEffectInfoByEffectId(mallGood.m_ItemInfo.m_nClothEffect);
                if (infoData != null)
                {
                    effectLevel = infoData.m_Level;
                    isShowEffect = true;
                }
                if (mallGood.m_ItemInfo.m_ClothColor > 0)
                {
                    isShowEffect = true;
                }
                effectType = ClothEffectData.GetClothColorSpriteName((ClothEffectSevenColorType)mallGood.m_ItemInfo.m_ClothColor);
            }
            else if (mallGood.m_ItemInfo.IsEffectSealExpandable() == true)
            {//可镶嵌
                infoData = EffectInfoMgr.m_ClothEffectStaticDataMgr.GetClothEffectInfoByItemId(mallGood.m_ItemInfo.m_nType);
                if (infoData != null)
                {
                    effectLevel = infoData.m_Level;
                    effectType = ClothEffectData.GetSealPartSpriteName((ItemCloth_Type)infoData.m_ItemClothType);
                    isShowEffect = true;
                }
            }
        }
        m_EffectGo.SetActive(isShowEffect);
        if(isShowEffect == true)
        {
            // A level of 0 hides the level sprite. Otherwise the sprite name is built from the
            // level, so level 3 gives "fys_3".
            m_SpriteEffectLevel.gameObject.SetActive(effectLevel != 0);
            if (effectLevel != 0)
            {
                string levelSpriteName = "fys_" + effectLevel;
                m_SpriteEffectLevel.spriteName = levelSpriteName;
                m_SpriteEffectLevel.transform.localScale = GlobalFunc.SpriteScale(m_SpriteEffectLevel.atlas, levelSpriteName);
            }

            m_SpriteEffectType.spriteName = effectType;
            m_SpriteEffectType.transform.localScale = GlobalFunc.SpriteScale(m_SpriteEffectType.atlas, effectType);
        }
        
    }
    #endregion
}

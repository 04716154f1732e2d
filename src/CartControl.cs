/*
 * Runs the mall shopping cart window: it builds one CartUnit row per cart item, sums the row
 * prices into original and payable totals, and takes payment, gifting or ask-for-payment from the
 * player. When shown, it either requests mall goods data or rebuilds the rows in a coroutine;
 * later server messages rebuild, close or refresh the window through handlers registered in Start.
 * shoppingCartGoods is the model the rows, the totals and the purchase bill are all built from.
 * PayOff decides whether the player's three balances can cover the totals, possibly by moving a
 * shortfall onto another currency, before OnBuyGoods sends the bill.
 */
using PrideLor.Client.Network;
using PrideLor.Client.Network.Mall;
using PrideLor.Client.Network.SystemSetting;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using PrideLor.Client.Common;
using PrideLor.Client.Common.Messenger;
using UnityEngine;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Loader;
using PrideLor.Client.Logic.NewGuide;

public class CartControl : UIWnd {
    /// <summary>
    /// 商城主摄像头
    /// </summary>
    [SerializeField]
    private Camera m_MainCamera;
    /// <summary>
    /// 购物车物品预制体
    /// </summary>
    [SerializeField]
    private GameObject prefabCartGoods;
    /// <summary>
    /// 购物车列表
    /// </summary>
    [SerializeField]
    private UIDraggablePanel cartGoodsPanel;
    /// <summary>
    /// 购物盒子的表格
    /// </summary>
    [SerializeField]
    private UISimpleGrid cartGrid;
    /// <summary>
    /// 原总价
    /// </summary>
    [SerializeField]
    private UILabel totalOrgPrice;
    /// <summary>
    /// 结算总价
    /// </summary>
    [SerializeField]
    private UILabel totalActPrice;
    /// <summary>
    /// 赠送对话框控制器
    /// </summary>
    [SerializeField]
    private GoodsPresent presentCtl;
    /// <summary>
    /// 代付对话框控制器
    /// </summary>
    [SerializeField]
    private GoodsPresent askForCtl;
    /// <summary>
    /// 赠送购物车
    /// </summary>
    [SerializeField]
    private GameObject presentAll;
    /// <summary>
    /// 代付购物车
    /// </summary>
    [SerializeField]
    private GameObject askForAll;
    /// <summary>
    /// 新手-引导箭头挂点
    /// </summary>
    [SerializeField]
    private Transform m_NewGuidePayDock;
	/// <summary>
	/// 新手-引导箭头位置，场景摄像机下，结算按钮左上角
	/// </summary>
	[SerializeField]
	private Transform m_NewGuidePayTL;
	/// <summary>
	/// 新手-引导箭头位置，场景摄像机下，结算按钮右下角
	/// </summary>
	[SerializeField]
	private Transform m_NewGuidePayBR;

	/// <summary>
	/// 应付M豆（UI摄像机或相应摄像机下，左边显示的图标）
	/// </summary>
	[SerializeField]
	private UISprite m_iconActualMB;
	/// <summary>
	/// 应付M豆（UI摄像机或相应摄像机下，左边显示的绑定图标）
	/// </summary>
	[SerializeField]
	private UISprite m_iconActualMBbind;
	/// <summary>
	/// 应付M豆（UI摄像机或相应摄像机下，左边显示的新手币图标）
	/// </summary>
	[SerializeField]
	private UISprite m_iconActualGlodCoin;
	/// <summary>
	/// 原价M豆（UI摄像机或相应摄像机下，左边显示的图标）
	/// </summary>
	[SerializeField]
	private UISprite m_iconOriginalMB;
	/// <summary>
	/// 原价M豆（UI摄像机或相应摄像机下，左边显示的绑定图标）
	/// </summary>
	[SerializeField]
	private UISprite m_iconOriginalMBbind;
	/// <summary>
	/// 原价M豆（UI摄像机或相应摄像机下，左边显示的新手币图标）
	/// </summary>
	[SerializeField]
	private UISprite m_iconOriginalGlodCoin;

    /// <summary>
    /// 赠送按钮
    /// </summary>
    [SerializeField]
    private UIImageButton m_BtnPresentAll;

    /// <summary>
    /// 代付按钮
    /// </summary>
    [SerializeField]
    private UIImageButton m_BtnAskForOnly;

    /// <summary>
    /// 结算按钮
    /// </summary>
    [SerializeField]
    private UIImageButton m_BtnAskFor;
    

    /// <summary>
    /// Cart model, keyed by goods id. Precious goods are never added. Pay, gift, ask-for and
    /// hot-update refreshes all read from it.
    /// </summary>
    private Dictionary<uint, MallGood> shoppingCartGoods = new Dictionary<uint, MallGood>();
	/// <summary>
	/// Row component for each entry of shoppingCartGoods, with the same keys. Calculate sums over
	/// these rows, not over the model.
	/// </summary>
	private Dictionary<uint, CartUnit> cartGoodsUnits = new Dictionary<uint, CartUnit>();
    /// <summary>
    /// Atlas names recorded while rows are built, one per non-precious item. ReleaseAllAtlas
    /// releases each entry once when the window closes.
    /// </summary>
    private List<string> m_AtlasList = new List<string>();
	private CartType cartType;
	private CartUnit.GoodsPrice totalOriginPrice;
	private CartUnit.GoodsPrice totalActualPrice;
	/// <summary>
	/// Show-time parameter. It is kept so that OnGetGoodsResult can rebuild with the same cart
	/// type, and so the guide arrow can check the mall controller.
	/// </summary>
	private MallCartParam cartParam;
	/// <summary>
	/// Number of rows whose SellIndex is 100. Any nonzero count disables the three action buttons
	/// and turns on the extra checks in OnClickPay.
	/// </summary>
	private int m_ExperienceCount;

	public enum CartType
	{
		/// <summary>
		/// The only type for which the gift and ask-for-payment areas can be shown.
		/// </summary>
		Default,
		/// <summary>
		/// With this type the rows come from the parameter's own CartGoods instead of
		/// MallCartData.Data, and OnBuyGoods passes 1 instead of 0 to MallUtil.OnBuy.
		/// </summary>
		SaveCurrent,//保存当前商城的购物车队列
		MyWish,
		InfoCard,
        Chat,
        ItemBag,
        // The carts other screens open, each by its own name.
        WEDDING,
        Couple,
        EGG,
        PAI_KIT,
        ClothCreate,
        TreasureCart,
        AccessLimitUseCoupon,
        MT_Lantern,
        eCT_FestivalBless,
	}

	public override void OnShowWnd(WndData wndData)
	{
        m_AtlasList.Clear();

		// ExData must be a MallCartParam; any other type makes this cast throw.
		cartParam = (MallCartParam)wndData.ExData;
		// If goods data is not loaded yet, only a request is sent. The rows are built later by
		// OnGetGoodsResult, when the goods info message arrives.
		if (!MallGoodsData.IsGoodsLoaded) {
			MallGoodsData.Request ();
		} else {
			// This runs on MainGame.maingame's coroutine host rather than on this component.
			MainGame.maingame.StartCoroutine (InitGoods (cartParam));
		}

		ShowNewGuideArrow();

		base.OnShowWnd (wndData);
	}

	public override void OnHideWnd()
	{
		HideNewGuideArrow();

		base.OnHideWnd ();
	}

	/// <summary>
	/// Does nothing until MallGoodsData reports goods loaded. It steps the private overload by hand
	/// and waits one frame per step.
	/// </summary>
	public IEnumerator InitGoods(MallCartParam cartData)
	{
		if (MallGoodsData.IsGoodsLoaded) {
			if (cartData.CartType == CartType.SaveCurrent) {
				IEnumerator itor = InitGoods (cartData.CartGoods, cartData.CartType);
				while (itor.MoveNext()) {
				    yield return null;
				}
			} else {
				IEnumerator itor = InitGoods (MallCartData.Data, cartData.CartType);
				while (itor.MoveNext()) {
				    yield return null;
				}
			}
		}
	}

	/// <summary>
	/// Rebuilds every row from cartGoods. Callers pass shoppingCartGoods itself (DeleteCartGoods,
	/// ReinitCartData), so the copy made first keeps the source alive through the Clear below.
	/// </summary>
	private IEnumerator InitGoods(Dictionary<uint, MallGood> cartGoods, CartType ct)
	{
		Dictionary<uint, MallGood> dicGoods = new Dictionary<uint, MallGood>(cartGoods);

		shoppingCartGoods.Clear ();

		// Precious goods are dropped from the cart. A single tip is shown no matter how many were
		// dropped.
		bool bHasPrecious = false;
		foreach(KeyValuePair<uint, MallGood> item in dicGoods)
		{
			if (item.Value.IsPrecious)
			{
				bHasPrecious = true;
			}else
			{
				shoppingCartGoods.Add(item.Key, item.Value);
                m_AtlasList.Add(item.Value.m_ItemInfo.m_strAtlas);
			}
		}

		if (bHasPrecious) {
			TipsBoxControl.ShowOKTipsBox (SystemTips.GetTipsContent ("Mall_CanNotAddPreciousGoodsInCart"));
		}

		cartType = ct;

		// Destroys the old rows and empties the labels before new rows are made, so a rebuild
		// never doubles the grid.
		Clear ();

        // Gift and ask-for areas show only for a Default cart while the HideForIos switch is off.
        // Every other case hides them.
        if (cartType == CartType.Default && SystemManager.SysMgr.GetFunctionState(PrideLor.Client.Common.FunctionSwitch.HideForIos) == false)
		{
			presentAll.SetActive(true);
			askForAll.SetActive(true);
		}
		else
		{
			presentAll.SetActive(false);
			askForAll.SetActive(false);
		}

		bool hasExpericeCard = false;
		// Each row learns whether the main player holds at least one m_ExperienceCard item. With
		// no main player, the answer is false.
		if (NewPlayer.MainPlayer != null && NewPlayer.MainPlayer.RoleItem.GetItemTotalCount (SystemManager.SysMgr.m_ExperienceCard) > 0) {
			hasExpericeCard = true;
		}

		foreach (uint goodsId in shoppingCartGoods.Keys)
		{
			GameObject goodsObj = (GameObject)Instantiate (prefabCartGoods);
			cartGrid.AddItemToGrid (goodsObj);
			CartUnit unit = goodsObj.GetComponent<CartUnit> ();
			cartGoodsUnits.Add (goodsId, unit);
			// The row's init coroutine is pumped here. Each of its steps costs one frame, and
			// whatever it yields is ignored.
			IEnumerator itor = unit.Init(shoppingCartGoods[goodsId], hasExpericeCard);
			while(itor.MoveNext()) {
				yield return null;
			}
		}

		// Totals are computed only after every row exists, because Calculate reads the rows'
		// prices.
		Calculate();

		cartGoodsPanel.ResetPosition ();

        yield break;
   }

	/// <summary>
	/// Removes one item from the rows, from MallCartData and from the model, then rebuilds the
	/// whole window from what remains. An id not in cartGoodsUnits throws at the first lookup.
	/// </summary>
	public void DeleteCartGoods(uint goodsId)
	{
		Destroy (cartGoodsUnits [goodsId].gameObject);

		cartGoodsUnits.Remove (goodsId);
		MallCartData.Remove (goodsId);
		shoppingCartGoods.Remove (goodsId);

		StartCoroutine (InitGoods (shoppingCartGoods, cartType));
	}

	/// <summary>
	/// Rebuilds both totals from scratch over cartGoodsUnits. A row adds its OriginGoodsPrice to
	/// the original total only if that price is marked IsRebate; otherwise its actual price counts
	/// for both totals. The action buttons are also set here.
	/// </summary>
	public void Calculate()
	{
		totalOriginPrice = new CartUnit.GoodsPrice ();
		totalActualPrice = new CartUnit.GoodsPrice ();
		m_ExperienceCount = 0;

        foreach (CartUnit item in cartGoodsUnits.Values)
        {
            if (item.OriginGoodsPrice.IsRebate == true)
            {
                totalOriginPrice = totalOriginPrice + item.OriginGoodsPrice;
            }
            else
            {
                totalOriginPrice = totalOriginPrice + item.ActualGoodsPrice;
            }
            totalActualPrice = totalActualPrice + item.ActualGoodsPrice;

			if (item.SellIndex == 100) {
				m_ExperienceCount ++;
			}
		}
		
		//活动类体验卡，按钮禁用
		SetBtnState(m_ExperienceCount == 0);

		// Both totals draw text and choose the currency icons through GoodsPrice.ToText, each with
		// its own label and its own three icons.
		totalOriginPrice.ToText (totalOrgPrice, totalOrgPrice.font, 
		                         m_iconOriginalMB, m_iconOriginalMBbind, m_iconOriginalGlodCoin, 1.5f);
        totalActualPrice.ToText(totalActPrice, totalActPrice.font,
                                m_iconActualMB, m_iconActualMBbind, m_iconActualGlodCoin, 1.5f);
	}

	public void PayOffResult()
	{
		OnClickClose();
	}

	/// <summary>
	/// Registers handlers for goods info, buy, ask-for, gift and hot-update messages. Rows built
	/// before any goods info arrives come only from OnShowWnd.
	/// </summary>
	void Start()
	{
		NetObserver.AddNetMsgProcessor ((ushort)GameMsg_S2C.MsgID_Mall_AllMallGoodsInfo, OnGetGoodsResult);
		NetObserver.AddNetMsgProcessor ((ushort)GameMsg_S2C.MsgID_Mall_MallBuyResult, OnBuyResult);
		NetObserver.AddNetMsgProcessor ((ushort)GameMsg_S2C.MsgID_Mall_AskForResult, OnAskForResult);
		NetObserver.AddNetMsgProcessor ((ushort)GameMsg_S2C.MsgID_Mall_SendResult, OnSendResult);
		NetObserver.AddNetMsgProcessor ((ushort)GameMsg_S2C.MsgID_Mall_HotUpdate, OnCartDataChanged);
	}

	/// <summary>
	/// Resets the view only. shoppingCartGoods and MallCartData are left untouched.
	/// </summary>
	private void Clear()
	{
		cartGoodsUnits.Clear ();
		cartGrid.DestoryItems ();
		totalOriginPrice = new CartUnit.GoodsPrice ();
		totalActualPrice = new CartUnit.GoodsPrice ();
		totalActPrice.text = string.Empty;
		totalOrgPrice.text = string.Empty;
	}

    private void ReleaseAllAtlas()
    {
        int count = m_AtlasList.Count;
        for (int i = 0; i < count; i++)
        {
            UIAtlasLoader.ReleaseUIAtlas(m_AtlasList[i]);
        }
        m_AtlasList.Clear();
    }

	/// <summary>
	/// Clears rows, releases recorded atlases and hides the cart. It then broadcasts without
	/// needing a listener, so closing works even when no guide is running.
	/// </summary>
	private void OnClickClose()
	{
		Clear ();

        ReleaseAllAtlas();

		UIMgr.HideUI (UIFlag.UI_MallCart);

        //向新手流程广播消息： 关闭商城后重新显示箭头
        Messenger.Broadcast("NewGuide_ShowGuideArrow", MessengerMode.DONT_REQUIRE_LISTENER);
	}

	/// <summary>
	/// The ask-for dialog receives the current model and payable total. Both are stale if the cart
	/// changes later, unless ReinitCartData re-inits the dialog.
	/// </summary>
	private void OnClickAskFor()
	{
		askForCtl.Activate ();
		StartCoroutine (askForCtl.InitGoods (shoppingCartGoods, totalActualPrice));
	}

	private void OnClickPresent()
	{
		presentCtl.Activate ();
		StartCoroutine (presentCtl.InitGoods (shoppingCartGoods, totalActualPrice));
		// The gift dialog also shows a notice tip each time it opens.
		TipsBoxControl.ShowOKTipsBox (SystemTips.GetTipsContent("Goods_Present_Avoid_Responsibility"));
	}

	/// <summary>
	/// Checks run in this order: empty cart, experience use limit, repeat experience items, then a
	/// yes/no confirmation that leads to PayOff.
	/// </summary>
	private void OnClickPay()
	{
		if (cartGoodsUnits.Count <= 0) {
			TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("Goods_EmptyCart"));
			return;
		}

		if (m_ExperienceCount > 0) 
		{
			// The limit counts each experience row as one use. For example, 2 used plus 2 in the
			// cart against a maximum of 3 is refused.
			if (ExperienceData.m_ExperienceCardInfo.m_HasUsedTime + m_ExperienceCount > SystemManager.SysMgr.m_ExperienceMaxUsedTime) {
				TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("Goods_ExperienceOver", string.Empty,
				                                                       SystemManager.SysMgr.m_ExperienceMaxUsedTime.ToString())); 
				return;
			}
			//检查是否重复购买体验卡
			int nNumber = 0;
			StringBuilder sb = new StringBuilder ();
			// Names of experience rows already used are joined with the All_Comma tip text between
			// them. Two repeats, A and B, give A, comma text, B.
			foreach (CartUnit unit in cartGoodsUnits.Values) {
				if ((unit.SellIndex == 100) && ExperienceData.m_ExperienceCardInfo.HasUsedItem(unit.GoodsId)) {

					if (nNumber != 0) {
						sb.Append (SystemTips.GetTipsContent ("All_Comma"));
					}
					sb.Append (unit.itemInfo.m_strName);
					nNumber ++;
				}
			}
				
			if (nNumber > 0) {
				TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("Goods_ExperienceRepeatTips", string.Empty, sb.ToString())); 
				return;
			}
			TipsBoxControl.ShowYesNoTipsBox (SystemTips.GetTipsContent("Goods_SurePaying"), PayOff);
		}
		else
		{
			TipsBoxControl.ShowYesNoTipsBox (SystemTips.GetTipsContent("Goods_SurePaying"), PayOff);
		}
	}

    /// <summary>
    /// Tests the payable total against the player's M, bound M and gold balances. A shortfall in
    /// gold may be moved onto bound M, and then onto M. A shortfall in bound M may be moved onto M.
    /// A shortfall in M is never covered, and goes to the recharge query. The extra* values are
    /// what each currency will actually be charged; they are shown to the player before buying.
    /// </summary>
    private void PayOff()
    {
        uint currentM = NewPlayer.MainPlayer.RoleAttr.Pt;
        uint currentMbind = NewPlayer.MainPlayer.RoleAttr.PtBind;
        uint currentGlod = NewPlayer.MainPlayer.RoleAttr.Money;
        uint priceM = totalActualPrice.PriceM;
        uint priceMbind = totalActualPrice.PriceMbind;
        uint priceGlod = totalActualPrice.PriceG;
        uint extraPriceM = priceM;
        uint extraPriceMBind = priceMbind;
        uint extraPriceG = priceGlod;
        bool bStandard = false;
        int leftM = (int)currentM - (int)priceM;
        int leftMBind = (int)currentMbind - (int)priceMbind;
        int leftGlod = (int)currentGlod - (int)priceGlod;

        if (leftM >= 0)
        {
            if (leftMBind >= 0)
            {
                if (leftGlod >= 0)
                {
                    bStandard = true;
                }
                else if (leftM + leftMBind + leftGlod >= 0)
                {
                    bStandard = true;
                    extraPriceG = currentGlod;

                    if ((leftMBind + leftGlod) >= 0)
                    {
                        extraPriceMBind = priceMbind + priceGlod - currentGlod;
                    }
                    else
                    {
                        extraPriceMBind = currentMbind;
                        extraPriceM = priceM + (priceGlod - currentGlod) - (currentMbind - priceMbind);
                    }
                }
            }
            else if (leftM + leftMBind >= 0)
            {
                if (leftGlod >= 0)
                {
                    bStandard = true;
                    extraPriceMBind = currentMbind;
                    extraPriceM = priceM + priceMbind - currentMbind;
                }
                else if (leftM + leftMBind + leftGlod >= 0)
                {
                    bStandard = true;
                    extraPriceG = currentGlod;
                    extraPriceMBind = currentMbind;
                    extraPriceM = priceM + (priceMbind - currentMbind) + (priceGlod - currentGlod);
                }
            }
        }

        if (!bStandard) {
            QueryWhetherNeedCharge ();
        }else if (leftGlod >= 0 && leftMBind >= 0 && leftM >= 0) {
            OnBuyGoods ();
        } else {
            string strAll = extraPriceM > 0 ? SystemTips.GetTipsContent ("Goods_Pay_Show_MB", string.Empty, extraPriceM.ToString ()) : string.Empty;
            strAll += extraPriceMBind > 0 ? SystemTips.GetTipsContent ("Goods_Pay_Show_MBbind", string.Empty, extraPriceMBind.ToString()) : string.Empty;
            strAll += extraPriceG > 0 ? SystemTips.GetTipsContent ("Goods_Pay_Show_Glod", string.Empty, extraPriceG.ToString ()) : string.Empty;

            // The prompt key depends on which currencies fell short. strAll lists only the
            // currencies with a nonzero charge.
            if (leftGlod < 0 && leftMBind < 0) {
                TipsBoxControl.ShowYesNoTipsBox (SystemTips.GetTipsContent ("Goods_Pay_Extra_GlodMbind", string.Empty, strAll), OnBuyGoods);
            } else if (leftGlod < 0 && leftMBind >= 0) {
                TipsBoxControl.ShowYesNoTipsBox (SystemTips.GetTipsContent ("Goods_Pay_Extra_Glod", string.Empty, strAll), OnBuyGoods);
            } else if (leftGlod >= 0 && leftMBind < 0) {
                TipsBoxControl.ShowYesNoTipsBox (SystemTips.GetTipsContent ("Goods_Pay_Extra_Mbind", string.Empty, strAll), OnBuyGoods);
            } else {
                Debug.LogError("invalidate cart pay type."+leftM+","+leftMBind+","+leftGlod);
            }
        }
    }

    /// <summary>
    /// Closing clears rows and atlases. Only then is MallCartData emptied.
    /// </summary>
    private void PaySuccess()
    {
        PayOffResult();
        MallCartData.Clear();
    }

	/// <summary>
	/// The bill lists every item in shoppingCartGoods in dictionary order.
	/// </summary>
	private void OnBuyGoods()
	{
		GoodsBill gb = new GoodsBill ();
		foreach (MallGood item in shoppingCartGoods.Values) {
			gb.Add(item);
		}

		if (cartType == CartType.SaveCurrent) {
			MallUtil.OnBuy (gb, 1);
		} else {
			MallUtil.OnBuy (gb, 0);
		}
	}

	/// <summary>
	/// Every goods info message restarts a full rebuild with the saved show parameter.
	/// </summary>
	private void OnGetGoodsResult(PrideLor.Client.Network.GameMsgBase msg)
	{
		StartCoroutine (InitGoods (cartParam));
	}

	private void OnBuyResult(PrideLor.Client.Network.GameMsgBase msg)
	{
		GameMsg_S2C_MallMallBuyResult ret = (GameMsg_S2C_MallMallBuyResult)msg;
		if (ret.nResult == 0) {
            // PaySuccess runs as the OK callback, so the window closes only after the player
            // confirms the tip.
            TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("Goods_Pay_OK"), PaySuccess);
			//购买成功
			PrideLor.Client.Common.Messenger.Messenger<uint>.Broadcast("QuestFunction", 5, MessengerMode.DONT_REQUIRE_LISTENER);
		} else if (ret.nResult == 4) { //余额不足
			QueryWhetherNeedCharge();
		} else {
            // On a failed buy, strReturn is used as a tips key.
            TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent(ret.strReturn));
		}
	}

	/// <summary>
	/// Ask-for and gift results follow the same pattern: on result 0, notify the dialog, close and
	/// empty MallCartData. A tip keyed by strReturn is shown whether or not the call succeeded.
	/// </summary>
	private void OnAskForResult(PrideLor.Client.Network.GameMsgBase msg)
	{
		GameMsg_S2C_MallMallAskForResult ret = (GameMsg_S2C_MallMallAskForResult)msg;
		if (ret.nResult == 0) {
			askForCtl.SendResult();
			PayOffResult();
			MallCartData.Clear();
		}
		TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent(ret.strReturn));
	}

	private void OnSendResult(PrideLor.Client.Network.GameMsgBase msg)
	{
		GameMsg_S2C_MallMallSendResult ret = (GameMsg_S2C_MallMallSendResult)msg;
		if (ret.nResult == 0) {
			presentCtl.SendResult();
			PayOffResult();
			MallCartData.Clear();
		}
		TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent(ret.strReturn));
	}

    /// <summary>
    /// The yes button is labelled with the All_Recharge text, and pressing it goes to AskForCharge.
    /// </summary>
    private void QueryWhetherNeedCharge()
    {
        string query = SystemTips.GetTipsContent("Goods_AskForCharge");
        string rechargeLb = SystemTips.GetTipsContent("All_Recharge");

        
        TipsBoxControl.ShowYesNoTipsBox(query, rechargeLb, AskForCharge);
    }

	private void AskForCharge()
	{
		// Recharge is requested only while the Recharge switch is on. Otherwise a tip is shown.
		if (SystemManager.SysMgr.GetFunctionState (PrideLor.Client.Common.FunctionSwitch.Recharge)) {
			MainLogic.RequestRecharge ();	
		} else {
			TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("Recharge_RechargeNotOpen"));
		}
	}

    /// <summary>
    /// Opening entry point for other screens: it refills MallCartData with the given ids and shows
    /// the cart. The parameter carries neither CartGoods nor a mall controller, so no guide arrow
    /// is shown.
    /// </summary>
    public static void CallMallCart(CartType type, List<uint> itemList)
    {
        MallCartData.Prepare();
		for (int i = 0, count = itemList.Count; i < count; i ++) {
            MallCartData.Add(itemList[i]);
		}
    
        MallCartParam param = new MallCartParam();
        param.CartType = type;

       UIMgr.ShowUISync(UIFlag.UI_MallCart, param);
    }

	public void OnCartDataChanged(PrideLor.Client.Network.GameMsgBase msg)
	{
		GameMsg_S2C_AllMallGoodsInfo lastMsg  = (GameMsg_S2C_AllMallGoodsInfo)msg;
		// Acts only on the message whose m_CurrentIndex equals m_Total; earlier parts are ignored.
		if (lastMsg.m_CurrentIndex == lastMsg.m_Total) {
			List<uint> deleteList = new List<uint>();
			List<MallGood> reloadList = new List<MallGood>();
			
			MallGood goodsData = null;

			string deleteGoodsName = string.Empty;
			string reloadGoodsName = string.Empty;

			// Ids no longer found in MallGoodsData are queued for removal. Found ids for which
			// IsGoodsChanged on the old entry returns false are queued with the new data. Names
			// are collected with a trailing comma, and the Substring calls below strip it.
			foreach (KeyValuePair<uint, MallGood> item in shoppingCartGoods) {
				goodsData = MallGoodsData.GetMallGoods(item.Key);

				if (goodsData == null) {
					deleteList.Add(item.Key);
					if (item.Value != null && item.Value.m_ItemInfo != null) {
						deleteGoodsName += item.Value.m_ItemInfo.m_strName + ",";
					}
				} else if (!goodsData.IsGoodsChanged(item.Value)) {
					reloadList.Add(goodsData);
					if (item.Value != null && item.Value.m_ItemInfo != null) {
						reloadGoodsName += item.Value.m_ItemInfo.m_strName + ",";
					}
				}
			}

			if (deleteList.Count == 0 && reloadList.Count == 0) {
				ProcRefreshCartData();
				return;
			}

			string strTip = string.Empty;
			if (deleteList.Count > 0) {
				strTip += SystemTips.GetTipsContent("Goods_HotUpdate_Cart_Remove", string.Empty, deleteGoodsName.Substring(0, deleteGoodsName.Length-1)) + "\n";
			}

			if (reloadList.Count > 0) {
				strTip += SystemTips.GetTipsContent("Goods_HotUpdate_Cart_Update", string.Empty, reloadGoodsName.Substring(0, reloadGoodsName.Length-1)) + "\n";
			}

			strTip += SystemTips.GetTipsContent("Goods_HotUpdate_Cart_Tip");
			// The model is changed right after the box is shown. ProcRefreshCartData, which runs
			// as the OK callback, rebuilds from whatever shoppingCartGoods holds when it fires.
			TipsBoxControl.ShowOKTipsBox (strTip, ProcRefreshCartData);

			if (null != shoppingCartGoods) {
				for (int i = 0, count = deleteList.Count; i < count; i ++) {
					shoppingCartGoods.Remove (deleteList[i]);
				}
				for (int i = 0, count = reloadList.Count; i < count; i ++) {
					MallGood item = reloadList[i];
					if (null != item) {      
                        // The reloaded entry is stored under its own m_nType, which is assumed to
                        // equal its cart key.
                        shoppingCartGoods[item.m_nType] = item;
					} else {
						Debug.LogError("CartControl OnCartDataChanged failed.MallGood can not be null.");
					}
				}
			}
		}
	}

	private void ProcRefreshCartData()
	{
		StartCoroutine (ReinitCartData()); 
	}

	/// <summary>
	/// Rebuilds the rows, waits two more frames, then re-inits the ask-for and gift dialogs with
	/// the new model and total, but only while they are active in the hierarchy.
	/// </summary>
	private IEnumerator ReinitCartData()
	{
		IEnumerator itor = InitGoods(shoppingCartGoods, cartType);
		while(itor.MoveNext()) {
			yield return null;
		}
		yield return null;
		yield return null;

        if (null != askForCtl && askForCtl.gameObject.activeInHierarchy) {
			itor = askForCtl.InitGoods(shoppingCartGoods, totalActualPrice);
			while(itor.MoveNext()) {
				yield return null;
			}
        }

        if (null != presentCtl && presentCtl.gameObject.activeInHierarchy) {
			itor = presentCtl.InitGoods(shoppingCartGoods, totalActualPrice);
			while(itor.MoveNext()) {
				yield return null;
			}
        }
    }

	/// <summary>
	/// The arrow attaches only when the parameter's mall controller is in guide and the guide step
	/// is GuideMall. In blocking mode, the pay button's area is passed as screen points, taken from
	/// two corner transforms through m_MainCamera.
	/// </summary>
	private void ShowNewGuideArrow()
	{
		if (cartParam != null && cartParam.UIMallCtl != null && cartParam.UIMallCtl.InGuide) {
			if (NewGuideData.m_CurrentGuideStep == NewGuideStep.GuideMall)
			{
				if (NewGuideData.m_GuideBlocking)
				{
					Vector3 tl = m_MainCamera.WorldToScreenPoint(m_NewGuidePayTL.position);
					Vector3 br = m_MainCamera.WorldToScreenPoint(m_NewGuidePayBR.position);
					GuideArrowControl.AttachGuideArrow(m_NewGuidePayDock, GuideArrowDir.T2B, tl, br);
				}
				else
				{
					GuideArrowControl.AttachGuideArrow(m_NewGuidePayDock, GuideArrowDir.T2B);
				}
			}
		}
	}

	/// <summary>
	/// Detaches under the same conditions that attach the arrow, so a cart opened outside the guide
	/// leaves any arrow alone.
	/// </summary>
	private void HideNewGuideArrow()
	{
		if (cartParam != null && cartParam.UIMallCtl != null && cartParam.UIMallCtl.InGuide) {
			if (NewGuideData.m_CurrentGuideStep == NewGuideStep.GuideMall)
			{
				GuideArrowControl.DettachGuideArrow();
			}
		}
	}

    /// <summary>
    /// Called from Calculate with false whenever any experience row is in the cart. Gift, ask-for
    /// and pay are all disabled together.
    /// </summary>
    private void SetBtnState(bool isActive)
    {
        m_BtnPresentAll.isEnabled = isActive;
        m_BtnAskForOnly.isEnabled = isActive;
        m_BtnAskFor.isEnabled = isActive;
    }


}
/// <summary>
/// Data handed to the cart on show: cart type, an optional goods dictionary read only for
/// SaveCurrent, and the mall controller the guide arrow checks.
/// </summary>
public class MallCartParam {
    private Dictionary<uint, MallGood> cartGoods;
	private UIMallControl mallCtl;

	public UIMallControl UIMallCtl {
		get { return mallCtl; }
		set { mallCtl = value;}
	}

    public Dictionary<uint, MallGood> CartGoods {
        get { return cartGoods;}
        set { cartGoods = value;}
    }

    private CartControl.CartType cartType;

    public CartControl.CartType CartType
    {
        get { return cartType; }
        set { cartType = value; }
    }

}

/// <summary>
/// Exposes a price checkbox and two price labels set in the editor, read-only.
/// </summary>
public class CartGoodsPrice : MonoBehaviour {
    [SerializeField]
    private UICheckbox m_CheckBoxPrice;
    [SerializeField]
    private UILabel m_LabelPrice;
    [SerializeField]
    private UILabel m_LabelPriceChoosed;

    public UICheckbox CheckBoxPrice { get { return m_CheckBoxPrice; } }
    public UILabel LabelPrice { get { return m_LabelPrice; } }
    public UILabel LabelPriceChoosed { get { return m_LabelPriceChoosed; } }
}

/*
 * Runs the pet feeding window: it shows a 3D model of the chosen pet, lists feed items for the
 * current mode (experience or endurance), lets the player pick an item and a count, previews the
 * result on a bar, and sends the feed request to the server. Picking an item flows from
 * RequestChooseItem to RequestInputNum to RequestUseItem, which fills the preview through
 * ShowExpIncreasement or ShowEnduranceIncreasement. Mode, chosen item, count and the pet's info
 * are shared fields that most methods read, so a mode switch or pet change must clear or recompute
 * the choice. The server reply, handled in OnGetFeedingRes, replaces the pet info, may start a
 * timed level-up effect driven by Update, and then clears the choice.
 */
using System;
using System.Collections;
using UnityEngine;
using PrideLor.Client.Network;
using PrideLor.Client.Data;
using PrideLor.Client.Network.Pet;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Data.Item;
using System.Collections.Generic;
using PrideLor.Client.Data.Tips;

/// <summary>
/// A UIWnd whose button handlers (OnClick… and OnCheck… methods) are not called from inside this
/// class; the feed list unit calls RequestSearch, DestorySearch, SetHasItem and RequestChooseItem.
/// </summary>
public class Pet_FeedingWnd : UIWnd
{
    /// <summary>
    /// 宠物列表
    /// </summary>
    [SerializeField]
    Pet_PetInfoListControl m_PetListControl;
    /// <summary>
    /// 數字輸入控件
    /// </summary>
    [SerializeField]
    Pet_InputNumControl m_PetInputNumControl;
    /// <summary>
    /// 道具Tips控件
    /// </summary>
    [SerializeField]
    Pet_TipsWithIcon m_PetTipBox;
    /// <summary>
    /// 喂養道具清單
    /// </summary>
    [SerializeField]
    Pet_FeedingList m_FeedingList;
    /// <summary>
    /// 經驗模式按鈕
    /// </summary>
    [SerializeField]
    UICheckboxExtern m_CheckboxExp;
    /// <summary>
    /// 當前選擇的飼養道具
    /// </summary>
    [SerializeField]
    GlobUI_GoodsItem m_ItemChoosed;
    /// <summary>
    /// 進度條最大值
    /// </summary>
    [SerializeField]
    float m_nMaxBarLength;
    /// <summary>
    /// 進度條，用来换图片
    /// </summary>
    [SerializeField]
    UISprite m_SpriteBar;
    /// <summary>
    /// 默认背景
    /// </summary>
    [SerializeField]
    UISprite m_SpriteDefault;
    /// <summary>
    /// 進度條上的數字文字
    /// </summary>
    [SerializeField]
    UILabel m_LabelBar;
    /// <summary>
    /// 道具數量
    /// </summary>
    [SerializeField]
    UILabel m_LabelCurItemCount;
    /// <summary>
    /// 寵物名字
    /// </summary>
    [SerializeField]
    UILabel m_LabelPetName;
    /// <summary>
    /// 寵物等級
    /// </summary>
    [SerializeField]
    UILabel m_LabelPetLevel;
    /// <summary>
    /// 喂食寵物界面 当前页码
    /// </summary>
    [SerializeField]
    UILabel m_LabelPage;
    /// <summary>
    /// 提示 請選擇一個道具
    /// </summary>
    [SerializeField]
    UILabel m_LabelChooseItemTips;
    /// <summary>
    /// 喂食按鈕
    /// </summary>
    [SerializeField]
    UIImageButton m_BtnFeeding;
    /// <summary>
    /// 飼養道具分頁
    /// </summary>
    [SerializeField]
    UIOverlappedGrid m_OverlappedGrid;
    /// <summary>
    /// 没有宠物时的提示
    /// </summary>
    [SerializeField]
    GameObject m_GoChoosePetTips;
    /// <summary>
    /// 升級遊戲物件
    /// </summary>
    [SerializeField]
    GameObject m_GoEffectBlocking;
    /// <summary>
    /// 升級特效物件
    /// </summary>
    [SerializeField]
    GameObject m_GoPetLevelUpEffect;
    /// <summary>
    /// 观察镜头焦点左上角物体
    /// </summary>
    [SerializeField]
    Transform m_TransTopLeft;
    /// <summary>
    /// 观察镜头焦点右下角物体
    /// </summary>
    [SerializeField]
    Transform m_TransButtomRight;
    /// <summary>
    /// 观察镜头
    /// </summary>
    [SerializeField]
    Camera m_Camera;
    /// <summary>
    ///  用来触发缩放和旋转事件
    /// </summary>
    [SerializeField]
    PetScrutinizeControl m_PetScrutinizeControl;
    /// <summary>
    /// 寵物相機Key
    /// </summary>
    int m_nPetCameraKey;
    /// <summary>
    /// 展示的寵物模型
    /// </summary>
    Pet m_PetModel;
    /// <summary>
    /// ShowPet has shown the loading overlay and not yet hidden it.
    /// </summary>
    bool m_bLoadingShown;
    /// <summary>
    /// 展示的寵物狀態
    /// </summary>
    PetBaseInfo m_PetInfo;
    /// <summary>
    /// 當前飼養道具
    /// </summary>
    uint m_nCurChooseItemID;
    /// <summary>
    /// 選中道具數量
    /// </summary>
    int m_nCurChooseItemCount;
    /// <summary>
    /// 经验or耐力飼料
    /// </summary>
    private enum FeedType : int
    {
        /// <summary>
        /// Exp is 0 and Endurance is 1; every mode-dependent branch tests these two values with
        /// if/else-if, so any further value would fall through all of them silently.
        /// </summary>
        Exp = 0,
        Endurance
    }
    /// <summary>
    /// Chosen feed mode; it is set only by OnCheckExp and OnCheckEndurance.
    /// </summary>
    FeedType m_eCurFeedType;
    /// <summary>
    /// 每页的数量
    /// </summary>
    int m_nPageCount = 2;
    /// <summary>
    /// 已经初始化清单
    /// </summary>
    bool m_bListInit = false;
    /// <summary>
    /// 正在定位的饲料单元节点
    /// </summary>
    Pet_FeedingUnit m_PetFeedUnit;
    /// <summary>
    /// 当前页码
    /// </summary>
    int m_nCurPage;
    /// <summary>
    /// 总页数
    /// </summary>
    int m_nTotlePage;
    /// <summary>
    /// 移动动画
    /// </summary>
    TweenPosition m_TweenPos;
    /// <summary>
    /// 是否播放升级特效
    /// </summary>
    bool m_bPlayLevUpEffect;
    /// <summary>
    /// 特效剩余播放时间
    /// </summary>
    float m_nEffectDuration;
    /// <summary>
    /// 特效已经播放的时间
    /// </summary>
    float m_nEffectPassTime;
    /// <summary>
    /// 是否有飼料
    /// </summary>
    bool m_bHasItem;

    /// <summary>
    /// Resets the window each time it opens: hides the level-up effect, closes the three pop-up
    /// controls, picks the pet to show and forces experience mode.
    /// </summary>
    public override void OnShowWnd(WndData wndData)
    {
        // Also recomputes the effect duration that Update uses to time the level-up effect.
        InitLevelUpEffect();

        m_PetListControl.gameObject.SetActive(false);
        m_PetInputNumControl.gameObject.SetActive(false);
        m_PetTipBox.gameObject.SetActive(false);

        if (null != wndData && null != wndData.ExData)
        {
            // The caller's extra data must be a PetBaseInfo; any other type makes this cast throw.
            m_PetInfo = (PetBaseInfo)wndData.ExData;
        }
        else
        {
            // 选中宠物并都没有点击查看的时候,默认查看上次选中的宠物
            m_PetInfo = PetData.m_PetInfoCurrentCarry;
        }

        if (null != m_PetInfo)
        {
            m_GoChoosePetTips.SetActive(false);
            StopCoroutine("ShowPet");
            // Started by name so the StopCoroutine call above can cancel a load that is still
            // running from an earlier show or pet change.
            StartCoroutine("ShowPet");
            m_LabelPetName.text = m_PetInfo.m_strPetNickname;
            m_LabelPetLevel.text = SystemTips.GetTipsContent("Pet_CurLevel", new string[] { string.Empty, m_PetInfo.m_nPetLevel.ToString() });
        }
        else
        {
            m_GoChoosePetTips.SetActive(true);
            m_LabelPetName.text = SystemTips.GetTipsContent("Pet_InfoList_ChoosePet");
            m_LabelPetLevel.text = string.Empty;
        }

        // Both branches end in experience mode. When the box is already ticked, OnCheckExp is
        // called directly so the mode, the cleared choice and the rebuilt item list are still
        // reset; otherwise the box is ticked instead.
        if (m_CheckboxExp.isChecked)
        {
            OnCheckExp(true);
        }
        else
        {
            m_CheckboxExp.CheckedInstantly = true;
        }

        base.OnShowWnd(wndData);
    }

    public override void OnHideWnd()
    {
        // Tears down the model, its camera and the loading overlay before the base class hides the
        // window.
        HidePet();

        base.OnHideWnd();
    }

    public void DestorySearch(Pet_FeedingUnit feedUnit)
    {
        // The argument is not compared with the unit held, so any call drops the reference; left
        // and right paging and ShowFeedingList need it to be set again through RequestSearch.
        m_PetFeedUnit = null;
    }

    public void RequestSearch(Pet_FeedingUnit feedUnit)
    {
        // Stored before the request because ShowFeedingList fills the list through m_PetFeedUnit.
        m_PetFeedUnit = feedUnit;
        RequestFeedingItemList(feedUnit.FeedingPage, feedUnit.FeedingCount);
    }

    /// <summary>
    /// Asks PetData for the items of one page in the current mode, then builds the list
    /// asynchronously. If the mode matched neither branch, the empty list would still be shown.
    /// </summary>
    public void RequestFeedingItemList(int page, int count)
    {
        // Cleared before the list is built; ShowFeedingList reads it after InitFeedList finishes,
        // so only a SetHasItem call made during that build selects the "choose an item" tip over
        // the "no items" tip.
        m_bHasItem = false;
        List<uint> itemList = new List<uint>();
        if (m_eCurFeedType == FeedType.Exp)
        {
            itemList = PetData.GetFeedExpItemList(page, count);
        }
        else if (m_eCurFeedType == FeedType.Endurance)
        {
            itemList = PetData.GetFeedEnduranceItemList(page, count);
        }
        // itemList.Count is passed as the total used for the page count in ShowFeedingList.
        StartCoroutine(ShowFeedingList(page, itemList.Count, itemList));
    }

    public void SetHasItem()
    {
        m_bHasItem = true;
    }

    /// <summary>
    /// Called when the player picks a feed item. It refuses when the pet cannot gain more in the
    /// current mode, otherwise opens the count input and refreshes the chosen-item slot. With no
    /// pet shown, no limit check is made.
    /// </summary>
    public void RequestChooseItem(uint itemID)
    {
        string strTips = string.Empty;
        bool meetCon = true;
        if (null != m_PetInfo)
        {
            if (m_eCurFeedType == FeedType.Exp)
            {
                // Experience mode is blocked once the pet's level reaches its maximum level.
                if (m_PetInfo.m_nPetLevel >= m_PetInfo.m_nPetMaxLevel)
                {
                    meetCon = false;
                    strTips = SystemTips.GetTipsContent("Pet_Feeding_MaxExp");
                    TipsBoxControl.ShowOKTipsBox(strTips, null);
                }
            }
            else if (m_eCurFeedType == FeedType.Endurance)
            {
                // Endurance mode is blocked once current endurance reaches the maximum.
                if (m_PetInfo.m_nPetCurEndurance >= m_PetInfo.m_nPetMaxEndurance)
                {
                    meetCon = false;
                    strTips = SystemTips.GetTipsContent("Pet_Feeding_MaxEndurance");
                    TipsBoxControl.ShowOKTipsBox(strTips, null);
                }
            }
        }

        if (meetCon && itemID != 0)
        {
            // Picking a new item resets the count to 1; picking the same item again keeps the
            // count already entered.
            if (m_nCurChooseItemID != itemID)
            {
                m_nCurChooseItemID = itemID;
                m_nCurChooseItemCount = 1;
                m_LabelCurItemCount.text = "x" + m_nCurChooseItemCount.ToString();
            }

            RequestInputNum(itemID);

            StopCoroutine("ShowFeedingItem");
            // Restarted by name so a slot load still running for an earlier pick is cancelled
            // before the new one starts.
            StartCoroutine("ShowFeedingItem");
        }
    }

    void Start()
    {
        // Registers the reply handler for feed requests sent from OnClickFeedingBtn.
        NetObserver.AddNetMsgProcessor((int)CMD.CMD_GET_FEEDING_RES, OnGetFeedingRes);
    }

    /// <summary>
    /// Counts down the level-up effect started by PlayLecelUpEffect; when its time is up it hides
    /// the effect and the blocker and only then shows the success tip that OnGetFeedingRes held
    /// back.
    /// </summary>
    void Update()
    {
        if (m_bPlayLevUpEffect)
        {
            m_nEffectPassTime += Time.deltaTime;
            if (m_nEffectPassTime >= m_nEffectDuration)
            {
                // 升級特效
                if (null != m_GoPetLevelUpEffect)
                {
                    m_GoPetLevelUpEffect.SetActive(false);
                }
                if (null != m_GoEffectBlocking)
                {
                    m_GoEffectBlocking.SetActive(false);
                }

                m_bPlayLevUpEffect = false;
                m_nEffectPassTime = 0.0f;

                // 释放提示
                string strContent = SystemTips.GetTipsContent("Pet_FeedingRes_" + 0);
                TipsBoxControl.ShowOKTipsBox(strContent, null);
            }
        }
    }

    /// <summary>
    /// Handles the server reply to a feed request. Result code 0 means success; any other code only
    /// shows the tip for that code.
    /// </summary>
    void OnGetFeedingRes(GameMsgBase msg)
    {
        GameMsg_S2C_RequestFeedingRes result = (GameMsg_S2C_RequestFeedingRes)msg;

        // The tip key is built from the error code, e.g. code 3 reads "Pet_FeedingRes_3".
        string strMessage = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("Pet_FeedingRes_" + result.m_nErrorType);

        if (result.m_nErrorType == 0)
        {
            // 判断是否为当前宠物
            if (null != m_PetInfo && m_PetInfo.m_nPetID == result.m_nFeedPetID)
            {
                // This compares the old level with the new one, so it must run before m_PetInfo is
                // replaced below. On a level-up the success tip is deferred to Update after the
                // effect ends.
                if (m_PetInfo.m_nPetLevel < result.m_NewPetInfo.m_nPetLevel)
                {
                    PlayLecelUpEffect();
                }
                else
                {
                    TipsBoxControl.ShowOKTipsBox(strMessage, null);
                }

                m_PetInfo = result.m_NewPetInfo;

                if (m_eCurFeedType == FeedType.Exp)
                {
                    m_LabelPetLevel.text = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("Pet_CurLevel", new string[] { string.Empty, m_PetInfo.m_nPetLevel.ToString() });
                }
                else if (m_eCurFeedType == FeedType.Endurance)
                {
                    m_LabelPetLevel.text = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("Pet_Endurance", new string[] { string.Empty, m_PetInfo.m_nPetCurEndurance.ToString() });
                }
            }
            // On any success the item list is refreshed and the choice cleared, because owned item
            // counts have changed even if another pet was fed.
            m_FeedingList.RefreshCurrent();
            RequestClearItem();
        }
        else
        {
            TipsBoxControl.ShowOKTipsBox(strMessage, null);
        }
    }

    /// <summary>
    /// 加载宠物
    /// </summary>
    /// <returns></returns>
    IEnumerator ShowPet()
    {
        LoadingControl.ShowLoading(true);
        // Tracks the overlay so HidePet can hide it if it stops this coroutine before the end.
        m_bLoadingShown = true;

        System.Collections.IEnumerator itor = null;
        if (null != m_PetModel)
        {
            m_PetModel.DestroyUIPetCamera(m_nPetCameraKey);
            // A key of 0 marks that no camera is held.
            m_nPetCameraKey = 0;
            Pet tempPet = m_PetModel;
            // Cleared before the destroy runs so that HidePet, if called while this yields, does
            // not try to destroy the same model again.
            m_PetModel = null;
			itor = tempPet.DestroyPet();
            while (itor.MoveNext())
            {
                yield return null;
            }
        }

        // 加载外形(玛卡)部分
        PrideLor.Client.Network.Pet.PlayerPet gtPP = PrideLor.Client.Network.Pet.PlayerPet.CopyFrom(m_PetInfo);
        // The model is built from a copy made by PlayerPet.CopyFrom and owned by the main player's
        // role ID.
        m_PetModel = Pet.CreatePetLogic(gtPP, NewPlayer.MainPlayer.RoleAttr.RoleID, false);
        itor = m_PetModel.CreatePetPhysics(true, false);
        while (itor.MoveNext())
        {
            yield return null;
        }

        // 严防这个对象因为别的动画的刷新跑到操作的范围中造成干扰
        {
            Vector3 tempPos = m_PetModel.transform.position;
            // The model is parked far along x so that it stays out of the region other scene views
            // and animations use; the UI camera below is what renders it in the window.
            tempPos.x = -10000f;
            m_PetModel.transform.position = tempPos;
        }

        // 使用宠物相机镜头
        m_nPetCameraKey = m_PetModel.CreateUIPetCamera(m_TransTopLeft.position, m_TransButtomRight.position, m_Camera, new CameraLevel(CameraLevel.Default), GameLayer.Pet);
        // Hands the model and camera key to the control that turns player drags into zoom and
        // rotation.
        m_PetScrutinizeControl.InitControl(m_PetModel, m_nPetCameraKey);

        LoadingControl.ShowLoading(false);
        m_bLoadingShown = false;
    }

    /// <summary>
    /// 銷毀寵物
    /// </summary>
    void HidePet()
    {
        if (null != m_PetModel)
        {
            // 销毁宠物相机
            m_PetModel.DestroyUIPetCamera(m_nPetCameraKey);
            m_nPetCameraKey = 0;

            // 销毁宠物
            Pet tempPet = m_PetModel;
            m_PetModel = null;

            // 停止所有的协程
            StopAllCoroutines();
            // Without this the overlay shown by an interrupted ShowPet would stay on screen.
            if (m_bLoadingShown)
            {
                LoadingControl.ShowLoading(false);
                m_bLoadingShown = false;
            }

			// The destroy runs on MainGame.maingame rather than on this component, so it is not
			// cut off by the StopAllCoroutines above or by this window's later coroutine stops.
			MainGame.maingame.StartCoroutine(tempPet.DestroyPet());
        }
    }

    /// <summary>
    /// 更改当前展示的宠物
    /// </summary>
    /// <param name="petInfo"></param>
    void RequestChangePet(PetBaseInfo petInfo)
    {
        m_PetInfo = petInfo;

        if (null != m_PetInfo)
        {
            m_GoChoosePetTips.SetActive(false);
            StopCoroutine("ShowPet");
            StartCoroutine("ShowPet");
            m_LabelPetName.text = m_PetInfo.m_strPetNickname;
            if (m_eCurFeedType == FeedType.Exp)
            {
                m_LabelPetLevel.text = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("Pet_CurLevel", new string[] { string.Empty, m_PetInfo.m_nPetLevel.ToString() });
                // A pet already at max level cannot be fed experience, so any chosen item is
                // dropped.
                if (m_PetInfo.m_nPetLevel >= m_PetInfo.m_nPetMaxLevel)
                {
                    RequestClearItem();
                }
            }
            else if (m_eCurFeedType == FeedType.Endurance)
            {
                m_LabelPetLevel.text = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("Pet_Endurance", new string[] { string.Empty, m_PetInfo.m_nPetCurEndurance.ToString() });
                // Likewise a pet at full endurance loses the chosen endurance item.
                if (m_PetInfo.m_nPetCurEndurance >= m_PetInfo.m_nPetMaxEndurance)
                {
                    RequestClearItem();
                }
            }
        }
        else
        {
            m_GoChoosePetTips.SetActive(true);
            // With no pet, the model is removed and the feed button cannot be enabled, since
            // RequestUseItem requires a pet.
            HidePet();
            m_LabelPetName.text = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("Pet_InfoList_ChoosePet");
            m_LabelPetLevel.text = string.Empty;
        }

        // A count of 0 (also the case right after RequestClearItem) shows only the pet's current
        // value; otherwise the same count is reapplied so the preview and the button state follow
        // the new pet, e.g. its attribute for experience items.
        if (m_nCurChooseItemCount == 0)
        {
            if (m_eCurFeedType == FeedType.Exp)
            {
                ShowExpIncreasement(0);
            }
            else if (m_eCurFeedType == FeedType.Endurance)
            {
                ShowEnduranceIncreasement(0);
            }
        }
        else
        {
            RequestUseItem(m_nCurChooseItemCount);
        }
    }

    /// <summary>
    /// 展示喂養道具清單
    /// </summary>
    /// <param name="itemList"></param>
    /// <returns></returns>
    IEnumerator ShowFeedingList(int page, int totle, List<uint> itemList)
    {
        // 面板没创建好的时候保证列表初始化
        while (!m_bListInit)
        {
            yield return null;
        }

        // Reads m_PetFeedUnit, so RequestSearch must have stored a unit first.
        System.Collections.IEnumerator itor = m_PetFeedUnit.InitFeedList(page, totle, itemList);

        while (itor.MoveNext())
        {
            yield return null;
        }

        // 刷新页数
        m_nCurPage = page + 1;
        int tempTotalCount = totle;
        int tempPageCount = m_PetFeedUnit.FeedingCount;
        // Ceiling division: 5 items with 2 per page gives 5 / 2 + 1 = 3 pages; 4 items give
        // exactly 2.
        int tempTotalPage = (tempTotalCount % tempPageCount == 0) ? (tempTotalCount / tempPageCount) : (tempTotalCount / tempPageCount + 1);
        // The stored total stays 0 for an empty list; only the label below is raised to 1, so an
        // empty list reads "1/1".
        m_nTotlePage = tempTotalPage;
        if(tempTotalPage == 0)
        {
            tempTotalPage ++;
        }
        m_LabelPage.text = (page + 1).ToString() + "/" + tempTotalPage.ToString();

        if (m_eCurFeedType == FeedType.Exp)
        {
            if (m_bHasItem)
            {
                m_LabelChooseItemTips.text = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("Pet_Feeding_ChooseExp");
            }
            else
            {
                m_LabelChooseItemTips.text = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("Pet_Feeding_NoExpItem");
            }
        }
        else if (m_eCurFeedType == FeedType.Endurance)
        {
            if (m_bHasItem)
            {
                m_LabelChooseItemTips.text = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("Pet_Feeding_ChooseEndurance");
            }
            else
            {
                m_LabelChooseItemTips.text = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("Pet_Feeding_NoEnduranceItem");
            }
        }
    }

    /// <summary>
    /// 展示喂养道具
    /// </summary>
    /// <returns></returns>
    IEnumerator ShowFeedingItem()
    {
        if (m_nCurChooseItemID != 0)
        {
            m_ItemChoosed.gameObject.SetActive(true);
            m_SpriteDefault.gameObject.SetActive(false);
            // The count is cast to ushort for display.
            IEnumerator itor = m_ItemChoosed.InitGlobItem(m_nCurChooseItemID, (ushort)m_nCurChooseItemCount, 0);
            while (itor.MoveNext())
            {
                yield return null;
            }
        }
        else
        {
            m_SpriteDefault.gameObject.SetActive(true);
            m_ItemChoosed.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 請求數字選擇
    /// </summary>
    /// <param name="itemID"></param>
    void RequestInputNum(uint itemID)
    {
        if (itemID != 0)
        {
            CItemInfo info = ItemDataMgr.GetByID(itemID);
            if (null != info)
            {
                uint ownToalCount = 0;
                if (null != NewPlayer.MainPlayer && null != NewPlayer.MainPlayer.RoleItem)
                {
                    ownToalCount = NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(itemID);
                }
                if (ownToalCount != 0)
                {
                    // The tip lists the owned total and the item name, e.g. owning 12 gives a
                    // maximum of 12 in the input.
                    string strTips = SystemTips.GetTipsContent("Pet_InputNum_ItemTips", new string[] { string.Empty, ownToalCount.ToString(), info.m_strName });
                    m_PetInputNumControl.gameObject.SetActive(true);
                    // RequestUseItem is given as the confirm callback, so the entered number flows
                    // back into the preview.
                    m_PetInputNumControl.InitInputNum(strTips, (int)ownToalCount, m_nCurChooseItemCount,
                        new Pet_InputNumControl.OnConfirmCallBack(RequestUseItem));
                    m_PetInputNumControl.SetDefaultNum(0);
                }
            }
        }
    }

    /// <summary>
    /// 展示按下確定按鈕後道具個數剪變
    /// </summary>
    /// <param name="count"></param>
    void RequestUseItem(int count)
    {
        if (m_nCurChooseItemID != 0)
        {
            m_LabelCurItemCount.text = "x" + count.ToString();
            m_nCurChooseItemCount = count;
            if (m_nCurChooseItemCount > 0 && m_PetInfo != null)
            {
                m_BtnFeeding.isEnabled = true;
            }
            else
            {
                m_BtnFeeding.isEnabled = false;
            }

            // 经验图标变动
            if (m_eCurFeedType == FeedType.Exp)
            {
                uint expIncrease = 0;
                int exp = 0;
                CItemInfo itemInfo = ItemDataMgr.GetByID(m_nCurChooseItemID);
                if (null != itemInfo)
                {
                    // Only the first entry of the item's gene map is used; the break after one
                    // pass ignores any other entries.
                    foreach (System.Collections.DictionaryEntry de in itemInfo.m_aGeneMap)
                    {
                        PrideLor.Client.Data.Item.GeneInfo gene = (PrideLor.Client.Data.Item.GeneInfo)(de.Value);
                        string param = gene.m_strParam;
                        byte attribute = 0;

                        // 如果为空格，说明是通用经验食物
                        if (!string.IsNullOrEmpty(param))
                        {
                            try
                            {
                                attribute = Convert.ToByte(param);
                            }
                            catch (FormatException e)
                            {
                                Debug.LogWarning("Pleas input number! " + e.ToString());
                            }
                            catch (Exception e)
                            {
                                Debug.LogWarning(e.ToString());
                            }
                        }

                        // 检查属性值，获取不同的经验值
                        if (null != m_PetInfo && m_PetInfo.m_nPetAttribute == attribute)
                        {
                            exp = gene.m_nParam2;
                        }
                        else
                        {
                            exp = gene.m_nParam1;
                        }
                        break;
                    }
                }
                // Gain per item times count, e.g. 50 per item for 4 items previews 200. An item
                // with no data or genes gives 0.
                expIncrease = (uint)(exp * count);

                ShowExpIncreasement(expIncrease);
            }
            else if (m_eCurFeedType == FeedType.Endurance)
            {
                ushort endurance = 0;
                int end = 0;

                CItemInfo itemInfo = ItemDataMgr.GetByID(m_nCurChooseItemID);
                if (null != itemInfo)
                {
                    foreach (System.Collections.DictionaryEntry de in itemInfo.m_aGeneMap)
                    {
                        PrideLor.Client.Data.Item.GeneInfo gene = (PrideLor.Client.Data.Item.GeneInfo)(de.Value);
                        // Endurance food uses the first gene's first parameter with no attribute
                        // check.
                        end = gene.m_nParam1;
                        break;
                    }
                }
                // The product is cast to ushort before the preview, e.g. 10 per item for 3 items
                // gives 30.
                endurance = (ushort)(end * count);

                ShowEnduranceIncreasement(endurance);
            }
        }
    }

    /// <summary>
    /// 清除當前選擇的道具
    /// </summary>
    void RequestClearItem()
    {
        if (m_eCurFeedType == FeedType.Exp)
        {
            m_LabelChooseItemTips.text = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("Pet_Feeding_ChooseExp");
        }
        else if (m_eCurFeedType == FeedType.Endurance)
        {
            m_LabelChooseItemTips.text = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("Pet_Feeding_ChooseEndurance");
        }

        m_SpriteDefault.gameObject.SetActive(true);
        m_ItemChoosed.gameObject.SetActive(false);
        m_nCurChooseItemID = 0;
        m_nCurChooseItemCount = 0;
        m_LabelCurItemCount.text = string.Empty;
        m_BtnFeeding.isEnabled = false;
        if (m_eCurFeedType == FeedType.Exp)
        {
            ShowExpIncreasement(0);
        }
        else if (m_eCurFeedType == FeedType.Endurance)
        {
            ShowEnduranceIncreasement(0);
        }
    }

    /// <summary>
    /// 预览经验增减
    /// </summary>
    /// <param name="exp"></param>
    void ShowExpIncreasement(uint exp)
    {
        if (null != m_PetInfo)
        {
            bool change = false;
            if (exp != 0)
            {
                change = true;
            }

            // E.g. current 300, gain 200 gives 500.
            uint expIncre = exp + m_PetInfo.m_nPetCurExp;

            uint maxNum = 0;
            // At max level the bar's maximum is set to the sum itself, so any nonzero sum fills
            // the bar completely.
            if (m_PetInfo.m_nPetLevel >= m_PetInfo.m_nPetMaxLevel)
            {
                maxNum = expIncre;
            }
            else
            {
                maxNum = m_PetInfo.m_nPetMaxExpCurLevel;
            }

            float curLength = 0f;
            if (expIncre == 0)
            {
                m_SpriteBar.gameObject.SetActive(false);
            }
            else
            {
                if (expIncre >= maxNum)
                {
                    expIncre = maxNum;
                }
                if (maxNum != 0)
                {
                    // With 500 out of a maximum of 1000 and m_nMaxBarLength 400, the bar is scaled
                    // to 200 wide; the height is always 16.
                    curLength = (float)expIncre / maxNum * m_nMaxBarLength;
                    m_SpriteBar.gameObject.SetActive(true);
                    m_SpriteBar.transform.localScale = new Vector3(curLength, 16f, 1f);
                }
                else
                {
                    m_SpriteBar.gameObject.SetActive(false);
                    Debug.LogError("Max Exp can not be 0");
                }
            }

            // 文本
            if (m_PetInfo.m_nPetLevel >= m_PetInfo.m_nPetMaxLevel)
            {
                expIncre = m_PetInfo.m_nPetMaxExpCurLevel;
            }
            else
            {
                expIncre = exp + m_PetInfo.m_nPetCurExp;
            }
            // A nonzero gain switches to the "Eat" tip wording, so a preview is told apart from
            // the plain current value.
            if (change)
            {
                m_LabelBar.text = SystemTips.GetTipsContent("Pet_FeedingExp_Eat",
                new string[] { string.Empty, expIncre.ToString(), m_PetInfo.m_nPetMaxExpCurLevel.ToString() });
            }
            else
            {
                m_LabelBar.text = SystemTips.GetTipsContent("Pet_FeedingExp",
                new string[] { string.Empty, expIncre.ToString(), m_PetInfo.m_nPetMaxExpCurLevel.ToString() });
            }
        }
        else
        {
            m_SpriteBar.gameObject.SetActive(false);
            m_LabelBar.text = string.Empty;
        }
    }

    /// <summary>
    /// 预览耐力增减
    /// </summary>
    /// <param name="endurance"></param>
    void ShowEnduranceIncreasement(ushort endurance)
    {
        if (null != m_PetInfo)
        {
            bool change = false;
            if (endurance != 0)
            {
                change = true;
            }

            // The sum is cast to ushort, e.g. current 40 plus 30 gives 70.
            ushort enduranceIncre = (ushort)(endurance + m_PetInfo.m_nPetCurEndurance);

            ushort maxNum = m_PetInfo.m_nPetMaxEndurance;

            float curLength = 0f;
            if (enduranceIncre == 0)
            {
                m_SpriteBar.gameObject.SetActive(false);
            }
            else
            {
                if (enduranceIncre >= maxNum)
                {
                    enduranceIncre = maxNum;
                }
                if(maxNum !=0)
                {
                    // 70 out of 100 with m_nMaxBarLength 400 gives a bar 280 wide.
                    curLength = (float)enduranceIncre / maxNum * m_nMaxBarLength;
                    m_SpriteBar.gameObject.SetActive(true);
                    m_SpriteBar.transform.localScale = new Vector3(curLength, 16f, 1f);
                }
                else
                {
                    m_SpriteBar.gameObject.SetActive(false);
                    Debug.LogError("Max Endurance can not be 0");
                }
            }

            // 文本
            ushort enduranceNow = m_PetInfo.m_nPetCurEndurance;
            if (change)
            {
                // With a gain the tip shows both the current and the previewed values over the
                // maximum, e.g. 40/100 and 70/100; without one the plain "40/100" is shown.
                m_LabelBar.text = SystemTips.GetTipsContent("Pet_FeedingEndurance",
                    new string[] { string.Empty, enduranceNow.ToString(), maxNum.ToString(), enduranceIncre.ToString(), maxNum.ToString() });
            }
            else
            {
                m_LabelBar.text = enduranceNow.ToString() + "/" + maxNum.ToString();
            }
        }
        else
        {
            m_SpriteBar.gameObject.SetActive(false);
            m_LabelBar.text = string.Empty;
        }
    }

    /// <summary>
    /// 經驗飼養
    /// </summary>
    /// <param name="ischeck"></param>
    void OnCheckExp(bool ischeck)
    {
        if (ischeck)
        {
            m_eCurFeedType = FeedType.Exp;
            RequestClearItem();
            if (m_PetInfo != null)
            {
                m_LabelPetLevel.text = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("Pet_CurLevel", new string[] { string.Empty, m_PetInfo.m_nPetLevel.ToString() });
            }
            else
            {
                m_LabelPetLevel.text = string.Empty;
            }
            // Always 2 pages for ReinitList in the shown code.
            m_nPageCount = 2;
            m_FeedingList.ReinitList(m_nPageCount);
            // Lets any ShowFeedingList waiting on this flag go on.
            m_bListInit = true;
        }
    }

    /// <summary>
    /// 耐力飼養
    /// </summary>
    /// <param name="ischeck"></param>
    void OnCheckEndurance(bool ischeck)
    {
        if (ischeck)
        {
            m_eCurFeedType = FeedType.Endurance;
            RequestClearItem();
            if (m_PetInfo != null)
            {
                m_LabelPetLevel.text = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("Pet_Endurance", new string[] { string.Empty, m_PetInfo.m_nPetCurEndurance.ToString() });
            }
            else
            {
                m_LabelPetLevel.text = string.Empty;
            }
            m_nPageCount = 2;
            m_FeedingList.ReinitList(m_nPageCount);
            m_bListInit = true;
        }
    }

    /// <summary>
    /// 关闭窗口
    /// </summary>
    void OnClickCloseBtn()
    {
        UIMgr.HideUI(UIID);
        if (null != CSceneBehaviour.Current)
        {
            PetScene petScene = CSceneBehaviour.Current.gameObject.GetComponent<PetScene>();
            if (null != petScene)
            {
                petScene.CloseUIWnd(UIID);
            }
        }
    }

    /// <summary>
    /// 打开宠物切换展示窗口
    /// </summary>
    void OnClickChoosePetBtn()
    {
        m_PetListControl.gameObject.SetActive(true);
        uint curPetID = 0;
        if (null != m_PetInfo)
        {
            curPetID = m_PetInfo.m_nPetID;
        }
        m_PetListControl.InitPetInfoList(new Pet_PetInfoListControl.OnConfirmCallBack(RequestChangePet), curPetID);
    }

    /// <summary>
    /// 打开選擇道具后点击显示数字输入框
    /// </summary>
    void OnClickChoosedItem()
    {
        if (m_nCurChooseItemID != 0)
        {
            RequestInputNum(m_nCurChooseItemID);
        }
    }

    /// <summary>
    /// 喂食道具显示到上一页
    /// </summary>
    void OnClickLeftBtn()
    {
        if (m_nCurPage != 1 && null != m_PetFeedUnit)
        {
            m_TweenPos = TweenPosition.Begin(m_PetFeedUnit.gameObject, 0.2f, new Vector3(200f, 0f, 0f));
            m_TweenPos.onFinished = ShowPreviousPage;
        }
    }

    /// <summary>
    /// 喂食道具显示到下一页
    /// </summary>
    void OnClickRightBtn()
    {
        if (m_nCurPage != m_nTotlePage && null != m_PetFeedUnit)
        {
            m_TweenPos = TweenPosition.Begin(m_PetFeedUnit.gameObject, 0.2f, new Vector3(-200f, 0f, 0f));
            m_TweenPos.onFinished = ShowNextPage;
        }
    }

    /// <summary>
    /// 喂食
    /// </summary>
    void OnClickFeedingBtn()
    {
        if (null != m_PetInfo)
        {
            // 发送喂食协议
            GameMsg_C2S_RequestFeeding SCREQ = new GameMsg_C2S_RequestFeeding();
            SCREQ.m_nFeedPetID = m_PetInfo.m_nPetID;
            SCREQ.m_nFeedItemID = m_nCurChooseItemID;
            SCREQ.m_nFeedItemCount = m_nCurChooseItemCount;

            MainLogic.SendMsg(SCREQ);
        }
    }

    /// <summary>
    /// Tween finish handler from OnClickLeftBtn; moves the grid back one page and releases its
    /// press state.
    /// </summary>
    void ShowPreviousPage(UITweener tween)
    {
        m_OverlappedGrid.DragPrevious();
        m_OverlappedGrid.Press(false);
    }

    /// <summary>
    /// Tween finish handler from OnClickRightBtn; moves the grid forward one page and releases its
    /// press state.
    /// </summary>
    void ShowNextPage(UITweener tween)
    {
        m_OverlappedGrid.DragNext();
        m_OverlappedGrid.Press(false);
    }

    /// <summary>
    /// 初始化升级特效
    /// </summary>
    void InitLevelUpEffect()
    {
        if (null != m_GoPetLevelUpEffect)
        {
            float fEffectDuration = 0f;
            ParticleSystem[] arParticles = m_GoPetLevelUpEffect.GetComponentsInChildren<ParticleSystem>();
            // Keeps the longest particle duration, also compared with the value already held from
            // earlier calls; e.g. children of 1.5 and 2.0 seconds give 2.0.
            for (int i = 0; i < arParticles.Length; i++)
            {
                fEffectDuration = arParticles[i].duration;
                m_nEffectDuration = Mathf.Max(m_nEffectDuration, fEffectDuration);
            }

            m_GoPetLevelUpEffect.SetActive(false);
        }

        if (null != m_GoEffectBlocking)
        {
            m_GoEffectBlocking.SetActive(false);
        }
    }

    /// <summary>
    /// 播放升级特效
    /// </summary>
    void PlayLecelUpEffect()
    {
        if (null != m_GoPetLevelUpEffect)
        {
            m_GoPetLevelUpEffect.SetActive(true);
        }

        if (null != m_GoEffectBlocking)
        {
            m_GoEffectBlocking.SetActive(true);
        }

        m_bPlayLevUpEffect = true;
        m_nEffectPassTime = 0f;
    }
}

/*
 * Runs the pet upgrade window. It shows the chosen pet's model through a UI camera, asks the
 * server for that pet's upgrade conditions (an item, an optional magic item, money and a base
 * success rate), and compares them with what the player holds. Choosing a pet or opening the
 * window leads to RequestUpgradeCondition, and OnGetUpgradeCondition stores the reply in shared
 * fields that every Show* method reads. The upgrade button passes through OnClickUpgradeBtn,
 * DoubleCheckNeedUpgrade, CheckMoney and DoUpgrade. On a successful reply, PlayUpgradeEffect
 * starts a timer counted in Update, and FinishImproveEffect then redraws the conditions and
 * rebuilds the model through RefreshUpgradeInfo.
 */
using UnityEngine;
using System.Collections;
using PrideLor.Client.Data;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Data.Pet;
using PrideLor.Client.Network.Pet;
using PrideLor.Client.Network;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Common;
using PrideLor.Client.Network.SystemSetting;

/// <summary>
/// 宠物提升窗口.
/// </summary>
public class Pet_UpgradeWnd : UIWnd
{
    /// <summary>
    /// 宠物列表窗口.
    /// </summary>
    [SerializeField]
    private Pet_PetInfoListControl m_PetListControl = null;

    /// <summary>
    /// 数字输入窗口.
    /// </summary>
    [SerializeField]
    private Pet_InputNumControl m_PetInputNumControl = null;

    /// <summary>
    /// 宠物提示盒子.
    /// </summary>
    [SerializeField]
    private Pet_TipsWithIcon m_PetTipBox = null;

    /// <summary>
    /// 提升道具.
    /// </summary>
    [SerializeField]
    private GlobUI_GoodsItem m_ItemIcon = null;

    /// <summary>
    /// 提升法宝.
    /// </summary>
    [SerializeField]
    private GlobUI_GoodsItem m_MagicIcon = null;

    /// <summary>
    /// 道具资源长度.
    /// </summary>
    [SerializeField]
    private float m_nMaxItemBarLength;

    /// <summary>
    /// 法宝资源长度.
    /// </summary>
    [SerializeField]
    private float m_nMaxMagicBarLength;

    /// <summary>
    /// 道具资源.
    /// </summary>
    [SerializeField]
    private UISprite m_SpriteItemCountBar = null;

    /// <summary>
    /// 法宝资源.
    /// </summary>
    [SerializeField]
    private UISprite m_SpriteMagicCountBar = null;

    /// <summary>
    /// 金钱按键.
    /// </summary>
    [SerializeField]
    private UISprite m_SpriteMoneySign = null;

    /// <summary>
    /// 道具名称.
    /// </summary>
    [SerializeField]
    private UILabel m_LabelItemName = null;

    /// <summary>
    /// 法宝名称.
    /// </summary>
    [SerializeField]
    private UILabel m_LabelMagicName = null;

    /// <summary>
    /// 道具数量.
    /// </summary>
    [SerializeField]
    private UILabel m_LabelItemCount = null;

    /// <summary>
    /// 法宝数量.
    /// </summary>
    [SerializeField]
    private UILabel m_LabelMagicCount = null;

    /// <summary>
    /// 提升所需金钱.
    /// </summary>
    [SerializeField]
    private UILabel m_LabelMoneyCount = null;

    /// <summary>
    /// 宠物名称.
    /// </summary>
    [SerializeField]
    private UILabel m_LabelPetName = null;

    /// <summary>
    /// 品质已满.
    /// </summary>
    [SerializeField]
    private UILabel m_LabelTopUpgrade = null;

    /// <summary>
    /// 提升成功率提示.
    /// </summary>
    [SerializeField]
    private UILabel m_LabelSucRate = null;

    /// <summary>
    /// 提升按钮.
    /// </summary>
    [SerializeField]
    private UIImageButton m_BtnUpgrade = null;

    /// <summary>
    /// 提升tips按钮
    /// </summary>
    [SerializeField]
    private UIImageButton m_BtnTips = null;

    /// <summary>
    /// 状态机.
    /// </summary>
    [SerializeField]
    private PlayMakerFSM m_FsmTips = null;

    /// <summary>
    /// 令牌提升物品格子.
    /// </summary>
    [SerializeField]
    private GameObject m_GoItemCondition = null;

    /// <summary>
    /// 法宝提升物品格子.
    /// </summary>
    [SerializeField]
    private GameObject m_GoMagicCondition = null;

    /// <summary>
    /// 提升金钱格子.
    /// </summary>
    [SerializeField]
    private GameObject m_GoMoneyCondition = null;

    /// <summary>
    /// 提醒玩家选择宠物.
    /// </summary>
    [SerializeField]
    private GameObject m_GoChoosePetTips = null;

    /// <summary>
    /// 触摸屏蔽框体.
    /// </summary>
    [SerializeField]
    private GameObject m_GoEffectBlocking = null;

    /// <summary>
    /// 宠物提升特效.
    /// </summary>
    [SerializeField]
    private ParticleSystem m_PsPetUpgradeEffect = null;

    /// <summary>
    /// 宠物显示截屏左上角.
    /// </summary>
    [SerializeField]
    private Transform m_TransTopLeft = null;

    /// <summary>
    /// 宠物显示截屏右下角.
    /// </summary>
    [SerializeField]
    private Transform m_TransButtomRight = null;

    /// <summary>
    /// 宠物显示截屏摄像机.
    /// </summary>
    [SerializeField]
    private Camera m_Camera = null;

    /// <summary>
    /// 宠物缩放控件.
    /// </summary>
    [SerializeField]
    private PetScrutinizeControl m_PetScrutinizeControl = null;

    /// <summary>
    /// 摄像机序号--用于销毁摄像机.
    /// </summary>
    private int m_nPetCameraKey = 0;

    /// <summary>
    /// 宠物模型.
    /// </summary>
    private Pet m_PetModel = null;

    /// <summary>
    /// ShowPet or RefreshPet has shown the loading overlay and not yet hidden it.
    /// </summary>
    private bool m_bLoadingShown = false;

    /// <summary>
    /// 宠物信息.
    /// </summary>
    private PetBaseInfo m_PetInfo = null;

    /// <summary>
    /// 提升需要钱类型.
    /// </summary>
    private byte m_nMoneyType = 0;

    /// <summary>
    /// 提升所需金钱数量.
    /// </summary>
    private uint m_nMoneyCount = 0;

    /// <summary>
    /// 提升道具ID.
    /// </summary>
    private uint m_nItemID = 0;

    /// <summary>
    /// 提升道具数量.
    /// </summary>
    private int  m_nItemCount = 0;

    /// <summary>
    /// 提升法宝ID.
    /// </summary>
    private uint m_nMagicID = 0;

    /// <summary>
    /// 提升法宝数量
    /// </summary>
    private int  m_nMagicCount = 0;

    /// <summary>
    /// 基础提升成功率.
    /// </summary>
    private int  m_nBasicSucRate = 0;

    /// <summary>
    /// 每使用一个法宝增加的成功率.
    /// </summary>
    private int m_nExtraSucRate = 0;

    /// <summary>
    /// 当前使用的法宝.
    /// </summary>
    private int m_nCurMagicUsed = 0;

    /// <summary>
    /// 道具是否足够.
    /// </summary>
    private bool m_bItemEnough = false;

    /// <summary>
    /// 是否播放提升特效.
    /// </summary>
    private bool m_bPlayUpgradeEffect = false;

    /// <summary>
    /// 提升特效经过时间.
    /// </summary>
    private float m_nEffectPassTime = 0.0f;

    /// <summary>
    /// 提升特效持续时间.
    /// </summary>
    private float m_nEffectDuration = 6.0f;

    /// <summary>
    /// 是否显示tips
    /// </summary>
    private bool m_bIsShowTips = false;

    /// <summary>
    /// 显示界面是的响应事件
    /// </summary>
	public override void OnShowWnd(WndData wndData)
    {
        // Hides the effect and the touch blocker on every show, and recomputes the effect duration
        // from its particle systems and animations.
        InitUpgradeEffect();

        // Clears the sub-panels (pet list, number input, success tips) so nothing from an earlier
        // session stays visible when the window reopens.
        m_PetListControl.gameObject.SetActive(false);
        m_PetInputNumControl.gameObject.SetActive(false);
        m_PetTipBox.gameObject.SetActive(false);

        // The window starts on the pet the player is carrying; when there is none, it goes to the
        // "choose a pet" state instead.
        m_PetInfo = PetData.m_PetInfoCurrentCarry;
        if (m_PetInfo != null)
        {
            m_GoChoosePetTips.SetActive(false);
            // Stopping by name before starting keeps a single ShowPet running. Unity's string
            // overload of StopCoroutine only stops coroutines that were started with the string
            // overload.
            StopCoroutine("ShowPet");
            StartCoroutine("ShowPet");
            m_LabelPetName.text = m_PetInfo.m_strPetNickname;
            // The reply comes back to OnGetUpgradeCondition, which Start registered, and it fills
            // the condition fields.
            RequestUpgradeCondition(m_PetInfo.m_nPetID);
            
        }
        else
        {
            m_GoChoosePetTips.SetActive(true);
            m_LabelPetName.text = SystemTips.GetTipsContent("Pet_InfoList_ChoosePet");
            // Zeroing every condition field makes each Show* call below take its empty branch: the
            // item, magic and money panels hide and the upgrade button is disabled. Because
            // m_PetInfo is null, the rate label is cleared and the top-quality label is hidden.
            m_nItemID = 0;
            m_nItemCount = 0;
            m_nMagicID = 0;
            m_nMagicCount = 0;
            m_nMoneyType = 0;
            m_nMoneyCount = 0;
            m_nBasicSucRate = 0;
            m_nExtraSucRate = 0;
            m_nCurMagicUsed = 0;
            m_bItemEnough = false;
            ShowItemCondition();
            ShowMagicCondition();
            ShowMoneyCondition();
            ShowUpgradeBtn();
            ShowSucRateTips();
            ShowTopQualityTips();

            // ShowUpgradeItem is not run in this branch, so the names and icons are cleared here
            // directly.
            m_LabelItemName.text = string.Empty;
            m_LabelMagicName.text = string.Empty;
            m_ItemIcon.gameObject.SetActive(false);
            m_MagicIcon.gameObject.SetActive(false);
        }
        
		base.OnShowWnd(wndData);
	}

    /// <summary>
    /// 隐藏窗口的响应函数.
    /// </summary>
    public override void OnHideWnd()
    {
        // HidePet also stops every coroutine of this window, so a model that is still loading is
        // abandoned when the window hides.
        HidePet();

        base.OnHideWnd();
    }

    /// <summary>
    /// 初始化.
    /// </summary>
    private void Start()
    {
        // The handlers are registered once in Start, not in OnShowWnd, so reopening the window
        // does not add them again.
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_RequestUpgradeConditionRes, OnGetUpgradeCondition);
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_RequestUpgradeRes, OnGetUpgradeRes);
        // The handler uses onPress rather than a click, so both the press and the release arrive;
        // the tips show only while the button is held.
        UIEventListener.Get(m_BtnTips.gameObject).onPress += OnPressTipsBtn;
    }

    /// <summary>
    /// 更新.
    /// </summary>
    private void Update()
    {
        // This is the effect timer. Time.deltaTime builds up until it reaches m_nEffectDuration
        // (at least 6 s, or longer if InitUpgradeEffect found a longer part), and then
        // FinishImproveEffect ends the effect.
        if (m_bPlayUpgradeEffect == true)
        {
            m_nEffectPassTime += Time.deltaTime;
            if(m_nEffectPassTime >= m_nEffectDuration)
            {
                FinishImproveEffect();
            }
        }
    }

    /// <summary>
    /// 收到提升条件信息.
    /// </summary>
    /// <param name="msg"></param>
    private void OnGetUpgradeCondition(GameMsgBase msg)
    {
        // The cast relies on this handler being registered only for the condition reply type.
        GameMsg_S2C_RequestUpgradeConditionRes Res = msg as GameMsg_S2C_RequestUpgradeConditionRes;

        m_nItemID = Res.m_nUpgradeItemID;
        m_nItemCount = Res.m_nUpgradeItemCount;
        m_nMagicID = Res.m_nUpgradeMagicID;
        m_nMagicCount = Res.m_nUpgradeMagicCount;
        m_nMoneyType = Res.m_nUpgradeMoneyType;
        m_nMoneyCount = Res.m_nUpgradeMoneyCount;
        m_nBasicSucRate = Res.m_nUpgradeSucRate;
        // The magic count chosen for the previous condition is dropped, because the new reply can
        // name a different magic item or limit. m_bItemEnough stays false until ShowItemCondition
        // recomputes it.
        m_nCurMagicUsed = 0;
        m_bItemEnough = false;
        // Order matters. ShowItemCondition sets m_bItemEnough, which ShowUpgradeBtn reads.
        // ShowMagicCondition can zero m_nCurMagicUsed, which ShowSucRateTips uses.
        ShowItemCondition();
        ShowMagicCondition();
        ShowMoneyCondition();
        ShowUpgradeBtn();
        ShowSucRateTips();
        ShowTopQualityTips();
        // Restarts the icon loading so an older load cannot finish after the new IDs are set.
        StopCoroutine("ShowUpgradeItem");
        StartCoroutine("ShowUpgradeItem");
    }

    /// <summary>
    /// 收到宠物提升信息.
    /// </summary>
    /// <param name="msg"></param>
    private void OnGetUpgradeRes(GameMsgBase msg)
    {
        GameMsg_S2C_RequestUpgradeRes Res = msg as GameMsg_S2C_RequestUpgradeRes;
        string tipsContent = string.Empty;
        // Success needs both an OK error type and a reply about the pet shown now. A reply for a
        // pet the player has since switched away from falls to the else branch and shows the tip
        // for its error type.
        if (Res.m_nErrorType == (byte)eRequestUpgradeResErrorType.OK &&
            m_PetInfo != null && m_PetInfo.m_nPetID == Res.m_nUpgradePetID)
        {
            // On success the fields are updated but the widgets are not redrawn.
            // FinishImproveEffect redraws them once the effect ends, and the touch blocker covers
            // the window until then.
            PlayUpgradeEffect();

            // The new pet info replaces the old one, and RefreshPet later uses it to rebuild the
            // model with the upgraded attributes.
            m_PetInfo = Res.m_NewPetInfo;
            m_nItemID = Res.m_nUpgradeItemID;
            m_nItemCount = Res.m_nUpgradeItemCount;
            m_nMagicID = Res.m_nUpgradeMagicID;
            m_nMagicCount = Res.m_nUpgradeMagicCount;
            m_nMoneyType = Res.m_nUpgradeMoneyType;
            m_nMoneyCount = Res.m_nUpgradeMoneyCount;
            m_nBasicSucRate = Res.m_nUpgradeSucRate;
            m_nCurMagicUsed = 0;
            m_bItemEnough = false;
        }
        else
        {
            // On failure the stored conditions are unchanged, but the item count and money colour
            // are redrawn from the player's current inventory and balance.
            ShowItemCondition();
            ShowMagicCondition();
            ShowMoneyCondition();
            ShowUpgradeBtn();
            ShowSucRateTips();
            ShowTopQualityTips();
            // The tip key is the prefix plus the numeric error type; an error type of 3, for
            // example, reads "Pet_UpgradeRes_3".
            tipsContent = SystemTips.GetTipsContent("Pet_UpgradeRes_" + Res.m_nErrorType.ToString());
            TipsBoxControl.ShowOKTipsBox(tipsContent, null); 
        }
    }

    /// <summary>
    /// 请求提升条件.
    /// </summary>
    /// <param name="petID"></param>
    private void RequestUpgradeCondition(uint petID)
    {
        // Only the pet ID is sent; all condition values come from the server reply.
        GameMsg_C2S_RequestUpgradeCondition condition = new GameMsg_C2S_RequestUpgradeCondition();
        condition.m_nUpgradePetID = petID;
        MainLogic.SendMsg(condition);

        MsgWaitControl.StartWaiting(GameMsgType.MSG_S2C_RequestUpgradeConditionRes);
    }

    /// <summary>
    /// 更换宠物.
    /// </summary>
    /// <param name="petInfo"></param>
    private void RequestChangePet(PetBaseInfo petInfo)
    {
        // The pet list calls this method with the pet the player picked, or with null.
        m_PetInfo = petInfo;
        if (m_PetInfo != null)
        {
            m_GoChoosePetTips.SetActive(false);
            StopCoroutine("ShowPet");
            StartCoroutine("ShowPet");
            m_LabelPetName.text = m_PetInfo.m_strPetNickname;
            RequestUpgradeCondition(m_PetInfo.m_nPetID);
        }
        else
        {
            m_GoChoosePetTips.SetActive(true);
            // Unlike the null branch of OnShowWnd, a model may already be shown here, so it is
            // removed before the prompt appears.
            HidePet();
            m_LabelPetName.text = SystemTips.GetTipsContent("Pet_InfoList_ChoosePet");
        }
    }

    /// <summary>
    /// 刷新提升信息.
    /// </summary>
    /// <returns></returns>
    private IEnumerator RefreshUpgradeInfo()
    {
        // Each nested coroutine is driven by calling MoveNext by hand, yielding one frame per
        // step. Any yield instruction inside it therefore becomes a single-frame wait, and the
        // steps run in strict order: icons first, then the model.
        IEnumerator itor = null;

        itor = ShowUpgradeItem();
        while (itor.MoveNext())
        {
            yield return null;
        }

        itor = RefreshPet();
        while (itor.MoveNext())
        {
            yield return null;
        }

        // The success tip appears only after the model has been rebuilt, and it uses the new
        // m_PetInfo stored by OnGetUpgradeRes.
        m_PetTipBox.gameObject.SetActive(true);
        string tempTips = SystemTips.GetTipsContent("Pet_UpgradeRes_Suc");
        m_PetTipBox.InitTipsWithIcon(m_PetInfo, tempTips);
    }

    /// <summary>
    /// 显示提升法宝和道具.
    /// </summary>
    /// <returns></returns>
    private IEnumerator ShowUpgradeItem()
    {
        // Loads the item icon and then the magic icon one after the other. Each part is skipped,
        // and its icon hidden, when its ID is 0.
        IEnumerator itor = null;

        //item
        if(m_nItemID != 0)
        {
            m_ItemIcon.gameObject.SetActive(true);
            itor = m_ItemIcon.InitGlobItem(m_nItemID);
            while (itor.MoveNext())
            {
                yield return null;
            }
        }
        else
        {
            // The name label is cleared only when there is no item; the non-zero branch does not
            // write the name here.
            m_LabelItemName.text = string.Empty;
            m_ItemIcon.gameObject.SetActive(false);
        }

        //magic
        if (m_nMagicID != 0)
        {
            m_MagicIcon.gameObject.SetActive(true);
            // The magic icon is loaded the same way as the item icon, with an extra argument of 0.
            itor = m_MagicIcon.InitGlobItem(m_nMagicID, 0);
            while (itor.MoveNext())
            {
                yield return null;
            }
        }
        else
        {
            m_LabelMagicName.text = string.Empty;
            m_MagicIcon.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 显示宠物.
    /// </summary>
    /// <returns></returns>
    private IEnumerator ShowPet()
    {
        LoadingControl.ShowLoading(true);
        // The flag records that this coroutine turned the overlay on. If HidePet stops the
        // coroutine before it ends, HidePet can still turn the overlay off.
        m_bLoadingShown = true;

        IEnumerator itor = null;

        // The old model and its camera are released first. m_PetModel is cleared before waiting on
        // DestroyPet, so a HidePet during the wait cannot destroy the same model twice.
        if (m_PetModel != null)
        {
            m_PetModel.DestroyUIPetCamera(m_nPetCameraKey);
            m_nPetCameraKey = 0;
            Pet tempPet = m_PetModel;
            m_PetModel = null;
            itor = tempPet.DestroyPet();
            while (itor.MoveNext())
            {
                yield return null;
            }
        }

        // The model is built from a PlayerPet copied from the current m_PetInfo and owned by the
        // main player's role ID.
        PlayerPet petInfo = PlayerPet.CopyFrom(m_PetInfo);

        m_PetModel = Pet.CreatePetLogic(petInfo, NewPlayer.MainPlayer.RoleAttr.RoleID);
        itor = m_PetModel.CreatePetPhysics();
        while (itor.MoveNext())
        {
            yield return null;
        }

        Vector3 tempPos = m_PetModel.transform.position;
        // Moves the model to x = -10000, away from the visible scene. Only the UI camera created
        // next renders it, inside the rectangle between the two corner transforms.
        tempPos.x = -10000.0f;
        m_PetModel.transform.position = tempPos;
        // The returned key is the only way to destroy this camera later, in ShowPet and HidePet.
        m_nPetCameraKey = m_PetModel.CreateUIPetCamera(m_TransTopLeft.position, m_TransButtomRight.position, m_Camera,
            new CameraLevel(CameraLevel.Default), GameLayer.Pet);
        m_PetScrutinizeControl.InitControl(m_PetModel, m_nPetCameraKey);

        LoadingControl.ShowLoading(false);
        m_bLoadingShown = false;
    }

    /// <summary>
    /// 重建宠物.
    /// </summary>
    /// <returns></returns>
    private IEnumerator RefreshPet()
    {
        LoadingControl.ShowLoading(true);
        m_bLoadingShown = true;
        IEnumerator itor = null;

        // When a model with attributes already exists, it is reused: the new attributes are
        // written into it and its physics rebuilt, while its position, camera and camera key stay
        // the same.
        if (m_PetModel != null && m_PetModel.PetAttr != null)
        {
            PlayerPet tempPet = PlayerPet.CopyFrom(m_PetInfo);
            m_PetModel.PetAttr.SerializePetAttr(tempPet, 0);

            itor = m_PetModel.CreatePetPhysics();
            while (itor.MoveNext())
            {
                yield return null;
            }
        }
        else
        {
            // Without a usable model this branch does the same full creation as ShowPet, including
            // the offset position and a new UI camera.
            PlayerPet petInfo = PlayerPet.CopyFrom(m_PetInfo);

            m_PetModel = Pet.CreatePetLogic(petInfo, NewPlayer.MainPlayer.RoleAttr.RoleID);
            itor = m_PetModel.CreatePetPhysics();
            while (itor.MoveNext())
            {
                yield return null;
            }

            Vector3 tempPos = m_PetModel.transform.position;
            tempPos.x = -10000.0f;
            m_PetModel.transform.position = tempPos;
            m_nPetCameraKey = m_PetModel.CreateUIPetCamera(m_TransTopLeft.position, m_TransButtomRight.position, m_Camera, new CameraLevel(CameraLevel.Default), GameLayer.Pet);
            m_PetScrutinizeControl.InitControl(m_PetModel, m_nPetCameraKey);
        }

        LoadingControl.ShowLoading(false);
        m_bLoadingShown = false;
    }

    /// <summary>
    /// 移除宠物.
    /// </summary>
    private void HidePet()
    {
        if (m_PetModel != null)
        {
            // The camera is destroyed while the key is still valid, then the key is reset to 0 and
            // the field is cleared before destruction starts.
            m_PetModel.DestroyUIPetCamera(m_nPetCameraKey);
            m_nPetCameraKey = 0;
            Pet tempPet = m_PetModel;
            m_PetModel = null;
            // Cancels ShowPet, RefreshPet, RefreshUpgradeInfo and ShowUpgradeItem if any is still
            // running.
            StopAllCoroutines();
            // Hides only the overlay that a stopped ShowPet or RefreshPet had shown.
            if (m_bLoadingShown)
            {
                LoadingControl.ShowLoading(false);
                m_bLoadingShown = false;
            }
            // Destruction runs on the main game object's coroutine runner, so it is not cut off by
            // the StopAllCoroutines above or by this window being hidden.
            MainGame.maingame.StartCoroutine(tempPet.DestroyPet());
        }
    }

    /// <summary>
    /// 请求使用法宝.
    /// </summary>
    /// <param name="count"></param>
    private void RequestUseItem(int count)
    {
        // This is the callback of the number input. The requested count is clamped first to the
        // magic items the player holds, then to the maximum the condition allows. For example,
        // holding 3 with a limit of 5 turns an input of 7 into 3. When the player holds none, the
        // input is ignored and m_nCurMagicUsed keeps its value.
        uint totalCount = 0;
        if(NewPlayer.MainPlayer != null && NewPlayer.MainPlayer.RoleItem != null)
        {
            totalCount = NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(m_nMagicID);
        }
        
        if(totalCount != 0)
        {
            if(count > totalCount)
            {
                count = (int)totalCount;
            }

            if (count > m_nMagicCount)
            {
                count = m_nMagicCount;
            }

            // The chosen count drives both the magic bar and the success rate, and DoUpgrade sends
            // it.
            m_nCurMagicUsed = count;
            ShowMagicCondition();

            //提升成功率
            ShowSucRateTips();
        }
    }

    /// <summary>
    /// 显示物品提升条件.
    /// </summary>
    private void ShowItemCondition()
    {
        // The bar width is min(held, required) / required × m_nMaxItemBarLength. Holding 2 of 4
        // with a length of 200 gives 100; holding 6 is capped at 4 and gives 200. The label still
        // shows the real held count, 6.
        if(m_nItemID != 0)
        {
            m_GoItemCondition.SetActive(true);
            uint totolCount = 0;
            if (NewPlayer.MainPlayer != null && NewPlayer.MainPlayer.RoleItem != null)
            {
                totolCount = NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(m_nItemID);
            }

            float temp = 0;

            // Holding none always counts as not enough and hides the bar.
            if (totolCount == 0)
            {
                m_bItemEnough = false;
                m_SpriteItemCountBar.gameObject.SetActive(false);
            }
            else
            {
                float itemCount = totolCount;
                if (itemCount >= m_nItemCount)
                {
                    m_bItemEnough = true; 
                    itemCount = m_nItemCount;
                }
                else
                {
                    m_bItemEnough = false;
                }

                // A required count of 0 would divide by zero, so the bar is hidden and an error is
                // logged. m_bItemEnough stays true in that case, because any held amount is at
                // least 0.
                if (m_nItemCount != 0)
                {
                    temp = itemCount / m_nItemCount * m_nMaxItemBarLength;
                    m_SpriteItemCountBar.gameObject.SetActive(true);
                    // The bar length is set through the x scale; the y scale is fixed at 16.
                    m_SpriteItemCountBar.transform.localScale = new Vector3(temp, 16.0f, 1.0f);
                }
                else
                {
                    m_SpriteItemCountBar.gameObject.SetActive(false);
                    Debug.LogError("Item Count can not be 0");
                }
            }
            
            if (m_bItemEnough)
            {
                // Both tip keys receive the same held and required counts; only the key changes
                // with sufficiency.
                m_LabelItemCount.text = SystemTips.GetTipsContent("Pet_CountEnough", new string[] { string.Empty, totolCount.ToString(), m_nItemCount.ToString() });
            }
            else
            {
                m_LabelItemCount.text = SystemTips.GetTipsContent("Pet_CountNotEnough", new string[] { string.Empty, totolCount.ToString(), m_nItemCount.ToString() });
            }
        }
        else
        {
            // With no upgrade item, the upgrade button is always disabled, because ShowUpgradeBtn
            // reads this flag.
            m_bItemEnough = false;
            m_GoItemCondition.SetActive(false);
        }
    }

    /// <summary>
    /// 显示使用法宝提升条件.
    /// </summary>
    private void ShowMagicCondition()
    {
        // The magic bar shows the chosen count, not the held count. Choosing 2 of a limit of 5
        // with a length of 150 gives 60, and the label reads "2/5".
        if(m_nMagicID != 0)
        {
            m_GoMagicCondition.SetActive(true);

            float temp = 0;
            
            if (m_nCurMagicUsed == 0)
            {
                m_SpriteMagicCountBar.gameObject.SetActive(false);
            }
            else
            {
                float magicCount = m_nCurMagicUsed;
                if (magicCount >= m_nMagicCount)
                {
                    magicCount = m_nMagicCount;
                }

                if (m_nMagicCount != 0)
                {
                    temp = magicCount / m_nMagicCount * m_nMaxMagicBarLength;
                    m_SpriteMagicCountBar.gameObject.SetActive(true);
                    m_SpriteMagicCountBar.transform.localScale = new Vector3(temp, 16.0f, 1.0f);
                }
                else
                {
                    m_SpriteMagicCountBar.gameObject.SetActive(false);
                    Debug.LogError("Magic Count can not be 0");
                }
            }

            m_LabelMagicCount.text = m_nCurMagicUsed.ToString() + "/" + m_nMagicCount.ToString();
        }
        else
        {
            // With no magic item, the chosen count is cleared so neither the success rate nor the
            // upgrade request includes one.
            m_nCurMagicUsed = 0;
            m_GoMagicCondition.SetActive(false);
        }
    }

    /// <summary>
    /// 显示金钱提升条件.
    /// </summary>
    private void ShowMoneyCondition()
    {
        //m_nMoneyType
        //1 代表米币
        //2 代表金币
        //3 代表绑定米币
        if(m_nMoneyType != 0)
        {
            m_GoMoneyCondition.SetActive(true);
            m_LabelMoneyCount.text = m_nMoneyCount.ToString();

            // The icon is picked by money type; a non-zero type other than 1, 2 or 3 keeps the
            // previous sprite.
            if(m_nMoneyType == 1)
            {
                m_SpriteMoneySign.spriteName = "shangcheng_M";
            }
            else if(m_nMoneyType == 3)
            {
                m_SpriteMoneySign.spriteName = "shangcheng_M_bd";
            }
            else if(m_nMoneyType == 2)
            {
                m_SpriteMoneySign.spriteName = "shangcheng_quan";
            }

            // The balance is read from the same type as the cost, so the colour compares like with
            // like.
            uint totalMoney = 0;
            if(NewPlayer.MainPlayer != null && NewPlayer.MainPlayer.RoleAttr != null)
            {
                if(m_nMoneyType == 1)
                {
                    totalMoney = NewPlayer.MainPlayer.RoleAttr.Pt;
                }
                else if(m_nMoneyType == 3)
                {
                    totalMoney = NewPlayer.MainPlayer.RoleAttr.PtBind;
                }
                else if(m_nMoneyType == 2)
                {
                    totalMoney = NewPlayer.MainPlayer.RoleAttr.Money;
                }
            }

            // White means the player can pay, red that they cannot. A balance of 0 is always red,
            // even when the cost is 0.
            if(totalMoney != 0 && totalMoney >= m_nMoneyCount)
            {
                m_LabelMoneyCount.color = Color.white;
            }
            else
            {
                m_LabelMoneyCount.color = Color.red;
            }
        }
        else
        {
            m_GoMoneyCondition.SetActive(false);
        }
    }

    /// <summary>
    /// 显示提升按钮.
    /// </summary>
    private void ShowUpgradeBtn()
    {
        // Only item sufficiency enables the button. Money is checked later, in CheckMoney, and the
        // magic item is optional.
        if(m_bItemEnough)
        {
            m_BtnUpgrade.isEnabled = true;
        }
        else
        {
            m_BtnUpgrade.isEnabled = false;
        }
    }

    /// <summary>
    /// 显示提成成功率.
    /// </summary>
    private void ShowSucRateTips()
    {
        if(m_PetInfo != null)
        {
            // The bonus per magic item is m_nParam1 of the first entry in the item's gene map. If
            // the item has no data or no genes, m_nExtraSucRate keeps its value from an earlier
            // call.
            CItemInfo itemInfo = StaticData.ItemDataMgr.GetByID(m_nMagicID);
            if(itemInfo != null && itemInfo.m_aGeneMap.Count > 0)
            {
                foreach(DictionaryEntry iterm in itemInfo.m_aGeneMap)
                {
                    GeneInfo info = (GeneInfo)iterm.Value;
                    m_nExtraSucRate = info.m_nParam1;
                    break;
                }
            }

            // Rates are divided by 100 before the bands are compared. For example, a base of 4000
            // with a bonus of 500 and 2 magic items gives (4000 + 1000) / 100 = 50, which falls in
            // band 2 (above 30, up to 50). A value outside 0 to 100 matches no band and leaves the
            // label text unchanged.
            float sucRate = (m_nBasicSucRate + m_nExtraSucRate * m_nCurMagicUsed) / 100.0f;
            if (sucRate >= 0f && sucRate <= 30f)
            {
                m_LabelSucRate.text = SystemTips.GetTipsContent("Pet_Upgrade_SucRate_1");
            }
            else if (sucRate > 30f && sucRate <= 50f)
            {
                m_LabelSucRate.text = SystemTips.GetTipsContent("Pet_Upgrade_SucRate_2");
            }
            else if (sucRate > 50f && sucRate <= 70f)
            {
                m_LabelSucRate.text = SystemTips.GetTipsContent("Pet_Upgrade_SucRate_3");
            }
            else if (sucRate > 70f && sucRate <= 80f)
            {
                m_LabelSucRate.text = SystemTips.GetTipsContent("Pet_Upgrade_SucRate_4");
            }
            else if (sucRate > 80f && sucRate <= 85f)
            {
                m_LabelSucRate.text = SystemTips.GetTipsContent("Pet_Upgrade_SucRate_5");
            }
            else if (sucRate > 85f && sucRate <= 90f)
            {
                m_LabelSucRate.text = SystemTips.GetTipsContent("Pet_Upgrade_SucRate_6");
            }
            else if (sucRate > 90f && sucRate <= 95f)
            {
                m_LabelSucRate.text = SystemTips.GetTipsContent("Pet_Upgrade_SucRate_7");
            }
            else if (sucRate > 95f && sucRate <= 100f)
            {
                m_LabelSucRate.text = SystemTips.GetTipsContent("Pet_Upgrade_SucRate_8");
            }
        }
        else
        {
            m_LabelSucRate.text = string.Empty;
        }
    }

    /// <summary>
    /// 品阶是否达到上限.
    /// </summary>
    private void ShowTopQualityTips()
    {
        // A pet is chosen, but the server reported neither a money nor an item cost, so the
        // full-quality label is shown.
        if (m_PetInfo != null && m_nMoneyType == 0 && m_nItemID == 0)
        {
            m_LabelTopUpgrade.gameObject.SetActive(true);
        }
        else
        {
            m_LabelTopUpgrade.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 点击关闭按钮的响应函数.
    /// </summary>
    private void OnClickCloseBtn()
    {
        // The window is hidden first, then the pet scene, if the current scene has one, is told
        // about it.
        UIMgr.HideUI(this.UIID);

        //着色器的效果会影响界面
        if (CSceneBehaviour.Current != null)
        {
            PetScene scene = CSceneBehaviour.Current.gameObject.GetComponent<PetScene>();
            if(scene != null)
            {
                scene.CloseUIWnd(this.UIID);
            }
        }
    }

    /// <summary>
    /// 点击选择宠物.
    /// </summary>
    private void OnClickChoosePetBtn()
    {
        // Passes RequestChangePet as the list's selection callback, together with the current pet
        // ID (0 when no pet is chosen).
        m_PetListControl.gameObject.SetActive(true);
        uint petID = 0;
        if (m_PetInfo != null)
        {
            petID = m_PetInfo.m_nPetID;
        }
        m_PetListControl.InitPetInfoList(RequestChangePet, petID);
    }

    /// <summary>
    /// 点击法宝提升条件的响应函数.
    /// </summary>
    private void OnClickAddItemBtn()
    {
        // The input is offered only when the condition allows at least one magic item, and only if
        // the item's static data exists.
        int inputMaxNum = m_nMagicCount;
        if (inputMaxNum > 0)
        {
            string tempContent = string.Empty;
            uint magicCount = 0;
            if (NewPlayer.MainPlayer != null && NewPlayer.MainPlayer.RoleItem != null)
            {
                magicCount = NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(m_nMagicID);
            }

            CItemInfo info = StaticData.ItemDataMgr.GetByID(m_nMagicID);
            if(info != null)
            {
                tempContent = SystemTips.GetTipsContent("Pet_InputNum_ItemTips", new string[] { string.Empty, magicCount.ToString(), info.m_strName});
                m_PetInputNumControl.gameObject.SetActive(true);
                // The input is bounded by the condition's limit and starts from the current
                // choice. RequestUseItem then clamps the result again to the held count.
                m_PetInputNumControl.InitInputNum(tempContent, inputMaxNum, m_nCurMagicUsed, RequestUseItem);
                m_PetInputNumControl.SetDefaultNum(0);
            }
        }
    }

    /// <summary>
    /// 点击宠物提升按钮.
    /// </summary>
    private void OnClickUpgradeBtn()
    {
        if (m_PetInfo != null)
        {
            string tempContent = string.Empty;


            // The cap is the pet's potential-specific maximum when its potential data exists,
            // otherwise the global top.
            byte topUpgrade = StaticData.PetMgr.PetTopUpgrade;
            PetPotentialInfo tempPotentialInfo = StaticData.PetMgr.GetPetPotentialInfoByID(m_PetInfo.m_nPotential);
            if (tempPotentialInfo != null)
            {
                topUpgrade = tempPotentialInfo.m_nPetMaxUpgrade;
            }


            // The checks run in order: progress below the cap, then top quality reached, then
            // maximum level reached. Only when all pass is the player asked to confirm.
            if (m_PetInfo.m_nPetUpgradeProgress < topUpgrade)
            {
                if (m_PetInfo.m_nPetQuality >= StaticData.PetMgr.PetTopQuality)
                {
                    if (m_PetInfo.m_nPetLevel >= m_PetInfo.m_nPetMaxLevel)
                    {
                        DoubleCheckNeedUpgrade();
                    }
                    else
                    {
                        tempContent = SystemTips.GetTipsContent("Pet_Upgrade_NeedLevUp", new string[] { string.Empty, m_PetInfo.m_nPetMaxLevel.ToString() });
                        //感叹提示
                        TipsBoxControl.ShowOKTipsBox(tempContent, null); 
                    }
                }
                else
                {
                    tempContent = SystemTips.GetTipsContent("Pet_Upgrade_NeedQuality");
                    //感叹提示
                    TipsBoxControl.ShowOKTipsBox(tempContent, null); 
                }
            }
            else
            {
                // Explains why the cap is reached. For example, with a global top of 10 and a
                // potential maximum of 7, progress 7 shows the "MoreUpgrade" tip, while progress
                // 10 shows "TopUpgrade".
                if(m_PetInfo.m_nPetUpgradeProgress >= StaticData.PetMgr.PetTopUpgrade)
                {
                    tempContent = SystemTips.GetTipsContent("Pet_Improve_TopUpgrade");
                }
                else
                {
                    tempContent = SystemTips.GetTipsContent("Pet_Improve_MoreUpgrade");
                }
                //感叹提示
                TipsBoxControl.ShowOKTipsBox(tempContent, null); 
            }
        }
    }

    /// <summary>
    /// 二次确认是否提升.
    /// </summary>
    private void DoubleCheckNeedUpgrade()
    {
        if (m_PetInfo != null)
        {
            string tempContent = string.Empty;
            string oldQuality = string.Empty;
            string newQuality = string.Empty;

            // The next stage name is for progress + 1. Progress 0 uses DoubleCheck_1 with only the
            // new name; progress 3 uses DoubleCheck_2 with the names of stages 3 and 4.
            byte tempQuality = (byte)(m_PetInfo.m_nPetUpgradeProgress + 1);

            newQuality = StaticData.PetMgr.GetPetUpgradeName(tempQuality);
            if (m_PetInfo.m_nPetUpgradeProgress != 0)
            {
                tempQuality = m_PetInfo.m_nPetUpgradeProgress;
                oldQuality = StaticData.PetMgr.GetPetUpgradeName(tempQuality);
                tempContent = SystemTips.GetTipsContent("Pet_Upgrade_DoubleCheck_2", new string[] { string.Empty, m_PetInfo.m_strPetNickname, oldQuality, newQuality});
            }
            else
            {
                tempContent = SystemTips.GetTipsContent("Pet_Upgrade_DoubleCheck_1", new string[] { string.Empty, m_PetInfo.m_strPetNickname, newQuality });
            }

            //确认弹出框
            TipsBoxControl.ShowYesNoTipsBox(tempContent, CheckMoney, null);
        }
    }

    /// <summary>
    /// 检查金钱是否足够.
    /// </summary>
    private void CheckMoney()
    {
        // With money type 0 the balance stays 0, which passes only when the cost is also 0.
        uint totalMoney = 0;
        if (NewPlayer.MainPlayer != null && NewPlayer.MainPlayer.RoleAttr != null)
        {
            if (m_nMoneyType == 1)
            {
                totalMoney = NewPlayer.MainPlayer.RoleAttr.Pt;
            }
            else if (m_nMoneyType == 3)
            {
                totalMoney = NewPlayer.MainPlayer.RoleAttr.PtBind;
            }
            else if (m_nMoneyType == 2)
            {
                totalMoney = NewPlayer.MainPlayer.RoleAttr.Money;
            }
        }

        // The subtraction below runs only when the balance is below the cost, so it cannot wrap.
        // For example, a cost of 500 with 200 held shows 300 missing.
        if (totalMoney >= m_nMoneyCount)
        {
            DoUpgrade();
        }
        else
        {
            string tempContent = string.Empty;
            uint tempMoney = m_nMoneyCount - totalMoney;
            
            // A shortfall of money type 1 leads to recharging and never sends the upgrade. For
            // types 3 and 2, the player can confirm and send the request despite the shortfall.
            // Any other type does nothing.
            if(m_nMoneyType == 1)
            {
                RequestRecharge();
            }
            else if (m_nMoneyType == 3)
            {
                tempContent = SystemTips.GetTipsContent("Pet_NotEnoughMBbind", new string [] { string.Empty, tempMoney.ToString()});
                //确认弹出框
                TipsBoxControl.ShowYesNoTipsBox(tempContent, DoUpgrade, null); 
            }
            else if(m_nMoneyType == 2)
            {
                tempContent = SystemTips.GetTipsContent("Pet_NotEnoughGlodCoin", new string[] { string.Empty, tempMoney.ToString()});
                //确认弹出框
                TipsBoxControl.ShowYesNoTipsBox(tempContent, DoUpgrade, null); 
            }
        }
    }

    /// <summary>
    /// 请求充值 检测充值功能开关.
    /// </summary>
    private void RequestRecharge()
    {
        string tempTips = string.Empty;
        // The recharge prompt appears only when the recharge feature switch is on; otherwise a
        // plain not-enough-money notice is shown.
        if (SystemManager.SysMgr.GetFunctionState(FunctionSwitch.Recharge) == true)
        {
            tempTips = SystemTips.GetTipsContent("Pet_NotEnoughMB");
            string rechargeTips = SystemTips.GetTipsContent("Goods_Recharge");
            // This dialog overload also takes custom text for the confirm button, and confirming
            // leads to DoRecharge.
            TipsBoxControl.ShowYesNoTipsBox(tempTips, rechargeTips, DoRecharge, null);
        }
        else
        {
            tempTips = SystemTips.GetTipsContent("Pet_Infomation_NotEnoughMoney");
            //感叹提示
            TipsBoxControl.ShowOKTipsBox(tempTips, null); 
        }
    }

    /// <summary>
    /// 进行充值操作.
    /// </summary>
    private void DoRecharge()
    {
        MainLogic.RequestRecharge();
    }

    /// <summary>
    /// 进行提升操作
    /// </summary>
    private void DoUpgrade()
    {
        if (m_PetInfo != null)
        {
            // The request carries only the pet ID and the chosen magic count; the reply is handled
            // by OnGetUpgradeRes.
            GameMsg_C2S_RequestUpgrade upgrade = new GameMsg_C2S_RequestUpgrade();
            upgrade.m_nUpgradePetID = m_PetInfo.m_nPetID;
            upgrade.m_nMagicUsedCount = m_nCurMagicUsed;
            MainLogic.SendMsg(upgrade);
        }
    }

    /// <summary>
    /// 初始化提升特效.
    /// </summary>
    private void InitUpgradeEffect()
    {
        if (m_PsPetUpgradeEffect != null)
        {
            // The duration only grows: it becomes the largest of its current value (6 at first),
            // the root and child particle durations, and the animation clip lengths. For example,
            // a child of 4.5 s and a clip of 7.2 s give 7.2 s.
            float time = m_PsPetUpgradeEffect.duration;
            m_nEffectDuration = Mathf.Max(m_nEffectDuration, time);
            ParticleSystem[] effectChildSystems = m_PsPetUpgradeEffect.GetComponentsInChildren<ParticleSystem>();
            for (int i = 0; i < effectChildSystems.Length; i++)
            {
                time = effectChildSystems[i].duration;
                m_nEffectDuration = Mathf.Max(m_nEffectDuration, time);
            }

            Animation[] effectChildAnims = m_PsPetUpgradeEffect.GetComponentsInChildren<Animation>();
            for (int i = 0; i < effectChildAnims.Length; i++)
            {
                time = effectChildAnims[i].clip.length;
                m_nEffectDuration = Mathf.Max(m_nEffectDuration, time);
            }

            // The effect is stopped together with its children and deactivated, so it stays hidden
            // until PlayUpgradeEffect.
            m_PsPetUpgradeEffect.Stop(true);
            m_PsPetUpgradeEffect.gameObject.SetActive(false);
        }

        if (m_GoEffectBlocking != null)
        {
            m_GoEffectBlocking.SetActive(false);
        }
    }

    /// <summary>
    /// 播放提升特效.
    /// </summary>
    private void PlayUpgradeEffect()
    {

        if (m_PsPetUpgradeEffect != null)
        {
            m_PsPetUpgradeEffect.gameObject.SetActive(true);
            // Play(true) also starts the child systems. The blocker enabled next covers the window
            // for the whole effect.
            m_PsPetUpgradeEffect.Play(true);
        }

        if (m_GoEffectBlocking != null)
        {
            m_GoEffectBlocking.SetActive(true);
        }

        // Resetting the elapsed time lets Update count the full duration from this moment.
        m_bPlayUpgradeEffect = true;
        m_nEffectPassTime = 0;
    }

    /// <summary>
    /// 结束提升特效.
    /// </summary>
    private void FinishImproveEffect()
    {
        // Stopping the timer first means Update cannot call this method a second time.
        m_bPlayUpgradeEffect = false;
        m_nEffectPassTime = 0;

        if (m_PsPetUpgradeEffect != null)
        {
            m_PsPetUpgradeEffect.Stop(true);
            m_PsPetUpgradeEffect.gameObject.SetActive(false);
        }

        if (m_GoEffectBlocking != null)
        {
            m_GoEffectBlocking.SetActive(false);
        }

        // Redraws the conditions from the fields OnGetUpgradeRes stored. These were left untouched
        // during the effect.
        ShowItemCondition();
        ShowMagicCondition();
        ShowMoneyCondition();
        ShowUpgradeBtn();
        ShowSucRateTips();
        ShowTopQualityTips();

        // Cancels any icon or model loading still running before RefreshUpgradeInfo reloads the
        // icons, rebuilds the model and shows the success tip.
        StopAllCoroutines();
        StartCoroutine("RefreshUpgradeInfo");
    }

    /// <summary>
    /// 响应按下tips按钮.
    /// </summary>
    /// <param name="go"></param>
    /// <param name="isPress"></param>
    private void OnPressTipsBtn(GameObject go, bool isPress)
    {
        if(isPress)
        {
            // The flag makes each press send "OnPressTips" once and each release send
            // "OnReleaseTips" once; repeated presses are ignored until the button is released.
            if (!m_bIsShowTips)
            {
                m_bIsShowTips = true;
                m_FsmTips.SendEvent("OnPressTips");
            }
        }
        else
        {
            if (m_bIsShowTips)
            {
                m_bIsShowTips = false;
                m_FsmTips.SendEvent("OnReleaseTips");
            }
        }
    }
}

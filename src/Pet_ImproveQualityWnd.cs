/*
 * Window for raising a carried pet's quality. When shown, it takes the currently carried pet,
 * builds its model with a UI camera in the ShowPet coroutine, and asks the server what the next
 * step costs. The cost reply fills the item and money fields, which the Show*Condition methods
 * turn into a bar, labels and the improve button's state. A click passes a quality ceiling check,
 * a level check, a confirm box and a money check before the request is sent. A successful reply
 * plays an effect timed in Update, and when it ends the window redraws, refreshes the pet model
 * and shows a success tip.
 */
using System.Collections;
using UnityEngine;
using PrideLor.Client.Common;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Pet;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Data;
using PrideLor.Client.Data.Pet;

public class Pet_ImproveQualityWnd : UIWnd
{
    [SerializeField] Pet_PetInfoListControl m_PetListControl;
    [SerializeField] Pet_TipsWithIcon       m_PetTipBox;
    [SerializeField] GlobUI_GoodsItem       m_ItemIcon;
    [SerializeField] float                  m_nMaxItemBarLength;
    [SerializeField] UISprite               m_SpriteItemCountBar;
    [SerializeField] UISprite               m_SpriteMoneySign;
    [SerializeField] UILabel                m_LabelItemName;
    [SerializeField] UILabel                m_LabelItemCount;
    [SerializeField] UILabel                m_LabelMoneyCount;
    [SerializeField] UILabel                m_LabelPetName;
    [SerializeField] UILabel                m_LabelTopQuality;
    [SerializeField] UIImageButton          m_BtnImprove;
    [SerializeField] UIImageButton          m_BtnTips;

    [SerializeField] PlayMakerFSM          m_FsmTips;

    [SerializeField] GameObject            m_GoItemCondition;
    [SerializeField] GameObject            m_GoMoneyCondition;
    [SerializeField] GameObject            m_GoChoosePetTips;

    [SerializeField] GameObject             m_GoEffectBlocking;
    [SerializeField] ParticleSystem         m_PsPetImproveEffect;

    [SerializeField] Transform              m_TransTopLeft;
    [SerializeField] Transform              m_TransButtomRight;
    [SerializeField] Camera                 m_Camera;

    [SerializeField] PetScrutinizeControl   m_PetScrutinizeControl;

    /// <summary>
    /// Key returned by CreateUIPetCamera and handed back to DestroyUIPetCamera; reset to 0 once the
    /// camera is destroyed.
    /// </summary>
    int                                    m_nPetCameraKey;
    Pet                                    m_PetModel;
    /// <summary>
    /// Set from ShowLoading(true) until ShowLoading(false) inside ShowPet and RefreshPet.
    /// </summary>
    bool                                   m_bLoadingShown;

    // improve information
    PetBaseInfo                            m_PetInfo;
    /// <summary>
    /// Compared against Money_Type values; the money panel and sprite depend on it.
    /// </summary>
    byte                                   m_nMoneyType;
    uint                                   m_nMoneyCount;
    /// <summary>
    /// Zero means the server gave no item requirement, which hides the item panel and leaves the
    /// button disabled.
    /// </summary>
    uint                                   m_nItemID;
    int                                    m_nItemCount;
    /// <summary>
    /// Recomputed by every branch of ShowItemCondition and is the only input to ShowImproveBtn.
    /// </summary>
    bool                                   m_bItemEnough;

    /// <summary>
    /// Starts at 4 seconds; InitImproveEffect can only raise it to the longest particle duration or
    /// clip length found.
    /// </summary>
    float                                  m_nEffectDuration = 4.0f;
    bool                                   m_bPlayImproveEffect;
    float                                  m_nEffectPassTime;
    bool                                   m_bIsShowTips;

    /// <summary>
    /// Hides the effect on each show, then either loads the carried pet and asks for its cost, or,
    /// with no carried pet, clears the cost fields and redraws the panels from those zeros.
    /// </summary>
    public override void OnShowWnd(WndData wndData)
    {
        InitImproveEffect();

        m_PetListControl.gameObject.SetActive(false);
        m_PetTipBox.gameObject.SetActive(false);

        m_PetInfo = PetData.m_PetInfoCurrentCarry;
        if (m_PetInfo != null)
        {
            m_GoChoosePetTips.SetActive(false);
            // Stopping by name before restarting keeps a single ShowPet running when the window is
            // shown again quickly.
            StopCoroutine("ShowPet");
            StartCoroutine("ShowPet");
            m_LabelPetName.text = m_PetInfo.m_strPetNickname;

            // The reply arrives in OnGetImproveCondition.
            RequestImproveCondition(m_PetInfo.m_nPetID);
        }
        else
        {
            m_GoChoosePetTips.SetActive(true);
            m_LabelPetName.text = SystemTips.GetTipsContent("Pet_InfoList_ChoosePet");

            m_nItemID = 0;
            m_nItemCount = 0;
            m_nMoneyType = 0;
            m_nMoneyCount = 0;
            m_bItemEnough = false;

            // With the item ID at 0, ShowItemCondition hides the item panel and clears
            // m_bItemEnough, so ShowImproveBtn disables the button.
            ShowItemCondition();
            ShowMoneyCondition();
            ShowImproveBtn();
            ShowTopQualityTips();

            m_LabelItemName.text = string.Empty;
            m_ItemIcon.gameObject.SetActive(false);
        }

        base.OnShowWnd(wndData);
    }

	public override void OnHideWnd()
	{
        // Tears down the model and its UI camera so the pet does not outlive the window.
        HidePet();

		base.OnHideWnd();
	}

    /// <summary>
    /// Registers the two reply handlers and the tips button press handler once for this component.
    /// </summary>
    void Start()
    {
        NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_RequestImproveQualityConditionRes, OnGetImproveCondition);
        NetObserver.AddNetMsgProcessor((int)CMD.CMD_GET_IMPROVE_RES, OnGetImproveRes);
        UIEventListener.Get(m_BtnTips.gameObject).onPress += OnPressTipsBtn;
    }

    void Update()
    {
        // Counts effect time only after PlayImproveEffect; with the default 4 s at 60 fps the
        // effect ends after about 240 frames.
        if (m_bPlayImproveEffect)
        {
            m_nEffectPassTime += Time.deltaTime;
            if (m_nEffectPassTime >= m_nEffectDuration)
            {
                FinishImproveEffect();
            }
        }
    }

    void OnGetImproveCondition(GameMsgBase msg)
    {
        // Replies carrying a different pet ID are ignored, so a late reply for a pet the player
        // has already switched away from changes nothing.
        GameMsg_S2C_RequestImproveQualityConditionRes 
            res = (GameMsg_S2C_RequestImproveQualityConditionRes)msg;

        if (m_PetInfo != null && res.m_nImprovePetID == m_PetInfo.m_nPetID)
        {
            m_nItemID = res.m_nImproveItemID;
            m_nItemCount = res.m_nImproveItemCount;
            m_nMoneyType = res.m_nImproveMoneyType;
            m_nMoneyCount = res.m_nImproveMoneyCount;
            m_bItemEnough = false;

            ShowItemCondition();
            ShowMoneyCondition();
            ShowImproveBtn();
            ShowTopQualityTips();

            // Reloads the item icon for the new item ID, replacing any icon load still in
            // progress.
            StopCoroutine("ShowImproveItem");
            StartCoroutine("ShowImproveItem");
        }
    }

    void OnGetImproveRes(GameMsgBase msg)
    {
        // On success only the new pet data and next costs are stored and the effect starts; the
        // panels are redrawn later by FinishImproveEffect. On error or a pet mismatch the panels
        // are redrawn from the current values and a tip keyed by the error type is shown, e.g.
        // error 3 reads "Pet_ImproveRes_3".
        GameMsg_S2C_RequestImproveQualityRes res = (GameMsg_S2C_RequestImproveQualityRes)msg;
        string tipsInfo = string.Empty;
        if (res.m_nErrorType == 0 && m_PetInfo != null && m_PetInfo.m_nPetID == res.m_nImprovePetID)
        {
            PlayImproveEffect();

            m_PetInfo = res.m_NewPetInfo;
            m_nItemID = res.m_nImproveItemID;
            m_nItemCount = res.m_nImproveItemCount;
            m_nMoneyType = res.m_nImproveMoneyType;
            m_nMoneyCount = res.m_nImproveMoneyCount;
            m_bItemEnough = false;
        }
        else
        {
            ShowItemCondition();
            ShowMoneyCondition();
            ShowImproveBtn();
            ShowTopQualityTips();

            tipsInfo = SystemTips.GetTipsContent("Pet_ImproveRes_" + res.m_nErrorType.ToString());
            TipsBoxControl.ShowOKTipsBox(tipsInfo);
        }
    }

    void RequestImproveCondition(uint petID)
    {
        GameMsg_C2S_RequestImproveQualityCondition msg = new GameMsg_C2S_RequestImproveQualityCondition();
        msg.m_nImprovePetID = petID;

        MainLogic.SendMsg(msg);
        // Starts a wait keyed to the condition reply type.
        MsgWaitControl.StartWaiting(GameMsgType.MSG_S2C_RequestImproveQualityConditionRes);
    }

    /// <summary>
    /// Callback for the pet list: a pet starts a model load and a cost request, while null hides
    /// the model and shows the choose-pet tip.
    /// </summary>
    void RequestChangePet(PetBaseInfo petInfo)
    {
        m_PetInfo = petInfo;
        if (m_PetInfo != null)
        {
            m_GoChoosePetTips.SetActive(false);
            StopCoroutine("ShowPet");
            StartCoroutine("ShowPet");
            m_LabelPetName.text = m_PetInfo.m_strPetNickname;

            RequestImproveCondition(m_PetInfo.m_nPetID);
        }
        else
        {
            m_GoChoosePetTips.SetActive(true);

            HidePet();

            m_LabelPetName.text = SystemTips.GetTipsContent("Pet_InfoList_ChoosePet");
        }
    }

    /// <summary>
    /// Steps the nested enumerators by hand, so each inner step becomes a one-frame wait and the
    /// order holds: item icon first, then the pet model, then the success tip built from the
    /// updated m_PetInfo.
    /// </summary>
    IEnumerator RefreshImproveInfo()
    {
        IEnumerator itor = null;

        itor = ShowImproveItem();
        while (itor.MoveNext())
        {
            yield return null;
        }

        itor = RefreshPet();
        while (itor.MoveNext())
        {
            yield return null;
        }

        m_PetTipBox.gameObject.SetActive(true);
        
        string tempTips = SystemTips.GetTipsContent("Pet_ImproveRes_Suc");
        m_PetTipBox.InitTipsWithIcon(m_PetInfo, tempTips);
    }

    IEnumerator ShowImproveItem()
    {
        // The icon is shown only for a nonzero item ID; otherwise the name label is cleared and
        // the icon hidden.
        if (m_nItemID != 0)
        {
            m_ItemIcon.gameObject.SetActive(true);

            IEnumerator itor = m_ItemIcon.InitGlobItem(m_nItemID);
            while(itor.MoveNext())
            {
                yield return null;
            }
        }
        else
        {
            m_LabelItemName.text = string.Empty;
            m_ItemIcon.gameObject.SetActive(false);
        }
    }

    IEnumerator ShowPet()
    {
        LoadingControl.ShowLoading(true);
        m_bLoadingShown = true;

        // The old model's camera is destroyed and the field cleared before its teardown yields, so
        // HidePet during this wait finds no model to destroy again.
        IEnumerator itor = null;
        if (m_PetModel != null)
        {
            m_PetModel.DestroyUIPetCamera(m_nPetCameraKey);
            m_nPetCameraKey = 0;

            Pet tempPet = m_PetModel;
            m_PetModel = null;

            itor = tempPet.DestroyPet();
            while(itor.MoveNext())
            {
                yield return null;
            }
        }

        // The new model is built from a copy of m_PetInfo and tied to the main player's role ID.
        PlayerPet gtPet = PlayerPet.CopyFrom(m_PetInfo);
        m_PetModel = Pet.CreatePetLogic(gtPet, NewPlayer.MainPlayer.RoleAttr.RoleID);

        itor = m_PetModel.CreatePetPhysics(true);
        while (itor.MoveNext())
        {
            yield return null;
        }

        // The model is moved to x = -10000 before a UI camera is created for it, framed by the two
        // corner transforms.
        Vector3 tempPos = m_PetModel.transform.position;
        tempPos.x = -10000f;
        m_PetModel.transform.position = tempPos;

        m_nPetCameraKey = m_PetModel.CreateUIPetCamera(
            m_TransTopLeft.position, m_TransButtomRight.position, m_Camera,
            new CameraLevel(CameraLevel.Default), GameLayer.Pet);

        // The camera key is passed on so the scrutinize control works with the same model and
        // camera.
        m_PetScrutinizeControl.InitControl(m_PetModel, m_nPetCameraKey);

        LoadingControl.ShowLoading(false);
        m_bLoadingShown = false;
    }

    IEnumerator RefreshPet()
    {
        // Updates the shown model after an improve: an existing model with attributes gets the new
        // data written into it and its physics rebuilt, keeping its camera and key; otherwise a
        // model is built from scratch exactly as in ShowPet.
        LoadingControl.ShowLoading(true);
        m_bLoadingShown = true;

        IEnumerator itor = null;
        if (m_PetModel != null && m_PetModel.PetAttr != null)
        {
            PlayerPet tempPet = PlayerPet.CopyFrom(m_PetInfo);
            m_PetModel.PetAttr.SerializePetAttr(tempPet, 0, false);

            itor = m_PetModel.CreatePetPhysics(true);
            while (itor.MoveNext())
            {
                yield return null;
            }
        }
        else
        {
            PlayerPet gtPet = PlayerPet.CopyFrom(m_PetInfo);
            m_PetModel = Pet.CreatePetLogic(gtPet, NewPlayer.MainPlayer.RoleAttr.RoleID);

            itor = m_PetModel.CreatePetPhysics(true);
            while (itor.MoveNext())
            {
                yield return null;
            }

            Vector3 tempPos = m_PetModel.transform.position;
            tempPos.x = -10000f;
            m_PetModel.transform.position = tempPos;

            m_nPetCameraKey = m_PetModel.CreateUIPetCamera(
                m_TransTopLeft.position, m_TransButtomRight.position, m_Camera,
                new CameraLevel(CameraLevel.Default), GameLayer.Pet);

            m_PetScrutinizeControl.InitControl(m_PetModel, m_nPetCameraKey);
        }

        LoadingControl.ShowLoading(false);
        m_bLoadingShown = false;
    }

    /// <summary>
    /// Detaches the model, clears its camera, stops every coroutine of this window including a
    /// half-done ShowPet or RefreshPet, then tears the model down on MainGame's coroutine runner,
    /// where the teardown keeps running even if this window's object is deactivated, since that
    /// stops the window's own coroutines.
    /// </summary>
    void HidePet()
    {
        if (m_PetModel != null)
        {
            m_PetModel.DestroyUIPetCamera(m_nPetCameraKey);
            m_nPetCameraKey = 0;

            Pet tempPet = m_PetModel;
            m_PetModel = null;

            StopAllCoroutines();
            // Hides only the overlay that a stopped ShowPet or RefreshPet had shown.
            if (m_bLoadingShown)
            {
                LoadingControl.ShowLoading(false);
                m_bLoadingShown = false;
            }
            MainGame.maingame.StartCoroutine(tempPet.DestroyPet());
        }
    }

    /// <summary>
    /// Redraws the item panel and sets m_bItemEnough. Example with a need of 5: having 3 gives a
    /// bar of 3 / 5 = 0.6 of the max length and not enough; having 8 clamps the bar value to 5,
    /// giving a full bar and enough, while the label still shows 8.
    /// </summary>
    void ShowItemCondition()
    {
        if (m_nItemID != 0)
        {
            m_GoItemCondition.SetActive(true);

            uint havingItemCount = 0;
            if (NewPlayer.MainPlayer != null && NewPlayer.MainPlayer.RoleItem != null)
            {
                havingItemCount = NewPlayer.MainPlayer.RoleItem.GetItemTotalCount(m_nItemID);
            }

            float tempLength = 0;
            if (havingItemCount == 0)
            {
                m_bItemEnough = false;
                // With none of the item held, the bar is hidden instead of drawn at zero length.
                m_SpriteItemCountBar.gameObject.SetActive(false);
            }
            else
            {
                float tempItemCount = havingItemCount;
                if (tempItemCount >= m_nItemCount)
                {
                    m_bItemEnough = true;
                    tempItemCount = m_nItemCount;
                }
                else
                {
                    m_bItemEnough = false;
                }

                // Guards the division below; a required count of 0 hides the bar and logs an
                // error.
                if (m_nItemCount != 0)
                {
                    tempLength = (float)tempItemCount / m_nItemCount * m_nMaxItemBarLength;
                    m_SpriteItemCountBar.gameObject.SetActive(true);

                    // Only the x scale varies with the count; the height stays 16.
                    m_SpriteItemCountBar.transform.localScale =
                        new Vector3(tempLength, 16f, 1);
                }
                else
                {
                    m_SpriteItemCountBar.gameObject.SetActive(false);
                    Debug.LogError("Item Count can not be 0");
                }
            }

            if (m_bItemEnough)
            {
                m_LabelItemCount.text = SystemTips.GetTipsContent(
                    "Pet_CountEnough",
                    new string[] { string.Empty, havingItemCount.ToString(), m_nItemCount.ToString() });
            }
            else
            {
                m_LabelItemCount.text = SystemTips.GetTipsContent(
                    "Pet_CountNotEnough", 
                    new string[] { string.Empty, havingItemCount.ToString(), m_nItemCount.ToString() });
            }
        }
        else
        {
            m_bItemEnough = false;
            m_GoItemCondition.SetActive(false);
        }
    }

    void ShowMoneyCondition()
    {
        // Sprite and held amount come from the same money type: MB reads Pt, MBbind reads PtBind
        // and GoldCoin reads Money; other types leave the sprite unchanged and count as 0 held.
        if (m_nMoneyType != (int)Money_Type.None)
        {
            m_GoMoneyCondition.SetActive(true);
            m_LabelMoneyCount.text = m_nMoneyCount.ToString();

            if(m_nMoneyType == (int)Money_Type.MB)
            {
                m_SpriteMoneySign.spriteName = "shangcheng_M";
            }
            else if (m_nMoneyType == (int)Money_Type.MBbind)
            {
                m_SpriteMoneySign.spriteName = "shangcheng_M_bd";
            }
            else if (m_nMoneyType == (int)Money_Type.GoldCoin)
            {
                m_SpriteMoneySign.spriteName = "shangcheng_quan";
            }

            uint havingMoney = 0;
            if (NewPlayer.MainPlayer != null && NewPlayer.MainPlayer.RoleAttr != null)
            {
                if (m_nMoneyType == (int)Money_Type.MB)
                {
                    havingMoney = NewPlayer.MainPlayer.RoleAttr.Pt;
                }
                else if (m_nMoneyType == (int)Money_Type.MBbind)
                {
                    havingMoney = NewPlayer.MainPlayer.RoleAttr.PtBind;
                }
                else if (m_nMoneyType == (int)Money_Type.GoldCoin)
                {
                    havingMoney = NewPlayer.MainPlayer.RoleAttr.Money;
                }
            }

            // White needs a nonzero balance that covers the cost, e.g. cost 100 with 120 held; a
            // balance of 0 is red even when the cost is 0.
            if (havingMoney != 0 && havingMoney >= m_nMoneyCount)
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
    /// Depends on item sufficiency alone; money is checked after the confirm box in CheckMoney.
    /// </summary>
    void ShowImproveBtn()
    {
        if (m_bItemEnough)
        {
            m_BtnImprove.isEnabled = true;
        }
        else
        {
            m_BtnImprove.isEnabled = false;
        }
    }

    void ShowTopQualityTips()
    {
        // Shown only for a selected pet for which the server gave neither a money cost nor an
        // item.
        if (m_PetInfo != null && m_nMoneyType == (int)Money_Type.None && m_nItemID == 0)
        {
            m_LabelTopQuality.gameObject.SetActive(true);
        }
        else
        {
            m_LabelTopQuality.gameObject.SetActive(false);
        }
    }

    void OnClickCloseBtn()
    {
        UIMgr.HideUI(UIID);

        // Besides hiding itself, tells the current scene's PetScene, when there is one, to close
        // this window's UI ID.
        if (CSceneBehaviour.Current != null)
        {
            PetScene tempLogic = CSceneBehaviour.Current.gameObject.GetComponent<PetScene>();
            if (tempLogic != null)
            {
                tempLogic.CloseUIWnd(UIID);
            }
        }
    }

    void OnClickChoosePetBtn()
    {
        // Opens the pet list with the current pet's ID, 0 when none is chosen, and
        // RequestChangePet as the choice callback.
        m_PetListControl.gameObject.SetActive(true);
        uint nowPet = 0;
        if (m_PetInfo != null)
        {
            nowPet = m_PetInfo.m_nPetID;
        }
        m_PetListControl.InitPetInfoList(RequestChangePet, nowPet);      
    }

    void OnClickImproveBtn()
    {
        // The ceiling is the pet potential's max quality, falling back to the global top quality
        // when no potential info exists. Below the ceiling, a pet must first reach its max level
        // before the confirm box appears.
        if (m_PetInfo != null)
        {
            string tempString = string.Empty;
            byte topQuality = StaticData.PetMgr.PetTopQuality;
            PetPotentialInfo tempPPotential = StaticData.PetMgr.GetPetPotentialInfoByID(m_PetInfo.m_nPotential);
            if (tempPPotential != null)
            {
                topQuality = tempPPotential.m_nPetMaxQuality;
            }

            if (m_PetInfo.m_nPetQuality < topQuality)
            {
                if (m_PetInfo.m_nPetLevel < m_PetInfo.m_nPetMaxLevel)
                {
                    tempString = SystemTips.GetTipsContent(
                        "Pet_Improve_NeedLevUp", 
                        new string[] { string.Empty, m_PetInfo.m_nPetMaxLevel.ToString() });

                    TipsBoxControl.ShowOKTipsBox(tempString);
                }
                else if (m_PetInfo.m_nPetLevel >= m_PetInfo.m_nPetMaxLevel)
                {
                    DoubleCheckNeedImprove();
                }
            }
            else
            {
                // At the ceiling, the message depends on whether the global top is reached: with a
                // potential max of 3, a global top of 5 and quality 3, the "MoreQuality" tip is
                // shown.
                if (m_PetInfo.m_nPetQuality >= StaticData.PetMgr.PetTopQuality)
                {
                    tempString = SystemTips.GetTipsContent(
                        "Pet_Improve_TopQuality",
                        new string[] { string.Empty, m_PetInfo.m_nPetMaxLevel.ToString() });
                }
                else
                {
                    tempString = SystemTips.GetTipsContent(
                        "Pet_Improve_MoreQuality",
                        new string[] { string.Empty, m_PetInfo.m_nPetMaxLevel.ToString() });
                }

                TipsBoxControl.ShowOKTipsBox(tempString);
            }
        }
    }

    void DoubleCheckNeedImprove()
    {
        if (m_PetInfo != null)
        {
            string tempBefore = string.Empty;
            string tempAfter = string.Empty;
            string tempString = string.Empty;

            // Names the next quality; the byte cast wraps to 0 if the quality is 255.
            byte afterImproveQuality = (byte)(m_PetInfo.m_nPetQuality + 1);
            tempAfter = StaticData.PetMgr.GetPetQualityName(afterImproveQuality);

            // A pet at quality 0 gets the one-name message with just the new quality; otherwise
            // both old and new names are shown, reusing the variable for the old quality.
            if (m_PetInfo.m_nPetQuality != 0)
            {
                afterImproveQuality = m_PetInfo.m_nPetQuality;
                tempBefore = StaticData.PetMgr.GetPetQualityName(afterImproveQuality);
                tempString = SystemTips.GetTipsContent(
                    "Pet_Improve_DoubleCheck_2",
                    new string[] { string.Empty, m_PetInfo.m_strPetNickname, tempBefore, tempAfter });
            }
            else
            {
                tempString = SystemTips.GetTipsContent(
                    "Pet_Improve_DoubleCheck_1",
                    new string[] { string.Empty, m_PetInfo.m_strPetNickname, tempAfter });
            }
            
            // Choosing Yes continues to CheckMoney.
            TipsBoxControl.ShowYesNoTipsBox(tempString, CheckMoney);
        }      
    }

    void CheckMoney()
    {
        // Reads the balance for the cost's money type; any other type leaves it at 0, so the check
        // passes only when the cost is 0.
        uint havingMoney = 0;
        if (NewPlayer.MainPlayer != null && NewPlayer.MainPlayer.RoleAttr != null)
        {
            if (m_nMoneyType == (int)Money_Type.MB)
            {
                havingMoney = NewPlayer.MainPlayer.RoleAttr.Pt;
            }
            else if (m_nMoneyType == (int)Money_Type.MBbind)
            {
                havingMoney = NewPlayer.MainPlayer.RoleAttr.PtBind;
            }
            else if (m_nMoneyType == (int)Money_Type.GoldCoin)
            {
                havingMoney = NewPlayer.MainPlayer.RoleAttr.Money;
            }
        }

        if (havingMoney >= m_nMoneyCount)
        {
            DoImprove();
        }
        else
        {
            string tempString = string.Empty;
            // Runs only when the balance is below the cost, so the unsigned subtraction stays
            // positive, e.g. cost 100 and 30 held gives 70.
            uint needToRecharge = m_nMoneyCount - havingMoney;
            if (m_nMoneyType == (int)Money_Type.MB)
            {
                // MB shortfalls go to the recharge flow; MBbind and GoldCoin show the shortfall
                // and still send the request on Yes; any other type does nothing.
                RequestRecharge();
            }
            else if (m_nMoneyType == (int)Money_Type.MBbind)
            {
                tempString = SystemTips.GetTipsContent(
                    "Pet_NotEnoughMBbind",
                    new string[] { string.Empty, needToRecharge.ToString() });

                TipsBoxControl.ShowYesNoTipsBox(tempString, DoImprove, null);
            }
            else if (m_nMoneyType == (int)Money_Type.GoldCoin)
            {
                tempString = SystemTips.GetTipsContent(
                    "Pet_NotEnoughGlodCoin",
                    new string[] { string.Empty, needToRecharge.ToString() });

                TipsBoxControl.ShowYesNoTipsBox(tempString, DoImprove, null);
            }
        }
    }

    void RequestRecharge()
    {
        string tempString = string.Empty;
        // With recharge switched on, the prompt offers a recharge button leading to DoRecharge;
        // otherwise only a plain notice is shown.
        if (PrideLor.Client.Network.SystemSetting.SystemManager.SysMgr.GetFunctionState(
            PrideLor.Client.Common.FunctionSwitch.Recharge))
        {
            tempString = SystemTips.GetTipsContent("Pet_NotEnoughMB");
            string btnText = SystemTips.GetTipsContent("Goods_Recharge");

            TipsBoxControl.ShowYesNoTipsBox(tempString, btnText, DoRecharge);
        }
        else
        {
            tempString = SystemTips.GetTipsContent("Pet_Infomation_NotEnoughMoney");
            TipsBoxControl.ShowOKTipsBox(tempString);
        }
    }

    void DoRecharge()
    {
        MainLogic.RequestRecharge();
    }

    void DoImprove()
    {
        // Sends only the pet ID; the result arrives in OnGetImproveRes.
        if (m_PetInfo != null)
        {
            GameMsg_C2S_RequestImproveQuality msg = new GameMsg_C2S_RequestImproveQuality();
            msg.m_nImprovePetID = m_PetInfo.m_nPetID;

            MainLogic.SendMsg(msg);
        }
    }

    void InitImproveEffect()
    {
        // Takes the largest of the current duration, each particle system's duration in the
        // effect's hierarchy and each child animation's clip length, e.g. 4 s, 2.5 s and 5 s give
        // 5 s; the effect is then hidden until played.
        if (m_PsPetImproveEffect != null)
        {
            float tempEffectDuration = m_PsPetImproveEffect.duration;
            m_nEffectDuration = Mathf.Max(m_nEffectDuration, tempEffectDuration);

            ParticleSystem[] pss = m_PsPetImproveEffect.GetComponentsInChildren<ParticleSystem>();
            for (int i = 0; i < pss.Length; i++)
            {
                tempEffectDuration = pss[i].duration;
                m_nEffectDuration = Mathf.Max(m_nEffectDuration, tempEffectDuration);
            }

            Animation[] animations = m_PsPetImproveEffect.GetComponentsInChildren<Animation>();
            for (int i = 0; i < animations.Length; i++)
			{
                tempEffectDuration = animations[i].clip.length;
                m_nEffectDuration = Mathf.Max(m_nEffectDuration, tempEffectDuration);
			}
            
            m_PsPetImproveEffect.gameObject.SetActive(false);
        }

        if (m_GoEffectBlocking != null)
        {
            m_GoEffectBlocking.SetActive(false);
        }
    }

    void PlayImproveEffect()
    {
        if (m_PsPetImproveEffect != null)
        {
            // The blocking object is active for as long as the effect plays.
            m_PsPetImproveEffect.gameObject.SetActive(true);
        }

        if (m_GoEffectBlocking != null)
        {
            m_GoEffectBlocking.SetActive(true);
        }

        // Restarting the timer here lets Update measure the full duration from this frame.
        m_bPlayImproveEffect = true;
        m_nEffectPassTime = 0;
    }

    void FinishImproveEffect()
    {
        // Ends the effect, redraws the panels from the values stored in OnGetImproveRes, and then
        // replaces any running coroutine with RefreshImproveInfo.
        m_bPlayImproveEffect = false;
        m_nEffectPassTime = 0;

        if (m_PsPetImproveEffect != null)
        {
            m_PsPetImproveEffect.gameObject.SetActive(false);
        }

        if (m_GoEffectBlocking != null)
        {
            m_GoEffectBlocking.SetActive(false);
        }

        ShowItemCondition();
        ShowMoneyCondition();
        ShowImproveBtn();
        ShowTopQualityTips();

        StopAllCoroutines();
        StartCoroutine("RefreshImproveInfo");
    }

    void OnPressTipsBtn(GameObject go, bool isPress)
    {
        // The flag keeps the state machine's events paired: repeated presses without a release
        // send only one press event, and a release with no press before it sends nothing.
        if (isPress)
        {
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

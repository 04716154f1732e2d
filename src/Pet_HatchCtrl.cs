/*
 * Runs the pet hatching window: a paged egg list, an egg preview in the current PetScene, and a
 * view shown after an egg opens. Clicking an egg stores the selected item and starts
 * InitEggPreview for it; removing or confirming clears the selection with a null preview. Server
 * replies refresh the list, clear the selection after incubation starts, or show the opened pet's
 * name. Several entry points also advance the pet guide when its matching step is current and
 * attach arrows to docked UI positions.
 */
using System;
using UnityEngine;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Item;
using PrideLor.Client.Network.Pet;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Common.Messenger;

public class Pet_HatchCtrl : UIWnd
{
    [SerializeField]
    Pet_HatchEggList    m_hatchEggList;

    [SerializeField]
    UILabel             m_txtPage;

    [SerializeField]
    GameObject          m_BtnScrollLeft;

    [SerializeField]
    GameObject              m_BtnScrollRight;

    /// <summary>
    /// Eggs per page; MaxPage divides by it, so it must not be zero.
    /// </summary>
    [SerializeField]
    private int             m_nItemCount;

    public int ItemCount
    {
        get { return m_nItemCount; }
    }

    PrideLor.Client.Network.Item.CItemBase m_SelectItem;

    [SerializeField]
    GameObject[]            m_arrOpenEggNodes;

    [SerializeField]
    GameObject[]            m_arrOtherNodes;

    [SerializeField]
    UILabel                 m_txtTipsGetPet;

    private PetScene m_petScene;

    /// <summary>
    /// 当前选中道具Index -1表示没有选中
    /// </summary>
    public Int16 SelectItemIndex
    {
        // Returns -1 when nothing is selected; otherwise it returns the item's index narrowed to
        // Int16.
        get
        {
            if (m_SelectItem == null)
                return -1;
            return (Int16)m_SelectItem.m_nIndex;
        }
    }


    public int MaxPage
    {
        // Ceiling division: 7 eggs at 3 per page give (7 + 2) / 3 = 3 pages, and no eggs give 0.
        get { return (PetData.PetEggCount + ItemCount - 1) / ItemCount; }
    }

    [SerializeField]
    UnityEngine.Camera m_uiCamera;

    /// <summary>
    /// Each dock is a guide arrow target; its TL and BR corners are converted to screen points for
    /// the arrow.
    /// </summary>
    [SerializeField]
    Transform m_tranFirstDock;
    [SerializeField]
    Transform m_tranFirstDockTL;
    [SerializeField]
    Transform m_tranFirstDockBR;

    [SerializeField]
    Transform m_tranGetPetDock;
    [SerializeField]
    Transform m_tranGetPetDockTL;
    [SerializeField]
    Transform m_tranGetPetDockBR;

    [SerializeField]
    Transform m_tranCloseDock;
    [SerializeField]
    Transform m_tranCloseDockTL;
    [SerializeField]
    Transform m_tranCloseDockBR;



    void Start()
    {
        // The window opens with the opened-egg view hidden and the normal nodes in place.
        EnableOpenEggView(false);

        NetObserver.AddNetMsgProcessor((ushort)GameMsgType.MSG_S2C_RefreshItem, new NetMsgProcessor(OnMsg_RefreshItem));
        NetObserver.AddNetMsgProcessor((ushort)GameMsgType.MSG_S2C_PetOpenEggRes, OnMsg_GetPetOpenEggRes);
        NetObserver.AddNetMsgProcessor((ushort)GameMsgType.MSG_S2C_PetStartIncubationRes, OnMsg_GetPetStartIncubationRes);
    }

    void InitHatchWnd()
    {
        m_hatchEggList.InitEggList();
    }

    public override void OnShowWnd(WndData wndData)
    {
        // If no PetScene is found, m_petScene stays null and OnClick_ClickEggList refuses clicks.
        if(CSceneBehaviour.Current != null)
        {
            m_petScene = CSceneBehaviour.Current.GetComponent<PetScene>();
            if (m_petScene == null)
            {
                Debug.LogError("Pet_HatchCtrl OnShowWnd, m_petScene can not be null.");
            }
        }
        InitHatchWnd();
        RefreshPage();

        // Only the first matching guide step in this order is handled each time the window opens.
        if (PetGuideData.CheckIsCurrentStepShow(PetGuideData.PetGuideStep.SpeedUpWord))
        {
            Messenger.Broadcast("PetGuide_SpeedUpWord");
            PetGuideData.SetToNextStep(PetGuideData.PetGuideStep.ChooseEgg);
        }
        else if (PetGuideData.CheckIsCurrentStepShow(PetGuideData.PetGuideStep.ChooseEgg))
        {
            Vector3 firstTL = m_uiCamera.WorldToScreenPoint(m_tranFirstDockTL.position);
            Vector3 firstBR = m_uiCamera.WorldToScreenPoint(m_tranFirstDockBR.position);
            PetGuideCtrl.AttachPetGuideArrow(
                SystemTips.GetTipsContent("PetGuide_ChooseEgg"),
                m_tranFirstDock,
                GuideArrowDir.T2B,
                firstTL,
                firstBR);
            PetGuideData.SetToNextStep(PetGuideData.PetGuideStep.ChooseEgg);
        }
        else if (PetGuideData.CheckIsCurrentStepShow(PetGuideData.PetGuideStep.EggShake))
        {
            Messenger.Broadcast("PetGuide_EggShake");
            PetGuideData.SetToNextStep(PetGuideData.PetGuideStep.EggShake);
        }

        base.OnShowWnd(wndData);
    }

    public override void OnHideWnd()
    {
        base.OnHideWnd();
    }

    void OnMsg_GetPetStartIncubationRes(PrideLor.Client.Network.GameMsgBase msg)
    {
        GameMsg_S2C_PetStartIncubationRes msgRes = (GameMsg_S2C_PetStartIncubationRes)msg;

        // Error code 0 means incubation started, so the egg list drops its selection.
        if (msgRes.m_nErrorCode == 0)
        {
            m_hatchEggList.SelectItem(-1);
        }
    }

    public void OnMsg_GetPetOpenEggRes(PrideLor.Client.Network.GameMsgBase msg)
    {
        PrideLor.Client.Network.Pet.GameMsg_S2C_PetOpenEggRes result = (GameMsg_S2C_PetOpenEggRes)msg;

        // A non-zero code is logged as an ePetOpenEggRes value, and the view does not change.
        if (result.m_nErrorCode != 0)
        {
            Debug.Log("PetScene OnMsg_GetPetOpenEggRes Error = " + (ePetOpenEggRes)result.m_nErrorCode);
            return;
        }

        if (m_txtTipsGetPet != null)
        {
            // The tip takes two arguments: an empty first one and the pet's default name.
            m_txtTipsGetPet.text = SystemTips.GetTipsContent("Pet_OpenEggSuc", new string[] { "", result.m_strPetDefaultName });
        }

        EnableOpenEggView(true);

        if (PetGuideData.CheckIsCurrentStepShow(PetGuideData.PetGuideStep.GetPet))
        {
            PetGuideCtrl.AttachPetGuideArrow(
                SystemTips.GetTipsContent("PetGuide_GetPet"),
                m_tranGetPetDock,
                GuideArrowDir.L2R);
            PetGuideData.SendSavePetGuideStep(PetGuideData.PetGuideStep.OpenMyPet);
            PetGuideData.SetToNextStep(PetGuideData.PetGuideStep.GetPet);
        }
    }

    /// <summary>
    /// Shows or hides the opened-egg nodes. The other nodes are moved up to y = 36000 while it
    /// shows, not deactivated, and returned to the local origin afterwards.
    /// </summary>
    public void EnableOpenEggView(bool isEnable)
    {
        for (Int32 i = 0; i < m_arrOpenEggNodes.Length; i++)
        {
            m_arrOpenEggNodes[i].SetActive(isEnable);
        }
        for (Int32 i = 0; i < m_arrOtherNodes.Length; i++)
        {
            m_arrOtherNodes[i].transform.localPosition = isEnable ? new Vector3(0, 36000, 0) : Vector3.zero;
        }
    }

    void OnMsg_RefreshItem(PrideLor.Client.Network.GameMsgBase msgKase)
    {
        m_hatchEggList.RefreshCurrent();
    }

    public void RefreshPage()
    {
        // CurPage is zero-based and shown one-based, so page 0 of 3 reads "1/3".
        int nCurPage = m_hatchEggList.CurPage + 1;
        if (m_txtPage != null)
        {
            m_txtPage.text = nCurPage + "/" + MaxPage;
        }

        m_BtnScrollLeft.SetActive(!(m_hatchEggList.CurPage == 0));
        // The right button hides on the last page and also when there are no eggs (MaxPage 0).
        m_BtnScrollRight.SetActive(!(m_hatchEggList.CurPage == MaxPage - 1 || MaxPage == 0));
    }

    public void OnClick_SureGetPet()
    {
        EnableOpenEggView(false);
        m_SelectItem = null;
        m_hatchEggList.SelectItem(-1);
        // A null item clears the egg preview in the scene.
        MainGame.maingame.StartCoroutine(m_petScene.InitEggPreview(null));

        if (PetGuideData.CheckIsCurrentStepShow(PetGuideData.PetGuideStep.OutIncubator))
        {
            Vector3 closeTL = m_uiCamera.WorldToScreenPoint(m_tranCloseDockTL.position);
            Vector3 closeBR = m_uiCamera.WorldToScreenPoint(m_tranCloseDockBR.position);
            PetGuideCtrl.AttachPetGuideArrow(
                SystemTips.GetTipsContent("PetGuide_NormalClick"),
                m_tranCloseDock,
                GuideArrowDir.R2L,
                closeTL,
                closeBR);
            PetGuideData.SetToNextStep(PetGuideData.PetGuideStep.OpenMyPet);
        }
    }

    public void OnClick_ClickEggList(GameObject itemObj)
    {
        if (m_petScene == null)
        {
            Debug.LogError("Pet_HatchCtrl OnClick_ClickEggList ,PetScene Can not be null.");
            return;
        }

        // Selection is refused while an egg is incubating.
        if (m_petScene.IsIncubating)
        {
            TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("Pet_HatchIsIncubating"));
            return;
        }

        PetEggGlobItem cItemBase = itemObj.GetComponent<PetEggGlobItem>();
        if (cItemBase == null)
        {
            Debug.LogError("[Error] obj has no GlobUI_GoodsItem " + itemObj);
            return;
        }

        m_SelectItem = cItemBase.CurItemBase;

        // The item index is narrowed to short for the list's selection.
        m_hatchEggList.SelectItem((short)m_SelectItem.m_nIndex);

        MainGame.maingame.StartCoroutine(m_petScene.InitEggPreview(m_SelectItem));
    }

    public void OnClick_RemoveEgg(GameObject itemObj)
    {
        m_SelectItem = null;
        m_hatchEggList.SelectItem(-1);
        MainGame.maingame.StartCoroutine(m_petScene.InitEggPreview(null));
    }

    /// <summary>
    /// 关闭 蛋仓信息显示
    /// </summary>
    public void OnClick_Close()
    {
        // Hides the window and also tells the scene to close it.
        UIMgr.HideUI(UIID);
        if (CSceneBehaviour.Current != null)
        {
            PetScene petScene = CSceneBehaviour.Current.gameObject.GetComponent<PetScene>();
            if (petScene != null)
            {
                petScene.CloseUIWnd(UIID);
            }
        }
    }
}

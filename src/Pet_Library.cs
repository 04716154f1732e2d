/*
 * Runs a pet library screen. It shows a paged list of pets for one attribute type, a bar with the
 * share of those pets that are active, an info panel, and a 3D model of the clicked pet.
 * InitPetList stores the page and type first. If the library ID list is not loaded yet, it sends a
 * request and returns. OnMsg_GetLibraryPetList later re-runs it with the stored values. Clicking a
 * pet restarts the CreatePetModel coroutine. Only one model and its UI camera key are held at a
 * time, and they are torn down either in one call or across frames.
 */
using UnityEngine;
using System.Collections;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Pet;

public class Pet_Library : NetMonoBehaviour
{
	[SerializeField]
	private Pet_LibraryList m_PetLibraryList;
	[SerializeField]
	private Pet_LibraryInfo m_PetLibraryInfo;
	[SerializeField]
	private TabCtrl_ArrowType m_TabCtrl;
	[SerializeField]
	private UIDraggablePanel m_DragPanel;
	[SerializeField]
	private UILabel m_txtPage;
	[SerializeField]
	private UISlider m_ProcessBar;
	/// <summary>
	/// Pets per page and the divisor in MathMaxPage, so it must be set above zero in the inspector.
	/// </summary>
	[SerializeField]
	private int m_nItemCount;
    [SerializeField]
    private Camera m_showCamera;
    [SerializeField]
    private PetScrutinizeControl m_petViewCtrl;
    [SerializeField]
    private Transform m_petViewTopLeft;
    [SerializeField]
    private Transform m_petViewBtmRight;
    [SerializeField]
    private UISprite m_modelLoadingAni;
    [SerializeField]
    private BoxCollider m_modelLoadingBlock;
	
	/// <summary>
	/// Kept so that a network response can re-run InitPetList on the page last asked for.
	/// </summary>
	private int m_nCurPage = 0;
	private int m_nMaxPage = 0;

    private Pet m_petModel;
    /// <summary>
    /// Key of the UI camera made for m_petModel, handed to the viewer and needed to destroy that
    /// camera; reset to 0 once it is destroyed.
    /// </summary>
    private int m_nPetCameraKey = 0;

    /// <summary>
    /// Attribute type of the last InitPetList call, reused by OnMsg_GetLibraryPetList.
    /// </summary>
    private byte m_curPetAttType;

	public int MaxPage
	{
		get
		{
			return m_nMaxPage;
		}
	}

	public int ItemCount
	{
		get
		{
			return m_nItemCount;
		}
	}

    /// <summary>
    /// Write-only switch for the loading spinner and the collider object shown with it; either one
    /// may be left unassigned.
    /// </summary>
    public bool Loading
    {
        set
        {
            if (m_modelLoadingAni != null)
            {
                m_modelLoadingAni.gameObject.SetActive(value);
            }
            if (m_modelLoadingBlock != null)
            {
                m_modelLoadingBlock.gameObject.SetActive(value);
            }
        }
    }

	void Start()
	{
        NetObserver.AddNetMsgProcessor(NetMsgID.PetGetLibraryBaseInfoRes, OnMsg_GetLibraryBaseInfo);
        NetObserver.AddNetMsgProcessor(NetMsgID.PetGetLibraryPetListRes, OnMsg_GetLibraryPetList);
	}
	
	public void InitPetList(int nPage, byte petAttType)
	{
		// Both values are stored before the early return, so a re-run after the server replies
		// uses the page and type that were requested.
		m_nCurPage = nPage;
        m_curPetAttType = petAttType;

        // Without the library ID list, nothing is drawn: a request goes out, a wait indicator
        // starts, and the list, page count and bar keep their previous state.
        if (!PetData.CheckHasLibraryIDList())
        {
            GameMsg_C2S_GetPetLibraryTypeList req = new GameMsg_C2S_GetPetLibraryTypeList();
            req.m_nRoleID = NewPlayer.MainPlayer.RoleAttr.RoleID;
            MainLogic.SendMsg(req);
            MsgWaitControl.StartWaiting(GameMsgType.MSG_S2C_Pet_GetPetLibraryTypeListRes);
            return;
        }

		m_nMaxPage = MathMaxPage(petAttType);
		m_PetLibraryList.InitLibrary(nPage, petAttType);

        // Float counts make the division give a fraction: for example, 3 active of 8 sets the bar
        // to 0.375. A count of 0 is routed to 0 rather than dividing 0 by 0.
        float curCount = PetData.GetPetCountByAtt(petAttType);
        float activeCount = PetData.GetPetActiveCountByAtt(petAttType);

        if (curCount == 0)
        {
            SetPercent(0);
        }
        else
        {
            SetPercent(activeCount / curCount);
        }
	}

    private void OnMsg_GetLibraryBaseInfo(GameMsgBase msg)
    {
        m_PetLibraryList.RefreshPetList();
    }

    private void OnMsg_GetLibraryPetList(GameMsgBase msg)
    {
        InitPetList(m_nCurPage, m_curPetAttType);
    }

	public void ChangeTabItem(byte petType)
	{
        m_nCurPage = 0;
        InitPetList(m_nCurPage, petType);
	}

    public void OnClick_ScrollLeft()
    {
        m_DragPanel.Scroll(-0.2f);
    }

    public void OnClick_ScrollRight()
    {
        m_DragPanel.Scroll(0.2f);
    }

    public void OnClick_PetItem(PetBaseInfo petInfo, byte nQulity)
    {
        if (petInfo == null)
        {
            Debug.LogError("Pet_Library OnClick_PetItem, petInfo ==  NULL");
            return;
        }

        // The info panel shows "??" when the clicked quality is above the pet's own quality or the
        // pet ID is 0. The model below is still built in both cases.
        if (nQulity > petInfo.m_nPetQuality || petInfo.m_nPetID == 0)
        {
            m_PetLibraryInfo.Init(null, 0);
        }
        else
        {
            m_PetLibraryInfo.Init(petInfo, nQulity);
        }
        
        PlayerPet gtPP = PlayerPet.CopyFrom(petInfo);
        // The model is built at the clicked quality rather than at the quality stored for the pet.
        gtPP.m_nPetQlt = nQulity;

        CreatePet3DView(gtPP);
    }
	
	public void SetPage(int nCurPage)
	{
		// Pages are zero-based inside the code and one-based on screen: page index 0 of 3 reads
		// "1/3".
		m_txtPage.text = (nCurPage + 1) + "/" + m_nMaxPage;
	}
	
	private void SetPercent(float nPercent)
	{
		m_ProcessBar.sliderValue = nPercent;
	}

	/// <summary>
	/// Example: 8 pets with 4 per page gives (8+4-1)/4 = 2 pages; 7 gives 2; no pets still gives
	/// 1 page. An m_nItemCount of 0 throws.
	/// </summary>
	public int MathMaxPage(byte petAttType)
	{
		int nCount = PetData.GetPetCountByAtt(petAttType);
		
		nCount = Mathf.Max(1, (nCount + m_nItemCount - 1) / m_nItemCount);
		
		return nCount;
	}

    public void CreatePet3DView(PlayerPet playerPet)
    {
        // Both calls use the string name, so StopCoroutine can halt an earlier load. Rapid clicks
        // then leave only the newest CreatePetModel running.
        StopCoroutine("CreatePetModel");
        StartCoroutine("CreatePetModel", playerPet);
    }

    /// <summary>
    /// Spreads the destroy across frames and clears m_petModel only when it is finished.
    /// ClearLibrary runs it on MainGame.
    /// </summary>
    public IEnumerator DeletePetModel()
    {
        if (m_petModel != null)
        {
            m_petModel.DestroyUIPetCamera(m_nPetCameraKey);
            m_nPetCameraKey = 0;

            IEnumerator itor = m_petModel.DestroyPet();
            while (itor.MoveNext())
            {
                yield return null;
            }
            m_petModel = null;
        }
    }

    /// <summary>
    /// Same teardown as DeletePetModel but done in one call, so CreatePetModel can drop the old
    /// model before building a new one.
    /// </summary>
    public void DeletePetModelSync()
    {
        if (m_petModel != null)
        {
            m_petModel.DestroyUIPetCamera(m_nPetCameraKey);
            m_nPetCameraKey = 0;

            m_petModel.DestroyPetSync();
            m_petModel = null;
        }
    }

    private IEnumerator CreatePetModel(PlayerPet playerPet)
    {
        Loading = true;

        DeletePetModelSync();

        // m_petModel is set before the first yield, so if this coroutine is restarted mid-load,
        // DeletePetModelSync in the new run removes the partly built model.
        m_petModel = Pet.CreatePetLogic(playerPet, NewPlayer.MainPlayer.RoleAttr.RoleID, false);

        IEnumerator itor = m_petModel.CreatePetPhysics(true, false);
        while (itor.MoveNext())
        {
            yield return null;
        }

        // The camera is created after the physics load finishes and is bounded on screen by the
        // two view transforms. Its key goes to the viewer control below.
        m_nPetCameraKey = m_petModel.CreateUIPetCamera(m_petViewTopLeft.position, m_petViewBtmRight.position, m_showCamera, new CameraLevel(CameraLevel.Default), GameLayer.Pet);
        m_petModel.transform.localPosition = new Vector3(0, -3600, 0);
        
        m_petViewCtrl.InitControl(m_petModel, m_nPetCameraKey);

        Loading = false;
    }

    public void ClearLibrary()
    {
        if(m_TabCtrl != null)
        {
            m_TabCtrl.ResetArrowTo(0);
        }
        else
        {
            Debug.LogError("Pet_Library ClearLibrary, m_TabCtrl can not be null.");
        }

        PetData.ClearEmptyInfoInLibraryList();

        // Run on MainGame rather than on this component, so the frame-by-frame destroy keeps going
        // even if this object is deactivated.
        MainGame.maingame.StartCoroutine(DeletePetModel());
    }
}

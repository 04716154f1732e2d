/*
 * Shows a wedding bless card: it fills labels from a WeddingBlessCardInfo and renders the groom,
 * the bride and their pets as 3D models inside the window. Inited fills the labels and starts
 * ShowPlayers. ShowPlayers asks the server for both persons' info. Each reply reaches
 * OnGetPersonInfoResult, which starts ShowBoyModel or ShowGirlModel. These set m_boyReady and
 * m_girlReady, and ShowPlayers waits on both before it prepares and plays the couple animations.
 * After that, animation events and Update replay a random animation pair every two seconds.
 * ClearData releases the animations, players and pets; it runs on hide and before each new card.
 */
using PrideLor.Client.Common;
using PrideLor.Client.Loader;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Wedding;
using PrideLor.Client.Data;
using PrideLor.Client.Data.Tips;
using System.Collections.Generic;
using UnityEngine;


public class WeddingBlessCard_Control : UIWnd {
	
	[SerializeField] private UILabel m_groomName = null;
	[SerializeField] private UILabel m_brideName = null;

	[SerializeField] private UILabel m_coupleData = null;
	[SerializeField] private UILabel m_marriageData = null;

	[SerializeField] private UILabel m_blessValue = null;
	[SerializeField] private UILabel m_rankValue = null;
	[SerializeField] private UILabel m_intimacyValue = null;

	[SerializeField] private UILabel m_loveDeclaration = null;
	[SerializeField] private Transform m_CaptureDock = null;
	[SerializeField] private Transform m_ShowRectTL = null;
	[SerializeField] private Transform m_ShowRectBR = null;
	[SerializeField] private Transform m_PetShowRectTL = null;
	[SerializeField] private Transform m_PetShowRectBR = null;

	[SerializeField] private Camera m_ShowCamera = null;
	[SerializeField] private PlayerScrutinizeControl m_ScrutinizeControl = null;
	[SerializeField] private PetScrutinizeControl m_PetScrutinizeControl = null;
	

    [SerializeField] private GameObject[] m_HiddenUI = null;

	/// <summary>
	/// Both models are placed at this far-off spot, away from the scene. They are seen only through
	/// the UI cameras that map them into the show rectangles.
	/// </summary>
	private Vector3 m_playerPosition = new Vector3(-10000f,0,0);	

	private NewPlayer m_GroomPlayer = null;
	private NewPlayer m_BridePlayer = null;
	private Pet m_GroomPet = null;
	private Pet m_BridePet = null;
	/// <summary>
	/// One pet camera is shared by both pets. Whichever pet finishes loading first creates it, and
	/// the key stays 0 until then.
	/// </summary>
	private int m_nPetCameraKey = 0;
	private int m_nCouplePetAniCount = 0;

	private WeddingBlessCardInfo m_cardInfo = null;
	private bool m_boyReady = false;
	private bool m_girlReady = false;

    #region Hotfix

    /// <summary>
    /// Countdown in seconds, armed by PlayAinmationEvent. When it drops below zero it is reset and
    /// one new random animation pair plays. At about 60 fps that takes roughly 120 frames.
    /// </summary>
    float interval = 2f;
    bool startWatch = false;

    void Update()
    {
        if (startWatch)
        {
            interval -= Time.deltaTime;
            if (interval < 0)
            {
                interval = 2f;
                startWatch = false;
                this.PlayAinmation();
            }
        }
    }

    #endregion

    List<string> m_boyAniList = null;
    List<string> m_girlAniList = null;

    /// <summary>
    /// If ExData is present but is not a WeddingBlessCardInfo, the window is only marked ready and
    /// nothing is loaded.
    /// </summary>
    public override void OnShowWnd(WndData wndData) {
    	if(wndData != null && wndData.ExData != null) {
    		WeddingBlessCardInfo cardInfo = wndData.ExData as WeddingBlessCardInfo;
			if(cardInfo != null) {
				Inited(cardInfo);
			}else {
				m_bReadyShow = true;
			}	
		}else {
			Debug.LogError("Init UI_WeddingBlessCard fail");
		}
    }

    public override void OnHideWnd() {
    	// The photo capture is detached before ClearData runs, and ClearData destroys the models.
    	PhotoCaptureControl.DettachPhotoCapture();
    	ClearData();

        base.OnHideWnd();
    }
    
	void Start() {
		NetObserver.AddNetMsgProcessor(GameMsgType.MSG_S2C_GetPersonInfoResult, OnGetPersonInfoResult);
	}

	/// <summary>
	/// ClearData runs first so that models, animations and ready flags from a previously shown card
	/// do not mix with this one.
	/// </summary>
	void Inited(WeddingBlessCardInfo cardInfo) {
		ClearData();
		m_cardInfo = cardInfo;
		m_groomName.text = cardInfo.m_maleRoleName;
		m_brideName.text = cardInfo.m_femaleRoleName;
		// Both dates arrive as integers and are converted from a 1970-based count, then formatted
		// as year-month-day.
		m_coupleData.text = CommonFunc.GetDateTimeByInt32From1970((int)cardInfo.m_coupleData).ToString("yyyy-MM-dd");
		m_marriageData.text = CommonFunc.GetDateTimeByInt32From1970((int)cardInfo.m_marriageData).ToString("yyyy-MM-dd");

		m_blessValue.text = cardInfo.m_blessingValue.ToString();
		// A rank of zero or less shows the localized No_Ranking text instead of a number.
		if(cardInfo.m_rankId <= 0) {
			m_rankValue.text = SystemTips.GetTipsContent("No_Ranking");
		} else {
			m_rankValue.text = cardInfo.m_rankId.ToString();
		}
		m_intimacyValue.text = cardInfo.m_intimacy.ToString();

		m_loveDeclaration.text = cardInfo.m_loveDeclaration;

		// The photo button is attached only for the viewer's own card: they must have a couple, be
		// married, and their pair id must match the card's couple id.
		if(CoupleData.m_HasCouple && CoupleData.m_MyCoupleInfo.m_HasMarried && CoupleData.m_pairId == cardInfo.m_coupleId) {
			PhotoCaptureControl.AttachPhotoCapture(m_CaptureDock, false,
			                                              new PhotoCaptureControl.StartPhotoCallback(this.OnStartPhotoCallback),
			                                              new PhotoCaptureControl.FinishPhotoCallback(this.OnEndPhotoCallback),
			                                              ShareUIFlag.None);
		}

		StartCoroutine(ShowPlayers());
	}

	System.Collections.IEnumerator ShowPlayers() {
		GameMsg_C2S_GetPersonInfo msg = new GameMsg_C2S_GetPersonInfo();
		msg.m_RoleID = m_cardInfo.m_maleRoleId;
		MainLogic.SendMsg(msg);

		msg = new GameMsg_C2S_GetPersonInfo();
		msg.m_RoleID = m_cardInfo.m_femaleRoleId;
		MainLogic.SendMsg(msg);

		// The boy and girl lists are paired by position, and PlayAinmation uses one index for
		// both. A length mismatch is only logged, not corrected.
		m_boyAniList = StaticData.CoupleAnimationMgr.GetCoupleAnimation(true);
		m_girlAniList = StaticData.CoupleAnimationMgr.GetCoupleAnimation(false);
		if(m_boyAniList.Count != m_girlAniList.Count) {
			Debug.LogError("WeddingBlessCard_Control couple animation data error");
		}
		
		// The readiness flags are set at the ends of ShowBoyModel and ShowGirlModel, which start
		// only after the server replies. This loop therefore polls once per frame until both
		// models exist.
		while(!m_boyReady || !m_girlReady) {
			yield return null;
		}
		
		System.Collections.IEnumerator itor = null;
		PlayerWorldStyle boyStyle = (PlayerWorldStyle)m_GroomPlayer.RoleStyle;
		if(boyStyle != null) {
			itor = boyStyle.PrepareCoupleAnimation(true,this.gameObject,m_boyAniList);
			// The inner iterator is stepped by hand, one step per frame. Any value it yields, such
			// as a wait instruction, is discarded rather than honored.
			while(itor.MoveNext()) {
				yield return null;
			}
		} else {
			Debug.LogError("Boy PlayerWorldStyle can not be null.");
		}
		
		PlayerWorldStyle girlStyle = (PlayerWorldStyle)m_BridePlayer.RoleStyle;
		if(girlStyle != null) {
			itor = girlStyle.PrepareCoupleAnimation(false,this.gameObject,m_girlAniList);
			while(itor.MoveNext()) {
				yield return null;
			}
		} else {
			Debug.LogError("Girl PlayerWorldStyle can not be null.");
		}
		
		if(m_GroomPet != null) {
			PetWorldStyle gtStyle = (PetWorldStyle)m_GroomPet.PetStyle;
			if(gtStyle != null) {
				itor = gtStyle.PrepareCoupleAnimation(true);
				while(itor.MoveNext()) {
					yield return null;
				}
			}
		}
		
		if(m_BridePet != null) {
			PetWorldStyle gtStyle = (PetWorldStyle)m_BridePet.PetStyle;
			if(gtStyle != null) {
				itor = gtStyle.PrepareCoupleAnimation(false);
				while(itor.MoveNext()) {
					yield return null;
				}
			}
		}
		
		PlayAinmation();
		
		// The window counts as ready only after the first animation has played.
		m_bReadyShow = true;
	}

	void OnClickCloseBtn() {
		UIMgr.HideUI(UIID);
        return;
	}

	void ClearData() {
		m_groomName.text = string.Empty;
		m_brideName.text = string.Empty;
		m_coupleData.text = string.Empty;
		m_marriageData.text = string.Empty;
		m_blessValue.text = string.Empty;
		m_rankValue.text = string.Empty;
		m_intimacyValue.text = string.Empty;

		m_loveDeclaration.text = string.Empty;
		m_cardInfo = null;
		m_boyReady = false;
		m_girlReady = false;
		
		// Names from both lists are collected and each one is released once per occurrence. A name
		// that appears in both lists is therefore released twice.
		List<string> ls = new List<string>();
		if(m_boyAniList != null) {
			ls.AddRange(m_boyAniList);
		}
		if(m_girlAniList != null) {
			ls.AddRange(m_girlAniList);
		}
		for(int i=0, cnt=ls.Count; i<cnt; i++) {
			AnimationLoader.ReleaseSignleAnimation(ls[i]);	
		}
		m_boyAniList = null;
		m_girlAniList = null;
		
		// Each field is nulled before its destroy coroutine starts, so later calls see the slot as
		// empty. The coroutines run on MainGame.maingame rather than on this window, so they do
		// not depend on this window's object staying active.
		if(m_GroomPlayer != null) {
			NewPlayer boy = m_GroomPlayer;
			m_GroomPlayer = null;
			MainGame.maingame.StartCoroutine(boy.DestroyPlayer());
		}
		if(m_BridePlayer != null) {
			NewPlayer girl = m_BridePlayer;
			m_BridePlayer = null;
			MainGame.maingame.StartCoroutine(girl.DestroyPlayer());
		}
		
		if(m_GroomPet != null) {
			Pet pet = m_GroomPet;
			m_GroomPet = null;
			// The shared pet camera is released through the groom pet when it exists. The key is
			// then zeroed, so the bride pet's release below receives 0.
			pet.DestroyUIPetCamera(m_nPetCameraKey);
			m_nPetCameraKey = 0;
			MainGame.maingame.StartCoroutine(pet.DestroyPet());
		}
		if(m_BridePet != null) {
			Pet pet = m_BridePet;
			m_BridePet = null;
			pet.DestroyUIPetCamera(m_nPetCameraKey);
			m_nPetCameraKey = 0;
			MainGame.maingame.StartCoroutine(pet.DestroyPet());
		}
	}

	void OnStartPhotoCallback() {
        // During capture the chat scroll and every object in m_HiddenUI are hidden, and
        // OnEndPhotoCallback restores them.
        ChatUI_ScrollAnCtrl.Instance.ShowScorllAn(false);
        for (int i = 0; i < m_HiddenUI.Length; ++i)
			m_HiddenUI [i].SetActive (false);
	}

	void OnEndPhotoCallback() {
        ChatUI_ScrollAnCtrl.Instance.ShowScorllAn(true);
        for (int i = 0; i < m_HiddenUI.Length; ++i)
			m_HiddenUI [i].SetActive (true);
	}

	void OnGetPersonInfoResult(GameMsgBase msg) {
		GameMsg_S2C_GetPersonInfoResult info = msg as GameMsg_S2C_GetPersonInfoResult;
		// A reply that arrives after ClearData, or before any card was shown, is ignored.
		if(m_cardInfo == null) {
			return;
		}

		if(GetPersonSexType(info.personInfo) == Sex_Type.Male) {
			StartCoroutine(ShowBoyModel(info.personInfo));
		} else {
			StartCoroutine(ShowGirlModel(info.personInfo));
		}
	}

	/// <summary>
	/// When the card has a nonzero m_nSmallRoleId, the role sent in the person's sex field is
	/// ignored. For example, if m_nSmallRoleId is 42, the reply for role 42 is treated as Female
	/// and becomes the bride, and any other role becomes the groom. Otherwise the sex comes from
	/// m_cSex.
	/// </summary>
	Sex_Type GetPersonSexType(PersonInfo personInfo) {
		Sex_Type type = (Sex_Type)personInfo.m_cSex;
		if(m_cardInfo.m_nSmallRoleId != 0) {
			if(personInfo.m_nRoleId == m_cardInfo.m_nSmallRoleId) {
				type = Sex_Type.Female;
			} else {
				type = Sex_Type.Male;
			}
		}
		return type;
	}
	
	System.Collections.IEnumerator ShowBoyModel(PersonInfo m_PlayerInfo) {
		BriefAttr attr = new BriefAttr();
		attr.m_strRoleName = m_PlayerInfo.m_roleName;
		// The model's body type still follows m_cSex, even when GetPersonSexType placed this
		// person on the groom side.
		attr.m_bIsBoy = m_PlayerInfo.m_cSex == 1;
		attr.m_nSkinColor = m_PlayerInfo.m_cSkin; 
		
		m_GroomPlayer = NewPlayer.CreateLogic(attr, true, m_PlayerInfo.m_ItemPacket, m_PlayerInfo.m_GenePacket);
		System.Collections.IEnumerator itor = m_GroomPlayer.CreatePhysics(false, PhysicsType.Player);
		while(itor.MoveNext()) 
			yield return null;
		
		m_GroomPlayer.transform.position = m_playerPosition;
		// Only the groom gets the UI role camera and the scrutinize control. The bride is instead
		// switched to World style and moved onto the Player_UI layer in ShowGirlModel.
		m_GroomPlayer.CreateUIRoleCamera(m_ShowRectTL.position,m_ShowRectBR.position, m_ShowCamera);
		m_ScrutinizeControl.TargetPlayer = m_GroomPlayer;
		
		if(m_PlayerInfo.m_PlayerPet != null) {
			m_GroomPet = Pet.CreatePetLogic(m_PlayerInfo.m_PlayerPet, m_PlayerInfo.m_nRoleId, false);
			itor = m_GroomPet.CreatePetPhysics(true, false);
			while(itor.MoveNext()) 
				yield return null;
			
			m_GroomPet.transform.position = m_playerPosition;
			// Only the first pet to load creates the shared pet camera and becomes the pet
			// scrutinize target. A pet that finishes later is just switched to World style.
			if(m_nPetCameraKey == 0) {
				m_nPetCameraKey = m_GroomPet.CreateUIPetCamera(m_PetShowRectTL.position,m_PetShowRectBR.position,
				                                               m_ShowCamera,new CameraLevel(CameraLevel.UICross),GameLayer.Pet);
				m_PetScrutinizeControl.InitControl(m_GroomPet,m_nPetCameraKey);
			} else {
				m_GroomPet.CurrentStyle = PlayerStyleType.World;
			}
		}
		
		m_boyReady = true;
		// The groom is scaled to 1.058 times normal size, and the bride stays at 1.
		ResetRoleSize (m_GroomPlayer, Sex_Type.Male);
	}

	System.Collections.IEnumerator ShowGirlModel(PersonInfo info) {
		BriefAttr attr = new BriefAttr();
		attr.m_strRoleName = info.m_roleName;
		attr.m_bIsBoy = info.m_cSex == 1;
		attr.m_nSkinColor = info.m_cSkin; 
		
		m_BridePlayer = NewPlayer.CreateLogic(attr, true, info.m_ItemPacket, info.m_GenePacket);
		System.Collections.IEnumerator itor = m_BridePlayer.CreatePhysics(false, PhysicsType.Player);
		while(itor.MoveNext())
			yield return null;
		
		m_BridePlayer.transform.position = m_playerPosition;
		m_BridePlayer.CurrentStyle = PlayerStyleType.World;
		
		GlobalFunc.SetLayer(m_BridePlayer.gameObject, GameLayer.Player_UI, true, GameLayer.NONE);
		
		if(info.m_PlayerPet != null) {
			m_BridePet = Pet.CreatePetLogic(info.m_PlayerPet, info.m_nRoleId, false);
			itor = m_BridePet.CreatePetPhysics(true, false);
			while(itor.MoveNext()) 
				yield return null;
			
			m_BridePet.transform.position = m_playerPosition;
			if(m_nPetCameraKey == 0) {
				m_nPetCameraKey = m_BridePet.CreateUIPetCamera(m_PetShowRectTL.position,m_PetShowRectBR.position,
				                                               m_ShowCamera,new CameraLevel(CameraLevel.UICross),GameLayer.Pet);
				m_PetScrutinizeControl.InitControl(m_BridePet,m_nPetCameraKey);
			} else {
				m_BridePet.CurrentStyle = PlayerStyleType.World;
			}
		}
		
		m_girlReady = true;
		ResetRoleSize (m_BridePlayer, Sex_Type.Female);
	}
	
	void PlayAinmation() {
		int girlCount = m_girlAniList.Count;
		// Random.Range with int bounds excludes the upper bound. With three girl animations, the
		// index is 0, 1 or 2 and is used in both lists.
		int index = UnityEngine.Random.Range(0,girlCount);
		string boyAni = m_boyAniList[index];
		if(!string.IsNullOrEmpty(boyAni)) {
			PlayerWorldStyle boy = (PlayerWorldStyle)m_GroomPlayer.RoleStyle;
			if(boy != null) {
				boy.PlaySingleAnimation(boyAni);
			}
		}
		
		string girlAni = m_girlAniList[index];
		if(!string.IsNullOrEmpty(girlAni)) {
			PlayerWorldStyle girl = (PlayerWorldStyle)m_BridePlayer.RoleStyle;
			if(girl != null) {
				girl.PlaySingleAnimation(girlAni);
			}
		}
		
		// Both pets use the same index, so their couple animations stay matched.
		index = UnityEngine.Random.Range(0,m_nCouplePetAniCount);
		if(m_GroomPet != null) {
			PetWorldStyle boyPet = (PetWorldStyle)m_GroomPet.PetStyle;
			if(boyPet != null) {
				boyPet.PlayCoupleAnimation(index);
			}
		}
		if(m_BridePet != null) {
			PetWorldStyle girlPet = (PetWorldStyle)m_BridePet.PetStyle;
			if(girlPet != null) {
				girlPet.PlayCoupleAnimation(index);
			}
		}
	}

	/// <summary>
	/// This restarts the two-second countdown that Update watches. If it is called again before the
	/// countdown ends, the countdown begins again from 2.
	/// </summary>
	void PlayAinmationEvent(AnimationEvent aEvent) {
        interval = 2f;
        startWatch = true;
	}

	void ResetRoleSize(NewPlayer player, Sex_Type sexType) {
		Vector3 newScale = Vector3.one;
		if (sexType == Sex_Type.Male)
        {
            newScale = Vector3.one * 1.058f;
        }
		player.transform.localScale = newScale;		
	}
}

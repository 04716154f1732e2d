/*
 * Shows one pet in the pet window. ShowPetInfo fills the labels at once, then restarts the
 * InitPetInfo coroutine, which loads the icon, then the skill list, then the 3D model, each only
 * after the one before has finished. The window holds at most one pet model at a time, together
 * with its UI camera key and a registered model position. ShowPetModel and HidePetModel tear these
 * down in the same order: camera, field, position, then the model itself. Update counts the
 * recovery time down, and the net handlers registered in Start apply the server's rename, unload
 * and carry replies to the shown pet. Pet guide arrows are attached when the window opens, when a
 * pet is shown and when the carry button is clicked.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using PrideLor.Client.Network;
using PrideLor.Client.Network.Pet;


/// <summary>
/// The pet window (UI_PetSystem): shows one pet's details; for the player's own pet it also drives
/// the carry/unload button, exp bar, endurance bar and recovery countdown, which are left untouched
/// for a friend's pet. The pet list beside it chooses the pet shown, and the library page lists the
/// pet kinds of each attribute.
/// </summary>
public class Pet_InfomationControl : UIWnd
{
	#region VAR
	[SerializeField]
	private Pet_PetInfoListControl m_PetInfoListControl;
	[SerializeField]
	private Pet_InfomationChangeName m_InfoChangeName;
	[SerializeField]
	private Pet_InfomationSkillList m_InfoSkillList;
	[SerializeField]
	private Pet_GlobItem m_PetIcon;

	[SerializeField]
	private UILabel m_LabelNewName;
	[SerializeField]
	private UILabel m_LabelName;
	[SerializeField]
	private UILabel m_LabelAttribute;
	[SerializeField]
	private UILabel m_LabelLevel;
	[SerializeField]
	private UILabel m_LabelExp;
	[SerializeField]
	private UILabel m_LabelEndurance;
	[SerializeField]
	private UILabel m_LabelRecovery;
	[SerializeField]
	private UILabel m_LabelUpgrade;
	[SerializeField]
	private UILabel m_LabelCarryBtnWord;

	[SerializeField]
	private UISprite m_SpritePotential;
	[SerializeField]
	private UISprite m_SpriteExpBar;
	[SerializeField]
	private float m_nExpBarMaxLength = 100;
	[SerializeField]
	private UISprite m_SpriteEnduranceBar;
	[SerializeField]
	private float m_nEnduranceBarMaxLength = 100;

	[SerializeField]
	private UILabel m_LabelNoPetTips;
	[SerializeField]
	private GameObject m_GoTipsBubble;
	/// <summary>
	/// Shown while a pet is displayed and hidden when none is; a null entry is logged and skipped,
	/// and the loop carries on.
	/// </summary>
	[SerializeField]
	private GameObject[] m_GoArrayHide = null;
	/// <summary>
	/// Together with m_TransButtomRight, marks the world-space corners of the rectangle the pet's
	/// UI camera renders into.
	/// </summary>
	[SerializeField]
	private Transform m_TransTopLeft;
	[SerializeField]
	private Transform m_TransButtomRight;
	[SerializeField]
	private Camera m_Camera = null;
	[SerializeField]
	private PetScrutinizeControl m_PetScrutinizeControl = null;
	
	/// <summary>
	/// Each dock group is an arrow anchor plus two corners whose screen projection gives the guide
	/// arrow's target rectangle; item is for the select-pet step, carry for select-carry, close for
	/// close-pet.
	/// </summary>
	[SerializeField]
	private Transform m_itemDock;
	[SerializeField]
	private Transform m_itemDockTL;
	[SerializeField]
	private Transform m_itemDockBR;
	[SerializeField]
	private Transform m_carryDock;
	[SerializeField]
	private Transform m_carryDockTL;
	[SerializeField]
	private Transform m_carryDockBR;
	[SerializeField]
	private Transform m_closeDock;
	[SerializeField]
	private Transform m_closeDockTL;
	[SerializeField]
	private Transform m_closeDockBR;

	[SerializeField]
	private Pet_Library m_PetLibrary;
	// The library's attribute tabs, in the order of the attributes from 1.
	[SerializeField]
	private GameObject[] m_LibraryTabs;

	/// <summary>
	/// Only FromMyPet makes ShowPetInfo update the carry button, exp bar, endurance bar and
	/// recovery countdown.
	/// </summary>
	private PetInfoType m_enumPetInfoType = PetInfoType.FromMyPet;
	/// <summary>
	/// Key returned by CreateUIPetCamera and needed to destroy that camera; 0 while no camera
	/// exists.
	/// </summary>
	private int m_nPetCameraKey = 0;

	private Pet m_PetModel = null;
	/// <summary>
	/// Slot returned by ObjectPositionData.RegistModelPosition; it is handed back through
	/// UnRegistModelPosition, whose return value replaces it.
	/// </summary>
	private Vector3 m_PetPos = ObjectPositionData.DefaultPositon;

	private PetBaseInfo m_PetInfo = null;
	private uint m_nCurPetID = 0;

	/// <summary>
	/// Set by SetRecoveryTime when seconds remain; Update refreshes the recovery label only while
	/// it is true.
	/// </summary>
	private bool m_bNeedRecovery = false;
	/// <summary>
	/// True when the shown pet is the carried one, so the carry button sends an unload request
	/// instead of a carry request.
	/// </summary>
	private bool m_bUnloadCurPet = false;
	/// <summary>
	/// Seconds left until endurance recovery, copied from the pet info and decremented locally so
	/// the info itself is not changed.
	/// </summary>
	private float m_nCurRecoveryTime = 0;
	/// <summary>
	/// True while ShowPetModel has the loading overlay up, so HidePetModel can close it when it
	/// stops that coroutine midway.
	/// </summary>
	private bool m_bLoadingShown = false;
	#endregion


	#region INIT
	public override void OnShowWnd(WndData wndData)
	{
		// The pet info is filled before the base window show runs.
		InitMyPetInfo();
		base.OnShowWnd(wndData);
	}

	public override void OnHideWnd()
	{
		// Empties the pet list and skill list and tears down the model; the library page is
		// cleared only if it is open.
		ClearInfomation();
		if (m_PetLibrary.gameObject.activeSelf)
		{
			m_PetLibrary.ClearLibrary();
			m_PetLibrary.gameObject.SetActive(false);
		}
		base.OnHideWnd();
	}

	public void InitMyPetInfo()
	{
		m_enumPetInfoType = PetInfoType.FromMyPet;
		if(m_InfoChangeName!=null)
			m_InfoChangeName.gameObject.SetActive(false);

		// A carried pet id of 0 means none is carried; if the carried info is null, ShowPetInfo
		// takes its empty branch and turns the tips bubble on.
		m_nCurPetID = PetData.CurrentCarryPetID;
		ShowPetInfo(PetData.m_PetInfoCurrentCarry);


		if(m_GoTipsBubble!=null && m_LabelNoPetTips!=null)
		{
			// With nothing carried, the bubble left on by ShowPetInfo(null) gets the no-carry
			// text; otherwise the bubble is hidden.
			if(0==m_nCurPetID)
			{
				m_LabelNoPetTips.text = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("Pet_Infomation_NoCarryPet");
				m_GoTipsBubble.gameObject.SetActive(true);
			}
			else
			{
				m_GoTipsBubble.gameObject.SetActive(false);
			}
		}

		if(m_PetInfoListControl != null)
		{
			m_PetInfoListControl.InitPetInfoList(null, m_nCurPetID);
		}

		// The arrow's screen rectangle is found by projecting the two dock corners through the UI
		// camera; the guide then moves past SelectPet.
		if(PetGuideData.CheckIsCurrentStepShow(PetGuideData.PetGuideStep.SelectPet))
		{
			Vector3 leftTopScreenPos = m_Camera.WorldToScreenPoint(m_itemDockTL.position);
			Vector3 rightBottomScreenPos = m_Camera.WorldToScreenPoint(m_itemDockBR.position);
			PetGuideCtrl.AttachPetGuideArrow(PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("PetGuide_SelectPet"),
			                                 m_itemDock, 
			                                 GuideArrowDir.L2R,
			                                 leftTopScreenPos,
			                                 rightBottomScreenPos);
			PetGuideData.SetToNextStep(PetGuideData.PetGuideStep.SelectPet);
		}

	}

	/// <summary>
	/// Only ShowPetInfo runs here, so the carry label, bars and recovery text keep whatever they
	/// last showed.
	/// </summary>
	public void InitFriendPetInfo(PetBaseInfo petInfo)
	{
		m_enumPetInfoType = PetInfoType.FromFriendPet;
		if(m_InfoChangeName!=null)
			m_InfoChangeName.gameObject.SetActive(false);

		ShowPetInfo(petInfo);
	}

	/// <summary>
	/// A null pet empties the labels, hides the icon and model and shows the tips bubble; otherwise
	/// it fills the labels and reloads the icon, skills and model.
	/// </summary>
	public void ShowPetInfo(PetBaseInfo petInfo)
	{
		if(null != petInfo)
		{
			if(PetGuideData.CheckIsCurrentStepShow(PetGuideData.PetGuideStep.SelectCarry))
			{
				Vector3 leftTopScreenPos = m_Camera.WorldToScreenPoint(m_carryDockTL.position);
				Vector3 rightBottomScreenPos = m_Camera.WorldToScreenPoint(m_carryDockBR.position);
				PetGuideCtrl.AttachPetGuideArrow(PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("PetGuide_SelectCarry"), 
				                                 m_carryDock, 
				                                 GuideArrowDir.T2B,
				                                 leftTopScreenPos,
				                                 rightBottomScreenPos);
				PetGuideData.SetToNextStep(PetGuideData.PetGuideStep.SelectCarry);
			}

			if(m_GoTipsBubble!=null)
			{
				m_GoTipsBubble.gameObject.SetActive(false);
			}

			int length = m_GoArrayHide.Length;
			for(int i=0; i<length; i++)
			{
				GameObject goTemp = m_GoArrayHide[i];
				if(goTemp != null)
				{
					goTemp.SetActive(true);
				}
				else
				{
					Debug.LogError("Pet_InfomationControl ShowPetInfo failed.GameObject can not be null.");
				}
			}
			m_PetInfo = petInfo;
			m_nCurPetID = petInfo.m_nPetID;
			
			m_LabelNewName.text = petInfo.m_strPetNickname;
			m_LabelName.text = petInfo.m_strPetOrgName;
			m_LabelLevel.text = "Lv"+petInfo.m_nPetLevel.ToString();
			m_LabelEndurance.text = petInfo.m_nPetCurEndurance.ToString() + "/" + petInfo.m_nPetMaxEndurance.ToString();
			
			// A progress of 0 means no upgrade yet, so a fixed tip is shown instead of an upgrade
			// name.
			if(0 != petInfo.m_nPetUpgradeProgress)
			{
				m_LabelUpgrade.text = PrideLor.Client.Data.StaticData.PetMgr.GetPetUpgradeName(petInfo.m_nPetUpgradeProgress);
			}
			else
			{
				m_LabelUpgrade.text = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("Pet_Upgrade_NotYet");
			}
			
			m_LabelAttribute.text = PrideLor.Client.Data.StaticData.PetMgr.GetPetAttributeName(petInfo.m_nPetAttribute);
			
			SetPotentialSign(petInfo.m_nPotential);

			// A friend's pet skips this block, so the button label, bars and countdown are left as
			// they were.
			if(PetInfoType.FromMyPet == m_enumPetInfoType)
			{
				if(petInfo.m_nPetID == PetData.CurrentCarryPetID)
				{
					m_bUnloadCurPet = true;
					m_LabelCarryBtnWord.text = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("Pet_Infomation_Unload");
				}
				else
				{
					m_bUnloadCurPet = false;
					m_LabelCarryBtnWord.text = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("Pet_Infomation_Carry");
				}

				// At max level the bar is drawn full by passing cur as both values, for example
				// 500/500 gives length 100; a cur of 0 hides the bar instead, and the exp text is
				// blanked.
				if(petInfo.m_nPetLevel >= petInfo.m_nPetMaxLevel)
				{
					SetExpBar(petInfo.m_nPetCurExp, petInfo.m_nPetCurExp);
					m_LabelExp.text = string.Empty;
				}
				else
				{
					SetExpBar(petInfo.m_nPetCurExp, petInfo.m_nPetMaxExpCurLevel);
					m_LabelExp.text = petInfo.m_nPetCurExp.ToString() + "/" + petInfo.m_nPetMaxExpCurLevel.ToString();
				}

				SetEnduranceBar(petInfo.m_nPetCurEndurance, petInfo.m_nPetMaxEndurance);

				// The countdown starts from the info's value; Update then decrements only the
				// local copy.
				m_nCurRecoveryTime = petInfo.m_nRecoveryTime;
				SetRecoveryTime(m_nCurRecoveryTime);
			}

			// Stopping by name ends an earlier load started the same way, including the nested
			// ShowPetModel it is driving, so fast switching never runs two loads at once.
			StopCoroutine("InitPetInfo");
			StartCoroutine("InitPetInfo");
		}
		else
		{
			if(m_GoTipsBubble!=null)
			{
				m_GoTipsBubble.gameObject.SetActive(true);
			}

			int length = m_GoArrayHide.Length;
			for(int i=0; i<length; i++)
			{
				GameObject goTemp = m_GoArrayHide[i];
				if(goTemp != null)
				{
					goTemp.SetActive(false);
				}
				else
				{
					Debug.LogError("Pet_InfomationControl ShowPetInfo failed.GameObject can not be null.");
				}
			}
			// With m_PetInfo null, the rename and carry clicks do nothing and the recovery refresh
			// in Update stops.
			m_PetInfo = null;
			
			m_LabelNewName.text = string.Empty;
			m_LabelName.text = string.Empty;
			m_LabelAttribute.text = string.Empty;
			m_LabelLevel.text = string.Empty;
			m_LabelExp.text = string.Empty;
			m_LabelEndurance.text = string.Empty;
			m_LabelRecovery.text = string.Empty;
			m_LabelUpgrade.text = string.Empty;
			m_LabelCarryBtnWord.text = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("Pet_Infomation_Carry");

			// Passing 0 also clears m_bNeedRecovery, so Update stops rewriting the label.
			m_nCurRecoveryTime = 0;
			SetRecoveryTime(m_nCurRecoveryTime);
			SetPotentialSign(0);
			m_PetIcon.gameObject.SetActive(false);
			HidePetModel();
		}
	}

	/// <summary>
	/// Shows the no-pet tip in the bubble, a different text from the no-carry tip set in
	/// InitMyPetInfo.
	/// </summary>
	public void SetNoPetTips()
	{
		if(m_GoTipsBubble!=null && m_LabelNoPetTips!=null)
		{
			m_LabelNoPetTips.text = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("Pet_Infomation_NoPet");
			m_GoTipsBubble.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// m_PetInfo is nulled before HidePetModel stops the coroutines; no frame passes between these
	/// steps, so no load step ever reads the null.
	/// </summary>
	public void ClearInfomation()
	{
		if(m_PetInfoListControl != null)
		{
			m_PetInfoListControl.ClearPetInfoList();
		}

		m_InfoSkillList.ClearAllItem();

		m_PetIcon.gameObject.SetActive(false);
		if(m_GoTipsBubble!=null)
		{
			m_GoTipsBubble.gameObject.SetActive(false);	
		}
		m_PetInfo = null;
		HidePetModel();
	}
	#endregion



	#region IEnumerator
	/// <summary>
	/// Each nested iterator is stepped by hand with MoveNext and yields one frame per step, and the
	/// values it yields are thrown away. Because of this, a wait object yielded inside becomes a
	/// single-frame pause. m_PetInfo must be non-null for the whole run.
	/// </summary>
	IEnumerator InitPetInfo()
	{
		IEnumerator itor = null;

		// Load Pet Icon		
		m_PetIcon.gameObject.SetActive(true);
		itor = m_PetIcon.InitPetGlobItem(m_PetInfo);
		while(itor.MoveNext())
		{
			yield return null;
		}

		// Load Skill List	
		itor = m_InfoSkillList.InitSkillList(m_PetInfo.GetAllLearnedSkillList());
		while(itor.MoveNext())
		{
			yield return null;
		}

		// Load Pet Model
		itor = ShowPetModel();
		while(itor.MoveNext())
		{
			yield return null;
		}
	}

	/// <summary>
	/// Shows the loading overlay, destroys any previous model and waits for that to finish, then
	/// builds the logic and physics of a new model from a PlayerPet copy of m_PetInfo. After that
	/// it registers a position and attaches the UI camera.
	/// </summary>
	IEnumerator ShowPetModel()
	{
		LoadingControl.ShowLoading(true);
		m_bLoadingShown = true;

		IEnumerator itor = null;

		if(null != m_PetModel)
		{
			// delete Camera
			m_PetModel.DestroyUIPetCamera(m_nPetCameraKey);
			m_nPetCameraKey = 0;
			
			// reset
			Pet tempPet = m_PetModel;
			m_PetModel = null;
			// The value returned by UnRegistModelPosition replaces the field, so the next register
			// or unregister works from it.
			m_PetPos = ObjectPositionData.UnRegistModelPosition(m_PetPos);
			
			// destroy
			itor = tempPet.DestroyPet();
			while(itor.MoveNext())
			{
				yield return null;
			}
		}
		
		PlayerPet gtPP = PlayerPet.CopyFrom(m_PetInfo);
		m_PetModel = Pet.CreatePetLogic(gtPP, NewPlayer.MainPlayer.RoleAttr.RoleID, false);
		itor = m_PetModel.CreatePetPhysics(true, false);
		while(itor.MoveNext())
		{
			yield return null;
		}
		
		// load success
		m_PetPos = ObjectPositionData.RegistModelPosition();
		Vector3 tempPos = m_PetModel.transform.position;
		tempPos.x = m_PetPos.x;
		m_PetModel.transform.position = tempPos;		

		// The camera renders the Pet layer into the rectangle between the two corner transforms;
		// its key is kept so teardown and the scrutinize control can refer to it.
		m_nPetCameraKey = m_PetModel.CreateUIPetCamera(m_TransTopLeft.position, m_TransButtomRight.position, m_Camera, new CameraLevel(CameraLevel.UICross), GameLayer.Pet);
		m_PetScrutinizeControl.InitControl(m_PetModel, m_nPetCameraKey);

		LoadingControl.ShowLoading(false);
		m_bLoadingShown = false;
	}

	void HidePetModel()
	{
		// Stops any pending load first, since that load would read m_PetInfo and the nulled model,
		// and closes its loading overlay.
		StopAllCoroutines();
		if(m_bLoadingShown)
		{
			LoadingControl.ShowLoading(false);
			m_bLoadingShown = false;
		}

		// Unlike ShowPetModel, this does not wait for DestroyPet.
		if(null != m_PetModel)
		{
			// delete Camera
			m_PetModel.DestroyUIPetCamera(m_nPetCameraKey);
			m_nPetCameraKey = 0;
			
			// reset
			Pet tempPet = m_PetModel;
			m_PetModel = null;
			m_PetPos = ObjectPositionData.UnRegistModelPosition(m_PetPos);

			// Destruction runs on MainGame so it still finishes if this object
			// is disabled.
			// destroy
			MainGame.maingame.StartCoroutine(tempPet.DestroyPet());
		}
	}
	#endregion


	#region View
	/// <summary>
	/// A cur of 0 or a max of 0 or less hides the bar, and cur is clamped to max. For example, cur
	/// 30 and max 120 give 30/120*100 = 25 as the x scale; the y scale is fixed at 16.
	/// </summary>
	void SetExpBar(float curExp, float maxExp)
	{
		float fLength = 0;
		
		if(curExp == 0)
		{
			m_SpriteExpBar.gameObject.SetActive(false);
		}
		else
		{
			if(maxExp > 0)
			{
				if(curExp > maxExp)
				{
					curExp = maxExp;
				}
				
				if(maxExp != 0)
				{
					fLength = curExp/maxExp * m_nExpBarMaxLength;
					m_SpriteExpBar.gameObject.SetActive(true);
					m_SpriteExpBar.transform.localScale = new Vector3(fLength, 16, 1);
				}
				else
				{
					m_SpriteExpBar.gameObject.SetActive(false);
					Debug.LogError("Max Exp can not be 0");
				}
			}
			else
			{
				m_SpriteExpBar.gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Same rules as SetExpBar: for example 50 of 200 endurance gives 25, while 300 of 200 is
	/// clamped to full length 100.
	/// </summary>
	void SetEnduranceBar(float curEndurance, float maxEndurance)
	{
		float fLength = 0;
		
		if(curEndurance == 0)
		{
			m_SpriteEnduranceBar.gameObject.SetActive(false);
		}
		else
		{
			if(maxEndurance > 0)
			{
				if(curEndurance > maxEndurance)
				{
					curEndurance = maxEndurance;
				}

				if(maxEndurance != 0)
				{
					fLength = curEndurance/maxEndurance * m_nEnduranceBarMaxLength;
					m_SpriteEnduranceBar.gameObject.SetActive(true);
					m_SpriteEnduranceBar.transform.localScale = new Vector3(fLength, 16, 1);
				}
				else
				{
					m_SpriteEnduranceBar.gameObject.SetActive(false);
					Debug.LogError("Max Endurance can not be 0");
				}
			}
			else
			{
				m_SpriteEnduranceBar.gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Formats the remaining seconds as hh:mm:ss, with hours wrapping at a day. For example 3725.4
	/// gives 01:02:05 and 90000 gives 01:00:00. The tip takes two arguments, the first empty and
	/// the second the time text.
	/// </summary>
	void SetRecoveryTime(float seconds)
	{
		if(seconds > 0)
		{
			m_bNeedRecovery = true;

			int hour = ((int)(seconds%(3600*24)))/3600;
			int min = ((int)(seconds%3600))/60;
			int sec = ((int)(seconds%60));
			
			string strTime = hour.ToString("D2")+":"+min.ToString("D2")+":"+sec.ToString("D2");
			m_LabelRecovery.text = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("Pet_EnduranceRecovery", new string[]{string.Empty, strTime});
		}
		else
		{
			m_bNeedRecovery = false;
			m_LabelRecovery.text = string.Empty;
		}
	}

	/// <summary>
	/// Potentials 1 to 5 map to sprites D, C, B, A and S. Any other positive value leaves the
	/// sprite active with an empty name. A value of 0 or less resets it to D and hides it.
	/// </summary>
	void SetPotentialSign(byte potential)
	{
		if(m_SpritePotential!=null)
		{
			if(potential > 0)
			{
				m_SpritePotential.transform.gameObject.SetActive(true);
				
				string spriteName = string.Empty;
				if(1==potential)
				{
					spriteName = "D";	
				}
				else if(2==potential)
				{
					spriteName = "C";
				}
				else if(3==potential)
				{
					spriteName = "B";
				}
				else if(4==potential)
				{
					spriteName = "A";
				}
				else if(5==potential)
				{
					spriteName = "S";
				}
				
				m_SpritePotential.spriteName = spriteName;
			}
			else
			{
				m_SpritePotential.spriteName = "D";
				m_SpritePotential.transform.gameObject.SetActive(false);
			}
		}
	}
	#endregion


	#region method
	void DoRecharge()
	{
		MainLogic.RequestRecharge();
	}
	
	/// <summary>
	/// Handlers are registered once, the first time this object is enabled.
	/// </summary>
	void Start()
	{
		NetObserver.AddNetMsgProcessor((int)CMD.CMD_CHANGE_PET_NAME, OnChangeNameRes);
		NetObserver.AddNetMsgProcessor((int)CMD.CMD_UNLOAD_CARRY_PET, OnUnloadCarryPet);
		NetObserver.AddNetMsgProcessor((int)CMD.CMD_CHANGE_CARRY_PET, OnChangeCarryPet);
	}
	
	/// <summary>
	/// The countdown runs every frame and stops at 0. The label is rewritten only every 15th frame,
	/// and when it reaches 0 that rewrite clears the text and m_bNeedRecovery.
	/// </summary>
	void Update()
	{
		if(m_nCurRecoveryTime > 0)
		{
			m_nCurRecoveryTime -= Time.deltaTime;
			if(m_nCurRecoveryTime <= 0)
			{
				m_nCurRecoveryTime = 0;
			}
		}

		if(m_bNeedRecovery && m_PetInfo!=null && Time.frameCount%15 == 0)
		{
			SetRecoveryTime(m_nCurRecoveryTime);
		}
	}

	/// <summary>
	/// The tip key is built from the error code, so error 2 reads "Pet_Infomation_ChangeNameRes_2".
	/// Code 0 is success, and the nickname is updated only if the renamed pet is the one shown.
	/// Code 4 offers a recharge when that function is switched on, and otherwise shows a
	/// not-enough-money tip.
	/// </summary>
	void OnChangeNameRes(GameMsgBase msg)
	{
		GameMsg_S2C_RequestChangePetNameRes csRes = (GameMsg_S2C_RequestChangePetNameRes)msg;
		
		string strResTipsDef = "Pet_Infomation_ChangeNameRes_" + csRes.m_nErrorType.ToString();
		string strTips = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent(strResTipsDef);
		if(0 == csRes.m_nErrorType)
		{
			if(m_PetInfo!=null && m_PetInfo.m_nPetID==csRes.m_nChangeNamePetID)
			{
				m_PetInfo.m_strPetNickname = csRes.m_strNewPetName;
				m_LabelNewName.text = csRes.m_strNewPetName;
			}

			m_InfoChangeName.gameObject.SetActive(false);
			TipsBoxControl.ShowOKTipsBox(strTips, null);
		}
		else if(4 == csRes.m_nErrorType)
		{
			if(PrideLor.Client.Network.SystemSetting.SystemManager.SysMgr.GetFunctionState(PrideLor.Client.Common.FunctionSwitch.Recharge))
			{
				string content = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("Goods_Recharge");
				TipsBoxControl.ShowYesNoTipsBox(strTips, content, DoRecharge, null);	
			}
			else
			{
				strTips = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("Pet_InfoList_NotEnoughMoney");
				TipsBoxControl.ShowOKTipsBox(strTips, null);	
			}
		}
		else
		{
			TipsBoxControl.ShowOKTipsBox(strTips, null);
		}
	}

	/// <summary>
	/// A tip is shown for every reply. On success the button is recomputed against
	/// PetData.CurrentCarryPetID as it stands when the reply arrives.
	/// </summary>
	void OnUnloadCarryPet(GameMsgBase msg)
	{
		GameMsg_S2C_RequestUnloadCarryPetRes csRes = (GameMsg_S2C_RequestUnloadCarryPetRes)msg;

		string strResTipsDef = "Pet_Infomation_UnloadRes_" + csRes.m_nErrorType.ToString();
		string strTips = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent(strResTipsDef);
		TipsBoxControl.ShowOKTipsBox(strTips, null);	

		if(0 == csRes.m_nErrorType)
		{
			if(m_PetInfo!=null && m_PetInfo.m_nPetID==PetData.CurrentCarryPetID)
			{
				m_bUnloadCurPet = true;
				m_LabelCarryBtnWord.text = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("Pet_Infomation_Unload");
			}
			else
			{
				m_bUnloadCurPet = false;
				m_LabelCarryBtnWord.text = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("Pet_Infomation_Carry");
			}
		}
	}

	/// <summary>
	/// Same flow as OnUnloadCarryPet, for the reply to a change-carry request.
	/// </summary>
	void OnChangeCarryPet(GameMsgBase msg)
	{
		GameMsg_S2C_RequestChangeCarryPetRes csRes = (GameMsg_S2C_RequestChangeCarryPetRes)msg;
		
		string strResTipsDef = "Pet_Infomation_CarryRes_" + csRes.m_nErrorType.ToString();
		string strTips = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent(strResTipsDef);
		TipsBoxControl.ShowOKTipsBox(strTips, null);	
		
		if(0 == csRes.m_nErrorType)
		{
			if(m_PetInfo!=null && m_PetInfo.m_nPetID==PetData.CurrentCarryPetID)
			{
				m_bUnloadCurPet = true;
				m_LabelCarryBtnWord.text = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("Pet_Infomation_Unload");
			}
			else
			{
				m_bUnloadCurPet = false;
				m_LabelCarryBtnWord.text = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("Pet_Infomation_Carry");
			}
		}
	}
	#endregion


	#region ClickBtn
	/// <summary>
	/// Besides hiding this window, it tells the current scene's PetScene, if one exists, that the
	/// window was closed.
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
	/// The library always opens on attribute 1.
	/// </summary>
	void OnClickLibraryBtn()
	{
		m_PetLibrary.gameObject.SetActive(true);
		m_PetLibrary.ChangeTabItem(1);
	}

	/// <summary>
	/// The tab's array index plus one is the attribute, so index 0 selects attribute 1; a tab not
	/// in the array is ignored.
	/// </summary>
	void OnClickLibraryTab(GameObject tab)
	{
		int index = System.Array.IndexOf(m_LibraryTabs, tab);
		if (index >= 0)
		{
			m_PetLibrary.ChangeTabItem((byte)(index + 1));
		}
	}

	void OnClickCloseLibraryBtn()
	{
		m_PetLibrary.ClearLibrary();
		m_PetLibrary.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Opens the rename panel for the shown pet with its current nickname; the result arrives in
	/// OnChangeNameRes.
	/// </summary>
	void OnClickChangeNameBtn()
	{
		if(m_PetInfo!=null && m_InfoChangeName!=null)
		{
			m_InfoChangeName.gameObject.SetActive(true);
			m_InfoChangeName.InitChangeName(m_PetInfo.m_nPetID, m_PetInfo.m_strPetNickname);
		}
	}
	
	/// <summary>
	/// The guide step runs before the request: it points at the close button, saves step Other1 and
	/// moves past CloseMyPet.
	/// </summary>
	void OnClickCarryBtn()
	{
		if(PetGuideData.CheckIsCurrentStepShow(PetGuideData.PetGuideStep.CloseMyPet))
		{
			Vector3 leftTopScreenPos = m_Camera.WorldToScreenPoint(m_closeDockTL.position);
			Vector3 rightBottomScreenPos = m_Camera.WorldToScreenPoint(m_closeDockBR.position);
			PetGuideCtrl.AttachPetGuideArrow(PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("PetGuide_ClosePet"),
			                                 m_closeDock, 
			                                 GuideArrowDir.R2L,
			                                 leftTopScreenPos,
			                                 rightBottomScreenPos);
			PetGuideData.SendSavePetGuideStep(PetGuideData.PetGuideStep.Other1);
			PetGuideData.SetToNextStep(PetGuideData.PetGuideStep.CloseMyPet);
		}

		
		if(m_PetInfo!=null)
		{
			// The unload request takes its scene id from RoleStyle.StyleType, while the carry
			// request uses CurrentStyle; both are cast to byte.
			if(m_bUnloadCurPet)
			{
				GameMsg_C2S_RequestUnloadCarryPet csReq = new GameMsg_C2S_RequestUnloadCarryPet();
				csReq.m_nSceneID = (byte)NewPlayer.MainPlayer.RoleStyle.StyleType;
				MainLogic.SendMsg(csReq);
			}
			else
			{
				GameMsg_C2S_RequestChangeCarryPet csReq = new GameMsg_C2S_RequestChangeCarryPet();
				csReq.m_nNewPetID = m_PetInfo.m_nPetID;
				csReq.m_nSceneID = (byte)NewPlayer.MainPlayer.CurrentStyle;
				MainLogic.SendMsg(csReq);
			}
		}
	}
	
	/// <summary>
	/// Opens the feeding window with the shown pet, which may be null, and marks the pet system as
	/// the window to return to.
	/// </summary>
	void OnClickFeedingBtn()
	{
		UIMgr.ShowUISync(UIFlag.UI_PetFeeding, m_PetInfo, UIFlag.UI_PetSystem);
	}
	#endregion
	
}

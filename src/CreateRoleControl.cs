/*
 * Runs the character creation window. When the window is shown, it resets the birthday labels,
 * selects the female role, fills in a random name and starts PrepareWnd. PrepareWnd loads the
 * role-creation animations, builds a male and a female preview model, then loads the background
 * music and the poster texture, one after another, before marking the window ready. Choosing a sex
 * switches lights, colliders, select buttons and the selection sound between the two RoleCreate
 * slots, but only once the models exist. Creating validates the name and birthday, sends the
 * request and waits for a success or fail reply; hiding destroys the models and releases music,
 * texture and animations.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

using PrideLor.Client.Common;
using PrideLor.Client.Loader;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Login;
using PrideLor.Client.Data;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Data.StaticData;

public class CreateRoleControl : UIWnd
{
	/// <summary>
	/// Scene references for one preview slot. The three hidden fields are filled by
	/// CreateRolePhysics once the model exists, and SetRoleState dereferences all of them, so
	/// SetRoleState must not run for a slot before that.
	/// </summary>
	[System.Serializable]
	private class RoleCreate
	{
		[SerializeField]
		public GameLayer		m_Layer;
		[SerializeField]
		public Transform		m_ShowRectTL;
		[SerializeField]
		public Transform		m_ShowRectBR;
		[SerializeField]
		public PlayerScrutinizeControl		m_ScrutinizeControl;
		[SerializeField]
		public BoxCollider		m_BoxCollider;
		[SerializeField]
		public GameObject		m_EffectLight;
		[SerializeField]
		public UIImageButton	m_BtnSelect;
		[SerializeField]
		public AudioClip		m_AudioSelect;	
		[HideInInspector]
		public Light			m_RoleLight;
		[HideInInspector]
		public Light			m_BackLight;
		[HideInInspector]
		public PlayerCreateStyle	m_PlayerStyle;		
	}
	
	private enum SkinType
	{
		None = 0,
		White = 1,
		Yellow = 2,
		Dark = 3,
	}

	[SerializeField]
	private UIInput			m_InputNickName;	
	[SerializeField]
	private UILabel			m_LabelYear;		
	[SerializeField] 	
	private UILabel			m_LabelMonth;		
	[SerializeField]
	private UILabel			m_LabelDay;
	[SerializeField]
	private UITexture		m_TextureBg;
	[SerializeField]
	private GameObject		m_BtnRandomName;
	[SerializeField]
	private Camera			m_ShowCamera;
	[SerializeField]
	private RoleCreate		m_MaleRole;
	[SerializeField]
	private RoleCreate		m_FemaleRole;
	[SerializeField]
	private GameObject		m_Effect;

	/// <summary>
	/// The two preview models; both stay null until PreparePlayerModel builds them, and
	/// DestroyPlayerModel nulls them again.
	/// </summary>
	private NewPlayer		m_Male = null;
	private NewPlayer		m_Female = null;
	/// <summary>
	/// Gates ChangeRoleSex, so a sex choice made before the models exist only records m_SexType,
	/// which PreparePlayerModel applies when it finishes.
	/// </summary>
	private bool			m_ModelReady = false;
	private Sex_Type		m_SexType = Sex_Type.None;
	/// <summary>
	/// PreparePlayerModel waits on this flag; OnShowWnd sets it through OnCheckGirl before the
	/// coroutine starts.
	/// </summary>
	private bool			m_SexReady = false;
	private AudioSource		m_AudioSourceBg;
	private AudioSource		m_ASEffect;
	private MusicLoader     m_MusicLoader;
	
    const string m_BgAudioClipName = "pridelorOP";
	const string m_BgTextureName = "js";


	/// <summary>
	/// Replaced in Start by the input's maxChars and passed to RoleNameMgr, so random names respect
	/// the input's limit.
	/// </summary>
	private int			m_MaxCharCount = 16;
	/// <summary>
	/// Nothing here changes the skin, so the byte cast sends 1 (White) both to the preview models
	/// and in the create message.
	/// </summary>
	private SkinType	m_SkinType = SkinType.White;
		
	private void Start()
	{		
		// One looping source at half volume for background music and one non-looping source for
		// one-shot selection sounds.
		m_AudioSourceBg = this.gameObject.AddComponent<AudioSource>();
		m_AudioSourceBg.hideFlags = HideFlags.HideAndDontSave;
		m_AudioSourceBg.loop = true;
		m_AudioSourceBg.playOnAwake = false;
		m_AudioSourceBg.volume = 0.5f;

		m_ASEffect = this.gameObject.AddComponent<AudioSource>();
		m_ASEffect.hideFlags = HideFlags.HideAndDontSave;
		m_ASEffect.loop = false;
		m_ASEffect.playOnAwake = false;

		// A camera with cullingMask 0 draws no objects and only clears the screen to the skybox
		// behind the UI.
		CreateSkyBoxCamera();

		// Failure replies are routed to OnCreateRoleFail for as long as this window exists.
		NetObserver.AddNetMsgProcessor((int)GameMsgType.MSG_S2C_CreateRoleFail, OnCreateRoleFail);

		m_MaxCharCount = m_InputNickName.maxChars;

		Vector3 vecLocalScale = m_Effect.transform.localScale;
		m_Effect.transform.localScale = vecLocalScale;
	}

	public override void OnShowWnd(WndData wndData)
	{		
		InitLabels();

		// OnCheckGirl sets m_SexReady unconditionally, so the PreparePlayerModel wait inside
		// PrepareWnd ends at once and each showing starts on the female role.
		OnCheckGirl();
		SetRandName();
		m_BtnRandomName.SetActive(RoleNameMgr.HasData);

		MainGame.maingame.StartCoroutine(PrepareWnd());
	}

	public override void OnHideWnd()
	{
		// The models are dropped first, which also clears m_ModelReady, so a later sex change
		// cannot touch lights from a destroyed model.
		DestroyPlayerModel();

		ReleaseMusic();
		ReleaseTexture();

		AnimationLoader.ClearRoleCreateAnimation();

		base.OnHideWnd();
	}

	private void InitLabels()
	{
		SetYear(1990.ToString());
		SetMonth(1.ToString());
		SetDay(1.ToString());
	}

	private void OnCheckBoy()
	{
		// Repeated clicks on the already selected male are ignored, while OnCheckGirl always
		// reapplies the state.
		if ( m_SexType != Sex_Type.Male )
		{
			m_SexType = Sex_Type.Male;
			m_SexReady = true;
			ChangeRoleSex();
		}
	}

	private void OnCheckGirl()
	{
		m_SexType = Sex_Type.Female;
		m_SexReady = true;
		ChangeRoleSex();
	}

	private void ChangeRoleSex()
	{
		if ( m_ModelReady )
		{
			// Exactly one slot ends up enabled: male when m_SexType is Male, otherwise female.
			bool enable = m_SexType == Sex_Type.Male ? true : false;
			if ( m_Male != null )
			{
				SetRoleState(m_MaleRole, enable);
			}

			if( m_Female != null )
			{
				SetRoleState(m_FemaleRole, !enable);
			}
		}
	}

	private void SetRoleState(RoleCreate roleCreate, bool enable)
	{
		roleCreate.m_RoleLight.enabled = enable;
		roleCreate.m_BackLight.enabled = enable;
		roleCreate.m_PlayerStyle.OnSelectPlayer(enable);
		roleCreate.m_EffectLight.SetActive(enable);
		roleCreate.m_BoxCollider.enabled = enable;
		// The select button is disabled for the active role and enabled for the other one, so only
		// the unselected role can be clicked.
		roleCreate.m_BtnSelect.isEnabled = !enable;

		// The selection sound plays only for the slot being turned on, not for the one turned off.
		if(enable) m_ASEffect.PlayOneShot(roleCreate.m_AudioSelect);
	}

	private IEnumerator PreparePlayerModel()
	{
		while (!m_SexReady) yield return null;

		// Each model is created only while its field is null, so running this again keeps existing
		// models; the physics iterator is pumped one frame per step.
		IEnumerator itor = null;
		if ( m_Male == null )
		{
			m_Male = CreateRoleModel("Boy", true, (byte)m_SkinType);
			itor = CreateRolePhysics(m_Male, m_MaleRole);
            while (itor.MoveNext()) yield return null;
		}

		if ( m_Female == null )
		{
			m_Female = CreateRoleModel("Girl", false, (byte)m_SkinType);
			itor = CreateRolePhysics(m_Female, m_FemaleRole);
            while (itor.MoveNext()) yield return null;
		}

		// Set only after both slots are filled, then ChangeRoleSex applies whichever sex was
		// chosen during loading.
		m_ModelReady = true;

		ChangeRoleSex();
	}

	private NewPlayer CreateRoleModel(string modelName,bool isBoy,byte skin)
	{
		BriefAttr roleAttr = new BriefAttr
		{		
			m_strRoleName = modelName,
			m_bIsBoy = isBoy,
			m_nSkinColor = skin
		};
		// A BriefAttr carrying only name, sex and skin is enough to build a display-only player
		// for the preview.
		NewPlayer role = NewPlayer.CreateLogic(roleAttr, true, null, null);
		
		return role;
	}

	private IEnumerator CreateRolePhysics(NewPlayer player, RoleCreate roleCreate)
	{
		if( player != null )
		{
			// Physics must finish first, because the UI role camera, the light lookup and the back
			// light below all need the player's objects.
			IEnumerator itor = player.CreatePhysics(false, PhysicsType.Player);
            while (itor.MoveNext()) yield return null;
			player.CreateUIRoleCamera(roleCreate.m_ShowRectTL.position,roleCreate.m_ShowRectBR.position,m_ShowCamera,roleCreate.m_Layer);

			roleCreate.m_ScrutinizeControl.TargetPlayer = player;
			roleCreate.m_RoleLight = player.gameObject.GetComponentInChildren<Light>();

			player.CurrentStyle = PlayerStyleType.Create;
			// Switching CurrentStyle to Create comes first, so RoleStyle can be cast to
			// PlayerCreateStyle.
			roleCreate.m_PlayerStyle = (PlayerCreateStyle)player.RoleStyle;
			
			//!!!player light
            GameObject Playerlight = new GameObject("Player_UI_LIGHT");
            Light l = Playerlight.AddComponent<Light>();
            l.type = LightType.Directional;
            l.color = Color.white;
            l.intensity = 0.25f;
            l.renderMode = LightRenderMode.ForcePixel;
			// The mask limits the back light to this slot's layer; for example, layer 9 gives mask
			// 512, so the other slot's model is not lit.
			l.cullingMask = 1 << (int)roleCreate.m_Layer;
            Playerlight.transform.parent = player.UIRoleCamera.transform;
            // The light is parented to the UI role camera with a fixed local rotation, so it keeps
            // its angle relative to that camera.
            Playerlight.transform.localRotation = Quaternion.Euler(17f, 26.8f, 179f);
			roleCreate.m_BackLight = l;
		}
	}
	
	private void DestroyPlayerModel()
	{
		// Detaching the scrutinize controls first stops them from driving players that are about
		// to be destroyed.
		m_MaleRole.m_ScrutinizeControl.TargetPlayer = null;
		m_FemaleRole.m_ScrutinizeControl.TargetPlayer = null;

		// player
		if ( m_Male != null )
		{
			// The field is cleared before destruction starts on MainGame's coroutine host, so
			// PreparePlayerModel can build a fresh model even while the old one is still being
			// torn down.
			NewPlayer male = m_Male;
			m_Male = null;
			MainGame.maingame.StartCoroutine(male.DestroyPlayer());
		}
		if ( m_Female != null )
		{
			NewPlayer female = m_Female;
			m_Female = null;
			MainGame.maingame.StartCoroutine(female.DestroyPlayer());
		}
		m_ModelReady = false;
	}

	private void OnClickBirthdayBtn()
	{
		// Asks the current Android activity to open its birthday picker; the picked values come
		// back one at a time through the GetAndroidMsg methods.
		using( AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer") )
		{
			using( AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject>("currentActivity") )
			{
				activity.Call("showBirthdaySet");
			}
		}
	}

	private void GetAndroidMsgDay(string str)
	{
		SetDay(str);
	}

	private void GetAndroidMsgMonth(string str)
	{
		SetMonth(str);
	}

	private void GetAndroidMsgYear(string str)
	{
		SetYear(str);
	}

	private void SetDay(string str)
	{
		int day = 1;
		int.TryParse(str, out day);
		// Day and month are zero-padded to two digits, e.g. "7" becomes "07".
		m_LabelDay.text = day.ToString("D2");
	}

	private void SetMonth(string str)
	{
		int month = 1;
		int.TryParse(str, out month);
		m_LabelMonth.text = month.ToString("D2");
	}

	private void SetYear(string str)
	{
		// The year is shown exactly as received, without parsing.
		m_LabelYear.text = str;
	}

	private void OnClickCreateBtn()
	{
		// An empty nickname shows a tip and blocks the request; the birthday check below fails
		// silently.
		if ( m_InputNickName.text.Length <= 0 )
        {
			string strTips = SystemTips.GetTipsContent("CreateRole_EmptyNick");
			TipsBoxControl.ShowOKTipsBox(strTips);
			return;
		}
		
		if ( m_LabelYear.text.Length <= 0 || m_LabelMonth.text.Length <= 0 || m_LabelDay.text.Length <= 0 )
        {
			return;
		}

		//send message
		GameMsg_C2S_CreateRole msg = new GameMsg_C2S_CreateRole()
		{
			m_strName = m_InputNickName.text,
			m_strSignature = "",
			m_nSex = m_SexType,
			m_nSkin = (byte)m_SkinType,
			m_strYear = m_LabelYear.text,
			m_strMon = m_LabelMonth.text,
			m_strDay = m_LabelDay.text,
		};
		// After sending, MsgWaitControl waits for either the success or the fail reply, and
		// UnCreateRoleFlag stays set until a correct reply arrives, blocking other actions.
		MainLogic.SendMsg(msg);
		//wait for response
		MsgWaitControl.StartWaiting(
				GameMsgType.MSG_S2C_CreateRoleSuc,
				GameMsgType.MSG_S2C_CreateRoleFail
				);
		//[alert]
		//在收到正确返回前，禁止操作
		MainLogic.UnCreateRoleFlag = true;
	}

	private void OnCreateRoleFail( GameMsgBase msg )
    {
		// The server's error string is used as a key into SystemTips to get the text shown to the
		// player.
		GameMsg_S2C_CreateRoleFail msg2 = (GameMsg_S2C_CreateRoleFail)msg;
		TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent(msg2.m_strError));
	}

	private void OnClickRandName()
	{
		SetRandName();
	}

	private void SetRandName()
	{
		// The current name and the character limit go to RoleNameMgr along with the selected sex.
		m_InputNickName.text = RoleNameMgr.GetRandomName(m_SexType, m_InputNickName.text, m_MaxCharCount);
	}

	private void CreateSkyBoxCamera()
	{
		GameObject skyBoxCameraObj = new GameObject("Main Camera");
		Camera camera = skyBoxCameraObj.AddComponent<Camera>();
		camera.cullingMask = 0;
		camera.clearFlags = CameraClearFlags.Skybox;
		camera.backgroundColor = Color.black;
	}

	private IEnumerator PrepareWnd()
	{
		List<IEnumerator> itorList = new List<IEnumerator>();
		itorList.Add(AnimationLoader.LoadRoleCreateAnimation());
		itorList.Add(PreparePlayerModel());
		itorList.Add(LoadMusic());
		itorList.Add(LoadBgTexture());
		
		// The four loaders run strictly in list order, so music and the background load only after
		// both models are built.
		IEnumerator itor = MoveEnumerator(itorList);
		while (itor.MoveNext()) yield return null;

		// The window is marked ready only after every loader has finished.
		m_bReadyShow = true;

		// Music starts only if LoadMusic produced a clip.
		if (m_AudioSourceBg.clip != null ) m_AudioSourceBg.Play();
	}

    private IEnumerator MoveEnumerator(List<IEnumerator> itorList) 
    {
        // Each iterator is advanced with MoveNext and each step waits one frame, so any value an
        // inner loader yields is ignored, not handed to Unity; null entries are logged and
        // skipped.
        int itorListCount = itorList.Count;
        for (int i = 0; i < itorListCount; i++ )
        {
            IEnumerator itor = itorList[i];
            
            if (itor != null)
            {
                while (itor.MoveNext()) yield return null;
            }
            else
            {
                Debug.LogError("CreateRoleControl MoveEnumerator failed.IEnumerator can not be mull.");
            }
        }
	}

	private IEnumerator LoadMusic()
	{
        //load music
        m_MusicLoader = new MusicLoader(m_BgAudioClipName);
        IEnumerator itor = m_MusicLoader.LoadMusic(false);
		while (itor.MoveNext()) yield return null;
		// The clip is assigned but not played here; PrepareWnd starts playback after all loading
		// is done.
		m_AudioSourceBg.clip = m_MusicLoader.audioClip;
	}

	private void ReleaseMusic()
	{
		// Both checks let this run safely when hiding happens before loading ever started.
		if(m_MusicLoader != null)
		{
			m_MusicLoader.Realease();
			m_MusicLoader = null;
		}

		if(m_AudioSourceBg != null)
		{
			m_AudioSourceBg.Stop();
			m_AudioSourceBg.clip = null;
		}
    }

	private IEnumerator LoadBgTexture()
	{
		IEnumerator itor = ExtraLoader.LoadPosterTexture(m_BgTextureName);
		while (itor.MoveNext()) yield return null;

		// The texture is fetched by name after loading, and the background keeps its old texture
		// if none comes back.
		Texture tex = ExtraLoader.GetPosterTexture(m_BgTextureName);
		if(tex != null && m_TextureBg != null)
		{
			m_TextureBg.mainTexture = tex;
		}
    }

	private void ReleaseTexture()
	{
           
		if(m_TextureBg != null)
		{
			m_TextureBg.mainTexture = null;                
		}

		// The background reference is cleared before the loader releases the texture.
		ExtraLoader.ReleasePosterTexture(m_BgTextureName);
	}

}

/*
 * Drives the player's personal board: a compact header with name, level, experience bar, buff icon
 * and notification badges, which expands into a PersonalBoard_Information panel when clicked.
 * Start registers server-message handlers that keep the header current and, only while the panel
 * is open (m_AlreadyShowInfo), the panel as well. OnEnableEx binds to the main player, resets to
 * the collapsed state and subscribes to messenger events, and OnDisableEx undoes the subscriptions
 * and the face camera. Most Request* entries collapse the panel through SendFsmEvent before
 * opening another window, and the new-player guide arrow is re-placed whenever the open state
 * changes.
 */
using UnityEngine;
using PrideLor.Client.Logic.NewGuide;
using PrideLor.Client.Common;
using PrideLor.Client.Logic.Mail;
using PrideLor.Client.Logic.Quest;
using PrideLor.Client.Network;
using PrideLor.Client.Common.Messenger;

public class PersonalBoard_Control : NetMonoBehaviour
{
    [SerializeField]
    private GameObject  m_BoardBtn;

    [SerializeField]
    private UILabel     m_PlayerName;
    [SerializeField]
    private UILabel     m_PlayerLevel;
    [SerializeField]
    private UISprite    m_ExpBar;
    [SerializeField]
    private UISprite    m_BuffIcon;

    /// <summary>
    /// Corners and camera of the screen rectangle the player's face camera renders into; Update
    /// passes them every frame, so moving these transforms moves the face view.
    /// </summary>
    [SerializeField]
    private Transform	m_ShowRectTL;
	[SerializeField]
	private Transform   m_ShowRectBR;
	[SerializeField]
	private Camera      m_ShowCamera;

    [SerializeField]
    private UIWnd       m_UiBelongTo;
    [SerializeField]
    private PersonalBoard_Information   m_Infomation;

    [SerializeField]
    private PlayMakerFSM   m_FSM;

    [SerializeField]
    private UISprite    m_Blocking;
    [SerializeField]
    private GameObject  m_btnMedalCenter;
    [SerializeField]
    private GameObject  m_VIPEffect;

    [SerializeField]
    private GameObject  m_NewMsgTips;
    [SerializeField]
    private GameObject  m_NewMailTips;
    [SerializeField]
    private GameObject  m_newQuestTips;

    /// <summary>
    /// Parents for the guide arrow: the board dock is used while collapsed, and the quest or bag
    /// dock while expanded, depending on the guide quest state.
    /// </summary>
    [SerializeField]
    private Transform m_NewGuideBoardDock;
    [SerializeField]
    private Transform m_NewGuideQuestDock;
    [SerializeField]
    private Transform m_NewGuideBagDock;
    /// <summary>
    /// Corner pairs projected to screen points through m_ShowCamera to give the arrow a highlight
    /// rectangle when guide blocking is on.
    /// </summary>
    [SerializeField]
    private Transform m_NewGuideBoardTL;
    [SerializeField]
    private Transform m_NewGuideBoardBR;
    [SerializeField]
    private Transform m_NewGuideQuestTL;
    [SerializeField]
    private Transform m_NewGuideQuestBR;

    [SerializeField]
    private PersonalBoard_ShowBodyCtrl m_ShowBodyCtrl;

	/// <summary>
	/// Set only in OnEnableEx when a main player exists; Update skips all work while it is null.
	/// </summary>
	private NewPlayer   m_Player;
    /// <summary>
    /// True while the information panel is expanded; most network handlers refresh m_Infomation
    /// only when it is set.
    /// </summary>
    private bool        m_AlreadyShowInfo;
    /// <summary>
    /// Set in the world, lantern world and ceremony room windows, where the face camera is created
    /// on enable and ShowFace/HideFace leave the player's layer and camera alone.
    /// </summary>
    private bool        m_AlwaysShowFace;
    /// <summary>
    /// Layer the player was on before the board changed it, saved in OnBoardClick and ShowFace and
    /// restored by HideFace.
    /// </summary>
    private GameLayer   m_PrePlayerLayer = GameLayer.Player;

    private void Start()
    {
        NetObserver.AddNetMsgProcessor((ushort)GameMsgType.MSG_S2C_RefreshChangeRoleName, new NetMsgProcessor(OnChangeName));
        NetObserver.AddNetMsgProcessor((ushort)GameMsgType.MSG_S2C_ChangeSignature, new NetMsgProcessor(OnChangeSignature));
        NetObserver.AddNetMsgProcessor((ushort)GameMsgType.MSG_S2C_Player_UpdateClientAttrLevel, new NetMsgProcessor(OnRefreshLevel));
        NetObserver.AddNetMsgProcessor((ushort)GameMsgType.MSG_S2C_Player_UpdateClientAttrExp, new NetMsgProcessor(OnRefreshExp));
        NetObserver.AddNetMsgProcessor((ushort)GameMsgType.MSG_S2C_PropAddGene, new NetMsgProcessor(OnAddGene));
        NetObserver.AddNetMsgProcessor((ushort)GameMsgType.MSG_S2C_PropDelGene, new NetMsgProcessor(OnDelGene));
        NetObserver.AddNetMsgProcessor((ushort)GameMsgType.MSG_DanceGroup_RenameRes, new NetMsgProcessor(OnChangeDanceGroup));
        NetObserver.AddNetMsgProcessor((ushort)GameMsgType.MSG_S2C_GetCoupleReply, new NetMsgProcessor(OnGetCoupleReply));
        // Two different server messages share NotifyBeSeparated, since both only need the couple
        // section of the panel redrawn.
        NetObserver.AddNetMsgProcessor((ushort)GameMsgType.MSG_S2C_Exchange_With_Partner_Over, new NetMsgProcessor(NotifyBeSeparated));
        NetObserver.AddNetMsgProcessor((ushort)GameMsgType.MSG_S2C_BeSeparated, new NetMsgProcessor(NotifyBeSeparated));
        NetObserver.AddNetMsgProcessor((ushort)GameMsgType.MSG_S2C_UpdateVIPInfo, new NetMsgProcessor(OnUpdateVIPInfo));
        NetObserver.AddNetMsgProcessor((ushort)GameMsgType.MSG_S2C_UpdateNewMailCountAndName, new NetMsgProcessor(OnUpdateMailCount));
        NetObserver.AddNetMsgProcessor((ushort)GameMsgType.MSG_S2C_UpdateExtraExpInfo, new NetMsgProcessor(OnUpdateExtraExpInfo));
        NetObserver.AddNetMsgProcessor((ushort)GameMsgType.MSG_S2C_ChangeConstellationRes, new NetMsgProcessor(OnChangeConstellation));
        NetObserver.AddNetMsgProcessor((ushort)GameMsgType.MSG_S2C_DanceGroupInfo, new NetMsgProcessor(OpenDanceGroupUI));

        // Hiding the owning window also hides the 3D body preview, so it does not stay visible
        // after the window closes.
        m_UiBelongTo.AddHideWndHanlder(OnHideUI);
	}

    private void OnHideUI()
    {
        ShowBody(false);
    }

	void Update()
	{
		if(null != m_Player)
        {
			// Re-sends the rectangle every frame so the face camera follows the board if the UI
			// moves or animates.
			m_Player.UpdateUIFaceCamera(m_ShowRectTL.position, m_ShowRectBR.position, m_ShowCamera);
        }
	}

    public override void OnEnableEx()
    {
        Messenger.AddListener("QuestUpdateTips", SetQuestTips);
        Messenger.AddListener("NewGuide_ShowGuideArrow", ShowNewGuideArrow);
        Messenger.AddListener("UpdateNewMailCount", SetMailTips);

        // With no main player, nothing is bound, and m_Player keeps whatever it held before.
        if (NewPlayer.MainPlayer != null)
        {
            m_Player = NewPlayer.MainPlayer;
            m_PlayerName.text = m_Player.RoleAttr.RoleName;
            UpdatePlayerVIPNameColor();
            ShowVIPEffect(true);
            m_PlayerLevel.text = "Lv " + m_Player.RoleAttr.Level.ToString();
            SetExpBarLength(m_Player.RoleAttr.Exp);
            SetBuffIcon();

            // Every enable starts collapsed: the name editor is hidden, and the blocking overlay,
            // medal button and both scrutinize controls are turned off.
            m_Infomation.HideChangeName();
            m_AlreadyShowInfo = false;
            m_Blocking.gameObject.SetActive(m_AlreadyShowInfo);
            m_btnMedalCenter.gameObject.SetActive(m_AlreadyShowInfo);

            m_ShowBodyCtrl.SetPlayerScrutinizeControl(m_AlreadyShowInfo);
            m_ShowBodyCtrl.SetPetScrutinizeControl(m_AlreadyShowInfo);

            // The face camera is created at enable only in these windows; the ceremony room
            // renders it on the Player_UI layer instead of the default.
            if (m_UiBelongTo.UIID == UIFlag.UI_World || m_UiBelongTo.UIID == UIFlag.UI_LanternWorld)
            {
                m_AlwaysShowFace = true;
                m_Player.CreateUIFaceCamera(m_ShowRectTL.position, m_ShowRectBR.position, m_ShowCamera);
            }
            else if(m_UiBelongTo.UIID == UIFlag.UI_DanceGroupCeremonyRoom)
            {
                m_AlwaysShowFace = true;
                m_Player.CreateUIFaceCamera(m_ShowRectTL.position, m_ShowRectBR.position, m_ShowCamera, GameLayer.Player_UI);
            }

            // Since m_AlreadyShowInfo was just cleared, this reduces to "face not always shown",
            // and the board button then moves to a fixed local offset.
            if (!m_AlreadyShowInfo && !m_AlwaysShowFace)
            {
                m_BoardBtn.transform.localPosition = new Vector3(12.5f, -50f, 0);
            }

            // Arrow and badges are recomputed after the reset so they match the collapsed state
            // and current quest and mail data.
            ShowNewGuideArrow();
            SetQuestTips();
            SetMailTips();
        }
    }

    void UpdatePlayerVIPNameColor()
    {
        // Without valid VIP info the colour for level 0 is used.
        ushort vipLevel = 0;
        if (VIPData.Instance.VIPInfo.m_bValid)
        {
            vipLevel = VIPData.Instance.VIPInfo.m_nLevel;
        }
        m_PlayerName.color = VIPData.GetVIPNameColor(vipLevel);
    }

    public override void OnDisableEx()
    {
        // The face camera is destroyed only when the player and all three rectangle references are
        // present.
        if(m_Player != null && m_ShowRectTL != null && m_ShowRectBR != null && m_ShowCamera != null)
        {
			m_Player.DestroyUIFaceCamera();
        }

        HideNewGuideArrow();

        // Mirrors the three subscriptions added in OnEnableEx.
        Messenger.RemoveListener("QuestUpdateTips", SetQuestTips);
        Messenger.RemoveListener("NewGuide_ShowGuideArrow", ShowNewGuideArrow);
        Messenger.RemoveListener("UpdateNewMailCount", SetMailTips);
    }

    #region Player Info
    /// <summary>
    /// Scales the bar width from 0 to 90 by the share of this level's total experience; the height
    /// stays 5. Example: exp 300 with a level total of 1200 gives 0.25 × 90 = 22.5, and exp 1500 is
    /// clamped to 1200 and gives the full 90. The total is read from m_Player's current level, not
    /// from a level passed in.
    /// </summary>
    private void SetExpBarLength(float exp)
    {
        float maxBarLength = 0f;
        // Zero experience hides the bar and gives it a small non-zero width instead of 0.
        if(exp == 0)
        {
            maxBarLength = 0.01f;
            m_ExpBar.gameObject.SetActive(false);
        }
        else
        {
            m_ExpBar.gameObject.SetActive(true);
            float totalExp = m_Player.RoleAttr.GetTotalExpByLev(m_Player.RoleAttr.Level);
            if (totalExp > 0)
            {
                if (exp > totalExp)
                {
                    exp = totalExp;
                }

                maxBarLength = (exp / totalExp) * 90;
            }
            else
            {
                // A non-positive level total would divide by zero, so the width is forced to 0 and
                // an error is logged.
                maxBarLength = 0;
                Debug.LogError("PersonalBoard set expBarLength error, total exp can not be totleExp=" + totalExp);
            }
        }
        m_ExpBar.transform.localScale = new Vector3(maxBarLength, 5f, 1f);
    }

    /// <summary>
    /// The buff icon is shown if at least one gene the player holds counts as an experience gene,
    /// and the loop stops at the first match; with no genes the icon is hidden.
    /// </summary>
    private void SetBuffIcon()
    {
        bool has = false;
		foreach (ushort geneID in m_Player.RoleGene.AllGene.Keys)
		{
            if(GlobalFunc.IsExpGene(geneID))
            {
                has = true;
                break;
			}
		}

        m_BuffIcon.gameObject.SetActive(has);
    }
    #endregion

    /// <summary>
    /// Toggles the panel. When it is opening, the current layer is saved, the panel is filled from
    /// the player's attributes and genes, and the owning window receives "OnBoardToShow";
    /// DontRequireReceiver means nothing fails if it has no such method.
    /// </summary>
    private void OnBoardClick()
    {
        if (!m_AlreadyShowInfo)
        {
            m_PrePlayerLayer = m_Player.m_CurrentPlayerLayer;
            m_Infomation.InitInfo(m_Player.RoleAttr, m_Player.RoleGene);
            m_UiBelongTo.SendMessage("OnBoardToShow", null, SendMessageOptions.DontRequireReceiver);
        }

        // After the flip, the overlay, medal button, guide arrow dock and body preview all follow
        // the new state.
        m_AlreadyShowInfo = !m_AlreadyShowInfo;
        m_Blocking.gameObject.SetActive(m_AlreadyShowInfo);
        m_btnMedalCenter.gameObject.SetActive(m_AlreadyShowInfo);

        ShowNewGuideArrow();
        ShowBody(m_AlreadyShowInfo);
    }

    private void ShowBody(bool show)
    {
        if (m_ShowBodyCtrl != null)
            m_ShowBodyCtrl.ShowPlayer(show);
    }

    /// <summary>
    /// Clicking the blocking overlay collapses the panel in the same way as leaving through a
    /// Request* entry.
    /// </summary>
    private void OnBlockingClick()
    {
        SendFsmEvent();
    }

    /// <summary>
    /// Unlike OnBoardClick, this never opens the panel: it forces the collapsed state, fires
    /// "OnClick" on the PlayMaker FSM so the FSM's state changes as well, then re-places the arrow
    /// and hides the body.
    /// </summary>
    public void RequestShowWish()
    {
        SendFsmEvent();
        UIMgr.ShowUISync(UIFlag.UI_MyWish, null);
    }

    public void RequestShowBag()
    {
        SendFsmEvent();
        // The owning window's id is passed twice as arguments to the bag window.
        UIMgr.ShowUISync(UIFlag.UI_ItemBag, m_UiBelongTo.UIID, m_UiBelongTo.UIID);
    }

    public void RequestShowQuest()
    {
        // The new-quest counter is zeroed first, but the badges are recomputed from unclaimed
        // quest rewards, so they can stay on.
        QuestData.UpdateNewQuestCount(0);
        SetQuestTips();
        SendFsmEvent();
        UIMgr.ShowUISync(UIFlag.UI_Quest, null);
    }

    public void RequestShowMail()
    {
        // The new-mail counter is zeroed first, but the badges are recomputed from unread mail, so
        // they can stay on.
        MailData.UpdateNewMailCount(0);
        SetMailTips();
        SendFsmEvent();
        UIMgr.ShowUISync(UIFlag.UI_Mail, null);
    }

    public void RequestShowVIP()
    {
        SendFsmEvent();
        UIMgr.ShowUISync(UIFlag.UI_VIP, null);
    }

    /// <summary>
    /// Opens only while the BuffBar function switch is on, and leaves the panel open because
    /// SendFsmEvent is not called.
    /// </summary>
    public void RequestShowBuff()
    {
        if (PrideLor.Client.Network.SystemSetting.SystemManager.SysMgr.GetFunctionState(FunctionSwitch.BuffBar))
        {
            UIMgr.ShowUISync(UIFlag.UI_PlayerBuff, null);
        }
	}

    public void RequestShowSocial()
    {
        SendFsmEvent();
        UIMgr.ShowUISync(UIFlag.UI_Friend, FriendType.FriendList);
    }

    /// <summary>
    /// With a dance group and its info loaded, the group window opens at once. Otherwise a request
    /// tagged m_ClickPlace = 1 is sent and the wait indicator runs until MSG_S2C_DanceGroupInfo
    /// arrives, which OpenDanceGroupUI handles.
    /// </summary>
    public void RequestShowDanceGroup()
    {
        SendFsmEvent();

        if (MyDanceGroupData.HasDanceGroup)
        {
            if (MyDanceGroupData.LoadOverMyDanceInfo > 0)
            {
                UIMgr.ShowUISync(UIFlag.UI_MyDanceGroup, null);
            }
            else
            {
                MainLogic.SendMsg(new PrideLor.Client.Network.DanceGroup.GameMsg_C2S_RequestMyDanceGroup() { m_ClickPlace = 1 });
                MsgWaitControl.StartWaiting(GameMsgType.MSG_S2C_DanceGroupInfo);
            }
        }

        else if (null != CSceneBehaviour.Current)
        {
            WorldScene world = CSceneBehaviour.Current.gameObject.GetComponent<WorldScene>();
            if (null != world && m_UiBelongTo.UIID == UIFlag.UI_World)
            {
                world.EnterBuilding(UIFlag.UI_DanceGroupHall);
            }
            else
            {
                UIMgr.ShowUISync(UIFlag.UI_DanceGroupHall, m_UiBelongTo.UIID);
            }
        }
    }
	
	public void RequestShowChangeConstellation()
	{
		SendFsmEvent();
		UIMgr.ShowUISync(UIFlag.UI_ChangeConstellation, null);
	}

    /// <summary>
    /// A partner id of 0 is treated as having no couple; then the remind window opens and the panel
    /// stays expanded.
    /// </summary>
    public void RequestShowCouple()
    {
        if (CoupleData.m_HasCouple && CoupleData.m_MyCoupleInfo.m_CoupleRoleId != 0)
        {
            SendFsmEvent();
            MainLogic.RequestViewInfocard(CoupleData.m_MyCoupleInfo.m_CoupleRoleId);
        }
        else
        {
            UIMgr.ShowUISync(UIFlag.UI_Couple_Remind, null);
        }
    }

    public void RequestShowCoupleInfo()
    {
        if(CoupleData.m_HasCouple )
        {
            SendFsmEvent();
            UIMgr.ShowUISync(UIFlag.UI_Couple_Info, null);
        }
        else
        {
            UIMgr.ShowUISync(UIFlag.UI_Couple_Remind, null);
        }
    }

    /// <summary>
    /// With no couple, or null couple info, nothing happens and the panel stays open.
    /// </summary>
    public void RequestCoupleSeparate()
    {
        if (CoupleData.m_HasCouple && CoupleData.m_MyCoupleInfo != null)
        {
            SendFsmEvent();

            // Married players with the NewDivorce switch on get the divorce window: the flag is
            // false when the divorce state is 1 and true otherwise. Both branches return, so the
            // plain separation window opens only for unmarried couples or when the switch is off.
            if (CoupleData.m_MyCoupleInfo.m_HasMarried && PrideLor.Client.Network.SystemSetting.SystemManager.SysMgr.GetFunctionState(FunctionSwitch.NewDivorce))
            {
                // 新离婚
                if (DivorceData.m_DivorceState == 1)
                {
                    UIMgr.ShowUISync(UIFlag.UI_Divorce, false);
                    return;
                }
                else
                {
                    UIMgr.ShowUISync(UIFlag.UI_Divorce, true);
                    return;
                }
            }

            UIMgr.ShowUISync(UIFlag.UI_Couple_Separate, null);
        }
    }

    /// <summary>
    /// Null or empty names are not sent; the server's answer arrives in OnChangeName.
    /// </summary>
    public void RequestChangeName(string str)
    {
        if (!string.IsNullOrEmpty(str))
        {
            MainLogic.SendMsg(new PrideLor.Client.Network.Player.GameMsg_C2S_ChangeRoleName() { m_strRoleName = str });
        }
    }

    /// <summary>
    /// The request is sent only when the text differs from the stored signature; the result comes
    /// back in OnChangeSignature.
    /// </summary>
    public void RequestChangeSignature(string str)
    {
        if (str.CompareTo(m_Player.RoleAttr.Signature) != 0)
        {
            MainLogic.SendMsg(new PrideLor.Client.Network.Player.GameMsg_C2S_ChangeSignature() { m_strChangeSignature = str });
        }
    }

    public void RequestShowMyPet()
    {
        SendFsmEvent();
        UIMgr.ShowUISync(UIFlag.UI_PetSystem, null);
    }

    /// <summary>
    /// Rename results are applied only for the local role. Code 0 updates the header, and the panel
    /// if it is open; codes 2, 1 and 3 map to error tips 1, 2 and 3 in that order.
    /// </summary>
    private void OnChangeName(PrideLor.Client.Network.GameMsgBase msg)
    {
        PrideLor.Client.Network.Player.GameMsg_S2C_ChangeRoleName gmsg = (PrideLor.Client.Network.Player.GameMsg_S2C_ChangeRoleName)msg;
        if (gmsg.m_nRoleId == NewPlayer.MainPlayer.RoleAttr.RoleID)
        {
            string str = string.Empty;

            if (gmsg.m_nRes == 0)
            {
                m_PlayerName.text = gmsg.m_str;
                if (m_AlreadyShowInfo)
                {
                    m_Infomation.UpdateNewName(gmsg.m_str);
                }
                str = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("World_ChangeNameSuc");
            }
            else if (gmsg.m_nRes == 2)
            {
                str = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("World_ChangeNameError_1");
            }
            else if (gmsg.m_nRes == 1)
            {
                str = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("World_ChangeNameError_2");
            }
            else if (gmsg.m_nRes == 3)
            {
                str = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("World_ChangeNameError_3");
            }

            TipsBoxControl.ShowOKTipsBox(str);
        }
    }

    private void OnChangeDanceGroup(PrideLor.Client.Network.GameMsgBase msg)
    {
        PrideLor.Client.Network.DanceGroup.GameMsg_S2C_ChangeDanceGroupName gmsg = (PrideLor.Client.Network.DanceGroup.GameMsg_S2C_ChangeDanceGroupName)msg;
        if (gmsg.m_nRoleID == NewPlayer.MainPlayer.RoleAttr.RoleID)
        {
            if (m_AlreadyShowInfo)
            {
                m_Infomation.UpdateNewDanceGroup(gmsg.m_strDanceGroup);
            }
        }
    }

    /// <summary>
    /// On failure the open panel is reset to the signature still stored on the player, undoing any
    /// edit shown there.
    /// </summary>
    private void OnChangeSignature(PrideLor.Client.Network.GameMsgBase msg)
    {
        PrideLor.Client.Network.Player.GameMsg_S2C_ChangeSignature gmsg = (PrideLor.Client.Network.Player.GameMsg_S2C_ChangeSignature)msg;
        if(gmsg != null)
        {
            string str = string.Empty;
            if (gmsg.m_nRes == 0)
            {
                if (m_AlreadyShowInfo)
                {
                    m_Infomation.UpdateNewSignature(gmsg.m_str);
                }
                str = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("World_ChangeSignatureSuc");
            }
            else
            {
                if(m_AlreadyShowInfo)
                {
                    m_Infomation.UpdateNewSignature(m_Player.RoleAttr.Signature);
                }
                str = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("World_ChangeSignatureError");
            }
            TipsBoxControl.ShowOKTipsBox(str);
        }
    }

    /// <summary>
    /// The level label comes from the message, but SetExpBarLength computes the level total from
    /// m_Player's stored level.
    /// </summary>
    private void OnRefreshLevel(PrideLor.Client.Network.GameMsgBase msg)
    {
        PrideLor.Client.Network.Item.GameMsg_S2C_RefreshLevel gmsg = (PrideLor.Client.Network.Item.GameMsg_S2C_RefreshLevel)msg;
        if(gmsg != null)
        {
            m_PlayerLevel.text = "Lv " + gmsg.nLevel.ToString();
            SetExpBarLength(gmsg.nExp);

            if (m_AlreadyShowInfo)
            {
                m_Infomation.UpdateLevAndExp(gmsg.nLevel, gmsg.nExp);
            }
        }
    }

    /// <summary>
    /// Only experience changes here, so the panel is given the level already stored on the player.
    /// </summary>
    private void OnRefreshExp(PrideLor.Client.Network.GameMsgBase msg)
    {
        PrideLor.Client.Network.Item.GameMsg_S2C_RefreshExp gmsg = (PrideLor.Client.Network.Item.GameMsg_S2C_RefreshExp)msg;
        if (gmsg != null)
        {
            SetExpBarLength(gmsg.nExp);

            if (m_AlreadyShowInfo)
            {
                m_Infomation.UpdateLevAndExp(m_Player.RoleAttr.Level, gmsg.nExp);
            }
        }
    }

    /// <summary>
    /// Gene additions and removals share the same refresh: the buff icon is recomputed, and the
    /// panel's buff list is updated when it is open.
    /// </summary>
    private void OnAddGene(PrideLor.Client.Network.GameMsgBase msg)
    {
        SetBuffIcon();
        if (m_AlreadyShowInfo)
        {
            m_Infomation.SetBuffInfo(m_Player.RoleGene);
        }
    }

    private void OnDelGene(PrideLor.Client.Network.GameMsgBase msg)
    {
        SetBuffIcon();
        if (m_AlreadyShowInfo)
        {
            m_Infomation.SetBuffInfo(m_Player.RoleGene);
        }
    }

    void OnGetCoupleReply(PrideLor.Client.Network.GameMsgBase msg)
    {
        if (m_AlreadyShowInfo)
        {
            m_Infomation.UpdateCoupleInfo();
        }
    }

    void NotifyBeSeparated(PrideLor.Client.Network.GameMsgBase msg)
    {
        if (m_AlreadyShowInfo)
        {
            m_Infomation.UpdateCoupleInfo();
        }
    }

    /// <summary>
    /// Redraws only the partner's name in the open panel.
    /// </summary>
    void RefreshCoupleName(PrideLor.Client.Network.GameMsgBase msg)
    {
        if (m_AlreadyShowInfo)
        {
            m_Infomation.UpdateCoupleName();
        }
    }

    void SendFsmEvent()
    {
        m_AlreadyShowInfo = false;
        m_Blocking.gameObject.SetActive(m_AlreadyShowInfo);
        m_btnMedalCenter.gameObject.SetActive(m_AlreadyShowInfo);

        m_FSM.Fsm.Event("OnClick");
        ShowNewGuideArrow();
        ShowBody(m_AlreadyShowInfo);
    }

    /// <summary>
    /// When the face is not permanent, the current layer is saved, Player_UI is marked as the
    /// current layer, RefashPlayerLayerTo is called with Player, and the face camera is created.
    /// HideFace reverses these steps.
    /// </summary>
    void ShowFace()
    {
        ShowVIPEffect(true);
        if (!m_AlwaysShowFace && m_Player != null)
        {
            m_PrePlayerLayer = m_Player.m_CurrentPlayerLayer;
            m_Player.m_CurrentPlayerLayer = GameLayer.Player_UI;
            m_Player.RefashPlayerLayerTo(GameLayer.Player);
            m_Player.CreateUIFaceCamera(m_ShowRectTL.position, m_ShowRectBR.position, m_ShowCamera);
        }
    }

    void HideFace()
    {
        // The camera is destroyed before the saved layer is restored and RefashPlayerLayerTo is
        // called with Player_UI.
        ShowVIPEffect(false);
        if (!m_AlwaysShowFace && m_Player != null)
        {
            m_Player.DestroyUIFaceCamera();
            m_Player.m_CurrentPlayerLayer = m_PrePlayerLayer;
            m_Player.RefashPlayerLayerTo(GameLayer.Player_UI);
        }
    }

    private void OnUpdateVIPInfo(PrideLor.Client.Network.GameMsgBase msg)
    {
        PrideLor.Client.Network.VIP.GameMsg_S2C_UpdateVIPInfo gmsg = (PrideLor.Client.Network.VIP.GameMsg_S2C_UpdateVIPInfo)msg;

        if (gmsg != null)
        {
            UpdatePlayerVIPNameColor();
            // The panel's name colour is updated even when the panel is closed; its buff list is
            // updated only when it is open.
            m_Infomation.UpdatePlayerVIPNameColor();
            ShowVIPEffect(true);

            if (m_AlreadyShowInfo)
            {
                m_Infomation.SetBuffInfo(m_Player.RoleGene);
            }
        }
    }

    /// <summary>
    /// The effect is shown only when bShow is set, VIP info is valid and the privilege for that VIP
    /// level grants the exclusive info board; a null privilege record hides it.
    /// </summary>
    private void ShowVIPEffect(bool bShow)
    {
        bool show = false;
        if (bShow && VIPData.Instance.VIPInfo.m_bValid)
        {
            PrideLor.Client.Network.VIP.CVIPPrivilegeInfo privilegeInfo = VIPData.Instance.GetVIPPrivilegeInfoByLevel(VIPData.Instance.VIPInfo.m_nLevel);
            if (privilegeInfo != null && privilegeInfo.m_bExclusiveSelfInfoBoard)
            {
                show = true;
            }
        }

        m_VIPEffect.SetActive(show);
    }

    private void OnUpdateMailCount(PrideLor.Client.Network.GameMsgBase msg)
    {
        SetMailTips();
    }

    private void SetQuestTips()
    {
        m_newQuestTips.SetActive(QuestData.HasUnQuestReward());
        SetNewMsgTips();
    }

    private void SetMailTips()
    {
        m_NewMailTips.SetActive(MailData.HasUnReadMail());
        SetNewMsgTips();
    }

    /// <summary>
    /// The combined badge is on when either unread mail or an unclaimed quest reward exists, so
    /// both setters call this after updating their own badge.
    /// </summary>
    private void SetNewMsgTips()
    {
        m_NewMsgTips.SetActive(MailData.HasUnReadMail() || QuestData.HasUnQuestReward());
    }

    private void OnUpdateExtraExpInfo(PrideLor.Client.Network.GameMsgBase msg)
    {
        if (m_AlreadyShowInfo)
        {
            m_Infomation.SetBuffInfo(m_Player.RoleGene);
        }
    }

    /// <summary>
    /// The panel is updated only on a zero (success) result and only while it is open.
    /// </summary>
    private void OnChangeConstellation(PrideLor.Client.Network.GameMsgBase msg)
    {
        PrideLor.Client.Network.Player.GameMsg_S2C_ChangeConstellationRes gmsg = (PrideLor.Client.Network.Player.GameMsg_S2C_ChangeConstellationRes)msg;
        if(gmsg.m_nRes == 0 && m_AlreadyShowInfo)
        {
            m_Infomation.UpdateConstellation();
        }
    }
	
    /// <summary>
    /// Has two modes keyed on the guide quest state. At 4 or more, with an active step, a dialog
    /// step shows the start dialog once and returns without an arrow; when it was already shown,
    /// the code falls through to the arrow. Example: state 4, step GuideDress, dialog shown, panel
    /// closed gives an arrow on the board dock pointing L2R.
    /// </summary>
    private void ShowNewGuideArrow()
    {
        if (NewGuideData.m_GuideQuestState >= 4)
        {
            if (NewGuideData.m_CurrentGuideStep != NewGuideStep.No)
            {
                if(NeedShowDialog())
                {
                    if (!NewGuideData.m_HasShowDialog)
                    {
                        // The dialog appears only at level 12 or below and not on the first world
                        // entry, but the method returns either way, so no arrow is placed in that
                        // call.
                        bool bShow = (NewPlayer.MainPlayer.RoleAttr.Level <= 12 && !MainLogic.FirstEnterWorld);
                        if (bShow)
                        {
                            NewGuideData.ShowQuestStartDialog();
                        }
                        return;
                    }
                }
                else if(NewGuideData.m_CurrentGuideStep == NewGuideStep.GuideGetWelfare)
                {
                    if(!NewGuideData.m_HasShowDialog && NewGuideData.m_NeedShowEndDialog)
                    {
                        // The flag is cleared before the level check, so the end dialog is tried
                        // only once, even when it ends up not shown.
                        NewGuideData.m_NeedShowEndDialog = false;
                        bool bShow = (NewPlayer.MainPlayer.RoleAttr.Level <= 12 && !MainLogic.FirstEnterWorld);
                        if (bShow)
                        {
                            NewGuideData.ShowQuestEndDialog();
                        }
                        return;
                    }
                }

                // Expanded means the quest dock with an arrow pointing R2L; collapsed means the
                // board dock with an arrow pointing L2R.
                Transform parent = (m_AlreadyShowInfo) ? m_NewGuideQuestDock : m_NewGuideBoardDock;
                GuideArrowDir dir = (m_AlreadyShowInfo) ? GuideArrowDir.R2L : GuideArrowDir.L2R;
                if(NewGuideData.m_GuideBlocking)
                {
                    Vector3 showdir1 = Vector3.zero;
                    Vector3 showdir2 = Vector3.zero;
                    if (m_AlreadyShowInfo)
                    {
                        showdir1 = m_ShowCamera.WorldToScreenPoint(m_NewGuideQuestTL.position);
                        showdir2 = m_ShowCamera.WorldToScreenPoint(m_NewGuideQuestBR.position);
                    }
                    else
                    {
                        showdir1 = m_ShowCamera.WorldToScreenPoint(m_NewGuideBoardTL.position);
                        showdir2 = m_ShowCamera.WorldToScreenPoint(m_NewGuideBoardBR.position);
                    }
                    GuideArrowControl.AttachGuideArrow(parent, dir, showdir1, showdir2);
                }
                else
                {
                    GuideArrowControl.AttachGuideArrow(parent, dir);
                }
            }
        }
        else
        {
            // Below state 4 the start-dialog rule is the same, and an arrow is placed only for the
            // dress and experience steps, on the bag dock when expanded.
            if(NeedShowDialog() && !NewGuideData.m_HasShowDialog)
            {
                bool bShow = (NewPlayer.MainPlayer.RoleAttr.Level <= 12 && !MainLogic.FirstEnterWorld);
                if (bShow)
                {
                    NewGuideData.ShowQuestStartDialog();
                }
                return;
            }

            if (NewGuideData.m_CurrentGuideStep == NewGuideStep.GuideDress || NewGuideData.m_CurrentGuideStep == NewGuideStep.GuideExp)
            {
                Transform parent = (m_AlreadyShowInfo) ? m_NewGuideBagDock : m_NewGuideBoardDock;
                GuideArrowDir dir = (m_AlreadyShowInfo) ? GuideArrowDir.R2L : GuideArrowDir.L2R;
                GuideArrowControl.AttachGuideArrow(parent, dir);
            }
        }
    }

    /// <summary>
    /// Uses the same state and step conditions as ShowNewGuideArrow, so the arrow is detached only
    /// in cases where that method may have attached one.
    /// </summary>
    private void HideNewGuideArrow()
    {
        if (NewGuideData.m_GuideQuestState >= 4)
        {
            if (NewGuideData.m_CurrentGuideStep != NewGuideStep.No)
            {
                GuideArrowControl.DettachGuideArrow();
            }
        }
        else if(NewGuideData.m_CurrentGuideStep == NewGuideStep.GuideDress || NewGuideData.m_CurrentGuideStep == NewGuideStep.GuideExp)
        {
            GuideArrowControl.DettachGuideArrow();
        }
    }

    private void OpenDanceGroupUI(PrideLor.Client.Network.GameMsgBase msg)
    {
        PrideLor.Client.Network.DanceGroup.GameMsg_S2C_DanceGroupInfo gmsg = (PrideLor.Client.Network.DanceGroup.GameMsg_S2C_DanceGroupInfo)msg;
       
        // Only replies tagged with click place 1, the tag RequestShowDanceGroup sends, open the
        // group window; if the info is still not loaded, a tip is shown instead.
        if (gmsg != null && gmsg.m_ClickPlace == 1)
        {
            if (MyDanceGroupData.LoadOverMyDanceInfo > 0)
            {
                UIMgr.ShowUISync(UIFlag.UI_MyDanceGroup, null);
            }
            else
            {
                string str = PrideLor.Client.Data.Tips.SystemTips.GetTipsContent("MyDanceGroupInFo_UnFinished");
                TipsBoxControl.ShowOKTipsBox(str);
            }
        }
    }

    /// <summary>
    /// The four steps that lead with a dialog before any arrow; ShowNewGuideArrow checks this
    /// before placing an arrow.
    /// </summary>
    private bool NeedShowDialog()
    {
        if(NewGuideData.m_CurrentGuideStep == NewGuideStep.GuideWelcome || NewGuideData.m_CurrentGuideStep == NewGuideStep.GuideDress || NewGuideData.m_CurrentGuideStep == NewGuideStep.GuideExp || NewGuideData.m_CurrentGuideStep == NewGuideStep.GuideGoodBye)
        {
            return true;
        }
        return false;
    }
}

/*
 * Fills and refreshes the player's personal information board: name, level, experience bar,
 * constellation, dance group, couple status, buff icons and profile photo. InitInfo fills
 * everything from a PlayerAttr and PlayerGene, and the public Update* methods later refresh single
 * parts, mostly from NewPlayer.MainPlayer and static data classes. Most button handlers first
 * check m_IsInput: while the signature is being edited, a click only submits the signature through
 * OnFinishInput and does not open its target. The requests themselves are forwarded to the
 * PersonalBoard_Control in m_Control. The photo is fetched by the SetImage coroutine, which may
 * download it before loading it from local storage.
 */
using UnityEngine;
using System.Collections.Generic;
using PrideLor.Client.Network.Quest;
using PrideLor.Client.Common;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Player;
using PrideLor.Client.Network.Item;
using PrideLor.Client.Network.Pet;
using PrideLor.Client.Network.SystemSetting;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Data;
using PrideLor.Client.Loader;
using PrideLor.Client.Logic;

/// <summary>
/// Shows and updates the personal board and passes the player's button actions on to m_Control. A
/// static Instance lets other code reach the live board.
/// </summary>
public class PersonalBoard_Information : MonoBehaviour
{
    //--------------------------------
    //std
    //--------------------------------

    [SerializeField] PersonalBoard_Control m_Control;

    [SerializeField] GameObject m_ChangeName;

    [SerializeField] UILabel m_PlayerName;

    [SerializeField] UILabel m_PlayerConstellation;

    [SerializeField] UILabel m_PlayerLevel;

    [SerializeField] UILabel m_PlayerExp;

    [SerializeField] UILabel m_MyDanceGroup;

    [SerializeField] UILabel m_CoupleName;
    [SerializeField] UILabel m_CoupleDate;
    [SerializeField] UILabel m_CoupleWord;
    [SerializeField] UILabel m_CoupleDateWord;

    [SerializeField] UISprite m_PlayerSexBoy;

    [SerializeField] UISprite m_PlayerSexGirl;

    [SerializeField] UISprite m_ConsIcon;

    [SerializeField] UISprite m_ExpBar;

    /// <summary>
    /// Icon slots in a fixed order: index 0 is the experience-up buff, 1 the mount transform, 2 the
    /// special gene. SetBuffInfo depends on this order.
    /// </summary>
    [SerializeField] UISprite[] m_BuffIcon;

    /// <summary>
    /// Its local position is where the first shown buff icon is placed. Each further shown icon
    /// moves right by m_BuffGapLength.
    /// </summary>
    [SerializeField] Transform m_BuffShowDock;

    [SerializeField] float m_BuffGapLength;

    [SerializeField] UIInput m_PlayerNewName;

    [SerializeField] UIInput m_PlayerSignature;

    [SerializeField] UILabel m_PlayerSignCount;

    [SerializeField] GameObject m_PhotoObject;

    [SerializeField] UITexture m_PhotoTexture;

    [SerializeField] GameObject m_PhotoLoading;
    [SerializeField] GameObject m_btnVIP;
    [SerializeField] GameObject m_btnWish;

    [SerializeField] UIImageButton m_Constellation;

    [SerializeField] UISprite m_IsCanChangeConstellation;

    [SerializeField] UILabel m_ConstellationLab;
    [SerializeField] UIImageButton m_BtnFriendPet;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so Instance is null whenever no board exists.
    /// </summary>
    static PersonalBoard_Information m_Instance;

    /// <summary>
    /// True from OnStartInput until OnFinishInput sends the signature. While it is true, Update
    /// refreshes the character counter every frame and button clicks only submit the signature.
    /// </summary>
    bool m_IsInput = false;

    public static PersonalBoard_Information Instance
    {
        get
        {
            return m_Instance;
        }
    }

    void Awake()
    {
        m_Instance = this;
    }

    void OnDestroy()
    {
        m_Instance = null;
    }

    /// <summary>
    /// The counter shows half of curCharCount against a fixed 50. For example, a curCharCount of 20
    /// displays "10/50".
    /// </summary>
    void Update()
    {
        if (m_IsInput && m_PlayerSignature.text != null)
        {
            m_PlayerSignCount.text = m_PlayerSignature.curCharCount / 2 + "/" + 50;
        }        
    }

    /// <summary>
    /// A null roleArrt skips every field and the photo load, but the pet button is still shown or
    /// hidden by the PetSystem switch.
    /// </summary>
    public void InitInfo(PlayerAttr roleArrt, PlayerGene roleGene)
    {
        if (roleArrt != null)
        {
            m_PlayerName.text = roleArrt.RoleName;
            UpdatePlayerVIPNameColor();
            m_PlayerLevel.text = "Lv " + roleArrt.Level;
            m_PlayerSignature.text = roleArrt.Signature;
            m_PlayerSignCount.text = m_PlayerSignature.curCharCount / 2 + "/" + 50;
            m_PlayerSexBoy.gameObject.SetActive(roleArrt.IsBoy);
            m_PlayerSexGirl.gameObject.SetActive(!roleArrt.IsBoy);
            
            // The icon name is the prefix plus the constellation value plus 2. For example,
            // Constellation 3 selects sprite "xingzuo_5". UpdateConstellation builds the same
            // name.
            string strIconName = "xingzuo_" + (roleArrt.Constellation + 2);
            m_ConsIcon.spriteName = strIconName;
            // The button, the indicator sprite and its label all follow the same
            // IsCanChangeXingzuo flag.
            m_Constellation.isEnabled = roleArrt.IsCanChangeXingzuo;
            m_IsCanChangeConstellation.gameObject.SetActive(roleArrt.IsCanChangeXingzuo);
            m_ConstellationLab.gameObject.SetActive(roleArrt.IsCanChangeXingzuo);
            m_PlayerConstellation.text = SystemTips.GetTipsContent(roleArrt.GetConstellationByID(roleArrt.Constellation));

            // The displayed maximum is the total needed for the current level, taken from
            // GetTotalExpByLev. SetExpBarLength scales the bar from the same two values.
            float totalExp = roleArrt.GetTotalExpByLev(roleArrt.Level);
            m_PlayerExp.text = roleArrt.Exp.ToString() + "/" + totalExp.ToString();
            SetExpBarLength(roleArrt.Exp, totalExp);

            SetBuffInfo(roleGene);

            // The rename panel always starts closed. OnClickName opens it.
            m_ChangeName.SetActive(false);
            
            if (MyDanceGroupData.HasDanceGroup)
            {
                // If the group is joined but its details have not loaded, the error tip is shown
                // followed by the numeric group id.
                if (MyDanceGroupData.LoadOverMyDanceInfo > 0)
                {
                    m_MyDanceGroup.text = MyDanceGroupData.m_MyGroupInfo.m_strGroupName;
                }
                else
                {
                    string mystr = SystemTips.GetTipsContent("DanceGroup_LoadError");
                    m_MyDanceGroup.text = mystr + MyDanceGroupData.m_MyGroupId.ToString();
                }
            }
            else
            {
                m_MyDanceGroup.text = SystemTips.GetTipsContent("DanceGroup_JoinIn");
            }

            UpdateCoupleInfo();
         
            // hide for ios review
            HideForIOSReview();

            // get image;
            StartCoroutine(SetImage(roleArrt.RoleID));
        }
        if (SystemManager.SysMgr.GetFunctionState(FunctionSwitch.PetSystem))
        {
            m_BtnFriendPet.gameObject.SetActive(true);
        }
        else
        {
            m_BtnFriendPet.gameObject.SetActive(false);
        }
    }

    public void HideChangeName()
    {
        m_ChangeName.SetActive(false);
    }

    public void UpdateNewName(string newName)
    {
        m_PlayerName.text = newName;
    }

    /// <summary>
    /// Rebuilds the constellation part in the same way as InitInfo, but reads the data from
    /// NewPlayer.MainPlayer.RoleAttr instead of a passed object.
    /// </summary>
    public void UpdateConstellation()
    {
        string strIconName = "xingzuo_" + (NewPlayer.MainPlayer.RoleAttr.Constellation + 2);
        m_ConsIcon.spriteName = strIconName;
        m_Constellation.isEnabled = NewPlayer.MainPlayer.RoleAttr.IsCanChangeXingzuo;
        m_IsCanChangeConstellation.gameObject.SetActive(NewPlayer.MainPlayer.RoleAttr.IsCanChangeXingzuo);
        m_ConstellationLab.gameObject.SetActive(NewPlayer.MainPlayer.RoleAttr.IsCanChangeXingzuo);
        m_PlayerConstellation.text = SystemTips.GetTipsContent(NewPlayer.MainPlayer.RoleAttr.GetConstellationByID(NewPlayer.MainPlayer.RoleAttr.Constellation));
    }

    public void UpdateNewDanceGroup(string newDanceGroup)
    {
        m_MyDanceGroup.text = newDanceGroup;
    }

    /// <summary>
    /// Recomputes the counter because setting the text directly does not go through the m_IsInput
    /// path in Update.
    /// </summary>
    public void UpdateNewSignature(string newSignature)
    {
        m_PlayerSignature.text = newSignature;
        m_PlayerSignCount.text = m_PlayerSignature.curCharCount / 2 + "/" + 50;        
    }

    /// <summary>
    /// Same level and experience display as in InitInfo, using the main player's level table for
    /// the total.
    /// </summary>
    public void UpdateLevAndExp(ushort lev, uint exp)
    {
        m_PlayerLevel.text = "Lv " + lev;
        float totalExp = NewPlayer.MainPlayer.RoleAttr.GetTotalExpByLev(lev);
        m_PlayerExp.text = exp.ToString() + "/" + totalExp.ToString();
        SetExpBarLength(exp, totalExp);
    }

    public void UpdateCoupleName()
    {
        m_CoupleName.text = CoupleData.m_MyCoupleInfo.m_CoupleName;
    }

    /// <summary>
    /// With a couple, the couple's name is shown. A married couple shows the wedding date and an
    /// unmarried one the couple date, both converted by CommonFunc and formatted as yyyy-MM-dd.
    /// Without a couple, the name and date are blanked but the labels still show the not-married
    /// texts.
    /// </summary>
    public void UpdateCoupleInfo()
    {
        if (CoupleData.m_HasCouple)
        {
            m_CoupleName.text = CoupleData.m_MyCoupleInfo.m_CoupleName;

            if (CoupleData.m_MyCoupleInfo.m_HasMarried)
            {
                m_CoupleWord.text = SystemTips.GetTipsContent("Couple_WordHasMarried");
                m_CoupleDateWord.text = SystemTips.GetTipsContent("Couple_DateHasMarried");
                m_CoupleDate.text = CommonFunc.GetDateTimeByInt32From1970((int)CoupleData.m_MyCoupleInfo.m_WeddingDate).ToString("yyyy-MM-dd");
            }
            else
            {
                m_CoupleWord.text = SystemTips.GetTipsContent("Couple_WordNotMarry");
                m_CoupleDateWord.text = SystemTips.GetTipsContent("Couple_DateNotMarry");
                m_CoupleDate.text = CommonFunc.GetDateTimeByInt32From1970((int)CoupleData.m_MyCoupleInfo.m_CoupleDate).ToString("yyyy-MM-dd");
            }
        }
        else
        {
            m_CoupleName.text = string.Empty;
            m_CoupleDate.text = string.Empty;
            m_CoupleWord.text = SystemTips.GetTipsContent("Couple_WordNotMarry");
            m_CoupleDateWord.text = SystemTips.GetTipsContent("Couple_DateNotMarry");
        }
    }

    /// <summary>
    /// Works out three buff flags and shows only the matching icons, packed left to right with no
    /// gaps. For example, if the experience and special-gene buffs are active but the mount is not,
    /// icon 0 goes to the dock position and icon 2 to the dock position plus m_BuffGapLength.
    /// </summary>
    public void SetBuffInfo(PlayerGene roleGene)
    {
        bool isExpUp = false;    //经验翻番
        bool isMountsEquip = false;  //变身坐骑
        bool isSpecialGene = false;  //特殊基因
        // Any one experience gene is enough, so the loop stops at the first match.
        foreach (ushort geneId in roleGene.AllGene.Keys)
        {
            if (GlobalFunc.IsExpGene(geneId))
            {
                isExpUp = true;
                break;
            }
        }
        // A VIP level above zero counts only while the VIP info is valid. Extra-experience mode
        // also turns the experience icon on.
        if (VIPData.Instance.VIPInfo.m_nLevel > 0 && VIPData.Instance.VIPInfo.m_bValid)
        {
            isExpUp = true;
        }
        if(ExtraExpData.m_ExtraExpOpen)
        {
            isExpUp = true;
        }

        // Any nonzero TransformID counts as a mounted transform.
        if (NewPlayer.MainPlayer.RoleAttr.TransformID > 0)
        {
            isMountsEquip = true;
        }
        foreach (ushort geneId in roleGene.AllGene.Keys)
        {
            if (GlobalFunc.IsSpecialGene(geneId))
            {
                isSpecialGene = true;
                break;
            }
        }

        bool[] isActive = new bool[m_BuffIcon.Length];
        isActive[0] = isExpUp;
        isActive[1] = isMountsEquip;
        isActive[2] = isSpecialGene;        
        
        Vector3 firstPos = m_BuffShowDock.localPosition;
        for (int i = 0; i < m_BuffIcon.Length; i++)
        {
            m_BuffIcon[i].gameObject.SetActive(isActive[i]);
            if (isActive[i])
            {
                // Only active icons take a position and move the cursor, so hidden icons leave no
                // hole in the row.
                m_BuffIcon[i].gameObject.transform.localPosition = firstPos;
				firstPos.x += m_BuffGapLength;
            }
        }
    }

    /// <summary>
    /// Shows the loading indicator, makes sure a local copy of the small photo exists, then loads
    /// it and shows it. If no texture can be obtained, the placeholder object stays visible
    /// instead. Each inner iterator is advanced with MoveNext, one step per frame, and the values
    /// it yields are not passed on to Unity.
    /// </summary>
    public System.Collections.IEnumerator SetImage(uint roleId)
    {
        m_PhotoObject.SetActive(true);
        m_PhotoTexture.gameObject.SetActive(false);
        m_PhotoLoading.SetActive(true);
        System.Collections.IEnumerator itor = null;

        // On the first opening after MainLogic sets this flag, the small photo is downloaded even
        // if a local file exists. The MD5 of the local file is passed along with it. The flag is
        // then cleared, so later openings download only when no local file is found.
        if (MainLogic.FirstOpenPersonalBoard)
        {
            PhotoLoader downloadSmall = new PhotoLoader();
            string imageName = roleId + "_" + (byte)PhotoType.Small;
            string strMd5 = XQMD5.GetFileMd5String(GlobalValue.s_ImageDir + imageName + ".lwp");
            itor = downloadSmall.DownloadPhoto(roleId, PhotoType.Small, strMd5, ServerSetting.DownloadIP, ServerSetting.DownloadPort, ThirdData.m_ServerId);
            while (itor.MoveNext())
            {
                yield return null;
            }

            MainLogic.FirstOpenPersonalBoard = false;
        }
        else
        {
            // 文件不存在  下载文件
            if (!PhotoLoader.JudgeHasTextureLocal(roleId, PhotoType.Small))
            {
                PhotoLoader downloadSmall = new PhotoLoader();
                string imageName = roleId + "_" + (byte)PhotoType.Small;
                string strMd5 = XQMD5.GetFileMd5String(GlobalValue.s_ImageDir + imageName + ".lwp");
                itor = downloadSmall.DownloadPhoto(roleId, PhotoType.Small, strMd5, ServerSetting.DownloadIP, ServerSetting.DownloadPort, ThirdData.m_ServerId);
                while (itor.MoveNext())
                {
                    yield return null;
                }
            }
        }

        // Checked again after any download, because the download may not have produced a local
        // file.
        if (PhotoLoader.JudgeHasTextureLocal(roleId, PhotoType.Small))
        {
            itor = PhotoLoader.LoadTextureLocal(roleId, PhotoType.Small);
            while (itor.MoveNext())
            {
                yield return null;
            }

            PhotoInfo smallInfo = PhotoLoader.GetLocalTexture(roleId, PhotoType.Small);
            if (smallInfo != null)
            {
            // The placeholder object is hidden only when a texture was actually obtained.
            m_PhotoObject.SetActive(false);
                m_PhotoTexture.gameObject.SetActive(true);
                m_PhotoTexture.mainTexture = smallInfo.m_Texture;
            }
            else
            {
                m_PhotoObject.SetActive(true);
                m_PhotoTexture.gameObject.SetActive(false);
            }
        }
        else
        {
            m_PhotoObject.SetActive(true);
            m_PhotoTexture.gameObject.SetActive(false);
        }
        m_PhotoLoading.SetActive(false);
    }

    /// <summary>
    /// Scales the bar on x from 0 to 90, with y fixed at 5. For example, exp 30 of 120 gives 30 /
    /// 120 * 90 = 22.5. Experience above the total is capped, so the bar never passes 90.
    /// </summary>
    void SetExpBarLength(float exp, float totalExp)
    {
        float barLengType = 0.0f;
        // Zero experience is checked first: the bar is hidden and given a small nonzero scale,
        // whatever totalExp is.
        if (exp == 0)
        {
            barLengType = 0.01f;
            m_ExpBar.gameObject.SetActive(false);
        }
        else if (totalExp > 0)
        {
            m_ExpBar.gameObject.SetActive(true);
            if (exp > totalExp)
            {
                exp = totalExp;
            }
            barLengType = exp / totalExp * 90.0f;
        }
        else
        {
            barLengType = 0.0f;
            Debug.LogError("PersonalBoard set ExpBarLength error,totalExp=" + totalExp);
        }
        m_ExpBar.transform.localScale = new Vector3(barLengType, 5, 1);
    }

    /// <summary>
    /// This handler and the click handlers after it follow one pattern: an open signature edit is
    /// submitted first, and only a later click reaches m_Control.
    /// </summary>
    void OnClickWishBtn()
    {
        if (m_IsInput)
        {
            OnFinishInput();
        }
        else
        {
            m_Control.RequestShowWish();
        }
    }

    void OnClickBagBtn()
    {
        if (m_IsInput)
        {
            OnFinishInput();
        }
        else
        {
            m_Control.RequestShowBag();
        }
    }

    void OnClickQuestBtn()
    {
        if (m_IsInput)
        {
            OnFinishInput();
        }
        else
        {
            m_Control.RequestShowQuest();
        }
    }

    void OnClickMailBtn()
    {
        if (m_IsInput)
        {
            OnFinishInput();
        }
        else
        {
            m_Control.RequestShowMail();
        }
    }

    void OnClickSocialBtn()
    {
        if (m_IsInput)
        {
            OnFinishInput();
        }
        else
        {
            m_Control.RequestShowSocial();
        }
    }

    void OnClickName()
    {
        if (m_IsInput)
        {
            OnFinishInput();
        }
        else
        {
            m_ChangeName.SetActive(true);
        }
        
    }

    void OnClickConstellation()
    {
        if (m_IsInput)
        {
            OnFinishInput();
        }
        else
        {
            m_Control.RequestShowChangeConstellation();
        }
    }

    void OnClickMyDanceGroup()
    {
        if (m_IsInput)
        {
            OnFinishInput();
        }
        else
        {
            m_Control.RequestShowDanceGroup();
        }
    }

    void OnClickCoupleName()
    {
        if (m_IsInput)
        {
            OnFinishInput();
        }
        else
        {
            m_Control.RequestShowCouple();
        }
    }

    void OnClickCoupleDate()
    {
        if (m_IsInput)
        {
            OnFinishInput();
        }
        else
        {
            m_Control.RequestShowCoupleInfo();
        }
    }

    void OnClickCoupleSeparate()
    {
        if (m_IsInput)
        {
            OnFinishInput();
        }
        else
        {
            m_Control.RequestCoupleSeparate();
        }
    }

    void OnClickVIP()
    {
        if (m_IsInput)
        {
            OnFinishInput();
        }
        else
        {
            m_Control.RequestShowVIP();
        }
    }

    void OnClickBuffBtn()
    {
        if (m_IsInput)
        {
            OnFinishInput();
        }
        else
        {
            m_Control.RequestShowBuff();
        }
    }

    /// <summary>
    /// Unlike the other buttons, this one does not check m_IsInput, so a pending signature edit is
    /// not submitted here.
    /// </summary>
    void OnClickMedal()
    {
        if (SystemManager.SysMgr.GetFunctionState(FunctionSwitch.Medal))
        {
            UIMgr.ShowUISync(UIFlag.UI_Medal);
        }
        else
        {
            string strTip = SystemTips.GetTipsContent("Medal_NotOpen");
            TipsBoxControl.ShowOKTipsBox(strTip);
        }
    }

    /// <summary>
    /// Runs three checks before the pet board opens: the pet system switch, a package of the New
    /// type (which offers the resource download) and an unfinished pet guide (which offers the
    /// incubation room).
    /// </summary>
    void OnClickMyPetBtn()
    {
        if (m_IsInput)
        {
            OnFinishInput();
        }
        else
        {
            if (SystemManager.SysMgr.GetFunctionState(FunctionSwitch.PetSystem))
            {
                if (GlobalValue.s_PackageType == Package_Type.New)
                {
                    //没有下载资源
                    string strTip = SystemTips.GetTipsContent("UpdateResource_DownTips", new string[] { string.Empty, GlobalValue.PackageSize });
                    TipsBoxControl.ShowYesNoTipsBox(strTip, GlobalFunc.ShowDownloadPackage, null);
                }
                else if (PetGuideData.m_curStep != PetGuideData.PetGuideStep.MAX)
                {
                    //没有完成宠物新手引导
                    TipsBoxControl.ShowYesNoTipsBox(SystemTips.GetTipsContent("PetGuide_NotFinish"), SystemTips.GetTipsContent("PetGuide_GoPetRoom"), TipsYes_ClickGoPetRoom, null);
                }
                else
                {
                    //PersonalBoard_Control管理器挂在PersonalBoard下面,不能卸载相关资源
                    m_Control.RequestShowMyPet();
                }
            }
            else
            {
                string strTip = SystemTips.GetTipsContent("Pet_NotOpen");
                TipsBoxControl.ShowOKTipsBox(strTip);
            }
        }
    }

    /// <summary>
    /// Asks the server to enter the incubation room and starts waiting for the matching response
    /// message.
    /// </summary>
    void TipsYes_ClickGoPetRoom()
    {
        GameMsg_C2S_PetEnterIncubationRoom msg = new GameMsg_C2S_PetEnterIncubationRoom();
        MainLogic.SendMsg(msg);
        MsgWaitControl.StartWaiting(GameMsgType.MSG_S2C_Pet_EnterIncubationRoomRes);                
    }

    /// <summary>
    /// An empty name shows an alert and keeps the panel open. Otherwise the panel closes whether
    /// the request is sent or item type 31003 is missing and the alert is shown instead.
    /// </summary>
    void OnChangeName()
    {
        if (m_PlayerNewName.text.Length > 0)
        {
            CItemBase item = NewPlayer.MainPlayer.RoleItem.GetItemByType(31003);
            if (item != null)
            {
                m_Control.RequestChangeName(m_PlayerNewName.text);
            }
            else
            {
                string strAlert = SystemTips.GetTipsContent("World_NoChangeNameCard");
                TipsBoxControl.ShowOKTipsBox(strAlert);
            }
            m_ChangeName.SetActive(false);
        }
        else
        {
            string strAlert = SystemTips.GetTipsContent("CreateRole_EmptyNick");
            TipsBoxControl.ShowOKTipsBox(strAlert);
        }
    }

    void OnCancelChangeName()
    {
        m_ChangeName.SetActive(false);
    }

    void OnStartInput()
    {
        m_IsInput = true;
    }    

    /// <summary>
    /// Sends the signature only once per edit, because m_IsInput is cleared right after the
    /// request.
    /// </summary>
    void OnFinishInput()
    {
        if (m_IsInput)
        {
            m_Control.RequestChangeSignature(m_PlayerSignature.text);
            m_IsInput = false;
        }

    }

    void OnChangeImageClickEvent()
    {
        UIMgr.ShowUISync(UIFlag.UI_PhotoUpload);
    }

    /// <summary>
    /// An invalid VIP status is treated as level 0 when the name color is chosen.
    /// </summary>
    public void UpdatePlayerVIPNameColor()
    {
        ushort nLevel = 0;
        if (VIPData.Instance.VIPInfo.m_bValid)
        {
            nLevel = VIPData.Instance.VIPInfo.m_nLevel;
        }
        m_PlayerName.color = VIPData.GetVIPNameColor(nLevel);
    }
    /// <summary>
    /// When the HideForIos switch is on, the wish and VIP buttons are hidden. Nothing here shows
    /// them again.
    /// </summary>
    void HideForIOSReview()
    {
        if (SystemManager.SysMgr.GetFunctionState(FunctionSwitch.HideForIos))
        {
            m_btnWish.SetActive(false);
            m_btnVIP.SetActive(false);
        }
    }
}

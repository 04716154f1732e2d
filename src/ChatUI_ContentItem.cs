/*
 * One line of the chat list. InitData stores the font scale and wrapped lines before assigning
 * CurChatInfo, because that property's setter uses both to place the horn sprite; the setter also
 * picks the label color and position by channel. VIP and voice parts are then reset. Clicking the
 * line opens a FriendUI_OptionList for the other party of the message. Clicking the voice part
 * asks ChatUI_Ctrl.Singletion to play it, and this item exposes StartPlayVoice and EndVoice to
 * show the playing state.
 */
using UnityEngine;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network.Friend;

public class ChatUI_ContentItem : MonoBehaviour
{
    [SerializeField]
    private UILabel contentLabel;

    [SerializeField]
    private UISprite contentSprite;

    [SerializeField]
    private UISprite vipSprite;

    [SerializeField]
    private GameObject m_PrefabVIPParticle;

    [SerializeField]
    private ParticleShowAreaControl m_PsShowControl;

    [SerializeField]
    private UISprite m_VoiceBg;

    [SerializeField]
    private GameObject m_Voice;

    [SerializeField]
    private GameObject m_VoiceSprite;

    [SerializeField]
    private GameObject m_VocieAnimation;

    [SerializeField]
    private UISprite m_HornContentSprite;

    [SerializeField]
    private UISprite m_HornContent_TL;

    [SerializeField]
    private UISprite m_HornContent_BR;

    /// <summary>
    /// DisableAll deactivates each sprite in this list and zeroes m_OccupyCount, but leaves the
    /// entries in place.
    /// </summary>
    [HideInInspector]
    public System.Collections.Generic.List<UISprite> m_ItemSprites = new System.Collections.Generic.List<UISprite>();
    /// <summary>
    /// A click on the line opens the option menu only when this is set.
    /// </summary>
    [HideInInspector]
    public FriendUI_OptionList m_FriendOptionList = null;
    [HideInInspector]
    public int m_OccupyCount = 0;
    [HideInInspector]
    public System.Collections.Generic.List<string> m_LineContents;

    [HideInInspector]
    public UILabel ContentLabel
    {
        get { return contentLabel; }
    }

    private ChatInfo m_CurChatInfo;
    /// <summary>
    /// Line height passed to InitData, multiplied by the line count when placing horn sprites.
    /// </summary>
    private int m_FontScale;

    [HideInInspector]
    public ChatInfo CurChatInfo
    {
        get
        {
            return m_CurChatInfo;
        }

        set
        {
			m_CurChatInfo = value;

            // Channels 3 and 4 show a horn sprite left of the label, and both shift the label
            // right by BigHornScale.x so their text lines up; every other channel hides the sprite
            // and puts the label at the origin.
            switch (m_CurChatInfo.Channel)
            {
                case 4:
                    contentSprite.enabled = true;
                    contentSprite.spriteName = "dalaba";
                    Vector3 localPos = contentSprite.transform.localPosition;
                    localPos.x = ChatParam.BigHornScale.x;
					// Centers the horn on the message: with 2 lines, font scale 20 and a
					// BigHornScale.y of 30, y = 2 + 20 - 15 = 7; the integer product is halved
					// before the float subtraction.
					localPos.y = 2 + (m_LineContents.Count * m_FontScale / 2) - ChatParam.BigHornScale.y / 2.0f;
                    contentSprite.transform.localPosition = localPos;
					contentSprite.transform.localScale = new Vector3(ChatParam.BigHornScale.x, ChatParam.BigHornScale.y, 1);

                    Vector3 pos = contentLabel.transform.localPosition;
                    pos.x = ChatParam.BigHornScale.x;
                    contentLabel.transform.localPosition = pos;
                    contentLabel.color = GetColorHelp(88.0f, 199.0f, 255.0f);
                    break;
				case 3:
					contentSprite.enabled = true;
					contentSprite.spriteName = "xiaolaba";
					Vector3 sLocalPos = contentSprite.transform.localPosition;
					// The small horn sits at two thirds of the big horn's x offset but keeps the
					// same label offset.
					sLocalPos.x = ChatParam.BigHornScale.x * 2.0f / 3.0f ;
					sLocalPos.y = (m_LineContents.Count * m_FontScale / 2) - ChatParam.SmallHornScale.y / 2.0f - 1;
					contentSprite.transform.localPosition = sLocalPos;
					contentSprite.transform.localScale = new Vector3(ChatParam.SmallHornScale.x, ChatParam.SmallHornScale.y, 1);
                    
                    Vector3 sPos = contentLabel.transform.localPosition;
                    sPos.x = ChatParam.BigHornScale.x;
                    contentLabel.transform.localPosition = sPos;
                    contentLabel.color = GetColorHelp(255.0f, 182.0f, 46.0f);
					break;
                case 5:
                    contentSprite.enabled = false;
                    contentSprite.transform.localPosition = Vector3.zero;
					contentLabel.effectStyle = UILabel.Effect.None;
                    Vector3 kPos = contentLabel.transform.localPosition;
                    kPos.x = 0.0f;
                    kPos.y = 0.0f;
                    contentLabel.transform.localPosition = kPos;
                    contentLabel.color = GetColorHelp(98.0f, 255.0f, 0.0f);
                    break;
                default:
                    contentSprite.enabled = false;
                    contentSprite.transform.localPosition = Vector3.zero;
                    contentLabel.effectStyle = UILabel.Effect.None;
                    Vector3 tempPos = contentLabel.transform.localPosition;
                    tempPos.x = 0.0f;
                    tempPos.y = 0.0f;
                    contentLabel.transform.localPosition = tempPos;
                    // Channel 2 first gets the fixed color from SetChatChannelContColor and is
                    // then overridden by the message's own TxtColor.
                    SetChatChannelContColor(contentLabel, m_CurChatInfo.Channel);
                    if (m_CurChatInfo.Channel == 2)
                    {
                        contentLabel.color = GlobalFunc.GetColor(m_CurChatInfo.TxtColor);
                    }
                    break;
            }
        }
    }

    private string m_VoiceUrl = string.Empty;
    /// <summary>
    /// True from StartPlayVoice until StopPlayVoice, which InitData also calls.
    /// </summary>
    private bool m_AutoStop = true;

    public bool AutoStop
    {
        get
        {
            return m_AutoStop;
        }
    }


    public UISprite VIPSprite
    {
        get
        {
            return vipSprite;
        }
    }

    public UISprite VoiceBg
    {
        get
        {
            return m_VoiceBg;
        }
    }
    public GameObject VoiceSprite
    {
        get
        {
            return m_VoiceSprite;
        }
    }

    public GameObject VocieAnimation
    {
        get
        {
            return m_VocieAnimation;
        }
    }

    public UISprite HornSprite
    {
        get
        {
            return contentSprite;
        }
    }

    public UISprite HornContentSprite
    {
        get
        {
            return m_HornContentSprite;
        }
    }

    public UISprite HornContent_TL
    {
        get
        {
            return m_HornContent_TL;
        }
    }

    public UISprite HornContent_BR
    {
        get
        {
            return m_HornContent_BR;
        }
    }



    public GameObject VoiceGroup
    {
        get
        {
            return m_Voice;
        }
    }

    public string VoiceUrl
    {
        get
        {
            return m_VoiceUrl;
        }

    }
	
	void Start()
	{
		GlobalFunc.SetFont(gameObject);
	}
	
    /// <summary>
    /// Stores the url that EndVoice(string) matches against; needCollider switches the background
    /// collider that receives the voice click.
    /// </summary>
    public void SetVoiceInfo(string url, int seconds, bool needCollider)
    {
        m_VoiceUrl = url;
        m_VoiceBg.collider.enabled = needCollider;
    }

    public void InitData(ChatInfo info, System.Collections.Generic.List<string> lineContents, int fontScale)
    {
        // The channel 3 and 4 cases of the CurChatInfo setter do not reset the effect style, so it
        // is reset here for every channel.
        contentLabel.effectStyle = UILabel.Effect.None;

        StopPlayVoice();

        // These two must be set before CurChatInfo, whose setter reads them.
        m_FontScale = fontScale;
        m_LineContents = lineContents;
        CurChatInfo = info;
        InitVIP();
        InitVoice();
    }

    private void OnChatShowItemClickEvent()
    {
        if (m_FriendOptionList != null)
        {
            // Channel 6 lines never open the menu.
            if (m_CurChatInfo.Channel == 6) 
            {
                return;
            }

            uint nOtherRoleID = 0;
            string strOtherRoleName = string.Empty;
            uint nRecvRoleID = m_CurChatInfo.RecRoleId;
            if (nRecvRoleID != 0 && !NewPlayer.IsMainPlayer(nRecvRoleID))   //当接收方的ID既不为0,又不是MainPlayer本身，则属于与对方有交互(接收方为对方)的情况,需要弹出的菜单为：
            {
                nOtherRoleID = nRecvRoleID;
                strOtherRoleName = m_CurChatInfo.RecRoleName;
            }

            // Checked after the receiver so a message from another role picks the sender: from
            // role A to the main player picks A, from the main player to B picks B.
            uint nSendRoleID = m_CurChatInfo.SendRoleId;
            if (!NewPlayer.IsMainPlayer(nSendRoleID))                               //当发送方的不为自己,则属于与对方有交互(发送方为对方)的情况,需要弹出的菜单为：
            {
                nOtherRoleID = nSendRoleID;
                strOtherRoleName = m_CurChatInfo.SendRoleName;
            }

            // If neither side is another role, the name stays empty and no menu is shown.
            if (string.IsNullOrEmpty(strOtherRoleName))
            {
                return;
            }

            FriendInfo info = new FriendInfo();
            info.m_nRoleID = nOtherRoleID;
            info.m_strRoleName = strOtherRoleName;
            info.m_nSex = m_CurChatInfo.ClickSex;
            info.m_bIsVIP = m_CurChatInfo.m_bIsVIP;
            info.m_nVIPLevel = m_CurChatInfo.m_nVIPLevel;

            m_FriendOptionList.m_CurSelFriend = info;
            m_FriendOptionList.m_CurSelFriendType = FriendType.ChatContent;
            m_FriendOptionList.Show(new OptionType[] { OptionType.Scan, OptionType.Private, OptionType.Add, OptionType.Forbid }, transform);
        }
    }

    private void SetChatChannelContColor(UILabel pLabel, byte nChannelID)
    {
        // Only channels 6, 1 and 2 get a color here; any other channel keeps the label's previous
        // color.
        if (nChannelID == 6)
        {
            Color systemCol = new Color(0.7255f, 0.07843f, 0.38431f, 1.0f);
            pLabel.color = systemCol;
        }

        if (nChannelID == 1)
        {
            Color nearCol = new Color(0.88235f, 0.3451f, 0.98f, 1.0f);
            pLabel.color = nearCol;
        }

        if (nChannelID == 2)
        {
            Color priCol = new Color(0.9686f, 0.9686f, 0.9686f, 1.0f);
            
            pLabel.color = priCol;
        }
    }

    private Color GetColorHelp(float r, float g, float b)
    {
        // Converts 0-255 components to Unity's 0-1 range, e.g. (255, 182, 46) becomes about (1.0,
        // 0.714, 0.180).
        float rPer = r / 255.0f;
        float gPer = g / 255.0f;
        float bPer = b / 255.0f;

        return new Color(rPer, gPer, bPer);
    }

    public void DisableAll()
    {
        int num = m_ItemSprites.Count;
        for (int i = 0; i < num; i++)
        {
            m_ItemSprites[i].gameObject.SetActive(false);
        }
        m_OccupyCount = 0;
    }

    /// <summary>
    /// Created on first need by CreateVIPParticle and then reused; InitVIP only hides it.
    /// </summary>
    private GameObject m_VIPParticle;

    public void InitVIP()
    {
        vipSprite.gameObject.SetActive(false);
        if (m_VIPParticle != null)
        {
            m_VIPParticle.SetActive(false);
        }
    }

    void CreateVIPParticle()
    {
        // Assigning parent keeps the world transform, so the prefab's local position and rotation
        // are copied afterwards to place the particle relative to this item.
        m_VIPParticle = (GameObject)GameObject.Instantiate(m_PrefabVIPParticle);
        m_VIPParticle.transform.parent = gameObject.transform;
        m_VIPParticle.transform.localPosition = m_PrefabVIPParticle.transform.localPosition;
        m_VIPParticle.transform.localRotation = m_PrefabVIPParticle.transform.localRotation;
    }

    public void SetVIPParticle(ushort nVIPLevel)
    {
        if (nVIPLevel <= 0 && nVIPLevel > VIPData.Instance.VIPMaxLevel)
        {
            return;
        }

        // Only horn channels 3 and 4 show the particle, and only when that VIP level's privilege
        // has m_bSpeakerFontEffe.
        if (CurChatInfo.Channel == 3 || CurChatInfo.Channel == 4)
        {
            PrideLor.Client.Network.VIP.CVIPPrivilegeInfo info = VIPData.Instance.GetVIPPrivilegeInfoByLevel(nVIPLevel);
            if (info != null && info.m_bSpeakerFontEffe)
            {
                if (m_VIPParticle == null)
                {
                    CreateVIPParticle();
                }
                Vector3 tempScale = Vector3.one;
                // Height follows the line count: a 3-line message gives a scale of (1, 3, 1).
                tempScale.y *= m_LineContents.Count;
                m_VIPParticle.transform.localScale = tempScale;
                m_VIPParticle.SetActive(true);
            }
        }
        
    }

    public void SetParticleShowArea(UIPanel panel)
    {
        if (m_PsShowControl != null)
        {
            m_PsShowControl.CheckParticleShowArea(panel);
        }
    }


    /// <summary>
    /// Multiplies the local scales of every ancestor and returns the reciprocal per axis, e.g.
    /// parents scaled 2 and 4 on x give 1/8, which cancels the inherited scaling when applied.
    /// </summary>
    private Vector3 GetRootScale(GameObject go)
    {
        Vector3 temScale = Vector3.one;
        Transform temTf = go.transform;

        while (temTf.parent != null)
        {
            temTf = temTf.parent;
            temScale.x *= temTf.localScale.x;
            temScale.y *= temTf.localScale.y;
            temScale.z *= temTf.localScale.z;
        }
        Vector3 curScale = new Vector3(1.0f / temScale.x, 1.0f / temScale.y, 1.0f / temScale.z);

        return curScale;
    }

    private void OnVoicePlayClick()
    {
        if (ChatUI_Ctrl.Singletion != null)
        {
            // Playback is handled by ChatUI_Ctrl, which is passed this item; without that instance
            // the click does nothing.
            ChatUI_Ctrl.Singletion.PlayVoice(this);
        }
    }

    public void StartPlayVoice()
    {
        PlayVoiceAnimation();
        m_AutoStop = true;
    }

    private void PlayVoiceAnimation()
    {
        // The static voice icon and its animation are swapped so only one shows at a time.
        m_VoiceSprite.SetActive(false);
        m_VocieAnimation.SetActive(true);
    }

    public void StopPlayVoice()
    {
        m_AutoStop = false;
    }

    public void EndVoice(string url)
    {
        // Only the item whose stored url matches stops its animation; the overload without a url
        // stops unconditionally.
        if (url.Equals(m_VoiceUrl))
        {
            EndVoiceAnimation();
        }
    }

    public void EndVoice()
    {
        EndVoiceAnimation();
    }

    private void EndVoiceAnimation()
    {
        m_VocieAnimation.SetActive(false);
        m_VoiceSprite.SetActive(true);
    }


    private void InitVoice()
    {
        m_VoiceUrl = string.Empty;
        // The voice group shows only for voice messages, and the url stays cleared until
        // SetVoiceInfo sets a new one.
        m_Voice.SetActive(m_CurChatInfo.m_nIsVoice);
        m_VocieAnimation.SetActive(false);
        m_VoiceSprite.SetActive(true);
    }
}

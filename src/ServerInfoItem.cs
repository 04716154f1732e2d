/*
 * Displays one server row with its name, a status label, a row of state icons and an optional sign
 * badge, and forwards clicks to ServerInfoCtrl. InitItem attaches the row to its controller and
 * drag panel, and Init fills it from a ServerInfo each time the list is rebuilt. Sprite names come
 * from ServerStateSpriteAttribute on the enum members and are read through reflection in
 * GetStringValue.
 */
using System;
using UnityEngine;
using System.Reflection;
using PrideLor.Client.Data.Tips;

public class ServerInfoItem : DragpanelItem
{
    /// <summary>
    /// Values are cast directly from ServerInfo.m_ServerSign, so member numbers must match the sign
    /// numbers in the server data.
    /// </summary>
    private enum ServerSign
    {
        [ServerStateSpriteAttribute("")]
        Normal          = 3,

        [ServerStateSpriteAttribute("xf_hb")]  
        Hot				= 2,

        [ServerStateSpriteAttribute("xf_tj")]
        Commend			= 1,


    };

    /// <summary>
    /// Values are cast from m_ServerState, and each member's name also serves as the SystemTips key
    /// for the state label.
    /// </summary>
    private enum ServerState
    {
        [ServerStateSpriteAttribute("")]
        ServerState_Close = 1,

        [ServerStateSpriteAttribute("xf_lc")]
        ServerState_Free = 101,

        [ServerStateSpriteAttribute("xf_yj")]
        ServerState_Busy = 102,

        [ServerStateSpriteAttribute("xf_bm")]
        ServerState_Full = 103,

    };

    public bool IsSelect
    {
        set
        {
            m_SpriteCheck.gameObject.SetActive(value);
        }
    }

    private class ServerStateSpriteAttribute : Attribute
    {
        
        private string m_SpriteName;

        public ServerStateSpriteAttribute(string spriteName)
        {
            m_SpriteName = spriteName;
        }

        public string SpriteName
        {
            get
            {
                return m_SpriteName;
            }

            protected set
            {
                m_SpriteName = value;
            }
        }
    }


    
 
    [SerializeField]
    private UIDragPanelContents m_DragPanelContent;

    [SerializeField]
    private UILabel m_LabelServerName;

    [SerializeField]
    private UISprite m_SpriteSign;

    [SerializeField]
    private UILabel m_LabelState;

    [SerializeField]
    private UISprite[] m_SpriteState;

    [SerializeField]
    private UISprite m_SpriteCheck;

    private ServerInfoCtrl m_Ctrl;

    private CParserServerInfo.ServerInfo m_ServerInfo;

    public void Init(CParserServerInfo.ServerInfo info)
    {
        m_ServerInfo = info;
        SetServerName(info.m_ServerName);
        SetState((ServerState)info.m_ServerState);
        SetSign((ServerSign)info.m_ServerSign);
    }

    public void InitItem(ServerInfoCtrl ctrl, UIDraggablePanel panel)
    {
        m_Ctrl = ctrl;
        m_DragPanelContent.draggablePanel = panel;
        m_HasInit = true;
    }

    private void SetServerName(string name)
    {
        m_LabelServerName.text = name;
    }

    private void SetState(ServerState state)
    {
        // An enum name such as ServerState_Busy is the tips key; a number with no member turns
        // into its digits as text instead.
        m_LabelState.text = SystemTips.GetTipsContent(state.ToString());

        string spriteName;
        int stateNum;
        // For example, Busy gives 2, so icons 0 and 1 get the busy sprite and the rest are hidden.
        // The count is capped at the array length so the indexing stays in range.
        stateNum = GetShowStateNum(state);
        int i;
        if (stateNum > m_SpriteState.Length)
        {
            stateNum = m_SpriteState.Length;
        }
        spriteName = GetStringValue(state);

        for (i = 0; i < stateNum; i++)
        {
            m_SpriteState[i].spriteName = spriteName;
            m_SpriteState[i].gameObject.SetActive(true);
        }
        for (; i < m_SpriteState.Length; i++)
        {
            m_SpriteState[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Any value not listed, including unknown numbers, yields 0 icons, the same as Close.
    /// </summary>
    private int GetShowStateNum(ServerState state)
    {
        int num = 0;
        if (state == ServerState.ServerState_Full)
        {
            num = 3;
        }
        else if (state == ServerState.ServerState_Busy)
        {
            num = 2;
        }
        else if (state == ServerState.ServerState_Free)
        {
            num = 1;
        }
        else if (state == ServerState.ServerState_Close)
        {
            num = 0;
        }
        return num;
    }

    private void SetSign(ServerSign sign)
    {
        // The badge is hidden for Normal and for zero or negative values, so only a positive sign
        // other than Normal shows a sprite.
        bool isActive = ((sign == ServerSign.Normal) || (int)sign <= 0) ? false : true;
        m_SpriteSign.gameObject.SetActive(isActive);
        if (isActive)
            m_SpriteSign.spriteName = GetStringValue(sign);
    }

    /// <summary>
    /// Looks up the member's field by its name and returns the attribute's sprite name. A member
    /// without the attribute returns its own name, and a value with no member returns null.
    /// </summary>
    private string GetStringValue(Enum value)
    {
        Type type = value.GetType();
        string str = Enum.GetName(type, value);
        if (str == null) 
            return null;
        FieldInfo fi = type.GetField(str);

        ServerStateSpriteAttribute attr =
         Attribute.GetCustomAttribute(fi, typeof(ServerStateSpriteAttribute)) as ServerStateSpriteAttribute;

        if (attr == null)
            return str;
        else
            return attr.SpriteName;
    }

    /// <summary>
    /// 	OnClick is called when the user clicks on the button
    /// </summary>
    private void OnClick()
    {
        // Clicks before InitItem are ignored, because m_Ctrl is still null then.
        if (m_Ctrl != null)
            m_Ctrl.OnClickItem(m_ServerInfo);
    }

}

/*
 * One mission row. Create stores the mission ID, sets the label text and picks which state icon
 * shows. The list lights a row through TurnLight, which drives its checkbox, and tints its label
 * through SetClickState. Reset readies the row for pooling by hiding the label and both icons and
 * zeroing the ID.
 */
using UnityEngine;
using System;
using PrideLor.Client.Data.Quest;

public class Mission_ItemNode : Mission_NodeBase
{
    [SerializeField]
    private UISprite    m_picState_Doing;
    [SerializeField]
    private UISprite    m_picState_CanFinish;
    [SerializeField]
    private UISprite    m_picBackground;
    public UICheckboxExtern m_CheckBoxEx;   
    [SerializeField]
    private Color       m_colorWordDisable;

    private UInt16      m_nMissionID = 0;

    public UInt16 MissionID
    {
        get { return m_nMissionID; }
    }

    /// <summary>
    /// Height added to the list length: the background sprite's y scale, else the collider's
    /// world-space bounds height, else zero.
    /// </summary>
    public float ItemLen
    {
        get
        {
            if (m_picBackground != null)
            {
                return m_picBackground.transform.localScale.y;
            }
            else if (gameObject.collider != null)
            {
                return gameObject.collider.bounds.size.y;
            }
            return 0.0f;
        }
    }

    public void Create(ushort nID, string strTxt, QuestState eState)
    {
        m_nMissionID = nID;

        SetName(strTxt);

        SetState(eState);
    }

    public void TurnLight(bool isLight)
    {
        if (m_CheckBoxEx == null)
        {
            Debug.LogError("[Error] No CheckBoxEx " + gameObject.name);
        }

        m_CheckBoxEx.CheckedInstantly = isLight;
    }

    /// <summary>
    /// The hidden label and icons come back when Create calls SetName and SetState, so a reset row
    /// stays blank until it is refilled.
    /// </summary>
    public override void Reset(bool isClear)
    {
        base.Reset(isClear);

        if (m_txtName != null)
        {
            m_txtName.gameObject.SetActive(false);
        }
        if (m_picState_Doing != null)
        {
            m_picState_Doing.gameObject.SetActive(false);
        }
        if (m_picState_CanFinish != null)
        {
            m_picState_CanFinish.gameObject.SetActive(false);
        }
        m_nMissionID = 0;
    }

    public void SetState(QuestState qState)
    {
        // UnAward shows the can-finish icon. Doing and any other state leave the flag false and
        // show the doing icon, so exactly one of the two icons is visible.
        bool isActive_Done = false;
        switch (qState)
        {
            case QuestState.UnAward:
                {
                    isActive_Done = true;
                }
                break;
            case QuestState.Doing:
                {
                    isActive_Done = false;
                }
                break;
        }
        m_picState_CanFinish.gameObject.SetActive(isActive_Done);
        m_picState_Doing.gameObject.SetActive(!isActive_Done);
    }

    public void SetClickState(bool isClick)
    {
        // Clicked rows get white text, and other rows get the configured disable colour.
        Color cColor = Color.white;
        if (!isClick)
        {
            cColor = m_colorWordDisable;
        }
        m_txtName.color = cColor;
    }
    public void OnClick_ChangeState(bool isClick)
    {
        SetClickState(isClick);
    }
    private void Start()
    {
        GlobalFunc.SetFont(gameObject);
    }
}

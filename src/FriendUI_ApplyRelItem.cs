/*
 * One selectable row in the relationship list. It shows the heading text for its FriendRelation.
 * When clicked, it switches the apply window to that relationship and sends OnClick to the list's
 * PlayMaker FSM. FriendUI_ApplyRelList reuses rows, so it sets m_FriendApplyCtrl and calls SetMode
 * and InitRelItem every time it places a row.
 */
using UnityEngine;
using PrideLor.Client.Data.Tips;

public class FriendUI_ApplyRelItem : MonoBehaviour
{
    [SerializeField]
    UILabel modeLabel;

    [HideInInspector]
    public FriendUI_ApplyCtrl m_FriendApplyCtrl;

    private FriendRelation m_Relationship;
    /// <summary>
    /// Set by InitRelItem, which must run before the row is clicked, because OnClickEvent sends to
    /// this FSM directly.
    /// </summary>
    private PlayMakerFSM m_ParentFSM;

	// Use this for initialization
	void Start()
    {
        modeLabel.font = GlobalValue.s_UIFont;
	}

    public void SetMode(FriendRelation mode)
    {
        m_Relationship = mode;

        modeLabel.text = GetModeTxtName(m_Relationship);
    }

    public void InitRelItem(PlayMakerFSM fsm)
    {
        m_ParentFSM = fsm;
    }

    private void OnClickEvent()
    {
        if (null != m_FriendApplyCtrl)
        {
            m_FriendApplyCtrl.SetRelship(m_Relationship);
        }

        m_ParentFSM.SendEvent("OnClick");
    }

    private string GetModeTxtName(FriendRelation mode)
    {
        // Any mode without a case, such as Friend, falls back to Fri_Default. The listed modes use
        // the same keys that SetRelship uses for its heading.
        string itemTbKey = "Fri_Default";
        switch (mode)
        {
            case FriendRelation.BrotherAndBrother:
                {
                    itemTbKey = "FriRelation_Brother";
                }
                break;
            case FriendRelation.BrotherAndSister:
                {
                    itemTbKey = "FriRelation_BrotherAndSister";
                }
                break;
            case FriendRelation.SisterAndBrother:
                {
                    itemTbKey = "FriRelation_Siblings";
                }
                break;
            case FriendRelation.SisterAndSister:
                {
                    itemTbKey = "FriRelation_Sister";
                }
                break;
            case FriendRelation.Faction:
                {
                    itemTbKey = "FriRelation_Gang";
                }
                break;
            case FriendRelation.MasterAndApprentice:
                {
                    itemTbKey = "FriRelation_Teacher";
                }
                break;
            case FriendRelation.HostAndServant:
                {
                    itemTbKey = "FriRelation_Ds";
                }
                break;
            case FriendRelation.LdolAndFans:
                {
                    itemTbKey = "FriRelation_Star";
                }
                break;
        }

        return SystemTips.GetTipsContent(itemTbKey);
    }
}

/*
 * Shows one day of the check-in month as a cell, turning its award into status tags, VIP tags and
 * a validity label. InitItem stores the cell's index, state, award and owning control, classifies
 * the award with GetRewardType, then sets the label, the tags and the guide arrow in that order.
 * UpdateTags depends on the type stored there. Clicking the cell hands the index and type back to
 * the control's RequestSign.
 */
using PrideLor.Client.Data;
using UnityEngine;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Data.StaticData;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Logic.NewGuide;
using PrideLor.Client.Network;
using PrideLor.Client.Network.SignIn;

public class SigninUI_DayItem : MonoBehaviour
{
    [SerializeField]
    UILabel m_lblValidTime;

    [SerializeField]
    GameObject m_ItemIcon;

    [SerializeField]
    GameObject m_Signed;
    [SerializeField]
    GameObject m_Signin;
    [SerializeField]
    GameObject m_VIPDouble;
    [SerializeField]
    GameObject m_VIPForever;

    [SerializeField]
    Transform m_NewGuideDock;

    SigninUI_Control m_SigninUIControl;

    int m_DayItemIndex = -1; // the index number (id)
    SigninState m_SigninState = SigninState.None;
    SigninParam m_SigninAward;
    SigninRewardType m_AwardType = SigninRewardType.None;

    /// <summary>
    /// Only one kind of reward may be set: a nonzero item id with no money or coin gives Cloth or
    /// Prop by IsCloth, an item plus any currency or both currencies together give Error, and
    /// nothing set gives None; param must not be null, and a null m_Item returns None even when a
    /// currency is set.
    /// </summary>
    public static SigninRewardType GetRewardType(SigninParam param)
    {
        SigninRewardType type = SigninRewardType.None;
        RewardItemElem item = param.m_Item;
        uint money = param.m_nMoney;
        uint bindCoin = param.m_nBindCoin;
        if (item != null)
        {
            if (item.m_nItemID != 0)
            {
                if (money == 0 && bindCoin == 0)
                {
                    CItemInfo itemInfo = ItemDataMgr.GetByID(item.m_nItemID);
                    if (itemInfo != null)
                    {
                        if (itemInfo.IsCloth())
                        {
                            type = SigninRewardType.Cloth;
                        }
                        else
                        {
                            type = SigninRewardType.Prop;
                        }
                    }
                    else
                    {
                        // An item id missing from ItemDataMgr is logged and the type stays None.
                        Debug.LogError("CItemInfo didn't find by ID:" + item.m_nItemID);
                    }
                }
                else
                {
                    type = SigninRewardType.Error;
                }
            }
            else if (money != 0)
            {
                // Example: item id 0, money 500 and bind coin 0 give Money; the same award with
                // bind coin 20 gives Error.
                if (bindCoin == 0)
                {
                    type = SigninRewardType.Money;
                }
                else
                {
                    type = SigninRewardType.Error;
                }
            }
            else if (bindCoin != 0)
            {
                type = SigninRewardType.BindCoin;
            }
            else
            {
                type = SigninRewardType.None;
            }
        }
        else
        {
            Debug.LogError("Item is null please check");
        }

        return type;
    }

    public void InitItem(int id, SigninState state, SigninParam award, SigninUI_Control control)
    {
        m_SigninUIControl = control;
        m_DayItemIndex = id;
        m_SigninState = state;
        m_SigninAward = award;
        
        m_AwardType = GetRewardType(award);

        UpdateLabels();
        UpdateTags(m_SigninState);

        ShowNewGuideArrow();
    }

    public void UpdateTags(SigninState state)
    {
        // Resets to the default look on every call, so calling again with a new state, as the
        // control does after a check-in, clears marks left by the old state.
        InitAllTags();
        
        if (state == SigninState.ToSign)
        {
            m_Signin.SetActive(true);
        }
        else if (state == SigninState.FullSign || state == SigninState.PartSign)
        {
            // A signed day hides the icon and validity text behind the signed mark.
            m_ItemIcon.SetActive(false);
            m_lblValidTime.gameObject.SetActive(false);

            m_Signed.SetActive(true);
        }
        else if (state == SigninState.NotYet)
        {
            // Don't to do anything 
        }
        else
        {
            Debug.LogError("ID:" + m_DayItemIndex + ",Signin state error , please check the state:" + state);
        }

        // VIP tags appear only on days not yet signed; a signed day keeps both VIP tags hidden
        // from InitAllTags.
        if (state != SigninState.FullSign && state != SigninState.PartSign)
        {
            // Show VIP Tag
            if (m_SigninAward != null)
            {
                uint vipLevel = m_SigninAward.m_nVipLevel;
                if (vipLevel > 0)
                {
                    // With a VIP level above 0, a clothing award gets the forever tag and props or
                    // currency get the double tag, each label filled with the level; None and
                    // Error are only logged.
                    if (m_AwardType == SigninRewardType.Cloth)
                    {
                        m_VIPForever.SetActive(true);
                        UILabel lbl = m_VIPForever.gameObject.GetComponentInChildren<UILabel>();
            			if (lbl != null)
            			{
            			    lbl.text = SystemTips.GetTipsContent("Signin_VIPForever", string.Empty, vipLevel.ToString());
            			}
                    }
                    else if (m_AwardType == SigninRewardType.None)
                    {
                        Debug.LogError("Sign Item id; " + m_DayItemIndex + ", None thing reward");
                    }
                    else if (m_AwardType == SigninRewardType.Error)
                    {
                        Debug.LogError("Sign Item id; " + m_DayItemIndex + ", More than one kind of reward");
                    }
                    else
                    {
                        m_VIPDouble.SetActive(true);
                        UILabel lbl = m_VIPDouble.gameObject.GetComponentInChildren<UILabel>();
                        if (lbl != null)
                        {
                            lbl.text = SystemTips.GetTipsContent("Signin_VIPDouble", string.Empty, vipLevel.ToString());
                        }
                    }
                }
            }
        }
    }

    void InitAllTags()
    {
        // Default look: icon and validity text visible, every status and VIP mark hidden.
        m_ItemIcon.SetActive(true);
        m_lblValidTime.gameObject.SetActive(true);
        
        m_Signed.SetActive(false);
        m_Signin.SetActive(false);

        m_VIPDouble.SetActive(false);
        m_VIPForever.SetActive(false);
    }

    void UpdateLabels()
    {
        if (m_SigninAward != null)
        {
            // Only clothing gets validity text; None and Error clear it, and props and currency
            // keep whatever text the label already had.
            SigninRewardType type = GetRewardType(m_SigninAward);
            if (type == SigninRewardType.Cloth)
            {
                RewardItemElem item = m_SigninAward.m_Item;
                if (item != null)
                {
                    m_lblValidTime.text = GetRewardValidString(item);
                }
                else
                {
                    Debug.LogError("Cloth item is null, please check id" + m_DayItemIndex);
                }
            } 
            else if(type == SigninRewardType.None || type == SigninRewardType.Error)
            {
                m_lblValidTime.text = string.Empty;
            }
        }
        else
        {
            Debug.LogError("Award not find, please check id" + m_DayItemIndex);
        }
    }

    string GetRewardValidString(RewardItemElem item)
    {
        string retString = string.Empty;
        if (item != null)
        {
            int valid = item.m_nMatune;
            if (valid >= 0)
            {
                int d = valid/86400;
                int h = valid%86400/3600;
                int m = valid%3600/60;
                int s = valid%60;
                // Keeps only the largest nonzero unit: 90061 seconds gives 1 day, 3599 gives 59
                // minutes and 0 gives 0 seconds.
                if (d > 0)
                {
                    retString = d.ToString() + SystemTips.GetTipsContent("ItemBag_Day");
                }
                else if (h > 0)
                {
                    retString = h.ToString() + SystemTips.GetTipsContent("ItemBag_Hour");
                }
                else if (m > 0)
                {
                    retString = m.ToString() + SystemTips.GetTipsContent("ItemBag_Minute");
                }
                else
                {
                    retString = s.ToString() + SystemTips.GetTipsContent("ItemBag_Second");
                }
            }
            else if (valid == -1)
            {
                retString = SystemTips.GetTipsContent("ItemBag_Forever");
            }
        }
        else
        {
            retString = string.Empty;
        }

        return retString;
    }

    void OnClickDay()
    {
        if (m_SigninUIControl != null)
        {
            // Forwards the index and the reward type stored by InitItem.
            m_SigninUIControl.RequestSign(m_DayItemIndex, m_AwardType);
        }
        else
        {
            Debug.LogError("Signin UI Control is null, please check id");
        }
    }

    void ShowNewGuideArrow()
    {
        // Points up at a day still to sign while the guide quest state is below 4 during the
        // welfare step.
        if (NewGuideData.m_GuideQuestState < 4 && NeedShowGuide() && m_SigninState == SigninState.ToSign)
        {
            GuideArrowControl.AttachGuideArrow(m_NewGuideDock, GuideArrowDir.B2T);
        }
    }

    void HideNewGuideArrow()
    {
        // Uses the same quest-state and step test but ignores the day's state, and detaches the
        // guide arrow without naming a target.
        if (NewGuideData.m_GuideQuestState < 4 && NeedShowGuide())
        {
            GuideArrowControl.DettachGuideArrow();
        }
    }

    bool NeedShowGuide()
    {
        return NewGuideData.m_CurrentGuideStep == NewGuideStep.GuideGetWelfare;
    }
}

/*
 * Refusal panel for a couple application. Start fills the preset reason labels from CoupleData,
 * and InitRefuseInfo clears the input and selects the default option each time the panel opens.
 * The chosen option decides whether the refusal sends the typed text or the option's label text
 * through the owning accept window.
 */
using System.Collections.Generic;
using UnityEngine;

public class CoupleUI_AcceptRefuse : MonoBehaviour {
    [SerializeField]
    private CoupleUI_AcceptControl m_Control;

    [SerializeField]
    private UILabel m_RoleName;

    [SerializeField]
    private UIInput m_InputReason;

    [SerializeField]
    private UICheckboxExtern m_DefaultReason;

    private bool m_IsOther;
    private string m_Reason = string.Empty;

    [SerializeField]
    private List<UILabel> refuseLabel;

    private void Start() {
        for (int i = 0; i < refuseLabel.Count; i++) {
            // Label i gets reason number i+1, so reasons are numbered from 1.
            refuseLabel[i].text = CoupleData.GetRefuseReason(i + 1);
        }
    }

    /// <summary>
    /// init refuse info
    /// </summary>
    /// <param name="roleName">name can not be null</param>
    public void InitRefuseInfo(string roleName) {
        m_RoleName.text = roleName;

        m_InputReason.text = string.Empty;
        // The default option's type is read here so m_IsOther and m_Reason match the option just
        // checked.
        m_DefaultReason.CheckedInstantly = true;
        CoupleUI_AcceptRefuse_ReasonType reasonType = m_DefaultReason.gameObject.GetComponent<CoupleUI_AcceptRefuse_ReasonType>();
        if (reasonType != null) {
            if (reasonType.Other) {
                m_IsOther = true;
            } else {
                m_IsOther = false;
                m_Reason = reasonType.Reason;
            }
        }
    }

    private void OnChooseReason(GameObject go) {
        if (go != null) {
            CoupleUI_AcceptRefuse_ReasonType reasonType = go.GetComponent<CoupleUI_AcceptRefuse_ReasonType>();
            if (reasonType != null) {
                if (reasonType.Other) {
                    m_IsOther = true;
                } else {
                    m_IsOther = false;
                    m_Reason = reasonType.Reason;
                }
            }
        }
    }

    private void OnClickRefuseOkBtn() {
        // An "other" option sends whatever is in the input, even when it is empty.
        if (m_IsOther) {
            m_Control.RequestRefuse(m_InputReason.text);
        } else {
            m_Control.RequestRefuse(m_Reason);
        }
    }

    private void OnClickCloseBtn() {
        gameObject.SetActive(false);
    }
}

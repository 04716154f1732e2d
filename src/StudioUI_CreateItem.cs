/*
 * One theme button: the controller turns its highlight on or off, and a click forwards its
 * configured theme and that highlight to the controller, which chooses between enter and create.
 */
using UnityEngine;

using PrideLor.Client.Common;

public class StudioUI_CreateItem : MonoBehaviour
{
    [SerializeField]
    private GameObject m_Select;
    [SerializeField]
    private StudioType m_Type;
    [SerializeField]
    private StudioUI_CreateCtrl m_CrateCtrl;

    private bool m_bActive;

    void Start()
    {
    }

    public void SetState(bool active)
    {
        // This stored flag is what a later click reports as isActive.
        m_bActive = active;
        m_Select.SetActive(m_bActive);
    }

    void OnBtnClickEvent()
    {
        if (m_CrateCtrl != null)
        {
            m_CrateCtrl.OnItemClickEvent(m_Type, m_bActive);
        }
    }


    public StudioType GetStudioType()
    {
        return m_Type;
    } 
}

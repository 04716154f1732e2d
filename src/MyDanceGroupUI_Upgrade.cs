/*
 * Shows the dance group upgrade page. InitUpgrade writes the next level into the tip, starts
 * loading the three resource icons, and shows each resource as current/max, with the current value
 * in red when it is below the max. If any resource is short, the upgrade button is disabled. The
 * upgrade and close buttons hide the page, and the contribute button sends the bag totals of the
 * same three items whose icons are loaded.
 */
using UnityEngine;
using System.Collections;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Tips;

public class MyDanceGroupUI_Upgrade : MonoBehaviour
{
    [SerializeField]
    protected MyDanceGroupUI_Control m_Control = null;
    [SerializeField]
    protected UILabel m_Tips = null;
    [SerializeField]
    protected UILabel m_ResACount = null;
    [SerializeField]
    protected UILabel m_ResBCount = null;
    [SerializeField]
    protected UILabel m_ResCCount = null;
    [SerializeField]
    protected UIImageButton m_UpgradeBtn = null;

    [SerializeField]
    protected GlobUI_GoodsItem m_ResAIcon;

    [SerializeField]
    protected GlobUI_GoodsItem m_ResBIcon;

    [SerializeField]
    protected GlobUI_GoodsItem m_ResCIcon;

    [SerializeField]
    protected UILabel m_ExtraA = null;
    [SerializeField]
    protected UILabel m_ExtraB = null;
    [SerializeField]
    protected UILabel m_ExtraC = null;

    public void InitUpgrade()
    {
        // The tip shows the level after the upgrade; a group at level 3 shows 4.
        m_Tips.text = SystemTips.GetTipsContent("DanceGroup_UpgradeTips", string.Empty,(MyDanceGroupData.m_MyGroupInfo.m_nLevel + 1).ToString());

        // The icons load in a coroutine, so the counts below are written before the icons appear.
        this.StartCoroutine(SetResIcon());

        // Becomes true as soon as any resource is below its max, and then disables the upgrade
        // button.
        bool bResrouceCountEnough = false;

        uint nResAMax = MyDanceGroupData.m_MyGroupInfo.m_nResAMax;
        uint nResBMax = MyDanceGroupData.m_MyGroupInfo.m_nResBMax;
        uint nResCMax = MyDanceGroupData.m_MyGroupInfo.m_nResCMax;

        if (MyDanceGroupData.m_MyGroupInfo.m_nResA < nResAMax)
        {
            // In the label markup, the bracketed hex code turns on red and [-] ends it; 50 of 100
            // gives "[FF0000]50[-]/100", with only the 50 in red.
            m_ResACount.text = "[FF0000]" + (MyDanceGroupData.m_MyGroupInfo.m_nResA).ToString() + "[-]" + "/" + nResAMax.ToString();
            bResrouceCountEnough = true;
        }
        else
        {
            // A value equal to or above its max counts as enough and is drawn without color.
            m_ResACount.text = (MyDanceGroupData.m_MyGroupInfo.m_nResA).ToString() + "/" + nResAMax.ToString();
        }

        if (MyDanceGroupData.m_MyGroupInfo.m_nResB < nResBMax)
        {
            m_ResBCount.text = "[FF0000]" + (MyDanceGroupData.m_MyGroupInfo.m_nResB).ToString() + "[-]" + "/" + nResBMax.ToString();
            bResrouceCountEnough = true;
        }
        else
        {
            m_ResBCount.text = (MyDanceGroupData.m_MyGroupInfo.m_nResB).ToString() + "/" + nResBMax.ToString();
        }

        if (MyDanceGroupData.m_MyGroupInfo.m_nResC < nResCMax)
        {
            m_ResCCount.text = "[FF0000]" + (MyDanceGroupData.m_MyGroupInfo.m_nResC).ToString() + "[-]" + "/" + nResCMax.ToString();
            bResrouceCountEnough = true;
        }
        else
        {
            m_ResCCount.text = (MyDanceGroupData.m_MyGroupInfo.m_nResC).ToString() + "/" + nResCMax.ToString();
        }
        // The button is enabled only when all three resources have reached their max.
        if (bResrouceCountEnough)
        {
            m_UpgradeBtn.isEnabled = false;
        }
        else
        {
            m_UpgradeBtn.isEnabled = true;
        }
    }

    /// <summary>
    /// Loads the three icons one after another, each with a count and third argument of 0, and
    /// hides the extra labels only after all three have loaded.
    /// </summary>
    IEnumerator SetResIcon()
    {
        System.Collections.IEnumerator itor = m_ResAIcon.InitGlobItem(31012, 0, 0);
        while (itor.MoveNext())
        {
            yield return null;
        }
        itor = m_ResBIcon.InitGlobItem(31013, 0, 0);
        while (itor.MoveNext())
        {
            yield return null;
        }
        itor = m_ResCIcon.InitGlobItem(31014, 0, 0);
        while (itor.MoveNext())
        {
            yield return null;
        }
        m_ExtraA.gameObject.SetActive(false);
        m_ExtraB.gameObject.SetActive(false);
        m_ExtraC.gameObject.SetActive(false);
    }

    void OnClickUpgradeBtn()
    {
        // The page hides right after sending the request, without waiting for the reply.
        m_Control.RequestUpgradeGroup();
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Gives the group all the bag holds of the three resource items; the reply draws the page again.
    /// </summary>
    void OnClickContributeBtn()
    {
        PlayerItem bag = NewPlayer.MainPlayer.RoleItem;
        m_Control.RequestContribute(bag.GetItemTotalCount(31012), bag.GetItemTotalCount(31013), bag.GetItemTotalCount(31014));
    }

    void OnClickCloseBtn()
    {
        this.gameObject.SetActive(false);
    }
}

/*
 * One reward row in the mall share panel. It fills the target and reward labels from a
 * RewardItemMall, then passes a vertical offset to its ActivityUI_MallShare control.
 */
using PrideLor.Client.Network.Activity;
using UnityEngine;

public class ShareUI_MallRewardItem : MonoBehaviour 
{
    [SerializeField]
    UILabel m_RewardTarget;

    [SerializeField]
    Color32  m_BtnColor;

    [SerializeField]
    UISimpleGrid m_RewardsGrid;

    [SerializeField]
    UILabel m_RewoardContect;
    [SerializeField]
    UISprite m_BackGround;

    ActivityUI_MallShare m_Control;
    [SerializeField]
    int m_OffectY = 60;

    public void SetRewardLevItem(RewardItemMall info,ActivityUI_MallShare control)
    {
        m_Control                = control;
        // When the description is empty, the background is hidden and the reward label is moved up
        // by 1.1 times the background's y scale; the enabled check keeps a reused row from being
        // shifted twice.
        if (info.m_nRewardDescription != string.Empty || info.m_nRewardDescription.Length > 1)
        {
            m_RewardTarget.text = info.m_nRewardDescription;
        }
        else if (m_BackGround.enabled)
        {
            m_RewardTarget.text = info.m_nRewardDescription;
            m_BackGround.enabled = false;
            //设定奖励内容的坐标
            m_RewoardContect.transform.localPosition = new Vector3(m_RewoardContect.transform.localPosition.x, m_RewoardContect.transform.localPosition.y + m_BackGround.transform.localScale.y * 1.1f, m_RewoardContect.transform.localPosition.z);
        }
        m_RewoardContect.text           = info.m_RewordShareStr;
        // The offset is one grid cell scaled by 0.8 plus m_OffectY; for example, CellHeight 100
        // gives 80 + 60 = 140.
        Vector3 offSet                   = new Vector3(0, 1 * m_RewardsGrid.CellHeight * 0.8f,0);
        offSet.y +=m_OffectY ;
        m_Control.SetMallRewardPos(offSet);
    }
}

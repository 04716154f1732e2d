/*
 * Builds the studio share activity page of the activity center from
 * AllActivityData.m_StudioShareActivitiInfo. It sets the open or closed state with the
 * go-to-studio button, the title and content, and a reward heading placed below the content. It
 * shows a VIP button only to players who are not VIP, then one ShareUI_StudioRewardItem per reward
 * tier. Tier rows come from a pool of prefab instances. Each row is placed at m_StudioRewardPos
 * and lowers that position through SetStudioRewardPos before the next row is placed. The button
 * handlers lead to the studio building or the VIP screen.
 */
using PrideLor.Client.Network.Activity;
using PrideLor.Client.Network.SystemSetting;
using PrideLor.Client.Common;
using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Data.Tips;
public class ShareUI_StudioRewordControl : MonoBehaviour
{
    [SerializeField]
    ActivityCenterUI_Control m_Control;
    [SerializeField]
    UILabel m_ActiveTime;//活动时间
    [SerializeField]
    UILabel m_ActiveTitle;//活动标题
    [SerializeField]
    UILabel m_ActiveContent;//活动内容

    [SerializeField]
    UILabel m_TitleReward; //奖励档次
    [SerializeField]
    Transform m_Parent;

    [SerializeField]
    Vector3 m_OrgPosition;
    [SerializeField]
    UIDraggablePanel m_RewardPanel;
    [SerializeField]
    UISimpleGrid m_RewardLevGrid;

    [SerializeField]
    GameObject m_RewardLevTitle;

    [SerializeField]
    GameObject m_RewardLevPrefab;
    [SerializeField]
    UIImageButton m_BtnGoToStudio;//前往录音室按钮

    [SerializeField]
    UIImageButton m_BtnOpenVip;//开通VIP按钮

    /// <summary>
    /// Number of pooled tier rows in use for the current build.
    /// </summary>
    int mOccupyCount;

    CStudioShareActivity m_StudioShareInfo;

    /// <summary>
    /// Running local position for the next tier row; each InitChargeReward resets it from
    /// m_OrgPosition, and each row lowers it by that row's offset.
    /// </summary>
    public Vector3 m_StudioRewardPos = Vector3.zero;

    List<ShareUI_StudioRewardItem> m_RewardLevList = new List<ShareUI_StudioRewardItem>();

    /// <summary>
    /// 加载录音图活动界面
    /// </summary>
    /// <param name="reposition">是否自动定位到顶端</param>
    public void InitChargeReward(bool reposition)
    {
        CStudioShareActivityInfo info = AllActivityData.m_StudioShareActivitiInfo;
        if (info == null)
        {
            Debug.LogError("Init studio share ui failed.No data can be used.");
            return;
        }

        string activeOpenStr = string.Empty;
        if (info.m_ActivityOpen)
        {
            m_BtnGoToStudio.gameObject.SetActive(true);
            activeOpenStr = SystemTips.GetTipsContent("ChargeReward_ActiveOpen");
        }
        else
        {
            m_BtnGoToStudio.gameObject.SetActive(false);
            activeOpenStr = SystemTips.GetTipsContent("ChargeReward_ActiveClose");
        }

        m_ActiveTime.text       =  SystemTips.GetTipsContent("ChargeReward_ActiveState", string.Empty, activeOpenStr);
        m_ActiveTitle.text      = info.m_StudioShareInfo.m_strTitle;
        m_ActiveContent.text    = info.m_StudioShareInfo.m_strContent;

        m_RewardLevGrid.AddItemToGrid(m_RewardLevTitle);
        m_RewardLevTitle.transform.localScale = new Vector3(1, 1, 1);

        // Estimates the content's height: the printed width times the x scale is rounded up,
        // integer-divided by lineWidth, then multiplied by the integer y scale. For example, a
        // width of 900 with x scale 1, lineWidth 300 and y scale 20 gives 3 × 20 = 60, so the rows
        // start at y = -60.
        int lineNum = Mathf.CeilToInt(GlobalValue.s_UIFont.CalculatePrintedSize(m_ActiveContent.text, false, UIFont.SymbolStyle.None).x * m_ActiveContent.transform.localScale.x) / m_ActiveContent.lineWidth * (int)m_ActiveContent.transform.localScale.y;

        m_OrgPosition.y = -(lineNum);
        m_StudioRewardPos = m_OrgPosition;
        // The heading sits 0.6 of its own y scale below the starting row position, and the VIP
        // button is then aligned to the heading's height.
        m_TitleReward.transform.localPosition = new Vector3(m_TitleReward.transform.localPosition.x, m_StudioRewardPos.y - m_TitleReward.transform.localScale.y * 0.6f, m_StudioRewardPos.z);

        Vector3 newVipButtonPOs = m_BtnOpenVip.transform.localPosition;
        newVipButtonPOs.y = m_TitleReward.transform.localPosition.y;
        m_BtnOpenVip.transform.localPosition = newVipButtonPOs;

        if (NewPlayer.MainPlayer != null && NewPlayer.MainPlayer.RoleAttr != null)
        {
            m_BtnOpenVip.gameObject.SetActive(!NewPlayer.MainPlayer.RoleAttr.IsVIP);
        }

        // Rows are filled in a coroutine, so this method returns before the tiers are built.
        StartCoroutine(SetRewardLevInfo(reposition));
    }

    public void SetStudioRewardPos(Vector3 offset)
    {
        Vector3 newPos = m_StudioRewardPos;
        // For example, a position of y -60 and an offset of 240 give -300 for the next row.
        newPos.y -= offset.y;
        m_StudioRewardPos = newPos;
    }

    System.Collections.IEnumerator SetRewardLevInfo(bool reposition)
    {
        RecycleOccupyItem();
        HideAllItem();
        CStudioShareActivityInfo info = AllActivityData.m_StudioShareActivitiInfo;
        // Each tier waits for the previous row's coroutine to finish, so m_StudioRewardPos already
        // includes earlier rows' offsets when the next row is positioned.
        for (int i = 0; i < info.m_StudioShareInfo.m_RewordList.Count; i++)
        {
            ShareUI_StudioRewardItem item = OccupyItem();
            if (item != null)
            {
                item.transform.parent       = m_Parent;
                // The row takes the current position first, and SetRewardLevItem then lowers it
                // for the following row.
                item.transform.localPosition =  m_StudioRewardPos;
                
                item.transform.localScale    = new Vector3(1, 1, 1);
                System.Collections.IEnumerator itor = item.SetRewardLevItem(info.m_StudioShareInfo.m_RewordList[i], this);
                while (itor.MoveNext())
                {
                    yield return null;
                }
        
            }
            else
            {
                Debug.LogError("Init studio share reward failed.No data can be used.");
            }
        }
        if (reposition)
        {
            // The reset runs only after all tiers exist, so it covers the full content.
            m_RewardPanel.ResetPosition();
        }
    }

    void RecycleOccupyItem()
    {
        mOccupyCount = 0;
    }

    void HideAllItem()
    {
        // Called right after the counter is reset to 0, so it hides every pooled row; OccupyItem
        // reactivates the rows it hands out.
        for (int i = mOccupyCount; i < m_RewardLevList.Count; i++)
        {
            m_RewardLevList[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Same pooling as in the tier row: it reuses an existing row or instantiates and registers a
    /// new one, and returns null when the prefab lacks ShareUI_StudioRewardItem.
    /// </summary>
    ShareUI_StudioRewardItem OccupyItem()
    {
        ShareUI_StudioRewardItem item = null;
        if (mOccupyCount < m_RewardLevList.Count)
        {
            item = m_RewardLevList[mOccupyCount];
            item.gameObject.SetActive(true);
            mOccupyCount++;
        }
        else
        {
            GameObject newItem = Instantiate(m_RewardLevPrefab, m_RewardLevPrefab.transform.position, m_RewardLevPrefab.transform.rotation) as GameObject;
            if (newItem != null)
            {
                item = newItem.GetComponent<ShareUI_StudioRewardItem>();
                if (item != null)
                {
                    m_RewardLevGrid.AddItemToGrid(newItem);
                    m_RewardLevList.Add(item);
                    mOccupyCount++;
                    GlobalFunc.SetFont(item.gameObject);
                }
                else
                {
                    Destroy(newItem);
                }
            }
        }
        return item;
    }

	/// <summary>
	/// 前往录音室
	/// </summary>
    void OnClickStudioBtn()
    {
        if (CSceneBehaviour.Current != null)
        {
            WorldScene scene = CSceneBehaviour.Current.gameObject.GetComponent<WorldScene>();
            if (scene != null)
            {
                // The New package type gets a prompt to download the full package instead of
                // entering the studio.
                if (GlobalValue.s_PackageType == Package_Type.New)
                {
                    string tips = SystemTips.GetTipsContent("UpdateResource_DownTips", string.Empty, GlobalValue.PackageSize);
                    TipsBoxControl.ShowYesNoTipsBox(tips, GlobalFunc.ShowDownloadPackage, null);
                }
                else
                {
                    // Only when m_StudioActivityTime is 0 does it close the activity center and
                    // move from the activity building into studio creation; any other value shows
                    // the "Studio_NoActivity" tip.
                    if (SystemManager.SysMgr.m_StudioActivityTime == 0)
                    {
                        UIMgr.HideUI(UIFlag.UI_ActivityCenter);
                        scene.LeaveBuilding(UIFlag.UI_Activity);
                        scene.EnterBuilding(UIFlag.UI_Studio_Create);
                    }
                    else
                    {
                        string tips = SystemTips.GetTipsContent("Studio_NoActivity");
                        TipsBoxControl.ShowOKTipsBox(tips);
                    }
                }
            }
        }
    }
	/// <summary>
	/// 点击开通VIP按钮
	/// </summary>
    void OnClickVipBtn()
    {
        UIMgr.ShowUISync(UIFlag.UI_VIP);
    }

}

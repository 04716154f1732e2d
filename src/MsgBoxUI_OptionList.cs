using UnityEngine;

/// <summary>
/// Note : Control msg box's button.
/// </summary>
public class MsgBoxUI_OptionList : MonoBehaviour
{
    [SerializeField] private Camera m_ListCamera;       // Camera that see the msg box current node.
    [SerializeField] private Transform m_TopLeftTran;   // Top left transform of MsgBoxList.
    [SerializeField] private Transform m_BottonRightTran;// Botton right transform of MsgBoxList.

    [SerializeField] private Transform m_OptionParentTran;// Option's parent transform.
    [SerializeField] private GameObject m_OptionOpenObj;// Open option gameobject.
    [SerializeField] private GameObject m_OptionIgnoreObj;// Ignore option gameobject.
    [SerializeField] private MsgBoxUI_ItemList m_ItemList; // MsgBoxUI_ItemList script.

    private MsgBoxUI_Item m_CurMsgBoxItem;          // Current msg box item.

    // Use this for initialization
    void Start ()
    {
        // One listener is added per Start. The popup's buttons are wired here.
        UIEventListener.Get(m_OptionOpenObj).onClick += MsgBoxOpenClickEvent;
        UIEventListener.Get(m_OptionIgnoreObj).onClick += MsgBoxIgnoreClickEvent;
	}
	
    /// <summary>
    /// Refresh the option list position in MsgBoxList.
    /// </summary>
    /// <param name="targetTran">The target transform want to refresh.</param>
    /// <param name="msgBoxItem">The target MsgBoxUI_Item script.</param>
    public void Refresh(Transform targetTran, MsgBoxUI_Item msgBoxItem)
    {
        // The popup is shown before it is moved to the item.
        this.gameObject.SetActive(true);

        // Open and Ignore act on this item.
        m_CurMsgBoxItem = msgBoxItem;
        RefreshPosition(targetTran);
    }

    /// <summary>
    /// Refresh the target node's position.
    /// </summary>
    /// <param name="targetTran">The target transform want to refresh.</param>
    private void RefreshPosition(Transform targetTran)
    {
        // Get A point of 'm_ListCamera' view.
        Vector3 tmpTopLeftScrPoint = m_ListCamera.WorldToScreenPoint(m_TopLeftTran.position);
        // These two screen points bound the list area used for clamping.
        Vector3 tmpBottonRightScrPoint = m_ListCamera.WorldToScreenPoint(m_BottonRightTran.position);

        // Get position relative to MsgBoxList from MsgBoxItem.
        Vector3 tmpPosRelative = targetTran.localPosition;
        // Get B point's transform.
        Vector3 tmpGlobalPosOfItem = targetTran.parent.TransformPoint(tmpPosRelative);
        tmpGlobalPosOfItem.z = 0;
        // Get B point's transform in a point of 'm_ListCamera' view.
        Vector3 tmpItemPosOnCamera = targetTran.position;
        tmpItemPosOnCamera.z = 0;
        Vector3 tmpItemScrPos = m_ListCamera.WorldToScreenPoint(tmpItemPosOnCamera);

        Vector3 tmpMsgBoxItemSize = m_ListCamera.WorldToScreenPoint(tmpGlobalPosOfItem) - tmpItemScrPos;

        // Restrict position of B point in a point of 'm_ListCamera' view.
        if (tmpItemScrPos.y + (tmpMsgBoxItemSize.y / 2f) > tmpTopLeftScrPoint.y)
        {
            // Screen y grows upward, so the top point is the upper limit. Only one edge is
            // corrected, and the top is checked first.
            tmpItemScrPos.y = tmpTopLeftScrPoint.y - (tmpMsgBoxItemSize.y / 2f);
        }
        else if (tmpItemScrPos.y - (tmpMsgBoxItemSize.y / 2f) < tmpBottonRightScrPoint.y)
        {
            tmpItemScrPos.y = tmpBottonRightScrPoint.y + (tmpMsgBoxItemSize.y / 2f);
        }

        // Ignore the distance between 'm_ListCamera' and its parent control, transform B point to world transition.
        Vector3 tmpParentPos = m_ListCamera.ScreenToWorldPoint(tmpItemScrPos);
        // Only y follows the item. The x and z of the option parent stay as they were.
        Vector3 tmpNewPos = m_OptionParentTran.position;
        tmpNewPos.y = tmpParentPos.y;
        m_OptionParentTran.position = tmpNewPos;
    }

    /// <summary>
    /// Control function that click to open.
    /// </summary>
    private void MsgBoxOpenClickEvent(GameObject go)
    {
        if (m_CurMsgBoxItem != null)
        {
            MsgBoxInfo tmpMsgInfo = m_CurMsgBoxItem.CurMsgBoxInfo;
            // The list is updated before the entry's action runs, so a Function entry is already
            // deleted when its target is called.
            m_ItemList.RefreshItemWhenOpen(tmpMsgInfo, tmpMsgInfo.m_Type);

            // UI_NULL with a target calls the named method by SendMessage. A missing receiver is
            // not an error.
            if (tmpMsgInfo.m_UIFlag == UIFlag.None && tmpMsgInfo.m_Target != null)
            {
                tmpMsgInfo.m_Target.SendMessage(tmpMsgInfo.m_FunctionName, tmpMsgInfo.m_WndData, 
                    SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                if (tmpMsgInfo.m_UIFlag == UIFlag.UI_Reward)
                {
                    // UI_Reward requires m_WndData to be a RewardWndParam, or the cast throws. The
                    // reward window opens without its animation.
                    RewardWndParam wndData = (RewardWndParam)tmpMsgInfo.m_WndData;
                    wndData.m_PlayAni = false;
                }

                UIMgr.ShowUISync(tmpMsgInfo.m_UIFlag, tmpMsgInfo.m_WndData, UIFlag.UI_MsgBox);
            }

        }
        else
        {
            Debug.LogError("MsgBoxItem in MsgBoxUI_OptionList MsgBoxOpenClickEvent function can not be null.");
        }

        // The popup closes in every case, even when no item was set.
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Control function that ignore this message.
    /// </summary>
    private void MsgBoxIgnoreClickEvent(GameObject go)
    {
        if (m_CurMsgBoxItem != null)
        {
            MsgBoxInfo tmpMsgInfo = m_CurMsgBoxItem.CurMsgBoxInfo;
            // Ignore updates the list exactly as Open does, but never runs the entry's action.
            m_ItemList.RefreshItemWhenOpen(tmpMsgInfo, tmpMsgInfo.m_Type);
        }
        else
        {
            Debug.LogError("MsgBoxItem in MsgBoxUI_OptionList MsgBoxIgnoreClickEvent function can not be null.");
        }

        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hide the msg box list when click any place except 'BackGround'.
    /// </summary>
    private void OnBlockClickEvent()
    {
        // Closes the popup and leaves the current item unchanged.
        this.gameObject.SetActive(false);
    }
}

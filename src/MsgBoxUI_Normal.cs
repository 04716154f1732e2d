using UnityEngine;

public class MsgBoxUI_Normal : MonoBehaviour
{
    [SerializeField]
    private MsgBoxUI_ItemList m_MsgBoxList;                     // Msg box item list.
    [SerializeField]
    private GameObject m_MsgOptionListObj;                      // Option list.

    /// <summary>
    /// Init normal childUI.
    /// </summary>
    public void InitNormal()
    {
        // The option popup is hidden before the list is rebuilt, so it never points at an entry
        // from the old list.
        m_MsgOptionListObj.SetActive(false);
        m_MsgBoxList.RefresItems();
    }

    /// <summary>
    /// Clear data.
    /// </summary>
    public void ClearNormal()
    {
        m_MsgOptionListObj.SetActive(false);
    }

    /// <summary>
    /// Click delete all item button.
    /// </summary>
    private void OnClick_DelAll()
    {
        m_MsgBoxList.ClearMsgItems();
        // ClearMsgItems leaves the tip hidden, so it is shown here because the box is now empty.
        m_MsgBoxList.RefreshTipState(true);
    }
}

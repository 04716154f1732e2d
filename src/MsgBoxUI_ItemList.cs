using UnityEngine;
using System.Collections.Generic;
using PrideLor.Client.Network;
using PrideLor.Client.Network.MsgBox;
using PrideLor.Client.Data.Tips;

/// <summary>
/// Note : Control msg box lists.
/// </summary>
public class MsgBoxUI_ItemList : MonoBehaviour
{
    [SerializeField] private Vector3                m_Shifting = Vector3.zero;   // The position shifting value of grid.
    [SerializeField] private UIDraggableGrid        m_ItemGrid;                  // Msg box item grid.
    [SerializeField] private UIDraggablePanel       m_DraggablePanel;
    [SerializeField] private MsgBoxUI_OptionList    m_MsgBoxOptionList;          // Msg box option list.
    [SerializeField] private UILabel                m_TipLabel;                  // Tip label when have no item in item grid.
    private List<MsgBoxInfo>                        m_CurMsgBoxInfoList;         // Current having msg box item's infos.

    /// <summary>
    /// The offset and the option list are attached once here, before any call that fills the grid
    /// (on Awake: a window shown in the frame it is made fills its list before its Start).
    /// </summary>
    private void Awake()
    {
        m_ItemGrid.InitOffset(m_Shifting);
        m_ItemGrid.AttachData(m_MsgBoxOptionList);
    }

    /// <summary>
    /// Get all msg box item from MsgBoxData.Refresh the msg box item grid.
    /// </summary>
    public void RefresItems()
    {
        // Old entries are cleared first, so the grid never mixes items from a previous list with
        // the new one.
        m_ItemGrid.ClearData();

        // reset draggablepanel position
        m_DraggablePanel.ResetPosition();

        // This list is kept so that later open, ignore and delete-all work on the same entries the
        // grid shows.
        m_CurMsgBoxInfoList = MsgBoxData.GetMsgBoxList();
        // An empty list shows the tip label and adds no items.
        if (m_CurMsgBoxInfoList.Count > 0)
        {
            RefreshTipState(false);

            for (int i = 0, imax = m_CurMsgBoxInfoList.Count; i < imax; ++i)
            {
                m_ItemGrid.AddData(m_CurMsgBoxInfoList[i]);
            }
        }
        else
        {
            RefreshTipState(true);
        }

        // Runs in both branches, so an empty list still leaves an empty, laid-out grid.
        m_ItemGrid.RefreshGrid();
    }

    /// <summary>
    /// Refresh items when opening expird MsgBoxInfo.
    /// If this msg box info type is function type, delete this info and refresh the grid.
    /// If this msg box info type is message type, only change msg box info read state and don't refresh the grid.
    /// </summary>
    /// <param name="srcInfo"> Which msg box info you must open. </param>
    public void RefreshItemWhenOpen(MsgBoxInfo srcInfo, MsgBoxInfoType msgType)
    {
        if(m_CurMsgBoxInfoList != null)
        {
            // Function entries are deleted, reported to the server and dropped from the local
            // list. Message entries are only marked read and stay listed.
            if (msgType == MsgBoxInfoType.Function)
            {
                // Removal and the server request happen only for an entry still in the list, so a
                // second open of the same entry sends nothing.
                if (m_CurMsgBoxInfoList.Contains(srcInfo))
                {
                    MsgBoxData.DelMsg(srcInfo);
                    MsgBoxData.RequestMsgToServer(srcInfo);
                    m_CurMsgBoxInfoList.Remove(srcInfo);
                }
            }
            else if (msgType == MsgBoxInfoType.Message)
            {
                srcInfo.m_bRead = true;
            }
        }

        // The grid is rebuilt from the local list in either case, so the read state or the removal
        // shows at once.
        m_ItemGrid.ClearData();
        for (int i = 0, imax = m_CurMsgBoxInfoList.Count; i < imax; ++i)
        {
            m_ItemGrid.AddData(m_CurMsgBoxInfoList[i]);
        }
        m_ItemGrid.RefreshGrid();
    }

    /// <summary>
    /// Clear all msg item when click delete all.
    /// </summary>
    public void ClearMsgItems()
    {
        // A server request is sent for every entry in one pass, and the same entries are deleted
        // in a second pass. Null entries are logged and skipped in both.
        List<MsgBoxInfo> delMsgList = new List<MsgBoxInfo>();
        for (int i = 0, imax = m_CurMsgBoxInfoList.Count; i < imax; ++i)
        {
            MsgBoxInfo tmpMsgBoxInfo = m_CurMsgBoxInfoList[i];

            if (tmpMsgBoxInfo != null)
            {
                MsgBoxData.RequestMsgToServer(tmpMsgBoxInfo);
                delMsgList.Add(tmpMsgBoxInfo);
            }
            else
            {
                Debug.LogError("MsgBoxUI_ItemList ClearMsgItems failed.MsgBoxInfo can not be null.");
            }
        }

        for (int i = 0, imax = delMsgList.Count; i < imax; ++i)
        {
            MsgBoxData.DelMsg(delMsgList[i]);
        }
        m_CurMsgBoxInfoList.Clear();

        // This leaves the grid empty but does not show the tip; the delete-all caller does that.
        m_ItemGrid.ClearData();
        m_ItemGrid.RefreshGrid();
        m_DraggablePanel.ResetPosition();
    }

    /// <summary>
    /// True loads the tip text from SystemTips and shows the label. False only hides it and keeps
    /// the old text.
    /// </summary>
    public void RefreshTipState(bool stat)
    {
        if (stat)
        {
            m_TipLabel.text = SystemTips.GetTipsContent("MsgBox_Tip");
        }
        m_TipLabel.gameObject.SetActive(stat);
    }
}

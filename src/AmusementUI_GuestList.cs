using UnityEngine;
using System.Collections.Generic;

using GuestInfo = PrideLor.Client.Network.Amusement.AmusementPlayer;

public class AmusementUI_GuestList : MonoBehaviour
{
    [SerializeField]
    private AmusementUI_Control m_Control;

    [SerializeField]
    private UIDraggablePanel m_DragPanel;

    [SerializeField]
    private UIDraggableGrid m_GuestGrid;

    [SerializeField]
    private Vector3 m_Shifting = Vector3.zero;

    private void Start()
    {
        // Attach order matters, because guest cells read index 0 as the control and index 1 as the
        // drag panel.
        m_GuestGrid.InitOffset(m_Shifting);
        m_GuestGrid.AttachData(m_Control);
        m_GuestGrid.AttachData(m_DragPanel);
    }

    public void InitGuestList()
    {
        // The grid is emptied and refreshed first so no cells from the previous guest list remain.
        m_GuestGrid.ClearData();
        m_GuestGrid.RefreshGrid();

        m_DragPanel.ResetPosition();
        List<GuestInfo> guestList = AmusementData.m_GuestList;
        for (int i = 0; i < guestList.Count; ++i)
        {
            m_GuestGrid.AddData(guestList[i]);
        }
        m_GuestGrid.RefreshGrid();
    }
}

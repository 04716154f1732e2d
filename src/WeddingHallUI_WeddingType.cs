/*
 * Lists the wedding room types in a draggable grid. WeddingHallUI_WeddingTypeList attaches the
 * create control and the drag panel to the grid, then loads every type from the static wedding
 * room data as cell data. Each WeddingHallUI_WeddingTypeItem cell takes the drag panel from that
 * attached data and shows the icon of the type it is given.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeddingHallUI_WeddingTypeItem : MonoBehaviour
{
    [SerializeField]
    UISprite m_RoomIcon = null;
	[SerializeField]
	private UIDragPanelContents m_DragContent;

    public byte m_RoomType = 0;
    public PrideLor.Client.Data.Couple.WeddingRoomSceneInfo m_RoomInfo = null;

    void SetRoomType(PrideLor.Client.Data.Couple.WeddingRoomSceneInfo info)
    {
        m_RoomIcon.spriteName = info.m_strWeddingIcon;
        m_RoomType = info.m_nWeddingType;
        m_RoomInfo = info;
    }
	
	private void OnCellCreate(List<object> attachData)
	{
		// attachData[1] is expected to be the drag panel, which is the second AttachData call in
		// WeddingHallUI_WeddingTypeList.Awake.
		UIDraggablePanel panel = (UIDraggablePanel)attachData[1];
		m_DragContent.draggablePanel = panel;
	}

    private void OnCellAdd()
    {
        GlobalFunc.SetFont(gameObject);
    }

    private void OnCellShow(object refreshData)
    {
        PrideLor.Client.Data.Couple.WeddingRoomSceneInfo info = (PrideLor.Client.Data.Couple.WeddingRoomSceneInfo)refreshData;
        if (info != null)
        {
            // Redraws only when the cell is given a different info object or the type byte
            // differs; a null info leaves the cell as it was.
            if (m_RoomInfo == null || m_RoomInfo != info || m_RoomType != info.m_nWeddingType)
            {
                SetRoomType(info);
            }
        }
    }
}

public class WeddingHallUI_WeddingTypeList : MonoBehaviour
{
    [SerializeField]
    private WeddingHallUI_Create m_Control;
    [SerializeField]
    private UIDraggablePanel m_DragPanel;
    [SerializeField]
    private UIDraggableGrid m_TypeGrid;
	[SerializeField]
	private Vector3 m_Shifting = Vector3.zero;

    Vector3 mScale = Vector3.zero;

    void Awake()
    {
		m_TypeGrid.InitOffset(m_Shifting);
        m_TypeGrid.AttachData(m_Control);
        m_TypeGrid.AttachData(m_DragPanel);

        this.mScale.x = Mathf.Approximately(m_DragPanel.scale.x, 0f) ? 0f : 1f;
        this.mScale.y = Mathf.Approximately(m_DragPanel.scale.y, 0f) ? 0f : 1f;
    }

    public void InitRoomTypeList()
    {
        // Empties and redraws the grid and rewinds the panel before adding data, so a reload keeps
        // no old types, then redraws with the full list.
        m_TypeGrid.ClearData();
        m_TypeGrid.RefreshGrid();
        m_DragPanel.ResetPosition();

        List<PrideLor.Client.Data.Couple.WeddingRoomSceneInfo> list = PrideLor.Client.Data.StaticData.WeddingRoomMgr.GetAllWeddingRoomType();
        for (int i = 0; i < list.Count; i ++ )
        {
            m_TypeGrid.AddData(list[i]);
        }
        m_TypeGrid.RefreshGrid();
    }
}

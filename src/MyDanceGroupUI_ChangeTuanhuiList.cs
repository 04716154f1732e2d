using UnityEngine;

/// <summary>
/// The grid of badges or effects on the badge chooser; InitGirdList empties it for refilling.
/// </summary>
public class MyDanceGroupUI_ChangeTuanhuiList : MonoBehaviour
{
	[SerializeField]
	private UIDraggableGrid m_Grid;
	[SerializeField]
	private UIDraggablePanel m_DragPanel;

	public void InitGirdList()
	{
		m_Grid.ClearData();
		m_Grid.RefreshGrid();
		m_DragPanel.ResetPosition();
	}
}

/*
 * Labels one position slot with the title MyDanceGroupData returns for its inspector-set level.
 */
using UnityEngine;

public class MyDanceGroupUI_Manage_PosTitleItem :MonoBehaviour
{
	//<职位单元>
	[SerializeField]
	UILabel m_PosTitle;
	[SerializeField]
	PositionLev m_Position;

	public PositionLev Position { get { return m_Position; } }

	public void SetPosTitle()
	{
		m_PosTitle.text = MyDanceGroupData.GetPositionTitle ((byte)m_Position);
	}
}

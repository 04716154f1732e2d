using UnityEngine;

/// <summary>
/// One level button of a cloth effect's detail preview: shows the level, lights up when chosen,
/// and asks the preview to show that level's effects when tapped.
/// </summary>
public class ClothEffect_DetailItem : MonoBehaviour
{
	[SerializeField]
	private UILabel m_LevelLabel = null;
	[SerializeField]
	private GameObject m_ChooseMark = null;

	private ushort m_Level = 0;
	private ClothEffect_DetailPreview m_Preview = null;

	public ushort Level
	{
		get { return m_Level; }
	}

	public void InitItem(ushort level, ClothEffect_DetailPreview preview)
	{
		m_Level = level;
		m_Preview = preview;
		if (m_LevelLabel != null)
		{
			m_LevelLabel.text = level.ToString();
		}
		OnChooseItem(false);
	}

	public void OnChooseItem(bool choose)
	{
		if (m_ChooseMark != null)
		{
			m_ChooseMark.SetActive(choose);
		}
	}

	void OnClick()
	{
		if (m_Preview != null)
		{
			m_Preview.RefreshClothEffect(this);
		}
	}
}

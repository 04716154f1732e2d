using UnityEngine;

/// <summary>
/// One page dot of the event banner; a tap moves the banner to its picture
/// (ActivityControl.OnClickPicSpot).
/// </summary>
public class ActivityUI_PictureSpotItem : MonoBehaviour
{
	[SerializeField] private UICheckboxExtern m_Checkbox;

	public int m_PicSpotIndex = 0;

	public UICheckboxExtern PicSpotRadio
	{
		get { return m_Checkbox; }
	}
}

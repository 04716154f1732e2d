/*
 * Keeps the scroll bar at an end: when its alpha or the input changes, scrollValue becomes 1 if
 * alpha is above 0 and 0 otherwise.
 */
using UnityEngine;

public class InputTextAdjust : MonoBehaviour 
{
	[SerializeField] private UIScrollBar m_ScrollBar;

	private void Awake()
	{
		m_ScrollBar.onAlphaChange = (scrollbar) =>
		{
			AdjustPanelPosition();
		};
	}

	private void OnInputChanged(UIInput input)
	{
		AdjustPanelPosition();
	}

	private void AdjustPanelPosition()
	{
		if(m_ScrollBar.alpha > 0)
		{
			m_ScrollBar.scrollValue = 1;
		}else
		{
			m_ScrollBar.scrollValue = 0;
		}
	}
}

/*
 * Forwards NGUI press and drag events on this object to a UIOverlappedGrid, which is found with
 * NGUITools.FindInParents when it is not assigned. Events are dropped while the component is
 * disabled, the object is inactive or no grid is found.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UIOverlappedContents : MonoBehaviour
{
	[SerializeField]
	private UIOverlappedGrid m_OverlappedGrid = null;
	
	// Use this for initialization
	void Start () 
	{
		if (m_OverlappedGrid == null)
		{
			m_OverlappedGrid = NGUITools.FindInParents<UIOverlappedGrid>(gameObject);
		}
	}

	void OnPress(bool pressed)
	{
		if (enabled && gameObject.activeSelf && m_OverlappedGrid != null)
		{
			m_OverlappedGrid.Press(pressed);
		}
	}
	
	void OnDrag(Vector2 delta)
	{
		if (enabled && gameObject.activeSelf && m_OverlappedGrid != null)
		{
			m_OverlappedGrid.Drag(delta);
		}
	}
}

/*
 * Forwards presses on the drum to GuideAnimation as OnDrumBeat and plays the drum click effect.
 * EnableClick switches the collider, so presses arrive only while it is enabled.
 */
using UnityEngine;

public class GuideDrumBeat : MonoBehaviour
{
	[SerializeField]
	private GuideAnimation m_Match;

	[SerializeField]
	private BoxCollider m_collider;

	[SerializeField]
	private PlayMakerFSM m_DrumClickEffect;

	[SerializeField]
	private UISprite m_Handle;
	public UISprite Handle {get{return m_Handle;}}

	public bool EnableClick
	{
		set
		{
			m_collider.enabled = value;
		}
	}

	public void OnPress(bool bPress)
	{
		if(bPress)
		{
			m_Match.gameObject.SendMessage("OnDrumBeat",SendMessageOptions.DontRequireReceiver);
		}
	}

	public void PlayDrumBeating()
	{
		if(m_DrumClickEffect)
		{
			m_DrumClickEffect.SendEvent("clickeffect");
		}
	}
}

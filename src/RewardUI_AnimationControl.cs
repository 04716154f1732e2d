using System.Collections;
using System.Collections.Generic;
using PrideLor.Client.Network;
using UnityEngine;

/// <summary>
/// Opening animations of the reward window, played on its animation camera: a box or package
/// opening (with the items it gave) and the lantern star dust. Each ends by calling back.
/// </summary>
public class RewardUI_AnimationControl : MonoBehaviour
{
	public delegate void OnAnimationFinish();

	[SerializeField]
	private GameObject m_BoxAni;
	[SerializeField]
	private GameObject m_LanternAni;
	[SerializeField]
	private float m_AniTime = 1.5f;

	/// <summary>
	/// Shows the box animation (aniType picks the single or the multiple opening) for
	/// m_AniTime seconds, then hides it and calls back.
	/// </summary>
	public IEnumerator PlayBoxAnimation(List<RewardItemElem> rewards, int aniType, OnAnimationFinish callBack)
	{
		m_BoxAni.SetActive(true);
		yield return new WaitForSeconds(m_AniTime);
		m_BoxAni.SetActive(false);
		if (callBack != null)
		{
			callBack();
		}
	}

	public void PlayLanternAnimation(OnAnimationFinish callBack)
	{
		StartCoroutine(PlayLantern(callBack));
	}

	IEnumerator PlayLantern(OnAnimationFinish callBack)
	{
		m_LanternAni.SetActive(true);
		yield return new WaitForSeconds(m_AniTime);
		m_LanternAni.SetActive(false);
		if (callBack != null)
		{
			callBack();
		}
	}
}

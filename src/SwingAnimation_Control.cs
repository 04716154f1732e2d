/*
 * Plays one of two swing clips, chosen in Awake from the serialized swing type, on an Animation.
 * Before each play and after each stop it puts the affected object back to the local position and
 * rotation captured in Awake. It also shows or hides a tip label, and does nothing to it unless
 * both the tip object and the label are assigned.
 */
using UnityEngine;

public class SwingAnimation_Control : MonoBehaviour 
{
	private enum SwingAnimationType
	{
		SwingLeft,
		SwingRight,
	};

	[SerializeField]
	SwingAnimationType m_SwingType;
	[SerializeField]
	GameObject m_AffectObject;
	[SerializeField]
	Animation m_SwingAnimation;
	[SerializeField]
	GameObject m_TipNumObject;
	[SerializeField]
	UILabel m_TipNumLabel;
	string mCurAniClipName = string.Empty;
	Vector3 mOriAffectPos = Vector3.zero;
	Quaternion mOriAffectRot = Quaternion.identity;
	
	void Awake()
	{
		if (null!=m_SwingAnimation 
		    && null!=m_AffectObject)
		{
			switch(m_SwingType)
			{
				case SwingAnimationType.SwingLeft:
				// default shares the SwingLeft branch, so any other enum value plays the left
				// clip.
				default:
				{
					mCurAniClipName = "a_fulidonghua";
				}
				break;
				case SwingAnimationType.SwingRight:
				{
					mCurAniClipName = "a_huodongdonghua";
				}
				break;
			}
			mOriAffectPos = m_AffectObject.transform.localPosition;
			mOriAffectRot = m_AffectObject.transform.localRotation;
		}
		else
		{
			// In this branch the clip name stays empty and the saved pose stays zero and identity,
			// which ResetAffect still applies if the affected object exists.
			Debug.LogError("SwingAnimation_Control init data error, Animation can not be null.");
		}
	}

	public void PlaySwingAni()
	{
		// The reset runs even when Play is skipped because a clip is already playing.
		ResetAffect();
		
		if (null!=m_SwingAnimation
		    && !m_SwingAnimation.isPlaying)
		{
			m_SwingAnimation.Play(mCurAniClipName);
		}
	}
	
	public void StopSwingAni()
	{
		if (null!=m_SwingAnimation)
		{
			m_SwingAnimation.Stop();
		}
		ResetAffect();
	}

	public void ShowTipLabel(string tip)
	{
		if (null!=m_TipNumObject
		    && null!=m_TipNumLabel)
		{
			m_TipNumObject.SetActive(true);
			m_TipNumLabel.text = tip;
		}
	}

	public void HideTipLabel()
	{
		if (null!=m_TipNumObject
		    && null!=m_TipNumLabel)
		{
			m_TipNumObject.SetActive(false);
			m_TipNumLabel.text = string.Empty;
		}
	}

	void ResetAffect()
	{
		if (null!=m_AffectObject)
		{
			m_AffectObject.transform.localRotation = mOriAffectRot;
			m_AffectObject.transform.localPosition = mOriAffectPos;
		}
	}
}

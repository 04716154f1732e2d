/*
 * Toggles a UILabel on click. Show activates it and tweens it back to the scale saved in Start.
 * Hide shrinks it, and the label is deactivated only when the tween calls OnComplete. Update
 * starts Hide after three seconds of visibility.
 */
using UnityEngine;
using System.Collections;

public class SelfPopLable : MonoBehaviour 
{
	public UILabel lable;
	public Vector3 orginScale;
	float timer;
	//比例缩放时间
	public float scaleTime = 0.5f;
	//宣话框显示时间
	float showTime = 3.0f;
	// Use this for initialization
	void Start ()
	{
		timer = 0.0f;
		orginScale = lable.transform.localScale;
	}
	// Update is called once per frame
	void Update ()
	{
		if (lable.gameObject.activeSelf)
		{
			timer += Time.deltaTime;
			if (timer > showTime)
			{
				Hide ();
				// The label stays active during the shrink, so the timer restarts here rather than
				// calling Hide again every frame.
				timer = 0.0f;
			}
		}
	}
	void OnClick ()
	{
		if (lable.gameObject.activeSelf)
		{
			Hide ();
		}
		else
		{
			Show ();
		}
	}
	//显示
	void Show ()
	{
		this.lable.gameObject.SetActive (true);
		timer = 0.0f;
		iTween.ScaleTo (lable.gameObject, orginScale, scaleTime);
	}
	//隐藏
	void Hide ()
	{
		// The label shrinks to 0.01 rather than zero. The tween calls OnComplete by name on this
		// GameObject, so renaming that method stops the label from deactivating.
		Hashtable hash = iTween.Hash ("scale", Vector3.one * 0.01f, "time", scaleTime,
		                              "oncomplete", "OnComplete", "oncompletetarget", this.gameObject);
		iTween.ScaleTo (lable.gameObject, hash);
	}
	public void OnComplete ()
	{
		this.lable.gameObject.SetActive (false);
	}
}

/*
 * Reference-counted loading overlay: each show adds a user, each hide removes one, and the object
 * stays active while the count is above zero; HideViolently zeroes the count. The static calls do
 * nothing without an instance.
 */
using UnityEngine;

public class LoadingControl : MonoBehaviour
{
	private static LoadingControl s_LoadingControl = null;
	private int m_nInUsing=0;
	
	void Awake()
	{
		s_LoadingControl = this;
		
		DontDestroyOnLoad(gameObject);
		
		gameObject.SetActive(false);
	}
	void OnDestroy()
	{
		s_LoadingControl = null;
	}
	public static void ShowLoading(bool bShow)
	{
		if(s_LoadingControl != null)
		{
			if(bShow)
			{
				s_LoadingControl.ShowOne();
			}else
			{
				s_LoadingControl.HideOne();
			}
		}
	}
	public static void HideViolently()
	{
		if(s_LoadingControl != null)
		{
			s_LoadingControl.HideAll();
		}
	}

	private void ShowOne()
	{
		if(m_nInUsing>0)
		{
			m_nInUsing++;
		}else
		{
			gameObject.SetActive(true);
			m_nInUsing=1;
		}
	}
	/// <summary>
	/// The count never drops below 0, so an extra hide just keeps the object off; show, show, hide
	/// leaves a count of 1 and the overlay stays visible.
	/// </summary>
	private void HideOne()
	{
		if(m_nInUsing>0)
		{
			m_nInUsing--;
		}
		
		if(m_nInUsing<=0)
		{
			gameObject.SetActive(false);
		}
	}
	
	private void HideAll()
	{
		m_nInUsing=0;
		gameObject.SetActive(false);
	}
}

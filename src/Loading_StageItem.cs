/*
 * One dancer's slot in the stage loading panel: a name label and a fill sprite whose amount is
 * progress over 100, so a value of 50 fills half. ResetData re-activates a slot that Hide turned
 * off.
 */
using UnityEngine;

public class Loading_StageItem : MonoBehaviour
{
	[SerializeField] private UILabel m_NameLabel;
	[SerializeField] private UISprite m_ProgressSprite;

	[HideInInspector]
	public byte m_CurProgressVal=0;
	
	private void Start()
	{
        GlobalFunc.SetFont(this.gameObject);


		m_ProgressSprite.fillAmount=0;		
	}
	
	public void RefreshProgress(byte progressVal)
	{
		m_ProgressSprite.fillAmount= progressVal/100.0f;
		m_CurProgressVal=progressVal;
	}

	public void RefreshName(string strName)
	{
		m_NameLabel.text = strName;
	}
	
	public void ResetData()
	{
		gameObject.SetActive(true);
		m_NameLabel.text = string.Empty;
		m_ProgressSprite.fillAmount=0;
	}
	
	public void Hide()
	{
		gameObject.SetActive(false);
	}
}

/*
 * Holds one toggle's type byte and its label. SetChecked colours the label white when checked and
 * light cyan when not.
 */
using UnityEngine;

public class InfocardUI_SendWishExpType : MonoBehaviour {
	
	[SerializeField]
	private UILabel m_ExpType;
	
	private byte m_Type;
	
	public byte Type
	{
		get {return m_Type;}
		set {m_Type = value;}
	}
	
	public void SetLabel(string str)
	{
		m_ExpType.text = str;
	}
	
	public void SetChecked(bool bCheck)
	{
		if (bCheck)
		{
			m_ExpType.color = Color.white;
		}
		else
		{
			Color color = new Color(105.0f / 255.0f, 249.0f / 255.0f, 255.0f / 255.0f, 255.0f / 255.0f);
			m_ExpType.color = color;
		}
	}
}

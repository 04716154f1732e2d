/*
 * Holds one inspector-set authority type, exposed read-only.
 */
using UnityEngine;

public class MyDanceGroupUI_Manage_MyAuthType : MonoBehaviour
{
	//权限项
	[SerializeField] AuthorityType m_AuthType;
	public AuthorityType AuthType { get { return m_AuthType; } }
}

/*
 * Carries a UI flag, an extra object and a pet's base info as window parameters.
 */
using UnityEngine;

using PrideLor.Client.Network.Pet;


public class PetInfoWndParam
{
	///////////////////////////////////////////////////////////////
	
	public UIFlag m_UIFrom;
	public object m_ExtraObject;
	
	public PetBaseInfo m_PetBaseInfo;
	
	///////////////////////////////////////////////////////////////
}

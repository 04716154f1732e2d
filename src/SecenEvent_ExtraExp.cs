/*
 * Shows an experience-gain effect on a player's title when the event names a known player that has
 * a title.
 */
using UnityEngine;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Amusement;

public class SecenEvent_ExtraExp : MonoBehaviour
{
	public void OnAddExtraExp(AmusementEventParam_ExtraExp param)
	{
		NewPlayer player = AmusementData.GetAmusementPlayerById(param.m_RoleID);
		if (player != null)
		{
			if (player.RoleTitle != null)
			{
				player.RoleTitle.AddExpEffect(param.m_Exp);
			}
		}
	}
}

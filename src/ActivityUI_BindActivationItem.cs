/*
 * An iterator that yields one null and ignores its item list and money.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using PrideLor.Client.Network;
public class ActivityUI_BindActivationItem : MonoBehaviour
{
	public IEnumerator InitActivationItemList(List<RewardItemElem> itemList, int money)
	{
		yield return null;
	}
}

/*
 * Shows one page of the library pets for an attribute type in pooled info items. InitLibrary
 * stores the page and the type, so RefreshPetList can redraw later from fresh PetData.
 */
using System.Collections.Generic;
using PrideLor.Client.Network.Pet;
using UnityEngine;

/// <summary>
/// One page of the pet library for an attribute: each known pet with its best quality, and "??"
/// for those not met yet.
/// </summary>
public class Pet_LibraryList : MonoBehaviour
{
	[SerializeField]
	private UISimpleGrid m_Grid;
	[SerializeField]
	private GameObject m_InfoPrefab;
	[SerializeField]
	private int m_nPerPage = 6;

	private List<Pet_LibraryInfo> m_Infos = new List<Pet_LibraryInfo>();
	private int m_nPage = 0;
	private byte m_nAttType = 0;

	public void InitLibrary(int nPage, byte petAttType)
	{
		m_nPage = nPage;
		m_nAttType = petAttType;
		RefreshPetList();
	}

	public void RefreshPetList()
	{
		List<PetBaseInfo> pets = PetData.GetLibraryPetList(m_nAttType);
		int start = m_nPage * m_nPerPage;
		// Page 1 of 8 pets at 6 per page starts at 6 and shows 2. A page past the end gives a
		// negative difference, which is clamped to 0 so every item is hidden.
		int count = Mathf.Max(0, Mathf.Min(m_nPerPage, pets.Count - start));
		for (int i = 0; i < count; i++)
		{
			PetBaseInfo pet = pets[start + i];
			// A null entry in the list is still passed on, with quality 0.
			GetInfo(i).Init(pet, pet != null ? pet.m_nPetQuality : (byte)0);
		}
		for (int i = count; i < m_Infos.Count; i++)
		{
			m_Infos[i].gameObject.SetActive(false);
		}
	}

	private Pet_LibraryInfo GetInfo(int index)
	{
		if (index < m_Infos.Count)
		{
			m_Infos[index].gameObject.SetActive(true);
			return m_Infos[index];
		}
		GameObject go = (GameObject)Instantiate(m_InfoPrefab, m_InfoPrefab.transform.position, m_InfoPrefab.transform.rotation);
		m_Grid.AddItemToGrid(go);
		GlobalFunc.SetFont(go);
		Pet_LibraryInfo info = go.GetComponent<Pet_LibraryInfo>();
		m_Infos.Add(info);
		return info;
	}
}

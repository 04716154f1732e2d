using System.Collections;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Pet;
using UnityEngine;

/// <summary>
/// The player's pet list beside a pet window: it pages through the pets the server lists, and a
/// chosen pet goes to the window's callback (or, with none, to the window's ShowPetInfo).
/// </summary>
public class Pet_PetInfoListControl : NetMonoBehaviour
{
	public delegate void OnConfirmCallBack(PetBaseInfo petInfo);

	[SerializeField]
	private Pet_PetInfoList m_PetInfoList;
	[SerializeField]
	private Pet_PetInfoListUnlockGrid m_UnlockGrid;
	[SerializeField]
	private int m_nPageCount = 1;
	[SerializeField]
	private PetListType m_ChooseListType = PetListType.FromFeeding;

	private OnConfirmCallBack m_Callback;
	private uint m_nCurPetID;
	private PetListType m_ListType = PetListType.FromMyPet;
	private Pet_PetInfoUnit m_SearchUnit;

	public uint CurPetID
	{
		get { return m_nCurPetID; }
	}

	void Start()
	{
		NetObserver.AddNetMsgProcessor((int)PrideLor.Client.Network.Protocol.MSG_REQUEST_MY_PET_LIST_RESPONSE, OnMsg_PetListRes);
		NetObserver.AddNetMsgProcessor((int)CMD.CMD_UNLOCK_PET_GRID, OnMsg_UnlockGridRes);
	}

	// A hidden list waits for no page: the answer to another window's list is not its own.
	public override void OnDisableEx()
	{
		m_SearchUnit = null;
		base.OnDisableEx();
	}

	public void InitPetInfoList(OnConfirmCallBack callback, uint curPetID)
	{
		m_Callback = callback;
		m_nCurPetID = curPetID;
		m_ListType = callback == null ? PetListType.FromMyPet : m_ChooseListType;
		if (m_PetInfoList.HasInit)
		{
			m_PetInfoList.RefreshCurrent();
		}
		else
		{
			m_PetInfoList.ReinitList(m_nPageCount);
		}
	}

	public void ClearPetInfoList()
	{
		m_SearchUnit = null;
		m_Callback = null;
		m_PetInfoList.HasInit = false;
	}

	public void RequestSearch(Pet_PetInfoUnit unit)
	{
		m_SearchUnit = unit;
		GameMsg_C2S_RequestMyPetList msg = new GameMsg_C2S_RequestMyPetList();
		msg.m_nRequestPage = unit.InfoPage;
		msg.m_nRequestCount = unit.InfoCount;
		MainLogic.SendMsg(msg);
	}

	public void DestorySearch(Pet_PetInfoUnit unit)
	{
		if (m_SearchUnit == unit)
		{
			m_SearchUnit = null;
		}
	}

	public void UnlockGrid()
	{
		m_UnlockGrid.gameObject.SetActive(true);
		m_UnlockGrid.InitUnlockGrid();
	}

	/// <summary>
	/// A pet item was chosen.
	/// </summary>
	public void ChoosePet(PetBaseInfo petInfo)
	{
		m_nCurPetID = petInfo.m_nPetID;
		if (m_Callback != null)
		{
			m_Callback(petInfo);
			gameObject.SetActive(false);
		}
		else
		{
			SendMessageUpwards("ShowPetInfo", petInfo, SendMessageOptions.DontRequireReceiver);
		}
	}

	void OnMsg_PetListRes(GameMsgBase msg)
	{
		GameMsg_S2C_RequestMyPetListRes res = (GameMsg_S2C_RequestMyPetListRes)msg;
		PetData.m_nPetGridCount = res.m_nGridCount;
		if (m_SearchUnit != null)
		{
			StartCoroutine(m_SearchUnit.InitInfoList(res.m_nCurPage, res.m_nPetCount, res.m_nEmptyCount, res.m_ListPetInfo, m_ListType));
		}
	}

	// More places unlocked: the box closes and the page shows them.
	void OnMsg_UnlockGridRes(GameMsgBase msg)
	{
		if (((GameMsg_S2C_RequestUnlockPetGridRes)msg).m_nErrorType == 0)
		{
			m_UnlockGrid.gameObject.SetActive(false);
			m_PetInfoList.RefreshCurrent();
		}
	}

	void OnClickCloseBtn()
	{
		gameObject.SetActive(false);
	}
}

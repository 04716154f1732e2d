using System.Collections.Generic;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Amusement;
using PrideLor.Client.Network.TimeEgg;

/// <summary>
/// The role's time eggs as the server last sent them, the gifts and wishes one can put in a new
/// egg with the gift discount, and the items making an egg costs.
/// </summary>
public static class TimeEggData
{
	/// <summary>
	/// Where an egg button stands: in an amusement scene (the scene's egg) or in the world (the
	/// first egg).
	/// </summary>
	public enum TimeEggLocation
	{
		Scene = 0,
		World,
	}

	private static List<TimeEggInfo> s_TimeEggList = new List<TimeEggInfo>();
	private static List<uint> s_GiftList = new List<uint>();
	private static List<uint> s_DesireList = new List<uint>();
	private static List<RewardItemElem> s_CostList = new List<RewardItemElem>();

	/// <summary>
	/// Percent of the gift price paid (100 is no discount).
	/// </summary>
	public static uint GiftRebate = 100;

	public static string m_strEggTitle = string.Empty;
	public static string m_strEggContent = string.Empty;

	public static List<TimeEggInfo> GetTimeEggList()
	{
		return s_TimeEggList;
	}

	/// <summary>
	/// The egg buried in that amusement scene, or null.
	/// </summary>
	public static TimeEggInfo GetTimeEggByID(int sceneID)
	{
		for (int i = 0; i < s_TimeEggList.Count; i++)
		{
			if (s_TimeEggList[i].m_AmusementSceneID == sceneID)
			{
				return s_TimeEggList[i];
			}
		}
		return null;
	}

	public static List<uint> GetGiftList()
	{
		return s_GiftList;
	}

	public static List<uint> GetDesireList()
	{
		return s_DesireList;
	}

	public static List<RewardItemElem> GetCostList()
	{
		return s_CostList;
	}

	/// <summary>
	/// The server's list of the role's eggs (GameMsg_S2C_SyncRoleTimeEggInfo).
	/// </summary>
	public static void SyncTimeEggInfo(GameMsg_S2C_SyncRoleTimeEggInfo msg)
	{
		s_TimeEggList = new List<TimeEggInfo>(msg.m_TimeEggList);
		m_strEggTitle = msg.m_strEggTitle;
		m_strEggContent = msg.m_strEggContent;
	}

	/// <summary>
	/// The gifts and wishes offered for a new egg and their discount (the gift list action's
	/// reply).
	/// </summary>
	public static void SetGiftList(AmusementActionParam_GetTimeEggGiftList param)
	{
		s_GiftList = new List<uint>(param.m_listGift);
		s_DesireList = new List<uint>(param.m_listDesire);
		GiftRebate = param.m_Rebate;
	}

	/// <summary>
	/// The items making an egg costs.
	/// </summary>
	public static void SetCostList(List<RewardItemElem> costList)
	{
		s_CostList = new List<RewardItemElem>(costList);
	}
}

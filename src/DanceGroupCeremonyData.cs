#region 模块信息
/************************************************************************************
	说明：蓝颜盛典功能相关的逻辑处理类
*************************************************************************************/
#endregion

using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network.DanceGroupCeremony;
using PrideLor.Client.Network.Player;
using PrideLor.Client.Network.SystemSetting;

/// <summary>
/// Keeps the client-side state of a dance group ceremony room in static fields, and turns server
/// room data into players in the scene. SyncGroupCeremonyState records the group's ceremony state
/// and line. SerializeCeremonyRoom rebuilds the member, rookie and applicant data from a full room
/// snapshot and creates logic players, and CreateAllCeremonyPlayer later builds their physics as a
/// coroutine. EnterCeremonyPlayer, QuitCeremonyPlayer and SyncRookie then patch the same lists one
/// player at a time. m_DicRookieRecord maps each rookie index to a role id and is kept alongside
/// m_ListRookieInfos. Teardown goes through DestroyRoom for the data and DestroyCeremonyAllPlayer
/// for scene objects, where the main player is reset rather than destroyed.
/// </summary>
public class DanceGroupCeremonyData
{
#region 我的蓝颜盛典数据
	//蓝颜盛典状态
	public static byte m_nMyGroupCeremonyState = (byte)CeremonyState.None;

	//蓝颜盛典线路ID
	public static int m_nMyGroupCeremonyLineID = 0;

	//蓝颜盛典线路名字
	public static string m_strMyGroupCeremonyLineName = string.Empty;

	//免费点赞次数
	public static byte m_nFreeCeremonyCount = 0;

	//点赞货币类型
	public static byte m_nCeremonyMoneyType = 0;

	//点赞货币数量
	public static uint m_nCeremonyMoneyCount = 0;

	//免费瞄准计数
	public static byte m_nFreePraiseCount = 0;

	//瞄准货币类型
	public static byte m_nPraiseMoneyType = 0;

	//瞄准货币数量
	public static uint m_nPraiseMoneyCount = 0;

	//瞄准CD时间
	public static float m_nPraiseCDTime = 0.0f;

	//我的自我介绍
	public static string m_strMyIntruduction = string.Empty;

	//主持人添加的数据
	public static List<CeremonyRookieInfo> m_ListRookiePraiseInfos = new List<CeremonyRookieInfo>();

	//蓝颜盛典房间信息
	public static CeremonyRoomInfo m_CeremonyRoomInfo = null;

	//蓝颜盛典自己玩家的信息
	public static CeremonyPlayerShowInfo m_MeInfo = null;

	//蓝颜盛典申请人信息
	public static CeremonyPlayerShowInfo m_ApplicantInfo = null;

	//蓝颜狂欢新人index对应玩家的Id
	public static Dictionary<int, uint> m_DicRookieRecord = new Dictionary<int, uint>();

	//蓝颜狂欢新人信息
	public static List<CeremonyPlayerShowInfo> m_ListRookieInfos = new List<CeremonyPlayerShowInfo>();

	//蓝颜狂欢新晋蓝颜成员信息
	public static List<CeremonyPlayerShowInfo> m_ListNewMember = new List<CeremonyPlayerShowInfo>();

	//蓝颜狂欢资深蓝颜成员信息
	public static List<CeremonyPlayerShowInfo> m_ListOldMember = new List<CeremonyPlayerShowInfo>();

	//蓝颜狂欢所有玩家信息
	public static List<NewPlayer> m_ListShowPlayers = new List<NewPlayer>();	

	//蓝颜狂欢新人入场玩家信息
	public static List<NewPlayer> m_ListCeremonyInPlayers = new List<NewPlayer>();

	//当前是否有蓝颜盛典房间存在
	public static bool m_bHasRoom = false;

	//当前是否正在申请蓝颜盛典房间
	public static bool m_bIsCreatingRoom = false;

	//点赞动画是否在播放
	public static bool m_bIsStartCeremony = false;

	/// <summary>
	/// Backing field for IsFakeRoom. DestroyRoom clears it directly, without going through the
	/// setter.
	/// </summary>
	private static bool m_bIsFakeRoom = false;

	public static bool IsFakeRoom
	{
		get { return m_bIsFakeRoom; }
		// Setting true appends the main player to m_ListShowPlayers on every such assignment.
		// Setting false only clears the flag and removes nothing from the list.
		set 
		{ 
			m_bIsFakeRoom = value;
			if (m_bIsFakeRoom)
			{
				NewPlayer player = NewPlayer.MainPlayer;
				m_ListShowPlayers.Add(player);
			}
		}
	}

	public static byte CurCeremonyState
	{
		get
		{
			// With no room info this reports CeremonyState.None, whatever m_nMyGroupCeremonyState
			// holds.
			byte state = (byte)CeremonyState.None;
			if (m_CeremonyRoomInfo != null)
			{
				state = m_CeremonyRoomInfo.m_nCeremonyState;
			}
			return state;
		}
	}

	/// <summary>
	/// Returns 0 when the list is null, otherwise the number of rookie entries.
	/// </summary>
	public static int RookieCount
	{
		get
		{
			int count = 0;
			if (m_ListRookieInfos != null)
			{
				count = m_ListRookieInfos.Count;
			}
			return count;
		}
	}

	/// <summary>
	/// True when some rookie already holds this index in m_DicRookieRecord.
	/// </summary>
	public static bool CheckRookieIndex(int index)
	{
		bool isExist = false;
		if (m_DicRookieRecord.ContainsKey(index))
		{
			isExist = true;
		}
		return isExist;
	}

	/// <summary>
	/// Returns the lowest free rookie index from 1 to 8. With 1 and 2 taken it returns 3. With all
	/// eight taken it returns 0, a value the loop never yields as a free slot.
	/// </summary>
	public static int GetDefaultRookieIndex()
	{
		int callIndex = 0;
		for (int index = 1; index < 9; ++index)
		{
			if (!m_DicRookieRecord.ContainsKey(index))
			{
				callIndex = index;
				break;
			}
		}
		return callIndex;
	}

	//设置蓝颜盛典状态
	public static void SyncGroupCeremonyState(GameMsg_S2C_SyncCeremonyState msg)
	{
		// This is the group-level state, kept apart from the room's own state that
		// CurCeremonyState reads. QuitCeremonyPlayer checks this one.
		m_nMyGroupCeremonyState = msg.m_nCeremonyState;
		m_nMyGroupCeremonyLineID = msg.m_nLineID;
		m_strMyGroupCeremonyLineName = msg.m_strLineName;
	}

	/// <summary>
	/// 序列化蓝颜盛典房间信息
	/// </summary>
	public static void SerializeCeremonyRoom(CeremonyRoomInfo roomInfo)
	{
		// Passing false through the setter only clears the flag. The Clear calls below drop any
		// main player that a fake room had added to the shown list.
		IsFakeRoom = false;

		m_CeremonyRoomInfo = roomInfo;

		// The index map and the member and rookie lists are rebuilt from the snapshot. m_MeInfo
		// and m_ApplicantInfo are only overwritten when a matching entry appears, so values from
		// an earlier room stay otherwise.
		m_ListRookieInfos.Clear();
		m_DicRookieRecord.Clear();
		m_ListShowPlayers.Clear();
		m_ListNewMember.Clear();
		m_ListOldMember.Clear();

		for (int index = 0; index < roomInfo.m_ListCeremonyPlayers.Count; index++)
		{
			CeremonyPlayerShowInfo playerInfo = roomInfo.m_ListCeremonyPlayers[index];
			if (playerInfo == null) continue;

			// Every entry lands in exactly one member list by group property: NewComer goes to
			// m_ListNewMember, anything else to m_ListOldMember. This includes the local player,
			// the applicant and rookies.
			if (playerInfo.m_nDanceGroupProperty == (byte)DanceGroupProperty.NewComer)
			{
				m_ListNewMember.Add(playerInfo);
			}
			else
			{
				m_ListOldMember.Add(playerInfo);
			}

			// A scene player is made only for the local player, the applicant and rookies. Other
			// members stay as data only.
			bool isNeedCreate = false;
			if (playerInfo.m_nPlayerID == NewPlayer.MainPlayer.RoleAttr.RoleID)
			{
				isNeedCreate = true;
				m_MeInfo = playerInfo;
			}

			if (playerInfo.m_nPlayerType == (byte)CeremonyPlayerType.Applicant)
			{
				isNeedCreate = true;
                m_ApplicantInfo = playerInfo;
            }
			else if (playerInfo.m_nPlayerType == (byte)CeremonyPlayerType.Rookie)
			{
				isNeedCreate = true;

                m_ListRookieInfos.Add(playerInfo);
				// Rookie indexes in the snapshot must be distinct, because Dictionary.Add throws
				// on a repeated key.
				m_DicRookieRecord.Add(playerInfo.m_nRookieIndex, playerInfo.m_nPlayerID);
			}
			
			if( isNeedCreate )
			{
				NewPlayer roomPlayer = null;

				// The local player reuses NewPlayer.MainPlayer and only moves its pet to the
				// player layer. Every other player gets a new logic player plus pet logic, and
				// their physics come later from CreateAllCeremonyPlayer.
				if (playerInfo == m_MeInfo)
				{
					roomPlayer = NewPlayer.MainPlayer;

					Pet pet = PetData.GetPlayerEquipedPet(playerInfo.m_nPlayerID);
					if (pet != null)
					{
						pet.RefreshPetLayer(GameLayer.Player);
					}
				}
				else
				{
					roomPlayer = NewPlayer.CreateLogic(playerInfo.GetBriefAttr(), true, playerInfo.m_ItemPacket, playerInfo.m_GenePacket);
					PetData.CreatePlayerPetLogic(playerInfo.m_PlayerPet, playerInfo.m_nPlayerID, playerInfo.m_strPlayerName);
				}

				if (roomPlayer != null)
				{
					// The snapshot's position, orientation and move type are applied to the main
					// player as well as to new players.
					roomPlayer.RoleAttr.RolePosition = new Vector3(playerInfo.m_fPosX, playerInfo.m_fPosY, playerInfo.m_fPosZ);
					roomPlayer.RoleAttr.RoleOrient = playerInfo.m_fOrient;					
					roomPlayer.PlayerMoveType = (PlayerMoveType)playerInfo.m_nMoveType;
				}

				// 将新创建的玩家交给 DanceGroupCeremonyData 的静态成员管理.				
				m_ListShowPlayers.Add(roomPlayer);				
				// The info keeps a link to its player, so DestroyGuest can later find the player
				// and remove it.
				playerInfo.m_Player = roomPlayer;				
			}
		}
		
		// Puts new members holding a rookie index first, in ascending order, and the rest after
		// them; see RookieSort.
		m_ListNewMember.Sort(RookieSort);
	}

	/// <summary>
	/// 创建所有玩家Physics
	/// </summary>
	public static IEnumerator CreateAllCeremonyPlayer()
	{
		// Gathers a body physics iterator and a pet physics iterator for each non-main shown
		// player. The main player already has its objects.
		List<IEnumerator> createlist = new List<IEnumerator>();
		for (int index = 0; index < m_ListShowPlayers.Count; index++)
		{
			NewPlayer tempPlayer = m_ListShowPlayers[index];
			if (tempPlayer != null)
			{
				if (!tempPlayer.IsMainRole)
				{
					IEnumerator itor = tempPlayer.CreatePhysics(true, PhysicsType.Player);
					createlist.Add(itor);

					itor = PetData.CreatePlayerPetPhysics(tempPlayer.RoleAttr.RoleID, GameLayer.Player);
					createlist.Add(itor);					
				}
			}
			else
			{
				Debug.LogError("Create Ceremony Player failed. NewPlayer can not be null.");
			}
		}

		// Waits one frame first, then on each frame steps the pending iterators and removes the
		// finished ones. The loads therefore advance side by side, and the coroutine ends once the
		// list is empty.
		while (createlist.Count != 0)
		{
			yield return null;
			for (int index = 0; index < createlist.Count; index++)
			{
				if (!createlist[index].MoveNext())
				{
					createlist.RemoveAt(index);
				}
			}
		}
	}

	/// <summary>
	/// 同步主持人设置的幸运新人
	/// </summary>
	public static IEnumerator SyncRookie(uint roleId, bool isRookie, CeremonyPlayerShowInfo playerInfo)
	{
		// Reused for each nested load below. Every load is driven to the end across frames before
		// the next one starts.
		IEnumerator iter = null;
		// Promotion path. Records playerInfo under its rookie index and copies its type and index
		// onto the matching member entry. For anyone other than the local player, it also creates
		// a logic player, shows it, and loads its physics.
		if (isRookie)
		{
			if (playerInfo != null)
			{
				// Throws if the index is already recorded, as Dictionary.Add rejects repeated
				// keys.
				m_DicRookieRecord.Add(playerInfo.m_nRookieIndex, playerInfo.m_nPlayerID);
				m_ListRookieInfos.Add(playerInfo);

				CeremonyPlayerShowInfo guestInfo = GetCeremonyGuestById(roleId);
				if (guestInfo != null)
				{
					guestInfo.m_nPlayerType = playerInfo.m_nPlayerType;
					guestInfo.m_nRookieIndex = playerInfo.m_nRookieIndex;
				}
				
				NewPlayer roomPlayer = null;
				if (roleId != NewPlayer.MainPlayer.RoleAttr.RoleID)
				{
					roomPlayer = NewPlayer.CreateLogic(playerInfo.GetBriefAttr(), true, playerInfo.m_ItemPacket, playerInfo.m_GenePacket);					
					if (roomPlayer != null)
					{
						roomPlayer.RoleAttr.RolePosition = new Vector3(playerInfo.m_fPosX, playerInfo.m_fPosY, playerInfo.m_fPosZ);
                        roomPlayer.RoleAttr.RoleOrient = playerInfo.m_fOrient;
                        roomPlayer.PlayerMoveType = (PlayerMoveType)playerInfo.m_nMoveType;

						PetData.CreatePlayerPetLogic(playerInfo.m_PlayerPet, playerInfo.m_nPlayerID, playerInfo.m_strPlayerName);

						m_ListShowPlayers.Add(roomPlayer);

						playerInfo.m_Player = roomPlayer;		

						// The body physics load needs a CeremonyOutScene on the current scene. The
						// pet physics load needs only a current scene.
						if (CSceneBehaviour.Current != null)
						{
							CeremonyOutScene ceremonyOutScene = CSceneBehaviour.Current.gameObject.GetComponent<CeremonyOutScene>();
							if (ceremonyOutScene != null)
							{
								ceremonyOutScene.OldPlayerEnter(roomPlayer, playerInfo);

								iter = roomPlayer.CreatePhysics(true, PhysicsType.Player);
								while (iter.MoveNext())
								{
									yield return null;
								}
							}

							Pet pet = PetData.GetPlayerEquipedPet(playerInfo.m_nPlayerID);
							if (pet != null)
							{
								iter = PetData.CreatePlayerPetPhysics(playerInfo.m_nPlayerID, GameLayer.Player);
								while (iter.MoveNext())
								{
									yield return null;
								}
							}
						}
					}
				}
				else
				{
					// The local player gets no new object; the main player is linked to the info
					// instead.
					roomPlayer = NewPlayer.MainPlayer;
				}

				playerInfo.m_Player = roomPlayer;
			}
		}
		else
		{
			// Demotion path. Drops the rookie entry and its index, sets type and index back to 0
			// on the member entry, and destroys the shown player unless it is the main player.
			CeremonyPlayerShowInfo tempRookieInfo = GetCeremonyRookieById(roleId);
			if(tempRookieInfo != null)
			{
				if (m_DicRookieRecord.ContainsKey(tempRookieInfo.m_nRookieIndex))
				{
					m_DicRookieRecord.Remove(tempRookieInfo.m_nRookieIndex);
				}

				if (m_ListRookieInfos.Contains(tempRookieInfo))
				{
					m_ListRookieInfos.Remove(tempRookieInfo);
				}
			}

			CeremonyPlayerShowInfo tempGuestInfo = GetCeremonyGuestById(roleId);
			if (tempGuestInfo != null)
			{
				tempGuestInfo.m_nPlayerType = 0;
				tempGuestInfo.m_nRookieIndex = 0;
			}

			NewPlayer tempPlayer = GetCeremonyPlayerById(roleId);
			if (tempPlayer != null && !tempPlayer.IsMainRole)
			{
				m_ListShowPlayers.Remove(tempPlayer);

				iter = DestroyPlayer(tempPlayer);
				while (iter.MoveNext())
				{
					yield return null;
				}
			}			
		}

		// Rookie indexes decide this order, so new members are sorted again after either path.
		m_ListNewMember.Sort(RookieSort);
	}

	/// <summary>
	/// 玩家进入蓝颜盛典
	/// </summary>
	public static IEnumerator EnterCeremonyPlayer(CeremonyPlayerShowInfo guestInfo)
	{
		// New members are sorted again straight away, so rookies stay in front.
		if (guestInfo.m_nDanceGroupProperty == (byte)DanceGroupProperty.NewComer)
		{
			m_ListNewMember.Add(guestInfo);
			m_ListNewMember.Sort(RookieSort);
		}
		else
		{
			m_ListOldMember.Add(guestInfo);
		}

		// Only applicants and rookies get a logic player and physics; any other guest is recorded
		// as data only.
		if (guestInfo.m_nPlayerType == (byte)CeremonyPlayerType.Applicant || guestInfo.m_nPlayerType == (byte)CeremonyPlayerType.Rookie)
		{
			if (guestInfo.m_nPlayerType == (byte)CeremonyPlayerType.Applicant)
			{
				m_ApplicantInfo = guestInfo;
			}
			else if (guestInfo.m_nPlayerType == (byte)CeremonyPlayerType.Rookie)
			{
				m_ListRookieInfos.Add(guestInfo);
				m_DicRookieRecord.Add(guestInfo.m_nRookieIndex, guestInfo.m_nPlayerID);
			}

			NewPlayer roomPlayer = NewPlayer.CreateLogic(guestInfo.GetBriefAttr(), true, guestInfo.m_ItemPacket, guestInfo.m_GenePacket);			
			if (roomPlayer != null)
			{
				roomPlayer.RoleAttr.RolePosition = new Vector3(guestInfo.m_fPosX, guestInfo.m_fPosY, guestInfo.m_fPosZ);
				roomPlayer.RoleAttr.RoleOrient = guestInfo.m_fOrient;
				roomPlayer.PlayerMoveType = (PlayerMoveType)guestInfo.m_nMoveType;

				PetData.CreatePlayerPetLogic(guestInfo.m_PlayerPet, guestInfo.m_nPlayerID, guestInfo.m_strPlayerName);

				m_ListShowPlayers.Add(roomPlayer);
				
				guestInfo.m_Player = roomPlayer;
				
				// As in SyncRookie, the body physics need a CeremonyOutScene, while the pet
				// physics need only a current scene.
				if (CSceneBehaviour.Current != null)
				{
					CeremonyOutScene ceremonyOutScene = CSceneBehaviour.Current.gameObject.GetComponent<CeremonyOutScene>();
					if (ceremonyOutScene != null)
					{
						ceremonyOutScene.NewPlayerEnter(roomPlayer);

						IEnumerator iter = roomPlayer.CreatePhysics(true, PhysicsType.Player);
						while (iter.MoveNext())
						{
							yield return null;
						}
					}

					Pet pet = PetData.GetPlayerEquipedPet(guestInfo.m_nPlayerID);
					if (pet != null)
					{
						IEnumerator iter = PetData.CreatePlayerPetPhysics(guestInfo.m_nPlayerID, GameLayer.Player);
						while (iter.MoveNext())
						{
							yield return null;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// 玩家离开蓝颜盛典
	/// </summary>
	public static void QuitCeremonyPlayer(uint roleId)
	{
		CeremonyPlayerShowInfo guestInfo = GetCeremonyGuestById(roleId);
		if (guestInfo != null)
		{
			// Uses the member entry's rookie index. A non-rookie carries index 0, so this only
			// removes a record stored under key 0.
			if (m_DicRookieRecord.ContainsKey(guestInfo.m_nRookieIndex))
			{
				m_DicRookieRecord.Remove(guestInfo.m_nRookieIndex);
			}

			if (m_ListNewMember.Contains(guestInfo))
			{
				m_ListNewMember.Remove(guestInfo);
				m_ListNewMember.Sort(RookieSort);
			}
			
			if (m_ListOldMember.Contains(guestInfo))
			{
				m_ListOldMember.Remove(guestInfo);
			}

			if (m_ApplicantInfo != null && guestInfo.m_nPlayerID == m_ApplicantInfo.m_nPlayerID)
			{
				m_ApplicantInfo = null;
			}
		}

		// The rookie entry is kept while the ceremony is in CeremonyState.Start. This checks
		// m_nMyGroupCeremonyState, not CurCeremonyState. The index record above is removed in
		// every state.
		if (m_nMyGroupCeremonyState != (byte)CeremonyState.Start)
		{
			CeremonyPlayerShowInfo rookieInfo = GetCeremonyRookieById(roleId);
			if (rookieInfo != null)
			{
				if (m_ListRookieInfos.Contains(rookieInfo))
				{
					m_ListRookieInfos.Remove(rookieInfo);
				}
			}
		}
		
		// The player leaves the shown list at once. Its destruction runs later as a coroutine on
		// MainGame.maingame, so this method returns before the objects are gone.
		NewPlayer tempPlayer = GetCeremonyPlayerById(roleId);
		if (tempPlayer != null && !tempPlayer.IsMainRole)
		{
			m_ListShowPlayers.Remove(tempPlayer);
			
			MainGame.maingame.StartCoroutine(DestroyPlayer(tempPlayer));
		}
	}

	/// <summary>
	/// 根据RoleId返回蓝颜狂欢玩家信息
	/// </summary>
	public static CeremonyPlayerShowInfo GetCeremonyGuestById(uint roleId)
	{
		// Checks new members before old members and returns the first match. Returns null when the
		// id is in neither list.
		CeremonyPlayerShowInfo guestInfo = null;
		if (guestInfo == null)
		{
			for (int index = 0; index < m_ListNewMember.Count; index++)
			{
				CeremonyPlayerShowInfo playerInfo = m_ListNewMember[index];
				if (playerInfo != null && playerInfo.m_nPlayerID == roleId)
				{
					guestInfo = playerInfo;
					break;
				}
			}
		}

		if (guestInfo == null)
		{
			for (int index = 0; index < m_ListOldMember.Count; index++)
			{
				CeremonyPlayerShowInfo playerInfo = m_ListOldMember[index];
				if (playerInfo != null && playerInfo.m_nPlayerID == roleId)
				{
					guestInfo = playerInfo;
					break;
				}
			}
		}
		return guestInfo;
	}

	/// <summary>
	/// 根据RoleId返回幸运新人信息
	/// </summary>
	public static CeremonyPlayerShowInfo GetCeremonyRookieById(uint roleId)
	{
		CeremonyPlayerShowInfo rookieInfo = null;
		// Looks only in m_ListRookieInfos, so a guest who is no longer a rookie gives null.
		for (int index = 0; index < m_ListRookieInfos.Count; index++)
		{
			CeremonyPlayerShowInfo playerInfo = m_ListRookieInfos[index];
			if (playerInfo != null && playerInfo.m_nPlayerID == roleId)
			{
				rookieInfo = playerInfo;
				break;
			}
		}
		return rookieInfo;
	}

	/// <summary>
	/// 根据Index返回蓝颜狂欢玩家信息
	/// </summary>
	public static CeremonyPlayerShowInfo GetCeremonyGuestByIndex(int index)
	{
		CeremonyPlayerShowInfo guestInfo = null;
		// Matches on rookie index within the rookie list, not the member lists.
		for (int i = 0; i < m_ListRookieInfos.Count; i++)
		{
			CeremonyPlayerShowInfo playerInfo = m_ListRookieInfos[i];
			if (playerInfo != null && playerInfo.m_nRookieIndex == index)
			{
				guestInfo = playerInfo;
				break;
			}
		}
		return guestInfo;
	}

	/// <summary>
	/// 根据RoleId返回蓝颜狂欢NewPlayer信息
	/// </summary>
	public static NewPlayer GetCeremonyPlayerById(uint roleId)
	{
		NewPlayer player = null;
		// Searches the shown players by role id and returns the first match, or null.
		for (int index = 0; index < m_ListShowPlayers.Count; index++)
		{
			NewPlayer tempPlayer = m_ListShowPlayers[index];
			if (tempPlayer != null && tempPlayer.RoleAttr.RoleID == roleId)
			{
				player = tempPlayer;
				break;
			}
		}
		return player;
	}

	public static NewPlayer GetRookiePlayerById(uint roleId)
	{
		NewPlayer player = null;
		// Searches m_ListCeremonyInPlayers, which holds the copies made by ReplacePlayer, not the
		// shown players.
		for (int index = 0; index < m_ListCeremonyInPlayers.Count; index++)
		{
			NewPlayer tempPlayer = m_ListCeremonyInPlayers[index];
			if (tempPlayer != null && tempPlayer.RoleAttr.RoleID == roleId)
			{
				player = tempPlayer;
				break;
			}
		}
		return player;
	}

	/// <summary>
	/// 根据Index返回蓝颜狂欢NewPlayer信息
	/// </summary>
	public static NewPlayer GetCeremonyPlayerByIndex(int index)
	{
		NewPlayer player = null;
		// An unrecorded index leaves roleId at 0, and the lookup then runs with id 0.
		uint roleId = 0;
		if (m_DicRookieRecord.ContainsKey(index))
		{
			roleId = m_DicRookieRecord[index];
		}
		player = GetRookiePlayerById(roleId);
		
		return player;
	}

	/// <summary>
	/// 根据Index返回蓝颜狂欢赞美信息
	/// </summary>
	public static CeremonyRookieInfo GetRookieInfoByIndex(int index)
	{
		CeremonyRookieInfo rookieInfo = null;
		// The loop has no break, so when several entries share the index, the last one is
		// returned.
		for (int i = 0; i < m_ListRookiePraiseInfos.Count; i++)
		{
			if (m_ListRookiePraiseInfos[i].m_nRookieIndex == index)
			{
				rookieInfo = m_ListRookiePraiseInfos[i];
			}
		}
		return rookieInfo;
	}

	/// <summary>
	/// 新人替换表现主角
	/// </summary>
	public static IEnumerator ReplacePlayer(NewPlayer guest, GameObject targetGO, PhysicsType pType)
	{
		// Copies the guest onto targetGO and builds physics of type pType. It then unloads the
		// hand, shoulder, wing and hip parts and every gene effect, one after another, each driven
		// across frames.
		NewPlayer tempPlayer = NewPlayer.CopyLogic(guest, targetGO);
		if (tempPlayer != null)
		{
			IEnumerator itor = tempPlayer.CreatePhysics(true, pType);
			while (itor.MoveNext())
			{
				yield return null;
			}

			itor = tempPlayer.UnloadBodyPartAsync(ItemCloth_Type.ItemCloth_Type_LeftHand, true, false);
			while (itor.MoveNext())
			{
				yield return null;
			}
			itor = tempPlayer.UnloadBodyPartAsync(ItemCloth_Type.ItemCloth_Type_RightHand, true, false);
			while (itor.MoveNext())
			{
				yield return null;
			}
			itor = tempPlayer.UnloadBodyPartAsync(ItemCloth_Type.ItemCloth_Type_Shoulders, true, false);
			while (itor.MoveNext())
			{
				yield return null;
			}
			itor = tempPlayer.UnloadBodyPartAsync(ItemCloth_Type.ItemCloth_Type_Wing, true, false);
			while (itor.MoveNext())
			{
				yield return null;
			}
			itor = tempPlayer.UnloadBodyPartAsync(ItemCloth_Type.ItemCloth_Type_Hip, true, false);
			while (itor.MoveNext())
			{
				yield return null;
			}

			if (tempPlayer.RoleGene != null)
			{
				Dictionary<ushort, PrideLor.Client.Network.Gene.GeneData> allGene = tempPlayer.RoleGene.AllGene;
				foreach (KeyValuePair<ushort, PrideLor.Client.Network.Gene.GeneData> kvp in allGene)
				{
					itor = tempPlayer.UnloadEffectPartAsync(kvp.Key, false);
					while (itor.MoveNext())
					{
						yield return null;
					}
				}
			}
			
			// Scale and style are set only after all unloading is done. Tracking the copy in
			// m_ListCeremonyInPlayers lets DestroyCeremonyAllPlayer remove it later.
			tempPlayer.transform.localScale = Vector3.one;
			tempPlayer.CurrentStyle = PlayerStyleType.CeremonyIn;

			m_ListCeremonyInPlayers.Add(tempPlayer);
		}
	}

	/// <summary>
	/// 删除显示用NewPlayer
	/// </summary>
	public static IEnumerator DestroyGuest(CeremonyPlayerShowInfo guest)
	{
		// Does nothing for a null guest or for the main player. The link is cleared before
		// destruction, so the info never points at a player being destroyed.
		if (guest != null)
		{
			NewPlayer tempPlayer = (NewPlayer)guest.m_Player;
			if (tempPlayer != null && !tempPlayer.IsMainRole)
			{
				m_ListShowPlayers.Remove(tempPlayer);
				guest.m_Player = null;

				IEnumerator itor = DestroyPlayer(tempPlayer);
				while (itor.MoveNext())
				{
					yield return null;
				}
			}
		}
	}

	/// <summary>
	/// 删除NewPlayer角色物理，Logic角色
	/// </summary>
	public static IEnumerator DestroyPlayer(NewPlayer player)
	{
		// Player objects are destroyed first and pets second. Both are looked up by the same role
		// id.
		IEnumerator iter = player.DestroyPlayer();
		while (iter.MoveNext())
		{
			yield return null;
		}

		iter = PetData.DestoryPlayerPets(player.RoleAttr.RoleID);
		while (iter.MoveNext())
		{
			yield return null;
		}
	}

	/// <summary>
	/// 删除表现主角以外所有玩家
	/// </summary>
	public static IEnumerator DestroyCeremonyOutPlayer()
	{
		// Clears the member lists and m_MeInfo but keeps room, rookie and applicant data. Slots
		// are set to null rather than removed, so indexes stay valid while the loop yields. The
		// main player is sent to the origin with the default move type, and its pet follows at the
		// pet offset.
		m_MeInfo = null;
		m_ListNewMember.Clear();
		m_ListOldMember.Clear();

		for (int index = 0; index < m_ListShowPlayers.Count; index++)
		{
			if (m_ListShowPlayers[index] != null)
			{
				if (!m_ListShowPlayers[index].IsMainRole)
				{
					NewPlayer tempPlayer = m_ListShowPlayers[index];

					m_ListShowPlayers[index] = null;

					IEnumerator iter = DestroyPlayer(tempPlayer);
					while (iter.MoveNext())
					{
						yield return null;
					}
				}
				else
				{
					m_ListShowPlayers[index].transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
					m_ListShowPlayers[index].transform.position = Vector3.zero;
					m_ListShowPlayers[index].PlayerMoveType = SystemManager.SysMgr.m_DefPlayerMoveType;
					
					Pet pet = PetData.GetPlayerEquipedPet(m_ListShowPlayers[index].RoleAttr.RoleID);
					if (pet != null)
					{
						pet.transform.position = m_ListShowPlayers[index].transform.position + GlobalDef.PET_POSITION_OFFSET;
						pet.transform.rotation = m_ListShowPlayers[index].transform.rotation;
					}
				}
			}
		}

		m_ListShowPlayers.Clear();
	}

	public static IEnumerator QuitCeremonyRoom(byte quitType, uint kickerId)
	{
		// Waits while room creation is in progress, so teardown does not run alongside it.
		while (m_bIsCreatingRoom)
		{
			yield return null;
		}

		BackToWorldData data = new BackToWorldData();
		data.m_strTips = GetQuitTips(quitType);
		if (quitType == (byte)CeremonyQuitType.KickOutRoom)
		{
			// The kicker is looked up before DestroyRoom below clears the member lists that this
			// lookup searches.
			CeremonyPlayerShowInfo kickerInfo = GetCeremonyGuestById(kickerId);
			if (kickerInfo != null)
			{
				data.m_nRoleID = kickerInfo.m_nPlayerID;
				data.m_strRoleName = kickerInfo.m_strPlayerName;
				data.m_bIsVIP = kickerInfo.m_bIsVIP;
				data.m_nVIPLevel = kickerInfo.m_nVIPLevel;
			}
		}

		// Order is: clear data, then destroy scene players across frames, then return to the world
		// UI with the quit tip.
		DestroyRoom();

		IEnumerator iter = DestroyCeremonyAllPlayer();
		while (iter.MoveNext())
		{
			yield return null;
		}

		iter = MainLogic.BackToWorld(UIFlag.UI_World, data);
		while (iter.MoveNext())
		{
			yield return null;
		}
	}

	/// <summary>
	/// 删除蓝颜狂欢房间信息
	/// </summary>
	public static void DestroyRoom()
	{
		// Resets room flags and data. Shown players and ceremony copies are left for
		// DestroyCeremonyAllPlayer. Clearing m_bIsCreatingRoom releases any QuitCeremonyRoom
		// waiting on it.
		m_bHasRoom = false;
		m_bIsFakeRoom = false;
		m_CeremonyRoomInfo = null;
		m_MeInfo = null;
		m_ApplicantInfo = null;
		m_DicRookieRecord.Clear();
		m_ListRookieInfos.Clear();
		m_ListNewMember.Clear();
		m_ListOldMember.Clear();
		m_strMyIntruduction = string.Empty;
		m_ListRookiePraiseInfos.Clear();

		m_bIsCreatingRoom = false;
	}

	public static void DestroyWholeRoom()
	{
		// Hides the ceremony UI only when the current scene has a CeremonyInScene. Player
		// destruction is started as a coroutine, so it finishes after this method returns.
		if (CSceneBehaviour.Current != null)
		{
			CeremonyInScene ceremonyInScene = CSceneBehaviour.Current.GetComponent<CeremonyInScene>();
			if (ceremonyInScene != null)
			{
				ceremonyInScene.HideCeremonyUI();
			}
		}

		DestroyRoom();

		MainGame.maingame.StartCoroutine(DestroyCeremonyAllPlayer());
	}

	/// <summary>
	/// 删除蓝颜狂欢主持人和申请人信息
	/// </summary>
	private static IEnumerator DestroyCeremonyAllPlayer()
	{
		IEnumerator iter = null;
		// Treats the shown list and the ceremony copies the same way. Non-main players have their
		// slot set to null and are destroyed across frames. The main player is detached, returned
		// to the origin with the default move type, set back to the player and UI layers, has its
		// chat bubble hidden, and its pet goes back to the Pet layer.
		for (int index = 0; index < m_ListShowPlayers.Count; index++)
		{
			if (m_ListShowPlayers[index] != null)
			{
				if (!m_ListShowPlayers[index].IsMainRole)
				{
					NewPlayer tempPlayer = m_ListShowPlayers[index];

					m_ListShowPlayers[index] = null;

					iter = DestroyPlayer(tempPlayer);
					while (iter.MoveNext())
					{
						yield return null;
					}
				}
				else
				{
					m_ListShowPlayers[index].transform.parent = null;
					m_ListShowPlayers[index].transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
					m_ListShowPlayers[index].transform.position = Vector3.zero;
					m_ListShowPlayers[index].PlayerMoveType = SystemManager.SysMgr.m_DefPlayerMoveType;
					m_ListShowPlayers[index].SetCurrentLayer(GameLayer.Player);
					m_ListShowPlayers[index].RefashPlayerLayerTo(GameLayer.Player_UI);
					m_ListShowPlayers[index].HideChatBubble();

					Pet pet = PetData.GetPlayerEquipedPet(m_ListShowPlayers[index].RoleAttr.RoleID);
					if (pet != null)
					{
						pet.RefreshPetLayer(GameLayer.Pet);
					}
				}
			}
		}
		m_ListShowPlayers.Clear();

		for (int index = 0; index < m_ListCeremonyInPlayers.Count; index++)
		{
			if (m_ListCeremonyInPlayers[index] != null)
			{
				if (!m_ListCeremonyInPlayers[index].IsMainRole)
				{
					NewPlayer tempPlayer = m_ListCeremonyInPlayers[index];

					m_ListCeremonyInPlayers[index] = null;

					iter = DestroyPlayer(tempPlayer);
					while (iter.MoveNext())
					{
						yield return null;
					}
				}
				else
				{
					m_ListCeremonyInPlayers[index].transform.parent = null;
					m_ListCeremonyInPlayers[index].transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
					m_ListCeremonyInPlayers[index].transform.position = Vector3.zero;
					m_ListCeremonyInPlayers[index].PlayerMoveType = SystemManager.SysMgr.m_DefPlayerMoveType;
					m_ListCeremonyInPlayers[index].SetCurrentLayer(GameLayer.Player);
					m_ListCeremonyInPlayers[index].RefashPlayerLayerTo(GameLayer.Player_UI);
					m_ListCeremonyInPlayers[index].HideChatBubble();

					Pet pet = PetData.GetPlayerEquipedPet(m_ListCeremonyInPlayers[index].RoleAttr.RoleID);
					if (pet != null)
					{
						pet.RefreshPetLayer(GameLayer.Pet);
					}
				}
			}
		}
		m_ListCeremonyInPlayers.Clear();
	}

	private static string GetQuitTips(byte quitType)
	{
		string tips = string.Empty;
		// Maps each known quit type to a tip key, which is then turned into text below.
		if (quitType == (byte)CeremonyQuitType.DestroyRoom)
		{
			tips = "Ceremony_QuitType_DestroyRoom";
		}
		else if (quitType == (byte)CeremonyQuitType.KickOutRoom)
		{
			tips = "Ceremony_QuitType_KickOutRoom";
		}
		else if (quitType == (byte)CeremonyQuitType.QuitDanceGroup)
		{
			tips = "Ceremony_QuitType_QuitDanceGroup";
		}
		else if (quitType == (byte)CeremonyQuitType.KickOutDanceGroup)
		{
			tips = "Ceremony_QuitType_KickOutDanceGroup";
		}

		// An unmatched quit type gives no tip; the others their tip's text.
		return string.IsNullOrEmpty(tips) ? tips : SystemTips.GetTipsContent(tips);
	}

	public static void ShowPlayerTitle(bool isShow)
	{
		// Affects only the ceremony copies made by ReplacePlayer, not the shown players.
		for (int index = 0; index < m_ListCeremonyInPlayers.Count; index++)
		{
			NewPlayer player = m_ListCeremonyInPlayers[index];
			if (player != null)
			{
				player.RoleTitle.gameObject.SetActive(isShow);
			}
		}
	}

	/// <summary>
	/// 名字变更
	/// </summary>
	public static void OnChangeName(GameMsg_S2C_ChangeRoleName msg)
	{
		// The name is updated in the first member list that holds the role. Applicant and rookie
		// entries are checked separately, because SyncRookie stores rookie entries apart from
		// member entries.
		bool isFind = false;
		if (!isFind)
		{
			for (int index = 0; index < m_ListNewMember.Count; index++)
			{
				if (m_ListNewMember[index] != null && m_ListNewMember[index].m_nPlayerID == msg.m_nRoleId)
				{
					m_ListNewMember[index].m_strPlayerName = msg.m_str;
					isFind = true;
					break;
				}
			}
		}

		if (!isFind)
		{
			for (int index = 0; index < m_ListOldMember.Count; index++)
			{
				if (m_ListOldMember[index] != null && m_ListOldMember[index].m_nPlayerID == msg.m_nRoleId)
				{
					m_ListOldMember[index].m_strPlayerName = msg.m_str;
					isFind = true;
					break;
				}
			}
		}

		if (m_ApplicantInfo != null && m_ApplicantInfo.m_nPlayerID == msg.m_nRoleId)
		{
			m_ApplicantInfo.m_strPlayerName = msg.m_str;
		}

		for (int index = 0; index < m_ListRookieInfos.Count; index++)
		{
			if (m_ListRookieInfos[index] != null && m_ListRookieInfos[index].m_nPlayerID == msg.m_nRoleId)
			{
				m_ListRookieInfos[index].m_strPlayerName = msg.m_str;
				break;
			}
		}
	}

	public static void UpdateCDTime(float elapsedTime)
	{
		// elapsedTime must use the same unit as m_nCeremontyCD, since it is subtracted directly.
		if (CurCeremonyState == (byte)CeremonyState.Prepare)
		{
			// The countdown runs only in CeremonyState.Prepare and stops at 0. With 0.3 left and 0.5
			// elapsed it becomes -0.2 and is set to 0.
			if (m_CeremonyRoomInfo != null && m_CeremonyRoomInfo.m_nCeremontyCD > 0)
			{
				m_CeremonyRoomInfo.m_nCeremontyCD -= elapsedTime;
				if (m_CeremonyRoomInfo.m_nCeremontyCD < 0)
				{
					m_CeremonyRoomInfo.m_nCeremontyCD = 0;
				}
			}
		}
	}

	public static void HidePlayerChatBubble()
	{
		// Hides the chat bubble on each shown player, the main player included.
		for (int index = 0; index < m_ListShowPlayers.Count; index++)
		{
			m_ListShowPlayers[index].HideChatBubble();
		}
	}

	public static void StartCeremony()
	{
		// Only sets the flag. Nothing here starts an animation, and FinishCeremony clears it.
		m_bIsStartCeremony = true;
	}

	public static void FinishCeremony()
	{
		m_bIsStartCeremony = false;
	}

	public static void SortRookieList()
	{
		// Sorts the rookie list with the same rule used for new members.
		if (m_ListRookieInfos.Count > 0)
		{
			m_ListRookieInfos.Sort(RookieSort);
		}
	}

	/// <summary>
	/// Nonzero rookie indexes come first in ascending order, and index 0 comes last. Equal indexes,
	/// including two zeros, compare equal. For example, indexes 3, 0, 1 sort to 1, 3, 0.
	/// </summary>
	private static int RookieSort(CeremonyPlayerShowInfo aInfo, CeremonyPlayerShowInfo bInfo)
	{
		if (aInfo.m_nRookieIndex != 0)
		{
			if (bInfo.m_nRookieIndex != 0)
			{
				if (aInfo.m_nRookieIndex < bInfo.m_nRookieIndex)
				{
					return -1;
				}
				else if (aInfo.m_nRookieIndex > bInfo.m_nRookieIndex)
				{
					return 1;
				}
			}
			else
			{
				return -1;
			}
		}
		else
		{
			if (bInfo.m_nRookieIndex != 0)
			{
				return 1;
			}
		}
		
		return 0;
	}
#endregion
}

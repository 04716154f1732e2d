using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Common;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Player;
using PrideLor.Client.Network.SystemSetting;
using PrideLor.Client.Network.Wedding;

/// <summary>
/// The wedding room the player is in: its id, password and type, the people in it
/// (m_GuestList, each with the NewPlayer made for it) and the players shown outdoors
/// (m_WeddingPlayer). MainLogic feeds it the room's messages; WeddingOutScene and WeddingInScene
/// place its players. m_WeddingRoomId is 0 outside a wedding room.
/// </summary>
public class MyWeddingRoomData
{
	/// <summary>
	/// A person's part in the wedding, as the server sends it (WeddingRoomPlayer.m_PlayerType);
	/// PlayerTitle labels 1 to 5 with the "CoupleType_N" tips.
	/// </summary>
	public enum WeddingPlayerType
	{
		None = 0,
		Groom = 1,
		Bride = 2,
		BestMan = 3,
		Bridesmaid = 4,
		Minister = 5,
		Guest = 6,
	}

	public static uint m_WeddingRoomId = 0;
	public static string m_WeddingRoomName = string.Empty;
	public static string m_WeddingRoomPwd = string.Empty;
	public static bool m_bHasPwd = false;
	public static byte m_WeddingType = 0;
	public static byte m_RoomState = 0;
	public static byte m_SelfPlayerType = 0;
	public static uint m_GroomId = 0;
	public static string m_GroomName = string.Empty;
	public static uint m_BrideId = 0;
	public static string m_BrideName = string.Empty;

	/// <summary>
	/// Seconds left before the wedding starts (0 once it has started).
	/// </summary>
	public static float m_WeddingTimeRemain = 0f;
	public static uint m_nBlessValue = 0;

	/// <summary>
	/// The blessing effect WeddingInScene shows between the couple; destroyed with the room.
	/// </summary>
	public static GameObject m_WeddingEffect = null;

	public static List<WeddingRoomPlayer> m_GuestList = new List<WeddingRoomPlayer>();
	public static List<NewPlayer> m_WeddingPlayer = new List<NewPlayer>();

	// The copies WeddingInScene stands on its stand points (ReplacePlayer), and the NPC minister.
	private static List<NewPlayer> s_WeddingInPlayers = new List<NewPlayer>();

	public static bool IsHost
	{
		get
		{
			return m_SelfPlayerType == (byte)WeddingPlayerType.Groom || m_SelfPlayerType == (byte)WeddingPlayerType.Bride;
		}
	}

	/// <summary>
	/// Takes the room the server sent on entering: the main player stands for itself, every other
	/// person gets a logic player (and its pet), whose model is then built on MainGame.
	/// </summary>
	public static void SerializeWeddingRoom(WeddingRoomInfo roomInfo)
	{
		DestroyRoom();
		if (roomInfo == null)
		{
			return;
		}

		m_WeddingRoomId = roomInfo.m_nRoomID;
		m_WeddingRoomName = roomInfo.m_strRoomName;
		m_WeddingRoomPwd = roomInfo.m_strRoomPwd;
		m_bHasPwd = roomInfo.m_bHasPwd;
		m_WeddingType = roomInfo.m_nWeddingType;
		m_RoomState = roomInfo.m_nRoomState;
		m_SelfPlayerType = roomInfo.m_nSelfPlayerType;
		m_GroomId = roomInfo.m_nGroomID;
		m_GroomName = roomInfo.m_strGroomName;
		m_BrideId = roomInfo.m_nBrideID;
		m_BrideName = roomInfo.m_strBrideName;

		List<NewPlayer> toCreate = new List<NewPlayer>();
		foreach (WeddingRoomPlayer info in roomInfo.m_Players)
		{
			if (info == null)
			{
				continue;
			}
			NewPlayer player = CreateRoomPlayer(info);
			if (player != null && !player.IsMainRole)
			{
				toCreate.Add(player);
			}
		}
		if (toCreate.Count > 0 && MainGame.maingame != null)
		{
			MainGame.maingame.StartCoroutine(CreatePlayersPhysics(toCreate));
		}
	}

	/// <summary>
	/// Someone came into the room: recorded, made, placed by the outdoor scene, then built.
	/// </summary>
	public static IEnumerator EnterPlayer(WeddingRoomPlayer info)
	{
		if (info == null || GetWeddingGuestById(info.m_RoleId) != null)
		{
			yield break;
		}
		NewPlayer player = CreateRoomPlayer(info);
		if (player == null || player.IsMainRole)
		{
			yield break;
		}

		if (CSceneBehaviour.Current != null)
		{
			WeddingOutScene outScene = CSceneBehaviour.Current.gameObject.GetComponent<WeddingOutScene>();
			if (outScene != null)
			{
				outScene.NewPlayerEnter(info, player);
			}
		}

		IEnumerator itor = CreatePlayerPhysics(player);
		while (itor.MoveNext())
		{
			yield return null;
		}
	}

	/// <summary>
	/// Someone left the room (or was kicked out): forgotten, and its player destroyed.
	/// </summary>
	public static void QuitPlayer(uint roleId)
	{
		WeddingRoomPlayer info = GetWeddingGuestById(roleId);
		if (info == null)
		{
			return;
		}
		m_GuestList.Remove(info);

		NewPlayer player = info.m_Player as NewPlayer;
		info.m_Player = null;
		if (player != null)
		{
			m_WeddingPlayer.Remove(player);
			if (!player.IsMainRole && MainGame.maingame != null)
			{
				MainGame.maingame.StartCoroutine(DestroyNewPlayer(player));
			}
		}
	}

	/// <summary>
	/// The main player left the room: the room is forgotten, its players destroyed, and the
	/// player goes back to the world.
	/// </summary>
	public static IEnumerator QuitRoom()
	{
		List<NewPlayer> players = CollectRoomPlayers();
		DestroyRoom();

		IEnumerator itor = DestroyPlayers(players);
		while (itor.MoveNext())
		{
			yield return null;
		}

		itor = MainLogic.BackToWorld(UIFlag.UI_World, new BackToWorldData());
		while (itor.MoveNext())
		{
			yield return null;
		}
	}

	public static void ChangeWeddingRoomPwd(string newPwd)
	{
		m_WeddingRoomPwd = newPwd == null ? string.Empty : newPwd;
		m_bHasPwd = m_WeddingRoomPwd.Length > 0;
	}

	/// <summary>
	/// Someone's part in the wedding changed: recorded, and shown in its title.
	/// </summary>
	public static void SetWeddingPlayerType(uint roleId, byte playerType)
	{
		WeddingRoomPlayer info = GetWeddingGuestById(roleId);
		if (info != null)
		{
			info.m_PlayerType = playerType;
			RefreshPlayerTitle(info);
		}
		if (NewPlayer.MainPlayer != null && NewPlayer.MainPlayer.RoleAttr.RoleID == roleId)
		{
			m_SelfPlayerType = playerType;
		}
	}

	/// <summary>
	/// The room can no longer be used (the wedding did not take place in time): the player is told
	/// and leaves it once the tip is closed.
	/// </summary>
	public static void WeddingRoomNotValid()
	{
		if (m_WeddingRoomId == 0)
		{
			return;
		}
		TipsBoxControl.ShowOKTipsBox(SystemTips.GetTipsContent("Wedding_RoomNotValid"), RequestQuitRoom);
	}

	public static void RequestQuitRoom()
	{
		MainLogic.SendMsg(new GameMsg_C2S_QuitWeddingRoom());
	}

	public static WeddingRoomPlayer GetWeddingGuestById(uint roleId)
	{
		foreach (WeddingRoomPlayer info in m_GuestList)
		{
			if (info != null && info.m_RoleId == roleId)
			{
				return info;
			}
		}
		return null;
	}

	public static NewPlayer GetWeddingPlayerById(uint roleId)
	{
		foreach (NewPlayer player in m_WeddingPlayer)
		{
			if (player != null && player.RoleAttr.RoleID == roleId)
			{
				return player;
			}
		}
		return null;
	}

	/// <summary>
	/// A room role's pet came out: it takes the outdoor scene's style.
	/// </summary>
	public static void UpdatePlayerPet(uint roleID, PlayerStyleType styleType)
	{
		if (GetWeddingPlayerById(roleID) == null)
		{
			return;
		}
		Pet pet = PetData.GetPlayerEquipedPet(roleID);
		if (pet != null)
		{
			pet.CurrentStyle = styleType;
		}
	}

	public static void OnChangeName(GameMsg_S2C_ChangeRoleName msg)
	{
		WeddingRoomPlayer info = GetWeddingGuestById(msg.m_nRoleId);
		if (info != null)
		{
			info.m_RoleName = msg.m_str;
			RefreshPlayerTitle(info);
		}
		if (m_GroomId == msg.m_nRoleId)
		{
			m_GroomName = msg.m_str;
		}
		if (m_BrideId == msg.m_nRoleId)
		{
			m_BrideName = msg.m_str;
		}
	}

	/// <summary>
	/// The wedding ceremony's stand-in for a person: a copy of its player built on targetGO
	/// (WeddingInScene's stand point), without hand, shoulder, wing and hip parts.
	/// </summary>
	public static IEnumerator ReplacePlayer(WeddingRoomPlayer player, GameObject targetGO, PhysicsType pType)
	{
		NewPlayer srcPlayer = player != null ? player.m_Player as NewPlayer : null;
		NewPlayer tempPlayer = NewPlayer.CopyLogic(srcPlayer, targetGO);
		if (tempPlayer == null)
		{
			yield break;
		}

		IEnumerator itor = tempPlayer.CreatePhysics(true, pType);
		while (itor.MoveNext())
		{
			yield return null;
		}

		ItemCloth_Type[] removed = new ItemCloth_Type[] {
			ItemCloth_Type.ItemCloth_Type_LeftHand,
			ItemCloth_Type.ItemCloth_Type_RightHand,
			ItemCloth_Type.ItemCloth_Type_Shoulders,
			ItemCloth_Type.ItemCloth_Type_Wing,
			ItemCloth_Type.ItemCloth_Type_Hip,
		};
		foreach (ItemCloth_Type part in removed)
		{
			itor = tempPlayer.UnloadBodyPartAsync(part, true, false);
			while (itor.MoveNext())
			{
				yield return null;
			}
		}

		tempPlayer.transform.localScale = Vector3.one;
		tempPlayer.CurrentStyle = PlayerStyleType.WeddingIn;
		if (tempPlayer.RoleTitle != null)
		{
			tempPlayer.RoleTitle.SetWeddingPlayerType(player.m_PlayerType, player.m_RoleName);
		}
		s_WeddingInPlayers.Add(tempPlayer);
	}

	/// <summary>
	/// Destroys the outdoor player of a person once its stand-in is built; the main player is
	/// kept (WeddingInScene hides it).
	/// </summary>
	public static IEnumerator DestroyPlayer(WeddingRoomPlayer player)
	{
		if (player == null)
		{
			yield break;
		}
		NewPlayer tempPlayer = player.m_Player as NewPlayer;
		if (tempPlayer == null || tempPlayer.IsMainRole)
		{
			yield break;
		}
		player.m_Player = null;
		m_WeddingPlayer.Remove(tempPlayer);

		IEnumerator itor = DestroyNewPlayer(tempPlayer);
		while (itor.MoveNext())
		{
			yield return null;
		}
	}

	/// <summary>
	/// A minister played by the game when nobody in the room is one: a logic player of its own,
	/// which ReplacePlayer stands on the minister's stand point.
	/// </summary>
	public static WeddingRoomPlayer CreateNPCMinister()
	{
		WeddingRoomPlayer minister = new WeddingRoomPlayer();
		minister.m_RoleId = 0;
		minister.m_RoleName = SystemTips.GetTipsContent("CoupleType_" + (int)WeddingPlayerType.Minister);
		minister.m_PlayerType = (byte)WeddingPlayerType.Minister;
		minister.m_RoleSex = (byte)Sex_Type.Male;

		NewPlayer player = NewPlayer.CreateLogic(minister.GetBriefAttr(), true);
		minister.m_Player = player;
		return minister;
	}

	/// <summary>
	/// The ceremony began: every outdoor player but the main one is destroyed.
	/// </summary>
	public static void DestroyWeddingOutPlayer()
	{
		List<NewPlayer> players = new List<NewPlayer>();
		foreach (WeddingRoomPlayer info in m_GuestList)
		{
			NewPlayer player = info.m_Player as NewPlayer;
			if (player != null && !player.IsMainRole)
			{
				info.m_Player = null;
				players.Add(player);
			}
		}
		m_WeddingPlayer.RemoveAll(p => p == null || !p.IsMainRole);
		if (players.Count > 0 && MainGame.maingame != null)
		{
			MainGame.maingame.StartCoroutine(DestroyPlayers(players));
		}
	}

	/// <summary>
	/// Forgets the room (the players are left to the caller).
	/// </summary>
	public static void DestroyRoom()
	{
		m_WeddingRoomId = 0;
		m_WeddingRoomName = string.Empty;
		m_WeddingRoomPwd = string.Empty;
		m_bHasPwd = false;
		m_WeddingType = 0;
		m_RoomState = 0;
		m_SelfPlayerType = 0;
		m_GroomId = 0;
		m_GroomName = string.Empty;
		m_BrideId = 0;
		m_BrideName = string.Empty;
		m_WeddingTimeRemain = 0f;
		m_nBlessValue = 0;
		if (m_WeddingEffect != null)
		{
			Object.Destroy(m_WeddingEffect);
			m_WeddingEffect = null;
		}
		m_GuestList.Clear();
		m_WeddingPlayer.Clear();
	}

	private static NewPlayer CreateRoomPlayer(WeddingRoomPlayer info)
	{
		m_GuestList.Add(info);

		NewPlayer player = null;
		if (NewPlayer.MainPlayer != null && info.m_RoleId == NewPlayer.MainPlayer.RoleAttr.RoleID)
		{
			player = NewPlayer.MainPlayer;
			m_SelfPlayerType = info.m_PlayerType;
		}
		else
		{
			player = NewPlayer.CreateLogic(info.GetBriefAttr(), true, info.m_ItemPacket, info.m_GenePacket);
			if (player != null)
			{
				player.PlayerMoveType = (PlayerMoveType)info.m_nMoveType;
				if (info.m_PlayerPet != null)
				{
					PetData.CreatePlayerPetLogic(info.m_PlayerPet, info.m_RoleId, info.m_RoleName);
				}
			}
		}

		if (player != null)
		{
			info.m_Player = player;
			m_WeddingPlayer.Add(player);
		}
		return player;
	}

	private static IEnumerator CreatePlayersPhysics(List<NewPlayer> players)
	{
		foreach (NewPlayer player in players)
		{
			// A player that left while the others were built is skipped.
			if (player == null || !m_WeddingPlayer.Contains(player))
			{
				continue;
			}
			IEnumerator itor = CreatePlayerPhysics(player);
			while (itor.MoveNext())
			{
				yield return null;
			}
		}
	}

	private static IEnumerator CreatePlayerPhysics(NewPlayer player)
	{
		IEnumerator itor = player.CreatePhysics(true, PhysicsType.Player);
		while (itor.MoveNext())
		{
			yield return null;
		}
		itor = PetData.CreatePlayerPetPhysics(player.RoleAttr.RoleID, GameLayer.Player);
		while (itor.MoveNext())
		{
			yield return null;
		}
		WeddingRoomPlayer info = GetWeddingGuestById(player.RoleAttr.RoleID);
		if (info != null)
		{
			RefreshPlayerTitle(info);
		}
	}

	private static void RefreshPlayerTitle(WeddingRoomPlayer info)
	{
		NewPlayer player = info.m_Player as NewPlayer;
		if (player != null && player.RoleTitle != null)
		{
			player.RoleTitle.SetWeddingPlayerType(info.m_PlayerType, info.m_RoleName);
		}
	}

	private static List<NewPlayer> CollectRoomPlayers()
	{
		List<NewPlayer> players = new List<NewPlayer>(m_WeddingPlayer);
		players.AddRange(s_WeddingInPlayers);
		s_WeddingInPlayers.Clear();
		return players;
	}

	private static IEnumerator DestroyPlayers(List<NewPlayer> players)
	{
		foreach (NewPlayer player in players)
		{
			if (player == null)
			{
				continue;
			}
			if (player.IsMainRole)
			{
				// The main player is kept for the world, back at the origin with its default move.
				player.transform.parent = null;
				player.transform.rotation = Quaternion.identity;
				player.transform.position = Vector3.zero;
				player.PlayerMoveType = SystemManager.SysMgr.m_DefPlayerMoveType;
				player.IsToShow = true;
				continue;
			}
			IEnumerator itor = DestroyNewPlayer(player);
			while (itor.MoveNext())
			{
				yield return null;
			}
		}
	}

	private static IEnumerator DestroyNewPlayer(NewPlayer player)
	{
		uint roleId = player.RoleAttr.RoleID;
		IEnumerator itor = player.DestroyPlayer();
		while (itor.MoveNext())
		{
			yield return null;
		}
		// The stand-in copies share their person's id; the pets go with the outdoor player only.
		if (roleId != 0 && !s_WeddingInPlayers.Contains(player))
		{
			itor = PetData.DestoryPlayerPets(roleId);
			while (itor.MoveNext())
			{
				yield return null;
			}
		}
	}
}

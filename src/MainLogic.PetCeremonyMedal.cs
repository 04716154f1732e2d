/*
 * Handles server messages for pets, pet exchange, the pet library, experience cards, the message
 * box, dance group ceremonies, cloth effects and medals. Most handlers cast the incoming
 * GameMsgBase to its concrete type and copy its fields into static stores such as PetData,
 * MedalData and DanceGroupCeremonyData. The ceremony handlers run scene changes as coroutines
 * started on MainGame.maingame: an enter response loads the outdoor scene and a start response
 * loads the indoor scene. SwitchToCeremonyOutRoom keeps DanceGroupCeremonyData.m_bIsCreatingRoom
 * set while it builds players, and SwitchToCeremonyInRoom waits for that flag to clear before
 * switching. DoEnterCeremony and DoSwitchLine are yes/no tip box callbacks that check the player's
 * room state before sending a request.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Network;
using PrideLor.Client.Common;
using PrideLor.Client.Loader;
using PrideLor.Client.Data;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network.Pet;
using PrideLor.Client.Network.Player;
using PrideLor.Client.Network.Room;
using PrideLor.Client.Network.SwitchLine;
using PrideLor.Client.Network.MsgBox;
using PrideLor.Client.Network.DanceGroupCeremony;
using PrideLor.Client.Network.SystemSetting;
using PrideLor.Client.Network.Medal;
using PrideLor.Client.Network.Currency;
using PrideLor.Client.Network.Guide;

//! @brief MonoBehaviour 主逻辑类
public partial class MainLogic : NetMonoBehaviour
{

	#region 宝宝逻辑

	/// <summary>
	/// Applies a training result only when the server reports OK, a pet is carried, and the trained
	/// pet is the carried one. The skill is found by ID and its fields are overwritten one by one,
	/// so code that already holds this PetSkillInfo sees the new values. Results for other pets or
	/// unknown skill IDs are dropped without notice.
	/// </summary>
	private void OnGetTrainingSkillRes( GameMsgBase msg )
	{
		// A direct cast throws InvalidCastException if a different message type is routed here;
		// the same holds for the other handlers that cast this way.
		GameMsg_S2C_RequestTrainingSkillRes t_msg = ( GameMsg_S2C_RequestTrainingSkillRes )msg;
		if ( t_msg.m_nErrorType == ( int )ePetTrainingSkillRes.ePTSRS_OK )
		{
			if ( ( PetData.m_PetInfoCurrentCarry != null ) && ( t_msg.m_nTrainingPetID == PetData.CurrentCarryPetID ) )
			{
				PetSkillInfo t_PetSkillInfo = PetData.m_PetInfoCurrentCarry.GetSkillInfoByID( t_msg.m_nTrainingSkillID );
				if ( t_PetSkillInfo != null )
				{
					t_PetSkillInfo.m_bSkillActived = t_msg.m_NewSkillInfo.m_bSkillActived;
					t_PetSkillInfo.m_nSkillCurLevel = t_msg.m_NewSkillInfo.m_nSkillCurLevel;
					t_PetSkillInfo.m_nSkillMaxLevel = t_msg.m_NewSkillInfo.m_nSkillMaxLevel;
					t_PetSkillInfo.m_nUpdateMoneyType = t_msg.m_NewSkillInfo.m_nUpdateMoneyType;
					t_PetSkillInfo.m_nUpdateMoneyCount = t_msg.m_NewSkillInfo.m_nUpdateMoneyCount;
					t_PetSkillInfo.m_strCurDescription = t_msg.m_NewSkillInfo.m_strCurDescription;
					t_PetSkillInfo.m_strNextDescription = t_msg.m_NewSkillInfo.m_strNextDescription;
				}
			}
		}
	}


	/// <summary>
	/// On an OK reset of the carried pet, replaces both skill counts and both skill lists with the
	/// server's values; any other result changes nothing.
	/// </summary>
	private void OnGetResetSkillRes( GameMsgBase msg )
	{
		GameMsg_S2C_RequestResetSkillsRes t_msg = ( GameMsg_S2C_RequestResetSkillsRes )msg;
		if ( t_msg.m_nErrorType == ( int )ePetResetSkillRes.ePRSRS_OK )
		{
			if ( ( PetData.m_PetInfoCurrentCarry != null ) && ( t_msg.m_nResetSkillPetID == PetData.CurrentCarryPetID ) )
			{
				PetData.m_PetInfoCurrentCarry.m_nDanceSkillCount = t_msg.m_nDanceSkillCount;
				PetData.m_PetInfoCurrentCarry.m_nFightSkillCount = t_msg.m_nFightSkillCount;
				PetData.m_PetInfoCurrentCarry.m_listDanceSkill = t_msg.m_listDanceSkill;
				PetData.m_PetInfoCurrentCarry.m_listFightSkill = t_msg.m_listFightSkill;
			}
		}
	}


	/// <summary>
	/// Adds cast skills to the dancer with the given role ID; if that role is not a dancer in the
	/// current room, the message is ignored.
	/// </summary>
	private void OnCastPetDanceSkill( GameMsgBase msg )
	{
		GameMsg_S2C_CastPetDanceSkill t_msg = ( GameMsg_S2C_CastPetDanceSkill )msg;
		RoomPlayer t_RoomPlayer = RoomData.GetRoomDancerById( t_msg.m_nRoleID );
		if ( t_RoomPlayer != null )
		{
			t_RoomPlayer.AddPetSkill( t_msg.m_ListPetSkillID );
		}
	}


	/// <summary>
	/// Updates the carried pet only when the message names it. The OK tip box still appears for any
	/// message that carries skill info, even when the pet ID differs.
	/// </summary>
	private void OnPetSkillChange( GameMsgBase msg )
	{
		GameMsg_S2C_RefreshPetSkillList t_msg = ( GameMsg_S2C_RefreshPetSkillList )msg;
		if ( t_msg.m_nPetSkillInfo != null )
		{
			if ( t_msg.m_nPetSkillInfo.m_nPetID == PetData.CurrentCarryPetID )
			{
				PetData.m_PetInfoCurrentCarry.m_nDanceSkillCount = t_msg.m_nPetSkillInfo.m_nDanceSkillCount;
				PetData.m_PetInfoCurrentCarry.m_nFightSkillCount = t_msg.m_nPetSkillInfo.m_nFightSkillCount;
				PetData.m_PetInfoCurrentCarry.m_listDanceSkill = t_msg.m_nPetSkillInfo.m_listDanceSkill;
				PetData.m_PetInfoCurrentCarry.m_listFightSkill = t_msg.m_nPetSkillInfo.m_listFightSkill;
			}
			string t_strTips = SystemTips.GetTipsContent( "Pet_Skill_Refresh" );
			TipsBoxControl.ShowOKTipsBox( t_strTips );
		}
	}

	#endregion

	#region 疯狂兑换逻辑
	/// <summary>
	/// The count is set first, then the stored list is cleared and refilled, so PetMallData holds
	/// only this page's entries, in message order.
	/// </summary>
	private void OnMsg_GetExchangeCurPagePets( GameMsgBase msg )
	{
		GameMsg_S2C_PetGetExchangeListRes t_msg = ( GameMsg_S2C_PetGetExchangeListRes )msg;
		// A cast of null yields null, so this guard only returns when msg itself is null.
		if( t_msg == null )
			return;

		PetMallData.SetPetCount( t_msg.m_nPetCount );
		PetMallData.ClearPetExchangeInfo();
		for( int i = 0; i < t_msg.m_listExchangeInfos.Count; i ++ ){
			PetMallData.AddPetExchangeInfo( t_msg.m_listExchangeInfos[i] );
		}
	}

	/// <summary>
	/// On failure, logs the error code as an ePetExchangeRes value and shows nothing to the player;
	/// only success shows the OK tip.
	/// </summary>
	private void OnMsg_ExchangeResult( GameMsgBase msg )
	{
		GameMsg_S2C_PetExchangeRes t_msg = ( GameMsg_S2C_PetExchangeRes )msg;
		if( t_msg == null )
			return;

		if( t_msg.m_nErrorCode != (int)ePetExchangeRes.ePetExchangeRes_Success ){
			Debug.LogWarning( "[Warnning] OnMsg_ExchangeResult Error " + (ePetExchangeRes)t_msg.m_nErrorCode );
			return;
		}

		TipsBoxControl.ShowOKTipsBox( SystemTips.GetTipsContent( "Pet_ExchangeSuc" ) );
	}
	#endregion

	#region 充值打点
	/// <summary>
	/// Builds a charge upload message from the info string and sends it. The phone OS byte is
	/// assigned after Parse, so it replaces anything Parse wrote to that field.
	/// </summary>
	void ChargeLog( string info )
	{
		GameMsg_UploadChargeInfo msg = new GameMsg_UploadChargeInfo();
		msg.m_UploadRechargeInfo.Parse( info );
		msg.m_UploadRechargeInfo.m_nPhoneOS = ( byte )GlobalFunc.GetPhoneOS();
		SendMsg( msg );
	}
	#endregion

	#region 宝宝图鉴

	/// <summary>
	/// Passes the role ID and type list to PetData, which stores and sorts them.
	/// </summary>
	void OnMsg_GetLibraryPetList( GameMsgBase msg )
	{
		GameMsg_S2C_GetPetLibraryTypeListRes t_msg = ( GameMsg_S2C_GetPetLibraryTypeListRes )msg;

		PetData.SetAndSortLibraryIDs( t_msg.m_nRoleID, t_msg.m_listPetType );
	}

	/// <summary>
	/// Hands the received pet list to PetData to add to the library list.
	/// </summary>
	void OnMsg_GetLibraryBaseInfo( GameMsgBase msg )
	{
		GameMsg_S2C_GetPetLibraryListRes t_msg = ( GameMsg_S2C_GetPetLibraryListRes )msg;

		PetData.AddPetInfoToLibraryList( t_msg.m_listPet );
	}

	#endregion

	#region 亲友卡体验

	void OnExperienceCardInfoRes(GameMsgBase msg)
	{
		// The "as" cast yields null for a mismatched type, and that null is passed on to
		// ExperienceData unchecked, as in the notify handler below.
		GameMsg_S2C_ExperienceCardInfoRes t_msg = msg as GameMsg_S2C_ExperienceCardInfoRes;
		ExperienceData.SerializeExperienceCardInfo( t_msg );
	}

	void OnUpdateExperienceCardInfo(GameMsgBase msg)
	{
		GameMsg_S2C_ExperienceCardInfoNotify t_msg = msg as GameMsg_S2C_ExperienceCardInfoNotify;
		ExperienceData.UpdateExperienceData( t_msg );
	}

	#endregion

	#region 个人和军团消息盒子逻辑

	/// <summary>
	/// Does nothing on any error code. Otherwise each entry is converted and added to the news or
	/// the social store according to its type byte; entries of any other type are skipped.
	/// </summary>
	void OnMsg_InfoCenterGetIDRes(GameMsgBase msg)
	{
		GameMsg_S2C_InfoCenterGetIDRes t_msg = (GameMsg_S2C_InfoCenterGetIDRes)msg;

		if (t_msg.m_nError != (int)EInfoCenterErr.EInfoCenter_OK)
		{
			return;
		}

		for (int i = 0; i<t_msg.m_listInfos.Count;i++ )
		{
			InfoCenterTranFull tempInfo = t_msg.m_listInfos[i];
			if (tempInfo.m_nType == (byte)MsgInfoType.News)
			{
				MsgBoxData.AddNewsInfo(MsgNewsInfo.CopyFromInfoCenterTranFull(tempInfo));
			}
			if (tempInfo.m_nType == (byte)MsgInfoType.Sns)
			{
				MsgBoxData.AddSnsInfo(MsgSnsInfo.CopyFromInfoCenterTranFull(tempInfo));
			}
		}


	}

	/// <summary>
	/// The entry's type byte picks the news or the social store, and the change type picks add,
	/// change or delete. Unknown entry types or change types leave both stores untouched.
	/// </summary>
	void OnMsg_InfoCenterChange(GameMsgBase msg)
	{
		GameMsg_S2C_InfoCenterChange t_msg = (GameMsg_S2C_InfoCenterChange)msg;

		if (t_msg.m_keyInfo.m_nType == (byte)MsgInfoType.News)
		{
			switch(t_msg.m_nMsgType)
			{
				case (byte)eChangeMsgType.ADD:
					MsgBoxData.AddNewsMsg(t_msg.m_keyInfo);
					break;
				case (byte)eChangeMsgType.CHANGE:
					MsgBoxData.ChangeNewsMsg(t_msg.m_keyInfo);
					break;
				case (byte)eChangeMsgType.DELETE:
					MsgBoxData.DeleteNewsMsg(t_msg.m_keyInfo);
					break;
			}
			return;
		}
		if (t_msg.m_keyInfo.m_nType == (byte)MsgInfoType.Sns)
		{
			switch(t_msg.m_nMsgType)
			{
				case (byte)eChangeMsgType.ADD:
					MsgBoxData.AddSnsMsg(t_msg.m_keyInfo);
					break;
				case (byte)eChangeMsgType.CHANGE:
					MsgBoxData.ChangeSnsMsg(t_msg.m_keyInfo);
					break;
				case (byte)eChangeMsgType.DELETE:
					MsgBoxData.DeleteSnsMsg(t_msg.m_keyInfo);
					break;
			}
			return;
		}
	}

	#endregion

	#region 军团表白会

	/// <summary>
	/// 配置表白会相关数据
	/// </summary>
	void OnSyncCeremonyConfig( GameMsgBase msg )
	{
		// Copies every ceremony cost and count setting into DanceGroupCeremonyData. The server's
		// praise duration is stored as the praise cooldown time.
		GameMsg_S2C_SyncCeremonyConfig t_msg = ( GameMsg_S2C_SyncCeremonyConfig )msg;
		DanceGroupCeremonyData.m_nFreeCeremonyCount = t_msg.m_nFreeCeremonyCount;
		DanceGroupCeremonyData.m_nCeremonyMoneyType = t_msg.m_nCeremonyMoneyType;
		DanceGroupCeremonyData.m_nCeremonyMoneyCount = t_msg.m_nCeremonyMoneyCount;
		DanceGroupCeremonyData.m_nFreePraiseCount = t_msg.m_nFreePraiseCount;
		DanceGroupCeremonyData.m_nPraiseMoneyType = t_msg.m_nPraiseMoneyType;
		DanceGroupCeremonyData.m_nPraiseMoneyCount = t_msg.m_nPraiseMoneyCount;
		DanceGroupCeremonyData.m_nPraiseCDTime = t_msg.m_nPraiseDuration;
	}

	/// <summary>
	/// 同步剩余的表白次数
	/// </summary>
	void OnSyncCeremonyApplyCount( GameMsgBase msg )
	{
		// Stored only when the player is in a dance group and its info is loaded; otherwise the
		// count is lost.
		GameMsg_S2C_SyncCermonyApplyTimes t_msg = ( GameMsg_S2C_SyncCermonyApplyTimes )msg;
		if( MyDanceGroupData.HasDanceGroup && MyDanceGroupData.m_MyGroupInfo != null )
		{
			MyDanceGroupData.m_MyGroupInfo.m_nCeremonyCount = t_msg.m_nCeremonyApplyCount;
		}
	}

	/// <summary>
	/// 同步表白会状态
	/// </summary>
	void OnSyncCeremonyState( GameMsgBase msg )
	{
		// Stores the state first, so ShowCeremonyNotice later reads current data. A notice is
		// queued only when the ceremony feature switch is on, the state is DCS_START and the
		// player has no ceremony room.
		GameMsg_S2C_SyncCeremonyState t_msg = ( GameMsg_S2C_SyncCeremonyState )msg;
		DanceGroupCeremonyData.SyncGroupCeremonyState( t_msg );
		if( SystemManager.SysMgr.GetFunctionState( FunctionSwitch.DanceGroupCeremony ) )
		{
			if( t_msg.m_nCeremonyState == (int)eDanceGroupCeremonyState.DCS_START && !DanceGroupCeremonyData.m_bHasRoom )
			{
				string t_strMsgTitle = SystemTips.GetTipsContent( "Ceremony_MsgBoxTitle" );
				TipInfo t_TipInfo = new TipInfo();
				t_TipInfo.tips = string.Empty;
				t_TipInfo.type = TipMsgType.CeremonyNotice;
				// The string must match the name of ShowCeremonyNotice on this gameObject;
				// renaming that method without updating the string breaks the notice.
				MsgBoxData.AddTipMsg( MsgBoxInfoType.Message, t_strMsgTitle, t_TipInfo, gameObject, "ShowCeremonyNotice" );
			}
		}
	}

	/// <summary>
	/// Reads the group's ceremony state when the notice is opened, which may differ from when it
	/// was queued. In DCS_START, a player already on the ceremony line is offered entry, and any
	/// other player is offered a line switch. DCS_OVER and DCS_BEGIN show plain OK tips, and any
	/// other state shows nothing.
	/// </summary>
	void ShowCeremonyNotice( object ob )
	{
		string t_strContent = string.Empty;
		string t_strOKText = SystemTips.GetTipsContent( "Ceremony_MsgBoxGo" );
		if( DanceGroupCeremonyData.m_nMyGroupCeremonyState == (int)eDanceGroupCeremonyState.DCS_START )
		{
			// Without a main player or its attributes, a DCS_START notice shows no box at all.
			if( NewPlayer.MainPlayer != null && NewPlayer.MainPlayer.RoleAttr != null )
			{
				if( NewPlayer.MainPlayer.RoleAttr.CurLineID == DanceGroupCeremonyData.m_nMyGroupCeremonyLineID )
				{
					t_strContent = SystemTips.GetTipsContent( "Ceremony_MsgBoxTipsCurLine" );
					TipsBoxControl.ShowYesNoTipsBox( t_strContent, t_strOKText, DoEnterCeremony, null ); 
				}
				else
				{
					// The group's ceremony line name is passed as the second tip argument, after
					// an empty first argument.
					t_strContent = SystemTips.GetTipsContent( "Ceremony_MsgBoxTipsOtherLine", new string[]{ string.Empty, DanceGroupCeremonyData.m_strMyGroupCeremonyLineName } );
					TipsBoxControl.ShowYesNoTipsBox( t_strContent, t_strOKText, DoSwitchLine, null );
				}
			}
		}
		else if( DanceGroupCeremonyData.m_nMyGroupCeremonyState == (int)eDanceGroupCeremonyState.DCS_OVER )
		{
			t_strContent = SystemTips.GetTipsContent( "Ceremony_MsgCeremonyFin" );
			TipsBoxControl.ShowOKTipsBox( t_strContent );
		}
		else if( DanceGroupCeremonyData.m_nMyGroupCeremonyState == (int)eDanceGroupCeremonyState.DCS_BEGIN )
		{
			t_strContent = SystemTips.GetTipsContent( "Ceremony_MsgCeremonyStart" );
			TipsBoxControl.ShowOKTipsBox( t_strContent );
		}
	}

	/// <summary>
	/// Runs four checks in order: regular room, amusement room, wedding room and existing ceremony
	/// room. Each failing check overwrites the message, so when several fail the last one is shown.
	/// The enter request is sent only when every check passes, and the wait indicator then waits
	/// for the enter response.
	/// </summary>
	void DoEnterCeremony()
	{
		bool t_bIsCan = true;
		string t_strRes = string.Empty;
		if( RoomData.RoomID != 0 )
		{
			t_bIsCan = false;
			t_strRes = SystemTips.GetTipsContent("Ceremony_EnterFakeRoom_InRoom");
		}
		
		if( AmusementData.m_RoomId != 0 )
		{
			t_bIsCan = false;
			t_strRes = SystemTips.GetTipsContent("Ceremony_EnterFakeRoom_InAmuse");
		}
		if( MyWeddingRoomData.m_WeddingRoomId != 0 )
		{
			t_bIsCan = false;
			t_strRes = SystemTips.GetTipsContent("Ceremony_EnterFakeRoom_InWedding");
		}
		if( DanceGroupCeremonyData.m_bHasRoom )
		{
			t_bIsCan = false;
			t_strRes = SystemTips.GetTipsContent("Ceremony_EnterFakeRoom_InCeremony");
		}
		if(t_bIsCan)
		{
			GameMsg_C2S_RequestEnterCeremony msg = new GameMsg_C2S_RequestEnterCeremony();
			SendMsg( msg );
			MsgWaitControl.StartWaiting( GameMsgType.MSG_S2C_EnterCeremonyRes );
		}
		else if( !string.IsNullOrEmpty(t_strRes) )
		{
			TipsBoxControl.ShowOKTipsBox(t_strRes);
		}

	}
	/// <summary>
	/// Uses the same four checks as DoEnterCeremony. When they pass, it requests the group's
	/// ceremony line and waits for either a switch-line response or a role-creation success.
	/// </summary>
	void DoSwitchLine()
	{
		bool t_bIsCan = true;
		string t_strRes = string.Empty;
		if( RoomData.RoomID != 0 )
		{
			t_bIsCan = false;
			t_strRes = SystemTips.GetTipsContent("Ceremony_EnterFakeRoom_InRoom");
		}
		
		if( AmusementData.m_RoomId != 0 )
		{
			t_bIsCan = false;
			t_strRes = SystemTips.GetTipsContent("Ceremony_EnterFakeRoom_InAmuse");
		}
		
		if( MyWeddingRoomData.m_WeddingRoomId != 0 )
		{
			t_bIsCan = false;
			t_strRes = SystemTips.GetTipsContent("Ceremony_EnterFakeRoom_InWedding");
		}
		if( DanceGroupCeremonyData.m_bHasRoom )
		{
			t_bIsCan = false;
			t_strRes = SystemTips.GetTipsContent("Ceremony_EnterFakeRoom_InCeremony");
		}

		if(t_bIsCan)
		{
			GameMsg_C2S_SwitchLine msg_2C = new GameMsg_C2S_SwitchLine();
			msg_2C.m_LineId = DanceGroupCeremonyData.m_nMyGroupCeremonyLineID;
			SendMsg( msg_2C );
			MsgWaitControl.StartWaiting( new GameMsgType[]{ GameMsgType.MSG_S2C_SwitchLineRes, GameMsgType.MSG_S2C_CreateRoleSuc } );
		}
		else if( !string.IsNullOrEmpty(t_strRes) )
		{
			TipsBoxControl.ShowOKTipsBox(t_strRes );
		}
	}
	/// <summary>
	/// On OK, stores the room data before starting the outdoor switch, which reads it when creating
	/// players. The tip key is built from the numeric error; for example, error 3 looks up
	/// "Ceremony_EnterRes_3".
	/// </summary>
	void OnEnterCeremonyRes( GameMsgBase msg )
	{
		GameMsg_S2C_EnterCeremonyRes t_msg = ( GameMsg_S2C_EnterCeremonyRes )msg;
		if( t_msg.m_nErrorType == (int)CeremonyErrorTypr.ECeremonyErrType_OK )
		{
			DanceGroupCeremonyData.SerializeCeremonyRoom( t_msg.m_CeremonyRoomInfo );

			MainGame.maingame.StartCoroutine( SwitchToCeremonyOutRoom( false ) );
		}
		else
		{
			string t_strRes = SystemTips.GetTipsContent( "Ceremony_EnterRes_" + t_msg.m_nErrorType.ToString() );
			TipsBoxControl.ShowOKTipsBox( t_strRes );
		}
	}

	/// <summary>
	/// Only an OK result leaves the room; the quit type and kicker ID go to DanceGroupCeremonyData
	/// to decide how.
	/// </summary>
	void OnQuitCeremonyRes( GameMsgBase msg )
	{
		GameMsg_S2C_QuitCeremonyRes t_msg = ( GameMsg_S2C_QuitCeremonyRes )msg;
		if( t_msg.m_nErrorType ==( int)CeremonyErrorTypr.ECeremonyErrType_OK )
		{
			MainGame.maingame.StartCoroutine( DanceGroupCeremonyData.QuitCeremonyRoom( t_msg.m_nQuitType, t_msg.m_nKickerID ) );
		}
	}

	/// <summary>
	/// Stores the fresh room data first, because RefreshCeremonyOutRoom rebuilds the players from
	/// it.
	/// </summary>
	void OnRefreshCeremonyRes( GameMsgBase msg )
	{
		GameMsg_S2C_RefreshCeremonyRes t_msg = ( GameMsg_S2C_RefreshCeremonyRes )msg;
		if( t_msg.m_nErrorType == (int)CeremonyErrorTypr.ECeremonyErrType_OK )
		{
			DanceGroupCeremonyData.SerializeCeremonyRoom( t_msg.m_CeremonyRoomInfo );
			MainGame.maingame.StartCoroutine( RefreshCeremonyOutRoom() );
		}
	}

	void OtherPlayerEnterCeremony( GameMsgBase msg )
	{
		GameMsg_S2C_OtherPlayerEnterCeremony t_msg = ( GameMsg_S2C_OtherPlayerEnterCeremony )msg;
		// Player creation runs as a coroutine on MainGame.maingame, so it can span several frames.
		MainGame.maingame.StartCoroutine( DanceGroupCeremonyData.EnterCeremonyPlayer( t_msg.m_PlayerInfo ) );
	}

	void OtherPlayerQuitCeremony( GameMsgBase msg )
	{
		GameMsg_S2C_OtherPlayerQuitCeremony t_msg = ( GameMsg_S2C_OtherPlayerQuitCeremony )msg;
		DanceGroupCeremonyData.QuitCeremonyPlayer( t_msg.m_nPlayerID );
	}

	/// <summary>
	/// Passes role ID, rookie flag and player info to a coroutine that updates that rookie.
	/// </summary>
	void OnSyncCeremonyRookie( GameMsgBase msg )
	{
		GameMsg_S2C_SyncCeremonyRookie t_msg = ( GameMsg_S2C_SyncCeremonyRookie )msg;
		MainGame.maingame.StartCoroutine( DanceGroupCeremonyData.SyncRookie( t_msg.m_nRoleId, t_msg.m_bIsRookie,t_msg.m_PlayerInfo ) );
	}


	/// <summary>
	/// Failures are ignored here; a start failure arrives through OnStartCeremonyFail. On OK, the
	/// rookie praise list is stored before the indoor switch begins.
	/// </summary>
	void OnStartCeremonyRes( GameMsgBase msg )
	{
		GameMsg_S2C_StartCeremonyRes t_msg = ( GameMsg_S2C_StartCeremonyRes )msg;
		if( t_msg.m_nErrorType == (int)CeremonyErrorTypr.ECeremonyErrType_OK )
		{
			DanceGroupCeremonyData.m_ListRookiePraiseInfos = t_msg.m_ListRookieInfos;
			MainGame.maingame.StartCoroutine( SwitchToCeremonyInRoom() );
		}
	}

	/// <summary>
	/// The tip key is built from the error number, like "Ceremony_StartRes_2" for error 2. Pressing
	/// OK runs DoQuitCeremony, so dismissing the tip takes the player out of the room.
	/// </summary>
	void OnStartCeremonyFail( GameMsgBase msg )
	{
		GameMsg_S2C_StartCeremonyFail t_msg = ( GameMsg_S2C_StartCeremonyFail )msg;
		string t_strMsg = SystemTips.GetTipsContent( "Ceremony_StartRes_" + t_msg.m_nErrorType.ToString() );
		TipsBoxControl.ShowOKTipsBox( t_strMsg, DoQuitCeremony );
	}

	void DoQuitCeremony()
	{
		MainGame.maingame.StartCoroutine( DanceGroupCeremonyData.QuitCeremonyRoom( 0, 0 ) );//退出自己
	}


	/// <summary>
	/// 收到刷新的协议后，刷新表白会室外场景玩家显示
	/// </summary>
	public static IEnumerator RefreshCeremonyOutRoom()
	{
		// The nested enumerator is stepped by hand and each step waits exactly one frame; any
		// yield instruction it returns is not honoured.
		IEnumerator itor = DanceGroupCeremonyData.CreateAllCeremonyPlayer();
		while( itor.MoveNext() )
		{
			yield return  null;
		}
		// The outdoor scene component is not added here, so players are placed only if the current
		// scene already has a CeremonyOutScene.
		CeremonyOutScene t_curScene = null;
		if( CSceneBehaviour.Current != null )
		{
			t_curScene = CSceneBehaviour.Current.gameObject.GetComponent<CeremonyOutScene>();
			if( t_curScene != null )
			{
				t_curScene.PlayerEnterScene( true, true );
			}
		}
	}


	/// <summary>
	/// 获得切换到表白会室外场景的协议后，切换到表白会室外场景
	/// </summary>
	public static IEnumerator SwitchToCeremonyOutRoom( bool isFakeRoom )
	{
		// Flags are set before any waiting. m_bHasRoom makes DoEnterCeremony and
		// OnSyncCeremonyState treat the player as already in a ceremony. m_bIsCreatingRoom holds
		// SwitchToCeremonyInRoom back until this coroutine clears it below.
		DanceGroupCeremonyData.IsFakeRoom = isFakeRoom;
		DanceGroupCeremonyData.m_bIsCreatingRoom = true;
		DanceGroupCeremonyData.m_bHasRoom = true;
		IEnumerator itor = SwitchingControl.ShowSwitching();
		while( itor.MoveNext() )
		{
			yield return null;
		}

		// All UI and the other scenes' animation sets are released before the outdoor ceremony
		// animations load.
		UIMgr.DestoryAllUI();
		AnimationLoader.ClearGuideSceneAnimation();
		AnimationLoader.ClearRoomSceneAnimation();
		AnimationLoader.ClearStageSceneAnimation();
		AnimationLoader.ClearStudioSceneAnimation();
		AnimationLoader.ClearWeddingOutSceneAnimation();
		itor = AnimationLoader.LoadCeremonyOutSceneAnimation();
		while( itor.MoveNext() )
		{
			yield return null;
		}

		itor = SceneLoader.LoadStageScene( "Stage_ceremony_outdoor" );
		while( itor.MoveNext() )
		{
			yield return null;
		}

		// If no scene is current after loading, no component is added; players are still created
		// but PlayerEnterScene is skipped.
		CeremonyOutScene t_curScene = null;
		if( CSceneBehaviour.Current != null )
		{
			t_curScene = CSceneBehaviour.Current.gameObject.AddComponent<CeremonyOutScene>();
		}

		itor = DanceGroupCeremonyData.CreateAllCeremonyPlayer();
		while( itor.MoveNext() )
		{
			yield return null;
		}
		if( t_curScene != null )
		{
			t_curScene.PlayerEnterScene( true, false );
		}

		// The room UI is shown only if the ceremony has not started yet; once it has,
		// SwitchToCeremonyInRoom shows the ceremony UI instead.
		if( !DanceGroupCeremonyData.m_bIsStartCeremony )
		{
			itor = UIMgr.ShowUIAsync( UIFlag.UI_DanceGroupCeremonyRoom, null );
			while( itor.MoveNext() )
			{
				yield return null;
			}
		}
		// Clearing the flag here lets a pending SwitchToCeremonyInRoom continue past its wait
		// loop.
		DanceGroupCeremonyData.m_bIsCreatingRoom = false;
		SwitchingControl.HideSwitching();
	}



	/// <summary>
	/// Music is stopped, the ceremony is started and chat bubbles are hidden at once. The scene
	/// change itself waits, checking each frame, until any outdoor player creation has finished.
	/// </summary>
	public static IEnumerator SwitchToCeremonyInRoom()
	{
		MediaPlayerControl.StopMusic();
		DanceGroupCeremonyData.StartCeremony();
		DanceGroupCeremonyData.HidePlayerChatBubble();
		while( DanceGroupCeremonyData.m_bIsCreatingRoom )//如果正在创建玩家，等待创建玩家完成，随后再切场
		{
			yield return null;
		}
		IEnumerator itor = SwitchingControl.ShowSwitching();
		while( itor.MoveNext() )
		{
			yield return null;
		}
		// Unlike the outdoor switch, this also clears the outdoor ceremony animations, because the
		// player is leaving that scene.
		UIMgr.DestoryAllUI();
		AnimationLoader.ClearGuideSceneAnimation();
		AnimationLoader.ClearRoomSceneAnimation();
		AnimationLoader.ClearStageSceneAnimation();
		AnimationLoader.ClearStudioSceneAnimation();
		AnimationLoader.ClearWeddingOutSceneAnimation();
		AnimationLoader.ClearCeremonyOutSceneAnimation();
		itor = SceneLoader.LoadStageScene( "Stage_ceremony_Indoor" );
		while( itor.MoveNext() )
		{
			yield return null;
		}
		if( CSceneBehaviour.Current != null )
		{
			// Player entry here is a coroutine and runs to completion before the ceremony UI is
			// shown.
			CeremonyInScene tempScene = CSceneBehaviour.Current.gameObject.AddComponent<CeremonyInScene>();
			if( tempScene != null )
			{
				itor = tempScene.PlayerEnterScene();
				while( itor.MoveNext() )
				{
					yield return null;
				}
			}
		}
		itor = UIMgr.ShowUIAsync( UIFlag.UI_DanceGroupCeremony, null );
		while( itor.MoveNext() )
		{
			yield return null;
		}
		// FinishCeremony runs only after the indoor scene and UI are ready, just before the
		// switching screen is hidden.
		DanceGroupCeremonyData.FinishCeremony();

		SwitchingControl.HideSwitching();
	}


	#endregion

	/// <summary>
	/// Opens the cloth effect success window in LevelUp mode with the item type and effect ID. The
	/// "as" cast skips any message of another type.
	/// </summary>
	void OnClothEffectLevelUpResult( GameMsgBase msg )
	{
		GameMsg_S2C_LevelUpEffectResult t_msg = msg as GameMsg_S2C_LevelUpEffectResult;
		if( t_msg != null )
		{
			ClothEffectSucWndParm parm = new ClothEffectSucWndParm();
			parm.m_SucType = ClothEffectSucType.LevelUp;
			parm.m_ItemType = t_msg.m_ItemType;
			parm.m_EffectId = t_msg.m_EffectId;
			UIMgr.ShowUISync( UIFlag.UI_ClothEffectSuc, parm );
		}
	}

#region 勋章

	/// <summary>
	/// Each medal entry is added in message order.
	/// </summary>
	void OnMsg_GetMedalInfo( GameMsgBase msg )
	{
		GameMsg_S2C_GetMedalInfo t_msg = ( GameMsg_S2C_GetMedalInfo )msg;

		for( int i = 0; i < t_msg.m_listInfos.Count; i++ )
		{
			MedalData.AddMedalInfo( t_msg.m_listInfos[i] );
		}
	}

	void OnMsg_GetMedalCondition( GameMsgBase msg )
	{
		GameMSg_S2C_GetMedalConditionInfo t_msg = ( GameMSg_S2C_GetMedalConditionInfo )msg;

		MedalData.AddMedalConditionInfos( t_msg.m_listConditionInfo );
	}

	void OnMsg_GetMedalLibrary( GameMsgBase msg )
	{
		GameMsg_S2C_MedalHandBook t_msg = ( GameMsg_S2C_MedalHandBook )msg;

		MedalData.AddMedalLibraryKeys( t_msg.m_listKeys );
	}

	void OnMsg_GetMedalExchangeList( GameMsgBase msg )
	{
		GameMsg_S2C_MedalExchangeInfo t_msg = ( GameMsg_S2C_MedalExchangeInfo )msg;

		MedalData.AddMedalExchangeList( t_msg.m_listExchangeInfos );
	}

	/// <summary>
	/// Replaces the shown-medal list with the server's ID list.
	/// </summary>
	void OnMsg_GetMedalShowList( GameMsgBase msg )
	{
		GameMSg_S2C_SetMedalShow t_msg = ( GameMSg_S2C_SetMedalShow )msg;

		MedalData.ListMedalOnShow = t_msg.m_listIDs;
	}

	/// <summary>
	/// Does nothing unless the exchange succeeded; on success, resets the equip position for that
	/// medal type and ID.
	/// </summary>
	void OnMsg_ReturnMedalExchange( GameMsgBase msg )
	{
		GameMsg_S2C_Medal_Exchange t_msg = ( GameMsg_S2C_Medal_Exchange )msg;

		if( t_msg.m_nErrorCode != (int)eMedalExchangeRes.eMedalExchangeSuccess )
		{
			return;
		}

		MedalData.ResetEquipPos( t_msg.m_nMedalType, t_msg.m_nMedalID );
	}

	/// <summary>
	/// First resets the equip position for every key. Then, if a main player exists, stores each
	/// key's icon under its medal type, so types absent from the message keep their old icon.
	/// Finally rebuilds the title's medal icons if a title exists.
	/// </summary>
	void OnMsg_GetMedalEquipList( GameMsgBase msg )
	{
		GameMsg_S2C_Medal_ActivityInfo t_msg = ( GameMsg_S2C_Medal_ActivityInfo )msg;
		for( int i = 0; i < t_msg.m_listKeys.Count; i++ )
		{
			MedalData.ResetEquipPos( t_msg.m_listKeys[i].m_nType, t_msg.m_listKeys[i].m_nMedalId );
		}
		if( NewPlayer.MainPlayer != null )
		{
			for( int i = 0 ; i < t_msg.m_listKeys.Count; i++ )
			{
				NewPlayer.MainPlayer.RoleAttr.DicMedalIcon[t_msg.m_listKeys[i].m_nType] = t_msg.m_listKeys[i].m_strIcon;
			}
			if( NewPlayer.MainPlayer.RoleTitle != null )
			{
				NewPlayer.MainPlayer.RoleTitle.StartCreateMedalIcon( NewPlayer.MainPlayer.RoleAttr.DicMedalIcon );
			}
		}
	}

	/// <summary>
	/// Only a successful reward claim changes data: the equip position is reset and the medal is
	/// marked as obtained.
	/// </summary>
	void OnMsg_ReturnMedalGet( GameMsgBase msg )
	{
		GameMsg_S2C_Medal_GetConditionReward t_msg = ( GameMsg_S2C_Medal_GetConditionReward )msg;

		if( t_msg.m_nErrorCode != (int)eMedalGetConditionReward.eMedalGetConditionRewardSuccess )
		{
			return;
		}
		MedalData.ResetEquipPos( t_msg.m_nMedalType, t_msg.m_nMedalID );
		MedalData.SetMedalHasGet( t_msg.m_nMedalID );
	}
#endregion
}

/*
 * Runs one taigu match on the client. OnMatchPrepare records whether this client dances and builds
 * the match timeline from the stage info: countdowns, round bars, balls, hidden-UI spans and
 * show-time spans. Handlers registered in OnAwake apply server marks for each dancer to RoomData
 * and the mark board, move the lead, and drive combo effects and, for synced round marks, rank and
 * pet reactions. HandleBeatMark and HandleRoundMark do the same for the local player and report to
 * the server. mMatchOpen, set by OnMatchBegin, gates the end: OnMatchEnd closes it and, for a
 * dancer, asks the server to end the room, and OnRoomEnd plays end actions and shows results only
 * once it is closed.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using PrideLor.Client.Network;
using PrideLor.Client.Network.Room;
using PrideLor.Client.Network.Pet;
using PrideLor.Client.Common;

/// <summary>
/// The taigu (drum) mode: red balls are hit on the left drum, blue on the right, mixed on both, as
/// they reach the check point. Laid out, scored and reported as the rainbow mode is.
/// </summary>
public class CTaiguMatch : CMatchBase
{
	[SerializeField]
	private CHeartBeatTGAni m_Animation;
	private CTaiguStageInfo mStageInfo = new CTaiguStageInfo();
	/// <summary>
	/// True when this client dances; set in OnMatchPrepare before the timeline is built, it decides
	/// whether balls are laid out, operator cameras shown and the room end requested.
	/// </summary>
	private bool mIsDancer = false;
	/// <summary>
	/// Set by OnMatchBegin; cleared once by OnMatchEnd, or by OnRoomEnd for an audience member.
	/// Settlement and results run only while it is false.
	/// </summary>
	private bool mMatchOpen = false;
	private CMatchLeadDance mLeadDance = new CMatchLeadDance();
	
	[SerializeField]
	private CMatchMarkBoard m_MarkBoard;
	
	[SerializeField]
	private Camera m_OperatorCam;
	
	[SerializeField]
	private Camera m_EffectCam;
	
	[SerializeField]
	private Transform m_BeginPos;
	
	[SerializeField]
	private Transform m_CheckPos;
	
	[SerializeField]
	private Transform m_CheckEdgeRight;
	
	/// <summary>
	/// True between OnShowTimeBegin and OnShowTimeEnd; no rank action is sent to dancers then.
	/// </summary>
	private bool m_bIsShowTime = false;
	/// <summary>
	/// Set one round before show time begins, so rank actions already stop then; both flags are
	/// cleared together when show time ends.
	/// </summary>
	private bool m_bStopMissForShowTime = false;

	[SerializeField]
	private GameObject m_btnQuitRoom;
	
	// ---------------------------------------
	
	private ContinuousBeatBonus m_OldBeatBonus = ContinuousBeatBonus.None;
	
	private int m_nPlayernCount;
	
	private int m_nAudienceCount;
	
	/// <summary>
	/// Seconds ShowResult waits before opening the score UI; set through SetShowResultDelayTime.
	/// </summary>
	private float mShowResultDelayTime;
	
	/// <summary>
	/// Pet mood and emotion follow the ranking only on rounds divisible by this: with 4, rounds 4,
	/// 8, 12 and so on.
	/// </summary>
	private int m_nIntervalRound = 4;
	
	public override CMatchStageInfo StageInfo { get { return mStageInfo; } }
	
	public bool IsDancer { get { return mIsDancer; } }
	
	public bool MatchOpen { get { return mMatchOpen; } }
	
	// ---------------------------------------
	
	public override void OnAwake()
	{
		base.OnAwake();
		
		RegistTaiguMsg();
	}
	
	private void RegistTaiguMsg()
	{
		NetObserver.AddNetMsgProcessor((int)NetProtocalCode.C2CGameMsg_S2C_SyncRoundMark, new NetMsgProcessor(OnSyncRoundMark));
		NetObserver.AddNetMsgProcessor((int)NetProtocalCode.C2CGameMsg_S2C_RoomEnd, new NetMsgProcessor(OnRoomEnd));
		NetObserver.AddNetMsgProcessor((int)NetProtocalCode.C2CGameMsg_S2C_SyncEffectState, new NetMsgProcessor(OnEffectState));
		// The lantern end goes to the room end handler, so the same settlement runs for both.
		NetObserver.AddNetMsgProcessor((int)NetProtocalCode.CTtGameMsg_S2C_LanthernEnd, new NetMsgProcessor(OnRoomEnd));
		NetObserver.AddNetMsgProcessor((int)NetProtocalCode.CTtGameMsg_S2C_SyncPetDanceEmotion, new NetMsgProcessor(OnSyncPetEmotion));
	}
	
	private void OnSyncPetEmotion(GameMsgBase msgbase)
	{
		GameMsg_S2C_SyncPetDanceEmotion msg = (GameMsg_S2C_SyncPetDanceEmotion)msgbase;
		// Only dancers in the room get the emotion, and only when their pet is in its stage style.
		RoomPlayer player = RoomData.GetPlayerInfoByID(RoleRoomType.Dancer, msg.m_nRoleID);
		if (player != null)
		{
			Pet pet = PetData.GetPlayerEquipedPet(msg.m_nRoleID);
			if (pet != null && pet.CurrentStyle == PlayerStyleType.Stage)
			{
				PetStageStyle petStage = pet.GetComponent<PetStageStyle>();
				if (petStage != null)
				{
					petStage.SetPetEmotion((PetDanceEmotion)msg.m_nPetEmotionType, false, false);
				}
			}
		}
	}
	
	private void OnSyncRoundMark(GameMsgBase msg)
	{
		GameMsg_S2C_SyncRoundMark markMsg = msg as GameMsg_S2C_SyncRoundMark;
		// The server's mark for that dancer and round is stored before the board refreshes, so
		// IsTopMark and IsLastMark read the new mark.
		RoomData.ChangeMark(RoleRoomType.Dancer, markMsg.m_nDancerPos, markMsg.m_nRound, markMsg.m_nMark);
		m_MarkBoard.RefreshMark(markMsg.m_nDancerPos);
		
		bool topMark = m_MarkBoard.IsTopMark(markMsg.m_nDancerPos);
		bool lastMark = m_MarkBoard.IsLastMark(markMsg.m_nDancerPos);
		
		if(topMark)
		{
			mLeadDance.UpdateLead(markMsg.m_nDancerPos);
		}
		
		
		NewPlayer role = RoomData.GetRoomPlayerByPos(markMsg.m_nDancerPos);
		if(role != null)
		{
			ContinuousBeatBonus comboBonus = CalcComboBonus(markMsg.m_nSpecial);
			// Rank actions are held back during show time and the round before it; the combo
			// effect below still plays.
			if (!m_bIsShowTime && !m_bStopMissForShowTime)
			{
				role.gameObject.SendMessage("OnRankAction", (BeatResultRank)markMsg.m_nRank, SendMessageOptions.DontRequireReceiver);
			}
			role.gameObject.SendMessage("OnBonusEffect", comboBonus, SendMessageOptions.DontRequireReceiver);

			if(role.RoleAttr != null)
			{
				Pet pet = PetData.GetPlayerEquipedPet(role.RoleAttr.RoleID);
				if(pet != null && pet.CurrentStyle == PlayerStyleType.Stage)
				{
					PetStageStyle petStage = pet.GetComponent<PetStageStyle>();
					if (petStage != null)
					{
						if (markMsg.m_nRound % m_nIntervalRound == 0)
						{
							if (topMark)
							{
								petStage.SetPetMood(PetDanceMood.Happy);
								petStage.SetPetEmotion(PetDanceEmotion.Celebrate, false, false);
							}
							else if (lastMark)
							{
								petStage.SetPetMood(PetDanceMood.Upset);
								petStage.SetPetEmotion(PetDanceEmotion.Cry, false, false);
							}
							else
							{
								petStage.SetPetEmotion(PetDanceEmotion.Upset, false, false);
							}
						}

						// Key rank value 1 adds an Upset emotion on any round, with the third
						// argument true, unlike the ranking reaction above.
						if (markMsg.m_nRank == 1)
						{
							petStage.SetPetEmotion(PetDanceEmotion.Upset, false, true);
						}
					}
				}
			}
		}
	}
	
	private void OnRoomEnd(GameMsgBase msg)
	{
		// An audience member whose match is still open closes it here; a dancer closes it only in
		// OnMatchEnd, so a room end reaching a dancer whose match is still open runs no
		// settlement.
		if (!mIsDancer && mMatchOpen)
		{
			mMatchOpen = false;
			ClearMusic();
		}
		if(RoomData.HasQuit)
		{
			BackToLobby();
		}
		else if(!mMatchOpen)
		{
			for(int i = 0; i < 4; ++i)
			{
				NewPlayer player = RoomData.GetRoomPlayerByPos(i);
				if(player != null)
				{
					bool isWinner = false;
					RoomPlayer playerInfo = RoomData.GetPlayerInfoByPos(RoleRoomType.Dancer, i);
					RoomDanceMode danceMode = RoomData.DanceMode;
					// Winner by mode: in single mode the dancer placed first, otherwise a member
					// of the winning team.
					if(danceMode == RoomDanceMode.SINGLE)
					{
						if(playerInfo != null && playerInfo.MarkInfo.Place == 1)
							isWinner = true;
					}
					else
					{
						if(playerInfo != null)
							isWinner = RoomData.IsWinnerTeam(playerInfo);
					}
					// These two checks read LanternData and override the mode result whenever they
					// match: non-boss players win when m_IsSuc is true, the boss when it is false.
					if(playerInfo != null && playerInfo.IsBoss == false && LanternData.m_IsSuc == true)
					{
						isWinner = true;
					}
					if(playerInfo != null && playerInfo.IsBoss == true && LanternData.m_IsSuc == false)
					{
						isWinner = true;
					}
					ShowSettleDown(false);
					// RequireReceiver makes Unity log an error when the dancer object has no
					// OnEndAction receiver.
					player.gameObject.SendMessage("OnEndAction", isWinner, SendMessageOptions.RequireReceiver);
					
					Pet pet = PetData.GetPlayerEquipedPet(player.RoleAttr.RoleID);
					if(pet != null && pet.CurrentStyle == PlayerStyleType.Stage)
					{
						PetStageStyle petStage = pet.GetComponent<PetStageStyle>();
						if (petStage != null)
						{
							if (isWinner)
							{
								petStage.SetPetMood(PetDanceMood.Happy);
							}
							else
							{
								petStage.SetPetMood(PetDanceMood.Upset);
							}
						}
					}

					if(player.IsMainRole)
					{
						AudioClip cheerClip = isWinner ? WinClip : LoseClip;
						player.gameObject.SendMessage("OnEndCheer", cheerClip, SendMessageOptions.DontRequireReceiver);
					}
				}
			}
			// Lantern rooms open their own score UI; other rooms show the common score UI after
			// the result delay.
			if(RoomData.RoomType == CreateRoomType.Lantern)
			{
				UIMgr.ShowUISync(UIFlag.UI_LanternStageScore, null, UIFlag.UI_TaiGu);
			}
			else
			{
				MainGame.maingame.StartCoroutine(ShowResult());
			}
		}
	}
	
	/// <summary>
	/// Collects placed dancers (Place above 0) at once, then waits mShowResultDelayTime seconds
	/// before passing them to the score UI; it runs as a coroutine on MainGame.maingame.
	/// </summary>
	private IEnumerator ShowResult()
	{
		List<RoomPlayer> players = new List<RoomPlayer>();
		for (int i = 0; i < 4; ++i)
		{
			RoomPlayer playerInfo = RoomData.GetPlayerInfoByPos(RoleRoomType.Dancer, i);
			if (playerInfo != null && playerInfo.MarkInfo.Place > 0)
			{
				players.Add(playerInfo);
			}
		}
		
		yield return new WaitForSeconds(mShowResultDelayTime);
		
		UIMgr.ShowUISync(UIFlag.UI_Score, players, UIFlag.UI_TaiGu);
	}
	
	/// <summary>
	/// Same mark, board and lead update as OnSyncRoundMark, but only the combo effect follows: no
	/// rank action and no pet reaction.
	/// </summary>
	private void OnEffectState(GameMsgBase msg)
	{
		GameMsg_S2C_SyncEffectState stateMsg = (GameMsg_S2C_SyncEffectState)(msg);
		RoomData.ChangeMark(RoleRoomType.Dancer, stateMsg.m_nDancerPos, stateMsg.m_nRound, stateMsg.m_nMark);
		m_MarkBoard.RefreshMark(stateMsg.m_nDancerPos);
		if(m_MarkBoard.IsTopMark(stateMsg.m_nDancerPos))
		{
			mLeadDance.UpdateLead(stateMsg.m_nDancerPos);
		}
		
		NewPlayer role = RoomData.GetRoomPlayerByPos(stateMsg.m_nDancerPos);
		if(role != null)
		{
			ContinuousBeatBonus comboBonus = CalcComboBonus(stateMsg.m_nSpecial);
			role.gameObject.SendMessage("OnBonusEffect", comboBonus, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public override void OnUpdate()
	{
		// The drum animation and the lead dance advance only once the match has started; the base
		// update runs every frame.
		if(IsStart)
		{
			m_Animation.OnUpdate();
			mLeadDance.OnUpdate(DeltaTime);
		}
		
		base.OnUpdate();
	}
	
	public override void SetShowResultDelayTime(float delayTime)
	{
		mShowResultDelayTime = delayTime;
	}
	
	private void SetMatchEvent()
	{
		// Stage times are in seconds: with BPM 120 and 4 beats, mBPM is 500 ms, BeatTime 0.5 s and
		// RoundTime 2 s.
		float roundTime = mStageInfo.RoundTime;
		float offset = mStageInfo.mOffset;

		
		// Ready and a time adjustment come one round before the first round, Go 0.3 s before it:
		// offset 10 and roundTime 2 give Ready at 8 and Go at 9.7.
		AddCountDown(offset - roundTime, MatchCountDown.Ready);
		AddAdjustTime(offset - roundTime);
		AddCountDown(offset - 0.3f, MatchCountDown.Go);
		float countDownTime = 4 * roundTime;
		// Dancers prepare four rounds early when the song leaves room for it, else one round
		// early: with roundTime 2, offset 10 gives 2 and offset 6 gives 4.
		if (offset >= countDownTime)
		{
			AddPrepareDance(offset - countDownTime);
		}
		else
		{
			AddPrepareDance(offset - roundTime);
		}
		AddStartDance(mStageInfo.mDanceTime);
		AddMatchEnd(mStageInfo.mMatchTime);
		OnQueueState(mStageInfo.mDanceTime, RoomData.PlaySongBPM / PlayerStageStyle.DefaultBpm);
		
		//add roundBar
		if(mIsDancer)
		{
			// Balls travel from m_BeginPos to m_CheckPos in roundTime / mKSpeed seconds: a length
			// of 8 with roundTime 2 and mKSpeed 2 takes 1 s, a speed of 8 a second.
			float length = Mathf.Abs(m_CheckPos.position.x - m_BeginPos.position.x);
			float times = roundTime / mStageInfo.mKSpeed;
			float speed = length / times;
			m_Animation.BallSpeed = speed;
			
			//add bar init
			float initTime = offset - times;
			// initTime is when the first round's bar is sent, so that it reaches the check point
			// at the offset. Earlier bars go one round apart while above roundTime: initTime 9 and
			// roundTime 2 add bars at 7, 5 and 3.
			for(float t = initTime - roundTime; t > roundTime; t -= roundTime)
			{
				AddRoundBar(t);
			}


			// cutTime places the time adjustment, and offOffset the margins of the hidden UI,
			// around a long empty stretch.
			float cutTime = 0.5f;
			float offOffset = 0.1f;
			int emptyRound = 0;


			//add round
			int roundIndex = 0;
			foreach(TaiguRoundInfo rri in mStageInfo.RoundInfoList)
			{
				++roundIndex;
				// An all-empty round adds no bar or balls; it only moves the clock one round on
				// and counts toward the empty stretch.
				if(rri.m_bAllEmpty == true)
				{
					initTime += roundTime;
					emptyRound++;

					continue;
				}
				else
				{
					//real hide UI

					if(emptyRound >= SystemSetting.AdjustRound)
					{
						// Once the stretch reaches SystemSetting.AdjustRound rounds, the UI is
						// hidden over the rounds beyond that count, 0.1 s inside each end, and
						// time is adjusted 0.5 s before this bar. Three rounds beyond it with
						// roundTime 2 hide from the bar minus 5.9 s to the bar minus 0.1 s.
						int realEmptyRound = emptyRound - SystemSetting.AdjustRound;
						float tempInitTime = initTime - (realEmptyRound * roundTime);//hide begin
						AddHideUIBegin(tempInitTime + offOffset);
						AddHideUIEnd(initTime - offOffset);
						AddAdjustTime(initTime - cutTime);
					}

					emptyRound = 0;


					AddRoundBar(initTime);
					
					if(rri != null && rri.BallList.Count > 0)
					{
						// Counts the real balls, those between Empty and Max, so the last of them
						// becomes the round's key ball.
						int specialSize = 0;
						foreach (TaiguBallType rb in rri.BallList)
						{
							if ((rb > TaiguBallType.Empty) && (rb < TaiguBallType.Max))
							{
								specialSize++;
							}
						}

						int i = 0;
						// The round is split evenly over its list, empties included, and each
						// entry moves the clock one slot: 4 entries in a 2 s round are 0.5 s
						// apart, and the whole list moves it one round.
						float interval = roundTime / rri.BallList.Count;
						foreach(TaiguBallType balltype in rri.BallList)
						{
							if(balltype > TaiguBallType.Empty && balltype < TaiguBallType.Max)
							{
								++i;
								bool isKey = i == specialSize ? true : false;
								AddRoundBall(initTime, balltype, isKey, roundIndex);
							}
							
							initTime += interval;
						}
					}
				}
			}
			
			//判定线在开始计时之后 需加判定线跑完整个轨迹的时间
			float roundOverTime = initTime+times+0.5f;
			// initTime now stands one round past the last bar, trailing empty rounds included; the
			// travel time and 0.5 s more let the last balls pass before the round-over event.
			AddRoundOver(roundOverTime);
		}

		foreach (CTaiguShowTime showTime in mStageInfo.ShowTimeList)
		{
			// Show times are queued for dancers and audience alike. Round n starts at offset +
			// (n-1) * roundTime; misses stop one round before the show, never before the offset.
			// BeginTime 5, EndTime 8, offset 10 and roundTime 2 give 16, 18 and 24.
			int floatTime = showTime.BeginTime - 2;
			if (floatTime < 0)
			{
				floatTime = 0;
			}
			AddStopMissForShowTime(offset + roundTime * floatTime);
			AddShowTimeBegin(offset + roundTime * (showTime.BeginTime - 1));
			AddShowTimeEnd(offset + roundTime * (showTime.EndTime - 1));
		}
	}
	
	private void AddStopMissForShowTime(float ftime)
	{
		// Builds a timeline element naming OnStopMissForShowTime at the given time and queues it
		// with AddEvent; the Add helpers below work the same way with their own names and
		// parameters.
		TimeLineElement tle = new TimeLineElement();
		tle.m_functionName = "OnStopMissForShowTime";
		tle.m_Time = ftime;

		AddEvent(tle);
	}
	
	// ---------------------------------------
	// custom event
	
	private void AddRoundBall(float ftime, TaiguBallType ballType, bool keyBall, int round)
	{
		TimeLineElement tle = new TimeLineElement();
		tle.m_functionName = "OnRoundBall";
		tle.m_Time = ftime;
		// Parameters go in this order: ball type, key flag, round index counted from 1 over all
		// rounds, empty ones included.
		tle.pushParam(ballType);
		tle.pushParam(keyBall);
		tle.pushParam(round);
		
		AddEvent(tle);
	}
	
	private void AddRoundBar(float ftime)
	{
		TimeLineElement tle = new TimeLineElement();
		tle.m_functionName = "OnRoundBar";
		tle.m_Time = ftime;
		
		AddEvent(tle);
	}
	
	private void AddHideUIBegin(float ftime)
	{
		TimeLineElement tle = new TimeLineElement();
		tle.m_functionName = "OnHideUIBegin";
		tle.m_Time = ftime;
		
		AddEvent(tle);
	}

	private void AddHideUIEnd(float ftime)
	{
		TimeLineElement tle = new TimeLineElement();
		tle.m_functionName = "OnHideUIEnd";
		tle.m_Time = ftime;
		
		AddEvent(tle);
	}
	// ---------------------------------------
	// QTE SYSTEM Event
	
	private void OnMatchPrepare(bool isDancer)
	{
		// mIsDancer must be set before SetMatchEvent, which lays out balls only for dancers.
		mIsDancer = isDancer;
		m_MarkBoard.InitBoard();
		
		m_OperatorCam.gameObject.SetActive(isDancer);
		m_EffectCam.gameObject.SetActive(isDancer);
		m_btnQuitRoom.SetActive(!mIsDancer);
		
		SetMatchEvent();
	}

	private void OnMatchBegin()
	{
		SendToDancers("OnMatchBegin", null);
		mMatchOpen = true;
		// Lead tracking restarts with each match.
		mLeadDance.InitLead();
	}
	
	private void OnMatchEnd(TimeLineElement tle)
	{
		// Runs once: the flag is cleared first, so a repeated end event does nothing.
		if (mMatchOpen)
		{
			mMatchOpen = false;
			ClearMusic();
			if (RoomData.HasQuit)
			{
				BackToLobby();	
			}
			else
			{
				if(mIsDancer)
				{
					// Only dancers send the end request; an audience member closes its match when
					// the room end message arrives.
					MainLogic.SendMsg(
						new GameMsg_C2S_EndRoom
						{
							m_nRoomType = (byte)RoomData.RoomType,
						}
					);
				}
				
				ShowSettleDown(true);
			}
		}
	}
	
	private void OnRoundOver()
	{
		m_OperatorCam.gameObject.SetActive(false);
		m_EffectCam.gameObject.SetActive(false);
	}
	
	private void OnStopMissForShowTime(TimeLineElement tle)
	{
		 m_bStopMissForShowTime = true;
	}

	private void OnShowTimeBegin(TimeLineElement tle)
	{
		m_bIsShowTime = true;

		for(int i = 0; i < 4; ++i)
		{
			NewPlayer player = RoomData.GetRoomPlayerByPos(i);
			if(player != null)
			{
				// Each dancer is told whether they lead the board as show time begins.
				player.gameObject.SendMessage("OnShowTimeBegin", m_MarkBoard.IsTopMark(i), SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	private void OnShowTimeEnd(TimeLineElement tle)
	{
		for(int i = 0; i < 4; ++i)
		{
			NewPlayer player = RoomData.GetRoomPlayerByPos(i);
			if(player != null)
			{
				player.gameObject.SendMessage("OnEndShowTime", SendMessageOptions.RequireReceiver);
			}
		}
		// Both flags clear here, so rank actions resume after the show.
		m_bIsShowTime = false;
		m_bStopMissForShowTime = false;
	}

	public void HandleBeatMark(int round, WrappedInt beatMark, WrappedInt comboCount)
	{
		if (RoomData.Me != null)
		{
			// The beat mark is added to the local player's mark for the round, and the board
			// refreshed at their position.
			RoomData.Me.MarkInfo.ObtainMark(round, (uint)beatMark.Value);
			m_MarkBoard.RefreshMark(RoomData.Me.RolePos);
			
			Pet pet = PetData.GetPlayerEquipedPet(RoomData.Me.RoleID);
			if (pet != null && pet.CurrentStyle == PlayerStyleType.Stage)
			{
				PetStageStyle stage = pet.GetComponent<PetStageStyle>();
				// Combo 0 is skipped, as it divides evenly by anything. Fifty is checked first:
				// 150 gives BeProud, 60 PlayCute, 45 nothing.
				if (stage != null && comboCount.Value != 0)
				{
					if (comboCount.Value % 50 == 0)
					{
						stage.SetPetEmotion(PetDanceEmotion.BeProud, true, false);
					}
					else if (comboCount.Value % 30 == 0)
					{
						stage.SetPetEmotion(PetDanceEmotion.PlayCute, true, false);
					}
				}
			}
		}
		
		ContinuousBeatBonus comboBonus = CalcComboBonus(comboCount.Value);
		// Only a change of combo level is reported and shown: 9 to 10 moves Lv1 to Lv2, and a
		// break back to 0 changes it to None, which is reported too.
		if(m_OldBeatBonus != comboBonus)
		{
			m_OldBeatBonus = comboBonus;
			// The report goes out only when another player or an audience member is in the room.
			if(m_nPlayernCount > 1 || m_nAudienceCount > 0)
			{
				// notify other room member the player's combo bonus level, avoid cheat
				MainLogic.SendMsg(
					new GameMsg_C2S_ReportEffectChange(
						RoomData.Me.MarkInfo.Mark,
						comboCount.Value,
						(byte)round,
						RoomData.CheckKey
					)
					{
						m_nRoomType = (byte)RoomData.RoomType
					}
				);	
			}
			NewPlayer.MainPlayer.gameObject.SendMessage("OnBonusEffect", comboBonus, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void HandleRoundMark(int round, WrappedInt roundMark, WrappedInt keyRank, List<WrappedInt> roundRank)
	{		
		if (RoomData.Me != null)
		{
			// Same lead and pet reactions as OnSyncRoundMark, applied to the local player.
			bool topMark = m_MarkBoard.IsTopMark(RoomData.Me.RolePos);
			bool lastMark = m_MarkBoard.IsLastMark(RoomData.Me.RolePos);
			if (topMark)
			{
				mLeadDance.UpdateLead(RoomData.Me.RolePos);
			}
			
			Pet pet = PetData.GetPlayerEquipedPet(RoomData.Me.RoleID);
			if(pet != null && pet.CurrentStyle == PlayerStyleType.Stage)
			{
				PetStageStyle petStage = pet.GetComponent<PetStageStyle>();
				if (petStage != null)
				{
					if (round % m_nIntervalRound == 0)
					{
						if (topMark)
						{
							petStage.SetPetMood(PetDanceMood.Happy);
							petStage.SetPetEmotion(PetDanceEmotion.Celebrate, false, false);
						}
						else if (lastMark)
						{
							petStage.SetPetMood(PetDanceMood.Upset);
							petStage.SetPetEmotion(PetDanceEmotion.Cry, false, false);
						}
						else
						{
							petStage.SetPetEmotion(PetDanceEmotion.Upset, false, false);
						}
					}

					if (keyRank.Value == 1)
					{
						petStage.SetPetEmotion(PetDanceEmotion.Upset, false, true);
					}
				}
			}
		}
		
		// Reports the round's mark, key rank and each beat rank, the numbers narrowed to bytes,
		// with the room's check key.
		GameMsg_C2S_ReportRoundMark msg = new GameMsg_C2S_ReportRoundMark();
		msg.m_nRound = (byte)(round);
		msg.m_nKeyRank = (byte)(keyRank.Value);
		msg.m_nMark = (uint)roundMark.Value;
		msg.m_nRoomType = (byte)RoomData.RoomType;
		foreach (WrappedInt wrappedRank in roundRank)
		{
			msg.m_lstRoundRank.Add((byte)wrappedRank.Value);
		}
		msg.m_strMD5Code = RoomData.CheckKey;
		
		MainLogic.SendMsg(msg);
		
		if (!m_bIsShowTime && !m_bStopMissForShowTime)
		{
			NewPlayer.MainPlayer.gameObject.SendMessage("OnRankAction", (BeatResultRank)keyRank.Value, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	// ---------------------------------------
	
	private void OnClick_QuitRoom()
	{
		OnQuitRoom();
	}
	// ---------------------------------------
	private void OnPrepareDance(TimeLineElement tle)
	{
		SendToDancers("OnPrepareDance", null);
	}

	private void OnStartDance(TimeLineElement tle)
	{
		SendToDancers("OnStartDance", null);
	}

	private void OnPlayAnimation(TimeLineElement tle)
	{
		SendToDancers("OnPlayAnimation", tle);
	}

	private void SendToDancers(string message, object param)
	{
		for (int i = 0; i < 4; ++i)
		{
			NewPlayer player = RoomData.GetRoomPlayerByPos(i);
			if (player != null)
			{
				player.gameObject.SendMessage(message, param, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	/// <summary>
	/// Matches exact combo counts only, so it names a level just on the beat a threshold is
	/// reached: 30 gives Lv3, 31 gives None.
	/// </summary>
	public static ContinuousBeatBonus CalcuTaiguComboStep(int comboCount)
	{
		ContinuousBeatBonus con = ContinuousBeatBonus.None;

		if(comboCount == 80)
		{
			con = ContinuousBeatBonus.Lv5;
		}
		else if(comboCount == 50)
		{
			con = ContinuousBeatBonus.Lv4;
		}
		else if(comboCount == 30)
		{
			con = ContinuousBeatBonus.Lv3;
		}
		else if(comboCount == 10)
		{
			con = ContinuousBeatBonus.Lv2;
		}
		else if(comboCount == 5)
		{
			con = ContinuousBeatBonus.Lv1;
		}

		return con;
	}

	/// <summary>
	/// Level for any combo count: 4 gives None, 31 gives Lv3, 80 and above Lv5.
	/// </summary>
	public static ContinuousBeatBonus CalcComboBonus(int comboCount)
	{
		ContinuousBeatBonus bonus = ContinuousBeatBonus.None;
		if(comboCount >= 80) bonus = ContinuousBeatBonus.Lv5;
		else if(comboCount >= 50) bonus = ContinuousBeatBonus.Lv4;
		else if(comboCount >= 30) bonus = ContinuousBeatBonus.Lv3;
		else if(comboCount >= 10) bonus = ContinuousBeatBonus.Lv2;
		else if(comboCount >= 5) bonus = ContinuousBeatBonus.Lv1;
		return bonus;
	}
}

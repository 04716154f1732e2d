/*
 * Shows an on-screen Restart button that leaves the current room flow and either returns to the
 * lobby or rebuilds the room scene and starts a new game. RestartClickEvent decides which path to
 * take from RoomData. The room path runs SwitchToRoomAndRestart, which loads the animation, scene
 * and UI in order, places the player, and then calls StartGame to send the start message.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Common;
using PrideLor.Client.Loader;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Network.Room;

public class GlobUI_RestartCtrl : MonoBehaviour {

	void OnGUI()
	{
		// The 60x60 button is drawn at fixed screen pixels (550, 40), so its position does not
		// adapt to the resolution.
		if(GUI.Button(new Rect(550,40,60,60), "Restart"))
		{
			RestartClickEvent();
		}
	}

	private void RestartClickEvent()
	{
		bool isDancer = false;
		if(RoomData.Me != null && RoomData.Me.RoleType == RoleRoomType.Dancer)
		{
			isDancer = true;
		}
		// Only the dancer role sends EndRoom; other roles skip straight to the quit check.
		if(isDancer == true)
		{
			MainLogic.SendMsg(new GameMsg_C2S_EndRoom
			                  {
				m_nRoomType = (byte)RoomData.RoomType,
			});
		}
		
		if(RoomData.HasQuit)
		{
			BackToWorldData backToWorldData = new BackToWorldData();
			// The quit tips are read before DestroyRoom is called, then carried to the lobby in
			// backToWorldData.
			backToWorldData.m_strTips = RoomData.QuitTips();
			
			RoomData.DestroyRoom();
			// back to the lobby
			MainGame.maingame.StartCoroutine(MainLogic.BackToWorld(UIFlag.UI_Lobby, backToWorldData));
			return;
		}
		else
		{
			MainLogic.SendMsg(new GameMsg_C2S_QuitMarkAward
			                  {
				m_nRoomType = (byte)RoomData.RoomType,
			});
		}
		// back to the room
		
		MainGame.maingame.StartCoroutine(SwitchToRoomAndRestart());
	}

	
	private IEnumerator SwitchToRoomAndRestart()
	{
		// clear data
		RoomData.ResetRoom();
		
		RoomData.IsCreatingRoom = true;
		IEnumerator itor = SwitchingControl.ShowSwitching();
		// Nested enumerators are pumped by hand, one MoveNext per frame. Any value they yield,
		// such as a wait object, is dropped, so each of their steps simply takes one frame.
		while(itor.MoveNext())
		{
			yield return null;
		}
		
		// destory the current ui
		UIMgr.DestoryAllUI();


		
		// unload old scene resource and animation
		AnimationLoader.ClearStageSceneAnimation();
		
		// load some animation
		itor = AnimationLoader.LoadRoomSceneAnimation();
		while(itor.MoveNext())
		{
			yield return null;
		}
		
		// load created scene
		itor = SceneLoader.LoadStageScene("Room_modify");
		while(itor.MoveNext())
		{
			yield return null;
		}

		// set room scene component
		RoomScene curScene = null;
		if(CSceneBehaviour.Current!=null)
		{
			curScene = CSceneBehaviour.Current.gameObject.AddComponent<RoomScene>();
		}
		
		itor = UIMgr.PrepareUIAsync(UIFlag.UI_Room);
		while(itor.MoveNext())
		{
			yield return null;
		}

		// player enter scene
	
		CSceneBehaviour.Current.gameObject.SendMessage("PlayerEnterScene",true);
		
		// change player position
		if(curScene!=null)
		{
			RoomUI_Control.roomcontrol.InitPlayerPos(curScene.GetTransScreenPos());
		}
		
		// end loading
		RoomData.IsCreatingRoom = false;
		
		// !!! matching need UI
		if(RoomData.HasInMatch == false)
		{
			itor = UIMgr.SwitchUIAsync( UIFlag.UI_Room,null );
			while(itor.MoveNext())
			{
				yield return null;
			}
		}
		
		SwitchingControl.HideSwitching();
		
		// The start request goes out only after the switching screen is hidden.
		StartGame();
	}


	private void StartGame()
	{
		MainLogic.SendMsg(new PrideLor.Client.Network.Room.GameMsg_C2S_StartRoom
		                  { 
			m_nRoomType = (byte)RoomData.RoomType, 
		});
	}
}

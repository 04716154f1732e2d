/*
 * On wake, applies the idle vsync setting; a new-style entry switches the main player to world
 * style.
 */
using UnityEngine;

public class PetRoomScene : MonoBehaviour
{
	void Awake ()
	{
		MainGame.maingame.VSyncCount = GlobalValue.s_IdleVSync;
	}

	private void PlayerEnterScene ( bool bNewStyle )
	{
		if ( bNewStyle && NewPlayer.MainPlayer != null )
		{
			NewPlayer.MainPlayer.CurrentStyle = PlayerStyleType.World;
		}
	}
}

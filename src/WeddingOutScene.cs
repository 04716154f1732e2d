/*
 * Places players in the outdoor wedding area. Awake points the scene camera's spring control at
 * the main player. PlayerEnterScene puts every listed wedding player at either a fixed default
 * spot or the server position, with the pet beside them. NewPlayerEnter always uses the default
 * spot and always applies the outdoor style.
 */
using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Network.Wedding;

public class WeddingOutScene : MonoBehaviour 
{
    private CSceneCamera m_SceneCamera;

    private void Awake()
    {
        if (CSceneBehaviour.Current != null)
        {
		    m_SceneCamera = CSceneBehaviour.Current.CameraControl;

            if (m_SceneCamera != null && NewPlayer.MainPlayer != null)
            {
                // The target is set only if both the camera and the main player exist when Awake
                // runs.
                m_SceneCamera.SpringControl.PlayerTran = NewPlayer.MainPlayer.transform;
            }
        }
    }

    public void PlayerEnterScene(bool bNewStyle)
    {
		List<NewPlayer> playerList = MyWeddingRoomData.m_WeddingPlayer;

		foreach (NewPlayer player in playerList)
		{
			Transform playerTransform = player.transform;

            Vector3 pPosition;
            float angleY;
            if (player.IsMainRole) // 这种情况应该是进入房间但还没创建Role：这种情况由于还没有服务器数据，保险起见不用服务器的初始位置，采用固定的默认值
            {
                // Default spot: origin, raised 0.01, facing 180 degrees about Y.
                pPosition = new Vector3(0, 0.01f, 0);
                angleY = 180;
            }
            else // 普通的情况：进入房间就拿到服务器的坐标和朝向,一般不会长期连接没数据但还没创建Role的情况
            {
                pPosition = player.RoleAttr.RolePosition;
                // Lifted 0.01 above the server height, so y 0 becomes 0.01.
                pPosition.y += 0.01f;
                angleY = player.RoleAttr.RoleOrient;
            }

            playerTransform.position = pPosition;
            playerTransform.rotation = Quaternion.Euler(Vector3.up * angleY);

            Pet ePet = PetData.GetPlayerEquipedPet(player.RoleAttr.RoleID);
            if (ePet != null)
            {
                // The pet is placed at the player position plus the offset, the opposite sign from
                // StudioScene.
                ePet.transform.position = playerTransform.position + GlobalDef.PET_POSITION_OFFSET;
                ePet.transform.rotation = playerTransform.rotation;   
            }

            if (bNewStyle)
            {
                player.CurrentStyle = PlayerStyleType.WeddingOut;

                if (ePet != null)
                {
                    ePet.CurrentStyle = PlayerStyleType.WeddingOut;
                }
            }
		}
    }

    public void NewPlayerEnter(WeddingRoomPlayer playerData, NewPlayer player)
    {        
        if (player != null && playerData != null)
        {
            Transform playerTransform = player.transform;

            Vector3 pPosition = new Vector3(0, 0.01f, 0); // NewPlayer一般都为主角,主角进入婚礼外景初始状态下默认
            float angleY = 180;

            playerTransform.position = pPosition;
            playerTransform.rotation = Quaternion.Euler(Vector3.up * angleY);

            // Set unconditionally here, unlike PlayerEnterScene, which checks bNewStyle.
            player.CurrentStyle = PlayerStyleType.WeddingOut;

            Pet ePet = PetData.GetPlayerEquipedPet(player.RoleAttr.RoleID);
            if (ePet != null)
            {
                ePet.transform.position = playerTransform.position + GlobalDef.PET_POSITION_OFFSET;
                ePet.transform.rotation = playerTransform.rotation;
                ePet.CurrentStyle = PlayerStyleType.WeddingOut;
            }
        }
    }
}

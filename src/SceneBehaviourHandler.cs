/*
 * Moves a player, and for some routines their equipped pet, into or out of a scene item's
 * behaviour. DoBehaviour and StopBehaviour pick a start or undo routine from the item's behaviour
 * ID, and DoState plays a one-time state animation for a pair on an item. Each of these three
 * entry points calls Clear and then refills m_Player, m_Pet and m_SceneItem, which every helper
 * reads, so the helpers only work after an entry point has set them. Start routines save the
 * player's position and yaw into their AmusementPlayer record, parent the player under the item's
 * move-to transform and, for the main role, hand the camera over in MoveCamera. Undo routines
 * restore from that record and call FreeCamera, which depends on the rotation MoveCamera saved.
 * Scene changes go through Command_* objects that are executed at once, and other components are
 * told by SendMessage calls that need no receiver.
 */
using UnityEngine;
using System.Collections.Generic;
using PrideLor.Client.Network.Amusement;

/// <summary>
/// 场景行为处理器
/// </summary>
public class SceneBehaviourHandler : MonoBehaviour
{
	// 上一轮的相机方向
    private Quaternion m_OrgCamera = new Quaternion(0,0,0,0);
    // 操作者
    private NewPlayer m_Player;
    // 操作者的宠物
    private Pet m_Pet;
    // 场景物件
    private SceneItem m_SceneItem;

    /// <summary>
    /// 执行场景行为
    /// </summary>
    private void DoBehaviour(SceneBehaviourParam param)
    {
        // The fields are reset and then filled from param; m_Pet comes from a lookup by role ID,
        // and every helper below skips pet handling when it is null.
        Clear();

        m_Player = param.m_Player;		
        m_Pet = PetData.GetPlayerEquipedPet(m_Player.RoleAttr.RoleID);
        m_SceneItem = param.m_SceneItem;

        // The behaviour ID is compared as a byte, and an ID with no case does nothing beyond
        // setting the fields.
        switch ((byte)m_SceneItem.SceneBehaviour.BehaviourID)
        {
            // 玩家情侣动作行为
            case (byte)BehaviourID.PlayerCoupleBehaviour:
                {
                    // 玩家使用游戏物件
                    if (m_Player.RoleAttr.RoleID == AmusementData.m_MeInfo.m_RoleId)
                    {
                        // Only when the acting player is the local player (role ID equals
                        // m_MeInfo.m_RoleId) is the UI told to prepare for the item's UI type;
                        // other players' behaviours are played with no UI step.
                        gameObject.SendMessage("PrepareUseAmusementItem", m_SceneItem.SceneBehaviour.BehaviourUIType, SendMessageOptions.DontRequireReceiver);
                    }

                    // 跟随
                    if (m_SceneItem.DeviceID == (int)AmusementDevice.UnderseaBoat)
                    {
                        // On an undersea boat the player is hidden and carried on the device
                        // instead of being posed with an animation.
                        PlayerFollowDevice();
                    }
                    else
                    {
                        /* 移动，播放动作 */
                        PlayerMoveAndAnimation(param.m_PartnerType);
                    }
                }
                break;

            // 玩家单人动作行为
            case (byte)BehaviourID.PlayerOneShotBehaviour:
                {
                    // 玩家使用游戏物件
                    if (m_Player.RoleAttr.RoleID == AmusementData.m_MeInfo.m_RoleId)
                    {
                        gameObject.SendMessage("PrepareUseAmusementItem", m_SceneItem.SceneBehaviour.BehaviourUIType, SendMessageOptions.DontRequireReceiver);
                    }
					
                    /* 播放动作 */
                    PlayerOneShotAnimationBehaviour(param.m_Duration);
                }
                break;

            // 玩家不是情侣动作行为
            case (byte)BehaviourID.PlayerNoCoupleBehaviour:
                {
                    // 玩家使用游戏物件
                    if (m_Player.RoleAttr.RoleID == AmusementData.m_MeInfo.m_RoleId)
                    {
                        gameObject.SendMessage("PrepareUseAmusementItem", m_SceneItem.SceneBehaviour.BehaviourUIType, SendMessageOptions.DontRequireReceiver);
                    }
					
                    /* 移动，播放动作 */
                    PlayerMoveAndAnimation(param.m_PartnerType);
                }
                break;

            // 玩家情人动作行为
            case (byte)BehaviourID.PlayerLoverBehaviour:
                {
                    // 玩家使用游戏物件
                    if (m_Player.RoleAttr.RoleID == AmusementData.m_MeInfo.m_RoleId)
                    {
                        gameObject.SendMessage("PrepareUseAmusementItem", m_SceneItem.SceneBehaviour.BehaviourUIType, SendMessageOptions.DontRequireReceiver);
                    }
					
                    /* 移动，播放动作 */
                    PlayerMoveAndAnimation(param.m_PartnerType);
                }
                break;
        }
    }

    /// <summary>
    /// 停止场景行为
    /// </summary>
    private void StopBehaviour(SceneBehaviourParam param)
    {
        // Filled the same way as in DoBehaviour, so the undo routines see the same player, pet and
        // item that the matching start routine used.
        Clear();

        m_Player = param.m_Player;
        m_Pet = PetData.GetPlayerEquipedPet(m_Player.RoleAttr.RoleID);
        m_SceneItem = param.m_SceneItem;

        // Each case mirrors DoBehaviour, but the order is reversed: the pose is undone first and
        // the UI is told that use finished afterwards.
        switch ((byte)m_SceneItem.SceneBehaviour.BehaviourID)
        {
            // 玩家情侣动作行为
            case (byte)BehaviourID.PlayerCoupleBehaviour:
                {
                    if (m_SceneItem.DeviceID == (int)AmusementDevice.UnderseaBoat)
                    {
                        // An undersea boat was joined through PlayerFollowDevice, so
                        // PlayerFollowDevice's counterpart is used to undo it.
                        DisPlayerFollowDevice();
                    }
                    else
                    {
                        /* 还原动作，还原位置 */
                        DisPlayerMoveAndAnimation();
                    }

                    // 玩家使用游戏物件
                    if (m_Player.RoleAttr.RoleID == AmusementData.m_MeInfo.m_RoleId)
                    {
                        gameObject.SendMessage("FinishUseAmusementItem", SendMessageOptions.DontRequireReceiver);
                    }
                }
                break;

            // 玩家单人动作行为
            case (byte)BehaviourID.PlayerOneShotBehaviour:
                {
                    /* 还原动作，还原位置 */
                    DisPlayerOneShotAnimationBehaviour();
					
                    // 玩家使用游戏物件
                    if (m_Player.RoleAttr.RoleID == AmusementData.m_MeInfo.m_RoleId)
                    {
                        gameObject.SendMessage("FinishUseAmusementItem", SendMessageOptions.DontRequireReceiver);
                    }
                }
                break;

            // 玩家不是情侣动作行为
            case (byte)BehaviourID.PlayerNoCoupleBehaviour:
                {
                    /* 还原动作，还原位置 */
                    DisPlayerMoveAndAnimation();
					
                    // 玩家使用游戏物件
                    if (m_Player.RoleAttr.RoleID == AmusementData.m_MeInfo.m_RoleId)
                    {
                        gameObject.SendMessage("FinishUseAmusementItem", SendMessageOptions.DontRequireReceiver);
                    }
                }
                break;

            // 玩家情人动作行为
            case (byte)BehaviourID.PlayerLoverBehaviour:
                {
                    /* 还原动作，还原位置 */
                    DisPlayerMoveAndAnimation();
					
                    // 玩家使用游戏物件
                    if (m_Player.RoleAttr.RoleID == AmusementData.m_MeInfo.m_RoleId)
                    {
                        gameObject.SendMessage("FinishUseAmusementItem", SendMessageOptions.DontRequireReceiver);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// 销毁时清理引用
    /// </summary>
    void OnDestroy()
    {
        Clear();
    }

    /// <summary>
    /// Only drops references; it does not undo any parenting, animation or camera change already
    /// made.
    /// </summary>
    private void Clear()
    {
        m_Player = null;
        m_Pet = null;
        m_SceneItem = null;
    }

	/// <summary>
	/// 相机跟随场景
	/// </summary>
    private void MoveCamera()
    {
        // 保存当前的相机方向
        m_OrgCamera = CSceneBehaviour.Current.CameraControl.transform.rotation;

        /* 相机跟随场景 */

        // 相机跟随物件
        Transform cameraParentTrans = m_SceneItem.SceneBehaviour.GetPlayerMoveToTrans();
        // The camera's rotation is saved first so FreeCamera can restore it; the camera is then
        // parented under the same transform the player is placed on, and its local rotation is set
        // from the item's CameraRotate Euler angles.
        Command_SetParent cmdSetCamParent = new Command_SetParent(CSceneBehaviour.Current.CameraControl.transform, cameraParentTrans);
        cmdSetCamParent.Execute();
        // 设置相机方向
        Command_SetLocalRotation cmdSetLocalRotation = new Command_SetLocalRotation(CSceneBehaviour.Current.CameraControl.transform, Quaternion.Euler(m_SceneItem.CameraRotate));
        cmdSetLocalRotation.Execute();

        /* 如果物件是旱地船，相机不挂在物件上 */
        if (m_SceneItem.DeviceID == (int)AmusementDevice.LandBoat)
        {
            // For a land boat the camera is detached again right after it is posed, so it does not
            // move with the item.
            Command_SetParent cmdSetCamParent2 = new Command_SetParent(CSceneBehaviour.Current.CameraControl.transform, null);
            cmdSetCamParent2.Execute();
        }
        /* 如果物件是海底船，那么相机不再跟随玩家 */
        else if (m_SceneItem.DeviceID == (int)AmusementDevice.UnderseaBoat)
        {
            // For an undersea boat the camera stays on the device, but the spring control loses
            // its player target so it stops tracking the player.
            CSceneBehaviour.Current.CameraControl.SpringControl.PlayerTran = null;
        }
    }

	/// <summary>
	/// 相机独立
	/// </summary>
    private void FreeCamera()
    {
        // Once it is detached, the camera gets the rotation that MoveCamera saved.
        Command_SetParent cmdSetCamParent = new Command_SetParent(CSceneBehaviour.Current.CameraControl.transform, null);
        cmdSetCamParent.Execute();
        // 设置相机方向
        Command_SetLocalRotation cmdSetLocalRotation = new Command_SetLocalRotation(CSceneBehaviour.Current.CameraControl.transform, m_OrgCamera);
        cmdSetLocalRotation.Execute();

        /* 如果物件是海底船，那么相机重新跟随主角 */
        if (m_SceneItem.DeviceID == (int)AmusementDevice.UnderseaBoat)
        {
            // This reverses the cleared target in MoveCamera by pointing the spring control back
            // at the main player.
            CSceneBehaviour.Current.CameraControl.SpringControl.PlayerTran = NewPlayer.MainPlayer.transform;
        }

        // The saved rotation returns to the field's starting value, so a later MoveCamera always
        // stores a fresh one.
        m_OrgCamera = new Quaternion(0, 0, 0, 0);
    }

	/// <summary>
	/// 玩家动作附带位置移动
	/// </summary>
    private void PlayerMoveAndAnimation(byte relationType)
    {
        // 取得游戏玩家信息
        AmusementPlayer info = AmusementData.GetAmusementGuestById(m_Player.RoleAttr.RoleID);

        /* 保存站位信息，便于下场景 */
        if (info != null)
        {
            // The world position and yaw are saved before the player is parented;
            // DisPlayerMoveAndAnimation reads them to put the player back, and with no guest
            // record there is nothing to restore from.
            info.m_fPosX = m_Player.transform.position.x;
            info.m_fPosY = m_Player.transform.position.y;
            info.m_fPosZ = m_Player.transform.position.z;
            info.m_fOrient = m_Player.transform.rotation.eulerAngles.y;
        }

        // 动作
        string boyAni = m_SceneItem.SceneBehaviour.GetBoyAnimation();
        string girlAni = m_SceneItem.SceneBehaviour.GetGirlAnimation();
        // The relation-specific couple clip falls back to the solo clip when it is empty: if
        // GetBoyCoupleAnimation returns "", a boy in a pair plays boyAni.
        string boyCoupleAni = m_SceneItem.SceneBehaviour.GetBoyCoupleAnimation(relationType);
        string girlCoupleAni = m_SceneItem.SceneBehaviour.GetGirlCoupleAnimation(relationType);
        if (string.IsNullOrEmpty(boyCoupleAni))
            boyCoupleAni = boyAni;
        if (string.IsNullOrEmpty(girlCoupleAni))
            girlCoupleAni = girlAni;

        // These are the players on the same item other than this one; only the first is treated as
        // the partner.
        List<uint> otherPlayers = AmusementData.GetOtherPlayerOnItem(m_SceneItem.ItemIndex, m_Player.RoleAttr.RoleID);

        // 播放玩家动作
        if (otherPlayers.Count > 0)
        {
            NewPlayer otherPlayer = AmusementData.GetAmusementPlayerById(otherPlayers[0]);
            if (otherPlayer != null)
            {
                // The partner gets the opposite inviter flag, so in a same-sex pair on the item
                // GetCoupleAnimation splits the two roles.
                bool isInviter = info != null && info.m_IsInviter;
                bool bSameSex = (m_Player.RoleAttr.IsBoy == otherPlayer.RoleAttr.IsBoy) ? true : false;
                string mainAni = GetCoupleAnimation(bSameSex, m_Player.RoleAttr.IsBoy, isInviter, boyCoupleAni, girlCoupleAni);
                string pairAni = GetCoupleAnimation(bSameSex, otherPlayer.RoleAttr.IsBoy, !isInviter, boyCoupleAni, girlCoupleAni);

                // Both players loop their clips with a duration of 0 until the undo routine stops
                // them.
                Command_PlayerAnimation cmdCharAni = new Command_PlayerAnimation(m_Player, mainAni, 0, WrapMode.Loop);
                cmdCharAni.Execute();

                Command_PlayerAnimation cmdCharAni2 = new Command_PlayerAnimation(otherPlayer, pairAni, 0, WrapMode.Loop);
                cmdCharAni2.Execute();

                // 对玩家播放粒子特效
                if (m_SceneItem.SceneBehaviour.BehaviourID == BehaviourID.PlayerExpressLoveOnDevice)
                {
                    // The effect plays only for the express-love behaviour ID, and relationType
                    // chooses which effect.
                    PlayExpressLoveEffect(relationType);
                }
            }
            else
            {
                // 动作
                string ani = m_Player.RoleAttr.IsBoy ? boyAni : girlAni;
                // A partner ID that does not resolve to a player means a solo animation, the same
                // as having no partner.
                Command_PlayerAnimation cmdCharAni = new Command_PlayerAnimation(m_Player, ani, 0, WrapMode.Loop);
                cmdCharAni.Execute();
            }
        }
        else
        {
            // 动作
            string ani = m_Player.RoleAttr.IsBoy ? boyAni : girlAni;
            Command_PlayerAnimation cmdCharAni = new Command_PlayerAnimation(m_Player, ani, 0, WrapMode.Loop);
            cmdCharAni.Execute();
        }

        // 移动至某处
        Transform cameraParentTrans = m_SceneItem.SceneBehaviour.GetPlayerMoveToTrans();
        // The player is placed at the local origin of the move-to transform, and
        // Quaternion.Euler(Vector3.up) is a 1-degree turn about the y axis.
        Command_SetParent cmdSetParent = new Command_SetParent(m_Player.transform, cameraParentTrans);
        cmdSetParent.Execute();
        Command_SetLocalPosition cmdSetLocalPos = new Command_SetLocalPosition(m_Player.transform, Vector3.zero);
        cmdSetLocalPos.Execute();
        Command_SetLocalRotation cmdSetLocalRotation = new Command_SetLocalRotation(m_Player.transform, Quaternion.Euler(Vector3.up));
        cmdSetLocalRotation.Execute();

        // Only the main role moves the camera; for other players only their model is placed.
        if (m_Player.IsMainRole)
        {
            MoveCamera();
        }

        // Both distance arguments get Distance + 0.5, so an item Distance of 2 gives 2.5, and
        // PetSetDown is passed as the callback.
        if (m_Pet != null)
        {
            // 宠物移动至不显示阴影的安全位置
            m_Pet.MovementMotor.SetFollowTarget(m_SceneItem.Center, m_SceneItem.Distance + 0.5f, m_SceneItem.Distance + 0.5f, PetSetDown);
        }
    }

    /// <summary>
    /// 修改tag
    /// </summary>
    private void PetSetDown()
    {
        // The pet is checked again because the callback may run after Clear or OnDestroy has
        // dropped the reference.
        if (m_Pet != null)
            m_Pet.SendMessage("SetDown", SendMessageOptions.DontRequireReceiver);
    }

	/// <summary>
	/// 玩家动作还原位置移动
	/// </summary>
    private void DisPlayerMoveAndAnimation()
    {
        // 取得游戏玩家信息
        AmusementPlayer info = AmusementData.GetAmusementGuestById(m_Player.RoleAttr.RoleID);

        /* 还原站位，便于切换场景 */
        if (info != null)
        {
            // 停止动作
            Command_StopPlayerAnimation cmdStopCharAni = new Command_StopPlayerAnimation(m_Player);
            // Every restore step needs the saved record, so with no guest record the player stays
            // parented under the item.
            cmdStopCharAni.Execute();

            // 还原父节点
            Command_SetParent cmdSetParent = new Command_SetParent(m_Player.transform, null);
            cmdSetParent.Execute();

            // The saved world values are applied as local ones once the parent is cleared; the
            // rotation is rebuilt from yaw only, so an m_fOrient of 90 gives Euler(0, 90, 0).
            Command_SetLocalPosition cmdSetLocalPos = new Command_SetLocalPosition(m_Player.transform, new Vector3(info.m_fPosX, info.m_fPosY, info.m_fPosZ));
            cmdSetLocalPos.Execute();
            Command_SetLocalRotation cmdSetLocalRotation = new Command_SetLocalRotation(m_Player.transform, Quaternion.Euler(Vector3.up * info.m_fOrient));
            cmdSetLocalRotation.Execute();
        }

        // A partner still on the item is switched from the couple clip back to the solo loop for
        // its sex.
        List<uint> otherPlayers = AmusementData.GetOtherPlayerOnItem(m_SceneItem.ItemIndex, m_Player.RoleAttr.RoleID);
        if (otherPlayers.Count > 0)
        {
            NewPlayer otherPlayer = AmusementData.GetAmusementPlayerById(otherPlayers[0]);
            if (otherPlayer != null)
            {
                string boyAni = m_SceneItem.SceneBehaviour.GetBoyAnimation();
                string girlAni = m_SceneItem.SceneBehaviour.GetGirlAnimation();
                string ani = otherPlayer.RoleAttr.IsBoy ? boyAni : girlAni;

                Command_PlayerAnimation cmdCharAni = new Command_PlayerAnimation(otherPlayer, ani, 0, WrapMode.Loop);
                cmdCharAni.Execute();
            }
        }

        if (m_Player.IsMainRole)
        {
            FreeCamera();
        }

        // The pet stands up and follows the player again, with 1 and 0.5 as the distance arguments
        // and no callback.
        if (m_Pet != null)
        {
            // 宠物站起来
            m_Pet.SendMessage("StandUp", SendMessageOptions.DontRequireReceiver);
            // 宠物追逐玩家
            m_Pet.MovementMotor.SetFollowTarget(m_Player.transform, 1, 0.5f, null);
        }
    }

    /// <summary>
    /// 玩家动作行为
    /// </summary>
    private void PlayerOneShotAnimationBehaviour(float duration)
    {
        // 取得游戏玩家信息
        AmusementPlayer info = AmusementData.GetAmusementGuestById(m_Player.RoleAttr.RoleID);

        /* 保存站位信息，便于下场景 */
        if (info != null)
        {
            // The position is saved here as well, so DisPlayerOneShotAnimationBehaviour can
            // restore it.
            info.m_fPosX = m_Player.transform.position.x;
            info.m_fPosY = m_Player.transform.position.y;
            info.m_fPosZ = m_Player.transform.position.z;
            info.m_fOrient = m_Player.transform.rotation.eulerAngles.y;
        }

        // 动作		
        string boyAni = m_SceneItem.SceneBehaviour.GetBoyAnimation();
        string girlAni = m_SceneItem.SceneBehaviour.GetGirlAnimation();
        string ani = m_Player.RoleAttr.IsBoy ? boyAni : girlAni;
        // Unlike the couple routine, the clip plays once for the given duration, and partners and
        // pets are not touched.
        Command_PlayerAnimation cmdCharAni = new Command_PlayerAnimation(m_Player, ani, duration, WrapMode.Once);
        cmdCharAni.Execute();

        // 移动至某处
        Transform cameraParentTrans = m_SceneItem.SceneBehaviour.GetPlayerMoveToTrans();
        // The placement is the same as in PlayerMoveAndAnimation: origin of the move-to transform
        // with a 1-degree yaw.
        Command_SetParent cmdSetParent = new Command_SetParent(m_Player.transform, cameraParentTrans);
        cmdSetParent.Execute();
        Command_SetLocalPosition cmdSetLocalPos = new Command_SetLocalPosition(m_Player.transform, Vector3.zero);
        cmdSetLocalPos.Execute();
        Command_SetLocalRotation cmdSetLocalRotation = new Command_SetLocalRotation(m_Player.transform, Quaternion.Euler(Vector3.up));
        cmdSetLocalRotation.Execute();

        if (m_Player.IsMainRole)
        {
            MoveCamera();
        }
    }

	/// <summary>
	/// 玩家动作行为停止，还原位置
	/// </summary>
    private void DisPlayerOneShotAnimationBehaviour()
    {
        // The start routine changed only the player and the camera, so only those are undone here.
        AmusementPlayer info = AmusementData.GetAmusementGuestById(m_Player.RoleAttr.RoleID);

        /* 还原站位，便于切换场景 */
        if (info != null)
        {
            // 停止动作
            Command_StopPlayerAnimation cmdStopCharAni = new Command_StopPlayerAnimation(m_Player);
            cmdStopCharAni.Execute();

            // 还原父节点
            Command_SetParent cmdSetParent = new Command_SetParent(m_Player.transform, null);
            cmdSetParent.Execute();

            Command_SetLocalPosition cmdSetLocalPos = new Command_SetLocalPosition(m_Player.transform, new Vector3(info.m_fPosX, info.m_fPosY, info.m_fPosZ));
            cmdSetLocalPos.Execute();
            Command_SetLocalRotation cmdSetLocalRotation = new Command_SetLocalRotation(m_Player.transform, Quaternion.Euler(Vector3.up * info.m_fOrient));
            cmdSetLocalRotation.Execute();
        }

        if (m_Player.IsMainRole)
        {
            FreeCamera();
        }
    }
	
	/// <summary>
	/// 玩家跟随设备
	/// </summary>
	private void PlayerFollowDevice()
    {
        // The player is hidden before being attached to the device.
        m_Player.SendMessage("HidePlayer", SendMessageOptions.DontRequireReceiver);

        // 玩家跟随设备
        Transform parentTrans = m_SceneItem.SceneBehaviour.GetPlayerMoveToTrans();
        // The same device transform is used for the pet below, so both ride at its origin.
        Command_SetParent cmdSetParent = new Command_SetParent(m_Player.transform, parentTrans);
        cmdSetParent.Execute();
        Command_SetLocalPosition cmdSetLocalPos = new Command_SetLocalPosition(m_Player.transform, Vector3.zero);
        cmdSetLocalPos.Execute();
        Command_SetLocalRotation cmdSetLocalRotation = new Command_SetLocalRotation(m_Player.transform, Quaternion.Euler(Vector3.up));
        cmdSetLocalRotation.Execute();

        // 如果我在跟随，那么相机是跟随
        if (m_Player.IsMainRole)
        {
            MoveCamera();
        }

        // The pet is hidden and attached like the player, so it travels with the device too.
        if (m_Pet != null)
        {
            // 宠物跟随设备
            m_Pet.SendMessage("HidePet", SendMessageOptions.DontRequireReceiver);
            Command_SetParent cmdSetParent2 = new Command_SetParent(m_Pet.transform, parentTrans);
            cmdSetParent2.Execute();
            Command_SetLocalPosition cmdSetLocalPos2 = new Command_SetLocalPosition(m_Pet.transform, Vector3.zero);
            cmdSetLocalPos2.Execute();
            Command_SetLocalRotation cmdSetLocalRotation2 = new Command_SetLocalRotation(m_Pet.transform, Quaternion.Euler(Vector3.up));
            cmdSetLocalRotation2.Execute();
        }
    }

	/// <summary>
	/// 玩家结束跟随设备
	/// </summary>
	private void DisPlayerFollowDevice()
    {
        // This reverses the HidePlayer sent in PlayerFollowDevice.
        m_Player.SendMessage("ShowPlayer", SendMessageOptions.DontRequireReceiver);

        // Without an AmusementScene component on the current scene, the player is not moved to a
        // dock and is only detached below.
        AmusementScene scene = CSceneBehaviour.Current.gameObject.GetComponent<AmusementScene>();
        if (scene != null)
        {
            Transform parentTrans = null;
            // StopBehaviour calls this method only for an undersea boat, so from there the dock
            // transform is looked up; any other device would leave parentTrans null.
            if (m_SceneItem.DeviceID == (int)AmusementDevice.UnderseaBoat)
                parentTrans = scene.GetUnderseaBoatDockTrans();

            // 玩家由跟随关系变成不跟随
            Command_SetParent cmdSetParent = new Command_SetParent(m_Player.transform, parentTrans);
            // Parenting to the dock and zeroing the local pose puts the player at the dock before
            // the detach below.
            cmdSetParent.Execute();
            Command_SetLocalPosition cmdSetLocalPos = new Command_SetLocalPosition(m_Player.transform, Vector3.zero);
            cmdSetLocalPos.Execute();
            Command_SetLocalRotation cmdSetLocalRotation = new Command_SetLocalRotation(m_Player.transform, Quaternion.Euler(Vector3.up));
            cmdSetLocalRotation.Execute();
        }

        // The player is detached in every case, whether or not the scene component was found.
        Command_SetParent cmdFreeParent = new Command_SetParent(m_Player.transform, null);
        cmdFreeParent.Execute();

        // 如果我在跟随，那么相机是独立的
        if (m_Player.IsMainRole)
        {
            FreeCamera();
            // Only the local player asks for a move-info sync after leaving the device.
            m_Player.SendMessage("RequestSyncMoveInfo", SendMessageOptions.DontRequireReceiver);
        }

        if (m_Pet != null)
        {
            // 宠物重新出现
            m_Pet.SendMessage("ShowPet", SendMessageOptions.DontRequireReceiver);

            // 宠物由跟随关系变成不跟随
            Command_SetParent cmdSetParent2 = new Command_SetParent(m_Pet.transform, null);
            cmdSetParent2.Execute();
            // The pet is detached and placed at the player's world position plus the global pet
            // offset, with the player's rotation.
            Command_SetLocalPosition cmdSetLocalPos2 = new Command_SetLocalPosition(m_Pet.transform, m_Player.transform.position + GlobalDef.PET_POSITION_OFFSET);
            cmdSetLocalPos2.Execute();
            Command_SetLocalRotation cmdSetLocalRotation2 = new Command_SetLocalRotation(m_Pet.transform, m_Player.transform.rotation);
            cmdSetLocalRotation2.Execute();
        }
    }

    /// <summary>
    /// 玩家对着设备表白
    /// </summary>
    private void PlayExpressLoveEffect(byte relationType)
    {
        // A relationType of 1 picks the express effect and 2 picks the show effect; any other
        // value plays nothing.
        ParticleSystem ps = null;
        if(relationType == 1)
        {
            ps = m_SceneItem.SceneBehaviour.GetExpressLoveEffect();
        }
        else if(relationType == 2)
        {
            ps = m_SceneItem.SceneBehaviour.GetShowLoveEffect();
        }

        if (ps != null)
        {
            // Looping is turned off so the effect plays through once.
            ps.loop = false;
            ps.Play();
        }
    }

    /// <summary>
    /// 执行场景状态动作
    /// </summary>
    private void DoState(SceneBehaviourParam param)
    {
        // Unlike DoBehaviour, no pet is looked up, so m_Pet stays null after Clear.
        Clear();

        m_Player = param.m_Player;
        m_SceneItem = param.m_SceneItem;
        
        // 玩家状态动作
        PlayerStateAnimation(param.m_PartnerType, param.m_ActionState, param.m_OnFinish, param.m_FinishData);
    }

    /// <summary>
    /// 玩家状态动作
    /// </summary>
    private void PlayerStateAnimation(byte relationType, AmuseActionState state, SceneBehaviourParam.OnFinished finish, object finishData)
    {
        AmusementPlayer info = AmusementData.GetAmusementGuestById(m_Player.RoleAttr.RoleID);

        // 游戏物件不为空
        if (m_SceneItem != null)
        {
            // 动作
            string boyAni = m_SceneItem.SceneBehaviour.GetBoyAnimation();
            string girlAni = m_SceneItem.SceneBehaviour.GetGirlAnimation();
            // The couple clips here are also chosen by the action state, with the same fallback to
            // the solo clip when one is empty.
            string boyCoupleAni = m_SceneItem.SceneBehaviour.GetBoyCoupleAnimation(relationType, (byte)state);
            string girlCoupleAni = m_SceneItem.SceneBehaviour.GetGirlCoupleAnimation(relationType, (byte)state);
            if (string.IsNullOrEmpty(boyCoupleAni))
                boyCoupleAni = boyAni;
            if (string.IsNullOrEmpty(girlCoupleAni))
                girlCoupleAni = girlAni;

            List<uint> otherPlayers = AmusementData.GetOtherPlayerOnItem(m_SceneItem.ItemIndex, m_Player.RoleAttr.RoleID);

            // 播放玩家动作           
            if (otherPlayers.Count > 0)
            {
                NewPlayer otherPlayer = AmusementData.GetAmusementPlayerById(otherPlayers[0]);
                if (otherPlayer != null)
                {
                    // Without a guest record the player counts as not the inviter, so the partner
                    // counts as the inviter.
                    bool isInviter = false;
                    if (info != null)
                    {
                        isInviter = info.m_IsInviter;
                    }

                    bool bSameSex = (m_Player.RoleAttr.IsBoy == otherPlayer.RoleAttr.IsBoy) ? true : false;
                    string mainAni = GetCoupleAnimation(bSameSex, m_Player.RoleAttr.IsBoy, isInviter, boyCoupleAni, girlCoupleAni);
                    string pairAni = GetCoupleAnimation(bSameSex, otherPlayer.RoleAttr.IsBoy, !isInviter, boyCoupleAni, girlCoupleAni);

                    // 先停止动作
                    Command_StopPlayerAnimation cmdStopCharAni = new Command_StopPlayerAnimation(m_Player);
                    // Both players are stopped before their state clips start.
                    cmdStopCharAni.Execute();
                    Command_StopPlayerAnimation cmdStopCharAni2 = new Command_StopPlayerAnimation(otherPlayer);
                    cmdStopCharAni2.Execute();

                    // 播放动作
                    Command_PlayerStateAnimation cmdCharAni = new Command_PlayerStateAnimation(m_Player, mainAni, 0, WrapMode.Once, finish, finishData);
                    // Only the acting player's command carries the finish callback; when the item
                    // exists but no partner is found, neither the animation nor finish runs.
                    cmdCharAni.Execute();

                    Command_PlayerStateAnimation cmdCharAni2 = new Command_PlayerStateAnimation(otherPlayer, pairAni, 0, WrapMode.Once, null, null);
                    cmdCharAni2.Execute();

                    // The show-love effect (relation type 2) is played no matter what relationType
                    // was passed in.
                    PlayExpressLoveEffect(2);
                }
            }
        }
        else
        {
            // 直接回调
            if (finish != null)
                finish(finishData);
        }
    }

    /// <summary>
    /// The clip is picked by the player's own sex, except for a same-sex pair on a ShiGuangDan
    /// device, where the inviter gets boyAni and the other player gets girlAni; for two girls, the
    /// inviter plays boyAni.
    /// </summary>
    private string GetCoupleAnimation(bool sameSex, bool isBoy, bool isInviter, string boyAni, string girlAni)
    {
        string aniName = isBoy ? boyAni : girlAni;
        AmusementDevice items = AmusementDevice.None;
        if(m_SceneItem != null)
            items = (AmusementDevice)m_SceneItem.DeviceID;
        if (sameSex && items == AmusementDevice.ShiGuangDan)
        {
            if (isInviter)
            {
                aniName = boyAni;
            }
            else
            {
                aniName = girlAni;
            }
        }

        return aniName;
    }
}

/*
 * Lets a pet move freely and follow its owner in amusement mode. OnAwake runs OnBodyCreated and
 * moves the pet to the player layer when its body already exists, and BeRemoved puts it back on
 * the pet layer. AddMovingScript attaches a capsule collider, a gravity rigidbody, a motor that
 * follows the owning player, and a PetAnimationMoveCtrl that swaps clips; RemoveMovingScript
 * destroys those same components. AddWalkAnimation starts a coroutine that loads the stand and
 * walk clips and records each name so BeRemoved can release them. ShowPet and HidePet switch
 * collision and gravity together with visibility.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using PrideLor.Client.Loader;

/// <summary>
/// 宠物娱乐模式。
/// </summary>
public class PetAmusementStyle : PetStyle
{
	UnityEngine.CapsuleCollider m_ColliderPet;
	Rigidbody m_RigidbodyPet;
	/// <summary>
	/// Animation names handed to AnimationLoader, so BeRemoved can release each one and then clear
	/// the list. A name is added before its load starts, so it is recorded even when its clip fails
	/// to load. Running AddWalkAnimation twice records the same names twice.
	/// </summary>
	List<string> m_ListLoadedAniName = new List<string>();

	#region Properties

	public override PlayerStyleType StyleType
	{
		get { return PlayerStyleType.Amusement; }
	}

	public override bool CanMove
	{
		get { return true; }
	}

	public override bool NeedChatBubble
	{
		get { return true; }
	}

	#endregion

	#region Game Callback

	public override void OnAwake()
	{
		// If the body does not exist yet, nothing is set up here.
		if (OwnerPet != null && OwnerPet.BodyCreated)
		{
			OnBodyCreated();

			OwnerPet.RefreshPetLayer(GameLayer.Player);
		}
	}
	#endregion

	#region Interface

	/// <summary>
	/// 添加运动脚本。
	/// </summary>
	public override void AddMovingScript()
	{
		base.AddMovingScript();

		if (OwnerPet != null)
		{
			GameObject objPet = OwnerPet.gameObject;
			if (objPet != null)
			{
				// Direction 1 is the Y axis in Unity, so with center y 0.4 and height 0.8 the
				// capsule runs from y 0 to y 0.8 above the pet's origin, 0.2 in radius.
				m_ColliderPet = objPet.AddComponent<UnityEngine.CapsuleCollider>();
				m_ColliderPet.center = new Vector3(0.0f, 0.4f, 0.0f);
				m_ColliderPet.radius = 0.2f;
				m_ColliderPet.height = 0.8f;
				m_ColliderPet.direction = 1;
				m_RigidbodyPet = objPet.AddComponent<Rigidbody>();
				m_RigidbodyPet.useGravity = true;
				// Freezing X and Z rotation keeps the pet upright under physics while it can still
				// turn around Y.
				m_RigidbodyPet.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;

				OwnerPet.MovementMotor = objPet.AddComponent<PetMovementMotor>();
				if (OwnerPet.PetAttr != null)
				{
					// The owner is looked up by BelongID. If no such player is found, the motor is
					// left with no follow target.
					NewPlayer objPlayer = AmusementData.GetAmusementPlayerById(OwnerPet.PetAttr.BelongID);
					if (objPlayer != null)
					{
						OwnerPet.MovementMotor.SetFollowTarget(objPlayer.transform, 1.0f, 0.5f, null);
					}
				}

                // Added after MovementMotor is assigned, because this script's Start reads the
                // motor from the Pet component.
                objPet.AddComponent<PetAnimationMoveCtrl>();
			}
		}
	}

	/// <summary>
	/// 移除运动脚本。
	/// </summary>
	public override void RemoveMovingScript()
	{
		base.RemoveMovingScript();

		if (OwnerPet != null)
		{
			GameObject objPet = OwnerPet.gameObject;
			if (objPet != null)
			{
                // Removal mirrors AddMovingScript. The two scripts are found with GetComponent,
                // while the rigidbody and collider are destroyed through the stored references.
                // Unity's Destroy takes effect at the end of the frame.
                PetAnimationMoveCtrl scriptAni = objPet.GetComponent<PetAnimationMoveCtrl>();
                if (scriptAni != null)
                {
                    UnityEngine.Object.Destroy(scriptAni);
                }

                PetMovementMotor objMovementMotor = objPet.GetComponent<PetMovementMotor>();
				if (objMovementMotor != null)
				{
					UnityEngine.Object.Destroy(objMovementMotor);
				}

                if (m_RigidbodyPet != null)
                {
                    UnityEngine.Object.Destroy(m_RigidbodyPet);
                }

                if (m_ColliderPet != null)
                {
                    UnityEngine.Object.Destroy(m_ColliderPet);
                }
			}
		}
	}

	/// <summary>
	/// 添加走路动画。
	/// </summary>
	public override void AddWalkAnimation()
	{
		base.AddWalkAnimation();
		
		if (OwnerAni != null && OwnerPetAniInfo != null)
		{
			// Started by name so that StopAllCoroutines in BeRemoved can halt it. CanMove is
			// always true in this style, so both the stand clip and the walk clip are loaded.
			StartCoroutine("PrepareWalkAnimation", CanMove);
		}
	}

	/// <summary>
	/// 移除走路动画。
	/// </summary>
	public override void RemoveWalkAnimation()
	{
		base.RemoveWalkAnimation();
		
		if (OwnerAni != null)
		{
			OwnerAni.Stop();

			// Clips are registered under the enum names Stand and Move, matching the names used
			// when they were added.
			DestroyClip(OwnerAni, AniMoveState.Stand.ToString());
			DestroyClip(OwnerAni, AniMoveState.Move.ToString());
		}
	}

	/// <summary>
	/// 移除对象。
	/// </summary>
	public override void BeRemoved()
	{
		base.BeRemoved();

		// Stops a PrepareWalkAnimation that is still running, so it cannot add clips after the
		// names below are released.
		StopAllCoroutines();
		if (OwnerAni != null)
		{
			OwnerAni.Stop();
			for (int i = 0, icnt = m_ListLoadedAniName.Count; i < icnt; ++i)
			{
				AnimationLoader.ReleaseSignleAnimation(m_ListLoadedAniName[i]);
			}
			m_ListLoadedAniName.Clear();
		}

		if (OwnerPet != null)
		{
			OwnerPet.RefreshPetLayer(GameLayer.Pet);
		}
	}

	void SetDown()
	{
		Debug.Log("Set Down");
	}

	void StandUp()
	{
		Debug.Log("Stand Up");
	}

	/// <summary>
	/// Undoes HidePet by making the collider solid and turning gravity back on, then plays the
	/// stand clip.
	/// </summary>
	void ShowPet()
	{
		if (m_ColliderPet != null)
		{
			m_ColliderPet.isTrigger = false;
		}

		if (m_RigidbodyPet != null)
		{
			m_RigidbodyPet.useGravity = true;
		}

        if (OwnerPet != null)
        {
            OwnerPet.IsToShow = true;
        }

        PlayMoveAnimation(AniMoveState.Stand);
	}

	/// <summary>
	/// Turning the collider into a trigger and switching gravity off means the hidden pet neither
	/// blocks others nor falls. The current animation is left unchanged.
	/// </summary>
	void HidePet()
	{
		if (m_ColliderPet != null)
		{
			m_ColliderPet.isTrigger = true;
		}

		if (m_RigidbodyPet != null)
		{
			m_RigidbodyPet.useGravity = false;
		}

        if (OwnerPet != null)
        {
            OwnerPet.IsToShow = false;
        }
	}

	/// <summary>
	/// Loads the clips one at a time. The stand clip is looped on layer 1 at full weight and
	/// crossfaded in at once. The walk clip gets the same settings plus speed 1.5 but is not
	/// played, because PetAnimationMoveCtrl switches to it. A missing clip is only logged, and the
	/// next clip still loads.
	/// </summary>
	private IEnumerator PrepareWalkAnimation(bool canMove)
	{
        System.Collections.IEnumerator itor = null;
		string tempAniName = string.Empty;
        if (OwnerPetAniInfo != null)
        {
            tempAniName = OwnerPetAniInfo.m_strStandAni;
			m_ListLoadedAniName.Add(tempAniName);
			itor = AnimationLoader.LoadSingleAnimation(tempAniName);
			// The loader's iterator is stepped by hand, waiting one frame per step, until it
			// finishes. Only then is the clip fetched.
			while (itor.MoveNext()) { yield return null; }
			AnimationClip tempAniClip = AnimationLoader.GetAnimationClip(tempAniName);
			if (tempAniClip != null)
			{
				OwnerAni.AddClip(tempAniClip, AniMoveState.Stand.ToString());
				OwnerAni[AniMoveState.Stand.ToString()].wrapMode = WrapMode.Loop;
				OwnerAni[AniMoveState.Stand.ToString()].layer = 1;
				OwnerAni[AniMoveState.Stand.ToString()].weight = 1.0f;
				OwnerAni.CrossFade(AniMoveState.Stand.ToString());
			}
			else
			{
				Debug.LogError("Can not Get Pet Stand Animation. Animation Name : " + tempAniName);
			}
			
			if (canMove)
			{
				tempAniName = OwnerPetAniInfo.m_strWalkAni;
				m_ListLoadedAniName.Add(tempAniName);
				itor = AnimationLoader.LoadSingleAnimation(tempAniName);
				while (itor.MoveNext()) { yield return null; }
				tempAniClip = AnimationLoader.GetAnimationClip(tempAniName);
				if (tempAniClip != null)
				{
					OwnerAni.AddClip(tempAniClip, AniMoveState.Move.ToString());
					OwnerAni[AniMoveState.Move.ToString()].wrapMode = WrapMode.Loop;
					OwnerAni[AniMoveState.Move.ToString()].layer = 1;
					OwnerAni[AniMoveState.Move.ToString()].weight = 1.0f;
					// A speed of 1.5 plays the walk clip at one and a half times its normal rate.
					OwnerAni[AniMoveState.Move.ToString()].speed = 1.5f;
				}
				else
				{
					Debug.LogError("Can not Get Pet Walk Animation. Animation Name : " + tempAniName);
				}
			}
        }
	}

	#endregion
}

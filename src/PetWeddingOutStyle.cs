/*
 * Gives a pet a movable, player-following behaviour with its own stand and walk clips.
 * AddMovingScript attaches a capsule collider, a gravity rigidbody, a movement motor and an
 * animation move controller to the pet, and RemoveMovingScript destroys them again.
 * AddWalkAnimation starts a coroutine that loads the stand and walk clips and records each name it
 * loads in m_ListLoadedAniName. BeRemoved stops that coroutine, releases every recorded name
 * through AnimationLoader and puts the pet back on the Pet layer that OnAwake changed to Player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Loader;

public class PetWeddingOutStyle : PetStyle
{
	private CapsuleCollider     m_ColliderPet = null;
	private Rigidbody           m_RigidbodyPet = null;
	/// <summary>
	/// Each name is added before its load starts, so BeRemoved releases it even when the clip could
	/// not be fetched; a repeated AddWalkAnimation records the same name again.
	/// </summary>
	private List<string>        m_ListLoadedAniName = new List<string>();

	#region PetStyle Interface

	public override PlayerStyleType StyleType
	{
		get { return PlayerStyleType.WeddingOut; }
	}

	public override bool CanMove
	{
		get { return true; }
	}

	public override bool NeedChatBubble
	{
		get { return true; }
	}

	public override void OnAwake ()
	{
		if (OwnerPet != null && OwnerPet.BodyCreated)
		{
			OnBodyCreated ();
			// The pet sits on the Player layer only while this style is active; BeRemoved switches
			// it back to GameLayer.Pet.
			OwnerPet.RefreshPetLayer (GameLayer.Player);
		}
	}

	public override void AddMovingScript ()
	{
		base.AddMovingScript ();

		if (OwnerPet != null)
		{
			GameObject tempPetObj = OwnerPet.gameObject;
			if (tempPetObj != null)
			{
				m_ColliderPet = tempPetObj.AddComponent<CapsuleCollider> ();
				// With height 0.8 along direction 1 (the Y axis), a centre at 0.4 puts the
				// capsule's bottom at y = 0 and its top at y = 0.8.
				m_ColliderPet.center = new Vector3 (0, 0.4f, 0);
				m_ColliderPet.radius = 0.2f;
				m_ColliderPet.height = 0.8f;
				m_ColliderPet.direction = 1;

				m_RigidbodyPet = tempPetObj.AddComponent<Rigidbody> ();
				m_RigidbodyPet.useGravity = true;
				// Freezing X and Z rotation keeps the pet upright while still letting it turn
				// around Y.
				m_RigidbodyPet.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;

				OwnerPet.MovementMotor = tempPetObj.AddComponent<PetMovementMotor>();

				if (OwnerPet.PetAttr != null)
				{
					// The owner is looked up by the pet's BelongID; if no wedding player matches,
					// the motor is left without a follow target.
					NewPlayer tempPlayer = MyWeddingRoomData.GetWeddingPlayerById (OwnerPet.PetAttr.BelongID);
					if (tempPlayer != null)
					{
						OwnerPet.MovementMotor.SetFollowTarget (tempPlayer.transform, 1f, 0.5f);
					}
				}

				tempPetObj.AddComponent<PetAnimationMoveCtrl> ();
			}
		}
	}

	public override void RemoveMovingScript ()
	{
		base.RemoveMovingScript ();

		if (OwnerPet != null)
		{
			GameObject tempObj = OwnerPet.gameObject;
			if (tempObj != null)
			{
				PetAnimationMoveCtrl tempCtrl = tempObj.GetComponent<PetAnimationMoveCtrl> ();
				if (tempCtrl != null)
					GameObject.Destroy (tempCtrl);

				PetMovementMotor tempMotor = tempObj.GetComponent<PetMovementMotor> ();
				if (tempMotor != null)
					GameObject.Destroy (tempMotor);

				// The rigidbody and collider are destroyed through the stored references, not
				// found again with GetComponent.
				if (m_RigidbodyPet != null)
					GameObject.Destroy (m_RigidbodyPet);

				if (m_ColliderPet != null)
					GameObject.Destroy (m_ColliderPet);
			}
		}
	}

	public override void AddWalkAnimation ()
	{
		base.AddWalkAnimation ();

		if (OwnerAni != null && OwnerPetAniInfo != null)
		{
			// CanMove is always true for this style, so the coroutine also loads the walk clip.
			StartCoroutine ("PrepareWalkAnimation", CanMove);
		}
	}

	public override void RemoveWalkAnimation ()
	{ 	
		base.RemoveWalkAnimation (); 

		if (OwnerAni != null) 
		{ 
			OwnerAni.Stop ();
			// These are the two AniMoveState names PrepareWalkAnimation registers clips under.
			DestroyClip (OwnerAni, AniMoveState.Stand.ToString ());
			DestroyClip (OwnerAni, AniMoveState.Move.ToString());
		} 
	}

	public override void BeRemoved ()
	{
		base.BeRemoved ();

		// Stopping the coroutines first means a load still in progress cannot add clips after the
		// names below are released.
		StopAllCoroutines ();

		if (OwnerAni != null)
		{
			OwnerAni.Stop ();
			// Names are released only when OwnerAni exists; otherwise the list is kept.
			foreach (string tempName in m_ListLoadedAniName)
			{
				AnimationLoader.ReleaseSignleAnimation (tempName);
			}
			m_ListLoadedAniName.Clear ();
		}

		if (OwnerPet != null)
		{
			OwnerPet.RefreshPetLayer (GameLayer.Pet);
		}
	}

	#endregion
	

	#region Method

	/// <summary>
	/// Loads the stand clip, loops it on layer 1 and cross-fades to it, then, if canMove, loads the
	/// walk clip and registers it at speed 1.5 without playing it.
	/// </summary>
	private IEnumerator PrepareWalkAnimation (bool canMove)
	{
		IEnumerator itor = null;
		string tempAniName = string.Empty;

		if (OwnerPetAniInfo != null)
		{
			//站立
			tempAniName = OwnerPetAniInfo.m_strStandAni;
			m_ListLoadedAniName.Add (tempAniName);

			itor = PrideLor.Client.Loader.AnimationLoader.LoadSingleAnimation (tempAniName);
			// The loader's enumerator is stepped by hand, costing one frame per step; whatever it
			// yields is discarded.
			while (itor.MoveNext ()) { yield return null; }

			AnimationClip tempAniClip = PrideLor.Client.Loader.AnimationLoader.GetAnimationClip (tempAniName);
			if (tempAniClip != null)
			{
				OwnerAni.AddClip (tempAniClip, AniMoveState.Stand.ToString ());
				OwnerAni[AniMoveState.Stand.ToString()].wrapMode = WrapMode.Loop;
				OwnerAni[AniMoveState.Stand.ToString()].layer = 1;
				OwnerAni[AniMoveState.Stand.ToString()].weight = 1f;

				OwnerAni.CrossFade (AniMoveState.Stand.ToString ());
			}
			else
			{
				// A failed stand clip is only logged; the walk clip is still attempted.
				Debug.LogError ("Can not Get Pet Stand Animation. Animation Name : " + tempAniName);
			}

			if (canMove)
			{
				//移动
				tempAniName = OwnerPetAniInfo.m_strWalkAni;
				m_ListLoadedAniName.Add (tempAniName);

				itor = PrideLor.Client.Loader.AnimationLoader.LoadSingleAnimation (tempAniName);
				while (itor.MoveNext ()) { yield return null; }

				tempAniClip = PrideLor.Client.Loader.AnimationLoader.GetAnimationClip (tempAniName);
				if (tempAniClip != null)
				{
					OwnerAni.AddClip (tempAniClip, AniMoveState.Move.ToString ());
					OwnerAni[AniMoveState.Move.ToString()].wrapMode = WrapMode.Loop;
					OwnerAni[AniMoveState.Move.ToString()].layer = 1;
					OwnerAni[AniMoveState.Move.ToString()].weight = 1f;
					OwnerAni[AniMoveState.Move.ToString()].speed = 1.5f;
				}
				else
				{
					Debug.LogError ("Can not Get Pet Walk Animation. Animation Name : " + tempAniName);
				}
			}
		}
	}

	#endregion
}

/*
 * Runs a pet's idle animations in the world, with an optional couple mode. OnBodyCreated loads
 * four clips into the Standby_01 to Standby_04 slots on layer 2 at weight 0 and then starts a
 * timer. Every 10 seconds Update cross-fades one random slot and blends the layer-1 Stand loop
 * back in. PrepareCoupleAnimation replaces Stand with a looping Couple_Stand and registers
 * one-shot layer-3 clips that PlayCoupleAnimation picks by index. ReleaseCoupleAnimation undoes
 * this and restarts the timer, and BeRemoved releases everything that was loaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Loader;

public class PetWorldStyle : PetStyle
{
	private bool m_bPlayAnimation = false;
	/// <summary>
	/// Seconds gathered since the last random idle action; reset to 0 by PlayRandomAnimation.
	/// </summary>
	private float m_nInterval = 0;
	/// <summary>
	/// Names released in BeRemoved: the Stand source clip and the four standby sources.
	/// </summary>
	private List<string> m_ListLoadedAniName = new List<string>();
	/// <summary>
	/// Every couple asset name, including the Couple_Stand source, whose clip and loader reference
	/// ReleaseCoupleAnimation drops.
	/// </summary>
	private List<string> m_ListLoadedCoupleAniName = new List<string>();
	/// <summary>
	/// Only the random couple clips, in comma order, so PlayCoupleAnimation's index matches their
	/// position in the configured string.
	/// </summary>
	private List<string> m_listEachOtherCoupleAniName = new List<string>();

	/// <summary>
	/// These four names are clip keys on OwnerAni, not asset names; PrepareStandbyAnimation fills
	/// them by list index 0 to 3.
	/// </summary>
	private string Standby_01
	{
		get { return "Standby_01"; }
	}

	private string Standby_02
	{
		get { return "Standby_02"; }
	}

	private string Standby_03
	{
		get { return "Standby_03"; }
	}

	private string Standby_04
	{
		get { return "Standby_04"; }
	}

	private string Couple_Stand
	{
		get { return "Couple_Stand"; }
	}

	#region PetStyle Interface

	public override PlayerStyleType StyleType
	{
		get { return PlayerStyleType.World; }
	}

	public override bool NeedChatBubble
	{
		get { return false; }
	}

	public override void OnAwake ()
	{
		if (OwnerPet != null && OwnerPet.BodyCreated)
		{
			OnBodyCreated ();
		}
	}

	public override void ReAwake ()
	{
		if (OwnerPet != null && OwnerPet.BodyCreated && OwnerAni != null)
		{
			// Skips the cross-fade until PrepareStandAnimation has registered the Stand clip.
			if (OwnerAni.GetClip(AniMoveState.Stand.ToString()) != null)
				OwnerAni.CrossFade (AniMoveState.Stand.ToString ());
		}
	}

	public override void AddWalkAnimation ()
	{
		base.AddWalkAnimation ();

		if (OwnerAni != null && OwnerPetAniInfo != null)
		{
			StartCoroutine ("PrepareStandAnimation", OwnerPetAniInfo.m_strStandAni);
		}
	}

	public override void RemoveWalkAnimation ()
	{ 	
		base.RemoveWalkAnimation (); 

		if (OwnerAni != null) 
		{ 
			OwnerAni.Stop ();
			// Only Stand is removed here; the standby clips stay until BeRemoved.
			DestroyClip (OwnerAni, AniMoveState.Stand.ToString ());
		} 
	}

	public override void OnBodyCreated ()
	{
		base.OnBodyCreated ();

		if (OwnerAni != null && OwnerPetAniInfo != null)
		{
			List<string> tempAniNameList = new List<string>();
			// Index 0 lands in Standby_01, so the special clip is one of the four random idle
			// picks.
			tempAniNameList.Add (OwnerPetAniInfo.m_strSpecialAni);
			tempAniNameList.Add (OwnerPetAniInfo.m_strStandbyAni_01);
			tempAniNameList.Add (OwnerPetAniInfo.m_strStandbyAni_02);
			tempAniNameList.Add (OwnerPetAniInfo.m_strStandbyAni_03);
			StartCoroutine ("PrepareStandbyAnimation", tempAniNameList);
		}
	}

	public override void BeRemoved ()
	{
		base.BeRemoved ();

		StopAllCoroutines ();

		// Runs first so couple clips are removed and released as well; as a side effect it turns
		// the random timer back on.
		ReleaseCoupleAnimation ();

		if (OwnerAni != null)
		{
			OwnerAni.Stop ();

			DestroyClip (OwnerAni, Standby_01);
			DestroyClip (OwnerAni, Standby_02);
			DestroyClip (OwnerAni, Standby_03);
			DestroyClip (OwnerAni, Standby_04);

			for (int i = 0, max = m_ListLoadedAniName.Count; i < max; i++)
			{
				AnimationLoader.ReleaseSignleAnimation (m_ListLoadedAniName[i]);
			}
			m_ListLoadedAniName.Clear ();
		}
	}

	/// <summary>
	/// A public coroutine that the caller must start. The random timer keeps running until both
	/// loads finish, so a standby action can still fire while they are loading.
	/// </summary>
	public IEnumerator PrepareCoupleAnimation (bool isBoy)
	{
		if (OwnerPetAniInfo != null)
		{
			string tempAniName = string.Empty;
			string[] tempStrArray = null;

			if (isBoy)
			{
				tempAniName = OwnerPetAniInfo.m_strCoupleBoyStandbyAni;
				// No trimming is done: "a,b" yields two names, and "a, b" yields "a" and " b".
				tempStrArray = OwnerPetAniInfo.m_strCoupleBoyAni.Split (',');
			}
			else
			{
				tempAniName = OwnerPetAniInfo.m_strCoupleGirlStandbyAni;
				tempStrArray = OwnerPetAniInfo.m_strCoupleGirlAni.Split (',');
			}

			IEnumerator itor = PrepareCoupleStandAnimation (tempAniName);
			while (itor.MoveNext ()) { yield return null; }

			itor = PrepareCoupleRandomAnimation (tempStrArray);
			while (itor.MoveNext ()) { yield return null; }

			// Pauses idle actions and zeroes the interval while couple mode is active.
			PlayRandomAnimation (false);
		}
	}

	public void ReleaseCoupleAnimation ()
	{
		if (OwnerAni != null)
		{
			OwnerAni.Stop ();

			DestroyClip (OwnerAni, Couple_Stand);

			for (int i = 0, max = m_ListLoadedCoupleAniName.Count; i < max; i++)
			{
				string tempName = m_ListLoadedCoupleAniName[i];
				DestroyClip (OwnerAni, tempName);
				PrideLor.Client.Loader.AnimationLoader.ReleaseSignleAnimation (tempName);
			}
			m_ListLoadedCoupleAniName.Clear ();
			// With this list empty, PlayCoupleAnimation does nothing until the couple clips are
			// prepared again.
			m_listEachOtherCoupleAniName.Clear ();

			if (OwnerPet != null && OwnerPet.BodyCreated && OwnerAni.GetClip(AniMoveState.Stand.ToString()) != null)
				OwnerAni.CrossFade (AniMoveState.Stand.ToString ());

			// The idle timer restarts from zero.
			PlayRandomAnimation (true);
		}
	}

	public void PlayCoupleAnimation (int aniIndex)
	{
		// An index past the loaded names is ignored; with two names, index 2 does nothing.
		if (aniIndex < m_listEachOtherCoupleAniName.Count)
		{
			string tempAniName = m_listEachOtherCoupleAniName[aniIndex];
			if (OwnerAni != null)
			{
				if (OwnerAni[tempAniName] != null)
					OwnerAni.CrossFade (tempAniName);
				// Couple_Stand is blended back to full weight so the layer-2 loop keeps playing
				// under the layer-3 one-shot.
				if (OwnerAni[Couple_Stand] != null)
					OwnerAni.Blend (Couple_Stand, 1f);
			}
		}
	}

	#endregion

	#region Method

	private void Update ()
	{
		if (OwnerPet != null && OwnerPet.BodyCreated && m_bPlayAnimation)
		{
			m_nInterval += Time.deltaTime;
			if (m_nInterval >= 10)
			{
				// Subtracting instead of zeroing keeps the overshoot; 10.03 seconds leaves 0.03
				// toward the next action.
				m_nInterval -= 10;

				RandomActionAni ();
			}
		}
	}

	private void PlayRandomAnimation (bool isPlay)
	{
		m_bPlayAnimation = isPlay;
		m_nInterval = 0;
	}

	private void RandomActionAni ()
	{
		// The integer overload excludes its maximum, so tempIndex is 0 to 3, one value per standby
		// slot.
		int tempIndex = UnityEngine.Random.Range (0, 4);

		if (OwnerAni != null)
		{
			if (tempIndex == 0)
			{
				if (OwnerAni[Standby_01] != null)
					OwnerAni.CrossFade (Standby_01);
				// Stand is blended back to weight 1 so the layer-1 loop stays underneath the
				// one-shot standby clip.
				if (OwnerAni[AniMoveState.Stand.ToString()] != null)
					OwnerAni.Blend (AniMoveState.Stand.ToString(), 1f);
			}
			else if (tempIndex == 1)
			{
				if (OwnerAni[Standby_02] != null)
					OwnerAni.CrossFade (Standby_02);
				if (OwnerAni[AniMoveState.Stand.ToString()] != null)
					OwnerAni.Blend (AniMoveState.Stand.ToString(), 1f);
			}
			else if (tempIndex == 2)
			{
				if (OwnerAni[Standby_03] != null)
					OwnerAni.CrossFade (Standby_03);
				if (OwnerAni[AniMoveState.Stand.ToString()] != null)
					OwnerAni.Blend (AniMoveState.Stand.ToString(), 1f);
			}
			else if (tempIndex == 3)
			{
				if (OwnerAni[Standby_04] != null)
					OwnerAni.CrossFade (Standby_04);
				if (OwnerAni[AniMoveState.Stand.ToString()] != null)
					OwnerAni.Blend (AniMoveState.Stand.ToString(), 1f);
			}
		}
	}

	private IEnumerator PrepareStandAnimation (string aniName)
	{
		// The name is recorded before loading, so it is released even if the clip is missing.
		m_ListLoadedAniName.Add (aniName);

		IEnumerator itor = PrideLor.Client.Loader.AnimationLoader.LoadSingleAnimation (aniName);
		while (itor.MoveNext ()) { yield return null; }

		AnimationClip tempAniClip = PrideLor.Client.Loader.AnimationLoader.GetAnimationClip (aniName);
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
			Debug.LogError ("Can not Get Pet Stand Animation. Animation Name : " + aniName);
		}
	}

	private IEnumerator PrepareStandbyAnimation (List<string> aniNameList)
	{
		IEnumerator itor = null;
		string tempAniName = string.Empty;

		for (int i = 0; i < aniNameList.Count; i++)
		{
			tempAniName = aniNameList[i];
			m_ListLoadedAniName.Add (tempAniName);

			itor = PrideLor.Client.Loader.AnimationLoader.LoadSingleAnimation (tempAniName);
			while (itor.MoveNext ()) { yield return null; }

			AnimationClip tempAniClip = PrideLor.Client.Loader.AnimationLoader.GetAnimationClip (tempAniName);
			if (tempAniClip != null)
			{
				string tempClipName = string.Empty;
				// OnBodyCreated always passes four names, so every index maps to a slot.
				if (i == 0)			tempClipName = Standby_01;
				else if (i == 1)	tempClipName = Standby_02;
				else if (i == 2)	tempClipName = Standby_03;
				else if (i == 3)	tempClipName = Standby_04;

				OwnerAni.AddClip (tempAniClip, tempClipName);
				// Standby clips play once and start silent at weight 0 until RandomActionAni
				// cross-fades one of them.
				OwnerAni[tempClipName].wrapMode = WrapMode.Once;
				OwnerAni[tempClipName].layer = 2;
				OwnerAni[tempClipName].weight = 0f;
			}
			else
			{
				Debug.LogError ("Can not Get Pet Animation. Animation Name : " + tempAniName);
			}
		}

		// The timer starts only after all four loads have finished.
		PlayRandomAnimation (true);
	}

	private IEnumerator PrepareCoupleStandAnimation (string aniName)
	{
		m_ListLoadedCoupleAniName.Add (aniName);

		IEnumerator itor = PrideLor.Client.Loader.AnimationLoader.LoadSingleAnimation (aniName);
		while (itor.MoveNext ()) { yield return null; }

		AnimationClip tempAniClip = PrideLor.Client.Loader.AnimationLoader.GetAnimationClip (aniName);
		if (OwnerAni != null && tempAniClip != null)
		{
			OwnerAni.AddClip (tempAniClip, Couple_Stand);
			OwnerAni[Couple_Stand].wrapMode = WrapMode.Loop;
			OwnerAni[Couple_Stand].layer = 2;
			OwnerAni[Couple_Stand].weight = 1f;

			// Stand is stopped so that Couple_Stand, not the world stand loop, is the base pose in
			// couple mode.
			OwnerAni.Stop (AniMoveState.Stand.ToString());
			OwnerAni.CrossFade (Couple_Stand);
		}
		else
		{
			Debug.LogError ("Can not Get Pet Couple Animation. Animation Name : " + aniName);
		}
	}

	private IEnumerator PrepareCoupleRandomAnimation (string[] aniArray)
	{
		for (int i = 0; i < aniArray.Length; i++)
		{
			string tempAniName = aniArray[i];
			// The name is added to both lists even if fetching fails, which keeps index positions
			// aligned; PlayCoupleAnimation's null check then skips that entry.
			m_ListLoadedCoupleAniName.Add (tempAniName);
			m_listEachOtherCoupleAniName.Add (tempAniName);

			IEnumerator itor = PrideLor.Client.Loader.AnimationLoader.LoadSingleAnimation (tempAniName);
			while (itor.MoveNext ()) { yield return null; }

			AnimationClip tempAniClip = PrideLor.Client.Loader.AnimationLoader.GetAnimationClip (tempAniName);
			if (OwnerAni != null && tempAniClip != null)
			{
				OwnerAni.AddClip (tempAniClip, tempAniName);
				OwnerAni[tempAniName].wrapMode = WrapMode.Once;
				// Layer 3 sits above Couple_Stand on layer 2, so a cross-faded couple clip
				// overrides the base loop while it plays.
				OwnerAni[tempAniName].layer = 3;
				OwnerAni[tempAniName].weight = 0f;
			}
			else
			{
				Debug.LogError ("Can not Get Pet Couple Animation. Animation Name : " + tempAniName);
			}
		}
	}

	#endregion
}

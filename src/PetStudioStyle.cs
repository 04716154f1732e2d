/*
 * Drives a pet's animation in the studio style, where the pet never walks. The base setup path
 * loads one looping stand clip. A second coroutine loads four one-shot standby clips, and once
 * they finish, Update plays one of them at random every ten seconds. A couple mode can replace
 * this: PrepareCoupleAnimation loads a couple stand loop and a comma-separated list of couple
 * clips and pauses the random idle, PlayCoupleAnimation plays those clips by index, and
 * ReleaseCoupleAnimation removes them and resumes idling. Every loaded name is recorded so
 * BeRemoved can release it through AnimationLoader.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PrideLor.Client.Data.Pet;
using PrideLor.Client.Data.Item;
using PrideLor.Client.Common;
using PrideLor.Client.Loader;

public class PetStudioStyle : PetStyle
{
    /// <summary>
    /// When true, Update counts time toward the next random standby. It is set only through
    /// PlayRandomAnimation.
    /// </summary>
    private bool m_bPlayAnimation = false;
    /// <summary>
    /// Seconds accumulated since the last random standby. It is reset to zero whenever
    /// PlayRandomAnimation runs.
    /// </summary>
    private float m_nInterval = 0;
    /// <summary>
    /// Loader names for the stand and standby clips. Each name is appended before its load starts,
    /// so BeRemoved also releases a name whose clip failed to load.
    /// </summary>
    private List<string> m_ListLoadedAniName = new List<string>();
    /// <summary>
    /// Loader names for the couple stand and couple clips. ReleaseCoupleAnimation both destroys
    /// these clips and releases these names.
    /// </summary>
    private List<string> m_ListLoadedCoupleAniName = new List<string>();
    /// <summary>
    /// Couple clip names in their order in the comma-separated list. PlayCoupleAnimation indexes
    /// into this list.
    /// </summary>
    private List<string> m_listEachOtherCoupleAniName = new List<string>();

    /// <summary>
    /// The four standby clips are registered on the Animation under these slot names, not under
    /// their loader names.
    /// </summary>
    private string Standby_01 { get { return "Standby_01"; } }
    private string Standby_02 { get { return "Standby_02"; } }
    private string Standby_03 { get { return "Standby_03"; } }
    private string Standby_04 { get { return "Standby_04"; } }
    /// <summary>
    /// The couple stand loop is registered under its own name, apart from Stand, so both clips can
    /// exist on the Animation at once.
    /// </summary>
    private string Couple_Stand { get { return "Couple_Stand"; } }

    public override PlayerStyleType StyleType
    {
        get
        {
            return PlayerStyleType.Studio;
        }
    }

    public override bool NeedChatBubble
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// PetStyle.Awake calls this after finding the Pet. If the body already exists, the full setup
    /// runs at once; otherwise nothing happens here.
    /// </summary>
    public override void OnAwake()
    {
        if (OwnerPet != null && OwnerPet.BodyCreated)
        {
            this.OnBodyCreated();
        }
    }

    /// <summary>
    /// Restarts the stand loop without reloading anything, but only if the body exists and the
    /// Stand clip is still registered.
    /// </summary>
    public override void ReAwake()
    {
        if (OwnerPet != null && OwnerPet.BodyCreated)
        {
            if (OwnerAni != null && OwnerAni.GetClip(AniMoveState.Stand.ToString()) != null)
            {
                OwnerAni.CrossFade(AniMoveState.Stand.ToString());
            }
        }
    }

    /// <summary>
    /// StartCoroutine by string name invokes the private PrepareStandAnimation, so renaming that
    /// method breaks this without a compile error. The base ChangeMoveAnimation reaches this during
    /// OnBodyCreated.
    /// </summary>
    public override void AddWalkAnimation()
    {
        base.AddWalkAnimation();
        if (OwnerAni != null && OwnerPetAniInfo != null)
        {
            base.StartCoroutine("PrepareStandAnimation", OwnerPetAniInfo.m_strStandAni);
        }
    }

    /// <summary>
    /// Stops every clip on the Animation, not only Stand, then removes and destroys the Stand clip.
    /// Its loader name stays recorded until BeRemoved.
    /// </summary>
    public override void RemoveWalkAnimation()
    {
        base.RemoveWalkAnimation();

        if (OwnerAni != null)
        {
            OwnerAni.Stop();
            DestroyClip(OwnerAni,AniMoveState.Stand.ToString());
        }
    }

    public override void OnBodyCreated()
    {
        // The base call must run first. It sets OwnerAni and OwnerPetAniInfo, which the checks
        // below rely on, and through ChangeMoveAnimation it already starts the stand clip load.
        base.OnBodyCreated();
        // Title visibility follows the studio setting instead of always showing.
        OwnerPet.PetTitle.gameObject.SetActive(StudioData.m_ShowPetTitle);

        if (OwnerAni != null && OwnerPetAniInfo != null)
        {
            // Order matters here: PrepareStandbyAnimation maps index 0 to Standby_01 through index
            // 3 to Standby_04, so the special clip becomes Standby_01.
            List<string> m_ListLoadAni = new List<string>();
            m_ListLoadAni.Add(OwnerPetAniInfo.m_strSpecialAni);
            m_ListLoadAni.Add(OwnerPetAniInfo.m_strStandbyAni_01);
            m_ListLoadAni.Add(OwnerPetAniInfo.m_strStandbyAni_02);
            m_ListLoadAni.Add(OwnerPetAniInfo.m_strStandbyAni_03);
            base.StartCoroutine("PrepareStandbyAnimation", m_ListLoadAni);
        }
    }

    public override void BeRemoved()
    {
        // base.BeRemoved runs RemoveWalkAnimation, which stops all clips and destroys Stand.
        // Stopping coroutines next keeps a pending load from adding clips after teardown.
        base.BeRemoved();
        base.StopAllCoroutines();
        // Couple clips and their loader entries are freed before the standby clips below.
        this.ReleaseCoupleAnimation();

        if (OwnerAni != null)
        {
            OwnerAni.Stop();
            DestroyClip(OwnerAni, Standby_01);
            DestroyClip(OwnerAni, Standby_02);
            DestroyClip(OwnerAni, Standby_03);
            DestroyClip(OwnerAni, Standby_04);
            using (List<string>.Enumerator itor = m_ListLoadedAniName.GetEnumerator())
            {
                while (itor.MoveNext())
                {
                    // Releases every recorded stand and standby name once per list entry,
                    // including repeated entries from repeated walk setups.
                    AnimationLoader.ReleaseSignleAnimation(itor.Current);
                }
            }
            m_ListLoadedAniName.Clear();
        }
    }

    /// <summary>
    /// isBoy picks the boy or girl couple set. The two loaders are driven by hand with MoveNext, so
    /// each of their steps costs one frame here, and the stand loop is ready before the couple
    /// clips load. Random idling stops only after both loaders finish.
    /// </summary>
    public IEnumerator PrepareCoupleAnimation(bool isBoy)
    {
        if (OwnerPetAniInfo != null)
        {
            string tempAniName = string.Empty;
            string[] tempStrArray = null;
            if (isBoy)
            {
                tempAniName = OwnerPetAniInfo.m_strCoupleBoyStandbyAni;
                // For example, "a,b,c" gives three clips, which PlayCoupleAnimation addresses as
                // indexes 0, 1 and 2.
                tempStrArray = OwnerPetAniInfo.m_strCoupleBoyAni.Split(',');
            }
            else
            {
                tempAniName = OwnerPetAniInfo.m_strCoupleGirlStandbyAni;
                tempStrArray = OwnerPetAniInfo.m_strCoupleGirlAni.Split(',');
            }

            IEnumerator itor = PrepareCoupleStandAnimation(tempAniName);
            while (itor.MoveNext())
            {
                yield return null;
            }

            itor = PrepareCoupleRandomAnimation(tempStrArray);
            while (itor.MoveNext())
            {
                yield return null;
            }

            PlayRandomAnimation(false);
        }
    }

    /// <summary>
    /// Also clears the index list, so PlayCoupleAnimation does nothing until couple clips are
    /// prepared again. Afterwards the stand loop resumes if it is still registered, and random
    /// standbys restart with a fresh interval.
    /// </summary>
    public void ReleaseCoupleAnimation()
    {
        if (OwnerAni != null)
        {
            OwnerAni.Stop();
            DestroyClip(OwnerAni, Couple_Stand);
            using (List<string>.Enumerator itor = m_ListLoadedCoupleAniName.GetEnumerator())
            {
                while (itor.MoveNext())
                {
                    DestroyClip(OwnerAni, itor.Current);
                    AnimationLoader.ReleaseSignleAnimation(itor.Current);
                }
            }
            m_ListLoadedCoupleAniName.Clear();
            m_listEachOtherCoupleAniName.Clear();

            if (OwnerPet != null && OwnerPet.BodyCreated)
            {
                if (OwnerAni.GetClip(AniMoveState.Stand.ToString()) != null)
                {
                    OwnerAni.CrossFade(AniMoveState.Stand.ToString());
                }
            }

            PlayRandomAnimation(true);
        }
    }

    /// <summary>
    /// An index at or past the end is ignored. The chosen clip cross-fades in on layer 3, and
    /// Couple_Stand is blended at full weight so the couple stand loop keeps playing beneath the
    /// one-shot clip.
    /// </summary>
    public void PlayCoupleAnimation(int aniIndex)
    {
        if (aniIndex < m_listEachOtherCoupleAniName.Count)
        {
            string tempAni = m_listEachOtherCoupleAniName[aniIndex];
            if (OwnerAni != null)
            {
                if (OwnerAni[tempAni] != null)
                {
                    OwnerAni.CrossFade(tempAni);
                }
                if (OwnerAni[Couple_Stand] != null)
                {
                    OwnerAni.Blend(Couple_Stand, 1f);
                }
            }
        }
    }

    void Update()
    {
        if (OwnerPet != null && OwnerPet.BodyCreated)
        {
            if (m_bPlayAnimation)
            {
                // Subtracting 10 instead of resetting keeps the remainder. A frame that brings the
                // total to 10.03 leaves 0.03, so the ten-second rhythm does not drift with frame
                // length.
                m_nInterval += Time.deltaTime;
                if (m_nInterval >= 10f)
                {
                    m_nInterval -= 10f;
                    RandomActionAni();
                }
            }
        }
    }

    /// <summary>
    /// Both starting and stopping restart the interval, so the first random standby comes a full
    /// ten seconds after this call.
    /// </summary>
    private void PlayRandomAnimation(bool isPlay)
    {
        m_bPlayAnimation = isPlay;
        m_nInterval = 0f;
    }

    private void RandomActionAni()
    {
        // The integer overload excludes the upper bound, so Type is 0 to 3, one value per standby
        // slot, each equally likely.
        int Type = Random.Range(0, 4);
        if (OwnerAni != null)
        {
            // In every case the chosen standby one-shot cross-fades on layer 2, and the Stand loop
            // is blended back in beneath it. If a slot's clip failed to load, only the blend
            // happens.
            if (Type == 0)
            {
                if (OwnerAni[Standby_01] != null)
                {
                    OwnerAni.CrossFade(Standby_01);
                }
                if (OwnerAni[AniMoveState.Stand.ToString()] != null)
                {
                    OwnerAni.Blend(AniMoveState.Stand.ToString());
                }
            }
            else if (Type == 1)
            {
                if (OwnerAni[Standby_02] != null)
                {
                    OwnerAni.CrossFade(Standby_02);
                }
                if (OwnerAni[AniMoveState.Stand.ToString()] != null)
                {
                    OwnerAni.Blend(AniMoveState.Stand.ToString());
                }
            }
            else if (Type == 2)
            {
                if (OwnerAni[Standby_03] != null)
                {
                    OwnerAni.CrossFade(Standby_03);
                }
                if (OwnerAni[AniMoveState.Stand.ToString()] != null)
                {
                    OwnerAni.Blend(AniMoveState.Stand.ToString());
                }
            }
            else if (Type == 3)
            {
                if (OwnerAni[Standby_04] != null)
                {
                    OwnerAni.CrossFade(Standby_04);
                }
                if (OwnerAni[AniMoveState.Stand.ToString()] != null)
                {
                    OwnerAni.Blend(AniMoveState.Stand.ToString());
                }
            }
        }
    }

    /// <summary>
    /// Registers the loaded clip as Stand, looping on layer 1 at full weight, and fades into it. A
    /// missing clip is only logged, which leaves no Stand clip for ReAwake or the Stand checks to
    /// find.
    /// </summary>
    private IEnumerator PrepareStandAnimation(string aniName)
    {
        m_ListLoadedAniName.Add(aniName);
        IEnumerator itor = AnimationLoader.LoadSingleAnimation(aniName);
        while (itor.MoveNext())
        {
            yield return null;
        }

        AnimationClip clip = AnimationLoader.GetAnimationClip(aniName);
        if (clip != null)
        {
            OwnerAni.AddClip(clip, AniMoveState.Stand.ToString());
            OwnerAni[AniMoveState.Stand.ToString()].wrapMode = WrapMode.Loop;
            OwnerAni[AniMoveState.Stand.ToString()].layer = 1;
            OwnerAni[AniMoveState.Stand.ToString()].weight = 1f;
            OwnerAni.CrossFade(AniMoveState.Stand.ToString());
        }
        else
        {
            Debug.LogError("Can not Get Pet Stand Animation. Animation Name : " + aniName);
        }
    }

    private IEnumerator PrepareStandbyAnimation(List<string> aniNameList)
    {
        IEnumerator itor = null;
        string tempAniName = string.Empty;
        // Names load strictly one after another, and each loader step costs one frame here.
        for (int i = 0; i < aniNameList.Count; i++)
        {
            tempAniName = aniNameList[i];
            m_ListLoadedAniName.Add(tempAniName);
            itor = AnimationLoader.LoadSingleAnimation(tempAniName);
            while (itor.MoveNext())
            {
                yield return null;
            }

            AnimationClip clip = AnimationLoader.GetAnimationClip(tempAniName);
            if (clip != null)
            {
                string tempClipName = string.Empty;
                if (i == 0)
                {
                    tempClipName = Standby_01;

                }
                else if (i == 1)
                {
                    tempClipName = Standby_02;
                }
                else if (i == 2)
                {
                    tempClipName = Standby_03;
                }
                else if(i == 3)
                {
                    tempClipName = Standby_04;
                }
                // Standby clips play once on layer 2 and start at zero weight, so they stay silent
                // until RandomActionAni cross-fades one in.
                OwnerAni.AddClip(clip, tempClipName);
                OwnerAni[tempClipName].wrapMode = WrapMode.Once;
                OwnerAni[tempClipName].layer = 2;
                OwnerAni[tempClipName].weight = 0f;
            }
            else
            {
                Debug.LogError("Can not Get Pet Animation. Animation Name : " + tempAniName);
            }
        }

        // Random idling starts only here, after every standby load has finished or failed.
        this.PlayRandomAnimation(true);
    }

    /// <summary>
    /// The couple stand follows the same pattern, looping on layer 2 at full weight. Stand is
    /// stopped before the cross-fade so the couple loop replaces it instead of mixing with it.
    /// </summary>
    private IEnumerator PrepareCoupleStandAnimation(string aniName)
    {
        m_ListLoadedCoupleAniName.Add(aniName);
        IEnumerator itor = AnimationLoader.LoadSingleAnimation(aniName);
        while (itor.MoveNext())
        {
            yield return null;
        }

        AnimationClip clip = AnimationLoader.GetAnimationClip(aniName);
        if (OwnerAni != null && clip != null)
        {
            OwnerAni.AddClip(clip, Couple_Stand);
            OwnerAni[Couple_Stand].wrapMode = WrapMode.Loop;
            OwnerAni[Couple_Stand].layer = 2;
            OwnerAni[Couple_Stand].weight = 1f;
            OwnerAni.Stop(AniMoveState.Stand.ToString());
            OwnerAni.CrossFade(Couple_Stand);
        }
        else
        {
            Debug.LogError("Can not Get Pet Couple Animation. Animation Name : " + aniName);
        }
    }

    /// <summary>
    /// Each name goes into both lists before loading, so PlayCoupleAnimation indexes stay aligned
    /// with the string order even when a clip fails to load. Such an index then finds no clip, and
    /// only the Couple_Stand blend happens.
    /// </summary>
    private IEnumerator PrepareCoupleRandomAnimation(string[] aniArray)
    {
        for (int i = 0; i < aniArray.Length; i++)
        {
            string tempAniName = aniArray[i];
            m_ListLoadedCoupleAniName.Add(tempAniName);
            m_listEachOtherCoupleAniName.Add(tempAniName);

            IEnumerator itor = AnimationLoader.LoadSingleAnimation(tempAniName);
            while (itor.MoveNext())
            {
                yield return null;
            }

            AnimationClip clip = AnimationLoader.GetAnimationClip(tempAniName);
            if (OwnerAni != null && clip != null)
            {
                // Couple clips are registered under their own loader names as one-shots on layer 3
                // at zero weight, above both stand loops.
                OwnerAni.AddClip(clip, tempAniName);
                OwnerAni[tempAniName].wrapMode = WrapMode.Once;
                OwnerAni[tempAniName].layer = 3;
                OwnerAni[tempAniName].weight = 0;
            }
            else
            {
                Debug.LogError("Can not Get Pet Couple Animation. Animation Name : " + tempAniName);
            }
        }
    }
}

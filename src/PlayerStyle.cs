using System.Collections;
using UnityEngine;
using PrideLor.Client.Common;
using PrideLor.Client.Loader;
using PrideLor.Client.Data.PlayerMotion;
using PrideLor.Client.Data.StaticData;

/// <summary>
/// How a player behaves in one kind of scene: which scripts move it and which clips it plays.
/// NewPlayer.CurrentStyle adds one style at a time; the style takes over once the body exists.
/// </summary>
public class PlayerStyle : MonoBehaviour
{
    private NewPlayer m_OwnerPlayer = null;
    private Animation m_OwnerAni = null;
    private PlayerMoveType m_RealMoveType = PlayerMoveType.Walk;

    public NewPlayer OwnerPlayer
    {
        get { return m_OwnerPlayer; }
    }

    public Animation OwnerAni
    {
        get { return m_OwnerAni; }
    }

    public virtual PlayerStyleType StyleType
    {
        get { return PlayerStyleType.None; }
    }

    public virtual bool CanMove
    {
        get { return false; }
    }

    public virtual PlayerMoveType StyleMoveType
    {
        get { return PlayerMoveType.Walk; }
    }

    public virtual bool NeedChatBubble
    {
        get { return true; }
    }

    public PlayerMoveType RealMoveType
    {
        get { return m_RealMoveType; }
    }

    private void Awake()
    {
        m_OwnerPlayer = gameObject.GetComponent<NewPlayer>();
        OnAwake();
    }

    public virtual void OnAwake() { }

    public virtual void ReAwake() { }

    /// <summary>
    /// Sent by NewPlayer when its body is made: takes the body's animation, adds the moving
    /// scripts and the walk clips.
    /// </summary>
    public virtual void OnBodyCreated()
    {
        if (m_OwnerPlayer != null && m_OwnerPlayer.BodyCreated)
        {
            m_OwnerAni = m_OwnerPlayer.RoleBody.GetComponent<Animation>();
            if (m_OwnerAni == null)
            {
                m_OwnerAni = m_OwnerPlayer.RoleBody.AddComponent<Animation>();
            }
            AddMovingScript();
            ChangeMoveAnimation();
        }
        else
        {
            Debug.LogError("Body is not create.");
        }
    }

    public virtual void AddMovingScript() { }

    public virtual void RemoveMovingScript() { }

    public virtual void AddWalkAnimation() { }

    public virtual void RemoveWalkAnimation() { }

    public virtual void RefreshVIPAnimation() { }

    public virtual void BeRemoved()
    {
        RemoveWalkAnimation();
        RemoveMovingScript();
        if (m_strShowDanceAni != null)
        {
            DestroyClip(m_OwnerAni, ShowDance);
            AnimationLoader.ReleaseSignleAnimation(m_strShowDanceAni);
            m_strShowDanceAni = null;
        }
    }

    // The guide's dance of each sex, and the state it plays as.
    private const string GuideDanceBoy = "Boy_Guide_Dance";
    private const string GuideDanceGirl = "Girl_Guide_Dance";
    private const string ShowDance = "ShowDance";
    private string m_strShowDanceAni = null;

    /// <summary>
    /// The guide's match (GuideOsuMatch.NpcShowDance, PlayerShowDance) has the dancer show the
    /// guide's dance: it plays once, and its clip's end tells the match that the teacher's
    /// (NpcFinishShowDance) or the player's (PlayerFinishShowDance) dance is over.
    /// </summary>
    private IEnumerator OnShowDance(GameObject caller)
    {
        if (m_OwnerAni == null)
        {
            yield break;
        }
        // The clip's events come to the body's animation: the noticer hands them to the caller.
        CAniEventNoticer noticer = m_OwnerAni.gameObject.GetComponent<CAniEventNoticer>();
        if (noticer == null)
        {
            noticer = m_OwnerAni.gameObject.AddComponent<CAniEventNoticer>();
        }
        noticer.Bind(m_OwnerAni, caller);
        if (m_strShowDanceAni == null)
        {
            string aniName = m_OwnerPlayer.RoleAttr.IsBoy ? GuideDanceBoy : GuideDanceGirl;
            IEnumerator itor = AnimationLoader.LoadSingleAnimation(aniName);
            while (itor.MoveNext())
            {
                yield return null;
            }
            m_strShowDanceAni = aniName;
            AnimationClip clip = AnimationLoader.GetAnimationClip(aniName);
            if (clip == null || m_OwnerAni == null)
            {
                yield break;
            }
            m_OwnerAni.AddClip(clip, ShowDance);
            AnimationEvent finish = new AnimationEvent();
            finish.time = clip.length;
            finish.functionName = (m_OwnerPlayer == MainGame.NpcPlayer) ? "NpcFinishShowDance" : "PlayerFinishShowDance";
            noticer.AddAniEvent(ShowDance, finish);
        }
        if (m_OwnerAni.GetClip(ShowDance) != null)
        {
            m_OwnerAni[ShowDance].wrapMode = WrapMode.Once;
            m_OwnerAni.Play(ShowDance);
        }
    }

    public void DestroyClip(Animation ani, string clipName)
    {
        if (ani != null)
        {
            AnimationClip tempClip = ani.GetClip(clipName);
            if (tempClip != null)
            {
                ani.RemoveClip(tempClip);
            }
        }
    }

    public void PlayMoveAnimation(AniMoveState aniMoveState)
    {
        if (m_OwnerAni == null)
        {
            return;
        }

        if (aniMoveState == AniMoveState.Stand)
        {
            if (m_OwnerAni.GetClip(AniMoveState.Stand.ToString()) != null)
            {
                m_OwnerAni.CrossFade(AniMoveState.Stand.ToString(), 0.3f);
            }
        }
        else if (aniMoveState == AniMoveState.Move && CanMove)
        {
            if (m_OwnerAni.GetClip(AniMoveState.Move.ToString()) != null)
            {
                m_OwnerAni.CrossFade(AniMoveState.Move.ToString(), 0.3f);
            }
        }
    }

    /// <summary>
    /// Puts on the walk clips of the player's move type (a transformed player uses its own).
    /// </summary>
    public void ChangeMoveAnimation()
    {
        if (m_OwnerPlayer == null || !m_OwnerPlayer.BodyCreated)
        {
            return;
        }

        RemoveWalkAnimation();
        AddWalkAnimation();
        m_RealMoveType = StyleMoveType == PlayerMoveType.Fly ? m_OwnerPlayer.PlayerMoveType : PlayerMoveType.Walk;
    }

    /// <summary>
    /// The move clips as a fitted cloth makes them: fitted wings let a flying style fly.
    /// </summary>
    public void ChangeMoveAnimation(uint nItemType, ItemCloth_Type clothType)
    {
        if (m_OwnerPlayer == null || !m_OwnerPlayer.BodyCreated)
        {
            return;
        }

        RemoveWalkAnimation();
        AddWalkAnimation();
        if (clothType == ItemCloth_Type.ItemCloth_Type_Wing)
        {
            m_RealMoveType = (StyleMoveType == PlayerMoveType.Fly && nItemType != 0) ? PlayerMoveType.Fly : PlayerMoveType.Walk;
        }
    }

    /// <summary>
    /// A transformed player stands with its transform's idle clip.
    /// </summary>
    public bool IsNeedTransIdleAni()
    {
        return m_OwnerPlayer != null && m_OwnerPlayer.RoleAttr.TransformID != 0;
    }

    public void UseTransformAnimation()
    {
        // The transformed role's stand clip, as the transform table names it for the role's sex.
        CTransformAni transAni = TransformAniDataMgr.GetTransAniById(m_OwnerPlayer.RoleAttr.TransformID);
        if (transAni == null)
        {
            return;
        }
        string clipName = m_OwnerPlayer.RoleAttr.IsBoy ? transAni.ManAniName : transAni.WomanAniName;
        AnimationClip clip = AnimationLoader.GetAnimationClip(clipName);
        if (clip != null && m_OwnerAni != null)
        {
            m_OwnerAni.AddClip(clip, AniMoveState.Stand.ToString());
            m_OwnerAni[AniMoveState.Stand.ToString()].wrapMode = WrapMode.Loop;
            m_OwnerAni.CrossFadeQueued(AniMoveState.Stand.ToString());
        }
    }
}

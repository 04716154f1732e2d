/*
 * Each command captures its target and values when it is built and acts only when Execute is
 * called, doing nothing if the target is missing. The animation command loads its clip, adds it to
 * the body's Animation under its own name if needed, and cross-fades to it. One clip length later
 * it calls OnPlayed, which the state variant turns into a finished callback.
 */
using System.Collections;
using UnityEngine;
using PrideLor.Client.Loader;

// Small actions on players and objects that the amusement scene's behaviours run with Execute().

/// <summary>
/// Plays an animation clip on a player's body, fading in over fFadeLength seconds.
/// </summary>
public class Command_PlayerAnimation
{
    protected NewPlayer m_Player;
    protected string m_strAniName;
    protected float m_fFadeLength;
    protected WrapMode m_WrapMode;

    public Command_PlayerAnimation(NewPlayer player, string aniName, float fFadeLength, WrapMode wrapMode)
    {
        m_Player = player;
        m_strAniName = aniName;
        m_fFadeLength = fFadeLength;
        m_WrapMode = wrapMode;
    }

    public void Execute()
    {
        if (m_Player != null && m_Player.RoleBody != null && !string.IsNullOrEmpty(m_strAniName))
        {
            // The coroutine runs on the player, so it stops if that player's object is destroyed
            // or deactivated.
            m_Player.StartCoroutine(Play());
        }
    }

    protected IEnumerator Play()
    {
        IEnumerator itor = AnimationLoader.LoadSingleAnimation(m_strAniName);
        while (itor.MoveNext())
        {
            yield return null;
        }

        Animation ani = m_Player.RoleBody.GetComponent<Animation>();
        AnimationClip clip = AnimationLoader.GetAnimationClip(m_strAniName);
        if (ani != null && clip != null)
        {
            // The clip is added once and then reused by name on later runs.
            if (ani.GetClip(m_strAniName) == null)
            {
                ani.AddClip(clip, m_strAniName);
            }
            ani[m_strAniName].wrapMode = m_WrapMode;
            ani.CrossFade(m_strAniName, m_fFadeLength);
            // The wait is one clip length whatever the wrap mode, so a looping clip still counts
            // as finished after its first pass.
            yield return new WaitForSeconds(clip.length);
        }
        // This is also reached straight after loading when the Animation or the clip is missing,
        // so a finish callback still fires.
        OnPlayed();
    }

    protected virtual void OnPlayed() { }
}

/// <summary>
/// Plays an animation once and then calls back with its data.
/// </summary>
public class Command_PlayerStateAnimation : Command_PlayerAnimation
{
    private SceneBehaviourParam.OnFinished m_OnFinished;
    private object m_FinishData;

    public Command_PlayerStateAnimation(NewPlayer player, string aniName, float fFadeLength, WrapMode wrapMode, SceneBehaviourParam.OnFinished onFinished, object finishData)
        : base(player, aniName, fFadeLength, wrapMode)
    {
        m_OnFinished = onFinished;
        m_FinishData = finishData;
    }

    protected override void OnPlayed()
    {
        if (m_OnFinished != null)
        {
            // finishData is handed back untouched, which lets the caller tell which command
            // finished.
            m_OnFinished(m_FinishData);
        }
    }
}

/// <summary>
/// Stops every animation of a player's body.
/// </summary>
public class Command_StopPlayerAnimation
{
    private NewPlayer m_Player;

    public Command_StopPlayerAnimation(NewPlayer player)
    {
        m_Player = player;
    }

    public void Execute()
    {
        if (m_Player != null && m_Player.RoleBody != null)
        {
            Animation ani = m_Player.RoleBody.GetComponent<Animation>();
            if (ani != null)
            {
                ani.Stop();
            }
        }
    }
}

/// <summary>
/// Hangs a transform under a parent (null: at the root).
/// </summary>
public class Command_SetParent
{
    private Transform m_Target;
    private Transform m_Parent;

    public Command_SetParent(Transform target, Transform parent)
    {
        m_Target = target;
        m_Parent = parent;
    }

    public void Execute()
    {
        if (m_Target != null)
        {
            // Setting Transform.parent keeps the world position, so the local values change; run
            // the SetLocal commands after this one.
            m_Target.parent = m_Parent;
        }
    }
}

/// <summary>
/// Sets a local position relative to whatever parent the target has when Execute runs.
/// </summary>
public class Command_SetLocalPosition
{
    private Transform m_Target;
    private Vector3 m_Position;

    public Command_SetLocalPosition(Transform target, Vector3 position)
    {
        m_Target = target;
        m_Position = position;
    }

    public void Execute()
    {
        if (m_Target != null)
        {
            m_Target.localPosition = m_Position;
        }
    }
}

/// <summary>
/// Works like Command_SetLocalPosition, but for local rotation.
/// </summary>
public class Command_SetLocalRotation
{
    private Transform m_Target;
    private Quaternion m_Rotation;

    public Command_SetLocalRotation(Transform target, Quaternion rotation)
    {
        m_Target = target;
        m_Rotation = rotation;
    }

    public void Execute()
    {
        if (m_Target != null)
        {
            m_Target.localRotation = m_Rotation;
        }
    }
}

/*
 * Sends book-opening and page events to a PlayMaker FSM on the same object and tracks, with
 * m_bNeedPlayAni, whether an animation step is pending. OpenMagicBook or DoTweenAlphaFadeOut sets
 * the flag, and PreviousPage, NextPage or FinishPlayAnimation clears it. FinishPlayAnimation also
 * runs and drops a one-shot m_OnFinished callback. Fade controls register by type so fades can be
 * started per type and reset together.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class LanternScene : MonoBehaviour
{
    private PlayMakerFSM m_PlayMaker;
    /// <summary>
    /// True while an animation step is pending. The OpenMagicBook coroutine waits on it, and the
    /// page methods act only while it is set.
    /// </summary>
    private bool m_bNeedPlayAni = false;

    public delegate void OnFinished();
    public OnFinished m_OnFinished = null;

    /// <summary>
    /// Holds at most one fade control per type, and None is never stored.
    /// </summary>
    private Dictionary<LanternTweenAlphaType, LanternTweenAlphaControl> m_DicTweenAlphaControl = new Dictionary<LanternTweenAlphaType, LanternTweenAlphaControl>();

    /// <summary>
    /// Coroutine form: sets the pending flag, asks the FSM to open the book and yields each frame
    /// until a flag-clearing method runs. Without an FSM it still waits for the flag.
    /// </summary>
    public IEnumerator OpenMagicBook()
    {
        m_bNeedPlayAni = true;
        if (m_PlayMaker != null)
        {
            m_PlayMaker.SendEvent("OpenBook");
        }

        while (m_bNeedPlayAni == true)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Callback form: stores the callback for FinishPlayAnimation but leaves the pending flag
    /// untouched.
    /// </summary>
    public void OpenMagicBook(OnFinished onFinished)
    {
        m_OnFinished = onFinished;
        if (m_PlayMaker != null)
        {
            m_PlayMaker.SendEvent("OpenBook");
        }
    }

    /// <summary>
    /// Returns true only when the control was added. A null control, a None type or an already
    /// registered type is refused, and any earlier control is kept.
    /// </summary>
    public bool RegisterTweenAlphaControl(LanternTweenAlphaControl control)
    {
        bool bSuccess = false;
        if (control != null && control.TweenAlphaType != LanternTweenAlphaType.None)
        {
            if (m_DicTweenAlphaControl.ContainsKey(control.TweenAlphaType) == false)
            {
                m_DicTweenAlphaControl.Add(control.TweenAlphaType, control);
                bSuccess = true;
            }
        }

        return bSuccess;
    }

    public void DeregisterTweenAlphaControl(LanternTweenAlphaType type)
    {
        if (m_DicTweenAlphaControl.ContainsKey(type) == true)
        {
            m_DicTweenAlphaControl.Remove(type);
        }
    }

    /// <summary>
    /// Starts a fade on each listed type that has a registered control, passing this object and the
    /// animation name, and skips unregistered types. The callback and the pending flag are set only
    /// if at least one fade started.
    /// </summary>
    public void DoTweenAlphaFadeOut(List<LanternTweenAlphaType> typeList, string animationName, OnFinished onFinished)
    {
        LanternTweenAlphaControl control = null;
        int iCount = typeList.Count;
        for (int i = 0; i < iCount; ++i)
        {
            control = GetLanternTweenAlphaControlByType(typeList[i]);
            if (control != null)
            {
                m_OnFinished = onFinished;
                control.DoAlphaFadeOut(this.gameObject, animationName);
                m_bNeedPlayAni = true;

                control = null;
            }
        }
    }

    /// <summary>
    /// Resets every registered control, whatever its type.
    /// </summary>
    public void FinishTweenAlphaFadeOut()
    {
        foreach (KeyValuePair<LanternTweenAlphaType, LanternTweenAlphaControl> pair in m_DicTweenAlphaControl)
        {
            pair.Value.ResetTweenAlpha();
        }
    }

    private LanternTweenAlphaControl GetLanternTweenAlphaControlByType(LanternTweenAlphaType type)
    {
        LanternTweenAlphaControl control = null;
        if (m_DicTweenAlphaControl.ContainsKey(type) == true)
        {
            control = m_DicTweenAlphaControl[type];
        }

        return control;
    }

    /// <summary>
    /// Sends the event only while a step is pending. The flag is cleared first, so a second call
    /// sends nothing until the flag is set again.
    /// </summary>
    private void PreviousPage()
    {
        if (m_bNeedPlayAni == true && m_PlayMaker != null)
        {
            m_bNeedPlayAni = false;
            m_PlayMaker.SendEvent("previous");
        }
    }

    private void NextPage()
    {
        if (m_bNeedPlayAni == true && m_PlayMaker != null)
        {
            m_bNeedPlayAni = false;
            m_PlayMaker.SendEvent("next");
        }
    }

    /// <summary>
    /// Clears the pending flag and runs the callback at most once before dropping it.
    /// </summary>
    private void FinishPlayAnimation()
    {
        m_bNeedPlayAni = false;

        if (m_OnFinished != null)
        {
            m_OnFinished();
            m_OnFinished = null;
        }
    }

    private void Awake()
    {
        m_PlayMaker = this.gameObject.GetComponent<PlayMakerFSM>();
        // Switches the game to the idle vsync setting when the scene object wakes.
        MainGame.maingame.VSyncCount = GlobalValue.s_IdleVSync;
    }

    /// <summary>
    /// Sets the main player back to the world style when bNewStyle is set and a main player exists.
    /// </summary>
    private void PlayerEnterScene(bool bNewStyle)
    {
        if (bNewStyle && NewPlayer.MainPlayer != null)
        {
            NewPlayer.MainPlayer.CurrentStyle = PlayerStyleType.World;
        }
    }
}

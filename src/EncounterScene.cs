/*
 * Drives a two-character encounter scene. Guests are placed on the boy and girl stand points,
 * whole animation clips are loaded per part number, and named segments cut out of those clips are
 * played. InitAnimationData builds a segment table for each character that maps every segment name
 * to its part clip and frame range. PlayPartAnimation looks a segment up, seeks to its first frame
 * and registers an event at its last frame that stops the character. Loaded part numbers are
 * queued so LoadAnimationPart can release the oldest one and OnDestroy can release the rest, and
 * nothing plays until the part holding a segment has been loaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PrideLor.Client.Data.Tips;
using PrideLor.Client.Loader;
using UnityEngine;

public class EncounterScene : MonoBehaviour
{
    /// <summary>
    /// Scene component on the same object, which supplies the stand points, UI root, FSM and audio.
    /// If it is missing, the two Animation references stay null as well.
    /// </summary>
    private EncounterSceneBehaviour m_Scene;
    private Animation m_BoyAni;
    private Animation m_GirlAni;
    /// <summary>
    /// Segment tables for each character. Both are filled from the same lists and differ only in
    /// the part clip name, XL_BOY_n versus XL_GIRL_n.
    /// </summary>
    private readonly EncounterAnimtionGroup m_BoyAniData = new EncounterAnimtionGroup();
    private readonly EncounterAnimtionGroup m_GirlAniData = new EncounterAnimtionGroup();
    /// <summary>
    /// Part numbers whose clips have been loaded, in load order. ReleaseAllAnimation releases the
    /// oldest first, and OnDestroy releases all that remain.
    /// </summary>
    private readonly Queue<int> m_AniLoadedQueue = new Queue<int>();

    /// <summary>
    /// Resolves the Animation components and builds the segment tables. The tables must exist
    /// before any load, because LoadAnimation only attaches clips whose names the tables know.
    /// </summary>
    private void Awake()
    {
        m_Scene = GetComponent<EncounterSceneBehaviour>();
        if (m_Scene != null)
        {
            m_BoyAni = m_Scene.StandBoyPlayer.GetComponent<Animation>();
            m_GirlAni = m_Scene.StandGirlPlayer.GetComponent<Animation>();
        }
        InitAnimationData();
    }

    /// <summary>
    /// Plays the same named segment on both characters at once. Parameter 0 marks the boy and 1 the
    /// girl, and OnStopAniEvent uses it to pick whom to stop.
    /// </summary>
    private void OnPlayAnimation(string clipName)
    {
        PlayPartAnimation(clipName, m_BoyAni, m_BoyAniData, 0);
        PlayPartAnimation(clipName, m_GirlAni, m_GirlAniData, 1);
    }

    private void PlayPartAnimation(string clipName, Animation ani, EncounterAnimtionGroup aniGroupData, int parameter)
    {
        var clipData = aniGroupData.GetPartAniName(clipName);
        if (clipData != null)
        {
            // The current animation stops as soon as the segment is found, even when its part clip
            // is not loaded and nothing new plays.
            ani.Stop();
            if (ani.GetClip(clipData.m_PartClipName) != null)
            {
                // Frames convert to seconds at 30 per second. Segment 212b starts at frame 152, so
                // playback begins at 152 / 30 ≈ 5.07 s into XL_BOY_1 or XL_GIRL_1.
                ani[clipData.m_PartClipName].time = clipData.m_FirstFrame / 30f;
                var aniEvent = new AnimationEvent();
                // The event fires at the segment's last frame, for example 239 / 30 ≈ 7.97 s for
                // 212b, so only that slice of the part clip is shown.
                aniEvent.time = clipData.m_LastFrame / 30f;
                aniEvent.functionName = "OnStopAniEvent";
                aniEvent.intParameter = parameter;

                // The event helper on the animated object is reused if present and added
                // otherwise. It is then bound to this object and given the event for this clip.
                var aniNoticer = ani.gameObject.GetComponent<CAniEventNoticer>();
                if (aniNoticer == null)
                {
                    aniNoticer = ani.gameObject.AddComponent<CAniEventNoticer>();
                }
                aniNoticer.Bind(ani, gameObject);
                aniNoticer.AddAniEvent(clipData.m_PartClipName, aniEvent);
                ani.Play(clipData.m_PartClipName);
            }
        }
    }

    /// <summary>
    /// Stops the character named by the event's int parameter; any other value is ignored.
    /// </summary>
    private void OnStopAniEvent(AnimationEvent e)
    {
        int parameter = e.intParameter;
        if (parameter == 0)
        {
            m_BoyAni.Stop();
        }
        else    if (parameter == 1)
        {
            m_GirlAni.Stop();
        }
    }

    /// <summary>
    /// Builds ten groups, numbered 1 to 10, and group n lives in clips XL_BOY_n and XL_GIRL_n. The
    /// same clipList is cleared and refilled for each group, which works because AddData copies
    /// every entry instead of keeping the list.
    /// </summary>
    private void InitAnimationData()
    {
        int aniIndex = 1;
        var clipList = new List<EncounterAnimationClip>();

        // Ranges within a group ascend without overlapping. The first group starts at frame 0 and
        // the rest start at frame 1.
        AddSplitClipData(clipList, 0, 149, "212a");
        AddSplitClipData(clipList, 152, 239, "212b");
        AddSplitClipData(clipList, 242, 329, "222a");
        AddSplitClipData(clipList, 332, 419, "222b");
        m_BoyAniData.AddData(GetPartClipName(true, aniIndex), clipList);
        m_GirlAniData.AddData(GetPartClipName(false, aniIndex), clipList);
        
        clipList.Clear();
        ++aniIndex;
        AddSplitClipData(clipList, 1, 58, "222c");
        AddSplitClipData(clipList, 61, 118, "222d");
        AddSplitClipData(clipList, 121, 268, "222e");
        AddSplitClipData(clipList, 271, 418, "232a");
        m_BoyAniData.AddData(GetPartClipName(true, aniIndex), clipList);
        m_GirlAniData.AddData(GetPartClipName(false, aniIndex), clipList);

        clipList.Clear();
        ++aniIndex;
        AddSplitClipData(clipList, 1, 148, "232b");
        AddSplitClipData(clipList, 150, 208, "232c");
        AddSplitClipData(clipList, 211, 268, "232d");
        AddSplitClipData(clipList, 271, 418, "232e");
        m_BoyAniData.AddData(GetPartClipName(true, aniIndex), clipList);
        m_GirlAniData.AddData(GetPartClipName(false, aniIndex), clipList);

        clipList.Clear();
        ++aniIndex;
        AddSplitClipData(clipList, 1, 88, "232f");
        AddSplitClipData(clipList, 91, 148, "232g");
        AddSplitClipData(clipList, 151, 208, "232h");
        AddSplitClipData(clipList, 211, 265, "232i");
        m_BoyAniData.AddData(GetPartClipName(true, aniIndex), clipList);
        m_GirlAniData.AddData(GetPartClipName(false, aniIndex), clipList);

        clipList.Clear();
        ++aniIndex;
        AddSplitClipData(clipList, 1, 148, "232j");
        AddSplitClipData(clipList, 151, 208, "232k");
        AddSplitClipData(clipList, 211, 268, "232l");
        AddSplitClipData(clipList, 271, 328, "232m");
        m_BoyAniData.AddData(GetPartClipName(true, aniIndex), clipList);
        m_GirlAniData.AddData(GetPartClipName(false, aniIndex), clipList);

        clipList.Clear();
        ++aniIndex;
        AddSplitClipData(clipList, 1, 148, "232n");
        AddSplitClipData(clipList, 151, 268, "232o");
        AddSplitClipData(clipList, 271, 418, "232p");
        AddSplitClipData(clipList, 421, 508, "232q");
        m_BoyAniData.AddData(GetPartClipName(true, aniIndex), clipList);
        m_GirlAniData.AddData(GetPartClipName(false, aniIndex), clipList);

        clipList.Clear();
        ++aniIndex;
        AddSplitClipData(clipList, 1, 88, "232r");
        AddSplitClipData(clipList, 91, 238, "232s");
        AddSplitClipData(clipList, 241, 328, "232t");
        AddSplitClipData(clipList, 331, 478, "242a");
        m_BoyAniData.AddData(GetPartClipName(true, aniIndex), clipList);
        m_GirlAniData.AddData(GetPartClipName(false, aniIndex), clipList);

        clipList.Clear();
        ++aniIndex;
        AddSplitClipData(clipList, 1, 58, "242b");
        AddSplitClipData(clipList, 61, 148, "242c");
        AddSplitClipData(clipList, 151, 208, "242d");
        AddSplitClipData(clipList, 211, 268, "242e");
        m_BoyAniData.AddData(GetPartClipName(true, aniIndex), clipList);
        m_GirlAniData.AddData(GetPartClipName(false, aniIndex), clipList);

        clipList.Clear();
        ++aniIndex;
        AddSplitClipData(clipList, 1, 58, "242f");
        AddSplitClipData(clipList, 61, 148, "242g");
        AddSplitClipData(clipList, 151, 298, "242h");
        AddSplitClipData(clipList, 301, 418, "252a");
        m_BoyAniData.AddData(GetPartClipName(true, aniIndex), clipList);
        m_GirlAniData.AddData(GetPartClipName(false, aniIndex), clipList);

        clipList.Clear();
        ++aniIndex;
        // The last group has six segments instead of four and runs to frame 988.
        AddSplitClipData(clipList, 1, 238, "252b");
        AddSplitClipData(clipList, 241, 388, "252c");
        AddSplitClipData(clipList, 391, 538, "252d");
        AddSplitClipData(clipList, 541, 688, "252e");
        AddSplitClipData(clipList, 691, 838, "252f");
        AddSplitClipData(clipList, 841, 988, "252g");
        m_BoyAniData.AddData(GetPartClipName(true, aniIndex), clipList);
        m_GirlAniData.AddData(GetPartClipName(false, aniIndex), clipList);
    }

    /// <summary>
    /// Appends one segment with its frame range and name. m_PartClipName stays unset here and is
    /// filled in by AddData.
    /// </summary>
    private void AddSplitClipData(List<EncounterAnimationClip> clipList, int firstFrame, int lastFrame, string clipName)
    {
        var data = new EncounterAnimationClip();
        data.m_FirstFrame = firstFrame;
        data.m_LastFrame = lastFrame;
        data.m_ClipName = clipName;
        clipList.Add(data);
    }

    /// <summary>
    /// Restores the main player's visibility, which PlayerEnterScene turned off, and releases every
    /// part still queued.
    /// </summary>
    private void OnDestroy()
    {
        if (NewPlayer.MainPlayer != null)
        {
            NewPlayer.MainPlayer.IsToShow = true;
        }
        foreach (var i in m_AniLoadedQueue)
        {
            ReleasePartAnimation(i);
        }
        m_AniLoadedQueue.Clear();
        m_BoyAni = null;
        m_GirlAni = null;
    }

    /// <summary>
    /// Coroutine that moves guests onto their stand points, loads parts 1 and 2, then starts the
    /// encounter. Nested coroutines are stepped by hand with MoveNext, and each step yields null,
    /// so whatever they yield becomes a one-frame wait.
    /// </summary>
    public IEnumerator PlayerEnterScene(bool bNewStyle)
    {
        IEnumerator itor = null;
        var playerList = EncounterData.m_GuestList;
        var playerCount = playerList.Count;
        for (var i = 0; i < playerCount; i++)
        {
            var player = playerList[i];
            var newPlayer = player.m_Player;
            if (newPlayer != null)
            {
                Transform standTran = null;
                // A guest whose sex is neither GIRL nor BOY gets no stand point and is not placed,
                // though the style change below still applies when bNewStyle is set.
                if (player.m_RoleSex == Protocol.RoleSex.GIRL)
                {
                    standTran = m_Scene.StandGirlPlayer;
                }
                else if (player.m_RoleSex == Protocol.RoleSex.BOY)
                {
                    standTran = m_Scene.StandBoyPlayer;
                }
                if (bNewStyle)
                {
                    newPlayer.CurrentStyle = PlayerStyleType.Encounter;
                }
                if (standTran != null)
                {
                    // The stand object is activated first. ReplacePlayer then runs against it,
                    // followed by DestroyPlayer, each to completion before the next guest.
                    standTran.gameObject.SetActive(true);
                    itor = EncounterData.ReplacePlayer(player, standTran.gameObject, PhysicsType.Player);
                    while (itor.MoveNext()) yield return null;
                    itor = EncounterData.DestroyPlayer(player);
                    while (itor.MoveNext()) yield return null;
                }
            }
        }
        // Both parts are enqueued, so afterwards the queue holds 1 then 2.
        itor = LoadAllAnimation(1);
        while (itor.MoveNext()) yield return null;
        itor = LoadAllAnimation(2);
        while (itor.MoveNext()) yield return null;


        // Hidden here and shown again in OnDestroy.
        if (NewPlayer.MainPlayer != null)
        {
            NewPlayer.MainPlayer.IsToShow = false;
        }
        if (m_Scene.UIRoot != null)
        {
            GlobalFunc.SetFont(m_Scene.UIRoot);
        }
        SetEncounterContent(m_Scene.EncounterCtrlFSM);
        m_Scene.StartEncounter();
    }
    
    /// <summary>
    /// Forwards the end of the encounter to the start UI if it exists; otherwise does nothing.
    /// </summary>
    private void OnEncounterEndEvent()
    {
        if (UI_EncounterStart_Ctrl.Singlation != null)
        {
            UI_EncounterStart_Ctrl.Singlation.OnEncounterEnd();
        }
    }

    public void OnShowPhoto(bool isShow)
    {
        if (UI_EncounterStart_Ctrl.Singlation != null)
        {
            UI_EncounterStart_Ctrl.Singlation.OnShowPhoto(isShow);
        }
    }

    /// <summary>
    /// Fills FSM string variables s1 to s13 with the tips Encounter_Subtitle_1 to
    /// Encounter_Subtitle_13. A null FSM is skipped.
    /// </summary>
    private void SetEncounterContent(PlayMakerFSM fsm)
    {
        if (fsm != null)
        {
            fsm.FsmVariables.GetFsmString("s1").Value = SystemTips.GetTipsContent("Encounter_Subtitle_1");
            fsm.FsmVariables.GetFsmString("s2").Value = SystemTips.GetTipsContent("Encounter_Subtitle_2");
            fsm.FsmVariables.GetFsmString("s3").Value = SystemTips.GetTipsContent("Encounter_Subtitle_3");
            fsm.FsmVariables.GetFsmString("s4").Value = SystemTips.GetTipsContent("Encounter_Subtitle_4");
            fsm.FsmVariables.GetFsmString("s5").Value = SystemTips.GetTipsContent("Encounter_Subtitle_5");
            fsm.FsmVariables.GetFsmString("s6").Value = SystemTips.GetTipsContent("Encounter_Subtitle_6");
            fsm.FsmVariables.GetFsmString("s7").Value = SystemTips.GetTipsContent("Encounter_Subtitle_7");
            fsm.FsmVariables.GetFsmString("s8").Value = SystemTips.GetTipsContent("Encounter_Subtitle_8");
            fsm.FsmVariables.GetFsmString("s9").Value = SystemTips.GetTipsContent("Encounter_Subtitle_9");
            fsm.FsmVariables.GetFsmString("s10").Value = SystemTips.GetTipsContent("Encounter_Subtitle_10");
            fsm.FsmVariables.GetFsmString("s11").Value = SystemTips.GetTipsContent("Encounter_Subtitle_11");
            fsm.FsmVariables.GetFsmString("s12").Value = SystemTips.GetTipsContent("Encounter_Subtitle_12");
            fsm.FsmVariables.GetFsmString("s13").Value = SystemTips.GetTipsContent("Encounter_Subtitle_13");
        }
    }

    /// <summary>
    /// Halts the encounter FSM and its audio, and does nothing when the scene component is missing.
    /// </summary>
    public void OnDisconnect()
    {
        if (m_Scene != null)
        {
            m_Scene.EncounterCtrlFSM.enabled = false;
            m_Scene.Audio.Stop();
        }
    }

    /// <summary>
    /// Waits for the loader, then attaches the clip under its own name only if the clip loaded and
    /// the segment table has an entry for that name. Names outside XL_BOY_1..10 and XL_GIRL_1..10
    /// are loaded but never attached.
    /// </summary>
    private IEnumerator LoadAnimation(Animation ani, string clipName, EncounterAnimtionGroup aniGroup)
    {
        var itor = AnimationLoader.LoadSingleAnimation(clipName);
        while (itor.MoveNext())
        {
            yield return null;
        }

        var aniClip = AnimationLoader.GetAnimationClip(clipName);
        if (aniClip != null && aniGroup != null)
        {
            var clipList = aniGroup.GetAnimtionClip(clipName);
            if (clipList != null)
            {
                ani.AddClip(aniClip, clipName);
            }
        }
    }

    /// <summary>
    /// Swaps parts by releasing the oldest loaded part and then loading the given one as its own
    /// coroutine. With parts 1 and 2 loaded, LoadAnimationPart(3) drops part 1 and leaves the queue
    /// as 2, 3.
    /// </summary>
    private void LoadAnimationPart(int part)
    {
        ReleaseAllAnimation();
        StartCoroutine(LoadAllAnimation(part));
    }

    /// <summary>
    /// The part is recorded before loading, so a release can find it while loading is still under
    /// way. The boy clip loads fully before the girl clip.
    /// </summary>
    private IEnumerator LoadAllAnimation(int part)
    {
        m_AniLoadedQueue.Enqueue(part);
        string m_BoyAniName = GetPartClipName(true, part);
        string m_GirlAniName = GetPartClipName(false, part);
        var itor = LoadAnimation(m_BoyAni, m_BoyAniName, m_BoyAniData);
        while (itor.MoveNext()) yield return null;

        itor = LoadAnimation(m_GirlAni, m_GirlAniName, m_GirlAniData);
        while (itor.MoveNext()) yield return null;
    }

    /// <summary>
    /// Builds the part clip name: boy with part 3 gives XL_BOY_3, and girl gives XL_GIRL_3.
    /// </summary>
    private string GetPartClipName(bool isBoy, int part)
    {
        var clipName = string.Empty;
        if (isBoy)
        {
            clipName = "XL_BOY_";
        }
        else
        {
            clipName = "XL_GIRL_";
        }
        clipName += part.ToString();

        return clipName;
    }

    private void ReleaseAllAnimation()
    {
        var part = m_AniLoadedQueue.Dequeue();

        ReleasePartAnimation(part);
    }

    /// <summary>
    /// Releases both characters' clips for one part number.
    /// </summary>
    private void ReleasePartAnimation(int part)
    {
        string boyAniName = GetPartClipName(true, part);
        string girlAniName = GetPartClipName(false, part);
        ReleaseAnimation(boyAniName, m_BoyAni, m_BoyAniData);
        ReleaseAnimation(girlAniName, m_GirlAni, m_GirlAniData);
    }

    /// <summary>
    /// Acts only on names the segment table knows. It detaches the clip from the Animation,
    /// destroys it and tells the loader to release it.
    /// </summary>
    private void ReleaseAnimation(string clipName, Animation ani, EncounterAnimtionGroup groupData)
    {
        if (clipName != string.Empty && ani != null)
        {
            var clipList = groupData.GetAnimtionClip(clipName);
            if (clipList != null)
            {
                if (ani != null)
                {
                    var aniClip = ani.GetClip(clipName);
                    if (aniClip != null)
                    {
                        ani.RemoveClip(aniClip);
                    }

                    Destroy(aniClip);
                }
                AnimationLoader.ReleaseSignleAnimation(clipName);
            }
        }
    }

    /// <summary>
    /// One segment of a part clip, made of a frame range plus its lookup name.
    /// </summary>
    private class EncounterAnimationClip
    {
        /// <summary>
        /// 引用in Animation System
        /// </summary>
        public string m_PartClipName;
        /// <summary>
        /// Frame indices at 30 frames per second, converted to seconds in PlayPartAnimation.
        /// </summary>
        public int m_FirstFrame;
        public int m_LastFrame;
        /// <summary>
        /// key in Ani Data
        /// </summary>
        public string m_ClipName;
    }


    /// <summary>
    /// Segment table for one character, keyed by part clip name.
    /// </summary>
    private class EncounterAnimtionGroup
    {
        private readonly Dictionary<string, List<EncounterAnimationClip>> m_ClipList =
            new Dictionary<string, List<EncounterAnimationClip>>();

        /// <summary>
        /// Stores copies of the given segments with m_PartClipName set to clipName, so the caller
        /// may clear and reuse its list afterwards.
        /// </summary>
        public void AddData(string clipName, List<EncounterAnimationClip> clipList)
        {
            var cloneClieps = new List<EncounterAnimationClip>();
            for (int i = 0; i < clipList.Count; i++)
            {
                var clip = clipList[i];
                EncounterAnimationClip cloneClip = new EncounterAnimationClip();
                cloneClip.m_ClipName = clip.m_ClipName;
                cloneClip.m_FirstFrame = clip.m_FirstFrame;
                cloneClip.m_LastFrame = clip.m_LastFrame;
                cloneClip.m_PartClipName = clipName;
                cloneClieps.Add(cloneClip);
            }

            if (m_ClipList.ContainsKey(clipName))
            {
                m_ClipList.Add(clipName, cloneClieps);
            }
            else
            {
                m_ClipList[clipName] = cloneClieps;
            }
        }

        /// <summary>
        /// Returns one part clip's segments, or null when the name was never added. Callers use the
        /// null result to tell whether a clip belongs to this table.
        /// </summary>
        public List<EncounterAnimationClip> GetAnimtionClip(string aniName)
        {
            if (m_ClipList.ContainsKey(aniName))
            {
                return m_ClipList[aniName];
            }
            return null;
        }

        /// <summary>
        /// Searches every part's segments for the first whose segment name matches, and returns
        /// null when none does. Segment names in the table are all distinct, so any match is
        /// unique, and null entries are logged and skipped.
        /// </summary>
        public EncounterAnimationClip GetPartAniName(string clipName)
        {
            foreach (var clipInfo in m_ClipList.Values)
            {
                var count = clipInfo.Count;
                for (var i = 0; i < count; i++)
                {
                    var clip = clipInfo[i];
                    if (clip != null)
                    {
                        if (clip.m_ClipName.Equals(clipName))
                        {
                            return clip;
                        }
                    }
                    else
                    {
                        Debug.LogError("EncounterScene GetPartAniName failed.EncounterAnimationClip can not be null.");
                    }
                }
            }
            return null;
        }
    }
}

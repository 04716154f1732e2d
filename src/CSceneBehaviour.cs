using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The root of a loaded scene: what the scene holds (camera, stand positions, effects, items) and
/// the camera controls the scene scripts call. Current is the scene loaded last.
/// </summary>
public class CSceneBehaviour : MonoBehaviour
{
    private static CSceneBehaviour s_Current = null;

    [SerializeField]
    private CSceneCamera m_CameraControl = null;
    // Stage: groups 0-3 single mode by dancer count, 4-5 team mode, 6-7 heart beat.
    [SerializeField]
    private StandPlayerPosition[] m_StandPlayerPosition = new StandPlayerPosition[8];
    [SerializeField]
    private PlayMakerFSM[] m_DanceEffect = new PlayMakerFSM[4];
    [SerializeField]
    private PlayMakerFSM m_HeartBeatEffect = null;
    [SerializeField]
    private PlayMakerFSM m_WorldSceneFSM = null;
    // What the player does not need to see in an empty scene.
    [SerializeField]
    private GameObject m_SceneRenderer = null;
    [SerializeField]
    private SceneItem[] m_SceneItems = new SceneItem[0];
    [SerializeField]
    private SceneEventItem[] m_SceneEventItems = new SceneEventItem[0];

    public static CSceneBehaviour Current
    {
        get { return s_Current; }
    }

    public CSceneCamera CameraControl
    {
        get { return m_CameraControl; }
    }

    public StandPlayerPosition[] StandPlayerPosition
    {
        get { return m_StandPlayerPosition; }
    }

    public PlayMakerFSM[] DanceEffect
    {
        get { return m_DanceEffect; }
    }

    public PlayMakerFSM HeartBeatEffect
    {
        get { return m_HeartBeatEffect; }
    }

    public PlayMakerFSM WorldSceneFSM
    {
        get { return m_WorldSceneFSM; }
    }

    void Awake()
    {
        s_Current = this;
    }

    void OnDestroy()
    {
        if (s_Current == this)
        {
            s_Current = null;
        }
    }

    /// <summary>
    /// A fixed camera stays where the scene put it; otherwise it follows its focus.
    /// </summary>
    public void CameraFixed(bool bFixed)
    {
        if (m_CameraControl != null)
        {
            m_CameraControl.Fixed = bFixed;
        }
    }

    public void EmptyScene(bool bEmpty)
    {
        if (m_SceneRenderer != null)
        {
            m_SceneRenderer.SetActive(!bEmpty);
        }
    }

    public void CameraInFocus(Transform target)
    {
        if (m_CameraControl != null)
        {
            m_CameraControl.Focus = target;
        }
    }

    public void CameraNoFocus()
    {
        if (m_CameraControl != null)
        {
            m_CameraControl.Focus = null;
        }
    }

    /// <summary>
    /// Null when the scene has no item of that index.
    /// </summary>
    public SceneItem GetSceneObjByIndex(int index)
    {
        foreach (SceneItem item in m_SceneItems)
        {
            if (item != null && item.ItemIndex == index)
            {
                return item;
            }
        }
        return null;
    }

    public Dictionary<int, SceneItem> GetSceneItemMap()
    {
        Dictionary<int, SceneItem> map = new Dictionary<int, SceneItem>();
        foreach (SceneItem item in m_SceneItems)
        {
            if (item != null && !map.ContainsKey(item.ItemIndex))
            {
                map.Add(item.ItemIndex, item);
            }
        }
        return map;
    }

    public SceneEventItem GetSceneEventItemByID(int eventID)
    {
        foreach (SceneEventItem item in m_SceneEventItems)
        {
            if (item != null && item.EventID == eventID)
            {
                return item;
            }
        }
        return null;
    }
}

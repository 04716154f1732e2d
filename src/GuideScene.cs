/*
 * Sets up a two-dancer guide stage. Awake caches the scene behaviour's stand layouts and dance
 * effects and applies the global play vsync, and Start fixes the camera. PlayerEnterScene puts the
 * NPC in slot 0 and the main player in slot 1, attaches the matching effect to each and sets Guide
 * style. OnDestroy detaches the effects again.
 */
using UnityEngine;

public class GuideScene : MonoBehaviour
{

    int m_DancerCount;
    int[] m_DancerStagePos;
    CSceneBehaviour m_SceneBehaviour;
    StandPlayerPosition[] m_StandPlayerPosition;
    PlayMakerFSM[] m_DanceEffects;

    void Awake()
    {
        this.m_DancerCount = 2;
        // Four stage slots, each starting at -1 for unassigned.
        this.m_DancerStagePos = new int[] { -1, -1, -1, -1 };
        this.m_SceneBehaviour = this.GetComponent<CSceneBehaviour>();
        this.m_StandPlayerPosition = this.m_SceneBehaviour.StandPlayerPosition;
        this.m_DanceEffects = this.m_SceneBehaviour.DanceEffect;

        MainGame.maingame.VSyncCount = GlobalValue.s_PlayVSync;
    }

	void Start ()
    {
        m_SceneBehaviour.CameraFixed(true);
	}

    void _LocateEffect(NewPlayer dancerPlayer, int nIndex)
    {
        // An index with no matching effect is ignored.
        if (nIndex < 0 || nIndex >= this.m_DanceEffects.Length)
            return;

        var effect = this.m_DanceEffects[nIndex];
        if (effect != null)
        {
            effect.transform.parent = dancerPlayer.RolePivot.PivotLookCamera;
            effect.transform.localPosition = Vector3.zero;
        }
    }

    void _ClearEffect()
    {
        for (int i = 0, length = this.m_DanceEffects.Length; i < length; i++)
        {
            var effect = this.m_DanceEffects[i];
            if (effect != null)
            {
                effect.transform.parent = null;
            }
        }
    }

    void PlayerEnterScene()
    {
        // With a dancer count of 2 this picks layout entry 1.
        var standPlayerPos = this.m_StandPlayerPosition[this.m_DancerCount - 1];

        var light = MainGame.NpcPlayer;
        if (light != null)
        {
            this.m_DancerStagePos[0] = 0;
            light.transform.position = standPlayerPos.m_PlayerPosition[0].position;
            this._LocateEffect(light, 0);

            light.CurrentStyle = PlayerStyleType.Guide;
        }

        var dark = NewPlayer.MainPlayer;
        if (dark != null)
        {
            this.m_DancerStagePos[1] = 1;
            var position = standPlayerPos.m_PlayerPosition[1].position;
            this._LocateEffect(dark, 1);
            // Vector3 is a struct, so changing z leaves the stand marker untouched.
            position.z = -1f;
            dark.transform.position = position;
          
            dark.CurrentStyle = PlayerStyleType.Guide;
        }
    }

    void OnDestroy()
    {
        // Unparents every effect so none stays attached to a dancer.
        this._ClearEffect();
    }
}

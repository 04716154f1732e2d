/*
 * Drives one button's look in two ways: a texture offset chosen per state from a small table, and
 * a single animation clip played forward or in reverse. Awake puts every button in the disabled
 * look before anything else sets it.
 */
using UnityEngine;

public class PetRoomUI_Btn : MonoBehaviour {
    [SerializeField] Animation m_animation;
    
    [SerializeField] MeshRenderer m_BtnMeshRender;
    /// <summary>
    /// Indexed by the BtnState value, so OK, No and Disable use entries 0, 1 and 2; the array needs
    /// at least three entries.
    /// </summary>
    [SerializeField] Vector2[] m_uvOffset=new Vector2[3];

    public enum BtnState
    {
        OK,
        No,
        Disable,
    }

    public float AnimationLength
    {
        get
        {
            if (m_animation == null)
                return 0f;
            return m_animation.clip.length;
        }
    }

    void Awake()
    {
        SetState(BtnState.Disable);
    }

    public void PlayAniDirection(bool isNormal)
    {
        if (m_animation == null)
        {
            Debug.LogError("No Animation");
            return;
        }

        m_animation.Stop();

        string animationClipName = m_animation.clip.name;

        if (isNormal)
        {
            m_animation[animationClipName].time = 0;
            m_animation[animationClipName].speed = 1;
        }
        else
        {
            // Starting at the clip's end with speed -1 plays it backward to its start.
            m_animation[animationClipName].time = this.AnimationLength;
            m_animation[animationClipName].speed = -1;
        }

        m_animation.Play();
    }

    public void SetState(BtnState btnState)
    {
        if (m_BtnMeshRender == null)
        {
            Debug.LogError("[Error] No Render");
            return;
        }
        if (m_BtnMeshRender.material == null)
        {
            Debug.LogError("[Error] No Material");
            return;
        }
        m_BtnMeshRender.material.SetTextureOffset("_MainTex", m_uvOffset[(int)btnState]);
    }

}

/*
 * Keeps an arrow texture's tiling in proportion to its parent link's x scale, refreshed every
 * frame: scale 132 divided by 66 gives a tiling of 2 on _DetailTex.
 */
using UnityEngine;

public class CSuperOsuLink : MonoBehaviour
{
    [SerializeField]
    MeshRenderer m_ArrowMeshRender;
    [SerializeField]
    Transform m_Parent;
	
    Material m_Mat;
    float m_Proportion = 1.0f;

    void Awake()
    {
        m_Mat = m_ArrowMeshRender.material;        
    }

    void InitArrow(float parentScale)
    {
        if (m_Mat != null)
        {
            m_Proportion = parentScale / 66.0f;
            m_Mat.SetTextureScale("_DetailTex", new Vector2(m_Proportion, 1.0f));
        }
    }

    void Update()
    {
        if (m_Parent != null)
        {
            InitArrow(m_Parent.localScale.x);
        }
    }
}

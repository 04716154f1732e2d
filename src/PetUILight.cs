/*
 * Adjusts a set of pet lights for UI display: which layer they light, and the reset pose of their
 * parent transform.
 */
using UnityEngine;
using PrideLor.Client.Common;

public class PetUILight : MonoBehaviour
{
    [SerializeField]
    private Transform m_PetLightTran = null;
    [SerializeField]
    private Light[] m_LightArr = null;

    /// <summary>
    /// 设置灯光过滤层.
    /// </summary>
    /// <param name="targetLayer"></param>
    public void SetLightCullingMask(GameLayer targetLayer)
    {
        for (int i = 0, imax = m_LightArr.Length; i < imax; i++)
        {
            // Each light then affects only that one layer; for example, layer 9 gives the mask
            // 512.
            m_LightArr[i].cullingMask = 1 << (int)targetLayer;
        }
    }

    /// <summary>
    /// 响应灯光.
    /// </summary>
    public void ResponseLight()
    {
        // Position is reset in world space, while scale and rotation are reset locally.
        m_PetLightTran.position = Vector3.zero;
        m_PetLightTran.localScale = Vector3.one;
        m_PetLightTran.localRotation = Quaternion.identity;
    }
}

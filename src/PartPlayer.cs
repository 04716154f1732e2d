/*
 * Loads one cloth part and, optionally, its effect under this object, and points a private camera
 * at them for a UI preview. Load clears the last part first, waits for the mesh loader, then moves
 * the meshes and the effect under a new holder. CreateUIRoleCamera can run before or after Load.
 * DestroyPlayer releases everything and then removes the host.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PrideLor.Client.Common;
using PrideLor.Client.Loader;

/// <summary>
/// One cloth part shown on its own with its cloth effect, for previewing an effect's next level.
/// </summary>
public class PartPlayer : MonoBehaviour
{
    private SkinnLoader m_PartLoader = null;
    private GameObject m_Part = null;
    private GameObject m_Effect = null;
    private Camera m_UIRoleCamera = null;

    /// <summary>
    /// Builds a fresh host object; callers then run Load on it as a coroutine.
    /// </summary>
    public static PartPlayer CreatePartPlayer()
    {
        GameObject playerObj = new GameObject("PartPlayer");
        return playerObj.AddComponent<PartPlayer>();
    }

    /// <summary>
    /// Shows the part partRes (its cloth position clothType) with the effect nEffectId in nColor;
    /// whatever was shown before goes.
    /// </summary>
    public IEnumerator Load(uint nColor, string partRes, ItemCloth_Type clothType, uint nEffectId, bool bIsBoy)
    {
        // Clearing first means a repeated Load never leaves two parts, two effects or a stale
        // loader behind.
        Release();

        m_PartLoader = SkinnLoader.GetkinnedMeshRendererLoader(partRes, string.Empty);
        while (!m_PartLoader.CheckReady())
        {
            yield return null;
        }
        m_Part = new GameObject(partRes);
        m_Part.transform.parent = transform;
        m_Part.transform.localPosition = Vector3.zero;
        // The meshes come from the first entry of the loader's main objects and move under the
        // holder, so destroying m_Part removes them all.
        foreach (GameObject mesh in (List<GameObject>)m_PartLoader.GetMainGameObject[0])
        {
            mesh.transform.parent = m_Part.transform;
        }

        if (nEffectId != 0)
        {
            string effectName = NewPlayer.GetClothEffectName(nEffectId, nColor);
            IEnumerator itor = EffectLoader.LoadEffectAsync(effectName);
            while (itor.MoveNext())
            {
                yield return null;
            }
            GameObject src = EffectLoader.GetEffectSource(effectName);
            // With no loaded source, an empty object is made instead, so m_Effect is always set
            // and Release still hands its name back to EffectLoader.
            m_Effect = src != null ? (GameObject)Instantiate(src) : new GameObject();
            // Release frees the effect by m_Effect.name, so this name must stay the effect name.
            m_Effect.name = effectName;
            m_Effect.transform.parent = m_Part.transform;
            m_Effect.transform.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// A camera showing the part inside the screen rectangle from topLeft to bottomRight of uiCamera.
    /// </summary>
    public void CreateUIRoleCamera(ItemCloth_Type clothType, Vector3 topLeft, Vector3 bottomRight, Camera uiCamera, GameLayer layer, float fFieldOfView)
    {
        if (m_UIRoleCamera == null)
        {
            GameObject camObj = new GameObject("UIRoleCamera");
            camObj.transform.parent = transform;
            // The camera sits 1 up and 3 forward of the origin, turned 180 degrees about y to look
            // back at the part.
            camObj.transform.localPosition = new Vector3(0f, 1f, 3f);
            camObj.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
            m_UIRoleCamera = camObj.AddComponent<Camera>();
        }
        GlobalFunc.SetLayer(gameObject, layer);
        m_UIRoleCamera.clearFlags = CameraClearFlags.Depth;
        m_UIRoleCamera.cullingMask = 1 << (int)layer;
        m_UIRoleCamera.fieldOfView = fFieldOfView;
        if (uiCamera != null)
        {
            Vector3 tl = uiCamera.WorldToViewportPoint(topLeft);
            Vector3 br = uiCamera.WorldToViewportPoint(bottomRight);
            // Viewport y grows upward, so the bottom edge comes from bottomRight: tl (0.2, 0.8)
            // and br (0.6, 0.3) give x 0.2, y 0.3, width 0.4, height 0.5.
            m_UIRoleCamera.rect = new Rect(tl.x, br.y, br.x - tl.x, tl.y - br.y);
            // One depth above the UI camera and clearing only depth, it draws the part over the UI
            // without wiping it.
            m_UIRoleCamera.depth = uiCamera.depth + 1;
        }
    }

    /// <summary>
    /// Takes off the part and its effect.
    /// </summary>
    public void Release()
    {
        // The effect goes before the part it hangs under, and the loader goes last, after its
        // meshes are gone.
        if (m_Effect != null)
        {
            EffectLoader.ReleaseEffect(m_Effect.name);
            Destroy(m_Effect);
            m_Effect = null;
        }
        if (m_Part != null)
        {
            Destroy(m_Part);
            m_Part = null;
        }
        if (m_PartLoader != null)
        {
            m_PartLoader.Release();
            m_PartLoader = null;
        }
    }

    public void DestroyPlayer()
    {
        Release();
        Destroy(gameObject);
    }
}

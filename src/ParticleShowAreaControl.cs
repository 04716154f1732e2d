/*
 * Keeps particle effects inside a UI panel's clip rectangle by writing that rectangle into their
 * materials' _MinX, _MinY, _MaxX and _MaxY properties. CheckParticleShowArea turns the panel's
 * clipRange into corner points and a screen fit factor. SetParticleShowArea then converts them,
 * using the hierarchy scale from GetRootScale, for every ParticleSystem under this object.
 */
using UnityEngine;


public class ParticleShowAreaControl : MonoBehaviour
{
    public void CheckParticleShowArea(UIPanel panel)
    {
        if (panel != null)
        {
            int sW = Screen.width;
            int sH = Screen.height;
            // Design resolution. When the screen is narrower than 800:480, such as 4:3,
            // contentScale becomes 1.667 / 1.333 = 1.25; wider screens keep 1.
            float uiW = 800;
            float uiH = 480;
            float uiAspectRatio = uiW / uiH;
            float screenAspectRatio = (float)sW / sH;
            float contentScale = 1f;
            if (uiAspectRatio > screenAspectRatio)
            {
                contentScale = uiAspectRatio / screenAspectRatio;
            }

            // clipRange holds centre x, y and size z, w. For example, centre (0, 0) with size
            // (400, 200) gives corners (-200, -100) and (200, 100).
            float deltaWidth = panel.clipRange.z * 0.5f;
            float deltaHeight = panel.clipRange.w * 0.5f;

            Vector2 minArea = new Vector2(panel.clipRange.x - deltaWidth, panel.clipRange.y - deltaHeight);
            Vector2 maxArea = new Vector2(panel.clipRange.x + deltaWidth, panel.clipRange.y + deltaHeight);

            ParticleSystem[] pses = transform.GetComponentsInChildren<ParticleSystem>();
            for (int i = 0, max = pses.Length; i < max; ++i)
            {
                SetParticleShowArea(pses[i], minArea, maxArea, contentScale);
            }
        }
    }

    /// <summary>
    /// 设置显示区域
    /// </summary>
    void SetParticleShowArea(ParticleSystem ps, Vector2 minArea, Vector2 maxArea, float contentScale)
    {
        if (ps != null)
        {
            Vector3 rootScale = GetRootScale();
            // Reading renderer.material gives this renderer its own material copy, so the limits
            // apply to this effect only.
            Material mat = ps.renderer.material;
            if (mat != null)
            {
                if (mat.HasProperty("_MinX"))
                {
                    // Example: ancestors scaling by 0.5 make rootScale 2, so -200 / 2 / 1.25
                    // writes -80.
                    mat.SetFloat("_MinX", minArea.x / rootScale.x / contentScale);
                }
                if (mat.HasProperty("_MinY"))
                {
                    mat.SetFloat("_MinY", minArea.y / rootScale.y / contentScale);
                }
                if (mat.HasProperty("_MaxX"))
                {
                    mat.SetFloat("_MaxX", maxArea.x / rootScale.x / contentScale);
                }
                if (mat.HasProperty("_MaxY"))
                {
                    mat.SetFloat("_MaxY", maxArea.y / rootScale.y / contentScale);
                }
            }
        }
    }

    /// <summary>
    /// Multiplies the local scales of every ancestor, not this object's own, and returns the
    /// reciprocal per axis. Every particle system uses this component's hierarchy, not its own.
    /// </summary>
    private Vector3 GetRootScale()
    {
        Vector3 rootScale = Vector3.one;
        Transform parentTran = transform;
        while (parentTran.parent != null)
        {
            parentTran = parentTran.parent;
            rootScale.x *= parentTran.localScale.x;
            rootScale.y *= parentTran.localScale.y;
            rootScale.z *= parentTran.localScale.z;
        }
        return new Vector3(1 / rootScale.x, 1 / rootScale.y, 1 / rootScale.z);
    }
}

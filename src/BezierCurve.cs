using UnityEngine;

/// <summary>
/// Points along the Bezier curve of a slider's control points.
/// </summary>
public class BezierCurve
{
    /// <summary>
    /// Fills points evenly in t from the first control point (t = 0) to the last (t = 1).
    /// </summary>
    public static void Bezier2D(Vector2[] controls, Vector2[] points)
    {
        if (controls == null || controls.Length == 0 || points == null)
        {
            return;
        }
        Vector2[] work = new Vector2[controls.Length];
        for (int i = 0; i < points.Length; ++i)
        {
            float t = points.Length > 1 ? (float)i / (points.Length - 1) : 0f;
            controls.CopyTo(work, 0);
            // De Casteljau: each pass blends neighbours until one point is left.
            for (int n = controls.Length - 1; n > 0; --n)
            {
                for (int k = 0; k < n; ++k)
                {
                    work[k] = work[k] + (work[k + 1] - work[k]) * t;
                }
            }
            points[i] = work[0];
        }
    }
}

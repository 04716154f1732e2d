/*
 * Builds the sampled path, ribbon mesh and end arrow for a slide note, and maps a 0 to 1 progress
 * value to a point on that path. InitOsuSlide must run first to store the control notes and
 * length. PrepareGameObject then samples the curve into m_points and shifts them so the first
 * point is the origin. It also fills the slider component's mesh filters, hides the object and
 * sets the per-segment step m_t, so GetSliderLerp only works after it.
 */
using System.Collections.Generic;
using UnityEngine;

public class COsuOperatorSlide : COsuOperator
{
    public COsuOperatorSlide():base(EOSU_OPERATOR_TYPE.EOSU_OPERATOR_TYPE_SLIDE)
    {
    }

    UnityEngine.GameObject m_go;

    public UnityEngine.GameObject gameObject
    {
        get
        {
            return m_go;
        }
        set
        {
            m_go = value;
        }
    }

    public void InitOsuSlide(List<Vector2> notes, float fLength)
    {
        m_notes = notes.ToArray();
        m_fLength = fLength;
    }

    public void PrepareGameObject(UnityEngine.GameObject go)
    {

        m_go = go;
        COsuSliderMono sli = go.GetComponent<COsuSliderMono>();
        // One sample per 4 units of length, truncated: lengths of 100 and 103 both give 25 points.
        // This count sets both the mesh resolution and the step used by GetSliderLerp.
        m_points = new Vector2[(int)m_fLength / 4];
        BezierCurve.Bezier2D(m_notes, m_points);
        // Position takes the first sampled point, and every point is then made relative to it, so
        // the mesh and GetSliderLerp work in local space with the path starting at zero.
        Position = m_points[0];
        for (int i = 0; i < m_points.Length; ++i)
        {
            m_points[i].x -= Position.x;
            m_points[i].y -= Position.y;
        }
        Vector3[] _vertices0  = new Vector3[m_points.Length * 2];
        Vector3[] _normal0 = new Vector3[m_points.Length * 2];
        Vector2[] _uv0 = new Vector2[m_points.Length*2];

        float handwidth = 10;
        for (int i = 0; i < m_points.Length-1; ++i)
        {
            // Each offset is the unit perpendicular of the segment's backward direction, scaled to
            // handwidth, and it places the pair at the segment's end; point 0 reuses the first
            // segment's. Two equal points give a zero offset, collapsing that pair onto the path.
            Vector2 d = RotateAndnormalized(m_points[i] - m_points[i + 1]);
            Vector2 d2 = d * -1f * handwidth;
            d *= handwidth;
            if (i == 0)
            {
                _vertices0[0].x = m_points[0].x + d.x;
                _vertices0[0].y = m_points[0].y + d.y;
                _vertices0[1].x = m_points[0].x + d2.x;
                _vertices0[1].y = m_points[0].y + d2.y;
            }
            int index = (i+1) * 2;
            _vertices0[index].x = m_points[i+1].x + d.x;
            _vertices0[index].y = m_points[i+1].y + d.y;
            _vertices0[index + 1].x = m_points[i + 1].x + d2.x;
            _vertices0[index + 1].y = m_points[i + 1].y + d2.y;
        }
        for (int i = 0; i < _normal0.Length; ++i )
        {
            _normal0[i] = Vector3.back;
        }
        
        // The table repeats every four vertices, so u alternates 0 and 1 from point to point while
        // v runs across the width.
        Vector2[] indexUV = new Vector2[] { 
                new Vector2(0, 0), //0
                new Vector2(0, 1), //1
                // 1   3   5
                // 0   2   4
                new Vector2(1, 0), //2
                new Vector2(1, 1),//3
            
             };

        for (int i = 0; i < _uv0.Length; ++i )
        {
            _uv0[i] = indexUV[i % 4];
        }

        int vert_len = _vertices0.Length;
        // Six indices per segment, two triangles spanning consecutive vertex pairs: 3 points give
        // 6 vertices and 12 indices, filled by the loop at i = 0 and 2.
        int trianglesLen = ((vert_len >> 1) - 1) * 6;
        int[] _tris0 = new int[trianglesLen];
        int triidx = 0;
        for (int i = 0; i < vert_len - 3; i += 2)
        {
            _tris0[triidx++] = i;
            _tris0[triidx++] = i + 1;
            _tris0[triidx++] = i + 2;
            _tris0[triidx++] = i + 2;
            _tris0[triidx++] = i + 1;
            _tris0[triidx++] = i + 3;
        }
        Mesh mesh0 = new Mesh();
        mesh0.vertices = _vertices0;
        mesh0.triangles = _tris0;
        mesh0.uv = _uv0;
        mesh0.normals = _normal0;
        mesh0.name = "SliderMesh";
        sli.BodyMeshFilter.sharedMesh = mesh0;

        mesh0 = new Mesh();
        float offset = handwidth / 2;
        mesh0.vertices = new Vector3[] { 
            new Vector3(-offset, -offset, 0), 
            new Vector3(-offset, offset, 0), 
            new Vector3(offset, -offset, 0), 
            new Vector3(offset, offset, 0) 
        };
        mesh0.uv = new Vector2[] {
            new Vector2(0, 0),
            new Vector2(0, 1),
            new Vector2(1, 0),
            new Vector2(1, 1)
        };
        mesh0.triangles = new int[] { 0, 1, 2, 2, 1, 3 };
        mesh0.normals = new Vector3[] {
            Vector3.back,
            Vector3.back,
            Vector3.back,
            Vector3.back 
        };

        mesh0.name = "ArrowMesh";
        sli.ArrowMeshFilter.sharedMesh = mesh0;

        // The facing comes from the side edge at the last point, which lies across the path, so
        // the angle tracks the end direction. Angle is unsigned; an edge to the right of up turns
        // the other way, or paths ending up and down would get the same rotation.
        Vector3 fwdVec = _vertices0[_vertices0.Length - 2] - _vertices0[_vertices0.Length - 1];
        float angle = (fwdVec.x > 0 ? -1 : 1) * Vector2.Angle(Vector2.up, (Vector2)fwdVec) - 180;

        sli.Arrows.transform.localScale = new Vector3(4, 4, 0);
        sli.Arrows.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle));

        sli.Arrows.transform.localPosition = new Vector3(m_points[m_points.Length - 1].x, m_points[m_points.Length - 1].y, 0.1f);
        // It stays hidden until COsuSliderMono.ReInitOsuOp reactivates it.
        m_go.SetActive(false);
        // Progress per segment: with 25 points, m_t is 1/24.
        m_t = 1.0f / (m_points.Length - 1);
    }

    Vector2 RotateAndnormalized(Vector2 s)
    {
        Vector2 v = Vector2.zero;
        v.x = s.y * -1;
        v.y = s.x;
        return v.normalized;
    }

    Vector2[] m_notes;
    float m_fLength;
    Vector2[] m_points;

    /// <summary>
    /// Divides t by the segment step to find the segment and the fraction inside it, then blends
    /// its two ends. With 5 points m_t is 0.25, so t = 0.6 gives f = 2.4, segment 2, and 0.4 of the
    /// way to point 3; any t reaching the last segment's end returns the last point.
    /// </summary>
    public Vector2 GetSliderLerp(float t)
    {
        float f = t / m_t;
        int i = Mathf.FloorToInt(f);
        if (i >= m_points.Length - 1)
        {
            return m_points[m_points.Length - 1];
        }
        return Vector2.Lerp(m_points[i], m_points[i + 1], f - i);
    }

    float m_t;
}

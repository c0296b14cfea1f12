// Stand-in for SuperSplines' Spline: a working replacement. Nodes are its child transforms in sibling
// order; the curve is a uniform Catmull-Rom through their world positions (a loop when autoClose;
// open ends extrapolate the first/last node). The parameter 0..1 maps by arc length, from a length
// table rebuilt whenever a node moves, the node count changes or autoClose changes.
using System.Collections.Generic;
using UnityEngine;

public class Spline : MonoBehaviour
{
    const int c_SamplesPerSegment = 32;

    public bool autoClose = false;

    Vector3[] m_Points = new Vector3[0];
    float[] m_Lengths = new float[] { 0f };   // arc length at each sample, c_SamplesPerSegment per segment
    bool m_TableClosed;

    public float Length
    {
        get
        {
            Refresh();
            return m_Lengths[m_Lengths.Length - 1];
        }
    }

    public Vector3 GetPositionOnSpline(float param)
    {
        Refresh();
        if (m_Points.Length == 0)
        {
            return transform.position;
        }
        int l_Segment;
        float l_T;
        Locate(param, out l_Segment, out l_T);
        Vector3 p0, p1, p2, p3;
        GetControlPoints(l_Segment, out p0, out p1, out p2, out p3);
        return CatmullRom(p0, p1, p2, p3, l_T);
    }

    public Vector3 GetTangentToSpline(float param)
    {
        Refresh();
        if (m_Points.Length < 2)
        {
            return Vector3.zero;
        }
        int l_Segment;
        float l_T;
        Locate(param, out l_Segment, out l_T);
        Vector3 p0, p1, p2, p3;
        GetControlPoints(l_Segment, out p0, out p1, out p2, out p3);
        Vector3 l_Derivative = 0.5f * ((p2 - p0) + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (2f * l_T)
            + (3f * p1 - p0 - 3f * p2 + p3) * (3f * l_T * l_T));
        return l_Derivative.normalized;
    }

    // The two surrounding nodes' rotations slerped, then turned by the smallest rotation that points
    // its forward (z) along the tangent, so the nodes' roll is kept (no fixed up vector is assumed).
    public Quaternion GetOrientationOnSpline(float param)
    {
        Refresh();
        List<Transform> l_Nodes = GetNodes();
        if (l_Nodes.Count == 0)
        {
            return transform.rotation;
        }
        if (l_Nodes.Count == 1)
        {
            return l_Nodes[0].rotation;
        }
        int l_Segment;
        float l_T;
        Locate(param, out l_Segment, out l_T);
        Quaternion l_Rotation = Quaternion.Slerp(l_Nodes[l_Segment].rotation,
            l_Nodes[(l_Segment + 1) % l_Nodes.Count].rotation, l_T);
        Vector3 l_Tangent = GetTangentToSpline(param);
        if (l_Tangent == Vector3.zero)
        {
            return l_Rotation;
        }
        return Quaternion.FromToRotation(l_Rotation * Vector3.forward, l_Tangent) * l_Rotation;
    }

    // Linear between the custom values of the two surrounding nodes (0 for a node without SplineNode).
    public float GetCustomValueOnSpline(float param)
    {
        Refresh();
        List<Transform> l_Nodes = GetNodes();
        if (l_Nodes.Count == 0)
        {
            return 0f;
        }
        if (l_Nodes.Count == 1)
        {
            return CustomValue(l_Nodes[0]);
        }
        int l_Segment;
        float l_T;
        Locate(param, out l_Segment, out l_T);
        return Mathf.Lerp(CustomValue(l_Nodes[l_Segment]), CustomValue(l_Nodes[(l_Segment + 1) % l_Nodes.Count]), l_T);
    }

    // Scans start..end by step for the point nearest `point`, then halves the step `iterations`
    // times, moving to a neighbour whenever it is nearer.
    public float GetClosestPointParam(Vector3 point, int iterations, float start = 0f, float end = 1f, float step = .01f)
    {
        if (step <= 0f)
        {
            step = .01f;
        }
        float l_Best = start;
        float l_BestDistance = (GetPositionOnSpline(start) - point).sqrMagnitude;
        int l_Steps = Mathf.CeilToInt((end - start) / step);
        for (int i = 1; i <= l_Steps; ++i)
        {
            float l_Clamped = Mathf.Min(start + i * step, end);
            float l_Distance = (GetPositionOnSpline(l_Clamped) - point).sqrMagnitude;
            if (l_Distance < l_BestDistance)
            {
                l_Best = l_Clamped;
                l_BestDistance = l_Distance;
            }
        }
        for (int i = 0; i < iterations; ++i)
        {
            step *= 0.5f;
            float l_Center = l_Best;
            for (int l_Side = -1; l_Side <= 1; l_Side += 2)
            {
                float l_Param = Mathf.Clamp(l_Center + l_Side * step, start, end);
                float l_Distance = (GetPositionOnSpline(l_Param) - point).sqrMagnitude;
                if (l_Distance < l_BestDistance)
                {
                    l_Best = l_Param;
                    l_BestDistance = l_Distance;
                }
            }
        }
        return l_Best;
    }

    List<Transform> GetNodes()
    {
        List<Transform> l_Nodes = new List<Transform>();
        for (int i = 0; i < transform.childCount; ++i)
        {
            l_Nodes.Add(transform.GetChild(i));
        }
        return l_Nodes;
    }

    static float CustomValue(Transform i_Node)
    {
        SplineNode l_Node = i_Node.GetComponent<SplineNode>();
        return l_Node != null ? l_Node.customValue : 0f;
    }

    static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
    {
        return 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (t * t)
            + (3f * p1 - p0 - 3f * p2 + p3) * (t * t * t));
    }

    int SegmentCount
    {
        get
        {
            if (m_Points.Length < 2)
            {
                return 0;
            }
            return autoClose ? m_Points.Length : m_Points.Length - 1;
        }
    }

    void GetControlPoints(int i_Segment, out Vector3 o_P0, out Vector3 o_P1, out Vector3 o_P2, out Vector3 o_P3)
    {
        int l_Count = m_Points.Length;
        o_P1 = m_Points[i_Segment];
        o_P2 = m_Points[(i_Segment + 1) % l_Count];
        if (autoClose)
        {
            o_P0 = m_Points[(i_Segment - 1 + l_Count) % l_Count];
            o_P3 = m_Points[(i_Segment + 2) % l_Count];
        }
        else
        {
            o_P0 = i_Segment > 0 ? m_Points[i_Segment - 1] : 2f * o_P1 - o_P2;
            o_P3 = i_Segment + 2 < l_Count ? m_Points[i_Segment + 2] : 2f * o_P2 - o_P1;
        }
    }

    // Turns a parameter 0..1 (clamped) into a segment and the local Catmull-Rom parameter in it.
    void Locate(float i_Param, out int o_Segment, out float o_T)
    {
        int l_Segments = SegmentCount;
        if (l_Segments == 0)
        {
            o_Segment = 0;
            o_T = 0f;
            return;
        }
        float l_Param = Mathf.Clamp01(i_Param);
        float l_Total = m_Lengths[m_Lengths.Length - 1];
        float l_Local;
        if (l_Total <= 0f)
        {
            l_Local = l_Param * l_Segments;
        }
        else
        {
            float l_Target = l_Param * l_Total;
            int l_Low = 0;
            int l_High = m_Lengths.Length - 1;
            while (l_High - l_Low > 1)
            {
                int l_Mid = (l_Low + l_High) / 2;
                if (m_Lengths[l_Mid] <= l_Target)
                {
                    l_Low = l_Mid;
                }
                else
                {
                    l_High = l_Mid;
                }
            }
            float l_Span = m_Lengths[l_High] - m_Lengths[l_Low];
            float l_Fraction = l_Span > 0f ? (l_Target - m_Lengths[l_Low]) / l_Span : 0f;
            l_Local = (l_Low + Mathf.Clamp01(l_Fraction)) / c_SamplesPerSegment;
        }
        o_Segment = Mathf.Min((int)l_Local, l_Segments - 1);
        o_T = l_Local - o_Segment;
    }

    // Rebuilds the length table when the nodes or autoClose changed since the last call.
    void Refresh()
    {
        int l_Count = transform.childCount;
        bool l_Changed = l_Count != m_Points.Length || autoClose != m_TableClosed;
        if (!l_Changed)
        {
            for (int i = 0; i < l_Count; ++i)
            {
                if (transform.GetChild(i).position != m_Points[i])
                {
                    l_Changed = true;
                    break;
                }
            }
        }
        if (!l_Changed)
        {
            return;
        }
        m_Points = new Vector3[l_Count];
        for (int i = 0; i < l_Count; ++i)
        {
            m_Points[i] = transform.GetChild(i).position;
        }
        m_TableClosed = autoClose;
        int l_Segments = SegmentCount;
        m_Lengths = new float[l_Segments * c_SamplesPerSegment + 1];
        m_Lengths[0] = 0f;
        if (l_Segments == 0)
        {
            return;
        }
        Vector3 l_Previous = m_Points[0];
        for (int s = 0; s < l_Segments; ++s)
        {
            Vector3 p0, p1, p2, p3;
            GetControlPoints(s, out p0, out p1, out p2, out p3);
            for (int j = 1; j <= c_SamplesPerSegment; ++j)
            {
                Vector3 l_Point = CatmullRom(p0, p1, p2, p3, (float)j / c_SamplesPerSegment);
                int k = s * c_SamplesPerSegment + j;
                m_Lengths[k] = m_Lengths[k - 1] + Vector3.Distance(l_Previous, l_Point);
                l_Previous = l_Point;
            }
        }
    }
}

// Stand-in for UnityEngine.AnimationCurve (Unity 4 engine API): keys sorted by time, cubic Hermite
// evaluation with the keys' tangents, clamped before the first and after the last key.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public class AnimationCurve
    {
        private List<Keyframe> m_Keys = new List<Keyframe>();

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        public AnimationCurve()
        {
        }

        public Keyframe[] keys
        {
            get { return m_Keys.ToArray(); }
            set
            {
                m_Keys = new List<Keyframe>();
                if (value != null)
                {
                    m_Keys.AddRange(value);
                }
                m_Keys.Sort((i_A, i_B) => i_A.time.CompareTo(i_B.time));
            }
        }

        public int length { get { return m_Keys.Count; } }

        public Keyframe this[int index] { get { return m_Keys[index]; } }

        // Index of the new key, -1 when a key already sits at that time.
        public int AddKey(Keyframe key)
        {
            int l_Index = 0;
            while (l_Index < m_Keys.Count && m_Keys[l_Index].time < key.time)
            {
                l_Index++;
            }
            if (l_Index < m_Keys.Count && m_Keys[l_Index].time == key.time)
            {
                return -1;
            }
            m_Keys.Insert(l_Index, key);
            return l_Index;
        }

        // Like Unity, the new key gets smooth tangents from its neighbours.
        public int AddKey(float time, float value)
        {
            int l_Index = AddKey(new Keyframe(time, value));
            if (l_Index < 0 || m_Keys.Count < 2)
            {
                return l_Index;
            }
            float l_Slope;
            if (l_Index == 0)
            {
                l_Slope = Slope(m_Keys[0], m_Keys[1]);
            }
            else if (l_Index == m_Keys.Count - 1)
            {
                l_Slope = Slope(m_Keys[l_Index - 1], m_Keys[l_Index]);
            }
            else
            {
                l_Slope = 0.5f * (Slope(m_Keys[l_Index - 1], m_Keys[l_Index]) + Slope(m_Keys[l_Index], m_Keys[l_Index + 1]));
            }
            m_Keys[l_Index] = new Keyframe(time, value, l_Slope, l_Slope);
            return l_Index;
        }

        public float Evaluate(float time)
        {
            int l_Count = m_Keys.Count;
            if (l_Count == 0)
            {
                return 0f;
            }
            // Outside the keys the value always clamps to the end keys. This stub has no
            // preWrapMode or postWrapMode, which in Unity can loop or ping-pong instead.
            if (time <= m_Keys[0].time)
            {
                return m_Keys[0].value;
            }
            if (time >= m_Keys[l_Count - 1].time)
            {
                return m_Keys[l_Count - 1].value;
            }
            int l_Index = 1;
            while (m_Keys[l_Index].time <= time)
            {
                l_Index++;
            }
            Keyframe l_From = m_Keys[l_Index - 1];
            Keyframe l_To = m_Keys[l_Index];
            float l_Span = l_To.time - l_From.time;
            if (float.IsInfinity(l_From.outTangent) || float.IsInfinity(l_To.inTangent))
            {
                return l_From.value;
            }
            float l_T = (time - l_From.time) / l_Span;
            float l_T2 = l_T * l_T;
            float l_T3 = l_T2 * l_T;
            return (2f * l_T3 - 3f * l_T2 + 1f) * l_From.value
                + (l_T3 - 2f * l_T2 + l_T) * l_Span * l_From.outTangent
                + (-2f * l_T3 + 3f * l_T2) * l_To.value
                + (l_T3 - l_T2) * l_Span * l_To.inTangent;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            if (timeStart == timeEnd)
            {
                return new AnimationCurve(new Keyframe(timeStart, valueStart));
            }
            float l_Tangent = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, l_Tangent), new Keyframe(timeEnd, valueEnd, l_Tangent, 0f));
        }

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            if (timeStart == timeEnd)
            {
                return new AnimationCurve(new Keyframe(timeStart, valueStart));
            }
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
        }

        private static float Slope(Keyframe i_A, Keyframe i_B)
        {
            float l_Dt = i_B.time - i_A.time;
            return Math.Abs(l_Dt) > 0.0001f ? (i_B.value - i_A.value) / l_Dt : 0f;
        }
    }
}

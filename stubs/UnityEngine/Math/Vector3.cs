// Stand-in for UnityEngine.Vector3 (Unity 4 engine API): 3D vector with Unity's formulas and 1e-5 equality.
using System;
using System.Globalization;

namespace UnityEngine
{
    [Serializable]
    public struct Vector3
    {
        public const float kEpsilon = 1E-05f;

        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public Vector3(float x, float y)
        {
            this.x = x;
            this.y = y;
            z = 0f;
        }

        public float this[int index]
        {
            get
            {
                switch (index)
                {
                    case 0: return x;
                    case 1: return y;
                    case 2: return z;
                    default: throw new IndexOutOfRangeException("Invalid Vector3 index!");
                }
            }
            set
            {
                switch (index)
                {
                    case 0: x = value; break;
                    case 1: y = value; break;
                    case 2: z = value; break;
                    default: throw new IndexOutOfRangeException("Invalid Vector3 index!");
                }
            }
        }

        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
        public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
        public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }
        public static Vector3 back { get { return new Vector3(0f, 0f, -1f); } }
        public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
        public static Vector3 down { get { return new Vector3(0f, -1f, 0f); } }
        public static Vector3 left { get { return new Vector3(-1f, 0f, 0f); } }
        public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }

        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
        public float sqrMagnitude { get { return x * x + y * y + z * z; } }
        public Vector3 normalized { get { return Normalize(this); } }

        public void Normalize()
        {
            this = Normalize(this);
        }

        public void Set(float new_x, float new_y, float new_z)
        {
            x = new_x;
            y = new_y;
            z = new_z;
        }

        public void Scale(Vector3 scale)
        {
            x *= scale.x;
            y *= scale.y;
            z *= scale.z;
        }

        public static Vector3 Normalize(Vector3 value)
        {
            float l_Magnitude = Magnitude(value);
            if (l_Magnitude > kEpsilon)
            {
                return value / l_Magnitude;
            }
            return zero;
        }

        public static float Magnitude(Vector3 a) { return (float)Math.Sqrt(a.x * a.x + a.y * a.y + a.z * a.z); }
        public static float SqrMagnitude(Vector3 a) { return a.x * a.x + a.y * a.y + a.z * a.z; }
        public static float Dot(Vector3 lhs, Vector3 rhs) { return lhs.x * rhs.x + lhs.y * rhs.y + lhs.z * rhs.z; }
        public static float Distance(Vector3 a, Vector3 b) { return Magnitude(a - b); }
        public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }

        public static Vector3 Cross(Vector3 lhs, Vector3 rhs)
        {
            return new Vector3(lhs.y * rhs.z - lhs.z * rhs.y, lhs.z * rhs.x - lhs.x * rhs.z, lhs.x * rhs.y - lhs.y * rhs.x);
        }

        public static Vector3 Min(Vector3 lhs, Vector3 rhs)
        {
            return new Vector3(Mathf.Min(lhs.x, rhs.x), Mathf.Min(lhs.y, rhs.y), Mathf.Min(lhs.z, rhs.z));
        }

        public static Vector3 Max(Vector3 lhs, Vector3 rhs)
        {
            return new Vector3(Mathf.Max(lhs.x, rhs.x), Mathf.Max(lhs.y, rhs.y), Mathf.Max(lhs.z, rhs.z));
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return LerpUnclamped(a, b, Mathf.Clamp01(t));
        }

        public static Vector3 LerpUnclamped(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 l_Delta = target - current;
            float l_SqrDistance = l_Delta.sqrMagnitude;
            if (l_SqrDistance == 0f || (maxDistanceDelta >= 0f && l_SqrDistance <= maxDistanceDelta * maxDistanceDelta))
            {
                return target;
            }
            return current + l_Delta / (float)Math.Sqrt(l_SqrDistance) * maxDistanceDelta;
        }

        public static Vector3 ClampMagnitude(Vector3 vector, float maxLength)
        {
            if (vector.sqrMagnitude > maxLength * maxLength)
            {
                return vector.normalized * maxLength;
            }
            return vector;
        }

        public static float Angle(Vector3 from, Vector3 to)
        {
            float l_Denominator = (float)Math.Sqrt(from.sqrMagnitude * to.sqrMagnitude);
            // As in Vector2.Angle, a zero-length argument returns 0 in this stub. Unity 4
            // normalizes both vectors first, gets a dot of 0 from the zero vector and returns 90
            // degrees.
            if (l_Denominator < 1E-15f)
            {
                return 0f;
            }
            float l_Dot = Mathf.Clamp(Dot(from, to) / l_Denominator, -1f, 1f);
            return (float)Math.Acos(l_Dot) * Mathf.Rad2Deg;
        }

        public static Vector3 Project(Vector3 vector, Vector3 onNormal)
        {
            float l_SqrMagnitude = Dot(onNormal, onNormal);
            if (l_SqrMagnitude < Mathf.Epsilon)
            {
                return zero;
            }
            return onNormal * Dot(vector, onNormal) / l_SqrMagnitude;
        }

        public static Vector3 ProjectOnPlane(Vector3 vector, Vector3 planeNormal)
        {
            return vector - Project(vector, planeNormal);
        }

        public static Vector3 Reflect(Vector3 inDirection, Vector3 inNormal)
        {
            return -2f * Dot(inNormal, inDirection) * inNormal + inDirection;
        }

        public static Vector3 Slerp(Vector3 a, Vector3 b, float t)
        {
            return SlerpUnclamped(a, b, Mathf.Clamp01(t));
        }

        // Rotates the direction of a towards b by t of the angle between them; the length is lerped.
        public static Vector3 SlerpUnclamped(Vector3 a, Vector3 b, float t)
        {
            float l_MagnitudeA = a.magnitude;
            float l_MagnitudeB = b.magnitude;
            if (l_MagnitudeA < kEpsilon || l_MagnitudeB < kEpsilon)
            {
                return LerpUnclamped(a, b, t);
            }
            float l_Dot = Dot(a, b) / (l_MagnitudeA * l_MagnitudeB);
            if (l_Dot > 1f - kEpsilon)
            {
                return LerpUnclamped(a, b, t);
            }
            Vector3 l_From = a / l_MagnitudeA;
            Vector3 l_Axis;
            float l_Angle;
            if (l_Dot < -1f + kEpsilon)
            {
                l_Axis = OrthoNormalVector(l_From);
                l_Angle = 180f;
            }
            else
            {
                l_Axis = Normalize(Cross(a, b));
                l_Angle = (float)Math.Acos(l_Dot) * Mathf.Rad2Deg;
            }
            return Quaternion.AngleAxis(l_Angle * t, l_Axis) * l_From * (l_MagnitudeA + (l_MagnitudeB - l_MagnitudeA) * t);
        }

        // Some unit vector perpendicular to the unit vector i_Normal.
        internal static Vector3 OrthoNormalVector(Vector3 i_Normal)
        {
            if (Math.Abs(i_Normal.z) > 0.707106781f)
            {
                float l_K = 1f / (float)Math.Sqrt(i_Normal.y * i_Normal.y + i_Normal.z * i_Normal.z);
                return new Vector3(0f, -i_Normal.z * l_K, i_Normal.y * l_K);
            }
            float l_L = 1f / (float)Math.Sqrt(i_Normal.x * i_Normal.x + i_Normal.y * i_Normal.y);
            return new Vector3(-i_Normal.y * l_L, i_Normal.x * l_L, 0f);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator *(float d, Vector3 a) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
        public static bool operator ==(Vector3 lhs, Vector3 rhs) { return SqrMagnitude(lhs - rhs) < 9.99999944E-11f; }
        public static bool operator !=(Vector3 lhs, Vector3 rhs) { return !(lhs == rhs); }

        public override bool Equals(object other)
        {
            if (!(other is Vector3))
            {
                return false;
            }
            Vector3 l_Other = (Vector3)other;
            return x.Equals(l_Other.x) && y.Equals(l_Other.y) && z.Equals(l_Other.z);
        }

        public override int GetHashCode()
        {
            return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2);
        }

        public override string ToString()
        {
            return "(" + Format(x) + ", " + Format(y) + ", " + Format(z) + ")";
        }

        // One decimal as Unity's Mono prints a float: 7 significant digits, halves rounded away from zero.
        internal static string Format(float i_Value)
        {
            if (float.IsNaN(i_Value) || float.IsInfinity(i_Value) || Math.Abs(i_Value) > 1E+28f)
            {
                return i_Value.ToString("F1", CultureInfo.InvariantCulture);
            }
            return ((decimal)i_Value).ToString("F1", CultureInfo.InvariantCulture);
        }
    }
}

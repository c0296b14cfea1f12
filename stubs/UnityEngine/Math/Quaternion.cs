// Stand-in for UnityEngine.Quaternion (Unity 4 engine API): rotations with Unity's formulas
// (Euler angles applied Z, then X, then Y; left-handed, degrees).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Quaternion
    {
        public const float kEpsilon = 1E-06f;

        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

        public Vector3 eulerAngles
        {
            get { return ToEuler(this); }
            set { this = Euler(value); }
        }

        public void Set(float new_x, float new_y, float new_z, float new_w)
        {
            x = new_x;
            y = new_y;
            z = new_z;
            w = new_w;
        }

        public static float Dot(Quaternion a, Quaternion b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
        }

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            float l_Magnitude = axis.magnitude;
            if (l_Magnitude < 1E-06f)
            {
                return identity;
            }
            double l_Half = angle * Mathf.Deg2Rad * 0.5;
            float l_Sin = (float)Math.Sin(l_Half) / l_Magnitude;
            return new Quaternion(axis.x * l_Sin, axis.y * l_Sin, axis.z * l_Sin, (float)Math.Cos(l_Half));
        }

        public void ToAngleAxis(out float angle, out Vector3 axis)
        {
            Quaternion l_Q = Normalize(this);
            double l_W = Math.Max(-1.0, Math.Min(1.0, (double)l_Q.w));
            double l_Angle = 2.0 * Math.Acos(l_W);
            double l_Sin = Math.Sqrt(1.0 - l_W * l_W);
            if (l_Sin < 1E-06)
            {
                angle = 0f;
                axis = Vector3.right;
                return;
            }
            angle = (float)(l_Angle * (180.0 / Math.PI));
            axis = new Vector3((float)(l_Q.x / l_Sin), (float)(l_Q.y / l_Sin), (float)(l_Q.z / l_Sin));
        }

        public static Quaternion Euler(float x, float y, float z)
        {
            Quaternion l_X = AngleAxis(x, Vector3.right);
            Quaternion l_Y = AngleAxis(y, Vector3.up);
            Quaternion l_Z = AngleAxis(z, Vector3.forward);
            return l_Y * l_X * l_Z;
        }

        public static Quaternion Euler(Vector3 euler)
        {
            return Euler(euler.x, euler.y, euler.z);
        }

        public static Quaternion Inverse(Quaternion rotation)
        {
            float l_Sqr = Dot(rotation, rotation);
            if (l_Sqr < 1E-12f)
            {
                return identity;
            }
            return new Quaternion(-rotation.x / l_Sqr, -rotation.y / l_Sqr, -rotation.z / l_Sqr, rotation.w / l_Sqr);
        }

        public static Quaternion LookRotation(Vector3 forward)
        {
            return LookRotation(forward, Vector3.up);
        }

        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            float l_Magnitude = forward.magnitude;
            // A zero or near-zero forward vector gives the identity rotation here with no console
            // message, whereas Unity also logs "Look rotation viewing vector is zero" for it.
            if (l_Magnitude < Vector3.kEpsilon)
            {
                return identity;
            }
            Vector3 l_Z = forward / l_Magnitude;
            Vector3 l_X = Vector3.Cross(upwards, l_Z);
            l_Magnitude = l_X.magnitude;
            if (l_Magnitude < Vector3.kEpsilon)
            {
                return FromToRotation(Vector3.forward, l_Z);
            }
            l_X = l_X / l_Magnitude;
            Vector3 l_Y = Vector3.Cross(l_Z, l_X);
            return FromBasis(l_X, l_Y, l_Z);
        }

        public void SetLookRotation(Vector3 view, Vector3 up)
        {
            this = LookRotation(view, up);
        }

        public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
        {
            float l_FromMagnitude = fromDirection.magnitude;
            float l_ToMagnitude = toDirection.magnitude;
            if (l_FromMagnitude < Vector3.kEpsilon || l_ToMagnitude < Vector3.kEpsilon)
            {
                return identity;
            }
            Vector3 l_From = fromDirection / l_FromMagnitude;
            Vector3 l_To = toDirection / l_ToMagnitude;
            float l_Dot = Vector3.Dot(l_From, l_To);
            if (l_Dot > 1f - Vector3.kEpsilon)
            {
                return identity;
            }
            if (l_Dot < -1f + Vector3.kEpsilon)
            {
                // Half turn about an axis perpendicular to the direction.
                Vector3 l_Pick;
                float l_Ax = Math.Abs(l_From.x);
                float l_Ay = Math.Abs(l_From.y);
                float l_Az = Math.Abs(l_From.z);
                if (l_Ax < l_Ay)
                {
                    l_Pick = l_Ax < l_Az ? Vector3.right : Vector3.forward;
                }
                else
                {
                    l_Pick = l_Ay < l_Az ? Vector3.up : Vector3.forward;
                }
                return AngleAxis(180f, Vector3.Cross(l_From, l_Pick));
            }
            Vector3 l_Axis = Vector3.Cross(l_From, l_To);
            return Normalize(new Quaternion(l_Axis.x, l_Axis.y, l_Axis.z, 1f + l_Dot));
        }

        public void SetFromToRotation(Vector3 fromDirection, Vector3 toDirection)
        {
            this = FromToRotation(fromDirection, toDirection);
        }

        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            return LerpUnclamped(a, b, Mathf.Clamp01(t));
        }

        public static Quaternion LerpUnclamped(Quaternion a, Quaternion b, float t)
        {
            if (Dot(a, b) < 0f)
            {
                b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
            }
            return Normalize(new Quaternion(a.x + t * (b.x - a.x), a.y + t * (b.y - a.y), a.z + t * (b.z - a.z), a.w + t * (b.w - a.w)));
        }

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            return SlerpUnclamped(a, b, Mathf.Clamp01(t));
        }

        public static Quaternion SlerpUnclamped(Quaternion a, Quaternion b, float t)
        {
            float l_Dot = Dot(a, b);
            if (l_Dot < 0f)
            {
                l_Dot = -l_Dot;
                b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
            }
            if (l_Dot < 0.95f)
            {
                double l_Angle = Math.Acos(l_Dot);
                double l_Div = 1.0 / Math.Sin(l_Angle);
                float l_Sa = (float)(Math.Sin(l_Angle * (1.0 - t)) * l_Div);
                float l_Sb = (float)(Math.Sin(l_Angle * t) * l_Div);
                return new Quaternion(a.x * l_Sa + b.x * l_Sb, a.y * l_Sa + b.y * l_Sb, a.z * l_Sa + b.z * l_Sb, a.w * l_Sa + b.w * l_Sb);
            }
            return LerpUnclamped(a, b, t);
        }

        public static float Angle(Quaternion a, Quaternion b)
        {
            float l_Dot = Dot(a, b);
            if (l_Dot > 1f - kEpsilon)
            {
                return 0f;
            }
            return (float)Math.Acos(Math.Min(Math.Abs(l_Dot), 1f)) * 2f * Mathf.Rad2Deg;
        }

        public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
        {
            float l_Angle = Angle(from, to);
            if (l_Angle == 0f)
            {
                return to;
            }
            return SlerpUnclamped(from, to, Mathf.Min(1f, maxDegreesDelta / l_Angle));
        }

        public static Quaternion operator *(Quaternion lhs, Quaternion rhs)
        {
            return new Quaternion(
                lhs.w * rhs.x + lhs.x * rhs.w + lhs.y * rhs.z - lhs.z * rhs.y,
                lhs.w * rhs.y + lhs.y * rhs.w + lhs.z * rhs.x - lhs.x * rhs.z,
                lhs.w * rhs.z + lhs.z * rhs.w + lhs.x * rhs.y - lhs.y * rhs.x,
                lhs.w * rhs.w - lhs.x * rhs.x - lhs.y * rhs.y - lhs.z * rhs.z);
        }

        public static Vector3 operator *(Quaternion rotation, Vector3 point)
        {
            float l_X2 = rotation.x * 2f;
            float l_Y2 = rotation.y * 2f;
            float l_Z2 = rotation.z * 2f;
            float l_XX = rotation.x * l_X2;
            float l_YY = rotation.y * l_Y2;
            float l_ZZ = rotation.z * l_Z2;
            float l_XY = rotation.x * l_Y2;
            float l_XZ = rotation.x * l_Z2;
            float l_YZ = rotation.y * l_Z2;
            float l_WX = rotation.w * l_X2;
            float l_WY = rotation.w * l_Y2;
            float l_WZ = rotation.w * l_Z2;
            return new Vector3(
                (1f - (l_YY + l_ZZ)) * point.x + (l_XY - l_WZ) * point.y + (l_XZ + l_WY) * point.z,
                (l_XY + l_WZ) * point.x + (1f - (l_XX + l_ZZ)) * point.y + (l_YZ - l_WX) * point.z,
                (l_XZ - l_WY) * point.x + (l_YZ + l_WX) * point.y + (1f - (l_XX + l_YY)) * point.z);
        }

        public static bool operator ==(Quaternion lhs, Quaternion rhs) { return Dot(lhs, rhs) > 1f - kEpsilon; }
        public static bool operator !=(Quaternion lhs, Quaternion rhs) { return !(lhs == rhs); }

        private static Quaternion Normalize(Quaternion q)
        {
            float l_Magnitude = (float)Math.Sqrt(Dot(q, q));
            if (l_Magnitude < Mathf.Epsilon)
            {
                return identity;
            }
            return new Quaternion(q.x / l_Magnitude, q.y / l_Magnitude, q.z / l_Magnitude, q.w / l_Magnitude);
        }

        // Rotation whose matrix has the orthonormal columns i_X, i_Y, i_Z.
        private static Quaternion FromBasis(Vector3 i_X, Vector3 i_Y, Vector3 i_Z)
        {
            float l_Trace = i_X.x + i_Y.y + i_Z.z;
            Quaternion l_Q;
            if (l_Trace > 0f)
            {
                float l_S = (float)Math.Sqrt(l_Trace + 1f) * 2f;
                l_Q = new Quaternion((i_Y.z - i_Z.y) / l_S, (i_Z.x - i_X.z) / l_S, (i_X.y - i_Y.x) / l_S, 0.25f * l_S);
            }
            else if (i_X.x > i_Y.y && i_X.x > i_Z.z)
            {
                float l_S = (float)Math.Sqrt(1f + i_X.x - i_Y.y - i_Z.z) * 2f;
                l_Q = new Quaternion(0.25f * l_S, (i_Y.x + i_X.y) / l_S, (i_Z.x + i_X.z) / l_S, (i_Y.z - i_Z.y) / l_S);
            }
            else if (i_Y.y > i_Z.z)
            {
                float l_S = (float)Math.Sqrt(1f + i_Y.y - i_X.x - i_Z.z) * 2f;
                l_Q = new Quaternion((i_Y.x + i_X.y) / l_S, 0.25f * l_S, (i_Z.y + i_Y.z) / l_S, (i_Z.x - i_X.z) / l_S);
            }
            else
            {
                float l_S = (float)Math.Sqrt(1f + i_Z.z - i_X.x - i_Y.y) * 2f;
                l_Q = new Quaternion((i_Z.x + i_X.z) / l_S, (i_Z.y + i_Y.z) / l_S, 0.25f * l_S, (i_X.y - i_Y.x) / l_S);
            }
            return Normalize(l_Q);
        }

        // Euler angles (degrees, each in [0, 360)) for the order Z, X, Y; the matrix terms follow R = Ry * Rx * Rz.
        private static Vector3 ToEuler(Quaternion i_Q)
        {
            double l_Len = Math.Sqrt((double)i_Q.x * i_Q.x + (double)i_Q.y * i_Q.y + (double)i_Q.z * i_Q.z + (double)i_Q.w * i_Q.w);
            if (l_Len < 1E-12)
            {
                return Vector3.zero;
            }
            double l_X = i_Q.x / l_Len;
            double l_Y = i_Q.y / l_Len;
            double l_Z = i_Q.z / l_Len;
            double l_W = i_Q.w / l_Len;
            double l_M00 = 1.0 - 2.0 * (l_Y * l_Y + l_Z * l_Z);
            double l_M01 = 2.0 * (l_X * l_Y - l_W * l_Z);
            double l_M02 = 2.0 * (l_X * l_Z + l_W * l_Y);
            double l_M10 = 2.0 * (l_X * l_Y + l_W * l_Z);
            double l_M11 = 1.0 - 2.0 * (l_X * l_X + l_Z * l_Z);
            double l_M12 = 2.0 * (l_Y * l_Z - l_W * l_X);
            double l_M22 = 1.0 - 2.0 * (l_X * l_X + l_Y * l_Y);
            double l_Ex;
            double l_Ey;
            double l_Ez;
            if (l_M12 < 0.9999999)
            {
                if (l_M12 > -0.9999999)
                {
                    l_Ex = Math.Asin(-l_M12);
                    l_Ey = Math.Atan2(l_M02, l_M22);
                    l_Ez = Math.Atan2(l_M10, l_M11);
                }
                else
                {
                    l_Ex = Math.PI * 0.5;
                    l_Ey = Math.Atan2(l_M01, l_M00);
                    l_Ez = 0.0;
                }
            }
            else
            {
                l_Ex = -Math.PI * 0.5;
                l_Ey = Math.Atan2(-l_M01, l_M00);
                l_Ez = 0.0;
            }
            return new Vector3(MakePositive(l_Ex), MakePositive(l_Ey), MakePositive(l_Ez));
        }

        private static float MakePositive(double i_Radians)
        {
            if (i_Radians < -0.0001)
            {
                i_Radians += 2.0 * Math.PI;
            }
            else if (i_Radians > 2.0 * Math.PI - 0.0001)
            {
                i_Radians -= 2.0 * Math.PI;
            }
            return (float)(i_Radians * (180.0 / Math.PI));
        }

        public override bool Equals(object other)
        {
            if (!(other is Quaternion))
            {
                return false;
            }
            Quaternion l_Other = (Quaternion)other;
            return x.Equals(l_Other.x) && y.Equals(l_Other.y) && z.Equals(l_Other.z) && w.Equals(l_Other.w);
        }

        public override int GetHashCode()
        {
            return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1);
        }

        public override string ToString()
        {
            return "(" + Vector3.Format(x) + ", " + Vector3.Format(y) + ", " + Vector3.Format(z) + ", " + Vector3.Format(w) + ")";
        }
    }
}

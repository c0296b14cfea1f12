// Stand-in for UnityEngine.Random (Unity 4 engine API): deterministic; setting `seed` restarts the sequence (default seed 0).
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static int s_Seed;
        private static System.Random s_Random = new System.Random(0);

        public static int seed
        {
            get { return s_Seed; }
            set
            {
                s_Seed = value;
                s_Random = new System.Random(value);
            }
        }

        // In [0, 1], both ends included.
        public static float value
        {
            get { return s_Random.Next(16777217) / 16777216f; }
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                float l_Angle = value * 2f * Mathf.PI;
                float l_Radius = Mathf.Sqrt(value);
                return new Vector2(Mathf.Cos(l_Angle) * l_Radius, Mathf.Sin(l_Angle) * l_Radius);
            }
        }

        // min and max included.
        public static float Range(float min, float max)
        {
            float l_T = value;
            return l_T * max + (1f - l_T) * min;
        }

        // min included, max excluded; min when they are equal.
        public static int Range(int min, int max)
        {
            if (min < max)
            {
                return (int)(min + (long)(s_Random.NextDouble() * ((long)max - min)));
            }
            if (min > max)
            {
                return (int)(min - (long)(s_Random.NextDouble() * ((long)min - max)));
            }
            return min;
        }
    }
}

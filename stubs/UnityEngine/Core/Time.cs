// Stand-in for UnityEngine.Time (Unity 4 engine API): a simulated clock that moves only when the host
// steps a frame; inside FixedUpdate, time and deltaTime are the fixed step's, as in Unity.
namespace UnityEngine
{
    public sealed class Time
    {
        internal static double s_Time;
        internal static double s_FixedTime;
        internal static double s_Realtime;
        internal static double s_LevelLoadTime;
        internal static float s_DeltaTime;
        internal static float s_UnscaledDeltaTime;
        internal static float s_FixedDeltaTime = 0.02f;
        internal static float s_TimeScale = 1f;
        internal static int s_FrameCount;
        internal static bool s_InFixedStep;

        internal static void ResetClock()
        {
            s_Time = s_FixedTime = s_Realtime = s_LevelLoadTime = 0.0;
            s_DeltaTime = s_UnscaledDeltaTime = 0f;
            s_FixedDeltaTime = 0.02f;
            s_TimeScale = 1f;
            s_FrameCount = 0;
            s_InFixedStep = false;
        }

        public static float time { get { return (float)(s_InFixedStep ? s_FixedTime : s_Time); } }
        public static float deltaTime { get { return s_InFixedStep ? s_FixedDeltaTime : s_DeltaTime; } }
        public static float unscaledDeltaTime { get { return s_UnscaledDeltaTime; } }
        public static float fixedDeltaTime { get { return s_FixedDeltaTime; } set { s_FixedDeltaTime = value; } }
        public static float fixedTime { get { return (float)s_FixedTime; } }
        public static float timeScale { get { return s_TimeScale; } set { s_TimeScale = value < 0f ? 0f : value; } }
        /// <summary>
        /// Reads a stored value, so it does not move within a frame; Unity's realtimeSinceStartup
        /// is wall-clock time that keeps advancing during a frame.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)s_Realtime; } }
        public static int frameCount { get { return s_FrameCount; } }
        public static float timeSinceLevelLoad { get { return (float)(s_Time - s_LevelLoadTime); } }
    }
}

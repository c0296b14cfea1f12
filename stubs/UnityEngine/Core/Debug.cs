// Stand-in for UnityEngine.Debug and Gizmos (Unity 4 engine API): log lines go to Host.Log with
// "[Warning] "/"[Error] " prefixes; nothing is drawn.
using System;

namespace UnityEngine
{
    public sealed class Debug
    {
        private static void Write(string i_Prefix, object i_Message)
        {
            // With no Host.Log set, the message is dropped, unlike Unity, which always records it.
            if (Host.Log != null)
            {
                Host.Log(i_Prefix + (i_Message != null ? i_Message.ToString() : "Null"));
            }
        }

        public static void Log(object message) { Write("", message); }
        /// <summary>
        /// The context object is ignored in this stub, unlike Unity, which uses it to highlight
        /// that object in the Editor.
        /// </summary>
        public static void Log(object message, Object context) { Write("", message); }
        public static void LogWarning(object message) { Write("[Warning] ", message); }
        public static void LogWarning(object message, Object context) { Write("[Warning] ", message); }
        public static void LogError(object message) { Write("[Error] ", message); }
        public static void LogError(object message, Object context) { Write("[Error] ", message); }
        public static void LogException(Exception exception) { Write("[Error] ", exception); }
        public static void LogException(Exception exception, Object context) { Write("[Error] ", exception); }
        public static void LogFormat(string format, params object[] args) { Write("", string.Format(format, args)); }

        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }

    public sealed class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }
}

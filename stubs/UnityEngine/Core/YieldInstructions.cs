// Stand-in for UnityEngine.YieldInstruction, Coroutine, WaitForSeconds, WaitForEndOfFrame (Unity 4 engine
// API): what a coroutine may yield; the engine loop (Engine.cs) resumes it.
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { NextFrame, Seconds, EndOfFrame, Routine }

        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Routine;
        internal readonly string m_MethodName;
        internal Wait m_Wait;
        internal double m_ResumeTime;
        internal int m_Frame;
        internal Coroutine m_Child;
        internal bool m_Done;

        internal Coroutine(MonoBehaviour i_Owner, IEnumerator i_Routine, string i_MethodName)
        {
            m_Owner = i_Owner;
            m_Routine = i_Routine;
            m_MethodName = i_MethodName;
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }
}

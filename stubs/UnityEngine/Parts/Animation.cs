// Stand-in for UnityEngine.Animation, AnimationClip, AnimationState, WrapMode (Unity 4 legacy animation):
// clips the host adds play by name for their length, advanced once a frame by the engine loop; a clip's
// AnimationEvents send their function to the animated object when the clip's time passes them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Clamp = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public string stringParameter;
        public float floatParameter;
        public int intParameter;
        public Object objectReferenceParameter;
    }

    public class AnimationClip : Object
    {
        [SerializeField] float m_Length;
        [SerializeField] List<AnimationEvent> m_Events = new List<AnimationEvent>();
        public WrapMode wrapMode = WrapMode.Default;

        public AnimationEvent[] events
        {
            get { return m_Events.ToArray(); }
        }

        public void AddEvent(AnimationEvent evt)
        {
            m_Events.Add(evt);
        }

        public AnimationClip()
        {
        }

        // The stand-in's own: a clip of that name and length in seconds.
        public AnimationClip(string i_Name, float i_Length)
        {
            name = i_Name;
            m_Length = i_Length;
        }

        public float length
        {
            get { return m_Length; }
        }
    }

    public class AnimationState
    {
        public string name;
        public AnimationClip clip;
        public float time;
        public float speed = 1f;
        public bool enabled;
        public WrapMode wrapMode;

        public float length
        {
            get { return clip != null ? clip.length : 0f; }
        }

        public float normalizedTime
        {
            get { return length > 0f ? time / length : 0f; }
            set { time = value * length; }
        }
    }

    public class Animation : Behaviour, IEnumerable
    {
        // Runtime states belong to one Animation; a copy made by Instantiate builds its own.
        class StateList : List<AnimationState>
        {
            public Animation m_Owner;
            public AnimationState m_Queued;
            public bool m_AutoPlayed;
        }

        [SerializeField] AnimationClip m_Clip;
        [SerializeField] List<AnimationClip> m_Clips = new List<AnimationClip>();
        [SerializeField] List<string> m_ClipNames = new List<string>();
        public bool playAutomatically = true;
        public WrapMode wrapMode = WrapMode.Default;
        [NonSerialized] StateList m_States;

        public AnimationClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState l_State in States())
                {
                    if (l_State.enabled)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public AnimationState this[string i_Name]
        {
            get
            {
                foreach (AnimationState l_State in States())
                {
                    if (l_State.name == i_Name)
                    {
                        return l_State;
                    }
                }
                return null;
            }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            m_Clips.Add(clip);
            m_ClipNames.Add(newName);
            if (m_Clip == null)
            {
                m_Clip = clip;
            }
        }

        public int GetClipCount()
        {
            return m_Clips.Count;
        }

        public bool Play()
        {
            foreach (AnimationState l_State in States())
            {
                if (l_State.clip == m_Clip && m_Clip != null)
                {
                    return Play(l_State.name);
                }
            }
            return false;
        }

        /// <summary>
        /// This stub rewinds and stops every other state; Unity's Play, with its default
        /// PlayMode.StopSameLayer, stops only the states on the same layer.
        /// </summary>
        public bool Play(string animation)
        {
            AnimationState l_Target = this[animation];
            if (l_Target == null)
            {
                return false;
            }
            foreach (AnimationState l_State in States())
            {
                if (l_State != l_Target)
                {
                    Rewind(l_State);
                }
            }
            l_Target.enabled = true;
            m_States.m_Queued = null;
            return true;
        }

        /// <summary>
        /// The fade length is ignored and the clip switches at once, whereas Unity blends into it
        /// over fadeLength seconds while the other states fade out.
        /// </summary>
        public void CrossFade(string animation, float fadeLength)
        {
            Play(animation);
        }

        public void CrossFade(string animation)
        {
            Play(animation);
        }

        /// <summary>
        /// This stub returns the named state itself and keeps one queued state, so a second call
        /// replaces the first; Unity queues every call and returns a duplicate of the state.
        /// </summary>
        public AnimationState PlayQueued(string animation)
        {
            AnimationState l_State = this[animation];
            if (l_State != null)
            {
                if (isPlaying)
                {
                    m_States.m_Queued = l_State;
                }
                else
                {
                    Play(animation);
                }
            }
            return l_State;
        }

        public void Stop()
        {
            foreach (AnimationState l_State in States())
            {
                Rewind(l_State);
            }
            m_States.m_Queued = null;
        }

        public void Stop(string name)
        {
            AnimationState l_State = this[name];
            if (l_State != null)
            {
                Rewind(l_State);
            }
        }

        public bool IsPlaying(string name)
        {
            AnimationState l_State = this[name];
            return l_State != null && l_State.enabled;
        }

        public IEnumerator GetEnumerator()
        {
            return States().GetEnumerator();
        }

        // Its object went inactive: the default clip plays again once the object is active.
        internal void Deactivated()
        {
            States().m_AutoPlayed = false;
        }

        internal override void EngineUpdate(float i_DeltaTime)
        {
            if (!enabled)
            {
                return;
            }
            StateList l_States = States();
            if (!l_States.m_AutoPlayed)
            {
                l_States.m_AutoPlayed = true;
                if (playAutomatically && m_Clip != null && !isPlaying)
                {
                    Play();
                }
            }
            bool l_Ended = false;
            foreach (AnimationState l_State in l_States)
            {
                if (!l_State.enabled)
                {
                    continue;
                }
                float l_From = l_State.time;
                l_State.time += i_DeltaTime * l_State.speed;
                SendEvents(l_State, l_From);
                // Only Once and Default states end here; Loop and PingPong states run on with time
                // growing past the length, so their events fire only on the first pass, whereas
                // Unity fires them on every cycle.
                bool l_Once = l_State.wrapMode == WrapMode.Once || l_State.wrapMode == WrapMode.Default;
                if (l_Once && (l_State.time >= l_State.length || l_State.time < 0f))
                {
                    Rewind(l_State);
                    l_Ended = true;
                }
            }
            if (l_Ended && l_States.m_Queued != null && !isPlaying)
            {
                AnimationState l_Next = l_States.m_Queued;
                l_States.m_Queued = null;
                l_Next.enabled = true;
            }
        }

        // Events whose time the clip has just passed (the start included), to every script of this object
        // that has the function, with the parameter its signature takes.
        void SendEvents(AnimationState i_State, float i_From)
        {
            if (i_State.clip == null)
            {
                return;
            }
            foreach (AnimationEvent l_Event in i_State.clip.events)
            {
                if (l_Event.time < i_From || l_Event.time > i_State.time || (l_Event.time == i_From && i_From > 0f))
                {
                    continue;
                }
                foreach (MonoBehaviour l_Script in gameObject.GetComponents<MonoBehaviour>())
                {
                    foreach (System.Reflection.MethodInfo l_Method in Engine.FindMethods(l_Script.GetType(), l_Event.functionName))
                    {
                        System.Reflection.ParameterInfo[] l_Parameters = l_Method.GetParameters();
                        object l_Arg = l_Parameters.Length == 0 ? null : EventArgument(l_Event, l_Parameters[0].ParameterType);
                        Engine.Call(l_Script, l_Event.functionName, l_Arg, l_Parameters.Length == 1);
                        break;
                    }
                }
            }
        }

        static object EventArgument(AnimationEvent i_Event, Type i_Type)
        {
            if (i_Type == typeof(int)) return i_Event.intParameter;
            if (i_Type == typeof(float)) return i_Event.floatParameter;
            if (i_Type == typeof(string)) return i_Event.stringParameter;
            if (i_Type == typeof(AnimationEvent)) return i_Event;
            return i_Event.objectReferenceParameter;
        }

        static void Rewind(AnimationState i_State)
        {
            i_State.enabled = false;
            i_State.time = 0f;
        }

        StateList States()
        {
            if (m_States == null || !object.ReferenceEquals(m_States.m_Owner, this))
            {
                m_States = new StateList();
                m_States.m_Owner = this;
            }
            for (int i = m_States.Count; i < m_Clips.Count; i++)
            {
                AnimationState l_State = new AnimationState();
                l_State.name = m_ClipNames[i];
                l_State.clip = m_Clips[i];
                l_State.wrapMode = m_Clips[i] != null && m_Clips[i].wrapMode != WrapMode.Default ? m_Clips[i].wrapMode : wrapMode;
                m_States.Add(l_State);
            }
            return m_States;
        }
    }
}

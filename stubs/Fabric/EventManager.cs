// Stand-in for Fabric's EventManager (Fabric audio middleware): a plain device that keeps which events
// play, their volume and pitch, the group volumes and the mute state; it makes no sound.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Fabric
{
    /// <summary>
    /// PostEvent only keeps records. It adds a name to the playing list at most once, drops it, or
    /// stores a volume or pitch converted with the invariant culture. It returns false for an empty
    /// name or a null parameter. GetVolume and GetPitch add a default entry of 1 for an unknown
    /// name.
    /// </summary>
    public enum EventAction
    {
        PlaySound,
        StopSound,
        SetVolume,
        SetPitch,
    }

    public class EventManager
    {
        class EventState
        {
            public float m_Volume = 1f;
            public float m_Pitch = 1f;
        }

        static EventManager s_Instance;

        readonly Dictionary<string, EventState> m_Events = new Dictionary<string, EventState>();
        readonly List<string> m_Playing = new List<string>();
        readonly Dictionary<string, float> m_GroupVolumes = new Dictionary<string, float>();
        bool m_Muted;

        public static EventManager Instance
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = new EventManager();
                }
                return s_Instance;
            }
        }

        internal static void ResetStatics()
        {
            s_Instance = null;
        }

        public bool PostEvent(string i_EventName, EventAction i_Action, object i_Parameter)
        {
            if (string.IsNullOrEmpty(i_EventName))
            {
                return false;
            }
            EventState l_State = GetState(i_EventName);
            switch (i_Action)
            {
                case EventAction.PlaySound:
                    if (!m_Playing.Contains(i_EventName))
                    {
                        m_Playing.Add(i_EventName);
                    }
                    return true;
                case EventAction.StopSound:
                    m_Playing.Remove(i_EventName);
                    return true;
                case EventAction.SetVolume:
                    if (i_Parameter == null)
                    {
                        return false;
                    }
                    l_State.m_Volume = Convert.ToSingle(i_Parameter, CultureInfo.InvariantCulture);
                    return true;
                case EventAction.SetPitch:
                    if (i_Parameter == null)
                    {
                        return false;
                    }
                    l_State.m_Pitch = Convert.ToSingle(i_Parameter, CultureInfo.InvariantCulture);
                    return true;
            }
            return false;
        }

        public bool IsEventActive(string i_EventName)
        {
            return i_EventName != null && m_Playing.Contains(i_EventName);
        }

        public float GetVolume(string i_EventName)
        {
            return GetState(i_EventName).m_Volume;
        }

        public float GetPitch(string i_EventName)
        {
            return GetState(i_EventName).m_Pitch;
        }

        public void SetGroupVolume(string i_Group, float i_Volume)
        {
            m_GroupVolumes[i_Group] = i_Volume;
        }

        public float GetGroupVolume(string i_Group)
        {
            float l_Volume;
            return m_GroupVolumes.TryGetValue(i_Group, out l_Volume) ? l_Volume : 1f;
        }

        public void Mute(bool i_Mute)
        {
            m_Muted = i_Mute;
        }

        public bool IsMuted
        {
            get { return m_Muted; }
        }

        public List<string> ActiveEvents
        {
            get { return new List<string>(m_Playing); }
        }

        EventState GetState(string i_EventName)
        {
            EventState l_State;
            if (!m_Events.TryGetValue(i_EventName ?? "", out l_State))
            {
                l_State = new EventState();
                m_Events[i_EventName ?? ""] = l_State;
            }
            return l_State;
        }
    }
}

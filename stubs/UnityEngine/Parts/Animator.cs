// Stand-in for UnityEngine.Animator (Unity 4 Mecanim): keeps its parameters, speed and the state last played;
// no state machine runs.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // Parameters belong to one Animator; a copy made by Instantiate starts with its own.
        class Parameters
        {
            public Animator m_Owner;
            public Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
            public Dictionary<string, int> m_Ints = new Dictionary<string, int>();
            public Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        }

        public float speed = 1f;
        [NonSerialized] Parameters m_Parameters;
        [NonSerialized] string m_StateName;
        [NonSerialized] int m_StateHash;

        // The stand-in's own: the state last given to Play (name, or null when played by hash) and its hash.
        public string playedStateName
        {
            get { return m_StateName; }
        }

        public int playedStateHash
        {
            get { return m_StateHash; }
        }

        /// <summary>
        /// This stub stores any name it is given; Unity logs a warning and ignores a parameter the
        /// controller does not define.
        /// </summary>
        public void SetBool(string name, bool value)
        {
            Params().m_Bools[name] = value;
        }

        public bool GetBool(string name)
        {
            bool l_Value;
            return Params().m_Bools.TryGetValue(name, out l_Value) && l_Value;
        }

        public void SetTrigger(string name)
        {
            Params().m_Bools[name] = true;
        }

        public void ResetTrigger(string name)
        {
            Params().m_Bools[name] = false;
        }

        public void SetInteger(string name, int value)
        {
            Params().m_Ints[name] = value;
        }

        public int GetInteger(string name)
        {
            int l_Value;
            Params().m_Ints.TryGetValue(name, out l_Value);
            return l_Value;
        }

        public void SetFloat(string name, float value)
        {
            Params().m_Floats[name] = value;
        }

        public float GetFloat(string name)
        {
            float l_Value;
            Params().m_Floats.TryGetValue(name, out l_Value);
            return l_Value;
        }

        /// <summary>
        /// The layer and normalizedTime are ignored here, whereas Unity starts the state on that
        /// layer at that time.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            m_StateName = stateName;
            m_StateHash = StringToHash(stateName);
        }

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            m_StateName = null;
            m_StateHash = stateNameHash;
        }

        // Unity hashes names with CRC-32; so does the stand-in.
        public static int StringToHash(string name)
        {
            uint l_Crc = 0xFFFFFFFFu;
            foreach (byte l_Byte in System.Text.Encoding.UTF8.GetBytes(name ?? ""))
            {
                l_Crc ^= l_Byte;
                for (int i = 0; i < 8; i++)
                {
                    l_Crc = (l_Crc & 1u) != 0 ? (l_Crc >> 1) ^ 0xEDB88320u : l_Crc >> 1;
                }
            }
            return (int)~l_Crc;
        }

        Parameters Params()
        {
            if (m_Parameters == null || !object.ReferenceEquals(m_Parameters.m_Owner, this))
            {
                m_Parameters = new Parameters();
                m_Parameters.m_Owner = this;
            }
            return m_Parameters;
        }
    }
}

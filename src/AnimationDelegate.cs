/*
 * Maps an index to a GameObject and a method name; SendCallback(index) sends that message to the
 * object.
 */
using System;
using UnityEngine;

public class AnimationDelegate : MonoBehaviour
{
    [Serializable]
    public class Delegate
    {
        public string m_Callback;

        public GameObject m_Object;
    }

    public Delegate[] m_Delegates;

    private void SendCallback(int i_Index)
    {
        // An empty name skips the send; an index outside m_Delegates throws.
        if (m_Delegates[i_Index].m_Callback != string.Empty)
        {
            m_Delegates[i_Index].m_Object.SendMessage(this.m_Delegates[i_Index].m_Callback);
        }
    }
}

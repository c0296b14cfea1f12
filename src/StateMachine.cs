/*
 * SetState runs the UNLOAD chain of the current state, switches, then runs the LOAD chain of the
 * new one, even when both are the same state. OnUpdate, OnFixedUpdate and OnLateUpdate run the
 * matching chain of whatever state is current. A state that was never added, or a slot with no
 * callback, is skipped without error.
 */
using System.Collections.Generic;

/// <summary>
/// States are plain ints (callers cast their own enums). Each state holds one callback per
/// CallbackType; adding another to the same slot chains them.
/// </summary>
public class StateMachine
{
    public delegate void Callback();

    public enum CallbackType
    {
        LOAD,
        UNLOAD,
        UPDATE,
        FIXED_UPDATE,
        LATE_UPDATE,
        /// <summary>
        /// Not a slot: it sizes each state's array, so any new callback type must go above it.
        /// </summary>
        Count
    }

    private Dictionary<int, Callback[]> m_States = new Dictionary<int, Callback[]>();
    /// <summary>
    /// -1 means no state yet, so the first SetState runs no UNLOAD unless a state -1 was added.
    /// </summary>
    private int m_CurrentState = -1;

    public int CurrentState
    {
        get { return m_CurrentState; }
    }

    public void AddState(int i_State)
    {
        if (!m_States.ContainsKey(i_State))
        {
            m_States.Add(i_State, new Callback[(int)CallbackType.Count]);
        }
    }

    public void AddCallback(int i_State, CallbackType i_Type, Callback i_Callback)
    {
        AddState(i_State);
        m_States[i_State][(int)i_Type] += i_Callback;
    }

    public void SetState(int i_State)
    {
        Run(m_CurrentState, CallbackType.UNLOAD);
        m_CurrentState = i_State;
        Run(m_CurrentState, CallbackType.LOAD);
    }

    public void OnUpdate()
    {
        Run(m_CurrentState, CallbackType.UPDATE);
    }

    public void OnFixedUpdate()
    {
        Run(m_CurrentState, CallbackType.FIXED_UPDATE);
    }

    public void OnLateUpdate()
    {
        Run(m_CurrentState, CallbackType.LATE_UPDATE);
    }

    private void Run(int i_State, CallbackType i_Type)
    {
        Callback[] l_Callbacks;
        if (m_States.TryGetValue(i_State, out l_Callbacks) && l_Callbacks[(int)i_Type] != null)
        {
            l_Callbacks[(int)i_Type]();
        }
    }
}

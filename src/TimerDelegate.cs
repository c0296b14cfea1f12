/*
 * Persistent singleton that runs callbacks, 2D sound effects or music after a delay measured with
 * Time.realtimeSinceStartup, so Time.timeScale does not stretch it. Each Add call stores an
 * absolute due time. Update fires and removes at most one due entry per frame, so several entries
 * that fall due together fire on successive frames. The Remove and Contains methods match by
 * callback or sound ID, and Remove acts only on the first match.
 */
using System.Collections.Generic;
using UnityEngine;

public class TimerDelegate : Singleton<TimerDelegate>
{
    private List<Delegate> m_Delegates = new List<Delegate>();

    public delegate void Callback();

    /// <summary>
    /// Base timer entry: holds the due time and an event; subclasses attach their own handler to
    /// the same event.
    /// </summary>
    private class Delegate
    {
        public Delegate(float i_TimeToCall, Callback i_Callback)
        {
            m_TimeToCall = i_TimeToCall;
            // Adding null to an event leaves it unchanged, which the sound and music subclasses
            // rely on when they pass null here.
            OnTimerFinished += i_Callback;
        }
        public float m_TimeToCall;
        public event Callback OnTimerFinished;

        public void Execute()
        {
            if (OnTimerFinished != null)
                OnTimerFinished();
        }

        public bool CompareCallback(Callback i_Callback)
        {
            // Delegate equality holds only when the stored invocation list equals i_Callback, so a
            // sound or music entry, whose list holds PlaySFX or PlayMusic, does not match an
            // ordinary callback.
            return OnTimerFinished == i_Callback;
        }
    }

    private class SoundDelegate : Delegate
    {
        public SoundDelegate(float i_TimeToCall, FabricManagerID.SoundEvent i_SoundID)
            : base(i_TimeToCall, null)
        {
            m_SoundID = i_SoundID;
            OnTimerFinished += PlaySFX;
        }
        public FabricManagerID.SoundEvent m_SoundID;

        public void PlaySFX()
        {
            Singleton<FabricManager>.Instance.PlaySFX_2D(m_SoundID);
        }
    }

    private class MusicDelegate : Delegate
    {
        public MusicDelegate(float i_TimeToCall, FabricManagerID.SoundEvent i_MusicID)
            : base(i_TimeToCall, null)
        {
            m_MusicID = i_MusicID;
            OnTimerFinished += PlayMusic;
        }
        public FabricManagerID.SoundEvent m_MusicID;

        public void PlayMusic()
        {
            Singleton<FabricManager>.Instance.PlayMusic(m_MusicID, false);
        }
    }

    public void AddCallbackTimer(float i_Time, Callback i_Callback)
    {
        // The due time is absolute: called at 12.0 s with i_Time 1.5, the entry fires on the first
        // Update after 13.5 s.
        m_Delegates.Add(new Delegate(Time.realtimeSinceStartup + i_Time, i_Callback));
    }

    public void AddSoundTimer(float i_Time, FabricManagerID.SoundEvent i_SoundID)
    {
        m_Delegates.Add(new SoundDelegate(Time.realtimeSinceStartup + i_Time, i_SoundID));
    }

    public void AddMusicTimer(float i_Time, FabricManagerID.SoundEvent i_SoundID)
    {
        m_Delegates.Add(new MusicDelegate(Time.realtimeSinceStartup + i_Time, i_SoundID));
    }

    public void RemoveDelegate(Callback i_Callback)
    {
        foreach (Delegate d in m_Delegates)
        {
            if (d.CompareCallback(i_Callback))
            {
                // Breaking right after the removal stops the foreach before it advances over the
                // modified list, which would throw.
                m_Delegates.Remove(d);
                break;
            }
        }
    }

    public void RemoveDelegate(FabricManagerID.SoundEvent i_SoundID)
    {
        foreach (Delegate d in m_Delegates)
        {
            // One ID can match a sound entry or a music entry; whichever comes first in the list
            // is removed.
            if (d is SoundDelegate && (d as SoundDelegate).m_SoundID == i_SoundID)
            {
                m_Delegates.Remove(d);
                break;
            }
            if (d is MusicDelegate && (d as MusicDelegate).m_MusicID == i_SoundID)
            {
                m_Delegates.Remove(d);
                break;
            }
        }
    }

    public bool ContainsDelegate(Callback i_Callback)
    {
        foreach (Delegate d in m_Delegates)
        {
            if (d.CompareCallback(i_Callback))
                return true;
        }
        return false;
    }

    public bool ContainsDelegate(FabricManagerID.SoundEvent i_SoundID)
    {
        foreach (Delegate d in m_Delegates)
        {
            if (d is SoundDelegate && (d as SoundDelegate).m_SoundID == i_SoundID)
                return true;
            if (d is MusicDelegate && (d as MusicDelegate).m_MusicID == i_SoundID)
                return true;
        }
        return false;
    }
    
    public override void Awake()
    {
        base.Awake();
        m_DontDestroyOnLoad = true;
    }

    private void Update()
    {
        foreach (Delegate d in m_Delegates)
        {
            // Strictly past due: an entry whose time equals the current time waits another frame.
            if (d.m_TimeToCall - Time.realtimeSinceStartup < 0)
            {
                d.Execute();
                m_Delegates.Remove(d);
                // The break ends the loop, both to avoid enumerating the changed list and to fire
                // at most one entry per frame.
                break;
            }
        }

    }
}

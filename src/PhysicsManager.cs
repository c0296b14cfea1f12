/*
 * Holds a global time scale that gameplay multiplies into Unity's frame and fixed step times, with
 * pause and resume that save and restore it. Setting the TimeScale property raises OnTimeScaled,
 * while pause and resume write the field directly, so subscribers are not told about them.
 */
using UnityEngine;

public class PhysicsManager : Singleton<PhysicsManager>
{
    public delegate void TimeScaleDelegate(float i_TimeScale);
    public static event TimeScaleDelegate OnTimeScaled;

    private float m_TimeScale = 1.0f;
    private float m_SaveTimeScale = -1.0f;

    public override void Awake()
    {
        base.Awake();
        m_DontDestroyOnLoad = true;
    }

    public void PausePhysics()
    {
        m_SaveTimeScale = m_TimeScale;
        m_TimeScale = 0.0f;
    }

    public void ResumePhysics()
    {
        // A saved value of 0 or below, such as the -1 left after a resume or the 0 from pausing
        // twice, falls back to a scale of 1.
        if(m_SaveTimeScale > 0)
        {
            m_TimeScale = m_SaveTimeScale;
            m_SaveTimeScale = -1.0f;
        }
        else
        {
            m_TimeScale = 1.0f;
        }
    }

    public float TimeScale
    {
        get { return m_TimeScale; }
        set     
        {
            m_TimeScale = value;
            if(OnTimeScaled != null)
            {
                OnTimeScaled(m_TimeScale);
            }
        }
    }

    public float FixedDeltaTime
    {
        get { return Time.fixedDeltaTime * TimeScale; }
    }

    public float DeltaTime
    {
        get { return Time.deltaTime * TimeScale; }
    }
}

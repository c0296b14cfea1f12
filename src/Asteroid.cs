/*
 * Moves a planet along a spline by keeping its position as a fraction of the spline, from 0 to 1,
 * and driving the rigidbody through its velocity. Start places it at m_Offset. Each physics step
 * then advances the fraction by m_PercSpeed times m_Dir, wrapping on closed splines and bouncing
 * on open ones. A static time-scale event, subscribed in Awake and removed in OnDestroy,
 * recomputes the step size and freezes the body when time stops.
 */
using UnityEngine;

public class Asteroid : Planet
{
    public float m_Speed = 0.0f;
    public float m_Offset = 0.0f;

    public Spline m_Spline;

    private float m_Dir;
    private float m_Pos;
    private float m_PercSpeed;

    private Vector3 m_WantedTangent;

    public override Vector3 Pivot
    {
        get { return transform.position + (Vector3)m_AttractorCollider.center * transform.lossyScale.x; }
    }

    protected override void Awake()
    {
        base.Awake();

        if (m_Spline == null)
        {
            Destroy(gameObject);
            return;
        }
        
        m_Dir = 1.0f;

        PhysicsManager.OnTimeScaled += OnTimeScaled;
    }

    protected override void Start()
    {
        base.Start();

        //Place the Planet
        m_Pos = m_Offset;
        transform.position = m_Spline.GetPositionOnSpline(m_Offset);
        // Fraction of the spline covered per physics step: speed 2 on a 40-unit spline with a 0.02
        // step gives 0.001, so 1000 steps from end to end.
        m_PercSpeed = m_Speed / m_Spline.Length * GetFixedDeltaTime();
    }

    private void OnEnable()
    {
        // Awake destroys an asteroid without a spline, but it is still enabled once.
        if (m_Spline != null)
            OnTimeScaled(Singleton<PhysicsManager>.Instance.TimeScale);   
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        PhysicsManager.OnTimeScaled -= OnTimeScaled;
    }

    void FixedUpdate()
    {
        if (GetFixedDeltaTime() == 0.0f)
        {
            m_Rigidbody.velocity = Vector2.zero;
            return;
        }

        //Get the new velocity
        m_Pos += m_PercSpeed*m_Dir;
        if (m_Pos > 1.0f || m_Pos < 0.0f)
        {
            if(m_Spline.autoClose)
            {
                // Closed splines wrap past either end, so a negative speed goes round backward.
                m_Pos = Mathf.Repeat(m_Pos, 1.0f);
            }
            else
            {
                // On an open spline the asteroid bounces: 1.002 clamps to 1 and the direction
                // becomes -1.
                m_Dir *= -1.0f;
                m_Pos = Mathf.Clamp01(m_Pos);
            }
        }

        Vector3 pos = m_Spline.GetPositionOnSpline(m_Pos);
        // This velocity carries the body from its current position to the next spline point in one
        // fixed step.
        m_Rigidbody.velocity = (pos - transform.position) / Time.fixedDeltaTime;
    }

    private void OnTimeScaled(float i_TimeScale)
    {
        m_PercSpeed = m_Speed / m_Spline.Length * GetFixedDeltaTime();

        // A zero time scale makes the body kinematic, so gravity and collisions cannot move it
        // while time is stopped.
        if (i_TimeScale == 0.0f)
        {
            m_Rigidbody.isKinematic = true;
            m_Rigidbody.velocity = Vector3.zero;
        }
        else
        {
            m_Rigidbody.isKinematic = false;
        }
    }
}

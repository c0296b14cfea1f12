/*
 * Abstract base for bodies that orbit planets, driven by a state machine whose Idle state circles
 * the current planet, Jump and Pushed move with a fixed velocity, Fall pulls toward the nearest
 * attractor, and Stationary pins the body to a point on its planet. Unity's Update, FixedUpdate
 * and LateUpdate only forward to the state machine, so behaviour lives in the callbacks registered
 * in InitStateMachine. Subclasses supply jump input and may add states numbered from
 * OrbiterState.Count. Jump and Pushed end in Fall after a time limit or when off camera, and Fall
 * ends when a planet contact calls SetPlanet, which stores the planet and returns to Idle.
 */
using System.Linq;
using UnityEngine;

/*
 * Orbiter Class 
 */

public abstract class Orbiter : BasePhysicsBody
{
    protected enum OrbiterState
    {
        Idle = 0,
        Jump,
        Pushed,
        Fall,
        Stationary,

        Count
    }

    // Publics
    public float m_Speed = 5.0f;
    public float m_MaxSpeed = 20.0f;
    public UnityEngine.Vector2 m_JumpForce = new UnityEngine.Vector2(400, 200);
    public UnityEngine.Vector2 m_HollowPlanetJumpForce = new UnityEngine.Vector2(350, 60);
    public float m_MinJumpTime = 0.25f;
    public float m_MaxJumpTime = 0.75f;
    public float m_GravityNormal = 2.0f;
    public float m_GravityMouse = 0.8f;
    /// <summary>
    /// Extra height above the planet radius, used for the orbit radius and in attractor distances.
    /// </summary>
    public float m_DistFromPlanet = 0.0f;
    /// <summary>
    /// Once a fall stays near the same attractor longer than m_SameAttractorMaxTime seconds,
    /// gravity grows by the excess time times this factor.
    /// </summary>
    public float m_FailSafeAttractorFactor = 1.0f;
    public float m_SameAttractorMaxTime = 1.0f;
    public bool m_FixedRotation = false;
    public float m_UpdateOriSpeed = 6.0f;
    /// <summary>
    /// The deceleration pairs apply in Fall when the body is within the given distance of the
    /// attractor's surface shell, measured in squared units.
    /// </summary>
    public float m_SpeedDecelNormal = 0.0f;
    public float m_DistDecelNormal = 0.0f;
    public float m_SpeedDecelMouse = 0.0f;
    public float m_DistDecelMouse = 0.0f;
    public UnityEngine.SpriteRenderer m_Renderer;

    // Privates

    // State Machine
    protected StateMachine m_SM;

    // Components
    protected UnityEngine.Transform m_Transform;
    // Parameters

    protected Planet m_CurrentPlanet = null;
    /// <summary>
    /// Set only in EnterJump when CheckJumpDown is true and cleared by Update when the jump is not
    /// held; it selects the mouse branch in Fall.
    /// </summary>
    bool m_InJump = false;
    bool m_IsPlayer = false;
    float m_CurMaxSpeed = 0;
    float m_StateTime = 0;
    float m_PushedTime = 0;
    float m_RotationSpeed = 0;
    float m_SameAttractorTime = 0;
    UnityEngine.Vector2 m_JumpVelocity = UnityEngine.Vector2.zero;
    UnityEngine.Vector2 m_PushedVelocity = UnityEngine.Vector2.zero;
    /// <summary>
    /// Offset from the body to its planet's centre, stored in the planet's unrotated frame so it
    /// turns with the planet.
    /// </summary>
    UnityEngine.Vector3 m_DiffToFreeze = UnityEngine.Vector3.zero;
    UnityEngine.Quaternion m_FallWantedOri = UnityEngine.Quaternion.identity;
    Attractor m_LastNearestAttractor = null;
    Attractor m_NearestAttractor = null;
    Planet m_NearestPlanet = null;
    UnityEngine.Vector3 m_PlanetDirection;
    UnityEngine.Vector3 m_PlanetVelocity;
    UnityEngine.Quaternion m_TempRotation;

    // Functions 

    protected override void Awake()
    {
        base.Awake();

        m_Transform = transform;
        m_Rigidbody = rigidbody2D;

        if (m_Renderer == null)
        {
            m_Renderer = renderer as UnityEngine.SpriteRenderer;
        }

        // Selects the planet's player-specific speed modifier and radius in the orbit step.
        m_IsPlayer = this is Player;

        // Called last so overrides can rely on the transform, rigidbody and renderer being set.
        InitStateMachine();
    }

    protected virtual void Start()
    {
        // Lands on the nearest attractor at once, through the same SetPlanet gate as collisions.
        Attractor l_Attractor = RefManager.Instance.NearestAttractor(this, m_Transform.position, m_DistFromPlanet);
        SetPlanet(l_Attractor.gameObject);
    }

    #region STATE MACHINE

    protected abstract bool CheckJumpDown();
    protected abstract bool CheckJumpPressed();

    protected virtual void InitStateMachine()
    {
        m_SM = new StateMachine();

        // IDLE
        m_SM.AddState((int)OrbiterState.Idle);
        m_SM.AddCallback((int)OrbiterState.Idle, StateMachine.CallbackType.FIXED_UPDATE, FixedUpdateIdle);

        // JUMP
        m_SM.AddState((int)OrbiterState.Jump);
        m_SM.AddCallback((int)OrbiterState.Jump, StateMachine.CallbackType.LOAD, EnterJump);
        m_SM.AddCallback((int)OrbiterState.Jump, StateMachine.CallbackType.FIXED_UPDATE, FixedUpdateJump);

        // PUSHED
        m_SM.AddState((int)OrbiterState.Pushed);
        m_SM.AddCallback((int)OrbiterState.Pushed, StateMachine.CallbackType.LOAD, EnterPushed);
        m_SM.AddCallback((int)OrbiterState.Pushed, StateMachine.CallbackType.FIXED_UPDATE, FixedUpdatePushed);

        // FALL
        m_SM.AddState((int)OrbiterState.Fall);
        m_SM.AddCallback((int)OrbiterState.Fall, StateMachine.CallbackType.LOAD, EnterFall);
        m_SM.AddCallback((int)OrbiterState.Fall, StateMachine.CallbackType.FIXED_UPDATE, FixedUpdateFall);

        // STATIONARY
        m_SM.AddState((int)OrbiterState.Stationary);
        m_SM.AddCallback((int)OrbiterState.Stationary, StateMachine.CallbackType.FIXED_UPDATE, FixedUpdateStationary);
    }

    protected virtual void Update()
    {
        if (!CheckJumpPressed())
        {
            // Cleared before the state update, so releasing the jump affects this frame's
            // behaviour.
            m_InJump = false;
        }

        m_SM.OnUpdate();
    }

    void FixedUpdate()
    {
        m_SM.OnFixedUpdate();
    }

    void LateUpdate()
    {
        m_SM.OnLateUpdate();
    }
    #endregion
    #region IDLE

    void FixedUpdateIdle()
    {
        UpdateUp();

        UpdateMoveAroundPlanet();
    }

    public void SetIdle()
    {
        m_SM.SetState((int)OrbiterState.Idle);
    }
    #endregion
    #region JUMP

    protected virtual void EnterJump()
    {
        m_Rigidbody.angularVelocity = 0;
        m_Rigidbody.velocity = UnityEngine.Vector2.zero;

        // Turns the body 90 degrees about z, with the sign taken from SpriteDir.
        m_Transform.rotation = m_Transform.rotation * (UnityEngine.Quaternion.Euler(0, 0, 90 * SpriteDir));

        // Unit vector from the planet's centre out to the body.
        UnityEngine.Vector2 l_Normal = (m_Transform.position - m_CurrentPlanet.transform.position).normalized;

        if (m_CurrentPlanet is InsidePlanet && (m_CurrentPlanet as InsidePlanet).PlayerInside)
        {
            // Inside a hollow planet holding the player, the push goes inward plus a tangential
            // part; outside it goes outward plus the opposite tangent. Example outside: normal
            // (0,1) with force (400,200) gives (200,400); inside: hollow force (350,60) gives
            // (-60,-350).
            m_JumpVelocity = l_Normal * m_HollowPlanetJumpForce.x * -1;
            m_JumpVelocity.x += l_Normal.y * m_HollowPlanetJumpForce.y * -1;
            m_JumpVelocity.y += l_Normal.x * m_HollowPlanetJumpForce.y;
        }
        else
        {
            m_JumpVelocity = l_Normal * m_JumpForce.x;
            m_JumpVelocity.x += l_Normal.y * m_JumpForce.y;
            m_JumpVelocity.y += l_Normal.x * m_JumpForce.y * -1;
        }

        m_StateTime = 0;

        if (CheckJumpDown())
        {
            m_InJump = true;
        }
    }

    void FixedUpdateJump()
    {
        // Setting velocity directly each step keeps gravity from acting during the jump.
        m_Rigidbody.velocity = m_JumpVelocity * GetFixedDeltaTime();

        m_StateTime += GetFixedDeltaTime();

        // Ends on the maximum time, on release after the minimum time, or when the body leaves the
        // camera view.
        if (m_StateTime > GetMaxJumpTime() || (m_StateTime > m_MinJumpTime && !CheckJumpPressed()) || !VisibleFromCam())
        {
            m_SM.SetState((int)OrbiterState.Fall);
        }
    }
    #endregion
    #region PUSHED

    void EnterPushed()
    {
        m_StateTime = 0;
    }

    void FixedUpdatePushed()
    {
        m_Rigidbody.velocity = m_PushedVelocity * GetFixedDeltaTime();

        // Limits spin picked up from contacts while pushed.
        m_Rigidbody.angularVelocity = UnityEngine.Mathf.Clamp(m_Rigidbody.angularVelocity, -1, 1);

        m_StateTime += GetFixedDeltaTime();

        if (m_StateTime > m_PushedTime || !VisibleFromCam())
        {
            m_SM.SetState((int)OrbiterState.Fall);
        }
    }

    /// <summary>
    /// Stores the push velocity and duration; EnterPushed resets the timer.
    /// </summary>
    public virtual void Push(UnityEngine.GameObject i_Pusher, UnityEngine.Vector2 i_Force, float i_Time)
    {
        m_PushedVelocity = i_Force;
        m_PushedTime = i_Time;
        m_SM.SetState((int)OrbiterState.Pushed);
    }
    #endregion
    #region FALL

    void EnterFall()
    {
        // Null makes the first fall step start the same-attractor timer from zero.
        m_LastNearestAttractor = null;
        m_CurMaxSpeed = m_MaxSpeed;
        m_SameAttractorTime = 0;
    }

    void FixedUpdateFall()
    {
        m_NearestAttractor = RefManager.Instance.NearestAttractor(this, m_Transform.position, GetDistFromPlanet());

        if (m_NearestAttractor == null)
            return;

        // A O.o0 Gravity based on the distance, wtf?
        // I assume we desire to find the nearest non active attractor, so we need to remove
        // the influence in close range
        // plus do the distance positive
        float l_AttractorRadiusSqr = (m_NearestAttractor.Radius + GetDistFromPlanet()) * (m_NearestAttractor.Radius + GetDistFromPlanet());
        // Squared centre distance minus squared shell radius, made positive, so it is zero on the
        // shell and grows both inside and outside it. Example: radius 3, height 0 and distance 5
        // give 25 - 9 = 16.
        float l_Dist = (m_NearestAttractor.transform.position - m_Transform.position).sqrMagnitude - l_AttractorRadiusSqr; 
        l_Dist = UnityEngine.Mathf.Abs(l_Dist);

        float l_Gravity = m_NearestAttractor.Gravity;

        // Example: with a limit of 1 and a factor of 1, after 1.5 s gravity gains 0.5; tractor
        // fields never get this boost.
        if (m_SameAttractorTime > m_SameAttractorMaxTime && !(m_NearestAttractor is TractorField))
        {
            l_Gravity += (m_SameAttractorTime - m_SameAttractorMaxTime) * m_FailSafeAttractorFactor;
        }

        // With the default thresholds of 0, the absolute distance is never below them, so the
        // speed cap stays at m_MaxSpeed.
        if (l_Dist < m_DistDecelNormal && !m_InJump)
        {
            m_CurMaxSpeed -= m_SpeedDecelNormal * GetDeltaTime();

            m_CurMaxSpeed = UnityEngine.Mathf.Max(m_CurMaxSpeed, 0);
            l_Gravity *= m_GravityNormal;
        }
        else if (l_Dist < m_DistDecelMouse && m_InJump)
        {
            m_CurMaxSpeed -= m_SpeedDecelMouse * GetDeltaTime();
            m_CurMaxSpeed = UnityEngine.Mathf.Max(m_CurMaxSpeed, 0);
            l_Gravity *= m_GravityMouse;
        }
        else
        {
            m_CurMaxSpeed = m_MaxSpeed;
        }

        // The pull uses the unnormalised offset to the centre, so it is stronger farther away;
        // AttractDir sets the sign.
        m_Rigidbody.AddForce((UnityEngine.Vector2)(m_NearestAttractor.transform.position - m_Transform.position) * m_NearestAttractor.AttractDir * l_Gravity * GetFixedDeltaTime(), UnityEngine.ForceMode2D.Impulse);
        // The cap is scaled the same way as the other velocities in this class.
        m_Rigidbody.velocity = UnityEngine.Vector3.ClampMagnitude(m_Rigidbody.velocity, m_CurMaxSpeed * GetFixedDeltaTime());

        if (m_NearestAttractor.tag == "Planet")
        {
            m_NearestPlanet = (Planet)m_NearestAttractor;

            m_FallWantedOri = UnityEngine.Quaternion.LookRotation(UnityEngine.Vector3.forward, (transform.position - m_NearestPlanet.Pivot) * m_NearestPlanet.AttractDir);
            // Turns fast enough to reach the wanted orientation as the distance shrinks: 90
            // degrees at distance 16 with speed 6 gives 90 / 2.67, about 33.75 degrees per second.
            m_RotationSpeed = UnityEngine.Quaternion.Angle(transform.rotation, m_FallWantedOri) / (l_Dist / m_UpdateOriSpeed);

            transform.rotation = UnityEngine.Quaternion.RotateTowards(transform.rotation, m_FallWantedOri, m_RotationSpeed * GetFixedDeltaTime());
        }

        // The timer restarts whenever a different attractor becomes the nearest one.
        if (m_LastNearestAttractor != m_NearestAttractor)
        {
            m_SameAttractorTime = 0;
        }

        m_SameAttractorTime += GetFixedDeltaTime();
        m_LastNearestAttractor = m_NearestAttractor;
    }

    public void SetFall()
    {
        m_SM.SetState((int)OrbiterState.Fall);
    }
    #endregion
    #region STATIONARY

    void FixedUpdateStationary()
    {
        UpdateUp();
        // Rotating the stored offset by the planet's current rotation makes the body follow the
        // planet's movement and spin.
        m_Transform.position = m_CurrentPlanet.transform.position - m_CurrentPlanet.transform.rotation * m_DiffToFreeze;
    }

    public virtual void Freeze(UnityEngine.GameObject i_Freezer)
    {
        // Cancels a pending unfreeze so an earlier one cannot cut this freeze short, also while
        // still stationary within its delay.
        CancelInvoke("SetIdle");
        // Only an idle body freezes; the cancel above still runs in every state.
        if (m_SM.CurrentState != (int)OrbiterState.Idle)
            return;
        m_DiffToFreeze = m_CurrentPlanet.transform.position - m_Transform.position;
        m_DiffToFreeze = UnityEngine.Quaternion.Inverse(m_CurrentPlanet.transform.rotation) * m_DiffToFreeze;
        m_SM.SetState((int)OrbiterState.Stationary);
    }

    public void Unfreeze()
    {
        if (m_SM.CurrentState == (int)OrbiterState.Stationary)
        {
            // The 0.1 s delay is the window in which a new Freeze cancels this return to Idle.
            Invoke("SetIdle", 0.1f);
        }
    }
    #endregion

    // Update the "Up" Vector to the right orientation
    void UpdateUp()
    {
        // Skip orientation if fixed rotation.
        if (m_FixedRotation) return;
            
        // Direction from the pivot to where the body will be after one fixed step, flipped by
        // AttractDir.
        m_PlanetDirection = ((UnityEngine.Vector2)m_Transform.position + m_Rigidbody.velocity * UnityEngine.Time.fixedDeltaTime - (UnityEngine.Vector2)m_CurrentPlanet.Pivot).normalized * m_CurrentPlanet.AttractDir;
        // Angular velocity that closes the whole angle between up and that direction within one
        // fixed step; the side, taken from the right vector, gives the sign.
        m_Rigidbody.angularVelocity = UnityEngine.Mathf.Acos(UnityEngine.Mathf.Clamp(UnityEngine.Vector3.Dot(m_Transform.up, m_PlanetDirection), -1, 1)) * -UnityEngine.Mathf.Sign(UnityEngine.Vector3.Dot(m_Transform.right, m_PlanetDirection)) * UnityEngine.Mathf.Rad2Deg / UnityEngine.Time.fixedDeltaTime;
    }

    // Update the orbit around the planet
    void UpdateMoveAroundPlanet()
    {
        float l_SpeedMod = m_IsPlayer ? m_CurrentPlanet.SpeedMod : 1f;
        float l_Radius = m_IsPlayer ? m_CurrentPlanet.RadiusForPlayer : m_CurrentPlanet.Radius;

        // Angle step equals arc length over orbit radius, in degrees and signed by OrbitDir.
        // Example: speed 5, a step of 0.02 and radius 3 give about 1.91 degrees.
        m_TempRotation = UnityEngine.Quaternion.AngleAxis(-(m_Speed * GetFixedDeltaTime() * l_SpeedMod / (l_Radius + GetDistFromPlanet())) * m_CurrentPlanet.OrbitDir * UnityEngine.Mathf.Rad2Deg, UnityEngine.Vector3.forward);
        m_PlanetVelocity = UnityEngine.Vector3.zero;
        if (m_CurrentPlanet.rigidbody2D != null)
        {
            m_PlanetVelocity = m_CurrentPlanet.rigidbody2D.velocity;
        }

        // Velocity that moves the body to the rotated point on the exact orbit circle in one
        // frame, plus the planet's own velocity, so drift in radius is corrected every step.
        m_Rigidbody.velocity = m_PlanetVelocity + ((m_CurrentPlanet.Pivot + m_TempRotation * ((m_Transform.position - m_CurrentPlanet.Pivot).normalized * (l_Radius + GetDistFromPlanet())) - m_Transform.position) / UnityEngine.Time.deltaTime);
    }

    #region COLLISION

    void OnCollisionStay2D(UnityEngine.Collision2D i_Collision)
    {
        // Covers a fall that begins while the body is already touching a planet, when no new enter
        // event arrives.
        if (m_SM.CurrentState == (int)OrbiterState.Fall && i_Collision.gameObject.tag == "Planet")
        {
            SetPlanet(i_Collision.gameObject);
        }
    }

    public virtual void OnCollisionEnter2D(UnityEngine.Collision2D i_Collision)
    {
        if (i_Collision.gameObject.tag == "Planet")
        {
            SetPlanet(i_Collision.gameObject);
        }
    }

    protected void SetPlanet(UnityEngine.GameObject i_Planet)
    {		
        // Landing needs RefManager's approval, and a stationary or stealth body keeps its current
        // planet and state.
        if (RefManager.Instance.CanBecomeIdle( this) &&
           m_SM.CurrentState != (int)OrbiterState.Stationary &&
           m_SM.CurrentState != (int)Player.PlayerState.Stealth      
            )
        {
            m_CurrentPlanet = i_Planet.GetComponent<Planet>();
            m_SM.SetState((int)OrbiterState.Idle);
        }
    }
    #endregion

    public bool OnPlanet()
    {
        return ((m_SM.CurrentState == (int)OrbiterState.Idle || m_SM.CurrentState == (int)OrbiterState.Stationary) &&
                m_CurrentPlanet != null);
    }
    public Planet PlanetOrbiting
    {
        set { m_CurrentPlanet = value; }
        get { return m_CurrentPlanet; }
    }

    public bool VisibleFromCam()
    {
        // A disabled renderer also counts as visible, so it never ends a jump or push.
        return m_Renderer.isVisible || (!m_Renderer.isVisible && !m_Renderer.enabled);
    }

    protected virtual float GetMaxJumpTime()
    {
        return m_MaxJumpTime;
    }

    protected virtual float GetDistFromPlanet()
    {
        return m_DistFromPlanet;
    }
    /// <summary>
    /// Sign used for the jump rotation; 1 turns by +90 degrees.
    /// </summary>
    public virtual float SpriteDir 
    { 
        get 
        {
            return 1;
        } 
    }
}

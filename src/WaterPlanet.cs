/*
 * A planet whose attractor collider shrinks while the player is within contact distance and grows
 * back after they leave. m_RadiusRatio scales the initial collider radius, and m_SpeedRatio is
 * exposed as SpeedMod. BurstOnClick raises the ratio by m_RatioToAddOnClick, and that state runs
 * to its target even while contact continues. Update also tells the player when they cross the
 * contact distance.
 */
using UnityEngine;

public class WaterPlanet : Planet
{
	private enum State
	{
		Idle,
		Sink,
		Reset,
		BurstRadius
	}

	//speed values
	public float m_SunkenRadiusRatio = 0.2f;
	public float m_SunkenSpeedMod = 0.25f;
	public float m_StopJumpRadius = 0.6f;
	//radius mods
	public float m_RatioToAddOnClick = 0.2f;
	public float m_SinkSpeed = 0.1f;
	public float m_SinkSpeedLerp = 0.5f;
	public float m_ResetSpeed = 1.1f;
	//private values
	private bool m_PlayerCollided;
	private float m_WantedRatio;
	private float m_SpeedRatio;
	private float m_RadiusRatio;
	private float m_InitialRadius;
	//management values
	private float m_SqrDistanceRadius;
	private float m_PrevSqrDistance;
	private State m_State;
	
	protected override void Awake()
	{
		base.Awake();

		m_SpeedRatio = 1;
		m_RadiusRatio = 1;

		m_InitialRadius = m_AttractorCollider.radius;

		m_State = State.Idle;
	}

	protected override void Start()
	{
		base.Start();

		// The contact distance is the player's circle radius times its x scale, plus Radius, then
		// squared for comparison with sqrMagnitude. For example, 0.5 × 2 + 3 = 4 gives 16. Radius
		// reads m_InitialRadius, which is set in Awake.
		m_SqrDistanceRadius = (RefManager.Instance.Player.collider2D as CircleCollider2D).radius * RefManager.Instance.Player.transform.localScale.x + Radius;
		m_SqrDistanceRadius *= m_SqrDistanceRadius;
		
		m_PrevSqrDistance = (transform.position - RefManager.Instance.Player.transform.position).sqrMagnitude;
	}

	private void Update()
	{
		float sqrDist = (transform.position - RefManager.Instance.Player.transform.position).sqrMagnitude;

		if (sqrDist < m_SqrDistanceRadius)
		{
			m_PlayerCollided = true;
			if (m_State != State.BurstRadius) m_State = State.Sink;
		}
		else
		{
			m_PlayerCollided = false;
			if (m_State != State.BurstRadius) m_State = State.Reset;
		}

		// Enter and exit fire only on a crossing between frames; a distance exactly on the
		// threshold fires neither.
		if (sqrDist < m_SqrDistanceRadius && m_PrevSqrDistance > m_SqrDistanceRadius)
		{
			RefManager.Instance.Player.OnEnterWaterPlanet();
		}
		if (sqrDist > m_SqrDistanceRadius && m_PrevSqrDistance < m_SqrDistanceRadius)
		{
			RefManager.Instance.Player.OnExitWaterPlanet();
		}
		
		m_PrevSqrDistance = sqrDist;
		
		switch(m_State)
		{
		case State.Idle:
			
			break;
		case State.Sink:
			
			// A fixed 0.5 factor halves the gap each frame regardless of frame time. With
			// defaults: 1, then 0.625, then 0.4375.
			m_SpeedRatio = Mathf.Lerp(m_SpeedRatio, m_SunkenSpeedMod, m_SinkSpeedLerp);
			// Shrinks by m_SinkSpeed per second down to m_SunkenRadiusRatio. With defaults, going
			// from 1 to 0.2 takes 8 s.
			m_RadiusRatio = Mathf.Clamp(m_RadiusRatio - m_SinkSpeed * Singleton<PhysicsManager>.Instance.DeltaTime, m_SunkenRadiusRatio, 1.0f);
			
			m_AttractorCollider.radius = Mathf.Lerp(0.0f, m_InitialRadius, m_RadiusRatio);
			
			// Exact equality works because Clamp returns the bound itself.
			if (m_RadiusRatio == m_SunkenRadiusRatio)
			{
				m_State = State.Idle;
			}
			break;
		case State.Reset:
			
			// At 1.1 per second, the radius ratio climbs from 0.2 to 1 in about 0.73 s.
			m_SpeedRatio = Mathf.Clamp(m_SpeedRatio + m_ResetSpeed * Singleton<PhysicsManager>.Instance.DeltaTime, m_SunkenSpeedMod, 1.0f);
			m_RadiusRatio = Mathf.Clamp(m_RadiusRatio + m_ResetSpeed * Singleton<PhysicsManager>.Instance.DeltaTime, m_SunkenRadiusRatio, 1.0f);
			
			m_AttractorCollider.radius = Mathf.Lerp(0.0f, m_InitialRadius, m_RadiusRatio);
			
			if (m_RadiusRatio == 1)
			{
				m_State = State.Idle;
			}
			break;
			
		case State.BurstRadius:
			
			m_RadiusRatio = Mathf.Clamp(m_RadiusRatio + m_ResetSpeed * Singleton<PhysicsManager>.Instance.DeltaTime, m_SunkenRadiusRatio, m_WantedRatio);
			
			m_AttractorCollider.radius = Mathf.Lerp(0.0f, m_InitialRadius, m_RadiusRatio);
			
			if (m_RadiusRatio == m_WantedRatio)
			{
				// After a burst, speed follows the new radius ratio, kept within m_SunkenSpeedMod
				// to 1.
				m_SpeedRatio = Mathf.Clamp(m_RadiusRatio, m_SunkenSpeedMod, 1.0f);
				
				if (m_PlayerCollided) m_State = State.Sink;
				else m_State = State.Idle;
			}
			break;
		}
	}
	
	/// <summary>
	/// Reports the unshrunk size, while RadiusForPlayer below reports the current collider size.
	/// </summary>
	public override float Radius
	{
		get{ return m_InitialRadius * transform.lossyScale.x; }
	}

	public override float RadiusForPlayer
	{
		get{ return m_AttractorCollider.radius * transform.lossyScale.x; }
	}
	
	public void BurstOnClick()
	{
		// For example, a ratio of 0.5 gives a target of 0.7; near 1, the target caps at 1.
		m_WantedRatio = Mathf.Clamp(m_RadiusRatio + m_RatioToAddOnClick, 0.0f, 1.0f);
		m_State = State.BurstRadius;
	}
	
	public bool CanJump()
	{
		// Jumping is blocked during a burst and once the ratio sinks to m_StopJumpRadius (default
		// 0.6) or below.
		return m_State != State.BurstRadius && m_RadiusRatio > m_StopJumpRadius;
	}
	
	public override float SpeedMod
	{
		get{ return m_SpeedRatio;}
	}
}

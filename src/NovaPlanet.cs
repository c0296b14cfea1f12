/*
 * A planet that cycles Start, Idle, Charge, Burst and back to Idle through a StateMachine. Each
 * state waits its configured time using GetDeltaTime, and Idle (after the first entry), Charge and
 * Burst play their own clips. From about 0.4 s into Burst until Burst ends, Update hurts the
 * player every frame while they are in collision contact. Leaving the planet near the end of
 * Charge earns a badge. Animation speeds are recorded once and rescaled whenever PhysicsManager
 * reports a new time scale.
 */
using UnityEngine;
using System.Collections.Generic;

public class NovaPlanet : Planet 
{
	
	private enum State
	{
		Start,
		Idle,
		Charge,
		Burst
	}
	public float m_StartTime;
	public float m_IdleTime = 2.0f;
	public float m_ChargeTime = 2.0f;
	public float m_BurstTime = 1.5f;
    public float m_BadgeEscapeTime = 0.2f;
	
	public SpriteRenderer m_Renderer;
	public AnimationClip m_Idle, m_Charge, m_Burst;
	
	/// <summary>
	/// Holds the original speed of each child AnimationState, so rescaling starts from the base
	/// speed each time rather than compounding.
	/// </summary>
	private Dictionary<AnimationState, float> m_AnimationStates = new Dictionary<AnimationState, float>(); 
	private bool m_HurtPlayer;
	/// <summary>
	/// Makes the first Idle entry, the one coming from Start, skip the idle clip.
	/// </summary>
	private bool m_FirstIdle = true;
    private bool m_SetupAnimations;
	
	private float m_Timer;
	
	private Animation m_Anim;
	private StateMachine m_SM;
	
	private Player m_Player;
	
	protected override void Awake()
	{
		base.Awake();
		
		m_Anim = animation;
		
		InitStateMachine();
	}
	
	protected override void Start()
	{
		base.Start();
		
		// OnTimeScaled is a static event, so the handler is removed in OnDestroy to stop calls on
		// a destroyed planet.
		PhysicsManager.OnTimeScaled += OnTimeScaled;
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
		
		PhysicsManager.OnTimeScaled -= OnTimeScaled;
	}
	
	private void InitStateMachine()
	{
		m_SM = new StateMachine();
		
		m_SM.AddState((int)State.Start);
		m_SM.AddCallback((int)State.Start, StateMachine.CallbackType.LOAD, EnterStart);
		m_SM.AddCallback((int)State.Start, StateMachine.CallbackType.UPDATE, UpdateStart);
		
		m_SM.AddState((int)State.Idle);
		m_SM.AddCallback((int)State.Idle, StateMachine.CallbackType.LOAD, EnterIdle);
		m_SM.AddCallback((int)State.Idle, StateMachine.CallbackType.UPDATE, UpdateIdle);
		
		m_SM.AddState((int)State.Charge);
		m_SM.AddCallback((int)State.Charge, StateMachine.CallbackType.LOAD, EnterCharge);
		m_SM.AddCallback((int)State.Charge, StateMachine.CallbackType.UPDATE, UpdateCharge);
		
		m_SM.AddState((int)State.Burst);
		m_SM.AddCallback((int)State.Burst, StateMachine.CallbackType.LOAD, EnterBurst);
		m_SM.AddCallback((int)State.Burst, StateMachine.CallbackType.UPDATE, UpdateBurst);
		
		m_SM.SetState((int)State.Start);
	}
	
	private void Update()
	{
        if (!m_SetupAnimations)
        {
            // Collected once, on the first Update, including animations on child objects.
            Animation[] anims = GetComponentsInChildren<Animation>();

            foreach (Animation anim in anims)
            {
                foreach (AnimationState animState in anim)
                {
                    m_AnimationStates.Add(animState, animState.speed);
                }
            }
            
            m_SetupAnimations = true;
        }

		m_SM.OnUpdate();

        // m_HurtPlayer is only true late in Burst, and m_Player is only set while the player is in
        // contact.
        if (m_HurtPlayer && m_Player != null)
        {
            m_Player.Hurt(gameObject);
        }
	}

    private void OnCollisionEnter2D(Collision2D i_Collision)
    {
        if (i_Collision.gameObject.tag == "Player")
        {
            m_Player = i_Collision.gameObject.GetComponent<Player>();
        }
    }

    private void OnCollisionExit2D(Collision2D i_Collision)
	{
        if (i_Collision.gameObject.tag == "Player")
        {
            m_Player = null;
        }
	}
	
	private void EnterStart()
	{
		m_Timer = 0.0f;
	}
	
	private void UpdateStart()
	{
		m_Timer += GetDeltaTime();
		
		// With m_StartTime at its default of 0, the planet leaves Start on its first update.
		if (m_Timer >= m_StartTime)
		{
			m_SM.SetState((int)State.Idle);
		}
	}
	
	private void EnterIdle()
	{
		if (!m_FirstIdle)
			m_Anim.Play(m_Idle);
		
		m_FirstIdle = false;
		m_Timer = 0.0f;
	}
	
	private void UpdateIdle()
	{
		m_Timer += GetDeltaTime();
		
		if (m_Timer >= m_IdleTime)
		{
			m_SM.SetState((int)State.Charge);
		}
	}
	
	private void EnterCharge()
	{
		m_Anim.Play(m_Charge);
		
		m_Timer = 0.0f;
	}
	
	private void UpdateCharge()
	{
		m_Timer += GetDeltaTime();
		
		if (m_Timer >= m_ChargeTime)
		{
			m_SM.SetState((int)State.Burst);
		}
	}
	
	private void EnterBurst()
	{
		if (m_Renderer.isVisible)
        {
            Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ok_gfk_nova);
        }

		m_Anim.Play(m_Burst);

		m_Timer = 0.0f;
	}
	
	private void UpdateBurst()
    {
        // Tests the time after this frame's step, so hurting starts on the frame that carries
        // m_Timer past 0.4. For example, 0.39 + 0.02 = 0.41.
        if ((m_Timer + GetDeltaTime()) > 0.4f)
        {
            m_HurtPlayer = true;
        }

		m_Timer += GetDeltaTime();

		if (m_Timer >= m_BurstTime)
		{
            // With m_BurstTime 1.5, the hurt window lasts about 1.1 s.
            m_HurtPlayer = false;
			m_SM.SetState((int)State.Idle);
		}
	}

	public override void ExitedPlanet()
	{
		if (m_SM.CurrentState == (int)State.Charge)
		{
			// Counts only when at most m_BadgeEscapeTime of the charge is left. For example,
			// charge 2.0 and timer 1.85 leave 0.15, which is within 0.2.
			if (m_ChargeTime - m_Timer <= m_BadgeEscapeTime)
            {
                Singleton<BadgeManager>.Instance.Notify(BadgeID.ID.Nick_of_Time, true);
            }
		}
	}

    private void OnTimeScaled(float i_TimeScale)
    {
        foreach (KeyValuePair<UnityEngine.AnimationState, float> animState in m_AnimationStates)
        {
            // Speed is base times scale: 0 freezes the animations and 1 restores them.
            animState.Key.speed = animState.Value * i_TimeScale;
        }
    }
}

/*
 * Drives the player character as an Orbiter subclass, running two state machines side by side:
 * m_SM for movement (the base orbiter states plus crust crossing and static) and m_SMAnim for
 * animation and FX, which Update ticks while also timing jumps and jetpack use. Static events from
 * collectables, power-ups and vehicles reach handler methods that change the shield, the current
 * power-up and the current vehicle, and those three values then gate Hurt, jumping, pushes and
 * landing. Planet collisions end jumps, spawn landing FX and finish the level on the last planet,
 * while losing the last shield point locks input and schedules the level failure. Delayed steps go
 * through Invoke with method names as strings, and the hurt freeze stops the player's clock by
 * zeroing its delta times.
 */
using UnityEngine;
using Fabric;

/// <summary>
/// Player Class
/// </summary>
public class Player : Orbiter 
{
	public MecanimControl m_Mecanim;
	public Animator m_Animator;
	[HideInInspector]
	public bool m_OutsideBorders;
	[HideInInspector]
	public Transform m_Parent;
	[HideInInspector]
	public int m_ShieldRepaired;
	[HideInInspector]
	public int m_ShieldDamaged;
	[HideInInspector]
	public bool m_UsedOinker;
	public int m_MaxShield = 2;
	public int m_ShieldLife = 2;
	public Animation m_PlayerShieldFX;
	public Animation m_PlayerTrailFX;
	public Animation m_SpawnDeathFX;
	public Animation m_JetPackFX;
	public Animation m_ElectricDamageFX;
	public Animation m_LiquidTrailFX;
	public float m_HurtTime = 5f;
	public float m_HurtFreezeTime = .2f;
	public fxInvulnerability m_InvulnerabilityFX;
	private bool m_CanBeHurt = true;
	private bool m_HurtFreeze = false;
	private bool m_CurrentlyInJump = false;
	/// <summary>
	/// Star gems picked up during the current jump; JumpStarted sets it to -10000 when gems should
	/// not count, so a few pickups leave it negative and the Big_Shot badge is skipped.
	/// </summary>
	private int m_NbStarGems = 0;
	/// <summary>
	/// Reset by JumpStarted and advanced in Update through GetDeltaTime, so it does not grow while
	/// paused or hurt-frozen.
	/// </summary>
	private float m_TimeInJump = 0f;
	/// <summary>
	/// -1 marks "no jetpack this jump": Update then leaves it alone, and JumpFinished reports -1 to
	/// the Jetsetter badge.
	/// </summary>
	private float m_TimeInJetPack = 0f;
	private StateMachine m_SMAnim;
	private PowerUp m_CurrentPowerUp;
	private Vehicle m_CurrentVehicle;
	private ShakeCamera m_ShakeCamera;
	private WaterPlanet m_WaterPlanet;
	private Vector3 m_PlanetToPlayer;
	private GameObject m_JumpFX;
	private Planet m_PlanetCollision;

	private enum AnimState
	{
		Idle,
		Hurt,
		Jump,
		Yahoo,
		Fail,
		Success,
		Jetpack,
		Invulnerable,
	};

	/// <summary>
	/// Values start at 5 (CrossPlanetCrust 5, Static 6, Count 7, Stealth 8) because these ids are
	/// added to the same m_SM that also holds OrbiterState ids.
	/// </summary>
	public enum PlayerState
	{
		CrossPlanetCrust = 5,
		Static,
		Count,
		Stealth,
	};

	/// <summary>
	/// Reads the facing from the sign of the renderer's x scale, which FlipSprite sets; the scale's
	/// size is ignored.
	/// </summary>
	public override float SpriteDir { get { return Mathf.Sign(m_Renderer.transform.localScale.x); } }

	protected override void Awake()
	{
		base.Awake();

		// Player time is instead gated by the GetDeltaTime and GetFixedDeltaTime overrides at the
		// end of this class.
		m_AffectedByPhysicsTimeScale = false;

		InitAnimStateMachine();

		m_ShieldLife = m_MaxShield;
		m_ShieldRepaired = 0;
		m_ShieldDamaged = 0;

		m_CurrentPowerUp = null;
		m_CurrentVehicle = null;
		m_Parent = transform.parent;

		m_ShakeCamera = GetComponent<ShakeCamera>();

		// These static subscriptions must be matched one for one by the removals in OnDestroy, or
		// a destroyed player would keep receiving the events.
		Collectable.OnCollide += OnCollectableCollided;
		PowerUp.OnPowerUpCollide += OnPowerUpCollided;
		PowerUp.OnPowerUpDone += OnPowerUpDone;
		Vehicle.OnVehicleStart += OnVehicleStart;
		Vehicle.OnVehicleEnd += OnVehicleEnd;

		// Each FX field starts as a prefab reference and is replaced by an instance parented to
		// the player; a null prefab leaves the field null.
		m_PlayerShieldFX = InstantiateInPlayer(m_PlayerShieldFX) as Animation;
		m_PlayerTrailFX = InstantiateInPlayer(m_PlayerTrailFX) as Animation;
		m_SpawnDeathFX = InstantiateInPlayer(m_SpawnDeathFX) as Animation;
		m_JetPackFX = InstantiateInPlayer(m_JetPackFX) as Animation;
		m_ElectricDamageFX = InstantiateInPlayer(m_ElectricDamageFX) as Animation;
		m_LiquidTrailFX = InstantiateInPlayer(m_LiquidTrailFX) as Animation;
		m_InvulnerabilityFX = InstantiateInPlayer(m_InvulnerabilityFX) as fxInvulnerability;
	}

	protected override void Start()
	{
		base.Start();

		RefManager.Instance.RegisterPlayer(this);

		EnablePlayer(false);

		// Set position on a planet
		// This is needed in the start in case Physics Stabilize Time is more than one frame
		// (Attractors are not on their target positions and a simple magnetism around raycast won't work as expected)
		SetStatic();

		Attractor planet = RefManager.Instance.NearestAttractor(this, m_Transform.position, m_DistFromPlanet);
		// Example: a planet radius of 4, m_DistFromPlanet 0.5 and a renderer x scale of 1 give 4 +
		// 0.5 + 0.35 = 4.85 from the planet centre, along the current centre-to-player direction.
		float dist = planet.Radius + m_DistFromPlanet + m_Renderer.transform.localScale.x * 0.35f; // 0.35f is player texture offset
		m_Transform.position = planet.transform.position + (m_Transform.position - planet.transform.position).normalized * dist;
	}

	private Component InstantiateInPlayer(Component i_Prefab)
	{
		return InstantiateInPlayer(i_Prefab, Vector3.zero, Quaternion.identity);
	}

	/// <summary>
	/// Returns null when given no prefab; otherwise the copy is attached under the player at the
	/// given local position and rotation.
	/// </summary>
	private Component InstantiateInPlayer(Component i_Prefab, Vector3 i_Position, Quaternion i_Rotation)
	{
		Component inst = null;

		if (i_Prefab != null)
		{
			inst = Instantiate(i_Prefab) as Component;
			inst.transform.parent = m_Transform;
			inst.transform.localPosition = i_Position;
			inst.transform.localRotation = i_Rotation;
		}

		return inst;
	}

	private void OnDestroy()
	{
		Collectable.OnCollide -= OnCollectableCollided;
		PowerUp.OnPowerUpCollide -= OnPowerUpCollided;
		PowerUp.OnPowerUpDone -= OnPowerUpDone;
		Vehicle.OnVehicleStart -= OnVehicleStart;
		Vehicle.OnVehicleEnd -= OnVehicleEnd;

		// Releases the All lock that death or level end may have added, so input is not left
		// locked after the player is gone.
		InputLock.RemoveLock(InputLock.LockType.All);
	}

	#region Anim State Machine
	/// <summary>
	/// Registers six animation states; Yahoo and Jetpack get none here, and Yahoo is only reached
	/// through the Mecanim target in OnCollectableCollided. The machine is left in Idle.
	/// </summary>
	void InitAnimStateMachine()
	{
		m_SMAnim = new StateMachine();
		
		m_SMAnim.AddState((int)AnimState.Idle);
		m_SMAnim.AddCallback((int)AnimState.Idle, StateMachine.CallbackType.LOAD, EnterAnimIdle);
		m_SMAnim.AddCallback((int)AnimState.Idle, StateMachine.CallbackType.UPDATE, UpdateAnimIdle);
		m_SMAnim.AddCallback((int)AnimState.Idle, StateMachine.CallbackType.UNLOAD, ExitAnimIdle);
		
		m_SMAnim.AddState((int)AnimState.Hurt);
		// Hurt has only a LOAD callback, so it stays the current state until something sets
		// another one, such as a landing or a power-up ending.
		m_SMAnim.AddCallback((int)AnimState.Hurt, StateMachine.CallbackType.LOAD, EnterAnimHurt);

		m_SMAnim.AddState((int)AnimState.Jump);
		m_SMAnim.AddCallback((int)AnimState.Jump, StateMachine.CallbackType.LOAD, EnterAnimJump);
		m_SMAnim.AddCallback((int)AnimState.Jump, StateMachine.CallbackType.UNLOAD, ExitAnimJump);

		m_SMAnim.AddState((int)AnimState.Fail);
		m_SMAnim.AddCallback((int)AnimState.Fail, StateMachine.CallbackType.LOAD, EnterAnimFail);
		
		m_SMAnim.AddState((int)AnimState.Success);
		m_SMAnim.AddCallback((int)AnimState.Success, StateMachine.CallbackType.LOAD, EnterAnimSuccess);

		m_SMAnim.AddState((int)AnimState.Invulnerable);
		m_SMAnim.AddCallback((int)AnimState.Invulnerable, StateMachine.CallbackType.LOAD, EnterAnimInvulnerable);
		m_SMAnim.AddCallback((int)AnimState.Invulnerable, StateMachine.CallbackType.UNLOAD, ExitAnimInvulnerable);
		
		m_SMAnim.SetState((int)AnimState.Idle);
	}
	#endregion

	#region State Machine
	protected override void InitStateMachine()
	{
		// The base states come first; this method then adds update callbacks to the base Idle and
		// Stationary states and registers the two player-only states.
		base.InitStateMachine();

		m_SM.AddCallback((int)OrbiterState.Idle, StateMachine.CallbackType.UPDATE, UpdateIdle);

		m_SM.AddCallback((int)OrbiterState.Stationary, StateMachine.CallbackType.UPDATE, UpdateStationary);

		m_SM.AddState((int)PlayerState.CrossPlanetCrust);
		m_SM.AddCallback((int)PlayerState.CrossPlanetCrust, StateMachine.CallbackType.LOAD, EnterCrossPlanetCrust);
		// Crust crossing is driven in FIXED_UPDATE so the velocity is set again on every physics
		// step.
		m_SM.AddCallback((int)PlayerState.CrossPlanetCrust, StateMachine.CallbackType.FIXED_UPDATE, UpdateCrossPlanetCrust);
		m_SM.AddCallback((int)PlayerState.CrossPlanetCrust, StateMachine.CallbackType.UNLOAD, ExitCrossPlanetCrust);

		m_SM.AddState((int)PlayerState.Static);
		m_SM.AddCallback((int)PlayerState.Static, StateMachine.CallbackType.LOAD, EnterStatic);
		m_SM.AddCallback((int)PlayerState.Static, StateMachine.CallbackType.UNLOAD, ExitStatic);
	}	

 	protected override void Update()
	{
		base.Update();

		// The animation machine is ticked here, while m_SM is left to the base class.
		m_SMAnim.OnUpdate();

		m_TimeInJump += GetDeltaTime();

		if (m_TimeInJetPack != -1f)
		{
			m_TimeInJetPack += GetDeltaTime();
		}
	}

	#region Jump

	/// <summary>
	/// Jump input on a water planet whose CanJump is false bursts the planet instead of jumping;
	/// otherwise both machines go to Jump and a takeoff FX is taken from the pool.
	/// </summary>
	private void UpdateIdle()
	{
		if (CheckJumpDown())
		{
			m_WaterPlanet = m_CurrentPlanet as WaterPlanet;

			if (m_WaterPlanet != null &&
				!m_WaterPlanet.CanJump())
			{
				m_WaterPlanet.BurstOnClick();
				Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ob_gfk_blob);
			}
			else
			{
				m_SM.SetState((int)OrbiterState.Jump);
				m_SMAnim.SetState((int)AnimState.Jump);

				if (m_WaterPlanet != null)
				{
					// Points at the planet's surface under the player: for example, with radius 3
					// and the player straight above the centre, the splash is placed 3 units up
					// from the centre.
					m_PlanetToPlayer = (m_Transform.position - m_CurrentPlanet.transform.position).normalized * m_CurrentPlanet.Radius;
					m_JumpFX = Singleton<PoolManager>.Instance.GetObjectForType("fxLiquidSplash", m_CurrentPlanet.transform.position + m_PlanetToPlayer, m_Transform.rotation, false);
					m_JumpFX.animation.Play("fxLiquidSplashOUT");
				}
				else
				{
					m_JumpFX = Singleton<PoolManager>.Instance.GetObjectForType("fxPlayerJump&Land", m_Transform.position, m_Transform.rotation, false);
					m_JumpFX.animation.Play("fxPlayerJump");
				}
			}
		}
	}

	protected override void EnterJump()
	{
		base.EnterJump();
		// Normal jumps pass false, so star gems collected during them are not counted toward
		// Big_Shot.
		JumpStarted(false);
	}

	public void JumpStarted(bool i_CountStarGems)
	{
		m_CurrentlyInJump = true;
		m_TimeInJump = 0f;
		// The jetpack timer runs only if the jetpack power-up is active at takeoff.
		m_TimeInJetPack = (m_CurrentPowerUp is CollectableJetPack) ? 0f : -1f;
		m_NbStarGems = (i_CountStarGems) ? 0 : -10000;
	}

	/// <summary>
	/// Guarded by m_CurrentlyInJump, so the badges are reported once per jump even though both the
	/// FishCannon trigger and planet collisions call this.
	/// </summary>
	public void JumpFinished()
	{
		if (m_CurrentlyInJump)
		{
			m_CurrentlyInJump = false;

			Singleton<BadgeManager>.Instance.Notify(BadgeID.ID.Out_of_Touch, m_TimeInJump);
			Singleton<BadgeManager>.Instance.Notify(BadgeID.ID.Jetsetter, m_TimeInJetPack);
			m_TimeInJetPack = -1f;

			if (m_NbStarGems > 0)
			{
				Singleton<BadgeManager>.Instance.Notify(BadgeID.ID.Big_Shot, m_NbStarGems);
			}
			
			TractorField.m_RecentFields.Clear();
		}
	}

	#endregion

	#region Stationary
	private void UpdateStationary()
	{
		if (CheckJumpDown())
		{
			m_SM.SetState((int)OrbiterState.Jump);
			m_SMAnim.SetState((int)AnimState.Jump);
		}
	}
	#endregion

	#region CrossPlanetCrust
	/// <summary>
	/// Velocity is cleared and the collider turned off so the player can pass through the crust;
	/// the -90 degree turn about Z makes transform.right point along what was its local down axis.
	/// </summary>
	void EnterCrossPlanetCrust()
	{
		m_Rigidbody.angularVelocity = 0;
		m_Rigidbody.velocity = Vector2.zero;
		collider2D.enabled = false;
		transform.rotation = transform.rotation * Quaternion.Euler(0, 0, -90);
	}

	private void UpdateCrossPlanetCrust()
	{
		// Moves at m_Speed along the turned right axis; the rotation is not undone in
		// ExitCrossPlanetCrust.
		m_Rigidbody.velocity = m_Transform.right * m_Speed;
	}

	void ExitCrossPlanetCrust()
	{
		collider2D.enabled = true;
	}

	public bool CrossCrust()
	{
		m_SM.SetState((int)PlayerState.CrossPlanetCrust);
		return true;
	}
	#endregion

	#region Static
	void EnterStatic()
	{
		// A kinematic body is not moved by physics, which keeps the player fixed while in Static,
		// during the Fail and Success animations and from Start on.
		m_Rigidbody.isKinematic = true;
	}

	void ExitStatic()
	{
		m_Rigidbody.isKinematic = false;
	}

	public void SetStatic()
	{
		m_SM.SetState((int)PlayerState.Static);
	}
	#endregion

	#endregion

	#region AnimStates

	#region AnimIdle

	void EnterAnimIdle()
	{
		m_Mecanim.SetTarget((int)Player_Controller.Base_Layer.Idle);
		m_Animator.SetBool("Idle", true);

		if (m_CurrentVehicle && m_CurrentVehicle is Oinker)
		{
			(m_CurrentVehicle as Oinker).SetRun();
		}
	}

	void UpdateAnimIdle()
	{
		// Reasserted on every update in case the Animator bool was cleared while the state stayed
		// Idle.
		if (!m_Animator.GetBool("Idle"))
		{
			m_Animator.SetBool("Idle", true);
		}
	}

	void ExitAnimIdle()
	{
		m_Animator.SetBool("Idle", false);
	}

	#endregion

	#region AnimHurt
	void UndoHurtFreeze()
	{
		m_HurtFreeze = false;
	}

	/// <summary>
	/// Starts the invulnerability window: block colliders are turned off and m_CanBeHurt is cleared
	/// for m_HurtTime seconds, and the player clock is frozen for m_HurtFreezeTime seconds.
	/// </summary>
	void EnterAnimHurt()
	{
		m_Mecanim.SetTarget((int)Player_Controller.Base_Layer.Hurt);

		var window = Singleton<WindowsManager>.Instance.GetWindow(WindowID.ID.HUDWindow) as HUDWindow;
		window.m_PlayerHitFX.Play();
		m_ShakeCamera.Shake("PlayerHurt");

		RefManager.Instance.ActivateBlockColliders(false);
		m_CanBeHurt = false;
		// Invoke calls methods by name, so renaming CanBeHurt or UndoHurtFreeze silently stops
		// them from running.
		Invoke("CanBeHurt", m_HurtTime);

		m_HurtFreeze = true;
		Invoke("UndoHurtFreeze", m_HurtFreezeTime);
	}

	void CanBeHurt()
	{
		m_CanBeHurt = true;
		RefManager.Instance.ActivateBlockColliders(true);
	}

	public void Hurt(GameObject i_Hurter)
	{
		// No damage while in the post-hit window, while holding Invulnerability, while riding the
		// Oinker, or while on the last planet.
		if (!m_CanBeHurt || m_CurrentPowerUp is Invulnerability || m_CurrentVehicle is Oinker || (m_CurrentPlanet && m_CurrentPlanet.m_LastPlanet))
		{
			return;
		}

		--m_ShieldLife;
		Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.fin_gfk_sheild_deplete);

		if (i_Hurter.tag == "ElectricWall")
		{
			m_ElectricDamageFX.Play();
		}

		// With the default maximum of 2, the first hit lands here (2 to 1) and the second goes to
		// the death branch (1 to 0).
		if (m_ShieldLife == 1)
		{
			++m_ShieldDamaged;
			m_PlayerShieldFX.Play("fxPlayerShield_LOW");
			m_SMAnim.SetState((int)AnimState.Hurt);
		}
		else if (m_ShieldLife <= 0)
		{
			InputLock.AddLock(InputLock.LockType.All); // Make aliens crash on fall
			m_Transform.rotation = Quaternion.identity;
			collider2D.enabled = false; // prevent OnCollision while not alive (because of EndPowerUp set position on planet)
			EndPowerUp();
			DropVehicle();
			// Clamped because the decrement can take it below zero.
			m_ShieldLife = 0;
			EnableAllFXs(false);			
			m_SpawnDeathFX.Play("fxPlayerDeath");
			m_SMAnim.SetState((int)AnimState.Fail);
			TractorField.DeactivateAllTractorFields();
			Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.fin_gfk_out);
			// The player is hidden after 1 s and the level fails at 1.2 s, so the death FX plays
			// out first.
			Invoke("DisablePlayer", 1f);
			LevelManager.Instance.Invoke("FailLevel", 1.2f);
		}
	}

	public void Heal(int i_Qty)
	{
		// A heal past the maximum is clamped to it, so it counts as a repair (the pick-up reports
		// Mr_Fix_It) with its heal FX. For example, 1 + 2 with a max of 2 gives 2.
		m_ShieldLife = Mathf.Min(m_ShieldLife + i_Qty, m_MaxShield);
		if (m_ShieldLife == m_MaxShield)
		{
			++m_ShieldRepaired;
			m_PlayerShieldFX.Play("fxPlayerShield_HEAL");
			Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.col_gfk_energy);
		}
		else if (m_ShieldLife == 1)
		{
			m_PlayerShieldFX.Play("fxPlayerShield_LOW");
		}
	}

	#endregion

	#region AnimJump

	void EnterAnimJump()
	{
		Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.fin_gfk_jump);
		if (m_CurrentPowerUp is CollectableJetPack)
		{
			Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.fin_gfk_jetpack);
		}

		m_Mecanim.SetTarget((int)Player_Controller.Base_Layer.Jump);
		m_Animator.SetTrigger("Jump");
		m_Animator.SetBool("Jumping", true);

		if (m_CurrentVehicle && m_CurrentVehicle is Oinker)
		{
			(m_CurrentVehicle as Oinker).SetJump();
		}
	}

	void ExitAnimJump()
	{
		Singleton<FabricManager>.Instance.StopSFX_2D(FabricManagerID.SoundEvent.fin_gfk_jetpack);

		m_Animator.SetBool("Jumping", false);
	}

	#endregion

	#region AnimFail
	void EnterAnimFail()
	{
		SetStatic();
		m_Mecanim.SetTarget((int)Player_Controller.Base_Layer.Fail);

		var window = Singleton<WindowsManager>.Instance.GetWindow(WindowID.ID.HUDWindow) as HUDWindow;

		if (window)
		{
			window.m_PlayerHitFX.Play();
		}

		m_ShakeCamera.Shake("PlayerHurt");
	}
	#endregion

	#region AnimSuccess
	void EnterAnimSuccess()
	{
		SetStatic();
		m_Mecanim.SetTarget((int)Player_Controller.Base_Layer.Success);
	}

	public void SetSuccess()
	{
		m_SMAnim.SetState((int)AnimState.Success);
	}
	#endregion

	#region AnimInvulnerable
	void EnterAnimInvulnerable()
	{
		Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.pu_gfk_invulnerable);
		// Reads the power-up's duration, so m_CurrentPowerUp must already be set when this state
		// is entered, which OnPowerUpCollided does before calling SetState.
		m_InvulnerabilityFX.StartFX(m_CurrentPowerUp.m_Duration);
	}

	void ExitAnimInvulnerable()
	{
		Singleton<FabricManager>.Instance.StopSFX_2D(FabricManagerID.SoundEvent.pu_gfk_invulnerable);
	}
	#endregion

	#endregion

	#region Inputs
	protected override bool CheckJumpDown()
	{
		// PressStarted is used for the start of a press, while CheckJumpPressed uses PressDown;
		// both return false while the Player or All input lock is held.
		return (Singleton<CommonInput>.Instance.PressStarted &&
		       !InputLock.Locked(InputLock.LockType.Player) &&
		       !InputLock.Locked(InputLock.LockType.All));
	}

	protected override bool CheckJumpPressed()
	{
		return (Singleton<CommonInput>.Instance.PressDown &&
		       !InputLock.Locked(InputLock.LockType.Player) &&
		       !InputLock.Locked(InputLock.LockType.All));
	}
	#endregion

	protected override float GetMaxJumpTime()
	{
		// An active jetpack replaces the normal maximum jump time with its own m_JumpTime.
		if (m_CurrentPowerUp is CollectableJetPack)
		{
			return (m_CurrentPowerUp as CollectableJetPack).m_JumpTime;
		}

		return m_MaxJumpTime;
	}

	public void Spawn()
	{
		Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.fin_gfk_in);
		m_SpawnDeathFX.Play("fxPlayerSpawn");
		// Spawn FX first, then the player appears at 2 s, and falling and camera follow start at
		// 2.5 s.
		Invoke("SpawnPlayer", 2f);
		Invoke("SetFall", 2.5f);
		GameCamera.Instance.Invoke("SetFollowPlayer", 2.5f);	
	}

	public void SpawnPlayer()
	{
		EnablePlayer(true);
		LevelManager.Instance.m_LevelStarted = true;
		LevelManager.Instance.ResumeGame();
	}

	public void DisablePlayer()
	{
		EnablePlayer(false);
	}

	public void EnablePlayer(bool i_Enabled)
	{
		EnableAllFXs(i_Enabled, true);
		m_Renderer.enabled = i_Enabled;
	}

	/// <summary>
	/// Pending delayed shield toggles are cancelled first so an earlier deferred call cannot
	/// override this one; when not immediate, the shield is toggled after 0.75 s.
	/// </summary>
	public void EnableAllFXs(bool i_Enabled, bool i_Immediate = true)
	{
		m_PlayerTrailFX.gameObject.SetActive(i_Enabled);

		CancelInvoke("ActivateShieldFX");
		CancelInvoke("DeactivateShieldFX");

		if (i_Immediate)
		{
			m_PlayerShieldFX.gameObject.SetActive(i_Enabled);
		}
		else
		{
			Invoke((i_Enabled) ? "ActivateShieldFX" : "DeactivateShieldFX", 0.75f);
		}
	}

	public void EnableTrailFX(bool i_Enabled)
	{
		m_PlayerTrailFX.gameObject.SetActive(i_Enabled);
	}

	public void EnableShieldFX(bool i_Enabled)
	{
		m_PlayerShieldFX.gameObject.SetActive(i_Enabled);
	}

	void ActivateShieldFX()
	{
		EnableShieldFX(true);
	}

	void DeactivateShieldFX()
	{
		EnableShieldFX(false);
	}

	public void FlipSprite(float i_Direction)
	{
		Vector3 newScale = m_Renderer.transform.localScale;
		// The sign comes from i_Direction while the size is kept, and any size in i_Direction
		// scales it too, so callers here pass 1 or -1.
		newScale.x = Mathf.Abs(newScale.x) * i_Direction;
		m_Renderer.transform.localScale = newScale;

		// Vehicle
		if (m_CurrentVehicle)
		{
			m_CurrentVehicle.FlipSprite(i_Direction);
		}
	}

	#region Event Callbacks
	private void OnCollectableCollided(Collectable i_Collectable)
	{
		if (i_Collectable is StarGem)
		{
			m_Mecanim.SetTarget((int)Player_Controller.Base_Layer.Yahoo);
			++m_NbStarGems;
		}
		else if (i_Collectable is Health)
		{
			// Health is only taken at one shield point or less; otherwise the pickup is not
			// collected.
			if (m_ShieldLife <= 1f)
			{
				i_Collectable.Collected();
				Heal((i_Collectable as Health).m_ShieldBonus);
				Singleton<BadgeManager>.Instance.Notify(BadgeID.ID.Mr_Fix_It, 1f);
			}
		}
		else if (i_Collectable is CollectableVehicle)
		{
			// Unity names instances "<prefab>(Clone)", so this skips a pickup of the vehicle type
			// already being ridden.
			if (m_CurrentVehicle == null || m_CurrentVehicle.name != string.Format("{0}(Clone)", (i_Collectable as CollectableVehicle).m_ObjToSpawn.name))
			{
				i_Collectable.Collected();
			}
		}
	}

	private void OnPowerUpCollided(PowerUp i_PowerUp)
	{
		if (m_CurrentPowerUp != null)
		{
			// Picking up the same power-up type again is ignored; a different type ends the
			// current one before the new one starts.
			if (m_CurrentPowerUp.GetType() == i_PowerUp.GetType())
			{
				return;
			}
			
			EndPowerUp();
		}

		m_CurrentPowerUp = i_PowerUp;
		m_CurrentPowerUp.Collected();

		if (i_PowerUp is Invulnerability)
		{
			m_SMAnim.SetState((int)AnimState.Invulnerable);
		}
		else if (i_PowerUp is CollectableJetPack)
		{
			m_JetPackFX.Play("fxJetPack_IN");
			// Passes the duration less 1.8 s; for a 10 s jetpack that is 8.2.
			m_JetPackFX.GetComponent<fxJetPackBlink>().BlinkIn(i_PowerUp.m_Duration - 1.8f);
		}
	}

	private void OnPowerUpDone(PowerUp i_PowerUp)
	{
		if (i_PowerUp is CollectableJetPack)
		{
			m_JetPackFX.Play("fxJetPack_OUT");
		}

		m_CurrentPowerUp = null;

		// Keeps the Fail animation state if a power-up ends after it has been entered.
		if (m_SMAnim.CurrentState != (int)AnimState.Fail)
		{
			m_SMAnim.SetState((int)AnimState.Idle);
		}
	}

	private void OnVehicleStart(Vehicle i_Vehicle)
	{
		// Any power-up and any previous vehicle are ended before the new vehicle is attached under
		// the player at its riding offset.
		EndPowerUp();
		DropVehicle();

		m_CurrentVehicle = i_Vehicle;
		m_CurrentVehicle.transform.parent = transform;
		m_CurrentVehicle.transform.localPosition = m_CurrentVehicle.m_PlayerRidingOffset;
		m_CurrentVehicle.transform.localRotation = Quaternion.identity;

		if (i_Vehicle is Oinker)
		{
			m_UsedOinker = true;
		}
	}

	private void OnVehicleEnd(Vehicle i_Vehicle)
	{
		m_CurrentVehicle = null;
	}
	#endregion

	public void OnEnterWaterPlanet()
	{
		m_LiquidTrailFX.Play("fxLiquidTrail_IN");
		m_PlayerTrailFX.Play("fxPlayerTrail_OUT");
	}

	public void OnExitWaterPlanet()
	{
		m_LiquidTrailFX.Play("fxLiquidTrail_OUT");
		m_PlayerTrailFX.Play("fxPlayerTrail_IN");
	}

	#region Other
	public override void Push(GameObject i_Pusher, Vector2 i_Force, float i_Time)
	{
		// While riding the Oinker, objects it can destroy neither push nor freeze the player.
		if (IsDestroyableByOinker(i_Pusher))
		{
			return;
		}

		// A push during hurt freeze is lengthened by m_HurtFreezeTime, because the player's clock is
		// stopped and the push would otherwise run out in frozen time.
		base.Push(i_Pusher, i_Force, i_Time + ((m_HurtFreeze) ? m_HurtFreezeTime : 0f));
	}

	public override void Freeze(GameObject i_Freezer)
	{
		if (IsDestroyableByOinker(i_Freezer))
		{
			return;
		}

		base.Freeze(i_Freezer);
	}

	public bool HasVehicle()
	{
		return (m_CurrentVehicle != null);
	}

	public void DropVehicle()
	{
		if (m_CurrentVehicle != null)
		{
			m_CurrentVehicle.VehicleEnd(true);
		}
	}

	public void EndPowerUp()
	{
		if (m_CurrentPowerUp != null)
		{
			m_CurrentPowerUp.PowerUpDone();
		}
	}

	private void OnTriggerEnter2D(Collider2D i_Collider)
	{
		// The player only counts as outside the borders when it hits the border trigger while not
		// on a planet.
		if (i_Collider.tag == "LevelBorder" && !OnPlanet())
		{
			m_OutsideBorders = true;
		}
		else if (i_Collider.tag == "FishCannon")
		{
			m_OutsideBorders = false;
			JumpFinished();
		}
	}

	public override void OnCollisionEnter2D(Collision2D i_Collision)
	{
		if (IsDestroyableByOinker(i_Collision.gameObject))
		{
			Singleton<BadgeManager>.Instance.Notify(BadgeID.ID.Hog_Wild, 1f);
			// RequireReceiver makes Unity log an error if the object has no DestroyObject method;
			// this branch returns before the base collision handling.
			i_Collision.gameObject.SendMessage("DestroyObject", SendMessageOptions.RequireReceiver);
			m_ShakeCamera.Shake("OinkerDestroy");
			return;
		}
		else if (i_Collision.gameObject.tag == "Planet")
		{
			m_PlanetCollision = i_Collision.gameObject.GetComponent<Planet>();

			if (m_PlanetCollision != null && m_PlanetCollision.m_LastPlanet)
			{
				// On the last planet a ridden vehicle is dropped first, so finishing needs the
				// player to land there without one.
				if (m_CurrentVehicle)
				{
					DropVehicle();
				}
				else if (!InputLock.Locked(InputLock.LockType.Player) && !InputLock.Locked(InputLock.LockType.All))
				{
					m_PlanetCollision.ArrivedOnPlanet();
					InputLock.AddLock(InputLock.LockType.All);
					LevelManager.Instance.EndLevel();
					EndPowerUp();
				}
			}
			else if (m_CurrentPowerUp == null)
			{
				m_SMAnim.SetState((int)AnimState.Idle);
			}

			// Inside planets face the sprite the other way.
			if (m_PlanetCollision is InsidePlanet)
			{
				FlipSprite(-1f);
			}
			else
			{
				FlipSprite(1f);
			}
			
			if (!OnPlanet())
			{
				if (m_PlanetCollision is WaterPlanet)
				{
					// Builds a rotation whose up axis points from the planet's centre to the
					// player, so the splash faces away from the surface.
					Quaternion rotation = Quaternion.LookRotation(Vector3.forward, m_Transform.position - i_Collision.transform.position);
					GameObject liquidSplashFX = Singleton<PoolManager>.Instance.GetObjectForType("fxLiquidSplash", m_Transform.position, rotation, false);
					liquidSplashFX.animation.Play("fxLiquidSplashIN");
				}
				else
				{
					Quaternion rotation = Quaternion.LookRotation(Vector3.forward, m_Transform.position - i_Collision.transform.position);
					GameObject playerLand = Singleton<PoolManager>.Instance.GetObjectForType("fxPlayerJump&Land", m_Transform.position, rotation, false);
					playerLand.animation.Play("fxPlayerLand");
				}

				// we're only interested in the first contact
				m_OutsideBorders = false;
				Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.fin_gfk_bump);

				if(m_PlanetCollision != null)
				{
					m_PlanetCollision.ArrivedOnPlanet();
				}
			}

			// Only broadcast jump end when actually hitting a planet
			JumpFinished();
		}
		else
		{
			Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.fin_gfk_bump);
		}

		// Destroy enemies that touch the player
		foreach (ContactPoint2D cp in i_Collision.contacts)
		{
			if (cp.collider.tag == "EnemyCannon")
			{
				cp.collider.SendMessage("DestroyObject", SendMessageOptions.RequireReceiver);
				m_ShakeCamera.Shake("OinkerDestroy");
			}
		}

		base.OnCollisionEnter2D(i_Collision);
	}

	public void OnCollisionExit2D(Collision2D i_Collision)
	{
		if (i_Collision.gameObject.tag == "Planet")
		{
			m_PlanetCollision = i_Collision.gameObject.GetComponent<Planet>();

			if (m_PlanetCollision)
			{
				m_PlanetCollision.ExitedPlanet();
			}
		}
	}

	bool IsDestroyableByOinker(GameObject i_GameObject)
	{
		if (!(m_CurrentVehicle is Oinker))
		{
			return false;
		}

		// Only reached while riding the Oinker; a tag listed in its m_DestroyTags makes the object
		// destroyable.
		Oinker oinker = (Oinker)m_CurrentVehicle;

		for (int i = 0; i < oinker.m_DestroyTags.Length; ++i)
		{
			if (i_GameObject.tag == oinker.m_DestroyTags[i])
			{
				return true;
			}
		}

		return false;
	}
	#endregion

	#region PlanetaryObject

	override protected float GetDistFromPlanet()
	{
		if (m_CurrentVehicle != null)
		{
			// Riding raises the orbit height by the vehicle's own distance: for example 0.5 + 0.3
			// gives 0.8.
			return m_DistFromPlanet + m_CurrentVehicle.m_DistFromPlanet;
		}

		return m_DistFromPlanet;
	}
	#endregion

	#region IExternalDeltaTime	
	protected override float GetFixedDeltaTime()
	{
		// ManagePause runs before the zero checks, so it runs even while the player clock is
		// frozen.
		ManagePause();

		// Both a zero physics time scale and the hurt freeze stop player time; this keeps
		// m_TimeInJump from advancing and is why Push lengthens pushes during the freeze.
		if (Singleton<PhysicsManager>.Instance.TimeScale == 0f || m_HurtFreeze)
		{
			return 0f;
		}

		return base.GetFixedDeltaTime();
	}

	protected override float GetDeltaTime()
	{
		ManagePause();

		if (Singleton<PhysicsManager>.Instance.TimeScale == 0f || m_HurtFreeze)
		{
			return 0f;
		}

		return base.GetDeltaTime();
	}
	#endregion
}

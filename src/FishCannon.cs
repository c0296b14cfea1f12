/*
 * A cannon the player gets loaded into. While it aims at the player, CollidedWithPlayer parents
 * the player to m_PlayerPos, makes them static, adds the Player input lock and switches the cannon
 * to spinning. A press then launches the player along the cannon's up axis and removes the lock.
 * After a 0.5 s Fixed state, the cannon tracks the player again. States cycle AimToPlayer, Rotate,
 * Fixed, back to AimToPlayer.
 */
using UnityEngine;

public class FishCannon : MonoBehaviour
{
    private enum State
    {
        Rotate,
        Fixed,
        AimToPlayer
    }
    public float m_PushForce = 500f;
    public float m_PushTime = 1.5f;
    public float m_RotationSpeed;

    public Transform m_PlayerPos;
    public Animator m_Animator;
    
    private float m_FixedTimer;

	private Transform m_Transform;
	private Transform m_PlayerTransf;
    private Player m_Player;
    private State m_State;

	private void Awake()
	{
		m_Transform = transform;
	}
	
	private void Start()
	{
        m_State = State.AimToPlayer;
	}

    private void Update()
    {
        // The player is fetched on the first Update. CollidedWithPlayer uses m_Player and
        // m_PlayerTransf, so it relies on an Update having already run.
        if (m_Player == null)
        {
            m_Player = RefManager.Instance.Player; 
            m_PlayerTransf = RefManager.Instance.Player.transform;
        }

        switch (m_State)
        {
            case State.Rotate:
                {
                    // Spins clockwise (a negative angle about forward) at m_RotationSpeed degrees
                    // per second of physics time.
                    m_Transform.RotateAround(m_Transform.position, Vector3.forward, m_RotationSpeed * Singleton<PhysicsManager>.Instance.DeltaTime * -1);

                    // Only the All and InterObjs locks block the launch; the Player lock added on
                    // loading does not.
                    if (!InputLock.Locked(InputLock.LockType.All) && !InputLock.Locked(InputLock.LockType.InterObjs) && Singleton<CommonInput>.Instance.PressStarted)
                    {
                        // Restores the player's own parent before pushing, undoing the parenting
                        // to m_PlayerPos.
                        m_PlayerTransf.parent = m_Player.m_Parent;
                        m_Player.Push(gameObject, m_Transform.up * m_PushForce, m_PushTime);
                        m_Player.EnableAllFXs(true, true);
                        m_Player.JumpStarted(true);

                        m_Animator.SetTrigger("Burst");
                        
                        Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.cp_gfk_big_shoot);

                        // The Fixed pause is timed with Time.time rather than PhysicsManager's
                        // DeltaTime. It stops the cannon from recapturing the player right after
                        // launch.
                        m_FixedTimer = Time.time;
                        m_State = State.Fixed;

                        InputLock.RemoveLock(InputLock.LockType.Player);
                    }
                }
                break;
            case State.Fixed:
                {
                    if ((Time.time - m_FixedTimer) >= 0.5f)
                    {
                        m_State = State.AimToPlayer;
                    }
                }
                break;
            case State.AimToPlayer:
                {
                    // AimToPlayer is the only state in which CollidedWithPlayer loads the player.
                    m_Transform.up = m_PlayerTransf.position - m_Transform.position;
                }
                break;
        }
    }

	private void CollidedWithPlayer()
	{
        if (m_State == State.AimToPlayer && !m_Player.HasVehicle())
        {
            m_Player.SetStatic();
            m_Player.EnableAllFXs(false, false);
            m_PlayerTransf.parent = m_PlayerPos;
            m_PlayerTransf.localPosition = Vector3.zero;
            // Turns the player 90 degrees about z relative to the cannon.
            m_PlayerTransf.localRotation = Quaternion.Euler(0.0f, 0.0f, 90.0f);
            m_State = State.Rotate;
            InputLock.AddLock(InputLock.LockType.Player);

            Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.cp_gfk_big_activate);
        }
	}
}

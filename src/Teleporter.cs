/*
 * Vehicle during which each press teleports the player toward the pointer. Start locks player
 * input and switches the camera to teleport mode. Update grows the reach each step and, on a
 * press, stores a clamped offset, freezes the player and plays the OUT effect. OutFinished applies
 * that offset and calls VehicleStart, which resets the range to 1, so the reach regrows after
 * every jump. VehicleEnd undoes the lock and camera mode, restores the player and destroys the
 * object.
 */
using UnityEngine;

public class Teleporter : Vehicle
{
    public float m_MaxDistance;
    public float m_RangeGrowSpeed;
    public Transform m_TeleportRange;
    
    public Animation m_TeleportFX;
    public Animation m_Vanish;
    
    public float SqrDistance
    {
        // The reach is range/√2: a range of 4 gives 8 here, so the reach is √8 ≈ 2.83.
        get { return m_CurrentRange * m_CurrentRange * 0.50f; }
    }

    int m_NbTeleports = 0;
    bool m_PlayEnd = true;
    float m_CurrentRange = 1.0f;
    Vector3 m_MovementToAdd;
    Animator m_Animator;

    protected override void Awake()
    {
        base.Awake();
        
        m_Animator = GetComponent<Animator>();

        m_TeleportFX = Instantiate(m_TeleportFX) as Animation;
        m_TeleportFX.transform.parent = transform;
        m_TeleportFX.transform.localPosition = Vector3.zero;
        m_TeleportFX.transform.localRotation = Quaternion.identity;
    }
    
    protected override void Start()
    {
        base.Start();
        
        InputLock.AddLock(InputLock.LockType.Player);
        
        GameCamera.Instance.SetTeleportMode(true);
    }

    protected override void Update()
    {
        base.Update();

        // m_PlayEnd makes the vanish play only once, when under 1.8 s remain.
        if (m_VehicleTimeLeft < 1.8f && m_PlayEnd == true)
        {
            m_PlayEnd = false;
            m_Vanish.Play("fxVanish");
        }

        // The range grows with physics time and is held between 1 and m_MaxDistance.
        m_CurrentRange = Mathf.Clamp(m_CurrentRange + m_RangeGrowSpeed * Singleton<PhysicsManager>.Instance.DeltaTime, 1.0f, m_MaxDistance);
        m_TeleportRange.localScale = Vector3.one * m_CurrentRange;

        if (!InputLock.Locked(InputLock.LockType.InterObjs) && !InputLock.Locked(InputLock.LockType.All))
        {
            if (Singleton<CommonInput>.Instance.PressStarted)
            {
                Vector3 mouseWorldPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                // The z value is flattened to 0 so the offset stays in the 2D plane.
                mouseWorldPos = new Vector3(mouseWorldPos.x, mouseWorldPos.y, 0);

                Vector3 movement = mouseWorldPos - RefManager.Instance.Player.transform.position;
                // Example: a pointer 5 units away with range 4 is cut to about 2.83 in the same
                // direction.
                movement = Vector3.ClampMagnitude(movement, Mathf.Sqrt(SqrDistance));
                m_MovementToAdd = movement;
                
                RefManager.Instance.Player.SetStatic();
                m_Animator.SetTrigger("Teleport");

                m_TeleportFX.Play("fxTeleportOUT");

                // The counter is never reset during this vehicle's life, so the badge receives the
                // running total.
                m_NbTeleports++;

                Singleton<BadgeManager>.Instance.Notify(BadgeID.ID.Telerific, m_NbTeleports);
            }
        }
    }

    public override void VehicleStart()
    {
        base.VehicleStart();
        
        m_CurrentRange = 1.0f;

        // play effect
        m_TeleportFX.Play("fxTeleportIN");
    }

    public override void VehicleEnd(bool i_Immediate)
    {
        base.VehicleEnd(i_Immediate);
        
        // OnVehicleEnd is raised before the player is restored.
        DisableVehicle();
        
        RefManager.Instance.Player.SetFall();
        // The player is re-enabled even if the end comes between RemovePlayer and AddPlayer.
        RefManager.Instance.Player.EnablePlayer(true);
        
        InputLock.RemoveLock(InputLock.LockType.Player);
        
        GameCamera.Instance.SetTeleportMode(false);

        Destroy(gameObject);
    }

    public void RemovePlayer()
    {
        RefManager.Instance.Player.EnablePlayer(false);
    }

    public void AddPlayer()
    {
        RefManager.Instance.Player.EnablePlayer(true);
        RefManager.Instance.Player.EnableShieldFX(false);
    }

    public void OutFinished()
    {
        Player player = RefManager.Instance.Player;
        player.EnableTrailFX(false);
        // Velocities are cleared and the trail effect is off while the player is moved, so no
        // momentum or streak carries across the jump.
        player.rigidbody2D.velocity = Vector3.zero;
        player.rigidbody2D.angularVelocity = 0.0f;
        player.transform.position += m_MovementToAdd;
        player.SetFall();
        player.EnableTrailFX(true);
        
        VehicleStart();
    }
}

/*
 * Turns m_Cannon toward the player by at most m_RotationSpeed degrees per second, using
 * PhysicsManager's DeltaTime. While the level is not paused, every m_ShootInterval seconds it
 * fires m_Projectile along the barrel, provided the player is within m_ShootDist.
 */
using UnityEngine;

public class EnemyCannon : MonoBehaviour
{
    public float m_RotationSpeed = 50f;
    public float m_ShootDist = 12f;
    public float m_ShootInterval = 3f;
    public Transform m_Cannon;
    public Transform m_SpawnOffset;
    public GameObject m_Projectile;
    public Animation m_BreakFX;
    private float m_ShootTimer;

    private void Start()
    {
        m_ShootTimer = 0;
    }
    
    private void Update()
    {
        Transform player = RefManager.Instance.Player.transform;

        Vector3 dirPlayer = (player.position - m_Cannon.position);

        if (!LevelManager.Instance.IsPaused)
        {
            m_ShootTimer += Singleton<PhysicsManager>.Instance.DeltaTime;

            // The timer resets at each interval whether or not a shot fired, so a player who
            // enters range can wait up to a full interval.
            if (m_ShootTimer > m_ShootInterval)
            {
                // Compares squared lengths, avoiding a square root. With the default 12, the
                // threshold is 144.
                if (dirPlayer.sqrMagnitude < (m_ShootDist * m_ShootDist))
                {
                    Shoot();
                }

                m_ShootTimer = 0;
            }
        }
        float diffMag = m_RotationSpeed * Singleton<PhysicsManager>.Instance.DeltaTime;
        float angleToPlayer = Vector3.Angle(m_Cannon.up, dirPlayer);
        // Caps the turn at the remaining angle so it never overshoots. For example, speed 50 and
        // delta 0.02 allow 1 degree per frame.
        float diff = Mathf.Min(diffMag, angleToPlayer);
        // The sign of the dot product with the cannon's left (-right) axis picks the turn
        // direction about forward.
        diff *= Mathf.Sign(Vector3.Dot(dirPlayer, m_Cannon.right * -1));

        m_Cannon.Rotate(Vector3.forward, diff);
    }

    private void Shoot()
    {
        GameObject newProj = (GameObject)Instantiate(m_Projectile);
        // Aligns the projectile's right axis with the barrel's up direction and places it at
        // m_SpawnOffset.
        newProj.transform.right = m_Cannon.up;
        newProj.transform.position = m_SpawnOffset.position;

        Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.en_gfk_robot02);

    }



    private void DestroyObject()
    {
        if (m_BreakFX)
        {
            GameObject newGO = Singleton<PoolManager>.Instance.GetObjectForType(m_BreakFX.name, transform.position, Quaternion.identity, false);
            newGO.GetComponent<Animation>().Play();
        }

        Singleton<BadgeManager>.Instance.Notify(BadgeID.ID.Goo_Getter, 1f);

        Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.en_gfk_robot_destroyed);
        
        Destroy(gameObject);
    }
}

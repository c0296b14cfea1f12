/*
 * An enemy that waits on its planet until its renderer first becomes visible, then falls, lands
 * and, while idle, jumps on its own toward the reachable planet nearest the player. It adds an
 * Inactive state and an Idle update callback to Orbiter's state machine. It replaces input with
 * fixed answers: the jump counts as held but never as newly pressed. Candidate planets are
 * gathered once at Start from an attack rectangle offset by its starting position. Contact with
 * the player hurts them, and contact with an electric wall or a star notifies a badge; either
 * contact destroys it.
 */
using UnityEngine;
using System.Collections.Generic;
///
/// Enemy Follow Implementation 
/// 
/// </summary>
/// This represents one of the most annoying but yet the funniest baddie 
public class EnemyFollow : Orbiter
{
    protected enum EnemyState
    {
        /// <summary>
        /// Numbered from OrbiterState.Count so it follows the base states and shares the same state
        /// machine without clashing; with the five base states it is 5.
        /// </summary>
        Inactive = (int)OrbiterState.Count,

        Count
    }

    /// <summary>
    /// Offset relative to the enemy's position: Start and the gizmo add the position to x and y
    /// before using it.
    /// </summary>
    public Rect m_AttackZone = new Rect(-10, -10, 20, 20);
    public Animation m_BreakFX;

    List<Planet> m_Planets;
    float m_JumpReach;

    protected override void Awake()
    {
        // Outward jump force times the longest jump time, times 3; with the defaults 400, 0.75 and
        // 3 the reach is 900 units of surface-to-surface gap.
        m_JumpReach = m_JumpForce.x * m_MaxJumpTime * 3.0f;
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();
        // Landing on its planet set Idle: it still waits until first seen on screen.
        m_SM.SetState((int)EnemyState.Inactive);
        // The candidate list is fixed here, so a planet outside this rectangle at Start is never a
        // jump target.
        Rect l_Zone = m_AttackZone;
        l_Zone.x += transform.position.x;
        l_Zone.y += transform.position.y;
        m_Planets = RefManager.Instance.PlanetsInRect(l_Zone);
    }

    protected override void InitStateMachine()
    {
        base.InitStateMachine();

        m_SM.AddCallback((int)OrbiterState.Idle, StateMachine.CallbackType.UPDATE, UpdateIdle);

        m_SM.AddState((int)EnemyState.Inactive);
        m_SM.AddCallback((int)EnemyState.Inactive, StateMachine.CallbackType.UPDATE, UpdateInactive);
        // Awake runs this, but base.Start later lands the body and sets Idle, so Start sets
        // Inactive again.
        m_SM.SetState((int)EnemyState.Inactive);
    }


    void UpdateInactive()
    {
        if (m_Renderer.isVisible)
        {
            // Fall pulls it toward the nearest attractor; its landing on a planet then sets Idle,
            // which starts the jump checks.
            m_SM.SetState((int)OrbiterState.Fall);
        }
    }

    protected override void EnterJump()
    {
        base.EnterJump();
        // Only audible while on screen.
        if (m_Renderer.isVisible)
            FabricManager.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.en_gfk_robot01);
    }

    void UpdateIdle()
    {
        if (CheckJump())
        {
            m_SM.SetState((int)OrbiterState.Jump);
        }
    }

    /// <summary>
    /// Picks, among the gathered planets whose surface gap from the current planet is within
    /// m_JumpReach, the one whose centre is nearest the player. It allows a jump only when that
    /// planet differs from the current one and lies almost straight above the enemy. Example:
    /// centres 10 apart with radii 2 and 3 give a gap of 5, well within 900.
    /// </summary>
    bool CheckJump()
    {
        // Do not desire to jump if player is attached to the same planet
        if (RefManager.Instance.Player.PlanetOrbiting == m_CurrentPlanet)
            return false;

        // Squared distances are compared; starting at infinity lets the first in-range planet win.
        float l_NearestDistToPlayer = float.PositiveInfinity;
        Planet l_NearestPlanetToPlayer = null;

        // Retrieve the nearest planets (therefore no further) to the player
        for (int i = 0; i < m_Planets.Count; ++i)
        {
            Planet l_NearPlanet = m_Planets[i];

            Vector3 l_SubstractVector = l_NearPlanet.transform.position - m_CurrentPlanet.transform.position;
            // The current planet can be in the list too: its gap is minus twice its radius, so it
            // always passes the range test and then blocks the jump if it is nearest the player.
            float l_Range = l_SubstractVector.magnitude - l_NearPlanet.Radius - m_CurrentPlanet.Radius;

            // Chech Range
            if (l_Range <= m_JumpReach)
            {
                Vector3 l_Distance = RefManager.Instance.Player.transform.position - l_NearPlanet.transform.position;
                float l_DistFromPlayerSQR = l_Distance.sqrMagnitude;

                if (l_DistFromPlayerSQR < l_NearestDistToPlayer)
                {
                    l_NearestPlanetToPlayer = l_NearPlanet;
                    l_NearestDistToPlayer = l_DistFromPlayerSQR;
                }
            }
        }

        // Chech the planet nearest the player
        if ( l_NearestPlanetToPlayer == null || l_NearestPlanetToPlayer == m_CurrentPlanet)
            return false;


        Vector3 l_OrigToTarget = l_NearestPlanetToPlayer.transform.position - m_CurrentPlanet.transform.position;
        // A dot product above 0.96 means the target lies within about 16 degrees of the enemy's up
        // vector.
        float l_Alignment = Vector3.Dot(l_OrigToTarget.normalized, transform.up);
        if ( l_Alignment > 0.96f )
            return true;

        return false;
    }

    protected override bool CheckJumpDown()
    {
        // Never a fresh press, so EnterJump leaves m_InJump false and Fall always uses the normal
        // deceleration branch.
        return false;
    }

    protected override bool CheckJumpPressed()
    {
        // Always held, so the minimum-time release test in FixedUpdateJump never ends a jump; only
        // the maximum time or leaving the camera view does.
        return true;
    }

    protected override float GetMaxJumpTime()
    {
        // Stretches the jump with the physics time scale: 0.75 at a scale of 0.5 gives 1.5.
        return m_MaxJumpTime / PhysicsManager.Instance.TimeScale;
    }


    public override void OnCollisionEnter2D(Collision2D i_Collision)
    {
        if (i_Collision.collider.tag == "Player")
        {
            RefManager.Instance.Player.Hurt(gameObject);
            DestroyObject();
        }
        else if (i_Collision.collider.tag == "ElectricWall" ||
                 i_Collision.collider.tag == "Star")
        {
            //Badge troll
            BadgeManager.Instance.Notify(BadgeID.ID.Robo_Smasher, true);
            DestroyObject();
        }
        // The base handler runs after either branch, so touching a planet still calls SetPlanet.
        base.OnCollisionEnter2D(i_Collision);
    }

    /// <summary>
    /// Takes the break effect from the pool by the prefab's name, plays it at the enemy's position,
    /// plays the destroy sound and removes the enemy.
    /// </summary>
    void DestroyObject()
    {
        if (m_BreakFX)
        {
            GameObject l_FX = PoolManager.Instance.GetObjectForType(m_BreakFX.name, transform.position, UnityEngine.Quaternion.identity, false);
            l_FX.GetComponent<Animation>().Play();
        }
        FabricManager.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.en_gfk_robot_destroyed);

        GameObject.Destroy(gameObject);
    }

    void OnDrawGizmosSelected()
    {
        // In edit mode the zone and nearby attractors are computed on the spot; in play mode the
        // planets gathered at Start are marked.
        if (!Application.isPlaying)
        {
            Gizmos.color = UnityEngine.Color.red;
            Vector3 l_DrawingPoint = new Vector3(transform.position.x + m_AttackZone.x, transform.position.y + m_AttackZone.y);
            Vector3 l_Dims = new Vector3(m_AttackZone.width, m_AttackZone.height, 0);

            Gizmos.DrawWireCube(l_DrawingPoint, l_Dims);

            // Draw nearest planets

            Attractor[] l_Attractors = FindObjectsOfType<Attractor>();

            Rect l_Zone = m_AttackZone;
            l_Zone.x += transform.position.x;
            l_Zone.y += transform.position.y;

            foreach (Attractor it_Att in l_Attractors)
            {
                Vector3 l_Pos = it_Att.transform.position;
                // Treats the offset point as the centre of the zone and tests half the width and
                // height around it.
                if (l_Pos.x >= l_Zone.x - l_Zone.width / 2 && l_Pos.x <= l_Zone.x + l_Zone.width / 2 &&
                    l_Pos.y >= l_Zone.y - l_Zone.height / 2 && l_Pos.y <= l_Zone.y + l_Zone.height / 2)
                {
                    Gizmos.DrawSphere(it_Att.transform.position, 0.5f);
                }
            }
        }
        else
        {
            Gizmos.color = UnityEngine.Color.red;



            foreach (Attractor it_Att in m_Planets)
                Gizmos.DrawSphere(it_Att.transform.position, 0.5f);
        }

    }
}

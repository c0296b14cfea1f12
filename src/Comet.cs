/*
 * Moves a hazard in a straight line from m_StartPath toward m_EndPath at m_Speed. Once it passes
 * the end, it jumps back to the start, waits m_RespawnTime and moves again, in a loop. m_StartTime
 * delays the first cycle. Touching an object tagged Player sends that object a Hurt message and
 * plays the comet sound.
 */
using UnityEngine;

public class Comet : BasePhysicsBody
{
    public float m_RespawnTime = 0.5f;
    public float m_Speed = 5f;
    public Vector2 m_StartPath;
    public Vector2 m_EndPath;
    public float m_StartTime;
    private bool m_Moving;
    private bool m_Respawn;
    private float m_StateTime;
    private Transform m_Transform;
    private Vector2 m_DifferenceToEnd = Vector3.zero;

    protected override void Awake()
    {
        base.Awake();

        m_Transform = transform;
        m_Transform.rotation = Quaternion.LookRotation(Vector3.forward, m_StartPath - m_EndPath);
        m_Transform.position = m_StartPath;
        m_Moving = false;
        m_Respawn = true;
        m_StateTime = 0;
    }

    void Update()
    {
        // While the start delay is positive, nothing else runs, including the end check.
        if (m_StartTime > 0)
        {
            m_StartTime -= GetDeltaTime();
            return;
        }

        if (m_Respawn)
        {
            m_StateTime += GetDeltaTime();
            if (m_StateTime >= m_RespawnTime)
            {
                m_Respawn = false;
                m_Moving = true;
            }
        }

        if (m_Moving)
        {
            m_Transform.position += m_Transform.up * m_Speed * GetDeltaTime() * -1;
        }

        if (PassedEnd())
        {
            m_Transform.position = m_StartPath;
            m_Rigidbody.velocity = Vector2.zero;
            m_Moving = false;
            m_Respawn = true;
            m_StateTime = 0;
        }
    }

    void OnTriggerEnter2D(Collider2D i_Collider)
    {
        if (i_Collider.tag == "Player")
        {
            i_Collider.SendMessage("Hurt", gameObject, SendMessageOptions.DontRequireReceiver);

            Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ob_gfk_comet);
        }
    }
    
    private bool PassedEnd()
    {
        float diffX = m_Transform.position.x - m_EndPath.x;
        float diffY = m_Transform.position.y - m_EndPath.y;

        // A crossing shows as a sign flip, on either axis, between the current offset from
        // m_EndPath and the offset stored last call. For example, previous (2,-3) and now
        // (-0.5,-1) flips x, so the end is passed. The stored offset starts at zero, which fails
        // the non-zero test, so the first call never reports passed.
        bool passed = m_DifferenceToEnd.x != 0 && m_DifferenceToEnd.y != 0 && (Mathf.Sign(diffX) != Mathf.Sign(m_DifferenceToEnd.x) || Mathf.Sign(diffY) != Mathf.Sign(m_DifferenceToEnd.y));

        // A zero offset is stored as 1 so that the next call's non-zero test still holds.
        m_DifferenceToEnd.x = diffX == 0 ? 1 : diffX;
        m_DifferenceToEnd.y = diffY == 0 ? 1 : diffY;

        return passed;
    }

    private void DestroyObject()
    {
        Destroy(gameObject);
    }
}

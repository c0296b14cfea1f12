/*
 * A projectile that moves along the right vector it had at Start at a constant speed and is
 * destroyed once its sprite is off screen. On contact it hurts the player, and any collision
 * except with an object tagged EnemyCannon destroys it.
 */
using UnityEngine;

public class GooProjectile : BasePhysicsBody
{

    // Publics
    public float m_Speed = 0.0f;

    // Privates
    private Vector3 m_Direction;
    private SpriteRenderer m_Renderer;

    // Functions

    protected override void Awake()
    {
        base.Awake();
        m_Renderer = GetComponent<SpriteRenderer>();
    }

	// Use this for initialization
	void Start () 
    {
        // Captured once, so later rotation does not steer it.
        m_Direction = transform.right;
	}

    // Update is called once per frame
    void Update()
    {
        // Update velocity
        m_Rigidbody.velocity = m_Direction * m_Speed * GetFixedDeltaTime();
        // Destroy if off screen
        if (!m_Renderer.isVisible)
        {
            GameObject.Destroy(gameObject);
        }
    }

    void OnCollisionEnter2D(Collision2D i_Collision)
    {
        if (i_Collision.gameObject.tag == "Player")
        {
            i_Collision.gameObject.SendMessage("Hurt", gameObject, SendMessageOptions.DontRequireReceiver);
        }

        // Sparing cannon contacts keeps the projectile alive as it leaves the cannon.
        if (i_Collision.gameObject.tag != "EnemyCannon")
        {
            GameObject.Destroy(gameObject);
        }
    }
}

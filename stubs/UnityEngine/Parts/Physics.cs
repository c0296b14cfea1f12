// Stand-in for UnityEngine's 3D physics parts the scripts touch (Unity 4): Collider, BoxCollider,
// Rigidbody, ForceMode. A body moves by its velocity and gravity; nothing collides.
using System;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5
    }

    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool isTrigger;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1f, 1f, 1f);
    }

    public class Rigidbody : Component
    {
        static readonly Vector3 s_Gravity = new Vector3(0f, -9.81f, 0f);

        public Vector3 velocity;
        public float mass = 1f;
        public bool useGravity = true;
        public bool isKinematic;

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            switch (mode)
            {
                case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }

        internal override void EngineFixedUpdate(float i_FixedDeltaTime)
        {
            if (isKinematic)
            {
                return;
            }
            if (useGravity)
            {
                // Gravity is fixed here; Unity takes it from Physics.gravity, which scripts can
                // change.
                velocity += s_Gravity * i_FixedDeltaTime;
            }
            transform.position += velocity * i_FixedDeltaTime;
        }
    }
}

// Stand-in for UnityEngine's 2D physics (Unity 4.3+): Collider2D, CircleCollider2D, BoxCollider2D,
// PolygonCollider2D, Collision2D, ContactPoint2D, Rigidbody2D, ForceMode2D, Physics2D, RaycastHit2D.
// Bodies move by their velocity and gravity; there is no collision detection (the host delivers contacts)
// and raycasts find nothing; OverlapPoint finds the circle or box collider holding a point.
using System;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force = 0,
        Impulse = 1
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        // The Rigidbody2D on this object or the nearest parent holding one.
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform l_Transform = transform; l_Transform != null; l_Transform = l_Transform.parent)
                {
                    Rigidbody2D l_Body = l_Transform.GetComponent<Rigidbody2D>();
                    if (l_Body != null)
                    {
                        return l_Body;
                    }
                }
                return null;
            }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        public Vector2 center;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);
        public Vector2 center;
    }

    public class PolygonCollider2D : Collider2D
    {
    }

    public struct ContactPoint2D
    {
        Vector2 m_Point;
        Vector2 m_Normal;
        Collider2D m_Collider;
        Collider2D m_OtherCollider;

        internal ContactPoint2D(Vector2 i_Point, Vector2 i_Normal, Collider2D i_Collider, Collider2D i_OtherCollider)
        {
            m_Point = i_Point;
            m_Normal = i_Normal;
            m_Collider = i_Collider;
            m_OtherCollider = i_OtherCollider;
        }

        public Vector2 point { get { return m_Point; } }
        public Vector2 normal { get { return m_Normal; } }
        public Collider2D collider { get { return m_Collider; } }
        public Collider2D otherCollider { get { return m_OtherCollider; } }
    }

    public class Collision2D
    {
        GameObject m_GameObject;
        ContactPoint2D[] m_Contacts;

        internal Collision2D(GameObject i_Other, ContactPoint2D[] i_Contacts)
        {
            m_GameObject = i_Other;
            m_Contacts = i_Contacts ?? new ContactPoint2D[0];
        }

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject != null ? m_GameObject.transform : null; } }
        /// <summary>
        /// This stub gives the first Collider2D on the other object, which need not be the collider
        /// that was touched, as it is in Unity.
        /// </summary>
        public Collider2D collider { get { return m_GameObject != null ? m_GameObject.GetComponent<Collider2D>() : null; } }
        public Rigidbody2D rigidbody { get { return m_GameObject != null ? m_GameObject.GetComponent<Rigidbody2D>() : null; } }
        public ContactPoint2D[] contacts { get { return m_Contacts; } }
    }

    public struct RaycastHit2D
    {
        public Vector2 point { get; set; }
        public Vector2 normal { get; set; }
        public float distance { get; set; }
        public Collider2D collider { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.collider != null;
        }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = -5;

        public static Vector2 gravity = new Vector2(0f, -9.81f);

        // No colliders are tracked, so a ray never hits.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
        {
            return new RaycastHit2D();
        }

        // The first enabled circle or box collider on an active object (in layerMask) that holds the point.
        public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers)
        {
            foreach (Collider2D l_Collider in Object.FindObjectsOfType<Collider2D>())
            {
                if (l_Collider.enabled && (layerMask & (1 << l_Collider.gameObject.layer)) != 0 && Holds(l_Collider, point))
                {
                    return l_Collider;
                }
            }
            return null;
        }

        static bool Holds(Collider2D i_Collider, Vector2 i_Point)
        {
            Transform l_Transform = i_Collider.transform;
            CircleCollider2D l_Circle = i_Collider as CircleCollider2D;
            BoxCollider2D l_Box = i_Collider as BoxCollider2D;
            if (l_Circle != null)
            {
                Vector3 l_Scale = l_Transform.lossyScale;
                float l_Radius = l_Circle.radius * Mathf.Max(Mathf.Abs(l_Scale.x), Mathf.Abs(l_Scale.y));
                return (i_Point - (Vector2)l_Transform.TransformPoint(l_Circle.center)).sqrMagnitude <= l_Radius * l_Radius;
            }
            if (l_Box != null)
            {
                Vector2 l_Local = (Vector2)l_Transform.InverseTransformPoint(i_Point) - l_Box.center;
                return Mathf.Abs(l_Local.x) <= l_Box.size.x * 0.5f && Mathf.Abs(l_Local.y) <= l_Box.size.y * 0.5f;
            }
            // A polygon collider never holds a point in this stub; Unity tests the polygon's
            // shape.
            return false;
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float mass = 1f;
        public float gravityScale = 1f;
        public float drag;
        public bool fixedAngle;
        [NonSerialized] bool m_Sleeping;
        bool m_IsKinematic;

        // Making a body kinematic stops it; only a velocity set afterwards moves it.
        public bool isKinematic
        {
            get { return m_IsKinematic; }
            set
            {
                m_IsKinematic = value;
                if (value)
                {
                    velocity = Vector2.zero;
                    angularVelocity = 0f;
                }
            }
        }

        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        public float rotation
        {
            get { return transform.eulerAngles.z; }
            set
            {
                Vector3 l_Euler = transform.eulerAngles;
                transform.eulerAngles = new Vector3(l_Euler.x, l_Euler.y, value);
            }
        }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            velocity += mode == ForceMode2D.Impulse ? force / mass : force / mass * Time.fixedDeltaTime;
            m_Sleeping = false;
        }

        public void AddTorque(float torque)
        {
            // This stub divides by mass; Unity converts the torque through the body's rotational
            // inertia, which depends on the body's shapes.
            angularVelocity += torque / mass * Time.fixedDeltaTime;
            m_Sleeping = false;
        }

        public void MovePosition(Vector2 position)
        {
            // This stub moves the body at once; Unity moves it there during the next physics step.
            this.position = position;
        }

        public void Sleep()
        {
            m_Sleeping = true;
        }

        public void WakeUp()
        {
            m_Sleeping = false;
        }

        // Like Box2D: gravity and drag change the velocity first, then the body moves by it. A kinematic
        // body feels neither but still moves by the velocity it is given.
        internal override void EngineFixedUpdate(float i_FixedDeltaTime)
        {
            if (m_Sleeping)
            {
                return;
            }
            if (!isKinematic)
            {
                velocity += Physics2D.gravity * gravityScale * i_FixedDeltaTime;
                velocity *= 1f / (1f + i_FixedDeltaTime * drag);
            }
            transform.position += (Vector3)(velocity * i_FixedDeltaTime);
            if (!fixedAngle)
            {
                // Angular velocity never decays here, because this stub has no angular drag; Unity
                // applies angularDrag each step.
                transform.rotation = Quaternion.AngleAxis(angularVelocity * i_FixedDeltaTime, Vector3.forward) * transform.rotation;
            }
        }
    }
}

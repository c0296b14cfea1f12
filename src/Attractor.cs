/*
 * Base for bodies that pull the player, built on a circle collider. It supplies gravity strength,
 * orbit and attraction signs, radius and pivot. Subclasses override these values and the arrive
 * and exit hooks.
 */
using UnityEngine;

public class Attractor : BasePhysicsBody
{
    public CircleCollider2D m_AttractorCollider;

    public float m_AttractionMultiplier = 1.0f;

    protected override void Awake()
    {
        base.Awake();

        if (m_AttractorCollider == null)
        {
            // Falls back to a circle collider on the same object when none is assigned.
            m_AttractorCollider = GetComponent<CircleCollider2D>();
        }
    }

    public virtual float Gravity
    {
        get { return RefManager.Instance.m_ConstantPlanetGravity * m_AttractionMultiplier; }
    }

    public virtual float OrbitDir
    {
        get { return 1.0f; }
    }

    public virtual float AttractDir
    {
        get { return 1.0f; }
    }

    public virtual float Radius
    {
        // Only the x scale is used, so a non-uniform scale does not change the radius.
        get { return m_AttractorCollider.radius * transform.lossyScale.x; }
    }

    public virtual float RadiusForPlayer
    {
        get { return Radius; }
    }

    public virtual Vector3 Pivot
    {
        get { return transform.position + (Vector3)m_AttractorCollider.center * transform.lossyScale.x; }
    }

    public virtual void ArrivedOnPlanet()
    {

    }

    public virtual void ExitedPlanet()
    {

    }
}

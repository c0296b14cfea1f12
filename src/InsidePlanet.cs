/*
 * The inner side of a hollow planet: it reverses the attraction sign, uses a fixed radius and its
 * own position as pivot, and flips the player sprite as the player enters or leaves.
 */
using UnityEngine;

public class InsidePlanet : Planet
{
    private bool m_PlayerInside;
    public float m_InsideRadius = 5.0f;
    
    public bool PlayerInside
    {
        get { return m_PlayerInside; }
    }

    public override float AttractDir
    {
        get { return -1.0f; }
    }

    public override float Radius
    {
        // Ignores the collider and scale, unlike the base radius.
        get { return m_InsideRadius; }
    }

    public override Vector3 Pivot
    {
        get { return transform.position; } 
    }

    public void PlayerEntered()
    {
        m_PlayerInside = true;
        RefManager.Instance.Player.FlipSprite(-1.0f);
    }

    public void PlayerExited()
    {
        m_PlayerInside = false;
        RefManager.Instance.Player.FlipSprite(1.0f);
    }

    void OnDrawGizmos()
    {
        // Shows the inner radius in the editor.
        Gizmos.DrawWireSphere(transform.position,m_InsideRadius);
    }
}

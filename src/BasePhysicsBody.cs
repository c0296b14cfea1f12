/*
 * Gives a 2D physics body its own clock: the frame and fixed steps are scaled by the physics
 * manager's TimeScale unless the flag is cleared. A pause check, which subclasses call themselves,
 * freezes the rigidbody at TimeScale 0 and restores it afterwards. Awake caches the rigidbody that
 * ManagePause works on.
 */
using UnityEngine;

/// <summary>
/// Physics object whose own time follows PhysicsManager.TimeScale unless m_AffectedByPhysicsTimeScale
/// is false.
/// </summary>
public class BasePhysicsBody : MonoBehaviour
{
    protected Rigidbody2D m_Rigidbody;
    /// <summary>
    /// False makes both step getters return Unity's unscaled step.
    /// </summary>
    protected bool m_AffectedByPhysicsTimeScale = true;

    private bool m_Paused = false;
    private Vector2 m_PausedVelocity;
    private float m_PausedAngularVelocity;

    protected virtual void Awake()
    {
        m_Rigidbody = rigidbody2D;
    }

    #region IExternalDeltaTime
    protected virtual float GetDeltaTime()
    {
        if (m_AffectedByPhysicsTimeScale)
        {
            // For example, a deltaTime of 0.02 at TimeScale 0.5 gives 0.01.
            return Time.deltaTime * Singleton<PhysicsManager>.Instance.TimeScale;
        }
        return Time.deltaTime;
    }

    protected virtual float GetFixedDeltaTime()
    {
        if (m_AffectedByPhysicsTimeScale)
        {
            return Time.fixedDeltaTime * Singleton<PhysicsManager>.Instance.TimeScale;
        }
        return Time.fixedDeltaTime;
    }
    #endregion

    /// <summary>
    /// Holds the rigidbody still while physics is paused (TimeScale 0) and gives its motion back on resume.
    /// </summary>
    protected void ManagePause()
    {
        bool l_Paused = Singleton<PhysicsManager>.Instance.TimeScale == 0f;
        // It acts only when the paused state changes, so later paused frames do not overwrite the
        // saved motion with zero.
        if (l_Paused == m_Paused || m_Rigidbody == null)
        {
            return;
        }

        m_Paused = l_Paused;
        if (m_Paused)
        {
            // Motion is saved before zeroing so that resuming can give it back.
            m_PausedVelocity = m_Rigidbody.velocity;
            m_PausedAngularVelocity = m_Rigidbody.angularVelocity;
            m_Rigidbody.velocity = Vector2.zero;
            m_Rigidbody.angularVelocity = 0f;
        }
        else
        {
            m_Rigidbody.velocity = m_PausedVelocity;
            m_Rigidbody.angularVelocity = m_PausedAngularVelocity;
        }
    }
}

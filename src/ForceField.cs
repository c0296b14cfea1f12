using System;

/// <summary>
/// This class does the update of the power of ForceField
/// </summary>
public class ForceField : UnityEngine.MonoBehaviour 
{
    public float m_RotationSpeed = 50.0f;

    // Game Object
    public Planet m_PlanetAssigned;
    // Components
    private UnityEngine.Transform m_Transform;

    // Functions

    private void Awake()
    {
        m_Transform = transform;
    }

    private void Start()
    {
        // Without an assigned planet the field keeps its placed position.
        if (m_PlanetAssigned)
        {
            m_Transform.position = m_PlanetAssigned.Pivot;
        }
    }

    private void Update()
    {
        // Degrees per second, scaled by the physics manager's delta time so the field slows or
        // stops with the game's time scale.
        m_Transform.Rotate(UnityEngine.Vector3.forward, m_RotationSpeed * PhysicsManager.Instance.DeltaTime);
    }
}

using UnityEngine;

/// <summary>
/// The friends waiting on the last planet.
/// </summary>
public class EndLevel : MonoBehaviour
{
    private float m_PlanetRadius;

    public void SetupFriends(float i_PlanetRadius)
    {
        m_PlanetRadius = i_PlanetRadius;
    }
}

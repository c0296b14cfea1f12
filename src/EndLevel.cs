using UnityEngine;

/// <summary>
/// The friends waiting on the last planet. Once the player has landed there and ended the level
/// (it locks all input as it does), the player cheers and after m_CelebrationTime the level is won.
/// </summary>
public class EndLevel : MonoBehaviour
{
    public float m_CelebrationTime = 2.0f;

    private bool m_PlayerArrived = false;

    /// <summary>
    /// Taken from the pool at the planet's centre: the friends stand on its top.
    /// </summary>
    public void SetupFriends(float i_PlanetRadius)
    {
        transform.position += transform.up * i_PlanetRadius;
        m_PlayerArrived = false;
    }

    void Update()
    {
        Player l_Player = RefManager.Instance.Player;
        // A pause locks all input too.
        if (!m_PlayerArrived && l_Player != null && l_Player.OnPlanet() && l_Player.PlanetOrbiting.m_LastPlanet
            && InputLock.Locked(InputLock.LockType.All) && !LevelManager.Instance.IsPaused)
        {
            m_PlayerArrived = true;
            l_Player.SetSuccess();
            Invoke("Celebrated", m_CelebrationTime);
        }
    }

    void Celebrated()
    {
        LevelManager.Instance.CompleteLevel(true);
    }
}

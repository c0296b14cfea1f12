/*
 * Marks planets outside the levels. When the player enters the trigger, the planet hands over to
 * its Planet and asks the current profile to record its id. The result of that call goes to the
 * Off_the_Map badge. When the player leaves, the planet is released again.
 */
using UnityEngine;

/// <summary>
/// A planet outside the levels that a profile can discover: the player's approach hands the camera to
/// the planet and records the discovery, and leaving hands it back.
/// </summary>
public class ExternalPlanet : MonoBehaviour
{
    /// <summary>
    /// Because NONE is -1, the first planet is 0 and COUNT equals the 28 planets.
    /// </summary>
    public enum AllExternalPlanets
    {
        NONE = -1,
        ExternalPlanet01,
        ExternalPlanet02,
        ExternalPlanet03,
        ExternalPlanet04,
        ExternalPlanet05,
        ExternalPlanet06,
        ExternalPlanet07,
        ExternalPlanet08,
        ExternalPlanet09,
        ExternalPlanet10,
        ExternalPlanet11,
        ExternalPlanet12,
        ExternalPlanet13,
        ExternalPlanet14,
        ExternalPlanet15,
        ExternalPlanet16,
        ExternalPlanet17,
        ExternalPlanet18,
        ExternalPlanet19,
        ExternalPlanet20,
        ExternalPlanet21,
        ExternalPlanet22,
        ExternalPlanet23,
        ExternalPlanet24,
        ExternalPlanet25,
        ExternalPlanet26,
        ExternalPlanet27,
        ExternalPlanet28,
        COUNT,
    }

    public AllExternalPlanets m_ExternalID;

    public Planet m_Planet;

    private void OnTriggerEnter2D(Collider2D i_Collider)
    {
        // Only a collider tagged "Player" counts; other triggers are ignored.
        if (i_Collider.tag == "Player")
        {
            m_Planet.ApproachExternalPlanet();

            // The profile call records this planet, and its returned flag is passed straight on as
            // the badge's notify value.
            bool l_AllDiscovered = Singleton<ProfileManager>.Instance.CurrentProfile.ExternalPlanetDiscovered(m_ExternalID);
            Singleton<BadgeManager>.Instance.Notify(BadgeID.ID.Off_the_Map, l_AllDiscovered);
        }
    }

    private void OnTriggerExit2D(Collider2D i_Collider)
    {
        if (i_Collider.tag == "Player")
        {
            // This mirrors the entry call, so the Planet gets back whatever it gave up on
            // approach.
            m_Planet.LeaveExternalPlanet();
        }
    }
}

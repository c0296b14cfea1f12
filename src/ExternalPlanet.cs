using UnityEngine;

/// <summary>
/// A planet outside the levels that a profile can discover.
/// </summary>
public class ExternalPlanet : MonoBehaviour
{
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
}

using UnityEngine;

/// <summary>
/// Camera shake by preset name ("PlayerHurt", "OinkerDestroy").
/// </summary>
public class ShakeCamera : MonoBehaviour
{
    public void Shake(string i_Preset)
    {
    }
}

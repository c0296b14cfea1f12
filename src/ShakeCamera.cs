using UnityEngine;

/// <summary>
/// Camera shake by preset name ("PlayerHurt", "OinkerDestroy"): the main camera is moved by a random
/// offset that fades out over the preset's duration.
/// </summary>
public class ShakeCamera : MonoBehaviour
{
    [System.Serializable]
    public class Preset
    {
        public string m_Name;
        public float m_Duration = 0.3f;
        public float m_Magnitude = 0.2f;
    }

    public Preset[] m_Presets;

    private Preset m_Current;
    private float m_TimeLeft;
    private Vector3 m_Offset;

    public void Shake(string i_Preset)
    {
        foreach (Preset l_Preset in m_Presets)
        {
            if (l_Preset.m_Name == i_Preset)
            {
                m_Current = l_Preset;
                m_TimeLeft = l_Preset.m_Duration;
            }
        }
    }

    void LateUpdate()
    {
        Camera l_Camera = Camera.main;
        if (l_Camera == null)
        {
            return;
        }

        // The previous offset is taken back before the new one is added, so the camera keeps its place.
        Vector3 l_Offset = Vector3.zero;
        if (m_TimeLeft > 0f)
        {
            m_TimeLeft -= Time.deltaTime;
            l_Offset = Random.insideUnitCircle * m_Current.m_Magnitude * Mathf.Max(m_TimeLeft, 0f) / m_Current.m_Duration;
        }

        l_Camera.transform.position += l_Offset - m_Offset;
        m_Offset = l_Offset;
    }
}

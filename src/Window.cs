using UnityEngine;

/// <summary>
/// Base of every window and popup; WindowsManager fills in how it was pushed.
/// </summary>
public class Window : MonoBehaviour
{
    [HideInInspector] public WindowID.ID m_WindowID = WindowID.ID.None;
    [HideInInspector] public int m_User = 0;
    [HideInInspector] public uint m_Handle = 0;
    [HideInInspector] public string m_Layer = string.Empty;
    [HideInInspector] public int m_DisplayIndex = 0;
}

using UnityEngine;

/// <summary>
/// One press for mouse and touch alike: mouse button 0 or any touch.
/// </summary>
public class CommonInput : Singleton<CommonInput>
{
    public override void Awake()
    {
        m_DontDestroyOnLoad = true;
        base.Awake();
    }

    /// <summary>
    /// True only in the frame a click or a touch starts.
    /// </summary>
    public bool PressStarted
    {
        get
        {
            if (Input.GetMouseButtonDown(0))
                return true;
            for (int i = 0; i < Input.touchCount; ++i)
            {
                if (Input.GetTouch(i).phase == TouchPhase.Began)
                    return true;
            }
            return false;
        }
    }

    /// <summary>
    /// True while the mouse button or a touch is held.
    /// </summary>
    public bool PressDown
    {
        get { return Input.GetMouseButton(0) || Input.touchCount > 0; }
    }
}

using UnityEngine;

/// <summary>
/// One press for mouse and touch alike: mouse button 0 or any touch. The object pressed (the one
/// whose collider holds the press) gets MultiMouseDown, and MultiMouseUp on release.
/// </summary>
public class CommonInput : Singleton<CommonInput>
{
    private GameObject m_Pressed;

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

    void Update()
    {
        if (PressStarted && Camera.main != null)
        {
            Collider2D l_Collider = Physics2D.OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition));
            if (l_Collider != null)
            {
                m_Pressed = l_Collider.gameObject;
                m_Pressed.SendMessage("MultiMouseDown", SendMessageOptions.DontRequireReceiver);
            }
        }
        else if (!PressDown && m_Pressed != null)
        {
            m_Pressed.SendMessage("MultiMouseUp", SendMessageOptions.DontRequireReceiver);
            m_Pressed = null;
        }
    }
}

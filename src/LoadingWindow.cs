/*
 * Shows a loading screen driven by static fields set before it opens. On entering idle it removes
 * m_ScreenToRemove, waits at least m_MinTimeShow seconds, then either pushes m_NextScreen and
 * closes once that window reports it is loaded, or, when m_NextScreen is None, loads the scene
 * m_SceneToLoad and closes once Unity finishes loading. In the scene case the fade-out pushes the
 * HUD and fades out the sky.
 */
using UnityEngine;

public class LoadingWindow : AnimWindow
{
    /// <summary>
    /// Static so the caller can set them before pushing this window; None in m_NextScreen selects
    /// the scene path.
    /// </summary>
    public static	string	m_SceneToLoad;
    public static	WindowID.ID m_NextScreen;
    public static	WindowID.ID m_ScreenToRemove;
    public UILabel  m_Loading;

    public float    m_MinTimeShow = 1.0f;

    private float   m_CurrentTime;
    private bool    m_UpdateTime = true;

    protected override void OnDestroy()
    {
        base.OnDestroy();

        m_Loading = null;
    }

    protected override void Start()
    {
        base.Start();

        m_Loading.text = LocalizationManager.Instance.GetString("ID_Loading_Title");

        m_UpdateTime = true;
        m_CurrentTime = m_MinTimeShow;
    }

    protected override void StateIdle_Enter()
    {
        base.StateIdle_Enter();

        if (m_ScreenToRemove != WindowID.ID.None)
        {
            Singleton<WindowsManager>.Instance.RemoveWindow(m_ScreenToRemove);
            // Cleared so the removal happens once.
            m_ScreenToRemove = WindowID.ID.None;
        }
    }


    protected override void StateIdle_Update()
    {
        base.StateIdle_Update();

        if (m_UpdateTime)
        {
            if (m_CurrentTime > 0)
                m_CurrentTime -= Time.deltaTime;
            else
            {
                m_UpdateTime = false;

                if (m_NextScreen != WindowID.ID.None)
                    Singleton<WindowsManager>.Instance.PushWindow(m_NextScreen, 0, OnScreenShow, "Windows");
                else
                    Application.LoadLevel(m_SceneToLoad);
            }
        }
        else if (m_NextScreen == WindowID.ID.None && !Application.isLoadingLevel)
            CloseWindow();
    }

    public void OnScreenShow(WindowsManager.WindowEvent _event, WindowID.ID _id, int _user, GameObject _go)
    {
        // Ignores the callback when there is no state machine or the window is already closing, so
        // a closing window is not closed again.
        if (m_SM != null && m_SM.CurrentState != (int)CommonStateMachine.State.Close)
        {
            if (_event == WindowsManager.WindowEvent.WindowIsLoaded)
            {
                CloseWindow();
            }
        }
    }

    public override void OnFadeOutComplete()
    {
        base.OnFadeOutComplete();

        if (m_NextScreen == WindowID.ID.None)
        {
            Singleton<WindowsManager>.Instance.PushWindow(WindowID.ID.HUDWindow, 0, null, "Windows");
            if (BGSkyWindow.Instance)
                BGSkyWindow.Instance.FadeOut();
        }
    }
}

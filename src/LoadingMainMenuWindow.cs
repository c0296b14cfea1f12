/*
 * Shows a localized loading title and ad text for at least m_MinTimeShow seconds of idle time,
 * then tells MainMenuWindow to skip its logo animation, pushes m_NextScreen and closes itself.
 */
using UnityEngine;

public class LoadingMainMenuWindow : AnimWindow
{
    public WindowID.ID m_NextScreen;
    public UILabel m_Loading;
    public UILabel m_AdNooze_1;

    public float m_MinTimeShow = 1.0f;

    private float m_CurrentTime;
    private bool  m_UpdateTime = true;

    protected override void OnDestroy()
    {
        base.OnDestroy();

        m_Loading = null;
    }

    protected override void Start()
    {
        base.Start();

        m_UpdateTime = true;
        m_Loading.text = LocalizationManager.Instance.GetString("ID_Loading_Title");
        // The [br] tokens in the localized text become line breaks.
        m_AdNooze_1.text = LocalizationManager.Instance.GetString("ID_AdNooze_Text").Replace("[br]", "\n");

        m_CurrentTime = m_MinTimeShow;
    }

    protected override void StateIdle_Update()
    {
        base.StateIdle_Update();

        if (m_UpdateTime == false)
            return;

        // Counts down only while idle; clearing m_UpdateTime keeps the push from repeating.
        if (m_CurrentTime > 0)
            m_CurrentTime -= Time.deltaTime;
        else
        {
            m_UpdateTime = false;
            MainMenuWindow.m_FromLoadingMainmenu = true;
            Singleton<WindowsManager>.Instance.PushWindow(m_NextScreen, 0, null, "Windows");
            CloseWindow();
        }
    }
}

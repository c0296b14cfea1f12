/*
 * Self-closing badge notice: Start loads the countdown from m_TimeStay, and each idle-state update
 * subtracts frame time until it reaches zero, then closes the window.
 */
using UnityEngine;

public class BadgeUnlockedPopup : AnimWindow
{
    public UILabel m_BadgeName;
    public UISprite m_BadgeIcon;
    public float m_TimeStay = 5.0f;
    private float m_CurrentTime = 0.0f;

    protected override void OnDestroy()
    {
        base.OnDestroy();
        m_BadgeName = null;
        m_BadgeIcon = null;
    }

    protected override void Start()
    {
        base.Start();
        m_CurrentTime = m_TimeStay;
        OnFadeInComplete();
    }

    public void InitInfos(BadgeManager.BadgeInfo i_Badge)
    {
        // String.Replace is case-sensitive, so only the upper-case "[BR]" marker becomes a line
        // break.
        m_BadgeName.text = Singleton<LocalizationManager>.Instance.GetString("ID_Badge_Earned_InGame").Replace("[BR]", "\n");
        m_BadgeIcon.spriteName = i_Badge.m_IconName;
    }

    protected override void StateIntro_Enter()
    {
        base.StateIntro_Enter();
        m_Enablecollider = true;
    }

    protected override void StateIdle_Update()
    {
        base.StateIdle_Update();
        // With the default 5 seconds at 60 fps, about 300 idle updates pass before closing; an
        // m_TimeStay of 0 or less closes on the first idle update.
        if (m_CurrentTime > 0)
        {
            m_CurrentTime -= Time.deltaTime;
        }
        else
        {
            CloseWindow(false);
        }
    }
}
